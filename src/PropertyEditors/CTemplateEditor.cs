/*
 * Offers the layout's templates in a drop-down list box for a template property. GetEditControl
 * first looks for a parameter group on the view and lists every template of the view's layout only
 * if it finds one; otherwise the list stays empty. The current template is preselected,
 * double-clicking closes the drop-down, and GetEditedValue returns the selected template or the
 * old value.
 */
using System;
using System.Windows.Forms;
using GUIEditor.GUI;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.PropertyEditors
{
    class CTemplateEditor : CPropertyEditorBase
    {
        protected override System.Windows.Forms.Control GetEditControl(string PropertyName, object CurrentValue)
        {
            // Create and populate a listbox with the project's templates
            m_listbox = new ListBox();
            m_listbox.DoubleClick += new EventHandler(this.m_listbox_DoubleClicked);

            m_listbox.Visible = true;

            CParameterGroup CorrectGroup = null;

            Type myType = this.m_view.GetType();
            // These are exact type comparisons, so subclasses of the two tab views do not match.
            bool ViewIsTab = (myType == typeof(CCollectionTabView)) ? true : false;
            bool ViewIsSM = (myType == typeof(CSynthModulesTabView)) ? true : false;

            // The container case is tried first; the two tab checks apply only when the view is
            // not a CViewContainer.
            CViewContainer container = this.m_view as CViewContainer;
            if (container != null)
            {
                CorrectGroup = container.ParameterGroup;
            }
            else if (ViewIsTab)
            {
                CorrectGroup = (this.m_view as CCollectionTabView).ParameterGroup;
            }
            else if (ViewIsSM)
            {
                CorrectGroup = (this.m_view as CSynthModulesTabView).ParameterGroup;
            }

            // The group only decides whether anything is listed; the templates themselves come
            // from the layout, not from the group.
            if (CorrectGroup != null)
            {
                // Create and populate a listbox with the project's templates
                CLayout TheLayout = this.m_view.Layout;
                CParameterGroupCollection TheParameters = CorrectGroup.Chunk;

                foreach (CTemplate template in TheLayout.Templates)
                {
                    m_listbox.Items.Add(template);
                }
            }

            CTemplate currentTemplate = CurrentValue as CTemplate;
            // A null or unlisted current value leaves the new list with no selection, so
            // GetEditedValue keeps the old value unless the user picks one.
            m_listbox.SelectedItem = currentTemplate;

            return m_listbox;
        }

        protected override Object GetEditedValue(Control EditControl, string PropertyName, Object OldValue)
        {
            if ((m_listbox == null) || (m_listbox.SelectedIndex < 0) || m_canceled)
            {
                return OldValue;
            }

            // The items are the CTemplate objects themselves, so the template is returned rather
            // than its text.
            return m_listbox.Items[m_listbox.SelectedIndex];
        }

        private void m_listbox_DoubleClicked(object sender, EventArgs e)
        {
            this.CloseDropDownWindow();
        }

        ListBox m_listbox;
        bool m_canceled = false;
    }
}
