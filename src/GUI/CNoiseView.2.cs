/*
 * Defines a rectangular control with five skin-named colours, a frame line width and a corner
 * radius, and ties its XML loading, saving, cloning and drawing to those values. The XML
 * constructor reads each optional attribute, scaling the two integers through the skin, and then
 * CreateDefaultColors fills whichever of the line, second line, back and frame colours are still
 * null with the skin's Envelope colours; AxisColor gets no default. Save writes the colours and
 * both integers back, CreateClone re-resolves the colours through the clone's skin, and Draw
 * paints a filled, framed box, rounded when the radius exceeds 1, before the base border.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;

namespace GUIEditor.GUI
{
    public class CNoiseView : CControlGroup
    {
        [Category("Common")]
        public int LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }
        /// <summary>
        /// Value kept when the XML has no lineWidth; unlike a loaded value it is not passed through
        /// the skin's Scale.
        /// </summary>
        private int m_lineWidth = 2;

        [Category("Common")]
        public int RoundedRectRadius
        {
            get { return m_roundedRectRadius; }
            set { m_roundedRectRadius = value; }
        }
        /// <summary>
        /// Above 1, Draw rounds all four corners with this radius; at 1 or less it draws a plain
        /// rectangle.
        /// </summary>
        private int m_roundedRectRadius = 2;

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
        /// <summary>
        /// Has no default in CreateDefaultColors, so it stays null unless the XML or a caller sets
        /// it.
        /// </summary>
        private CNamedColor m_axisColor;

        public CNoiseView()
        {
            m_nodeName = "CNoiseView";
            m_objectiveCClassType = "UICurveView";
            CreateDefaultColors();
        }

        /// <summary>
        /// The attribute names match those Save writes, so a saved element loads back; absent
        /// attributes leave fields at null or their initial values.
        /// </summary>
        public CNoiseView(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UICurveView";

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
            if (node.Attributes["lineWidth"] != null)
                m_lineWidth = skin.Scale(int.Parse(node.Attributes["lineWidth"].Value), true);
            if (node.Attributes["roundedRectRadius"] != null)
                m_roundedRectRadius = skin.Scale(int.Parse(node.Attributes["roundedRectRadius"].Value), true);

            // Runs after the attributes are read, so it only fills colours the XML did not name.
            CreateDefaultColors();
        }

        protected void CreateDefaultColors()
        {
            if (m_lineColor == null)
                m_lineColor = m_skin.GetNamedColor("EnvelopeLineColor");
            if (m_lineColor2 == null)
                m_lineColor2 = m_skin.GetNamedColor("EnvelopeLineColor2");
            if (m_backColor == null)
                m_backColor = m_skin.GetNamedColor("EnvelopeBackColor");
            if (m_frameColor == null)
                m_frameColor = m_skin.GetNamedColor("EnvelopeFrameColor");
        }

        /// <summary>
        /// Sets the shared fields directly instead of passing them to a base constructor, then
        /// fills the four default colours from the given skin.
        /// </summary>
        public CNoiseView(CSkin skin, CLayout layout, CDialog dialog, CView parent)
        {
            m_skin = skin;
            m_layout = layout;
            m_dialog = dialog;
            m_parent = parent;
            m_nodeName = "CNoiseView";
            m_objectiveCClassType = "UICurveView";
            CreateDefaultColors();
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            if (!BackColor.Equals(Color.Empty))
                element.SetAttribute("backColor", BackColor.Name);
            if (!FrameColor.Equals(Color.Empty))
                element.SetAttribute("frameColor", FrameColor.Name);
            if (!LineColor.Equals(Color.Empty))
                element.SetAttribute("lineColor", LineColor.Name);
            if (!LineColor2.Equals(Color.Empty))
                element.SetAttribute("lineColor2", LineColor2.Name);
            // AxisColor is the only colour tested for null here, since no default is ever assigned
            // to it.
            if (AxisColor != null && !AxisColor.Equals(Color.Empty))
                element.SetAttribute("axisColor", AxisColor.Name);
            // Both integers are always written, including their initial values when nothing was
            // loaded.
            element.SetAttribute("lineWidth", m_lineWidth.ToString());
            element.SetAttribute("roundedRectRadius", m_roundedRectRadius.ToString());            
            return element;
        }

        protected override CView CreateClone()
        {
            // The clone comes from the base CreateClone; each colour of this view is then passed
            // to the clone's skin's GetNamedColor, so the clone holds what that skin returns.
            CNoiseView clone = base.CreateClone() as CNoiseView;
            clone.BackColor = clone.Skin.GetNamedColor(this.BackColor);
            clone.FrameColor = clone.Skin.GetNamedColor(this.FrameColor);
            clone.LineColor = clone.Skin.GetNamedColor(this.LineColor);
            clone.LineColor2 = clone.Skin.GetNamedColor(this.LineColor2);
            clone.AxisColor = clone.Skin.GetNamedColor(this.AxisColor);
            return clone;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {            
            // clientRect spans the view's bounds offset by the parent's origin, and innerRect is
            // the same box inset by one pixel per side; for m_left 10 and parentLeft 100 they
            // start at x 110 and 111.
            Rectangle innerRect = Rectangle.FromLTRB(m_left + parentLeft + 1, m_top + parentTop + 1, m_right + parentLeft - 1, m_bottom + parentTop - 1);
            Rectangle clientRect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_right + parentLeft, m_bottom + parentTop);
            Brush backBrush = new SolidBrush(m_backColor.Color);
            Pen framePen = new Pen(m_frameColor.Color, m_lineWidth);
            Pen linePen = new Pen(m_lineColor.Color, 2);
            Pen linePen2 = new Pen(m_lineColor2.Color, 1);
            // Each branch fills first and frames second, so the frame is painted over the edge of
            // the background.
            if (m_roundedRectRadius > 1)
            {
                GUIHelpers.FillRoundedRectangle(g, clientRect, backBrush,
                        m_roundedRectRadius, m_roundedRectRadius, m_roundedRectRadius, m_roundedRectRadius);
                GUIHelpers.DrawRoundedRectangle(g, clientRect, framePen,
                        m_roundedRectRadius, m_roundedRectRadius, m_roundedRectRadius, m_roundedRectRadius, m_lineWidth);

            }
            else
            {
                // The plain fill uses the inset innerRect while the outline is drawn on
                // clientRect, keeping the fill inside the frame.
                g.FillRectangle(backBrush, innerRect);
                g.DrawRectangle(framePen, clientRect);
            }
            // Called last, so whatever the base border paints lies over the box.
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
