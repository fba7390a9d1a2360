using System;
using System.Windows.Forms;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Offers the macro variables of the view's skin. The edited value is the skin's own
	/// CMacroVariable, since views save only its name.
	/// </summary>
	class CMacroVariablePropertyEditor : CPropertyEditorBase
	{
		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_listbox = new ListBox();
			m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);

			foreach (CMacroVariable macro in m_view.Skin.MacroVariables)
			{
				m_listbox.Items.Add(macro);
			}
			m_listbox.SelectedItem = CurrentValue as CMacroVariable;

			return m_listbox;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			if (m_listbox == null || m_listbox.SelectedIndex < 0)
				return OldValue;
			return m_listbox.Items[m_listbox.SelectedIndex];
		}

		void m_listbox_DoubleClicked(object sender, EventArgs e)
		{
			CloseDropDownWindow();
		}

		private ListBox m_listbox;
	}
}
