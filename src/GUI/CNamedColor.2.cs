/*
 * Pairs a display name with a Color, loads it from an XML node's name, color and optional alpha
 * attributes, and writes it back as a NamedColor element. ToString returns the name.
 */
using System;
using System.Xml;
using System.Drawing;

namespace GUIEditor.GUI
{
    /// <summary>
    /// Summary description for CNamedColor.
    /// </summary>
    public class CNamedColor
    {
        private string m_name;
        private Color m_color;
        private CSkin m_skin;

        public CNamedColor()
        {
            m_name = "New Named Color";
            m_color = Color.Black;
        }


        public Color Color 
        { 
            get{ return m_color; }
            set{ m_color = value; }
        }

        public byte Alpha 
        { 
            get{ return m_color.A; }
            // Color is immutable, so a new value is built from the given alpha and the current
            // red, green and blue.
            set{ m_color = Color.FromArgb((int)value, m_color.R, m_color.G, m_color.B); }
        }



        public string Name 
        { 
            get { return m_name; }
            set { m_name = value; }
        }
        #region Construction

        public CNamedColor(CSkin skin, XmlNode node)
        {
            m_skin = skin;
            // The name and color attributes are required. When either is absent, the indexer
            // yields null and reading Value throws.
            m_name = node.Attributes["name"].Value;
            m_color = CStyle.GetColorFromString(node.Attributes["color"].Value);

            if (node.Attributes["alpha"] == null)
            {
                m_color = CStyle.GetColorFromString(node.Attributes["color"].Value);
            }
            else
            {
                // With an alpha attribute, the color is parsed again using that alpha. For
                // example, alpha="128" gives a half-transparent color.
                m_color = CStyle.GetColorFromString(node.Attributes["color"].Value, Convert.ToInt32(node.Attributes["alpha"].Value));
            }
        }

        #endregion Construction
        public override string ToString()
        {
            return m_name;
        }

        public void Save(XmlElement parentElement)
        {
            XmlElement nodeElement = parentElement.OwnerDocument.CreateElement("NamedColor");
            nodeElement.SetAttribute("name", m_name);
            nodeElement.SetAttribute("color", CStyle.GetStringFromColor(m_color));
            // Alpha is always written, so a saved color reloads through the alpha branch and keeps
            // its transparency.
            nodeElement.SetAttribute("alpha", m_color.A.ToString());
            parentElement.AppendChild(nodeElement);
        }
    }
}
