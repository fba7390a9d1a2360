/*
 * Draws a framed preview of a curve whose bend comes from the inherited m_defaultValue. It also
 * keeps four named colors and a modulation index, which are read from XML attributes, saved back
 * and copied on clone. Each constructor ends with CreateDefaultColors, which looks up a skin-wide
 * named color for every color field that is still null, so colors named by the node win over
 * defaults. Draw fills the inset interior and shades under the curve with one-pixel vertical
 * strokes in LineColor2. It then traces the curve itself with a two-pixel pen in LineColor.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Summary description for CModMatrixCurveView.
	/// </summary>
	 public class CModMatrixCurveView : CControl 
	{
		#region Member Variables

		// local instance vars
		CNamedColor m_lineColor;
		/// <summary>
		/// Color of the one-pixel vertical strokes that shade the area under the curve; m_lineColor
		/// is the two-pixel curve drawn over them.
		/// </summary>
		CNamedColor m_lineColor2;
		CNamedColor m_backColor;
		CNamedColor m_frameColor;
		/// <summary>
		/// Plain integer kept in step with the modulationIndex attribute by the XML constructor and
		/// Save, and copied by CreateClone.
		/// </summary>
		int m_modulationIndex;
		
		#endregion

		#region Default Properties

		/// <summary>
		/// Modulation Index
		/// </summary>
		[CategoryAttribute("CModMatrixModulationType")] 
		public int ModulationIndex
		{
			get 
			{ 
				return m_modulationIndex;
			}
			set
			{
				m_modulationIndex = value;
			}
		}
		#endregion

		#region Custom Properties
		/// <summary>
		/// Frame color
		/// </summary>
		[CategoryAttribute("Colors")]
		[EditorAttribute(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor
		{
			get 
			{ 
				return m_frameColor;
			}
			set
			{
				m_frameColor = value;
			}
		}

		/// <summary>
		/// Background color
		/// </summary>
		[CategoryAttribute("Colors")]
		[EditorAttribute(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor
		{
			get 
			{ 
				return m_backColor;
			}
			set
			{
				m_backColor = value;
			}
		}
				
		[CategoryAttribute("Colors")] 
		[EditorAttribute(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor
		{
			get 
			{ 
				return m_lineColor;
			}
			set
			{
				m_lineColor = value;
			}
		}

		[CategoryAttribute("Colors")] 
		[EditorAttribute(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor2
		{
			get 
			{ 
				return m_lineColor2;
			}
			set
			{
				m_lineColor2 = value;
			}
		}
		
		#endregion

		#region CModMatrixCurveView()
		/// <summary>
		/// CModMatrixCurveView
		/// </summary>
		public CModMatrixCurveView() : base()
		{			
			m_nodeName = "CModMatrixCurveView";
			
			// All four colors are still null here, so each one gets the skin's named default.
			CreateDefaultColors();
		}
		#endregion

		#region CModMatrixCurveView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
		/// <summary>
		/// CModMatrixCurveView
		/// </summary>
		public CModMatrixCurveView(CSkin skin, CLayout layout, CDialog dialog, 
			XmlNode node, CView parent) : 
			base(skin, layout, dialog, node, parent)
		{			
			// "modulationIndex"
			if (node.Attributes["modulationIndex"] != null)
			{
				// Int32.Parse throws on text that is not an integer, so a bad attribute makes
				// loading this control fail.
				m_modulationIndex = Int32.Parse(node.Attributes["modulationIndex"].Value);
			}
			// lineColor
			if (node.Attributes["lineColor"] != null) 
			{
				// Colors named in the node are resolved through the skin here; CreateDefaultColors
				// at the end only fills the ones the node left out.
				m_lineColor		= m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			}
			// lineColor2
			if (node.Attributes["lineColor2"] != null) 
			{
				m_lineColor2	= m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			}
			// backColor
			if (node.Attributes["backColor"] != null) 
			{
				m_backColor		= m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			}
			// frameColor
			if (node.Attributes["frameColor"] != null) 
			{
				m_frameColor	= m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			}
			// create defaults
			CreateDefaultColors();
		}
		#endregion

		#region CreateDefaultColors()
		/// <summary>
		/// CreateDefaultColors
		/// Will create default colors for all properties
		/// </summary>
		protected void CreateDefaultColors()
		{
			// lineColor
			if (m_lineColor == null)
			{
				// Each field is replaced only while it is null, so colors set from XML or through
				// the properties survive. Each lookup uses a skin color name with a System.Drawing
				// color as the second argument.
				m_lineColor = m_skin.GetNamedColor("EnvelopeLineColor", Color.Gray);
			}
			// lineColor2
			if (m_lineColor2 == null)
			{
				m_lineColor2 = m_skin.GetNamedColor("EnvelopeLineColor2", Color.Gray);
			}
			// backColor
			if (m_backColor == null)
			{
				m_backColor = m_skin.GetNamedColor("EnvelopeBackColor", Color.Silver);
			}
			// frameColor
			if (m_frameColor == null)
			{
				m_frameColor = m_skin.GetNamedColor("EnvelopeFrameColor", Color.LightGray);
			}
		}
		#endregion

		#region CModMatrixCurveView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		/// <summary>
		/// CModMatrixCurveView
		/// </summary>
		public CModMatrixCurveView(CSkin skin, CLayout layout, CDialog dialog, CView parent) : base()
		{
			// m_skin must be assigned before CreateDefaultColors runs at the end, because every
			// default is looked up through it.
			m_skin			= skin;
			m_layout		= layout;
			m_dialog		= dialog;
			m_parent		= parent;
			m_nodeName		= "CModMatrixCurveView";
			
			CreateDefaultColors();
		}
		#endregion

		#region Save(XmlElement parentElement)
		/// <summary>
		/// Save
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			// call base class
			XmlElement node = base.Save (parentElement);
			// modulationIndex
			node.SetAttribute("modulationIndex", m_modulationIndex.ToString());
			// backColor
			if (!m_backColor.Equals(Color.Empty))
			{
				// A color is written by its Name only when it does not equal Color.Empty; an
				// omitted attribute makes a later load take the skin default instead. The
				// modulation index above is always written.
				node.SetAttribute("backColor", m_backColor.Name);
			}
			// frameColor
			if (!m_frameColor.Equals(Color.Empty))
			{
				node.SetAttribute("frameColor", m_frameColor.Name);
			}
			// lineColor
			if (!m_lineColor.Equals(Color.Empty))
			{
				node.SetAttribute("lineColor", m_lineColor.Name);
			}
			// lineColor2
			if (!m_lineColor2.Equals(Color.Empty))
			{
				node.SetAttribute("lineColor2", m_lineColor2.Name);
			}
			// return
			return node;
		}
		#endregion

		#region CreateClone()
		/// <summary>
		/// CreateClone
		/// </summary>
		protected override CView CreateClone()
		{
			// call base class
			CModMatrixCurveView ctrlClone		= base.CreateClone() as CModMatrixCurveView;
			// backColor
			ctrlClone.BackColor					= ctrlClone.Skin.GetNamedColor(m_backColor);
			// frameColor
			ctrlClone.FrameColor				= ctrlClone.Skin.GetNamedColor(m_frameColor);
			// lineColor
			ctrlClone.LineColor					= ctrlClone.Skin.GetNamedColor(m_lineColor);
			// lineColor2
			ctrlClone.LineColor2				= ctrlClone.Skin.GetNamedColor(m_lineColor2);
			// The colors above are resolved again through the clone's own skin, while the index is
			// copied as a plain value.
			ctrlClone.ModulationIndex			= m_modulationIndex;
			// return it
			return ctrlClone;
		}
		#endregion

		#region Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		/// <summary>
		/// Turns the control's bounds into absolute coordinates by adding the parent offset, then
		/// paints the frame, background and curve before the shared border.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			// local vars
			Rectangle rectDrawInterior	= Rectangle.FromLTRB( m_left + parentLeft + 1, 
				m_top + parentTop + 1, 
				m_right + parentLeft - 1, 
				m_bottom + parentTop - 1);

			// The outline uses the full bounds and the interior is inset one pixel on each side,
			// so the fill leaves the frame visible. For left 10, right 110 and a parent offset of
			// 0, the interior runs from 11 to 109, a width of 98.
			Rectangle rectDrawOutline	= Rectangle.FromLTRB( m_left + parentLeft, 
				m_top + parentTop, 
				m_right + parentLeft, 
				m_bottom + parentTop);

			// create pens and brushes
			Brush brushBack			= new SolidBrush(m_backColor.Color);
			Pen penFrame			= new Pen(m_frameColor.Color);
			Pen penLines			= new Pen(m_lineColor.Color, 2);
			Pen penLines2			= new Pen(m_lineColor2.Color, 1);
			
			// draw the frame
			g.DrawRectangle (penFrame, rectDrawOutline);
			g.FillRectangle (brushBack, rectDrawInterior);

			// local vars
			int lastX				= 0;
			int lastY				= 0;
			// Reciprocal of the interior width, so i * step runs from 0 up to (Width - 1) /
			// Width. A zero width gives infinity, but the loop below then draws nothing.
			float step				= (1.0f / Convert.ToSingle(rectDrawInterior.Width));
			float height			= Convert.ToSingle(rectDrawInterior.Height);
			penLines.Width 			= 2;
			Rectangle rect			= rectDrawInterior;
			// With no default value the curve stays linear: curveAmount 0 and multiplier 1 give
			// offset = height * factor, a straight diagonal from the bottom left.
			float curveAmount		= 0.0f;
			float multiplier		= 1.0f;
			if (m_defaultValue != "")
			{
				// Centers the integer default value on 64: 64 gives 0, 96 gives 0.5, 128 gives 1
				// and 0 gives -1.
				float dv			= Convert.ToSingle(Int32.Parse(m_defaultValue) - 64) / 64.0f;
				if (dv < 0)
				{
					// Negative bends are scaled to a third, so dv = -1 gives -0.333. x + c*x^3
					// then has slope 1 - 0.999*x^2, still positive on 0..1, so the curve flattens
					// near the top but never turns back down.
					curveAmount		= 0.333f * dv;
				}
				else
				{
					curveAmount		= dv;
				}
				// Normalizes the curve so it reaches full height at factor 1. There, factor +
				// c*factor^3 equals 1 + c, and multiplying by 1 / (1 + c) brings it back to 1; for
				// c = 0.5 the multiplier is 0.667.
				multiplier = 1.0f / (1 + curveAmount);
			}
			// A zero or negative interior width skips the loop, so only the frame and background
			// are drawn.
			for (int i = 0; i < rectDrawInterior.Width; i++)
			{
				float factor = Convert.ToSingle(i) * step;
				// Example with height 50, c = 0.5, multiplier 0.667 and factor 0.5: 0.5 +
				// 0.5*0.125 = 0.5625, times 0.667 is 0.375, times 50 is 18.75, which
				// Convert.ToInt32 rounds to 19 pixels above the bottom.
				int offset = Convert.ToInt32(height * multiplier * (factor + (curveAmount * factor * factor * factor)));
				// Shades the column from the bottom edge up to one pixel below the curve point for
				// this column.
				g.DrawLine(penLines2, rect.Left + i, rect.Bottom, rect.Left + i, rect.Bottom - (offset - 1));
				if (i > 0)
				{
					// Joins the previous column's point to this one; the first column has no
					// predecessor and only gets its shading stroke.
					g.DrawLine (penLines, rect.Left + lastX, rect.Bottom - lastY, rect.Left + i, rect.Bottom - offset);        
				}
				lastX = i;
				lastY = offset;
			}      
			
			// draw any border around control
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
		#endregion
	}
}
