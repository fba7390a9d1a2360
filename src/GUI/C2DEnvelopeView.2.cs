/*
 * Renders an envelope as a chain of curved segments inside a skinned control, with its colors and
 * text style loaded from and saved to XML skin attributes. Draw lays out a points panel and a
 * lengths panel, then calls updateEnvelopeSections. That method reads the section count, the loop
 * stages and each section's endpoints and slope from the default values of the bound parameter
 * group, and caches them with pixel handle rectangles in m_envelopeSections. Draw then samples
 * each segment one pixel column at a time through linearInterpolate. linearInterpolate blends
 * curve tables that CreateEnvelopeSlopes builds once into a static list shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    public class C2DEnvelopeView : CControlGroup
    {
        /// <summary>
        /// Per-section cache that updateEnvelopeSections refills on each draw; it is only ever
        /// grown, so it can be longer than m_numberOfEnvelopeSections, and only the first that many
        /// entries are valid.
        /// </summary>
        private EnvelopeSection2[] m_envelopeSections;
        /// <summary>
        /// Section count and loop stage range; these starting values hold only until
        /// updateEnvelopeSections overwrites them from the parameter defaults, and that method sets
        /// the count to 0 when no parameter group is bound.
        /// </summary>
        private int m_numberOfEnvelopeSections = 3;
        private int m_loopStartStage = 2;
        private int m_loopEndStage = 2;

        private CNamedColor m_LoopStageLineColor;
        private CNamedColor m_lineColor;
        private CNamedColor m_backColor;
        private CNamedColor m_backColor2;
        private CNamedColor m_frameColor;
        private CStyle m_textStyle;

        /// <summary>
        /// Layout rectangles computed in Draw; m_pointsRect is also the area the section handles
        /// are mapped into.
        /// </summary>
        private Rectangle m_pointsRect;
        private Rectangle m_lengthsRect;

        /// <summary>
        /// Half-sizes in pixels of the slope handle and the point boxes, followed by the label
        /// strip sizes used by Draw's layout.
        /// </summary>
        private int m_slopeRadiusSize = 3;
        private int m_pointRectSize = 3;
        private int m_textHeight = 12;
        private int m_textWidth = 12;
        private int m_innerSpacing = 4;

        #region Properties

        [Editor(typeof(PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LoopStageLineColor
        {
            get { return m_LoopStageLineColor; }
            set { m_LoopStageLineColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor BackColor2
        {
            get { return m_backColor2; }
            set { m_backColor2 = value; }
        }

        [Category("Colors")]
        [Editor(typeof(PropertyEditors.CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor LineColor
        {
            get { return m_lineColor; }
            set { m_lineColor = value; }
        }

        #endregion


        /// <summary>
        /// Five curve tables of ENVELOPE_CURVE_SIZE + 1 entries, each rising from 0 to 1 with a
        /// different shape; the list is static, so the first constructor that runs builds it and
        /// the static linearInterpolate reads it.
        /// </summary>
        private static List<double[]> m_envelopeSlopes;

        /// <summary>
        /// Leaves every color null because no skin is available here; the colors must be assigned
        /// before Draw dereferences them.
        /// </summary>
        public C2DEnvelopeView()
        {
            m_nodeName = "C2DEnvelopeView";
            CreateEnvelopeSlopes();
        }


        /// <summary>
        /// Builds the view from a skin XML node; each color or style attribute is optional and is
        /// resolved by name through the skin.
        /// </summary>
        public C2DEnvelopeView(CSkin skin, XmlNode node, CView parent)
            : base(skin, node, parent)
        {
            if (node.Attributes["loopLineColor"] != null)
                m_LoopStageLineColor = m_skin.GetNamedColor(node.Attributes["loopLineColor"].Value);
            if (node.Attributes["lineColor"] != null)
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
            // Runs after the attribute reads, so it fills only the colors the node left unset; the
            // text style has no default and can stay null.
            CreateDefaultColors();
        }

        /// <summary>
        /// Passes each color and the style through the clone's own skin before assigning them,
        /// while the parameter group is assigned directly, so the clone and the original point at
        /// the same group.
        /// </summary>
        protected override CView CreateClone()
        {
            C2DEnvelopeView view = base.CreateClone() as C2DEnvelopeView;
            view.BackColor = view.Skin.GetNamedColor(m_backColor);
            view.BackColor2 = view.Skin.GetNamedColor(m_backColor2);
            view.FrameColor = view.Skin.GetNamedColor(m_frameColor);
            view.LineColor = view.Skin.GetNamedColor(m_lineColor);
            view.LoopStageLineColor = view.Skin.GetNamedColor(m_LoopStageLineColor);
            view.ParameterGroup = m_parameterGroup;
            view.TextStyle = view.Skin.GetStyle(m_textStyle);
            return view;
        }

        /// <summary>
        /// Skin-based constructor without XML: it sets the base fields directly and gives every
        /// color its skin default.
        /// </summary>
        public C2DEnvelopeView(CSkin skin, CView parent)
        {
            this.m_parent = parent;
            this.m_skin = skin;
            this.m_nodeName = "C2DEnvelopeView";
            CreateEnvelopeSlopes();
            CreateDefaultColors();
        }

        /// <summary>
        /// Replaces only null colors, asking the skin for a named color and passing a fallback
        /// color; TextStyle is not covered here, which is why Draw checks it for null.
        /// </summary>
        protected void CreateDefaultColors()
        {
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

        #region Static Framework Overrides

        /// <summary>
        /// The null check on the static list means the tables are filled once and later instances
        /// reuse them.
        /// </summary>
        private void CreateEnvelopeSlopes()
        {
            if (m_envelopeSlopes == null)
            {
                m_envelopeSlopes = new List<double[]>();
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                m_envelopeSlopes.Add(new double[ENVELOPE_CURVE_SIZE + 1]);
                double ampValue = 1;
                double minimum = 0.001;
                // Per-step factor: multiplying 1 by it 1024 times reaches minimum, so ampValue
                // decays from 1 to 0.001 across the table.
                double temp = System.Math.Pow(minimum, 1.0 / System.Convert.ToDouble(1024));
                // Angle step of pi/2048, so 1024 steps cover exactly a quarter turn.
                double tempPi = 2 * System.Math.PI / (4 * System.Convert.ToDouble(ENVELOPE_CURVE_SIZE));
                // Three half pi is where sine equals -1, so sin2 starts at 1 + (-1) = 0 and climbs
                // to 1 + sin(2 pi) = 1.
                double piHalf = System.Math.PI / 2 * 3;
                double tempLin = 1.0 / System.Convert.ToDouble(1024);
                double[] exp1 = m_envelopeSlopes[0];
                double[] sin1 = m_envelopeSlopes[1];
                double[] lin2 = m_envelopeSlopes[2];
                double[] sin2 = m_envelopeSlopes[3];
                double[] exp2 = m_envelopeSlopes[4];
                for (int i = 0; i <= ENVELOPE_CURVE_SIZE; ++i)
                {
                    // Normalized rise of the decaying ampValue: index 0 gives 1 - 1 = 0 and index
                    // 1024 gives 1 - 0 = 1, with the fastest change at the start.
                    exp1[i] = 1.0 - 1.0 / (1.0 - minimum) * (ampValue - minimum);
                    sin1[i] = System.Math.Sin(System.Convert.ToDouble(i) * tempPi);
                    lin2[i] = tempLin * System.Convert.ToDouble(i);
                    sin2[i] = 1.0 + System.Math.Sin(piHalf + System.Convert.ToDouble(i) * tempPi);
                    // Same decay written backwards from the end, so exp2[1024] = 1 and exp2[0] =
                    // 0, with most of the rise near the end; the table order is therefore fast
                    // rise, sine, linear, shifted sine, slow rise.
                    exp2[ENVELOPE_CURVE_SIZE - i] = 1 / (1.0 - minimum) * (ampValue - minimum);
                    ampValue *= temp;
                }
            }
        }


        /// <summary>
        /// Table resolution; linearInterpolate's 1023 scale and its clamp to Count - 2 depend on
        /// each table having 1025 entries.
        /// </summary>
        private static readonly int ENVELOPE_CURVE_SIZE = 1024;
        #endregion



        /// <summary>
        /// Writes each non-null color and the style under the same attribute names the XML
        /// constructor reads, so a saved view reloads with the same skin references.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement node = base.Save(parentElement);
            if (m_backColor != null)
                node.SetAttribute("backColor", m_backColor.Name);
            if (m_backColor2 != null)
                node.SetAttribute("backColor2", m_backColor2.Name);
            if (m_frameColor != null)
                node.SetAttribute("frameColor", m_frameColor.Name);
            if (m_lineColor != null)
                node.SetAttribute("lineColor", m_lineColor.Name);
            if (m_LoopStageLineColor != null)
                node.SetAttribute("loopLineColor", m_LoopStageLineColor.Name);
            if (m_textStyle != null)
                node.SetAttribute("textStyle", m_textStyle.Name);
            return node;
        }

        /// <summary>
        /// Rebuilds the section cache from parameter default values, then maps each section's
        /// start, end and slope handle into drawRect pixels.
        /// </summary>
        private void updateEnvelopeSections(Rectangle drawRect)
        {
            //Update the Envelope counters.
            m_numberOfEnvelopeSections = 0;
            // With no bound group the count stays 0, so Draw's section loop draws nothing.
            if (m_parameterGroup == null) return;

            //find the parameters that we need to run this function
            GUIEditor.ParameterMetadata.CParameter parNumSections = m_parameterGroup.GetParameter("ns");
            GUIEditor.ParameterMetadata.CParameter parLoopStage = m_parameterGroup.GetParameter("ls");
            GUIEditor.ParameterMetadata.CParameter parLoopEnd = m_parameterGroup.GetParameter("le");
            GUIEditor.ParameterMetadata.CParameter parStartX = m_parameterGroup.GetParameter("ix");
            GUIEditor.ParameterMetadata.CParameter parStartY = m_parameterGroup.GetParameter("iy");

            GUIEditor.ParameterMetadata.CParameter parFirstLength = m_parameterGroup.GetParameter("0l");

            // The stored count is one less than the number of sections; for example, a default of
            // 2 yields 3 sections.
            m_numberOfEnvelopeSections = parNumSections.DefaultValue + 1;
            m_loopStartStage = parLoopStage.DefaultValue;
            m_loopEndStage = parLoopEnd.DefaultValue;

            int initialX = parStartX.DefaultValue;
            int initialY = parStartY.DefaultValue;
            int totalSize = 0;

            // The array is reallocated only when it is too small; a shorter section list reuses
            // the larger array.
            if (m_envelopeSections == null || m_envelopeSections.Length < m_numberOfEnvelopeSections)
            {
                m_envelopeSections = new EnvelopeSection2[m_numberOfEnvelopeSections];
            }

            // Section data is read by absolute position in the global parameter list, starting at
            // the first section's length parameter. Each section needs four consecutive parameters
            // (length, end X, end Y and slope), so pi advances by 4.
            int pi = parFirstLength.Index;
            for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
            {
                // Lengths are stored minus one, so a default of 0 still gives a length of 1.
                int length = GUIEditor.ParameterMetadata.CParameterMetadata.Instance.Parameters[pi + 0].DefaultValue + 1;
                int finalX = GUIEditor.ParameterMetadata.CParameterMetadata.Instance.Parameters[pi + 1].DefaultValue;
                int finalY = GUIEditor.ParameterMetadata.CParameterMetadata.Instance.Parameters[pi + 2].DefaultValue;
                int slope = GUIEditor.ParameterMetadata.CParameterMetadata.Instance.Parameters[pi + 3].DefaultValue;

                // Raw values are scaled to 0..1 by dividing by 127; for example, 127 gives 1.0 and
                // 64 gives about 0.504.
                m_envelopeSections[i].initialX = Convert.ToDouble(initialX) * (1.0 / 127.0);
                m_envelopeSections[i].initialY = Convert.ToDouble(initialY) * (1.0 / 127.0);
                m_envelopeSections[i].finalX = Convert.ToDouble(finalX) * (1.0 / 127.0);
                m_envelopeSections[i].finalY = Convert.ToDouble(finalY) * (1.0 / 127.0);
                m_envelopeSections[i].slope = Convert.ToDouble(slope) * (1.0 / 127.0);
                m_envelopeSections[i].length = length;


                totalSize += length;

                // Each section starts where the previous one ended, so only the first section uses
                // the ix and iy parameters.
                initialX = finalX;
                initialY = finalY;
                pi += 4;
            }

            for (int i = 0; i < m_numberOfEnvelopeSections; i++)
            {
                // Normalized 0..1 values become pixels; the Y calls pass Bottom for 0 and Top for
                // 1, so larger values are drawn higher.
                int initialPointX = GUIHelpers.transformCoordinate(m_envelopeSections[i].initialX, 0, 1, drawRect.Left, drawRect.Right);
                int initialPointY = GUIHelpers.transformCoordinate(m_envelopeSections[i].initialY, 0, 1, drawRect.Bottom, drawRect.Top);
                int finalPointX = GUIHelpers.transformCoordinate(m_envelopeSections[i].finalX, 0, 1, drawRect.Left, drawRect.Right);
                int finalPointY = GUIHelpers.transformCoordinate(m_envelopeSections[i].finalY, 0, 1, drawRect.Bottom, drawRect.Top);

                // The slope handle sits halfway across the segment at the curve's height for time
                // 0.5, so it moves when the slope value changes.
                int slopePointX = (initialPointX + finalPointX) >> 1;
                int slopePointY = GUIHelpers.transformCoordinate(linearInterpolate(m_envelopeSections[i].initialY, m_envelopeSections[i].finalY, 0.5, m_envelopeSections[i].slope),
                    0, 1, drawRect.Bottom, drawRect.Top);

                // Handle boxes used by Draw; they are recomputed on every draw, so they follow
                // resizing.
                m_envelopeSections[i].initialValueRect = rectAroundPoint(initialPointX, initialPointY, m_pointRectSize);
                m_envelopeSections[i].finalValueRect = rectAroundPoint(finalPointX, finalPointY, m_pointRectSize);
                m_envelopeSections[i].slopeRect = rectAroundPoint(slopePointX, slopePointY, m_slopeRadiusSize);

            }
        }

        /// <summary>
        /// Requires all five colors to be non-null; m_textStyle alone may be null, which only skips
        /// the labels.
        /// </summary>
        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            // rect is the frame inset by one pixel on every side, and it is the area the panels
            // are laid out in.
            Rectangle rect = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, m_right + parentLeft - 1, m_bottom + parentTop - 1);
            Rectangle frameRect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);

            // Brushes and pens are created on each draw and disposed near the end of Draw.
            Brush backBrush = new SolidBrush(m_backColor.Color);
            Brush back2Brush = new SolidBrush(m_backColor2.Color);
            Pen framePen = new Pen(m_frameColor.Color);
            Pen linePen = new Pen(m_lineColor.Color, 1);
            Pen loopPen = new Pen(m_LoopStageLineColor.Color, 1);

            //initialize and calculate the position of our sub views.
            m_pointsRect = Rectangle.FromLTRB(rect.Left + m_textWidth, rect.Top + m_innerSpacing,
                rect.Left + m_textWidth + (rect.Width - m_textWidth - m_innerSpacing * 2) / 2, rect.Bottom - m_textHeight);
            // The lengths panel fills what remains to the right of the points panel, which takes
            // half of the width left after the 12-pixel Y label column and two 4-pixel gaps; for
            // example, a 198-pixel rect gives the points panel (198 - 12 - 8) / 2 = 89 pixels.
            m_lengthsRect = Rectangle.FromLTRB(m_pointsRect.Right + m_innerSpacing, rect.Top + m_innerSpacing,
                rect.Right - m_innerSpacing, rect.Bottom - m_textHeight);
            Rectangle pointsLabel = Rectangle.FromLTRB(m_pointsRect.Left + 1, m_pointsRect.Bottom - 1,
                m_pointsRect.Right - 1, m_pointsRect.Bottom + m_textHeight - 1);
            // The Y label sits in the text column to the left of the points panel's top edge,
            // while the X and Lengths labels sit in the strips below each panel.
            Rectangle pointsLabel2 = Rectangle.FromLTRB(m_pointsRect.Left - m_textWidth + 1, m_pointsRect.Top + 1,
                m_pointsRect.Left - 1, m_pointsRect.Top + m_textHeight - 1);
            Rectangle lengthsLabel = Rectangle.FromLTRB(m_lengthsRect.Left + 1, m_lengthsRect.Bottom - 1,
                m_lengthsRect.Right - 1, m_lengthsRect.Bottom + m_textHeight - 1);

            // Backgrounds are filled before any lines, so the curve and handles draw on top of
            // them.
            g.FillRectangle(backBrush, frameRect);
            g.FillRectangle(back2Brush, m_pointsRect);
            g.FillRectangle(back2Brush, m_lengthsRect);
            g.DrawRectangle(framePen, frameRect);

            //draw the text and backgrounds for the sub views.
            if (m_textStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, pointsLabel, "X", m_textStyle);
                CStyle.DrawStringUsingStyle(g, pointsLabel2, "Y", m_textStyle);
                CStyle.DrawStringUsingStyle(g, lengthsLabel, "Lengths", m_textStyle);
            }


            //This is our main drawing loop.
            updateEnvelopeSections(m_pointsRect);

            // -1 marks that no point has been plotted yet, so the first sample is only remembered;
            // after that, lines run on across section boundaries because the previous point
            // carries into the next section.
            int oldPointX = -1;
            int oldPointY = -1;

            for (int i = 0; i < m_numberOfEnvelopeSections; ++i)
            {
                int initialPointX = GUIHelpers.transformCoordinate(m_envelopeSections[i].initialX, 0, 1, m_pointsRect.Left, m_pointsRect.Right);
                int finalPointX = GUIHelpers.transformCoordinate(m_envelopeSections[i].finalX, 0, 1, m_pointsRect.Left, m_pointsRect.Right);
                int numPoints = finalPointX - initialPointX;
                int deltaX = 1;
                Pen pen = linePen;

                // The loop range is half-open: sections from the loop start up to but not
                // including the loop end use loopPen, so equal stages, such as the starting values
                // 2 and 2, highlight no section.
                if (i >= m_loopStartStage && i < m_loopEndStage)
                {
                    pen = loopPen;
                }


                // Segments running right to left are sampled leftwards; a segment whose ends share
                // an X column yields no samples, and the next section's line connects from the
                // last plotted point.
                if (finalPointX < initialPointX)
                {
                    numPoints = -numPoints;
                    deltaX = -1;
                }
                if (numPoints > 0)
                {
                    double segment = 1.0 / Convert.ToDouble(numPoints);
                    // One sample per pixel column, with time running from 0 up to but not
                    // including 1; for example, 30 columns give times 0, 1/30 ... 29/30, and the
                    // end point coincides with the next section's first sample because every table
                    // starts at 0.
                    for (int j = 0; j < numPoints; j++)
                    {
                        double time = Convert.ToDouble(j) * segment;
                        double val = linearInterpolate(m_envelopeSections[i].initialY, m_envelopeSections[i].finalY,
                            time, m_envelopeSections[i].slope);
                        int pointX = initialPointX + j * deltaX;
                        int pointY = GUIHelpers.transformCoordinate(val, 0, 1, m_pointsRect.Bottom, m_pointsRect.Top);

                        if (oldPointX >= 0 && oldPointY >= 0)
                            g.DrawLine(pen, oldPointX, oldPointY, pointX, pointY);

                        oldPointX = pointX;
                        oldPointY = pointY;

                    }
                }

                //draw the initial value box
                g.FillRectangle(backBrush, m_envelopeSections[i].initialValueRect);
                // Handles are outlined with the section's pen, so loop sections get loop-colored
                // handles; they are drawn after this section's curve but before any later
                // section's curve.
                g.DrawRectangle(pen, m_envelopeSections[i].initialValueRect);

                //draw the seconday value box
                g.FillRectangle(backBrush, m_envelopeSections[i].finalValueRect);
                g.DrawRectangle(pen, m_envelopeSections[i].finalValueRect);

                //draw the slope selector
                g.FillEllipse(backBrush, m_envelopeSections[i].slopeRect);
                g.DrawEllipse(pen, m_envelopeSections[i].slopeRect);
            }

            backBrush.Dispose();
            back2Brush.Dispose();
            framePen.Dispose();
            linePen.Dispose();
            loopPen.Dispose();

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        /// <summary>
        /// Returns a square of side 2 * rectSize centered on the point; for example, (50, 20, 3)
        /// gives left 47, top 17, right 53 and bottom 23.
        /// </summary>
        public static Rectangle rectAroundPoint(int pointX, int pointY, int rectSize)
        {
            return Rectangle.FromLTRB(pointX - rectSize, pointY - rectSize, pointX + rectSize, pointY + rectSize);
        }

        /// <summary>
        /// Returns the value at time delta (0..1) between initialValue and finalValue along a curve
        /// chosen by slope (0..1). Slope 0 uses the fast-rising table, 0.5 the straight line and 1
        /// the slow-rising table, with blends between neighbouring tables. The static tables must
        /// already have been built by a constructor.
        /// </summary>
        public static double linearInterpolate(double initialValue, double finalValue, double delta, double slope)
        {
            // Scaling by 1023 rather than 1024 keeps linIndex + 1 inside the 1025-entry tables
            // when delta is 1.
            delta *= 1023.0;
            // Slope becomes a table position from 0 to 4: the integer part picks a pair of tables
            // and the fraction mixes them.
            slope *= 4;



            int expIndex = Convert.ToInt32(Math.Truncate(slope));
            // The clamp keeps expIndex + 1 a valid table; slope 1 gives 4, which is clamped to 3
            // with expMix 1, meaning the last table alone.
            if (expIndex > m_envelopeSlopes.Count - 2)
                expIndex = m_envelopeSlopes.Count - 2;
            double expMix = slope - Convert.ToDouble(expIndex);

            double[] exp1 = m_envelopeSlopes[expIndex];
            double[] exp2 = m_envelopeSlopes[expIndex + 1];

            int linIndex = Convert.ToInt32(Math.Truncate(delta));
            double linMix = delta - Convert.ToDouble(linIndex);

            double range = finalValue - initialValue;
            // Each table is read with linear interpolation between neighbouring entries and scaled
            // into the value range. For example, slope 0.5 and delta 0.5 give position 511.5 in
            // the linear table, about 0.4995, so the result is initialValue plus 0.4995 of the
            // range. A negative range gives a falling segment.
            double yval1 = initialValue + range * (exp1[linIndex] + linMix * (exp1[linIndex + 1] - exp1[linIndex]));
            double yval2 = initialValue + range * (exp2[linIndex] + linMix * (exp2[linIndex + 1] - exp2[linIndex]));

            return yval1 + expMix * (yval2 - yval1);
        }

    }
}
