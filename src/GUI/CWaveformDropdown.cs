using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A drop-down of the waveforms: bound to a waveform parameter it previews the waveform, as
    /// COptionMenu does.
    /// </summary>
    public class CWaveformDropdown : COptionMenu
    {
        public CWaveformDropdown(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CWaveformDropdown";
        }

        public CWaveformDropdown(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }
    }
}
