/*
 * Builds the dialog's controls and layout and wires their events to handlers defined elsewhere in
 * the class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Controls;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        /// <summary>
        /// Layout is suspended before any property is set and resumed at the end, so the controls
        /// are arranged once, not after every change.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle colIStyle = new DataGridViewCellStyle();
            this.grpProfile = new GroupBox();
            this.panel3 = new Panel();
            this.grpListCells = new GroupBox();
            this.dgvCells = new DataGridView();
            this.ColID = new DataGridViewTextBoxColumn();
            this.ColL = new DataGridViewTextBoxColumn();
            this.ColI = new DataGridViewTextBoxColumn();
            this.colJ = new DataGridViewTextBoxColumn();
            this.colUse = new GridViewCheckBoxColumn();
            this.toolStrip1 = new ToolStrip();
            this.btnCopy = new ToolStripButton();
            this.btnPaste = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.btnInsert = new ToolStripButton();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnImport = new ToolStripButton();
            this.btnExport = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButton2 = new ToolStripLabel();
            this.txtCellCnt = new ToolStripTextBox();
            this.panel2 = new Panel();
            this.rdbSelectedCells = new RadioButton();
            this.rdbFile = new RadioButton();
            this.btnBrowse = new Button();
            this.rdbUseI = new RadioButton();
            this.txtDrape = new TextBox();
            this.rdbUseJ = new RadioButton();
            this.nudIJ = new NumericUpDown();
            this.label1 = new Label();
            this.checkBox1 = new CheckBox();
            this.grpList = new GroupBox();
            this.btnAdd = new Button();
            this.lstParam = new ListBox();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.removeAllItemsToolStripMenuItem = new ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new ToolStripMenuItem();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.btnDelete = new Button();
            this.btnSave = new Button();
            this.btnLoad = new Button();
            this.grpParams = new GroupBox();
            this.grpLPTOptions = new GroupBox();
            this.grpLPTTime = new GroupBox();
            this.rdbTimeCurrentPos = new RadioButton();
            this.rdbTimeRecent = new RadioButton();
            this.rdbTimeTrack = new RadioButton();
            this.chkTimeCurrentPos = new CheckBox();
            this.rdbTimeEntireTracktoCurrent = new RadioButton();
            this.txtTimeLength = new TextBox();
            this.lblDuration = new Label();
            this.txtLPTToleranceWid = new TextBox();
            this.label6 = new Label();
            this.chkTolWid = new CheckBox();
            this.grpTime = new GroupBox();
            this.btnLast = new Button();
            this.btnFirst = new Button();
            this.txtTime = new TextBox();
            this.chkFixedTime = new CheckBox();
            this.scrollbarTime = new FlatScrollBar();
            this.grpGroup = new GroupBox();
            this.cbxParameters = new EVRALIX.ColumnCombobox();
            this.cbxCompareOptions = new ComboBox();
            this.label17 = new Label();
            this.label9 = new Label();
            this.chkSameGrid = new CheckBox();
            this.txtModel = new TextBox();
            this.chkCompareModel = new CheckBox();
            this.cbxCompareModel = new ComboBox();
            this.lblModels = new Label();
            this.label2 = new Label();
            this.cbxGroups = new ComboBox();
            this.lblParameter = new Label();
            this.grpSEDZLJ = new GroupBox();
            this.label7 = new Label();
            this.cbxSEDZLJ = new ComboBox();
            this.btnUpdate = new Button();
            this.btnProperties = new Button();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.backgroundWorker1 = new BackgroundWorker();
            this.toolTip1 = new ToolTip(this.components);
            this.splitContainer1 = new SplitContainer();
            this.panel1 = new Panel();
            this.grpProfile.SuspendLayout();
            this.panel3.SuspendLayout();
            this.grpListCells.SuspendLayout();
            ((ISupportInitialize)this.dgvCells).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)this.nudIJ).BeginInit();
            this.grpList.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.grpParams.SuspendLayout();
            this.grpLPTOptions.SuspendLayout();
            this.grpLPTTime.SuspendLayout();
            this.grpTime.SuspendLayout();
            this.grpGroup.SuspendLayout();
            this.grpSEDZLJ.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpProfile
            // 
            this.grpProfile.Controls.Add(this.panel3);
            this.grpProfile.Controls.Add(this.panel2);
            this.grpProfile.Controls.Add(this.checkBox1);
            this.grpProfile.Dock = DockStyle.Fill;
            this.grpProfile.Location = new Point(0, 0);
            this.grpProfile.Margin = new Padding(4, 3, 4, 3);
            this.grpProfile.Name = "grpProfile";
            this.grpProfile.Padding = new Padding(4, 3, 4, 3);
            this.grpProfile.Size = new Size(731, 277);
            this.grpProfile.TabIndex = 1;
            this.grpProfile.TabStop = false;
            this.grpProfile.Text = "Profile Definition";
            this.grpProfile.Enter += new EventHandler(this.grpProfile_Enter);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.grpListCells);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(4, 120);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(723, 154);
            this.panel3.TabIndex = 14;
            // 
            // grpListCells
            // 
            this.grpListCells.Controls.Add(this.dgvCells);
            this.grpListCells.Controls.Add(this.toolStrip1);
            this.grpListCells.Dock = DockStyle.Fill;
            this.grpListCells.Location = new Point(0, 0);
            this.grpListCells.Margin = new Padding(2, 3, 2, 3);
            this.grpListCells.Name = "grpListCells";
            this.grpListCells.Padding = new Padding(2, 3, 2, 3);
            this.grpListCells.Size = new Size(723, 154);
            this.grpListCells.TabIndex = 12;
            this.grpListCells.TabStop = false;
            this.grpListCells.Text = "Selected Cells";
            // 
            // dgvCells
            // 
            this.dgvCells.AllowUserToAddRows = false;
            this.dgvCells.AllowUserToResizeRows = false;
            this.dgvCells.BackgroundColor = SystemColors.Control;
            this.dgvCells.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dgvCells.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgvCells.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCells.Columns.AddRange(new DataGridViewColumn[] { this.ColID, this.ColL, this.ColI, this.colJ, this.colUse });
            this.dgvCells.Dock = DockStyle.Fill;
            this.dgvCells.Location = new Point(2, 44);
            this.dgvCells.Margin = new Padding(2, 3, 2, 3);
            this.dgvCells.Name = "dgvCells";
            this.dgvCells.RowHeadersWidth = 51;
            this.dgvCells.Size = new Size(719, 107);
            this.dgvCells.TabIndex = 2;
            this.dgvCells.CellClick += new DataGridViewCellEventHandler(this.dgvCells_CellClick);
            this.dgvCells.CellValueChanged += new DataGridViewCellEventHandler(this.dgvCells_CellValueChanged);
            this.dgvCells.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvCells_EditingControlShowing);
            this.dgvCells.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.dgvCells_RowPostPaint);
            this.dgvCells.KeyDown += new KeyEventHandler(this.dgvCells_KeyDown);
            this.dgvCells.KeyUp += new KeyEventHandler(this.dgvCells_KeyUp);
            // 
            // ColID
            // 
            this.ColID.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColID.DataPropertyName = "ID";
            this.ColID.HeaderText = "No.";
            this.ColID.MinimumWidth = 50;
            this.ColID.Name = "ColID";
            this.ColID.ReadOnly = true;
            this.ColID.Visible = false;
            // 
            // ColL
            // 
            this.ColL.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColL.DataPropertyName = "L";
            this.ColL.HeaderText = "L";
            this.ColL.MaxInputLength = 50;
            this.ColL.MinimumWidth = 60;
            this.ColL.Name = "ColL";
            this.ColL.Width = 60;
            // 
            // ColI
            // 
            this.ColI.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColI.DataPropertyName = "I";
            colIStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.ColI.DefaultCellStyle = colIStyle;
            this.ColI.HeaderText = "I";
            this.ColI.MaxInputLength = 20;
            this.ColI.MinimumWidth = 50;
            this.ColI.Name = "ColI";
            this.ColI.Width = 50;
            // 
            // colJ
            // 
            this.colJ.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colJ.DataPropertyName = "J";
            this.colJ.HeaderText = "J";
            this.colJ.MinimumWidth = 50;
            this.colJ.Name = "colJ";
            this.colJ.Width = 50;
            // 
            // colUse
            // 
            this.colUse.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colUse.DataPropertyName = "IsUsed";
            this.colUse.HeaderText = " ";
            this.colUse.MinimumWidth = 40;
            this.colUse.Name = "colUse";
            this.colUse.Resizable = DataGridViewTriState.True;
            this.colUse.Width = 40;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new Size(20, 20);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.btnCopy, this.btnPaste, this.toolStripSeparator3, this.btnInsert, this.toolStripButton1, this.toolStripSeparator1, this.btnImport, this.btnExport, this.toolStripSeparator2, this.toolStripButton2, this.txtCellCnt });
            this.toolStrip1.Location = new Point(2, 19);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new Padding(0, 2, 2, 0);
            this.toolStrip1.Size = new Size(719, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnCopy.ImageTransparentColor = Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new Size(23, 20);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPaste.ImageTransparentColor = Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new Size(23, 20);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 23);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnInsert.ImageTransparentColor = Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new Size(23, 20);
            this.btnInsert.Text = "Insert new row";
            this.btnInsert.ToolTipText = "Insert new row";
            this.btnInsert.Click += new EventHandler(this.btnInsert_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(23, 20);
            this.toolStripButton1.Text = "Delete selected rows";
            this.toolStripButton1.ToolTipText = "Delete selected rows";
            this.toolStripButton1.Click += new EventHandler(this.btnDeleteRow);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 23);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnImport.ImageTransparentColor = Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(23, 20);
            this.btnImport.Text = "Load a saved cell selections from a file";
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnExport.ImageTransparentColor = Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(23, 20);
            this.btnExport.Text = "Save cell selections to a file";
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 23);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.ImageTransparentColor = Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new Size(14, 20);
            this.toolStripButton2.Text = "#";
            // 
            // txtCellCnt
            // 
            this.txtCellCnt.BorderStyle = BorderStyle.FixedSingle;
            this.txtCellCnt.Name = "txtCellCnt";
            this.txtCellCnt.Size = new Size(50, 23);
            this.txtCellCnt.Leave += new EventHandler(this.txtCellCnt_Leave);
            this.txtCellCnt.KeyDown += new KeyEventHandler(this.txtCellCnt_KeyDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.rdbSelectedCells);
            this.panel2.Controls.Add(this.rdbFile);
            this.panel2.Controls.Add(this.btnBrowse);
            this.panel2.Controls.Add(this.rdbUseI);
            this.panel2.Controls.Add(this.txtDrape);
            this.panel2.Controls.Add(this.rdbUseJ);
            this.panel2.Controls.Add(this.nudIJ);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(4, 19);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(723, 101);
            this.panel2.TabIndex = 13;
            // 
            // rdbSelectedCells
            // 
            this.rdbSelectedCells.AutoSize = true;
            this.rdbSelectedCells.Location = new Point(9, 10);
            this.rdbSelectedCells.Margin = new Padding(4, 3, 4, 3);
            this.rdbSelectedCells.Name = "rdbSelectedCells";
            this.rdbSelectedCells.Size = new Size(119, 19);
            this.rdbSelectedCells.TabIndex = 2;
            this.rdbSelectedCells.TabStop = true;
            this.rdbSelectedCells.Tag = "1";
            this.rdbSelectedCells.Text = "Use Selected Cells";
            this.rdbSelectedCells.UseVisualStyleBackColor = true;
            this.rdbSelectedCells.CheckedChanged += new EventHandler(this.rdbSelectedCells_CheckedChanged);
            // 
            // rdbFile
            // 
            this.rdbFile.AutoSize = true;
            this.rdbFile.Location = new Point(154, 10);
            this.rdbFile.Margin = new Padding(4, 3, 4, 3);
            this.rdbFile.Name = "rdbFile";
            this.rdbFile.Size = new Size(102, 19);
            this.rdbFile.TabIndex = 0;
            this.rdbFile.TabStop = true;
            this.rdbFile.Text = "Use Drape File:";
            this.rdbFile.UseVisualStyleBackColor = true;
            this.rdbFile.CheckedChanged += new EventHandler(this.rdbFile_CheckedChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(630, 67);
            this.btnBrowse.Margin = new Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(88, 27);
            this.btnBrowse.TabIndex = 7;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // rdbUseI
            // 
            this.rdbUseI.AutoSize = true;
            this.rdbUseI.Location = new Point(282, 10);
            this.rdbUseI.Margin = new Padding(4, 3, 4, 3);
            this.rdbUseI.Name = "rdbUseI";
            this.rdbUseI.Size = new Size(50, 19);
            this.rdbUseI.TabIndex = 2;
            this.rdbUseI.TabStop = true;
            this.rdbUseI.Tag = "1";
            this.rdbUseI.Text = "Use I";
            this.rdbUseI.UseVisualStyleBackColor = true;
            this.rdbUseI.CheckedChanged += new EventHandler(this.rdbUseI_CheckedChanged);
            // 
            // txtDrape
            // 
            this.txtDrape.Location = new Point(10, 38);
            this.txtDrape.Margin = new Padding(4, 3, 4, 3);
            this.txtDrape.Name = "txtDrape";
            this.txtDrape.Size = new Size(708, 23);
            this.txtDrape.TabIndex = 6;
            // 
            // rdbUseJ
            // 
            this.rdbUseJ.AutoSize = true;
            this.rdbUseJ.Location = new Point(358, 10);
            this.rdbUseJ.Margin = new Padding(4, 3, 4, 3);
            this.rdbUseJ.Name = "rdbUseJ";
            this.rdbUseJ.Size = new Size(51, 19);
            this.rdbUseJ.TabIndex = 3;
            this.rdbUseJ.TabStop = true;
            this.rdbUseJ.Tag = "2";
            this.rdbUseJ.Text = "Use J";
            this.rdbUseJ.UseVisualStyleBackColor = true;
            this.rdbUseJ.CheckedChanged += new EventHandler(this.rdbUseJ_CheckedChanged);
            // 
            // nudIJ
            // 
            this.nudIJ.Location = new Point(523, 8);
            this.nudIJ.Margin = new Padding(4, 0, 4, 0);
            this.nudIJ.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudIJ.Name = "nudIJ";
            this.nudIJ.Size = new Size(68, 23);
            this.nudIJ.TabIndex = 5;
            this.nudIJ.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.Location = new Point(435, 8);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(80, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "Specify I:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.CheckAlign = ContentAlignment.MiddleRight;
            this.checkBox1.Location = new Point(1235, 439);
            this.checkBox1.Margin = new Padding(4, 3, 4, 3);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.RightToLeft = RightToLeft.Yes;
            this.checkBox1.Size = new Size(195, 19);
            this.checkBox1.TabIndex = 11;
            this.checkBox1.Text = "Include Equivalent Ice Thickness";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // grpList
            // 
            this.grpList.Controls.Add(this.btnAdd);
            this.grpList.Controls.Add(this.lstParam);
            this.grpList.Controls.Add(this.btnUp);
            this.grpList.Controls.Add(this.btnDown);
            this.grpList.Controls.Add(this.btnDelete);
            this.grpList.Location = new Point(6, 9);
            this.grpList.Margin = new Padding(4, 3, 4, 3);
            this.grpList.Name = "grpList";
            this.grpList.Padding = new Padding(4, 3, 4, 3);
            this.grpList.Size = new Size(251, 262);
            this.grpList.TabIndex = 2;
            this.grpList.TabStop = false;
            this.grpList.Text = "Parameters to Plot";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(210, 46);
            this.btnAdd.Margin = new Padding(4, 3, 4, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(34, 27);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // lstParam
            // 
            this.lstParam.ContextMenuStrip = this.contextMenuStrip1;
            this.lstParam.FormattingEnabled = true;
            this.lstParam.HorizontalScrollbar = true;
            this.lstParam.ItemHeight = 15;
            this.lstParam.Location = new Point(7, 18);
            this.lstParam.Margin = new Padding(4, 3, 4, 3);
            this.lstParam.Name = "lstParam";
            this.lstParam.SelectionMode = SelectionMode.MultiExtended;
            this.lstParam.Size = new Size(196, 229);
            this.lstParam.TabIndex = 1;
            this.lstParam.SelectedIndexChanged += new EventHandler(this.lstParam_SelectedIndexChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.removeToolStripMenuItem, this.removeAllItemsToolStripMenuItem, this.moveUpToolStripMenuItem, this.moveDownToolStripMenuItem, this.propertiesToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(197, 114);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new Size(196, 22);
            this.removeToolStripMenuItem.Text = "Remove Selected Items";
            this.removeToolStripMenuItem.Click += new EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // removeAllItemsToolStripMenuItem
            // 
            this.removeAllItemsToolStripMenuItem.Name = "removeAllItemsToolStripMenuItem";
            this.removeAllItemsToolStripMenuItem.Size = new Size(196, 22);
            this.removeAllItemsToolStripMenuItem.Text = "Remove All Items";
            this.removeAllItemsToolStripMenuItem.Click += new EventHandler(this.removeAllItemsToolStripMenuItem_Click);
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            this.moveUpToolStripMenuItem.Size = new Size(196, 22);
            this.moveUpToolStripMenuItem.Text = "Move Up";
            this.moveUpToolStripMenuItem.Click += new EventHandler(this.moveUpToolStripMenuItem_Click);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            this.moveDownToolStripMenuItem.Size = new Size(196, 22);
            this.moveDownToolStripMenuItem.Text = "Move Down";
            this.moveDownToolStripMenuItem.Click += new EventHandler(this.moveDownToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new Size(196, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Visible = false;
            this.propertiesToolStripMenuItem.Click += new EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // btnUp
            // 
            this.btnUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnUp.Location = new Point(210, 156);
            this.btnUp.Margin = new Padding(4, 3, 4, 3);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(34, 27);
            this.btnUp.TabIndex = 4;
            this.btnUp.Text = "&Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new EventHandler(this.moveUpToolStripMenuItem_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDown.Location = new Point(210, 200);
            this.btnDown.Margin = new Padding(4, 3, 4, 3);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(34, 27);
            this.btnDown.TabIndex = 5;
            this.btnDown.Text = "&Dn";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new EventHandler(this.moveDownToolStripMenuItem_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnDelete.Location = new Point(210, 80);
            this.btnDelete.Margin = new Padding(4, 3, 4, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(34, 27);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnSave.Location = new Point(81, 5);
            this.btnSave.Margin = new Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(63, 27);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnLoad.Location = new Point(11, 5);
            this.btnLoad.Margin = new Padding(4, 3, 4, 3);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new Size(63, 27);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "&Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // grpParams
            // 
            this.grpParams.Controls.Add(this.grpLPTOptions);
            this.grpParams.Controls.Add(this.grpTime);
            this.grpParams.Controls.Add(this.grpGroup);
            this.grpParams.Controls.Add(this.grpSEDZLJ);
            this.grpParams.Controls.Add(this.btnUpdate);
            this.grpParams.Controls.Add(this.btnProperties);
            this.grpParams.Location = new Point(265, 9);
            this.grpParams.Margin = new Padding(4, 3, 4, 3);
            this.grpParams.Name = "grpParams";
            this.grpParams.Padding = new Padding(4, 3, 4, 3);
            this.grpParams.Size = new Size(468, 421);
            this.grpParams.TabIndex = 3;
            this.grpParams.TabStop = false;
            this.grpParams.Text = "Define Parameter to Plot";
            // 
            // grpLPTOptions
            // 
            this.grpLPTOptions.Controls.Add(this.grpLPTTime);
            this.grpLPTOptions.Controls.Add(this.txtLPTToleranceWid);
            this.grpLPTOptions.Controls.Add(this.label6);
            this.grpLPTOptions.Controls.Add(this.chkTolWid);
            this.grpLPTOptions.Location = new Point(935, 29);
            this.grpLPTOptions.Margin = new Padding(4, 3, 4, 3);
            this.grpLPTOptions.Name = "grpLPTOptions";
            this.grpLPTOptions.Padding = new Padding(4, 3, 4, 3);
            this.grpLPTOptions.Size = new Size(450, 177);
            this.grpLPTOptions.TabIndex = 16;
            this.grpLPTOptions.TabStop = false;
            // 
            // grpLPTTime
            // 
            this.grpLPTTime.Controls.Add(this.rdbTimeCurrentPos);
            this.grpLPTTime.Controls.Add(this.rdbTimeRecent);
            this.grpLPTTime.Controls.Add(this.rdbTimeTrack);
            this.grpLPTTime.Controls.Add(this.chkTimeCurrentPos);
            this.grpLPTTime.Controls.Add(this.rdbTimeEntireTracktoCurrent);
            this.grpLPTTime.Controls.Add(this.txtTimeLength);
            this.grpLPTTime.Controls.Add(this.lblDuration);
            this.grpLPTTime.Location = new Point(0, 0);
            this.grpLPTTime.Margin = new Padding(4, 3, 4, 3);
            this.grpLPTTime.Name = "grpLPTTime";
            this.grpLPTTime.Padding = new Padding(4, 3, 4, 3);
            this.grpLPTTime.Size = new Size(450, 138);
            this.grpLPTTime.TabIndex = 15;
            this.grpLPTTime.TabStop = false;
            this.grpLPTTime.Tag = "2";
            this.grpLPTTime.Text = "Display Option";
            // 
            // rdbTimeCurrentPos
            // 
            this.rdbTimeCurrentPos.AutoSize = true;
            this.rdbTimeCurrentPos.Checked = true;
            this.rdbTimeCurrentPos.Location = new Point(188, 21);
            this.rdbTimeCurrentPos.Margin = new Padding(4, 3, 4, 3);
            this.rdbTimeCurrentPos.Name = "rdbTimeCurrentPos";
            this.rdbTimeCurrentPos.Size = new Size(195, 19);
            this.rdbTimeCurrentPos.TabIndex = 6;
            this.rdbTimeCurrentPos.TabStop = true;
            this.rdbTimeCurrentPos.Tag = "3";
            this.rdbTimeCurrentPos.Text = "Current Position of Particle Only";
            this.rdbTimeCurrentPos.UseVisualStyleBackColor = true;
            this.rdbTimeCurrentPos.Visible = false;
            // 
            // rdbTimeRecent
            // 
            this.rdbTimeRecent.AutoSize = true;
            this.rdbTimeRecent.Location = new Point(15, 77);
            this.rdbTimeRecent.Margin = new Padding(4, 3, 4, 3);
            this.rdbTimeRecent.Name = "rdbTimeRecent";
            this.rdbTimeRecent.Size = new Size(183, 19);
            this.rdbTimeRecent.TabIndex = 3;
            this.rdbTimeRecent.Tag = "2";
            this.rdbTimeRecent.Text = "Recent Tracks To Current Time";
            this.rdbTimeRecent.UseVisualStyleBackColor = true;
            this.rdbTimeRecent.CheckedChanged += new EventHandler(this.rdbTimeRecent_CheckedChanged);
            // 
            // rdbTimeTrack
            // 
            this.rdbTimeTrack.AutoSize = true;
            this.rdbTimeTrack.Enabled = false;
            this.rdbTimeTrack.Location = new Point(15, 107);
            this.rdbTimeTrack.Margin = new Padding(4, 3, 4, 3);
            this.rdbTimeTrack.Name = "rdbTimeTrack";
            this.rdbTimeTrack.Size = new Size(186, 19);
            this.rdbTimeTrack.TabIndex = 2;
            this.rdbTimeTrack.Tag = "1";
            this.rdbTimeTrack.Text = "Full Tracks of Entire Simulation";
            this.rdbTimeTrack.UseVisualStyleBackColor = true;
            // 
            // chkTimeCurrentPos
            // 
            this.chkTimeCurrentPos.AutoSize = true;
            this.chkTimeCurrentPos.CheckAlign = ContentAlignment.MiddleRight;
            this.chkTimeCurrentPos.Checked = true;
            this.chkTimeCurrentPos.CheckState = CheckState.Checked;
            this.chkTimeCurrentPos.Location = new Point(15, 24);
            this.chkTimeCurrentPos.Margin = new Padding(4, 3, 4, 3);
            this.chkTimeCurrentPos.Name = "chkTimeCurrentPos";
            this.chkTimeCurrentPos.RightToLeft = RightToLeft.Yes;
            this.chkTimeCurrentPos.Size = new Size(139, 19);
            this.chkTimeCurrentPos.TabIndex = 29;
            this.chkTimeCurrentPos.Text = "Particle Position Only";
            this.chkTimeCurrentPos.UseVisualStyleBackColor = true;
            this.chkTimeCurrentPos.CheckedChanged += new EventHandler(this.chkTimeCurrentPos_CheckedChanged);
            // 
            // rdbTimeEntireTracktoCurrent
            // 
            this.rdbTimeEntireTracktoCurrent.AutoSize = true;
            this.rdbTimeEntireTracktoCurrent.Location = new Point(15, 51);
            this.rdbTimeEntireTracktoCurrent.Margin = new Padding(4, 3, 4, 3);
            this.rdbTimeEntireTracktoCurrent.Name = "rdbTimeEntireTracktoCurrent";
            this.rdbTimeEntireTracktoCurrent.Size = new Size(165, 19);
            this.rdbTimeEntireTracktoCurrent.TabIndex = 1;
            this.rdbTimeEntireTracktoCurrent.Tag = "0";
            this.rdbTimeEntireTracktoCurrent.Text = "Full Tracks to Current Time";
            this.rdbTimeEntireTracktoCurrent.UseVisualStyleBackColor = true;
            // 
            // txtTimeLength
            // 
            this.txtTimeLength.Enabled = false;
            this.txtTimeLength.Location = new Point(343, 76);
            this.txtTimeLength.Margin = new Padding(4, 3, 4, 3);
            this.txtTimeLength.Name = "txtTimeLength";
            this.txtTimeLength.Size = new Size(46, 23);
            this.txtTimeLength.TabIndex = 5;
            this.txtTimeLength.Text = "0";
            // 
            // lblDuration
            // 
            this.lblDuration.Enabled = false;
            this.lblDuration.Location = new Point(226, 76);
            this.lblDuration.Margin = new Padding(4, 0, 4, 0);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new Size(113, 23);
            this.lblDuration.TabIndex = 4;
            this.lblDuration.Text = "Duration (hour):";
            this.lblDuration.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtLPTToleranceWid
            // 
            this.txtLPTToleranceWid.Enabled = false;
            this.txtLPTToleranceWid.Location = new Point(308, 144);
            this.txtLPTToleranceWid.Margin = new Padding(4, 3, 4, 3);
            this.txtLPTToleranceWid.Name = "txtLPTToleranceWid";
            this.txtLPTToleranceWid.Size = new Size(81, 23);
            this.txtLPTToleranceWid.TabIndex = 5;
            this.txtLPTToleranceWid.Text = "0";
            this.toolTip1.SetToolTip(this.txtLPTToleranceWid, "Tolerance width");
            // 
            // label6
            // 
            this.label6.Enabled = false;
            this.label6.Location = new Point(222, 144);
            this.label6.Margin = new Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(79, 23);
            this.label6.TabIndex = 4;
            this.label6.Text = "Width (m):";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkTolWid
            // 
            this.chkTolWid.AutoSize = true;
            this.chkTolWid.CheckAlign = ContentAlignment.MiddleRight;
            this.chkTolWid.Location = new Point(14, 148);
            this.chkTolWid.Margin = new Padding(4, 3, 4, 3);
            this.chkTolWid.Name = "chkTolWid";
            this.chkTolWid.RightToLeft = RightToLeft.Yes;
            this.chkTolWid.Size = new Size(98, 19);
            this.chkTolWid.TabIndex = 29;
            this.chkTolWid.Text = "Use Tolerance";
            this.toolTip1.SetToolTip(this.chkTolWid, "Use tolerance width on either side of the extraction line to include in the display");
            this.chkTolWid.UseVisualStyleBackColor = true;
            this.chkTolWid.CheckedChanged += new EventHandler(this.chkTolWid_CheckedChanged);
            // 
            // grpTime
            // 
            this.grpTime.Controls.Add(this.btnLast);
            this.grpTime.Controls.Add(this.btnFirst);
            this.grpTime.Controls.Add(this.txtTime);
            this.grpTime.Controls.Add(this.chkFixedTime);
            this.grpTime.Controls.Add(this.scrollbarTime);
            this.grpTime.Location = new Point(7, 216);
            this.grpTime.Margin = new Padding(4, 3, 4, 3);
            this.grpTime.Name = "grpTime";
            this.grpTime.Padding = new Padding(4, 3, 4, 3);
            this.grpTime.Size = new Size(450, 57);
            this.grpTime.TabIndex = 3;
            this.grpTime.TabStop = false;
            this.grpTime.Text = "Time Setting";
            this.grpTime.Visible = false;
            // 
            // btnLast
            // 
            this.btnLast.ImageIndex = 5;
            this.btnLast.Location = new Point(331, 23);
            this.btnLast.Margin = new Padding(4, 3, 4, 3);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new Size(20, 20);
            this.btnLast.TabIndex = 28;
            this.btnLast.UseVisualStyleBackColor = true;
            // 
            // btnFirst
            // 
            this.btnFirst.ImageIndex = 4;
            this.btnFirst.Location = new Point(135, 23);
            this.btnFirst.Margin = new Padding(4, 3, 4, 3);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new Size(20, 20);
            this.btnFirst.TabIndex = 17;
            this.btnFirst.UseVisualStyleBackColor = true;
            // 
            // txtTime
            // 
            this.txtTime.Location = new Point(7, 22);
            this.txtTime.Margin = new Padding(4, 3, 4, 3);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new Size(121, 23);
            this.txtTime.TabIndex = 16;
            this.txtTime.KeyDown += new KeyEventHandler(this.txtTime_KeyDown);
            // 
            // chkFixedTime
            // 
            this.chkFixedTime.AutoSize = true;
            this.chkFixedTime.Location = new Point(372, 24);
            this.chkFixedTime.Margin = new Padding(4, 3, 4, 3);
            this.chkFixedTime.Name = "chkFixedTime";
            this.chkFixedTime.RightToLeft = RightToLeft.Yes;
            this.chkFixedTime.Size = new Size(54, 19);
            this.chkFixedTime.TabIndex = 29;
            this.chkFixedTime.Text = "Fixed";
            this.chkFixedTime.UseVisualStyleBackColor = true;
            this.chkFixedTime.CheckedChanged += new EventHandler(this.chkFixedTime_CheckedChanged);
            // 
            // scrollbarTime
            // 
            this.scrollbarTime.ArrowColor = Color.FromArgb(108, 113, 121);
            this.scrollbarTime.BorderColor = Color.FromArgb(188, 192, 198);
            this.scrollbarTime.HighlightColor = Color.FromArgb(250, 251, 252);
            this.scrollbarTime.Location = new Point(159, 25);
            this.scrollbarTime.Name = "scrollbarTime";
            this.scrollbarTime.Size = new Size(168, 11);
            this.scrollbarTime.TabIndex = 18;
            this.scrollbarTime.ThumbColor = Color.FromArgb(170, 181, 196);
            this.scrollbarTime.ThumbHotColor = Color.FromArgb(128, 165, 208);
            this.scrollbarTime.ThumbPressedColor = Color.FromArgb(101, 143, 194);
            this.scrollbarTime.TrackColor = Color.FromArgb(230, 232, 235);
            this.scrollbarTime.Value = 1;
            this.scrollbarTime.ValueChanged += new EventHandler(this.scrollbarTime_ValueChanged);
            // 
            // grpGroup
            // 
            this.grpGroup.Controls.Add(this.cbxParameters);
            this.grpGroup.Controls.Add(this.cbxCompareOptions);
            this.grpGroup.Controls.Add(this.label17);
            this.grpGroup.Controls.Add(this.label9);
            this.grpGroup.Controls.Add(this.chkSameGrid);
            this.grpGroup.Controls.Add(this.txtModel);
            this.grpGroup.Controls.Add(this.chkCompareModel);
            this.grpGroup.Controls.Add(this.cbxCompareModel);
            this.grpGroup.Controls.Add(this.lblModels);
            this.grpGroup.Controls.Add(this.label2);
            this.grpGroup.Controls.Add(this.cbxGroups);
            this.grpGroup.Controls.Add(this.lblParameter);
            this.grpGroup.Location = new Point(7, 14);
            this.grpGroup.Margin = new Padding(4, 3, 4, 3);
            this.grpGroup.Name = "grpGroup";
            this.grpGroup.Padding = new Padding(4, 3, 4, 3);
            this.grpGroup.Size = new Size(450, 202);
            this.grpGroup.TabIndex = 1;
            this.grpGroup.TabStop = false;
            this.grpGroup.Enter += new EventHandler(this.grpGroup_Enter);
            // 
            // cbxParameters
            // 
            this.cbxParameters.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxParameters.Font = new Font("Segoe UI", 9F);
            this.cbxParameters.FormattingEnabled = true;
            this.cbxParameters.Location = new Point(116, 166);
            this.cbxParameters.Margin = new Padding(2, 3, 2, 3);
            this.cbxParameters.Name = "cbxParameters";
            this.cbxParameters.Size = new Size(321, 23);
            this.cbxParameters.TabIndex = 26;
            this.cbxParameters.Value = null;
            this.cbxParameters.SelectedIndexChanged += new EventHandler(this.cbxParameters_SelectedIndexChanged);
            // 
            // cbxCompareOptions
            // 
            this.cbxCompareOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxCompareOptions.FormattingEnabled = true;
            this.cbxCompareOptions.Location = new Point(116, 104);
            this.cbxCompareOptions.Margin = new Padding(4, 3, 4, 3);
            this.cbxCompareOptions.Name = "cbxCompareOptions";
            this.cbxCompareOptions.Size = new Size(321, 23);
            this.cbxCompareOptions.TabIndex = 25;
            this.cbxCompareOptions.SelectedIndexChanged += new EventHandler(this.cbxCompareOptions_SelectedIndexChanged);
            // 
            // label17
            // 
            this.label17.Location = new Point(9, 104);
            this.label17.Margin = new Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new Size(106, 23);
            this.label17.TabIndex = 24;
            this.label17.Text = "Compare Options:";
            this.label17.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new Point(7, 73);
            this.label9.Margin = new Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new Size(108, 23);
            this.label9.TabIndex = 23;
            this.label9.Text = "Compare Model:";
            this.label9.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkSameGrid
            // 
            this.chkSameGrid.AutoSize = true;
            this.chkSameGrid.CheckAlign = ContentAlignment.MiddleRight;
            this.chkSameGrid.Location = new Point(271, 15);
            this.chkSameGrid.Margin = new Padding(4, 3, 4, 3);
            this.chkSameGrid.Name = "chkSameGrid";
            this.chkSameGrid.RightToLeft = RightToLeft.Yes;
            this.chkSameGrid.Size = new Size(80, 19);
            this.chkSameGrid.TabIndex = 22;
            this.chkSameGrid.Text = "Same Grid";
            this.chkSameGrid.UseVisualStyleBackColor = true;
            // 
            // txtModel
            // 
            this.txtModel.BackColor = SystemColors.Menu;
            this.txtModel.Enabled = false;
            this.txtModel.Location = new Point(116, 42);
            this.txtModel.Margin = new Padding(4, 3, 4, 3);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new Size(321, 23);
            this.txtModel.TabIndex = 21;
            // 
            // chkCompareModel
            // 
            this.chkCompareModel.AutoSize = true;
            this.chkCompareModel.CheckAlign = ContentAlignment.MiddleRight;
            this.chkCompareModel.Location = new Point(116, 15);
            this.chkCompareModel.Margin = new Padding(4, 3, 4, 3);
            this.chkCompareModel.Name = "chkCompareModel";
            this.chkCompareModel.RightToLeft = RightToLeft.Yes;
            this.chkCompareModel.Size = new Size(115, 19);
            this.chkCompareModel.TabIndex = 18;
            this.chkCompareModel.Text = ":Compare Model";
            this.chkCompareModel.UseVisualStyleBackColor = true;
            this.chkCompareModel.CheckedChanged += new EventHandler(this.chkCompareModel_CheckedChanged);
            // 
            // cbxCompareModel
            // 
            this.cbxCompareModel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxCompareModel.FormattingEnabled = true;
            this.cbxCompareModel.Location = new Point(116, 73);
            this.cbxCompareModel.Margin = new Padding(4, 3, 4, 3);
            this.cbxCompareModel.Name = "cbxCompareModel";
            this.cbxCompareModel.Size = new Size(321, 23);
            this.cbxCompareModel.TabIndex = 19;
            this.cbxCompareModel.SelectedIndexChanged += new EventHandler(this.cbxCompareModel_SelectedIndexChanged);
            // 
            // lblModels
            // 
            this.lblModels.Location = new Point(15, 42);
            this.lblModels.Margin = new Padding(4, 0, 4, 0);
            this.lblModels.Name = "lblModels";
            this.lblModels.Size = new Size(100, 23);
            this.lblModels.TabIndex = 20;
            this.lblModels.Text = "Base Model:";
            this.lblModels.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new Point(15, 135);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(100, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Primary Group:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxGroups
            // 
            this.cbxGroups.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new Point(116, 135);
            this.cbxGroups.Margin = new Padding(4, 3, 4, 3);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new Size(321, 23);
            this.cbxGroups.TabIndex = 6;
            this.cbxGroups.SelectedIndexChanged += new EventHandler(this.cbxGroups_SelectedIndexChanged);
            // 
            // lblParameter
            // 
            this.lblParameter.Location = new Point(15, 166);
            this.lblParameter.Margin = new Padding(4, 0, 4, 0);
            this.lblParameter.Name = "lblParameter";
            this.lblParameter.Size = new Size(100, 23);
            this.lblParameter.TabIndex = 6;
            this.lblParameter.Text = "Parameter:";
            this.lblParameter.TextAlign = ContentAlignment.MiddleRight;
            // 
            // grpSEDZLJ
            // 
            this.grpSEDZLJ.Controls.Add(this.label7);
            this.grpSEDZLJ.Controls.Add(this.cbxSEDZLJ);
            this.grpSEDZLJ.Location = new Point(476, 170);
            this.grpSEDZLJ.Margin = new Padding(4, 3, 4, 3);
            this.grpSEDZLJ.Name = "grpSEDZLJ";
            this.grpSEDZLJ.Padding = new Padding(4, 3, 4, 3);
            this.grpSEDZLJ.Size = new Size(450, 54);
            this.grpSEDZLJ.TabIndex = 6;
            this.grpSEDZLJ.TabStop = false;
            this.grpSEDZLJ.Text = "SEDZLJ Options";
            // 
            // label7
            // 
            this.label7.Location = new Point(75, 18);
            this.label7.Margin = new Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(99, 23);
            this.label7.TabIndex = 14;
            this.label7.Text = "Parameter:";
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxSEDZLJ
            // 
            this.cbxSEDZLJ.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSEDZLJ.FormattingEnabled = true;
            this.cbxSEDZLJ.Items.AddRange(new object[] { "Total", "G-Class 1", "G-Class 2", "G-Class 3" });
            this.cbxSEDZLJ.Location = new Point(182, 19);
            this.cbxSEDZLJ.Margin = new Padding(4, 3, 4, 3);
            this.cbxSEDZLJ.Name = "cbxSEDZLJ";
            this.cbxSEDZLJ.Size = new Size(255, 23);
            this.cbxSEDZLJ.TabIndex = 12;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new Point(369, 380);
            this.btnUpdate.Margin = new Padding(4, 3, 4, 3);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(88, 27);
            this.btnUpdate.TabIndex = 8;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Visible = false;
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.Location = new Point(243, 380);
            this.btnProperties.Margin = new Padding(4, 3, 4, 3);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new Size(88, 27);
            this.btnProperties.TabIndex = 7;
            this.btnProperties.Text = "Properties";
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Visible = false;
            this.btnProperties.Click += new EventHandler(this.btnProperties_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(634, 5);
            this.btnCancel.Margin = new Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 27);
            this.btnCancel.TabIndex = 99;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(508, 5);
            this.btnOK.Margin = new Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(88, 27);
            this.btnOK.TabIndex = 98;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new Size(20, 20);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new Padding(5, 2, 0, 2);
            this.menuStrip1.Size = new Size(1491, 27);
            this.menuStrip1.TabIndex = 100;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.openToolStripMenuItem, this.saveToolStripMenuItem, this.toolStripMenuItem2 });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 23);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new Size(185, 22);
            this.openToolStripMenuItem.Text = "Open Profile Settings";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new Size(185, 22);
            this.saveToolStripMenuItem.Text = "Save Profile Settings";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(182, 6);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(4, 4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.grpProfile);
            this.splitContainer1.Panel1MinSize = 100;
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.grpList);
            this.splitContainer1.Panel2.Controls.Add(this.grpParams);
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new Size(731, 724);
            this.splitContainer1.SplitterDistance = 277;
            this.splitContainer1.TabIndex = 101;
            this.splitContainer1.Resize += new EventHandler(this.splitContainer1_Resize);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.btnLoad);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(4, 728);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(731, 39);
            this.panel1.TabIndex = 102;
            // 
            // frmLProfile
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(739, 771);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLProfile";
            this.Tag = "223019040";
            this.Text = "Data Extraction for Longitudinal Profile";
            this.HelpButtonClicked += new CancelEventHandler(this.frmLProfile_HelpButtonClicked);
            this.Load += new EventHandler(this.frmLProfile_Load);
            this.HelpRequested += new HelpEventHandler(this.frmLProfile_HelpRequested);
            this.grpProfile.ResumeLayout(false);
            this.grpProfile.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.grpListCells.ResumeLayout(false);
            this.grpListCells.PerformLayout();
            ((ISupportInitialize)this.dgvCells).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)this.nudIJ).EndInit();
            this.grpList.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.grpParams.ResumeLayout(false);
            this.grpLPTOptions.ResumeLayout(false);
            this.grpLPTOptions.PerformLayout();
            this.grpLPTTime.ResumeLayout(false);
            this.grpLPTTime.PerformLayout();
            this.grpTime.ResumeLayout(false);
            this.grpTime.PerformLayout();
            this.grpGroup.ResumeLayout(false);
            this.grpGroup.PerformLayout();
            this.grpSEDZLJ.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
