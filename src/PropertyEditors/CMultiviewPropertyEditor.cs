/*
 * Lets the user pick a multiview id from a drop-down list. GetEditControl fills a new ListBox with
 * the ids of the multiviews the frame returns for the view's parent, and a double-click closes the
 * drop-down. GetEditedValue returns the selected item, or the old value when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors
{
    class CMultiviewPropertyEditor : CPropertyEditorBase
    {
        private ListBox m_listbox = null;
        private bool m_canceled = false;

        protected override Control GetEditControl(string PropertyName, object CurrentValue)
        {
            m_listbox = new ListBox();
            m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
            m_listbox.Visible = true;

            // If the parent is not a CViewContainer, the as-cast passes null to GetMultiviews.
            List<CMultiView> multiviews = m_view.Skin.Frame.GetMultiviews(m_view.Parent as CViewContainer);
            foreach (CMultiView mv in multiviews)
            {
                m_listbox.Items.Add(mv.Id);
            }

            return m_listbox;
        }

        protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
        {
            if (m_listbox == null || m_listbox.SelectedIndex < 0 || m_canceled)
                return OldValue;

            return m_listbox.Items[m_listbox.SelectedIndex];
        }

        private void m_listbox_DoubleClicked(object sender, EventArgs e)
        {
            CloseDropDownWindow();
        }

    }
}
