/*
 * Shows the four anchor edges as a checked list that serves as a drop-down editor, and converts
 * between the checks and an int bit field in which item i is bit 1 << i. Escape or Enter hides the
 * control and records in Canceled whether the edit was dropped, for the owning property editor to
 * read.
 */
using System;
using System.Windows.Forms;

namespace GUIEditor.PropertyEditors {
	public partial class CAnchorEditor : UserControl {
		private bool m_canceled = false;
		private int m_bitFieldValue = 0;

		public CAnchorEditor() {
			InitializeComponent();
		}

		/// <summary>
		/// Worked example: setting 5 (binary 101) checks Left and Right. With Top and Bottom
		/// checked, the getter returns 2 + 8 = 10. The getter rebuilds the value from the checks
		/// alone, so bits at or above the item count are lost.
		/// </summary>
		public int BitFieldValue {
			get {
				m_bitFieldValue = 0;
				for (int i = 0; i < checkedListBox1.CheckedIndices.Count; ++i) {
					int offset = 1 << checkedListBox1.CheckedIndices[i];
					m_bitFieldValue += offset;
				}
				return m_bitFieldValue;
			}
			set {
				m_bitFieldValue = value;
				for (int i = 0; i < checkedListBox1.Items.Count; ++i) {
					int offset = 1 << i;
					if ((m_bitFieldValue & offset) > 0) {
						checkedListBox1.SetItemCheckState(i, CheckState.Checked);
					} else {
						checkedListBox1.SetItemCheckState(i, CheckState.Unchecked);
					}
				}
			}
		}

		public bool Canceled {
			get {
				return m_canceled;
			}
		}

		private void button1_Click(object sender, EventArgs e) {
			m_canceled = false;
			this.Hide();
		}

		private void button2_Click(object sender, EventArgs e) {
			m_canceled = true;
			this.Hide();
		}

		private void control_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				m_canceled = true;
				this.Hide();
			} else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter) {
				m_canceled = false;
				this.Hide();
			}
		}
	}
}
