/*
 * Edits a knob control that keeps a radius, whether that radius is inner or outer, and a flag for
 * changing its value on mouse release. The XML-loading constructor reads these from attributes,
 * Save writes them back under the same names, and CreateClone carries them to copies. Both drawing
 * paths treat the background image as a vertical strip of equal frames. They turn a 0..128 value
 * into a frame number and shift the source rectangle down by that many whole frames.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GUIEditor.GUI;

namespace GUIEditor.GUI
{
    public class CMultiKnob : CControl
    {
        /// <summary>
        /// Radius in pixels. m_type decides whether Save writes it as innerRadius or outerRadius.
        /// </summary>
        protected int m_radius = 4;
        private KnobTypeEnum m_type = KnobTypeEnum.InnerKnob;
        protected bool m_changeValueOnMouseUp = false;

        [System.ComponentModel.Category("CMultiKnob")]
        public int Radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        [System.ComponentModel.Category("CMultiKnob")]
        public KnobTypeEnum KnobType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        [System.ComponentModel.Category("CMultiKnob")]
        public bool ChangeValueOnMouseUp
        {
            get { return m_changeValueOnMouseUp; }
            set { m_changeValueOnMouseUp = value; }	
        }


        public CMultiKnob(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CMultiKnob", parent)
        {
            m_objectiveCClassType = "UIKnobControl";
        }

        public CMultiKnob()
        {
            m_nodeName = "CMultiKnob";
            m_objectiveCClassType = "UIKnobControl";
        }

        public CMultiKnob(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            m_objectiveCClassType = "UIKnobControl";

            if (node.Attributes["innerRadius"] != null)
            {
                m_radius = System.Convert.ToInt32(node.Attributes["innerRadius"].Value);
                m_type = KnobTypeEnum.InnerKnob;
            }

            // If a node carries both radius attributes, this block runs second and wins, leaving
            // the knob an OuterKnob with the outer value.
            if (node.Attributes["outerRadius"] != null)
            {
                m_radius = System.Convert.ToInt32(node.Attributes["outerRadius"].Value);
                m_type = KnobTypeEnum.OuterKnob;
            }

            if (node.Attributes["changeValueOnMouseUp"] != null)
			{
				// bool.Parse accepts "True" or "False" in any case and throws on other text.
				m_changeValueOnMouseUp = bool.Parse(node.Attributes["changeValueOnMouseUp"].Value);
			}

            FixSizeFromBackgroundImage();
        }

        protected override string GetObjectiveCInitParameters()
        {
            // Appends fixed arguments after the base init parameters; the leading space separates
            // them from the base string.
            return base.GetObjectiveCInitParameters() + " Quantized:false ScaleFactor:64";
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);
			// The attribute is written only when true, so a missing attribute on load leaves the
			// default false.
			if (m_changeValueOnMouseUp)
			{
				element.SetAttribute("changeValueOnMouseUp", m_changeValueOnMouseUp.ToString());
			}
            // Any type other than InnerKnob is saved as outerRadius.
            if (m_type == KnobTypeEnum.InnerKnob)
            {
                element.SetAttribute("innerRadius", m_radius.ToString());
            }
            else
            {
                element.SetAttribute("outerRadius", m_radius.ToString());
            }
           return element;
        }

        protected override CView CreateClone()
        {
            CMultiKnob result = base.CreateClone() as CMultiKnob;
            // The radius goes through the paste scaling, while the type and the flag are copied
            // unchanged.
            result.Radius = CSkin.PasteProperties.Scale(m_radius);
            result.KnobType = m_type;
			result.ChangeValueOnMouseUp = m_changeValueOnMouseUp;
            return result;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            if (m_backgroundImage != null)
            {
                int newOffset = 0;

                // Height of one frame, e.g. a 640-pixel image with 64 frames gives 10-pixel
                // frames.
                int imageHeight = m_backgroundImage.Image.Height / m_backgroundImage.NumberOfImages;

                if (m_parameter != null)
                {
                    // Integer division picks a whole frame before scaling to pixels. For example,
                    // DefaultValue 64 with 64 frames gives (64*64)/128 = 32, so the offset is
                    // 32*10 = 320 pixels.
                    newOffset = imageHeight * ((m_parameter.DefaultValue * m_backgroundImage.NumberOfImages) / 128);
                }

                // The source rectangle starts at the stored back offset plus the frame offset and
                // is as large as the control, so exactly one frame fills the control.
                g.DrawImage(this.m_backgroundImage.Image, Rectangle.FromLTRB(parentLeft + m_left,
                                                         parentTop + m_top,
                                                          parentLeft + m_right,
                                                          parentTop + m_bottom),

                                                          m_backOffset.X,
                                                          m_backOffset.Y + newOffset,
                                                          m_right - m_left,
                                                          m_bottom - m_top, GraphicsUnit.Pixel);
            }


            // With no bound parameter, a label is drawn over whatever image was drawn above.
            if (m_parameter == null)
            {
                Font font = new Font(FontFamily.GenericSansSerif, 10);
                g.DrawString("Unassigned", font, Brushes.Black,
                            parentLeft + m_left + 1,
                            parentTop + m_top + 1);
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);

        }


        public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
        {
            if (m_backgroundImage != null)
            {
                int frameHeight = m_backgroundImage.Image.Height / m_backgroundImage.NumberOfImages;


                int defaultValueFor0to128 = 0;
                // An empty default value selects frame 0. Otherwise Int32.Parse throws on text
                // that is not a whole number.
                if (m_defaultValue != "")
                {
                    defaultValueFor0to128 = Int32.Parse(m_defaultValue);

                }

                // The offset is shifted only for the base draw and restored afterwards; without
                // the restore, each repaint would add another frame offset to the stored value.
                int savedOffsetY = m_backOffset.Y;
                m_backOffset.Y += frameHeight * ((defaultValueFor0to128 * m_backgroundImage.NumberOfImages) / 128);

                base.DrawBackground(parentLeft, parentTop, hDC, hCompatibleDC);
                m_backOffset.Y = savedOffsetY;
            }
        }
    }
}
