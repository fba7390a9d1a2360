/*
 * Control that adds nothing to the base control except its XML node name, so all loading, saving
 * and drawing comes from CControl.
 */
using System.Xml;

namespace GUIEditor.GUI
{
    class CTransparentButton : CControl
    {
        public CTransparentButton()
        {
            m_nodeName = "CTransparentButton";
        }

        public CTransparentButton(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CTransparentButton", parent)
        {
        }

        public CTransparentButton(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
