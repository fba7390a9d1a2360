using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// The shape of CNamedFontEditorForm shared by the style, image and parameter pickers: a list, the
	/// selected item in a property grid, a preview, OK and Cancel. Cancel (or Escape) sets Canceled.
	/// </summary>
	public class CListEditorForm : Form
	{
		protected ListBox m_list = new ListBox();
		protected PropertyGrid m_grid = new PropertyGrid();
		protected GroupBox m_preview = new GroupBox();
		private bool m_canceled = false;

		public CListEditorForm()
		{
			Button btnOK = new Button();
			Button btnCancel = new Button();
			m_list.SetBounds(12, 12, 280, 264);
			m_grid.SetBounds(304, 12, 293, 264);
			m_preview.SetBounds(12, 282, 584, 73);
			m_preview.Text = "Preview";
			btnOK.SetBounds(441, 361, 75, 23);
			btnOK.Text = "OK";
			btnCancel.SetBounds(522, 361, 75, 23);
			btnCancel.Text = "Cancel";

			m_list.SelectedIndexChanged += delegate
			{
				m_grid.SelectedObject = m_list.SelectedItem;
				m_preview.Refresh();
			};
			m_grid.PropertyValueChanged += delegate { m_preview.Refresh(); };
			m_preview.Paint += delegate(object sender, PaintEventArgs e)
			{
				if (m_list.SelectedItem != null)
					DrawPreview(e.Graphics, m_list.SelectedItem);
			};
			btnOK.Click += delegate { Close(); };
			btnCancel.Click += delegate
			{
				m_canceled = true;
				Close();
			};

			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(613, 393);
			Controls.AddRange(new Control[] { m_list, m_grid, m_preview, btnOK, btnCancel });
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
	}
}
