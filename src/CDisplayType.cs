/*
 * Holds one display type as an integer index and a string id, and moves it to and from an XML
 * element carrying "index" and "id" attributes. The XmlNode constructor and Save read and write
 * the same two attributes, so a loaded element saves back in the same form. ToString returns the
 * id, so any list that shows these objects shows their ids.
 */
using System;
using System.Xml;

namespace GUIEditor
{
    public class CDisplayType
    {
        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }
        
        public String Id
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }
        

        private int m_index;
        private string m_id;
        

        public CDisplayType()
        {

        }

        public CDisplayType(XmlNode node)
        {
              // The node must carry both attributes: a missing "index" or "id" makes this
              // constructor throw, and a non-numeric index fails in Convert.ToInt32.
              m_index = Convert.ToInt32(node.Attributes["index"].Value);
              m_id =  node.Attributes["id"].Value;
        }

        public override string ToString()
        {
          return m_id;
        }

        public void Save(XmlElement parentElement)
        {
            XmlElement displayTypeElement = parentElement.OwnerDocument.CreateElement("DisplayType");
            displayTypeElement.SetAttribute("index", m_index.ToString());
            displayTypeElement.SetAttribute("id", m_id);
            parentElement.AppendChild(displayTypeElement);
        }
    }
}
