/*
 * Holds one named group of a chunk's parameters: its id, its display name, the list position in
 * the owning chunk where its parameters start, and the chunk whose layout it follows.
 */
namespace GUIEditor.ParameterMetadata
{
    public partial class CParameterGroup
    {
        private string m_id;
        private string m_name;
        /// <summary>
        /// An offset into the owning chunk's Parameters list; nested groups add it to their tag's
        /// start index.
        /// </summary>
        private int m_firstParameterIndex;
        /// <summary>
        /// Null for the master chunk's "easy" group.
        /// </summary>
        private CParameterChunk m_chunk;

        public string Id
        {
            set { m_id = value; }
            get { return m_id; }
        }

        public string Name
        {
            set { m_name = value; }
            get { return m_name; }
        }

        public int FirstParameterIndex
        {
            set { m_firstParameterIndex = value; }
            get { return m_firstParameterIndex; }
        }

        public CParameterChunk Chunk
        {
            set { m_chunk = value; }
            get { return m_chunk; }
        }

        public override string ToString()
        {
            return m_name;
        }

        public CParameterGroup(string id, string name, int firstIndex, CParameterChunk chunk)
        {
            m_id = id;
            m_name = name;
            m_firstParameterIndex = firstIndex;
            m_chunk = chunk;
        }
    }
}
