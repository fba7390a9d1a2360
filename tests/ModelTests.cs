/*
 * Checks the skin model on its own, without the editor form. A rendered image is built from inline
 * XML against a throwaway copy of the shipped sample skin, and its size and pixels are checked. A
 * biquad low-pass filter's response is then read at frequencies below, at and above its cutoff, in
 * decibels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using GUIEditor.DSP;
using GUIEditor.GUI;
using Xunit;

namespace GUIEditor.Tests
{
    /// <summary>
    /// The skin model under the editor: rendered images and the filter math the spectrum views draw.
    /// </summary>
    public class ModelTests
    {
        static CSkin LoadSampleCopy()
        {
            // Each call gets its own folder, named by a new GUID under the temp path. The loaded
            // skin therefore never shares files with the Skins folder, which Editor deletes and
            // refills for every editor test.
            string folder = Path.Combine(Path.GetTempPath(), "GUIEditorTests", Guid.NewGuid().ToString());
            Editor.CopyFolder(Path.Combine(Editor.ShippedSkins, "Default"), folder);
            CSkin skin = new CSkin();
            skin.Load(folder);
            return skin;
        }

        [Fact]
        public void RenderedImageDrawsItsRectangleAndTextLayers()
        {
            CSkin skin = LoadSampleCopy();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(
                "<RenderedImage id='r' width='60' height='20' numberOfImages='1'>" +
                "<RectangleLayer visible='True' name='Rectangle'><RectangleKeyframe top='0' left='0' right='60' bottom='20' opacity='100' frameIndex='0' " +
                "drawStroked='False' drawFilled='True' lineWidth='1' topLeftRadius='0' topRightRadius='0' bottomLeftRadius='0' bottomRightRadius='0'>" +
                "<SolidBrush color='Highlight' colorAlpha='100' colorIntensity='100'/></RectangleKeyframe></RectangleLayer>" +
                "<TextLayer visible='True' name='Text'><TextKeyframe top='0' left='0' right='60' bottom='20' opacity='100' frameIndex='0' text='HHHH' " +
                "textAlignment='kCenterText' font='Default' symbolLineWidth='1' drawText='True' drawShadow='False'>" +
                "<SolidBrush color='Panel' colorAlpha='100' colorIntensity='100'/></TextKeyframe></TextLayer></RenderedImage>");
            CRenderedImage image = new CRenderedImage(skin, doc.DocumentElement);
            Bitmap bitmap = (Bitmap)image.Image;
            Assert.Equal(new Size(60, 20), bitmap.Size);
            // Pixel (1,1) sits in the corner of the filled 60 by 20 rectangle. The centered text
            // is not expected to reach that corner, so it must have the skin's Highlight colour
            // exactly.
            Assert.Equal(skin.GetNamedColor("Highlight").Color.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
            // The dark text crosses the middle row of the light rectangle.
            Assert.Contains(Enumerable.Range(0, 60), x => bitmap.GetPixel(x, 10).R < 128);
        }

        [Fact]
        public void LowPassResponseIsFlatBelowTheCutoffAndFallsAboveIt()
        {
            // Frequencies are fractions of the sample rate: 1 kHz at 44.1 kHz.
            BiquadFilterCoefficients lowpass = new BiquadFilterCoefficients(FilterTypeEnum.eLowpass, 1000.0 / 44100, 0.707, 1.0);
            // Precision 1 rounds both sides to one decimal place. So 100 Hz, a decade below the
            // cutoff, must come out between -0.05 and 0.05 dB.
            Assert.Equal(0.0, lowpass.LogMagnitudeResponseAt(100.0 / 44100), 1);
            // With Q of 0.707, close to 1/√2, a second-order low pass is down 3 dB at its cutoff
            // frequency.
            Assert.Equal(-3.0, lowpass.LogMagnitudeResponseAt(1000.0 / 44100), 1);
            // A second-order low pass falls by roughly 40 dB per decade. The test requires the
            // response at 10 kHz, a decade above the cutoff, to lie below -40 dB.
            Assert.True(lowpass.LogMagnitudeResponseAt(10000.0 / 44100) < -40);
            // GetLogMagnitude is given the range -24 to 24. The test expects the lower bound back
            // at 20 kHz, so a response below -24 dB comes out as exactly -24.
            Assert.Equal(-24.0, lowpass.ComplexResponseAt(20000.0 / 44100).GetLogMagnitude(-24, 24));
        }
    }
}
