/*
 * Property editor for CImage values: each edit opens a new CImageEditorForm seeded with the
 * current image, and the chosen image is returned unless the form reports it was canceled.
 */
namespace GUIEditor.PropertyEditors
{
    class CImagePropertyEditor : CPropertyEditorBase
    {
        private CImageEditorForm myControl = null;

        protected override System.Windows.Forms.Control GetEditControl(string PropertyName, object CurrentValue)
        {
            myControl = new CImageEditorForm();
            // The skin is set only when the editor has a view; a current value that is not a
            // CImage reaches the form as null.
            if (m_view != null) myControl.Skin = m_view.Skin;
            myControl.SelectedImage = CurrentValue as GUI.CImage;
            return myControl;
        }

        protected override object GetEditedValue(System.Windows.Forms.Control EditControl, string PropertyName, object OldValue)
        {
            if (myControl == null || myControl.Canceled)
            {
                return OldValue;
            }
            return myControl.SelectedImage;
        }
    }
}
