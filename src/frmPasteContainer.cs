using System;
using System.Windows.Forms;

namespace GUIEditor
{
    /// <summary>
    /// Asks how views are pasted into a container: the name, multiview id and group substrings to
    /// replace in the copies, where the copies go ("Left", "Right", "Top", "Bottom", or "Same place",
    /// which keeps the original position) and the gap in pixels. The public fields hold the answers
    /// after OK; texts left empty are "".
    /// </summary>
    public partial class frmPasteContainer : Form
    {
        public string oldContainerName = "";
        public string newContainerName = "";
        public string oldMultiviewId = "";
        public string newMultiviewId = "";
        public string oldGroup = "";
        public string newGroup = "";
        public string controlPosition = "Same place";
        public int distance = 0;

        public frmPasteContainer()
        {
            InitializeComponent();
            ddPosition.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            oldContainerName = txtOldContainerName.Text;
            newContainerName = txtNewContainerName.Text;
            oldMultiviewId = txtOldMultiviewId.Text;
            newMultiviewId = txtNewMultiviewId.Text;
            oldGroup = txtOldGroup.Text;
            newGroup = txtNewGroup.Text;
            controlPosition = (string)ddPosition.SelectedItem;
            distance = (int)numDistance.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
