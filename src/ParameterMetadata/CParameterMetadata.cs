using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GUIEditor.ParameterMetadata;

namespace GUIEditor
{
    /// <summary>
    /// The parameter description of the synth, loaded once from Resources/Parameters.xml beside the
    /// exe on first use of Instance. The root element holds ValueList and ParameterChunk elements.
    /// Chunks are read in file order, so a chunk named by another's base, type or itemType must
    /// come first. The chunk without a name attribute is the master chunk "Master"; it is put first
    /// in ParameterChunks, so look-ups try it before the others.
    /// </summary>
    public class CParameterMetadata
    {
        private static CParameterMetadata s_instance;

        private List<CParameterChunk> m_chunks = new List<CParameterChunk>();
        private CParameterChunk m_masterChunk;
        private Dictionary<string, CParameterValueList> m_valueLists = new Dictionary<string, CParameterValueList>();

        public static CParameterMetadata Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new CParameterMetadata(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources/Parameters.xml"));
                return s_instance;
            }
        }

        public List<CParameterChunk> ParameterChunks
        {
            get { return m_chunks; }
        }

        /// <summary>
        /// The groups of every chunk, in chunk order.
        /// </summary>
        public List<CParameterGroup> ParameterGroups
        {
            get
            {
                List<CParameterGroup> groups = new List<CParameterGroup>();
                foreach (CParameterChunk chunk in m_chunks)
                    groups.AddRange(chunk.ParameterGroups);
                return groups;
            }
        }

        /// <summary>
        /// The flat parameter list of the master chunk; CParameter.Index is a position in it.
        /// </summary>
        public List<CParameter> Parameters
        {
            get { return m_masterChunk.Parameters; }
        }

        private CParameterMetadata(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            foreach (XmlElement node in document.DocumentElement.SelectNodes("ValueList"))
            {
                CParameterValueList valueList = new CParameterValueList(node);
                m_valueLists.Add(valueList.Name, valueList);
            }
            foreach (XmlElement node in document.DocumentElement.SelectNodes("ParameterChunk"))
            {
                CParameterChunk chunk = new CParameterChunk(this, node);
                if (chunk.IsMasterChunk)
                {
                    m_masterChunk = chunk;
                    m_chunks.Insert(0, chunk);
                }
                else
                {
                    m_chunks.Add(chunk);
                }
            }
        }

        /// <summary>
        /// The chunk of that name, or null.
        /// </summary>
        public CParameterChunk GetChunk(string name)
        {
            foreach (CParameterChunk chunk in m_chunks)
            {
                if (chunk.Name == name)
                    return chunk;
            }
            return null;
        }

        /// <summary>
        /// Looks the id or name up in each chunk in turn (see CParameterChunk.GetParameter) and
        /// throws KeyNotFoundException when no chunk has it.
        /// </summary>
        public CParameter GetParameter(string nameOrId)
        {
            foreach (CParameterChunk chunk in m_chunks)
            {
                CParameter parameter = chunk.GetParameter(nameOrId);
                if (parameter != null)
                    return parameter;
            }
            throw new KeyNotFoundException("No parameter " + nameOrId);
        }

        /// <summary>
        /// The value list of that name, or null for an unknown or empty name.
        /// </summary>
        public CParameterValueList GetParameterValueList(string valueListName)
        {
            CParameterValueList valueList;
            m_valueLists.TryGetValue(valueListName, out valueList);
            return valueList;
        }
    }
}
