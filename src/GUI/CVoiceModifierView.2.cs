/*
 * Defines a control with five skin-named colours, a text style, a frame line width and a corner
 * radius, plus static helpers that measure and draw a piano keyboard. The XML constructor reads
 * optional attributes, scaling the two integers through the skin, then CreateDefaultColors fills
 * missing line, second line, back and frame colours with the skin's Keyscaler colours; Save writes
 * back every non-null value under the same names. IsUsingColor and IsUsingStyle report whether a
 * given colour or style is referenced, and Draw paints a rounded, framed box only when the four
 * defaulted colours are set. GetPianoRect and DrawPiano use the same white-key widths, so for
 * equal key width and endNote the returned width equals the span DrawPiano's white keys cover.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;


namespace GUIEditor.GUI
{
    class CVoiceModifierView : CControlGroup
    {
        [Category("Colors")]
        [Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }
        private CNamedColor m_lineColor;

        [Category("Colors")]
        [Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor LineColor2
        {
            get { return m_lineColor2; }
            set { m_lineColor2 = value; }
        }
        private CNamedColor m_lineColor2;

        [Category("Colors")]
        [Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }
        private CNamedColor m_backColor;

        [Category("Colors")]
        [Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }
        private CNamedColor m_frameColor;

        [Category("Colors")]
        [Editor(typeof(GUIEditor.PropertyEditors.CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor AxisColor
        {
            get { return m_axisColor; }
            set { m_axisColor = value; }
        }
        private CNamedColor m_axisColor;

        [Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }
        /// <summary>
        /// Null until set; while it is null, Save omits textStyle and IsUsingStyle returns false.
        /// </summary>
        private CStyle m_textStyle = null;

        /// <summary>
        /// Hidden from the property grid and used by XML loading to set the style by name. The
        /// getter reads m_textStyle.Name, so it needs a style to be set, and the setter looks the
        /// name up with the skin's GetStyle.
        /// </summary>
        [Browsable(false)]
        public string TextStyleName
        {
            get { return m_textStyle.Name; }
            set { m_textStyle = m_skin.GetStyle(value); }
        }

        /// <summary>
        /// Stops at the first of the five colour fields that equals the argument; null fields are
        /// skipped, so an unset AxisColor never matches.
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
            if (m_axisColor != null && m_axisColor.Equals(color))
                return true;
            return false;
        }

        public override bool IsUsingStyle(CStyle style)
        {
            // False when no text style is set, whatever style is passed.
            return m_textStyle != null && m_textStyle.Equals(style);
        }

        public int RoundRectRadius
        {
            get { return m_roundRectRadius; }
            set { m_roundRectRadius = value; }
        }
        /// <summary>
        /// Value kept when the XML has no roundRectRadius, and not passed through Scale; the
        /// attribute name here is roundRectRadius, not the roundedRectRadius that CNoiseView uses.
        /// </summary>
        private int m_roundRectRadius = 4;
        public int LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }
        private int m_lineWidth = 2;

        /// <summary>
        /// Sets only the node name; the colours stay null, so Draw skips the box until they are
        /// assigned.
        /// </summary>
        public CVoiceModifierView()
        {
            m_nodeName = "CVoiceModifierView";
        }

        public CVoiceModifierView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, parent)
        {
            m_nodeName = "CVoiceModifierView";
            CreateDefaultColors();
        }

        public CVoiceModifierView(CSkin skin, CLayout layout, CDialog dialog, System.Xml.XmlNode node, CView parent)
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
            if (node.Attributes["axisColor"] != null)
                m_axisColor = m_skin.GetNamedColor(node.Attributes["axisColor"].Value);
            // Goes through the TextStyleName setter so the name is resolved with the skin's
            // GetStyle.
            if (node.Attributes["textStyle"] != null)
                TextStyleName = node.Attributes["textStyle"].Value;
            if (node.Attributes["lineWidth"] != null)
                m_lineWidth = skin.Scale(int.Parse(node.Attributes["lineWidth"].Value), true); 
            if (node.Attributes["roundRectRadius"] != null)
                m_roundRectRadius = skin.Scale(int.Parse(node.Attributes["roundRectRadius"].Value), true); 
            // Runs last so it only fills colours the XML did not name; AxisColor and TextStyle get
            // no default.
            CreateDefaultColors();
        }

        protected void CreateDefaultColors()
        {
            if (m_lineColor == null)
                m_lineColor = m_skin.GetNamedColor("KeyscalerLineColor");
            if (m_lineColor2 == null)
                m_lineColor2 = m_skin.GetNamedColor("KeyscalerLineColor2");
            if (m_backColor == null)
                m_backColor = m_skin.GetNamedColor("KeyscalerBackColor");
            if (m_frameColor == null)
                m_frameColor = m_skin.GetNamedColor("KeyscalerFrameColor");            
        }

        protected override CView CreateClone()
        {
            // Colours are resolved through the clone's skin, TextStyle is the same CStyle object
            // as this view's, and both integers pass through CSkin.PasteProperties.Scale.
            CVoiceModifierView clone = base.CreateClone() as CVoiceModifierView;
            clone.BackColor = clone.Skin.GetNamedColor(this.BackColor);
            clone.FrameColor = clone.Skin.GetNamedColor(this.FrameColor);            
            clone.LineColor = clone.Skin.GetNamedColor(this.LineColor);
            clone.LineColor2 = clone.Skin.GetNamedColor(this.LineColor2);
            clone.TextStyle = this.TextStyle;
            clone.LineWidth = CSkin.PasteProperties.Scale(this.LineWidth);
            clone.RoundRectRadius = CSkin.PasteProperties.Scale(this.RoundRectRadius);
            return clone;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            if (m_backColor != null)
                element.SetAttribute("backColor", m_backColor.Name);
            if (m_frameColor != null)
                element.SetAttribute("frameColor", m_frameColor.Name);
            if (m_lineColor != null)
                element.SetAttribute("lineColor", m_lineColor.Name);
            if (m_lineColor2 != null)
                element.SetAttribute("lineColor2", m_lineColor2.Name);
            if (m_axisColor != null)
                element.SetAttribute("axisColor", m_axisColor.Name);
            if (m_textStyle != null)
                element.SetAttribute("textStyle", m_textStyle.Name);
            // Both integers are always written, unlike the colours and the style, which are
            // skipped when null.
            element.SetAttribute("lineWidth", m_lineWidth.ToString());
            element.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());   
            return element;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // Without all four of these colours only the base border is drawn; AxisColor and
            // TextStyle are not needed here.
            if (m_backColor != null && m_frameColor!= null && m_lineColor != null && m_lineColor2 != null)
            {
                // The box spans Width by Height from the view's left-top offset by the parent's
                // origin, and is always drawn rounded with the same radius on every corner.
                Rectangle clientRect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_left + parentLeft + Width, m_top + parentTop + Height);
                Brush backBrush = new SolidBrush(m_backColor.Color);
                Pen framePen = new Pen(m_frameColor.Color, m_lineWidth);
                Pen linePen = new Pen(m_lineColor.Color, 2);
                Pen linePen2 = new Pen(m_lineColor2.Color, 1);
                GUIHelpers.FillRoundedRectangle(g, clientRect, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);
                GUIHelpers.DrawRoundedRectangle(g, clientRect, framePen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);
            }
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Fills and then outlines a square centred on (X, Y) reaching size pixels each way; X 50,
        /// Y 20 and size 3 give corners (47, 17) and (53, 23).
        /// </summary>
        public static void DrawRectangleAroundPoint(int X, int Y, int size, Graphics g, Pen frameColor, Brush backColor)
        {
            Rectangle keyRect = Rectangle.FromLTRB(X - size, Y - size, X + size, Y + size);
            g.FillRectangle(backColor, keyRect);
            g.DrawRectangle(frameColor, keyRect);
        }

        /// <summary>
        /// Returns the rectangle covered by white keys from note 0 up to and including the first
        /// white key at or above endNote; note that top comes before left in the parameter list.
        /// Each octave has 7 white keys with the first, fourth and last one pixel narrower, hence
        /// keyWidth * 7 - 3 per whole octave.
        /// </summary>
        public static Rectangle GetPianoRect(int top, int left, int keyHeight, int keyWidth, int endNote)
        {
            int[] whiteKeyWidth = new int[7] { keyWidth - 1, keyWidth, keyWidth, keyWidth - 1, keyWidth, keyWidth, keyWidth - 1 };
            int[] whiteKeyNotes = new int[7] { 0, 2, 4, 5, 7, 9, 11 };
            int totalUnitWidth = keyWidth * 7 - 3;
            // Whole octaves below endNote are added at once, then white keys of the last octave
            // until one reaches endNote. keyWidth 10 and endNote 14 give octave 1 and 67, then 9
            // for note 12 and 10 for note 14, which stops the loop, so the width is 86.
            int octave = endNote / 12;
            int totalWidth = totalUnitWidth * octave;
            for (int i = 0; i < 7; i++)
            {
                totalWidth += whiteKeyWidth[i];
                int note = octave * 12 + whiteKeyNotes[i];
                if (note >= endNote)
                    break;
            }
            return Rectangle.FromLTRB(left, top, left + totalWidth, top + keyHeight);
        }

        public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote)
        {
            // Passes -1 as selectedNote; notes start at 0, so no key is highlighted.
            DrawPiano(g, top, left, whiteHeight, blackHeight, whiteKeyWidth, blackKeyWidth, endNote, -1);
        }

        /// <summary>
        /// Draws up to 11 octaves starting at note 0, painting each octave's white keys first and
        /// its black keys after, so the black keys overlay the whites. The key whose note equals
        /// selectedNote is filled gray instead of white or black.
        /// </summary>
        public static void DrawPiano(Graphics g, int top, int left, int whiteHeight, int blackHeight, int whiteKeyWidth, int blackKeyWidth, int endNote, int selectedNote)
        {
            int currentOffset = 0;
            int[] whiteKeyWidth2 = new int[7] { whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1, whiteKeyWidth, whiteKeyWidth, whiteKeyWidth - 1 };
            int[] whiteKeyNotes = new int[7] { 0, 2, 4, 5, 7, 9, 11 };
            // Centre x of each black key relative to the octave start, at the seam after the
            // first, second, fourth, fifth and sixth white keys; the subtracted 1 or 2 matches the
            // narrower whites before them. With whiteKeyWidth 10 the first centre is 9, and with
            // blackKeyWidth 6 that key spans x 6 to 12 from the octave start.
            int[] blackFrets = new int[5] { whiteKeyWidth - 1, whiteKeyWidth * 2 - 1, whiteKeyWidth * 4 - 2, whiteKeyWidth * 5 - 2, whiteKeyWidth * 6 - 2 };
            int[] blackKeyNotes = new int[5] { 1, 3, 6, 8, 10 };
            bool hasReachedEnd = false;
            for (int i = 0; i < 11; i++)
            {
                // Start of this octave, kept because currentOffset moves on as white keys are
                // drawn while the black keys are placed from the octave start.
                int octaveOffset = currentOffset;
                for (int j = 0; j < 7; j++)
                {
                    int note = i * 12 + whiteKeyNotes[j];
                    Rectangle whiteRect = Rectangle.FromLTRB(left + currentOffset, top, left + currentOffset + whiteKeyWidth2[j], top + whiteHeight);
                    if (note == selectedNote)
                        g.FillRectangle(Brushes.Gray, whiteRect);
                    else
                        g.FillRectangle(Brushes.White, whiteRect);
                    g.DrawRectangle(Pens.Black, whiteRect);
                    currentOffset += whiteKeyWidth2[j];
                    // The end test comes after drawing, so the key at or above endNote is itself
                    // drawn.
                    if (note >= endNote)
                    {
                        hasReachedEnd = true;
                        break;
                    }
                }

                // The two black keys between the first three whites use blackFrets and
                // blackKeyNotes indices 0 and 1; the loop below uses indices 2 to 4 through j - 2
                // for the other three.
                for (int j = 1; j < 3; j++)
                {
                    int note = i * 12 + blackKeyNotes[j - 1];
                    Rectangle blackRect = Rectangle.FromLTRB(left + octaveOffset + blackFrets[j - 1] - (blackKeyWidth >> 1), top, left + octaveOffset + blackFrets[j - 1] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
                    if (note == selectedNote)
                        g.FillRectangle(Brushes.Gray, blackRect);
                    else
                        g.FillRectangle(Brushes.Black, blackRect);
                    // After the white loop stops, the black-key loops of that octave still run,
                    // each ending after drawing its first note at or above endNote.
                    if (note >= endNote)
                    {
                        hasReachedEnd = true;
                        break;
                    }
                }
                for (int j = 4; j < 7; j++)
                {
                    Rectangle blackRect = Rectangle.FromLTRB(left + octaveOffset + blackFrets[j - 2] - (blackKeyWidth >> 1), top, left + octaveOffset + blackFrets[j - 2] - (blackKeyWidth >> 1) + blackKeyWidth, top + blackHeight);
                    int note = i * 12 + blackKeyNotes[j - 2];
                    if (note == selectedNote)
                        g.FillRectangle(Brushes.Gray, blackRect);
                    else
                        g.FillRectangle(Brushes.Black, blackRect);
                    if (note >= endNote)
                    {
                        hasReachedEnd = true;
                        break;
                    }
                }
                // Set by any of the three inner loops; ends the octave loop once the last octave
                // has been drawn.
                if (hasReachedEnd)
                    break;
            }
        }
    }
}
