using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A button for the presets; like CTransparentButton it loads, saves and draws only what
    /// CControl does.
    /// </summary>
    class CPresetButton : CTransparentButton
    {
        public CPresetButton(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CPresetButton";
        }

        public CPresetButton(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
