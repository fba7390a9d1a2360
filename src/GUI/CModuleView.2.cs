/*
 * Describes a skin-editor control as a rounded, framed box holding a one-period sine-wave preview.
 * The XML constructor reads colour names and sizes, resolves the colours through the skin and
 * scales the sizes, and Save writes them back. CreateClone copies them onto a new instance. The
 * sample table is static and shared by every instance, so the first constructor that takes a skin
 * builds it and later ones reuse it. Draw turns colours into pens and brushes and hands them to
 * DrawWaveform2D, which fills and frames the box and then plots the wave.
 */
using System;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
	public class CModuleView : CControlGroup
	{
		private CNamedColor m_backColor;
		private CNamedColor m_frameColor;
		private CNamedColor m_lineColor;
		private CNamedColor m_lineColor2;
		private CNamedColor m_disabledColor;
		/// <summary>
		/// Holds 2048 samples shared across instances; it stays null until a skin-taking
		/// constructor calls CreateWaveform, and until then DrawWaveform2D draws only the box.
		/// </summary>
		private static float[] m_waveformData;
		/// <summary>
		/// Frame pen width and inset of the wave area; the XML constructor passes it through
		/// m_skin.Scale whether or not the attribute is present, so the default of 2 is scaled too.
		/// </summary>
		private int m_lineWidth = 2;
		private int m_roundRectRadius = 4;

		[System.ComponentModel.Category("Colors"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}

		[System.ComponentModel.Category("Colors"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		[System.ComponentModel.Category("Colors"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		[System.ComponentModel.Category("Colors"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}

		[System.ComponentModel.Category("Colors"),
		System.ComponentModel.Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor DisabledColor
		{
			get { return m_disabledColor; }
			set { m_disabledColor = value; }
		}

		[System.ComponentModel.Category("ModuleView")]
		public int LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		[System.ComponentModel.Category("ModuleView")]
		public int RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value; }
		}

		/// <summary>
		/// Only sets the node name and does not call CreateWaveform.
		/// </summary>
		public CModuleView()
		{
			m_nodeName = "CModuleView";
		}

		public CModuleView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_parent = parent;
			m_nodeName = "CModuleView";

			CreateWaveform();
		}

		public CModuleView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// A missing attribute leaves its colour null, and Draw then paints that part
			// transparent.
			if (node.Attributes["lineColor"] != null)
				m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			if (node.Attributes["lineColor2"] != null)
				m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			if (node.Attributes["backColor"] != null)
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			if (node.Attributes["frameColor"] != null)
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);

			// Int32.Parse throws on a non-numeric attribute, and the exception leaves the
			// constructor.
			if (node.Attributes["lineWidth"] != null)
				m_lineWidth = Int32.Parse(node.Attributes["lineWidth"].Value);
			if (node.Attributes["roundRectRadius"] != null)
				m_roundRectRadius = Int32.Parse(node.Attributes["roundRectRadius"].Value);

			m_lineWidth = m_skin.Scale(m_lineWidth, true);
			m_roundRectRadius = m_skin.Scale(m_roundRectRadius, true);

			CreateWaveform();
		}

		/// <summary>
		/// The null check means only the first call allocates; sample i holds sin(i·2π/2048), e.g.
		/// i = 512 gives sin(π/2) = 1.
		/// </summary>
		private static void CreateWaveform()
		{
			if (m_waveformData == null)
			{
				m_waveformData = new float[2048];
				double angleDelta = (System.Math.PI * 2.0) / 2048.0;
				for (int i = 0; i < 2048; i++)
					m_waveformData[i] = (float)System.Math.Sin(angleDelta * Convert.ToDouble(i));
			}
		}

		public override bool IsUsingColor(CNamedColor color)
		{
			if (m_lineColor != null && m_lineColor.Equals(color)) return true;
			else if (m_lineColor2 != null && m_lineColor2.Equals(color)) return true;
			else if (m_backColor != null && m_backColor.Equals(color)) return true;
			else if (m_frameColor != null && m_frameColor.Equals(color)) return true;

			return false;
		}

		/// <summary>
		/// Assumes the base clone is a CModuleView; colours are looked up through the clone's own
		/// skin rather than assigned directly.
		/// </summary>
		protected override CView CreateClone()
		{
			CModuleView newObj = base.CreateClone() as CModuleView;
			newObj.BackColor = newObj.Skin.GetNamedColor(m_backColor);
			newObj.FrameColor = newObj.Skin.GetNamedColor(m_frameColor);
			newObj.LineColor = newObj.Skin.GetNamedColor(m_lineColor);
			newObj.LineColor2 = newObj.Skin.GetNamedColor(m_lineColor2);
			newObj.LineWidth = m_lineWidth;
			newObj.RoundRectRadius = m_roundRectRadius;
			return newObj;
		}

		/// <summary>
		/// Colours are written by name only when set, while both sizes are always written.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement element = base.Save(parentElement);
			if (m_backColor != null)
				element.SetAttribute("backColor", m_backColor.Name);
			if (m_frameColor != null)
				element.SetAttribute("frameColor", m_frameColor.Name);
			if (m_lineColor != null)
				element.SetAttribute("lineColor", m_lineColor.Name);
			if (m_lineColor2 != null)
				element.SetAttribute("lineColor2", m_lineColor2.Name);
			element.SetAttribute("lineWidth", m_lineWidth.ToString());
			element.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());
			return element;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// A null colour becomes Transparent, so an unset part is invisible rather than
			// failing.
			Color backColor = m_backColor == null ? Color.Transparent : m_backColor.Color;
			Color frameColor = m_frameColor == null ? Color.Transparent : m_frameColor.Color;
			Color lineColor = m_lineColor == null ? Color.Transparent : m_lineColor.Color;
			Color lineColor2 = m_lineColor2 == null ? Color.Transparent : m_lineColor2.Color;

			Brush backBrush = new SolidBrush(backColor);
			Pen framePen = new Pen(frameColor, m_lineWidth);
			// The wave outline is always 2 px and the fill bars 1 px; only the frame follows
			// m_lineWidth.
			Pen linePen = new Pen(lineColor, 2);
			Pen linePen2 = new Pen(lineColor2, 1);

			// Stored edges are relative to the parent, so the parent offsets turn them into
			// absolute pixels.
			int left = parentLeft + m_left;
			int top = parentTop + m_top;
			int bottom = parentTop + m_bottom;
			int right = parentLeft + m_right;
			Rectangle drawRect = Rectangle.FromLTRB(left, top, right, bottom);
			Rectangle waveRect = Rectangle.FromLTRB(left + m_lineWidth, top + m_lineWidth, right - m_lineWidth, bottom - m_lineWidth);
			DrawWaveform2D(m_waveformData, drawRect, backBrush, linePen2, linePen, framePen, g);
			// Drawn last so the border sits on top of the frame and wave.
			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		private void DrawWaveform2D(float[] waveform, Rectangle drawRectangle, Brush backBrush, Pen linePenFill, Pen linePen, Pen framePen, Graphics g)
		{
			// Example: height 100 and lineWidth 2 give waveHeight 98, halfHeight 49, and centerY =
			// top + 50.
			int waveHeight = drawRectangle.Height - m_lineWidth;
			int waveWidth = drawRectangle.Width - m_lineWidth;
			int centerY = drawRectangle.Top + (drawRectangle.Height) / 2;
			float halfHeight = (float)Convert.ToSingle(waveHeight) / 2.0f;

			// The fill comes before the frame so the frame pen covers the fill's edge.
			GUIHelpers.FillRoundedRectangle(g, drawRectangle, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
			GUIHelpers.DrawRoundedRectangle(g, drawRectangle, framePen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);

			if (waveform != null)
			{
				// Source samples per pixel column, rounded to the nearest whole number; with 2048
				// samples and waveWidth 98 this gives 20.9 + 0.5, which is 21.
				int samples = (int)(((float)waveform.Length / Convert.ToSingle(waveWidth)) + 0.5f);
				int y1 = 0, x1 = 0;
				for (int i = 0, c = 0; i < waveWidth; i++, c = c + samples)
				{
					// Each column plots the peak of its span, which gives the wave's maximum over
					// those samples rather than a single sample value.
					float pv = GUIHelpers.FindMax(waveform, c, c + samples);
					// Screen y grows downward, so subtracting lifts positive values; pv = 1 with
					// halfHeight 49 lands 49 px above centre.
					int y = centerY - Convert.ToInt32(halfHeight * pv);
					int x = drawRectangle.Left + 1 + i;

					// A vertical bar from the centre to the sample fills the area between the axis
					// and the curve.
					g.DrawLine(linePenFill, x, centerY, x, y);

					// Column 0 has no previous point, so the connecting outline starts at column
					// 1.
					if (i > 0)
						g.DrawLine(linePen, x1, y1, x, y);
					y1 = y;
					x1 = x;
				}
			}
		}
	}
}
