/*
 * Plots the response of a fixed complex filter on top of the base frequency display, and exports
 * the view's settings as Objective-C init parameters and tags. All three constructors set the same
 * node name and Objective-C class name. The response is recomputed on every draw from the shared
 * frequency table.
 */
using System;
using System.Xml;
using GUIEditor.DSP;

namespace GUIEditor.GUI
{
    class CChorusSpectrumView : CBaseFrequencyDisplayView
    {
        #region Constructors
        public CChorusSpectrumView()
            : base()
        {
            m_nodeName = "CChorusSpectrumView";
            m_objectiveCClassType = "UIChorusSpectrumView";
        }

        public CChorusSpectrumView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_nodeName = "CChorusSpectrumView";
            m_objectiveCClassType = "UIChorusSpectrumView";
            // If the node named no parameter group, the group with id "" is taken from the
            // parent's data chunk. This branch uses the parent as a CViewContainer.
            if (m_parameterGroupId == "")
            {// Backwards compatibility
                m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");
            }
        }

        public CChorusSpectrumView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CChorusSpectrumView";
            m_objectiveCClassType = "UIChorusSpectrumView";
        }
        #endregion

        #region Overrides
        protected override CView CreateClone()
        {
            CChorusSpectrumView newView = base.CreateClone() as CChorusSpectrumView;
            return newView;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement thisElement = base.Save(parentElement);


            return thisElement;
        }

        /// <summary>
        /// For each column, z = e^(j·441f) / (1 + 0.5·e^(j·441f)) and the output is 0.5 + 0.5·z.
        /// Where 441f is a multiple of 2π, z = 1/1.5 and the magnitude is about 0.833; at odd
        /// multiples of π, z = -2 and the magnitude is 0.5.
        /// </summary>
        protected override void CalculateFrequencyResponse()
        {
            int tableSize = m_frequencyResponse.Length;
            double damping = 0.5;
            double frequency = 441.0;
            double dry = 0.5;
            Complex one = new Complex(1, 0);
            // No markers are drawn for this view.
            m_cutoffFrequencies = null;
            for (int i = 0; i < tableSize; i++)
            {
                double f = m_frequencyTable[i];
                Complex phase = new Complex(Math.Cos(frequency * f), Math.Sin(frequency * f));
                Complex complexZ = phase / (one + damping * phase);
                Complex complexResponseC = dry * one + (1.0 - dry) * complexZ;
                // Converted to a log magnitude, with the display's dB limits passed along.
                double magnitudeC = complexResponseC.GetLogMagnitude(m_minResponseDb, m_maxResponseDb);
                m_frequencyResponse[i] = magnitudeC;
            }

        }

        public override string[] GetObjectiveCTagsArray()
        {
            // Each tag is the parameter group id plus a fixed suffix, so m_parameterGroup must be
            // set.
            string[] tags = { m_parameterGroup.Id + ".dl", 
                              m_parameterGroup.Id + ".fb", 
                              m_parameterGroup.Id + ".am" };
            return tags;
        }
        #endregion

        protected override string GetObjectiveCInitParameters()
        {
            // Appends space-separated Name:value pairs after the base parameters. Colors and the
            // style are encoded by the base helpers, and ShowAxis is lowercased.
            return (base.GetObjectiveCInitParameters() +
                    " LineColor:" + GetObjectiveCColorCode(m_lineColor) +
                    " LineColor2:" + GetObjectiveCColorCode(m_lineColor2) +
                    " BackColor:" + GetObjectiveCColorCode(m_backColor) +
                    " FrameColor:" + GetObjectiveCColorCode(m_frameColor) +
                    " GridColor:" + GetObjectiveCColorCode(m_gridColor) +
                    " AxisColor:" + GetObjectiveCColorCode(m_axisColor) +
                    " PointBackColor:" + GetObjectiveCColorCode(m_pointBackColor) +
                    " PointFrameColor:" + GetObjectiveCColorCode(m_pointFrameColor) +
                    " MaxResponseDb:" + m_maxResponseDb.ToString() +
                    " MinResponseDb:" + m_minResponseDb.ToString() +
                    " YAxisSpacingDb:" + m_yAxisSpacingDb.ToString() +
                    " AxisTextStyle:" + GetObjectiveCStyleCode(m_axisTextStyle) +
                    " XAxisSpacingSemitones:" + m_xAxisSpacingSemitones.ToString() +
                    " YAxisWidth:" + m_yAxisWidth.ToString() +
                    " PointRectSize:" + m_pointRectangeSize.ToString() +
                    " ShowAxis:" + m_showAxis.ToString().ToLower());
        }

    }
}
