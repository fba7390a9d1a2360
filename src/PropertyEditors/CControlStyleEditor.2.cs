/*
 * Drop-down editor for a control's style value. GetEditControl fills a checked list with either
 * the numbers 0 to 127 or the texts of the parameter's value list, and preselects the entry equal
 * to the current value. GetEditedValue returns the entry selected there, and a double-click closes
 * the drop-down.
 */
using System;
using System.Windows.Forms;


namespace GUIEditor.PropertyEditors
{
    /// <summary>
    /// Summary description for CControlStyleEditor.
    /// </summary>
    class CControlStyleEditor:PropertyEditors.CPropertyEditorBase  
    {
        
        private CheckedListBox m_listbox = null;
        /// <summary>
        /// Control whose Parameter decides which values are listed, taken from m_view.
        /// </summary>
        private GUI.CControl m_control = null;
        /// <summary>
        /// While true, GetEditedValue keeps the old value.
        /// </summary>
        private bool m_canceled = false;
        /// <summary>
        /// Obtenemos el control de la propiedad
        /// </summary>
        protected override Control GetEditControl(string PropertyName, object CurrentValue)
        {
            m_listbox              = new CheckedListBox();
            m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
            m_listbox.Visible      = true;

            // obtengo la propiedad
            m_control = m_view as GUI.CControl;

            //si la propiedad no es discreta, listamos todos los valores posibles
            if(!m_control.Parameter.Discrete)
            {
                // Non-discrete parameters list 0 to 127; an item's index equals its value, so a
                // matching string selects index i.
                for(int i=0;i<128;i++)
                {
                    m_listbox.Items.Add(i.ToString());
                    if(CurrentValue != null)
                    {
                        // CurrentValue must be a string here, since the cast throws for any other
                        // type.
                        if((string)CurrentValue == i.ToString())
                        {
                            m_listbox.SelectedIndex = i;
                        }
                    }
                }
            }
            // sino, listamos los valores de la propiedad
            else
            {
                // Discrete parameters list the texts of the metadata value list the parameter
                // names, in that list's order.
                CParameterValueList parameterValueList = CParameterMetadata.Instance.GetParameterValueList(m_control.Parameter.ValueList);
                for(int i=0;i<parameterValueList.Values.Count;i++)
                {
                    m_listbox.Items.Add(parameterValueList.Values[i].Text);
                    if(CurrentValue != null)
                    {
                        if((string)CurrentValue == parameterValueList.Values[i].Text)
                        {
                            m_listbox.SelectedIndex = i;
                        }
                    }
                }
            }

            return m_listbox;
        }
        /// <summary>
        /// obtenemos el valor que se ha seleccionado de la lista
        /// </summary>
        protected override object GetEditedValue(Control EditControl,string PropertyName, object OldValue)
        {
            // With no list, no selection or a cancel, the property keeps its old value.
            if(m_listbox == null || m_listbox.SelectedIndex < 0 || m_canceled)
                return OldValue;

            // Returns the list item itself, which is the string added above.
            return m_listbox.Items[m_listbox.SelectedIndex];
        }
        #region event handling
        private void m_listbox_DoubleClicked(object sender, EventArgs e)
        {
            CloseDropDownWindow();
        }
		#endregion
    }
}
