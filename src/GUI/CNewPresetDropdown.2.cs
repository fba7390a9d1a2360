/*
 * A control that draws a fixed "New" label in an optional text style over an optional slice of a
 * background image, then adds the border drawn by the base class. On load the "textStyle"
 * attribute is resolved to a style object by name through the skin. Save writes that name back
 * only when a style is set, so loading and saving keeps the attribute present or absent as it was.
 * Cloning passes the style through the clone's skin instead of copying the field directly.
 */
using System.Xml;
using System.Drawing ;

namespace GUIEditor.GUI
{
    public class CNewPresetDropdown : CControl
    {
        [System.ComponentModel.Category("CNewPresetDropdown")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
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

        private CStyle m_textStyle;

        /// <summary>
        /// The label is a constant and is neither loaded from nor written to XML, so every instance
        /// draws "New".
        /// </summary>
        private string m_text = "New";

        public CNewPresetDropdown()
        {
            // This constructor only sets the node name; the text style stays null until it is
            // assigned.
            m_nodeName = "CNewPresetDropdown";
        }

        public CNewPresetDropdown(CSkin skin, CView parent)
            : base(skin, "CNewPresetDropdown", parent)
        {
        }

        public CNewPresetDropdown(CSkin skin, XmlNode node, CView parent)
            : base(skin, node, parent)
        {
            if (node.Attributes["textStyle"] != null)
            {
                // Without a "textStyle" attribute the style stays null, and Draw then skips the
                // label.
                m_textStyle = skin.GetStyle(node.Attributes["textStyle"].Value);
            }
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement Element = base.Save(parentElement);

            if (m_textStyle != null)
            {
                Element.SetAttribute("textStyle", m_textStyle.Name);
            }

            return Element;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            int left = parentLeft + m_left;
            // This equals parentLeft + m_right, so the control keeps its own width: with
            // parentLeft 10, m_left 5 and m_right 45, left is 15 and right is 55.
            int right = left + (m_right - m_left);

            int top = parentTop + m_top;
            int bottom = top + (m_bottom - m_top);
            Rectangle rect = Rectangle.FromLTRB(left, top, right , bottom );

            if (m_backgroundImage != null)
            {
                // The source region starts at m_backOffset and has the control's own width and
                // height, the same size as the destination, so the image slice is copied without
                // scaling.
                g.DrawImage(m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), m_backOffset.X, m_backOffset.Y, m_right -m_left, m_bottom - m_top, GraphicsUnit.Pixel);
            }

            if (m_textStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, rect, m_text, m_textStyle);
            }

            // The border is drawn last so it sits on top of the image and the label.
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        protected override CView  CreateClone()
        {
            // The base clone must be an instance of this class; otherwise the `as` cast yields
            // null and the next line throws.
            CNewPresetDropdown clone = base.CreateClone() as CNewPresetDropdown;
            clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
            return clone as CView;
        }
    }
}
