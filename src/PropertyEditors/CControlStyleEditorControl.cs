/*
 * Edits a style bit field with a checked list, where the item at index r stands for bit 1 << r.
 * Setting BitFieldValue checks items from the bits, and reading it rebuilds the number from the
 * checked items. The OK and Cancel buttons, Escape and Enter all hide the control and record in
 * Canceled whether the edit was dropped, so a caller can check Canceled before using
 * BitFieldValue.
 */
using System;

namespace GUIEditor.PropertyEditors
{
    public partial class CControlStyleEditorControl : System.Windows.Forms.UserControl
    {
        public int BitFieldValue
        {
            get
            {
                m_bitFieldValue = 0;
                // Sums 1 << index for each checked item: checking items 0 and 2 gives 1 + 4 = 5,
                // and checking none gives 0.
                for (int r = 0; r < this.checkedListBox1.CheckedIndices.Count; r++)
                {
                    int val = 1 << this.checkedListBox1.CheckedIndices[r];
                    m_bitFieldValue += val;
                }
                return m_bitFieldValue;
            }
            set
            {
                m_bitFieldValue = value;
                // Every item is set explicitly, so clear bits uncheck items left checked earlier.
                // For example, 6 checks items 1 and 2 only. Bits at or beyond the item count match
                // no item and are lost when the getter recomputes.
                for (int r = 0; r < this.checkedListBox1.Items.Count; r++)
                {
                    int val = 1 << r;
                    if ((m_bitFieldValue & val) > 0)
                    {
                        this.checkedListBox1.SetItemCheckState(r, System.Windows.Forms.CheckState.Checked);
                    }
                    else
                    {
                        this.checkedListBox1.SetItemCheckState(r, System.Windows.Forms.CheckState.Unchecked);
                    }
                }
            }
        }

        public bool Canceled
        {
            get { return m_canceled; }
        }

        public CControlStyleEditorControl()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            m_canceled = false;
            this.Hide();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            m_canceled = true;
            this.Hide();
        }

        /// <summary>
        /// Attached to both the list and the control itself: Escape cancels and Enter accepts, and
        /// other keys change nothing.
        /// </summary>
        private void control_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                m_canceled = true;
                this.Hide();
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Enter || e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                m_canceled = false;
                this.Hide();
                return;
            }
        }

        bool m_canceled;
        int m_bitFieldValue;
    }
}
