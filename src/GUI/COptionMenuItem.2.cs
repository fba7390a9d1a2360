/*
 * Holds one option-menu entry (display text, short text, integer value, enabled flag and
 * multi-view index) and round-trips it through a "MenuItem" XML element. An item can start with
 * defaults, be copied field by field from another item, or be rebuilt from an element that Save
 * wrote. ToString returns the full text.
 */
using System;
using System.Windows.Forms;
using System.Xml;
namespace GUIEditor.GUI
{
    public class COptionMenuItem
    {
        public COptionMenuItem()
        {
        }

        public COptionMenuItem(COptionMenuItem otherItem)
        {
            m_text = otherItem.m_text;
            m_shortText = otherItem.m_shortText;
            m_value = otherItem.m_value;
            m_enabled = otherItem.m_enabled;
            m_multiViewIndex = otherItem.m_multiViewIndex;
        }

        /// <summary>
        /// Every attribute must be present, or reading its Value throws; malformed numbers or
        /// booleans make Parse throw.
        /// </summary>
        public COptionMenuItem(XmlNode node)
        {
            m_text = node.Attributes["text"].Value;
            m_shortText = node.Attributes["shortText"].Value;
            m_value = int.Parse(node.Attributes["value"].Value);
            m_enabled = bool.Parse(node.Attributes["enabled"].Value);
            m_multiViewIndex = int.Parse(node.Attributes["multiViewIndex"].Value);
        }

        public void Save(XmlElement parentElement)
        {
            XmlElement menuNode = parentElement.OwnerDocument.CreateElement("MenuItem");
            parentElement.AppendChild(menuNode);
            menuNode.SetAttribute("text", m_text);
            menuNode.SetAttribute("shortText", m_shortText);
            menuNode.SetAttribute("value", m_value.ToString());
            // bool.ToString writes "True" or "False", which bool.Parse in the XML constructor
            // accepts.
            menuNode.SetAttribute("enabled", m_enabled.ToString());
            menuNode.SetAttribute("multiViewIndex", m_multiViewIndex.ToString());
        }

        String m_text = "Untitled";

        public String Text
        {
            get { return m_text; }
            // ShortText copies Text only while ShortText is empty: on a new item, setting Text to
            // "Low" also gives ShortText "Low", but later Text changes leave it alone.
            set { m_text = value; if (m_shortText == "") m_shortText = value; }
        }
        int m_value = 0;

        public int Value
        {
            get { return m_value; }
            // Setting Value also overwrites MultiViewIndex, so set MultiViewIndex after Value to
            // keep a different index.
            set { m_value = value; m_multiViewIndex = value; }
        }
        bool m_enabled = true;

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        String m_shortText = "";

        public String ShortText
        {
            get { return m_shortText; }
            set { m_shortText = value; }
        }
        int m_multiViewIndex = 0;

        public int MultiViewIndex
        {
            get { return m_multiViewIndex; }
            set { m_multiViewIndex = value; }
        }
        public override string ToString()
        {
            return m_text;
        }
    }
}
