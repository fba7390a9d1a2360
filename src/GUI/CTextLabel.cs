using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A text label: the lines of Texts in its text style, drawn and saved like CMultiLineLabel.
    /// </summary>
    public class CTextLabel : CMultiLineLabel
    {
        public CTextLabel(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CTextLabel";
        }

        public CTextLabel(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
