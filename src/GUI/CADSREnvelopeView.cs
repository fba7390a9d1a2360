/*
 * Renders a three-section envelope graph inside a rounded frame, using colors, a text style and
 * size macros read from a layout XML node or taken from the skin's defaults. Each Draw call first
 * rebuilds the section geometry from parameter default values, then fills the frame and paints
 * every section column by column. Curve shapes come from five static lookup tables built once and
 * shared by all instances. linearInterpolate blends two neighboring tables by a slope between 0
 * and 1. Save writes the attributes the XML constructor reads, and IsUsingColor and IsUsingStyle
 * report which skin entries the view references.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.GUI
{
	/// <summary>
	/// Draws an ADSR envelope view.
	/// </summary>
	public class CADSREnvelopeView : CControlGroup
	{
		// storage for envelope slope values
		private static List<double[]> m_envelopeSlopes;

		// list of sections
		private EnvelopeSection[] m_envelopeSections;

		/// <summary>
		/// Colors for sections inside the loop range. Draw and IsUsingColor test them for null, and
		/// Draw falls back to the normal back brush and line pens when they are unset.
		/// </summary>
		private CNamedColor m_LoopStageLineColor;
		private CNamedColor m_LoopStageBackColor;

		// total number of sections
		private int m_numberOfEnvelopeSections = 3;

		// index to section that begins range, which is repeated
		private int m_loopStartStage = 2;

		// index to section that ends range, which is repeated
		private int m_loopEndStage = 2;

		// size of "slope" slide handle
		private int m_slopeRadiusSize = 3;

		//rendered colors
		private CNamedColor m_segmentColor;
		/// <summary>
		/// Draw uses this color for the curve itself, with a 2-pixel pen. m_lineColor2 below fills
		/// the area under the curve with 1-pixel vertical strokes.
		/// </summary>
		private CNamedColor m_lineColor;
		private CNamedColor m_lineColor2;
		private CNamedColor m_backColor;
		private CNamedColor m_frameColor;
		/// <summary>
		/// Fill and outline of the handles on each section's end points and slope midpoint. When
		/// absent from the XML they default to the back and frame colors.
		/// </summary>
		private CNamedColor m_pointBackColor;
		private CNamedColor m_pointFrameColor;

		// rendered sizes
		private CMacroVariable m_pointRectSize;
		/// <summary>
		/// Draw uses this as the outline width of the point handles. m_lineWidth sets the frame pen
		/// width and also the inset of the drawing area inside the frame.
		/// </summary>
		private CMacroVariable m_graphLineWidth;
		private CMacroVariable m_lineWidth;
		private CMacroVariable m_roundRectRadius;

		// text
		private CMacroVariable m_textHeight;
		private CStyle m_textStyle;

		/// <summary>
		/// The Category and Editor attributes group these properties in the property grid and open
		/// the macro-variable editor for them.
		/// </summary>
		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CMacroVariable LineWidth
		{
			get { return m_lineWidth; }
			set { m_lineWidth = value; }
		}

		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CMacroVariable GraphLineWidth
		{
			get { return m_graphLineWidth; }
			set { m_graphLineWidth = value; }
		}

		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CMacroVariable RoundRectRadius
		{
			get { return m_roundRectRadius; }
			set { m_roundRectRadius = value; }
		}

		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CMacroVariable PointRectSize
		{
			get { return m_pointRectSize; }
			set { m_pointRectSize = value; }
		}

		[Category("Macros")]
		[Editor(typeof(CMacroVariablePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CMacroVariable TextHeight
		{
			get { return m_textHeight; }
			set { m_textHeight = value; }
		}

		/// <summary>
		/// These color properties use the named-color editor in the property grid, so they hold
		/// skin color entries rather than raw colors.
		/// </summary>
		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor SegmentColor
		{
			get { return m_segmentColor; }
			set { m_segmentColor = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PointBackColor
		{
			get { return m_pointBackColor; }
			set { m_pointBackColor = value; }
		}

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor PointFrameColor
		{
			get { return m_pointFrameColor; }
			set { m_pointFrameColor = value; }
		}

		[Category("Text")]
		[Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		/// <summary>
		/// Builds a view with no skin, so no default colors are resolved here. Only the node names
		/// and the shared slope tables are set up.
		/// </summary>
		public CADSREnvelopeView()
		{
			m_nodeName = "CADSREnvelopeView";
			m_objectiveCClassType = "UIADSREnvelopeView";

			CreateEnvelopeSlopes();
		}

		/// <summary>
		/// Each color attribute is looked up by name in the skin. Colors missing from the node stay
		/// null until CreateDefaultColors fills them from the skin's Envelope colors at the end.
		/// </summary>
		public CADSREnvelopeView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
		{
			// rendered colors
			if (node.Attributes["segmentColor"] != null) {
				m_segmentColor = m_skin.GetNamedColor(node.Attributes["segmentColor"].Value);
			}
			if (node.Attributes["lineColor"] != null) {
				m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
			}
			if (node.Attributes["lineColor2"] != null) {
				m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
			}
			if (node.Attributes["backColor"] != null) {
				m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
			}
			if (node.Attributes["frameColor"] != null) {
				m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			}
			// The fallback reads m_frameColor as set just above, so the order matters. If
			// frameColor is also absent, both stay null here, and CreateDefaultColors assigns
			// EnvelopePointFrameColor instead of the frame color.
			if (node.Attributes["pointFrameColor"] != null) {
				m_pointFrameColor = m_skin.GetNamedColor(node.Attributes["pointFrameColor"].Value);
			} else {
				m_pointFrameColor = m_frameColor;
			}
			// Same fallback pattern: if backColor was also absent, this stays null and gets
			// EnvelopePointBackColor later.
			if (node.Attributes["pointBackColor"] != null) {
				m_pointBackColor = m_skin.GetNamedColor(node.Attributes["pointBackColor"].Value);
			} else {
				m_pointBackColor = m_backColor;
			}

			// rendered font
			if (node.Attributes["textStyle"] != null) {
				m_textStyle = m_skin.GetStyle(node.Attributes["textStyle"].Value);
			}

			// rendered sizes
			m_lineWidth = LoadMacroVariable(node, "lineWidth", "LineWidth", 2);
			m_graphLineWidth = LoadMacroVariable(node, "graphLineWidth", "GraphLineWidth", 2);
			m_roundRectRadius = LoadMacroVariable(node, "roundRectRadius", "RoundRectRadius", 4);
			m_pointRectSize = LoadMacroVariable(node, "pointRectSize", "PointRectSize", 4);
			// text size
			m_textHeight = LoadMacroVariable(node, "textHeight", "GraphTextHeight", 16);

			m_nodeName = "CADSREnvelopeView";

			// Slope tables must exist before any Draw. Default colors are resolved last so that
			// only colors absent from the node are replaced.
			CreateEnvelopeSlopes();

			CreateDefaultColors();
		}

		/// <summary>
		/// Fills only null color fields, so explicit XML values and the point-color fallbacks
		/// survive. It needs m_skin to be set, which both skin-taking constructors do before
		/// calling it.
		/// </summary>
		protected void CreateDefaultColors()
		{
			if (m_segmentColor == null) {
				m_segmentColor = m_skin.GetNamedColor("EnvelopeSegmentColor");
			}
			if (m_lineColor == null) {
				m_lineColor = m_skin.GetNamedColor("EnvelopeLineColor");
			}
			if (m_lineColor2 == null) {
				m_lineColor2 = m_skin.GetNamedColor("EnvelopeLineColor2");
			}
			if (m_backColor == null) {
				m_backColor = m_skin.GetNamedColor("EnvelopeBackColor");
			}
			if (m_frameColor == null) {
				m_frameColor = m_skin.GetNamedColor("EnvelopeFrameColor");
			}
			if (m_pointBackColor == null) {
				m_pointBackColor = m_skin.GetNamedColor("EnvelopePointBackColor");
			}
			if (m_pointFrameColor == null) {
				m_pointFrameColor = m_skin.GetNamedColor("EnvelopePointFrameColor");
			}
		}

		/// <summary>
		/// Creates a view for a given skin without an XML node, so every color comes from the skin
		/// defaults. The size macros and the text style are left unset.
		/// </summary>
		public CADSREnvelopeView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_parent = parent;

			m_nodeName = "CADSREnvelopeView";
			m_objectiveCClassType = "UIADSREnvelopeView";

			CreateEnvelopeSlopes();

			CreateDefaultColors();
		}

		/// <summary>
		/// Builds the five shared curve tables once. The null check makes later calls, from
		/// constructors and from linearInterpolate, return immediately. Each table has
		/// ENVELOPE_CURVE_SIZE + 1 entries, so index deltaIndex + 1 stays valid at the last
		/// interpolation step.
		/// </summary>
		static void CreateEnvelopeSlopes()
		{
			if (m_envelopeSlopes == null) {
				// initialize envelope slopes
				m_envelopeSlopes = new List<double[]>();
				m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
				m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
				m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
				m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
				m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);

				double decayLevel = 1.0;
				double minLevel = 0.001;
				// decayLevel is multiplied by this ENVELOPE_CURVE_SIZE (1024) times, taking it
				// from 1 down to minLevel, 0.001.
				double decayConst = Math.Pow(minLevel, 1.0 / Convert.ToDouble(ENVELOPE_CURVE_SIZE));
				double sineStep = (2.0 * Math.PI) / (4 * Convert.ToDouble(ENVELOPE_CURVE_SIZE));
				// Starting at 1.5 pi puts the sine at -1, so 1 + sin starts at 0, climbs slowly,
				// and reaches 1 at 2 pi.
				double sinusoidArg = 1.5 * Math.PI;
				// Step of the straight-line table: index i maps to i / 1024.
				double arg = 1.0 / Convert.ToDouble(ENVELOPE_CURVE_SIZE);

				// Table order runs from the earliest rise to the latest: fast exponential
				// approach, sine quarter, straight line, slow-start sinusoid, then the mirrored
				// exponential. linearInterpolate walks this order as slope goes from 0 to 1.
				double[] expDecayTable = m_envelopeSlopes[0];
				double[] sineTable = m_envelopeSlopes[1];
				double[] linearTable = m_envelopeSlopes[2];
				double[] sinusoidTable = m_envelopeSlopes[3];
				double[] exponentialRiseTable = m_envelopeSlopes[4];

				// Every table ends up with 0 at index 0 and about 1 at index 1024. The two decay
				// tables get there through (decayLevel - minLevel) / (1 - minLevel), which falls
				// from 1 to about 0 over 1024 steps. The two sine tables each cover a quarter
				// period at pi / 2048 per step.
				for (int i = 0; i <= ENVELOPE_CURVE_SIZE; i++) {
					// At i = 0, decayLevel is 1 and the result is 1 - 1 = 0. As decayLevel shrinks
					// toward 0.001, the value nears 1, so the curve rises fast and then flattens.
					expDecayTable[i] = 1.0 - 1.0 / (1.0 - minLevel) * (decayLevel - minLevel);
					sineTable[i] = Math.Sin(Convert.ToDouble(i) * sineStep);
					linearTable[i] = arg * Convert.ToDouble(i);
					sinusoidTable[i] = 1.0 + Math.Sin(sinusoidArg + Convert.ToDouble(i) * sineStep);
					// Fills from the end backward: i = 0 writes 1 at index 1024, and i = 1024
					// writes about 0 at index 0. This mirrors the decay into a curve that starts
					// flat and rises steeply.
					exponentialRiseTable[ENVELOPE_CURVE_SIZE - i] = 1.0 / (1.0 - minLevel) * (decayLevel - minLevel);
					decayLevel *= decayConst;
				}
			}
		}

		/// <summary>
		/// Adds this view's attributes to the element the base class writes. A color is skipped
		/// when it compares equal to Color.Empty, and the text style is written only when set.
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);

			if (!m_backColor.Equals(Color.Empty)) {
				node.SetAttribute("backColor", m_backColor.Name);
			}
			if (!m_frameColor.Equals(Color.Empty)) {
				node.SetAttribute("frameColor", m_frameColor.Name);
			}
			if (!m_pointBackColor.Equals(Color.Empty)) {
				node.SetAttribute("pointBackColor", m_pointBackColor.Name);
			}
			if (!m_pointFrameColor.Equals(Color.Empty)) {
				node.SetAttribute("pointFrameColor", m_pointFrameColor.Name);
			}
			if (!m_lineColor.Equals(Color.Empty)) {
				node.SetAttribute("lineColor", m_lineColor.Name);
			}
			if (!m_lineColor2.Equals(Color.Empty)) {
				node.SetAttribute("lineColor2", m_lineColor2.Name);
			}
			if (!m_segmentColor.Equals(Color.Empty)) {
				node.SetAttribute("segmentColor", m_segmentColor.Name);
			}

			if (m_textStyle != null) {
				node.SetAttribute("textStyle", m_textStyle.Name);
			}

			// Size macros are written under the same attribute names the XML constructor reads
			// them from.
			SaveMacroVariable(node, "lineWidth", m_lineWidth);
			SaveMacroVariable(node, "graphLineWidth", m_graphLineWidth);
			SaveMacroVariable(node, "roundRectRadius", m_roundRectRadius);
			SaveMacroVariable(node, "pointRectSize", m_pointRectSize);
			SaveMacroVariable(node, "textHeight", m_textHeight);

			return node;
		}

		/// <summary>
		/// Recomputes section values and pixel geometry on every Draw. Values come only from
		/// parameter default values. The first initial level comes from the group's il parameter.
		/// Period, final level and slope for each section come from three consecutive entries of
		/// the global parameter metadata list.
		/// </summary>
		private void updateEnvelopeSections(Rectangle drawRect)
		{
			m_numberOfEnvelopeSections = 0;
			// sections for each existing parameter
			string groupPrefix = m_parameterGroup != null ? m_parameterGroup.Id + "." : "";
			// Requires the parent to be a CViewContainer with a data chunk.
			CParameterChunk dataChunk = (m_parent as CViewContainer).DataChunk;
			dataChunk.GetParameter(groupPrefix + "at");
			CParameter envInitLevelParam = dataChunk.GetParameter(groupPrefix + "il");

			m_numberOfEnvelopeSections = 3;
			m_loopStartStage = 2;
			m_loopEndStage = 2;
			// getting defaults as a fallback
			int initialValueParamDefault = (envInitLevelParam) != null ? envInitLevelParam.DefaultValue : 0;
			int totalLength = 0;

			// data required to render envelope section

			// initialize to defaults
			if (m_envelopeSections == null) {
				// Allocated once with three entries and reused on later calls. The count is reset
				// to 3 just above, so it matches the array length.
				m_envelopeSections = new EnvelopeSection[m_numberOfEnvelopeSections];
			}

			// build sections.
			int index = 0;
			for (int value = 0; value < m_numberOfEnvelopeSections; value++) {
				// three parameters per section: period, final level, slope
				int envSectionPeriodValue = CParameterMetadata.Instance.Parameters[index + 0].DefaultValue + 1;
				int envSectionFinalLevelValue = CParameterMetadata.Instance.Parameters[index + 1].DefaultValue;
				int envSectionSlopeValue = CParameterMetadata.Instance.Parameters[index + 2].DefaultValue;

				// The factor is 1/127, so a default of 127 maps to 1.0 and 0 maps to 0.0.
				m_envelopeSections[value].initialValue = Convert.ToDouble(initialValueParamDefault) * 0.0078740157480314959;
				m_envelopeSections[value].finalValue = Convert.ToDouble(envSectionFinalLevelValue) * 0.0078740157480314959;
				m_envelopeSections[value].slope = Convert.ToDouble(envSectionSlopeValue) * 0.0078740157480314959;
				m_envelopeSections[value].length = envSectionPeriodValue;

				totalLength += envSectionPeriodValue;
				// Chains the sections: each one starts at the level where the previous section
				// ended.
				initialValueParamDefault = envSectionFinalLevelValue;
				index += 3;
			}

			// draw the envelope segments
			int accumLen = 0;
			int drawHeight = drawRect.Height;
			int drawWidth = drawRect.Width;
			double pixelHeight = Convert.ToDouble(drawHeight);
			// Example: a width of 300 and periods 1, 2, 3 give unitLength 50 and scaled lengths
			// 50, 100, 150.
			double unitLength = Convert.ToDouble(drawWidth) / Convert.ToDouble(totalLength);
			int pointRectSize = GUIEditor.GUI.CMacroVariable.GetMacroValueInt(m_pointRectSize, 4);
			for (int section = 0; section < m_numberOfEnvelopeSections; section++) {

				// Scale relative lengths to GUI drawRect dimensions
				m_envelopeSections[section].scaledLength = Convert.ToInt32((unitLength * Convert.ToDouble(m_envelopeSections[section].length)));

				// Scale to drawn point coordinates
				var lineStart = accumLen;
				// lineStart and lineEnd are offsets from drawRect.Left. accumLen sums the rounded
				// lengths, so sections abut without gaps, though their total may differ from the
				// width by rounding.
				var lineEnd = accumLen + m_envelopeSections[section].scaledLength;
				var initialValue = Convert.ToInt32((m_envelopeSections[section].initialValue * pixelHeight));
				var finalValue = Convert.ToInt32((m_envelopeSections[section].finalValue * pixelHeight));
				// The slope handle sits at the section's horizontal midpoint, at the curve's
				// height for delta 0.5, so it moves up and down with the slope value.
				var slopeX = (lineStart + lineEnd) >> 1;
				var slopeY = Convert.ToInt32((linearInterpolate(m_envelopeSections[section].initialValue, m_envelopeSections[section].finalValue, 0.5, m_envelopeSections[section].slope) * pixelHeight));

				// Create drawing Rectangles for envelope section
				m_envelopeSections[section].sectionRect = Rectangle.FromLTRB((drawRect.Left + accumLen),
					drawRect.Top,
					(drawRect.Left + accumLen + m_envelopeSections[section].scaledLength),
					drawRect.Bottom);

				// Y coordinates count up from drawRect.Bottom because screen y grows downward. A
				// level of 1.0 lands on drawRect.Top.
				m_envelopeSections[section].initialValueRect = rectAroundPoint(drawRect.Left + lineStart,
					(drawRect.Bottom - initialValue),
					pointRectSize);

				m_envelopeSections[section].finalValueRect = rectAroundPoint(drawRect.Left + lineEnd,
					(drawRect.Bottom - finalValue),
					pointRectSize);

				// m_slopeRadiusSize (3) sizes the slope handle independently of pointRectSize.
				m_envelopeSections[section].slopeRect = rectAroundPoint(drawRect.Left + slopeX,
					(drawRect.Bottom - slopeY),
					m_slopeRadiusSize);


				accumLen += m_envelopeSections[section].scaledLength;
			}
		}

        /// <summary>
        /// Reports whether any of the nine color fields, including the two loop-stage colors,
        /// equals the given color. Null fields are skipped.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_LoopStageLineColor != null && m_LoopStageLineColor.Equals(color)) {
                return true;
            } 
            if (m_LoopStageBackColor != null && m_LoopStageBackColor.Equals(color)) {
                return true;
            }
            if (m_segmentColor != null && m_segmentColor.Equals(color)) {
                return true;
            }
            if (m_lineColor != null && m_lineColor.Equals(color)) {
                return true;
            }
            if (m_lineColor2 != null && m_lineColor2.Equals(color)) {
                return true;
            }
            if (m_backColor != null && m_backColor.Equals(color)) {
                return true;
            }
            if (m_frameColor != null && m_frameColor.Equals(color)) {
                return true;
            }
            if (m_pointBackColor != null && m_pointBackColor.Equals(color)) {
                return true;
            }
            if (m_pointFrameColor != null && m_pointFrameColor.Equals(color)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the text style is checked, since it is the one style this view holds.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style)) {
                return true;
            }

            return false;
        }

		/// <summary>
		/// Resolves each color and the text style again through the clone's own skin, so the clone
		/// refers to that skin's entries. The size macros are assigned as they are.
		/// </summary>
		protected override CView CreateClone()
		{
			var clone = base.CreateClone() as CADSREnvelopeView;

			clone.BackColor = clone.Skin.GetNamedColor(m_backColor);
			clone.FrameColor = clone.Skin.GetNamedColor(m_frameColor);
			clone.LineColor = clone.Skin.GetNamedColor(m_lineColor);
			clone.LineColor2 = clone.Skin.GetNamedColor(m_lineColor2);
			clone.SegmentColor = clone.Skin.GetNamedColor(m_segmentColor);
			clone.PointFrameColor = clone.Skin.GetNamedColor(m_pointFrameColor);
			clone.PointBackColor = clone.Skin.GetNamedColor(m_pointBackColor);
			clone.LineWidth = m_lineWidth;
			clone.RoundRectRadius = m_roundRectRadius;
			clone.TextStyle = clone.Skin.GetStyle(m_textStyle);
			clone.TextHeight = m_textHeight;

			return clone;
		}

		/// <summary>
		/// Computes two rectangles from the view bounds less the margin. boundRect is used for the
		/// frame, and drawRect is inset by the frame line width so sections are painted inside the
		/// frame stroke. Example: bounds 0..100 with margin 2 and line width 2 give boundRect 2..98
		/// and drawRect 4..96.
		/// </summary>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			int left = (m_left + m_margin);
			int top = (m_top + m_margin);
			int right = (m_right - m_margin);
			int bottom = (m_bottom - m_margin);

			int gridLineWidth = GUIEditor.GUI.CMacroVariable.GetMacroValueInt(m_lineWidth, 2);
			int gridRoundRectRadius = GUIEditor.GUI.CMacroVariable.GetMacroValueInt(m_roundRectRadius, 2);
			int graphLineWidth = GUIEditor.GUI.CMacroVariable.GetMacroValueInt(m_graphLineWidth, 2);

			Rectangle drawRect = Rectangle.FromLTRB((left + parentLeft + gridLineWidth),
				(top + parentTop + gridLineWidth),
				(right + parentLeft - gridLineWidth),
				(bottom + parentTop - gridLineWidth));
			Rectangle boundRect = Rectangle.FromLTRB((left + parentLeft),
				(top + parentTop),
				(right + parentLeft),
				(bottom + parentTop));

			// color defined for this node
			Brush backBrush = new SolidBrush(m_backColor.Color);
			Pen segmentPen = new Pen(m_segmentColor.Color, 1.0f);
			Pen framePen = new Pen(m_frameColor.Color, (float) gridLineWidth);
			Pen forePen = new Pen(m_lineColor.Color, 2.0f);
			Pen backPen = new Pen(m_lineColor2.Color, 1.0f);
			Pen pointPen = new Pen(m_pointFrameColor.Color, (float) graphLineWidth);
			Brush pointBrush = new SolidBrush(m_pointBackColor.Color);

			Pen forePen2;
			Brush backBrush2;
			Pen backPen2;

			// Loop-stage pens and brush fall back to the normal ones when no loop colors are set,
			// so the loop branch below then draws with the normal colors.
			if (m_LoopStageBackColor != null)
			{
				backBrush2 = new SolidBrush(m_LoopStageBackColor.Color);
			} else {
				backBrush2 = backBrush;
			}

			if (m_LoopStageLineColor != null)
			{
				forePen2 = new Pen(m_LoopStageLineColor.Color);
			} else { 
				forePen2 = forePen;
			}

			if (m_LoopStageBackColor != null)
			{
				backPen2 = new Pen(m_LoopStageBackColor.Color);
			} else {
				backPen2 = backPen;
			}

			// Geometry must be rebuilt before painting because it depends on drawRect, which moves
			// with the parent offset.
			updateEnvelopeSections(drawRect);

			// draw base grid for control
			GUIHelpers.FillRoundedRectangle(g, boundRect, backBrush
				, gridRoundRectRadius, gridRoundRectRadius, gridRoundRectRadius, gridRoundRectRadius);

			GUIHelpers.DrawRoundedRectangle(g, boundRect, framePen
				, gridRoundRectRadius, gridRoundRectRadius, gridRoundRectRadius, gridRoundRectRadius, gridLineWidth);

			// A section takes the loop colors only when its index is in the half-open range from
			// m_loopStartStage up to, but not including, m_loopEndStage.
			for (int k = 0; k < m_numberOfEnvelopeSections; k++)
			{
				if ( k >= m_loopStartStage && k < m_loopEndStage )
				{ 
					DrawEnvelopeSection(g, forePen2, backPen2, backBrush2, pointPen, pointBrush, m_envelopeSections[k]);
				} else {
					DrawEnvelopeSection(g, forePen, backPen, backBrush, pointPen, pointBrush, m_envelopeSections[k]);
				}
			}

			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		/// <summary>
		/// Paints one section in three steps. It fills the background, then for each pixel column
		/// draws a vertical backPen stroke from the bottom up to the curve and joins the curve to
		/// the previous column with forePen. The handles are drawn last, so they sit on top of the
		/// curve.
		/// </summary>
		private void DrawEnvelopeSection(Graphics g, Pen forePen, Pen backPen, Brush backBrush,
			Pen pointPen, Brush pointBrush, EnvelopeSection envSection)
		{
			// draw the grid
			g.FillRectangle(backBrush, envSection.sectionRect);

			int prevX = 0;
			int prevY = 0;
			// delta = i * arg runs from 0 up to (width - 1) / width. Example: a width of 100 gives
			// delta values 0, 0.01, ... 0.99.
			double arg = 1.0 / Convert.ToDouble(envSection.sectionRect.Width);
			double bottom = Convert.ToDouble(envSection.sectionRect.Height);

			// This sets the width on the passed pen object itself, so the pen created in Draw
			// keeps this width afterward.
			forePen.Width = 2.0f;
			Rectangle sectionRect = envSection.sectionRect;

			// draw the envelope
			for (int i = 0; i < envSection.sectionRect.Width; i++)
			{
				double delta = Convert.ToDouble(i) * arg;
				int yVal = Convert.ToInt32((linearInterpolate(envSection.initialValue, envSection.finalValue, delta, envSection.slope) * bottom));
				// The stroke ends one pixel below the curve point of this column.
				g.DrawLine(backPen, sectionRect.Left + i, sectionRect.Bottom, sectionRect.Left + i, sectionRect.Bottom - yVal + 1);
				// Column 0 has no previous point, so the first curve segment is drawn at column 1.
				if (i > 0)
				{
					g.DrawLine(forePen, sectionRect.Left + prevX, sectionRect.Bottom - prevY, sectionRect.Left + i, sectionRect.Bottom - yVal);
				}
				prevX = i;
				prevY = yVal;
			}

			// draw initial, final and slope points
			g.FillRectangle(pointBrush, envSection.initialValueRect);
			g.DrawRectangle(pointPen, envSection.initialValueRect);

			g.FillRectangle(pointBrush, envSection.finalValueRect);
			g.DrawRectangle(pointPen, envSection.finalValueRect);

			g.FillEllipse(pointBrush, envSection.slopeRect);
			g.DrawEllipse(pointPen, envSection.slopeRect);
		}

		/// <summary>
		/// Returns a square of side 2 * rectSize centered on the point. Example: point (10, 20)
		/// with size 4 gives left 6, top 16, right 14, bottom 24.
		/// </summary>
		public static Rectangle rectAroundPoint(int pointX, int pointY, int rectSize)
		{
			return Rectangle.FromLTRB(pointX - rectSize, pointY - rectSize, pointX + rectSize, pointY + rectSize);
		}

		/// <summary>
		/// Interpolates value according to slope and curve type
		/// </summary>
		/// <param name="initialValue">Envelope section initial value (0 .. 1)</param>
		/// <param name="finalValue">Envelope section final value (0 .. 1)</param>
		/// <param name="delta">Relative position into section to interpolate value (0 .. 1)</param>
		/// <param name="slope">Curve form (0 .. 1)</param>
		/// <returns>Interpolated value (0 .. 1)</returns>
		public static double linearInterpolate(double initialValue, double finalValue, double delta, double slope)
		{
			// delta is scaled to a table position from 0 to 1023, and slope to a range from 0 to
			// 4. The integer part of each picks the table entries, and the fraction blends between
			// neighbors.
			delta *= (ENVELOPE_CURVE_SIZE - 1);
			slope *= 4;

			// make sure the static tables exist
			CreateEnvelopeSlopes();

			int slopeindex = Convert.ToInt32(Math.Truncate(slope));
			// Clamping to Count - 2 (3) keeps slopeindex + 1 in range. Slope 1.0 gives 4, which is
			// clamped to 3 with fraction 1.0 and so selects table 4 entirely. Slope 0.5 gives 2.0,
			// index 2 and fraction 0, which is the linear table alone.
			if (slopeindex > m_envelopeSlopes.Count - 2) {
				slopeindex = m_envelopeSlopes.Count - 2;
			}
			double linearityValue = slope - Convert.ToDouble(slopeindex);

			double[] slopeTable1 = m_envelopeSlopes[slopeindex];
			double[] slopeTable2 = m_envelopeSlopes[slopeindex + 1];

			int deltaIndex = Convert.ToInt32(Math.Truncate(delta));
			double deltaSlope = delta - Convert.ToDouble(deltaIndex);

			double levelAmp = finalValue - initialValue;

			// Each lookup interpolates between deltaIndex and deltaIndex + 1, and the result is
			// scaled from the initial level to the final level. Example: levels 0 to 1 on the
			// linear table with delta 0.5 give position 511.5 and a value of 511.5 / 1024, about
			// 0.4995.
			double slopeDest1 = initialValue + levelAmp * (slopeTable1[deltaIndex] + deltaSlope * (slopeTable1[deltaIndex + 1] - slopeTable1[deltaIndex]));
			double slopeDest2 = initialValue + levelAmp * (slopeTable2[deltaIndex] + deltaSlope * (slopeTable2[deltaIndex + 1] - slopeTable2[deltaIndex]));

			// Blends the two neighboring table curves by the fractional part of the scaled slope.
			return slopeDest1 + linearityValue * (slopeDest2 - slopeDest1);
		}

		// size of the envelope slope tables
		private static readonly int ENVELOPE_CURVE_SIZE = 1024;
	}
}
