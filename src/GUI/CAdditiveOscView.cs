/*
 * Defines an editor view that shows a sample rising ramp waveform inside a filled, framed box, and
 * holds the colors and sizes that the dialog file stores for it. Colors are skin named colors: the
 * XML constructor reads each one from an optional attribute, the two volume colors fall back to
 * the line colors, and CreateDefaultColors then fills any missing line, back or frame color from
 * skin defaults. Save writes the same attribute names back, and CreateClone looks every color up
 * again through the clone's skin. Draw fills and frames the margin-inset area, then plots the ramp
 * column by column from a cached buffer, unless the skin is rendering to an image.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Group control whose state is six named colors plus a line width and a corner radius; in this
    /// class RoundRectRadius is only loaded, saved and cloned, and Draw never reads it.
    /// </summary>
    public class CAdditiveOscView : CControlGroup
    {
        //===========================================================
        #region Accessors
        //===========================================================
        [Category("Colors"),
        Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor FrameColor
        {
            get
            {
                return m_frameColor;
            }
            set
            {
                m_frameColor = value;
            }
        }

        [Category("Colors"),
        Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor
        {
            get
            {
                return m_backColor;
            }
            set
            {
                m_backColor = value;
            }
        }

        [Category("Colors"),
        Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor
        {
            get
            {
                return m_lineColor;
            }
            set
            {
                m_lineColor = value;
            }
        }

        [Category("Colors"),
        Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor2
        {
            get
            {
                return m_lineColor2;
            }
            set
            {
                m_lineColor2 = value;
            }
        }

        [Category("Colors"),
        Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor VolumeBackColor
        {
            get
            {
                return m_volumeBackColor;
            }
            set
            {
                m_volumeBackColor = value;
            }
        }

        [Category("Colors"),
        Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor VolumeFrameColor
        {
            get
            {
                return m_volumeFrameColor;
            }
            set
            {
                m_volumeFrameColor = value;
            }
        }

        /// <summary>
        /// Used as the frame pen width in Draw; the ramp lines are drawn with pens created without
        /// a width.
        /// </summary>
        public int LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                m_lineWidth = value;
            }
        }

        public int RoundRectRadius
        {
            get
            {
                return m_roundRectRadius;
            }
            set
            {
                m_roundRectRadius = value;
            }
        }
        #endregion

        //===========================================================
        // <T>Creates the default colors for this view, if they don't
        // already exist.</T>
        //===========================================================
        protected void CreateDefaultColors()
        {
            // Only the four waveform colors get defaults here. The two volume colors are left
            // alone, so they are always null on a newly created view and can stay null after
            // loading.
            if (m_lineColor == null)
            {
                m_lineColor = m_skin.GetNamedColor("WaveformLineColor", Color.Gray);
            }
            if (m_lineColor2 == null)
            {
                m_lineColor2 = m_skin.GetNamedColor("WaveformFillColor", Color.Gray);
            }
            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("WaveformBackColor", Color.Silver);
            }
            if (m_frameColor == null)
            {
                m_frameColor = m_skin.GetNamedColor("WaveformFrameColor", Color.LightGray);
            }
        }

        //===========================================================
        #region Constructors
        //===========================================================
        public CAdditiveOscView(CSkin skin, CLayout layout, CDialog dialog, CView parent) :
            base(skin, layout, dialog, "CAdditiveOscView", parent)
        {
            m_objectiveCClassType = "UIOscAdditiveOscView";

            CreateDefaultColors();
        }

        public CAdditiveOscView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) :
            base(skin, layout, dialog, node, parent)
        {
            CParameterChunk chunk = ((CViewContainer)m_parent).DataChunk;
            m_objectiveCClassType = "UIOscAdditiveOscView";

            // Each attribute is optional; an absent one leaves the field unset so that
            // CreateDefaultColors can supply a default afterwards.
            if (node.Attributes["lineColor"] != null)
            {
                m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
            }

            if (node.Attributes["lineColor2"] != null)
            {
                m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
            }

            if (node.Attributes["backColor"] != null)
            {
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
            }

            if (node.Attributes["frameColor"] != null)
            {
                m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
            }

            if (node.Attributes["volumeBackColor"] != null)
            {
                m_volumeBackColor = m_skin.GetNamedColor(node.Attributes["volumeBackColor"].Value);
            }
            else
            {
                // Takes the fill color's value as it stands before defaults are applied: if
                // lineColor2 was also missing this is null, and it stays null because
                // CreateDefaultColors never sets volume colors.
                m_volumeBackColor = m_lineColor2;
            }

            if (node.Attributes["volumeFrameColor"] != null)
            {
                m_volumeFrameColor = m_skin.GetNamedColor(node.Attributes["volumeFrameColor"].Value);
            }
            else
            {
                m_volumeFrameColor = m_lineColor;
            }

            if (node.Attributes["lineWidth"] != null)
            {
                // int.Parse throws a FormatException on non-numeric text, which stops the view
                // from loading; if the attribute is absent, the field keeps its default of 2.
                m_lineWidth = int.Parse(node.Attributes["lineWidth"].Value);
            }

            if (node.Attributes["roundRectRadius"] != null)
            {
                // An absent attribute keeps the default of 4; non-numeric text throws just as for
                // lineWidth.
                m_roundRectRadius = int.Parse(node.Attributes["roundRectRadius"].Value);
            }

            // Called last so that colors read from attributes take precedence over skin defaults.
            CreateDefaultColors();
        }
        #endregion

        //===========================================================
        #region <T>Saves off the view's contents to the provided dialog file.</T>
        //===========================================================
        public override XmlElement Save(XmlElement parentElement)
        {
            // The base element carries the common view attributes. Colors are added only when set,
            // under the same attribute names the XML constructor reads, so a saved view reloads
            // with the same color names.
            XmlElement element = base.Save(parentElement);

            if (m_backColor != null)
            {
                element.SetAttribute("backColor", m_backColor.Name);
            }

            if (m_frameColor != null)
            {
                element.SetAttribute("frameColor", m_frameColor.Name);
            }

            if (m_lineColor != null)
            {
                element.SetAttribute("lineColor", m_lineColor.Name);
            }

            if (m_lineColor2 != null)
            {
                element.SetAttribute("lineColor2", m_lineColor2.Name);
            }

            if (m_volumeFrameColor != null)
            {
                element.SetAttribute("volumeFrameColor", m_volumeFrameColor.Name);
            }

            if (m_volumeBackColor != null)
            {
                element.SetAttribute("volumeBackColor", m_volumeBackColor.Name);
            }

            // Both numbers are always written, even when they equal their defaults.
            element.SetAttribute("lineWidth", m_lineWidth.ToString());
            element.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());

            return element;
        }
        #endregion

        //===========================================================
        #region <T>Creates a clone of this view.</T>
        //===========================================================
        protected override CView CreateClone()
        {
            // The base clone is cast back to this type. Each color is then looked up through the
            // clone's own skin instead of the field being assigned directly.
            CAdditiveOscView clone = base.CreateClone() as CAdditiveOscView;

            clone.LineColor = clone.Skin.GetNamedColor(m_lineColor);
            clone.LineColor2 = clone.Skin.GetNamedColor(m_lineColor2);
            clone.BackColor = clone.Skin.GetNamedColor(m_backColor);
            clone.FrameColor = clone.Skin.GetNamedColor(m_frameColor);
            clone.VolumeBackColor = clone.Skin.GetNamedColor(m_volumeBackColor);
            clone.VolumeFrameColor = clone.Skin.GetNamedColor(m_volumeFrameColor);
            clone.LineWidth = m_lineWidth;
            clone.RoundRectRadius = m_roundRectRadius;

            return clone;
        }
        #endregion

        //===========================================================
        #region <T>Renders the osc view.</T>
        //===========================================================
        // <T>Gets a ramp waveform buffer of the given length, reusing the
        // cached one if it has the same length.</T>
        //===========================================================
        private float[] GetWaveformBuffer(int length)
        {
            // The buffer is rebuilt only when the requested length changes, so repeated draws at
            // the same width reuse it; callers receive the cached array itself.
            if ((m_waveformBuffer != null) && (m_waveformBuffer.Length == length))
            {
                return m_waveformBuffer;
            }

            // Fills a ramp from -0.5 up to just under 0.5: for length 4 the increment is 0.25 and
            // the samples are -0.5, -0.25, 0 and 0.25. Length 0 gives an empty array, and a
            // negative length makes the allocation throw.
            float increment = 1.0f / Convert.ToSingle(length);
            m_waveformBuffer = new float[length];
            for (int i = 0; i < length; i++)
            {
                m_waveformBuffer[i] = (Convert.ToSingle(i) * increment) - 0.5f;
            }

            return m_waveformBuffer;
        }

        //===========================================================
        // <T>Draws the view.</T>
        //
        // @param g           The Graphics object on which to draw
        // @param scaleFactor A factor by which to scale the drawing up.
        //===========================================================
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            CParameterChunk chunk = ((CViewContainer)m_parent).DataChunk;

            string s1 = chunk.Name;

            string prefix = "";
            if (m_parameterGroup != null)
            {
                prefix = ParameterGroup.Id + ".";
                string s = m_parameterGroup.Chunk.Name;
            }
            chunk.GetParameter(prefix + "w1");
            chunk.GetParameter(prefix + "t1");
            chunk.GetParameter(prefix + "p1");
            chunk.GetParameter(prefix + "g1");


            m_backOffset.Y = 0;

            base.Draw(parentLeft, parentTop, g, scaleFactor);
               

            // The plotting area is the view bounds shrunk by the margin on every side, relative to
            // the parent, so the parent offsets are added when the rectangles are built.
            Int32 l = m_left + m_margin;
            Int32 t = m_top + m_margin;
            Int32 r = m_right - m_margin;
            Int32 b = m_bottom - m_margin;
         
            Brush backBrush = new SolidBrush(m_backColor.Color);
            Pen framePen = new Pen(m_frameColor.Color, m_lineWidth);
            Rectangle backRect = Rectangle.FromLTRB(parentLeft + l, parentTop + t, parentLeft + r, parentTop + b);

            g.FillRectangle(backBrush, backRect);
            g.DrawRectangle(framePen, backRect);

            // When the skin is rendering to an image, only the background and frame are drawn; the
            // ramp and the control border are left out.
            if (m_skin.IsRendering && m_renderToImage)
            {
                return;
            }

            Pen fillPen = new Pen(m_lineColor2.Color);
            Pen outlinePen = new Pen(m_lineColor.Color);

            // The waveform area sits 2 pixels inside the frame, and its width sets both the buffer
            // length and the number of plotted columns.
            Rectangle rect = Rectangle.FromLTRB(parentLeft + l + 2, parentTop + t + 2, parentLeft + r - 2, parentTop + b - 2);
            float[] waveform = GetWaveformBuffer(rect.Width);
            int width = rect.Width;
            float halfHeight = Convert.ToSingle(rect.Height) * 0.5f;
            PointF p = new PointF();
            PointF p1f = new PointF();
            int midHeight = rect.Top + (rect.Height >> 1);
            for (int i = 0; i < width; i++)
            {
                p1f.X = rect.Left + i;
                // Screen Y grows downward, so subtracting places positive samples above the
                // midline. With a height of 100, halfHeight is 50: the first sample, -0.5, lands
                // 25 pixels below the middle, and samples near 0.5 reach about 25 pixels above it,
                // so the ramp spans half the height.
                p1f.Y = midHeight - (Convert.ToInt32(halfHeight * waveform[i]));

                // Each column gets a vertical stroke from the midline to its sample, which fills
                // the area between the ramp and the midline.
                g.DrawLine(fillPen, p1f.X, midHeight, p1f.X, p1f.Y);
                
                // The outline joins each sample to the previous one, so it can only start at the
                // second column.
                if (i > 0)
                {
                    g.DrawLine(outlinePen, p, p1f);
                }

                // PointF is a struct, so this stores a copy of the current point as the start of
                // the next outline segment.
                p = p1f;
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
        #endregion

        //===========================================================
        #region Members
        //===========================================================
        private CNamedColor m_backColor;
        private CNamedColor m_frameColor;
        private CNamedColor m_lineColor;
        private CNamedColor m_lineColor2;
        private CNamedColor m_volumeBackColor;
        private CNamedColor m_volumeFrameColor;
        /// <summary>
        /// Defaults for new views and for XML that lacks the lineWidth or roundRectRadius
        /// attribute.
        /// </summary>
        private int m_lineWidth = 2;
        private int m_roundRectRadius = 4;

        /// <summary>
        /// Cache used by GetWaveformBuffer; it persists across draws and is replaced whenever the
        /// plot width changes.
        /// </summary>
        private float[] m_waveformBuffer = null;
        #endregion
    }
}
