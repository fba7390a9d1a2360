/*
 * Represents a label that shows a fixed version string in a single text style. The style name is
 * read from the optional "textStyle" attribute, written back by Save, and looked up again in the
 * clone's skin by CreateClone. Draw measures the string with that style, and when it does not fit,
 * grows the control's own bounds before painting, so drawing can change the layout.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GUIEditor.PropertyEditors;
using System.ComponentModel;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
	public class CVersionLabel : CControl
	{
        /// <summary>
        /// Optional; Save omits the attribute when this is null.
        /// </summary>
        protected CStyle m_textStyle;

        [Category("CVersionLabel")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }

        [Browsable(false)]
        public string TextStyleName
        {
            get { return m_textStyle.Name; }
            // Resolves the name through the current Skin.
            set { m_textStyle = Skin.GetStyle(value); }
        }

		public CVersionLabel()
		{
            m_nodeName = "CVersionLabel";
		}

        //Creating from the ToolBox
        public CVersionLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CVersionLabel", parent)
        {
        }

        //Creating from a saved XmlNode
        public CVersionLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            if (node.Attributes["textStyle"] != null)
            {
                TextStyleName = node.Attributes["textStyle"].Value;
            }
        }


        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            if (m_textStyle != null)
            {
                element.SetAttribute("textStyle", m_textStyle.Name);
            }

            return element;
        }

        protected override CView CreateClone()
        {
            CVersionLabel label = base.CreateClone() as CVersionLabel;

            label.TextStyle = label.Skin.GetStyle(m_textStyle);

            return label;
        }
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            string text = "2.5.1.35";
            if (m_textStyle != null)
            {
                int changeSize = 0;
                SizeF txtSize = CStyle.MeasureString(g, text, m_textStyle);
                // Sizes are rounded by adding 0.5 before converting, so a measured height of 20.2
                // becomes 21.
                int txtHeight = Convert.ToInt32(txtSize.Height + 0.5f);
                int txtWidth = Convert.ToInt32(txtSize.Width + 0.5f);
                // Bounds only grow: a taller string extends Bottom downward, and a smaller string
                // never shrinks the control.
                if (txtHeight > Height)
                {
                    Bottom = Bottom + (txtHeight - Height);
                }
                if (txtWidth > Width)
                {
                    changeSize = txtWidth - Width;
                    // How the width grows depends on alignment. Centered text splits the
                    // difference between both sides, so 10 moves each side by 5. Left-aligned text
                    // extends the right edge, right-aligned text the left edge, and any other
                    // alignment leaves the width unchanged.
                    switch (m_textStyle.HorizontalAlignment)
                    {
                        case(eHorizontalTextAlignment.kCenterText):
                            m_left -= changeSize / 2;
                            m_right += changeSize / 2;
                            break;
                        case(eHorizontalTextAlignment.kLeftText):
                            m_right += changeSize;
                            break;
                        case(eHorizontalTextAlignment.kRightText):
                            m_left -= changeSize;
                            break;
                        default:
                            break;
                    }
                }

            }
            // The base draw runs after the bounds change, so it sees the new size; the string is
            // then drawn unscaled in the updated rectangle.
            base.Draw(parentLeft, parentTop, g, scaleFactor);
            CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), text, m_textStyle);

            DrawBorderAroundControl(parentLeft, parentTop, g);

        }

	}
}
