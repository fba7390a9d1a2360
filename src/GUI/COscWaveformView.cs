using System.Xml;
using GUIEditor.WaveData;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Shows an oscillator waveform; it draws like CWaveformEditor. Waveforms holds the tables of
    /// the "Waveforms" value list (Sine, Saw, Square, Triangle), 4096 samples each in -1..1.
    /// </summary>
    class COscWaveformView : CWaveformEditor
    {
        public static readonly float[][] Waveforms = CreateWaveforms();

        public COscWaveformView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "COscWaveformView";
        }

        public COscWaveformView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
        }

        private static float[][] CreateWaveforms()
        {
            float[][] waveforms = new float[4][];
            for (int i = 0; i < waveforms.Length; i++)
                waveforms[i] = new float[4096];
            Waveform.CreaveWaveformSine(waveforms[0]);
            Waveform.CreateWaveformSawtooth(waveforms[1]);
            Waveform.CreaveWaveformSquare(waveforms[2]);
            Waveform.CreateWaveformTriangle(waveforms[3]);
            return waveforms;
        }
    }
}
