namespace GUIEditor.GUI
{
    using System.Xml;
    using GUIEditor.DSP;

	/// <summary>
	/// Skin view that plots the response of a fixed sample lowpass biquad, with one cutoff marker,
	/// on the base class's grid and axes.
	/// </summary>
	internal class CFilterSpectrumView : CBaseFrequencyDisplayView
	{
		public CFilterSpectrumView() 
		{
            m_nodeName = "CFilterSpectrumView";
		}

		protected override CView CreateClone() 
		{
            CFilterSpectrumView clone = base.CreateClone() as CFilterSpectrumView;
            return clone;
		}

		public CFilterSpectrumView(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
		{
		}

		public CFilterSpectrumView(CSkin skin, CView parent) : base(skin, parent)
		{
            m_nodeName = "CFilterSpectrumView";
		}

		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);
			return node;
		}

		/// <summary>
		/// Fills m_frequencyResponse from m_frequencyTable, so Draw must build the table
		/// (InitializeFrequencyTable) before calling this; the sample uses frequency index 64 (the
		/// last entry in a narrower plot) and resonance index 32 of 128.
		/// </summary>
		protected override void CalculateFrequencyResponse()
        {
            int responseLength = m_frequencyResponse.Length;
            m_cutoffFrequencies = new int[1];
            // The marker index doubles as the pixel column in Draw, so it stays inside the plot.
            m_cutoffFrequencies[0] = System.Math.Min(64, responseLength - 1);
            FilterTypeEnum type = FilterTypeEnum.eLowpass;
            int index = m_cutoffFrequencies[0];
            int resonanceIndex = 32;
            BiquadFilterCoefficients filter = new BiquadFilterCoefficients(
                type,
                m_frequencyTable[index],
                m_filterResonanceTable[resonanceIndex], 
                1.0);
            for (int i = 0; i < responseLength; i++)
            {
                double val = filter.LogMagnitudeResponseAt(m_frequencyTable[i]);
                // Clamps to the display range so the curve never leaves the plot rectangle.
                if (val > m_maxResponseDb)
                {
                    val = m_maxResponseDb;
                }
                else if (val < m_minResponseDb)
                {
                    val = m_minResponseDb;
                }
                m_frequencyResponse[i] = val;
            }
        }
	}
}
