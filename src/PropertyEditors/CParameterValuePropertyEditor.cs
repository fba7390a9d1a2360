using System;
using System.Windows.Forms;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Offers the values of the control's parameter through the list that CControlStyleEditor
	/// builds. A string property gets the value's text, an int property its index (for a continuous
	/// parameter the number itself).
	/// </summary>
	class CParameterValuePropertyEditor : CControlStyleEditor
	{
		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			// A control without a parameter has no values to offer.
			if ((m_view as CControl).Parameter == null)
				return new ListBox();

			ListBox listbox = (ListBox)base.GetEditControl(PropertyName, CurrentValue as string);
			if (CurrentValue is int && (int)CurrentValue >= 0 && (int)CurrentValue < listbox.Items.Count)
			{
				listbox.SelectedIndex = (int)CurrentValue;
			}
			return listbox;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			ListBox listbox = (ListBox)EditControl;
			if (listbox.SelectedIndex < 0)
				return OldValue;
			if (OldValue is int)
				return listbox.SelectedIndex;
			return listbox.Items[listbox.SelectedIndex];
		}
	}
}
