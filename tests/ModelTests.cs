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
    /// The skin model under the editor: loading, drawing and saving the sample skin, the view
    /// factory, rendered images and the filter math the spectrum views draw.
    /// </summary>
    public class ModelTests
    {
        static CSkin LoadSampleCopy()
        {
            string folder = Path.Combine(Path.GetTempPath(), "GUIEditorTests", Guid.NewGuid().ToString());
            Editor.CopyFolder(Path.Combine(Editor.ShippedSkins, "Default"), folder);
            CSkin skin = new CSkin();
            skin.Load(folder);
            return skin;
        }

        static string Values(CSkin skin)
        {
            CViewContainer panel = (CViewContainer)skin.Frame.Views[0];
            CMultiView pages = skin.Frame.Views.OfType<CMultiView>().Single();
            return string.Join(";", panel.Views.OfType<CControl>().Select(c => c.GetType().Name + "=" + c.Parameter.Id + "," + (c.BackgroundImage == null ? "" : c.BackgroundImage.Id + "/" + c.BackgroundImage.NumberOfImages))) +
                "|" + pages.Views.Count + "|" + skin.GetStyle("Panel").BackColor.ToArgb() + "|" + skin.GetNamedColor("Highlight").Color.ToArgb() +
                "|" + skin.GetNamedFont("Small").ToString() + "|" + skin.Frame.BackgroundImage.Image.Size;
        }

        [Fact]
        public void SampleSkinLoadsDrawsAndSavesWithTheSameValues()
        {
            CSkin skin = LoadSampleCopy();
            Assert.IsType<CTooltip>(skin.Frame.ToolTipControl);
            Assert.Equal(2, skin.Frame.Views.OfType<CMultiView>().Single().Views.Count);
            Bitmap bitmap = new Bitmap(skin.Frame.Width, skin.Frame.Height);
            skin.Frame.Draw(0, 0, Graphics.FromImage(bitmap), 1);
            // The first panel's style fills it; the knob's first frame is drawn on top.
            Assert.Equal(skin.GetStyle("Panel").BackColor.ToArgb(), bitmap.GetPixel(250, 136).ToArgb());
            Assert.NotEqual(bitmap.GetPixel(250, 136), bitmap.GetPixel(40, 40));

            string before = Values(skin);
            skin.Save();
            CSkin saved = new CSkin();
            saved.Load(skin.Path);
            Assert.Equal(before, Values(saved));
        }

        [Fact]
        public void TheFactoryMakesViewsByClassNameOnly()
        {
            CSkin skin = LoadSampleCopy();
            int count = skin.Frame.Views.Count;
            CView slider = skin.CreateView("CSlider", skin.Frame);
            Assert.IsType<CSlider>(slider);
            Assert.Same(skin.Frame, slider.Parent);
            Assert.Equal(count, skin.Frame.Views.Count);
            Assert.Null(skin.CreateView("CNoSuchView", skin.Frame));
            Assert.Null(skin.CreateView("CStyle", skin.Frame));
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
            Assert.Equal(skin.GetNamedColor("Highlight").Color.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
            // The dark text crosses the middle row of the light rectangle.
            Assert.Contains(Enumerable.Range(0, 60), x => bitmap.GetPixel(x, 10).R < 128);
        }

        [Fact]
        public void LowPassResponseIsFlatBelowTheCutoffAndFallsAboveIt()
        {
            // Frequencies are fractions of the sample rate: 1 kHz at 44.1 kHz.
            BiquadFilterCoefficients lowpass = new BiquadFilterCoefficients(FilterTypeEnum.eLowpass, 1000.0 / 44100, 0.707, 1.0);
            Assert.Equal(0.0, lowpass.LogMagnitudeResponseAt(100.0 / 44100), 1);
            Assert.Equal(-3.0, lowpass.LogMagnitudeResponseAt(1000.0 / 44100), 1);
            Assert.True(lowpass.LogMagnitudeResponseAt(10000.0 / 44100) < -40);
            Assert.Equal(-24.0, lowpass.ComplexResponseAt(20000.0 / 44100).GetLogMagnitude(-24, 24));
        }
    }
}
