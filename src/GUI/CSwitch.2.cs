/*
 * A switch control that shows a parameter's state by picking one frame from a background image
 * split vertically into equal frames. The number of frames is read from XML, written back on save,
 * and used in DrawBackground to work out the frame offset before the base class draws it.
 */
using System;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A graphical on/off switch for a boolean-type parameter
    /// </summary>
    public class CSwitch : CControl 
    {
        [System.ComponentModel.Category("CSwitch")]
        public int NumberOfImages { get { return m_numberOfImages; } set { m_numberOfImages = value; } }

        #region Members

        int m_numberOfImages = 1;

        #endregion

        #region Constructors

        public CSwitch()
        {
            m_nodeName = "CSwitch";
        }

        public CSwitch(CSkin skin, CView parent) : base(skin, "CSwitch", parent)
        {
        }

        public CSwitch(CSkin skin, XmlNode node, CView parent)
            : base(skin, node, parent)
        {
            // The numberOfImages attribute must be present in the node; it is read without a null
            // check.
            m_numberOfImages = Convert.ToInt32(node.Attributes["numberOfImages"].Value);
        }

        #endregion

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement controlElement = base.Save(parentElement);

            controlElement.SetAttribute("numberOfImages", m_numberOfImages.ToString());

            return controlElement;
        }

		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			if (m_backgroundImage != null)
			{

                // Frame height is the image height divided by the frame count, for example 60 / 3
                // = 20, so a default value of 2 gives an offset of 40; an empty default value
                // picks frame 0.
                int height = m_backgroundImage.Image.Height / m_numberOfImages;

                int value = 0;
                if (m_defaultValue != "")
                {
                    value = int.Parse(m_defaultValue);
                }


                m_backOffset.Y = height * value;
			

				base.DrawBackground(parentLeft, parentTop, hDC, hCompatibleDC);
			}
		}
    }
}
