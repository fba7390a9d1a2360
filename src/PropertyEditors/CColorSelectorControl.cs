/*
 * Lists the global skin's named colours. Picking one shows it in the preview group box and stores
 * its Color as SelectedColor. Escape or Enter hides the control and sets Canceled, which the owner
 * reads after the drop-down closes.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using GUIEditor.GUI;

namespace GUIEditor.PropertyEditors {
	public partial class CColorSelectorControl : UserControl {
		private bool m_canceled = false;
		private Color m_selectedColor = Color.Transparent;
		/// <summary>
		/// Holds a requested selection until Load has filled the list. Before then the list is
		/// empty and cannot select anything.
		/// </summary>
		private CNamedColor m_namedColorToSelect = null;

		public CColorSelectorControl() {
			InitializeComponent();
		}

		public bool Canceled {
			get {
				return m_canceled;
			}
			set {
				m_canceled = value;
			}
		}

		/// <summary>
		/// Setting this does not change the list selection. The value comes back unchanged unless
		/// the user picks an entry.
		/// </summary>
		public Color SelectedColor {
			get {
				return m_selectedColor;
			}
			set {
				m_selectedColor = value;
			}
		}

		/// <summary>
		/// The selected skin colour, or null. A colour set here is selected once Load has filled the
		/// list.
		/// </summary>
		public CNamedColor SelectedNamedColor {
			get {
				return listBox1.SelectedItem as CNamedColor;
			}
			// A null value is ignored, so any earlier pending selection stays in place.
			set {
				if (value != null) {
					m_namedColorToSelect = value;
				}
			}
		}

		private void CColorSelectorControl_Load(object sender, EventArgs e) {
			CSkin skin = CSkin.GlobalSkin;
			foreach (CNamedColor namedColor in skin.NamedColors) {
				listBox1.Items.Add(namedColor);
			}
			if (m_namedColorToSelect != null) {
				// This takes effect only if the colour is among the skin's entries. Selecting it
				// raises SelectedIndexChanged, which updates the preview and SelectedColor.
				listBox1.SelectedItem = m_namedColorToSelect;
			}
		}

		private void listBox1_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				m_canceled = true;
				this.Hide();
			} else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter) {
				m_canceled = false;
				this.Hide();
			}
		}

		private void listBox1_SelectedIndexChanged(object sender, EventArgs e) {
			CNamedColor namedColor = listBox1.SelectedItem as CNamedColor;
			groupBox1.BackColor = namedColor.Color;
			m_selectedColor = namedColor.Color;
		}
	}
}
