/*
 * Holds one resource string, an id and a name plus optional short and long descriptions, and reads
 * it from or writes it to a ResourceString XML element.
 */
using System.Xml;
using GUIEditor.Helpers;

namespace GUIEditor.ParameterMetadata
{
    public class CResourceString
    {
		private string m_id = "";
		private string m_name = "";
		private string m_shortDescription = "";
		private string m_longDescription = "";

		public CResourceString(XmlElement node)
		{
			// The id and name attributes are required. When one is missing, the indexer returns
			// null and reading Value throws.
			m_id = node.Attributes["id"].Value;
			m_name = node.Attributes["name"].Value;
			// Descriptions are optional and keep their empty-string defaults when the attribute is
			// absent.
			if( node.Attributes["shortDescription"] != null )
				m_shortDescription = node.Attributes["shortDescription"].Value;
			if( node.Attributes["longDescription"] != null )
				m_longDescription = node.Attributes["longDescription"].Value;
		}

		public CResourceString(string id, string name, string shortDescription, string longDescription)
		{
			this.Id = id;
			this.Name = name;
			this.ShortDescription = shortDescription;
			this.LongDescription = longDescription;
		}

		public void Save(XmlElement parentElement)
		{
			// The element is created through the parent's owner document so it can be appended to
			// that parent.
			XmlElement element = parentElement.OwnerDocument.CreateElement("ResourceString");
			element.SetAttribute("id", m_id);
			element.SetAttribute("name", m_name);
			// Empty descriptions are left out, and loading such an element restores them as empty
			// strings, so a save and load round trip keeps the values.
			if( m_shortDescription.Length > 0 )
				element.SetAttribute("shortDescription", m_shortDescription);
			if( m_longDescription.Length > 0 )
				element.SetAttribute("longDescription", m_longDescription);
			parentElement.AppendChild(element);
		}

		public string Id
		{
			get => m_id;
			set => m_id = value;
		}

		public string Name
		{
			get => m_name;
			set => m_name = value;
		}

		public string ShortDescription
		{
			get => m_shortDescription;
			set => m_shortDescription = value;
		}

		public string LongDescription
		{
			get => m_longDescription;
			set => m_longDescription = value;
		}
	}
}
