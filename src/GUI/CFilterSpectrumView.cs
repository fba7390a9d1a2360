/*
 * Computes and describes a single-filter frequency plot for the GUI editor, built on
 * CBaseFrequencyDisplayView. CalculateFrequencyResponse reads the base class's frequency and
 * resonance tables and range limits, and fills the base's m_frequencyResponse array with one
 * clamped log-magnitude value per plot point. The remaining overrides feed code generation: one
 * lists the parameter keys derived from the parameter group Id, the other extends the base init
 * string with the display's colors and settings. All three constructors set the same node name and
 * Objective-C class name, and cloning and saving defer entirely to the base.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using GUIEditor.DSP;

namespace GUIEditor.GUI
{
    class CFilterSpectrumView : CBaseFrequencyDisplayView
    {
        public CFilterSpectrumView()
        {
            m_nodeName = "CFilterSpectrumView";
            m_objectiveCClassType = "UIFilterSpectrumView";
        }

        public CFilterSpectrumView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
        {
            m_nodeName = "CFilterSpectrumView";
            m_objectiveCClassType = "UIFilterSpectrumView";
        }

        public CFilterSpectrumView(CSkin skin, CLayout layout, CDialog dialog, CView parent) : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CFilterSpectrumView";
            m_objectiveCClassType = "UIFilterSpectrumView";
        }

        /// <summary>
        /// This type adds no fields, so the base clone already carries all of its state and is
        /// returned as is.
        /// </summary>
        protected override CView CreateClone()
        {
            CFilterSpectrumView view = base.CreateClone() as CFilterSpectrumView;

            return view;
        }

        /// <summary>
        /// Nothing beyond the base attributes is written, matching the absence of any fields of its
        /// own.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement node = base.Save(parentElement);
            

            return node;
        }

        /// <summary>
        /// Computes the response of one fixed filter: type 0, frequency index 64 (the last entry
        /// in a narrower plot) and resonance index 32. The frequency table needs at least as many
        /// entries as m_frequencyResponse.
        /// </summary>
        protected override void CalculateFrequencyResponse()
        {
            int numPoints = m_frequencyResponse.Length;
            m_cutoffFrequencies = new int[1];
            // The cutoff index is capped at the last valid point, so it stays inside the response
            // array: with 200 points it is 64, with 40 points it is 39.
            m_cutoffFrequencies[0] = Math.Min(64, numPoints - 1);

            FilterTypeEnum fType = FilterTypeEnum.eLowpass;
            int f = m_cutoffFrequencies[0];
            int r = 32;

            // Coefficients come from the table values at the chosen cutoff index and at resonance
            // index 32, so m_filterResonanceTable needs at least 33 entries.
            BiquadFilterCoefficients bq = new BiquadFilterCoefficients(fType, m_frequencyTable[f], m_filterResonanceTable[r], 1.0);

            // Each point is evaluated at its own table frequency and then forced into
            // [m_minResponseDb, m_maxResponseDb]; with limits -48 and 24, a 30 dB peak is stored
            // as 24.
            for (int n = 0; n < numPoints; ++n)
            {
                double mag = bq.LogMagnitudeResponseAt(m_frequencyTable[n]);

                if (mag > m_maxResponseDb) 
                    mag = m_maxResponseDb;

                else if (mag < m_minResponseDb) 
                    mag = m_minResponseDb;

                m_frequencyResponse[n] = mag;
            }
        }

        /// <summary>
        /// Tags that need to made available to the control by setting using
        /// [parameterMap setObject:parameter forKey:@"key"]; where parameter is
        /// a CAUPreset* object. The key is the tag that is sent into the class init function 
        /// in Objective-c.
        /// </summary>
        public override string[] GetObjectiveCTagsArray()
        {
            // Each key is the group Id plus a fixed dot suffix, so an Id of "f1" yields "f1.cf",
            // "f1.re", "f1.ft", "f1.gn" and "f1.bo"; m_parameterGroup must be set before this is
            // called.
            return new string[] { m_parameterGroup.Id + ".cf", m_parameterGroup.Id + ".re", m_parameterGroup.Id + ".ft", m_parameterGroup.Id + ".gn", m_parameterGroup.Id + ".bo" };
        }

        protected override string GetObjectiveCInitParameters()
        {
            // Settings are appended to the base string as space-separated "Name:value" pairs;
            // ShowAxis is lower-cased, so True becomes "true".
            return base.GetObjectiveCInitParameters() +
                " LineColor:" + GetObjectiveCColorCode(m_lineColor) +
                " LineColor2:" + GetObjectiveCColorCode(m_lineColor2) +
                " BackColor:" + GetObjectiveCColorCode(m_backColor) +
                " FrameColor:" + GetObjectiveCColorCode(m_frameColor) +
                " GridColor:" + GetObjectiveCColorCode(m_gridColor) +
                " AxisColor:" + GetObjectiveCColorCode(m_axisColor) + 
                " PointBackColor:" + GetObjectiveCColorCode(m_pointBackColor) +
                " PointFrameColor:" + GetObjectiveCColorCode(m_pointFrameColor) +
                " MaxResponseDb:" + m_maxResponseDb +
                " MinResponseDb:" + m_minResponseDb +
                " YAxisSpacingDb:" + m_yAxisSpacingDb +
                " AxisTextStyle:" + GetObjectiveCStyleCode(m_axisTextStyle) + 
                " XAxisSpacingSemitones:" + m_xAxisSpacingSemitones +
                " YAxisWidth:" + m_yAxisWidth + 
                " PointRectSize:" + m_pointRectangeSize +
                " ShowAxis:" + m_showAxis.ToString().ToLower();
        }
    }
}
