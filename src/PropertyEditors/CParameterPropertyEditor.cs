/*
 * Property editor for CParameter values: each edit opens a new CParameterEditorForm seeded with
 * the current parameter, and the selected parameter is returned unless the form was canceled.
 */
using GUIEditor.ParameterMetadata;

namespace GUIEditor.PropertyEditors
{
    class CParameterPropertyEditor : CPropertyEditorBase
    {
        private CParameterEditorForm myControl = null;

        protected override System.Windows.Forms.Control GetEditControl(string PropertyName, object CurrentValue)
        {
            myControl = new CParameterEditorForm();
            // A current value that is not a CParameter reaches the form as null.
            myControl.SelectedParameter = CurrentValue as CParameter;
            return myControl;
        }

        protected override object GetEditedValue(System.Windows.Forms.Control EditControl, string PropertyName, object OldValue)
        {
            if (myControl == null || myControl.Canceled)
            {
                return OldValue;
            }
            return myControl.SelectedParameter;
        }
    }
}
