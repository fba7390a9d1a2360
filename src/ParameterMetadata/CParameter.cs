using System;
using System.Xml;
using GUIEditor.ParameterMetadata;

namespace GUIEditor
{
    /// <summary>
    /// One parameter of a chunk, read from a Parameter element:
    /// &lt;Parameter id name type valueList defaultValue textType textLength/&gt;. Only id and name
    /// are required. type is a ParameterTypeEnum name without its "ParameterType" prefix (e.g.
    /// "Discrete") and defaults to Continuous. valueList names a CParameterValueList.
    /// </summary>
    public class CParameter
    {
        private const string kTypePrefix = "ParameterType";

        private string m_id = "";
        private string m_name = "";
        private ParameterTypeEnum m_type = ParameterTypeEnum.ParameterTypeContinuous;
        private string m_valueList = "";
        private int m_defaultValue;
        private string m_textType;
        private int m_textLength;

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public ParameterTypeEnum Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// The name of the value list, "" when the parameter has none.
        /// </summary>
        public string ValueList
        {
            get { return m_valueList; }
            set { m_valueList = value; }
        }

        /// <summary>
        /// For a discrete parameter, the index of the default entry in its value list.
        /// </summary>
        public int DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        public string TextType
        {
            get { return m_textType; }
            set { m_textType = value; }
        }

        public int TextLength
        {
            get { return m_textLength; }
            set { m_textLength = value; }
        }

        /// <summary>
        /// The position in CParameterMetadata.Instance.Parameters (the master chunk), or -1 for a
        /// parameter of another chunk.
        /// </summary>
        public int Index
        {
            get { return CParameterMetadata.Instance.Parameters.IndexOf(this); }
        }

        public bool IsContinuous
        {
            get { return m_type == ParameterTypeEnum.ParameterTypeContinuous; }
        }

        /// <summary>
        /// Discrete and waveform parameters pick their value from a value list.
        /// </summary>
        public bool IsDiscrete
        {
            get { return m_type == ParameterTypeEnum.ParameterTypeDiscrete || m_type == ParameterTypeEnum.ParameterTypeWaveform; }
        }

        public bool IsWaveform
        {
            get { return m_type == ParameterTypeEnum.ParameterTypeWaveform; }
        }

        /// <summary>
        /// An empty parameter; the chunk that creates it sets its fields. The chunk is not kept.
        /// </summary>
        public CParameter(CParameterChunk chunk)
        {
        }

        /// <summary>
        /// A copy of a parameter that another chunk inherits.
        /// </summary>
        public CParameter(CParameter source, CParameterChunk chunk)
        {
            m_id = source.m_id;
            m_name = source.m_name;
            m_type = source.m_type;
            m_valueList = source.m_valueList;
            m_defaultValue = source.m_defaultValue;
            m_textType = source.m_textType;
            m_textLength = source.m_textLength;
        }

        /// <summary>
        /// A missing id or name throws; an unknown type name throws ArgumentException.
        /// </summary>
        public CParameter(XmlElement node, CParameterChunk chunk)
        {
            m_id = node.Attributes["id"].Value;
            m_name = node.Attributes["name"].Value;
            if (node.HasAttribute("type"))
                m_type = (ParameterTypeEnum)Enum.Parse(typeof(ParameterTypeEnum), kTypePrefix + node.GetAttribute("type"));
            m_valueList = node.GetAttribute("valueList");
            if (node.HasAttribute("defaultValue"))
                m_defaultValue = int.Parse(node.GetAttribute("defaultValue"));
            if (node.HasAttribute("textType"))
                m_textType = node.GetAttribute("textType");
            if (node.HasAttribute("textLength"))
                m_textLength = int.Parse(node.GetAttribute("textLength"));
        }

        /// <summary>
        /// Writes the attributes the XML constructor reads; empty ones are left out.
        /// </summary>
        public void Save(XmlElement parentElement)
        {
            XmlElement xml = parentElement.OwnerDocument.CreateElement("Parameter");
            xml.SetAttribute("id", m_id);
            xml.SetAttribute("name", m_name);
            xml.SetAttribute("type", m_type.ToString().Substring(kTypePrefix.Length));
            if (m_valueList != "")
                xml.SetAttribute("valueList", m_valueList);
            xml.SetAttribute("defaultValue", m_defaultValue.ToString());
            if (m_textType != null)
                xml.SetAttribute("textType", m_textType);
            if (m_textLength != 0)
                xml.SetAttribute("textLength", m_textLength.ToString());
            parentElement.AppendChild(xml);
        }

        public override string ToString()
        {
            return m_name;
        }
    }
}
