namespace GUIEditor
{
    partial class frmPasteContainer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblReplace = new System.Windows.Forms.Label();
            this.lblWith = new System.Windows.Forms.Label();
            this.txtOldContainerName = new System.Windows.Forms.TextBox();
            this.txtNewContainerName = new System.Windows.Forms.TextBox();
            this.txtOldMultiviewId = new System.Windows.Forms.TextBox();
            this.txtNewMultiviewId = new System.Windows.Forms.TextBox();
            this.txtOldGroup = new System.Windows.Forms.TextBox();
            this.txtNewGroup = new System.Windows.Forms.TextBox();
            this.lblContainerName = new System.Windows.Forms.Label();
            this.lblMultiviewId = new System.Windows.Forms.Label();
            this.lblGroup = new System.Windows.Forms.Label();
            this.lblPosition = new System.Windows.Forms.Label();
            this.lblDistance = new System.Windows.Forms.Label();
            this.ddPosition = new System.Windows.Forms.ComboBox();
            this.numDistance = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numDistance)).BeginInit();
            this.SuspendLayout();
            // 
            // lblReplace
            // 
            this.lblReplace.Location = new System.Drawing.Point(100, 8);
            this.lblReplace.Name = "lblReplace";
            this.lblReplace.Size = new System.Drawing.Size(90, 20);
            this.lblReplace.TabIndex = 0;
            this.lblReplace.Text = "Replace";
            // 
            // lblWith
            // 
            this.lblWith.Location = new System.Drawing.Point(260, 8);
            this.lblWith.Name = "lblWith";
            this.lblWith.Size = new System.Drawing.Size(90, 20);
            this.lblWith.TabIndex = 1;
            this.lblWith.Text = "With";
            // 
            // txtOldContainerName
            // 
            this.txtOldContainerName.Location = new System.Drawing.Point(100, 28);
            this.txtOldContainerName.Name = "txtOldContainerName";
            this.txtOldContainerName.Size = new System.Drawing.Size(150, 20);
            this.txtOldContainerName.TabIndex = 2;
            // 
            // txtNewContainerName
            // 
            this.txtNewContainerName.Location = new System.Drawing.Point(260, 28);
            this.txtNewContainerName.Name = "txtNewContainerName";
            this.txtNewContainerName.Size = new System.Drawing.Size(150, 20);
            this.txtNewContainerName.TabIndex = 3;
            // 
            // txtOldMultiviewId
            // 
            this.txtOldMultiviewId.Location = new System.Drawing.Point(100, 56);
            this.txtOldMultiviewId.Name = "txtOldMultiviewId";
            this.txtOldMultiviewId.Size = new System.Drawing.Size(150, 20);
            this.txtOldMultiviewId.TabIndex = 4;
            // 
            // txtNewMultiviewId
            // 
            this.txtNewMultiviewId.Location = new System.Drawing.Point(260, 56);
            this.txtNewMultiviewId.Name = "txtNewMultiviewId";
            this.txtNewMultiviewId.Size = new System.Drawing.Size(150, 20);
            this.txtNewMultiviewId.TabIndex = 5;
            // 
            // txtOldGroup
            // 
            this.txtOldGroup.Location = new System.Drawing.Point(100, 84);
            this.txtOldGroup.Name = "txtOldGroup";
            this.txtOldGroup.Size = new System.Drawing.Size(150, 20);
            this.txtOldGroup.TabIndex = 6;
            // 
            // txtNewGroup
            // 
            this.txtNewGroup.Location = new System.Drawing.Point(260, 84);
            this.txtNewGroup.Name = "txtNewGroup";
            this.txtNewGroup.Size = new System.Drawing.Size(150, 20);
            this.txtNewGroup.TabIndex = 7;
            // 
            // lblContainerName
            // 
            this.lblContainerName.Location = new System.Drawing.Point(8, 31);
            this.lblContainerName.Name = "lblContainerName";
            this.lblContainerName.Size = new System.Drawing.Size(90, 20);
            this.lblContainerName.TabIndex = 8;
            this.lblContainerName.Text = "Container name";
            // 
            // lblMultiviewId
            // 
            this.lblMultiviewId.Location = new System.Drawing.Point(8, 59);
            this.lblMultiviewId.Name = "lblMultiviewId";
            this.lblMultiviewId.Size = new System.Drawing.Size(90, 20);
            this.lblMultiviewId.TabIndex = 9;
            this.lblMultiviewId.Text = "Multiview id";
            // 
            // lblGroup
            // 
            this.lblGroup.Location = new System.Drawing.Point(8, 87);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(90, 20);
            this.lblGroup.TabIndex = 10;
            this.lblGroup.Text = "Group";
            // 
            // lblPosition
            // 
            this.lblPosition.Location = new System.Drawing.Point(8, 115);
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Size = new System.Drawing.Size(90, 20);
            this.lblPosition.TabIndex = 11;
            this.lblPosition.Text = "Position";
            // 
            // lblDistance
            // 
            this.lblDistance.Location = new System.Drawing.Point(260, 115);
            this.lblDistance.Name = "lblDistance";
            this.lblDistance.Size = new System.Drawing.Size(64, 20);
            this.lblDistance.TabIndex = 12;
            this.lblDistance.Text = "Distance";
            // 
            // ddPosition
            // 
            this.ddPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddPosition.Items.AddRange(new object[] {
            "Same place",
            "Left",
            "Right",
            "Top",
            "Bottom"});
            this.ddPosition.Location = new System.Drawing.Point(100, 112);
            this.ddPosition.Name = "ddPosition";
            this.ddPosition.Size = new System.Drawing.Size(150, 21);
            this.ddPosition.TabIndex = 13;
            // 
            // numDistance
            // 
            this.numDistance.Location = new System.Drawing.Point(330, 112);
            this.numDistance.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numDistance.Name = "numDistance";
            this.numDistance.Size = new System.Drawing.Size(80, 20);
            this.numDistance.TabIndex = 14;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(254, 156);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(335, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            // 
            // frmPasteContainer
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(420, 190);
            this.Controls.Add(this.lblReplace);
            this.Controls.Add(this.lblWith);
            this.Controls.Add(this.txtOldContainerName);
            this.Controls.Add(this.txtNewContainerName);
            this.Controls.Add(this.txtOldMultiviewId);
            this.Controls.Add(this.txtNewMultiviewId);
            this.Controls.Add(this.txtOldGroup);
            this.Controls.Add(this.txtNewGroup);
            this.Controls.Add(this.lblContainerName);
            this.Controls.Add(this.lblMultiviewId);
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.lblPosition);
            this.Controls.Add(this.lblDistance);
            this.Controls.Add(this.ddPosition);
            this.Controls.Add(this.numDistance);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmPasteContainer";
            this.Text = "Paste";
            ((System.ComponentModel.ISupportInitialize)(this.numDistance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblReplace;
        private System.Windows.Forms.Label lblWith;
        private System.Windows.Forms.TextBox txtOldContainerName;
        private System.Windows.Forms.TextBox txtNewContainerName;
        private System.Windows.Forms.TextBox txtOldMultiviewId;
        private System.Windows.Forms.TextBox txtNewMultiviewId;
        private System.Windows.Forms.TextBox txtOldGroup;
        private System.Windows.Forms.TextBox txtNewGroup;
        private System.Windows.Forms.Label lblContainerName;
        private System.Windows.Forms.Label lblMultiviewId;
        private System.Windows.Forms.Label lblGroup;
        private System.Windows.Forms.Label lblPosition;
        private System.Windows.Forms.Label lblDistance;
        private System.Windows.Forms.ComboBox ddPosition;
        private System.Windows.Forms.NumericUpDown numDistance;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
