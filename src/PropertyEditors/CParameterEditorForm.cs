using System;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Lists the parameters of every chunk of the parameter metadata and shows the selected one in
	/// the grid. Parameters have no preview: the preview box is hidden and the list and the grid
	/// reach down to where it ended.
	/// </summary>
	public class CParameterEditorForm : CListEditorForm
	{
		public CParameterEditorForm()
		{
			Text = "Parameters";
			m_preview.Visible = false;
			m_list.Height = m_preview.Bottom - m_list.Top;
			m_grid.Height = m_preview.Bottom - m_grid.Top;
			foreach (CParameterChunk chunk in CParameterMetadata.Instance.ParameterChunks)
			{
				foreach (CParameter parameter in chunk.Parameters)
				{
					m_list.Items.Add(parameter);
				}
			}
		}

		/// <summary>
		/// The listed parameter that is selected; a parameter that is not listed selects nothing.
		/// </summary>
		public CParameter SelectedParameter
		{
			get { return m_list.SelectedItem as CParameter; }
			set { m_list.SelectedItem = value; }
		}
	}
}
