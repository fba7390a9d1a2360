/*
 * Supplies a drop-down list of the .bmp and .png files in the skin's directory as the editor for
 * an image file name property, and returns the chosen name when the list closes.
 */
using System;
using System.Windows.Forms;

namespace GUIEditor.PropertyEditors
{
    class CImageFileNameEditor : CPropertyEditorBase
    {
        private ListBox m_listbox = null;
        private bool m_canceled = false;

        protected override Control GetEditControl(string PropertyName, object CurrentValue)
        {
            m_listbox = new ListBox();
            m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
            m_listbox.Visible = true;
            string[] files = System.IO.Directory.GetFiles(m_image.Skin.Path);
            for (int i = 0; i < files.Length; i++)
            {
                // Keeps only the part after the last separator, so the property holds a bare file
                // name.
                string fileName = files[i].Substring(files[i].LastIndexOf(GUIEditor.GUI.CSkin.DIRECTORY_SEPARATOR) + 1);
                // The extension check is case-sensitive.
                if (fileName.EndsWith(".bmp") || fileName.EndsWith(".png")) m_listbox.Items.Add(fileName);
            }
            return m_listbox;
        }

        protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
        {
            // Without a selection, the old value is kept.
            if (m_listbox == null || m_listbox.SelectedIndex < 0 || m_canceled) return OldValue;
            return m_listbox.Items[m_listbox.SelectedIndex];
        }

        private void m_listbox_DoubleClicked(object sender, EventArgs e)
        {
            CloseDropDownWindow();
        }
    }
}
