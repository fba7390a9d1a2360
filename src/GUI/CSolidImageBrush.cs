/*
 * Single-color brush: one named skin color with alpha and intensity percentages, turned into a
 * GDI+ SolidBrush by GetBrush. The color is saved by name and looked up through the skin on load,
 * and every setter raises OnPropertyChanged.
 */
using GUIEditor.PropertyEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CSolidImageBrush : CImageBrush
    {
        CNamedColor m_color = null;
        int m_colorIntensity = 100;
        int m_colorAlpha = 100;

        /// <summary>
        /// The named color is shared by reference with the source.
        /// </summary>
        public CSolidImageBrush(CSolidImageBrush source)
            : base(source)
        {
            m_color = source.m_color;
            m_colorIntensity = source.m_colorIntensity;
            m_colorAlpha = source.m_colorAlpha;
        }

        public CSolidImageBrush(CImageLayerKeyframe keyframe)
            : base(keyframe)
        {
            m_nodeName = "SolidBrush";
        }


        public CSolidImageBrush(CImageLayerKeyframe keyframe, CNamedColor color)
            : base(keyframe)
        {
            m_nodeName = "SolidBrush";
            m_color = color;
        }

        /// <summary>
        /// The color attribute is optional, but colorAlpha and colorIntensity are required.
        /// </summary>
        public CSolidImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
            : base(keyframe, node)
        {
            if (node.Attributes["color"] != null)
            {
                m_color = m_skin.GetNamedColor(node.Attributes["color"].Value);
            }
            m_colorAlpha = int.Parse(node.Attributes["colorAlpha"].Value);
            m_colorIntensity = int.Parse(node.Attributes["colorIntensity"].Value);
        }


        /// <summary>
        /// Compares references, so only the exact same named-color object is replaced; IsUsingColor
        /// uses Equals.
        /// </summary>
        public override void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            if ((object)oldColor == (object)m_color)
            {
                m_color = newColor;
            }
        }

        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_color != null)
            {
                if (m_color.Equals(color))
                {
                    return true;
                }
            }
            return false;
        }

        [Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
                OnPropertyChanged();
            }
        }

        public int ColorAlpha
        {
            get
            {
                return m_colorAlpha;
            }
            set
            {
                m_colorAlpha = value;
                OnPropertyChanged();
            }
        }
        public int ColorIntensity
        {
            get
            {
                return m_colorIntensity;
            }
            set
            {
                m_colorIntensity = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns null when no color is set. Example: alpha 100 and intensity 50 pass 1.0 and 0.5
        /// to GUIHelpers.MakeColor. The caller owns the returned brush.
        /// </summary>
        public override Brush GetBrush(RectangleF layerRectangle, float scaleFactor)
        {
            if (m_color == null)
            {
                return null;
            }

            return new SolidBrush(GUIHelpers.MakeColor(m_color.Color, Convert.ToSingle(m_colorAlpha) * 0.01f, Convert.ToSingle(m_colorIntensity) * 0.01f));
        }

        /// <summary>
        /// The color attribute is left out when null, which matches the optional read on load.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            var element = base.Save(parentElement);
            if (m_color != null)
            {
                element.SetAttribute("color", m_color.Name);
            }
            element.SetAttribute("colorAlpha", m_colorAlpha.ToString());
            element.SetAttribute("colorIntensity", m_colorIntensity.ToString());
            return element;
        }
    }
}
