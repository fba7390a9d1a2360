/*
 * Draws a frequency-response graph for an editor view and loads, saves and clones the graph's
 * settings. The XML constructor reads settings from attributes, CreateDefaultColors fills any
 * color still unset from skin-named defaults, and Save writes the same attribute names back. On
 * each Draw the plot rectangle is sized and the per-column frequency table is rebuilt if the width
 * changed. The virtual CalculateFrequencyResponse then fills one response value per pixel column,
 * and the background, filled curve, grid, dB labels and cutoff markers are painted. Subclasses
 * supply the response and optional marker columns through the shared protected arrays.
 */
using System;
using System.Xml;
using System.Drawing;
namespace GUIEditor.GUI
{
    public class CBaseFrequencyDisplayView : CControlGroup
    {
        #region Protected Members
        /// <summary>
        /// Draw maps m_minResponseDb to the plot bottom and m_maxResponseDb to its top, so with the
        /// ±24 defaults a response of 0 dB lands halfway up the plot.
        /// </summary>
        protected int m_maxResponseDb = 24;
        protected int m_minResponseDb = -24;
        /// <summary>
        /// Step of the horizontal dB grid loop in Draw; with the defaults it yields lines at -24,
        /// -18, -12, -6, 0, 6, 12, 18 and 24.
        /// </summary>
        protected int m_yAxisSpacingDb = 6;
        /// <summary>
        /// Step of the vertical grid loop, which walks positions 0 to 127 spread across the plot
        /// width; 12 gives lines at 0, 12, ..., 120, eleven in all.
        /// </summary>
        protected int m_xAxisSpacingSemitones = 12;
        /// <summary>
        /// Pixels taken from the left of the plot for the dB labels, reserved only when an axis
        /// text style is set.
        /// </summary>
        protected int m_yAxisWidth = 16;
        /// <summary>
        /// Half the side of a cutoff marker: Draw spans each marker from the point minus 3 to plus
        /// 3, a 6-pixel square.
        /// </summary>
        protected int m_pointRectangeSize = 3;
        /// <summary>
        /// Draw paints the background only when the back and frame colors are set, and the curve,
        /// grid and markers only when all eight colors are set.
        /// </summary>
        protected CNamedColor m_lineColor = null;
        protected CNamedColor m_lineColor2 = null;
        protected CNamedColor m_backColor = null;
        protected CNamedColor m_frameColor = null;
        protected CNamedColor m_gridColor = null;
        protected CNamedColor m_axisColor = null;
        protected CNamedColor m_pointFrameColor = null;
        protected CNamedColor m_pointBackColor = null;
        /// <summary>
        /// One response value per pixel column of the plot, allocated with m_frequencyTable and
        /// refilled by CalculateFrequencyResponse before every paint.
        /// </summary>
        protected double[] m_frequencyResponse = null;
        /// <summary>
        /// Normalized frequency for each pixel column, spaced geometrically so equal pixel steps
        /// are equal frequency ratios.
        /// </summary>
        protected double[] m_frequencyTable = null;
        /// <summary>
        /// 128 square roots of values spaced geometrically from 0.5 to 100, rebuilt by every
        /// constructor.
        /// </summary>
        protected double[] m_filterResonanceTable = null;
        /// <summary>
        /// Pixel column indices where Draw puts a marker; null means no markers. Each index reads
        /// m_frequencyResponse directly, so it must be below the plot width.
        /// </summary>
        protected int[] m_cutoffFrequencies = null;
        protected CStyle m_axisTextStyle = null;
        /// <summary>
        /// Corner radius for the background fill and frame; the XML constructor passes it through
        /// skin scaling.
        /// </summary>
        private int m_roundRectRadius = 4;
        /// <summary>
        /// Frame pen width, also used as the inset of the plot rectangle on each side; scaled by
        /// the skin in the XML constructor.
        /// </summary>
        private int m_lineWidth = 2;
        /// <summary>
        /// Pixels removed from the bottom of the plot rectangle.
        /// </summary>
        protected int m_textHeight;
        /// <summary>
        /// When false, Draw skips all grid lines and dB labels.
        /// </summary>
        protected bool m_showAxis;
        #endregion

