/*
 * Renders a multistage envelope editor control as a row of sections. Each section is drawn as a
 * curve from a start level to an end level, and a slope value picks the curve's shape. The
 * constructors resolve skin named colors from XML attributes, fill any missing ones with skin
 * defaults, and make sure the shared curve tables exist. On each Draw, updateEnvelopeSections
 * reads the parameter group's default values and rebuilds the section geometry inside the control
 * rectangle, then DrawEnvelopeSection paints each section. Sections between the loop start and end
 * stages get loop colors. linearInterpolate turns a position and a slope into a level by blending
 * the two nearest of five shared curve tables.
 */
namespace GUIEditor.GUI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Xml;
    using GUIEditor;
    using GUIEditor.PropertyEditors;

    public class CMultistageEnvelopeView : CControlGroup
    {
        [Category("Colors"),
        Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LoopStageLineColor
        {
            get { return m_LoopStageLineColor; }
            set { m_LoopStageLineColor = value; }
        }

        [Category("Colors"),
        Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LoopStageBackColor
        {
            get { return m_LoopStageBackColor; }
            set { m_LoopStageBackColor = value; }
        }
        
/// <summary>
/// Number of steps in each curve table. Each table holds one more entry (1025), so index 1024
/// exists as the interpolation partner of index 1023.
/// </summary>
private static readonly  int ENVELOPE_CURVE_SIZE = 1 << 10;
        /// <summary>
        /// Per-section geometry, rebuilt by updateEnvelopeSections on every draw. The array only
        /// grows, so it can be longer than m_numberOfEnvelopeSections; only that many leading
        /// entries are current.
        /// </summary>
        private EnvelopeSection[] m_envelopeSections;
        /// <summary>
        /// Five curve tables shared by every instance and built once, on first construction.
        /// linearInterpolate reads them statically, so they must exist before it is called.
        /// </summary>
        private static List<double[]> m_envelopeSlopes;

        /// <summary>
        /// These starting values are replaced on each draw by updateEnvelopeSections. When the loop
        /// start equals the loop end, no section falls in the loop range.
        /// </summary>
        private int m_numberOfEnvelopeSections = 3;
        private int m_loopStartStage = 2;
        private int m_loopEndStage = 2;

        private CNamedColor m_LoopStageLineColor;
        private CNamedColor m_LoopStageBackColor;
        private CNamedColor m_segmentColor;
        private CNamedColor m_lineColor;
        private CNamedColor m_lineColor2;
        private CNamedColor m_backColor;
        private CNamedColor m_frameColor;

        [Category("Colors"),
        Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        [Category("Colors"),
        Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [Category("Colors"),
        Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        [Category("Colors"),
        Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor2
        {
            get { return m_lineColor2; }
            set { m_lineColor2 = value; }
        }

        [Category("Colors"),
        Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor SegmentColor
        {
            get { return m_segmentColor; }
            set { m_segmentColor = value; }
        }

        /// <summary>
        /// Half-sizes passed to rectAroundPoint for the handles: 4 gives an 8 by 8 point square and
        /// 3 gives a 6 by 6 slope circle.
        /// </summary>
        private int m_slopeRadiusSize = 3;
        private int m_pointRectSize = 4;

        /// <summary>
        /// With no skin there are no defaults to ask for, so every color stays null until it is
        /// assigned; Draw and Save dereference them.
        /// </summary>
        public CMultistageEnvelopeView()
        {
            m_nodeName = "CMultistageEnvelopeView";
            CreateEnvelopeSlopes();
        }

        public CMultistageEnvelopeView(CSkin skin, XmlNode node, CView parent)
            : base(skin, node, parent)
        {
            // Each attribute that is present is looked up as a skin named color. Absent ones stay
            // null here and are filled afterwards by CreateDefaultColors.
            if (node.Attributes["loopLineColor"] != null)
            {
                m_LoopStageLineColor = m_skin.GetNamedColor(node.Attributes["loopLineColor"].Value);
            }
            
            if (node.Attributes["loopBackColor"] != null)
            {
                m_LoopStageBackColor = m_skin.GetNamedColor(node.Attributes["loopBackColor"].Value);
            }
            
            if (node.Attributes["segmentColor"] != null)
            {
                m_segmentColor = m_skin.GetNamedColor(node.Attributes["segmentColor"].Value);
            }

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

            // CreateDefaultColors only touches colors that are still null, so values read from
            // attributes take precedence over the defaults.
            CreateEnvelopeSlopes();
            CreateDefaultColors();

        }

        public CMultistageEnvelopeView(CSkin skin, CView parent)
        {
            m_parent = parent;
            m_skin = skin;

            m_nodeName = "CMultistageEnvelopeView";
            CreateEnvelopeSlopes();
            CreateDefaultColors();
        }

        /// <summary>
        /// Fills each color that is still null from the skin under a fixed default name, passing a
        /// fallback Color for the lookup. Colors already set are left alone.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_segmentColor == null)
            {
                m_segmentColor = m_skin.GetNamedColor("EnvelopeSegmentColor", Color.DarkGray);
            }

            if (m_lineColor == null)
            {
                m_lineColor = m_skin.GetNamedColor("EnvelopeLineColor", Color.Gray);
            }
            
            if (m_LoopStageLineColor == null)
            {
                m_LoopStageLineColor = m_skin.GetNamedColor("EnvelopeLoopStageLineColor", Color.Gray);
            }

            if (m_LoopStageBackColor == null)
            {
                m_LoopStageBackColor = m_skin.GetNamedColor("EnvelopeLoopStageBackColor", Color.Silver);
            }

            if (m_lineColor2 == null)
            {
                m_lineColor2 = m_skin.GetNamedColor("EnvelopeLineColor2", Color.Gray);
            }

            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("EnvelopeBackColor", Color.Silver);
            }

            if (m_frameColor == null)
            {
                m_frameColor = m_skin.GetNamedColor("EnvelopeFrameColor", Color.LightGray);
            }
        }

        /// <summary>
        /// Carries every color setting and the parameter group over to the clone made by the base
        /// class, which is cast back to this type.
        /// </summary>
        protected override CView CreateClone()
        {
            CMultistageEnvelopeView rtn = base.CreateClone() as CMultistageEnvelopeView;

            rtn.BackColor = m_backColor;
            rtn.FrameColor = m_frameColor;
            rtn.LineColor = m_lineColor;
            rtn.LineColor2 = m_lineColor2;
            rtn.SegmentColor = m_segmentColor;
            rtn.LoopStageBackColor = m_LoopStageBackColor;
            rtn.LoopStageLineColor = m_LoopStageLineColor;
            rtn.ParameterGroup = m_parameterGroup;
            
            return rtn;
        }
        

        /// <summary>
        /// Builds the five tables once. Each runs from 0 at index 0 to 1 at index 1024, ordered
        /// from the fastest-rising shape to the slowest: exp1, sin1, linear, sin2, exp2. Later
        /// instances find the list already set and skip the work.
        /// </summary>
        private void CreateEnvelopeSlopes()
        {
            if (m_envelopeSlopes == null)
            {
                m_envelopeSlopes = new List<double[]>();
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);

                double value = 1.0f;
                double slope = 0.001;
                // k is the per-step factor that shrinks value from 1.0 down to slope (0.001) over
                // 1024 steps, because k^1024 = 0.001.
                double k = Math.Pow(slope, 1.0 / Convert.ToDouble(ENVELOPE_CURVE_SIZE));

                // Angle step of pi/2048 per index, so index 1024 reaches pi/2.
                double halfPI = (Math.PI * 2.0) / (Convert.ToDouble(ENVELOPE_CURVE_SIZE) * 4.0);
                double threeHalfPI = Math.PI * 1.5;
                double slopeScale = 1.0 / Convert.ToDouble((1 << 10));

                double[] exp1 = m_envelopeSlopes[0];
                double[] sin1 = m_envelopeSlopes[1];
                double[] linear = m_envelopeSlopes[2];
                double[] sin2 = m_envelopeSlopes[3];
                double[] exp2 = m_envelopeSlopes[4];

                // At i = 0, value is 1, giving exp1 0 and exp2[1024] 1. At i = 1024, value is
                // about 0.001, giving exp1 about 1 and exp2[0] about 0. sin1 runs from sin(0) to
                // sin(pi/2), and sin2 from 1+sin(3pi/2) to 1+sin(2pi), so both go from 0 to 1.
                for (int i = 0; i <= ENVELOPE_CURVE_SIZE; i++)
                {
                    exp1[i] = 1.0 - ((1.0 / (1.0 - slope)) * (value - slope));
                    sin1[i] = Math.Sin(Convert.ToDouble(i) * halfPI);
                    linear[i] = slopeScale * Convert.ToDouble(i);
                    sin2[i] = 1.0 + Math.Sin(threeHalfPI + (Convert.ToDouble(i) * halfPI));
                    // exp2 is filled from the far end, which makes it exp1 reflected: exp2[j] = 1
                    // - exp1[1024 - j].
                    exp2[(1 << 10) - i] = (1.0 / (1.0 - slope)) * (value - slope);
                    value *= k;
                }
            }
            
        }
        /// <summary>
        /// Writes each color by its skin name under the same attribute names the XML constructor
        /// reads, skipping any that compares equal to Color.Empty. Every color is dereferenced, so
        /// all of them must be non-null.
        /// </summary>
        public override System.Xml.XmlElement Save(System.Xml.XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);

            if (!m_backColor.Equals(System.Drawing.Color.Empty))
            {
                element.SetAttribute("backColor", m_backColor.Name);
            }

            if (!m_frameColor.Equals(System.Drawing.Color.Empty))
            {
                element.SetAttribute("frameColor", m_frameColor.Name);
            }

            if (!m_lineColor.Equals(System.Drawing.Color.Empty))
            {
                element.SetAttribute("lineColor", m_lineColor.Name);
            }

            if (!m_lineColor2.Equals(System.Drawing.Color.Empty))
            {
                element.SetAttribute("lineColor2", m_lineColor2.Name);
            }

            if (!m_segmentColor.Equals(System.Drawing.Color.Empty))
            {
                element.SetAttribute("segmentColor", m_segmentColor.Name);
            }

            if (!m_lineColor.Equals(System.Drawing.Color.Empty))
            {
                element.SetAttribute("lineColor", m_lineColor.Name);
            }
            
            if (!m_LoopStageLineColor.Equals(System.Drawing.Color.Empty))
            {
                element.SetAttribute("loopLineColor", m_LoopStageLineColor.Name);
            }

            if (!m_LoopStageBackColor.Equals(System.Drawing.Color.Empty))
            {
               element.SetAttribute("loopBackColor", m_LoopStageBackColor.Name);
            }
            return element;
        }

        /// <summary>
        /// Rebuilds section levels and screen geometry from the parameter group's default values.
        /// The count is zeroed first, so with no group Draw paints only the frame and the border.
        /// </summary>
        private void updateEnvelopeSections(Rectangle drawRect)
        {
            m_numberOfEnvelopeSections = 0;
            if (m_parameterGroup == null)
            {
                return;
            }

            // Each lookup result is dereferenced below, so the group must contain all five of
            // these names.
            CParameter sp = m_parameterGroup.GetParameter("ns");          
            CParameter lsp = m_parameterGroup.GetParameter("ls");
            CParameter lep = m_parameterGroup.GetParameter("le");
            CParameter ip = m_parameterGroup.GetParameter("il");
            CParameter lp = m_parameterGroup.GetParameter("0l");

            // The stored count is one more than the ns value; for example, 2 gives three sections.
            m_numberOfEnvelopeSections = sp.DefaultValue + 1;
            m_loopStartStage = lsp.DefaultValue;
            m_loopEndStage = lep.DefaultValue;
          
            int initialValue = ip.DefaultValue;
            int totalSectionLength = 0;

            // Reallocates only when the array is too small, so a shrinking count keeps the longer
            // array.
            if (m_envelopeSections == null || m_envelopeSections.Length < m_numberOfEnvelopeSections)
            {
                m_envelopeSections = new EnvelopeSection[m_numberOfEnvelopeSections];
            }

            // Section parameters sit as consecutive triplets in the metadata list, starting at the
            // index of 0l: length, final level, slope. pi advances by 3 per section, so section 2
            // reads indices start+6 to start+8.
            int pi = lp.Index;

            for (int i = 0; i < m_numberOfEnvelopeSections; i++)
            {
                // The +1 means a default length of 0 still gives a length of 1.
                int length = CParameterMetadata.Instance.Parameters[pi].DefaultValue + 1;
                int finalValue = CParameterMetadata.Instance.Parameters[pi + 1].DefaultValue;
                int slope = CParameterMetadata.Instance.Parameters[pi + 2].DefaultValue;

                // Levels and slope are scaled by 1/127, so a default of 127 becomes 1.0. Each
                // section starts where the previous one ended; the first starts at the il value.
                m_envelopeSections[i].initialValue = Convert.ToDouble(initialValue) / 127.0;
                m_envelopeSections[i].finalValue = Convert.ToDouble(finalValue) / 127.0;
                m_envelopeSections[i].slope = Convert.ToDouble(slope) / 127.0;
                m_envelopeSections[i].length = length;

                totalSectionLength += length;
                initialValue = finalValue;

                pi += 3;
            }

            int sx = 0;
            int height = drawRect.Height;
            int width = drawRect.Width;

            double dheight = Convert.ToDouble(height);
            // Horizontal pixels per length unit. Each scaled length is rounded on its own, so
            // their sum can miss the width: a width of 100 with three length-1 sections gives 33
            // each, 99 in all.
            double lengthScale = Convert.ToDouble(width) / Convert.ToDouble(totalSectionLength);

            for (int i = 0; i < m_numberOfEnvelopeSections; i++)
            {
                m_envelopeSections[i].scaledLength = Convert.ToInt32(lengthScale * Convert.ToDouble(m_envelopeSections[i].length));

                int initialValueX = sx;
                int finalValueX = sx + m_envelopeSections[i].scaledLength;

                // Levels are heights measured up from the bottom edge. They become screen Y below
                // by being subtracted from drawRect.Bottom.
                int initialValueY = Convert.ToInt32(m_envelopeSections[i].initialValue * dheight);
                int finalValueY = Convert.ToInt32(m_envelopeSections[i].finalValue * dheight);

                // The slope handle sits at the horizontal middle of the section, at the curve's
                // level for delta 0.5.
                int slopeX = (initialValueX + finalValueX) >> 1;
                int slopeY = Convert.ToInt32(linearInterpolate(m_envelopeSections[i].initialValue, m_envelopeSections[i].finalValue, 0.5, m_envelopeSections[i].slope) * dheight);

                // sx is relative to drawRect, so drawRect.Left is added here. Each section
                // rectangle spans the full height of drawRect.
                m_envelopeSections[i].sectionRect = Rectangle.FromLTRB(drawRect.Left + sx, drawRect.Top, drawRect.Left + sx + m_envelopeSections[i].scaledLength, drawRect.Bottom); 
                m_envelopeSections[i].initialValueRect = rectAroundPoint(drawRect.Left + initialValueX, drawRect.Bottom - initialValueY, m_pointRectSize);
                m_envelopeSections[i].finalValueRect = rectAroundPoint(drawRect.Left + finalValueX, drawRect.Bottom - finalValueY, m_pointRectSize);
                m_envelopeSections[i].slopeRect = rectAroundPoint(drawRect.Left + slopeX, drawRect.Bottom - slopeY, m_slopeRadiusSize);

                sx += m_envelopeSections[i].scaledLength;
            }
        }

        /// <summary>
        /// r is inset one pixel inside the frame rectangle r2, so sections laid out in r do not
        /// paint over the frame line.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            Rectangle r = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, m_right + parentLeft - 1, m_bottom + parentTop - 1);
            Rectangle r2 = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);
            Brush backBrush = new SolidBrush(m_backColor.Color);
            Brush loopBrush = new SolidBrush(m_LoopStageBackColor.Color);
            Pen sectionPen = new Pen(m_segmentColor.Color, 1.0f);
            Pen framePen = new Pen(m_frameColor.Color);
            Pen linePen = new Pen(m_lineColor.Color, 2.0f);
            Pen backLinePen = new Pen(m_lineColor2.Color, 1.0f);
            Pen loopLinePen = new Pen(m_LoopStageLineColor.Color, 2.0f);
            // In the loop case both the back pen and the brush use LoopStageBackColor. The normal
            // case uses lineColor2 for the pen and backColor for the brush.
            Pen Loopbackpen = new Pen(m_LoopStageBackColor.Color, 1.0f);
            
            updateEnvelopeSections(r);
            g.DrawRectangle(framePen, r2);

            // The loop range is half-open: with ls 1 and le 3, sections 1 and 2 use loop colors,
            // and equal values mark no section.
            for (int sn = 0; sn < m_numberOfEnvelopeSections; sn++)
            {
                //سوف يقوم بالتحقق من الوجود في شريحة حلقية  
                if ((sn >= m_loopStartStage) && ( sn < m_loopEndStage))
                {
                    DrawEnvelopeSection(g, loopLinePen, Loopbackpen, loopBrush, m_envelopeSections[sn]);
                }
                else
                {
                    DrawEnvelopeSection(g, linePen, backLinePen, backBrush, m_envelopeSections[sn]);
                }
            }
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Fills the section rectangle, then walks it one pixel column at a time. In each column a
        /// vertical backPen line from the bottom up to the curve level shades the area under the
        /// curve, and a forePen segment joins the previous column's point to this one. The handles
        /// are drawn last, so they sit over the curve.
        /// </summary>
        public void DrawEnvelopeSection(Graphics g, Pen forePen, Pen backPen, Brush backBrush, EnvelopeSection envSection)
        {
            g.FillRectangle(backBrush, envSection.sectionRect);

            int lx = 0;
            int ly = 0;
            double inverseWidth = 1.0 / Convert.ToDouble(envSection.sectionRect.Width);
            double dheight = Convert.ToDouble(envSection.sectionRect.Height);

            // forePen is shared across sections and is left at width 1 after the handles, so it is
            // reset to 2 here for the curve.
            forePen.Width = 2.0f;

            Rectangle r = envSection.sectionRect;
            for (int x = 0; x < envSection.sectionRect.Width; x++)
            {
                // deltaX runs from 0 to just under 1 across the section, because x stops at Width
                // - 1.
                double deltaX = Convert.ToDouble(x) * inverseWidth;
                int sy = Convert.ToInt32(linearInterpolate(envSection.initialValue, envSection.finalValue, deltaX, envSection.slope) * dheight);

                g.DrawLine(backPen, r.Left + x, r.Bottom, r.Left + x, r.Bottom - sy + 1);

                // The first column draws no segment, because there is no previous point yet.
                if (x > 0)
                {
                    g.DrawLine(forePen, r.Left + lx, r.Bottom - ly, r.Left + x, r.Bottom - sy);
                }

                lx = x;
                ly = sy;
            }



            // Handles are filled in the backPen color and outlined with forePen at width 1.
            Brush bBrush = new SolidBrush(backPen.Color);
            forePen.Width = 1.0f;
            g.FillRectangle(bBrush, envSection.initialValueRect);
            g.DrawRectangle(forePen, envSection.initialValueRect);

            g.FillRectangle(bBrush, envSection.finalValueRect);
            g.DrawRectangle(forePen, envSection.finalValueRect);

            g.FillEllipse(bBrush, envSection.slopeRect);
            g.DrawEllipse(forePen, envSection.slopeRect);
        }

        /// <summary>
        /// Square of side 2 * rectSize centered on the point. For example, (10, 20) with size 4
        /// gives left 6, top 16, right 14, bottom 24.
        /// </summary>
        public static Rectangle rectAroundPoint(int pointX, int pointY, int rectSize)
        {
            return Rectangle.FromLTRB(pointX - rectSize, pointY - rectSize, pointX + rectSize, pointY + rectSize);
        }

        /// <summary>
        /// Returns the level between initialValue and finalValue at fraction delta along a section,
        /// shaped by slope. delta is scaled to 0..1023 and slope to 0..4. The whole part of slope
        /// picks a pair of adjacent tables (index capped at 3), its fraction blends them, and the
        /// fraction of delta interpolates between neighbouring entries. Example: slope 0.5 gives
        /// the linear table; delta 0.5 gives 511.5, so the result is initial + (final - initial) *
        /// about 0.4995. Both must stay within 0..1 to keep the indices inside the tables.
        /// </summary>
        public static double linearInterpolate(double initialValue, double finalValue, double delta, double slope)
        {
            delta *= ENVELOPE_CURVE_SIZE - 1;
            slope *= (m_envelopeSlopes.Count - 1);

            int slopeIndex = Math.Min(Convert.ToInt32(Math.Truncate(slope)), m_envelopeSlopes.Count - 2);
            double slopeDelta = slope - Convert.ToDouble(slopeIndex);

            double[] whichSlope1 = m_envelopeSlopes[slopeIndex];
            // When slope is exactly 1, slopeIndex is held at 3 and slopeDelta is 1, so the last table is used.
            double[] whichSlope2 = m_envelopeSlopes[slopeIndex + 1];

            int i0 = Convert.ToInt32(Math.Truncate(delta));
            double d0 = delta - Convert.ToDouble(i0);
            // areaScale stretches the 0..1 table shape to the section's rise or fall. A negative
            // value, for a falling section, flips the shape.
            double areaScale = finalValue - initialValue;

            double v1 = initialValue + areaScale * (whichSlope1[i0] + d0 * (whichSlope1[i0 + 1] - whichSlope1[i0]));
            double v2 = initialValue + areaScale * (whichSlope2[i0] + d0 * (whichSlope2[i0 + 1] - whichSlope2[i0]));

            double returnVal = v1 + slopeDelta * (v2 - v1);
            return returnVal;
        }
    }
}
