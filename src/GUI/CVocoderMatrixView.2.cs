/*
 * Draws a vocoder matrix control: a grid filled with a back color and ruled with frame-colored
 * lines. Each of 16 parameters, named by one character of "0123456789ABCDEF" followed by m, marks
 * one cell in its column. The column comes from that character's position, and the row from the
 * parameter's default value counted up from the bottom. Colors are plain System.Drawing colors
 * stored as strings through CStyle, defaulting to white, dark gray and light gray.
 */
namespace GUIEditor.GUI
{
    using System;
    using System.Drawing;
    using System.Xml;
    using Properties;
    using System.Drawing.Design;
    using System.ComponentModel;
    using GUIEditor.Tools;
    using GUIEditor.PropertyEditors;
    using System.Drawing.Drawing2D;

    class CVocoderMatrixView : CControlGroup
    {
        private Color m_foreColor = Color.White;
        private Color m_backColor = Color.DarkGray;
        private Color m_frameColor = Color.LightGray;

        [Category("Colors")]
        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; } }
        [Category("Colors")]
        public Color BackColor { get { return m_backColor; } set { m_backColor = value; } }
        [Category("Colors")]
        public Color FrameColor { get { return m_frameColor; } set { m_frameColor = value; } }

        public CVocoderMatrixView()
        {
            m_nodeName = "CVocoderMatrixView";
        }

        public CVocoderMatrixView(CSkin skin, CView parent)
        {
            m_skin = skin;
            m_nodeName = "CVocoderMatrixView";
            m_parent = parent;
        }

        public CVocoderMatrixView(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
        {
            // Each attribute that is present is parsed with CStyle.GetColorFromString. Save writes
            // the colors back with GetStringFromColor under the same attribute names.
            if (node.Attributes["foreColor"] != null)
            {
                m_foreColor = CStyle.GetColorFromString(node.Attributes["foreColor"].Value);
            }

            if (node.Attributes["backColor"] != null)
            {
                m_backColor = CStyle.GetColorFromString(node.Attributes["backColor"].Value);
            }

            if (node.Attributes["frameColor"] != null)
            {
                m_frameColor = CStyle.GetColorFromString(node.Attributes["frameColor"].Value);
            }
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);

            if (!m_backColor.Equals(Color.Empty))
            {
                element.SetAttribute("backColor", CStyle.GetStringFromColor(m_backColor));
            }

            if (!m_frameColor.Equals(Color.Empty))
            {
                element.SetAttribute("frameColor", CStyle.GetStringFromColor(m_frameColor));
            }
            if (!m_foreColor.Equals(Color.Empty))
            {
                element.SetAttribute("foreColor", CStyle.GetStringFromColor(m_foreColor));
            }
            return element;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            int boxSize = 16;

            // rows and columns are the control's height and width divided by boxSize, rounded up:
            // a height of 64 gives 1 + 63/16 = 4, and 65 gives 5. bounds grows to that whole
            // number of 16-pixel steps.
            int rows = 1 + (m_bottom - m_top - 1) / boxSize;
            int columns = 1 + (m_right - m_left - 1) / boxSize;

            Rectangle bounds = Rectangle.FromLTRB(m_left + parentLeft,
                m_top + parentTop,
                m_left + parentLeft + (columns * boxSize),
                m_top + parentTop + (rows * boxSize));

            Brush backBrush = new SolidBrush(m_backColor);
            Brush foreBrush = new SolidBrush(m_foreColor);
            Pen framePen = new Pen(m_frameColor);

            g.FillRectangle(backBrush, bounds);

            // Seventeen vertical lines are drawn, each columns pixels right of the last; below,
            // seventeen horizontal lines are drawn rows pixels apart.
            int x = (m_left + parentLeft);
            for (int col = 0; col <= boxSize; col++)
            {
                g.DrawLine(framePen, x, (m_top + parentTop), x, (m_top + parentTop) + rows * boxSize);
                x += columns;
            }

            int y = (m_top + parentTop);
            for (int row = 0; row <= boxSize; row++)
            {
                g.DrawLine(framePen, (m_left + parentLeft), y, (m_left + parentLeft) + columns * boxSize, y);
                y += rows;
            }

            String table = "0123456789ABCDEF";

            if (m_parameterGroup != null)
            {
                // Column i holds the parameter named table[i] followed by m. A missing parameter
                // leaves its column empty.
                for (int i = 0; i < boxSize; i++)
                {
                    CParameter m = m_parameterGroup.GetParameter(table[i] + "m");
                    if (m != null)
                    {
                        // Rows count from the top, so a default of 0 lands in row 15 and a default
                        // of 15 in row 0. The filled cell is columns by rows pixels, inset one
                        // pixel so the grid lines stay visible.
                        int value = (boxSize - 1) - m.DefaultValue;

                        int pointX = (m_left + parentLeft) + (i * columns);
                        int pointY = (m_top + parentTop) + (value * rows);

                        g.FillRectangle(foreBrush, pointX + 1, pointY + 1, columns - 1, rows - 1);
                    }
                }
            }
            base.DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
