using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// The older name of a text button in a button group; it loads, saves and draws as CTextButton,
    /// which converts it with CTextButton(CGroupButton).
    /// </summary>
    class CGroupButton : CTextButton
    {
        public CGroupButton(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CGroupButton";
        }

        public CGroupButton(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }

        public override string ToString()
        {
            return "CGroupButton, text = " + Text;
        }
    }
}
