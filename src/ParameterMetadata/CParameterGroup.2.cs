namespace GUIEditor.ParameterMetadata
{
    /// <summary>
    /// A named block of parameters. Its id is used as a prefix on the short ids of its members.
    /// </summary>
    public class CParameterGroup
    {
        private string m_id;
        private string m_name;
        private int m_firstParameterIndex;
        private CParameterChunk m_chunk;
        
		public string Id { get { return m_id; } set { m_id = value; } }
		public string Name { get { return m_name; } set { m_name = value; } }
        public int FirstParameterIndex { get { return m_firstParameterIndex; } set { m_firstParameterIndex = value; } }
        public CParameterChunk Chunk { get { return m_chunk; } set { m_chunk = value; } }
		/// <summary>
		/// Returns the name so that list boxes show groups by name.
		/// </summary>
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

        /// <summary>
        /// Looks up the parameter whose full id is this group's id followed by the given id, e.g.
        /// group "A" with "00" looks up "A00".
        /// </summary>
        public CParameter GetParameter(string id)
        {
            return CParameterMetadata.Instance.GetParameter(m_id + id);
        }
    }
}
