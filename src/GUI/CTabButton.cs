/*
 * Holds one tab's name, category, page index and modulation source, and moves them between these
 * fields and a TabButton XML element: the node constructor reads its attributes and Save appends a
 * new element to the given parent.
 */
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// One tab of a CTabHeader, saved inside its &lt;Tabs&gt; element as
    /// &lt;TabButton name category multiViewIndex modulationSource/&gt;. Every attribute is optional.
    /// </summary>
    public class CTabButton
    {
        private string m_name = "";
        private string m_category = "";
        private int m_multiViewIndex;
        private string m_modulationSource = "";

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        /// <summary>
        /// The page of the header's multiview that this tab shows.
        /// </summary>
        public int MultiViewIndex
        {
            get { return m_multiViewIndex; }
            set { m_multiViewIndex = value; }
        }

        public string ModulationSource
        {
            get { return m_modulationSource; }
            set { m_modulationSource = value; }
        }

        public CTabButton()
        {
        }

        public CTabButton(XmlNode node)
        {
            // The node must be an element; any other node type makes this cast throw.
            XmlElement element = (XmlElement)node;
            // GetAttribute returns an empty string for a missing attribute, so absent text
            // attributes keep the empty defaults.
            m_name = element.GetAttribute("name");
            m_category = element.GetAttribute("category");
            m_modulationSource = element.GetAttribute("modulationSource");
            // A missing index leaves 0; a present value that is not an integer makes int.Parse
            // throw.
            if (element.HasAttribute("multiViewIndex"))
                m_multiViewIndex = int.Parse(element.GetAttribute("multiViewIndex"));
        }

        public void Save(XmlElement parentElement)
        {
            XmlElement element = parentElement.OwnerDocument.CreateElement("TabButton");
            // All four attributes are written, even when empty or 0.
            element.SetAttribute("name", m_name);
            element.SetAttribute("category", m_category);
            element.SetAttribute("multiViewIndex", m_multiViewIndex.ToString());
            element.SetAttribute("modulationSource", m_modulationSource);
            parentElement.AppendChild(element);
        }

        public override string ToString()
        {
            return m_name;
        }
    }
}
