using System;
using System.Windows.Forms;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Picks one of the global skin's named colours in a CColorSelectorControl drop-down. The value
	/// is the skin's own CNamedColor, since views save only its name.
	/// </summary>
	internal class CNamedColorPropertyEditor : CPropertyEditorBase
	{
		private CColorSelectorControl m_editor;

		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_editor = new CColorSelectorControl();
			m_editor.VisibleChanged += new EventHandler(m_editor_VisibleChanged);
			m_editor.SelectedNamedColor = CurrentValue as CNamedColor;
			return m_editor;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			// Escape, or closing with nothing selected, keeps the old colour.
			if (m_editor == null || m_editor.Canceled || m_editor.SelectedNamedColor == null)
				return OldValue;
			return m_editor.SelectedNamedColor;
		}

		private void m_editor_VisibleChanged(object sender, EventArgs e)
		{
			if (!m_editor.Visible)
			{
				CloseDropDownWindow();
			}
		}
	}
}
