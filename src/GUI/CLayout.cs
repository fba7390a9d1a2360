using System.Collections.Generic;
using System.Xml;

namespace GUIEditor.GUI
{
    /// <summary>
    /// One layout of a skin: its dialogs (the main dialog first, whose root view is the frame) and
    /// the templates that template containers show. Saved as a Layout element holding CDialog and
    /// CTemplate elements.
    /// </summary>
    public class CLayout
    {
        CSkin m_skin;
        string m_name = "Default";
        List<CDialog> m_dialogs = new List<CDialog>();
        List<CTemplate> m_templates = new List<CTemplate>();
        CFrame m_frame;

        /// <summary>
        /// A new layout with a main dialog "Main Dialog" (data chunk "Master") and its frame.
        /// </summary>
        public CLayout(CSkin skin)
        {
            m_skin = skin;
            CDialog dialog = new CDialog(skin, this, "Main Dialog");
            Frame = new CFrame(skin, this, dialog, null);
            dialog.ViewContainer = Frame;
            m_dialogs.Add(dialog);
        }

        /// <summary>
        /// Reads a Layout element. The templates are read before the dialogs, so that views can
        /// find them by name.
        /// </summary>
        public CLayout(CSkin skin, XmlNode node)
        {
            m_skin = skin;
            if (node.Attributes["name"] != null)
                m_name = node.Attributes["name"].Value;
            foreach (XmlNode child in node.SelectNodes("CTemplate"))
                m_templates.Add(new CTemplate(skin, this, child));
            foreach (XmlNode child in node.SelectNodes("CDialog"))
            {
                CDialog dialog = new CDialog(skin, this, child);
                m_dialogs.Add(dialog);
                dialog.ViewContainer = dialog.CreateView(child.SelectSingleNode("*"), null) as CViewContainer;
            }
        }

        public List<CDialog> Dialogs
        {
            get { return m_dialogs; }
        }

        public List<CTemplate> Templates
        {
            get { return m_templates; }
        }

        /// <summary>
        /// The root view of the main dialog; a CFrame read from XML sets it when it loads.
        /// </summary>
        public CFrame Frame
        {
            get { return m_frame; }
            internal set { m_frame = value; }
        }

        public void AddTemplate(CTemplate template)
        {
            m_templates.Add(template);
        }

        /// <summary>
        /// The template with this name, or null.
        /// </summary>
        public CTemplate GetTemplate(string name)
        {
            foreach (CTemplate template in m_templates)
            {
                if (template.Name == name)
                    return template;
            }
            return null;
        }

        /// <summary>
        /// The template of this layout named as a template of another layout; a missing one is
        /// copied into this layout.
        /// </summary>
        public CTemplate GetTemplate(CTemplate template)
        {
            if (template == null)
                return null;
            CTemplate result = GetTemplate(template.Name);
            if (result == null)
            {
                result = new CTemplate(m_skin, this, template);
                AddTemplate(result);
            }
            return result;
        }

        /// <summary>
        /// A template for the data chunk: the first of exactly this size, else the first of the
        /// chunk, else null.
        /// </summary>
        public CTemplate GetTemplate(string chunkName, int width, int height)
        {
            CTemplate first = null;
            foreach (CTemplate template in m_templates)
            {
                if (template.DataChunk != null && template.DataChunk.Name == chunkName)
                {
                    if (template.ViewContainer.Width == width && template.ViewContainer.Height == height)
                        return template;
                    if (first == null)
                        first = template;
                }
            }
            return first;
        }

        public void Save(XmlElement parentElement)
        {
            XmlElement element = parentElement.OwnerDocument.CreateElement("Layout");
            parentElement.AppendChild(element);
            element.SetAttribute("name", m_name);
            foreach (CDialog dialog in m_dialogs)
                dialog.Save(element);
            foreach (CTemplate template in m_templates)
                template.Save(element);
        }
    }
}
