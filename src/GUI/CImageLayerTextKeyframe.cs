/*
 * Holds the caption of one keyframe of a text layer and keeps its load and save formats in step.
 * The XML constructor reads the attributes and then the brush child elements by position, and Save
 * writes the same attributes, the drawText and drawShadow flags, and the brushes in the same
 * order, so a saved keyframe loads back with the same brushes. Colour queries and replacement go
 * through whichever of the two brushes exist, and font use is decided by the keyframe's named font
 * alone.
 */
using System;
using System.Globalization;
using System.Xml;
using GUIEditor.PropertyEditors;

namespace GUIEditor.GUI
{
    /// <summary>
    /// A keyframe of a text layer: the text, its alignment and font, the text brush and an optional
    /// shadow brush. Text starting with '&amp;' is a symbol drawn with lines of SymbolLineWidth.
    /// </summary>
    public class CImageLayerTextKeyframe : CImageLayerKeyframe
    {
        protected string m_text = "";
        protected eHorizontalTextAlignment m_textAlignment = eHorizontalTextAlignment.kCenterText;
        protected CNamedFont m_font = null;
        protected CImageBrush m_textBrush = null;
        protected CImageBrush m_shadowBrush = null;
        protected float m_symbolLineWidth = 1.0f;

        public CImageLayerTextKeyframe(CImageLayer parent)
            : base(parent, "TextKeyframe")
        {
        }

        /// <summary>
        /// Brushes are child elements by position, text brush first and then shadow brush; the
        /// drawText and drawShadow flags say which exist.
        /// </summary>
        public CImageLayerTextKeyframe(CImageLayer parent, XmlNode node)
            : base(parent, node)
        {
            CSkin skin = parent.ParentImage.Skin;
            // The text, textAlignment, symbolLineWidth, drawText and drawShadow attributes are
            // required: a missing one makes the indexer return null and .Value throw. The
            // alignment is parsed by enum name, which is what Save writes with ToString.
            m_text = node.Attributes["text"].Value;
            m_textAlignment = (eHorizontalTextAlignment)Enum.Parse(typeof(eHorizontalTextAlignment), node.Attributes["textAlignment"].Value);
            if (node.Attributes["font"] != null)
            {
                m_font = skin.GetNamedFont(node.Attributes["font"].Value);
            }
            // The invariant culture matches Save, so "1.5" reads back as 1.5 whatever the
            // machine's locale is.
            m_symbolLineWidth = float.Parse(node.Attributes["symbolLineWidth"].Value, CultureInfo.InvariantCulture);
            // Counts the brush elements read so far. With drawText False and drawShadow True, the
            // shadow brush is read from child 0.
            int childIndex = 0;
            if (bool.Parse(node.Attributes["drawText"].Value))
            {
                m_textBrush = CImageBrush.CreateBrush(this, node.ChildNodes[childIndex++]);
            }
            if (bool.Parse(node.Attributes["drawShadow"].Value))
            {
                m_shadowBrush = CImageBrush.CreateBrush(this, node.ChildNodes[childIndex++]);
            }
        }

        /// <summary>
        /// The source may be null; otherwise its text, alignment, font and symbol line width are copied.
        /// </summary>
        public CImageLayerTextKeyframe(CImageLayer parent, int frameIndex, CImageLayerTextKeyframe source)
            : base(parent, "TextKeyframe")
        {
            // Brushes are not copied from the source, so a keyframe made this way has no text or
            // shadow brush until one is set. Save would then write drawText and drawShadow as
            // False.
            m_frameIndex = frameIndex;
            if (source != null)
            {
                m_text = source.m_text;
                m_textAlignment = source.m_textAlignment;
                m_font = source.m_font;
                m_symbolLineWidth = source.m_symbolLineWidth;
            }
        }

        [System.ComponentModel.Category("Caption")]
        public string Text { get { return m_text; } set { m_text = value; } }

        [System.ComponentModel.Category("Caption")]
        public eHorizontalTextAlignment TextAlignment { get { return m_textAlignment; } set { m_textAlignment = value; } }

        [System.ComponentModel.Category("Caption")]
        [System.ComponentModel.Editor(typeof(CNamedFontPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CNamedFont Font { get { return m_font; } set { m_font = value; } }

        [System.ComponentModel.Category("Caption")]
        public float SymbolLineWidth { get { return m_symbolLineWidth; } set { m_symbolLineWidth = value; } }

        [System.ComponentModel.Category("Caption")]
        [System.ComponentModel.Editor(typeof(CImageBrushPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImageBrush TextBrush { get { return m_textBrush; } set { m_textBrush = value; } }

        [System.ComponentModel.Category("Caption")]
        [System.ComponentModel.Editor(typeof(CImageBrushPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CImageBrush ShadowBrush { get { return m_shadowBrush; } set { m_shadowBrush = value; } }

        public override bool IsUsingColor(CNamedColor color)
        {
            // A brush that is null counts as not using the colour.
            return (m_textBrush != null && m_textBrush.IsUsingColor(color)) || (m_shadowBrush != null && m_shadowBrush.IsUsingColor(color));
        }

        public override void ReplaceColor(CNamedColor oldColor, CNamedColor newColor)
        {
            if (m_textBrush != null)
            {
                m_textBrush.ReplaceColor(oldColor, newColor);
            }
            if (m_shadowBrush != null)
            {
                m_shadowBrush.ReplaceColor(oldColor, newColor);
            }
        }

        public override bool IsUsingFont(CNamedFont font)
        {
            // A keyframe without a font uses no font.
            return m_font != null && m_font.Equals(font);
        }

        public override XmlElement Save(XmlNode parentElement)
        {
            var element = base.Save(parentElement);
            element.SetAttribute("text", m_text);
            element.SetAttribute("textAlignment", m_textAlignment.ToString());
            if (m_font != null)
            {
                element.SetAttribute("font", m_font.Name);
            }
            element.SetAttribute("symbolLineWidth", m_symbolLineWidth.ToString(CultureInfo.InvariantCulture));
            // The flags come from whether each brush exists. The brushes are appended text first,
            // then shadow, which is the positional order the XML constructor expects.
            element.SetAttribute("drawText", (m_textBrush != null).ToString());
            element.SetAttribute("drawShadow", (m_shadowBrush != null).ToString());
            if (m_textBrush != null)
            {
                m_textBrush.Save(element);
            }
            if (m_shadowBrush != null)
            {
                m_shadowBrush.Save(element);
            }
            return element;
        }
    }
}
