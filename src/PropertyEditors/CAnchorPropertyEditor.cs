using System;

using System.Windows.Forms;

using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors {
	internal class CAnchorPropertyEditor : CPropertyEditorBase {
		private CAnchorEditor m_editor;

		/// <summary>
		/// Each call builds a new editor that starts from the current value, which must be a boxed
		/// int.
		/// </summary>
		protected override Control GetEditControl(string PropertyName, object CurrentValue) {
			m_editor = new CAnchorEditor();
			m_editor.VisibleChanged += new EventHandler(m_editor_VisibleChanged);
			m_editor.BitFieldValue = (int)CurrentValue;
			return m_editor;
		}

		/// <summary>
		/// Unless the editor was canceled, returns the bit field from the checks.
		/// </summary>
		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue) {
			if (m_editor == null || m_editor.Canceled)
				return OldValue;
			return m_editor.BitFieldValue;
		}

		/// <summary>
		/// Escape or Enter hides the editor, and that ends the drop-down session.
		/// </summary>
		private void m_editor_VisibleChanged(object sender, EventArgs e) {
			if (!m_editor.Visible) {
				CloseDropDownWindow();
			}
		}
	}
}
