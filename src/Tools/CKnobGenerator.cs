/*
 * Renders a ring-shaped knob into an oversampled bitmap, with a value arc and an optional inner
 * disc and handle, and stacks 129 such frames vertically into a filmstrip bitmap. Every setter
 * that changes the look marks the cached bitmap dirty, and the TempBitmap getter redraws it on the
 * next read. GenerateSequence therefore only sets CurrentValue per frame and reads TempBitmap.
 * Frames are copied at the oversampled size or scaled down to the final size with bilinear
 * filtering.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GUIEditor.Tools
{
    internal class CKnobGenerator
    {
        private int m_numberOfImages = 128;
        /// <summary>
        /// Oversampled working bitmap, allocated once in the constructor and redrawn in place by
        /// GenerateKnob.
        /// </summary>
        private Bitmap m_tempBitmap;
        private bool m_bDirty = true;
        private int m_size = 64;
        private int m_oversampleFactor = 4;
        private int m_radiusOuter = 20;
        private int m_radiusInner = 16;
        private int m_startAngle = 230;
        private int m_sweepAngle = 280;
        private int m_currentValue;
        private Color m_foreColor = Color.Aquamarine;
        private Color m_backColor = Color.DarkGray;
        private Color m_circleColor = Color.Gray;
        private Color m_handleColor = Color.DarkGray;
        private Brush m_foreBrush = new SolidBrush(Color.Aquamarine);
        private Brush m_backBrush = new SolidBrush(Color.DarkGray);
        private Brush m_circleBrush = new SolidBrush(Color.Gray);
        private Brush m_handleBrush = new SolidBrush(Color.DarkGray);
        private bool m_Bipolar;
        private bool m_InnerCircle;

        protected Bitmap TempBitmap
        {
            get
            {
                // Redraws only when a setter has changed a drawing input since the last read; the
                // flag starts true, so the first read always draws.
                if (m_bDirty)
                {
                    GenerateKnob();
                    m_bDirty = false;
                }
                return m_tempBitmap;
            }
        }

        public int StartAngle 
        {
            get { return m_startAngle; }
            set 
            { 
                m_startAngle = value;
                m_bDirty = true;
            }
        }

        public int SweepAngle
        {
            get { return m_sweepAngle; }
            set 
            { 
                m_sweepAngle = value;
                m_bDirty = true;
            }
        }

        public int CurrentValue
        {
            get { return m_currentValue; }
            set
            {
                m_currentValue = value;
                m_bDirty = true;
            }
        }

        public Color ForeColor
        {
            get { return m_foreColor; }
            set
            {
                m_foreColor = value;
                // The brush is rebuilt here because GenerateKnob paints with the brushes, not the
                // colour fields.
                m_foreBrush = new SolidBrush(m_foreColor);
                m_bDirty = true;
            }
        }

        public Color BackColor
        {
            get { return m_backColor; }
            set
            {
                m_backColor = value;
                m_backBrush = new SolidBrush(m_backColor);
                m_bDirty = true;
            }
        }

        public Color CircleColor
        {
            get { return m_circleColor; }
            set
            {
                m_circleColor = value;
                m_circleBrush = new SolidBrush(m_circleColor);
                m_bDirty = true;
            }
        }

        public Color HandleColor
        {
            get { return m_handleColor; }
            set
            {
                m_handleColor = value;
                m_handleBrush = new SolidBrush(m_handleColor);
                m_bDirty = true;
            }
        }

        public bool Bipolar
        {
            get { return m_Bipolar; }
            set
            {
                m_Bipolar = value;
                m_bDirty = true;
            }
        }

        public int NumberOfImages
        {
            get { return m_numberOfImages; }
            set
            {
                m_numberOfImages = value;
            }
        }

        public CKnobGenerator(int startAngle, int sweepAngle, int currentValue,
            Color foreColor, Color backColor, Color circleColor, Color handleColor, 
            int outerRadius, int innerRadius, bool bInner, bool bipolar, int oversampleFactor, int numberOfImages)
        {
            m_numberOfImages = numberOfImages;
            m_InnerCircle = bInner;
            m_Bipolar = bipolar;
            m_startAngle = startAngle;
            m_sweepAngle = sweepAngle;
            m_currentValue = currentValue;
            // Colours go through the properties so that matching brushes are created; the other
            // inputs are set directly.
            this.ForeColor = foreColor;
            this.BackColor = backColor;
            this.CircleColor = circleColor;
            this.HandleColor = handleColor;
            // Radii are given in final pixels and scaled to the working bitmap, e.g. outerRadius
            // 32, innerRadius 28 and factor 4 give a 64 px final size, a 256 px bitmap and radii
            // 124 and 108.
            m_size = outerRadius * 2;
            m_radiusOuter = (outerRadius - 1) * oversampleFactor;
            m_radiusInner = (innerRadius - 1) * oversampleFactor;
            m_oversampleFactor = oversampleFactor;
            m_tempBitmap = new Bitmap(m_size * oversampleFactor, m_size * oversampleFactor, PixelFormat.Format32bppArgb);
        }

        private void GenerateKnob()
        {
            Graphics gr = Graphics.FromImage(m_tempBitmap);

            int cx = m_tempBitmap.Width / 2;
            int cy = m_tempBitmap.Height / 2;

            Rectangle innerRect = Rectangle.FromLTRB(cx - m_radiusInner, cy - m_radiusInner, cx + m_radiusInner, cy + m_radiusInner);

            int sweepAngle = m_sweepAngle;

            // Maps values onto degrees of sweep: sweep 280 and value 64 give 17920 / 127 = 141
            // degrees, value 127 gives the full 280, and value 128 from GenerateSequence gives
            // 282.
            int angle = (sweepAngle * m_currentValue) / 127;

            // Black is the background key that MakeTransparent removes at the end, so pure black
            // in any knob colour also turns transparent.
            gr.Clear(Color.Black);

            // The arc is a chain of circles of radius rW centred on the mid-radius rM; radii 124
            // and 108 give rM 116 and rW 8, which fills the band between them.
            int rM = (m_radiusInner + m_radiusOuter) / 2;
            int rW = (m_radiusOuter - m_radiusInner) / 2;
            
            //trace with circles
            for (int i = sweepAngle; i >= 0; i--)
            {
                // Angles fall from the start angle and y is flipped below, so the arc runs
                // clockwise on screen; one +360 wraps e.g. 230 - 280 = -50 to 310.
                int Angle = m_startAngle - i;
                if (Angle < 0)
                    Angle += 360;

                int x = cx + Convert.ToInt32(Convert.ToDouble(rM) * Math.Cos((2 * Math.PI * Convert.ToDouble(Angle)) / 360));
                int y = cy - Convert.ToInt32(Convert.ToDouble(rM) * Math.Sin((2 * Math.PI * Convert.ToDouble(Angle)) / 360));

                int xA = x - rW;
                int xB = x + rW;
                int yA = y - rW;
                int yB = y + rW;

                if (!m_Bipolar)
                {
                    // Circles within the first angle degrees from the start get the fore colour
                    // and the rest get the back colour.
                    if (i < angle)
                        gr.FillEllipse(m_foreBrush, Rectangle.FromLTRB(xA, yA, xB, yB));
                    else
                        gr.FillEllipse(m_backBrush, Rectangle.FromLTRB(xA, yA, xB, yB));
                }
            }

            //Inner Circle
            if (m_InnerCircle)
            {
                // Shrinks the disc by 2 px per side, leaving a gap inside the arc's inner edge.
                innerRect.Inflate(-2, -2);
                gr.FillEllipse(m_circleBrush, innerRect);

                //Handle
                //Parameters
                int hR = rM - (m_radiusOuter - m_radiusInner);
                // The handle points where the fore arc ends; its length hR is rM minus the band
                // width, e.g. 116 - 16 = 100.
                int hAngle = m_startAngle - angle;

                if (hAngle < 0)
                    hAngle += 360;

                double Calc1 = Convert.ToDouble(hR) * Math.Cos((2 * Math.PI * Convert.ToDouble(hAngle)) / 360);
                double Calc2 = Convert.ToDouble(hR) * Math.Sin((2 * Math.PI * Convert.ToDouble(hAngle)) / 360);

                // Draws the handle as circles stepping outward from the centre along that
                // direction, one per oversampled pixel of length.
                for (int i = 0; i < hR; i++)
                {
                    int x = cx + Convert.ToInt32((Calc1 * Convert.ToDouble(i)) / Convert.ToDouble(hR));
                    int y = cy - Convert.ToInt32((Calc2 * Convert.ToDouble(i)) / Convert.ToDouble(hR));
                    Rectangle r = Rectangle.FromLTRB(x - rW, y - rW, x + rW, y + rW);
                    gr.FillEllipse(m_handleBrush, r);
                }
            }

            gr.Dispose();

            // Clear at the next redraw repaints the background black before drawing.
            m_tempBitmap.MakeTransparent(Color.Black);
        }

        public Bitmap GenerateSequence()
        {
            return GenerateSequence(false);
        }

        public Bitmap PreviewKnob()
        {
            int size = m_size;

            // Makes room for 129 frames but draws only the current state, scaled to the final
            // size, in the top frame.
            Bitmap tempBitmap = new Bitmap(size, size * (129), PixelFormat.Format32bppArgb);
            Graphics gr = Graphics.FromImage(tempBitmap);

            Point location = new Point(0, 0);

            //down scale to final image size

            gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            gr.DrawImage(this.TempBitmap, location.X, location.Y, size, size);
            gr.Dispose();

            return tempBitmap;
        }

        public Bitmap GenerateSequence(bool downSample)
        {
            //129 frames from 0 to 128
            int g_ScaleFactor = downSample ? 1 : m_oversampleFactor;
            // downSample true gives frames at the final size and false keeps the oversampled size,
            // e.g. 64 or 256 px with factor 4.
            int size = m_size * g_ScaleFactor;

            Bitmap tempBitmap = new Bitmap(size, size * (129), PixelFormat.Format32bppArgb);
            Graphics gr = Graphics.FromImage(tempBitmap);

            Point location = new Point(0, 0);

            //generate the sequence
            gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

            for (int i = 0; i <= 128; i++)
            {
                // Setting CurrentValue marks the cache dirty, so the TempBitmap read below redraws
                // the knob for this value; after the loop CurrentValue stays at 128.
                this.CurrentValue = i;
                gr.DrawImage(this.TempBitmap, location.X, location.Y, size, size);

                // Frames are stacked top to bottom, with frame i at y = i * size.
                location.Y += size;
            }

            gr.Dispose();

            return tempBitmap;
        }

    }
}
