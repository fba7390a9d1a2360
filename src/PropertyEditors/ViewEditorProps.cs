/*
 * Provides drop-down property editors for a GUI editor's property grid. A modal form lets the user
 * pick a named font from the global skin, showing it in a property grid and drawing a text
 * preview. Three editors on CPropertyEditorBase fill a list box with view names, parameter chunks
 * or layout templates. Each editor builds its control in GetEditControl and keeps it in a field,
 * and GetEditedValue later reads the choice from that field. GetEditedValue returns the old value
 * when there is no control, no selection or a cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using GUIEditor.GUI;
using GUIEditor.PropertyEditors;
using GUIEditor.ParameterMetadata;

namespace GUIEditor.PropertyEditors
{
	#region CNamedFontEditorForm

	/// <summary>
	/// Dialog that lists a skin's named fonts, edits the selected font in a property grid and
	/// previews it. Canceled and SelectedFont report the outcome after the dialog closes.
	/// </summary>
	public class CNamedFontEditorForm : Form
	{
		private Button btnPaste;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem mnuPasteOver;
		private ToolStripMenuItem mnuPasteNew;
		private Button btnCopy;
		private GroupBox groupBox1;
		private Button btnRemove;
		private Button btnAdd;
		private PropertyGrid propertyGrid1;
		private Button btnCancel;
		private Button btnOK;
		private ListBox lstFonts;

		public CNamedFontEditorForm()
		{
			InitializeComponent();
		}

		public bool Canceled
		{
			get { return m_canceled; }
		}

		/// <summary>
		/// Setting this selects the matching list entry, so Skin must be set first or the empty
		/// list gives no match.
		/// </summary>
		public CNamedFont SelectedFont
		{
			get { return m_selectedFont; }
			set
			{
				m_selectedFont = value;
				FindSelectedFont();
			}
		}

		/// <summary>
		/// Setting the skin adds its fonts to the list without clearing it, so setting it twice
		/// lists each font twice.
		/// </summary>
		public CSkin Skin
		{
			get { return m_skin; }
			set
			{
				m_skin = value;
				PopulateListbox();
			}
		}

		#region methods

		protected void PopulateListbox()
		{
			List<CNamedFont> fonts = m_skin.NamedFonts;
			foreach (CNamedFont nf in fonts)
			{
				lstFonts.Items.Add(nf);
			}
		}

		/// <summary>
		/// Compares with Equals and stops at the first match. If nothing matches, the current list
		/// selection stays as it is.
		/// </summary>
		protected void FindSelectedFont()
		{
			for (int i = 0; i < lstFonts.Items.Count; i++)
			{
				if (((CNamedFont)lstFonts.Items[i]).Equals(m_selectedFont))
				{
					// Changing SelectedIndex raises SelectedIndexChanged, which reloads
					// m_selectedFont from the list and shows it in the grid.
					lstFonts.SelectedIndex = i;
					return;
				}
			}
		}

		#endregion

		#region event handlers

		private void lstFonts_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_selectedFont = lstFonts.Items[lstFonts.SelectedIndex] as CNamedFont;
			propertyGrid1.SelectedObject = m_selectedFont;
			propertyGrid1.Refresh();
			// Repainting the group box redraws the preview through groupBox1_Paint with the newly
			// selected font.
			groupBox1.Refresh();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			m_canceled = false;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			m_canceled = true;
			// Clearing the font on cancel makes SelectedFont return null. CNamedFontPropertyEditor
			// checks Canceled first and keeps the old value.
			m_selectedFont = null;
			Close();
		}

		private void groupBox1_Paint(object sender, PaintEventArgs e)
		{
			if (m_selectedFont != null)
			{
				using (SolidBrush b = new SolidBrush(Color.Black))
				{
					// Paint preview text using the actual display parameters for the named font.
					// (at 100% zoom)
					e.Graphics.DrawString("Text", m_selectedFont.GetFont(1.0f), b, 16.0f, 16.0f);
				}
			}
		}
		#endregion

		#region fields

		CSkin m_skin = null;
		CNamedFont m_selectedFont = null;
		bool m_canceled = false;

		#endregion
		#region Windows Form Designer generated code

		#region methods

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuPasteOver = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPasteNew = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lstFonts = new System.Windows.Forms.ListBox();
			this.btnPaste = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPasteOver,
            this.mnuPasteNew});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(171, 48);
			// 
			// mnuPasteOver
			// 
			this.mnuPasteOver.Name = "mnuPasteOver";
			this.mnuPasteOver.Size = new System.Drawing.Size(170, 22);
			this.mnuPasteOver.Text = "Over Existing Font";
			// 
			// mnuPasteNew
			// 
			this.mnuPasteNew.Name = "mnuPasteNew";
			this.mnuPasteNew.Size = new System.Drawing.Size(170, 22);
			this.mnuPasteNew.Text = "As New Font";
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.LightGray;
			this.groupBox1.Location = new System.Drawing.Point(12, 282);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(584, 73);
			this.groupBox1.TabIndex = 30;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Preview";
			this.groupBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox1_Paint);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Location = new System.Drawing.Point(304, 12);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(293, 264);
			this.propertyGrid1.TabIndex = 27;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(522, 361);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 26;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(441, 361);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 25;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lstFonts
			// 
			this.lstFonts.FormattingEnabled = true;
			this.lstFonts.Location = new System.Drawing.Point(12, 12);
			this.lstFonts.Name = "lstFonts";
			this.lstFonts.Size = new System.Drawing.Size(243, 264);
			this.lstFonts.TabIndex = 24;
			this.lstFonts.SelectedIndexChanged += new System.EventHandler(this.lstFonts_SelectedIndexChanged);
			// 
			// btnPaste
			// 
			this.btnPaste.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnPaste.ContextMenuStrip = this.contextMenuStrip1;
			this.btnPaste.Enabled = false;
			this.btnPaste.Image = global::GUIEditor.Properties.Resources.PasteHS;
			this.btnPaste.Location = new System.Drawing.Point(261, 108);
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Size = new System.Drawing.Size(27, 26);
			this.btnPaste.TabIndex = 32;
			this.btnPaste.UseVisualStyleBackColor = true;
			// 
			// btnCopy
			// 
			this.btnCopy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnCopy.Image = global::GUIEditor.Properties.Resources.CopyHS;
			this.btnCopy.Location = new System.Drawing.Point(261, 76);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(27, 26);
			this.btnCopy.TabIndex = 31;
			this.btnCopy.UseVisualStyleBackColor = true;
			// 
			// btnRemove
			// 
			this.btnRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnRemove.Enabled = false;
			this.btnRemove.Image = global::GUIEditor.Properties.Resources.DeleteHS;
			this.btnRemove.Location = new System.Drawing.Point(261, 44);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(27, 26);
			this.btnRemove.TabIndex = 29;
			this.btnRemove.UseVisualStyleBackColor = true;
			// 
			// btnAdd
			// 
			this.btnAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnAdd.Image = global::GUIEditor.Properties.Resources.NewDocumentHS;
			this.btnAdd.Location = new System.Drawing.Point(261, 12);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(27, 26);
			this.btnAdd.TabIndex = 28;
			this.btnAdd.UseVisualStyleBackColor = true;
			// 
			// CNamedFontEditorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(613, 393);
			this.Controls.Add(this.btnPaste);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstFonts);
			this.Name = "CNamedFontEditorForm";
			this.Text = "Skin Fonts";
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region fields
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
	}

	#endregion

	#region CNamedFontPropertyEditor

	class CNamedFontPropertyEditor : CPropertyEditorBase
	{
		CNamedFontEditorForm myControl;

		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			myControl = new CNamedFontEditorForm();
			// The skin is set before the font because the SelectedFont setter searches the list
			// that the Skin setter fills.
			myControl.Skin = CSkin.GlobalSkin;
			myControl.SelectedFont = CurrentValue as CNamedFont;
			return myControl;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			// The old value is kept when no form was created or the user cancelled. Otherwise the
			// font selected when the form closed is returned.
			if (myControl == null || myControl.Canceled)
				return OldValue;
			else
			{
				return myControl.SelectedFont;
			}
		}
	}

	#endregion

	#region CNamedViewPropertyEditor

	/// <summary>
	/// Offers the names of all controls in the edited view's dialog, and the chosen name string
	/// becomes the property value.
	/// </summary>
	class CNamedViewPropertyEditor : CPropertyEditorBase
	{
		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_listbox = new ListBox();

			m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
			m_listbox.Visible = true;

			// This is a control the has the collection of views, either a compound control (like the
			// Controls rollup) or a dialog (which inherits from the compund).
			CDialog dialog = m_view.Dialog;

			// Add all the view names to the list
			Dictionary<string, CView> controls = dialog.Controls;
			// Keys are copied into a list so they can be added by index, in the dictionary's
			// enumeration order.
			List<string> keys = new List<string>(controls.Keys);

			for (int i = 0; i < keys.Count; i++)
			{
				m_listbox.Items.Add(keys[i]);
			}

			return m_listbox;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			// No selection or no list box means the property keeps its old value.
			if (m_listbox == null || m_listbox.SelectedIndex < 0 || m_canceled)
				return OldValue;
			else
				return m_listbox.Items[m_listbox.SelectedIndex];
		}

		void m_listbox_DoubleClicked(object sender, EventArgs e)
		{
			// A double-click closes the drop-down, and the clicked item stays selected for
			// GetEditedValue.
			CloseDropDownWindow();
		}

		private bool m_canceled = false;
		private ListBox m_listbox;
	}

	#endregion

	#region CParameterChunkEditor

	/// <summary>
	/// Offers every parameter chunk known to CParameterMetadata.Instance, and the chunk object
	/// itself becomes the property value.
	/// </summary>
	class CParameterChunkEditor : CPropertyEditorBase
	{
		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_listbox = new ListBox();

			m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
			m_listbox.Visible = true;

			foreach (CParameterChunk chunk in CParameterMetadata.Instance.ParameterChunks)
			{
				m_listbox.Items.Add(chunk);
			}

			return m_listbox;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			if (m_listbox == null || m_listbox.SelectedIndex < 0 || m_canceled)
				return OldValue;
			else
				return m_listbox.Items[m_listbox.SelectedIndex];
		}

		void m_listbox_DoubleClicked(object sender, EventArgs e)
		{
			CloseDropDownWindow();
		}

		private bool m_canceled = false;
		private ListBox m_listbox;
	}

	#endregion

	#region CTemplateEditor

	/// <summary>
	/// Selects a named template from the selected view's layout.
	/// </summary>
	class CTemplateEditor : CPropertyEditorBase
	{
		protected override Control GetEditControl(string PropertyName, object CurrentValue)
		{
			m_listbox = new ListBox();

			m_listbox.DoubleClick += new EventHandler(m_listbox_DoubleClicked);
			m_listbox.Visible = true;

			// look up the selected parameter group
			CParameterGroup group = null;
			Type viewType = m_view.GetType();
			// some views don't derive from CViewContainer and they needed special handling here:
			bool isCollectionTabView = (viewType == typeof(CCollectionTabView));
			bool isSynthModulesTab = (viewType == typeof(CSynthModulesTabView));

			// Only container views and the two tab view types provide a parameter group. For any
			// other view, group stays null and the list stays empty.
			if ((m_view as CViewContainer) != null)
				group = (m_view as CViewContainer).ParameterGroup;
			else if (isCollectionTabView)
				group = (m_view as CCollectionTabView).ParameterGroup;
			else if (isSynthModulesTab)
				group = (m_view as CSynthModulesTabView).ParameterGroup;

			// Populate the listbox with all the templates of the view's layout
			if (group != null)
			{
				// The templates come from the view's layout. The parameter group only decides
				// whether the list is filled at all.
				CLayout layout = m_view.Layout;
				CParameterChunk chunk = group.Chunk;
				foreach (CTemplate availableTemplate in layout.Templates)
				{
					m_listbox.Items.Add(availableTemplate);
				}
			}

			// Preselecting the current template lets the user close the drop-down without choosing
			// and still get that template back.
			m_listbox.SelectedItem = CurrentValue as CTemplate;

			return m_listbox;
		}

		protected override object GetEditedValue(Control EditControl, string PropertyName, object OldValue)
		{
			// Same rule as the other editors: without a selection the old template is returned.
			if (m_listbox == null || m_listbox.SelectedIndex < 0 || m_canceled)
				return OldValue;
			else
				return m_listbox.Items[m_listbox.SelectedIndex];
		}

		void m_listbox_DoubleClicked(object sender, EventArgs e)
		{
			CloseDropDownWindow();
		}

		private bool m_canceled = false;
		private ListBox m_listbox;
	}
	#endregion
}
