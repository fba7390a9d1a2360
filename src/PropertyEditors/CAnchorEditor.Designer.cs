namespace GUIEditor.PropertyEditors {
	public partial class CAnchorEditor : System.Windows.Forms.UserControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent() {
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			//
			// checkedListBox1
			//
			this.checkedListBox1.FormattingEnabled = true;
			this.checkedListBox1.Items.AddRange(new object[] { "Left", "Top", "Right", "Bottom" });
			this.checkedListBox1.Location = new System.Drawing.Point(0, 0);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(76, 64);
			this.checkedListBox1.TabIndex = 0;
			this.checkedListBox1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(control_PreviewKeyDown);
			//
			// AnchorPropertyEditor
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkedListBox1);
			this.Name = "AnchorPropertyEditor";
			this.Size = new System.Drawing.Size(79, 67);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(control_PreviewKeyDown);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.CheckedListBox checkedListBox1;
	}
}
