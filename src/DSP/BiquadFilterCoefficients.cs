using System;

namespace GUIEditor.DSP
{
    /// <summary>
    /// A biquad filter H(z) = (b0 + b1·z⁻¹ + b2·z⁻²) / (1 + a1·z⁻¹ + a2·z⁻²) with the coefficients
    /// of the RBJ audio EQ cookbook. Frequencies are normalised to the sample rate (cycles per
    /// sample, 0 to 0.5), as in the frequency tables of the spectrum views: 1 kHz at 44.1 kHz is
    /// 1000.0 / 44100.
    /// </summary>
    public class BiquadFilterCoefficients
    {
        double m_b0, m_b1, m_b2, m_a1, m_a2;
        /// <summary>
        /// The delay in samples of the b2 and a2 terms: 2 for the biquads, one period of the
        /// frequency for the comb.
        /// </summary>
        double m_delay2 = 2;

        /// <summary>
        /// frequency is the cutoff, centre, shelf or comb frequency and q the quality factor (0.707
        /// is Butterworth; the comb feeds back q / (q + 1)). gain is linear: the gain of the pass
        /// band (low-, high-, band-pass, band-stop, all-pass, comb, whose peaks have that gain), or
        /// of the shelf or peak (shelves, peaking), where 1 leaves the signal unchanged.
        /// </summary>
        public BiquadFilterCoefficients(FilterTypeEnum type, double frequency, double q, double gain)
        {
            double w0 = 2 * Math.PI * frequency;
            double cos = Math.Cos(w0);
            double alpha = Math.Sin(w0) / (2 * q);
            // A of the cookbook (the square root of the linear gain) for the shelves and peaking.
            double a = Math.Sqrt(gain);
            double shelf = 2 * Math.Sqrt(a) * alpha;
            double b0, b1, b2;
            double a0 = 1 + alpha, a1 = -2 * cos, a2 = 1 - alpha;
            switch (type)
            {
                case FilterTypeEnum.eLowpass:
                    b0 = gain * (1 - cos) / 2; b1 = gain * (1 - cos); b2 = b0;
                    break;
                case FilterTypeEnum.eHighpass:
                    b0 = gain * (1 + cos) / 2; b1 = -gain * (1 + cos); b2 = b0;
                    break;
                case FilterTypeEnum.eBandpass:
                    b0 = gain * alpha; b1 = 0; b2 = -b0;
                    break;
                case FilterTypeEnum.eBandstop:
                    b0 = gain; b1 = gain * -2 * cos; b2 = gain;
                    break;
                case FilterTypeEnum.eAllpass:
                    b0 = gain * (1 - alpha); b1 = gain * -2 * cos; b2 = gain * (1 + alpha);
                    break;
                case FilterTypeEnum.ePeaking:
                    b0 = 1 + alpha * a; b1 = -2 * cos; b2 = 1 - alpha * a;
                    a0 = 1 + alpha / a; a2 = 1 - alpha / a;
                    break;
                case FilterTypeEnum.eLowShelve:
                    b0 = a * ((a + 1) - (a - 1) * cos + shelf);
                    b1 = 2 * a * ((a - 1) - (a + 1) * cos);
                    b2 = a * ((a + 1) - (a - 1) * cos - shelf);
                    a0 = (a + 1) + (a - 1) * cos + shelf;
                    a1 = -2 * ((a - 1) + (a + 1) * cos);
                    a2 = (a + 1) + (a - 1) * cos - shelf;
                    break;
                case FilterTypeEnum.eHighShelve:
                    b0 = a * ((a + 1) + (a - 1) * cos + shelf);
                    b1 = -2 * a * ((a - 1) + (a + 1) * cos);
                    b2 = a * ((a + 1) + (a - 1) * cos - shelf);
                    a0 = (a + 1) - (a - 1) * cos + shelf;
                    a1 = 2 * ((a - 1) - (a + 1) * cos);
                    a2 = (a + 1) - (a - 1) * cos - shelf;
                    break;
                default:
                    // eComb: y[n] = gain·(1 - g)·x[n] + g·y[n - 1/frequency], peaks of gain at
                    // multiples of the frequency.
                    double feedback = q / (q + 1);
                    m_delay2 = 1 / frequency;
                    b0 = gain * (1 - feedback); b1 = 0; b2 = 0;
                    a0 = 1; a1 = 0; a2 = -feedback;
                    break;
            }
            m_b0 = b0 / a0;
            m_b1 = b1 / a0;
            m_b2 = b2 / a0;
            m_a1 = a1 / a0;
            m_a2 = a2 / a0;
        }

        /// <summary>
        /// H at the normalised frequency, i.e. at z = e^(i·2π·frequency).
        /// </summary>
        public Complex ComplexResponseAt(double frequency)
        {
            double w = 2 * Math.PI * frequency;
            Complex z1 = new Complex(Math.Cos(w), -Math.Sin(w));
            Complex z2 = new Complex(Math.Cos(w * m_delay2), -Math.Sin(w * m_delay2));
            Complex one = new Complex(1, 0);
            Complex numerator = m_b0 * one + m_b1 * z1 + m_b2 * z2;
            Complex denominator = one + m_a1 * z1 + m_a2 * z2;
            return numerator / denominator;
        }

        /// <summary>
        /// |H| in dB at the normalised frequency, not limited to any range.
        /// </summary>
        public double LogMagnitudeResponseAt(double frequency)
        {
            return ComplexResponseAt(frequency).GetLogMagnitude(double.NegativeInfinity, double.PositiveInfinity);
        }
    }
}
