/*
 * Property editor that offers every parameter group from the metadata in a list box. A double
 * click closes the drop-down, and GetEditedValue then returns the selected group, or the old value
 * when nothing is selected, no list exists or the edit was canceled.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;

namespace GUIEditor.PropertyEditors
{
    class CParameterGroupEditor : CPropertyEditorBase
    {
        ListBox m_listbox;

        bool m_canceled;

        protected override Control GetEditControl(string PropertyName, object CurrentValue)
        {
            m_listbox = new ListBox();
            m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
            m_listbox.Visible = true;
            foreach (GUIEditor.ParameterMetadata.CParameterGroup parameterGroup in CParameterMetadata.Instance.ParameterGroups)
            {
                m_listbox.Items.Add(parameterGroup);
            }
            return m_listbox;
        }

        protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
        {
            // The old value is kept unless a list exists, it has a selection and the edit was not
            // canceled.
            if (m_listbox == null || m_listbox.SelectedIndex < 0 || m_canceled)
            {
                return OldValue;
            }
            return m_listbox.Items[m_listbox.SelectedIndex];
        }

        void m_listbox_DoubleClicked(object sender, EventArgs e)
        {
            CloseDropDownWindow();
        }

    }
}
