/*
 * Projects 3D points onto a 2D rectangle for drawing with two viewing angles. The constructor
 * converts the angles from degrees to radians, caches their sines and cosines, and works out how
 * far x and z may reach inside the rectangle. Transform3DCoordinate reuses those cached values for
 * each point.
 */
using System;
using System.Drawing;

namespace GUIEditor.DSP
{
   class C3DTransform
   {
      public C3DTransform(Rectangle boundingRect, int xAngle, int zAngle, int yMin, int yMax)
      {
        // The top edge is offset by yMax and the bottom edge by yMin, so the y range moves the
        // usable area's vertical bounds before any width or height is taken from it.
        m_rectangle = Rectangle.FromLTRB(boundingRect.Left, boundingRect.Top + yMax,
                                         boundingRect.Right, boundingRect.Bottom + yMin);

        double alpha = Convert.ToDouble(2 * Math.PI * Convert.ToDouble(xAngle) / 360);

        // Beta is measured from 90 degrees, so a zAngle of 90 gives beta 0, with cosine 1 and sine
        // 0.
        double beta  = Convert.ToDouble(2 * Math.PI * Convert.ToDouble(90 - zAngle) / 360);

        m_cosAlpha = (float)Math.Cos(alpha);
        m_sinAlpha = (float)Math.Sin(alpha);
        m_cosBeta  = (float)Math.Cos(beta);
        m_sinBeta  = (float)Math.Sin(beta);
        
        int width  = m_rectangle.Width;
        int height = m_rectangle.Height;
        
        float widthF = Convert.ToSingle(width);
        float heightF = Convert.ToSingle(height);

        // This is 1 / cos(alpha + beta). With xAngle 0 and zAngle 90 both angles are 0, div is 1,
        // XMax equals the width and ZMax the height. When xAngle equals zAngle the sum is 90
        // degrees, the denominator is near zero and div becomes very large.
        float div = 1 / ((m_cosAlpha * m_cosBeta) - (m_sinAlpha * m_sinBeta));

        m_xMax = (widthF * m_cosBeta - heightF * m_sinBeta) * div;
        m_zMax = (-m_sinAlpha * widthF + m_cosAlpha * heightF) * div;
        m_yMax = yMax;        
      }

      public void Transform3DCoordinate(float x, float y, float z, ref float x2D, ref float y2D)
      {
        x2D = m_rectangle.Left + x*m_cosAlpha + z*m_sinBeta;
        // Screen y grows downward, so depth and height are subtracted from the bottom edge, and y
        // is scaled by the yMax passed in. With both angles 0, this is y2D = Bottom - z - y*yMax.
        y2D = m_rectangle.Bottom - (m_xMax - x)*m_sinAlpha - z*m_cosBeta - y * m_yMax;
      }

      public float XMax
      {
        get { return m_xMax; }
      }

      public float ZMax
      {
        get { return m_zMax; }
      }

      Rectangle m_rectangle;

      float m_cosAlpha;
      float m_sinAlpha;
      float m_cosBeta;
      float m_sinBeta;

      float m_xMax;
      float m_zMax;
      float m_yMax;
   }
}
