/*
 * Editor model of a tooltip that shows a parameter's name above its value, each in its own style,
 * over an optional background style. The three styles are loaded from and saved to XML by name.
 * The editor and XML constructors register the control as the frame's tooltip. Draw shows
 * placeholder labels when no current parameter is set; otherwise it formats the parameter's
 * default value, through its value list when the parameter is discrete.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;

using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Tooltip showing the name and value of the current parameter, each drawn with its own style
    /// </summary>
    public class CTooltip: CControl
    {      
        // Fields
        private CStyle m_parameterLabelStyle;
        private CStyle m_parameterValueStyle;
        private CStyle m_backgroundStyle;
        /// <summary>
        /// Inset in pixels applied on all four sides of the text area before it is split into name
        /// and value halves.
        /// </summary>
        private int m_textOffset = 2;

        /// <summary>
        /// Parameter to display; while it is null, Draw shows placeholder labels.
        /// </summary>
        private CParameter m_currentParameter;

        // Properties
        [Category("CTooltip")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle BackgroundStyle
        {
            get { return m_backgroundStyle; }
            set { m_backgroundStyle = value; }
        }

        [Browsable(false)]
        public string BackgroundStyleName
        {
            // The name-based accessors are what the XML constructor uses; the setter looks the
            // name up in this control's skin.
            get { return m_backgroundStyle.Name; }
            set { m_backgroundStyle = m_skin.GetStyle(value); }
        }

        [Category("CTooltip")]
        public int TextOffset
        {
            get { return m_textOffset; }
            set { m_textOffset = value; }
        }

        [Browsable(false)]
        public CParameter CurrentParameter
        {
            get { return m_currentParameter; }
            set { m_currentParameter = value; }
        }

        [Category("CTooltip")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ParameterLabelStyle
        {
            get { return m_parameterLabelStyle; }
            set { m_parameterLabelStyle = value; }
        }

        [Browsable(false)]
        public string ParameterLabelStyleName
        {
            get { return m_parameterLabelStyle.Name; }
            set { m_parameterLabelStyle = m_skin.GetStyle(value); }
        }

        [Category("CTooltip")]
        [Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
        public CStyle ParameterValueStyle
        {
            get { return m_parameterValueStyle; }
            set { m_parameterValueStyle = value; }
        }

        [Browsable(false)]
        public string ParameterValueStyleName
        {
            get { return m_parameterValueStyle.Name; }
            set { m_parameterValueStyle = m_skin.GetStyle(value); }
        }

        /// <summary>
        /// True when any of the three styles equals the given one; unset styles never match.
        /// </summary>
        public override bool IsUsingStyle(CStyle style)
        {
            if (m_parameterLabelStyle != null && m_parameterLabelStyle.Equals(style))
            {
                return true;
            }
            else if (m_parameterValueStyle != null && m_parameterValueStyle.Equals(style))
            {
                return true;
            }
            else if (m_backgroundStyle != null && m_backgroundStyle.Equals(style))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the other two constructors, this one does not register the control with the
        /// layout's frame.
        /// </summary>
        public CTooltip()
        {
            m_nodeName = "CTooltip";
        }

        public CTooltip(CSkin skin, CLayout layout, CDialog dialog, CView parent)
            : base(skin, layout, dialog, "CTooltip", parent)
        {
            // Registers this control as the layout frame's tooltip.
            layout.Frame.ToolTipControl = this;
        }

        public CTooltip(CSkin skin, CLayout layout, CDialog dialog, XmlNode node, CView parent)
            : base(skin, layout, dialog, node, parent)
        {
            // Each style attribute is optional; an absent one leaves that part of the tooltip
            // undrawn.
            if (node.Attributes["parameterLabelStyle"] != null)
            {
                ParameterLabelStyleName = node.Attributes["parameterLabelStyle"].Value;
            }
            if (node.Attributes["parameterValueStyle"] != null)
            {
                ParameterValueStyleName = node.Attributes["parameterValueStyle"].Value;
            }
            if (node.Attributes["backgroundStyle"] != null)
            {
                BackgroundStyleName = node.Attributes["backgroundStyle"].Value;
            }
            layout.Frame.ToolTipControl = this;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement controlElement = base.Save(parentElement);

            if (m_parameterLabelStyle != null)
            {
                controlElement.SetAttribute("parameterLabelStyle", m_parameterLabelStyle.Name);
            }

            if (m_parameterValueStyle != null)
            {
                controlElement.SetAttribute("parameterValueStyle", m_parameterValueStyle.Name);
            }

            if (m_backgroundStyle != null)
            {
                controlElement.SetAttribute("backgroundStyle", m_backgroundStyle.Name);
            }

            return controlElement;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g, int scaleFactor)
        {
            string parameterName = "Parameter Name";
            string parameterValue = "Parameter Value";

            // The background is drawn first, with no text, so the two labels render on top of it.
            if (m_backgroundStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top,
                                        parentLeft + m_right, parentTop + m_bottom), "", m_backgroundStyle);
            }

            if (m_currentParameter != null)
            {
                int value = m_currentParameter.DefaultValue;

                parameterName = m_currentParameter.Name;
                parameterValue = "";
                // For a discrete parameter, the default value is used as an index into its value
                // list, e.g. default 1 shows the second entry's text. A missing or empty list
                // leaves the value blank.
                if (m_currentParameter.IsDiscrete)
                {
                    CParameterValueList valueList = CParameterMetadata.Instance.GetParameterValueList(m_currentParameter.ValueList);
                    if (valueList != null && valueList.Values.Count > 0)
                    {
                        parameterValue = CParameterMetadata.Instance.GetParameterValueList(m_currentParameter.ValueList).Values[value].Text;
                    }
                }
                else
                {
                    parameterValue = value.ToString();
                }
            }
         
            // Draw Tooltip, each part (Parameter Name and Parameter Value) are 
            // separate styles
            int textRectLeft = m_left + m_textOffset;
            int textRectRight = m_right - m_textOffset;
            int textRectTop = m_top + m_textOffset;
            int textRectBottom = m_bottom - m_textOffset;

            // With m_top 0, m_bottom 40 and offset 2, the text area spans 2–38 and each half is 18
            // tall. The name takes 2–20 and the value 21–38, leaving a one-pixel gap between them.
            int textHeight = (textRectBottom - textRectTop) / 2;

            Rectangle parameterNameRect, parameterValueRect;

            parameterNameRect = Rectangle.FromLTRB(
                parentLeft + textRectLeft,
                parentTop + textRectTop,
                parentLeft + textRectRight,
                parentTop + textRectTop + textHeight);
            parameterValueRect = Rectangle.FromLTRB(
                parentLeft + textRectLeft,
                parentTop + textRectTop + textHeight + 1,
                parentLeft + textRectRight,
                parentTop + textRectBottom);

            // Each label is drawn only if its style is set.
            if (m_parameterLabelStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, parameterNameRect, parameterName, m_parameterLabelStyle);
            }

            if (m_parameterValueStyle != null)
            {
                CStyle.DrawStringUsingStyle(g, parameterValueRect, parameterValue, m_parameterValueStyle);
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

        protected override CView CreateClone()
        {
            CTooltip clonedControl = base.CreateClone() as CTooltip;

            // Styles are looked up through the clone's skin rather than copied.
            clonedControl.BackgroundStyle = clonedControl.Skin.GetStyle(m_backgroundStyle);
            clonedControl.ParameterLabelStyle = clonedControl.Skin.GetStyle(m_parameterLabelStyle);
            clonedControl.ParameterValueStyle = clonedControl.Skin.GetStyle(m_parameterValueStyle);

            return clonedControl;
        }
    }
}
