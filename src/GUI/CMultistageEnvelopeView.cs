/*
 * Draws an editable preview of a multistage envelope in a skin-based GUI editor and stores its
 * look as XML attributes. The XML constructor reads optional colour, style and macro attributes
 * and then fills any missing colour from the skin's named defaults; Save writes the same attribute
 * names back. Each Draw call runs updateEnvelopeSections, which reads the stage count, loop range
 * and each stage's length, level and slope from parameter default values and lays the stages out
 * left to right in proportion to their lengths. DrawEnvelopeSection then paints each stage's curve
 * and handles. Curve shapes come from linearInterpolate, which blends five shared static lookup
 * tables that CreateEnvelopeSlopes builds once, so some constructor must run before the tables are
 * used.
 */
namespace GUIEditor.GUI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Xml;
    using GUIEditor.ParameterMetadata;
    using GUIEditor.PropertyEditors;

    public class CMultistageEnvelopeView : CControlGroup
    {
        /// <summary>
        /// Number of steps across each slope table. Every table holds one more sample than this, so
        /// interpolation at the last step can still read index + 1.
        /// </summary>
        private static readonly int ENVELOPE_CURVE_SIZE = 1024;
        /// <summary>
        /// Five shared curve tables, each rising from 0 at index 0 to 1 at the last index. They are
        /// ordered from the fastest start (index 0) to the slowest start (index 4), and all
        /// instances share the one set.
        /// </summary>
        private static List<double[]> m_envelopeSlopes;
        /// <summary>
        /// Stage count and loop range are overwritten from parameter defaults by
        /// updateEnvelopeSections on every draw; these initial values only stand until the first
        /// draw.
        /// </summary>
        private int m_numberOfEnvelopeSections = 3;
        private int m_loopStartStage = 2;
        private int m_loopEndStage = 2;
        /// <summary>
        /// Per-stage layout written by updateEnvelopeSections and read back by Draw.
        /// </summary>
        private EnvelopeSection[] m_envelopeSections;
        /// <summary>
        /// Half-size in pixels of the slope handle. It is fixed, unlike the start and end handles,
        /// which use the PointRectSize macro.
        /// </summary>
        private int m_slopeRadiusSize = 3;
        private CNamedColor m_LoopStageLineColor;
        private CNamedColor m_LoopStageBackColor;
        private CNamedColor m_segmentColor;
        private CNamedColor m_lineColor;
        private CNamedColor m_lineColor2;
        private CNamedColor m_backColor;
        private CNamedColor m_frameColor;
        private CNamedColor m_pointBackColor;
        private CNamedColor m_pointFrameColor;
        private CMacroVariable m_pointRectSize;
        private CMacroVariable m_graphLineWidth;
        private CMacroVariable m_lineWidth;
        private CMacroVariable m_roundRectRadius;
        private CMacroVariable m_textHeight;
        private CStyle m_textStyle;

        /// <summary>
        /// Sets only the node name and makes sure the shared tables exist. No skin is assigned and
        /// CreateDefaultColors is not called, so every colour stays null until it is set.
        /// </summary>
        public CMultistageEnvelopeView()
        {
            m_nodeName = "CMultistageEnvelopeView";
            CreateEnvelopeSlopes();
        }

        public CMultistageEnvelopeView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // Each colour attribute is optional. A missing one leaves its field null, so
            // CreateDefaultColors can fill it at the end of the constructor.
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

            if (node.Attributes["pointFrameColor"] != null)
            {
                m_pointFrameColor = m_skin.GetNamedColor(node.Attributes["pointFrameColor"].Value);
            }
            else
            {
                // Without pointFrameColor, the points reuse the frame colour read just above. If
                // frameColor was also missing, this copies null, and CreateDefaultColors later
                // supplies EnvelopePointFrameColor instead.
                m_pointFrameColor = m_frameColor;
            }

            if (node.Attributes["pointBackColor"] != null)
            {
                m_pointBackColor = m_skin.GetNamedColor(node.Attributes["pointBackColor"].Value);
            }
            else
            {
                // Same fallback for the point fill: it copies backColor, or null if that attribute
                // was missing too.
                m_pointBackColor = m_backColor;
            }

            if (node.Attributes["textStyle"] != null)
            {
                m_textStyle = m_skin.GetStyle(node.Attributes["textStyle"].Value);
            }

            // Loaded under the same attribute names that Save later writes with SaveMacroVariable.
            m_lineWidth = LoadMacroVariable(node, "lineWidth", "LineWidth", 2);
            m_graphLineWidth = LoadMacroVariable(node, "graphLineWidth", "GraphLineWidth", 2);
            m_textHeight = LoadMacroVariable(node, "textHeight", "GraphTextHeight", 16);
            m_roundRectRadius = LoadMacroVariable(node, "roundRectRadius", "RoundRectRadius", 4);
            m_pointRectSize = LoadMacroVariable(node, "pointRectSize", "PointRectSize", 4);

            // Defaults run last so they only replace colours that the node left unset.
            CreateEnvelopeSlopes();
            CreateDefaultColors();
        }

        /// <summary>
        /// Builds a view without an XML node by assigning skin, layout, dialog and parent directly,
        /// so every colour comes from the skin's default names.
        /// </summary>
        public CMultistageEnvelopeView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
        {
            m_parent = parent;
            m_skin = skin;
            m_layout = layout;
            m_dialog = dialog;
            m_nodeName = "CMultistageEnvelopeView";
            CreateEnvelopeSlopes();
            CreateDefaultColors();
        }

        /// <summary>
        /// Category and Editor group these properties in a property grid and open the custom macro,
        /// colour or style editor for each; the accessors pass the fields through unchanged.
        /// </summary>
        [Category("Macros"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable LineWidth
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

        [Category("Macros"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable GraphLineWidth
        {
            get
            {
                return m_graphLineWidth;
            }

            set
            {
                m_graphLineWidth = value;
            }
        }

        [Category("Macros"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable RoundRectRadius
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

        [Category("Macros"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable PointRectSize
        {
            get
            {
                return m_pointRectSize;
            }

            set
            {
                m_pointRectSize = value;
            }
        }

        [Category("Macros"), Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable TextHeight
        {
            get
            {
                return m_textHeight;
            }

            set
            {
                m_textHeight = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LoopStageLineColor
        {
            get
            {
                return m_LoopStageLineColor;
            }

            set
            {
                m_LoopStageLineColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LoopStageBackColor
        {
            get
            {
                return m_LoopStageBackColor;
            }

            set
            {
                m_LoopStageBackColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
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

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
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

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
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

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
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

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor SegmentColor
        {
            get
            {
                return m_segmentColor;
            }

            set
            {
                m_segmentColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor PointBackColor
        {
            get
            {
                return m_pointBackColor;
            }

            set
            {
                m_pointBackColor = value;
            }
        }

        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor PointFrameColor
        {
            get
            {
                return m_pointFrameColor;
            }

            set
            {
                m_pointFrameColor = value;
            }
        }

        [Category("Text"), Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get
            {
                return m_textStyle;
            }

            set
            {
                m_textStyle = value;
            }
        }

        /// <summary>
        /// Only null fields are replaced, so colours read from XML or assigned through the
        /// properties survive. Each lookup uses a fixed skin colour name and needs m_skin to be
        /// set.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_segmentColor == null)
            {
                m_segmentColor = m_skin.GetNamedColor("EnvelopeSegmentColor");
            }

            if (m_lineColor == null)
            {
                m_lineColor = m_skin.GetNamedColor("EnvelopeLineColor");
            }

            if (m_LoopStageLineColor == null)
            {
                m_LoopStageLineColor = m_skin.GetNamedColor("EnvelopeLoopStageLineColor");
            }

            if (m_LoopStageBackColor == null)
            {
                m_LoopStageBackColor = m_skin.GetNamedColor("EnvelopeLoopStageBackColor");
            }

            if (m_lineColor2 == null)
            {
                m_lineColor2 = m_skin.GetNamedColor("EnvelopeLineColor2");
            }

            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("EnvelopeBackColor");
            }

            if (m_frameColor == null)
            {
                m_frameColor = m_skin.GetNamedColor("EnvelopeFrameColor");
            }

            if (m_pointBackColor == null)
            {
                m_pointBackColor = m_skin.GetNamedColor("EnvelopePointBackColor");
            }

            if (m_pointFrameColor == null)
            {
                m_pointFrameColor = m_skin.GetNamedColor("EnvelopePointFrameColor");
            }
        }

        /// <summary>
        /// Returns true as soon as any of the nine colour fields equals the given colour; null
        /// fields are skipped.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_LoopStageLineColor != null && m_LoopStageLineColor.Equals(color))
            {
                return true;
            }

            if (m_LoopStageBackColor != null && m_LoopStageBackColor.Equals(color))
            {
                return true;
            }

            if (m_segmentColor != null && m_segmentColor.Equals(color))
            {
                return true;
            }

            if (m_lineColor != null && m_lineColor.Equals(color))
            {
                return true;
            }

            if (m_lineColor2 != null && m_lineColor2.Equals(color))
            {
                return true;
            }

            if (m_backColor != null && m_backColor.Equals(color))
            {
                return true;
            }

            if (m_frameColor != null && m_frameColor.Equals(color))
            {
                return true;
            }

            if (m_pointBackColor != null && m_pointBackColor.Equals(color))
            {
                return true;
            }

            if (m_pointFrameColor != null && m_pointFrameColor.Equals(color))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the text style is checked; a null style never matches.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The base clone is cast back to this type. Each colour and the text style are looked up
        /// again through the clone's Skin using this view's values, while the macro variables are
        /// assigned directly.
        /// </summary>
        protected override CView CreateClone()
        {
            CMultistageEnvelopeView clone = base.CreateClone() as CMultistageEnvelopeView;

            clone.BackColor = clone.Skin.GetNamedColor(m_backColor);
            clone.FrameColor = clone.Skin.GetNamedColor(m_frameColor);
            clone.LineColor = clone.Skin.GetNamedColor(m_lineColor);
            clone.LineColor2 = clone.Skin.GetNamedColor(m_lineColor2);
            clone.SegmentColor = clone.Skin.GetNamedColor(m_segmentColor);
            clone.LoopStageBackColor = clone.Skin.GetNamedColor(m_LoopStageBackColor);
            clone.LoopStageLineColor = clone.Skin.GetNamedColor(m_LoopStageLineColor);
            clone.LineWidth = m_lineWidth;
            clone.RoundRectRadius = m_roundRectRadius;
            clone.PointBackColor = clone.Skin.GetNamedColor(m_pointBackColor);
            clone.PointFrameColor = clone.Skin.GetNamedColor(m_pointFrameColor);
            clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
            clone.TextHeight = m_textHeight;

            return clone;
        }

        /// <summary>
        /// Builds the five tables on the first call only; the null check makes the call from each
        /// later constructor do nothing.
        /// </summary>
        private static void CreateEnvelopeSlopes()
        {
            if (m_envelopeSlopes == null)
            {
                m_envelopeSlopes = new List<double[]>();
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);

                // accum starts at 1 and is multiplied by slowRate every step, with slowRate =
                // 0.001^(1/1024). After 1024 steps it has decayed to floor (0.001).
                double accum = 1.0;
                double floor = 0.001;
                double slowRate = Math.Pow(floor, 1.0 / Convert.ToDouble(ENVELOPE_CURVE_SIZE));
                // linearRate covers a quarter sine period over the table, so the angle reaches π/2
                // at i = 1024. logRate starts the log curve at 3π/2, where sine is -1.
                double linearRate = (Math.PI * 2.0) / (4.0 * Convert.ToDouble(ENVELOPE_CURVE_SIZE));
                double logRate = (Math.PI * 1.50);
                double floatRate = 1.0 / ENVELOPE_CURVE_SIZE;

                double[] slewedRampDown = m_envelopeSlopes[0];
                double[] sineSlope = m_envelopeSlopes[1];
                double[] linSlope = m_envelopeSlopes[2];
                double[] logSlope = m_envelopeSlopes[3];
                double[] slewedRampDownInv = m_envelopeSlopes[4];

                for (int i = 0; i <= ENVELOPE_CURVE_SIZE; ++i)
                {
                    // Normalised exponential decay turned upside down. At i = 0 it gives 1 - (1 -
                    // 0.001)/0.999 = 0, and at i = 1024 it gives 1 - 0 = 1, climbing steeply at
                    // first.
                    slewedRampDown[i] = 1 - (1 / (1 - floor)) * (accum - floor);
                    // sin(i·π/2048) runs from 0 at i = 0 to 1 at i = 1024 and bends upward quickly
                    // (concave).
                    sineSlope[i] = Math.Sin(Convert.ToDouble(i) * linearRate);
                    // Straight line from 0 to 1; this table is what a slope of 0.5 selects.
                    linSlope[i] = floatRate * Convert.ToDouble(i);
                    // 1 + sin(3π/2 + i·π/2048) runs from 0 to 1 but starts slowly (convex).
                    logSlope[i] = 1 + Math.Sin(logRate + Convert.ToDouble(i) * linearRate);
                    // Filled from the end backwards, so table 4 is the point mirror of table 0:
                    // table4[j] = 1 - table0[1024 - j]. It rises slowest at the start and steepest
                    // at the end.
                    slewedRampDownInv[ENVELOPE_CURVE_SIZE - i] = (1 / (1 - floor)) * (accum - floor);
                    accum *= slowRate;
                }
            }
        }

        /// <summary>
        /// Colours are written by skin name and the style by its Name, under the attribute names
        /// the XML constructor reads, so the element reloads through that constructor.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);

            // A colour that compares equal to Color.Empty is left out of the element.
            if (!m_backColor.Equals(Color.Empty))
            {
                element.SetAttribute("backColor", m_backColor.Name);
            }

            if (!m_frameColor.Equals(Color.Empty))
            {
                element.SetAttribute("frameColor", m_frameColor.Name);
            }

            if (!m_lineColor.Equals(Color.Empty))
            {
                element.SetAttribute("lineColor", m_lineColor.Name);
            }

            if (!m_lineColor2.Equals(Color.Empty))
            {
                element.SetAttribute("lineColor2", m_lineColor2.Name);
            }

            if (!m_segmentColor.Equals(Color.Empty))
            {
                element.SetAttribute("segmentColor", m_segmentColor.Name);
            }

            if (!m_lineColor.Equals(Color.Empty))
            {
                element.SetAttribute("lineColor", m_lineColor.Name);
            }

            if (!m_LoopStageLineColor.Equals(Color.Empty))
            {
                element.SetAttribute("loopLineColor", m_LoopStageLineColor.Name);
            }

            if (!m_LoopStageBackColor.Equals(Color.Empty))
            {
                element.SetAttribute("loopBackColor", m_LoopStageBackColor.Name);
            }

            if (!m_pointBackColor.Equals(Color.Empty))
            {
                element.SetAttribute("pointBackColor", m_pointBackColor.Name);
            }

            if (!m_pointFrameColor.Equals(Color.Empty))
            {
                element.SetAttribute("pointFrameColor", m_pointFrameColor.Name);
            }

            // The text style attribute is written only when a style is set.
            if (m_textStyle != null)
            {
                element.SetAttribute("textStyle", m_textStyle.Name);
            }

            SaveMacroVariable(element, "lineWidth", m_lineWidth);
            SaveMacroVariable(element, "graphLineWidth", m_graphLineWidth);
            SaveMacroVariable(element, "textHeight", m_textHeight);
            SaveMacroVariable(element, "roundRectRadius", m_roundRectRadius);
            SaveMacroVariable(element, "pointRectSize", m_pointRectSize);

            return element;
        }

        /// <summary>
        /// Rebuilds the stage layout for drawRect. Parameter ids are short codes, prefixed with the
        /// group id and a dot when the view has a parameter group, and looked up in the parent's
        /// data chunk. The parent must be a CViewContainer, and each looked-up parameter is
        /// dereferenced.
        /// </summary>
        private void updateEnvelopeSections(Rectangle drawRect)
        {
            m_numberOfEnvelopeSections = 0;
            string paramGroupID = (m_parameterGroup != null) ? m_parameterGroup.Id + "." : "";
            CParameterChunk ch = ((m_parent as CViewContainer)).DataChunk;
            CParameter numberSectionsParam = ch.GetParameter(paramGroupID + "ns");
            CParameter loopStartParam = ch.GetParameter(paramGroupID + "ls");
            CParameter loopEndParam = ch.GetParameter(paramGroupID + "le");
            CParameter initialLevelParam = ch.GetParameter(paramGroupID + "il");
            CParameter initialLengthParam = ch.GetParameter(paramGroupID + "0l");
            // The stored value is one less than the stage count: a default of 2 yields 3 stages.
            m_numberOfEnvelopeSections = numberSectionsParam.DefaultValue + 1;
            m_loopStartStage = loopStartParam.DefaultValue;
            m_loopEndStage = loopEndParam.DefaultValue;
            int initialLevel = initialLevelParam.DefaultValue;
            int totalLength = 0;
            // The array is only reallocated when the stage count changes, so repeated draws reuse
            // it and overwrite each entry.
            if (m_envelopeSections == null || m_envelopeSections.Length != m_numberOfEnvelopeSections)
            {
                m_envelopeSections = new EnvelopeSection[m_numberOfEnvelopeSections];
            }

            // Stage data is read as consecutive triples of length, level and slope from the global
            // metadata list, starting at index 0; stageParamIndex advances by 3 per stage.
            int stageParamIndex = 0;
            for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
            {
                // The +1 turns a stored length of 0 into a one-unit stage.
                int sectionLength = CParameterMetadata.Instance.Parameters[stageParamIndex].DefaultValue + 1;
                int sectionValue = CParameterMetadata.Instance.Parameters[stageParamIndex + 1].DefaultValue;
                int sectionSlope = CParameterMetadata.Instance.Parameters[stageParamIndex + 2].DefaultValue;

                // Levels and slope scale from 0..127 to 0..1. Each stage starts at the previous
                // stage's level, the first at the il level, so the curve is continuous. Example:
                // il 0 with levels 127 then 64 gives stage 0 running 0→1 and stage 1 running
                // 1→0.504.
                m_envelopeSections[i].initialValue = Convert.ToDouble(initialLevel) / 127d;
                m_envelopeSections[i].finalValue = Convert.ToDouble(sectionValue) / 127d;
                m_envelopeSections[i].slope = Convert.ToDouble(sectionSlope) / 127d;
                m_envelopeSections[i].length = sectionLength;
                totalLength += sectionLength;

                initialLevel = sectionValue;
                stageParamIndex += 3;
            }

            int offset = 0;
            int thisRectHeight = drawRect.Height;
            int thisRectWidth = drawRect.Width;
            double heightToEnvVal = Convert.ToDouble(thisRectHeight) / 1.0;
            // Pixels per length unit. Example: width 300 and lengths 10, 20 and 30 (total 60) give
            // 5 px per unit, so the stages are 50, 100 and 150 px wide at x offsets 0, 50 and 150.
            double lengthToWidth = Convert.ToDouble(thisRectWidth) / Convert.ToDouble(totalLength);
            int macroPointRectSize = CMacroVariable.GetMacroValueInt(m_pointRectSize, 4);

            for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
            {
                // Each width is rounded on its own, so the stages can add up to slightly more or
                // less than the rectangle's width.
                m_envelopeSections[i].scaledLength = Convert.ToInt32(lengthToWidth * Convert.ToDouble(m_envelopeSections[i].length));
                int scaledInitialValue = offset;
                int scaledFinalValue = (offset + m_envelopeSections[i].scaledLength);
                // Levels become pixel heights measured up from the bottom edge, which is why the Y
                // positions below are drawRect.Bottom minus these values.
                int scaledInitialValueY = Convert.ToInt32(m_envelopeSections[i].initialValue * heightToEnvVal);
                int scaledFinalValueY = Convert.ToInt32(m_envelopeSections[i].finalValue * heightToEnvVal);
                // Halving by shift gives the stage's horizontal midpoint.
                int scaledMiddleValue = ((scaledInitialValue + scaledFinalValue) >> 1);

                // The slope handle sits at the curve's height halfway across the stage (delta
                // 0.5), so it moves up or down as the slope bends the curve.
                int scaledMiddleValueY = Convert.ToInt32(linearInterpolate(m_envelopeSections[i].initialValue, m_envelopeSections[i].finalValue, 0.5, m_envelopeSections[i].slope) * heightToEnvVal);

                m_envelopeSections[i].sectionRect = Rectangle.FromLTRB((drawRect.Left + offset), drawRect.Top, (drawRect.Left + offset + m_envelopeSections[i].scaledLength), drawRect.Bottom);
                // Start and end handles are squares with half-size PointRectSize (4 when unset),
                // centred on the stage's end points. The slope handle uses the fixed
                // m_slopeRadiusSize.
                m_envelopeSections[i].initialValueRect = rectAroundPoint(drawRect.Left + scaledInitialValue, drawRect.Bottom - scaledInitialValueY, macroPointRectSize);
                m_envelopeSections[i].finalValueRect = rectAroundPoint(drawRect.Left + scaledFinalValue, drawRect.Bottom - scaledFinalValueY, macroPointRectSize);
                m_envelopeSections[i].slopeRect = rectAroundPoint(drawRect.Left + scaledMiddleValue, drawRect.Bottom - scaledMiddleValueY, m_slopeRadiusSize);

                // offset carries the running x position so the next stage begins exactly where
                // this one ended.
                offset += m_envelopeSections[i].scaledLength;
            }
        }

        /// <summary>
        /// Draws relative to the parent's position. rect is inset one pixel on each side for the
        /// stages, while r is the full bounds used for the background and frame. The layout is
        /// recomputed on every call, so changed parameter defaults appear on the next paint.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            Rectangle rect = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, m_right + parentLeft - 1, m_bottom + parentTop - 1);
            Rectangle r = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);

            Brush backBrush = new SolidBrush(m_backColor.Color);
            Brush loopBackBrush = new SolidBrush(m_LoopStageBackColor.Color);
            new Pen(m_segmentColor.Color, 1f);
            int macroLineWidth = CMacroVariable.GetMacroValueInt(m_lineWidth, 2);
            int macroRoundRectRadius = CMacroVariable.GetMacroValueInt(m_roundRectRadius, 2);
            int macroGraphLineWidth = CMacroVariable.GetMacroValueInt(m_graphLineWidth, 2);
            Pen framePen = new Pen(m_frameColor.Color, macroLineWidth);
            // Loop stages draw the curve in the loop line colour and use the loop back colour for
            // both the stage background and the fill under the curve. Other stages use lineColor,
            // lineColor2 and backColor. Handles use pointFrameColor at the GraphLineWidth width.
            Pen graphLinePen = new Pen(m_lineColor.Color, 2f);
            Pen graphLinePen2 = new Pen(m_lineColor2.Color, 1f);
            Pen graphLinePenLS = new Pen(m_LoopStageLineColor.Color, 2f);
            Pen graphLinePen2LS = new Pen(m_LoopStageBackColor.Color, 1f);
            Pen pointLinePen = new Pen(m_pointFrameColor.Color, macroGraphLineWidth);
            Brush pointBrush = new SolidBrush(m_pointBackColor.Color);
            updateEnvelopeSections(rect);

            // Background and frame go down first so the stages paint over them.
            GUIHelpers.FillRoundedRectangle(g, r, backBrush, macroRoundRectRadius, macroRoundRectRadius, macroRoundRectRadius, macroRoundRectRadius);

            GUIHelpers.DrawRoundedRectangle(g, r, framePen, macroRoundRectRadius, macroRoundRectRadius, macroRoundRectRadius, macroRoundRectRadius, macroLineWidth);
            for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
            {
                // The loop range is half-open. Start 2 and end 4 highlight stages 2 and 3, while
                // equal values, such as the field defaults 2 and 2, highlight none.
                if ((i >= m_loopStartStage) && (i < m_loopEndStage))
                {
                    DrawEnvelopeSection(g, graphLinePenLS, graphLinePen2LS, loopBackBrush, pointLinePen, pointBrush, m_envelopeSections[i]);
                }
                else
                {
                    DrawEnvelopeSection(g, graphLinePen, graphLinePen2, backBrush, pointLinePen, pointBrush, m_envelopeSections[i]);
                }
            }

            // The border is drawn last so it lies on top of the stages.
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Fills the stage rectangle, then walks its pixel columns from left to right. For each
        /// column it draws the fill under the curve and the curve line, and finally adds the three
        /// handles.
        /// </summary>
        public void DrawEnvelopeSection(Graphics g, Pen forePen, Pen backPen, Brush backBrush, Pen pointPen, Brush pointBrush, EnvelopeSection envSection)
        {
            g.FillRectangle(backBrush, envSection.sectionRect);
            int lastValue = 0;
            int lastHeight = 0;
            // delta = j / width stays below 1 because j stops at width - 1, which keeps
            // linearInterpolate's table index in range. A zero-width stage skips the loop
            // entirely.
            double deltaDivider = 1.0 / Convert.ToDouble(envSection.sectionRect.Width);
            double heightDivider = Convert.ToDouble(envSection.sectionRect.Height);
            // The curve pen's width is forced to 2 whatever it was built with, and the change
            // stays on the pen object passed in.
            forePen.Width = 2.0f;
            Rectangle r = envSection.sectionRect;
            for (int j = 0; j < envSection.sectionRect.Width; ++j)
            {
                double delta = Convert.ToDouble(j) * deltaDivider;
                int currentHeight = Convert.ToInt32(linearInterpolate(envSection.initialValue, envSection.finalValue, delta, envSection.slope) * heightDivider);
                // A vertical line from the bottom edge fills the area under the curve in backPen's
                // colour; the +1 stops it one pixel below the curve point.
                g.DrawLine(backPen, r.Left + j, r.Bottom, r.Left + j, r.Bottom - currentHeight + 1);
                // A curve segment needs the previous column's point, so the first column only
                // draws its fill.
                if (j > 0)
                {
                    g.DrawLine(forePen, r.Left + lastValue, r.Bottom - lastHeight, r.Left + j, r.Bottom - currentHeight);
                }

                lastValue = j;
                lastHeight = currentHeight;
            }

            // Handles are drawn after the curve so they lie on top. The next stage's background
            // fill covers part of this stage's end handle, but that stage starts at this level and
            // redraws its start handle at the same spot.
            g.FillRectangle(pointBrush, envSection.initialValueRect);
            g.DrawRectangle(pointPen, envSection.initialValueRect);
            g.FillRectangle(pointBrush, envSection.finalValueRect);
            g.DrawRectangle(pointPen, envSection.finalValueRect);

            g.FillEllipse(pointBrush, envSection.slopeRect);
            g.DrawEllipse(pointPen, envSection.slopeRect);
        }

        /// <summary>
        /// Returns a square of side 2·rectSize centred on the point. Example: (10, 20) with size 4
        /// gives left 6, top 16, right 14, bottom 24.
        /// </summary>
        public static Rectangle rectAroundPoint(int pointX, int pointY, int rectSize)
        {
            return Rectangle.FromLTRB(pointX - rectSize, pointY - rectSize, pointX + rectSize, pointY + rectSize);
        }

        /// <summary>
        /// Maps delta (position across the stage, 0..1) and slope (0..1) to a value between
        /// initialValue and finalValue, using the slope tables. The tables must already exist,
        /// which needs at least one constructor to have run.
        /// </summary>
        public static double linearInterpolate(double initialValue, double finalValue, double delta, double slope)
        {
            double output;
            // Scaling by 1023 caps deltaFloor at 1023, so deltaFloor + 1 is at most 1024, the last
            // table index.
            delta *= 1023.0;
            // Spreads slope over 0..4 for the five tables: the integer part picks the lower table
            // and the fraction blends toward the next one.
            slope *= 4;
            int slopeIndex = Convert.ToInt32(Math.Truncate(slope));
            // Clamping to Count - 2 (3) keeps slopeIndex + 1 valid. A slope of 1.0 gives 4, which
            // is clamped to 3 with slopeDelta 1, meaning table 4 alone. Negative slope or delta,
            // or delta above 1, indexes outside the tables, so both must stay in 0..1.
            if (slopeIndex > m_envelopeSlopes.Count - 2)
            {
                slopeIndex = m_envelopeSlopes.Count - 2;
            }

            double slopeDelta = slope - Convert.ToDouble(slopeIndex);

            double[] inputArr = m_envelopeSlopes[slopeIndex];
            double[] inputArrNext = m_envelopeSlopes[slopeIndex + 1];

            int deltaFloor = Convert.ToInt32(Math.Truncate(delta));
            double deltaFraction = delta - Convert.ToDouble(deltaFloor);

            double rangeVal = finalValue - initialValue;
            // Each table is read with linear interpolation between neighbouring samples and scaled
            // into the range. When finalValue is below initialValue, rangeVal is negative and the
            // curve falls. Example: slope 0.5 gives 2.0, the linear table alone; delta 0.5 gives
            // 511.5, read as 511.5/1024 ≈ 0.4995.
            double output1 = initialValue + (rangeVal * (inputArr[deltaFloor] + deltaFraction * (inputArr[deltaFloor + 1] - inputArr[deltaFloor])));
            double output2 = initialValue + (rangeVal * (inputArrNext[deltaFloor] + deltaFraction * (inputArrNext[deltaFloor + 1] - inputArrNext[deltaFloor])));
            // Blends the two table results by the slope fraction. Example: slope 64/127 gives
            // 2.016, so 1.6% of the log-shaped table 3 is mixed into the linear one.
            output = output1 + (slopeDelta * (output2 - output1));

            return output;
        }
    }
}
