using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A curve view: the curve set by its default value, drawn and saved like
    /// CModMatrixCurveView.
    /// </summary>
    public class CCurveView : CModMatrixCurveView
    {
        public CCurveView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CCurveView";
        }

        public CCurveView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
