using System;

namespace GUIEditor.DSP
{
    /// <summary>
    /// A complex number re + i·im, for evaluating filter responses on the unit circle.
    /// </summary>
    public struct Complex
    {
        double m_re;
        double m_im;

        public Complex(double re, double im)
        {
            m_re = re;
            m_im = im;
        }

        /// <summary>
        /// 20·log10 of the magnitude in dB, limited to minDb..maxDb (a magnitude of 0 gives minDb).
        /// Example: 2 + 0i gives about 6.02.
        /// </summary>
        public double GetLogMagnitude(double minDb, double maxDb)
        {
            double db = 20.0 * Math.Log10(Math.Sqrt(m_re * m_re + m_im * m_im));
            return Math.Max(minDb, Math.Min(maxDb, db));
        }

        public static Complex operator +(Complex a, Complex b)
        {
            return new Complex(a.m_re + b.m_re, a.m_im + b.m_im);
        }

        public static Complex operator *(Complex a, Complex b)
        {
            return new Complex(a.m_re * b.m_re - a.m_im * b.m_im, a.m_re * b.m_im + a.m_im * b.m_re);
        }

        public static Complex operator *(double a, Complex b)
        {
            return new Complex(a * b.m_re, a * b.m_im);
        }

        public static Complex operator /(Complex a, Complex b)
        {
            double d = b.m_re * b.m_re + b.m_im * b.m_im;
            return new Complex((a.m_re * b.m_re + a.m_im * b.m_im) / d, (a.m_im * b.m_re - a.m_re * b.m_im) / d);
        }
    }
}
