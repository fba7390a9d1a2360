/*
 * Defines an editor view for an arpeggiator control. It reads its colors, text style and pixel
 * sizes from a layout XML node, paints a static preview, and writes itself back out. Construction
 * first fills fields from node attributes through the skin, then CreateDefaultColors supplies skin
 * colors for those still null. Draw lays out a velocity grid above a stack of labeled note rows
 * and fills them from fixed sample step data held in local arrays. Save, CreateClone and the
 * Objective-C code generation methods each read the same fields separately.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    public class CArpeggiatorView : CControlGroup
    {
        /// <summary>
        /// Color fields hold skin named colors and any of them may be null. IsUsingColor and Save
        /// skip null ones. Draw dereferences nine of them, all of which CreateDefaultColors fills
        /// from skin defaults when they are still null.
        /// </summary>
        protected CNamedColor m_whiteKeyColor;
        protected CNamedColor m_blackKeyColor;
        /// <summary>
        /// Scale key and highlight colors get no fallback in CreateDefaultColors, so they stay null
        /// unless the XML names them or a setter assigns them.
        /// </summary>
        protected CNamedColor m_scaleKeyColor;
        protected CNamedColor m_highlightColor;
        protected CNamedColor m_stepGridColor;
        protected CNamedColor m_stepVolumeForeColor;
        protected CNamedColor m_stepVolumeFrameColor;
        protected CNamedColor m_stepVolumeBackColor;
        protected CNamedColor m_stepNoteForeColor;
        protected CNamedColor m_stepNoteFrameColor;
        protected CNamedColor m_stepNoteBackColor;
        protected CNamedColor m_backColor;
        protected CNamedColor m_frameColor;
        /// <summary>
        /// Optional style for the note row labels; when it is null, Draw skips drawing the labels
        /// entirely.
        /// </summary>
        protected CStyle m_stepNoteTextStyle;
		/// <summary>
		/// Width in pixels of the label column; Draw shifts both the velocity grid and the note
		/// area right by this amount.
		/// </summary>
		protected int m_stepNoteTextWidth = 30;
		/// <summary>
		/// Height of each note row and of each label cell. Draw divides the inset height by it, so
		/// it must be nonzero.
		/// </summary>
		protected int m_stepNoteTextHeight = 10;
		protected int m_maxStepsPerPage = 16;
		protected bool m_showPianoRoll = true;
		/// <summary>
		/// Width of the frame pen, also used as the inset between the outer frame and the inner
		/// drawing area.
		/// </summary>
		protected int m_lineWidth = 2;
		/// <summary>
		/// Radius applied to all four corners of both the background fill and the frame.
		/// </summary>
		protected int m_roundRectRadius = 4;
		protected int m_velocityHeight;

        /// <summary>
        /// Color setters store the reference directly, with no null check and no redraw. A null set
        /// here is later skipped by Save and IsUsingColor.
        /// </summary>
        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BlackKeyColor
        {
            get { return this.m_blackKeyColor; }
            set { this.m_blackKeyColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor WhiteKeyColor
        {
            get { return this.m_whiteKeyColor; }
            set { this.m_whiteKeyColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor ScaleKeyColor
        {
            get { return this.m_scaleKeyColor; }
            set { this.m_scaleKeyColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor HighlightColor
        {
            get { return this.m_highlightColor; }
            set { this.m_highlightColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StepGridColor
        {
            get { return this.m_stepGridColor; }
            set { this.m_stepGridColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StepVolumeBackColor
        {
            get { return this.m_stepVolumeBackColor; }
            set { this.m_stepVolumeBackColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StepVolumeForeColor
        {
            get { return this.m_stepVolumeForeColor; }
            set { this.m_stepVolumeForeColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StepVolumeFrameColor
        {
            get { return this.m_stepVolumeFrameColor; }
            set { this.m_stepVolumeFrameColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StepNoteForeColor
        {
            get { return this.m_stepNoteForeColor; }
            set { this.m_stepNoteForeColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StepNoteFrameColor
        {
            get { return this.m_stepNoteFrameColor; }
            set { this.m_stepNoteFrameColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StepNoteBackColor
        {
            get { return this.m_stepNoteBackColor; }
            set { this.m_stepNoteBackColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return this.m_backColor; }
            set { this.m_backColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return this.m_frameColor; }
            set { this.m_frameColor = value; }
        }

        /// <summary>
        /// Text sizes here are pixels as stored; the constructor applies skin scaling when reading
        /// them from XML, but these setters do not.
        /// </summary>
        [Category("Text")]
        public int StepNoteTextWidth
        {
    		get { return this.m_stepNoteTextWidth; }
	    	set { this.m_stepNoteTextWidth = value; }
        }

        [Category("Text")]
        public int StepNoteTextHeight
        {
    		get { return this.m_stepNoteTextHeight; }
	    	set { this.m_stepNoteTextHeight = value; }
        }

        [Category("Text")]
        [Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle StepNoteTextStyle
        {
			get { return this.m_stepNoteTextStyle; }
			set { this.m_stepNoteTextStyle = value; }
        }

        /// <summary>
        /// Copied and saved unchanged and exported in the Objective-C init string; never scaled,
        /// since it is a count rather than a size.
        /// </summary>
        public int MaxStepsPerPage
        {
			get { return this.m_maxStepsPerPage; }
			set { this.m_maxStepsPerPage = value; }
        }

        /// <summary>
        /// Saved with bool.ToString, which the constructor's Convert.ToBoolean reads back.
        /// </summary>
        public bool ShowPianoRoll
        {
			get { return this.m_showPianoRoll; }
			set { this.m_showPianoRoll = value; }
        }

        /// <summary>
        /// Scaled by the skin on load and by the paste scaling on clone, like the other pixel
        /// sizes.
        /// </summary>
        public int LineWidth
        {
			get { return this.m_lineWidth; }
			set { this.m_lineWidth = value; }
        }

        public int RoundRectRadius
        {
			get { return this.m_roundRectRadius; }
			set { this.m_roundRectRadius = value; }
        }

        public int VelocityHeight
        {
    		get { return this.m_velocityHeight; }
            set { this.m_velocityHeight = value; }
        }

        #region Skin related

        /// <summary>
        /// Compares the given color against all thirteen color fields in turn and returns true at
        /// the first match. Null fields are passed over rather than compared.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if ((this.m_whiteKeyColor != null) && this.m_whiteKeyColor.Equals(color))
            {
                return true;
            }
            if ((this.m_blackKeyColor != null) && this.m_blackKeyColor.Equals(color))
            {
                return true;
            }
            if ((this.m_scaleKeyColor != null) && this.m_scaleKeyColor.Equals(color))
            {
                return true;
            }
            if ((this.m_highlightColor != null) && this.m_highlightColor.Equals(color))
            {
                return true;
            }
            if ((this.m_stepGridColor != null) && this.m_stepGridColor.Equals(color))
            {
                return true;
            }
            if ((this.m_stepVolumeForeColor != null) && this.m_stepVolumeForeColor.Equals(color))
            {
                return true;
            }
            if ((this.m_stepVolumeBackColor != null) && this.m_stepVolumeBackColor.Equals(color))
            {
                return true;
            }
            if ((this.m_stepVolumeFrameColor != null) && this.m_stepVolumeFrameColor.Equals(color))
            {
                return true;
            }
            if ((this.m_stepNoteForeColor != null) && this.m_stepNoteForeColor.Equals(color))
            {
                return true;
            }
            if ((this.m_stepNoteBackColor != null) && this.m_stepNoteBackColor.Equals(color))
            {
                return true;
            }
            if ((this.m_stepNoteFrameColor != null) && this.m_stepNoteFrameColor.Equals(color))
            {
                return true;
            }
            if ((this.m_backColor != null) && this.m_backColor.Equals(color))
            {
                return true;
            }
            if ((this.m_frameColor != null) && this.m_frameColor.Equals(color))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The note label style is the only style field this view holds, so it is the only one
        /// checked.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if ((this.m_stepNoteTextStyle != null) && this.m_stepNoteTextStyle.Equals(style))
            {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Builds the view from a layout XML node after the base constructor has run with the same
        /// node. Each color, style and size attribute that is present overrides its field default,
        /// then CreateDefaultColors fills the colors still missing.
        /// </summary>
        public CArpeggiatorView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_nodeName = "CArpeggiatorView";
            m_objectiveCClassType = "UIArpeggiatorView";

            // With no parameter group id, the view takes the group that the parent's data chunk
            // returns for an empty id. The parent must be a CViewContainer here, since the cast
            // result is used directly.
            if (m_parameterGroupId == "")
            {
                // set this to the default value
                m_parameterGroup = (m_parent as CViewContainer).DataChunk.GetParameterGroup("");
            }

            // Each color attribute holds a name that the skin resolves to a CNamedColor. An absent
            // attribute leaves the field null for CreateDefaultColors.
            if (node.Attributes["whiteKeyColor"] != null)
            {
                m_whiteKeyColor = m_skin.GetNamedColor(node.Attributes["whiteKeyColor"].Value);
            }

            if (node.Attributes["blackKeyColor"] != null)
            {
                m_blackKeyColor = m_skin.GetNamedColor(node.Attributes["blackKeyColor"].Value);
            }

            if (node.Attributes["scaleKeyColor"] != null)
            {
                m_scaleKeyColor = m_skin.GetNamedColor(node.Attributes["scaleKeyColor"].Value);
            }

            if (node.Attributes["highlightColor"] != null)
            {
                m_highlightColor = m_skin.GetNamedColor(node.Attributes["highlightColor"].Value);
            }

            if (node.Attributes["backColor"] != null)
            {
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);
            }

            if (node.Attributes["frameColor"] != null)
            {
                m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
            }

            if (node.Attributes["stepGridColor"] != null)
            {
                m_stepGridColor = m_skin.GetNamedColor(node.Attributes["stepGridColor"].Value);
            }

            if (node.Attributes["stepVolumeBackColor"] != null)
            {
                m_stepVolumeBackColor = m_skin.GetNamedColor(node.Attributes["stepVolumeBackColor"].Value);
            }

            if (node.Attributes["stepVolumeForeColor"] != null)
            {
                m_stepVolumeForeColor = m_skin.GetNamedColor(node.Attributes["stepVolumeForeColor"].Value);
            }

            if (node.Attributes["stepVolumeFrameColor"] != null)
            {
                m_stepVolumeFrameColor = m_skin.GetNamedColor(node.Attributes["stepVolumeFrameColor"].Value);
            }

            if (node.Attributes["stepNoteForeColor"] != null)
            {
                m_stepNoteForeColor = m_skin.GetNamedColor(node.Attributes["stepNoteForeColor"].Value);
            }

            if (node.Attributes["stepNoteFrameColor"] != null)
            {
                m_stepNoteFrameColor = m_skin.GetNamedColor(node.Attributes["stepNoteFrameColor"].Value);
            }

            if (node.Attributes["stepNoteBackColor"] != null)
            {
                m_stepNoteBackColor = m_skin.GetNamedColor(node.Attributes["stepNoteBackColor"].Value);
            }

			// The style is resolved by name through the same skin passed to the constructor.
			if (node.Attributes["stepNoteTextStyle"] != null)
			{
				this.m_stepNoteTextStyle = skin.GetStyle(node.Attributes["stepNoteTextStyle"].Value);
			}

			// Pixel sizes pass through skin.Scale with true. Convert.ToInt32 throws
			// FormatException on non-numeric text, so a malformed attribute aborts construction.
			if (node.Attributes["stepNoteTextWidth"] != null)
			{
				this.m_stepNoteTextWidth = skin.Scale(Convert.ToInt32(node.Attributes["stepNoteTextWidth"].Value), true);
			}

			if (node.Attributes["stepNoteTextHeight"] != null)
			{
				this.m_stepNoteTextHeight = skin.Scale(Convert.ToInt32(node.Attributes["stepNoteTextHeight"].Value), true);
			}

			// The step count is read as a plain integer, with no scaling.
			if (node.Attributes["maxStepsPerPage"] != null)
			{
				this.m_maxStepsPerPage = Convert.ToInt32(node.Attributes["maxStepsPerPage"].Value);
			}

			// Convert.ToBoolean accepts True or False in any letter case and throws on other text.
			if (node.Attributes["showPianoRoll"] != null)
			{
				this.m_showPianoRoll = Convert.ToBoolean(node.Attributes["showPianoRoll"].Value);
			}

			if (node.Attributes["lineWidth"] != null)
			{
				this.m_lineWidth = skin.Scale(Convert.ToInt32(node.Attributes["lineWidth"].Value), true);
			}

			if (node.Attributes["roundRectRadius"] != null)
			{
				this.m_roundRectRadius = skin.Scale(Convert.ToInt32(node.Attributes["roundRectRadius"].Value), true);
			}

			if (node.Attributes["velocityHeight"] != null)
			{
				this.m_velocityHeight = skin.Scale(Convert.ToInt32(node.Attributes["velocityHeight"].Value), true);
			}

            // Runs last so that attribute values take precedence and only absent colors receive
            // skin defaults.
            CreateDefaultColors();
        }

        /// <summary>
        /// Builds a view without XML by setting the base fields directly. No attribute is read, so
        /// every size keeps its field initializer: for example 30 by 10 label cells, a line width
        /// of 2 and a velocity height of 0.
        /// </summary>
        public CArpeggiatorView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
        {
            // m_skin must be assigned before CreateDefaultColors runs, because that method reads
            // it.
            m_skin = skin;
            m_layout = layout;
            m_dialog = dialog;
            m_parent = parent;
            m_nodeName = "CArpeggiatorView";
            m_objectiveCClassType = "UIArpeggiatorView";

            CreateDefaultColors();
        }

        /// <summary>
        /// Fills each null color among eleven fields from a fixed skin color name. Fields already
        /// set are left as they are, so a second call has no effect on them.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_whiteKeyColor == null)
            {
                m_whiteKeyColor = m_skin.GetNamedColor("PianoKeyKeyColor");
            }

            if (m_blackKeyColor == null)
            {
                m_blackKeyColor = m_skin.GetNamedColor("PianoKeyBlackColor");
            }

            if (m_stepGridColor == null)
            {
                m_stepGridColor = m_skin.GetNamedColor("ArpStepGridColor");
            }

            if (m_stepVolumeForeColor == null)
            {
                m_stepVolumeForeColor = m_skin.GetNamedColor("ArpStepVolumeForeColor");
            }

            if (m_stepVolumeFrameColor == null)
            {
                m_stepVolumeFrameColor = m_skin.GetNamedColor("ArpStepVolumeFrameColor");
            }

            if (m_stepVolumeBackColor == null)
            {
                m_stepVolumeBackColor = m_skin.GetNamedColor("ArpStepVolumeBackColor");
            }

            if (m_stepNoteForeColor == null)
            {
                m_stepNoteForeColor = m_skin.GetNamedColor("ArpStepNoteForeColor");
            }

            if (m_stepNoteBackColor == null)
            {
                m_stepNoteBackColor = m_skin.GetNamedColor("ArpStepNoteBackColor");
            }

            if (m_stepNoteFrameColor == null)
            {
                m_stepNoteFrameColor = m_skin.GetNamedColor("ArpStepNoteFrameColor");
            }

            if (m_backColor == null)
            {
                m_backColor = m_skin.GetNamedColor("ArpBackColor");
            }

            if (m_frameColor == null)
            {
                m_frameColor = m_skin.GetNamedColor("ArpFrameColor");
            }
        }

        #region Drawing

        /// <summary>
        /// Paints a preview from fixed sample data: a velocity bar grid on top, labeled note rows
        /// below, then the base border. All positions derive from the view bounds offset by the
        /// parent's left and top.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            // Sample data: four steps whose widths are relative units, velocity bars on a 0 to 127
            // scale, and note heights counted in rows from the bottom. Bars fill three quarters of
            // their step's width.
            double barsToNotesPixelRatio = 0.75;
            int stepCount = 4;
            int[] stepBarHeights = { 0, 40, 80, 127 };
            // width share of step in steps
            int[] stepWidths = { 1, 2, 3, 4 };
            int[] stepNoteHeights = { 0, 1, 2, 3 };
            // note display
            string[] noteTextStrings = { "1st", "2nd", "3rd", "Last", "Rnd", "-2", "-1", "0", "+1", "+2", "Rnd+", "Rnd-" };

            // The inner rectangle is the view bounds shrunk by the line width on every side,
            // keeping the content clear of the frame pen.
            int lineOffset = m_lineWidth;

            // now inset the actual draw rectangle
            Rectangle drawRectangle = Rectangle.FromLTRB(m_left + parentLeft + lineOffset, m_top + parentTop + lineOffset, m_right + parentLeft - lineOffset, m_bottom + parentTop - lineOffset);

            // One note row fits per label height, capped at the twelve labels. For example, an
            // inner height of 100 with rows of 10 gives 10 rows, while 150 gives 15, capped to 12.
            int noteStepCount = drawRectangle.Height / m_stepNoteTextHeight;
            if (noteStepCount > noteTextStrings.Length) noteStepCount = noteTextStrings.Length;
            Rectangle frameRectangle = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);
            // The velocity grid starts right of the label column and ends above the note rows; its
            // bottom is the outer bottom less 2 pixels less the rows' total height. The note area
            // then runs from one pixel below that down to the inner bottom.
            Rectangle gridRectangle = Rectangle.FromLTRB(drawRectangle.Left + m_stepNoteTextWidth, drawRectangle.Top, drawRectangle.Right, m_bottom + parentTop - 2 - noteStepCount * m_stepNoteTextHeight);
            Rectangle noteRectangle = Rectangle.FromLTRB(gridRectangle.Left, gridRectangle.Bottom + 1, gridRectangle.Right, drawRectangle.Bottom);

            // do some init
            Brush backBrush = new SolidBrush(this.m_backColor.Color);
            // These brushes and pens dereference nine color fields, so all nine must be non-null
            // by the time Draw runs.
            Pen framePen = new Pen(this.m_frameColor.Color, m_lineWidth);
            Pen gridPen = new Pen(this.m_stepGridColor.Color);
            Brush stepVolumeForeBrush = new SolidBrush(this.m_stepVolumeForeColor.Color);
            // The volume frame pen is fixed at 2 pixels whatever m_lineWidth holds.
            Pen stepVolumeForePen = new Pen(this.m_stepVolumeFrameColor.Color, 2);
            Brush stepVolumeBackBrush = new SolidBrush(this.m_stepVolumeBackColor.Color);
            Brush stepNoteBackBrush = new SolidBrush(this.m_stepNoteBackColor.Color);
            Brush stepNoteForeBrush = new SolidBrush(this.m_stepNoteForeColor.Color);
            Pen stepNoteFramePen = new Pen(this.m_stepNoteFrameColor.Color);

            // here the background has to be filled
            GUIHelpers.FillRoundedRectangle(g, frameRectangle, backBrush, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius);

            // draw the frame
            GUIHelpers.DrawRoundedRectangle(g, frameRectangle, framePen, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_roundRectRadius, m_lineWidth);

            // fill grid rectangles
            g.FillRectangle(stepVolumeBackBrush, gridRectangle);
            g.FillRectangle(stepNoteBackBrush, noteRectangle);

            // calculate dimensions for grids

            // add up step width usage
            int widthUsed = 0;
            // Sum of relative widths; with the sample values 1, 2, 3 and 4 this is 10 units. Each
            // unit then spans grid width divided by 10, e.g. 20 pixels for a 200-pixel grid.
            for (int i = 0; i < stepCount; i++)
            {
                widthUsed += stepWidths[i];
            }

            // One velocity unit in pixels, so a bar of 127 spans the full grid height.
            double yUnitPixels = Convert.ToDouble(gridRectangle.Height) / 127.0;  // 127.0 because of velocity
            double widthUnitPixels = Convert.ToDouble(gridRectangle.Width) / Convert.ToDouble(widthUsed);

            // draw grid lines
            double currentWidth = 0.0;
            int currentWidthInt = 0;
            // Draws widthUsed + 1 vertical lines, one at each unit boundary including both edges.
            // Each position rounds the running double separately, so rounding does not accumulate.
            // With 20-pixel units the lines fall at 0, 20 and so on up to 200.
            for (int i = 0; i <= widthUsed; i++)
            {
                currentWidthInt = Convert.ToInt32(currentWidth);
                currentWidth += widthUnitPixels;

                g.DrawLine(gridPen, gridRectangle.Left + currentWidthInt, gridRectangle.Top, gridRectangle.Left + currentWidthInt, gridRectangle.Bottom);
            }

            // draw velocity steps
            currentWidth = 0.0;
            currentWidthInt = 0;
            // Each step occupies its share of units. With 20-pixel units, the step widths are 20,
            // 40, 60 and 80 and the filled widths are 15, 30, 45 and 60. On a 127-pixel grid the
            // bars are 0, 40, 80 and 127 pixels tall, growing up from the bottom.
            for (int i = 0; i < stepCount; i++)
            {
                double stepWidth = widthUnitPixels * Convert.ToDouble(stepWidths[i]);
                int stepWidthInt = Convert.ToInt32(stepWidth);
                int stepWidthFillInt = Convert.ToInt32((stepWidth * barsToNotesPixelRatio));
                int barHeightInt = Convert.ToInt32(Convert.ToDouble(stepBarHeights[i]) * yUnitPixels);

                g.FillRectangle(stepVolumeForeBrush, gridRectangle.Left + currentWidthInt, gridRectangle.Bottom - barHeightInt, stepWidthFillInt, barHeightInt);
                // A 2-pixel line marks the top edge of each bar; for the zero-height first step it
                // lies on the grid bottom.
                g.DrawLine(stepVolumeForePen, gridRectangle.Left + currentWidthInt, gridRectangle.Bottom - barHeightInt, gridRectangle.Left + currentWidthInt + stepWidthFillInt, gridRectangle.Bottom - barHeightInt);

                currentWidth += stepWidth;
                // The next step starts after this step's width rounded to whole pixels.
                currentWidthInt += stepWidthInt;
            }

            // Labels are taken from the end of the list, moving upward through it: the top row
            // shows Rnd-, the next Rnd+, and so on. With 12 rows the bottom row shows 1st; with
            // fewer rows the first entries of the list are not shown.
            if (this.m_stepNoteTextStyle != null)
            {
                int textLeft = drawRectangle.Left;
                int textTop = noteRectangle.Top;
                int textStringIndex = noteTextStrings.Length -1;
                for (int i = 0; i < noteStepCount; i++)
                {
                    Rectangle textRect = Rectangle.FromLTRB(textLeft, textTop, textLeft + m_stepNoteTextWidth, textTop + m_stepNoteTextHeight);

                    CStyle.DrawStringUsingStyle(g, textRect, noteTextStrings[textStringIndex--], this.m_stepNoteTextStyle);

                    textTop += m_stepNoteTextHeight;
                }
            }

            // draw step note rectangles
            for (int i = 0; i <= noteStepCount; i++)
            {
                // The loop runs noteStepCount + 1 times, so both the top of the first row and the
                // bottom of the last row get a horizontal line.
                int stepRectLeft = noteRectangle.Left;
                int stepRectRight = noteRectangle.Right;
                int stepRectTop = noteRectangle.Top + m_stepNoteTextHeight * i;
                g.DrawLine(stepNoteFramePen, stepRectLeft, stepRectTop, stepRectRight, stepRectTop);
            }

            // draw note grid lines
            currentWidth = 0.0;
            currentWidthInt = 0;
            // Vertical note lines use the same unit positions as the velocity grid, so both grids
            // line up column for column.
            for (int i = 0; i <= widthUsed; i++)
            {
                currentWidthInt = Convert.ToInt32(currentWidth);
                currentWidth += widthUnitPixels;

                g.DrawLine(stepNoteFramePen, noteRectangle.Left + currentWidthInt, noteRectangle.Top, noteRectangle.Left + currentWidthInt, noteRectangle.Bottom);
            }

            // draw note fill
            currentWidth = 0.0;
            currentWidthInt = 0;
            // Each step fills one row cell, inset by one pixel on every side. Its row count is
            // measured from the bottom, so sample heights 0 to 3 put step one in the bottom row
            // and step four in the fourth row up.
            for (int i = 0; i < stepCount; i++)
            {
                double stepWidth = widthUnitPixels * Convert.ToDouble(stepWidths[i]);
                int stepWidthInt = Convert.ToInt32(stepWidth);
                int barHeightInt = m_stepNoteTextHeight * stepNoteHeights[i];

                g.FillRectangle(stepNoteForeBrush, noteRectangle.Left + currentWidthInt + 1, noteRectangle.Bottom - m_stepNoteTextHeight - barHeightInt + 1, stepWidthInt - 2, m_stepNoteTextHeight - 2);

                currentWidth += stepWidth;
                currentWidthInt += (stepWidthInt);
            }

            // draw frame around the whole thing
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        #endregion

        /// <summary>
        /// Clones through the base, then fetches every color and the style again from the clone's
        /// skin. Each pixel size passes through CSkin.PasteProperties.Scale, while the step count
        /// and piano-roll flag are copied unchanged.
        /// </summary>
        protected override CView CreateClone()
        {
            // The base clone must produce a CArpeggiatorView; otherwise the as cast yields null
            // and the property sets below fail.
            CArpeggiatorView newObject = base.CreateClone() as CArpeggiatorView;

            newObject.BackColor = newObject.Skin.GetNamedColor(this.m_backColor);
            newObject.FrameColor = newObject.Skin.GetNamedColor(this.m_frameColor);

            newObject.BlackKeyColor = newObject.Skin.GetNamedColor(this.m_blackKeyColor);
            newObject.WhiteKeyColor = newObject.Skin.GetNamedColor(this.m_whiteKeyColor);
            newObject.ScaleKeyColor = newObject.Skin.GetNamedColor(this.m_scaleKeyColor);

            newObject.HighlightColor = newObject.Skin.GetNamedColor(this.m_highlightColor);

            newObject.StepGridColor = newObject.Skin.GetNamedColor(this.m_stepGridColor);

            newObject.StepNoteBackColor = newObject.Skin.GetNamedColor(this.m_stepNoteBackColor);
            newObject.StepNoteFrameColor = newObject.Skin.GetNamedColor(this.m_stepNoteFrameColor);
            newObject.StepNoteForeColor = newObject.Skin.GetNamedColor(this.m_stepNoteForeColor);

            newObject.StepVolumeForeColor = newObject.Skin.GetNamedColor(this.m_stepVolumeForeColor);
            newObject.StepVolumeFrameColor = newObject.Skin.GetNamedColor(this.m_stepVolumeFrameColor);
            newObject.StepVolumeBackColor = newObject.Skin.GetNamedColor(this.m_stepVolumeBackColor);

            newObject.StepNoteTextHeight = CSkin.PasteProperties.Scale(this.m_stepNoteTextHeight);
            newObject.StepNoteTextWidth = CSkin.PasteProperties.Scale(this.m_stepNoteTextWidth);
            newObject.StepNoteTextStyle = newObject.Skin.GetStyle(this.m_stepNoteTextStyle);

            newObject.MaxStepsPerPage = this.m_maxStepsPerPage;
            newObject.ShowPianoRoll = this.m_showPianoRoll;
            newObject.LineWidth = CSkin.PasteProperties.Scale(this.m_lineWidth);
            newObject.RoundRectRadius = CSkin.PasteProperties.Scale(this.m_roundRectRadius);
            newObject.VelocityHeight = CSkin.PasteProperties.Scale(this.m_velocityHeight);

            return newObject;
        }

        /// <summary>
        /// Adds this view's attributes to the element the base Save creates: colors and the style
        /// by name when set, and every size and flag always. The sizes written are the field
        /// values, which already include the skin scaling applied at load.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement newNode = base.Save(parentElement);

            // Attributes for null colors are omitted, so on reload those fields start null and
            // CreateDefaultColors refills the ones it has defaults for.
            if (m_whiteKeyColor != null)
            {
                newNode.SetAttribute("whiteKeyColor", m_whiteKeyColor.Name);
            }

            if (m_blackKeyColor != null)
            {
                newNode.SetAttribute("blackKeyColor", m_blackKeyColor.Name);
            }

            if (m_scaleKeyColor != null)
            {
                newNode.SetAttribute("scaleKeyColor", m_scaleKeyColor.Name);
            }

            if (m_highlightColor != null)
            {
                newNode.SetAttribute("highlightColor", m_highlightColor.Name);
            }

            if (m_backColor != null)
            {
                newNode.SetAttribute("backColor", m_backColor.Name);
            }

            if (m_frameColor != null)
            {
                newNode.SetAttribute("frameColor", m_frameColor.Name);
            }

            if (m_stepGridColor != null)
            {
                newNode.SetAttribute("stepGridColor", m_stepGridColor.Name);
            }

            if (m_stepVolumeBackColor != null)
            {
                newNode.SetAttribute("stepVolumeBackColor", m_stepVolumeBackColor.Name);
            }

            if (m_stepVolumeForeColor != null)
            {
                newNode.SetAttribute("stepVolumeForeColor", m_stepVolumeForeColor.Name);
            }

            if (m_stepVolumeFrameColor != null)
            {
                newNode.SetAttribute("stepVolumeFrameColor", m_stepVolumeFrameColor.Name);
            }

            if (m_stepNoteForeColor != null)
            {
                newNode.SetAttribute("stepNoteForeColor", m_stepNoteForeColor.Name);
            }

            if (m_stepNoteFrameColor != null)
            {
                newNode.SetAttribute("stepNoteFrameColor", m_stepNoteFrameColor.Name);
            }

            if (m_stepNoteBackColor != null)
            {
                newNode.SetAttribute("stepNoteBackColor", m_stepNoteBackColor.Name);
            }

            newNode.SetAttribute("stepNoteTextWidth", m_stepNoteTextWidth.ToString());

            newNode.SetAttribute("stepNoteTextHeight", m_stepNoteTextHeight.ToString());

            newNode.SetAttribute("maxStepsPerPage", m_maxStepsPerPage.ToString());

            newNode.SetAttribute("showPianoRoll", m_showPianoRoll.ToString());

            newNode.SetAttribute("lineWidth", m_lineWidth.ToString());
            
            newNode.SetAttribute("roundRectRadius", m_roundRectRadius.ToString());

            newNode.SetAttribute("velocityHeight", m_velocityHeight.ToString());

            // do save
			if (this.m_stepNoteTextStyle != null)
			{
				// The style is written by name and only when one is set, matching the optional
				// read in the constructor.
				newNode.SetAttribute("stepNoteTextStyle", this.m_stepNoteTextStyle.Name);
			}

            return newNode;
        }

        #region code generation

        /// <summary>
        /// Returns a fixed list of seventeen four-character tags for the Objective-C export.
        /// </summary>
        public override string[] GetObjectiveCTagsArray()
        {
            return new string[] {"arvl", "ardr", "arsw", "arns", "armd", "arbp", "plmd", "arvm", 
				                 "ar0v", "ar0l", "ar0d", "ar0n", "ar0s", "ar0h", "ar0m",
                                 "ar0p", "ar0q"};
        }

        /// <summary>
        /// Appends labeled values to the base init string, each part starting with a space, e.g. "
        /// StepNoteTextWidth:30" with the default width. Colors and the style are rendered through
        /// the shared code helpers.
        /// </summary>
        protected override string GetObjectiveCInitParameters()
        {
			return base.GetObjectiveCInitParameters() +
				 (" BackColor:"            + GetObjectiveCColorCode(this.m_backColor)) +
				 (" FrameColor:"           + GetObjectiveCColorCode(this.m_frameColor)) +
				 (" StepGridColor:"        + GetObjectiveCColorCode(this.m_stepGridColor)) +
				 (" StepNoteBackColor:"    + GetObjectiveCColorCode(this.m_stepNoteBackColor)) +
				 (" StepNoteFrameColor:"   + GetObjectiveCColorCode(this.m_stepNoteFrameColor)) +
				 (" StepNoteForeColor:"    + GetObjectiveCColorCode(this.m_stepNoteForeColor)) +
				 (" StepVolumeForeColor:"  + GetObjectiveCColorCode(this.m_stepVolumeForeColor)) +
				 (" StepVolumeFrameColor:" + GetObjectiveCColorCode(this.m_stepVolumeFrameColor)) +
				 (" StepVolumeBackColor:"  + GetObjectiveCColorCode(this.m_stepVolumeBackColor)) +
				 (" StepNoteTextStyle:"    + GetObjectiveCStyleCode(this.m_stepNoteTextStyle)) +
				 (" StepNoteTextWidth:"    + this.m_stepNoteTextWidth.ToString()) +
				 (" StepNoteTextHeight:"   + this.m_stepNoteTextHeight.ToString()) +
			     (" MaxStepsPerPage:"      + this.m_maxStepsPerPage.ToString());
        }

        #endregion
    }
}
