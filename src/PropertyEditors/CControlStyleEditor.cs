/*
 * Provides a drop-down list editor for a control's parameter value. GetEditControl fills a checked
 * list box with the allowed choices and selects the one whose text equals the current value.
 * GetEditedValue later reads the selection back from the m_listbox saved by the most recent
 * GetEditControl call. Double-clicking an entry closes the drop-down.
 */
using System;
using System.Windows.Forms;
using GUIEditor.GUI;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.PropertyEditors
{
    class CControlStyleEditor : CPropertyEditorBase
    {
        protected override System.Windows.Forms.Control GetEditControl(string PropertyName, object CurrentValue)
        {
            // Create and populate a listbox with parameter options.
            m_listbox = new CheckedListBox();
            m_listbox.DoubleClick += new EventHandler(this.m_listbox_DoubleClicked);

            m_listbox.Visible = true;

            m_control = this.m_view as CControl;
            // Continuous parameters offer the fixed text choices "0" to "127", so item text and
            // index match: a current value of "5" selects index 5.
            if (m_control.Parameter.IsContinuous)
            {
                for (int i = 0; i < 128; i++)
                {
                    this.m_listbox.Items.Add(i.ToString());
                    if ((CurrentValue != null) && (((string)CurrentValue) == i.ToString()))
                    {
                        this.m_listbox.SelectedIndex = i;
                    }
                }
            }
            else
            {
                // Discrete parameters list the Text of each entry in the parameter's value list,
                // in list order, so the loop index is also the list box index used for selection.
                CParameterValueList list = CParameterMetadata.Instance.GetParameterValueList(m_control.Parameter.ValueList);
                for (int i = 0; i < list.Values.Count; i++)
                {
                    this.m_listbox.Items.Add(list.Values[i].Text);
                    if ((CurrentValue != null) && (((string)CurrentValue) == list.Values[i].Text))
                    {
                        this.m_listbox.SelectedIndex = i;
                    }
                }
            }

            return m_listbox;
        }

        protected override Object GetEditedValue(Control EditControl, string PropertyName, Object OldValue)
        {
            // With no list, no selection or a cancel, the property keeps its old value.
            if ((m_listbox == null) || (m_listbox.SelectedIndex < 0) || m_canceled)
            {
                return OldValue;
            }

            // The item is the text added above, so the new value is a string, not an index.
            return m_listbox.Items[m_listbox.SelectedIndex];
        }

        private void m_listbox_DoubleClicked(object sender, EventArgs e)
        {
            this.CloseDropDownWindow();
        }

        System.Windows.Forms.CheckedListBox m_listbox;
        CControl m_control;
        bool m_canceled = false;
    }
}
