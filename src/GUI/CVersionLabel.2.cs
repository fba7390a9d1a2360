using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using GUIEditor.UndoOperations;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A label that draws a fixed version string in its text style and widens itself to fit that
    /// string.
    /// </summary>
    public class CVersionLabel : CControl
    {
        protected CStyle m_textStyle;

        #region Publics

        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        [Category("CVersionLabel")]
        public CStyle TextStyle
        {
            get { return m_textStyle; }
            set { m_textStyle = value; }
        }
        [Browsable(false)]
        public string TextStyleName
        {
            // This throws when no style has been set, unlike Save, which checks for null first.
            get { return (m_textStyle.Name); }
            set
            {
                m_textStyle = Skin.GetStyle(value);
            }
        }
        #endregion

        public CVersionLabel():
            base()
        {
            m_nodeName = "CVersionLabel";
        }
        public CVersionLabel(CSkin skin, CView parent)
            : base(skin, "CVersionLabel", parent)
        {
        }

        public CVersionLabel(CSkin skin, XmlNode node, CView parent)
            : base(skin, node, parent)
        {
            if (node.Attributes["textStyle"] != null)
            {
                // The name is resolved through Skin, so a style name that the skin does not know
                // gives whatever GetStyle returns for it.
                TextStyleName = node.Attributes["textStyle"].Value;
            }

        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement controlItem;

            controlItem = base.Save(parentElement);
            // The attribute is omitted when there is no style, and the loading constructor then
            // leaves the style unset.
            if (m_textStyle != null)
            {
                controlItem.SetAttribute("textStyle", m_textStyle.Name);
            }


            return (controlItem);
        }

        protected override CView CreateClone()
        {
            // Clone myself.
            CVersionLabel Clone = base.CreateClone() as CVersionLabel;

            // The style is looked up again through the clone's own skin, so the copy refers to
            // that skin's style object rather than holding the original reference directly.
            Clone.TextStyle = Clone.Skin.GetStyle(m_textStyle);

            return (Clone);
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            string versionNumber = "2.5.1.35";

            // if we have a style that is not null
            if (m_textStyle != null)
            {
                // Version Number text should auto-size properly 
                // if the style is changed after initial setup

                // Measure the string using our style
                SizeF strMeasurement = CStyle.MeasureString(g, versionNumber, m_textStyle);

                // Get the width and height
                int intMeasurementHeight = Convert.ToInt32(strMeasurement.Height + 0.5f);
                // Both sizes are rounded to the nearest pixel before comparing, so 40.5 becomes
                // 41; the control only ever grows here and never shrinks back when the text gets
                // smaller.
                int intMeasurementWidth = Convert.ToInt32(strMeasurement.Width + 0.5f);
                
                // Check to see if the height is greater than our control height
                if (intMeasurementHeight > Height)
                {
                    // we need to fit the control to the measured height 
                    Bottom += intMeasurementHeight - Height;
                }

                // Check to see if the width is greater than our control width
                if (intMeasurementWidth > Width)
                {
                    // Measure the difference in widths
                    int widthDifference = intMeasurementWidth - Width;

                    // Check how we align the text
                    switch (m_textStyle.TextAlign)
                    {
                        // The side that grows follows the alignment, so the anchored edge of the
                        // text stays where it was on screen.
                        case eHoriTxtAlign.kCenterText:
                            // if our text is Center aligned, we need to expand the left and right
                            // coords out equally.
                            m_left -= widthDifference / 2;
                            // Integer halving drops the odd pixel, so a difference of 5 moves left
                            // by 2 and right by 2, and the control stays one pixel narrower than
                            // the text until the next draw grows it again.
                            m_right += widthDifference / 2;
                            break;
                        case eHoriTxtAlign.kLeftText:
                            // if our text is Left aligned, we need to expand the right coord
                            m_right += widthDifference;
                            break;
                        case eHoriTxtAlign.kRightText:
                            // if our text is Right aligned, we need to expand the left coord
                            m_left -= widthDifference;
                            break;
                        default:
                            // we shouldn't get here, but if we do, we just won't adjust
                            // left or right.
                            break;
                    }
                }
            }

            // Draw out the control
            base.Draw(parentLeft, parentTop, g);

            // Draw out the string with our style
            CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(
            parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom),
            @"2.5.1.35", m_textStyle);

            // draw a border around our control
            DrawBorderAroundControl(parentLeft, parentTop, g);
        }
    }
}
