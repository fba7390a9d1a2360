/*
 * Reads an arpeggiator control's colors, text style and note-row sizes from a skin XML node,
 * paints a preview of it, and can copy and save it again. Each constructor runs
 * CreateDefaultColors last, so every color left unset by the node comes from the skin's "Arp…"
 * defaults before Draw reads `.Color` from it. Draw does not read live arpeggiator state: it lays
 * out fixed sample data in two areas. The upper area holds volume bars and the lower area holds
 * note rows, both on one shared column grid. Save writes the attribute names the XML constructor
 * reads, so a saved element can be loaded back through that constructor.
 */
namespace GUIEditor.GUI
{
    using System;
    using System.Drawing;
    using System.Xml;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Windows.Forms;
    using GUIEditor.PropertyEditors;

    public class CArpeggiatorView : CControlGroup
    {
        #region Properties

        /// <summary>
        /// Skin color entries; after either constructor has run, each one has been set from the
        /// node or from a skin default.
        /// </summary>
        CNamedColor m_stepGridColor;

        CNamedColor m_stepVolumeForeColor;
        CNamedColor m_stepVolumeFrameColor;
        CNamedColor m_stepVolumeBackColor;

        CNamedColor m_stepNoteForeColor;
        CNamedColor m_stepNoteFrameColor;
        CNamedColor m_stepNoteBackColor;

        CNamedColor m_backColor;
        CNamedColor m_frameColor;

