/*
 * Represents a modulation-source control in the skin editor that carries a modulation index and an
 * optional text style. The XML constructor reads both from attributes and Save writes them back,
 * so the two form a round trip. Draw paints a cropped background image, the label in that style,
 * and a border.
 */
namespace GUIEditor.GUI
{
    using GUIEditor;
    using GUIEditor.PropertyEditors;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Xml;

    public class CModMatrixModulationSource : CControl
    {
        /// <summary>
        /// Label drawn by Draw; nothing in this class assigns it another value.
        /// </summary>
        private string m_text = "CC0";
        private CStyle m_textStyle;
        private int m_modulationIndex;

        public CModMatrixModulationSource()
        {
            this.m_nodeName = "CModMatrixModulationSource";
        }

        public CModMatrixModulationSource(CSkin skin, CView parent) : base(skin, "CModMatrixModulationSource", parent)
        {
        }

        /// <summary>
        /// Both attributes are optional and leave the defaults when absent; a modulationIndex that
        /// is not an integer makes int.Parse throw.
        /// </summary>
        public CModMatrixModulationSource(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
        {
            if (node.Attributes["textStyle"] != null)
            {
                this.m_textStyle = skin.GetStyle(node.Attributes["textStyle"].Value);
            }
            if (node.Attributes["modulationIndex"] != null)
            {
                this.m_modulationIndex = int.Parse(node.Attributes["modulationIndex"].Value);
            }
        }
        [Category("CModMatrixModulationSource")]
        public int ModulationIndex
        {
            get => m_modulationIndex;
            set
            {
                m_modulationIndex = value;
            }
        }
        [Category("CModMatrixModulationSource")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get => m_textStyle;
            set
            {
                m_textStyle = value;
            }
        }

        protected override CView CreateClone()
        {
            CModMatrixModulationSource source = base.CreateClone() as CModMatrixModulationSource;
            // The style is looked up again through the clone's own skin instead of being copied
            // straight from this instance's field.
            source.TextStyle = source.Skin.GetStyle(this.m_textStyle);
            return source;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            // Converts the parent-relative edges to absolute ones, e.g. parentLeft 10 with m_left
            // 5 and m_right 45 gives left 15 and right 55.
            int num = parentLeft + this.m_left;
            int num2 = num + (this.m_right - this.m_left);
            int num3 = parentTop + this.m_top;
            int num4 = num3 + (this.m_bottom - this.m_top);
            Rectangle r = Rectangle.FromLTRB(num, num3, num2, num4);
            if (this.m_backgroundImage != null)
            {
                // The source region starts at m_backOffset and has the control's own width and
                // height, so the image is cropped rather than scaled.
                g.DrawImage(this.m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + this.m_left, parentTop + this.m_top, parentLeft + this.m_right, parentTop + this.m_bottom), this.m_backOffset.X, this.m_backOffset.Y, this.m_right - this.m_left, this.m_bottom - this.m_top, GraphicsUnit.Pixel);
            }
            if (this.m_textStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, r, this.m_text, this.m_textStyle);
            }
            // The border is drawn last so it sits on top of the image and text.
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            if (this.m_textStyle != null)
            {
                element.SetAttribute("textStyle", this.m_textStyle.Name);
            }
            // Written even when zero, unlike textStyle, which is omitted when unset and stored by
            // name for the XML constructor to look up.
            element.SetAttribute("modulationIndex", this.m_modulationIndex.ToString());
            return element;
        }
    }
}
