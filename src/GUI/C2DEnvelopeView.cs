using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
	public class C2DEnvelopeView : CControlGroup
	{
		private static readonly int ENVELOPE_CURVE_SIZE = (0x1 << 10);
		private static List<double[]> m_envelopeSlopes;

        private int m_numberOfEnvelopeSections = 3;
        private int m_loopStartStage = 2;
        private int m_loopEndStage = 2;
		private EnvelopeSection2[] m_envelopeSections;
		private CNamedColor m_LoopStageLineColor = null;
        private CNamedColor m_lineColor = null;
        private CNamedColor m_backColor = null;
        private CNamedColor m_backColor2 = null;
		private CNamedColor m_frameColor = null;
		private CStyle m_textStyle = null;

		/// -------------------------------------------------------
		/// Style bound to the name
		/// -------------------------------------------------------
		[System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor),
			typeof(System.Drawing.Design.UITypeEditor))]
		public CStyle TextStyle
		{
			get { return m_textStyle; }
			set { m_textStyle = value; }
		}

		/// <summary>
		/// The line color drawn between the two stages where the envelopes will loop back.
		/// </summary>
		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor),
			typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LoopStageLineColor
		{
			get { return m_LoopStageLineColor; }
			set { m_LoopStageLineColor = value; }
		}
		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor),
			typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor FrameColor
		{
			get { return m_frameColor; }
			set { m_frameColor = value; }
		}
		[System.ComponentModel.Category("Colors")]
		[System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor),
			typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; }
		}
        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor2
        {
            get { return m_backColor2; }
            set { m_backColor2 = value; }
        }
        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor),
			typeof(System.Drawing.Design.UITypeEditor))]
		public CNamedColor LineColor
		{
			get { return m_lineColor; }
			set { m_lineColor = value; }
		}

		int m_slopeRadiusSize = 3;//Radius of the rectangle drawn at the center of the slopes
		int m_pointRectSize = 3;//Radius of the rectangle drawn at each end of an envelope
		int m_textHeight = 12;//height drawn for XYT label area.
		int m_textWidth = 12;
		int m_innerSpacing = 4;
		System.Drawing.Rectangle m_pointsRect;
		System.Drawing.Rectangle m_lengthsRect;

		public C2DEnvelopeView():base ()
		{
			m_nodeName = "C2DEnvelopeView";
			CreateEnvelopeSlopes();
		}


		/// <summary>
		/// Returns true if style being used by this class instance.
		/// </summary>
		/// <returns></returns>
		public override bool IsUsingStyle(CStyle style)
		{
			if( (m_textStyle != null) && m_textStyle.Equals( style ) )
				return true;

			return false;
		}

		/// <summary>
		/// Returns true if color being used by this class instance.
		/// </summary>
		/// <returns></returns>
		public override bool IsUsingColor(CNamedColor color)
		{
			// Null fields never match.
			if( (m_LoopStageLineColor != null) && m_LoopStageLineColor.Equals( color ) )
				return true;
			if( (m_lineColor != null) && m_lineColor.Equals( color ) )
				return true;
			if( (m_backColor != null) && m_backColor.Equals( color ) )
				return true;
            if ((m_backColor2 != null) && m_backColor2.Equals(color))
                return true;
			if( (m_frameColor != null) && m_frameColor.Equals( color ) )
				return true;

			return false;
		}

		public C2DEnvelopeView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
			: base(skin, layout, dialog, node, parent)
        {
            if(node.Attributes["loopLineColor"] != null)
                m_LoopStageLineColor = m_skin.GetNamedColor(node.Attributes["loopLineColor"].Value);
            if(node.Attributes["lineColor"] != null)
                m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
            if (node.Attributes["backColor"] != null)
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
            if (node.Attributes["backColor2"] != null)
                m_backColor2 = m_skin.GetNamedColor(node.Attributes["backColor2"].Value);
            if (node.Attributes["frameColor"] != null)
                m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
			if (node.Attributes["textStyle"] != null)
				m_textStyle = m_skin.GetStyle(node.Attributes["textStyle"].Value);

			CreateEnvelopeSlopes();
			// Called after the attributes are read, so only colours missing from the XML get skin
			// defaults. The text style gets no default, so labels are skipped when it is absent.
			CreateDefaultColors();
		}

		public C2DEnvelopeView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
		{
			m_parent = parent;
			m_skin = skin;
			m_layout = layout;
			m_dialog = dialog;
			m_nodeName = "C2DEnvelopeView";
			CreateEnvelopeSlopes();
			CreateDefaultColors();
		}

		/// <summary>
		/// Create default color objects.
		/// </summary>
        protected void CreateDefaultColors()
        {
            // Reuses the skin's named colour if it already exists, otherwise creates it with the
            // given fallback.
            if (m_lineColor == null)
                m_lineColor = m_skin.GetNamedColor("EnvelopeLineColor", Color.Gray);
            if (m_LoopStageLineColor == null)
                m_LoopStageLineColor = m_skin.GetNamedColor("EnvelopeLoopStageLineColor", Color.Gray);
            if (m_backColor == null)
                m_backColor = m_skin.GetNamedColor("EnvelopeBackColor", Color.Silver);
            if (m_backColor2 == null)
                m_backColor2 = m_skin.GetNamedColor("EnvelopeBackColor2", Color.Gray);
            if (m_frameColor == null)
                m_frameColor = m_skin.GetNamedColor("EnvelopeFrameColor", Color.LightGray);
        }

		/// <summary>
		/// Create a copy of this control's properties.
		/// </summary>
		/// <returns></returns>
		protected override CView CreateClone()
        {
            C2DEnvelopeView retval = base.CreateClone() as C2DEnvelopeView;
			// Colours and style are looked up again through the clone's skin rather than copied as
			// references.
			retval.BackColor = retval.Skin.GetNamedColor(m_backColor);
            retval.BackColor2 = retval.Skin.GetNamedColor(m_backColor2);
			retval.FrameColor = retval.Skin.GetNamedColor(m_frameColor);
			retval.LineColor = retval.Skin.GetNamedColor(m_lineColor);
			retval.LoopStageLineColor = retval.Skin.GetNamedColor(m_LoopStageLineColor);
			retval.TextStyle = retval.Skin.GetStyle(m_textStyle);
            return retval;
        }

		/// <summary>
		/// Create the list of slope multipliers.  A linear slope is 1, exponential slopes are > 1, etc.
		/// </summary>
        private void CreateEnvelopeSlopes()
        {
            // The tables are shared by all instances and built only once.
            if (null == m_envelopeSlopes)
            {
                m_envelopeSlopes = new List<double[]>();
                for (int i = 0; i < 5; ++i)
                    m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                double slope = 1.0;
				  double dbInfinity = 0.001;
				  // The exponent divisor is ENVELOPE_CURVE_SIZE, so slope falls from 1 at i = 0 to
				  // exactly 0.001 at i = ENVELOPE_CURVE_SIZE (1024).
				  double factor = Math.Pow(dbInfinity, 1.0 / ENVELOPE_CURVE_SIZE);
                // This gives pi/2048 per step, so index 1024 is a quarter turn. sine rises 0..1,
                // and trig, offset by 3pi/2, rises from 1 + sin(3pi/2) = 0 to 1.
                double linearToSinFactor = (2.0 * Math.PI) / (4.0 * ((double)ENVELOPE_CURVE_SIZE));
                double linearToSinOffset = (3.0 * Math.PI) / 2.0;
                double linearInc = 1.0 / ENVELOPE_CURVE_SIZE;

                double[] exp = m_envelopeSlopes[0];
                double[] sine = m_envelopeSlopes[1];
                double[] linear = m_envelopeSlopes[2];
                double[] trig = m_envelopeSlopes[3];
                double[] nexp = m_envelopeSlopes[4];

                for (int i = 0; i <= ENVELOPE_CURVE_SIZE; ++i)
                {
                    // All five tables run from 0 at index 0 to 1 at index 1024. Here 0 is (1 -
                    // 0.999/0.999), and at the last index slope equals dbInfinity, giving 1.
                    exp[i] = 1.0 - (( 1.0 / ( 1.0 - dbInfinity )) * ( slope - dbInfinity ));
                    sine[i] = Math.Sin((double)i * linearToSinFactor);
                    linear[i] = linearInc * (double)i;
                    trig[i] = 1.0 + Math.Sin(linearToSinOffset + (double)i * linearToSinFactor);
                    // Filled back to front, so nexp[0] = 0 and nexp[1024] = 1, the mirror image of
                    // exp.
                    nexp[ENVELOPE_CURVE_SIZE - i] = (1.0 / (1.0 - dbInfinity)) * (slope - dbInfinity);
                    slope *= factor;    
                }
            }
        }

		/// <summary>
		/// Save this object's properties to XML.
		/// </summary>
		/// <param name="parentElement"></param>
		/// <returns></returns>
		public override XmlElement Save(XmlElement parentElement)
		{
		   // Attribute names must match those read by the XML constructor, or saved settings will
		   // not load back.
		   XmlElement node = base.Save(parentElement);
            if (null != m_backColor)
               node.SetAttribute("backColor", m_backColor.Name);
            if (null != m_backColor2)
               node.SetAttribute("backColor2", m_backColor2.Name);
			if (null != m_frameColor)
				node.SetAttribute("frameColor", m_frameColor.Name);
			if (null != m_lineColor)
				node.SetAttribute("lineColor", m_lineColor.Name);
			if (null != m_LoopStageLineColor)
				node.SetAttribute("loopLineColor", m_LoopStageLineColor.Name);
			if (null != m_textStyle)
				node.SetAttribute("textStyle", m_textStyle.Name);
			return node;
        }

		/// <summary>
		/// Called as part of Draw.
		/// </summary>
		private void updateEnvelopeSections(Rectangle drawRect)
		{
			// Reset first so that, with no parameter group, Draw's stage loop draws nothing.
			m_numberOfEnvelopeSections = 0;
			if(m_parameterGroup == null)
				return;

			GUIEditor.ParameterMetadata.CParameterChunk chunk = ((CViewContainer)m_parent).DataChunk;

			CParameter numStagesParam = chunk.GetParameter(m_parameterGroup.Id + ".ns");
			CParameter LoopStartStageParam = chunk.GetParameter(m_parameterGroup.Id + ".ls");
			CParameter LoopEndStageParam = chunk.GetParameter(m_parameterGroup.Id + ".le");
			CParameter initialXParam = chunk.GetParameter(m_parameterGroup.Id + ".ix");
			CParameter initialYParam = chunk.GetParameter(m_parameterGroup.Id + ".iy");
			CParameter firstLengthParam = chunk.GetParameter(m_parameterGroup.Id + ".0l");

			//Needs one more init section to start the last envelope section.
			m_numberOfEnvelopeSections = numStagesParam.DefaultValue + 1;
			m_loopStartStage = LoopStartStageParam.DefaultValue;
			//Loop to the beginning, but remains stuck on that last envelope stage.
			m_loopEndStage = LoopEndStageParam.DefaultValue;

			int initialX = initialXParam.DefaultValue;
			int initialY = initialYParam.DefaultValue;
			int totalLength = 0;

			//Build envelope array.
			if (m_envelopeSections == null || m_envelopeSections.Length < m_numberOfEnvelopeSections)
				m_envelopeSections = new EnvelopeSection2[m_numberOfEnvelopeSections];
			int index = firstLengthParam.Index;
			for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
			{
				// Stage data comes from the global metadata list, four entries per stage (length,
				// final X, final Y, slope), starting at the group's first length. It does not come
				// from the chunk. Length gets + 1, so it is never below 1.
				int length = CParameterMetadata.Instance.Parameters[index].DefaultValue + 1;
				int finalX = CParameterMetadata.Instance.Parameters[index + 1].DefaultValue;
				int finalY = CParameterMetadata.Instance.Parameters[index + 2].DefaultValue;
				int slope = CParameterMetadata.Instance.Parameters[index + 3].DefaultValue;

				// Defaults are divided by 127 to give 0..1. For example, 64 becomes about 0.504.
				m_envelopeSections[i].initialX = ((double)initialX) / 127;
				m_envelopeSections[i].initialY = ((double)initialY) / 127;
				m_envelopeSections[i].finalX = ((double)finalX) / 127;
				m_envelopeSections[i].finalY = ((double)finalY) / 127;
				m_envelopeSections[i].slope = ((double)slope) / 127;
				m_envelopeSections[i].length = length;
				totalLength += length;

				// Each stage starts where the previous one ended. The first starts at the ix/iy
				// defaults.
				initialX = finalX;
				initialY = finalY;
				++index;
				index = index + 3;
			}

			//Update graphical geometry
			for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
			{
				int envInitialX = GUIHelpers.transformCoordinate(m_envelopeSections[i].initialX, 0, 1, drawRect.Left, drawRect.Right);
				// Y maps Bottom to Top, so 0 is at the bottom of the area.
				int envInitialY = GUIHelpers.transformCoordinate(m_envelopeSections[i].initialY, 0, 1, drawRect.Bottom, drawRect.Top);
				int envFinalX = GUIHelpers.transformCoordinate(m_envelopeSections[i].finalX, 0, 1, drawRect.Left, drawRect.Right);
				int envFinalY = GUIHelpers.transformCoordinate(m_envelopeSections[i].finalY, 0, 1, drawRect.Bottom, drawRect.Top);

				// Average.
				int slopePointX = (envInitialX + envFinalX) >> 1;

				// At midpoint, Y value is slope adjusted, but don't need Y chord, just Y!
				int slopePointY = GUIHelpers.transformCoordinate(
					linearInterpolate(m_envelopeSections[i].initialY, m_envelopeSections[i].finalY, 0.5, m_envelopeSections[i].slope),
					0, 1, drawRect.Bottom, drawRect.Top);

				m_envelopeSections[i].initialValueRect = rectAroundPoint(envInitialX, envInitialY, m_pointRectSize);
				m_envelopeSections[i].finalValueRect = rectAroundPoint(envFinalX, envFinalY, m_pointRectSize);
				// The slope marker sits on the curve at mid-time, using the same shaped
				// interpolation as the drawn line.
				m_envelopeSections[i].slopeRect = rectAroundPoint(slopePointX, slopePointY, m_slopeRadiusSize);
			}
		}

		/// <summary>
		/// Drawing method for runtime and design-time.
		/// </summary>
		/// <param name="parentLeft">X offset to add to this control's X. </param>
		/// <param name="parentTop">Y offset to add to this control's Y. </param>
		/// <param name="g">Graphics context for painting</param>
		/// <param name="scaleFactor">Used for custom drawing</param>
		public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
		{
			int left = m_left + m_margin;
			int top = m_top + m_margin;
			int right = m_right - m_margin;
			int bottom = m_bottom - m_margin;

			// Inner rect is inset 1 pixel inside the frame rectangle.
			Rectangle rect = Rectangle.FromLTRB(left + parentLeft + 1, top + parentTop + 1, right + parentLeft - 1, bottom + parentTop - 1);
			Rectangle outerrect = Rectangle.FromLTRB(left + parentLeft, top + parentTop, right + parentLeft, bottom + parentTop);

			//Create pens and brushes that we need
			Brush backBrush = new SolidBrush(m_backColor.Color);
			// Dereferences every colour. CreateDefaultColors fills them in the skin-taking
			// constructors.
			Brush backBrush2 = new SolidBrush(m_backColor2.Color);
			Pen framePen = new Pen(m_frameColor.Color);
			Pen linePen = new Pen(m_lineColor.Color, 1);
			Pen loopLinePen = new Pen(m_LoopStageLineColor.Color, 1);

			//calculate our two display areas
			m_pointsRect	= Rectangle.FromLTRB(rect.Left + m_textWidth, rect.Top + m_innerSpacing, rect.Left + m_textWidth + (rect.Width - m_textWidth - 2 * m_innerSpacing) / 2, rect.Bottom - m_textHeight);
			m_lengthsRect = Rectangle.FromLTRB(m_pointsRect.Right + m_innerSpacing, rect.Top + m_innerSpacing, rect.Right - m_innerSpacing, rect.Bottom - m_textHeight);

			
			Rectangle XLabelRect = Rectangle.FromLTRB(m_pointsRect.Left + 1, m_pointsRect.Bottom - 1, m_pointsRect.Right - 1, m_pointsRect.Bottom + m_textHeight - 1);
			Rectangle YLabelRect = Rectangle.FromLTRB(m_pointsRect.Left - m_textWidth + 1, m_pointsRect.Top + 1, m_pointsRect.Left - 1, m_pointsRect.Top + m_textHeight - 1);
			Rectangle LengthsLabelRect = Rectangle.FromLTRB(m_lengthsRect.Left + 1, m_lengthsRect.Bottom - 1, m_lengthsRect.Right - 1, m_lengthsRect.Bottom + m_textHeight - 1);

			//Draw border and backdrop
			g.FillRectangle(backBrush, outerrect);
			g.FillRectangle(backBrush2, m_pointsRect);
			g.FillRectangle(backBrush2, m_lengthsRect);
			g.DrawRectangle(framePen, outerrect);

			//Draw the X, Y and Lengths label text onto the control
			if(m_textStyle != null){
				CStyle.DrawStringUsingStyle (g, XLabelRect, "X", m_textStyle);
				CStyle.DrawStringUsingStyle (g, YLabelRect, "Y", m_textStyle);
				CStyle.DrawStringUsingStyle (g, LengthsLabelRect, "Lengths", m_textStyle);
			}

			//Update all the math and geometry
			updateEnvelopeSections(m_pointsRect);

			// The -1 sentinel skips drawing a segment for the first point. The values are kept
			// across stages, so each stage's line joins the previous one. This relies on plotted
			// coordinates never being negative.
			int oldX = -1;
			int oldY = -1;

			//Draw each stage's lines, colored bits and telemetry.
			for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
			{
				//Extract the start and end of this stage
				int start = GUIHelpers.transformCoordinate(m_envelopeSections[i].initialX, 0, 1, m_pointsRect.Left, m_pointsRect.Right);
				int end = GUIHelpers.transformCoordinate(m_envelopeSections[i].finalX, 0, 1, m_pointsRect.Left, m_pointsRect.Right);
				int length = end - start;
				int increment = 1;//Baked line drawing loop increment
				Pen selectedPen = linePen;

				// Stages from the loop start up to, but not including, the loop end use the loop
				// colour. When the two are equal, as in the 2/2 defaults, no stage does.
				if(i >= m_loopStartStage && i < m_loopEndStage){
					selectedPen = loopLinePen;
				}

				// Right-to-left stages are walked backwards, so length stays positive and the loop
				// below runs.
				if (end < start)
				{
					length = -length;
					increment = -1;
				}

				//Draw the current envelope stage, as represented by lines, using the current slope.
				if (length > 0)
				{
					// Steps one pixel per iteration, so delta goes 0 up to just below 1. The
					// stage's final point is supplied by the next stage's first point.
					double scale = 1.0 / length;
					for (int l = 0; l < length; ++l)
					{
						double delta = (double)l * scale;
						double y = linearInterpolate(m_envelopeSections[i].initialY, m_envelopeSections[i].finalY, delta, m_envelopeSections[i].slope);
						int xcoord = start + l * increment;
						int ycoord = GUIHelpers.transformCoordinate(y, 0, 1, m_pointsRect.Bottom, m_pointsRect.Top);
						if (oldX >= 0 && oldY >= 0)
							g.DrawLine(selectedPen, oldX, oldY, xcoord, ycoord);
						oldX = xcoord;
						oldY = ycoord;
					}
				}

				//Draw the "boxes" at the ends.
				g.FillRectangle(backBrush, m_envelopeSections[i].initialValueRect);
				g.DrawRectangle(selectedPen, m_envelopeSections[i].initialValueRect);
				g.FillRectangle(backBrush, m_envelopeSections[i].finalValueRect);
				g.DrawRectangle(selectedPen, m_envelopeSections[i].finalValueRect);

				g.FillEllipse(backBrush, m_envelopeSections[i].slopeRect);
				g.DrawEllipse(selectedPen, m_envelopeSections[i].slopeRect);
			}

			backBrush.Dispose();
			backBrush2.Dispose();
			framePen.Dispose();
			linePen.Dispose();
			loopLinePen.Dispose();
			
			//Let the control do drawing that the container doesn't do for us.
			base.DrawBorderAroundControl(parentLeft, parentTop, g);
		}

		/// <summary>
		/// Constructs a rectangle around the iven point
		/// </summary>
		/// <param name="pointX">X coordinate</param>
		/// <param name="pointY">Y coordinate</param>
		/// <param name="rectSize">X and Y radius</param>
		/// <returns></returns>
		public static Rectangle rectAroundPoint(int pointX, int pointY, int rectSize)
		{
			// Size is a half-width, so the rectangle is 2 * rectSize wide.
			return Rectangle.FromLTRB(pointX - rectSize, pointY - rectSize, pointX + rectSize, pointY + rectSize);
		}

		/// <summary>
		/// Interpolates between two values along the slope shape, using the slope look-up tables.
		/// </summary>
		/// <param name="initialValue">X initial value</param>
		/// <param name="finalValue">X final value</param>
		/// <param name="delta">Fractional time from 0 to 1</param>
		/// <param name="slope">Slope shape</param>
		/// <returns></returns>
		public static double linearInterpolate(double initialValue, double finalValue, double delta, double slope)
		{
			// Do fixed point end form math.
			delta *= 1023;
			// slope * 4 picks two adjacent tables and a blend between them. For example, 0.6 gives
			// 2.4: tables 2 (linear) and 3 (trig), weighted 0.6 and 0.4. i is capped at 3, so a
			// slope of 1 uses table 4 in full.
			slope *= 4;
			int i = Math.Min(Convert.ToInt32(Math.Truncate(slope)), 3);

			//Scale delta to the fixed point indices.
			int index = Convert.ToInt32(Math.Truncate(delta));

			//Get fractional offsets
			double sfrac = slope - ((double)i);
			double fracx = delta - ((double)index);// chop off the decimal part to get fractional remainder.

			//Get integral offsets
			double[] s0 = m_envelopeSlopes[i];
			double[] s1 = m_envelopeSlopes[i + 1];

			// Find delta in message space.
			double dy = finalValue - initialValue;

			//Calculate the main body of the line
			double a = initialValue + dy * ( s0[index]
				+ fracx * ( s0[index + 1] - s0[index] ) );
			double b = initialValue + dy * ( s1[index]
				+ fracx * ( s1[index + 1] - s1[index] ) );

			//Adjust the body up and down depending of the slope at any given X value.
			return a + sfrac * (b - a);
		}
	}
}
