using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// The preset drop-down of a module. It draws like CNewPresetDropdown; a CModuleContainer shows
    /// it only while the container or the drop-down is selected.
    /// </summary>
    public class CPresetDropdown : CNewPresetDropdown
    {
        public CPresetDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CPresetDropdown";
        }

        public CPresetDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
