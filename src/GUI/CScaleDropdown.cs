using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A drop-down of the scales, bound to a parameter with a value list; it draws and saves like
    /// COptionMenu does.
    /// </summary>
    public class CScaleDropdown : COptionMenu
    {
        public CScaleDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CScaleDropdown";
        }

        public CScaleDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
