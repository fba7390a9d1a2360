using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A drop-down of the skins, which are folders; it draws and saves like CFolderDropdown.
    /// </summary>
    public class CSkinDropdown : CFolderDropdown
    {
        public CSkinDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CSkinDropdown";
        }

        public CSkinDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