        /// <summary>
        /// Shown in the property grid under "Colors" with the named-color editor; like the other
        /// color properties, the setter only stores the reference.
        /// </summary>
        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StepGridColor
        {
            get { return m_stepGridColor; }
            set { m_stepGridColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StepVolumeBackColor
        {
            get { return m_stepVolumeBackColor; }
            set { m_stepVolumeBackColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StepVolumeForeColor
        {
            get { return m_stepVolumeForeColor; }
            set { m_stepVolumeForeColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StepVolumeFrameColor
        {
            get { return m_stepVolumeFrameColor; }
            set { m_stepVolumeFrameColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StepNoteForeColor
        {
            get { return m_stepNoteForeColor; }
            set { m_stepNoteForeColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StepNoteFrameColor
        {
            get { return m_stepNoteFrameColor; }
            set { m_stepNoteFrameColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StepNoteBackColor
        {
            get { return m_stepNoteBackColor; }
            set { m_stepNoteBackColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [CategoryAttribute("Colors"), EditorAttribute(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        /* Control stuff */

        CStyle m_stepNoteTextStyle;
        /// <summary>
        /// Width of the label column left of the note rows and height of each note row, in pixels.
        /// Draw reserves notes.Length * height below the volume area: with 10 labels and the
        /// default 10, that is 100 pixels.
        /// </summary>
        int m_stepNoteTextWidth = 30;
        int m_stepNoteTextHeight = 10;

        [CategoryAttribute("Text")]
        public int StepNoteTextWidth
        {
            get { return m_stepNoteTextWidth; }
            set { m_stepNoteTextWidth = value; }
        }

        [CategoryAttribute("Text")]
        public int StepNoteTextHeight
        {
            get { return m_stepNoteTextHeight; }
            set { m_stepNoteTextHeight = value; }
        }

        [CategoryAttribute("Text"), EditorAttribute(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle StepNoteTextStyle
        {
            get { return m_stepNoteTextStyle; }
            set { m_stepNoteTextStyle = value; }
        }

        #endregion

        /// <summary>
        /// Every attribute is optional; colors are resolved by name through the skin and the style
        /// through skin.GetStyle. Convert.ToInt32 throws on a width or height value that is not an
        /// integer string.
        /// </summary>
        public CArpeggiatorView(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
        {
            if (node.Attributes["backColor"] != null)
                m_backColor = m_skin.GetNamedColor(node.Attributes["backColor"].Value);

            if (node.Attributes["frameColor"] != null)
                m_frameColor = m_skin.GetNamedColor(node.Attributes["frameColor"].Value);    

            if (node.Attributes["stepGridColor"] != null)
                m_stepGridColor = m_skin.GetNamedColor(node.Attributes["stepGridColor"].Value);

            if (node.Attributes["stepVolumeBackColor"] != null)
                m_stepVolumeBackColor = m_skin.GetNamedColor(node.Attributes["stepVolumeBackColor"].Value);

            if (node.Attributes["stepVolumeForeColor"] != null)
                m_stepVolumeForeColor = m_skin.GetNamedColor(node.Attributes["stepVolumeForeColor"].Value);

            if (node.Attributes["stepVolumeFrameColor"] != null)
                m_stepVolumeFrameColor = m_skin.GetNamedColor(node.Attributes["stepVolumeFrameColor"].Value);

            if (node.Attributes["stepNoteForeColor"] != null)
                m_stepNoteForeColor = m_skin.GetNamedColor(node.Attributes["stepNoteForeColor"].Value);

            if (node.Attributes["stepNoteFrameColor"] != null)
                m_stepNoteFrameColor = m_skin.GetNamedColor(node.Attributes["stepNoteFrameColor"].Value);

            if (node.Attributes["stepNoteBackColor"] != null)
                m_stepNoteBackColor = m_skin.GetNamedColor(node.Attributes["stepNoteBackColor"].Value);

            if (node.Attributes["stepNoteTextStyle"] != null)
                m_stepNoteTextStyle = skin.GetStyle(node.Attributes["stepNoteTextStyle"].Value);

            if (node.Attributes["stepNoteTextWidth"] != null)
                m_stepNoteTextWidth = Convert.ToInt32(node.Attributes["stepNoteTextWidth"].Value);

            if (node.Attributes["stepNoteTextHeight"] != null)
                m_stepNoteTextHeight = Convert.ToInt32(node.Attributes["stepNoteTextHeight"].Value);

            // Must follow the attribute reads, since it only fills fields still null, so colors
            // given in the node are kept.
            CreateDefaultColors();
        }

        /// <summary>
        /// Builds a control with no XML node behind it; m_nodeName is the element name this control
        /// is saved under. m_skin has to be set before CreateDefaultColors, which resolves every
        /// default through it.
        /// </summary>
        public CArpeggiatorView(CSkin skin, CView parent)
        {
            m_skin = skin;
            m_parent = parent;
            m_nodeName = "CArpeggiatorView";

            CreateDefaultColors();
        }

        /// <summary>
        /// Each still-null color is resolved by a fixed skin name with a fallback System.Drawing
        /// color; the text style and the two sizes are left alone, so the style may stay null.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (m_stepGridColor == null)
                m_stepGridColor = m_skin.GetNamedColor("ArpStepGridColor", Color.DarkGray);

            if (m_stepVolumeForeColor == null)
                m_stepVolumeForeColor = m_skin.GetNamedColor("ArpStepVolumeForeColor", Color.Gray);

            if (m_stepVolumeFrameColor == null)
                m_stepVolumeFrameColor = m_skin.GetNamedColor("ArpStepVolumeFrameColor", Color.Gray);

            if (m_stepVolumeBackColor == null)
                m_stepVolumeBackColor = m_skin.GetNamedColor("ArpStepVolumeBackColor", Color.Gray);

            if (m_stepNoteForeColor == null)
                m_stepNoteForeColor = m_skin.GetNamedColor("ArpStepNoteForeColor", Color.Gray);

            if (m_stepNoteBackColor == null)
                m_stepNoteBackColor = m_skin.GetNamedColor("ArpStepNoteBackColor", Color.Gray);

            if (m_stepNoteFrameColor == null)
                m_stepNoteFrameColor = m_skin.GetNamedColor("ArpStepNoteFrameColor", Color.Gray);

            if (m_backColor == null)
                m_backColor = m_skin.GetNamedColor("ArpBackColor", Color.Silver);

            if (m_frameColor == null)
                m_frameColor = m_skin.GetNamedColor("ArpFrameColor", Color.LightGray);
        }

        /// <summary>
        /// m_left/m_top/m_right/m_bottom are relative to the parent, so parentLeft and parentTop
        /// are added to get device coordinates.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            // Used as a width fraction, not a height: each volume bar spans 75% of its step's
            // slot.
            double noteHeight = 0.75;

            // Sample preview data: four steps with volumes on a 0–127 scale, lengths in grid
            // units, and the note row each step occupies (0 is the bottom row).
            int steps = 4;
            int[] stepVolumes = { 0, 40, 80, 127 };
            int[] stepTimes = { 1, 2, 3, 4 };
            int[] noteIndices = { 0, 1, 2, 3 };

            // Row labels; the text loop draws them from the last entry down, so "+2" is the top
            // row and "1st" the bottom row, matching note index 0.
            string[] notes = 
            { 
                "1st", "2nd", "3rd", "Last", "Rnd", "-2", "-1", "0", "+1", "+2"
            };

            // The interior is inset one pixel inside the outer border rectangle on every side.
            Rectangle rcIntArpeggiators = Rectangle.FromLTRB(
                this.m_left + parentLeft + 1,
                this.m_top + parentTop + 1,
                this.m_right + parentLeft - 1,
                this.m_bottom + parentTop - 1);

            Rectangle rcBorderArpeggiators = Rectangle.FromLTRB(
                this.m_left + parentLeft,
                this.m_top + parentTop,
                this.m_right + parentLeft,
                this.m_bottom + parentTop);

            // The volume area starts right of the label column and ends 2 pixels plus all note
            // rows above the outer bottom. Example: outer bottom 200, 10 rows of 10 gives a bottom
            // of 98.
            Rectangle rcIntVolumeForegroundGraphs = Rectangle.FromLTRB(
                rcIntArpeggiators.Left + m_stepNoteTextWidth,
                rcIntArpeggiators.Top,
                rcIntArpeggiators.Right,
                (this.m_bottom + parentTop) - 2 - (notes.Length * m_stepNoteTextHeight));

            // The note area sits one pixel below the volume area, with the same left and right,
            // down to the interior bottom.
            Rectangle rcNoteText = Rectangle.FromLTRB(
                rcIntVolumeForegroundGraphs.Left,
                rcIntVolumeForegroundGraphs.Bottom + 1,
                rcIntVolumeForegroundGraphs.Right,
                rcIntArpeggiators.Bottom);

            SolidBrush brushBackColor = new SolidBrush(m_backColor.Color);
            Pen penFrameColor = new Pen(m_frameColor.Color);

            Pen penStepGrid = new Pen(m_stepGridColor.Color);

            SolidBrush brushStepVolumeForeColor = new SolidBrush(m_stepVolumeForeColor.Color);
            Pen penStepVolumeFrameColor = new Pen(m_stepVolumeFrameColor.Color, 2);
            SolidBrush brushStepVolumeBackColor = new SolidBrush(m_stepVolumeBackColor.Color);

            SolidBrush brushStepNoteBackColor = new SolidBrush(m_stepNoteBackColor.Color);
            SolidBrush brushStepNoteForeColor = new SolidBrush(m_stepNoteForeColor.Color);
            Pen penStepNoteFrameColor = new Pen(m_stepNoteFrameColor.Color);

            g.FillRectangle(brushBackColor, rcBorderArpeggiators);
            g.DrawRectangle(penFrameColor, rcBorderArpeggiators);

            g.FillRectangle(brushStepVolumeBackColor, rcIntVolumeForegroundGraphs);
            g.FillRectangle(brushStepNoteBackColor, rcNoteText);

            // Total grid units across all steps: 1+2+3+4 = 10 with the sample data.
            int iStepInc = 0;
            for (int iLoop = 0; iLoop < steps; iLoop++)
                iStepInc += stepTimes[iLoop];

            // Pixels per volume unit and pixels per grid unit. Example: a 200-pixel-wide area over
            // 10 units gives 20 pixels per unit.
            double dHeightInc  = (Convert.ToDouble(rcIntVolumeForegroundGraphs.Height) / Convert.ToDouble(127));
            double dWidthInc   = (Convert.ToDouble(rcIntVolumeForegroundGraphs.Width) / Convert.ToDouble(iStepInc));

            double dAccumulator = 0;
            int    iAccumulator = 0;

            // Draws iStepInc+1 lines so both outer edges get one. Each x is the running double sum
            // rounded on its own, so rounding error does not build up; the first line is at offset
            // 0 because the x is taken before the increment.
            for (int iLoop = 0; iLoop <= iStepInc; iLoop++)
            {
                iAccumulator = Convert.ToInt32(dAccumulator);
                
                dAccumulator += dWidthInc;
                
                g.DrawLine(penStepGrid, 
                    rcIntVolumeForegroundGraphs.Left + iAccumulator, rcIntVolumeForegroundGraphs.Top,
                    rcIntVolumeForegroundGraphs.Left + iAccumulator, rcIntVolumeForegroundGraphs.Bottom);
            }
 
            dAccumulator = 0;
            iAccumulator = 0;

            // Each bar starts at its step's slot, is 75% of the slot wide, and rises from the
            // bottom by volume * dHeightInc. A 2-pixel line marks its top, so a step with volume 0
            // still shows a line at the bottom. Example: 20 px per unit, step length 3, volume 80,
            // height 127 gives a 60-pixel slot, a 45-pixel bar and an 80-pixel height.
            for (int iLoop = 0; iLoop < steps; iLoop++)
            {
                double dtWidth  = (dWidthInc * Convert.ToDouble(stepTimes[iLoop]));
                int    iWidth   = Convert.ToInt32(dtWidth);
                int    iWidthVol= Convert.ToInt32(dtWidth * noteHeight);

                int iHeight     = Convert.ToInt32(Convert.ToDouble(stepVolumes[iLoop]) * dHeightInc);

                g.FillRectangle(brushStepVolumeForeColor, rcIntVolumeForegroundGraphs.Left + iAccumulator, rcIntVolumeForegroundGraphs.Bottom - iHeight, iWidthVol, iHeight);
                g.DrawLine(penStepVolumeFrameColor, rcIntVolumeForegroundGraphs.Left + iAccumulator, rcIntVolumeForegroundGraphs.Bottom - iHeight, rcIntVolumeForegroundGraphs.Left +iAccumulator + iWidthVol, rcIntVolumeForegroundGraphs.Bottom - iHeight);

                dAccumulator += dtWidth;
                // The slot x here is a sum of rounded widths, unlike the grid loop's rounded sum,
                // so bar edges can sit a pixel off the grid lines.
                iAccumulator += iWidth;
            }

            // Labels are drawn only when a text style is set; they fill the label column from the
            // interior left, one row height apart.
            if (m_stepNoteTextStyle != null)
            {
                int iLeft   = rcIntArpeggiators.Left;
                int iTop    = rcNoteText.Top;
                int iLast   = notes.Length - 1;

                for (int iLoop = 0; iLoop < notes.Length; iLoop++)
                {
                    Rectangle rcText = Rectangle.FromLTRB(iLeft, iTop, iLeft + m_stepNoteTextWidth, iTop + m_stepNoteTextHeight);
                    CStyle.DrawStringUsingStyle(g, rcText, notes[iLast--], m_stepNoteTextStyle);
                    iTop += m_stepNoteTextHeight;
                }
            }

            // notes.Length+1 horizontal lines bound the rows: 11 lines for 10 rows.
            for (int iLoop = 0; iLoop <= notes.Length; iLoop++)
            {
                int iLeftLine = (rcNoteText.Left);
                int iRightLine = (rcNoteText.Right);
                int iTopLine = (rcNoteText.Top) + m_stepNoteTextHeight * iLoop;

                g.DrawLine(penStepNoteFrameColor, iLeftLine, iTopLine, iRightLine, iTopLine);
            }

            dAccumulator = 0;
            iAccumulator = 0;

            // Uses the same rounding as the volume grid, so the note columns line up with the
            // volume columns.
            for (int iLoop = 0; iLoop <= iStepInc; iLoop++)
            {
                iAccumulator = Convert.ToInt32(dAccumulator);

                dAccumulator += dWidthInc;

                g.DrawLine(penStepNoteFrameColor,
                    rcNoteText.Left + iAccumulator, rcNoteText.Top,
                    rcNoteText.Left + iAccumulator, rcNoteText.Bottom);
            }

            dAccumulator = 0;
            iAccumulator = 0;

            // Each step fills one cell in row noteIndices[i], counted up from the bottom, inset
            // one pixel on every side. Example: index 2 with a 10-pixel row gives a top of bottom
            // - 10 - 20 + 1 and a height of 8.
            for (int iLoop = 0; iLoop < steps; iLoop++)
            {
                double dtWidth  = (dWidthInc * Convert.ToDouble(stepTimes[iLoop]));
                int    iWidth   = Convert.ToInt32(dtWidth);

                int iStepTop    = (m_stepNoteTextHeight * noteIndices[iLoop]);

                g.FillRectangle(brushStepNoteForeColor, 
                    rcNoteText.Left + iAccumulator + 1,
                    rcNoteText.Bottom - m_stepNoteTextHeight - iStepTop + 1,
                    iWidth - 2, m_stepNoteTextHeight - 2);

                dAccumulator += dtWidth;
                iAccumulator += iWidth;
            }

            // The border is drawn last so it stays on top of the fills.
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Lets the base class create the copy, then sets each color and the text style from the
        /// clone's own skin; the two sizes are copied as plain values.
        /// </summary>
        protected override CView CreateClone()
        {
            CArpeggiatorView clone = base.CreateClone() as CArpeggiatorView;

            clone.BackColor = clone.Skin.GetNamedColor(this.m_backColor);
            clone.FrameColor = clone.Skin.GetNamedColor(this.m_frameColor);

            clone.StepGridColor = clone.Skin.GetNamedColor(this.m_stepGridColor);
            
            clone.StepNoteBackColor = clone.Skin.GetNamedColor(this.m_stepNoteBackColor);
            clone.StepNoteFrameColor = clone.Skin.GetNamedColor(this.m_stepNoteFrameColor);
            clone.StepNoteForeColor = clone.Skin.GetNamedColor(this.m_stepNoteForeColor);

            clone.StepVolumeForeColor = clone.Skin.GetNamedColor(this.m_stepVolumeForeColor);
            clone.StepVolumeFrameColor = clone.Skin.GetNamedColor(this.m_stepVolumeFrameColor);
            clone.StepVolumeBackColor = clone.Skin.GetNamedColor(this.m_stepVolumeBackColor);

            clone.StepNoteTextHeight = this.m_stepNoteTextHeight;
            clone.StepNoteTextWidth = this.m_stepNoteTextWidth;

            clone.StepNoteTextStyle = clone.Skin.GetStyle(this.m_stepNoteTextStyle);

            return clone;
        }

        /// <summary>
        /// A color attribute is skipped when that color compares equal to Color.Empty; it is
        /// otherwise written by name, which the XML constructor resolves again through the skin.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement node = base.Save(parentElement);

            /* Colors */
            if (!m_backColor.Equals(Color.Empty))
                node.SetAttribute("backColor", m_backColor.Name);
            if (!m_frameColor.Equals(Color.Empty))
                node.SetAttribute("frameColor", m_frameColor.Name);

            if (!m_stepGridColor.Equals(Color.Empty))
                node.SetAttribute("stepGridColor", m_stepGridColor.Name);

            if (!m_stepVolumeBackColor.Equals(Color.Empty))
                node.SetAttribute("stepVolumeBackColor", m_stepVolumeBackColor.Name);
            if (!m_stepVolumeForeColor.Equals(Color.Empty))
                node.SetAttribute("stepVolumeForeColor", m_stepVolumeForeColor.Name);
            if (!m_stepVolumeFrameColor.Equals(Color.Empty))
                node.SetAttribute("stepVolumeFrameColor", m_stepVolumeFrameColor.Name);

            if (!m_stepNoteForeColor.Equals(Color.Empty))
                node.SetAttribute("stepNoteForeColor", m_stepNoteForeColor.Name);
            if (!m_stepNoteFrameColor.Equals(Color.Empty))
                node.SetAttribute("stepNoteFrameColor", m_stepNoteFrameColor.Name);
            if (!m_stepNoteBackColor.Equals(Color.Empty))
                node.SetAttribute("stepNoteBackColor", m_stepNoteBackColor.Name);

            // Both sizes are always written, so the defaults 30 and 10 are saved too; the style is
            // written only when one is set.
            node.SetAttribute("stepNoteTextWidth", m_stepNoteTextWidth.ToString());
            node.SetAttribute("stepNoteTextHeight", m_stepNoteTextHeight.ToString());

            if (m_stepNoteTextStyle != null)
                node.SetAttribute("stepNoteTextStyle", m_stepNoteTextStyle.Name);

            return node;
        }
    }
}
