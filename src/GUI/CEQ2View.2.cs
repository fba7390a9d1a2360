/*
 * A frequency-display view for a two-band equaliser that holds six parameter references: a
 * frequency, gain and type parameter for each of a low and a high band. The XML constructor looks
 * each reference up from an attribute value through the CParameterMetadata singleton. Save writes
 * each non-null reference back as its Id under the same attribute name, and CreateClone carries
 * all six over to the copy. CalculateFrequencyResponse fills the inherited response array with a
 * fixed low-plus-high curve taken from the inherited frequency table.
 */
using System.Xml;
using System.ComponentModel;

using GUIEditor.DSP;

namespace GUIEditor.GUI
{
	internal class CEQ2View : CBaseFrequencyDisplayView
	{
        /// <summary>
        /// Each of these stays null when its attribute is absent on load, and Save leaves a null
        /// one out.
        /// </summary>
        private CParameter m_lowBandFreqParameter;
        private CParameter m_lowBandGainParameter;
        private CParameter m_lowBandTypeParameter;
        private CParameter m_highBandFreqParameter;
        private CParameter m_highBandGainParameter;
        private CParameter m_highBandTypeParameter;

        /// <summary>
        /// Tagged with CParameterPropertyEditor, so a property grid edits this value through that
        /// editor.
        /// </summary>
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CParameter LowBandFreqParameter
		{
			get{ return m_lowBandFreqParameter; }
			set{ m_lowBandFreqParameter = value; }
		}
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CParameter LowBandGainParameter
		{
			get{ return m_lowBandGainParameter; }
			set{ m_lowBandGainParameter = value; }
		}
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CParameter LowBandTypeParameter
		{
			get{ return m_lowBandTypeParameter; }
			set{ m_lowBandTypeParameter = value; }
		}
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CParameter HighBandFreqParameter
		{
			get{ return m_highBandFreqParameter; }
			set{ m_highBandFreqParameter = value; }
		}
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CParameter HighBandGainParameter
		{
			get{ return m_highBandGainParameter; }
			set{ m_highBandGainParameter = value; }
		}
        [Editor(typeof(GUIEditor.PropertyEditors.CParameterPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CParameter HighBandTypeParameter
		{
			get{ return m_highBandTypeParameter; }
			set{ m_highBandTypeParameter = value; }
		}
        public CEQ2View()
			: base()
        {
            m_nodeName = "CEQ2View";
        }

        /// <summary>
        /// A missing attribute leaves the matching field null, and a present one is resolved by its
        /// text through CParameterMetadata.Instance.GetParameter. The attribute names here match
        /// the ones Save writes.
        /// </summary>
        public CEQ2View(CSkin skin, XmlNode node, CView parent)
			: base(skin, node, parent)
        {
			/* LowBandFreq */
			if (node.Attributes["lowBandFreqParameter"] != null)
			{
				m_lowBandFreqParameter = CParameterMetadata.Instance.GetParameter(node.Attributes["lowBandFreqParameter"].Value);
			}
			/* LowBandGain */
			if (node.Attributes["lowBandGainParameter"] != null)
			{
				m_lowBandGainParameter = CParameterMetadata.Instance.GetParameter(node.Attributes["lowBandGainParameter"].Value);
			}
			/* LowBandTypes */
            if (node.Attributes["lowBandTypeParameter"] != null)
			{
				m_lowBandTypeParameter = CParameterMetadata.Instance.GetParameter(node.Attributes["lowBandTypeParameter"].Value);
			}
			/* HighBandFreq */
            if (node.Attributes["highBandFreqParameter"] != null)
			{
				m_highBandFreqParameter = CParameterMetadata.Instance.GetParameter(node.Attributes["highBandFreqParameter"].Value);
			}
			/* HighBandGain */
            if (node.Attributes["highBandGainParameter"] != null)
			{
				m_highBandGainParameter = CParameterMetadata.Instance.GetParameter(node.Attributes["highBandGainParameter"].Value);
			}
			/* HighBandTypes */
            if( node.Attributes["highBandTypeParameter"] != null )
			{
				m_highBandTypeParameter = CParameterMetadata.Instance.GetParameter(node.Attributes["highBandTypeParameter"].Value);
			}
        }

        public CEQ2View(CSkin skin, CView parent)
			: base(skin, parent)
        {
            m_nodeName = "CEQ2View";
        }

        protected override CView CreateClone()
		{
            // Relies on the base CreateClone producing a CEQ2View; otherwise the as-cast yields
            // null and the first assignment throws. The six parameters are then assigned to the
            // clone through its properties.
            CEQ2View clone = base.CreateClone() as CEQ2View;
			clone.LowBandFreqParameter = LowBandFreqParameter;
			clone.LowBandGainParameter = LowBandGainParameter;
			clone.LowBandTypeParameter = LowBandTypeParameter;
			clone.HighBandFreqParameter = HighBandFreqParameter;
			clone.HighBandGainParameter = HighBandGainParameter;
			clone.HighBandTypeParameter = HighBandTypeParameter;

            return clone;
        }
       
		public override XmlElement Save(XmlElement parentElement)
		{
			// Base attributes are written first, then each band parameter is added as its Id only
			// when it is set.
			XmlElement temp = base.Save(parentElement);
			/* LowBandFreq */
			if (m_lowBandFreqParameter != null)
			{
				temp.SetAttribute("lowBandFreqParameter", m_lowBandFreqParameter.Id);
			}
			/* LowBandGain */
			if (m_lowBandGainParameter != null)
			{
				temp.SetAttribute("lowBandGainParameter", m_lowBandGainParameter.Id);
			}
			/* LowBandTypes */
			if (m_lowBandTypeParameter != null)
			{
				temp.SetAttribute("lowBandTypeParameter", m_lowBandTypeParameter.Id);
			}
			/* HighBandFreq */
			if (m_highBandFreqParameter != null)
			{
				temp.SetAttribute("highBandFreqParameter", m_highBandFreqParameter.Id);
			}
			/* HighBandGain */
			if (m_highBandGainParameter != null)
			{
				temp.SetAttribute("highBandGainParameter", m_highBandGainParameter.Id);
			}
			/* HighBandTypes */
			if (m_highBandTypeParameter != null)
			{
				temp.SetAttribute("highBandTypeParameter", m_highBandTypeParameter.Id);
			}

			return temp;
		}

		protected override void CalculateFrequencyResponse()
		{
			// The response array and frequency table come from the base class, and the table needs
			// at least as many entries as the array.
			int numFrequencies = m_frequencyResponse.Length;
			// Cutoffs sit at one fifth and four fifths of the index range using integer division:
			// 100 points give 20 and 80, and 7 points give 1 and 5.
			m_cutoffFrequencies = new int[2];
			m_cutoffFrequencies[0] = numFrequencies / 5; 
			m_cutoffFrequencies[1] = (4 * numFrequencies) / 5;
			int frequency1 = m_cutoffFrequencies[0];
			int frequency2 = m_cutoffFrequencies[1];

			// Lowpass at the first cutoff, highpass at the second. The curve depends only on the
			// table's length and values, not on the six parameters.
			BiquadFilterCoefficients lpCoeffs = new BiquadFilterCoefficients(FilterTypeEnum.eLowpass, m_frequencyTable[frequency1], 0.5, 1.0);
			BiquadFilterCoefficients hpCoeffs = new BiquadFilterCoefficients(FilterTypeEnum.eHighpass, m_frequencyTable[frequency2], 0.5, 0.5);
			Complex c1 = new Complex(1.0, 0.0);
			for (int i = 0; i < numFrequencies; i++)
			{
				// Each band contributes 1 plus its filter's complex response, so it adds to a flat
				// unit gain. The two band terms are multiplied like cascaded stages.
				Complex z = c1 + lpCoeffs.ComplexResponseAt(m_frequencyTable[i]);
				Complex w = c1 + hpCoeffs.ComplexResponseAt(m_frequencyTable[i]);
				Complex h = z * w;
				// The product's magnitude is turned into a log value using the view's minimum and
				// maximum dB settings.
				m_frequencyResponse[i] = h.GetLogMagnitude(m_minResponseDb, m_maxResponseDb);
			}
		}
	} // end class CEQ2View
} // end namespace GUIEditor.GUI
