/*
 * Editor-side control for a step sequencer. It keeps named colors, two images, a text style and
 * layout sizes, reads them from optional XML attributes and writes them back in Save. Pixel sizes
 * read from XML pass through skin.Scale, and colors the XML leaves unset are filled from skin
 * colors in CreateDefaultColors. Draw renders a fixed preview: a velocity strip with bars, then a
 * note grid with row labels and note blocks, laid out from TextWidth, TextHeight and LineWidth.
 * The image property setters keep each image's list of referencing views up to date. CreateClone
 * resolves colors, images and style again through the clone's own skin.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
    public class CMasterSequenceView : CControl
    {
		private int m_maxStepsPerPage = 16;
        /// <summary>
        /// These defaults apply when an attribute is missing. Unlike values read from XML, they are
        /// not passed through skin.Scale.
        /// </summary>
        private int m_textWidth = 40;
		private int m_textHeight = 20;
		private int m_velocityHeight = 120;
        private int m_lineWidth = 2;
        private int m_roundRectRadius = 4;
        private int m_itemSpacing = 4;

		/// <summary>
		/// Each color stays null until XML or CreateDefaultColors sets it. m_highlightColor has no
		/// default. Draw reads .Color from every color except the highlight, so those must be set
		/// before drawing.
		/// </summary>
		private CNamedColor	m_highlightColor;
		private CNamedColor	m_stepGridColor;
		private CNamedColor	m_stepVolumeForeColor;
		private CNamedColor	m_stepVolumeFrameColor;
		private CNamedColor	m_stepVolumeBackColor;
		private CNamedColor	m_stepNoteForeColor;
		private CNamedColor	m_stepNoteFrameColor;
		private CNamedColor	m_stepNoteBackColor;
		private CNamedColor	m_backColor;
		private CNamedColor	m_frameColor;

        /// <summary>
        /// Assign these through BypassImage and SoloImage, not the fields, so that the image
        /// records this view as referencing it.
        /// </summary>
        private CImage m_bypassImage;
        private CImage m_soloImage;

        private CStyle m_textStyle;


#region Public Properties
		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor HighlightColor
		{
			get { return m_highlightColor; }
			set { m_highlightColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor StepGridColor
		{
			get { return m_stepGridColor; }
			set { m_stepGridColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor StepVolumeBackColor
		{
			get { return m_stepVolumeBackColor; }
			set { m_stepVolumeBackColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor StepVolumeForeColor
		{
			get { return m_stepVolumeForeColor; }
			set { m_stepVolumeForeColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor StepVolumeFrameColor
		{
			get { return m_stepVolumeFrameColor; }
			set { m_stepVolumeFrameColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor StepNoteForeColor
		{
			get { return m_stepNoteForeColor; }
			set { m_stepNoteForeColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor StepNoteFrameColor
		{
			get { return m_stepNoteFrameColor; }
			set { m_stepNoteFrameColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor StepNoteBackColor
		{
			get { return m_stepNoteBackColor; }
			set { m_stepNoteBackColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}

		[Category("MasterSequencer")]
		public int TextWidth
		{
			get { return m_textWidth; }
			set { m_textWidth = value; }
		}

		[Category("MasterSequencer")]
		public int TextHeight
		{
			get { return m_textHeight; }
			set { m_textHeight = value; }
		}

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage BypassImage
        {
            get { return m_bypassImage; }
            // The old image drops this view before the new one adds it, so each image lists the
            // view only while the view uses it. A null value just clears the reference.
            set 
            {
                if (m_bypassImage != null)
                    m_bypassImage.RemoveReferencingView(this, "BypassImage");
                m_bypassImage = value; 
                if (m_bypassImage != null)
                    m_bypassImage.AddReferencingView(this, "BypassImage");
            }
        }

		[Category("MasterSequencer")]
		[Editor(typeof(GUIEditor.PropertyEditors.CImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImage SoloImage
        {
            get { return m_soloImage; }
            // Same register-and-unregister order as BypassImage, using the "SoloImage" key.
            set
            {
                if (m_soloImage != null)
                    m_soloImage.RemoveReferencingView(this, "SoloImage");
                m_soloImage = value;
                if (m_soloImage != null)
                    m_soloImage.AddReferencingView(this, "SoloImage");
            }
        }


		[Category("MasterSequencer")]
		public int MaxStepsPerPage
		{
			get { return m_maxStepsPerPage; }
			set { m_maxStepsPerPage = value; }
		}


		[Category("MasterSequencer")]
		public int LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		[Category("MasterSequencer")]
		public int RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value; }
		}

		[Category("MasterSequencer")]
		public int ItemSpacing
		{
			get { return m_itemSpacing; }
			set { m_itemSpacing = value; }
		}

		[Category("MasterSequencer")]
		public int VelocityHeight
		{
			get { return m_velocityHeight; }
			set { m_velocityHeight = value; }
		}
#endregion
		/// <summary>
		/// Checks all ten color fields in turn and stops at the first match; null fields never
		/// match.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if (m_highlightColor != null && m_highlightColor.Equals(color))
				return true;
			else if (m_stepGridColor != null && m_stepGridColor.Equals(color))
				return true;
			else if (m_stepVolumeForeColor != null && m_stepVolumeForeColor.Equals(color))
				return true;
			else if (m_stepVolumeBackColor != null && m_stepVolumeBackColor.Equals(color))
				return true;
			else if (m_stepVolumeFrameColor != null && m_stepVolumeFrameColor.Equals(color))
				return true;
			else if (m_stepNoteForeColor != null && m_stepNoteForeColor.Equals(color))
				return true;
			else if (m_stepNoteBackColor != null && m_stepNoteBackColor.Equals(color))
				return true;
			else if (m_stepNoteFrameColor != null && m_stepNoteFrameColor.Equals(color))
				return true;
			else if (m_backColor != null && m_backColor.Equals(color))
				return true;
			else if (m_frameColor != null && m_frameColor.Equals(color))
				return true;
			else
				return false;
		}

        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style))
                return true;
            else
                return false;
        }


#region Constructors and Destructors
		/// <summary>
		/// Every attribute is optional, and missing ones keep their field defaults. Colors are
		/// looked up by name through m_skin and the style through skin. Number attributes go
		/// through Convert.ToInt32, which throws on text that is not a number.
		/// </summary>
		public CMasterSequenceView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			m_nodeName = "CMasterSequenceView";
            m_objectiveCClassType = "UIArpeggiatorView";

			if (node.Attributes["highlightColor"] != null)
				m_highlightColor = m_skin.GetNamedColor(node.Attributes["highlightColor"].Value);
			if (node.Attributes["backColor"] != null)
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			if (node.Attributes["frameColor"] != null)
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			if (node.Attributes["stepGridColor"] != null)
				m_stepGridColor = m_skin.GetNamedColor(node.Attributes["stepGridColor"].Value);
			if (node.Attributes["stepVolumeBackColor"] != null)
				m_stepVolumeBackColor = m_skin.GetNamedColor(node.Attributes["stepVolumeBackColor"].Value);
			if (node.Attributes["stepVolumeForeColor"] != null)
				m_stepVolumeForeColor = m_skin.GetNamedColor(node.Attributes["stepVolumeForeColor"].Value);
			if (node.Attributes["stepVolumeFrameColor"] != null)
				m_stepVolumeFrameColor = m_skin.GetNamedColor(node.Attributes["stepVolumeFrameColor"].Value);
			if (node.Attributes["stepNoteForeColor"] != null)
				m_stepNoteForeColor = m_skin.GetNamedColor(node.Attributes["stepNoteForeColor"].Value);
			if (node.Attributes["stepNoteFrameColor"] != null)
				m_stepNoteFrameColor = m_skin.GetNamedColor(node.Attributes["stepNoteFrameColor"].Value);
			if (node.Attributes["stepNoteBackColor"] != null)
				m_stepNoteBackColor = m_skin.GetNamedColor(node.Attributes["stepNoteBackColor"].Value);

            if (node.Attributes["textStyle"] != null)
                m_textStyle = skin.GetStyle(node.Attributes["textStyle"].Value);
			
			// Pixel sizes go through skin.Scale(value, true) as they are read.
			if (node.Attributes["textWidth"] != null)
				m_textWidth = skin.Scale(Convert.ToInt32(node.Attributes["textWidth"].Value), true);

			if (node.Attributes["textHeight"] != null)
				m_textHeight = skin.Scale(Convert.ToInt32(node.Attributes["textHeight"].Value), true);

			// maxStepsPerPage is a count, not a pixel size, so it is the one number read without
			// scaling.
			if (node.Attributes["maxStepsPerPage"] != null)
				m_maxStepsPerPage = Convert.ToInt32(node.Attributes["maxStepsPerPage"].Value);

			if (node.Attributes["lineWidth"] != null)
				m_lineWidth = skin.Scale(Convert.ToInt32(node.Attributes["lineWidth"].Value), true);

			if (node.Attributes["roundRectRadius"] != null)
				m_roundRectRadius = skin.Scale(Convert.ToInt32(node.Attributes["roundRectRadius"].Value), true);

			if (node.Attributes["itemSpacing"] != null)
				m_itemSpacing = skin.Scale(Convert.ToInt32(node.Attributes["itemSpacing"].Value), true);

			if (node.Attributes["velocityHeight"] != null)
				m_velocityHeight = skin.Scale(Convert.ToInt32(node.Attributes["velocityHeight"].Value), true);

            // The properties are used here, not the fields, so the loaded images register this
            // view.
            BypassImage = LoadImage(node, "bypassImage");
            SoloImage = LoadImage(node, "soloImage");

            // This must come after all attributes are read, because it fills only the colors still
            // null and so keeps those the XML gave.
            CreateDefaultColors();
        }


		/// <summary>
		/// Builds the control without XML. It sets the skin, layout, dialog and parent itself,
		/// keeps the unscaled field defaults, and takes every color except the highlight from the
		/// skin defaults.
		/// </summary>
		public CMasterSequenceView(CSkin skin, CLayout layout, CDialog dialog, 
            CView parent)
		{
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_parent = parent;
			m_nodeName = "CMasterSequenceView";
            m_objectiveCClassType = "UIArpeggiatorView";

            CreateDefaultColors();
		}


        /// <summary>
        /// Fills each null color, except the highlight, from a fixed skin color name. m_skin must
        /// already be set.
        /// </summary>
        protected void CreateDefaultColors()
        {
			if (m_stepGridColor == null)
				m_stepGridColor = m_skin.GetNamedColor("ArpStepGridColor");
			if (m_stepVolumeForeColor == null)
				m_stepVolumeForeColor = m_skin.GetNamedColor("ArpStepVolumeForeColor");
			if (m_stepVolumeFrameColor == null)
				m_stepVolumeFrameColor = m_skin.GetNamedColor("ArpStepVolumeFrameColor");
			if (m_stepVolumeBackColor == null)
				m_stepVolumeBackColor = m_skin.GetNamedColor("ArpStepVolumeBackColor");
			if (m_stepNoteForeColor == null)
				m_stepNoteForeColor = m_skin.GetNamedColor("ArpStepNoteForeColor");
			if (m_stepNoteBackColor == null)
				m_stepNoteBackColor = m_skin.GetNamedColor("ArpStepNoteBackColor");
			if (m_stepNoteFrameColor == null)
				m_stepNoteFrameColor = m_skin.GetNamedColor("ArpStepNoteFrameColor");
			if (m_backColor == null)
				m_backColor = m_skin.GetNamedColor("ArpBackColor");
			if (m_frameColor == null)
				m_frameColor = m_skin.GetNamedColor("ArpFrameColor");
        }
#endregion


#region Methods
		/// <summary>
		/// Draws a preview from the fixed arrays below instead of stored step data.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			//
			// Hardcoded test values
			//

			double HackTheMethod = 0.75;

			// This must not exceed the length of the sample arrays, because every step loop
			// indexes them up to stepsPerPage.
			int stepsPerPage = 4;

			int[] testVel = new int[]{ 0, 40, 80, 127 };
			int[] testLen = new int[]{ 1, 2, 3, 4 };
			int[] testOct = new int[]{ 0, 1, 2, 3 };
			
			// Row labels. They are drawn from the last entry upward, one per visible row.
			string[] texts = new string[]{ "1st", "2nd", "3rd", "Last", "Rnd", "-2", "-1", "0", "+1", "+2", "Rnd+", "Rnd-" };

			int width = this.TextWidth;
			int height = this.TextHeight;

			int lineWidth = this.LineWidth;


			// Setup rectangles

			Rectangle r = Rectangle.FromLTRB(
				Left	+ parentLeft + lineWidth, 
				Top		+ parentTop	 + lineWidth, 
				Right	+ parentLeft - lineWidth, 
				Bottom	+ parentTop	 - lineWidth
			);

			// TextHeight must not be zero, since r.Height is divided by it. The row count is
			// capped at texts.Length (12) so that the labels never run out.
			int visibleRows = r.Height / height;
			if(visibleRows > texts.Length)
				visibleRows = texts.Length;

			Rectangle outerRect = Rectangle.FromLTRB(
				Left	+ parentLeft, 
				Top		+ parentTop, 
				Right	+ parentLeft, 
				Bottom	+ parentTop
				);


			// Example: a 200x200 control at 0,0 with lineWidth 2, TextWidth 40 and TextHeight 20
			// gives r = (2,2,198,198) and visibleRows = 196 / 20 = 9. veloRect is then (42, 2,
			// 198, 200 - 180 - 2 = 18). The bottom is taken from the uninset outer edge.
			Rectangle veloRect = Rectangle.FromLTRB(
				r.Left + width,
				r.Top,
				r.Right, 

				// for some odd reason we need to pass two margin pixels so we are compatible
				// with the OpenGL rendered version in the plugin
				Bottom + parentTop - visibleRows * height - 2
				);

			// The note grid starts one pixel below the velocity strip and runs to the inset
			// bottom, 19 to 198 in the example.
			Rectangle gridRect = Rectangle.FromLTRB(
				veloRect.Left, 
				veloRect.Bottom + 1, 
				veloRect.Right,
				r.Bottom
				);


			
			// Some colors
			Brush backBrush = new SolidBrush(m_backColor.Color);
			Pen backPen = new Pen(m_frameColor.Color, lineWidth);
			

			Pen gridPen = new Pen(m_stepGridColor.Color);

			Brush velFillBrush = new SolidBrush(m_stepVolumeForeColor.Color);
			Pen velFillPen = new Pen(m_stepVolumeFrameColor.Color, 2f);
			Brush velBackBrush = new SolidBrush(m_stepVolumeBackColor.Color);

			Brush noteBackBrush = new SolidBrush(m_stepNoteBackColor.Color);
			Brush noteFillBrush = new SolidBrush(m_stepNoteForeColor.Color);
			Pen noteFrameBrush = new Pen(m_stepNoteFrameColor.Color);
			

			// Fill and frame view
			GUIHelpers.FillRoundedRectangle(g, outerRect, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
			// The fill and the frame share the same corner radius on all four corners; the frame
			// uses m_lineWidth.
			GUIHelpers.DrawRoundedRectangle(g, outerRect, backPen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);

			// Render test content
			g.FillRectangle(velBackBrush, veloRect);
			g.FillRectangle(noteBackBrush, gridRect);


			// Grid

			int lenSum = 0;
			// The sample lengths add up to 1 + 2 + 3 + 4 = 10 grid columns.
			for(int i = 0 ; i < stepsPerPage ; i++)
				lenSum += testLen[i];

			int velMax = 127;
			// Maps velocity 0..127 onto the strip height. A 16 px strip gives 16 / 127 ≈ 0.126 px
			// per step, so 127 fills it.
			double velFactor = Convert.ToDouble(veloRect.Height) / Convert.ToDouble(velMax);
			// stepHeight is the horizontal width of one length unit. In the example, 156 / 10 =
			// 15.6 px.
			double stepHeight = Convert.ToDouble(veloRect.Width) / Convert.ToDouble(lenSum);

			double totalWidth = 0;
			int offset = 0;


			// Draws lenSum + 1 lines so that both outer edges are included. Each x is the rounded
			// running total, 0, 16, 31, 47 and so on, so rounding error does not build up.
			for(int i = 0 ; i <= lenSum ; i++)
			{
				offset = Convert.ToInt32(totalWidth);
				totalWidth += stepHeight;
				g.DrawLine(gridPen, veloRect.Left + offset, veloRect.Top, veloRect.Left + offset, veloRect.Bottom);
			}


			// Steps

			totalWidth = 0;
			offset = 0;
			// Each step spans testLen units. offset moves by the rounded width, while the bar
			// itself is drawn at 0.75 of that width.
			for(int i = 0 ; i < stepsPerPage ; i++)
			{
				double nextWidth = stepHeight * Convert.ToDouble(testLen[i]);

				int w = Convert.ToInt32(nextWidth);
				int h = Convert.ToInt32((nextWidth) * HackTheMethod);
				// Example: velocity 40 at 0.126 px per step rounds to 5 px tall; velocity 0 leaves
				// only the top line at the strip's bottom.
				int y = Convert.ToInt32(Convert.ToDouble(testVel[i]) * velFactor);

				g.FillRectangle(velFillBrush, veloRect.Left + offset, veloRect.Bottom - y, h, y);
				// The top edge of each bar is outlined with the 2 px frame pen.
				g.DrawLine(velFillPen, veloRect.Left + offset, veloRect.Bottom - y, veloRect.Left + offset + h, veloRect.Bottom - y);

				totalWidth += nextWidth;
				offset += w;
			}


			// Notegrid text
			if(TextStyle != null)
			{
				// Labels fill the left column next to the note grid. The first row shows
				// texts[11], then the index goes down. With at most 12 rows it never goes below 0.
				int x = r.Left;
				int y = gridRect.Top;

				int txtStep = texts.Length - 1;

				for(int i = 0 ; i < visibleRows ; i++)
				{
					Rectangle textRect = Rectangle.FromLTRB(x, y, x + this.TextWidth, y + this.TextHeight);
					CStyle.DrawStringUsingStyle(g, textRect, texts[txtStep--], this.TextStyle);
					y += this.TextHeight;
				}
			}
			
			
			// Notegrid
			for(int i = 0 ; i <= visibleRows ; i++)
			{
				int startX = gridRect.Left;
				int endX = gridRect.Right;
				// visibleRows + 1 lines are drawn, one per row boundary spaced TextHeight apart
				// from gridRect.Top.
				int y = gridRect.Top + (height * i);

				g.DrawLine(noteFrameBrush, startX, y, endX, y);
			}

			totalWidth = 0;
			offset = 0;

			// The note grid's vertical lines use the same rounded column positions as the velocity
			// grid.
			for(int i = 0 ; i <= lenSum ; i++)
			{
				offset = Convert.ToInt32(totalWidth);
				totalWidth += stepHeight;
				g.DrawLine(noteFrameBrush, gridRect.Left + offset, gridRect.Top, gridRect.Left + offset, gridRect.Bottom);
			}

			totalWidth = 0;
			offset = 0;
			for(int i = 0 ; i < stepsPerPage ; i++)
			{
				double nextWidth = stepHeight * Convert.ToDouble(testLen[i]);

				int w = Convert.ToInt32(nextWidth);
				// testOct sets how many rows above the bottom row a block sits. With oct 2 and
				// height 20, the block is raised by 40 px.
				int y = height * testOct[i];

				// Blocks are inset 1 px on every side so that the grid lines stay visible around
				// them.
				g.FillRectangle(noteFillBrush, gridRect.Left + offset + 1, gridRect.Bottom - height - y + 1, w - 2, height - 2);

				totalWidth += nextWidth;
				offset += w;
			}



			// The border is drawn last, on top of the preview.
			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		protected override CView CreateClone()
		{
			// The base clone must be a CMasterSequenceView, since the `as` cast result is used
			// without a check.
			CMasterSequenceView clone = base.CreateClone() as CMasterSequenceView;
			// Colors, images and the style are looked up again through the clone's skin, so the
			// clone refers to entries in its own skin rather than the source's.
			clone.BackColor = clone.Skin.GetNamedColor(m_backColor);
			clone.FrameColor = clone.Skin.GetNamedColor(m_frameColor);
			clone.HighlightColor = clone.Skin.GetNamedColor(m_highlightColor);
			clone.StepGridColor = clone.Skin.GetNamedColor(m_stepGridColor);
			clone.StepNoteBackColor = clone.Skin.GetNamedColor(m_stepNoteBackColor);
			clone.StepNoteFrameColor = clone.Skin.GetNamedColor(m_stepNoteFrameColor);
			clone.StepNoteForeColor = clone.Skin.GetNamedColor(m_stepNoteForeColor);
			clone.StepVolumeForeColor = clone.Skin.GetNamedColor(m_stepVolumeForeColor);
			clone.StepVolumeFrameColor = clone.Skin.GetNamedColor(m_stepVolumeFrameColor);
			clone.StepVolumeBackColor = clone.Skin.GetNamedColor(m_stepVolumeBackColor);
			clone.MaxStepsPerPage = m_maxStepsPerPage;

			// Only the line width and corner radius pass through the paste scaling; the other
			// sizes are copied unchanged.
			clone.LineWidth = CSkin.PasteProperties.Scale(m_lineWidth);
			clone.RoundRectRadius = CSkin.PasteProperties.Scale(m_roundRectRadius);
			clone.ItemSpacing = m_itemSpacing;
			clone.VelocityHeight = m_velocityHeight;
			clone.TextHeight = m_textHeight;
			clone.TextWidth = m_textWidth;
            clone.BypassImage = clone.Skin.GetImage(m_bypassImage);
            clone.SoloImage = clone.Skin.GetImage(m_soloImage);
            clone.TextStyle = clone.Skin.GetStyle(m_textStyle);

			return clone;
		}

		/// <summary>
		/// Colors are saved by name and only when set, so a missing highlight color is simply left
		/// out.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement childElement = base.Save(parentElement);

			if (m_highlightColor != null)
				childElement.SetAttribute("highlightColor", m_highlightColor.Name);
			if (m_backColor != null)
				childElement.SetAttribute("backColor", m_backColor.Name);
			if (m_frameColor != null)
				childElement.SetAttribute("frameColor", m_frameColor.Name);
			if (m_stepGridColor != null)
				childElement.SetAttribute("stepGridColor", m_stepGridColor.Name);
			if (m_stepVolumeBackColor != null)
				childElement.SetAttribute("stepVolumeBackColor", m_stepVolumeBackColor.Name);
			if (m_stepVolumeForeColor != null)
				childElement.SetAttribute("stepVolumeForeColor", m_stepVolumeForeColor.Name);
			if (m_stepVolumeFrameColor != null)
				childElement.SetAttribute("stepVolumeFrameColor", m_stepVolumeFrameColor.Name);
			if (m_stepNoteForeColor != null)
				childElement.SetAttribute("stepNoteForeColor", m_stepNoteForeColor.Name);
			if (m_stepNoteFrameColor != null)
				childElement.SetAttribute("stepNoteFrameColor", m_stepNoteFrameColor.Name);
			if (m_stepNoteBackColor != null)
				childElement.SetAttribute("stepNoteBackColor", m_stepNoteBackColor.Name);
			
			// Sizes are always written, defaults included, as the current pixel values.
			childElement.SetAttribute("textWidth", m_textWidth.ToString());
			childElement.SetAttribute("textHeight", m_textHeight.ToString());
			childElement.SetAttribute("maxStepsPerPage", m_maxStepsPerPage.ToString());
			childElement.SetAttribute("itemSpacing", m_itemSpacing.ToString());
			childElement.SetAttribute("velocityHeight", m_velocityHeight.ToString());
			childElement.SetAttribute("lineWidth", m_lineWidth.ToString());
			childElement.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());


            // The style and both images are written through the shared helpers under the same
            // attribute names the constructor reads.
            SaveStyle(childElement, "textStyle", m_textStyle);
            SaveImage(childElement, "bypassImage", m_bypassImage);
            SaveImage(childElement, "soloImage", m_soloImage);
			
			return childElement;
		}
#endregion
    }
}
