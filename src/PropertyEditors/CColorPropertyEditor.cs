/*
 * Wraps CColorSelectorControl in the base property-editor flow. GetEditControl builds a new
 * selector seeded with the current Color, hiding the selector closes the drop-down, and
 * GetEditedValue returns the chosen colour. The old value is kept if the selector was canceled.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors {
	internal class CColorPropertyEditor : CPropertyEditorBase {
		private CColorSelectorControl m_editor;

		protected override Control GetEditControl(string PropertyName, object CurrentValue) {
			m_editor = new CColorSelectorControl();
			m_editor.VisibleChanged += new EventHandler(m_editor_VisibleChanged);
			// CurrentValue must be a boxed Color.
			m_editor.SelectedColor = (Color)CurrentValue;
			return m_editor;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue) {
			if (m_editor == null || m_editor.Canceled)
				return OldValue;
			return m_editor.SelectedColor;
		}

		private void m_editor_VisibleChanged(object sender, EventArgs e) {
			if (!m_editor.Visible) {
				CloseDropDownWindow();
			}
		}
	}
}
