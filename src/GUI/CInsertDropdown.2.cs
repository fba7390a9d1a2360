/*
 * Shows a parameter's value either as one frame picked from a vertical strip of background images
 * or, when style bit 2048 is clear, as text drawn with the off style. The off and on styles are
 * read from XML attributes by name through the skin, written back by name in Save, and looked up
 * again in the clone's skin when copied. DrawBackground and Draw work out the same vertical image
 * offset from the value index, so the GDI blit and the Graphics drawing show the same frame.
 */
using System;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CInsertDropdown : CControl
    {
        #region Properties

		[System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), System.ComponentModel.Category("CInsertDropdown")]
		public CStyle OffStyle { get { return m_offStyle; } set { m_offStyle = value; } }

		[System.ComponentModel.Editor(typeof(GUIEditor.PropertyEditors.CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), System.ComponentModel.Category("CInsertDropdown")]
		public CStyle OnStyle { get { return m_onStyle; } set { m_onStyle = value; } }
		
		#endregion

        #region Members

		CStyle m_offStyle;
		CStyle m_onStyle;

        #endregion

        #region Constructors
	
        public CInsertDropdown(CSkin skin, CView parent) : base(skin, "CInsertDropdown", parent) {}

        /// <summary>
        /// Both style attributes are optional; a missing one leaves its style null, and Save then
        /// leaves that attribute out.
        /// </summary>
        public CInsertDropdown(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
        {
            if(node.Attributes["offStyle"] != null)
            {
				m_offStyle = m_skin.GetStyle(node.Attributes["offStyle"].Value);
            }
            if(node.Attributes["onStyle"] != null)
            {
				m_onStyle = m_skin.GetStyle(node.Attributes["onStyle"].Value);
            }
        }

        #endregion

		public override XmlElement Save(XmlElement parentElement)
		{
			// Style bit 512 is set before every save; any other style bits,
			// including 2048, are kept and written out.
			m_style |= 512;
			XmlElement controlElement = base.Save(parentElement);

			if (m_offStyle != null)
			{
				controlElement.SetAttribute("offStyle", m_offStyle.Name);
			}
			if (m_onStyle != null)
			{
				controlElement.SetAttribute("onStyle", m_onStyle.Name);
			}
			

			return controlElement;
		}
		
		public override void DrawBackground(int parentLeft, int parentTop, IntPtr hDC, IntPtr hCompatibleDC)
		{
			// In image mode the value index picks a frame: with index 2 and a control 20 pixels
			// high, the source offset is 2 * 20 = 40. Outside image mode, or with no parameter,
			// the first frame is used.
			if ((m_style & 2048) > 0 && m_parameter != null)
			{
				int value = 0;
				CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
                // A non-empty default string is looked up by text in the parameter's value list;
                // an empty one falls back to the parameter's own default index.
                if (m_defaultValue != "")
                {
                    value = valueList.IndexOf(m_defaultValue);
                }
                else
                {
                    value = m_parameter.DefaultValue;
                }

				m_backOffset.Y = value * (m_bottom - m_top);
			}
			else
			{
				m_backOffset.Y = 0;
			}
			if (m_backgroundImage != null)
			{

				int destLeft = parentLeft + m_left;
				int destWidth = m_right - m_left;
				int destTop = parentTop + m_top;
				int destHeight = m_bottom - m_top;

				int srcLeft = m_backOffset.X;
				int srcTop = m_backOffset.Y;

				// The bitmap is selected into the compatible DC only for the copy, and the
				// previous object is selected back so the DC is returned as it was given.
				IntPtr hOldBmp = CWin32Helpers.SelectObject(hCompatibleDC, m_backgroundImage.HBitmap);
				CWin32Helpers.BitBlt(hDC, destLeft, destTop, destWidth, destHeight, hCompatibleDC, srcLeft, srcTop, CWin32Helpers.TernaryRasterOperations.SRCCOPY);
				CWin32Helpers.SelectObject(hCompatibleDC, hOldBmp);
			}

		}

		protected override CView CreateClone()
		{
			// The base clone copies the control; the styles are then resolved again through the
			// clone's skin rather than shared from this one.
			CInsertDropdown retval = base.CreateClone() as CInsertDropdown;
			retval.OffStyle = retval.Skin.GetStyle(m_offStyle);
			retval.OnStyle = retval.Skin.GetStyle(m_onStyle);

			return retval;
		}
		
		public override void Draw(int parentLeft, int parentTop, Graphics g)
		{
			if((m_style & 2048) > 0 && m_parameter != null)
			{
				int value = 0;
				CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
                if (m_defaultValue != "")
                {
                    value = valueList.IndexOf(m_defaultValue);
                }
                else
                {
                    value = m_parameter.DefaultValue;
                }
                // Kept in step with DrawBackground so both drawing paths use the same frame
                // offset.
                m_backOffset.Y = value * (m_bottom - m_top);
			}
			else
			{
				m_backOffset.Y = 0;
			}
			base.Draw(parentLeft, parentTop, g);

			// Text is drawn only in text mode; in image mode the chosen frame already shows the
			// value.
			if ((m_style & 2048) == 0)
			{
				int valueIndex = 0;
				string text = "";
				string shortText = "";
				if (m_parameter != null)
				{
					CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_parameter.ValueList);
	                if (m_defaultValue != "")
	                {
	                    valueIndex = valueList.IndexOf(m_defaultValue);
	                }
	                else
	                {
	                    valueIndex = m_parameter.DefaultValue;
	                }
					// A negative index leaves both strings empty, so the control is drawn with no
					// label.
					if (valueIndex >= 0)
					{
						text = valueList.Values[valueIndex].Text;
						shortText = valueList.Values[valueIndex].ShortText;
					}
				}

				CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom), text, shortText, m_offStyle);
			}
			DrawBorderAroundControl(parentLeft, parentTop, g);
		}
    }
}
