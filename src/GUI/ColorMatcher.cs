/*
 * Measures color differences by converting RGB colors to CIELAB and taking the Euclidean distance
 * there, the CIE76 delta E. RgbToLab decodes the sRGB curve, converts to XYZ relative to the D65
 * white point and applies the Lab cube-root transform. Every public comparison goes through that
 * conversion.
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
            L = l;
            A = a;
            B = b;
        }
    }

    public static class ColorMatcher
    {
        /// <summary>
        /// Converts each palette entry in turn. The strict less-than keeps the first of equally
        /// close colors, and an empty palette returns Color.Empty. Alpha is ignored.
        /// </summary>
        public static Color FindClosestColor(Color target, IEnumerable<Color> palette)
        {
            var targetLab = RgbToLab(target);
            Color closestColor = Color.Empty;
            double closestDistance = double.MaxValue;

            foreach (var color in palette)
            {
                var paletteLab = RgbToLab(color);
                double distance = DeltaE76(targetLab, paletteLab);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closestColor = color;
                }
            }
            return closestColor;
        }

        /// <summary>
        /// Divides by the Lab length of c1 alone, so the result depends on argument order and grows
        /// very large as c1 nears black.
        /// </summary>
        public static double GetColorDistanceNormalized(Color c1, Color c2)
        {
            var c1Lab = RgbToLab(c1);
            var c2Lab = RgbToLab(c2);
            var maxDist = Math.Sqrt((c1Lab.L * c1Lab.L) + (c1Lab.A * c1Lab.A) + (c1Lab.B * c1Lab.B));
            return DeltaE76(c1Lab, c2Lab) / maxDist;
        }

        public static double GetColorDistance(Color c1, Color c2)
        {
            var c1Lab = RgbToLab(c1);
            var c2Lab = RgbToLab(c2);
            return DeltaE76(c1Lab, c2Lab);
        }

        public static double DeltaE76(LabColor c1, LabColor c2)
        {
            double deltaL = c1.L - c2.L;
            double deltaA = c1.A - c2.A;
            double deltaB = c1.B - c2.B;
            return Math.Sqrt(deltaL * deltaL + deltaA * deltaA + deltaB * deltaB);
        }

        public static LabColor RgbToLab(Color color)
        {
            // Decoding the sRGB curve first makes the matrix below act on linear light.
            double var_R = PivotRgb(color.R / 255.0);
            double var_G = PivotRgb(color.G / 255.0);
            double var_B = PivotRgb(color.B / 255.0);

            double var_X = var_R * 0.4124 + var_G * 0.3576 + var_B * 0.1805;
            double var_Y = var_R * 0.2126 + var_G * 0.7152 + var_B * 0.0722;
            double var_Z = var_R * 0.0193 + var_G * 0.1192 + var_B * 0.9505;

            // Dividing by the D65 reference white gives white an X, Y and Z near 1, and so an L
            // near 100.
            var_X = var_X / 0.95047;
            var_Y = var_Y / 1.0;
            var_Z = var_Z / 1.08883;

            var_X = PivotXyz(var_X);
            var_Y = PivotXyz(var_Y);
            var_Z = PivotXyz(var_Z);

            double L = Math.Max(0, (116.0 * var_Y) - 16);
            double A = 500.0 * (var_X - var_Y);
            double B = 200.0 * (var_Y - var_Z);
            return new LabColor(L, A, B);
        }

        private static double PivotRgb(double n)
        {
            return (n > 0.04045 ? Math.Pow((n + 0.055) / 1.055, 2.4) : n / 12.92);
        }

        private static double PivotXyz(double n)
        {
            // Below the threshold a linear segment replaces the cube root, keeping the slope
            // finite near zero.
            return (n > 0.008856 ? Math.Pow(n, 1.0 / 3.0) : ((7.787 * n) + 16.0 / 116.0));
        }
    }
}
