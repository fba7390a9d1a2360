using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A stepped LFO: it reads its stages from its parameter group, and draws and saves, like
    /// CMultistageEnvelopeView.
    /// </summary>
    public class CMultistageLFOView : CMultistageEnvelopeView
    {
        public CMultistageLFOView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CMultistageLFOView";
        }

        public CMultistageLFOView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
