/*
 * Draws a tooltip box that shows a parameter's name in its top half and its value in its bottom
 * half. Each half has its own style, drawn over an optional background style. Both skin-based
 * constructors register the instance as the skin frame's tooltip control. Styles load and save by
 * name through the skin. Whatever sets CurrentParameter decides what Draw shows; with none set,
 * placeholder text appears.
 */
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using GUIEditor;
using GUIEditor.PropertyEditors; 

namespace GUIEditor.GUI
{
    class CTooltip : CView
    {
        /// <summary>
        /// Inset in pixels from every edge of the control to the text area.
        /// </summary>
        private int m_textOffset = 2;
        private CStyle m_parameterLabelStyle;
        private CStyle m_parameterValueStyle;
        private CStyle m_backgroundStyle;
        private CParameter m_currentParameter;

        [Category("CTooltip"),
         Editor(typeof(CStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CStyle BackgroundStyle
        {
            get { return m_backgroundStyle; }
            set { m_backgroundStyle = value; }
        }

        /// <summary>
        /// Name-based accessor used when loading from XML. The setter looks the style up in the
        /// skin; the getter dereferences the style, so a style must be assigned.
        /// </summary>
        [Browsable(false)]
        public string BackgroundStyleName
        {
            get { return m_backgroundStyle.Name; }
            set { m_backgroundStyle = m_skin.GetStyle(value); }
        }

        [Category("CTooltip")]
        public int TextOffset
         {
             get { return m_textOffset; }
             set { m_textOffset = value; }
         }

        /// <summary>
        /// Set from outside the control. Only Draw reads it, and it shows the parameter's
        /// DefaultValue as the value.
        /// </summary>
        [Browsable(false),
        ]
        public CParameter CurrentParameter
        {
            get { return m_currentParameter; }
            set { m_currentParameter = value; }
        }

        [Category("CTooltip"),
        Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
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

        [Category("CTooltip"),
         Editor(typeof(CStylePropertyEditor), typeof(UITypeEditor))]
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

        public CTooltip()
        {
            m_nodeName = "CTooltip";
        }

        /// <summary>
        /// Registers with the skin frame as its tooltip control; the parameterless constructor does
        /// not.
        /// </summary>
        public CTooltip(CSkin skin, CView parent) : base(skin, "CTooltip", parent)
        {
            skin.Frame.ToolTipControl = this;
        }

        public CTooltip(CSkin skin, XmlNode node, CView parent) : base(skin, node, parent)
        {
            // Attributes go through the StyleName setters so that names resolve to skin styles. An
            // absent attribute leaves that style null, and Draw then skips that part.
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

            skin.Frame.ToolTipControl = this;
        }

        /// <summary>
        /// Writes only the styles that are set, under the attribute names the XML constructor
        /// reads.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement element = base.Save(parentElement);

            if (m_parameterLabelStyle != null)
            {
                element.SetAttribute("parameterLabelStyle", m_parameterLabelStyle.Name);
            }

            if (m_parameterValueStyle != null)
            {
                element.SetAttribute("parameterValueStyle", m_parameterValueStyle.Name);
            }

            if (m_backgroundStyle != null)
            {
                element.SetAttribute("backgroundStyle", m_backgroundStyle.Name);
            }

            return element;
        }

        public override void Draw(int parentLeft, int parentTop, Graphics g)
        {
            string labelText = "Parameter Name";
            string valueText = "Parameter Value";

            // The background is painted by drawing an empty string with the background style over
            // the whole control rectangle.
            if (m_backgroundStyle != null)
            {
                CStyle.DrawStringUsingStyle(
                g,
                Rectangle.FromLTRB(parentLeft + m_left, parentTop + m_top, parentLeft + m_right, parentTop + m_bottom),
                "",
                m_backgroundStyle);
            }
            
            if (m_currentParameter != null)
            {
                int value = m_currentParameter.DefaultValue;
                labelText = m_currentParameter.Name;

                // Discrete parameters show the text at position DefaultValue in their value list.
                // All other parameters show the number itself.
                if (m_currentParameter.Discrete == true)
                {
                    valueText = CParameterMetadata.Instance.GetParameterValueList(m_currentParameter.ValueList).Values[value].Text;
                }
                else
                {
                    valueText = value.ToString();
                }
            }

            // The text area is the control inset by m_textOffset on all sides, split at half its
            // height. With top 0, bottom 40 and offset 2, the label covers 2..20 and the value
            // covers 21..38, before the parent offsets are added.
            int rectLeft = m_left + m_textOffset;
            int rectRight = m_right - m_textOffset;
            int rectTop = m_top + m_textOffset;
            int rectBottom = m_bottom - m_textOffset;
            int midPoint = (rectBottom - rectTop) / 2;

            Rectangle labelRect = Rectangle.FromLTRB(parentLeft + rectLeft,
                parentTop + rectTop,
                parentLeft + rectRight,
                parentTop + rectTop + midPoint);

            Rectangle valueRect = Rectangle.FromLTRB(parentLeft + rectLeft,
                parentTop + rectTop + midPoint + 1,
                parentLeft + rectRight,
                parentTop + rectBottom);

            if (m_parameterLabelStyle != null)
            {
                CStyle.DrawStringUsingStyle(
                    g,
                    labelRect,
                    labelText,
                    m_parameterLabelStyle);
            }

            if (m_parameterValueStyle != null)
            {
                CStyle.DrawStringUsingStyle(
                    g,
                    valueRect,
                    valueText,
                    m_parameterValueStyle);
            }

            DrawBorderAroundControl(parentLeft, parentTop, g);
        }

    }
}
