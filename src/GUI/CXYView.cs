using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// An X-Y view of a parameter group; it draws and saves like C2DEnvelopeView, whose stages
    /// move in two dimensions.
    /// </summary>
    public class CXYView : C2DEnvelopeView
    {
        public CXYView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CXYView";
        }

        public CXYView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
