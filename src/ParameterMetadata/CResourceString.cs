/*
 * Stores one resource string, an id and a name with optional short and long descriptions, read
 * from and written to a "ResourceString" XML element.
 */
namespace GUIEditor.ParameterMetadata
{
    public class CResourceString
    {
        /// <summary>
        /// The id and name attributes are required, and a missing one throws; absent descriptions
        /// keep their empty-string defaults.
        /// </summary>
        public CResourceString(System.Xml.XmlElement node)
        {
            m_id = node.Attributes["id"].Value;
            m_name = node.Attributes["name"].Value;
            if (node.Attributes["shortDescription"] != null)
                m_shortDescription = node.Attributes["shortDescription"].Value;
            if (node.Attributes["longDescription"] != null)
                m_longDescription = node.Attributes["longDescription"].Value;
        }

        /// <summary>
        /// Assigns through the properties. Save reads each description's Length, so descriptions
        /// passed here must not be null.
        /// </summary>
        public CResourceString(string id, string name, string shortDescription, string longDescription)
        {
            Id = id;
            Name = name;
            ShortDescription = shortDescription;
            LongDescription = longDescription;
        }

        public void Save(System.Xml.XmlElement parentElement)
        {
            System.Xml.XmlElement xml = parentElement.OwnerDocument.CreateElement("ResourceString");

            xml.SetAttribute("id", m_id);
            xml.SetAttribute("name", m_name);
            // Empty descriptions are left out, so an element read without them is written back
            // without them.
            if (m_shortDescription.Length > 0)
                xml.SetAttribute("shortDescription", m_shortDescription);
            if (m_longDescription.Length > 0)
                xml.SetAttribute("longDescription", m_longDescription);

            parentElement.AppendChild(xml);
        }

        /// <summary>
        /// The empty defaults let Save test Length when the XML had no description.
        /// </summary>
        string m_id = "";
        string m_name = "";
        string m_shortDescription = "";
        string m_longDescription = "";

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
        public string ShortDescription
        {
            get { return m_shortDescription; }
            set { m_shortDescription = value; }
        }
        public string LongDescription
        {
            get { return m_longDescription; }
            set { m_longDescription = value; }
        }
    }
}
