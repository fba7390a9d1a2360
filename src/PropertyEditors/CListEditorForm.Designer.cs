namespace GUIEditor.PropertyEditors
{
	partial class CListEditorForm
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
			this.m_list = new System.Windows.Forms.ListBox();
			this.m_grid = new System.Windows.Forms.PropertyGrid();
			this.m_preview = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_list
			// 
			this.m_list.Location = new System.Drawing.Point(12, 12);
			this.m_list.Name = "m_list";
			this.m_list.Size = new System.Drawing.Size(280, 264);
			this.m_list.TabIndex = 0;
			this.m_list.SelectedIndexChanged += new System.EventHandler(this.m_list_SelectedIndexChanged);
			// 
			// m_grid
			// 
			this.m_grid.Location = new System.Drawing.Point(304, 12);
			this.m_grid.Name = "m_grid";
			this.m_grid.Size = new System.Drawing.Size(293, 264);
			this.m_grid.TabIndex = 1;
			this.m_grid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.m_grid_PropertyValueChanged);
			// 
			// m_preview
			// 
			this.m_preview.Location = new System.Drawing.Point(12, 282);
			this.m_preview.Name = "m_preview";
			this.m_preview.Size = new System.Drawing.Size(584, 73);
			this.m_preview.TabIndex = 2;
			this.m_preview.TabStop = false;
			this.m_preview.Text = "Preview";
			this.m_preview.Paint += new System.Windows.Forms.PaintEventHandler(this.m_preview_Paint);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(441, 361);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(522, 361);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// CListEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(613, 393);
			this.Controls.Add(this.m_list);
			this.Controls.Add(this.m_grid);
			this.Controls.Add(this.m_preview);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Name = "CListEditorForm";
			this.ResumeLayout(false);

		}

		#endregion

		protected System.Windows.Forms.ListBox m_list;
		protected System.Windows.Forms.PropertyGrid m_grid;
		protected System.Windows.Forms.GroupBox m_preview;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
