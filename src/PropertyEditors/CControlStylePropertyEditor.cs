/*
 * Edits an integer style bit field through a drop-down editor. GetEditControl builds a new editor
 * seeded with the current value, and GetEditedValue reads the value back unless the editor reports
 * it was canceled. Hiding the editor closes the drop-down window.
 */
using System;
using System.Windows.Forms;

using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
    class CControlStylePropertyEditor : CPropertyEditorBase
    {
        private CControlStyleEditorControl m_editor = null;

        protected override Control GetEditControl(string PropertyName, object CurrentValue)
        {
            m_editor = new CControlStyleEditorControl();
            m_editor.VisibleChanged +=new EventHandler(m_editor_VisibleChanged);
            // The unboxing cast needs CurrentValue to be a boxed int; any other type throws
            // InvalidCastException.
            m_editor.BitFieldValue = (int)CurrentValue;
            return m_editor;
        }

        protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
        {
            if (m_editor == null || m_editor.Canceled)
                return OldValue;

            return m_editor.BitFieldValue;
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
