/*
 * Projects 3D points onto a 2D drawing area as an oblique view. The constructor turns two angles
 * into sines and cosines and sizes the x and z axes so that their floor fills the rectangle, and
 * Transform3DCoordinate maps points with those stored values.
 */
using System;

namespace GUIEditor.DSP
{
    class C3DTransform
    {
        public C3DTransform(System.Drawing.Rectangle boundingRect, int xAngle, int zAngle, int yMin, int yMax)
        {
            // The top edge moves down by yMax, which leaves room for y to lift points; the bottom
            // edge moves by yMin.
            m_rectangle = System.Drawing.Rectangle.FromLTRB(boundingRect.Left, boundingRect.Top + yMax, boundingRect.Right, boundingRect.Bottom + yMin);

            double alpha = Convert.ToDouble(2 * Math.PI * Convert.ToDouble(xAngle) / 360.0);
            double beta = Convert.ToDouble(2 * Math.PI * Convert.ToDouble(90 - zAngle) / 360.0);

            m_cosAlpha = (float)Math.Cos(alpha);
            m_sinAlpha = (float)Math.Sin(alpha);

            m_cosBeta = (float)Math.Cos(beta);
            m_sinBeta = (float)Math.Sin(beta);

            int width = m_rectangle.Width;
            int height = m_rectangle.Height;
            float fWidth = Convert.ToSingle(width);
            float fHeight = Convert.ToSingle(height);

            // c is 1/cos(alpha+beta), and xMax and zMax are the axis lengths that put the corner
            // (xMax, zMax) on the right edge and (0, zMax) on the top edge. Example: xAngle 30,
            // zAngle 60 and a 100 by 100 area give c = 2 and xMax = zMax ≈ 73.2. Equal angles make
            // the denominator zero.
            float c = 1.0F / (m_cosAlpha * m_cosBeta - m_sinAlpha * m_sinBeta);

            m_xMax = (fWidth * m_cosBeta - fHeight * m_sinBeta) * c;
            m_zMax = (-m_sinAlpha * fWidth + m_cosAlpha * fHeight) * c;
            m_yMax = yMax;
        }
        public void Transform3DCoordinate(float x, float y, float z, ref float x2D, ref float y2D)
        {
            x2D = m_rectangle.Left + x * m_cosAlpha + z * m_sinBeta;
            // y is multiplied by yMax, so y = 1 lifts a point by yMax pixels.
            y2D = m_rectangle.Bottom - (m_xMax - x) * m_sinAlpha - z * m_cosBeta - y * m_yMax;
        }
        public float XMax
        {
            get
            {
                return m_xMax;
            }
        }
        public float ZMax
        {
            get
            {
                return m_zMax;
            }
        }

        System.Drawing.Rectangle m_rectangle;
        float m_cosAlpha;
        float m_sinAlpha;
        float m_cosBeta;
        float m_sinBeta;
        float m_xMax;
        float m_zMax;
        float m_yMax;
    }
}
