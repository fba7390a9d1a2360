/*
 * Edits a CStyle property through a CStyleEditorForm, with the skin taken from the view when there
 * is one. The form is kept in a field, so GetEditControl must run before GetEditedValue.
 */
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
	/// <summary>
	/// Summary description for CStylePropertyEditor.
	/// </summary>
	internal class CStylePropertyEditor : CPropertyEditorBase
	{
        CStyleEditorForm myControl;

        protected override System.Windows.Forms.Control GetEditControl(string PropertyName, object CurrentValue)
        {
            myControl = new CStyleEditorForm();
            if (m_view != null)
            {
                myControl.Skin = m_view.Skin;
            }

            myControl.SelectedStyle = CurrentValue as CStyle;

            return myControl;
        }


        protected override object GetEditedValue(System.Windows.Forms.Control EditControl, string PropertyName, object OldValue)
        {
            // This reads the stored form, not the EditControl argument. The old value is kept if
            // no form exists or the user canceled.
            if ((myControl == null) || (myControl.Canceled == true))
            {
                return OldValue;
            }

            return myControl.SelectedStyle;
        }
	}
}
