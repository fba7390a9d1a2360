/*
 * Editor-side model of a step-sequencer control. It loads named colors, a text style, two images
 * and pixel sizes from a skin XML element, and fills unset colors with fixed skin defaults. Draw
 * renders a static preview of four sample steps: a velocity-bar area stacked over a grid of
 * labeled step rows, both split into columns by the steps' summed durations. CreateClone
 * re-resolves colors, style and images through the clone's skin. Save writes the attributes the
 * loading constructor reads, and the image properties keep each image's list of referencing views
 * in step with the field.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
	public class CMasterSequenceView : CControl
	{
		/// <summary>
		/// The loading constructor scales every size it reads through the skin except this step
		/// count.
		/// </summary>
		private int m_maxStepsPerPage = 16;
		private int m_textWidth = 40;
		private int m_textHeight = 20;
		private int m_velocityHeight = 120;
		private int m_lineWidth = 2;
		private int m_roundRectRadius = 4;
		private int m_itemSpacing = 4;
		/// <summary>
		/// Highlight has no fallback in CreateDefaultColors, so it stays null unless the XML names
		/// it; Draw never reads it.
		/// </summary>
		private CNamedColor m_highlightColor = null;
		private CNamedColor m_stepGridColor = null;
		private CNamedColor m_stepVolumeForeColor = null;
		private CNamedColor m_stepVolumeFrameColor = null;
		private CNamedColor m_stepVolumeBackColor = null;
		private CNamedColor m_stepNoteForeColor = null;
		private CNamedColor m_stepNoteFrameColor = null;
		private CNamedColor m_stepNoteBackColor = null;
		private CNamedColor m_backColor = null;
		private CNamedColor m_frameColor = null;
		/// <summary>
		/// Both images are assigned through BypassImage and SoloImage so that the reference
		/// registration runs.
		/// </summary>
		private CImage m_bypassImage;
		private CImage m_soloImage;
		private CStyle m_textStyle = null;

		#region Properties
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor HighlightColor { get { return m_highlightColor; } set { m_highlightColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StepGridColor { get { return m_stepGridColor; } set { m_stepGridColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StepVolumeBackColor { get { return m_stepVolumeBackColor; } set { m_stepVolumeBackColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StepVolumeForeColor { get { return m_stepVolumeForeColor; } set { m_stepVolumeForeColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StepVolumeFrameColor { get { return m_stepVolumeFrameColor; } set { m_stepVolumeFrameColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StepNoteForeColor { get { return m_stepNoteForeColor; } set { m_stepNoteForeColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StepNoteFrameColor { get { return m_stepNoteFrameColor; } set { m_stepNoteFrameColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor StepNoteBackColor { get { return m_stepNoteBackColor; } set { m_stepNoteBackColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor BackColor { get { return m_backColor; } set { m_backColor = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor FrameColor { get { return m_frameColor; } set { m_frameColor = value; } }
		[Category("MasterSequencer")]
		public int TextWidth { get { return m_textWidth; } set { m_textWidth = value; } }
		[Category("MasterSequencer")]
		public int TextHeight { get { return m_textHeight; } set { m_textHeight = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(UITypeEditor))]
		public CStyle TextStyle { get { return m_textStyle; } set { m_textStyle = value; } }
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage BypassImage
		{
			get { return m_bypassImage; }
			// The old image drops this view before the new one registers it, so an image lists
			// only views that currently use it; assigning null only unregisters.
			set
			{
				if (m_bypassImage != null)
				{
					m_bypassImage.RemoveReferencingView(this, "BypassImage");
				}

				m_bypassImage = value;

				if (m_bypassImage != null)
				{
					m_bypassImage.AddReferencingView(this, "BypassImage");
				}
			}
		}
		[Category("MasterSequencer"), Editor(typeof(PropertyEditors.CImagePropertyEditor), typeof(UITypeEditor))]
		public CImage SoloImage
		{
			get { return m_soloImage; }
			set
			{
				if (m_soloImage != null)
				{
					m_soloImage.RemoveReferencingView(this, "SoloImage");
				}

				m_soloImage = value;

				if (m_soloImage != null)
				{
					m_soloImage.AddReferencingView(this, "SoloImage");
				}
			}
		}
		[Category("MasterSequencer")]
		public int MaxStepsPerPage { get { return m_maxStepsPerPage; } set { m_maxStepsPerPage = value; } }
		[Category("MasterSequencer")]
		public int LineWidth { get { return m_lineWidth; } set { m_lineWidth = value; } }
		[Category("MasterSequencer")]
		public int RoundRectRadius { get { return m_roundRectRadius; } set { m_roundRectRadius = value; } }
		[Category("MasterSequencer")]
		public int ItemSpacing { get { return m_itemSpacing; } set { m_itemSpacing = value; } }
		[Category("MasterSequencer")]
		public int VelocityHeight { get { return m_velocityHeight; } set { m_velocityHeight = value; } }
		#endregion

		/// <summary>
		/// Checks each of the ten color fields, including highlight, which Draw does not use.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if (m_highlightColor != null && m_highlightColor.Equals(color))
			{
				return true;
			}
			if (m_stepGridColor != null && m_stepGridColor.Equals(color))
			{
				return true;
			}
			if (m_stepVolumeForeColor != null && m_stepVolumeForeColor.Equals(color))
			{
				return true;
			}
			if (m_stepVolumeBackColor != null && m_stepVolumeBackColor.Equals(color))
			{
				return true;
			}
			if (m_stepVolumeFrameColor != null && m_stepVolumeFrameColor.Equals(color))
			{
				return true;
			}
			if (m_stepNoteForeColor != null && m_stepNoteForeColor.Equals(color))
			{
				return true;
			}
			if (m_stepNoteBackColor != null && m_stepNoteBackColor.Equals(color))
			{
				return true;
			}
			if (m_stepNoteFrameColor != null && m_stepNoteFrameColor.Equals(color))
			{
				return true;
			}
			if (m_backColor != null && m_backColor.Equals(color))
			{
				return true;
			}
			if (m_frameColor != null && m_frameColor.Equals(color))
			{
				return true;
			}
			return false;
		}
		public override bool IsUsingStyle(CStyle style)
		{
			if (m_textStyle != null && m_textStyle.Equals(style))
			{
				return true;
			}
			return false;
		}

		// CCTOR
		public CMasterSequenceView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			m_nodeName = "CMasterSequenceView";
			m_objectiveCClassType = "UIArpeggiatorView";
			// Each color attribute is resolved by name in the skin; an absent attribute leaves its
			// field null for CreateDefaultColors to fill below.
			if (node.Attributes["highlightColor"] != null)
			{
				m_highlightColor = m_skin.GetNamedColor(node.Attributes["highlightColor"].Value);
			}
			if (node.Attributes["backColor"] != null)
			{
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			}
			if (node.Attributes["frameColor"] != null)
			{
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			}
			if (node.Attributes["stepGridColor"] != null)
			{
				m_stepGridColor = m_skin.GetNamedColor(node.Attributes["stepGridColor"].Value);
			}
			if (node.Attributes["stepVolumeBackColor"] != null)
			{
				m_stepVolumeBackColor = m_skin.GetNamedColor(node.Attributes["stepVolumeBackColor"].Value);
			}
			if (node.Attributes["stepVolumeForeColor"] != null)
			{
				m_stepVolumeForeColor = m_skin.GetNamedColor(node.Attributes["stepVolumeForeColor"].Value);
			}
			if (node.Attributes["stepVolumeFrameColor"] != null)
			{
				m_stepVolumeFrameColor = m_skin.GetNamedColor(node.Attributes["stepVolumeFrameColor"].Value);
			}
			if (node.Attributes["stepNoteForeColor"] != null)
			{
				m_stepNoteForeColor = m_skin.GetNamedColor(node.Attributes["stepNoteForeColor"].Value);
			}
			if (node.Attributes["stepNoteFrameColor"] != null)
			{
				m_stepNoteFrameColor = m_skin.GetNamedColor(node.Attributes["stepNoteFrameColor"].Value);
			}
			if (node.Attributes["stepNoteBackColor"] != null)
			{
				m_stepNoteBackColor = m_skin.GetNamedColor(node.Attributes["stepNoteBackColor"].Value);
			}
			if (node.Attributes["textStyle"] != null)
			{
				m_textStyle = skin.GetStyle(node.Attributes["textStyle"].Value);
			}
			// Sizes are integers passed through skin.Scale, while maxStepsPerPage is read
			// unscaled. A value that is not an integer makes Convert.ToInt32 throw.
			if (node.Attributes["textWidth"] != null)
			{
				m_textWidth = skin.Scale(Convert.ToInt32(node.Attributes["textWidth"].Value), true);
			}
			if (node.Attributes["textHeight"] != null)
			{
				m_textHeight = skin.Scale(Convert.ToInt32(node.Attributes["textHeight"].Value), true);
			}
			if (node.Attributes["maxStepsPerPage"] != null)
			{
				m_maxStepsPerPage = Convert.ToInt32(node.Attributes["maxStepsPerPage"].Value);
			}
			if (node.Attributes["lineWidth"] != null)
			{
				m_lineWidth = skin.Scale(Convert.ToInt32(node.Attributes["lineWidth"].Value), true);
			}
			if (node.Attributes["roundRectRadius"] != null)
			{
				m_roundRectRadius = skin.Scale(Convert.ToInt32(node.Attributes["roundRectRadius"].Value), true);
			}
			if (node.Attributes["itemSpacing"] != null)
			{
				m_itemSpacing = skin.Scale(Convert.ToInt32(node.Attributes["itemSpacing"].Value), true);
			}
			if (node.Attributes["velocityHeight"] != null)
			{
				m_velocityHeight = skin.Scale(Convert.ToInt32(node.Attributes["velocityHeight"].Value), true);
			}

			// Bypass Image
			BypassImage = LoadImage(node, "bypassImage");
			// Both images are assigned through the properties, not the fields, so this view
			// registers with each loaded image.
			SoloImage = LoadImage(node, "soloImage");

			// Runs last so the defaults fill only colors the XML left unset.
			CreateDefaultColors();
		}

		// CCTOR
		public CMasterSequenceView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			// This constructor skips the base XML path and sets the shared fields itself. Sizes
			// keep their initializer values, and the images and text style start null.
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_parent = parent;		
			m_nodeName = "CMasterSequenceView";
			m_objectiveCClassType = "UIArpeggiatorView";
			CreateDefaultColors();
		}

		/// <summary>
		/// Nine of the ten colors get a fixed skin color name as fallback, and a color already set
		/// is never overwritten.
		/// </summary>
		protected void CreateDefaultColors()
		{
			// Default colors
			if (m_stepGridColor == null)
			{
				m_stepGridColor = m_skin.GetNamedColor("ArpStepGridColor");
			}
			if (m_stepVolumeForeColor == null)
			{
				m_stepVolumeForeColor = m_skin.GetNamedColor("ArpStepVolumeForeColor");
			}
			if (m_stepVolumeFrameColor == null)
			{
				m_stepVolumeFrameColor = m_skin.GetNamedColor("ArpStepVolumeFrameColor");
			}
			if (m_stepVolumeBackColor == null)
			{
				m_stepVolumeBackColor = m_skin.GetNamedColor("ArpStepVolumeBackColor");
			}
			if (m_stepNoteForeColor == null)
			{
				m_stepNoteForeColor = m_skin.GetNamedColor("ArpStepNoteForeColor");
			}
			if (m_stepNoteBackColor == null)
			{
				m_stepNoteBackColor = m_skin.GetNamedColor("ArpStepNoteBackColor");
			}
			if (m_stepNoteFrameColor == null)
			{
				m_stepNoteFrameColor = m_skin.GetNamedColor("ArpStepNoteFrameColor");
			}
			if (m_backColor == null)
			{
				m_backColor = m_skin.GetNamedColor("ArpBackColor");
			}
			if (m_frameColor == null)
			{
				m_frameColor = m_skin.GetNamedColor("ArpFrameColor");
			}
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// Sample data used only for the preview: four steps with velocities on a 0 to 127
			// scale, durations in grid columns and positions as row indexes counted from the
			// bottom. Velocity bars cover 75% of a step's width.
			double velocityMultiplier = 0.75;
			int numSteps = 4;
			int[] velocities = new int[] { 0, 40, 80, 127 };
			int[] stepDurations = new int[] { 1, 2, 3, 4 };
			int[] stepPositions = new int[] { 0, 1, 2, 3 };
			// Row labels, drawn from the end of the list downward.
			string[] stepValues = new string[] { "1st", "2nd", "3rd", "Last", "Rnd", "-2", "-1", "0", "+1", "+2", "Rnd+", "Rnd-" };

			// rect is the frame inset by the line width on every side so that content clears the
			// border.
			int lineInset = m_lineWidth;

			// Offset by line width so top line gets drawn flush
			Rectangle rect = Rectangle.FromLTRB(m_left + parentLeft + lineInset, m_top + parentTop + lineInset, m_right + parentLeft - lineInset, m_bottom + parentTop - lineInset);

			// One label row fits per full textHeight, with at most one row per label: a height of
			// 300 with textHeight 20 gives 15 rows, capped at 12.
			int stepTextRows = rect.Height / m_textHeight;
			if (stepTextRows > stepValues.Length)
			{
				stepTextRows = stepValues.Length;
			}

			Rectangle frame = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);
			// The velocity area gets whatever height the label rows leave above them. With the
			// default line width of 2 that is rect.Height minus rows * textHeight: a height of 200
			// with textHeight 20 gives 10 rows and no velocity area, while 300 gives 12 rows and
			// 60 pixels.
			Rectangle volumeGrid = Rectangle.FromLTRB(rect.Left + m_textWidth, rect.Top, rect.Right, m_bottom + parentTop - 2 - (stepTextRows * m_textHeight));
			// The step grid starts one pixel below the velocity area and runs to rect's bottom.
			// Both areas share the left edge rect.Left + textWidth, which leaves the label column
			// on their left.
			Rectangle stepGrid = Rectangle.FromLTRB(volumeGrid.Left, volumeGrid.Bottom + 1, volumeGrid.Right, rect.Bottom);

			// Get brushes and pens
			Brush backBrush = new SolidBrush(m_backColor.Color);
			// Pens and brushes are built from the named colors on every call, so all nine colors
			// used here must be non-null.
			Pen framePen = new Pen(m_frameColor.Color, m_lineWidth);
			Pen stepGridPen = new Pen(m_stepGridColor.Color);
			Brush velocityForeBrush = new SolidBrush(m_stepVolumeForeColor.Color);
			Pen velocityFramePen = new Pen(m_stepVolumeFrameColor.Color, 2.0f);
			Brush velocityBackBrush = new SolidBrush(m_stepVolumeBackColor.Color);
			Brush stepBackBrush = new SolidBrush(m_stepNoteBackColor.Color);
			Brush stepForeBrush = new SolidBrush(m_stepNoteForeColor.Color);
			Pen stepPen = new Pen(m_stepNoteFrameColor.Color);			

			// The rounded background is filled and outlined on the frame itself, not on the inset
			// rect.
			GUIHelpers.FillRoundedRectangle(g, frame, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
			GUIHelpers.DrawRoundedRectangle(g, frame, framePen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);

			g.FillRectangle(velocityBackBrush, volumeGrid);
			g.FillRectangle(stepBackBrush, stepGrid);

			// The column count is the sum of the durations, 1 + 2 + 3 + 4 = 10 for the sample.
			int stepGridCount = 0;
			for (int stepIndex = 0; stepIndex < numSteps; stepIndex++)
			{
				stepGridCount += stepDurations[stepIndex];
			}
			// yScale maps velocity 127 to the full height of the velocity area, and gridSpacing is
			// one column's width, for example 200 / 10 = 20.
			double yScale = Convert.ToDouble(volumeGrid.Height) / 127.0;
			double gridSpacing = Convert.ToDouble(volumeGrid.Width) / Convert.ToDouble(stepGridCount);
			double gridPos = 0.0;
			int volumeGridPos = 0;
			// Runs stepGridCount + 1 times so both outer edges get a line. Each position is the
			// running total rounded on its own, so rounding errors do not build up.
			for (int stepIndex = 0; stepIndex <= stepGridCount; stepIndex++)
			{
				volumeGridPos = Convert.ToInt32(gridPos);
				gridPos += gridSpacing;
				g.DrawLine(stepGridPen, volumeGrid.Left + volumeGridPos, volumeGrid.Top, volumeGrid.Left + volumeGridPos, volumeGrid.Bottom);
			}

			gridPos = 0.0;
			volumeGridPos = 0;
			for (int stepIndex = 0; stepIndex < numSteps; stepIndex++)
			{
				// A step spans as many columns as its duration: the third step is 3 * 20 = 60 wide
				// with a 45-pixel bar, and velocity 80 on a 127-pixel area gives an 80-pixel bar.
				double actualWidth = gridSpacing * Convert.ToDouble(stepDurations[stepIndex]);
				int blockWidth = Convert.ToInt32(actualWidth);
				int blockWidthActual = Convert.ToInt32(actualWidth * velocityMultiplier);
				int blockHeight = Convert.ToInt32((Convert.ToDouble(velocities[stepIndex]) * yScale));

				// Bars grow upward from the area's bottom, and the line marks each bar's top edge
				// with a 2-pixel pen.
				g.FillRectangle(velocityForeBrush, volumeGrid.Left + volumeGridPos, volumeGrid.Bottom - blockHeight, blockWidthActual, blockHeight);
				g.DrawLine(velocityFramePen, volumeGrid.Left + volumeGridPos, volumeGrid.Bottom - blockHeight, volumeGrid.Left + volumeGridPos + blockWidthActual, volumeGrid.Bottom - blockHeight);

				gridPos += actualWidth;
				// The next step starts after the rounded block width rather than at the rounded
				// gridPos.
				volumeGridPos += blockWidth;
			}

			// Draw the step text
			if (m_textStyle != null)
			{
				// Labels are drawn only when a text style is set. They fill the label column
				// top-down from the step grid's top and take entries from the end of stepValues:
				// with 10 rows, Rnd- heads the column and 1st and 2nd are not drawn.
				int gridLeft = rect.Left;
				int gridTop = stepGrid.Top;
				int stepIndex = stepValues.Length - 1;
				for (int rowIndex = 0; rowIndex < stepTextRows; rowIndex++)
				{
					Rectangle stepTextRect = Rectangle.FromLTRB(gridLeft, gridTop, gridLeft + m_textWidth, gridTop + m_textHeight);
					CStyle.DrawStringUsingStyle(g, stepTextRect, stepValues[stepIndex--], m_textStyle);
					gridTop += m_textHeight;
				}
			}

			// Draw the steps
			for (int rowIndex = 0; rowIndex <= stepTextRows; rowIndex++)
			{
				// The loop draws rows + 1 horizontal lines to bound the label rows, the first on
				// the step grid's top.
				int gridLeft = stepGrid.Left;
				int gridRight = stepGrid.Right;
				int gridTop = stepGrid.Top + (m_textHeight * rowIndex);

				g.DrawLine(stepPen, gridLeft, gridTop, gridRight, gridTop);
			}
			gridPos = 0.0;
			volumeGridPos = 0;
			for (int stepIndex = 0; stepIndex <= stepGridCount; stepIndex++)
			{
				// The vertical lines repeat the velocity area's columns so that both areas line
				// up.
				volumeGridPos = Convert.ToInt32(gridPos);
				gridPos += gridSpacing;
				g.DrawLine(stepPen, stepGrid.Left + volumeGridPos, stepGrid.Top, stepGrid.Left + volumeGridPos, stepGrid.Bottom);
			}
			gridPos = 0.0;
			volumeGridPos = 0;
			for (int stepIndex = 0; stepIndex < numSteps; stepIndex++)
			{
				double actualWidth = gridSpacing * Convert.ToDouble(stepDurations[stepIndex]);
				int blockWidth = Convert.ToInt32(actualWidth);
				// Position counts rows up from the grid's bottom: position 0 fills the lowest row
				// and position 3 the fourth from the bottom.
				int blockOffset = m_textHeight * stepPositions[stepIndex];

				// Each block is inset one pixel on every side so the grid lines stay visible.
				g.FillRectangle(stepForeBrush, stepGrid.Left + volumeGridPos + 1, stepGrid.Bottom - m_textHeight - blockOffset + 1, blockWidth - 2, m_textHeight - 2);

				gridPos += actualWidth;
				volumeGridPos += blockWidth;
			}
		
			// Drawn last so the border lies on top of the preview.
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		protected override CView CreateClone()
		{
			// The base clone must be a CMasterSequenceView. Colors, style and images are looked up
			// through the clone's skin, and setting the images through their properties registers
			// the clone with them.
			CMasterSequenceView cloneView = base.CreateClone() as CMasterSequenceView;
			cloneView.BackColor = cloneView.Skin.GetNamedColor(m_backColor);
			cloneView.FrameColor = cloneView.Skin.GetNamedColor(m_frameColor);
			cloneView.HighlightColor = cloneView.Skin.GetNamedColor(m_highlightColor);
			cloneView.StepGridColor = cloneView.Skin.GetNamedColor(m_stepGridColor);
			cloneView.StepNoteBackColor = cloneView.Skin.GetNamedColor(m_stepNoteBackColor);
			cloneView.StepNoteFrameColor = cloneView.Skin.GetNamedColor(m_stepNoteFrameColor);
			cloneView.StepNoteForeColor = cloneView.Skin.GetNamedColor(m_stepNoteForeColor);
			cloneView.StepVolumeForeColor = cloneView.Skin.GetNamedColor(m_stepVolumeForeColor);
			cloneView.StepVolumeFrameColor = cloneView.Skin.GetNamedColor(m_stepVolumeFrameColor);
			cloneView.StepVolumeBackColor = cloneView.Skin.GetNamedColor(m_stepVolumeBackColor);
			cloneView.MaxStepsPerPage = m_maxStepsPerPage;
			// Only the line width and corner radius pass through paste scaling; the other sizes
			// are copied as they are.
			cloneView.LineWidth = CSkin.PasteProperties.Scale(m_lineWidth);
			cloneView.RoundRectRadius = CSkin.PasteProperties.Scale(m_roundRectRadius);
			cloneView.ItemSpacing = m_itemSpacing;
			cloneView.VelocityHeight = m_velocityHeight;
			cloneView.TextHeight = m_textHeight;
			cloneView.TextWidth = m_textWidth;
			cloneView.BypassImage = cloneView.Skin.GetImage(m_bypassImage);
			cloneView.SoloImage = cloneView.Skin.GetImage(m_soloImage);
			cloneView.TextStyle = cloneView.Skin.GetStyle(m_textStyle);

			return cloneView;
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			// Colors are written by name only when set, so an unset highlight is left out and
			// reloads as null; sizes are always written.
			XmlElement controlElement = base.Save(parentElement);
			if (m_highlightColor != null)
			{
				controlElement.SetAttribute("highlightColor", m_highlightColor.Name);
			}
			if (m_backColor != null)
			{
				controlElement.SetAttribute("backColor", m_backColor.Name);
			}
			if (m_frameColor != null)
			{
				controlElement.SetAttribute("frameColor", m_frameColor.Name);
			}
			if (m_stepGridColor != null)
			{
				controlElement.SetAttribute("stepGridColor", m_stepGridColor.Name);
			}
			if (m_stepVolumeBackColor != null)
			{
				controlElement.SetAttribute("stepVolumeBackColor", m_stepVolumeBackColor.Name);
			}
			if (m_stepVolumeForeColor != null)
			{
				controlElement.SetAttribute("stepVolumeForeColor", m_stepVolumeForeColor.Name);
			}
			if (m_stepVolumeFrameColor != null)
			{
				controlElement.SetAttribute("stepVolumeFrameColor", m_stepVolumeFrameColor.Name);
			}
			if (m_stepNoteForeColor != null)
			{
				controlElement.SetAttribute("stepNoteForeColor", m_stepNoteForeColor.Name);
			}
			if (m_stepNoteFrameColor != null)
			{
				controlElement.SetAttribute("stepNoteFrameColor", m_stepNoteFrameColor.Name);
			}
			if (m_stepNoteBackColor != null)
			{
				controlElement.SetAttribute("stepNoteBackColor", m_stepNoteBackColor.Name);
			}
			controlElement.SetAttribute("textWidth", m_textWidth.ToString());
			controlElement.SetAttribute("textHeight", m_textHeight.ToString());
			controlElement.SetAttribute("maxStepsPerPage", m_maxStepsPerPage.ToString());
			controlElement.SetAttribute("itemSpacing", m_itemSpacing.ToString());
			controlElement.SetAttribute("velocityHeight", m_velocityHeight.ToString());
			controlElement.SetAttribute("lineWidth", m_lineWidth.ToString());
			controlElement.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());

			// The style and images go through the base helpers under the same attribute names the
			// loading constructor reads.
			SaveStyle(controlElement, "textStyle", m_textStyle);

			SaveImage(controlElement, "bypassImage", m_bypassImage);
			SaveImage(controlElement, "soloImage", m_soloImage);

			return controlElement;
		}
	}
}
