/*
 * Describes a font by a display name, a family, an integer size and a style, reads and writes it
 * as a NamedFont XML element, and builds a GDI+ Font from it on request. Loading stores the size
 * as returned by the skin's Scale method, Save writes the stored size unchanged, and GetFont
 * multiplies it once more by the caller's factor.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace GUIEditor.GUI
{
    public class CNamedFont
    {
        /// <summary>
        /// Set only by the XML constructor; the other two constructors leave it null.
        /// </summary>
        private CSkin m_skin;
        private string m_name = "New Font";
        private string m_fontName = "Arial";
        private int m_fontSize = 10;
        private FontStyle m_fontStyle = FontStyle.Regular;


        public CNamedFont()
        {
        }

        /// <summary>
        /// fontName becomes the display Name and fontFamily becomes FontName; the parameter names
        /// do not match the fields they fill.
        /// </summary>
        public CNamedFont(string fontName, string fontFamily, int fontSize, FontStyle fontStyle)
        {
            m_name = fontName;
            m_fontName = fontFamily;
            m_fontSize = fontSize;
            m_fontStyle = fontStyle;
        }

        public string Name
        {
            get {return m_name;}
            set {m_name = value;}
        }
        public int FontSize
        {
            get {return m_fontSize;}
            set{m_fontSize = value;}
        }
        public FontStyle FontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; }
        }
        [Editor(typeof(GUIEditor.PropertyEditors.CFontFamilyEditor), typeof(UITypeEditor))]
        public string FontName
        {
            get { return m_fontName; }
            set { m_fontName = value; }
        }

        /// <summary>
        /// All four attributes are required: a missing one makes the indexer return null so .Value
        /// throws, and a non-integer fontSize makes int.Parse throw.
        /// </summary>
        public CNamedFont(CSkin skin, XmlNode node)
        {
            m_skin = skin;
            m_name = node.Attributes["name"].Value;
            m_fontName = node.Attributes["fontFamily"].Value;            
            m_fontSize = int.Parse(node.Attributes["fontSize"].Value);
            m_fontSize = skin.Scale(m_fontSize, true);
            // Enum.Parse accepts comma-joined flag names such as "Bold, Italic", which is the text
            // Save writes through FontStyle.ToString.
            m_fontStyle = (FontStyle)System.Enum.Parse(typeof(FontStyle), node.Attributes["fontStyle"].Value);
        } 

        public Font GetFont(float scaleFactor)
        {
            // For a stored size of 10 and a scaleFactor of 1.5 the font is 15 pixels.
            float size = Convert.ToSingle(m_fontSize) * scaleFactor;
            // The family name is passed through CStyle.GetFontFamilyName first, and
            // GraphicsUnit.Pixel makes the size a pixel height rather than points.
            return new Font(CStyle.GetFontFamilyName(m_fontName), size, m_fontStyle, GraphicsUnit.Pixel);
        }
    
        public override string ToString()
        {
            return m_name;
        }

        /// <summary>
        /// Appends a new element on every call, so saving twice into the same parent yields two
        /// NamedFont children.
        /// </summary>
        public void Save(XmlElement parentElement)
        {
            XmlElement namedFontElement = parentElement.OwnerDocument.CreateElement("NamedFont");
            namedFontElement.SetAttribute("name", m_name);
            namedFontElement.SetAttribute("fontFamily", m_fontName);
            namedFontElement.SetAttribute("fontSize", m_fontSize.ToString());
            namedFontElement.SetAttribute("fontStyle", m_fontStyle.ToString());
            parentElement.AppendChild(namedFontElement);
        }
    }
}
