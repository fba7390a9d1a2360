/*
 * Draws a frequency-response plot for a skinned control. Each pixel column gets a filled column up
 * to the response curve, with a thicker curve over the top, optional dB and semitone grid lines,
 * and square markers at chosen columns. The XML constructor reads the appearance settings from
 * attributes, CreateDefaultColors fills any unset colors from the skin, CreateClone copies them,
 * and Save writes them back under the same attribute names. Draw sizes a log-spaced frequency
 * table to the plot width, then calls the virtual CalculateFrequencyResponse, which a subclass
 * overrides to fill m_frequencyResponse in dB and set m_cutoffFrequencies before anything is
 * plotted. Every constructor builds the 128-entry resonance table for those overrides to use.
 */
namespace GUIEditor.GUI
{
    using GUIEditor.PropertyEditors;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Xml;
    using System.ComponentModel;
    using System.Drawing.Design;

    /// <summary>
    /// Base for curve-plotting views; it does the layout, grid and drawing, while subclasses supply
    /// the per-column data through CalculateFrequencyResponse.
    /// </summary>
    public class CBaseFrequencyDisplayView : CControlGroup
    {
		// Attribute Variables
        protected CNamedColor m_lineColor;
		protected CNamedColor m_lineColor2;
		protected CNamedColor m_backColor;
		protected CNamedColor m_frameColor;
        protected CNamedColor m_gridColor;
        protected CNamedColor m_axisColor;
        protected CNamedColor m_pointFrameColor; 
        protected CNamedColor m_pointBackColor; 
        /// <summary>
        /// Vertical range of the plot: Draw maps m_minResponseDb to the bottom edge of the plot and
        /// m_maxResponseDb to the top.
        /// </summary>
        protected int m_maxResponseDb = 24;
        protected int m_minResponseDb = -24;
        /// <summary>
        /// Step between horizontal grid lines, counted up from m_minResponseDb; it must be positive
        /// or the grid loop in Draw never ends.
        /// </summary>
        protected int m_yAxisSpacingDb = 6;
        /// <summary>
        /// Semitones between vertical grid lines across a 0 to 128 semitone span; it must be
        /// positive for the same reason as the dB step.
        /// </summary>
        protected int m_xAxisSpacingSemitones = 12;
        /// <summary>
        /// Pixels reserved to the left of the plot for dB labels; Draw only takes them from the
        /// plot when an axis text style is set.
        /// </summary>
        protected int m_yAxisWidth = 16;
        /// <summary>
        /// Half-width in pixels of each cutoff marker square, so the default of 3 gives a
        /// 6-pixel-wide marker.
        /// </summary>
        protected int m_pointRectangeSize = 3;
        /// <summary>
        /// Response in dB for each pixel column; Draw keeps it the same length as m_frequencyTable,
        /// and CalculateFrequencyResponse fills it.
        /// </summary>
        protected double[] m_frequencyResponse;
        protected double[] m_frequencyTable;
        /// <summary>
        /// 128 square-rooted values built by InitializeResonanceTable.
        /// </summary>
        protected double[] m_filterResonanceTable;
        /// <summary>
        /// Column indices into m_frequencyResponse where Draw places markers; the subclass sets
        /// these during CalculateFrequencyResponse.
        /// </summary>
        protected int[] m_cutoffFrequencies;
        protected CStyle m_axisTextStyle;
        protected bool m_showAxis;

        [Category("Axis")]
        public int YAxisWidth
        {
            get { return m_yAxisWidth; }
            set { m_yAxisWidth = value; }
        }

        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        [Category("Axis")]
        public CStyle AxisTextStyle
        {
            get { return m_axisTextStyle; }
            set { m_axisTextStyle = value; }
        }

        [Category("Axis")]
        public bool ShowAxis
        {
            get { return m_showAxis; }
            set { m_showAxis = value; }
        }

        [Category("Axis")]
        public int MaxResponseDb
        {
            get { return m_maxResponseDb; }
            set { m_maxResponseDb = value; }
        }

        [Category("Axis")]
        public int MinResponseDb
        {
            get { return m_minResponseDb; }
            set { m_minResponseDb = value; }
        }

        [Category("Axis")]
        public int YAxisSpacingDb
        {
            get { return m_yAxisSpacingDb; }
            set { m_yAxisSpacingDb = value; }
        }

