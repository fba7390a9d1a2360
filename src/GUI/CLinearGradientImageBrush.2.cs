/*
 * Brush that fills a layer rectangle with a two-colour linear gradient. The start and end colours
 * are named skin colours, each adjusted by an alpha and an intensity percentage. It can be built
 * as a field-by-field copy of another brush, as an empty brush, or from XML attributes. Colours
 * are looked up by name in the skin when read from XML and written back by name. Setters call
 * OnPropertyChanged after every change. GetBrush turns the stored values into a GDI+ gradient
 * brush sized to the given rectangle.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using GUIEditor.PropertyEditors;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace GUIEditor.GUI
{
    public class CLinearGradientImageBrush : CImageBrush
    {
        CNamedColor     m_startColor;
        CNamedColor     m_endColor;
        int             m_gradientAngle = 0;
        /// <summary>
        /// Intensity and alpha values are percentages; GetBrush multiplies them by 0.01, so the
        /// default 100 becomes 1.0.
        /// </summary>
        int             m_startColorIntensity = 100;
        int             m_startColorAlpha = 100;
        int             m_endColorIntensity = 100;
        int             m_endColorAlpha = 100;

        /// <summary>
        /// Copies every field from the source brush after the base constructor has copied the
        /// shared brush state.
        /// </summary>
        public CLinearGradientImageBrush(CLinearGradientImageBrush source)
            : base(source)
        {
            m_gradientAngle         = source.m_gradientAngle;
            m_startColor            = source.m_startColor;
            m_startColorIntensity   = source.m_startColorIntensity;
            m_startColorAlpha       = source.m_startColorAlpha;
            m_endColor              = source.m_endColor;
            m_endColorIntensity     = source.m_endColorIntensity;
            m_endColorAlpha         = source.m_endColorAlpha;
        }

        public CLinearGradientImageBrush(CImageLayerKeyframe keyframe)
            : base(keyframe)
        {
            m_nodeName = "LinearGradientBrush";
        }

        /// <summary>
        /// Each end is checked separately, so a colour used at both ends is replaced at both.
        /// </summary>
        public override void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            if (oldColor == m_startColor)
                m_startColor = newColor;
            if (oldColor == m_endColor)
                m_endColor = newColor;
        }

        /// <summary>
        /// A missing colour at either end never matches.
        /// </summary>
        public override bool IsUsingColor(CNamedColor color)
        {
            if (m_startColor != null && m_startColor.Equals(color))
                return true;
            else
            if (m_endColor != null && m_endColor.Equals(color))
                return true;
            else
                return false;
        }

        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor StartColor
        {
            set
            {
                m_startColor = value;
                OnPropertyChanged();
            }
            get { return m_startColor; }
        }

        public int StartColorAlpha
        {
            set
            {
                m_startColorAlpha = value;
                OnPropertyChanged();
            }
            get { return m_startColorAlpha; }
        }

        public int StartColorIntensity
        {
            set
            {
                m_startColorIntensity = value;
                OnPropertyChanged();
            }
            get { return m_startColorIntensity; }
        }

        [Editor(typeof(CNamedColorPropertyEditor), typeof(UITypeEditor))]
        public CNamedColor EndColor
        {
            set
            {
                m_endColor = value;
                OnPropertyChanged();
            }
            get { return m_endColor; }
        }

        public int EndColorAlpha
        {
            set
            {
                m_endColorAlpha = value;
                OnPropertyChanged();
            }
            get { return m_endColorAlpha; }
        }

        public int EndColorIntensity
        {
            set
            {
                m_endColorIntensity = value;
                OnPropertyChanged();
            }
            get { return m_endColorIntensity; }
        }

        public int GradientAngle
        {
            set
            {
                m_gradientAngle = value;
                OnPropertyChanged();
            }
            get { return m_gradientAngle; }
        }

        public CLinearGradientImageBrush(CImageLayerKeyframe keyframe, XmlNode node)
            : base(keyframe, node)
        {
            // The colour attributes are optional and resolved by name through m_skin; the angle,
            // alpha and intensity attributes are required and parsed with int.Parse.
            if (node.Attributes["startColor"] != null)
                m_startColor = m_skin.GetNamedColor(node.Attributes["startColor"].Value);
            if (node.Attributes["endColor"] != null)
                m_endColor = m_skin.GetNamedColor(node.Attributes["endColor"].Value);
            m_gradientAngle = int.Parse(node.Attributes["gradientAngle"].Value);
            m_startColorAlpha = int.Parse(node.Attributes["startColorAlpha"].Value);
            m_startColorIntensity = int.Parse(node.Attributes["startColorIntensity"].Value);
            m_endColorAlpha = int.Parse(node.Attributes["endColorAlpha"].Value);
            m_endColorIntensity = int.Parse(node.Attributes["endColorIntensity"].Value);
        }

        public override Brush GetBrush(Rectangle layerRectangle, float scaleFactor)
        {
            // Returns null until both colours are set, so callers must handle a null brush.
            if (m_startColor == null || m_endColor == null)
                return null;

            // For example, an alpha of 50 and an intensity of 100 pass 0.5 and 1.0 to MakeColor.
            Color color0 = GUIHelpers.MakeColor(m_startColor.Color, Convert.ToSingle(m_startColorAlpha) * 0.01f, Convert.ToSingle(m_startColorIntensity) * 0.01f);
            Color color1 = GUIHelpers.MakeColor(m_endColor.Color, Convert.ToSingle(m_endColorAlpha) * 0.01f, Convert.ToSingle(m_endColorIntensity) * 0.01f);
            // The gradient spans layerRectangle at m_gradientAngle degrees, measured clockwise
            // from the x-axis.
            LinearGradientBrush brush = new LinearGradientBrush(layerRectangle, color0, color1, m_gradientAngle, false);
            brush.GammaCorrection = true;
            return brush;
        }

        public override XmlElement Save(XmlElement parentElement)
        {
            XmlElement result = base.Save(parentElement);

            // Colours are written by name only when set, matching the optional attributes the XML
            // constructor reads.
            if (m_startColor != null)
                result.SetAttribute("startColor", m_startColor.Name);
            if (m_endColor != null)
                result.SetAttribute("endColor", m_endColor.Name);
            result.SetAttribute("gradientAngle", m_gradientAngle.ToString());
            result.SetAttribute("startColorAlpha", m_startColorAlpha.ToString());
            result.SetAttribute("startColorIntensity", m_startColorIntensity.ToString());
            result.SetAttribute("endColorAlpha", m_endColorAlpha.ToString());
            result.SetAttribute("endColorIntensity", m_endColorIntensity.ToString());

            return result; 
        }
    }
}
