/*
 * Fills a waveform with a sine and saves it into an XML document, then builds a new waveform from
 * that XML. The copy must keep the length, sample 256 to three decimals and a peak near 1.
 */
using System.Xml;
using GUIEditor.WaveData;
using Xunit;

namespace GUIEditor.Tests
{
    public class WaveformTests
    {
        [Fact]
        public void SavedWaveformLoadsWithTheSameSamples()
        {
            Waveform wave = new Waveform();
            Waveform.CreaveWaveformSine(wave.Data);
            XmlDocument doc = new XmlDocument();
            Waveform loaded = new Waveform(wave.Save(doc));
            Assert.Equal(wave.Length, loaded.Length);
            Assert.Equal(wave.Data[256], loaded.Data[256], 3);
            Assert.Equal(1f, Waveform.WaveformMaximum(loaded.Data), 2);
        }
    }
}
