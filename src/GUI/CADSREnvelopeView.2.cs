/*
 * A skinnable editor view that draws a three-stage envelope graph from parameter default values,
 * with the shape of each stage taken from five shared curve tables. Each constructor ensures the
 * static tables exist; the skin-aware constructors also fill the five colours from XML attributes
 * or skin defaults. Draw calls updateEnvelopeSections to turn parameter defaults into pixel
 * sections and handle rectangles, then DrawEnvelopeSection paints each section.
 * DrawEnvelopeSection samples linearInterpolate once per pixel column. Save writes the colours
 * back under the same attribute names the XML constructor reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using GUIEditor.PropertyEditors;
using System.ComponentModel;
namespace GUIEditor.GUI
{
    public partial class CADSREnvelopeView : CControlGroup
    {
        /// <summary>
        /// Only sets the node name and builds the shared tables; unlike the other constructors it
        /// doesn't call CreateDefaultColors, so the colour fields stay null until assigned.
        /// </summary>
        public CADSREnvelopeView()
        {
            this.m_nodeName = "CADSREnvelopeView";
            CADSREnvelopeView.CreateEnvelopeSlopes();
        }
        /// <summary>
        /// Colours named in the node are resolved through the skin first, so CreateDefaultColors
        /// afterwards only fills the ones still null.
        /// </summary>
        public CADSREnvelopeView(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
        {
            if (node.Attributes["segmentColor"] != null)
            {
                this.m_segmentColor = this.m_skin.GetNamedColor(node.Attributes["segmentColor"].Value);
            }
            if (node.Attributes["lineColor"] != null)
            {
                this.m_lineColor = this.m_skin.GetNamedColor(node.Attributes["lineColor"].Value);
            }
            if (node.Attributes["lineColor2"] != null)
            {
                this.m_lineColor2 = this.m_skin.GetNamedColor(node.Attributes["lineColor2"].Value);
            }
            if (node.Attributes["backColor"] != null)
            {
                this.m_backColor = this.m_skin.GetNamedColor(node.Attributes["backColor"].Value);
            }
            if (node.Attributes["frameColor"] != null)
            {
                this.m_frameColor = this.m_skin.GetNamedColor(node.Attributes["frameColor"].Value);
            }
            CADSREnvelopeView.CreateEnvelopeSlopes();
            this.CreateDefaultColors();
        }
        /// <summary>
        /// Needs m_skin to be set. Each colour left null gets the skin's named colour, or the given
        /// fallback colour.
        /// </summary>
        protected void CreateDefaultColors()
        {
            if (this.m_segmentColor == null)
            {
                this.m_segmentColor = this.m_skin.GetNamedColor("EnvelopeSegmentColor", Color.DarkGray);
            }
            if (this.m_lineColor == null)
            {
                this.m_lineColor = this.m_skin.GetNamedColor("EnvelopeLineColor", Color.Gray);
            }
            if (this.m_lineColor2 == null)
            {
                this.m_lineColor2 = this.m_skin.GetNamedColor("EnvelopeLineColor2", Color.Gray);
            }
            if (this.m_backColor == null)
            {
                this.m_backColor = this.m_skin.GetNamedColor("EnvelopeBackColor", Color.Silver);
            }
            if (this.m_frameColor == null)
            {
                this.m_frameColor = this.m_skin.GetNamedColor("EnvelopeFrameColor", Color.LightGray);
            }
        }
        /// <summary>
        /// m_skin must be assigned before CreateDefaultColors, which reads it.
        /// </summary>
        public CADSREnvelopeView(CSkin skin, CView parent)
        {
            this.m_skin = skin;
            this.m_parent = parent;
            this.m_nodeName = "CADSREnvelopeView";
            CADSREnvelopeView.CreateEnvelopeSlopes();
            this.CreateDefaultColors();
        }
        /// <summary>
        /// Builds the five static curve tables once, on the first call from any constructor. Each
        /// table has ENVELOPE_CURVE_SIZE + 1 = 1025 entries and runs from 0 at index 0 to 1 at
        /// index 1024. The tables are ordered from the curve that rises fastest early to the one
        /// that rises latest, with the straight line in the middle at index 2.
        /// </summary>
        private static void CreateEnvelopeSlopes()
        {
            if (CADSREnvelopeView.m_envelopeSlopes == null)
            {
                CADSREnvelopeView.m_envelopeSlopes = new List<double[]>();
                CADSREnvelopeView.m_envelopeSlopes.Add(new double[CADSREnvelopeView.ENVELOPE_CURVE_SIZE + 1]);
                CADSREnvelopeView.m_envelopeSlopes.Add(new double[CADSREnvelopeView.ENVELOPE_CURVE_SIZE + 1]);
                CADSREnvelopeView.m_envelopeSlopes.Add(new double[CADSREnvelopeView.ENVELOPE_CURVE_SIZE + 1]);
                CADSREnvelopeView.m_envelopeSlopes.Add(new double[CADSREnvelopeView.ENVELOPE_CURVE_SIZE + 1]);
                CADSREnvelopeView.m_envelopeSlopes.Add(new double[CADSREnvelopeView.ENVELOPE_CURVE_SIZE + 1]);
                // num falls geometrically from 1.0 by the factor num3 each step, so after 1024
                // steps it reaches num2 = 0.001; num4 is a quarter turn (pi/2) spread over 1024
                // steps.
                double num = 1.0;
                double num2 = 0.001;
                double num3 = Math.Pow(num2, 1.0 / Convert.ToDouble(CADSREnvelopeView.ENVELOPE_CURVE_SIZE));
                double num4 = 6.2831853071795862 / (4.0 * Convert.ToDouble(CADSREnvelopeView.ENVELOPE_CURVE_SIZE));
                double num5 = 4.71238898038469;
                double num6 = 0.0009765625;
                double[] array = CADSREnvelopeView.m_envelopeSlopes[0];
                double[] array2 = CADSREnvelopeView.m_envelopeSlopes[1];
                double[] array3 = CADSREnvelopeView.m_envelopeSlopes[2];
                double[] array4 = CADSREnvelopeView.m_envelopeSlopes[3];
                double[] array5 = CADSREnvelopeView.m_envelopeSlopes[4];
                for (int i = 0; i <= CADSREnvelopeView.ENVELOPE_CURVE_SIZE; i++)
                {
                    // Normalised exponential rise: num = 1 gives 0, num = 0.001 gives 1, and most
                    // of the rise comes early.
                    array[i] = 1.0 - 1.0 / (1.0 - num2) * (num - num2);
                    // Quarter sine wave, 0 at index 0 to sin(pi/2) = 1 at index 1024.
                    array2[i] = Math.Sin(Convert.ToDouble(i) * num4);
                    array3[i] = num6 * Convert.ToDouble(i);
                    // Starting at 3pi/2, 1 + sin runs from 1 + (-1) = 0 to 1 + 0 = 1, flat at
                    // first and steep at the end.
                    array4[i] = 1.0 + Math.Sin(num5 + Convert.ToDouble(i) * num4);
                    // Same exponential values as table 0 but written backwards from the end and
                    // not subtracted from 1, giving a curve that stays low and rises late.
                    array5[CADSREnvelopeView.ENVELOPE_CURVE_SIZE - i] = 1.0 / (1.0 - num2) * (num - num2);
                    num *= num3;
                }
            }
        }
        /// <summary>
        /// Writes a colour attribute for each colour that doesn't equal Color.Empty, storing the
        /// colour's Name.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement xmlElement = base.Save(parentElement);
            if (!this.m_backColor.Equals(Color.Empty))
            {
                xmlElement.SetAttribute("backColor", this.m_backColor.Name);
            }
            if (!this.m_frameColor.Equals(Color.Empty))
            {
                xmlElement.SetAttribute("frameColor", this.m_frameColor.Name);
            }
            if (!this.m_lineColor.Equals(Color.Empty))
            {
                xmlElement.SetAttribute("lineColor", this.m_lineColor.Name);
            }
            if (!this.m_lineColor2.Equals(Color.Empty))
            {
                xmlElement.SetAttribute("lineColor2", this.m_lineColor2.Name);
            }
            if (!this.m_segmentColor.Equals(Color.Empty))
            {
                xmlElement.SetAttribute("segmentColor", this.m_segmentColor.Name);
            }
            return xmlElement;
        }
        /// <summary>
        /// Lays out three sections inside drawRect; without a parameter group it leaves the count
        /// at 0, so Draw paints no sections. Each section reads three consecutive entries of the
        /// global parameter metadata, starting at the index of the "at" parameter: length, final
        /// level, slope.
        /// </summary>
        private void updateEnvelopeSections(Rectangle drawRect)
        {
            this.m_numberOfEnvelopeSections = 0;
            if (this.m_parameterGroup == null)
            {
                return;
            }
            CParameter parameter = this.m_parameterGroup.GetParameter("at");
            CParameter parameter2 = this.m_parameterGroup.GetParameter("il");
            this.m_numberOfEnvelopeSections = 3;
            this.m_loopStartStage = 2;
            this.m_loopEndStage = 2;
            // The first section starts at the default of "il", or at 0 when that parameter is
            // absent.
            int num = (parameter2 != null) ? parameter2.DefaultValue : 0;
            int num2 = 0;
            // The array is allocated only once and reused on every redraw.
            if (this.m_envelopeSections == null)
            {
                this.m_envelopeSections = new CADSREnvelopeView.EnvelopeSection[this.m_numberOfEnvelopeSections];
            }
            int i = parameter.Index;
            int j = 0;
            while (j < this.m_numberOfEnvelopeSections)
            {
                // One is added to the length, so a default of 0 still gives a section one unit
                // long.
                int defaultValue = CParameterMetadata.Instance.Parameters[i].DefaultValue + 1;
                int defaultValue2 = CParameterMetadata.Instance.Parameters[i + 1].DefaultValue;
                int defaultValue3 = CParameterMetadata.Instance.Parameters[i + 2].DefaultValue;
                // Levels and slope are divided by 127, so a default of 127 maps to 1.0. Each
                // section's initial value is the previous section's final value, set in num at the
                // end of the loop.
                this.m_envelopeSections[j].initialValue = Convert.ToDouble(num) * 0.007874015748031496;
                this.m_envelopeSections[j].finalValue = Convert.ToDouble(defaultValue2) * 0.007874015748031496;
                this.m_envelopeSections[j].slope = Convert.ToDouble(defaultValue3) * 0.007874015748031496;
                this.m_envelopeSections[j].length = defaultValue;
                num2 += defaultValue;
                num = defaultValue2;
                j++;
                i += 3;
            }
            int num3 = 0;
            int height = drawRect.Height;
            int width = drawRect.Width;
            double num4 = Convert.ToDouble(height);
            // num5 is pixels per length unit. E.g. width 300 with lengths 10, 20, 30 (total 60)
            // gives 5, so sections are 50, 100 and 150 pixels wide; rounding can make the sum
            // differ slightly from the width.
            double num5 = Convert.ToDouble(width) / Convert.ToDouble(num2);
            for (int k = 0; k < this.m_numberOfEnvelopeSections; k++)
            {
                this.m_envelopeSections[k].scaledLength = Convert.ToInt32(num5 * Convert.ToDouble(this.m_envelopeSections[k].length));
                int num6 = num3;
                int num7 = num3 + this.m_envelopeSections[k].scaledLength;
                int num8 = Convert.ToInt32(this.m_envelopeSections[k].initialValue * num4);
                int num9 = Convert.ToInt32(this.m_envelopeSections[k].finalValue * num4);
                // The slope handle sits at the horizontal middle of the section, at the curve's
                // height for delta 0.5.
                int num10 = num6 + num7 >> 1;
                int num11 = Convert.ToInt32(CADSREnvelopeView.linearInterpolate(this.m_envelopeSections[k].initialValue, this.m_envelopeSections[k].finalValue, 0.5, this.m_envelopeSections[k].slope) * num4);
                // Screen y grows downwards, so a level maps to Bottom minus level times height.
                this.m_envelopeSections[k].sectionRect = Rectangle.FromLTRB(drawRect.Left + num3, drawRect.Top, drawRect.Left + num3 + this.m_envelopeSections[k].scaledLength, drawRect.Bottom);
                this.m_envelopeSections[k].initialValueRect = CADSREnvelopeView.rectAroundPoint(drawRect.Left + num6, drawRect.Bottom - num8, this.m_pointRectSize);
                this.m_envelopeSections[k].finalValueRect = CADSREnvelopeView.rectAroundPoint(drawRect.Left + num7, drawRect.Bottom - num9, this.m_pointRectSize);
                this.m_envelopeSections[k].slopeRect = CADSREnvelopeView.rectAroundPoint(drawRect.Left + num10, drawRect.Bottom - num11, this.m_slopeRadiusSize);
                num3 += this.m_envelopeSections[k].scaledLength;
            }
        }
        /// <summary>
        /// Each colour of the clone is resolved again through the clone's own skin from this view's
        /// colour.
        /// </summary>
        protected override CView CreateClone()
        {
            CADSREnvelopeView cADSREnvelopeView = base.CreateClone() as CADSREnvelopeView;
            cADSREnvelopeView.BackColor = cADSREnvelopeView.Skin.GetNamedColor(this.m_backColor);
            cADSREnvelopeView.FrameColor = cADSREnvelopeView.Skin.GetNamedColor(this.m_frameColor);
            cADSREnvelopeView.LineColor = cADSREnvelopeView.Skin.GetNamedColor(this.m_lineColor);
            cADSREnvelopeView.LineColor2 = cADSREnvelopeView.Skin.GetNamedColor(this.m_lineColor2);
            cADSREnvelopeView.SegmentColor = cADSREnvelopeView.Skin.GetNamedColor(this.m_segmentColor);
            return cADSREnvelopeView;
        }
        /// <summary>
        /// The five colour properties appear in the "Colors" category with the named-colour editor;
        /// setters store the value as given.
        /// </summary>
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor FrameColor
        {
            get{return this.m_frameColor;}
            set{ this.m_frameColor = value;}
        }
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor
        {
            get{return this.m_backColor;}
            set{ this.m_backColor = value;}
        }
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor
        {
            get{return this.m_lineColor;}
            set{ this.m_lineColor = value;}
        }
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor2
        {
            get{return this.m_lineColor2;}
            set{ this.m_lineColor2 = value;}
        }
        [Category("Colors"), Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor SegmentColor
        {
            get{return this.m_segmentColor;}
            set{ this.m_segmentColor = value;}
        }
        /// <summary>
        /// Sections are laid out in a rectangle inset by one pixel on each side, while the frame is
        /// drawn around the full bounds.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            Rectangle rectangle = Rectangle.FromLTRB(this.m_left + parentLeft + 1, this.m_top + parentTop + 1, this.m_right + parentLeft - 1, this.m_bottom + parentTop - 1);
            Rectangle drawRect = Rectangle.FromLTRB(this.m_left + parentLeft, this.m_top + parentTop, this.m_right + parentLeft, this.m_bottom + parentTop);
            Brush brush = new SolidBrush(this.m_backColor.Color);
            new Pen(this.m_segmentColor.Color, 1f);
            Pen pen = new Pen(this.m_frameColor.Color);
            Pen pen2 = new Pen(this.m_lineColor.Color, 2f);
            Pen pen3 = new Pen(this.m_lineColor2.Color, 1f);
            Brush brush2;
            // Loop-stage colours fall back to the normal brush and pens when not set.
            if (this.m_LoopStageBackColor != null)
            {
                brush2 = new SolidBrush(this.m_LoopStageBackColor.Color);
            }
            else
            {
                brush2 = brush;
            }
            Pen pen4;
            if (this.m_LoopStageLineColor != null)
            {
                pen4 = new Pen(this.m_LoopStageLineColor.Color);
            }
            else
            {
                pen4 = pen2;
            }
            Pen pen5;
            if (this.m_LoopStageBackColor != null)
            {
                pen5 = new Pen(this.m_LoopStageBackColor.Color);
            }
            else
            {
                pen5 = pen3;
            }
            // Must run before the loop, because it sets the section count and the loop stage
            // range.
            this.updateEnvelopeSections(rectangle);
            g.DrawRectangle(pen, drawRect);
            for (int i = 0; i < this.m_numberOfEnvelopeSections; i++)
            {
                // Sections with index from m_loopStartStage up to but not including m_loopEndStage
                // use the loop colours; with both at 2, as updateEnvelopeSections sets them, the
                // range is empty.
                if (i >= this.m_loopStartStage && i < this.m_loopEndStage)
                {
                    this.DrawEnvelopeSection(g, pen4, pen5, brush2, this.m_envelopeSections[i]);
                }
                else
                {
                    this.DrawEnvelopeSection(g, pen2, pen3, brush, this.m_envelopeSections[i]);
                }
            }
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }
        /// <summary>
        /// Fills the section, then walks its pixel columns: each column gets a vertical fill line
        /// from the bottom up to the curve, and a 2-pixel segment joins it to the previous column's
        /// point. Finally the start and end squares and the slope circle are filled with the fill
        /// pen's colour and outlined with forePen.
        /// </summary>
        private void DrawEnvelopeSection(Graphics g, Pen forePen, Pen backPen, Brush backBrush, CADSREnvelopeView.EnvelopeSection envSection)
        {
            g.FillRectangle(backBrush, envSection.sectionRect);
            int num = 0;
            int num2 = 0;
            double num3 = 1.0 / Convert.ToDouble(envSection.sectionRect.Width);
            double num4 = Convert.ToDouble(envSection.sectionRect.Height);
            // The same Pen object is shared by all sections, so its width is set here and reset to
            // 1 before the handles are drawn.
            forePen.Width = 2f;
            Rectangle sectionRect = envSection.sectionRect;
            for (int i = 0; i < envSection.sectionRect.Width; i++)
            {
                // delta is i / width, so it stays below 1 and the section's right edge is left to
                // the next section.
                double delta = Convert.ToDouble(i) * num3;
                int num5 = Convert.ToInt32(CADSREnvelopeView.linearInterpolate(envSection.initialValue, envSection.finalValue, delta, envSection.slope) * num4);
                g.DrawLine(backPen, sectionRect.Left + i, sectionRect.Bottom, sectionRect.Left + i, sectionRect.Bottom - num5 + 1);
                if (i > 0)
                {
                    g.DrawLine(forePen, sectionRect.Left + num, sectionRect.Bottom - num2, sectionRect.Left + i, sectionRect.Bottom - num5);
                }
                num = i;
                num2 = num5;
            }
            Brush brush = new SolidBrush(backPen.Color);
            forePen.Width = 1f;
            g.FillRectangle(brush, envSection.initialValueRect);
            g.DrawRectangle(forePen, envSection.initialValueRect);
            g.FillRectangle(brush, envSection.finalValueRect);
            g.DrawRectangle(forePen, envSection.finalValueRect);
            g.FillEllipse(brush, envSection.slopeRect);
            g.DrawEllipse(forePen, envSection.slopeRect);
        }
        public static Rectangle rectAroundPoint(int pointX, int pointY, int rectSize)
        {
            return Rectangle.FromLTRB(pointX - rectSize, pointY - rectSize, pointX + rectSize, pointY + rectSize);
        }
        public static double linearInterpolate(double initialValue, double finalValue, double delta, double slope)
        {
            // delta from 0 to 1 becomes a table position from 0 to 1023; e.g. 0.5 gives 511.5,
            // index 511 with fraction 0.5, so entries up to 1024 are read.
            delta *= 1023.0;
            // slope is spread over the table order; num is capped at 3 so num + 1 is at most
            // 4. E.g. slope 0.6 gives 2.4: tables 2 and 3, weighted 0.4 towards table 3.
            slope *= 4.0;
            int num = Math.Min(Convert.ToInt32(Math.Truncate(slope)), 3);
            double v = slope - Convert.ToDouble(num);
            // num and num + 1 pick two adjacent curve tables; with slope from 0 to 1 both indices
            // stay within the five tables.
            double[] array = CADSREnvelopeView.m_envelopeSlopes[num];
            double[] array2 = CADSREnvelopeView.m_envelopeSlopes[num + 1];
            int num2 = Convert.ToInt32(Math.Truncate(delta));
            double v2 = delta - Convert.ToDouble(num2);
            double num3 = finalValue - initialValue;
            // Each curve table maps 0..1 onto initialValue..finalValue, reading between
            // neighbouring entries by the fraction v2.
            double num4 = initialValue + num3 * (array[num2] + v2 * (array[num2 + 1] - array[num2]));
            double num5 = initialValue + num3 * (array2[num2] + v2 * (array2[num2 + 1] - array2[num2]));
            // Blends the two curve shapes by the slope fraction v, so slope 0 follows table 0 and
            // slope 1 follows table 4.
            return num4 + v * (num5 - num4);
        }
        /// <summary>
        /// Shared by every instance and filled by CreateEnvelopeSlopes; linearInterpolate needs it
        /// to exist.
        /// </summary>
        private static List<double[]> m_envelopeSlopes;
        private static readonly int ENVELOPE_CURVE_SIZE = 1024;
        private CADSREnvelopeView.EnvelopeSection[] m_envelopeSections;
        private int m_numberOfEnvelopeSections = 3;
        private int m_loopStartStage = 2;
        private int m_loopEndStage = 2;
        /// <summary>
        /// Half-sizes in pixels for rectAroundPoint: slope circles are 6 pixels across and point
        /// squares are 8.
        /// </summary>
        private int m_slopeRadiusSize = 3;
        private int m_pointRectSize = 4;
        private CNamedColor m_LoopStageLineColor;
        private CNamedColor m_LoopStageBackColor;
        private CNamedColor m_segmentColor;
        private CNamedColor m_lineColor;
        private CNamedColor m_lineColor2;
        private CNamedColor m_backColor;
        private CNamedColor m_frameColor;
    }
}
