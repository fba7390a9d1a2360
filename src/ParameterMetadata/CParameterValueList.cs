using System.Collections.Generic;
using System.Xml;

namespace GUIEditor
{
    /// <summary>
    /// A named list of the values a discrete parameter can take, read from
    /// &lt;ValueList name&gt;&lt;Value text shortText/&gt;...&lt;/ValueList&gt;. A parameter names it in
    /// its valueList attribute and its default value is an index into Values.
    /// </summary>
    public class CParameterValueList
    {
        private string m_name;
        private List<CParameterValue> m_values = new List<CParameterValue>();

        public string Name
        {
            get { return m_name; }
        }

        public List<CParameterValue> Values
        {
            get { return m_values; }
        }

        /// <summary>
        /// The name attribute is required. Elements other than Value are skipped.
        /// </summary>
        public CParameterValueList(XmlElement node)
        {
            m_name = node.Attributes["name"].Value;
            foreach (XmlElement valueNode in node.SelectNodes("Value"))
            {
                m_values.Add(new CParameterValue(valueNode));
            }
        }

        /// <summary>
        /// The index of the first value whose Text is the given text, or -1.
        /// </summary>
        public int IndexOf(string valueText)
        {
            for (int i = 0; i < m_values.Count; i++)
            {
                if (m_values[i].Text == valueText)
                    return i;
            }
            return -1;
        }
    }

    /// <summary>
    /// One entry of a value list: its text and a short form for narrow controls.
    /// </summary>
    public class CParameterValue
    {
        private string m_text;
        private string m_shortText;

        public string Text
        {
            get { return m_text; }
        }

        public string ShortText
        {
            get { return m_shortText; }
        }

        /// <summary>
        /// The text attribute is required; without shortText the short form is the text.
        /// </summary>
        public CParameterValue(XmlElement node)
        {
            m_text = node.Attributes["text"].Value;
            m_shortText = node.HasAttribute("shortText") ? node.GetAttribute("shortText") : m_text;
        }
    }
}
