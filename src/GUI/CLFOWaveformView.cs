using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Shows an LFO waveform; it draws and saves like CWaveformEditor.
    /// </summary>
    class CLFOWaveformView : CWaveformEditor
    {
        public CLFOWaveformView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CLFOWaveformView";
        }

        public CLFOWaveformView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
