/*
 * Loads a named block of parameter definitions from an XML node and writes it back out. Parameter
 * children are parsed directly. Any other child refers to another chunk by its type name; it
 * becomes a CParameterGroup and is expanded in place into copies of that chunk's parameters with
 * prefixed ids and names. Parameters is therefore one flat list, and each group records its
 * starting position in that list.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GUIEditor.ParameterMetadata
{
    /// <summary>
    /// Represents a chunk of parameters
    /// </summary>
    public class CParameterChunk
    {
        private string m_name;
        private string m_path;
        private List<CParameter> m_parameters = new List<CParameter>();
        private List<CParameterGroup> m_parameterGroups = new List<CParameterGroup>();

        /// <summary>
        /// Name of the chunk
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Path / identifier
        /// </summary>
        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        /// <summary>
        /// Parameters in this chunk.
        /// </summary>
        public List<CParameter> Parameters
        {
            get { return m_parameters; }
        }

        public List<CParameterGroup> ParameterGroups
        {
            get { return m_parameterGroups; }
        }

        /// <summary>
        /// index counts positions in m_parameters as entries are added, so a group records where
        /// its expanded parameters begin. The foreach casts every child to XmlElement, so the node
        /// must contain only element children, and the name and path attributes are required.
        /// </summary>
        public CParameterChunk(CParameterMetadata metadata, XmlNode node)
        {
            int index = 0;
            m_name = node.Attributes["name"].Value;
            m_path = node.Attributes["path"].Value;
            foreach (XmlElement e in node.ChildNodes)
            {
                if (e.Name == "Parameter")
                {
                    CParameter cp = new CParameter(e);
                    m_parameters.Add(cp);
                    index++;
                }
                else
                {
                    // Group element: id, name and type are required, and type must resolve through
                    // GetChunk, because that chunk's Parameters are read straight away.
                    string id = e.Attributes["id"].Value;
                    string name = e.Attributes["name"].Value;
                    string cname = e.Attributes["type"].Value;
                    CParameterChunk cparChunk = metadata.GetChunk(cname);
                    CParameterGroup pg = new CParameterGroup(id, name, index, cparChunk);
                    m_parameterGroups.Add(pg);

                    for (int i = 0; i < cparChunk.Parameters.Count; i++)
                    {
                        CParameter childParameter = new CParameter();
                        childParameter.Index = index;
                        // Copies get an id made by joining the group id and the child id (group
                        // "a" with child "x" gives "ax"), a name in the form "group : child", and
                        // the running index.
                        childParameter.Id = id + cparChunk.Parameters[i].Id;
                        childParameter.Name = name + " : " + cparChunk.Parameters[i].Name;

                        childParameter.TextType = cparChunk.Parameters[i].TextType;
                        childParameter.ValueList = cparChunk.Parameters[i].ValueList;
                        childParameter.DefaultValue = cparChunk.Parameters[i].DefaultValue;
                        childParameter.Discrete = cparChunk.Parameters[i].Discrete;
                        childParameter.Waveform = cparChunk.Parameters[i].Waveform;
                        m_parameters.Add(childParameter);
                        index++;
                    }
                }
            }
        }

        public override string ToString()
        {
            return m_name;
        }

        /// <summary>
        /// Writes the name and path, then every entry of Parameters, including those expanded from
        /// groups, as children of the new element.
        /// </summary>
        public void Save(XmlElement parentElement)
        {
            XmlElement chunkElement = parentElement.OwnerDocument.CreateElement("ParameterChunk");
            chunkElement.SetAttribute("name", m_name);
            chunkElement.SetAttribute("path", m_path);
            parentElement.AppendChild(chunkElement);

            for (int i = 0; i < m_parameters.Count; i++)
            {
                m_parameters[i].Save(chunkElement);
            }
        }
    }
}
