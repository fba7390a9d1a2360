/*
 * Draws an editable envelope curve inside a rounded frame, and exports the curve and its named
 * colors to XML and to Objective-C init text. Both constructors build the shared static curve
 * tables once and then fill in default colors, so every instance reads the same five 1025-point
 * shapes. On each Draw, updateEnvelopeSections rebuilds six sections from the parent's data chunk
 * and the global parameter metadata and turns them into pixel rectangles. DrawEnvelopeSection then
 * plots each section column by column through linearInterpolate, which blends two adjacent shapes
 * chosen by the section's slope.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;

using GUIEditor.ParameterMetadata;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    public class CDriveView : CControlGroup
    {
        /// <summary>
        /// Number of steps along each curve; the tables hold one more entry so both the start and
        /// the end of a curve are stored.
        /// </summary>
        private static readonly int ENVELOPE_CURVE_SIZE = 1024;
        /// <summary>
        /// Static and shared by all instances: five tables filled once by CreateEnvelopeSlopes and
        /// read by the static linearInterpolate. It stays null until the first CDriveView is
        /// constructed.
        /// </summary>
        private static List<double[]> m_envelopeSlopes = null;

        /// <summary>
        /// Pen width of the frame, also passed to the rounded-rectangle outline helper; the
        /// envelope curve uses its own fixed widths.
        /// </summary>
        public int LineWidth
        {
            get { return m_lineWidth; }
            set
            {
                m_lineWidth = value;
            }
        }

        /// <summary>
        /// Corner radius applied to all four corners of both the filled background and the frame
        /// outline.
        /// </summary>
        public int RoundRectRadius
        {
            get { return m_roundRectRadius; }
            set
            {
                m_roundRectRadius = value;
            }
        }

        /// <summary>
        /// The Editor attribute makes the property grid edit this and the other color properties
        /// with CNamedColorPropertyEditor; Draw paints nothing but the border until BackColor,
        /// FrameColor, LineColor and LineColor2 are all set.
        /// </summary>
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor AxisColor
        {
            get { return m_axisColor; }
            set
            {
                m_axisColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set
            {
                m_frameColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set
            {
                m_backColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor; }
            set
            {
                m_lineColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor2
        {
            get { return m_lineColor2; }
            set
            {
                m_lineColor2 = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor PointBackColor
        {
            get { return m_pointBackColor; }
            set
            {
                m_pointBackColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor PointForeColor
        {
            get { return m_pointForeColor; }
            set
            {
                m_pointForeColor = value;
            }
        }

        /// <summary>
        /// Reads each of the seven color attributes that is present, by name, through the skin;
        /// absent ones stay null until CreateDefaultColors fills five of them, while the two point
        /// colors remain null when not given.
        /// </summary>
        public CDriveView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIDriveView";
            if (node.Attributes["axisColor"] != null)
            {
                m_axisColor = m_skin.GetNamedColor(node.Attributes["axisColor"].Value);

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
            if (node.Attributes["pointBackColor"] != null)
            {
                m_pointBackColor = m_skin.GetNamedColor(node.Attributes["pointBackColor"].Value);
            }
            if (node.Attributes["pointForeColor"] != null)
            {
                m_pointForeColor = m_skin.GetNamedColor(node.Attributes["pointForeColor"].Value);
            }

            // Must run before any drawing, since linearInterpolate reads the static tables; it
            // builds them only on the first call.
            CreateEnvelopeSlopes();

            // Runs after the attributes are read, so colors from XML are kept and only missing
            // ones get defaults.
            this.CreateDefaultColors();
        }

        /// <summary>
        /// Builds a view without XML by setting the inherited fields directly; no color is read
        /// here, so all five default colors come from CreateDefaultColors and the point colors
        /// start null.
        /// </summary>
        public CDriveView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
        {
            this.m_parent = parent;
            m_skin = skin;
            m_layout = layout;
            m_dialog = dialog;
            m_nodeName = "CDriveView";
            m_objectiveCClassType = "UIDriveView";
            CreateEnvelopeSlopes();

            this.CreateDefaultColors();
        }

        /// <summary>
        /// Fills only colors that are still null, asking the skin for a named color with a fallback
        /// system color; the two point colors get no default.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_lineColor == null)
            {
                m_lineColor = m_skin.GetNamedColor("DistortionLineColor", Color.Gray);
            }
            if (m_lineColor2 == null)
            {
                m_lineColor2 = m_skin.GetNamedColor("DistortionLineColor2", Color.Gray);
            }
            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("DistortionBackColor", Color.Silver);
            }
            if (m_frameColor == null)
            {
                m_frameColor = m_skin.GetNamedColor("DistortionFrameColor", Color.LightGray);
            }
            if (m_axisColor == null)
            {
                m_axisColor = m_skin.GetNamedColor("DistortionAxisColor", Color.Black);
            }
        }

        /// <summary>
        /// Passes each of this view's colors through the clone's own skin, so the clone holds
        /// whatever that skin's GetNamedColor returns for them.
        /// </summary>
        protected override CView CreateClone()
        {
            CDriveView clone = base.CreateClone() as CDriveView;

            clone.AxisColor = clone.Skin.GetNamedColor(this.m_axisColor);
            clone.BackColor = clone.Skin.GetNamedColor(this.m_backColor);
            clone.FrameColor = clone.Skin.GetNamedColor(this.m_frameColor);
            clone.LineColor = clone.Skin.GetNamedColor(this.m_lineColor);
            clone.LineColor2 = clone.Skin.GetNamedColor(this.m_lineColor2);
            clone.m_pointBackColor = clone.Skin.GetNamedColor(this.m_pointBackColor);
            clone.m_pointForeColor = clone.Skin.GetNamedColor(this.m_pointForeColor);

            return clone;
        }

        /// <summary>
        /// Builds the five tables only while the static list is still null, so later instances
        /// reuse them. Each table runs from 0 at index 0 to 1 at index 1024, up to rounding,
        /// ordered from fastest early rise to slowest: exponential, quarter sine, linear, one minus
        /// a quarter cosine, and the exponential mirrored end to end.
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

                double curveVal = 1.0;
                double minVal = 0.001;
                // Per-step factor so that curveVal, starting at 1, shrinks geometrically to minVal
                // after ENVELOPE_CURVE_SIZE steps: at step i it is 0.001 raised to i/1024.
                double curveConst = Math.Pow(minVal, 1.0 / Convert.ToDouble(ENVELOPE_CURVE_SIZE));
                // A quarter turn spread over the table, so sin(i × argConst) goes from 0 at i = 0
                // to 1 at i = 1024; argOffset starts the alternate sine at its minimum of -1.
                double argConst = 2.0 * Math.PI / (4.0 * Convert.ToDouble(ENVELOPE_CURVE_SIZE));
                double argOffset = 3.0 * Math.PI / 2.0;
                double xConst = 1.0 / Convert.ToDouble(ENVELOPE_CURVE_SIZE);

                double[] expCurve = m_envelopeSlopes[0];
                double[] sinCurve = m_envelopeSlopes[1];
                double[] linearCurve = m_envelopeSlopes[2];
                double[] altsinCurve = m_envelopeSlopes[3];
                double[] altexpCurve = m_envelopeSlopes[4];
                for (int i = 0; i <= ENVELOPE_CURVE_SIZE; i++)
                {
                    // Maps curveVal from [minVal, 1] onto [0, 1] and inverts it, so i = 0 gives 0;
                    // because curveVal falls fastest at the start, this curve rises quickly and
                    // then flattens.
                    expCurve[i] = 1.0 - (1.0 / (1.0 - minVal) * (curveVal - minVal));
                    sinCurve[i] = Math.Sin(Convert.ToDouble(i) * argConst);
                    linearCurve[i] = xConst * Convert.ToDouble(i);
                    // 1 + sin(3π/2 + x) equals 1 - cos(x), which rises slowly at first and fastest
                    // near the end.
                    altsinCurve[i] = 1.0 + Math.Sin(argOffset + Convert.ToDouble(i) * argConst);
                    // Fills from the far end backwards with the un-inverted value, giving the
                    // exponential mirrored so it starts flat and ends steep; index 1024 gets 1 and
                    // index 0 about 0.
                    altexpCurve[ENVELOPE_CURVE_SIZE - i] = 1.0 / (1.0 - minVal) * (curveVal - minVal);
                    curveVal *= curveConst;
                }
            }
        }

        /// <summary>
        /// Writes each non-null color by its skin name after the base attributes; null colors are
        /// left out, so the XML constructor falls back to defaults for them when the view is read
        /// back.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement objectChunk = base.Save(parentElement);

            if (m_backColor != null)
            {
                objectChunk.SetAttribute("backColor", m_backColor.Name);
            }
            if (m_frameColor != null)
            {
                objectChunk.SetAttribute("frameColor", m_frameColor.Name);
            }
            if (m_lineColor != null)
            {
                objectChunk.SetAttribute("lineColor", m_lineColor.Name);
            }
            if (m_lineColor2 != null)
            {
                objectChunk.SetAttribute("lineColor2", m_lineColor2.Name);
            }
            if (m_lineColor != null)
            {
                objectChunk.SetAttribute("lineColor", m_lineColor.Name);
            }
            if (m_axisColor != null)
            {
                objectChunk.SetAttribute("axisColor", m_axisColor.Name);
            }
            if (m_pointForeColor != null)
            {
                objectChunk.SetAttribute("pointForeColor", m_pointForeColor.Name);
            }
            if (m_pointBackColor != null)
            {
                objectChunk.SetAttribute("pointBackColor", m_pointBackColor.Name);
            }

            return objectChunk;
        }

        /// <summary>
        /// Overwritten by updateEnvelopeSections on every draw: 0 when there is no parameter group,
        /// otherwise 6.
        /// </summary>
        private int m_numberOfEnvelopeSections = 4;
        /// <summary>
        /// Half-sizes in pixels for rectAroundPoint: slope handles span 6 pixels and end-point
        /// handles 4.
        /// </summary>
        private int m_slopeRadiusSize = 3;
        private int m_pointRectSize = 2;
        private int m_roundRectRadius = 4;
        private int m_lineWidth = 2;

        /// <summary>
        /// Allocated on the first update with six entries and reused on later draws, each entry
        /// rewritten in place.
        /// </summary>
        private EnvelopeSection[] m_envelopeSections;

        private CNamedColor m_axisColor;
        private CNamedColor m_lineColor;
        private CNamedColor m_lineColor2;
        private CNamedColor m_backColor;
        private CNamedColor m_frameColor;
        private CNamedColor m_pointBackColor;
        private CNamedColor m_pointForeColor;

        /// <summary>
        /// Rebuilds the six sections for drawRect: section 0 is a lead-in at the initial level,
        /// sections 1 to 4 come from parameter defaults, and section 5 is a tail at the last level.
        /// It needs the parent to be a CViewContainer whose data chunk returns the ".il" parameter.
        /// </summary>
        private void updateEnvelopeSections(Rectangle drawRect)
        {
            // Clearing the count first makes Draw paint no sections when there is no parameter
            // group.
            m_numberOfEnvelopeSections = 0;
            if (m_parameterGroup == null)
            {
                return;
            }
            CParameterChunk iDataChunk = (m_parent as CViewContainer).DataChunk;
            CParameter initialVal = iDataChunk.GetParameter(m_parameterGroup.Id + ".il");
            iDataChunk.GetParameter(m_parameterGroup.Id + ".0l");
            iDataChunk.GetParameter(m_parameterGroup.Id + ".sn");
            iDataChunk.GetParameter(m_parameterGroup.Id + ".sp");
            
            // Six sections: lead-in, four parameter sections and release. Levels are stored offset
            // by 64 and scaled by 1/64, so a default of 64 maps to 0.0, 0 to -1.0, and 127 to
            // about 0.98.
            m_numberOfEnvelopeSections = 6;
            
            // get initial value
            int startLevel = initialVal.DefaultValue - 64;
           
            // Initialize local variables
            double initialDelay = 0.0;
            // With both delays at zero, section 0 starts and ends at the initial level and section
            // 5 starts and ends at the last end level, so both draw flat.
            double releaseDelay = 0.0;

            // Initialize env sections
            if (m_envelopeSections == null)
            {
                // Sized from the count, which is always 6 at this point.
                m_envelopeSections = new EnvelopeSection[m_numberOfEnvelopeSections];
            }

            // Set-up initial Section
            m_envelopeSections[1].initialValue = Convert.ToDouble(startLevel) / 64.0;
            // The lead-in's length of 16 is not counted in totalLength.
            m_envelopeSections[0].initialValue = m_envelopeSections[1].initialValue - (0.5 * initialDelay);
            m_envelopeSections[0].finalValue = m_envelopeSections[1].initialValue;
            m_envelopeSections[0].slope = 0.5;
            m_envelopeSections[0].length = 16;

            // Sums the four middle sections' lengths only; this total sets the horizontal scale
            // below.
            int totalLength = 0;
            int paramOffset = 0;
            int lastSectionIdx = m_numberOfEnvelopeSections - 1;
            // Each middle section takes three consecutive entries of the global metadata list, at
            // offsets 0, 3, 6 and 9, and starts at the level where the previous section ended.
            for (int i = 1; i < lastSectionIdx; ++i)
            {
                // A default of 0 gives length 1, so with non-negative defaults totalLength is at
                // least 4 and horizConst never divides by zero.
                int secLength = CParameterMetadata.Instance.Parameters[paramOffset].DefaultValue + 1;
                int endLevel = CParameterMetadata.Instance.Parameters[paramOffset+1].DefaultValue - 64;
                int slopeDirection = CParameterMetadata.Instance.Parameters[paramOffset+2].DefaultValue;
                
                m_envelopeSections[i].initialValue = Convert.ToDouble(startLevel) / 64.0;
                m_envelopeSections[i].finalValue = Convert.ToDouble(endLevel) / 64.0;
                // Dividing by 127 maps a 0..127 default into the 0..1 range that linearInterpolate
                // requires; 64 gives about 0.504, mostly the linear curve with a little of the
                // next one.
                m_envelopeSections[i].slope = Convert.ToDouble(slopeDirection) / 127.0;
                m_envelopeSections[i].length = secLength;
                
                totalLength += secLength;
                startLevel = endLevel;
                paramOffset += 3;
            }

            // Set up release section
            m_envelopeSections[lastSectionIdx].initialValue = m_envelopeSections[lastSectionIdx - 1].finalValue;
            m_envelopeSections[lastSectionIdx].finalValue = m_envelopeSections[lastSectionIdx - 1].finalValue + 0.5 * releaseDelay;
            m_envelopeSections[lastSectionIdx].slope = 0.5;
            m_envelopeSections[lastSectionIdx].length = 16;

            // Calculate pixel coordinates of envelope sections
            int height = drawRect.Height;
            // Level 0 sits on this middle row, and a level's screen y is this row minus level ×
            // height/4, so positive levels go up.
            int midVertPixel = (drawRect.Top + drawRect.Bottom) / 2;
            int currentHorizPixel = 0;
            // A level of ±1 reaches a quarter of the height from the middle. Example: height 100
            // and level 0.5 give 12.5, which Convert.ToInt32 rounds to 12.
            double vertConst = Convert.ToDouble(height) / 4.0;
            // The four middle sections fill 1/1.25 = 80% of the width, and the two 16-unit end
            // sections use the same factor. Example: lengths summing to 256 in a 320-pixel rect
            // give 1 pixel per unit, so the middle takes 256 pixels, each end 16, leaving 32
            // unused at the right.
            double horizConst = Convert.ToDouble(drawRect.Width) / (1.25 * Convert.ToDouble(totalLength));

            for (int j = 0; j < m_numberOfEnvelopeSections; ++j)
            {
                // Rounded per section, so the sum of scaled lengths can differ by a few pixels
                // from the unrounded total.
                m_envelopeSections[j].scaledLength = Convert.ToInt32(horizConst * Convert.ToDouble(m_envelopeSections[j].length));

                int initialHorizPixel = currentHorizPixel;
                int finalHorizPixel = currentHorizPixel + m_envelopeSections[j].scaledLength;
                int initialVertPixel = Convert.ToInt32(m_envelopeSections[j].initialValue * vertConst);
                int finalVertPixel = Convert.ToInt32(m_envelopeSections[j].finalValue * vertConst);
                int midHorizPixel = (initialHorizPixel + finalHorizPixel) >> 1; // >> 1 = division by 2
                // Curve height at half the section's width, where the slope handle sits, computed
                // with the same curve blend the drawing uses.
                int midVertPixel2 = Convert.ToInt32(linearInterpolate(m_envelopeSections[j].initialValue, m_envelopeSections[j].finalValue, 0.5, m_envelopeSections[j].slope) * vertConst);

                // sectionRect spans the full height of drawRect, which lets DrawEnvelopeSection
                // use the same middle row and quarter-height scale as the handles placed here.
                m_envelopeSections[j].sectionRect = Rectangle.FromLTRB(drawRect.Left + currentHorizPixel, drawRect.Top, drawRect.Left + currentHorizPixel + m_envelopeSections[j].scaledLength, drawRect.Bottom);
                m_envelopeSections[j].initialValueRect = rectAroundPoint(drawRect.Left + initialHorizPixel, midVertPixel - initialVertPixel, m_pointRectSize);
                m_envelopeSections[j].finalValueRect = rectAroundPoint(drawRect.Left + finalHorizPixel, midVertPixel - finalVertPixel, m_pointRectSize);
                m_envelopeSections[j].slopeRect = rectAroundPoint(drawRect.Left + midHorizPixel, midVertPixel - midVertPixel2, m_slopeRadiusSize);
                currentHorizPixel += m_envelopeSections[j].scaledLength;
            }
        }

        // IMPLEMENTATIONS
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // The curve area is inset one pixel on every side from the frame rectangle, and both
            // are offset by the parent's position.
            Rectangle displayRect = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, 
                m_right + parentLeft - 1, m_bottom + parentTop - 1);
            Rectangle frameRect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, 
                m_right + parentLeft, m_bottom + parentTop);

            if (m_backColor != null && m_frameColor != null && m_lineColor != null && m_lineColor2 != null)
            {
                Brush backBrush = new SolidBrush(m_backColor.Color);
                Pen framePen = new Pen(m_frameColor.Color, m_lineWidth);
                Pen forePen = new Pen(m_lineColor.Color, 2);
                Pen backPen = new Pen(m_lineColor2.Color, 1);

                // Layout is refreshed on every draw because it depends on displayRect and on the
                // current parameter defaults.
                updateEnvelopeSections(displayRect);
                GUIHelpers.FillRoundedRectangle(g, frameRect, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
                GUIHelpers.DrawRoundedRectangle(g, frameRect, framePen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);
                // Slope handles appear only on sections 1 to 4; the lead-in and release sections
                // have a fixed slope.
                for (int section = 0; section < m_numberOfEnvelopeSections; ++section)
                {
                    bool drawSlope = (section > 0 && section < m_numberOfEnvelopeSections - 1);
                    DrawEnvelopeSection(g, forePen, backPen, backBrush, m_envelopeSections[section], drawSlope);
                }
            }
            // The base border is drawn whether or not the envelope was painted.
            base.DrawBorderAroundControl(parentLeft, parentTop, g); 
        }

        /// <summary>
        /// Paints one section: clears its rectangle, shades each pixel column between the middle
        /// row and the curve with backPen, draws the curve with forePen, then draws the end-point
        /// squares and, when asked, the round slope handle.
        /// </summary>
        protected void DrawEnvelopeSection(Graphics g, Pen forePen, Pen backPen, Brush backBrush, EnvelopeSection envSection, bool drawSlope)
        {
            Rectangle rect;

            g.FillRectangle(backBrush, envSection.sectionRect);
            int lastXPosition = 0;
            int lastYPosition = 0;
            // Column j samples the curve at j/width, so the sample never reaches 1; a zero-width
            // section skips the loop but still draws its handles.
            double xIncrement = 1.0 / Convert.ToDouble(envSection.sectionRect.Width);
            double quarterHeight = Convert.ToDouble(envSection.sectionRect.Height) / 4.0;
            // The pen is shared across sections and set to 1 for the handles at the end of this
            // method, so it is set back to 2 before each curve.
            forePen.Width = 2;

            rect = envSection.sectionRect;
            int midVertPixel = (rect.Top + rect.Bottom) / 2;

            for (int j = 0; j < envSection.sectionRect.Width; j++)
            {
                double xArgument = Convert.ToDouble(j) * xIncrement;
                int yPosition = Convert.ToInt32(linearInterpolate(envSection.initialValue, envSection.finalValue, xArgument, envSection.slope) * quarterHeight);

                // draw dark line under the curve
                g.DrawLine(backPen, rect.Left + j, midVertPixel, rect.Left + j, midVertPixel - yPosition + 1);

                // draw curve
                if (j > 0)
                {
                    // Joins the previous column's point to this one, so the first column only
                    // contributes its shading.
                    g.DrawLine(forePen, rect.Left + lastXPosition, midVertPixel - lastYPosition, rect.Left + j, midVertPixel - yPosition);
                }
                lastXPosition = j;
                lastYPosition = yPosition;
            }

            // draw x handles
            Brush tempBrush = new SolidBrush(backPen.Color);
            // Handles are filled with the second line color and outlined with the first at width
            // 1.
            forePen.Width = 1;
            g.FillRectangle(tempBrush, envSection.initialValueRect);
            g.DrawRectangle(forePen, envSection.initialValueRect);
            g.FillRectangle(tempBrush, envSection.finalValueRect);
            g.DrawRectangle(forePen, envSection.finalValueRect);

            // draw slope handle
            if (drawSlope)
            {
                g.FillEllipse(tempBrush, envSection.slopeRect);
                g.DrawEllipse(forePen, envSection.slopeRect);
            }
        }

        // STATIC METHODS
        public static Rectangle rectAroundPoint(int pointX, int pointY, int rectSize)
        {
            // rectSize is a half-size: the result extends rectSize each way from the point, so
            // size 2 gives a 4×4 rectangle.
            return Rectangle.FromLTRB(pointX - rectSize, 
                pointY - rectSize, 
                pointX + rectSize, 
                pointY + rectSize);
        }

        /// <summary>
        /// delta from 0 to 1 is scaled to 0..1023, so index + 1 stays within the 1025-entry tables.
        /// slope must lie in [0, 1]: it is scaled to 0..4 and picks curves slopeIndex and
        /// slopeIndex + 1, with 1.0 landing fully on the last curve; a negative slope indexes outside the five curves. Example:
        /// slope 0.5 and delta 0.5 read the linear curve at 511.5, giving initial + range × 0.4995.
        /// </summary>
        public static double linearInterpolate(double initialValue, double finalValue, double delta, double slope)
        {
            delta *= 1023.0;
            slope *= 4.0;

            // The static tables must already exist, which needs at least one CDriveView
            // constructed; otherwise m_envelopeSlopes is null and this line throws. Capping at
            // Count - 2 keeps slopeIndex + 1 inside the list.
            int slopeIndex = Math.Min(Convert.ToInt32(System.Math.Truncate(slope)), m_envelopeSlopes.Count - 2);
            double slopeDelta = slope - Convert.ToDouble(slopeIndex);

            double[] curve1 = m_envelopeSlopes[slopeIndex];
            double[] curve2 = m_envelopeSlopes[slopeIndex + 1];

            // Truncation picks the table entry at or below the scaled position, and deltaDelta is
            // the fraction toward the next entry.
            int deltaIndex = Convert.ToInt32(System.Math.Truncate(delta));
            double deltaDelta = delta - Convert.ToDouble(deltaIndex);

            double rangeValue = finalValue - initialValue;
            // Each curve is read by linear interpolation between neighbouring entries and mapped
            // onto the initial-to-final range.
            double val1 = initialValue + rangeValue *(curve1[deltaIndex] + deltaDelta * (curve1[deltaIndex + 1] -curve1[deltaIndex]));
            double val2 = initialValue + rangeValue *(curve2[deltaIndex] + deltaDelta * (curve2[deltaIndex + 1] -curve2[deltaIndex]));

            // Blends the two curve values by the slope fraction. Example: slope 0.625 scales to
            // 2.5, an even mix of the linear and alternate sine curves.
            return val1 + slopeDelta * (val2 - val1);
        }
        #region IObjectiveCExportable Members

        /// <summary>
        /// Returns 13 tags built from the group id with no separator: the "il" tag first, then for
        /// each of four sections k its "l", "f" and "s" tags at indices 3k+1 to 3k+3. A null
        /// parameter group throws on the first line.
        /// </summary>
        public override string[] GetObjectiveCTagsArray()
        {
            string paramId = m_parameterGroup.Id;
            string[] result = new string[13];

            result[0] = paramId + "il";
            result[1] = paramId + "0l";
            result[2] = paramId + "0f";
            result[3] = paramId + "0s";
            result[4] = paramId + "1l";
            result[5] = paramId + "1f";
            result[6] = paramId + "1s";
            result[7] = paramId + "2l";
            result[8] = paramId + "2f";
            result[9] = paramId + "2s";
            result[10] = paramId + "3l";
            result[11] = paramId + "3f";
            result[12] = paramId + "3s";
            return result;
        }

        /// <summary>
        /// Appends each color's code after the base parameters under a fixed label; the point fore
        /// color is exported under the PointFrameColor label.
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
            return base.GetObjectiveCInitParameters() +
                " BackColor:" + GetObjectiveCColorCode(this.m_backColor) +
                " FrameColor:" + GetObjectiveCColorCode(this.m_frameColor) +
                " LineColor:" + GetObjectiveCColorCode(this.m_lineColor) +
                " LineColor2:" + GetObjectiveCColorCode(this.m_lineColor2) +
                " AxisColor:" + GetObjectiveCColorCode(this.m_axisColor) +
                " PointBackColor:" + GetObjectiveCColorCode(this.m_pointBackColor) +
                " PointFrameColor:" + GetObjectiveCColorCode(this.m_pointForeColor);
        }

        #endregion
    }
}
