using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Tabs over the items of a collection chunk. It draws like CSynthModulesTabView, and the
    /// template editor reads its ParameterGroup.
    /// </summary>
    public class CCollectionTabView : CSynthModulesTabView
    {
        public CCollectionTabView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CCollectionTabView";
        }

        public CCollectionTabView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
