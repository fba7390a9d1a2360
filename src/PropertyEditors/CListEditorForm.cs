using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// The shape of CNamedFontEditorForm shared by the style, image and parameter pickers: a list, the
	/// selected item in a property grid, a preview (hidden by a form that draws none), OK and Cancel.
	/// Cancel (or Escape) sets Canceled.
	/// </summary>
	public partial class CListEditorForm : Form
	{
		private bool m_canceled = false;

		public CListEditorForm()
		{
			InitializeComponent();
		}

		public bool Canceled
		{
			get { return m_canceled; }
		}

		/// <summary>
		/// Draws the selected item inside the preview box.
		/// </summary>
		protected virtual void DrawPreview(Graphics g, object item)
		{
		}

		private void m_list_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_grid.SelectedObject = m_list.SelectedItem;
			m_preview.Refresh();
		}

		private void m_grid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			m_preview.Refresh();
		}

		private void m_preview_Paint(object sender, PaintEventArgs e)
		{
			if (m_list.SelectedItem != null)
				DrawPreview(e.Graphics, m_list.SelectedItem);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			m_canceled = true;
			Close();
		}
	}
}
