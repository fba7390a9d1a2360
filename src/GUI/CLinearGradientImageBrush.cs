/*
 * Gradient brush between two named skin colors, each with alpha and intensity given as
 * percentages, drawn at an angle. GetBrush turns these into a GDI+ LinearGradientBrush spanning
 * the layer rectangle. Colors are kept as references to named colors: Save writes their names, and
 * the XML constructor looks them up through the skin. Every setter raises OnPropertyChanged.
 */
using GUIEditor.PropertyEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace GUIEditor.GUI
{
    public class CLinearGradientImageBrush : CImageBrush
    {
        CNamedColor m_startColor = null;
        CNamedColor m_endColor = null;
        int m_gradientAngle = 0;
        /// <summary>
        /// Percentages, 0 to 100; GetBrush multiplies them by 0.01, so 100 becomes 1.0.
        /// </summary>
        int m_startColorIntensity = 100;
        int m_startColorAlpha = 100;
        int m_endColorIntensity = 100;
        int m_endColorAlpha = 100;

        /// <summary>
        /// The named colors are shared by reference with the source, not copied.
        /// </summary>
        public CLinearGradientImageBrush(CLinearGradientImageBrush source)
            : base(source)
        {
            m_gradientAngle = source.m_gradientAngle;
            m_startColor = source.m_startColor;
            m_startColorIntensity = source.m_startColorIntensity;
            m_startColorAlpha = source.m_startColorAlpha;
            m_endColor = source.m_endColor;
            m_endColorIntensity = source.m_endColorIntensity;
            m_endColorAlpha = source.m_endColorAlpha;
        }

        /// <summary>
        /// Starts with no colors, so GetBrush returns null until both are set.
        /// </summary>
        public CLinearGradientImageBrush(CImageLayerKeyframe keyframe)
            : base(keyframe)
        {
            m_nodeName = "LinearGradientBrush";
        }
        /// <summary>
        /// Compares references, so only the exact same named-color object is replaced. IsUsingColor
        /// uses Equals instead.
        /// </summary>
        public override void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            // check start and end
            if ((object)oldColor == (object)m_startColor)
            {
                m_startColor = newColor;
            }
            if ((object)oldColor == (object)m_endColor)
            {
                m_endColor = newColor;
            }
        }

        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_startColor != null)
            {
                if (m_startColor.Equals(color))
                {
                    return true;
                }
            }
            if (m_endColor != null)
            {
                if (m_endColor.Equals(color))
                {
                    return true;
                }
            }
            return false;
        }

        [Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor StartColor
        {
            get
            {
                return m_startColor;
            }
            set
            {
                m_startColor = value;
                OnPropertyChanged();
            }
        }

        public int StartColorAlpha
        {
            get
            {
                return m_startColorAlpha;
            }
            set
            {
                m_startColorAlpha = value;
                OnPropertyChanged();
            }
        }
        public int StartColorIntensity
        {
            get
            {
                return m_startColorIntensity;
            }
            set
            {
                m_startColorIntensity = value;
                OnPropertyChanged();
            }
        }

        [Editor(typeof(CNamedColorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedColor EndColor
        {
            get
            {
                return m_endColor;
            }
            set
            {
                m_endColor = value;
                OnPropertyChanged();
            }
        }

        public int EndColorAlpha
        {
            get
            {
                return m_endColorAlpha;
            }
            set
            {
                m_endColorAlpha = value;
                OnPropertyChanged();
            }
        }
        public int EndColorIntensity
        {
            get
            {
                return m_endColorIntensity;
            }
            set
            {
                m_endColorIntensity = value;
                OnPropertyChanged();
            }
        }


        public int GradientAngle
        {
            get
            {
                return m_gradientAngle;
            }
            set
            {
                m_gradientAngle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both color attributes are optional, and a missing one leaves that color null. The angle,
        /// alpha and intensity attributes are required, and int.Parse throws on bad text.
        /// </summary>
        public CLinearGradientImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
            : base(keyframe, node)
        {
            if (node.Attributes["startColor"] != null)
            {
                m_startColor = m_skin.GetNamedColor(node.Attributes["startColor"].Value);
            }
            if (node.Attributes["endColor"] != null)
            {
                m_endColor = m_skin.GetNamedColor(node.Attributes["endColor"].Value);
            }
            m_gradientAngle = int.Parse(node.Attributes["gradientAngle"].Value);
            m_startColorAlpha = int.Parse(node.Attributes["startColorAlpha"].Value);
            m_startColorIntensity = int.Parse(node.Attributes["startColorIntensity"].Value);
            m_endColorAlpha = int.Parse(node.Attributes["endColorAlpha"].Value);
            m_endColorIntensity = int.Parse(node.Attributes["endColorIntensity"].Value);
        }

        /// <summary>
        /// Returns null unless both colors are set, so callers must check the result. Example:
        /// alpha 50 and intensity 80 pass 0.5 and 0.8 to GUIHelpers.MakeColor. The angle is in
        /// degrees for GDI+, and the caller owns and disposes the returned brush.
        /// </summary>
        public override Brush GetBrush(RectangleF layerRectangle, float scaleFactor)
        {
            if ((m_startColor == null) || (m_endColor == null))
            {
                // don't draw anything 
                return null;
            }

            Color startColor = GUIHelpers.MakeColor(m_startColor.Color, Convert.ToSingle(m_startColorAlpha) * 0.01f, Convert.ToSingle(m_startColorIntensity) * 0.01f);
            Color endColor = GUIHelpers.MakeColor(m_endColor.Color, Convert.ToSingle(m_endColorAlpha) * 0.01f, Convert.ToSingle(m_endColorIntensity) * 0.01f);

            var linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(layerRectangle, startColor, endColor, m_gradientAngle, false);
            // Makes GDI+ blend the two colors with gamma correction.
            linGrBrush.GammaCorrection = true;

            return linGrBrush;
        }

        /// <summary>
        /// Colors are written by name and left out when null, which matches the optional attributes
        /// on load.
        /// </summary>
        public override XmlElement Save(XmlElement parentElement)
        {
            var element = base.Save(parentElement);
            if (m_startColor != null)
            {
                element.SetAttribute("startColor", m_startColor.Name);
            }
            if (m_endColor != null)
            {
                element.SetAttribute("endColor", m_endColor.Name);
            }
            element.SetAttribute("gradientAngle", m_gradientAngle.ToString());
            element.SetAttribute("startColorAlpha", m_startColorAlpha.ToString());
            element.SetAttribute("startColorIntensity", m_startColorIntensity.ToString());
            element.SetAttribute("endColorAlpha", m_endColorAlpha.ToString());
            element.SetAttribute("endColorIntensity", m_endColorIntensity.ToString());
            return element;
        }
    }
}