        [Category("Axis")]
        public int XAxisSpacingSemitones
        {
            get { return m_xAxisSpacingSemitones; }
            set { m_xAxisSpacingSemitones = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor PointFrameColor
        {
            get { return m_pointFrameColor; }
            set { m_pointFrameColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor PointBackColor
        {
            get { return m_pointBackColor; }
            set { m_pointBackColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor GridColor
        {
            get { return m_gridColor; }
            set { m_gridColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor AxisColor
        {
            get { return m_axisColor; }
            set { m_axisColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

		[Category("Colors")]
		[Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
		public CNamedColor LineColor2
		{
			get { return m_lineColor2; }
			set { m_lineColor2 = value; }
		}

		public CBaseFrequencyDisplayView() 
		{
            InitializeResonanceTable();
		}

		/// <summary>
		/// An attribute missing from the node leaves its field at the default above. Malformed
		/// numbers or flags throw from Convert.ToInt32 or bool.Parse. The names ySpacing and
		/// xSpacing match what Save writes.
		/// </summary>
		public CBaseFrequencyDisplayView(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent) 
		{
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
            if (node.Attributes["pointBackColor"] != null)
            {
                m_pointBackColor = m_skin.GetNamedColor(node.Attributes["pointBackColor"].Value);
            }
            if (node.Attributes["gridColor"] != null)
            {
                m_gridColor = m_skin.GetNamedColor(node.Attributes["gridColor"].Value);
            }
            if (node.Attributes["axisColor"] != null)
            {
                m_axisColor = m_skin.GetNamedColor(node.Attributes["axisColor"].Value);
            }
            if (node.Attributes["axisTextStyle"] != null)
            {
                m_axisTextStyle = m_skin.GetStyle(node.Attributes["axisTextStyle"].Value);
            }

            if (node.Attributes["maxResponseDb"] != null)
            {
                m_maxResponseDb = Convert.ToInt32(node.Attributes["maxResponseDb"].Value);
            }
            if (node.Attributes["minResponseDb"] != null)
            {
                m_minResponseDb = Convert.ToInt32(node.Attributes["minResponseDb"].Value);
            }
            if (node.Attributes["yAxisWidth"] != null)
            {
                m_yAxisWidth = Convert.ToInt32(node.Attributes["yAxisWidth"].Value);
            }

            if (node.Attributes["ySpacing"] != null)
            {
                m_yAxisSpacingDb = Convert.ToInt32(node.Attributes["ySpacing"].Value);
            }
            
            if (node.Attributes["xSpacing"] != null)
            {
                m_xAxisSpacingSemitones = Convert.ToInt32(node.Attributes["xSpacing"].Value);
            }
            
            if (node.Attributes["showAxis"] != null)
            {
                m_showAxis = bool.Parse(node.Attributes["showAxis"].Value);
            }

			// Runs after attribute parsing so that skin defaults only fill the colors the XML left
			// unset.
			CreateDefaultColors();
            InitializeResonanceTable();
        }

		/// <summary>
		/// Builds a view without XML, so every color comes from the skin defaults.
		/// </summary>
		public CBaseFrequencyDisplayView(CSkin skin, CView parent) 
		{
			m_skin = skin;
			m_parent = parent;
			CreateDefaultColors();
            InitializeResonanceTable();
		}

		/// <summary>
		/// Each color that is still null is looked up under a fixed skin name, with a fallback
		/// Color passed alongside. Colors that are already set are left alone.
		/// </summary>
		protected void CreateDefaultColors() 
		{
			if (m_pointFrameColor == null) 
			{
                m_pointFrameColor = m_skin.GetNamedColor("SpectrumPointFrameColor", Color.Black);
			}
			if (m_pointBackColor == null) 
			{
                m_pointBackColor = m_skin.GetNamedColor("SpectrumPointBackColor", Color.White);
			}
			if (m_axisColor == null) 
			{
                m_axisColor = m_skin.GetNamedColor("SpectrumAxisColor", Color.Black);
			}
			if (m_gridColor == null) 
			{
				m_gridColor = m_skin.GetNamedColor("SpectrumGridColor", Color.DarkGray);
			}
			if (m_lineColor == null) 
			{
				m_lineColor = m_skin.GetNamedColor("SpectrumLineColor", Color.Gray);
			}
			if (m_lineColor2 == null) 
			{
                m_lineColor2 = m_skin.GetNamedColor("SpectrumLineColor2", Color.Gray);
			}
			if (m_backColor == null) 
			{
				m_backColor = m_skin.GetNamedColor("SpectrumBackColor", Color.Silver);
			}
			if (m_frameColor == null) 
			{
				m_frameColor = m_skin.GetNamedColor("SpectrumFrameColor", Color.LightGray);
			}
		}

		/// <summary>
		/// Colors and the text style are passed through the clone's own Skin rather than assigned
		/// directly. Numeric and flag settings are copied by value.
		/// </summary>
		protected override CView CreateClone()  
		{
			CBaseFrequencyDisplayView clone = base.CreateClone() as CBaseFrequencyDisplayView;
			clone.BackColor = clone.Skin.GetNamedColor(BackColor);
			clone.FrameColor = clone.Skin.GetNamedColor(FrameColor);
			clone.LineColor = clone.Skin.GetNamedColor(LineColor);
			clone.LineColor2 = clone.Skin.GetNamedColor(LineColor2);
			clone.GridColor = clone.Skin.GetNamedColor(GridColor);
			clone.AxisColor = clone.Skin.GetNamedColor(AxisColor);
			clone.PointFrameColor = clone.Skin.GetNamedColor(PointFrameColor);
			clone.PointBackColor = clone.Skin.GetNamedColor(PointBackColor);
            clone.AxisTextStyle = clone.Skin.GetStyle(AxisTextStyle);
            clone.MaxResponseDb = MaxResponseDb;
            clone.MinResponseDb = MinResponseDb;
            clone.ShowAxis = ShowAxis;
            clone.YAxisSpacingDb = YAxisSpacingDb;
            clone.YAxisWidth = YAxisWidth;
            clone.XAxisSpacingSemitones = XAxisSpacingSemitones;
			return clone;
		}

        /// <summary>
        /// Empty here; overrides fill m_frequencyResponse for every column and set
        /// m_cutoffFrequencies, and Draw reads both right after this call.
        /// </summary>
        protected virtual void CalculateFrequencyResponse()
        {
        }

		/// <summary>
		/// Writes attributes under the names the XML constructor reads. Colors and the style are
		/// stored by Name and skipped when null, and the numbers are always written. showAxis is
		/// lowercased, giving "true" or "false".
		/// </summary>
		public override XmlElement Save(XmlElement parentElement)
		{
			XmlElement node = base.Save(parentElement);
			if (m_backColor != null) 
			{
				node.SetAttribute("backColor", m_backColor.Name);
			}
			if (m_frameColor != null) 
			{
				node.SetAttribute("frameColor", this.m_frameColor.Name);
			}
			if (m_lineColor != null)
			{
				node.SetAttribute("lineColor", this.m_lineColor.Name);
			}
			if (m_lineColor2 != null)
			{
				node.SetAttribute("lineColor2", this.m_lineColor2.Name);
			}
			if (m_gridColor != null) 
			{
				node.SetAttribute("gridColor", this.m_gridColor.Name);
			}
            if (m_axisColor != null)
            {
                node.SetAttribute("axisColor", this.m_axisColor.Name);
            }
            if (m_pointFrameColor != null)
            {
                node.SetAttribute("pointFrameColor", this.m_pointFrameColor.Name);
            }
            if (m_pointBackColor != null)
            {
                node.SetAttribute("pointBackColor", this.m_pointBackColor.Name);
            }
            if (m_axisTextStyle != null)
            {
                node.SetAttribute("axisTextStyle", this.m_axisTextStyle.Name);
            }
            node.SetAttribute("maxResponseDb", m_maxResponseDb.ToString());
            node.SetAttribute("minResponseDb", m_minResponseDb.ToString());
            node.SetAttribute("ySpacing", m_yAxisSpacingDb.ToString());
            node.SetAttribute("yAxisWidth", m_yAxisWidth.ToString());
            node.SetAttribute("xSpacing", m_xAxisSpacingSemitones.ToString());
            node.SetAttribute("showAxis", m_showAxis.ToString().ToLower());
            return node;
        }

        /// <summary>
        /// A geometric series of 128 values from 0.5 to 100, square-rooted. The increment is
        /// (100/0.5)^(1/127), about 1.0426, so entry 0 is sqrt(0.5), about 0.707, and entry 127 is
        /// about sqrt(100) = 10.
        /// </summary>
        protected void InitializeResonanceTable()
        {
            m_filterResonanceTable = new double[128];
            double maxVal = 100.0;
            double resVal = 0.5;
            double increment = Math.Pow(maxVal / resVal, 1.0 / (128.0 - 1.0));
            for (int i = 0; i < 128; i++)
            {
                m_filterResonanceTable[i] = Math.Sqrt(resVal);
                resVal *= increment;
            }
        }

        /// <summary>
        /// Allocates both per-column arrays and spaces the frequencies geometrically, so equal
        /// pixel steps are equal pitch steps. The span is 10 2/3 octaves, which is 128 semitones,
        /// matching the 0 to 128 semitone grid in Draw. The lowest value is 0.49 / 2^(32/3), about
        /// 0.000301.
        /// </summary>
        protected void InitializeFrequencyTable(int size)
        {
            m_frequencyTable = new double[size];
            m_frequencyResponse = new double[size];
            double maxFrequency = 0.49;
            double minFrequency = maxFrequency / Math.Pow(2.0, 10.0 + 2.0 / 3.0);

            double increment = Math.Pow(maxFrequency / minFrequency, 1.0 / (Convert.ToDouble(size) - 1.0));
            for (int i = 0; i < size; i++)
            {
                m_frequencyTable[i] = minFrequency;
                minFrequency *= increment;
            }
        }
       
		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
            // The plot area is inset one pixel from the control bounds so the frame drawn on
            // outerRectangle is not painted over.
            Rectangle drawRect = Rectangle.FromLTRB(
                m_left + parentLeft + 1,
                m_top + parentTop + 1,
                m_right + parentLeft - 1,
                m_bottom + parentTop - 1);
            Rectangle outerRectangle = Rectangle.FromLTRB(
                m_left + parentLeft,
                m_top + parentTop,
                m_right + parentLeft,
                m_bottom + parentTop);
            // Offset moves both edges right and shrinking Width brings the right edge back, so
            // only the left edge moves, leaving room for labels.
            if (m_axisTextStyle != null && m_yAxisWidth > 0)
            {
                drawRect.Offset(m_yAxisWidth, 0);
                drawRect.Width -= m_yAxisWidth;
            }
            // The table is rebuilt only when the plot width changes, for example after a resize or
            // when the label column appears. Rebuilding also reallocates m_frequencyResponse, so
            // the two arrays stay the same length.
            if (m_frequencyTable == null || m_frequencyTable.Length != drawRect.Width)
            {
                InitializeFrequencyTable(drawRect.Width);
            }
            // Must come after the table rebuild, because overrides read m_frequencyTable and write
            // into m_frequencyResponse sized to the current width.
            CalculateFrequencyResponse();
            Brush backBrush = new SolidBrush(m_backColor.Color);
            Brush pointPlotBackBrush = new SolidBrush(m_pointBackColor.Color);
            Pen framePen = new Pen(m_frameColor.Color);
            Pen pointPlotFramePen = new Pen(m_pointFrameColor.Color);
            Pen plotPen = new Pen(m_lineColor.Color, 2.0f);
            Pen plotPen2 = new Pen(m_lineColor2.Color, 1.0f);
            // Grid and axis lines use alpha 128 so the curve and fill show through them.
            Pen gridPen = new Pen(Color.FromArgb(128, m_gridColor.Color), 1.0f);
            Pen axisPen = new Pen(Color.FromArgb(128, m_axisColor.Color), 2.0f);
            // With a transparent background, both the fill and the outer frame are skipped.
            if (!m_transparentBackground) 
			{
                g.FillRectangle(backBrush, drawRect);
                g.DrawRectangle(framePen, outerRectangle);
            }
            int x = 0;
            int y = 0;

            plotPen.Width = 2.0f;
            gridPen.DashStyle = DashStyle.Dot;
            // Each column gets a thin vertical line from the bottom edge up to just under the
            // curve point, filling the area beneath the curve.
            for (int i = 0; i < drawRect.Width; i++)
            {
                int yNew = GUIHelpers.transformCoordinate(
                    m_frequencyResponse[i],
                    Convert.ToDouble(m_minResponseDb),
                    Convert.ToDouble(m_maxResponseDb),
                    drawRect.Bottom,
                    drawRect.Top); 
                g.DrawLine(plotPen2,
                    drawRect.Left + i,
                    drawRect.Bottom,
                    drawRect.Left + i,
                    yNew - 1);
                // dither the drawing along the pixel line
                if ((i & 1) == 0)
                {
                    // The thick curve only joins even columns. The first even column just seeds x
                    // and y, and each later even column draws from the previous one, so a width of
                    // 7 gives segments 0-2, 2-4 and 4-6.
                    if (i > 0)
                    {
                        g.DrawLine(plotPen,
                            drawRect.Left + x,
                            y,
                            drawRect.Left + i,
                            yNew);
                    }
                    x = i;
                    y = yNew;
                }

            }
            if (m_showAxis)
            {
                // Horizontal lines start at the minimum and step up to the maximum inclusive. With
                // -24 to 24 in steps of 6 there are nine lines. The heavier 0 dB axis line only
                // appears when the step sequence lands exactly on 0.
                int val = m_minResponseDb;
                while (val <= m_maxResponseDb)
                {
                    int loc = GUIHelpers.transformCoordinate(
                        val,
                        m_minResponseDb,
                        m_maxResponseDb,
                        drawRect.Bottom,
                        drawRect.Top);
                    if (val == 0) 
                    {
                        g.DrawLine(axisPen, drawRect.Left, loc, drawRect.Right, loc);
                    }
                    else 
                    {
                        g.DrawLine(gridPen, drawRect.Left, loc, drawRect.Right, loc);
                    }

                    // The lines at the minimum and maximum get no label, so with the defaults the
                    // labels run from -18 to 18.
                    if (val > m_minResponseDb && val < m_maxResponseDb && m_axisTextStyle != null) 
                    {
                        string text = val.ToString();
                        SizeF measuredString = CStyle.MeasureString(g, text, m_axisTextStyle);
                        // Half of the rounded text height, so the label box is centered vertically
                        // on its grid line.
                        int yOffset = Convert.ToInt32(measuredString.Height + 0.5f) >> 1;
                        Rectangle textRectangle = Rectangle.FromLTRB(
                            outerRectangle.Left + 1,
                            loc - yOffset,
                            outerRectangle.Left + m_yAxisWidth,
                            loc + yOffset);
                        CStyle.DrawStringUsingStyle(g, textRectangle, text, m_axisTextStyle);
                    }
                    val += m_yAxisSpacingDb;
                }
                // Semitones 0 to 128 are mapped across the plot width, matching the span of the
                // frequency table. With a step of 12, lines fall at 0, 12, and so on up to 120;
                // 128 itself is excluded.
                for (int semitone = 0; semitone < 128; semitone += m_xAxisSpacingSemitones)
                {
                    int x1 = GUIHelpers.transformCoordinate(semitone, 0, 128, drawRect.Left, drawRect.Right);
                    g.DrawLine(gridPen, x1, drawRect.Top, x1, drawRect.Bottom);
                }
            }
            // Each marker sits on the curve at its column index, so every index must be below the
            // current plot width.
            for (int i = 0; i < m_cutoffFrequencies.Length; i++)
            {
                int cutoffIndex = m_cutoffFrequencies[i];
                int yPoint = GUIHelpers.transformCoordinate(
                    m_frequencyResponse[cutoffIndex],
                    Convert.ToDouble(m_minResponseDb),
                    Convert.ToDouble(m_maxResponseDb),
                    drawRect.Bottom,
                    drawRect.Top);
                Rectangle pointRectangle = Rectangle.FromLTRB(
                    drawRect.Left + cutoffIndex - m_pointRectangeSize,
                    yPoint - m_pointRectangeSize,
                    drawRect.Left + cutoffIndex + m_pointRectangeSize,
                    yPoint + m_pointRectangeSize);
                g.FillRectangle(pointPlotBackBrush, pointRectangle);
                g.DrawRectangle(pointPlotFramePen, pointRectangle);
            }
            // The brushes and pens created above for this single draw are released here.
            backBrush.Dispose();
            pointPlotBackBrush.Dispose();
            framePen.Dispose();
            pointPlotFramePen.Dispose();
            plotPen.Dispose();
            plotPen2.Dispose();
            gridPen.Dispose();
            axisPen.Dispose();
			// The control border is drawn last so it sits on top of the plot.
			base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