        #region Public Properties
        /// <summary>
        /// Category groups these properties in the property grid; every setter stores the raw value
        /// with no skin scaling.
        /// </summary>
        [System.ComponentModel.Category("Graph")]
        public int LineWidth 
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public int RoundRectRadius
        {
            get { return m_roundRectRadius; }
            set { m_roundRectRadius = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public int TextHeight
        {
            get { return m_textHeight; }
            set { m_textHeight = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public int YAxisWidth
        {
            get { return m_yAxisWidth; }
            set { m_yAxisWidth = value; }
        }

        [System.ComponentModel.Category("Graph")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle AxisTextStyle 
        {
            get { return m_axisTextStyle; }
            set { m_axisTextStyle = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public bool ShowAxis
        {
            get { return m_showAxis; }
            set { m_showAxis = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public int MaxResponseDb
        {
            get { return m_maxResponseDb; }
            set { m_maxResponseDb = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public int MinResponseDb
        {
            get { return m_minResponseDb; }
            set { m_minResponseDb = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public int YAxisSpacingDb
        {
            get { return m_yAxisSpacingDb; }
            set { m_yAxisSpacingDb = value; }
        }

        [System.ComponentModel.Category("Graph")]
        public int XAxisSpacingSemitones
        {
            get { return m_xAxisSpacingSemitones; }
            set { m_xAxisSpacingSemitones = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor PointFrameColor 
        {
            get { return m_pointFrameColor; }
            set { m_pointFrameColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor PointBackColor 
        {
            get { return m_pointBackColor; }
            set { m_pointBackColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor GridColor
        {
            get { return m_gridColor; }
            set { m_gridColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor AxisColor
        {
            get { return m_axisColor; }
            set { m_axisColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor FrameColor 
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor 
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor 
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        [System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor2
        {
            get { return m_lineColor2; }
            set { m_lineColor2 = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves the skin unset, so only the resonance table is built; CreateDefaultColors cannot
        /// run here because it reads from m_skin.
        /// </summary>
        public CBaseFrequencyDisplayView()
            : base()
        {
            InitializeResonanceTable();
        }

        /// <summary>
        /// True if any of the eight colors equals the given one, skipping unset ones; a color used
        /// only as the point frame color still returns true.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if ((m_lineColor != null) && (m_lineColor.Equals(color)))
            {
                return true;
            }

            if ((m_lineColor2 != null) && (m_lineColor2.Equals(color)))
            {
                return true;
            }

            if ((m_backColor != null) && (m_backColor.Equals(color)))
            {
                return true;
            }

            if ((m_frameColor != null) && (m_frameColor.Equals(color)))
            {
                return true;
            }

            if ((m_gridColor != null) && (m_gridColor.Equals(color)))
            {
                return true;
            }

            if ((m_axisColor != null) && (m_axisColor.Equals(color)))
            {
                return true;
            }

            if ((m_pointBackColor != null) && (m_pointBackColor.Equals(color)))
            {
                return true;
            }

            if ((m_pointFrameColor != null) && (m_pointFrameColor.Equals(color)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the axis text style is checked.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if ((m_axisTextStyle != null) && (m_axisTextStyle.Equals(style)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each attribute overrides its field default only when present. Color and style names are
        /// resolved through the skin, and numeric attributes go through Convert.ToInt32 or
        /// int.Parse, which throw on non-numeric text.
        /// </summary>
        public CBaseFrequencyDisplayView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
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
                // yAxisWidth is scaled as it is read, so a missing attribute leaves the default of
                // 16 unscaled.
                m_yAxisWidth = skin.Scale(Convert.ToInt32(node.Attributes["yAxisWidth"].Value), true);
            }

            // Backwards compatibility
            if ((skin.ScaleFactor == 100) &&
                 (m_yAxisWidth == 16) &&
                 m_skin.Name.StartsWith("Default Skin"))
            {
                // At scale factor 100, on a skin whose name starts with "Default Skin", a width of
                // 16, whether default or read, becomes 20.
                m_yAxisWidth = 20;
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
                // bool.Parse accepts "true" or "false" in any letter case and throws on other
                // text.
                m_showAxis = bool.Parse(node.Attributes["showAxis"].Value);
            }

            if (node.Attributes["lineWidth"] != null)
            {
                m_lineWidth = int.Parse(node.Attributes["lineWidth"].Value);
            }

            if (node.Attributes["roundRectRadius"] != null)
            {
                m_roundRectRadius = int.Parse(node.Attributes["roundRectRadius"].Value);
            }

            if (node.Attributes["textHeight"] != null)
            {
                m_textHeight = int.Parse(node.Attributes["textHeight"].Value);
            }

            // These three are scaled after reading, so their defaults are scaled too when the
            // attributes are missing.
            m_lineWidth = m_skin.Scale(m_lineWidth, true);
            m_roundRectRadius = m_skin.Scale(m_roundRectRadius, true);
            m_textHeight = m_skin.Scale(m_textHeight, true);
            // Runs after the attributes so only colors the node did not name get skin defaults.
            CreateDefaultColors();

            InitializeResonanceTable();
        }

        /// <summary>
        /// Builds a view without XML: skin, dialog, parent and layout are stored directly, every
        /// color gets its default, and pixel sizes stay at their unscaled defaults.
        /// </summary>
        public CBaseFrequencyDisplayView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base()
        {
            m_skin = skin;
            m_dialog = dialog;
            m_parent = parent;
            m_layout = layout;
            m_nodeName = "CBaseFrequencyDisplayView";
            CreateDefaultColors();
            InitializeResonanceTable();
        }

        /// <summary>
        /// Each unset color is looked up under a fixed skin color name with a fallback color;
        /// colors already set are kept. m_skin must be set before this runs.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_pointFrameColor == null)
            {
                m_pointFrameColor = m_skin.GetNamedColor("SpectrumPointFrameColor", System.Drawing.Color.Black);
            }

            if (m_pointBackColor == null)
            {
                m_pointBackColor = m_skin.GetNamedColor("SpectrumPointBackColor", System.Drawing.Color.White);
            }

            if (m_axisColor == null)
            {
                m_axisColor = m_skin.GetNamedColor("SpectrumAxisColor", System.Drawing.Color.Black);
            }

            if (m_gridColor == null)
            {
                m_gridColor = m_skin.GetNamedColor("SpectrumGridColor", System.Drawing.Color.DarkGray);
            }

            if (m_lineColor == null)
            {
                m_lineColor = m_skin.GetNamedColor("SpectrumLineColor", System.Drawing.Color.Gray);
            }

            if (m_lineColor2 == null)
            {
                m_lineColor2 = m_skin.GetNamedColor("SpectrumLineColor2", System.Drawing.Color.Gray);
            }

            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("SpectrumBackColor", System.Drawing.Color.Silver);
            }

            if (m_frameColor == null)
            {
                m_frameColor = m_skin.GetNamedColor("SpectrumFrameColor", System.Drawing.Color.LightGray);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Colors and the text style are looked up again in the clone's skin so the copy refers to
        /// that skin's entries. Pixel sizes go through CSkin.PasteProperties.Scale, while the dB
        /// range and spacings are copied unchanged.
        /// </summary>
        protected override CView CreateClone()
        {
            CBaseFrequencyDisplayView newView = base.CreateClone() as CBaseFrequencyDisplayView;
            newView.BackColor = newView.Skin.GetNamedColor(this.BackColor);
            newView.FrameColor = newView.Skin.GetNamedColor(this.FrameColor);
            newView.LineColor = newView.Skin.GetNamedColor(this.LineColor);
            newView.LineColor2 = newView.Skin.GetNamedColor(this.LineColor2);
            newView.GridColor = newView.Skin.GetNamedColor(this.GridColor);
            newView.AxisColor = newView.Skin.GetNamedColor(this.AxisColor);
            newView.PointFrameColor = newView.Skin.GetNamedColor(this.PointFrameColor);
            newView.PointBackColor = newView.Skin.GetNamedColor(this.PointBackColor);
            newView.AxisTextStyle = newView.Skin.GetStyle(this.AxisTextStyle);
            newView.MaxResponseDb = this.MaxResponseDb;
            newView.MinResponseDb = this.MinResponseDb;
            newView.ShowAxis = this.ShowAxis;
            newView.YAxisSpacingDb = this.YAxisSpacingDb;
            newView.YAxisWidth = CSkin.PasteProperties.Scale(this.YAxisWidth);
            newView.XAxisSpacingSemitones = this.XAxisSpacingSemitones;
            newView.LineWidth = CSkin.PasteProperties.Scale(this.LineWidth);
            newView.RoundRectRadius = CSkin.PasteProperties.Scale(this.RoundRectRadius);
            newView.TextHeight = CSkin.PasteProperties.Scale(this.TextHeight);
            return newView;
        }



        /// <summary>
        /// Empty here. Subclasses fill m_frequencyResponse from m_frequencyTable and may set
        /// m_cutoffFrequencies. Draw calls it on every paint after the arrays match the plot width.
        /// </summary>
        protected virtual void CalculateFrequencyResponse()
        {
        }

        /// <summary>
        /// Color and style names are written only when set; the numeric and flag settings are
        /// always written. showAxis is lowercased and reads back through bool.Parse.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement thisElement = base.Save(parentElement);

            if (this.m_backColor != null)
            {
                thisElement.SetAttribute("backColor", m_backColor.Name);
            }

            if (this.m_frameColor != null)
            {
                thisElement.SetAttribute("frameColor", m_frameColor.Name);
            }

            if (this.m_lineColor != null)
            {
                thisElement.SetAttribute("lineColor", m_lineColor.Name);
            }

            if (this.m_lineColor2 != null)
            {
                thisElement.SetAttribute("lineColor2", m_lineColor2.Name);
            }

            if (this.m_gridColor != null)
            {
                thisElement.SetAttribute("gridColor", m_gridColor.Name);
            }

            if (this.m_axisColor != null)
            {
                thisElement.SetAttribute("axisColor", m_axisColor.Name);
            }

            if (this.m_pointFrameColor != null)
            {
                thisElement.SetAttribute("pointFrameColor", m_pointFrameColor.Name);
            }

            if (this.m_pointBackColor != null)
            {
                thisElement.SetAttribute("pointBackColor", m_pointBackColor.Name);
            }

            if (this.m_axisTextStyle != null)
            {
                thisElement.SetAttribute("axisTextStyle", this.m_axisTextStyle.Name);
            }

            thisElement.SetAttribute("lineWidth", this.m_lineWidth.ToString());
            thisElement.SetAttribute("roundRectRadius", this.m_roundRectRadius.ToString());
            thisElement.SetAttribute("maxResponseDb", this.m_maxResponseDb.ToString());
            thisElement.SetAttribute("minResponseDb", this.m_minResponseDb.ToString());
            thisElement.SetAttribute("ySpacing", this.m_yAxisSpacingDb.ToString());
            thisElement.SetAttribute("yAxisWidth", this.m_yAxisWidth.ToString());
            thisElement.SetAttribute("xSpacing", this.m_xAxisSpacingSemitones.ToString());
            thisElement.SetAttribute("showAxis", this.m_showAxis.ToString().ToLower());
            thisElement.SetAttribute("textHeight", this.m_textHeight.ToString());
            return thisElement;
        }
        #endregion

        #region Protected Methods
        protected void InitializeResonanceTable()
        {
            m_filterResonanceTable = new double[128];
            double high = 100.0;
            double low = 0.5;
            // The ratio is the 127th root of 200, so after 127 multiplications low reaches 100.
            // Each entry is stored before multiplying, so entry 0 holds √0.5 ≈ 0.707 and entry 127
            // holds √100 = 10.
            double ratio = Math.Pow(high / low, 1.0 / (16 * 8 - 1));
            for (int i = 0; i < 128; i++)
            {
                m_filterResonanceTable[i] = Math.Sqrt(low);
                low = low * ratio;
            }
        }

        protected void InitializeFrequencyTable(int size)
        {
            // Both arrays get the same size so a column index is valid in each.
            m_frequencyTable = new double[size];
            m_frequencyResponse = new double[size];

            double high = 0.49;
            // The lowest frequency is 10⅔ octaves below 0.49: 0.49 / 2^(32/3) ≈ 0.49 / 1625.5 ≈
            // 0.0003.
            double low = high / Math.Pow(2, 10 + 2 / 3.0);
            // Ratio between neighbouring columns; for 176 columns each step multiplies by
            // 2^((32/3)/175), so the last entry reaches 0.49.
            double ratio = Math.Pow(high / low, 1.0 / Convert.ToDouble((size - 1)));
            for (int i = 0; i < size; i++)
            {
                m_frequencyTable[i] = low;
                low = low * ratio;
            }

        }

        /// <summary>
        /// The border from the base class is drawn last, whatever colors are set; everything else
        /// depends on the colors and the computed response.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, System.Drawing.Graphics g, int scaleFactor)
        {
            int left = m_left + m_margin;
            int top = m_top + m_margin;
            int right = m_right - m_margin;
            int bottom = m_bottom - m_margin;
            int lineInset = m_lineWidth;

            // plotRect is fullRect shrunk by the frame pen width on every side so the curve stays
            // inside the frame.
            Rectangle plotRect = Rectangle.FromLTRB(left + parentLeft + lineInset,
                                                    top + parentTop + lineInset,
                                                    right + parentLeft - lineInset,
                                                    bottom + parentTop - lineInset);

            Rectangle fullRect = Rectangle.FromLTRB(left + parentLeft,
                                                    top + parentTop,
                                                    right + parentLeft,
                                                    bottom + parentTop);

            if ((m_axisTextStyle != null) &&
                (m_yAxisWidth > 0))
            {
                // Reserves the label strip on the left: a 200-pixel control with no margin and
                // lineWidth 2 gives 196 columns, and a 20-pixel axis leaves 176.
                plotRect.Offset(m_yAxisWidth, 0);
                plotRect.Width -= m_yAxisWidth;
            }

            plotRect.Height -= m_textHeight;

            // Initialize the frequencyTable if we need to
            if ((m_frequencyTable == null) ||
                 (m_frequencyTable.Length != plotRect.Width))
            {
                    
                // The loops below index both arrays by plot column, so the tables are rebuilt
                // whenever the width changes.
                this.InitializeFrequencyTable(plotRect.Width);
            }

            // Calculate the frequency response
            this.CalculateFrequencyResponse();

            // Without both back and frame colors, only the base border is drawn.
            if ((this.m_backColor != null) &&
                (this.m_frameColor != null))
            {
                // Create brush to use to fill back
                SolidBrush backBrush = new SolidBrush(this.m_backColor.Color);
                Pen framePen = new Pen(m_frameColor.Color, m_lineWidth);
                GUIHelpers.FillRoundedRectangle(g, fullRect, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
                GUIHelpers.DrawRoundedRectangle(g, fullRect, framePen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);

                if ((m_lineColor != null) &&
                    (m_lineColor2 != null) &&
                    (this.m_gridColor != null) &&
                    (this.m_axisColor != null) &&
                    (this.m_pointBackColor != null) &&
                    (this.m_pointFrameColor != null))
                {
                    // Create brush to use fill cutoff frequencies
                    SolidBrush pointFillColor = new SolidBrush(m_pointBackColor.Color);

                    // Create pen to use when drawing cutoff frequencies
                    Pen pointColor = new Pen(m_pointFrameColor.Color);

                    // Create pen to use for drawing and frame lines
                    Pen lineColor = new Pen(m_lineColor.Color, 2);

                    // Create pen to use for batch mode
                    Pen lineColor2 = new Pen(m_lineColor2.Color, 1);

                    // Create pen to use for drawing grid lines
                    Pen gridColor = new Pen(System.Drawing.Color.FromArgb(128, m_gridColor.Color), 1);

                    // Create pen to use for drawing axis lines
                    Pen axisColor = new Pen(System.Drawing.Color.FromArgb(128, m_axisColor.Color), 2);

                    // Previous even column and its y, used to join the curve two columns at a
                    // time.
                    int lastX = 0;
                    int lastY = 0;

                    lineColor.Width = 2;
                    // Grid lines are dotted; the grid and axis pens use alpha 128, half
                    // transparent.
                    gridColor.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    for (int xAt = 0; xAt < plotRect.Width; xAt++)
                    {
                        // Maps the column's dB value onto the plot height. A 1-pixel vertical line
                        // from the bottom to one pixel above that point fills the area under the
                        // curve with the second line color.
                        int yAt = GUIHelpers.transformCoordinate(m_frequencyResponse[xAt], Convert.ToDouble(m_minResponseDb), Convert.ToDouble(m_maxResponseDb), plotRect.Bottom, plotRect.Top);
                        g.DrawLine(lineColor2, plotRect.Left + xAt, plotRect.Bottom, plotRect.Left + xAt, yAt - 1);

                        // The 2-pixel curve joins even columns only: with 176 columns the points
                        // are 0, 2, ..., 174, and column 175 gets only its fill line.
                        if ((xAt % 2) == 0)
                        {
                            if (xAt > 0)
                            {
                                g.DrawLine(lineColor, plotRect.Left + lastX, lastY, plotRect.Left + xAt, yAt);
                            }

                            lastY = yAt;
                            lastX = xAt;
                        }
                    }

                    if (m_showAxis)
                    {
                        // Draw db grid lines
                        for (int i = m_minResponseDb; i <= m_maxResponseDb; i += m_yAxisSpacingDb)
                        {
                            // The loop starts at the minimum, not at zero: min -20 with step 6
                            // gives -20, -14, -8, -2, 4, ..., so no line falls on 0 dB.
                            int gridY = GUIHelpers.transformCoordinate(i, Convert.ToDouble(m_minResponseDb), Convert.ToDouble(m_maxResponseDb), plotRect.Bottom, plotRect.Top);
                            if (i == 0)
                            {
                                // The 0 dB line uses the 2-pixel axis pen; all other dB lines use
                                // the dotted grid pen.
                                g.DrawLine(axisColor, plotRect.Left, gridY, plotRect.Right, gridY);
                            }
                            else
                            {
                                g.DrawLine(gridColor, plotRect.Left, gridY, plotRect.Right, gridY);
                            }

                            // The end values are not labelled, so the ±24 defaults with step 6
                            // give seven labels, -18 through 18.
                            if ((i > m_minResponseDb) &&
                                (i < m_maxResponseDb) &&
                                (m_axisTextStyle != null))
                            {
                                string text = i.ToString();
                                SizeF size = CStyle.MeasureString(g, text, m_axisTextStyle);
                                // Rounds the measured text height and halves it: a height of 13.2
                                // becomes 14, so the label box spans 7 pixels above and below the
                                // grid line.
                                int yHalfTextHeight = Convert.ToInt32(size.Height + 0.5f) >> 1;
                                // The label box runs from just inside fullRect's left edge across
                                // the yAxisWidth strip reserved earlier, to the left of the plot.
                                Rectangle rect = Rectangle.FromLTRB(fullRect.Left+1, gridY - yHalfTextHeight, fullRect.Left + m_yAxisWidth, gridY + yHalfTextHeight);
                                CStyle.DrawStringUsingStyle(g, rect, text, text, m_axisTextStyle, 1, true, eHorizontalTextAlignment.kCenterText, eVerticalTextAlignment.kCenterTextVertical);
                            }
                        }

                        // Draw the frequency grid lines
                        for (int i = 0; i < 128; i += m_xAxisSpacingSemitones)
                        {
                            // Positions 0 to 128 span the plot from left to right, so with 176
                            // columns position 12 lands about 16.5 pixels in from the left.
                            int gridX = GUIHelpers.transformCoordinateInt(i, 0, 128, plotRect.Left, plotRect.Right);
                            g.DrawLine(gridColor, gridX, plotRect.Top, gridX, plotRect.Bottom);
                        }
                    }

                    // Draw the cutoff frequencies of any of the filters
                    if (m_cutoffFrequencies != null)
                    {
                        for (int i = 0; i < m_cutoffFrequencies.Length; i++)
                        {
                            int xValue = m_cutoffFrequencies[i];
                            // The marker sits on the curve at the response value of its column.
                            int yValue = GUIHelpers.transformCoordinate(m_frequencyResponse[xValue], Convert.ToDouble(m_minResponseDb), Convert.ToDouble(m_maxResponseDb), plotRect.Bottom, plotRect.Top);
                            Rectangle pointRect = Rectangle.FromLTRB(plotRect.Left + xValue - m_pointRectangeSize, yValue - m_pointRectangeSize, plotRect.Left + xValue + m_pointRectangeSize, yValue + m_pointRectangeSize);
                            g.FillRectangle(pointFillColor, pointRect);
                            g.DrawRectangle(pointColor, pointRect);
                        }
                    }

                    // All pens and brushes created for this paint are disposed before returning.
                    pointFillColor.Dispose();
                    pointColor.Dispose();
                    lineColor.Dispose();
                    lineColor2.Dispose();
                    gridColor.Dispose();
                    axisColor.Dispose();
                }

                backBrush.Dispose();
                framePen.Dispose();
            }

            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }
        #endregion
    }
}
