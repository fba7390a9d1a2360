namespace GUIEditor
{
    partial class frmMain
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.ddSkins = new System.Windows.Forms.ToolStripComboBox();
            this.btnNewSkin = new System.Windows.Forms.ToolStripButton();
            this.btnCloneSkin = new System.Windows.Forms.ToolStripButton();
            this.btnSaveSkin = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteSkin = new System.Windows.Forms.ToolStripButton();
            this.controlTreeButton = new System.Windows.Forms.ToolStripButton();
            this.propertiesButton = new System.Windows.Forms.ToolStripButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripNewControl = new System.Windows.Forms.ToolStripDropDownButton();
            this.groupButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spinButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onOffButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.sliderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.knobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.comboboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listboxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.textLabelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.textEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.viewContainerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multiViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.aDSREnvelopeViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.driveViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keyScaleViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lFOWaveformViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.steppedLFOViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oscWaveformViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.waveformEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arpeggiatorViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.vocoderModMatrixViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vocoderAnalysisView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripDropDownButton();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton4 = new System.Windows.Forms.ToolStripDropDownButton();
            this.makeWidthsEqualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeHeightsEqualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeWidthsHeightsEqualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton5 = new System.Windows.Forms.ToolStripDropDownButton();
            this.makeHorizontalSpacingEqualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeVerticalSpacingEqualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.ddSkins,
            this.btnNewSkin,
            this.btnCloneSkin,
            this.btnSaveSkin,
            this.btnDeleteSkin,
            this.controlTreeButton,
            this.propertiesButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(1138, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(26, 22);
            this.toolStripLabel1.Text = "Skin";
            // 
            // ddSkins
            // 
            this.ddSkins.DropDownHeight = 150;
            this.ddSkins.DropDownWidth = 150;
            this.ddSkins.IntegralHeight = false;
            this.ddSkins.Name = "ddSkins";
            this.ddSkins.Size = new System.Drawing.Size(150, 25);
            this.ddSkins.SelectedIndexChanged += new System.EventHandler(this.ddSkins_SelectedIndexChanged);
            this.ddSkins.GotFocus += new System.EventHandler(this.toolStripDropDownButton1_GotFocus);
            this.ddSkins.Click += new System.EventHandler(this.toolStripDropDownButton1_Click_1);
            // 
            // btnNewSkin
            // 
            this.btnNewSkin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewSkin.Image = ((System.Drawing.Image)(resources.GetObject("btnNewSkin.Image")));
            this.btnNewSkin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNewSkin.Name = "btnNewSkin";
            this.btnNewSkin.Size = new System.Drawing.Size(23, 22);
            this.btnNewSkin.Text = "Create a new skin from scratch";
            this.btnNewSkin.ToolTipText = "New Skin";
            this.btnNewSkin.Click += new System.EventHandler(this.btnNewSkin_Click);
            // 
            // btnCloneSkin
            // 
            this.btnCloneSkin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCloneSkin.Image = global::GUIEditor.Properties.Resources.CopyHS;
            this.btnCloneSkin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCloneSkin.Name = "btnCloneSkin";
            this.btnCloneSkin.Size = new System.Drawing.Size(23, 22);
            this.btnCloneSkin.Text = "Create a new skin by cloning the current";
            this.btnCloneSkin.Click += new System.EventHandler(this.btnCloneSkin_Click);
            // 
            // btnSaveSkin
            // 
            this.btnSaveSkin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveSkin.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveSkin.Image")));
            this.btnSaveSkin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveSkin.Name = "btnSaveSkin";
            this.btnSaveSkin.Size = new System.Drawing.Size(23, 22);
            this.btnSaveSkin.Text = "Save current skin";
            this.btnSaveSkin.ToolTipText = "Save Skin";
            this.btnSaveSkin.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDeleteSkin
            // 
            this.btnDeleteSkin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDeleteSkin.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteSkin.Image")));
            this.btnDeleteSkin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteSkin.Name = "btnDeleteSkin";
            this.btnDeleteSkin.Size = new System.Drawing.Size(23, 22);
            this.btnDeleteSkin.Text = "Delete current skin";
            this.btnDeleteSkin.ToolTipText = "Delete Skin";
            this.btnDeleteSkin.Click += new System.EventHandler(this.btnDeleteSkin_Click);
            // 
            // controlTreeButton
            // 
            this.controlTreeButton.Checked = true;
            this.controlTreeButton.CheckOnClick = true;
            this.controlTreeButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.controlTreeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.controlTreeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.controlTreeButton.Name = "controlTreeButton";
            this.controlTreeButton.Size = new System.Drawing.Size(71, 22);
            this.controlTreeButton.Text = "Control Tree";
            this.controlTreeButton.Click += new System.EventHandler(this.controlTreeButton_Click);
            // 
            // propertiesButton
            // 
            this.propertiesButton.Checked = true;
            this.propertiesButton.CheckOnClick = true;
            this.propertiesButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.propertiesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.propertiesButton.Image = ((System.Drawing.Image)(resources.GetObject("propertiesButton.Image")));
            this.propertiesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.Size = new System.Drawing.Size(60, 22);
            this.propertiesButton.Text = "Properties";
            this.propertiesButton.Click += new System.EventHandler(this.propertiesButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.toolStrip2);
            this.groupBox1.Controls.Add(this.treeView1);
            this.groupBox1.Location = new System.Drawing.Point(6, 29);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(262, 262);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Control Tree";
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripNewControl,
            this.toolStripButton3,
            this.toolStripDropDownButton3,
            this.toolStripDropDownButton4,
            this.toolStripDropDownButton5});
            this.toolStrip2.Location = new System.Drawing.Point(3, 16);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(256, 25);
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripNewControl
            // 
            this.toolStripNewControl.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.groupButtonToolStripMenuItem,
            this.spinButtonToolStripMenuItem,
            this.onOffButtonToolStripMenuItem,
            this.toolStripMenuItem10,
            this.toolStripSeparator1,
            this.toolStripMenuItem19,
            this.toolStripMenuItem15,
            this.toolStripMenuItem23,
            this.toolStripMenuItem22,
            this.toolStripMenuItem21,
            this.toolStripMenuItem17,
            this.toolStripMenuItem28,
            this.toolStripMenuItem16,
            this.toolStripSeparator2,
            this.toolStripMenuItem6,
            this.sliderToolStripMenuItem,
            this.toolStripMenuItem11,
            this.knobToolStripMenuItem,
            this.toolStripMenuItem27,
            this.toolStripMenuItem7,
            this.comboboxToolStripMenuItem,
            this.listboxToolStripMenuItem,
            this.gridToolStripMenuItem,
            this.toolStripMenuItem8,
            this.textLabelToolStripMenuItem,
            this.toolStripMenuItem31,
            this.toolStripMenuItem14,
            this.textEditToolStripMenuItem,
            this.toolStripMenuItem9,
            this.viewContainerToolStripMenuItem,
            this.multiViewToolStripMenuItem,
            this.toolStripMenuItem34,
            this.toolStripMenuItem12,
            this.toolStripMenuItem26,
            this.toolStripMenuItem24,
            this.toolStripMenuItem25,
            this.toolStripMenuItem20,
            this.aDSREnvelopeViewToolStripMenuItem,
            this.toolStripMenuItem13,
            this.toolStripMenuItem30,
            this.driveViewMenuItem,
            this.keyScaleViewToolStripMenuItem,
            this.lFOWaveformViewToolStripMenuItem,
            this.steppedLFOViewToolStripMenuItem,
            this.oscWaveformViewToolStripMenuItem,
            this.waveformEditorToolStripMenuItem,
            this.arpeggiatorViewToolStripMenuItem,
            this.toolStripMenuItem18,
            this.vocoderModMatrixViewToolStripMenuItem,
            this.vocoderAnalysisView});
            this.toolStripNewControl.Name = "toolStripNewControl";
            this.toolStripNewControl.Size = new System.Drawing.Size(41, 22);
            this.toolStripNewControl.Text = "New";
            this.toolStripNewControl.Click += new System.EventHandler(this.toolStripDropDownButton2_Click);
            // 
            // groupButtonToolStripMenuItem
            // 
            this.groupButtonToolStripMenuItem.Name = "groupButtonToolStripMenuItem";
            this.groupButtonToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.groupButtonToolStripMenuItem.Text = "Group Button";
            this.groupButtonToolStripMenuItem.Click += new System.EventHandler(this.groupButtonToolStripMenuItem_Click);
            // 
            // spinButtonToolStripMenuItem
            // 
            this.spinButtonToolStripMenuItem.Name = "spinButtonToolStripMenuItem";
            this.spinButtonToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.spinButtonToolStripMenuItem.Text = "Spin Button";
            this.spinButtonToolStripMenuItem.Click += new System.EventHandler(this.spinButtonToolStripMenuItem_Click);
            // 
            // onOffButtonToolStripMenuItem
            // 
            this.onOffButtonToolStripMenuItem.Name = "onOffButtonToolStripMenuItem";
            this.onOffButtonToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.onOffButtonToolStripMenuItem.Text = "On Off Button";
            this.onOffButtonToolStripMenuItem.Click += new System.EventHandler(this.onOffButtonToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem10.Text = "Text Button";
            this.toolStripMenuItem10.Click += new System.EventHandler(this.toolStripMenuItem10_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(192, 6);
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem19.Text = "Skin Dropdown";
            this.toolStripMenuItem19.Click += new System.EventHandler(this.toolStripMenuItem19_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem15.Text = "Scale Dropdown";
            this.toolStripMenuItem15.Click += new System.EventHandler(this.toolStripMenuItem15_Click_1);
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem23.Text = "Waveform Dropdown";
            this.toolStripMenuItem23.Click += new System.EventHandler(this.toolStripMenuItem23_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem22.Text = "New Preset Dropdown";
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem21.Text = "New Preset Dropdown";
            this.toolStripMenuItem21.Click += new System.EventHandler(this.toolStripMenuItem21_Click);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem17.Text = "Preset Dropdown";
            this.toolStripMenuItem17.Click += new System.EventHandler(this.toolStripMenuItem17_Click);
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem28.Text = "Insert Dropdown";
            this.toolStripMenuItem28.Click += new System.EventHandler(this.toolStripMenuItem28_Click_1);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem16.Text = "Preset Button";
            this.toolStripMenuItem16.Click += new System.EventHandler(this.toolStripMenuItem16_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(192, 6);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(192, 6);
            // 
            // sliderToolStripMenuItem
            // 
            this.sliderToolStripMenuItem.Name = "sliderToolStripMenuItem";
            this.sliderToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.sliderToolStripMenuItem.Text = "Slider";
            this.sliderToolStripMenuItem.Click += new System.EventHandler(this.sliderToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem11.Text = "Switch";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.toolStripMenuItem11_Click);
            // 
            // knobToolStripMenuItem
            // 
            this.knobToolStripMenuItem.Name = "knobToolStripMenuItem";
            this.knobToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.knobToolStripMenuItem.Text = "Knob";
            this.knobToolStripMenuItem.Click += new System.EventHandler(this.knobToolStripMenuItem_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem27.Text = "Curve View";
            this.toolStripMenuItem27.Click += new System.EventHandler(this.toolStripMenuItem27_Click_1);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(192, 6);
            // 
            // comboboxToolStripMenuItem
            // 
            this.comboboxToolStripMenuItem.Name = "comboboxToolStripMenuItem";
            this.comboboxToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.comboboxToolStripMenuItem.Text = "Combobox";
            this.comboboxToolStripMenuItem.Click += new System.EventHandler(this.comboboxToolStripMenuItem_Click);
            // 
            // listboxToolStripMenuItem
            // 
            this.listboxToolStripMenuItem.Name = "listboxToolStripMenuItem";
            this.listboxToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.listboxToolStripMenuItem.Text = "Listbox";
            this.listboxToolStripMenuItem.Click += new System.EventHandler(this.listboxToolStripMenuItem_Click);
            // 
            // gridToolStripMenuItem
            // 
            this.gridToolStripMenuItem.Name = "gridToolStripMenuItem";
            this.gridToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.gridToolStripMenuItem.Text = "Grid";
            this.gridToolStripMenuItem.Click += new System.EventHandler(this.gridToolStripMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(192, 6);
            // 
            // textLabelToolStripMenuItem
            // 
            this.textLabelToolStripMenuItem.Name = "textLabelToolStripMenuItem";
            this.textLabelToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.textLabelToolStripMenuItem.Text = "Label";
            this.textLabelToolStripMenuItem.Click += new System.EventHandler(this.textLabelToolStripMenuItem_Click);
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem31.Text = "Version Label";
            this.toolStripMenuItem31.Click += new System.EventHandler(this.toolStripMenuItem31_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem14.Text = "Tooltip";
            this.toolStripMenuItem14.Click += new System.EventHandler(this.toolStripMenuItem14_Click);
            // 
            // textEditToolStripMenuItem
            // 
            this.textEditToolStripMenuItem.Name = "textEditToolStripMenuItem";
            this.textEditToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.textEditToolStripMenuItem.Text = "Textbox";
            this.textEditToolStripMenuItem.Click += new System.EventHandler(this.textEditToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(192, 6);
            // 
            // viewContainerToolStripMenuItem
            // 
            this.viewContainerToolStripMenuItem.Name = "viewContainerToolStripMenuItem";
            this.viewContainerToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.viewContainerToolStripMenuItem.Text = "ViewContainer";
            this.viewContainerToolStripMenuItem.Click += new System.EventHandler(this.viewContainerToolStripMenuItem_Click);
            // 
            // multiViewToolStripMenuItem
            // 
            this.multiViewToolStripMenuItem.Name = "multiViewToolStripMenuItem";
            this.multiViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.multiViewToolStripMenuItem.Text = "MultiView";
            this.multiViewToolStripMenuItem.Click += new System.EventHandler(this.multiViewToolStripMenuItem_Click);
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem34.Text = "ModMatrixView";
            this.toolStripMenuItem34.Click += new System.EventHandler(this.toolStripMenuItem34_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(192, 6);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem26.Text = "X-Y View";
            this.toolStripMenuItem26.Click += new System.EventHandler(this.toolStripMenuItem26_Click);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem24.Text = "2 Band EQ View";
            this.toolStripMenuItem24.Click += new System.EventHandler(this.toolStripMenuItem24_Click);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem25.Text = "4 Band EQ View";
            this.toolStripMenuItem25.Click += new System.EventHandler(this.toolStripMenuItem25_Click);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem20.Text = "Microtune View";
            this.toolStripMenuItem20.Click += new System.EventHandler(this.toolStripMenuItem20_Click);
            // 
            // aDSREnvelopeViewToolStripMenuItem
            // 
            this.aDSREnvelopeViewToolStripMenuItem.Name = "aDSREnvelopeViewToolStripMenuItem";
            this.aDSREnvelopeViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.aDSREnvelopeViewToolStripMenuItem.Text = "ADSR Envelope View";
            this.aDSREnvelopeViewToolStripMenuItem.Click += new System.EventHandler(this.aDSREnvelopeViewToolStripMenuItem_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem13.Text = "Multistage Envelope View";
            this.toolStripMenuItem13.Click += new System.EventHandler(this.toolStripMenuItem13_Click);
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem30.Text = "2D Envelope View";
            this.toolStripMenuItem30.Click += new System.EventHandler(this.toolStripMenuItem30_Click);
            // 
            // driveViewMenuItem
            // 
            this.driveViewMenuItem.Name = "driveViewMenuItem";
            this.driveViewMenuItem.Size = new System.Drawing.Size(195, 22);
            this.driveViewMenuItem.Text = "Drive View";
            this.driveViewMenuItem.Click += new System.EventHandler(this.driveViewMenuItem_Click);
            // 
            // keyScaleViewToolStripMenuItem
            // 
            this.keyScaleViewToolStripMenuItem.Name = "keyScaleViewToolStripMenuItem";
            this.keyScaleViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.keyScaleViewToolStripMenuItem.Text = "Key Scaler View";
            this.keyScaleViewToolStripMenuItem.Click += new System.EventHandler(this.keyScaleViewToolStripMenuItem_Click);
            // 
            // lFOWaveformViewToolStripMenuItem
            // 
            this.lFOWaveformViewToolStripMenuItem.Name = "lFOWaveformViewToolStripMenuItem";
            this.lFOWaveformViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.lFOWaveformViewToolStripMenuItem.Text = "LFO Waveform View";
            this.lFOWaveformViewToolStripMenuItem.Click += new System.EventHandler(this.lFOWaveformViewToolStripMenuItem_Click);
            // 
            // steppedLFOViewToolStripMenuItem
            // 
            this.steppedLFOViewToolStripMenuItem.Name = "steppedLFOViewToolStripMenuItem";
            this.steppedLFOViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.steppedLFOViewToolStripMenuItem.Text = "Stepped LFO View";
            this.steppedLFOViewToolStripMenuItem.Click += new System.EventHandler(this.steppedLFOViewToolStripMenuItem_Click);
            // 
            // oscWaveformViewToolStripMenuItem
            // 
            this.oscWaveformViewToolStripMenuItem.Name = "oscWaveformViewToolStripMenuItem";
            this.oscWaveformViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.oscWaveformViewToolStripMenuItem.Text = "Osc Waveform View";
            this.oscWaveformViewToolStripMenuItem.Click += new System.EventHandler(this.oscWaveformViewToolStripMenuItem_Click);
            // 
            // waveformEditorToolStripMenuItem
            // 
            this.waveformEditorToolStripMenuItem.Name = "waveformEditorToolStripMenuItem";
            this.waveformEditorToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.waveformEditorToolStripMenuItem.Text = "Waveform Editor";
            this.waveformEditorToolStripMenuItem.Click += new System.EventHandler(this.waveformEditorToolStripMenuItem_Click);
            // 
            // arpeggiatorViewToolStripMenuItem
            // 
            this.arpeggiatorViewToolStripMenuItem.Name = "arpeggiatorViewToolStripMenuItem";
            this.arpeggiatorViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.arpeggiatorViewToolStripMenuItem.Text = "Arpeggiator View";
            this.arpeggiatorViewToolStripMenuItem.Click += new System.EventHandler(this.arpeggiatorViewToolStripMenuItem_Click);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(195, 22);
            this.toolStripMenuItem18.Text = "Filter Spectrum View";
            this.toolStripMenuItem18.Click += new System.EventHandler(this.toolStripMenuItem18_Click);
            // 
            // vocoderModMatrixViewToolStripMenuItem
            // 
            this.vocoderModMatrixViewToolStripMenuItem.Name = "vocoderModMatrixViewToolStripMenuItem";
            this.vocoderModMatrixViewToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.vocoderModMatrixViewToolStripMenuItem.Text = "Vocoder ModMatrix View";
            this.vocoderModMatrixViewToolStripMenuItem.Click += new System.EventHandler(this.vocoderModMatrixViewToolStripMenuItem_Click);
            // 
            // vocoderAnalysisView
            // 
            this.vocoderAnalysisView.Name = "vocoderAnalysisView";
            this.vocoderAnalysisView.Size = new System.Drawing.Size(195, 22);
            this.vocoderAnalysisView.Text = "Vocoder Analysis View";
            this.vocoderAnalysisView.Click += new System.EventHandler(this.vocoderAnalysisView_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.toolStripMenuItem5,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem});
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(38, 22);
            this.toolStripButton3.Text = "Edit";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(102, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Enabled = false;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // toolStripDropDownButton3
            // 
            this.toolStripDropDownButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            this.toolStripDropDownButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton3.Image")));
            this.toolStripDropDownButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            this.toolStripDropDownButton3.Size = new System.Drawing.Size(43, 22);
            this.toolStripDropDownButton3.Text = "Align";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(113, 22);
            this.toolStripMenuItem1.Text = "Lefts";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(113, 22);
            this.toolStripMenuItem2.Text = "Rights";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(113, 22);
            this.toolStripMenuItem3.Text = "Tops";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(113, 22);
            this.toolStripMenuItem4.Text = "Bottoms";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
            // 
            // toolStripDropDownButton4
            // 
            this.toolStripDropDownButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.makeWidthsEqualToolStripMenuItem,
            this.makeHeightsEqualToolStripMenuItem,
            this.makeWidthsHeightsEqualToolStripMenuItem});
            this.toolStripDropDownButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton4.Image")));
            this.toolStripDropDownButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton4.Name = "toolStripDropDownButton4";
            this.toolStripDropDownButton4.Size = new System.Drawing.Size(39, 22);
            this.toolStripDropDownButton4.Text = "Size";
            // 
            // makeWidthsEqualToolStripMenuItem
            // 
            this.makeWidthsEqualToolStripMenuItem.Name = "makeWidthsEqualToolStripMenuItem";
            this.makeWidthsEqualToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.makeWidthsEqualToolStripMenuItem.Text = "Make Widths Equal";
            this.makeWidthsEqualToolStripMenuItem.Click += new System.EventHandler(this.makeWidthsEqualToolStripMenuItem_Click);
            // 
            // makeHeightsEqualToolStripMenuItem
            // 
            this.makeHeightsEqualToolStripMenuItem.Name = "makeHeightsEqualToolStripMenuItem";
            this.makeHeightsEqualToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.makeHeightsEqualToolStripMenuItem.Text = "Make Heights Equal";
            this.makeHeightsEqualToolStripMenuItem.Click += new System.EventHandler(this.makeHeightsEqualToolStripMenuItem_Click);
            // 
            // makeWidthsHeightsEqualToolStripMenuItem
            // 
            this.makeWidthsHeightsEqualToolStripMenuItem.Name = "makeWidthsHeightsEqualToolStripMenuItem";
            this.makeWidthsHeightsEqualToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
            this.makeWidthsHeightsEqualToolStripMenuItem.Text = "Make Size Equal";
            this.makeWidthsHeightsEqualToolStripMenuItem.Click += new System.EventHandler(this.makeWidthsHeightsEqualToolStripMenuItem_Click);
            // 
            // toolStripDropDownButton5
            // 
            this.toolStripDropDownButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton5.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.makeHorizontalSpacingEqualToolStripMenuItem,
            this.makeVerticalSpacingEqualToolStripMenuItem});
            this.toolStripDropDownButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton5.Image")));
            this.toolStripDropDownButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton5.Name = "toolStripDropDownButton5";
            this.toolStripDropDownButton5.Size = new System.Drawing.Size(57, 22);
            this.toolStripDropDownButton5.Text = "Spacing";
            // 
            // makeHorizontalSpacingEqualToolStripMenuItem
            // 
            this.makeHorizontalSpacingEqualToolStripMenuItem.Name = "makeHorizontalSpacingEqualToolStripMenuItem";
            this.makeHorizontalSpacingEqualToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.makeHorizontalSpacingEqualToolStripMenuItem.Text = "Make Horizontal Spacing Equal";
            this.makeHorizontalSpacingEqualToolStripMenuItem.Click += new System.EventHandler(this.makeHorizontalSpacingEqualToolStripMenuItem_Click);
            // 
            // makeVerticalSpacingEqualToolStripMenuItem
            // 
            this.makeVerticalSpacingEqualToolStripMenuItem.Name = "makeVerticalSpacingEqualToolStripMenuItem";
            this.makeVerticalSpacingEqualToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.makeVerticalSpacingEqualToolStripMenuItem.Text = "Make Vertical Spacing Equal";
            this.makeVerticalSpacingEqualToolStripMenuItem.Click += new System.EventHandler(this.makeVerticalSpacingEqualToolStripMenuItem_Click);
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(7, 48);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(242, 208);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.propertyGrid1);
            this.groupBox2.Location = new System.Drawing.Point(6, 291);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(262, 372);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Properties";
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Location = new System.Drawing.Point(7, 20);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid1.Size = new System.Drawing.Size(242, 346);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            this.propertyGrid1.Click += new System.EventHandler(this.propertyGrid1_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Location = new System.Drawing.Point(274, 29);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(80, 57);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            this.pictureBox1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pictureBox1_PreviewKeyDown);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1138, 675);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.toolStrip1);
            this.KeyPreview = true;
            this.Name = "frmMain";
            this.Text = "SynthMaster Interface Editor";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyUp);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox ddSkins;
        private System.Windows.Forms.ToolStripButton btnSaveSkin;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ToolStripButton btnDeleteSkin;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton4;
        private System.Windows.Forms.ToolStripMenuItem makeWidthsEqualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem makeHeightsEqualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem makeWidthsHeightsEqualToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton5;
        private System.Windows.Forms.ToolStripMenuItem makeHorizontalSpacingEqualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem makeVerticalSpacingEqualToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton toolStripNewControl;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButton3;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupButtonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spinButtonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onOffButtonToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem sliderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem knobToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem comboboxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listboxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gridToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem textLabelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textEditToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem viewContainerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem multiViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnNewSkin;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem aDSREnvelopeViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem keyScaleViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem lFOWaveformViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem steppedLFOViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oscWaveformViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem waveformEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem16;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem arpeggiatorViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem vocoderModMatrixViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem vocoderAnalysisView;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem18;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem20;
        private System.Windows.Forms.ToolStripButton btnCloneSkin;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem23;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem22;
        private System.Windows.Forms.ToolStripMenuItem driveViewMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem24;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem26;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem30;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem31;
        private System.Windows.Forms.ToolStripButton controlTreeButton;
        private System.Windows.Forms.ToolStripButton propertiesButton;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem34;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem27;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem28;
    }
}
