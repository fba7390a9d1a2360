using System;
using System.Windows.Forms;

namespace GUIEditor
{
    /// <summary>
    /// Asks for the name, size and background image of a new skin. OK is enabled only with a name;
    /// the public fields hold the answers after OK.
    /// </summary>
    public partial class frmNewSkin : Form
    {
        public string skinName = "";
        public int skinWidth = 800;
        public int skinHeight = 600;
        public string skinBackgroundImage = "";

        public frmNewSkin()
        {
            InitializeComponent();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = txtName.Text.Trim() != "";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Images (*.png;*.bmp)|*.png;*.bmp";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtImage.Text = dlg.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            skinName = txtName.Text.Trim();
            skinWidth = (int)numWidth.Value;
            skinHeight = (int)numHeight.Value;
            skinBackgroundImage = txtImage.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
