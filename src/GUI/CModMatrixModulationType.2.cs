/*
 * A control that draws a fixed X label over an optional background image and stores an integer
 * modulation index. The XML constructor reads the style name and index, Save writes them back,
 * Draw paints the background, label and border, and CreateClone looks the style up again in the
 * clone's skin.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;

namespace GUIEditor.GUI
{
	/////////////////////////////////////////////////////
	// CModMatrixModulationType

	public class CModMatrixModulationType : CControl
	{
        private CStyle m_textStyle;
		private int m_modulationIndex;

		/// <summary>
		/// This is never reassigned here, so the label is always X.
		/// </summary>
		private string m_text = "X";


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


		[CategoryAttribute("CModMatrixModulationType")]
		[Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get
			{
				return m_textStyle;
			}
			set
			{
				m_textStyle = value;
			}
		}


		public CModMatrixModulationType()
			: base()
		{
            m_nodeName = "CModMatrixModulationType";
		}
		public CModMatrixModulationType(CSkin skin, CView parent)
			: base(skin, "CModMatrixModulationType", parent)
		{
		}

		public CModMatrixModulationType(CSkin skin, XmlNode node, CView parent)
			: base(skin, node, parent)
		{
			if (node.Attributes["textStyle"] != null)
			{
                m_textStyle = skin.GetStyle(node.Attributes["textStyle"].Value);
			}
			if (node.Attributes["modulationIndex"] != null)
			{
				// int.Parse throws on a value that is not an integer; without the attribute the
				// index stays 0.
				m_modulationIndex = int.Parse(node.Attributes["modulationIndex"].Value);
			}
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement temp = base.Save(parentElement);
			if (m_textStyle != null)
			{
				temp.SetAttribute("textStyle", m_textStyle.Name);
			}
			// The index is written every time, even when it is 0, while the style name is written
			// only when a style is set.
			temp.SetAttribute("modulationIndex", m_modulationIndex.ToString());
			return temp;
		}

		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			int l = parentLeft + m_left;
			// r and b are absolute edges, so textRect covers the same area as the background
			// rectangle.
			int r = l + (m_right - m_left);
			int t = parentTop + m_top;
			int b = t + (m_bottom - m_top);
			Rectangle textRect = Rectangle.FromLTRB(l, t, r, b);
			if (m_backgroundImage != null)
			{
				// Copies a control-sized region of the image, starting at m_backOffset, into the
				// control's rectangle.
				g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), m_backOffset.X, m_backOffset.Y, m_right - m_left, m_bottom - m_top, GraphicsUnit.Pixel);
			}
			if (m_textStyle != null)
			{
				CStyle.DrawStringUsingStyle(g, textRect, m_text, m_textStyle);
			}

			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		protected override CView CreateClone()
		{
			CModMatrixModulationType clone = base.CreateClone() as CModMatrixModulationType;
			// The style is looked up in the clone's skin rather than reused directly.
			clone.TextStyle = clone.Skin.GetStyle(this.m_textStyle);
            return clone;
		}
	}







} // end namespace GUIEditor.GUI
