using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEditor
{
    /// <summary>
    /// Asks how views are pasted into a container: the name, multiview id and group substrings to
    /// replace in the copies, where the copies go ("Left", "Right", "Top", "Bottom", or "Same place",
    /// which keeps the original position) and the gap in pixels. The public fields hold the answers
    /// after OK; texts left empty are "".
    /// </summary>
    public class frmPasteContainer : Form
    {
        public string oldContainerName = "";
        public string newContainerName = "";
        public string oldMultiviewId = "";
        public string newMultiviewId = "";
        public string oldGroup = "";
        public string newGroup = "";
        public string controlPosition = "Same place";
        public int distance = 0;

        private TextBox[] m_texts = new TextBox[6];
        private ComboBox ddPosition = new ComboBox();
        private NumericUpDown numDistance = new NumericUpDown();

        public frmPasteContainer()
        {
            Text = "Paste";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(420, 190);
            AddLabel("Replace", 100, 8);
            AddLabel("With", 260, 8);
            string[] rows = { "Container name", "Multiview id", "Group" };
            for (int i = 0; i < 6; i++)
            {
                m_texts[i] = new TextBox();
                m_texts[i].SetBounds(100 + (i % 2) * 160, 28 + (i / 2) * 28, 150, 20);
                Controls.Add(m_texts[i]);
            }
            for (int i = 0; i < rows.Length; i++)
            {
                AddLabel(rows[i], 8, 31 + i * 28);
            }
            AddLabel("Position", 8, 115);
            ddPosition.SetBounds(100, 112, 150, 21);
            ddPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            ddPosition.Items.AddRange(new object[] { "Same place", "Left", "Right", "Top", "Bottom" });
            ddPosition.SelectedIndex = 0;
            AddLabel("Distance", 260, 115);
            numDistance.SetBounds(330, 112, 80, 20);
            numDistance.Maximum = 10000;

            Button btnOK = new Button();
            Button btnCancel = new Button();
            btnOK.SetBounds(254, 156, 75, 23);
            btnOK.Text = "OK";
            btnCancel.SetBounds(335, 156, 75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += new EventHandler(btnOK_Click);
            Controls.AddRange(new Control[] { ddPosition, numDistance, btnOK, btnCancel });
        }

        private void AddLabel(string text, int left, int top)
        {
            Label label = new Label();
            label.Text = text;
            label.SetBounds(left, top, 90, 20);
            Controls.Add(label);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            oldContainerName = m_texts[0].Text;
            newContainerName = m_texts[1].Text;
            oldMultiviewId = m_texts[2].Text;
            newMultiviewId = m_texts[3].Text;
            oldGroup = m_texts[4].Text;
            newGroup = m_texts[5].Text;
            controlPosition = (string)ddPosition.SelectedItem;
            distance = (int)numDistance.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
