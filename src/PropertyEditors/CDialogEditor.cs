/*
 * Offers the names of the layout's dialogs, taken from the base class's m_view, in a list box. A
 * double-click closes the drop-down. GetEditedValue returns the selected name string, or the old
 * value when nothing is selected.
 */
using System;

using System.Windows.Forms;

using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors {
	internal class CDialogEditor : CPropertyEditorBase {
		private bool m_canceled = false;
		private ListBox m_listbox;

		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_listbox = new ListBox();
			m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
			m_listbox.Visible = true;
			CLayout layout = m_view.Layout;
			// Starts at index 1, so the first dialog in Dialogs is never offered.
			for (int i = 1; i < layout.Dialogs.Count; ++i) {
				CDialog dialog = layout.Dialogs[i];
				m_listbox.Items.Add(dialog.Name);
			}
			return m_listbox;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue) {
			// SelectedIndex is -1 when nothing was picked, and then OldValue is returned.
			if( m_listbox != null && m_listbox.SelectedIndex >= 0 && !m_canceled )			
				return m_listbox.Items[m_listbox.SelectedIndex];
			return OldValue;
		}

		private void m_listbox_DoubleClicked(object sender, EventArgs e) {
			CloseDropDownWindow();
		}
	}
}
