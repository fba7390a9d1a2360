/*
 * Draws and persists an editor preview of a piecewise-linear curve with a piano keyboard drawn
 * beneath it. Colors and key sizes come from constructor arguments or XML attributes,
 * CreateDefaultColors fills whatever is still null, and Save writes the same attribute names the
 * XML constructor reads, so a saved view reloads with the same settings. Draw reads the curve's
 * breakpoints from parameter defaults and sizes the graph to the width GetPianoRect gives. It
 * plots the curve, calls DrawPiano, adds octave lines, labels and point markers, and then resizes
 * the control to the area it painted. GetPianoRect and DrawPiano are static and build the same
 * per-octave table of white key widths, so the graph and the keys line up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace GUIEditor.GUI
{
    class CKeyScalerView : CControlGroup
    {
        private CNamedColor m_lineColor;
        private CNamedColor m_lineColor2;
        private CNamedColor m_pointFrameColor;
        private CNamedColor m_pointBackColor;
        private CNamedColor m_selectedPointBackColor;
        private CNamedColor m_selectedPointFrameColor;
        private CNamedColor m_backColor;
        private CNamedColor m_frameColor;
        private CNamedColor m_octaveSeparatorColor;
        /// <summary>
        /// Rebuilt from scratch on every Draw; each entry holds a breakpoint's X and Y parameter
        /// defaults multiplied by 128.
        /// </summary>
        private List<Point> m_Points = new List<Point>();
        /// <summary>
        /// Half the side of each point marker: with 3, DrawRectangleAroundPoint spans X-3 to X+3
        /// and Y-3 to Y+3.
        /// </summary>
        private int m_PointRectSize = 3;
        /// <summary>
        /// Key sizes are in pixels; the black key sizes only affect DrawPiano, while the white key
        /// width also sets the graph's width through GetPianoRect.
        /// </summary>
        private int m_whiteKeysHeight = 25;
        private int m_blackKeysHeight = 20;
        private int m_WhiteKeysWidth = 8;
        private int m_BlackKeysWidth = 5;
        /// <summary>
        /// When null, Draw paints no octave labels and does not add a label row to the control's
        /// height.
        /// </summary>
        private CStyle m_textStyle = null;

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        [Category("Colors")]
        public CNamedColor LineColor2
        {
            get { return m_lineColor2; }
            set { m_lineColor2 = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor PointFrameColor
        {
            get { return m_pointFrameColor; }
            set { m_pointFrameColor = value; }
        }

        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        [Category("Colors")]
        public CNamedColor PointBackColor
        {
            get { return m_pointBackColor; }
            set { m_pointBackColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor SelectedPointBackColor
        {
            get { return m_selectedPointBackColor; }
            set { m_selectedPointBackColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor SelectedPointFrameColor
        {
            get { return m_selectedPointFrameColor; }
            set { m_selectedPointFrameColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        [Category("Colors")]
        public CNamedColor OctaveSeparatorColor
        {
            get { return m_octaveSeparatorColor; }
            set { m_octaveSeparatorColor = value; }
        }

        [Category("Keyboard")]
        public int WhiteKeysWidth
        {
            get { return m_WhiteKeysWidth; }
            set { m_WhiteKeysWidth = value; }
        }

        [Category("Keyboard")]
        public int WhiteKeysHeight
        {
            get { return m_whiteKeysHeight; }
            set { m_whiteKeysHeight = value; }
        }

        [Category("Keyboard")]
        public int BlackKeysWidth
        {
            get { return m_BlackKeysWidth; }
            set { m_BlackKeysWidth = value; }
        }

        [Category("Keyboard")]
        public int BlackKeysHeight
        {
            get { return m_blackKeysHeight; }
            set { m_blackKeysHeight = value; }
        }

        [Category("Keyboard")]
        [Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }

        /// <summary>
        /// Hidden from the property grid. The setter resolves a name through Skin.GetStyle, and the
        /// XML constructor uses it to load the textStyle attribute.
        /// </summary>
        [Browsable(false)]
        public string TextStyleName
        {
            get { return m_textStyle.Name; }
            set { m_textStyle = Skin.GetStyle(value); }
        }

        /// <summary>
        /// Sets only the node name, so all colors stay null until they are assigned.
        /// </summary>
        public CKeyScalerView()
        {
            m_nodeName = "CKeyScalerView";
        }

        /// <summary>
        /// A new view gets every color from CreateDefaultColors and keeps the field initializers
        /// for key sizes.
        /// </summary>
        public CKeyScalerView(CSkin skin, CView parent)
        {
            m_skin = skin;
            m_nodeName = "CKeyScalerView";
            m_parent = parent;
            CreateDefaultColors();
        }

        /// <summary>
        /// Every attribute is optional, and a missing one keeps its field's initial value. Key
        /// sizes go through Convert.ToInt32, which throws FormatException on text that is not an
        /// integer.
        /// </summary>
        public CKeyScalerView(CSkin skin, XmlNode node, CView parent)
            : base(skin, node, parent)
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
                m_whiteKeysHeight = Convert.ToInt32(node.Attributes["whiteKeysHeight"].Value);
            if (node.Attributes["whiteKeysWidth"] != null)
                m_WhiteKeysWidth = Convert.ToInt32(node.Attributes["whiteKeysWidth"].Value);
            if (node.Attributes["blackKeysHeight"] != null)
                m_blackKeysHeight = Convert.ToInt32(node.Attributes["blackKeysHeight"].Value);
            if (node.Attributes["blackKeysWidth"] != null)
                m_BlackKeysWidth = Convert.ToInt32(node.Attributes["blackKeysWidth"].Value);
            if (node.Attributes["textStyle"] != null)
                TextStyleName = node.Attributes["textStyle"].Value;

            // Runs after the attributes are read, so it only fills the colors the XML did not
            // name.
            CreateDefaultColors();
        }

        /// <summary>
        /// Each null color is fetched from the skin under a fixed name with a fallback Color;
        /// colors that are already set are left alone, so calling it again changes nothing.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_pointBackColor == null)
                m_pointBackColor = m_skin.GetNamedColor("KeyscalerPointBackColor", Color.White);
            if (m_pointFrameColor == null)
                m_pointFrameColor = m_skin.GetNamedColor("KeyscalerPointFrameColor", Color.Black);
            if (m_selectedPointBackColor == null)
                m_selectedPointBackColor = m_skin.GetNamedColor("KeyscalerSelectedPointBackColor", Color.LightGray);
            if (m_selectedPointFrameColor == null)
                m_selectedPointFrameColor = m_skin.GetNamedColor("KeyscalerSelectedPointFrameColor", Color.Black);
            if (m_octaveSeparatorColor == null)
                m_octaveSeparatorColor = m_skin.GetNamedColor("KeyscalerOctaveColor", Color.DarkGray);
            if (m_lineColor == null)
                m_lineColor = m_skin.GetNamedColor("KeyscalerLineColor", Color.Gray);
            if (m_lineColor2 == null)
                m_lineColor2 = m_skin.GetNamedColor("KeyscalerLineColor2", Color.Gray);
            if (m_backColor == null)
                m_backColor = m_skin.GetNamedColor("KeyscalerBackColor", Color.Silver);
            if (m_frameColor == null)
                m_frameColor = m_skin.GetNamedColor("KeyscalerFrameColor", Color.LightGray);
        }

        /// <summary>
        /// Background, frame and both line colors are looked up again in the clone's own skin. The
        /// point, selected-point and octave colors and the text style are assigned straight from
        /// this view.
        /// </summary>
        protected override CView CreateClone()
        {
            CKeyScalerView keyScalerView = base.CreateClone() as CKeyScalerView;
            keyScalerView.BackColor = keyScalerView.Skin.GetNamedColor(this.BackColor);
            keyScalerView.FrameColor = keyScalerView.Skin.GetNamedColor(this.FrameColor);
            keyScalerView.LineColor = keyScalerView.Skin.GetNamedColor(this.LineColor);
            keyScalerView.LineColor2 = keyScalerView.Skin.GetNamedColor(this.LineColor2);
            keyScalerView.BlackKeysHeight = this.BlackKeysHeight;
            keyScalerView.BlackKeysWidth = this.BlackKeysWidth;
            keyScalerView.WhiteKeysHeight = this.WhiteKeysHeight;
            keyScalerView.WhiteKeysWidth = this.WhiteKeysWidth;
            keyScalerView.TextStyle = this.TextStyle;
            keyScalerView.SelectedPointFrameColor = this.SelectedPointFrameColor;
            keyScalerView.SelectedPointBackColor = this.SelectedPointBackColor;
            keyScalerView.PointFrameColor = this.PointFrameColor;
            keyScalerView.PointBackColor = this.PointBackColor;
            keyScalerView.OctaveSeparatorColor = this.OctaveSeparatorColor;
            return keyScalerView;
        }

        /// <summary>
        /// Colors are written by name and skipped when they compare equal to Color.Empty. The text
        /// style is written only when set, and the four key sizes are always written, using the
        /// attribute names the XML constructor reads.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            if (m_backColor.Equals(Color.Empty) == false)
                element.SetAttribute("backColor", m_backColor.Name);
            if (m_frameColor.Equals(Color.Empty) == false)
                element.SetAttribute("frameColor", m_frameColor.Name);
            if (m_lineColor.Equals(Color.Empty) == false)
                element.SetAttribute("lineColor", m_lineColor.Name);
            if (m_lineColor2.Equals(Color.Empty) == false)
                element.SetAttribute("lineColor2", m_lineColor2.Name);
            if (m_octaveSeparatorColor.Equals(Color.Empty) == false)
                element.SetAttribute("octaveSeparatorColor", m_octaveSeparatorColor.Name);
            if (m_pointBackColor.Equals(Color.Empty) == false)
                element.SetAttribute("pointBackColor", m_pointBackColor.Name);
            if (m_pointFrameColor.Equals(Color.Empty) == false)
                element.SetAttribute("pointFrameColor", m_pointFrameColor.Name);
            if (m_selectedPointBackColor.Equals(Color.Empty) == false)
                element.SetAttribute("selectedPointBackColor", m_selectedPointBackColor.Name);
            if (m_selectedPointFrameColor.Equals(Color.Empty) == false)
                element.SetAttribute("selectedPointFrameColor", m_selectedPointFrameColor.Name);
            if (m_textStyle != null) element.SetAttribute("textStyle", m_textStyle.Name);
            element.SetAttribute("whiteKeysHeight", m_whiteKeysHeight.ToString());
            element.SetAttribute("whiteKeysWidth", m_WhiteKeysWidth.ToString());
            element.SetAttribute("blackKeysHeight", m_blackKeysHeight.ToString());
            element.SetAttribute("blackKeysWidth", m_BlackKeysWidth.ToString());
            return element;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            // Only the width and bottom of this rectangle are used. With the default 8-pixel white
            // keys and end note 126 it is 568 wide, which GetPianoRect works out as ten 53-pixel
            // octaves plus 38 pixels for notes 120 to 127.
            Rectangle keyboardRect = GetPianoRect(parentTop + m_top + 129, parentLeft + m_left, m_whiteKeysHeight, m_WhiteKeysWidth, 126);
            // The graph area is inset one pixel inside the frame and is 128 pixels tall, running
            // from m_top+1 to m_top+129.
            Rectangle rect = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, m_left + parentLeft + keyboardRect.Width + 1, m_top + parentTop + 129);
            // The frame covers the graph plus the keyboard: with the defaults, 568+2 = 570 wide
            // and 128+25+3 = 156 tall.
            Rectangle Outer = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_left + parentLeft + rect.Width + 2, m_top + parentTop + rect.Height + m_whiteKeysHeight + 3);
            Brush backBrush = new SolidBrush(m_backColor.Color);
            Brush pointBrush = new SolidBrush(m_pointBackColor.Color);
            Pen pointPen = new Pen(m_pointFrameColor.Color, 1.0f);
            Brush selectedPointBrush = new SolidBrush(m_selectedPointBackColor.Color);
            Pen selectedPointPen = new Pen(m_selectedPointFrameColor.Color, 1.0f);
            Pen framePen = new Pen(m_frameColor.Color);
            Pen linePen = new Pen(m_lineColor.Color, 2);
            Pen linePen2 = new Pen(m_lineColor2.Color, 1.0f);
            Pen Octavepen = new Pen(m_octaveSeparatorColor.Color, 1.0f);

            // Without a parameter group, or below without all of NP, X0 and Y0, only the control
            // border is drawn.
            if (m_parameterGroup == null)
            {
                DrawBorderAroundControl(parentLeft, parentTop, g);
                return;
            }
            CParameter parCount = m_parameterGroup.GetParameter("NP");
            CParameter parY0 = m_parameterGroup.GetParameter("Y0");
            CParameter parX0 = m_parameterGroup.GetParameter("X0");

            if (parCount == null || parY0 == null || parX0 == null)
            {
                DrawBorderAroundControl(parentLeft, parentTop, g);
                return;
            }

            GUI.CParameterMetadata md = GUI.CParameterMetadata.Instance;
            // The point count and the coordinates are taken from parameter default values, not
            // from current values.
            int pointCount = parCount.DefaultValue;
            Octavepen.DashStyle = DashStyle.Dash;

            g.FillRectangle(backBrush, Outer);
            g.DrawRectangle(framePen, Outer);

            int x0index = parX0.Index;
            int y0index = parY0.Index;
            m_Points.Clear();

            // Assumes the X and Y parameters for successive points sit at consecutive indices in
            // the metadata list, starting at X0 and Y0.
            for (int i = 0; i < pointCount; i++)
            {
                int x = md.Parameters[x0index + i].DefaultValue * 128;
                int y = md.Parameters[y0index + i].DefaultValue * 128;
                Point point = Point.Empty;
                point.X = x;
                point.Y = y;
                m_Points.Add(point);
            }
            // Maps the last point's X to 0.984375 of the graph width. With width 568 and a last X
            // of 126 (16128 after scaling), xScale is 559.125/16128, so 12 notes (1536 units) span
            // 53.25 pixels, about one 53-pixel keyboard octave.
            double xScale = 0.984375 * Convert.ToDouble(rect.Width) / Convert.ToDouble(m_Points[pointCount - 1].X);
            // A Y parameter of 127 (16256 units) maps to the full 128-pixel height, and 0 maps to
            // the bottom edge.
            double yScale = Convert.ToDouble(rect.Height) / (127 * 128);
            int curX = Convert.ToInt32(xScale * Convert.ToDouble(m_Points[0].X));
            int curY = Convert.ToInt32(yScale * Convert.ToDouble(m_Points[0].Y));
            // A negative prevX marks that no column has been drawn yet, so the first column gets
            // no connecting segment.
            int prevX = -1;
            int prevY = -1;
            for (int i = 1; i < pointCount; i++)
            {
                int nextX = Convert.ToInt32(xScale * Convert.ToDouble(m_Points[i].X));
                int nextY = Convert.ToInt32(yScale * Convert.ToDouble(m_Points[i].Y));

                // Each segment fills the columns from curX up to nextX-1, and the next segment
                // starts at nextX. If nextX is not to the right of curX, the inner loop does not
                // run and nothing is drawn for that segment.
                int width = nextX - curX;
                int height = nextY - curY;
                double slope = Convert.ToDouble(height) / Convert.ToDouble(width);

                for (int x = 0; x < width; x++)
                {
                    int lX = curX + x;
                    int lY = curY + Convert.ToInt32(slope * Convert.ToDouble(x));
                    // Fills the area under the curve one pixel column at a time with the thin
                    // second line color.
                    g.DrawLine(linePen2, rect.Left + lX, rect.Bottom, rect.Left + lX, rect.Bottom - lY);

                    if (prevX >= 0)
                    {
                        // Joins the previous column's height to this one with the 2-pixel line
                        // pen, which carries the outline across segment boundaries because prevX
                        // and prevY persist between segments.
                        g.DrawLine(linePen, rect.Left + prevX, rect.Bottom - prevY, rect.Left + lX, rect.Bottom - lY);
                    }
                    prevX = lX;
                    prevY = lY;
                }

                curX = nextX;
                curY = nextY;
            }

            // The keyboard starts one pixel below the graph and uses the same left edge and end
            // note 126 as GetPianoRect, so its keys line up under the x scale.
            DrawPiano(g, rect.Bottom + 1, rect.Left, m_whiteKeysHeight, m_blackKeysHeight, m_WhiteKeysWidth, m_BlackKeysWidth, 126);
            int octaveIndex = 0;
            // Shifting by 7 undoes the multiplication by 128 and recovers the last point's X
            // parameter value.
            int lastOctave = m_Points[pointCount - 1].X >> 7;

            // Draws a dashed line every 12 steps below that value: for 126, lines fall at 0, 12,
            // ..., 120, which is 11 lines, each labeled with its number.
            for (; octaveIndex < lastOctave; octaveIndex += 12)
            {
                int octaveX = Convert.ToInt32(xScale * Convert.ToDouble(octaveIndex) * 128);
                g.DrawLine(Octavepen, rect.Left + octaveX, rect.Bottom, rect.Left + octaveX, rect.Top);
                if (m_textStyle != null)
                {
                    int nextOctaveX = Convert.ToInt32(xScale * Convert.ToDouble(octaveIndex + 12) * 128);
                    int height = m_textStyle.FontSize + 2;
                    // Each label cell spans from its octave line to the next one and sits just
                    // under the keyboard, with a height of the style's font size plus 2.
                    Rectangle textRect = Rectangle.FromLTRB(rect.Left + octaveX, keyboardRect.Bottom + 2, rect.Left + nextOctaveX, keyboardRect.Bottom + 1 + height);
                    // The last cell would reach past the frame (for 120 it extends to where 132
                    // would be), so its right edge is pulled back to the frame's right edge.
                    if (textRect.Right > Outer.Right)
                        textRect.Width = Outer.Right - textRect.Left;
                    CStyle.DrawStringUsingStyle(g, textRect, octaveIndex.ToString(), m_textStyle);
                }
            }

            for (int i = 0; i < pointCount; i++)
            {
                int pointX = Convert.ToInt32(xScale * Convert.ToDouble(m_Points[i].X));
                int pointY = Convert.ToInt32(yScale * Convert.ToDouble(m_Points[i].Y));

                // Every point is drawn with the normal point colors.
                DrawRectangleAroundPoint(rect.Left + pointX, rect.Bottom - pointY, m_PointRectSize, g, pointPen, pointBrush);
            }

            // Adds the label row to the size so the control's Width and Height, cast to short,
            // cover everything drawn.
            if (m_textStyle != null)
                Outer.Height += m_textStyle.FontSize + 2;
            this.Width = (short)Outer.Width;
            this.Height = (short)Outer.Height;

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        #region Public members

        /// <summary>
        /// Centers a square of half-size size on (X, Y), filling it first so the frame stays on
        /// top.
        /// </summary>
        public static void DrawRectangleAroundPoint(int X, int Y, int size, Graphics g, Pen frameColor, Brush backColor)
        {
            Rectangle rectangle = Rectangle.FromLTRB(X - size, Y - size, X + size, Y + size);
            g.FillRectangle(backColor, rectangle);
            g.DrawRectangle(frameColor, rectangle);
        }

        /// <summary>
        /// Sums white key widths, which are keyWidth minus one for C, F and B, so an octave is
        /// 7*keyWidth-3 wide. Whole octaves come from endNote/12, and white keys of the last octave
        /// are added up to and including the first one at or above endNote. For endNote 126 with
        /// keyWidth 8, that is 530 plus 7+8+8+7+8, which gives 568.
        /// </summary>
        public static Rectangle GetPianoRect(int top, int left, int keyHeight, int keyWidth, int endNote)
        {
            int[] whiteNoteWidth = new int[7]{keyWidth-1, keyWidth, keyWidth,
                                       keyWidth-1, keyWidth, keyWidth, keyWidth-1};
            int[] whiteNoteNumber = new int[7] { 0, 2, 4, 5, 7, 9, 11 };
            int octaveWidth = keyWidth * 7 - 3;
            int numOctaves = endNote / 12;

            int width = octaveWidth * numOctaves;
            for (int whiteNoteIndex = 0; whiteNoteIndex < 7; whiteNoteIndex++)
            {
                width += whiteNoteWidth[whiteNoteIndex];
                int noteValue = numOctaves * 12 + whiteNoteNumber[whiteNoteIndex];
                if (noteValue >= endNote)
                    break;
            }
            return Rectangle.FromLTRB(left, top, left + width, top + keyHeight);
        }

        /// <summary>
        /// Draws the keyboard with no key highlighted; -1 never equals a note number.
        /// </summary>
        public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote)
        {
            DrawPiano(g, top, left, whiteHeight, blackHeight, whiteKeyWidth, blackKeyWidth, endNote, -1);
        }

        /// <summary>
        /// Draws up to 11 octaves starting at note 0 at the left edge. Each octave's white keys are
        /// drawn first, then its black keys are painted over them. The key equal to selectedNote is
        /// filled gray, and drawing stops after the first note at or above endNote.
        /// </summary>
        public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote, int selectedNote)
        {
            int x = 0;
            int[] whiteNoteWidth = new int[7]{whiteKeyWidth-1, whiteKeyWidth, whiteKeyWidth,
                                       whiteKeyWidth-1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth-1};
            int[] whiteNoteNumber = new int[7] { 0, 2, 4, 5, 7, 9, 11 };
            // These positions are the x offsets of the white key boundaries within an octave. For
            // 8-pixel keys they are 7, 15, 30, 38 and 46, and subtracting half the black key width
            // centers each black key on its boundary: a 5-pixel key at 7 covers 5 to 10.
            int[] blackKeyPosition = new int[5]{whiteKeyWidth-1, 2*whiteKeyWidth-1, 4 * whiteKeyWidth-2,5*whiteKeyWidth-2,
                                         6*whiteKeyWidth-2};
            int[] blackNoteNumber = new int[5] { 1, 3, 6, 8, 10 };
            bool maxNoteReached = false;
            for (int octaveIndex = 0; octaveIndex < 11; octaveIndex++)
            {
                int octaveX = x; //keep track of where this octave starts to draw the black keys
                for (int whiteNoteIndex = 0; whiteNoteIndex < 7; whiteNoteIndex++)
                {
                    int noteValue = octaveIndex * 12 + whiteNoteNumber[whiteNoteIndex];
                    Rectangle whiteKeyRect = Rectangle.FromLTRB(left + x, top, left + x + whiteNoteWidth[whiteNoteIndex], top + whiteHeight);
                    if (noteValue == selectedNote)
                    {
                        g.FillRectangle(Brushes.Gray, whiteKeyRect);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.White, whiteKeyRect);
                    }
                    g.DrawRectangle(Pens.Black, whiteKeyRect);
                    x += whiteNoteWidth[whiteNoteIndex];
                    // The key that reaches endNote is still drawn before the loop stops.
                    if (noteValue >= endNote)
                    {
                        maxNoteReached = true;
                        break;
                    }
                }
                // The first loop draws C# and D#, and the second draws F#, G# and A#. Both loops
                // show selectedNote in gray.
                for (int blackNote = 1; blackNote < 3; blackNote++)
                {
                    int noteValue = octaveIndex * 12 + blackNoteNumber[blackNote - 1];
                    // Offsets are measured from octaveX, the octave's starting x, not from the
                    // running x, because the white keys have already advanced past the octave.
                    Rectangle blackKeyRect = Rectangle.FromLTRB(left + octaveX + blackKeyPosition[blackNote - 1] - (blackKeyWidth >> 1),
                        top,
                        left + octaveX + blackKeyPosition[blackNote - 1] - (blackKeyWidth >> 1) + blackKeyWidth,
                        top + blackHeight);
                    if (noteValue == selectedNote)
                    {
                        g.FillRectangle(Brushes.Gray, blackKeyRect);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.Black, blackKeyRect);
                    }
                    if (noteValue >= endNote)
                    {
                        maxNoteReached = true;
                        break;
                    }
                }
                for (int blackNote = 4; blackNote < 7; blackNote++)
                {
                    // blackNote runs from 4 to 6 here, so the index blackNote-2 picks entries 2 to
                    // 4: F#, G# and A#.
                    Rectangle rect = Rectangle.FromLTRB(left + octaveX + blackKeyPosition[blackNote - 2] - (blackKeyWidth >> 1),
                            top,
                            left + octaveX + blackKeyPosition[blackNote - 2] - (blackKeyWidth >> 1) + blackKeyWidth,
                            top + blackHeight);
                    int noteValue = octaveIndex * 12 + blackNoteNumber[blackNote - 2];
                    if (noteValue == selectedNote)
                    {
                        g.FillRectangle(Brushes.Gray, rect);
                    }
                    else
                    {
                        g.FillRectangle(Brushes.Black, rect);
                    }
                    if (noteValue >= endNote)
                    {
                        maxNoteReached = true;
                        break;
                    }

                }

                // Set when any key reaches endNote. The black keys of that last octave are still
                // drawn up to that point before the outer loop ends.
                if (maxNoteReached) break;
            }
        }

        #endregion
    }
}
