/*
 * Draws an editor preview of a 16-band analysis display as a descending staircase of bars and
 * stores three plain colors. The colors are read from and written to XML as strings through the
 * CStyle conversion helpers, and Save only writes colors that are not Color.Empty.
 */
using System;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    class CVocoderAnalysisView : CControlGroup
    {
        private Color m_foreColor = Color.White;
        private Color m_backColor = Color.DarkGray;
        private Color m_frameColor = Color.LightGray;

        [System.ComponentModel.Category("Colors")]
        public Color ForeColor
        {
            get { return m_foreColor; }
            set { m_foreColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; }
        }

        [System.ComponentModel.Category("Colors")]
        public Color FrameColor
        {
            get { return m_frameColor; }
            set { m_frameColor = value; }
        }

        public CVocoderAnalysisView()
        {
            m_nodeName = "CVocoderAnalysisView";
        }

        public CVocoderAnalysisView(CSkin skin, CView parent)
        {
            m_skin = skin;
            m_nodeName = "CVocoderAnalysisView";
            m_parent = parent;
        }

        public CVocoderAnalysisView(CSkin skin, XmlNode node, CView parent)
            : base(skin, node, parent)
        {
            if (node.Attributes["foreColor"] != null)
                m_foreColor = CStyle.GetColorFromString(node.Attributes["foreColor"].Value);
            if (node.Attributes["backColor"] != null)
                m_backColor = CStyle.GetColorFromString(node.Attributes["backColor"].Value);
            if (node.Attributes["frameColor"] != null)
                m_frameColor = CStyle.GetColorFromString(node.Attributes["frameColor"].Value);
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
            if (m_backColor.Equals(Color.Empty) == false)
                element.SetAttribute("backColor", CStyle.GetStringFromColor(m_backColor));
            if (m_frameColor.Equals(Color.Empty) == false)
                element.SetAttribute("frameColor", CStyle.GetStringFromColor(m_frameColor));
            if (m_foreColor.Equals(Color.Empty) == false)
                element.SetAttribute("foreColor", CStyle.GetStringFromColor(m_foreColor));
            return element;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            int BarCount = 16; // number of vocoder analysis lines
            int height = Height;
            // Bars share the control's width evenly and the background is widened to a whole
            // multiple: for a width of 100, each bar gets 1 + 99/16 = 7 pixels, and the filled
            // area becomes 112 wide.
            int LineWidth = 1 + (m_right - m_left - 1) / BarCount;
            Rectangle rect = Rectangle.FromLTRB(m_left + parentLeft, m_top + parentTop, m_left + parentLeft + (LineWidth * BarCount), m_top + parentTop + height);

            Brush backBrush = new SolidBrush(m_backColor);
            Brush foreBrush = new SolidBrush(m_foreColor);
            Pen framePen = new Pen(m_frameColor);

            g.FillRectangle(backBrush, rect);

            int curLeft = m_left + parentLeft;
            for (int BarIndex = 0; BarIndex < BarCount; BarIndex++)
            {
                // Heights fall linearly from the full height: with a height of 64, bar 0 is 64 and
                // bar 15 is 4 pixels tall.
                int Bar_Height = (BarCount - BarIndex) * height / BarCount;
                // Each bar is bottom-aligned on the control's bottom edge and is two pixels
                // narrower than its slot, leaving a gap between neighbors.
                g.FillRectangle(foreBrush, curLeft + 1, parentTop + m_bottom - Bar_Height, LineWidth - 2, Bar_Height);
                curLeft += LineWidth;
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
