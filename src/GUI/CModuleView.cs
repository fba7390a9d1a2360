/*
 * Draws a skin-editor control as a filled, framed rounded rectangle with a waveform plotted
 * inside, and loads, saves and clones the settings it needs. The XML constructor reads color names
 * and two integer sizes from attributes and scales the sizes through the skin. Save writes the
 * same attributes back. Every instance shares one static sample array, which CreateWaveform builds
 * the first time a skin-based or XML constructor runs. Draw turns the colors into brushes and pens
 * and hands the control's rectangle, offset by the parent's position, to DrawWaveform2D. That
 * method fills, frames and plots one column per pixel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;

using GUIEditor.PropertyEditors;

using Rectangle = System.Drawing.Rectangle;

namespace GUIEditor.GUI
{
    public class CModuleView : CControlGroup
    {

        #region Properties

        /// <summary>
        /// Frame pen thickness in pixels. DrawWaveform2D also subtracts it from the rectangle's
        /// height and width before plotting.
        /// </summary>
        int m_lineWidth = 2;
        int m_roundRectRadius = 4;

        /// <summary>
        /// Any of these may stay null. Draw then uses Color.Transparent for that part, and Save
        /// leaves out its attribute.
        /// </summary>
        CNamedColor m_backColor;
        CNamedColor m_frameColor;
        CNamedColor m_lineColor;
        CNamedColor m_lineColor2;
        CNamedColor m_disabledColor;
       

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }


        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor2
        {
            get { return m_lineColor2; }
            set { m_lineColor2 = value; }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor DisabledColor
        {
            get { return m_disabledColor; }
            set { m_disabledColor = value; }
        }

        [Category("ModuleView")]
        public int LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }

        [Category("ModuleView")]
        public int RoundRectRadius
        {
            get { return m_roundRectRadius; }
            set { m_roundRectRadius = value; }
        }

        #endregion

        public CModuleView()
        {
            m_nodeName = "CModuleView";
        }


        /// <summary>
        /// Uses the base class's parameterless constructor and assigns skin, layout, dialog and
        /// parent itself, so the size fields keep their unscaled defaults here.
        /// </summary>
        public CModuleView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base()
        {
            m_skin = skin;
            m_layout = layout;
            m_dialog = dialog;
            m_parent = parent;
            m_nodeName = "CModuleView";

            CreateWaveform();
        }

        /// <summary>
        /// Each attribute is optional, and a missing one leaves the field unchanged. lineWidth and
        /// roundRectRadius go through Int32.Parse, so a non-numeric value throws FormatException.
        /// </summary>
        public CModuleView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent) : base(skin, layout, dialog, node, parent)
        {

            if (node.Attributes["lineColor"] != null)
                m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);

            if (node.Attributes["lineColor2"] != null)
                m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);

            if (node.Attributes["backColor"] != null)
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);

            if (node.Attributes["frameColor"] != null)
                m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);


            if (node.Attributes["lineWidth"] != null)
                m_lineWidth = Int32.Parse(node.Attributes["lineWidth"].Value);

            if (node.Attributes["roundRectRadius"] != null)
                m_roundRectRadius = Int32.Parse(node.Attributes["roundRectRadius"].Value);

            // Scaling runs after parsing and applies to the defaults too, so with no lineWidth
            // attribute the value 2 is scaled. Save later writes these scaled numbers.
            m_lineWidth = m_skin.Scale(m_lineWidth, true);
            m_roundRectRadius = m_skin.Scale(m_roundRectRadius, true);

            CreateWaveform();
        }

        #region Waveform

        /// <summary>
        /// Static, so one array serves every instance. It stays null until a skin-based or XML
        /// constructor calls CreateWaveform; with null data, DrawWaveform2D only fills and frames
        /// the box.
        /// </summary>
        static float[] m_waveformData = null;

        private static void CreateWaveform()
        {
            const int fakeFFTBands = 2048;
            if (m_waveformData == null)
            {
                m_waveformData = new float[fakeFFTBands];
                // Radians per sample, spreading exactly one sine period over the array. Index 512
                // gives sin(π/2) = 1, index 1024 gives 0 and index 1536 gives -1, so the values
                // lie in [-1, 1].
                double cyclesPerBand = 2 * Math.PI / Convert.ToDouble(fakeFFTBands);
                const double scale = 1;

                for (int i = 0; i < fakeFFTBands; i++)
                {
                    m_waveformData[i] = Convert.ToSingle(scale * Math.Sin(cyclesPerBand * Convert.ToDouble(i)));
                }
            }
        }
        #endregion // Waveform

        #region IsUsing

        /// <summary>
        /// Checks the line, second line, back and frame colors, and skips any that are null.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_lineColor != null && m_lineColor.Equals(color))
                return true;
            if (m_lineColor2 != null && m_lineColor2.Equals(color))
                return true;
            if (m_backColor != null && m_backColor.Equals(color))
                return true;
            if (m_frameColor != null && m_frameColor.Equals(color))
                return true;

            return false;
        }

        #endregion // IsUsing...

        /// <summary>
        /// Passes each color through the clone's own Skin.GetNamedColor and copies the two sizes,
        /// which are already scaled, unchanged.
        /// </summary>
        protected override CView CreateClone()
        {
            var view = base.CreateClone() as CModuleView;
            
            view.BackColor          = view.Skin.GetNamedColor(m_backColor);
            view.FrameColor         = view.Skin.GetNamedColor(m_frameColor);
            view.LineColor          = view.Skin.GetNamedColor(m_lineColor);
            view.LineColor2         = view.Skin.GetNamedColor(m_lineColor2);
            
            view.LineWidth          = m_lineWidth;
            view.RoundRectRadius    = m_roundRectRadius;
            
            return view;
        }


        /// <summary>
        /// The two size attributes are always written, and a color attribute only when that color
        /// is non-null. The names match the ones the XML constructor reads.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement newElement =  base.Save(parentElement);

            if (m_backColor != null)
                newElement.SetAttribute("backColor", m_backColor.Name);

            if (m_frameColor != null)
                newElement.SetAttribute("frameColor", m_frameColor.Name);

            if (m_lineColor != null)
                newElement.SetAttribute("lineColor", m_lineColor.Name);

            if (m_lineColor2 != null)
                newElement.SetAttribute("lineColor2", m_lineColor2.Name);

            newElement.SetAttribute("lineWidth", m_lineWidth.ToString());
            newElement.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());

            return newElement;
        }


        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            Color bgColor = m_backColor != null ? m_backColor.Color : Color.Transparent;
            Color frameColor = m_frameColor != null ? m_frameColor.Color : Color.Transparent;
            Color lineColor = m_lineColor != null ? m_lineColor.Color : Color.Transparent;
            Color lineColor2 = m_lineColor2 != null ? m_lineColor2.Color : Color.Transparent;

            Brush backBrush = new SolidBrush(bgColor);
            Pen framePen = new Pen(frameColor, m_lineWidth);

            // The outline pen is fixed at 2 px and the fill pen at 1 px, whatever LineWidth is.
            Pen linePen = new Pen(lineColor, 2);
            Pen linePenFill = new Pen(lineColor2, 1);

            // The m_ edges are relative to the parent, so adding parentLeft and parentTop gives
            // coordinates in g.
            int left = parentLeft + m_left;
            int top = parentTop + m_top;
            int bottom = parentTop + m_bottom;
            int right = parentLeft + m_right;

            Rectangle outerRect = Rectangle.FromLTRB(left, top, right, bottom);
            Rectangle innerRect = Rectangle.FromLTRB(left + m_lineWidth, top + m_lineWidth, right - m_lineWidth, bottom - m_lineWidth);
            DrawWaveform2D(m_waveformData, outerRect, backBrush, linePenFill, linePen, framePen, g);

            base.DrawBorderAroundControl(parentLeft, parentTop, g);            
        }


        #region Drawing

        private void DrawWaveform2D(float[] waveform, Rectangle drawRectangle, Brush backBrush, Pen linePenFill, Pen linePen, Pen framePen, Graphics g)
        {
            // Example: a 200 x 100 rectangle with line width 2 gives width 198, height 98,
            // heightHalf 49 and centerY at top + 50.
            int height = drawRectangle.Height - m_lineWidth;
            int width = drawRectangle.Width - m_lineWidth;
            int centerY = drawRectangle.Top + drawRectangle.Height / 2;
            float heightHalf = Convert.ToSingle(height) / 2f;

            // The background is filled before the frame is drawn, so the frame stays visible on
            // top.
            GUIHelpers.FillRoundedRectangle(g, drawRectangle, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
            GUIHelpers.DrawRoundedRectangle(g, drawRectangle, framePen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);
            if (waveform != null)
            {
                // Samples per column, rounded to the nearest integer. 2048 / 198 = 10.34, plus
                // 0.5, truncates to 10, so the columns cover samples 0 to 1979 and the rest are
                // not drawn. A width above 4096 makes bucketSize 0.
                int bucketSize = (int)((Convert.ToSingle(waveform.Length) / Convert.ToSingle(width)) + 0.5f);
                int lastPixelY = 0;
                int lastPixelX = 0;
                for (var i = 0; i < width; i++)
                {
                    {
                        // Each column reduces its bucket to one value through GUIHelpers.FindMax,
                        // from index i * bucketSize to one bucket further.
                        var minMax = GUIHelpers.FindMax(waveform, (i * bucketSize), (i * bucketSize) + bucketSize);
                        // Positive values plot above the center. A value of 1 with heightHalf 49
                        // lands at centerY - 49.
                        int yPixel = centerY - Convert.ToInt32(heightHalf * minMax);

                        int x3 = drawRectangle.Left + 1 + i;
                        // A vertical line from the center to the sample fills the area under the
                        // curve in the second line color.
                        g.DrawLine(linePenFill, x3, centerY, x3, yPixel);

                        // Column 0 has no earlier point, so the outline starts at column 1 and
                        // joins each point to the one before it.
                        if (i > 0)
                            g.DrawLine(linePen, lastPixelX, lastPixelY, x3, yPixel);
                        
                        lastPixelY = yPixel;
                        lastPixelX = x3;
                    }
                }
            }
        }

        #endregion // Drawing
    }
}
