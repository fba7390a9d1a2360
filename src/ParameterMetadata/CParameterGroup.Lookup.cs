/*
 * Finds a group member by adding the id to the group's own id.
 */
namespace GUIEditor.ParameterMetadata
{
    public partial class CParameterGroup
    {
        public CParameter GetParameter(string id)
        {
            return CParameterMetadata.Instance.GetParameter(m_id + id);
        }
    }
}
