/*
 * Shows a spectrum-analyzer curve on top of the shared frequency-display base and exports it as a
 * "UISMSpectrumAnalyzerView". Each constructor calls its base and then sets the node name and the
 * Objective-C class type. The curve is computed from the base's frequency table into its response
 * array. The init-parameter string is built on top of the base's string.
 */
using System;
using System.Xml;
using GUIEditor.DSP;

namespace GUIEditor.GUI
{
  /// <summary>
  /// Spectrum-Analyzer-Referenz
  /// </summary>
  internal class CSMSpectrumAnalyzerView : CBaseFrequencyDisplayView
  {
    public CSMSpectrumAnalyzerView()
      : base()
    {
      m_nodeName = "CSMSpectrumAnalyzerView";
      m_objectiveCClassType = "UISMSpectrumAnalyzerView";
    }

    public CSMSpectrumAnalyzerView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
      : base(skin, layout, dialog, node, parent)
    {
      m_nodeName = "CSMSpectrumAnalyzerView";
      m_objectiveCClassType = "UISMSpectrumAnalyzerView";

      // With no group id, the view takes the unnamed group from its parent's data chunk, so this
      // constructor requires the parent to be a CViewContainer.
      if (m_parameterGroupId == "")
        m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");
    }

    public CSMSpectrumAnalyzerView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
      : base(skin, layout, dialog, parent)
    {
      m_nodeName = "CSMSpectrumAnalyzerView";
      m_objectiveCClassType = "UISMSpectrumAnalyzerView";
    }

    protected override CView CreateClone()
    {
      // The base does the cloning; the cast yields null if the base returns a different view type.
      CSMSpectrumAnalyzerView result = base.CreateClone() as CSMSpectrumAnalyzerView;
      return result;
    }

    public override XmlElement Save(XmlElement parentElement)
    {
      XmlElement result = base.Save(parentElement);
      return result;
    }

    protected override void CalculateFrequencyResponse()
    {
      // The loop follows the response array's length, so m_frequencyTable must have at least that
      // many entries.
      int frequencyResponseSampleCount = m_frequencyResponse.Length;

      Complex real = new Complex(1.0, 0.0);
      // This view reports no cutoff frequencies, unlike filter displays that fill this array.
      m_cutoffFrequencies = null;
      for (int i = 0; i < frequencyResponseSampleCount; ++i)
      {
        double frequency = m_frequencyTable[i];
        // Z is e^(j·frequency) on the unit circle, so each table value is read as an angle in
        // radians per sample.
        Complex Z = new Complex(Math.Cos(frequency), Math.Sin(frequency));
        // The sum 1 + Z sets the curve's shape. At frequency 0 it gives 1+1 = 2, the peak. At π it
        // gives 1+(-1) = 0, the lowest point.
        Complex zz = real + Z;

        // The magnitude is converted using the view's dB range, the same limits that are exported
        // below.
        double response = zz.GetLogMagnitude(m_minResponseDb, m_maxResponseDb);
        m_frequencyResponse[i] = response;
      }
    }

    public override string[] GetObjectiveCTagsArray()
    {
      return new string[] { ".pk" };
    }

    protected override string GetObjectiveCInitParameters()
    {
      // The base's parameters come first. Each pair is appended as " Key:value" in this fixed
      // order.
      string result = base.GetObjectiveCInitParameters();

      result += " LineColor:" + GetObjectiveCColorCode(m_lineColor);
      result += " LineColor2:" + GetObjectiveCColorCode(m_lineColor);
      result += " BackColor:" + GetObjectiveCColorCode(m_backColor);
      result += " FrameColor:" + GetObjectiveCColorCode(m_frameColor);
      result += " GridColor:" + GetObjectiveCColorCode(m_gridColor);
      result += " AxisColor:" + GetObjectiveCColorCode(m_frameColor);
      result += " PointBackColor:" + GetObjectiveCColorCode(m_pointBackColor);
      result += " PointFrameColor:" + GetObjectiveCColorCode(m_pointFrameColor);


      result += " MaxResponseDb:" + m_maxResponseDb.ToString();
      result += " MinResponseDb:" + m_minResponseDb.ToString();
      result += " YAxisSpacingDb:" + m_yAxisSpacingDb.ToString();
      result += " AxisTextStyle:" + GetObjectiveCStyleCode(m_axisTextStyle);
      result += " XAxisSpacingSemitones:" + m_xAxisSpacingSemitones.ToString();
      result += " YAxisWidth:" + m_yAxisWidth.ToString();
      result += " PointRectSize:" + m_pointRectangeSize.ToString();
      // bool.ToString gives "True" or "False", which is lowered to "true" or "false".
      result += " ShowAxis:" + m_showAxis.ToString().ToLower();
      return result;
    }
  }
}
