/*
 * Renders slider images: a rounded frame, an inner bar, a fill sized by CurrentValue/MaxValue and
 * an optional handle. Everything is drawn at OversampleFactor times the output size into a scratch
 * bitmap, which is then scaled down for smoother edges. Property setters set a dirty flag, and
 * reading TempBitmap redraws the scratch image only while that flag is set. CreateBitmap must run
 * before any drawing, because it allocates the scratch bitmap and computes the output size and the
 * indicator offset. PreviewSlider calls it; GenerateSequence relies on an earlier call and stacks
 * one frame for each value from 0 to MaxValue.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using GUIEditor.GUI;

namespace GUIEditor.Tools
{
    internal class CSliderGenerator
    {
        /// <summary>
        /// True when the width exceeds the height; equal sizes count as vertical. GenerateSlider
        /// does not read this field and compares the oversampled sizes itself.
        /// </summary>
        private bool m_Horizontal = true;
        
        /// <summary>
        /// Starts true so that the first read of TempBitmap draws the image.
        /// </summary>
        private bool m_bDirty = true;
        private int m_height = 50;
        /// <summary>
        /// Every setter except FileName sets the dirty flag. That only triggers a redraw;
        /// size-related changes also need CreateBitmap to reallocate the scratch bitmap.
        /// </summary>
        [System.ComponentModel.Category("Indicator")]
        public int FrameSize
        {
            get
            {
                return m_frameSize;
            }
            set
            {
                m_frameSize = value;
                m_bDirty = true;
            }
        }

        private int m_width = 10;
        private int m_radius = 5;
        [System.ComponentModel.Category("Handle")]
        public Color HandleColor
        {
            get
            {
                return m_handleColor;
            }
            set
            {
                m_handleColor = value;
                m_bDirty = true;
            }
        }

        [System.ComponentModel.Category("Handle")]
        public Color HandleFrameColor
        {
            get
            {
                return m_handleFrameColor;
            }
            set
            {
                m_handleFrameColor = value;
                m_bDirty = true;
            }
        }
        [System.ComponentModel.Category("Handle")]
        public int HandleFrameSize
        {
            get
            {
                return m_handleFrameSize;
            }
            set
            {
                m_handleFrameSize = value;
                m_bDirty = true;
            }
        }
        [System.ComponentModel.Category("Handle")]
        public bool ShowHandle
        {
            get
            {
                return m_showHandle;
            }
            set
            {
                m_showHandle = value;
                m_bDirty = true;
            }
        }
        [System.ComponentModel.Category("Handle")]
        public int HandleHeight
        {
            get
            {
                return m_handleHeight;
            }
            set
            {
                m_handleHeight = value;
                m_bDirty = true;
            }
        }

        [System.ComponentModel.Category("Handle")]
        public int HandleWidth
        {
            get
            {
                return m_handleWidth;
            }
            set
            {
                m_handleWidth = value;
                m_bDirty = true;
            }
        }

        [System.ComponentModel.Category("Handle")]
        public int HandleRadius
        {
            get
            {
                return m_handleRadius;
            }
            set
            {
                m_handleRadius = value;
                m_bDirty = true;
            }
        }

        [System.ComponentModel.Category("Indicator")]
        public int Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
                // With the defaults 50 high by 10 wide the slider is vertical; setting Width to
                // 200 makes it horizontal.
                m_Horizontal = m_height < m_width;
                m_bDirty = true;
            }
        }
        [System.ComponentModel.Category("Indicator")]
        public int Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
                m_Horizontal = m_height < m_width;
                m_bDirty = true;
            }
        }
        [System.ComponentModel.Category("Indicator")]
        public int Radius
        {
            get
            {
                return m_radius;
            }
            set
            {
                m_radius = value;
                m_bDirty = true;
            }
        }

        [System.ComponentModel.Category("Rendering")]
        public int OversampleFactor
        {
            get
            {
                return m_oversampleFactor;
            }
            set
            {
                // The scratch bitmap is this many times the output size in each dimension, so a
                // change takes effect only after the next CreateBitmap.
                m_oversampleFactor = value;
                m_bDirty = true;
            }
        }

        private int m_oversampleFactor = 4;

        [System.ComponentModel.Category("Rendering")]
        public String FileName
        {
            get
            {
                return m_fileName;
            }
            set
            {
                m_fileName = value;
            }
        }
        private string m_fileName = "";

        [System.ComponentModel.Category("Slider")]
        public int MaxValue
        {
            get
            {
                return m_maxValue;
            }
            set
            {
                // MaxValue divides the fill and handle positions, so it must not be zero. It also
                // sets the frame count in GenerateSequence to MaxValue + 1.
                m_maxValue = value;
                m_bDirty = true;
            }
        }

        private int m_maxValue = 128;

        private void CreateBitmap()
        {
            // Without a handle the output is exactly the indicator size, with the indicator at the
            // origin.
            if (!m_showHandle)
            {
                m_bitmapHeight = m_height;
                m_bitmapWidth = m_width;
                m_indicatorLeft = 0;
                m_indicatorTop = 0;
            }
            else
            {
                m_Horizontal = m_height < m_width;
                if (m_Horizontal)
                {
                    // Half a handle of margin is added at each end so the handle stays inside the
                    // image at both extremes. With width 200, height 10 and a 16x16 handle: 216
                    // wide, indicator left 8, height 16, indicator top (16-10)/2 = 3.
                    m_bitmapWidth = m_handleWidth + m_width;
                    m_indicatorLeft = m_handleWidth / 2;
                    m_bitmapHeight = m_handleHeight;
                    m_indicatorTop = (m_handleHeight - m_height) / 2;
                }
                else
                {
                    // Vertical case, mirrored: the default 10x50 slider with a 16x16 handle gives
                    // a 16x66 image, indicator top 8 and indicator left (16-10)/2 = 3.
                    m_bitmapHeight = m_handleHeight + m_height;
                    m_indicatorTop = m_handleHeight / 2 ;
                    m_bitmapWidth = m_handleWidth ;
                    m_indicatorLeft = (m_handleWidth - m_width) / 2;
                }
            }

            // The scratch bitmap is allocated at the oversampled size, for example 64x264 for a
            // 16x66 output at factor 4. The dirty flag forces the new bitmap to be drawn before
            // its first use.
            m_tempBitmap = new Bitmap(m_bitmapWidth * m_oversampleFactor, m_bitmapHeight * m_oversampleFactor, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            m_bDirty = true;
        }
        private Bitmap m_tempBitmap;
        protected Bitmap TempBitmap
        {
            get
            {
                // Lazy redraw: this redraws into the existing scratch bitmap and never reallocates
                // it.
                if (m_bDirty)
                {
                    GenerateSlider();
                    m_bDirty = false;
                }
                return m_tempBitmap;
            }
        }

        [System.ComponentModel.Category("Slider")]
        public int CurrentValue
        {
            get
            {
                return m_currentValue;
            }
            set
            {
                // The value is not clamped to the range 0..MaxValue.
                m_currentValue = value;
                m_bDirty = true;
            }
        }

        private int m_currentValue = 64;

        [System.ComponentModel.Category("Indicator")]
        public Color ForeColor
        {
            get
            {
                return m_foreColor;
            }
            set
            {
                m_foreColor = value;
                m_bDirty = true;
            }
        }

        [System.ComponentModel.Category("Indicator")]
        public Color FrameColor
        {
            get
            {
                return m_frameColor;
            }
            set
            {
                m_frameColor = value;
                m_bDirty = true;
            }
        }

        [System.ComponentModel.Category("Indicator")]
        public Color BackColor
        {
            get
            {
                return m_backColor;
            }
            set
            {
                m_backColor = value;
                m_bDirty = true;
            }
        }

        private Color m_foreColor = Color.Aquamarine;
        private Color m_backColor = Color.DarkGray;
        private Color m_frameColor = Color.Black;
        private Color m_handleColor = Color.LightGray;
        private Color m_handleFrameColor = Color.Black;
        private int m_frameSize;
        private int m_handleFrameSize;
        private int m_bitmapHeight;
        private int m_bitmapWidth;
        private int m_handleHeight = 16;
        private int m_indicatorTop;
        private int m_indicatorLeft;
        private int m_handleWidth = 16;
        private int m_handleRadius = 2;

        private bool m_showHandle = true;

        public CSliderGenerator()
        {
        }


        private void GenerateSlider()
        {
            Graphics graphics = Graphics.FromImage(m_tempBitmap);
            Brush brush = new SolidBrush(m_backColor);
            Brush foreBrush = new SolidBrush(m_foreColor);
            Brush frameBrush = new SolidBrush(m_frameColor);
            Brush handleBrush = new SolidBrush(m_handleColor);
            Brush handleFrameBrush = new SolidBrush(m_handleFrameColor);
            // Geometry is scaled by the oversample factor, using size minus one so each far edge
            // falls on the last pixel: height 50 at factor 4 gives os = 196.
            int os = ((m_height - 1) * m_oversampleFactor);
            int ow = ((m_width - 1) * m_oversampleFactor);
            int of = m_frameSize * m_oversampleFactor;
            int ox = m_radius * m_oversampleFactor;
            int h_oh = ((m_handleHeight - 1) * m_oversampleFactor );
            int h_ow = ((m_handleWidth - 1) * m_oversampleFactor );
            int h_ox = m_handleRadius * m_oversampleFactor;
            int h_of = m_handleFrameSize * m_oversampleFactor ;
            int h_left = m_indicatorLeft * m_oversampleFactor;
            int h_top = m_indicatorTop * m_oversampleFactor;

            // For a positive factor this matches the height < width test used elsewhere.
            bool horizontal = os < ow;
            Rectangle frameRect = Rectangle.FromLTRB(0, 0, ow, os);
            // The inner bar is inset by the frame thickness on every side.
            Rectangle barRect = Rectangle.FromLTRB(of , of, ow - of, os - of );
            Rectangle foreRect = Rectangle.Empty;
            Rectangle handleRect = Rectangle.Empty;
            
            if (horizontal)
            {
                // The fill spans the inner bar less one pixel at each end. With width 200, factor
                // 4 and frame 0: ow = 796 and barWidth 794, so value 64 of 128 gives barSize 397,
                // and the fill runs from x 1 to x 398.
                int barWidth = ow - 2 - (2*of);
                int barSize = (barWidth * m_currentValue) / m_maxValue;
                foreRect = Rectangle.FromLTRB(of + 1, of + 1, of + 1 + barSize, os - of - 1);
            }
            else
            {
                int barHeight = os - 2 - (2*of);
                int barSize = (barHeight * m_currentValue) / m_maxValue;
                // In the vertical case the fill grows upward from the inner bottom edge.
                foreRect = Rectangle.FromLTRB(of + 1,( os - of - 1) - barSize,ow - of - 1 ,os - of - 1 );
            }

            if (this.m_showHandle)
            {
                if (horizontal)
                {
                    // The handle position uses the full indicator length, and the handle is not
                    // shifted by the indicator offset. Because the indicator sits half a handle
                    // in, the handle's centre lines up with the fill position.
                    int handlePos = (ow * m_currentValue) / m_maxValue;
                    handleRect = new Rectangle(handlePos, 0,  h_ow, h_oh);
                }
                else
                {
                    int handlePos = (os * m_currentValue) / m_maxValue;
                    // The handle's top edge sits at os - handlePos, so value 0 puts the handle at
                    // the bottom and MaxValue puts it at the top.
                    handleRect = Rectangle.FromLTRB(0, os - handlePos, h_ow, os + h_oh - handlePos);
                }

                // Only the indicator parts move into the margin left for the handle; the handle
                // already uses bitmap coordinates.
                barRect.Offset(h_left, h_top);
                frameRect.Offset(h_left, h_top);
                foreRect.Offset(h_left, h_top);
            }

            // Black is made transparent at the end, so any drawn pixel of exactly this colour also
            // becomes transparent.
            graphics.Clear(Color.Black);
            GUIEditor.GUI.CView.DrawRoundRectangle(graphics, frameRect, frameBrush, ox);
            // The inner radius shrinks by the frame thickness so the inner corners follow the
            // outer ones.
            GUIEditor.GUI.CView.DrawRoundRectangle(graphics, barRect, brush, ox - of);

            // At value zero no fill is drawn, so no sliver appears.
            if (m_currentValue > 0)
            {
                GUIEditor.GUI.CView.DrawRoundRectangle(graphics, foreRect, foreBrush, ox - of - 1);
            }

            if (this.m_showHandle)
            {
                GUIEditor.GUI.CView.DrawRoundRectangle(graphics, handleRect, handleFrameBrush, h_ox);
                // Negative Inflate moves each edge inward by 2*h_of + 1. The Offset then shifts
                // the rectangle by HandleFrameSize + 1 pixels, a distance not scaled by the
                // oversample factor.
                handleRect.Inflate(-2* h_of - 1,-2* h_of - 1);
                handleRect.Offset(HandleFrameSize + 1,HandleFrameSize + 1);
                GUIEditor.GUI.CView.DrawRoundRectangle(graphics, handleRect, handleBrush, h_ox - h_of);
            }

            // Turns the cleared background, and any other pure black pixel, transparent.
            m_tempBitmap.MakeTransparent(Color.Black);
        }


        public Bitmap GenerateSequence()
        {
            return GenerateSequence(false);
        }

        public Bitmap PreviewSlider()
        {
            // Each preview allocates a fresh scratch bitmap from the current properties, so size
            // changes show up here.
            CreateBitmap();
            
            // the destination image
            Bitmap newBitmap = new Bitmap(m_bitmapWidth , m_bitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics renderGraphics = Graphics.FromImage(newBitmap);

            Point offset = new Point(0, 0);
            renderGraphics.InterpolationMode = InterpolationMode.HighQualityBilinear;

            // The oversampled image is scaled down to the output size with bilinear filtering,
            // which smooths the edges.
            renderGraphics.DrawImage(TempBitmap, offset.X , offset.Y, (int)m_bitmapWidth, (int)m_bitmapHeight);

            return newBitmap;
        }
        /// <summary>
        /// Uses the sizes and scratch bitmap from the last CreateBitmap. Before any call to
        /// PreviewSlider they are zero and null, so the bitmap allocation or the drawing fails. The
        /// frames are stacked vertically: a 16x66 output with MaxValue 128 gives a 16x8514 image.
        /// </summary>
        public Bitmap GenerateSequence(bool downSample)
        {
            // the destination image
            Bitmap newBitmap = new Bitmap(m_bitmapWidth , m_bitmapHeight * (m_maxValue + 1), System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            Graphics renderGraphics = Graphics.FromImage(newBitmap);
            Point offset = new Point(0, 0);
            renderGraphics.InterpolationMode = InterpolationMode.HighQualityBilinear;

            // CurrentValue is set through the property so the dirty flag redraws each frame;
            // afterwards CurrentValue is left at MaxValue.
            for (int i = 0; i <= m_maxValue; i++)
            {
                CurrentValue = i;

                renderGraphics.DrawImage(TempBitmap, offset.X , offset.Y, m_bitmapWidth, m_bitmapHeight);

                // Moves down one frame height so each frame occupies its own band.
                offset.Y += m_bitmapHeight;
            }
            return newBitmap;
        }

        
    }

}
