/*
 * Holds the editor-side settings of a keyboard-scaling control (nine named colors, a text style,
 * four key sizes and four macro-driven sizes) and moves them between XML, clones and the property
 * grid. The XML constructor reads each attribute only if present and then calls
 * CreateDefaultColors, so only colors left unset receive skin defaults; Save writes the same
 * attribute names back. Draw renders a preview inside the control's margins: a rounded background
 * and frame, a ramp graph with per-column fill lines, and a ten-by-ten grid, leaving a strip at
 * the bottom the height of the white keys. The static helpers measure and draw a piano keyboard up
 * to a given note number, optionally highlighting one note.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    class CKeyScalerView : CControlGroup
    {
        #region Properties
        [Category("Macros")]
        [Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }

        [Category("Macros")]
        [Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable GraphLineWidth
        {
            get { return m_graphLineWidth; }
            set { m_graphLineWidth = value; }
        }

        [Category("Macros")]
        [Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable RoundRectRadius
        {
            get { return m_roundRectRadius; }
            set { m_roundRectRadius = value; }
        }

        [Category("Macros")]
        [Editor(typeof(CMacroVariablePropertyEditor), typeof(UITypeEditor))]
        public CMacroVariable PointRectSize
        {
            get { return m_pointRectSize; }
            set { m_pointRectSize = value; }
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
        public CNamedColor SelectedPointBackColor
        {
            get { return m_selectedPointBackColor; }
            set { m_selectedPointBackColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor SelectedPointFrameColor
        {
            get { return m_selectedPointFrameColor; }
            set { m_selectedPointFrameColor = value; }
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
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor OctaveSeparatorColor
        {
            get { return m_octaveSeparatorColor; }
            set { m_octaveSeparatorColor = value; }
        }

        /// <summary>
        /// Reads and writes m_whiteKeysHeight, so text height and white key height are the same
        /// value; Draw reserves this height below the plot.
        /// </summary>
        public int TextHeight
        {
            get { return m_whiteKeysHeight; }
            set { m_whiteKeysHeight = value; }
        }

        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }

        /// <summary>
        /// Hidden from the property grid; the setter resolves the name through the skin, which is
        /// how the XML constructor restores the style from its name.
        /// </summary>
        [Browsable(false)]
        public string TextStyleName
        {
            get { return m_textStyle.Name; }
            set { m_textStyle = Skin.GetStyle(value); }
        }
        #endregion
        #region Members
        private CNamedColor m_lineColor = null;
        private CNamedColor m_lineColor2 = null;
        private CNamedColor m_pointFrameColor = null;
        private CNamedColor m_pointBackColor = null;
        private CNamedColor m_selectedPointBackColor = null;
        private CNamedColor m_selectedPointFrameColor = null;
        private CNamedColor m_backColor = null;
        private CNamedColor m_frameColor = null;
        private CNamedColor m_octaveSeparatorColor = null;
        private List<Point> m_Points = new List<Point>();
        private CStyle m_textStyle = null;
        /// <summary>
        /// These defaults stay as given when the XML has no size attribute; sizes that are read
        /// from XML pass through skin.Scale first.
        /// </summary>
        private int m_whiteKeysHeight = 25;
        private int m_blackKeysHeight = 20;
        private int m_WhiteKeyWidth = 8;
        private int m_BlackKeyWidth = 5;

        private CMacroVariable m_pointRectSize = null;
        private CMacroVariable m_graphLineWidth = null;
        private CMacroVariable m_lineWidth = null;
        private CMacroVariable m_roundRectRadius = null;
        #endregion
        #region Accessors

        /// <summary>
        /// Checks all nine color fields in turn, skipping null ones, and returns true on the first
        /// match.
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

            if (m_octaveSeparatorColor != null && m_octaveSeparatorColor.Equals(color))
                return true;

            if (m_pointBackColor != null && m_pointBackColor.Equals(color))
                return true;

            if (m_pointFrameColor != null && m_pointFrameColor.Equals(color))
                return true;

            if (m_selectedPointBackColor != null && m_selectedPointBackColor.Equals(color))
                return true;

            if (m_selectedPointFrameColor != null && m_selectedPointFrameColor.Equals(color))
                return true;

            return false;
        }

        public override bool IsUsingStyle(CStyle style)
        {
            if (m_textStyle != null && m_textStyle.Equals(style))
                return true;

            return false;
        }
        #endregion
        #region Construction

        /// <summary>
        /// No skin is available here, so CreateDefaultColors is not called and the colors stay null
        /// until assigned; Draw then skips everything but the border.
        /// </summary>
        public CKeyScalerView()
        {
            m_nodeName = "CKeyScalerView";
        }

        /// <summary>
        /// A newly created view starts with every color taken from the skin's default named colors.
        /// </summary>
        public CKeyScalerView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CKeyScalerView";

            CreateDefaultColors();
        }

        /// <summary>
        /// Each color or size is read only when its attribute exists, so fields keep their defaults
        /// otherwise; a non-numeric size makes Convert.ToInt32 throw.
        /// </summary>
        public CKeyScalerView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            if (node.Attributes["lineColor"] != null)
                m_lineColor = m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
            if (node.Attributes["lineColor2"] != null)
                m_lineColor2 = m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
            if (node.Attributes["backColor"] != null)
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
            if (node.Attributes["frameColor"] != null)
                m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
            if (node.Attributes["octaveSeparatorColor"] != null)
                m_octaveSeparatorColor = m_skin.GetNamedColor(node.Attributes["octaveSeparatorColor"].Value);

            if (node.Attributes["pointBackColor"] != null)
                m_pointBackColor = m_skin.GetNamedColor(node.Attributes["pointBackColor"].Value);
            if (node.Attributes["pointFrameColor"] != null)
                m_pointFrameColor = m_skin.GetNamedColor(node.Attributes["pointFrameColor"].Value);
            if (node.Attributes["selectedPointBackColor"] != null)
                m_selectedPointBackColor = m_skin.GetNamedColor(node.Attributes["selectedPointBackColor"].Value);
            if (node.Attributes["selectedPointFrameColor"] != null)
                m_selectedPointFrameColor = m_skin.GetNamedColor(node.Attributes["selectedPointFrameColor"].Value);

            if (node.Attributes["whiteKeysHeight"] != null)
                m_whiteKeysHeight = skin.Scale(Convert.ToInt32(node.Attributes["whiteKeysHeight"].Value), true);

            if (node.Attributes["whiteKeysWidth"] != null)
                m_WhiteKeyWidth = skin.Scale(Convert.ToInt32(node.Attributes["whiteKeysWidth"].Value), true);

            if (node.Attributes["blackKeysHeight"] != null)
                m_blackKeysHeight = skin.Scale(Convert.ToInt32(node.Attributes["blackKeysHeight"].Value), true);

            if (node.Attributes["blackKeysWidth"] != null)
                m_BlackKeyWidth = skin.Scale(Convert.ToInt32(node.Attributes["blackKeysWidth"].Value), true);

            // Assigning through the property makes the skin resolve the style name.
            if (node.Attributes["textStyle"] != null)
                TextStyleName = node.Attributes["textStyle"].Value;

            // The attribute names used here must match those that Save passes to
            // SaveMacroVariable, or a saved value will not load back.
            m_lineWidth = LoadMacroVariable(node, "lineWidth", "LineWidth", 2);
            m_graphLineWidth = LoadMacroVariable(node, "graphLineWidth", "GraphLineWidth", 2);
            m_roundRectRadius = LoadMacroVariable(node, "roundRectRadius", "RoundRectRadius", 4);
            m_pointRectSize = LoadMacroVariable(node, "pointRectSize", "PointRectSize", 4);

            // Runs after all attributes are read, so it fills in only the colors the XML left out.
            CreateDefaultColors();
        }

        /// <summary>
        /// Fills each still-null color from a named skin color and leaves colors already set alone;
        /// both the point background and the control background default to "KeyscalerBackColor".
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_pointBackColor == null)
                m_pointBackColor = m_skin.GetNamedColor("KeyscalerBackColor");
            if (m_pointFrameColor == null)
                m_pointFrameColor = m_skin.GetNamedColor("KeyscalerPointFrameColor");
            if (m_selectedPointBackColor == null)
                m_selectedPointBackColor = m_skin.GetNamedColor("KeyscalerSelectedPointBackColor");
            if (m_selectedPointFrameColor == null)
                m_selectedPointFrameColor = m_skin.GetNamedColor("KeyscalerSelectedPointFrameColor");
            if (m_octaveSeparatorColor == null)
                m_octaveSeparatorColor = m_skin.GetNamedColor("KeyscalerOctaveColor");

            if (m_lineColor == null)
                m_lineColor = m_skin.GetNamedColor("KeyscalerLineColor");
            if (m_lineColor2 == null)
                m_lineColor2 = m_skin.GetNamedColor("KeyscalerLineColor2");
            if (m_backColor == null)
                m_backColor = m_skin.GetNamedColor("KeyscalerBackColor");
            if (m_frameColor == null)
                m_frameColor = m_skin.GetNamedColor("KeyscalerFrameColor");
        }

        /// <summary>
        /// The background, frame and both line colors are looked up again through the clone's own
        /// skin, while the other colors, the text style and two of the macros are assigned as is.
        /// </summary>
        protected override CView CreateClone()
        {
            CKeyScalerView view = base.CreateClone() as CKeyScalerView;
            view.BackColor = view.Skin.GetNamedColor(this.BackColor);
            view.FrameColor = view.Skin.GetNamedColor(this.FrameColor);
            view.LineColor = view.Skin.GetNamedColor(this.LineColor);
            view.LineColor2 = view.Skin.GetNamedColor(this.LineColor2);
            // The text height, which is the white key height, is rescaled by the paste scale
            // instead of being copied unchanged.
            view.TextHeight = CSkin.PasteProperties.Scale(this.TextHeight);
            view.TextStyle = this.TextStyle;
            view.SelectedPointFrameColor = this.SelectedPointFrameColor;
            view.SelectedPointBackColor = this.SelectedPointBackColor;
            view.PointFrameColor = this.PointFrameColor;
            view.PointBackColor = this.PointBackColor;
            view.OctaveSeparatorColor = this.OctaveSeparatorColor;

            view.LineWidth = this.LineWidth;
            view.RoundRectRadius = this.RoundRectRadius;
            return view;
        }

        /// <summary>
        /// Saves the data for this view in an XML element
        /// </summary>
        /// <param name="parentElement">The XML element to which this data should be added.</param>
        public override XmlElement Save(XmlElement parentElement)
        {
            // The color fields are dereferenced here without null checks; the constructors that
            // take a skin fill them through CreateDefaultColors.
            XmlElement node = base.Save(parentElement);

            if (!m_backColor.Equals(Color.Empty))
                node.SetAttribute("backColor", m_backColor.Name);
            if (!m_frameColor.Equals(Color.Empty))
                node.SetAttribute("frameColor", m_frameColor.Name);
            if (!m_lineColor.Equals(Color.Empty))
                node.SetAttribute("lineColor", m_lineColor.Name);
            if (!m_lineColor2.Equals(Color.Empty))
                node.SetAttribute("lineColor2", m_lineColor2.Name);
            if (!m_octaveSeparatorColor.Equals(Color.Empty))
                node.SetAttribute("octaveSeparatorColor", m_octaveSeparatorColor.Name);

            if (!m_pointBackColor.Equals(Color.Empty))
                node.SetAttribute("pointBackColor", m_pointBackColor.Name);
            if (!m_pointFrameColor.Equals(Color.Empty))
                node.SetAttribute("pointFrameColor", m_pointFrameColor.Name);

            if (!m_selectedPointBackColor.Equals(Color.Empty))
                node.SetAttribute("selectedPointBackColor", m_selectedPointBackColor.Name);
            if (!m_selectedPointFrameColor.Equals(Color.Empty))
                node.SetAttribute("selectedPointFrameColor", m_selectedPointFrameColor.Name);

            if (m_textStyle != null)
                node.SetAttribute("textStyle", m_textStyle.Name);

            // Key sizes are written every time, as the values currently stored, unlike the colors
            // and style, which are written only when set.
            node.SetAttribute("whiteKeysHeight", m_whiteKeysHeight.ToString());
            node.SetAttribute("whiteKeysWidth", m_WhiteKeyWidth.ToString());
            node.SetAttribute("blackKeysHeight", m_blackKeysHeight.ToString());
            node.SetAttribute("blackKeysWidth", m_BlackKeyWidth.ToString());

            // Written under the same attribute names that the XML constructor loads.
            SaveMacroVariable(node, "lineWidth", m_lineWidth);
            SaveMacroVariable(node, "graphLineWidth", m_graphLineWidth);
            SaveMacroVariable(node, "roundRectRadius", m_roundRectRadius);
            SaveMacroVariable(node, "pointRectSize", m_pointRectSize);

            return node;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Draws the control as it appears in the GUI editor.
        /// </summary>
        /// <param name="g">The render device</param>
        /// <param name="scaleFactor">The scale factor of the skin</param>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // Only these four colors are checked; the point, selected-point and separator colors
            // are used inside without a null check. The border call at the end runs either way.
            if (m_backColor != null && m_frameColor != null && m_lineColor != null && m_lineColor2 != null)
            {
                int left = m_left + m_margin;
                int top = m_top + m_margin;
                int right = m_right - m_margin;
                int bottom = m_bottom - m_margin;

                // Each macro is resolved to an integer, with 2 passed as the fallback for all
                // three.
                int lineWidth = CMacroVariable.GetMacroValueInt(m_lineWidth, 2);
                int roundRectRadius = CMacroVariable.GetMacroValueInt(m_roundRectRadius, 2);
                int graphLineWidth = CMacroVariable.GetMacroValueInt(m_graphLineWidth, 2);

                Rectangle backRect = Rectangle.FromLTRB(left + parentLeft, top + parentTop, right + parentLeft, bottom + parentTop);
                // The plot is inset by the line width on the left, top and right, and at the
                // bottom leaves two line widths plus the white key height; with a back rectangle
                // from 0 to 100, a line width of 2 and keys of height 25, the plot runs from 2 to
                // 71.
                Rectangle plotRect = Rectangle.FromLTRB(backRect.Left + lineWidth, backRect.Top + lineWidth, backRect.Right - lineWidth, backRect.Bottom - (2 * lineWidth) - m_whiteKeysHeight);

                // GDI brushes and pens are created on each draw and disposed at the end of this
                // block.
                Brush backBrush = new SolidBrush(m_backColor.Color);
                Brush pointBackBrush = new SolidBrush(m_pointBackColor.Color);
                Pen pointFramePen = new Pen(m_pointFrameColor.Color, 1);
                Brush selectedPointBackBrush = new SolidBrush(m_selectedPointBackColor.Color);
                Pen selectedPointFramePen = new Pen(m_selectedPointFrameColor.Color, 1);
                Pen framePen = new Pen(m_frameColor.Color, (float)lineWidth);
                Pen linePen = new Pen(m_lineColor.Color, (float)graphLineWidth);
                Pen linePen2 = new Pen(m_lineColor2.Color, 1);
                Pen octaveSeparatorPen = new Pen(m_octaveSeparatorColor.Color, 1);

                // One graph column per pixel of plot width.
                int numXPoints = plotRect.Width;
                int numYPoints = plotRect.Height;

                float xStep = 0;
                float yStep = 0;
                
                DrawBorderAroundControl(parentLeft, parentTop, g);

                GUIHelpers.FillRoundedRectangle(g, backRect, backBrush, roundRectRadius, roundRectRadius, roundRectRadius, roundRectRadius);
                GUIHelpers.DrawRoundedRectangle(g, backRect, framePen, roundRectRadius, roundRectRadius, roundRectRadius, roundRectRadius, lineWidth);

                for (int i = 0; i < numXPoints; ++i)
                {
                    float x = plotRect.Left + i;
                    float y = plotRect.Bottom;

                    // Converts i/numXPoints from the range 0..1 to the range Bottom..Top; the
                    // float conversion matters because integer division would make 50/100 equal 0
                    // and flatten the graph.
                    float z = GUIHelpers.transformCoordinateFloat(Convert.ToSingle(i) / Convert.ToSingle(numXPoints), 0, 1, plotRect.Bottom, plotRect.Top);

                    // A thin fill line runs from the plot bottom up to the graph value in each
                    // column.
                    g.DrawLine(linePen2, x, y, x, z);

                    // The first column has no earlier point, so the thick graph segment starts at
                    // the second column, using the previous point kept in xStep and yStep.
                    if (i > 0)
                    {
                        g.DrawLine(linePen, xStep, yStep, x, z);
                    }

                    xStep = x;
                    yStep = z;
                }

                // i from 1 to 9 places lines at each tenth, giving nine vertical and nine
                // horizontal lines, which split the plot into a ten-by-ten grid.
                for (int i = 1; i < 10; ++i)
                {
                    float x = GUIHelpers.transformCoordinateFloat(Convert.ToSingle(i) * 0.1f, 0, 1, plotRect.Left, plotRect.Right);
                    float y = GUIHelpers.transformCoordinateFloat(Convert.ToSingle(i) * 0.1f, 0, 1, plotRect.Top, plotRect.Bottom);

                    g.DrawLine(octaveSeparatorPen, x, plotRect.Top, x, plotRect.Bottom);
                    g.DrawLine(octaveSeparatorPen, plotRect.Left, y, plotRect.Right, y);
                }

                backBrush.Dispose();
                pointBackBrush.Dispose();
                pointFramePen.Dispose();
                selectedPointBackBrush.Dispose();
                selectedPointFramePen.Dispose();
                framePen.Dispose();
                linePen.Dispose();
                linePen2.Dispose();
                octaveSeparatorPen.Dispose();
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        public static void DrawRectangleAroundPoint(int X, int Y, int size, Graphics g, Pen frameColor, Brush backColor)
        {
            // size is a half-width, so the square is 2*size on a side: size 4 at (10,10) covers
            // 6..14; the fill comes before the frame so the frame stays visible.
            Rectangle r = Rectangle.FromLTRB(X - size, Y - size, X + size, Y + size);
            g.FillRectangle(backColor, r);
            g.DrawRectangle(frameColor, r);
        }

        /// <summary>
        /// Width is the number of full octaves times the octave width, plus white keys of the next
        /// octave up to and including the first one at or above endNote; note that top comes before
        /// left in the parameters.
        /// </summary>
        public static Rectangle GetPianoRect(int top, int left, int keyHeight, int keyWidth, int endNote)
        {
            // 7 white keys per octave
            // 5 black keys per octave
            int[] whiteKeySizes = { keyWidth - 1, keyWidth, keyWidth,
                                          keyWidth - 1, keyWidth, keyWidth, keyWidth - 1};
            // Semitone offset of each of the seven white keys within an octave.
            int[] semitoneNumbers = { 0, 2, 4, 5, 7, 9, 11 };

            int outputWidth = 0;
            // Equals the sum of whiteKeySizes, since three of its seven keys are one pixel
            // narrower: with keyWidth 8, 53.
            int octaveWidth = (keyWidth * 7) - 3;
            int octaves = endNote / 12;
            int width = octaveWidth * octaves;

            for (int j = 0; j < 7; ++j)
            {
                // With keyWidth 8 and endNote 14: one octave gives 53, C adds 7 (12 < 14), D adds
                // 8 and stops (14 >= 14), so the width is 68.
                width += whiteKeySizes[j];
                if ((octaves * 12) + semitoneNumbers[j] >= endNote)
                    break;
            }

            Rectangle rect = Rectangle.FromLTRB(left, top, left + width, top + keyHeight);

            return rect;
        }

        public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote)
        {
            // Passes -1 as the selected note; every note number in the loops is zero or more, so
            // no key is highlighted.
            DrawPiano(g, top, left, whiteHeight, blackHeight, whiteKeyWidth, blackKeyWidth, endNote, -1);
        }

        public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote, int selectedNote)
        {
            // Running x offset of the next white key from left, carried across octaves.
            int keyPos = 0;

            // 7 white keys per octave
            // 5 black keys per octave

            int[] whiteKeySizes = { whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth,
                                      whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1};
            int[] semitoneNumbers = { 0, 2, 4, 5, 7, 9, 11 };

            // Distance from the octave start to each white-key boundary where a black key sits,
            // taken from cumulative whiteKeySizes: after C is k-1, after D 2k-1, after F 4k-2,
            // after G 5k-2, after A 6k-2.
            int[] blackKeysOffsetPerOctave = { whiteKeyWidth - 1, (2 * whiteKeyWidth) - 1, (4 * whiteKeyWidth) - 2, 
                                               (5 * whiteKeyWidth) - 2, (6 * whiteKeyWidth) - 2 };

            // Semitone offsets of the five black keys within an octave; the first two go with the
            // C-D-E group, the last three with the F-G-A-B group.
            int[] flatAndSharpNumbers = { 1, 3, 6, 8, 10 };

            bool finish = false;

            // At most 11 octaves are drawn; a larger endNote draws all 11.
            for (int i = 0; i < 11; ++i) // Number of octaves
            {
                // Draw the white keys
                int pos = keyPos;
                for (int j = 0; j < 7; ++j)
                {
                    int number = i * 12 + semitoneNumbers[j];
                    Rectangle r = Rectangle.FromLTRB(left + keyPos, top, left + keyPos + whiteKeySizes[j], top + whiteHeight);

                    if (number == selectedNote)
                    {
                        g.FillRectangle(Brushes.Gray, r);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.White, r);
                    }
                    g.DrawRectangle(Pens.Black, r);
                    keyPos += whiteKeySizes[j];
                    // The white loop stops after drawing the first white key at or above endNote;
                    // for endNote 1, both C and D are drawn before stopping.
                    if (number >= endNote)
                    { 
                        finish = true;  // Don't draw any more
                        break;
                    }
                }

                // Draw black notes 
                for (int j = 1; j < 3; ++j)
                {
                    // The first black-key loop covers the two keys in the C-D-E group (indices 0
                    // and 1); a key above endNote is skipped, and one equal to it is drawn and
                    // then ends drawing. With endNote 2, C sharp (1) is drawn and D sharp (3) is
                    // not.
                    int number = (i * 12) + flatAndSharpNumbers[j - 1];
                    if (number > endNote)
                    {
                        break;
                    }
                    // The black key is centered on the white-key boundary by subtracting half its
                    // width: with white width 8 and black width 5, the first black key spans pos+5
                    // to pos+10.
                    Rectangle r = Rectangle.FromLTRB(left + pos + blackKeysOffsetPerOctave[j - 1] - (blackKeyWidth  >> 1), top, left + pos + blackKeysOffsetPerOctave[j - 1] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
                    if (number == selectedNote)
                    {
                        g.FillRectangle(Brushes.Gray, r);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.Black, r);
                    }
                    if (number >= endNote)
                    {
                        finish = true;  // Don't draw any more
                        break;
                    }
                }
                for (int j = 4; j < 7; ++j)
                {
                    // The second loop covers the three keys in the F-G-A-B group, so j-2 maps j
                    // from 4 to 6 onto array indices 2 to 4.
                    int number = (i * 12) + flatAndSharpNumbers[j - 2];
                    if (number > endNote)
                    {
                        break;
                    }
                    Rectangle r = Rectangle.FromLTRB(left + pos + blackKeysOffsetPerOctave[j - 2] - (blackKeyWidth >> 1), top, left + pos + blackKeysOffsetPerOctave[j - 2] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
                    if (number == selectedNote)
                    {
                        g.FillRectangle(Brushes.Gray, r);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.Black, r);
                    }
                    if (number >= endNote)
                    {
                        finish = true;  // Don't draw any more
                        break;
                    }
                }

                // The octave loop ends only after the octave holding endNote has had its black
                // keys drawn over its white keys.
                if (finish)
                    break;
            }
        }
        #endregion
    }
}
