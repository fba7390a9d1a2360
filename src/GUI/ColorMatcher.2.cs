/*
 * Converts sRGB colours to CIE L*a*b* against a D65 white point and measures how far apart they
 * are as the straight-line (CIE76) distance. FindClosestColor uses that distance to pick the
 * nearest palette entry, and the other methods expose the raw or relative distance. The alpha
 * channel is never read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GUIEditor.GUI
{
    public struct LabColor
    {
        public double L;
        public double A;
        public double B;
        public LabColor(double l, double a, double b)
        {
            this.L = l;
            this.A = a;
            this.B = b;
        }
    }

    public static class ColorMatcher
    {
        /// <summary>
        /// The target is converted once outside the loop; ties keep the earliest entry, and an
        /// empty palette returns Color.Empty.
        /// </summary>
        public static Color FindClosestColor(Color target, IEnumerable<Color> palette)
        {
            LabColor labTarget = RgbToLab(target);
            Color closest = Color.Empty;
            double minDistance = double.MaxValue;
            foreach (Color candidate in palette)
            {
                LabColor labCandidate = RgbToLab(candidate);
                double distance = DeltaE76(labTarget, labCandidate);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closest = candidate;
                }
            }
            return closest;
        }

        /// <summary>
        /// Divides by the length of c1's Lab vector rather than a fixed maximum; for black c1 that
        /// length is 0, so the result is infinity or NaN.
        /// </summary>
        public static double GetColorDistanceNormalized(Color c1, Color c2)
        {
            LabColor lab1 = RgbToLab(c1);
            LabColor lab2 = RgbToLab(c2);
            double maxDistance = System.Math.Sqrt(lab1.L * lab1.L + lab1.A * lab1.A + lab1.B * lab1.B);
            double distance = DeltaE76(lab1, lab2);
            return distance / maxDistance;
        }

        public static double GetColorDistance(Color c1, Color c2)
        {
            LabColor lab1 = RgbToLab(c1);
            LabColor lab2 = RgbToLab(c2);
            double distance = DeltaE76(lab1, lab2);
            return distance;
        }

        public static double DeltaE76(LabColor c1, LabColor c2)
        {
            double dl = c1.L - c2.L;
            double da = c1.A - c2.A;
            double db = c1.B - c2.B;
            return System.Math.Sqrt(dl * dl + da * da + db * db);
        }

        public static LabColor RgbToLab(Color color)
        {
            // Undoes the sRGB gamma on each channel scaled to 0 to 1.
            double r = PivotRgb(color.R / 255.0);
            double g = PivotRgb(color.G / 255.0);
            double b = PivotRgb(color.B / 255.0);

            // Standard linear-sRGB to CIE XYZ matrix.
            double x = r * 0.4124 + g * 0.3576 + b * 0.1805;
            double y = r * 0.2126 + g * 0.7152 + b * 0.0722;
            double z = r * 0.0193 + g * 0.1192 + b * 0.9505;

            // Divides by the D65 reference white so white maps near 1 on each axis.
            x /= 0.95047;
            y /= 1.00000;
            z /= 1.08883;

            x = PivotXyz(x);
            y = PivotXyz(y);
            z = PivotXyz(z);

            // Clamps L at 0; pure black gives 116 · (16/116) − 16 = 0.
            double l = System.Math.Max(0, 116 * y - 16);
            double a = 500 * (x - y);
            double bb = 200 * (y - z);

            return new LabColor(l, a, bb);
        }

        private static double PivotRgb(double n)
        {
            return n > 0.04045 ? System.Math.Pow((n + 0.055) / 1.055, 2.4) : n / 12.92;
        }

        private static double PivotXyz(double n)
        {
            // The cube root above the threshold, and the linear segment below it, keeps the curve
            // from dropping steeply near zero.
            return n > 0.008856 ? System.Math.Pow(n, 1.0 / 3.0) : (7.787 * n) + (16.0 / 116.0);
        }
    }

}
