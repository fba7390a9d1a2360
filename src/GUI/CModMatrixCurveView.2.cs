/*
 * Draws a response curve for a modulation destination, shaped by the control's default value,
 * inside a framed, filled rectangle. The XML constructor reads the modulation index and color
 * names from node attributes, then CreateDefaultColors fills in any color left unset from the
 * skin. Save writes these attributes back, and CreateClone copies them, re-resolving each color
 * through the clone's skin. Draw uses the inherited bounds and default value and does not read the
 * modulation index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
	/// <summary>
	/// View to display default curves for the default source modulation matrix destinations.
	/// </summary>
	public class CModMatrixCurveView : CControl
	{
		/// <summary>
		/// Round-tripped through the "modulationIndex" attribute and copied on clone. Defaults to 0
		/// when the attribute is absent.
		/// </summary>
		private int m_modulationIndex = 0;
		private CNamedColor m_lineColor;
		private CNamedColor m_lineColor2;
		private CNamedColor m_backColor;
		private CNamedColor m_frameColor;

		[Category("CModMatrixModulationType")]
		public int ModulationIndex
		{
			get { return m_modulationIndex; }
			set { m_modulationIndex = value; }
		}
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}

		public CModMatrixCurveView() : base()
		{
			m_nodeName = "CModMatrixCurveView";
			CreateDefaultColors();
		}
		public CModMatrixCurveView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
		{
			// int.Parse throws if the attribute is not an integer. Colors are looked up by name
			// through the skin.
			if(node.Attributes["modulationIndex"]		!= null) m_modulationIndex = int.Parse( node.Attributes["modulationIndex"].Value );
			if(node.Attributes["lineColor"]				!= null) m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			if(node.Attributes["lineColor2"]			!= null) m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			if(node.Attributes["backColor"]				!= null) m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			if(node.Attributes["frameColor"]			!= null) m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);

			// Runs after the attribute reads so that only colors the node did not name get skin
			// defaults.
			CreateDefaultColors();
		}
		protected void CreateDefaultColors()
		{
		    // Each missing color is resolved from a named skin color, with the given system color
		    // as fallback.
		    if( m_lineColor == null )		m_lineColor		= m_skin.GetNamedColor("EnvelopeLineColor",    Color.Gray);
		    if( m_lineColor2 == null )		m_lineColor2	= m_skin.GetNamedColor("EnvelopeLineColor2",   Color.Gray);
		    if( m_backColor == null )		m_backColor		= m_skin.GetNamedColor("EnvelopeBackColor",    Color.Silver);
		    if( m_frameColor == null )		m_frameColor	= m_skin.GetNamedColor("EnvelopeFrameColor",   Color.LightGray);
		}
		/// <summary>
		/// Sets the inherited fields directly instead of loading them from an XML node, so every
		/// color comes from CreateDefaultColors.
		/// </summary>
		public CModMatrixCurveView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			m_skin		= skin;
			m_layout	= layout;
			m_dialog	= dialog;
			m_parent	= parent;
			m_nodeName	= "CModMatrixCurveView";
			CreateDefaultColors();
		}
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);
			node.SetAttribute("modulationIndex", m_modulationIndex.ToString());
			// Colors are saved by name only when not equal to Color.Empty, so a reload resolves
			// them again through the skin.
			if( !m_backColor.Equals(Color.Empty) )		node.SetAttribute("backColor",		m_backColor.Name);
			if( !m_frameColor.Equals(Color.Empty) )		node.SetAttribute("frameColor",		m_frameColor.Name);
			if( !m_lineColor.Equals(Color.Empty) )		node.SetAttribute("lineColor",		m_lineColor.Name);
			if( !m_lineColor2.Equals(Color.Empty) )		node.SetAttribute("lineColor2",		m_lineColor2.Name);
			return node;
		}
		protected override CView CreateClone()
		{
			// The base clone copies the common state. The colors are then looked up by name in the
			// clone's skin so it holds that skin's color objects.
			CModMatrixCurveView view = base.CreateClone() as CModMatrixCurveView;
			view.BackColor				= view.Skin.GetNamedColor(m_backColor);
			view.FrameColor				= view.Skin.GetNamedColor(m_frameColor);
			view.LineColor				= view.Skin.GetNamedColor(m_lineColor);
			view.LineColor2				= view.Skin.GetNamedColor(m_lineColor2);
			view.ModulationIndex		= m_modulationIndex;
			return view;
		}
		public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
		{
			// The fill area is inset one pixel inside the frame rectangle so the frame stays
			// visible.
			System.Drawing.Rectangle r		= System.Drawing.Rectangle.FromLTRB(m_left+parentLeft+1, m_top+parentTop+1, m_right+parentLeft-1, m_bottom+parentTop-1);
			System.Drawing.Rectangle borderR	= System.Drawing.Rectangle.FromLTRB(m_left+parentLeft, m_top+parentTop, m_right+parentLeft, m_bottom+parentTop);

			System.Drawing.Brush backBrush = new SolidBrush(m_backColor.Color);
			System.Drawing.Pen framePen = new Pen(m_frameColor.Color);
			System.Drawing.Pen linePen = new Pen(m_lineColor.Color, 2);
			System.Drawing.Pen linePen2 = new Pen(m_lineColor2.Color, 1);

			g.DrawRectangle(framePen, borderR);
			g.FillRectangle(backBrush, r);

			int lastX = 0;
			int lastY = 0;
			// Converts a pixel column to an x position from 0 up to just under 1. If the width is
			// zero the loop below never runs.
			float inc = 1.0f / System.Convert.ToSingle(r.Width);
			float af = System.Convert.ToSingle(r.Height);
			linePen.Width = 2;
			Rectangle controlRect = r;

            float exponentialFactor = 0.0f;
            float maxValue = 1.0f;
			// With no default value the factor stays 0 and the curve is a straight diagonal.
			if(m_defaultValue != "")
			{
                // The default value is centered on 64 and scaled by 64. For example, "96" gives
                // 0.5, factor 0.5 and maxValue 1/1.5 ≈ 0.667. "0" gives -1, factor -0.333 and
                // maxValue 1.5.
                int defaultValueInt = int.Parse(m_defaultValue) - 64;
                float defaultValueNormalized = System.Convert.ToSingle(defaultValueInt) / 64.0f;

                if(defaultValueNormalized < 0.0f)
                    exponentialFactor = 0.333f * defaultValueNormalized;
                else
                    exponentialFactor = 1.0f * defaultValueNormalized;
                // Normalizes the curve so it reaches the full height at x = 1. For factor 0.5,
                // 0.667 × (1 + 0.5) = 1.
                maxValue = 1.0f / (1.0f + exponentialFactor);
			}

			for(int x = 0; x < r.Width; x++)
			{
				float xf = System.Convert.ToSingle(x) * inc;
				// Evaluates y = maxValue × (x + factor × x³), scaled to the pixel height and
				// measured up from the bottom edge.
				int newY = System.Convert.ToInt32(af * maxValue * (xf + exponentialFactor * xf * xf * xf));
				// draw a little line filling under the exponential curve
				g.DrawLine(linePen2, controlRect.Left + x, controlRect.Bottom, controlRect.Left + x, controlRect.Bottom - newY + 1);
                
				// draw the actual exponential curve
                if(x > 0)
					g.DrawLine(linePen, controlRect.Left + lastX, controlRect.Bottom - lastY, controlRect.Left + x, controlRect.Bottom - newY);
				// Keeps the previous point so the next column draws a connected segment. The first
				// column has no segment.
				lastX = x;
				lastY = newY;
			}

			// The base border is drawn last so it sits on top of the curve and fill.
			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}
	}
}
