/*
 * Shows the frequency response of a fixed four-band equalizer on the shared frequency display, and
 * exports its tags and settings for the Objective-C view. The three constructors set the node and
 * class names, and the XML one also resolves a parameter group when none was named.
 * CalculateFrequencyResponse reads the base class's frequency table and fills its response array,
 * placing the four filters at fixed fractions of the table rather than at parameter values.
 */
using System;
using System.Xml;
using GUIEditor.DSP;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
    class CEQ4View : CBaseFrequencyDisplayView
    {
        public CEQ4View() : base()
        {
            m_nodeName = "CEQ4View";
            m_objectiveCClassType = "UIEQ4SpectrumView";
        }

        public CEQ4View(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_nodeName = "CEQ4View";
            m_objectiveCClassType = "UIEQ4SpectrumView";
            // When m_parameterGroupId is empty, the group is fetched from the parent's data chunk
            // under that same empty id; the parent must be a CViewContainer.
            if (m_parameterGroupId == "")
            {
                m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");
            }
        }

        public CEQ4View(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CEQ4View";
            m_objectiveCClassType = "UIEQ4SpectrumView";
        }

        // Implementations
        protected override void CalculateFrequencyResponse()
        {
            // The response array's length sets the number of points, so m_frequencyTable must have
            // at least as many entries.
            int len = this.m_frequencyResponse.Length;

            // We have a fixed EQIV layout: low, lowmid, himid, high
            this.m_cutoffFrequencies = new int[4];
            // Cutoffs sit at fifths of the table by integer division: 512 points give indices 102,
            // 204, 307 and 409.
            this.m_cutoffFrequencies[0] = (1 * len) / 5;
            this.m_cutoffFrequencies[1] = (2 * len) / 5;
            this.m_cutoffFrequencies[2] = (3 * len) / 5;
            this.m_cutoffFrequencies[3] = (4 * len) / 5;

            int lowpassIdx = this.m_cutoffFrequencies[0];
            int bandpass1Idx = this.m_cutoffFrequencies[1];
            int bandpass2Idx = this.m_cutoffFrequencies[2];
            int highpassIdx = this.m_cutoffFrequencies[3];

            BiquadFilterCoefficients lowpass = new BiquadFilterCoefficients(FilterTypeEnum.eLowpass,
                this.m_frequencyTable[lowpassIdx], 0.5, 1.0);
            BiquadFilterCoefficients bandpass1 = new BiquadFilterCoefficients(FilterTypeEnum.eBandpass,
                this.m_frequencyTable[bandpass1Idx], 5.0, 0.5);
            BiquadFilterCoefficients bandpass2 = new BiquadFilterCoefficients(FilterTypeEnum.eBandpass,
                this.m_frequencyTable[bandpass2Idx], 5.0, 0.5);
            BiquadFilterCoefficients highpass = new BiquadFilterCoefficients(FilterTypeEnum.eHighpass,
                this.m_frequencyTable[highpassIdx], 0.5, 0.5);

            Complex one = new Complex(1.0, 0.0);
            for (int idx = 0; idx < len; ++idx)
            {
                // Each band contributes 1 plus its filter's complex response, and the bands
                // multiply, so where all four responses are zero the total is exactly 1.
                Complex lowpassResponse = one + lowpass.ComplexResponseAt(this.m_frequencyTable[idx]);
                Complex bandpass1Response = one + bandpass1.ComplexResponseAt(this.m_frequencyTable[idx]);
                Complex bandpass2Response = one + bandpass2.ComplexResponseAt(this.m_frequencyTable[idx]);
                Complex highpassResponse = one + highpass.ComplexResponseAt(this.m_frequencyTable[idx]);

                Complex returnResponse = lowpassResponse * bandpass1Response * bandpass2Response * highpassResponse;
                // Converts the combined response to a log magnitude using the view's dB limits and
                // overwrites the previous value at this index.
                m_frequencyResponse[idx] = returnResponse.GetLogMagnitude(m_minResponseDb, m_maxResponseDb);
            }
        }

        #region IObjectiveCExportable Members

        /// <summary>
        /// Returns 16 tags with a "." between the group id and the suffix, in a fixed order not
        /// sorted by band number: bands 1 and 4 with two tags each, bands 2 and 3 with three, then
        /// bands 0 and 5 with three. Reordering changes what each index refers to.
        /// </summary>
        public override string[] GetObjectiveCTagsArray()
        {
            string paramID = m_parameterGroup.Id;
            string[] result = new string[16];

            result[0] = paramID + ".1f";
            result[1] = paramID + ".1g";
            result[2] = paramID + ".4f";
            result[3] = paramID + ".4g";
            result[4] = paramID + ".2f";
            result[5] = paramID + ".2g";
            result[6] = paramID + ".2r";
            result[7] = paramID + ".3f";
            result[8] = paramID + ".3g";
            result[9] = paramID + ".3r";
            result[10] = paramID + ".0t";
            result[11] = paramID + ".0s";
            result[12] = paramID + ".0f";
            result[13] = paramID + ".5t";
            result[14] = paramID + ".5s";
            result[15] = paramID + ".5f";
            return result;
        }

        /// <summary>
        /// ShowAxis is lowercased, so the bool prints as true or false rather than True or False;
        /// the other numbers use their default ToString formatting.
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
            return base.GetObjectiveCInitParameters() +
                " LineColor:" + GetObjectiveCColorCode(this.m_lineColor) +
                " LineColor2:" + GetObjectiveCColorCode(this.m_lineColor2) +
                " BackColor:" + GetObjectiveCColorCode(this.m_backColor) +
                " FrameColor:" + GetObjectiveCColorCode(this.m_frameColor) +
                " GridColor:" + GetObjectiveCColorCode(this.m_gridColor) +
                " AxisColor:" + GetObjectiveCColorCode(this.m_axisColor) +
                " PointBackColor:" + GetObjectiveCColorCode(this.m_pointBackColor) +
                " PointFrameColor:" + GetObjectiveCColorCode(this.m_pointFrameColor) +
                " MaxResponseDb:" + m_maxResponseDb.ToString() +
                " MinResponseDb:" + m_minResponseDb.ToString() +
                " YAxisSpacingDb:" + m_yAxisSpacingDb.ToString() +
                " AxisTextStyle:" + GetObjectiveCStyleCode(m_axisTextStyle) +
                " XAxisSpacingSemitones:" + m_xAxisSpacingSemitones.ToString() +
                " YAxisWidth:" + m_yAxisWidth.ToString() +
                " PointRectSize:" + m_pointRectangeSize.ToString() +
                " ShowAxis:" + m_showAxis.ToString().ToLower();
        }

        #endregion
    }
}
