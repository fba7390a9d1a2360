/*
 * Edits a CStyle property through a CStyleEditorForm. GetEditControl creates the form, passes it
 * the view's skin when a view is set and preselects the current style. GetEditedValue returns the
 * form's chosen style unless the form was canceled.
 */
using System;
using System.Windows.Forms;
using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
    internal class CStylePropertyEditor : CPropertyEditorBase
    {
        protected override System.Windows.Forms.Control GetEditControl(string PropertyName, object CurrentValue)
        {
            myControl = new CStyleEditorForm();
            if (m_view != null)
            {
                myControl.Skin = m_view.Skin;
            }

            // A current value that is not a CStyle becomes null.
            myControl.SelectedStyle = CurrentValue as CStyle;

            return myControl;
        }

        protected override Object GetEditedValue(Control EditControl, string PropertyName, Object OldValue)
        {
            if ((myControl == null) || (myControl.Canceled))
            {
                return OldValue;
            }

            return myControl.SelectedStyle;
        }

        CStyleEditorForm myControl;
    }
}
