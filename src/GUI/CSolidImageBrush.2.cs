/*
 * Brush that fills with one named skin colour, adjusted by an alpha and an intensity percentage.
 * It can be built as a copy of another brush, as an empty brush, with a given colour, or from XML
 * attributes. The colour is looked up by name in the skin on load and saved by name. Setters call
 * OnPropertyChanged after every change.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using GUIEditor.PropertyEditors;
using System.Drawing.Design;

namespace GUIEditor.GUI
{
    public class CSolidImageBrush : CImageBrush
    {
        CNamedColor             m_color;
        /// <summary>
        /// Both values are percentages; GetBrush multiplies them by 0.01, so 100 becomes 1.0.
        /// </summary>
        int                     m_colorIntensity = 100;
        int                     m_colorAlpha = 100;

        public CSolidImageBrush(CSolidImageBrush source)
            : base(source)
        {
            m_color             = source.m_color;
            m_colorIntensity    = source.m_colorIntensity;
            m_colorAlpha        = source.m_colorAlpha;
        }

        public CSolidImageBrush(CImageLayerKeyframe keyframe)
            : base(keyframe)
        {
            m_nodeName = "SolidBrush";
        }

        public CSolidImageBrush(CImageLayerKeyframe keyframe, CNamedColor color)
            : base(keyframe)
        {
            m_nodeName      = "SolidBrush";
            m_color         = color;
        }

        public CSolidImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
            : base(keyframe, node)
        {
            // The colour attribute is optional and resolved by name through m_skin; colorAlpha and
            // colorIntensity are required and parsed with int.Parse.
            if (node.Attributes["color"] != null)
                m_color = m_skin.GetNamedColor(node.Attributes["color"].Value);
            m_colorAlpha        = int.Parse(node.Attributes["colorAlpha"].Value);
            m_colorIntensity    = int.Parse(node.Attributes["colorIntensity"].Value);
        }

        public override void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            // Compared with ==, while IsUsingColor uses Equals.
            if (oldColor == m_color)
                m_color = newColor;
        }

        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_color != null && m_color.Equals(color))
                return true;
            else
                return false;
        }

        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor Color
        {
            set
            {
                m_color = value;
                OnPropertyChanged();
            }
            get { return m_color; }
        }

        public int ColorAlpha
        {
            set
            {
                m_colorAlpha = value;
                OnPropertyChanged();
            }
            get { return m_colorAlpha; }
        }

        public int ColorIntensity
        {
            set
            {
                m_colorIntensity = value;
                OnPropertyChanged();
            }
            get { return m_colorIntensity; }
        }

        public override Brush GetBrush(Rectangle layerRectangle, float scaleFactor)
        {
            // Returns null when no colour is set, so callers must handle a null brush.
            if (m_color == null)
                return null;

            // For example, alpha 25 and intensity 80 pass 0.25 and 0.8 to MakeColor.
            Color color = GUIHelpers.MakeColor(m_color.Color, Convert.ToSingle(m_colorAlpha) * 0.01f, Convert.ToSingle(m_colorIntensity) * 0.01f);
            Brush brush = new SolidBrush(color);
            return brush;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement result = base.Save(parentElement);
            // The colour is written only when set, matching the optional attribute on load.
            if (m_color != null) result.SetAttribute("color", m_color.Name);
            result.SetAttribute("colorAlpha", m_colorAlpha.ToString());
            result.SetAttribute("colorIntensity", m_colorIntensity.ToString());
            return result;
        }
    }
}
