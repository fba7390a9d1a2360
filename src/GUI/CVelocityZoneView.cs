/*
 * Defines an editor view that draws a fixed velocity-zone curve inside a filled, framed rounded
 * box. Colors, text style and sizes are read from XML attributes in the loading constructor, any
 * colors still null are then filled from skin named colors, and Save writes the same attribute
 * names back out. CreateClone resolves the colors again against the clone's skin and rescales the
 * sizes. The curve is a 128-entry table built by CreateGraphData and passed to
 * GUIHelpers.DrawGraph by Draw.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;
using GUIEditor.PropertyEditors; 

namespace GUIEditor.GUI
{
	public class CVelocityZoneView : CControlGroup
	{
		List<Point>		m_Points = new List<Point>();
		private CNamedColor m_lineColor;
		private CNamedColor m_lineColor2;
		private CNamedColor m_pointFrameColor = null;
		private CNamedColor m_pointBackColor = null;
		private CNamedColor m_selectedPointBackColor = null;
		private CNamedColor m_selectedPointFrameColor = null;

		private CNamedColor m_backColor = null;
		private CNamedColor m_frameColor = null;
		private CNamedColor m_octaveSeparatorColor = null;
		private CStyle m_textStyle = null;
		/// <summary>
		/// Curve values indexed 0 to 127, each from 0 to 1; built by CreateGraphData and read only
		/// by Draw.
		/// </summary>
		private float[] m_graphData;
		private int m_textHeight = 20;

		private int m_roundRectRadius = 4;
		public int LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		int m_lineWidth = 2;
		public int RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value;  }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PointFrameColor
		{
			get { return m_pointFrameColor; }
			set { m_pointFrameColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PointBackColor
		{
			get { return m_pointBackColor; }
			set { m_pointBackColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor SelectedPointBackColor
		{
			get { return m_selectedPointBackColor; }
			set { m_selectedPointBackColor = value; }
		}


		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor SelectedPointFrameColor
		{
			get { return m_selectedPointFrameColor; }
			set { m_selectedPointFrameColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor GridColor
		{
			get { return m_octaveSeparatorColor; }
			set { m_octaveSeparatorColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}

		[System.ComponentModel.Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		/// <summary>
		/// Hidden from the property grid because it stores the style by name; the setter resolves
		/// the name through Skin.GetStyle, so the skin must be set before it is assigned.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string TextStyleName
		{
			get { return m_textStyle.Name; }
			set { m_textStyle = Skin.GetStyle(value); }
		}

		public int TextHeight
		{
			get { return m_textHeight; }
			set { m_textHeight = value; }
		}

		/// <summary>
		/// Answers whether any of the nine color fields is the given color, returning true at the
		/// first match; null fields are skipped rather than compared. Text style is checked
		/// separately by IsUsingStyle.
		/// </summary>
		public override bool IsUsingColor(CNamedColor color)
		{
			if (m_lineColor != null && m_lineColor.Equals(color))
				return true;
			if (m_lineColor2 != null && m_lineColor2.Equals(color))
				return true;
			if (m_backColor != null && m_backColor.Equals(color))
				return true;
			if (m_frameColor != null && m_frameColor.Equals(color))
				return true;
			if (m_octaveSeparatorColor != null && m_octaveSeparatorColor.Equals(color))
				return true;
			if (m_pointBackColor != null && m_pointBackColor.Equals(color))
				return true;
			if (m_pointFrameColor != null && m_pointFrameColor.Equals(color))
				return true;
			if (m_selectedPointBackColor != null && m_selectedPointBackColor.Equals(color))
				return true;
			if (m_selectedPointFrameColor != null && m_selectedPointFrameColor.Equals(color))
				return true;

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

		/// <summary>
		/// Sets only the node name; unlike the other constructors it calls neither
		/// CreateDefaultColors nor CreateGraphData.
		/// </summary>
		public CVelocityZoneView()
		{
			m_nodeName = "CVelocityZoneView";
		}

		/// <summary>
		/// Skin, layout, dialog and parent are assigned first because CreateDefaultColors looks
		/// colors up through m_skin.
		/// </summary>
		public CVelocityZoneView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_nodeName = "CVelocityZoneView";
			m_parent = parent;
			CreateDefaultColors();
			CreateGraphData();
		}

		/// <summary>
		/// The base constructor handles the common view attributes; each attribute read here is
		/// optional and leaves its field at its default when absent.
		/// </summary>
		public CVelocityZoneView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			if (node.Attributes["lineColor"] != null)
			{
				m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			}
			if (node.Attributes["lineColor2"] != null)
			{
				m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			}
			if (node.Attributes["backColor"] != null)
			{
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			}
			if (node.Attributes["frameColor"] != null)
			{
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			}
			if (node.Attributes["octaveSeparatorColor"] != null)
			{
				m_octaveSeparatorColor = m_skin.GetNamedColor(node.Attributes["octaveSeparatorColor"].Value);
			}
			if (node.Attributes["pointBackColor"] != null)
			{
				m_pointBackColor = m_skin.GetNamedColor(node.Attributes["pointBackColor"].Value);
			}
			if (node.Attributes["pointFrameColor"] != null)
			{
				m_pointFrameColor = m_skin.GetNamedColor(node.Attributes["pointFrameColor"].Value);
			}
			if (node.Attributes["selectedPointBackColor"] != null)
			{
				m_selectedPointBackColor = m_skin.GetNamedColor(node.Attributes["selectedPointBackColor"].Value);
			}
			if (node.Attributes["selectedPointFrameColor"] != null)
			{
				m_selectedPointFrameColor = m_skin.GetNamedColor(node.Attributes["selectedPointFrameColor"].Value);
			}
			if (node.Attributes["textStyle"] != null)
			{
				// Assigned through TextStyleName so the name is looked up as a style in the skin.
				TextStyleName = node.Attributes["textStyle"].Value;
			}
			if (node.Attributes["lineWidth"] != null)
			{
				// int.Parse throws on a non-integer attribute; sizes pass through skin.Scale
				// before they are stored, as do roundRectRadius and textHeight below.
				m_lineWidth = skin.Scale(int.Parse(node.Attributes["lineWidth"].Value), true);
			}
			if (node.Attributes["roundRectRadius"] != null)
			{
				m_roundRectRadius = skin.Scale(int.Parse(node.Attributes["roundRectRadius"].Value), true);
			}
			if (node.Attributes["textHeight"] != null)
			{
				m_textHeight = skin.Scale(int.Parse(node.Attributes["textHeight"].Value), true);
			}

			// Runs after attribute parsing, so colors named in the XML are kept and only the
			// missing ones get skin defaults.
			CreateDefaultColors();
			CreateGraphData();
		}

		/// <summary>
		/// Fills each still-null color field with the skin's named color for it; fields already set
		/// are left alone. The grid color uses the octave name, matching its octaveSeparatorColor
		/// attribute.
		/// </summary>
		protected void CreateDefaultColors()
		{
			if (m_pointFrameColor == null)
			{
				m_pointFrameColor = m_skin.GetNamedColor("KeyscalerPointFrameColor");
			}
			if (m_pointBackColor == null)
			{
				m_pointBackColor = m_skin.GetNamedColor("KeyscalerPointBackColor");
			}
			if (m_pointFrameColor == null)
			{
				m_pointFrameColor = m_skin.GetNamedColor("KeyscalerPointFrameColor");
			}
			if (m_selectedPointBackColor == null)
			{
				m_selectedPointBackColor = m_skin.GetNamedColor("KeyscalerSelectedPointBackColor");
			}
			if (m_selectedPointFrameColor == null)
			{
				m_selectedPointFrameColor = m_skin.GetNamedColor("KeyscalerSelectedPointFrameColor");
			}
			if (m_octaveSeparatorColor == null)
			{
				m_octaveSeparatorColor = m_skin.GetNamedColor("KeyscalerOctaveColor");
			}
			if (m_lineColor == null)
			{
				m_lineColor = m_skin.GetNamedColor("KeyscalerLineColor");
			}
			if (m_lineColor2 == null)
			{
				m_lineColor2 = m_skin.GetNamedColor("KeyscalerLineColor2");
			}
			if (m_backColor == null)
			{
				m_backColor = m_skin.GetNamedColor("KeyscalerBackColor");
			}
			if (m_frameColor == null)
			{
				m_frameColor = m_skin.GetNamedColor("KeyscalerFrameColor");
			}
		}
		/// <summary>
		/// Colors are looked up again in the clone's skin by GetNamedColor, and the text style
		/// reference is shared with the source. LineWidth, RoundRectRadius and TextHeight are
		/// passed through CSkin.PasteProperties.Scale.
		/// </summary>
		protected override CView CreateClone()
		{
			CVelocityZoneView view = (base.CreateClone() as CVelocityZoneView);
			view.BackColor = view.Skin.GetNamedColor(BackColor);
			view.FrameColor = view.Skin.GetNamedColor(FrameColor);
			view.LineColor = view.Skin.GetNamedColor(LineColor);
			view.LineColor2 = view.Skin.GetNamedColor(LineColor2);
			view.GridColor = view.Skin.GetNamedColor(GridColor);
			view.TextStyle = TextStyle;
			view.SelectedPointFrameColor = view.Skin.GetNamedColor(SelectedPointFrameColor);
			view.SelectedPointBackColor = view.Skin.GetNamedColor(SelectedPointBackColor);

			view.PointFrameColor = view.Skin.GetNamedColor(PointFrameColor);
			view.PointBackColor = view.Skin.GetNamedColor(PointBackColor);

			view.m_octaveSeparatorColor = view.Skin.GetNamedColor(GridColor);

			view.LineWidth = CSkin.PasteProperties.Scale(LineWidth);
			view.RoundRectRadius = CSkin.PasteProperties.Scale(RoundRectRadius);
			view.TextHeight = CSkin.PasteProperties.Scale(TextHeight);
			return view;
		}
		/// <summary>
		/// A color is written as its name only when the field is set and compares unequal to
		/// Color.Empty. Line width, text height and corner radius are always written, as the values
		/// currently held.
		/// </summary>
		public override System.Xml.XmlElement Save(System.Xml.XmlElement parentElement)
		{
			System.Xml.XmlElement viewElement = base.Save(parentElement);


			if (m_backColor != null && !m_backColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("backColor", m_backColor.Name);
			}
			if (m_frameColor != null && !m_frameColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("frameColor", m_frameColor.Name);
			}
			if (m_lineColor != null && !m_lineColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("lineColor", m_lineColor.Name);
			}
			if (m_lineColor2 != null && !m_lineColor2.Equals(Color.Empty))
			{
				viewElement.SetAttribute("lineColor2", m_lineColor2.Name);
			}
			if (m_octaveSeparatorColor != null && !m_octaveSeparatorColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("octaveSeparatorColor", m_octaveSeparatorColor.Name);
			}
			if (m_pointBackColor != null && !m_pointBackColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("pointBackColor", m_pointBackColor.Name);
			}
			if (m_pointFrameColor != null && !m_pointFrameColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("pointFrameColor", m_pointFrameColor.Name);
			}
			if (m_selectedPointBackColor != null && !m_selectedPointBackColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("selectedPointBackColor", m_selectedPointBackColor.Name);
			}
			if (m_selectedPointFrameColor != null && !m_selectedPointFrameColor.Equals(Color.Empty))
			{
				viewElement.SetAttribute("selectedPointFrameColor", m_selectedPointFrameColor.Name);
			}
			if (m_textStyle != null)
			{
				viewElement.SetAttribute("textStyle", m_textStyle.Name);
			}
			// Written with int.ToString so the loading constructor's int.Parse can read it back.
			viewElement.SetAttribute("lineWidth", m_lineWidth.ToString());
			viewElement.SetAttribute("textHeight", m_textHeight.ToString());

			viewElement.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());

			return viewElement;
		}


		/// <summary>
		/// Builds the table only when none exists, so later calls keep the current data. Zones for
		/// 128 entries: 0 to 11 are 0, 12 to 23 rise, 24 to 107 are 1, 108 to 119 fall, and 120 to
		/// 127 keep the array's default 0.
		/// </summary>
		void CreateGraphData()
		{
			if (m_graphData == null)
			{
				int zoneStart = 12;
				int zoneEnd = 24;
				int zoneEnd2 = 108;
				int zoneEnd3 = 120;
				int numPoints = 128;
				float[] graph = new float[numPoints];

				for (int i = 0; i < zoneStart; i++)
				{
					graph[i] = 0;
				}
				// Rising edge in steps of 1/12: index 12 gives 0, index 18 gives 6/12 = 0.5, index
				// 23 gives 11/12 ≈ 0.917, so 1 is first reached at index 24.
				for (int i = zoneStart; i < zoneEnd; i++)
				{
					float pos = (float)(i - zoneStart);
					float range = (1 / Convert.ToSingle(zoneEnd - zoneStart));
					graph[i] = pos * range;
				}
				// Full-value plateau across indices 24 to 107.
				for (int i = zoneEnd; i < zoneEnd2; i++)
				{
					graph[i] = 1f;
				}
				// Falling edge mirroring the rise: index 108 gives 1, index 114 gives 1 - 6/12 =
				// 0.5, index 119 gives 1 - 11/12 ≈ 0.083.
				for (int i = zoneEnd2; i < zoneEnd3; i++)
				{
					float pos = (float)(i - zoneEnd2);
					float range = (1 / Convert.ToSingle(zoneEnd3 - zoneEnd2));
					graph[i] = 1f - pos * range;
				}
				m_graphData = graph;
			}
		}
		/// <summary>
		/// Draws the control border, then the filled and framed rounded box and the curve; if any
		/// of the eight colors used here is null it returns after the border only. The grid color,
		/// text style and text height are not used here.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
		{
			DrawBorderAroundControl(parentLeft, parentTop, g);

			if (m_backColor == null ||
				m_pointBackColor == null ||
				m_pointFrameColor == null ||
				m_selectedPointBackColor == null ||
				m_selectedPointFrameColor == null ||
				m_frameColor == null ||
				m_lineColor == null ||
				m_lineColor2 == null)
				return;

			// Outer box edges: the view's own position offset by the parent's origin, inset by
			// m_margin on every side.
			int left = m_left + parentLeft + m_margin;
			int top = m_top + parentTop + m_margin;
			int right = m_right + parentLeft - m_margin;
			int bottom = m_bottom + parentTop - m_margin;

			// Top and bottom borders are zero, so the graph height equals Height minus two line
			// widths. For Height 100 and line width 2, the inner rectangle spans from top + 2 to
			// top + 98.
			int totalHeight = Height - m_lineWidth * 2;

			int topBorder = 0;
			int bottomBorder = 0;
			int graphHeight = totalHeight - topBorder - bottomBorder;
			int graphTop = m_lineWidth;
			int graphBottom = graphTop + graphHeight;

			Rectangle outerRect = Rectangle.FromLTRB(left, top, right, bottom);
			// Inset horizontally by the line width so the curve stays inside the frame pen.
			Rectangle innerRect = Rectangle.FromLTRB(left + m_lineWidth, top + graphTop,
				right - m_lineWidth, top + graphBottom);

			Brush backBrush = new SolidBrush(m_backColor.Color);
			Pen framePen = new Pen(m_frameColor.Color, m_lineWidth);
			// The bar pen uses LineColor at width 2 and the line pen uses LineColor2 at width 1;
			// both are handed to DrawGraph with the curve.
			Pen barPen = new Pen(m_lineColor.Color, 2f);
			Pen linePen = new Pen(m_lineColor2.Color, 1);

			// The fill comes first so the frame drawn next sits on top of it, with the same radius
			// on all four corners.
			GUIHelpers.FillRoundedRectangle(g, outerRect, backBrush,
				m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
			GUIHelpers.DrawRoundedRectangle(g, outerRect, framePen,
				m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);

			// Draw the line
			GUIHelpers.DrawGraph(m_graphData, 0,
				1f, 0,
				innerRect,
				0, 0, g,
				null,
				null,
				linePen, barPen);
		}

		/// <summary>
		/// Draws a square of side 2 * size centred on (X, Y): it is filled first and then outlined
		/// so the frame stays visible over the fill.
		/// </summary>
		public static void DrawRectangleAroundPoint(int X, int Y, int size, Graphics g, Pen frameColor, Brush backColor)
		{
			Rectangle outerRect = Rectangle.FromLTRB(X - size, Y - size, X + size, Y + size);
			g.FillRectangle(backColor, outerRect);
			g.DrawRectangle(frameColor, outerRect);
		}
	}
}
