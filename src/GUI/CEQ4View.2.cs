/*
 * Fills the frequency-response array for a four-band equalizer preview from fixed settings, not
 * from parameters. CalculateFrequencyResponse places four frequencies at fixed fractions of the
 * frequency table, builds a lowpass, two bandpass and a highpass biquad there, and stores the log
 * magnitude of their combined response at each table frequency into m_frequencyResponse.
 */
using GUIEditor.PropertyEditors;
using GUIEditor.DSP;

using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Description of EQ4View.
    /// </summary>
    class CEQ4View : CBaseFrequencyDisplayView
    {
        public CEQ4View()
        {
            m_nodeName = "CEQ4View";
        }

        public CEQ4View(CSkin skin, XmlNode node, CView parent)
            : base( skin, node, parent )
        {
        }
        
        public CEQ4View(CSkin skin, CView parent) : base (skin, parent )
        {
            m_nodeName = "CEQ4View";
        }

        protected override void CalculateFrequencyResponse()
        {
            int i;
            int arrayLength = m_frequencyResponse.Length;
            
            // Cutoffs sit at one to four fifths of the table; a 100-entry table gives indices 20,
            // 40, 60 and 80, with integer division rounding each down.
            m_cutoffFrequencies = new int[4];
            m_cutoffFrequencies[0] = arrayLength / 5;
            m_cutoffFrequencies[1] = ( 2 * arrayLength ) / 5;
            m_cutoffFrequencies[2] = ( 3 * arrayLength ) / 5;
            m_cutoffFrequencies[3] = ( 4 * arrayLength ) / 5;
            
            int c0 = m_cutoffFrequencies[0];
            int c1 = m_cutoffFrequencies[1];
            int c2 = m_cutoffFrequencies[2];
            int c3 = m_cutoffFrequencies[3];
            
            BiquadFilterCoefficients b0 = 
                new BiquadFilterCoefficients( FilterTypeEnum.eLowpass, m_frequencyTable[c0], 0.5, 1.0);
            BiquadFilterCoefficients b1 = 
                new BiquadFilterCoefficients( FilterTypeEnum.eBandpass, m_frequencyTable[c1], 5.0, 0.5);
            BiquadFilterCoefficients b2 = 
                new BiquadFilterCoefficients( FilterTypeEnum.eBandpass, m_frequencyTable[c2], 5.0, 0.5);
            BiquadFilterCoefficients b3 = 
                new BiquadFilterCoefficients( FilterTypeEnum.eHighpass, m_frequencyTable[c3], 0.5, 0.5);
 
            // Each band's response is added to one before the four terms are multiplied, so a band
            // whose filter response is zero at a frequency leaves the product unchanged there.
            Complex cOne = new Complex( 1.0, 0.0 );
            Complex r0, r1, r2, r3, m;
            
            for(i = 0; i < arrayLength; i++ )
            {
                r0 = cOne + b0.ComplexResponseAt( m_frequencyTable[i] );
                r1 = cOne + b1.ComplexResponseAt( m_frequencyTable[i] );
                r2 = cOne + b2.ComplexResponseAt( m_frequencyTable[i] );
                r3 = cOne + b3.ComplexResponseAt( m_frequencyTable[i] );
                
                m = r0 * r1 * r2 * r3;
                
                m_frequencyResponse[i] = m.GetLogMagnitude(m_minResponseDb, m_maxResponseDb);
            }
        }
    }
}
