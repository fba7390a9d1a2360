/*
 * Lists the name of every installed font family in a drop-down list box with the current name
 * selected. It returns the selected name, or the old value when nothing is selected, and a
 * double-click closes the drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Offers the names of the installed font families. The edited value is the name string.
	/// </summary>
	class CFontFamilyEditor : CPropertyEditorBase
	{
		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_listbox = new ListBox();
			m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);

			foreach (FontFamily family in FontFamily.Families)
			{
				m_listbox.Items.Add(family.Name);
			}
			// A value that is not a listed name leaves nothing selected.
			m_listbox.SelectedItem = CurrentValue as string;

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
