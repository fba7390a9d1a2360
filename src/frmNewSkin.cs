using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEditor
{
    /// <summary>
    /// Asks for the name, size and background image of a new skin. OK is enabled only with a name;
    /// the public fields hold the answers after OK.
    /// </summary>
    public class frmNewSkin : Form
    {
        public string skinName = "";
        public int skinWidth = 800;
        public int skinHeight = 600;
        public string skinBackgroundImage = "";

        private TextBox txtName = new TextBox();
        private NumericUpDown numWidth = new NumericUpDown();
        private NumericUpDown numHeight = new NumericUpDown();
        private TextBox txtImage = new TextBox();
        private Button btnBrowse = new Button();
        private Button btnOK = new Button();
        private Button btnCancel = new Button();

        public frmNewSkin()
        {
            Text = "New Skin";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(360, 160);
            AddLabel("Name", 12);
            AddLabel("Width", 42);
            AddLabel("Height", 72);
            AddLabel("Background", 102);
            txtName.SetBounds(100, 12, 248, 20);
            numWidth.SetBounds(100, 42, 80, 20);
            numHeight.SetBounds(100, 72, 80, 20);
            numWidth.Minimum = numHeight.Minimum = 1;
            numWidth.Maximum = numHeight.Maximum = 10000;
            numWidth.Value = skinWidth;
            numHeight.Value = skinHeight;
            txtImage.SetBounds(100, 102, 210, 20);
            btnBrowse.SetBounds(316, 101, 32, 22);
            btnBrowse.Text = "...";
            btnOK.SetBounds(192, 128, 75, 23);
            btnOK.Text = "OK";
            btnOK.Enabled = false;
            btnCancel.SetBounds(273, 128, 75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            txtName.TextChanged += delegate { btnOK.Enabled = txtName.Text.Trim() != ""; };
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.AddRange(new Control[] { txtName, numWidth, numHeight, txtImage, btnBrowse, btnOK, btnCancel });
        }

        private void AddLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(12, top + 3, 85, 20);
            Controls.Add(label);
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
