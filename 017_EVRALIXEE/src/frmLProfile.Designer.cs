namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLProfile));
            this.grpProfile = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.grpListCells = new System.Windows.Forms.GroupBox();
            this.dgvCells = new System.Windows.Forms.DataGridView();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColL = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colJ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUse = new EVRALIX.Controls.GridViewCheckBoxColumn();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripLabel();
            this.txtCellCnt = new System.Windows.Forms.ToolStripTextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdbSelectedCells = new System.Windows.Forms.RadioButton();
            this.rdbFile = new System.Windows.Forms.RadioButton();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.rdbUseI = new System.Windows.Forms.RadioButton();
            this.txtDrape = new System.Windows.Forms.TextBox();
            this.rdbUseJ = new System.Windows.Forms.RadioButton();
            this.nudIJ = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.grpList = new System.Windows.Forms.GroupBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstParam = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeAllItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.grpParams = new System.Windows.Forms.GroupBox();
            this.grpIceOption = new System.Windows.Forms.GroupBox();
            this.chkIncludeIce = new System.Windows.Forms.CheckBox();
            this.grpBioOptions = new System.Windows.Forms.GroupBox();
            this.cbxAlgClass = new System.Windows.Forms.ComboBox();
            this.cbxWQUnitOpt = new System.Windows.Forms.ComboBox();
            this.lblUnitOption = new System.Windows.Forms.Label();
            this.chkTolPhyto = new System.Windows.Forms.CheckBox();
            this.chkTolAttached = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.grpLPTOptions = new System.Windows.Forms.GroupBox();
            this.grpLPTTime = new System.Windows.Forms.GroupBox();
            this.rdbTimeCurrentPos = new System.Windows.Forms.RadioButton();
            this.rdbTimeRecent = new System.Windows.Forms.RadioButton();
            this.rdbTimeTrack = new System.Windows.Forms.RadioButton();
            this.chkTimeCurrentPos = new System.Windows.Forms.CheckBox();
            this.rdbTimeEntireTracktoCurrent = new System.Windows.Forms.RadioButton();
            this.txtTimeLength = new System.Windows.Forms.TextBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.txtLPTToleranceWid = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkTolWid = new System.Windows.Forms.CheckBox();
            this.grpIrrad = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtIrradianceDepth = new System.Windows.Forms.TextBox();
            this.grpDO = new System.Windows.Forms.GroupBox();
            this.rdAnoxicVolume = new System.Windows.Forms.RadioButton();
            this.rdStaturation = new System.Windows.Forms.RadioButton();
            this.rdConcentration = new System.Windows.Forms.RadioButton();
            this.txtDOCutoff = new System.Windows.Forms.TextBox();
            this.lblDOCutoff = new System.Windows.Forms.Label();
            this.grpClass = new System.Windows.Forms.GroupBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.cbxToxOpt = new System.Windows.Forms.ComboBox();
            this.lblToxOpt = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.chkTotalClasses = new System.Windows.Forms.CheckBox();
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.btnLast = new System.Windows.Forms.Button();
            this.btnFirst = new System.Windows.Forms.Button();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.chkFixedTime = new System.Windows.Forms.CheckBox();
            this.scrollbarTime = new System.Windows.Forms.HScrollBar();
            this.groupDiagenesis = new System.Windows.Forms.GroupBox();
            this.cbxDiagenesis = new System.Windows.Forms.ComboBox();
            this.lblDiagenesis = new System.Windows.Forms.Label();
            this.grpGroup = new System.Windows.Forms.GroupBox();
            this.cbxParameters = new EVRALIX.WQCombo();
            this.cbxCompareOptions = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.chkSameGrid = new System.Windows.Forms.CheckBox();
            this.txtModel = new System.Windows.Forms.TextBox();
            this.chkCompareModel = new System.Windows.Forms.CheckBox();
            this.cbxCompareModel = new System.Windows.Forms.ComboBox();
            this.lblModels = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxGroups = new System.Windows.Forms.ComboBox();
            this.lblParameter = new System.Windows.Forms.Label();
            this.grpSEDZLJ = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbxSEDZLJ = new System.Windows.Forms.ComboBox();
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.txtFixedDepth = new System.Windows.Forms.TextBox();
            this.cbxLayerOpt = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.lblLayer = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpProfile.SuspendLayout();
            this.panel3.SuspendLayout();
            this.grpListCells.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCells)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIJ)).BeginInit();
            this.grpList.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.grpParams.SuspendLayout();
            this.grpIceOption.SuspendLayout();
            this.grpBioOptions.SuspendLayout();
            this.grpLPTOptions.SuspendLayout();
            this.grpLPTTime.SuspendLayout();
            this.grpIrrad.SuspendLayout();
            this.grpDO.SuspendLayout();
            this.grpClass.SuspendLayout();
            this.grpTime.SuspendLayout();
            this.groupDiagenesis.SuspendLayout();
            this.grpGroup.SuspendLayout();
            this.grpSEDZLJ.SuspendLayout();
            this.grpLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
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
            this.grpProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpProfile.Location = new System.Drawing.Point(0, 0);
            this.grpProfile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpProfile.Name = "grpProfile";
            this.grpProfile.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpProfile.Size = new System.Drawing.Size(1654, 276);
            this.grpProfile.TabIndex = 1;
            this.grpProfile.TabStop = false;
            this.grpProfile.Text = "Profile Definition";
            this.grpProfile.Enter += new System.EventHandler(this.grpProfile_Enter);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.grpListCells);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(4, 120);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1646, 153);
            this.panel3.TabIndex = 14;
            // 
            // grpListCells
            // 
            this.grpListCells.Controls.Add(this.dgvCells);
            this.grpListCells.Controls.Add(this.toolStrip1);
            this.grpListCells.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpListCells.Location = new System.Drawing.Point(0, 0);
            this.grpListCells.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpListCells.Name = "grpListCells";
            this.grpListCells.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpListCells.Size = new System.Drawing.Size(1646, 153);
            this.grpListCells.TabIndex = 12;
            this.grpListCells.TabStop = false;
            this.grpListCells.Text = "Selected Cells";
            // 
            // dgvCells
            // 
            this.dgvCells.AllowUserToAddRows = false;
            this.dgvCells.AllowUserToResizeRows = false;
            this.dgvCells.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvCells.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCells.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCells.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCells.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColL,
            this.ColI,
            this.colJ,
            this.colUse});
            this.dgvCells.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCells.Location = new System.Drawing.Point(2, 48);
            this.dgvCells.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dgvCells.Name = "dgvCells";
            this.dgvCells.RowHeadersWidth = 51;
            this.dgvCells.Size = new System.Drawing.Size(1642, 102);
            this.dgvCells.TabIndex = 2;
            this.dgvCells.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCells_CellClick);
            this.dgvCells.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCells_CellValueChanged);
            this.dgvCells.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvCells_EditingControlShowing);
            this.dgvCells.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvCells_RowPostPaint);
            this.dgvCells.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvCells_KeyDown);
            this.dgvCells.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvCells_KeyUp);
            // 
            // ColID
            // 
            this.ColID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColID.DataPropertyName = "ID";
            this.ColID.HeaderText = "No.";
            this.ColID.MinimumWidth = 50;
            this.ColID.Name = "ColID";
            this.ColID.ReadOnly = true;
            this.ColID.Visible = false;
            // 
            // ColL
            // 
            this.ColL.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColL.DataPropertyName = "L";
            this.ColL.HeaderText = "L";
            this.ColL.MaxInputLength = 50;
            this.ColL.MinimumWidth = 60;
            this.ColL.Name = "ColL";
            this.ColL.Width = 60;
            // 
            // ColI
            // 
            this.ColI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.ColI.DataPropertyName = "I";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColI.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColI.HeaderText = "I";
            this.ColI.MaxInputLength = 20;
            this.ColI.MinimumWidth = 50;
            this.ColI.Name = "ColI";
            this.ColI.Width = 50;
            // 
            // colJ
            // 
            this.colJ.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colJ.DataPropertyName = "J";
            this.colJ.HeaderText = "J";
            this.colJ.MinimumWidth = 50;
            this.colJ.Name = "colJ";
            this.colJ.Width = 50;
            // 
            // colUse
            // 
            this.colUse.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colUse.DataPropertyName = "IsUsed";
            this.colUse.HeaderText = " ";
            this.colUse.MinimumWidth = 40;
            this.colUse.Name = "colUse";
            this.colUse.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colUse.Width = 40;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.btnImport,
            this.btnExport,
            this.toolStripSeparator2,
            this.toolStripButton2,
            this.txtCellCnt});
            this.toolStrip1.Location = new System.Drawing.Point(2, 19);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 2, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(1642, 29);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = global::EVRALIX.EE.Properties.Resources._320;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.Image = global::EVRALIX.EE.Properties.Resources._321;
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(24, 24);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsert.Image = global::EVRALIX.EE.Properties.Resources._322;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert new row";
            this.btnInsert.ToolTipText = "Insert new row";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::EVRALIX.EE.Properties.Resources._323;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(24, 24);
            this.toolStripButton1.Text = "Delete selected rows";
            this.toolStripButton1.ToolTipText = "Delete selected rows";
            this.toolStripButton1.Click += new System.EventHandler(this.btnDeleteRow);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.Image = global::EVRALIX.EE.Properties.Resources._324;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Load a saved cell selections from a file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.Image = global::EVRALIX.EE.Properties.Resources._325;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(24, 24);
            this.btnExport.Text = "Save cell selections to a file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(14, 24);
            this.toolStripButton2.Text = "#";
            // 
            // txtCellCnt
            // 
            this.txtCellCnt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCellCnt.Name = "txtCellCnt";
            this.txtCellCnt.Size = new System.Drawing.Size(50, 27);
            this.txtCellCnt.Leave += new System.EventHandler(this.txtCellCnt_Leave);
            this.txtCellCnt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCellCnt_KeyDown);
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
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 19);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1646, 101);
            this.panel2.TabIndex = 13;
            // 
            // rdbSelectedCells
            // 
            this.rdbSelectedCells.AutoSize = true;
            this.rdbSelectedCells.Location = new System.Drawing.Point(9, 10);
            this.rdbSelectedCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbSelectedCells.Name = "rdbSelectedCells";
            this.rdbSelectedCells.Size = new System.Drawing.Size(119, 19);
            this.rdbSelectedCells.TabIndex = 2;
            this.rdbSelectedCells.TabStop = true;
            this.rdbSelectedCells.Tag = "1";
            this.rdbSelectedCells.Text = "Use Selected Cells";
            this.rdbSelectedCells.UseVisualStyleBackColor = true;
            this.rdbSelectedCells.CheckedChanged += new System.EventHandler(this.rdbSelectedCells_CheckedChanged);
            // 
            // rdbFile
            // 
            this.rdbFile.AutoSize = true;
            this.rdbFile.Location = new System.Drawing.Point(154, 10);
            this.rdbFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbFile.Name = "rdbFile";
            this.rdbFile.Size = new System.Drawing.Size(102, 19);
            this.rdbFile.TabIndex = 0;
            this.rdbFile.TabStop = true;
            this.rdbFile.Text = "Use Drape File:";
            this.rdbFile.UseVisualStyleBackColor = true;
            this.rdbFile.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(639, 67);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(88, 27);
            this.btnBrowse.TabIndex = 7;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // rdbUseI
            // 
            this.rdbUseI.AutoSize = true;
            this.rdbUseI.Location = new System.Drawing.Point(282, 10);
            this.rdbUseI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbUseI.Name = "rdbUseI";
            this.rdbUseI.Size = new System.Drawing.Size(50, 19);
            this.rdbUseI.TabIndex = 2;
            this.rdbUseI.TabStop = true;
            this.rdbUseI.Tag = "1";
            this.rdbUseI.Text = "Use I";
            this.rdbUseI.UseVisualStyleBackColor = true;
            this.rdbUseI.CheckedChanged += new System.EventHandler(this.rdbUseI_CheckedChanged);
            // 
            // txtDrape
            // 
            this.txtDrape.Location = new System.Drawing.Point(10, 38);
            this.txtDrape.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDrape.Name = "txtDrape";
            this.txtDrape.Size = new System.Drawing.Size(717, 23);
            this.txtDrape.TabIndex = 6;
            // 
            // rdbUseJ
            // 
            this.rdbUseJ.AutoSize = true;
            this.rdbUseJ.Location = new System.Drawing.Point(358, 10);
            this.rdbUseJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbUseJ.Name = "rdbUseJ";
            this.rdbUseJ.Size = new System.Drawing.Size(51, 19);
            this.rdbUseJ.TabIndex = 3;
            this.rdbUseJ.TabStop = true;
            this.rdbUseJ.Tag = "2";
            this.rdbUseJ.Text = "Use J";
            this.rdbUseJ.UseVisualStyleBackColor = true;
            this.rdbUseJ.CheckedChanged += new System.EventHandler(this.rdbUseJ_CheckedChanged);
            // 
            // nudIJ
            // 
            this.nudIJ.Location = new System.Drawing.Point(523, 8);
            this.nudIJ.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.nudIJ.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudIJ.Name = "nudIJ";
            this.nudIJ.Size = new System.Drawing.Size(68, 23);
            this.nudIJ.TabIndex = 5;
            this.nudIJ.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(435, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "Specify I:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBox1.Location = new System.Drawing.Point(1235, 439);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox1.Size = new System.Drawing.Size(196, 19);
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
            this.grpList.Location = new System.Drawing.Point(6, 9);
            this.grpList.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpList.Name = "grpList";
            this.grpList.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpList.Size = new System.Drawing.Size(251, 262);
            this.grpList.TabIndex = 2;
            this.grpList.TabStop = false;
            this.grpList.Text = "Parameters to Plot";
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::EVRALIX.EE.Properties.Resources._147;
            this.btnAdd.Location = new System.Drawing.Point(210, 46);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(34, 27);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lstParam
            // 
            this.lstParam.ContextMenuStrip = this.contextMenuStrip1;
            this.lstParam.FormattingEnabled = true;
            this.lstParam.HorizontalScrollbar = true;
            this.lstParam.ItemHeight = 15;
            this.lstParam.Location = new System.Drawing.Point(7, 18);
            this.lstParam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstParam.Name = "lstParam";
            this.lstParam.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstParam.Size = new System.Drawing.Size(196, 229);
            this.lstParam.TabIndex = 1;
            this.lstParam.SelectedIndexChanged += new System.EventHandler(this.lstParam_SelectedIndexChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem,
            this.removeAllItemsToolStripMenuItem,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(197, 114);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.removeToolStripMenuItem.Text = "Remove Selected Items";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // removeAllItemsToolStripMenuItem
            // 
            this.removeAllItemsToolStripMenuItem.Name = "removeAllItemsToolStripMenuItem";
            this.removeAllItemsToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.removeAllItemsToolStripMenuItem.Text = "Remove All Items";
            this.removeAllItemsToolStripMenuItem.Click += new System.EventHandler(this.removeAllItemsToolStripMenuItem_Click);
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            this.moveUpToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.moveUpToolStripMenuItem.Text = "Move Up";
            this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            this.moveDownToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.moveDownToolStripMenuItem.Text = "Move Down";
            this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Visible = false;
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // btnUp
            // 
            this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUp.Location = new System.Drawing.Point(210, 156);
            this.btnUp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(34, 27);
            this.btnUp.TabIndex = 4;
            this.btnUp.Text = "&Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown.Location = new System.Drawing.Point(210, 200);
            this.btnDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(34, 27);
            this.btnDown.TabIndex = 5;
            this.btnDown.Text = "&Dn";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDelete.Image = global::EVRALIX.EE.Properties.Resources._148;
            this.btnDelete.Location = new System.Drawing.Point(210, 80);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(34, 27);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Location = new System.Drawing.Point(81, 5);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(63, 27);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLoad.Location = new System.Drawing.Point(11, 5);
            this.btnLoad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(63, 27);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "&Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // grpParams
            // 
            this.grpParams.Controls.Add(this.grpIceOption);
            this.grpParams.Controls.Add(this.grpBioOptions);
            this.grpParams.Controls.Add(this.grpLPTOptions);
            this.grpParams.Controls.Add(this.grpIrrad);
            this.grpParams.Controls.Add(this.grpDO);
            this.grpParams.Controls.Add(this.grpClass);
            this.grpParams.Controls.Add(this.grpTime);
            this.grpParams.Controls.Add(this.groupDiagenesis);
            this.grpParams.Controls.Add(this.grpGroup);
            this.grpParams.Controls.Add(this.grpSEDZLJ);
            this.grpParams.Controls.Add(this.grpLayer);
            this.grpParams.Controls.Add(this.btnUpdate);
            this.grpParams.Controls.Add(this.btnProperties);
            this.grpParams.Location = new System.Drawing.Point(265, 9);
            this.grpParams.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpParams.Name = "grpParams";
            this.grpParams.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpParams.Size = new System.Drawing.Size(1386, 421);
            this.grpParams.TabIndex = 3;
            this.grpParams.TabStop = false;
            this.grpParams.Text = "Define Parameter to Plot";
            // 
            // grpIceOption
            // 
            this.grpIceOption.Controls.Add(this.chkIncludeIce);
            this.grpIceOption.Location = new System.Drawing.Point(923, 323);
            this.grpIceOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Name = "grpIceOption";
            this.grpIceOption.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Size = new System.Drawing.Size(450, 44);
            this.grpIceOption.TabIndex = 21;
            this.grpIceOption.TabStop = false;
            this.grpIceOption.Text = "Ice Options";
            // 
            // chkIncludeIce
            // 
            this.chkIncludeIce.AutoSize = true;
            this.chkIncludeIce.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIncludeIce.Location = new System.Drawing.Point(16, 19);
            this.chkIncludeIce.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkIncludeIce.Name = "chkIncludeIce";
            this.chkIncludeIce.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkIncludeIce.Size = new System.Drawing.Size(196, 19);
            this.chkIncludeIce.TabIndex = 11;
            this.chkIncludeIce.Text = "Include Equivalent Ice Thickness";
            this.chkIncludeIce.UseVisualStyleBackColor = true;
            // 
            // grpBioOptions
            // 
            this.grpBioOptions.Controls.Add(this.cbxAlgClass);
            this.grpBioOptions.Controls.Add(this.cbxWQUnitOpt);
            this.grpBioOptions.Controls.Add(this.lblUnitOption);
            this.grpBioOptions.Controls.Add(this.chkTolPhyto);
            this.grpBioOptions.Controls.Add(this.chkTolAttached);
            this.grpBioOptions.Controls.Add(this.label15);
            this.grpBioOptions.Location = new System.Drawing.Point(465, 294);
            this.grpBioOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBioOptions.Name = "grpBioOptions";
            this.grpBioOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBioOptions.Size = new System.Drawing.Size(450, 121);
            this.grpBioOptions.TabIndex = 17;
            this.grpBioOptions.TabStop = false;
            this.grpBioOptions.Tag = "2";
            this.grpBioOptions.Text = "Biota Options";
            // 
            // cbxAlgClass
            // 
            this.cbxAlgClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAlgClass.Enabled = false;
            this.cbxAlgClass.FormattingEnabled = true;
            this.cbxAlgClass.Location = new System.Drawing.Point(116, 23);
            this.cbxAlgClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxAlgClass.Name = "cbxAlgClass";
            this.cbxAlgClass.Size = new System.Drawing.Size(255, 23);
            this.cbxAlgClass.TabIndex = 6;
            this.cbxAlgClass.SelectedIndexChanged += new System.EventHandler(this.cbxAlgClass_SelectedIndexChanged);
            // 
            // cbxWQUnitOpt
            // 
            this.cbxWQUnitOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWQUnitOpt.FormattingEnabled = true;
            this.cbxWQUnitOpt.Items.AddRange(new object[] {
            "Total",
            "Dissolved",
            "DOC Complexed",
            "POC/SED Bound",
            "DOC",
            "POC",
            "FOC (Fraction of Organic Carbon)",
            "Dissolved + DOC Complexed"});
            this.cbxWQUnitOpt.Location = new System.Drawing.Point(116, 83);
            this.cbxWQUnitOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWQUnitOpt.Name = "cbxWQUnitOpt";
            this.cbxWQUnitOpt.Size = new System.Drawing.Size(255, 23);
            this.cbxWQUnitOpt.TabIndex = 10;
            // 
            // lblUnitOption
            // 
            this.lblUnitOption.Location = new System.Drawing.Point(20, 82);
            this.lblUnitOption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUnitOption.Name = "label11";
            this.lblUnitOption.Size = new System.Drawing.Size(95, 23);
            this.lblUnitOption.TabIndex = 9;
            this.lblUnitOption.Text = "Unit Options:";
            this.lblUnitOption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTolPhyto
            // 
            this.chkTolPhyto.AutoSize = true;
            this.chkTolPhyto.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolPhyto.Location = new System.Drawing.Point(116, 58);
            this.chkTolPhyto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTolPhyto.Name = "chkTolPhyto";
            this.chkTolPhyto.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolPhyto.Size = new System.Drawing.Size(133, 19);
            this.chkTolPhyto.TabIndex = 2;
            this.chkTolPhyto.Text = "Total Phytoplankton";
            this.chkTolPhyto.UseVisualStyleBackColor = true;
            this.chkTolPhyto.CheckedChanged += new System.EventHandler(this.chkTolPhyto_CheckedChanged);
            // 
            // chkTolAttached
            // 
            this.chkTolAttached.AutoSize = true;
            this.chkTolAttached.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolAttached.Location = new System.Drawing.Point(322, 58);
            this.chkTolAttached.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTolAttached.Name = "chkTolAttached";
            this.chkTolAttached.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolAttached.Size = new System.Drawing.Size(103, 19);
            this.chkTolAttached.TabIndex = 2;
            this.chkTolAttached.Text = "Total Attached";
            this.chkTolAttached.UseVisualStyleBackColor = true;
            this.chkTolAttached.CheckedChanged += new System.EventHandler(this.chkTolAttached_CheckedChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(26, 22);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(89, 23);
            this.label15.TabIndex = 5;
            this.label15.Text = "Class:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpLPTOptions
            // 
            this.grpLPTOptions.Controls.Add(this.grpLPTTime);
            this.grpLPTOptions.Controls.Add(this.txtLPTToleranceWid);
            this.grpLPTOptions.Controls.Add(this.label6);
            this.grpLPTOptions.Controls.Add(this.chkTolWid);
            this.grpLPTOptions.Location = new System.Drawing.Point(923, 22);
            this.grpLPTOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTOptions.Name = "grpLPTOptions";
            this.grpLPTOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTOptions.Size = new System.Drawing.Size(450, 177);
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
            this.grpLPTTime.Location = new System.Drawing.Point(0, 0);
            this.grpLPTTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTTime.Name = "grpLPTTime";
            this.grpLPTTime.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTTime.Size = new System.Drawing.Size(450, 138);
            this.grpLPTTime.TabIndex = 15;
            this.grpLPTTime.TabStop = false;
            this.grpLPTTime.Tag = "2";
            this.grpLPTTime.Text = "Display Option";
            // 
            // rdbTimeCurrentPos
            // 
            this.rdbTimeCurrentPos.AutoSize = true;
            this.rdbTimeCurrentPos.Checked = true;
            this.rdbTimeCurrentPos.Location = new System.Drawing.Point(188, 21);
            this.rdbTimeCurrentPos.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeCurrentPos.Name = "rdbTimeCurrentPos";
            this.rdbTimeCurrentPos.Size = new System.Drawing.Size(195, 19);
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
            this.rdbTimeRecent.Location = new System.Drawing.Point(15, 77);
            this.rdbTimeRecent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeRecent.Name = "rdbTimeRecent";
            this.rdbTimeRecent.Size = new System.Drawing.Size(186, 19);
            this.rdbTimeRecent.TabIndex = 3;
            this.rdbTimeRecent.Tag = "2";
            this.rdbTimeRecent.Text = "Recent Tracks To Current Time";
            this.rdbTimeRecent.UseVisualStyleBackColor = true;
            this.rdbTimeRecent.CheckedChanged += new System.EventHandler(this.rdbTimeRecent_CheckedChanged);
            // 
            // rdbTimeTrack
            // 
            this.rdbTimeTrack.AutoSize = true;
            this.rdbTimeTrack.Enabled = false;
            this.rdbTimeTrack.Location = new System.Drawing.Point(15, 107);
            this.rdbTimeTrack.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeTrack.Name = "rdbTimeTrack";
            this.rdbTimeTrack.Size = new System.Drawing.Size(187, 19);
            this.rdbTimeTrack.TabIndex = 2;
            this.rdbTimeTrack.Tag = "1";
            this.rdbTimeTrack.Text = "Full Tracks of Entire Simulation";
            this.rdbTimeTrack.UseVisualStyleBackColor = true;
            // 
            // chkTimeCurrentPos
            // 
            this.chkTimeCurrentPos.AutoSize = true;
            this.chkTimeCurrentPos.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTimeCurrentPos.Checked = true;
            this.chkTimeCurrentPos.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTimeCurrentPos.Location = new System.Drawing.Point(15, 24);
            this.chkTimeCurrentPos.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTimeCurrentPos.Name = "chkTimeCurrentPos";
            this.chkTimeCurrentPos.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTimeCurrentPos.Size = new System.Drawing.Size(139, 19);
            this.chkTimeCurrentPos.TabIndex = 29;
            this.chkTimeCurrentPos.Text = "Particle Position Only";
            this.chkTimeCurrentPos.UseVisualStyleBackColor = true;
            this.chkTimeCurrentPos.CheckedChanged += new System.EventHandler(this.chkTimeCurrentPos_CheckedChanged);
            // 
            // rdbTimeEntireTracktoCurrent
            // 
            this.rdbTimeEntireTracktoCurrent.AutoSize = true;
            this.rdbTimeEntireTracktoCurrent.Location = new System.Drawing.Point(15, 51);
            this.rdbTimeEntireTracktoCurrent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeEntireTracktoCurrent.Name = "rdbTimeEntireTracktoCurrent";
            this.rdbTimeEntireTracktoCurrent.Size = new System.Drawing.Size(167, 19);
            this.rdbTimeEntireTracktoCurrent.TabIndex = 1;
            this.rdbTimeEntireTracktoCurrent.Tag = "0";
            this.rdbTimeEntireTracktoCurrent.Text = "Full Tracks to Current Time";
            this.rdbTimeEntireTracktoCurrent.UseVisualStyleBackColor = true;
            // 
            // txtTimeLength
            // 
            this.txtTimeLength.Enabled = false;
            this.txtTimeLength.Location = new System.Drawing.Point(343, 76);
            this.txtTimeLength.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeLength.Name = "txtTimeLength";
            this.txtTimeLength.Size = new System.Drawing.Size(46, 23);
            this.txtTimeLength.TabIndex = 5;
            this.txtTimeLength.Text = "0";
            // 
            // lblDuration
            // 
            this.lblDuration.Enabled = false;
            this.lblDuration.Location = new System.Drawing.Point(226, 76);
            this.lblDuration.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.Size = new System.Drawing.Size(113, 23);
            this.lblDuration.TabIndex = 4;
            this.lblDuration.Text = "Duration (hour):";
            this.lblDuration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLPTToleranceWid
            // 
            this.txtLPTToleranceWid.Enabled = false;
            this.txtLPTToleranceWid.Location = new System.Drawing.Point(308, 144);
            this.txtLPTToleranceWid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLPTToleranceWid.Name = "txtLPTToleranceWid";
            this.txtLPTToleranceWid.Size = new System.Drawing.Size(81, 23);
            this.txtLPTToleranceWid.TabIndex = 5;
            this.txtLPTToleranceWid.Text = "0";
            this.toolTip1.SetToolTip(this.txtLPTToleranceWid, "Tolerance width");
            // 
            // label6
            // 
            this.label6.Enabled = false;
            this.label6.Location = new System.Drawing.Point(222, 144);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 23);
            this.label6.TabIndex = 4;
            this.label6.Text = "Width (m):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTolWid
            // 
            this.chkTolWid.AutoSize = true;
            this.chkTolWid.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolWid.Location = new System.Drawing.Point(14, 148);
            this.chkTolWid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTolWid.Name = "chkTolWid";
            this.chkTolWid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolWid.Size = new System.Drawing.Size(99, 19);
            this.chkTolWid.TabIndex = 29;
            this.chkTolWid.Text = "Use Tolerance";
            this.toolTip1.SetToolTip(this.chkTolWid, "Use tolerance width on either side of the extraction line to include in the display" +
        "");
            this.chkTolWid.UseVisualStyleBackColor = true;
            this.chkTolWid.CheckedChanged += new System.EventHandler(this.chkTolWid_CheckedChanged);
            // 
            // grpIrrad
            // 
            this.grpIrrad.Controls.Add(this.label5);
            this.grpIrrad.Controls.Add(this.txtIrradianceDepth);
            this.grpIrrad.Location = new System.Drawing.Point(465, 231);
            this.grpIrrad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIrrad.Name = "grpIrrad";
            this.grpIrrad.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIrrad.Size = new System.Drawing.Size(450, 57);
            this.grpIrrad.TabIndex = 9;
            this.grpIrrad.TabStop = false;
            this.grpIrrad.Text = "Irradiance";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(20, 27);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 23);
            this.label5.TabIndex = 16;
            this.label5.Text = "Depth (m):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIrradianceDepth
            // 
            this.txtIrradianceDepth.Location = new System.Drawing.Point(116, 28);
            this.txtIrradianceDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIrradianceDepth.Name = "txtIrradianceDepth";
            this.txtIrradianceDepth.Size = new System.Drawing.Size(75, 23);
            this.txtIrradianceDepth.TabIndex = 13;
            this.txtIrradianceDepth.Text = "2";
            // 
            // grpDO
            // 
            this.grpDO.Controls.Add(this.rdAnoxicVolume);
            this.grpDO.Controls.Add(this.rdStaturation);
            this.grpDO.Controls.Add(this.rdConcentration);
            this.grpDO.Controls.Add(this.txtDOCutoff);
            this.grpDO.Controls.Add(this.lblDOCutoff);
            this.grpDO.Location = new System.Drawing.Point(923, 231);
            this.grpDO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpDO.Name = "grpDO";
            this.grpDO.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpDO.Size = new System.Drawing.Size(450, 78);
            this.grpDO.TabIndex = 10;
            this.grpDO.TabStop = false;
            this.grpDO.Tag = "2";
            this.grpDO.Text = "Dissolved Oxygen Derived Parameters";
            // 
            // rdAnoxicVolume
            // 
            this.rdAnoxicVolume.AutoSize = true;
            this.rdAnoxicVolume.Location = new System.Drawing.Point(24, 48);
            this.rdAnoxicVolume.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdAnoxicVolume.Name = "rdAnoxicVolume";
            this.rdAnoxicVolume.Size = new System.Drawing.Size(104, 19);
            this.rdAnoxicVolume.TabIndex = 24;
            this.rdAnoxicVolume.Tag = "2";
            this.rdAnoxicVolume.Text = "Anoxic Volume";
            this.rdAnoxicVolume.UseVisualStyleBackColor = true;
            this.rdAnoxicVolume.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // rdStaturation
            // 
            this.rdStaturation.AutoSize = true;
            this.rdStaturation.Location = new System.Drawing.Point(247, 23);
            this.rdStaturation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdStaturation.Name = "rdStaturation";
            this.rdStaturation.Size = new System.Drawing.Size(92, 19);
            this.rdStaturation.TabIndex = 25;
            this.rdStaturation.Tag = "1";
            this.rdStaturation.Text = "% Saturation";
            this.rdStaturation.UseVisualStyleBackColor = true;
            this.rdStaturation.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // rdConcentration
            // 
            this.rdConcentration.AutoSize = true;
            this.rdConcentration.Checked = true;
            this.rdConcentration.Location = new System.Drawing.Point(24, 22);
            this.rdConcentration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdConcentration.Name = "rdConcentration";
            this.rdConcentration.Size = new System.Drawing.Size(101, 19);
            this.rdConcentration.TabIndex = 23;
            this.rdConcentration.TabStop = true;
            this.rdConcentration.Tag = "0";
            this.rdConcentration.Text = "Concentration";
            this.rdConcentration.UseVisualStyleBackColor = true;
            this.rdConcentration.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // txtDOCutoff
            // 
            this.txtDOCutoff.Location = new System.Drawing.Point(308, 44);
            this.txtDOCutoff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDOCutoff.Name = "txtDOCutoff";
            this.txtDOCutoff.Size = new System.Drawing.Size(46, 23);
            this.txtDOCutoff.TabIndex = 26;
            this.txtDOCutoff.Text = "2";
            this.txtDOCutoff.Visible = false;
            // 
            // lblDOCutoff
            // 
            this.lblDOCutoff.Location = new System.Drawing.Point(208, 46);
            this.lblDOCutoff.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDOCutoff.Name = "lblDOCutoff";
            this.lblDOCutoff.Size = new System.Drawing.Size(92, 23);
            this.lblDOCutoff.TabIndex = 24;
            this.lblDOCutoff.Text = "DO Cutoff:";
            this.lblDOCutoff.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDOCutoff.Visible = false;
            // 
            // grpClass
            // 
            this.grpClass.Controls.Add(this.cbxClass);
            this.grpClass.Controls.Add(this.cbxToxOpt);
            this.grpClass.Controls.Add(this.lblToxOpt);
            this.grpClass.Controls.Add(this.label4);
            this.grpClass.Controls.Add(this.chkTotalClasses);
            this.grpClass.Location = new System.Drawing.Point(465, 14);
            this.grpClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Name = "grpClass";
            this.grpClass.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Size = new System.Drawing.Size(450, 81);
            this.grpClass.TabIndex = 2;
            this.grpClass.TabStop = false;
            this.grpClass.Text = "Class Settings";
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Items.AddRange(new object[] {
            "Total",
            "Tox (Diss)",
            "Tox (Doc)",
            "Tox (Poc)",
            "DOC",
            "POC"});
            this.cbxClass.Location = new System.Drawing.Point(116, 18);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(210, 23);
            this.cbxClass.TabIndex = 9;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // cbxToxOpt
            // 
            this.cbxToxOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxToxOpt.FormattingEnabled = true;
            this.cbxToxOpt.Items.AddRange(new object[] {
            "Total",
            "Dissolved",
            "DOC Complexed",
            "POC/SED Bound",
            "DOC",
            "POC",
            "FOC (Fraction of Organic Carbon)",
            "Dissolved + DOC Complexed"});
            this.cbxToxOpt.Location = new System.Drawing.Point(116, 48);
            this.cbxToxOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxToxOpt.Name = "cbxToxOpt";
            this.cbxToxOpt.Size = new System.Drawing.Size(210, 23);
            this.cbxToxOpt.TabIndex = 10;
            this.toolTip1.SetToolTip(this.cbxToxOpt, "Contaminant Options");
            // 
            // lblToxOpt
            // 
            this.lblToxOpt.Location = new System.Drawing.Point(0, 47);
            this.lblToxOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblToxOpt.Name = "lblToxOpt";
            this.lblToxOpt.Size = new System.Drawing.Size(115, 23);
            this.lblToxOpt.TabIndex = 29;
            this.lblToxOpt.Text = "Options:";
            this.lblToxOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(42, 19);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 23);
            this.label4.TabIndex = 26;
            this.label4.Text = "Class:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTotalClasses
            // 
            this.chkTotalClasses.AutoSize = true;
            this.chkTotalClasses.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTotalClasses.Location = new System.Drawing.Point(334, 22);
            this.chkTotalClasses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTotalClasses.Name = "chkTotalClasses";
            this.chkTotalClasses.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTotalClasses.Size = new System.Drawing.Size(52, 19);
            this.chkTotalClasses.TabIndex = 8;
            this.chkTotalClasses.Text = "Total";
            this.chkTotalClasses.UseVisualStyleBackColor = true;
            // 
            // grpTime
            // 
            this.grpTime.Controls.Add(this.btnLast);
            this.grpTime.Controls.Add(this.btnFirst);
            this.grpTime.Controls.Add(this.txtTime);
            this.grpTime.Controls.Add(this.chkFixedTime);
            this.grpTime.Controls.Add(this.scrollbarTime);
            this.grpTime.Location = new System.Drawing.Point(7, 216);
            this.grpTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpTime.Name = "grpTime";
            this.grpTime.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpTime.Size = new System.Drawing.Size(450, 57);
            this.grpTime.TabIndex = 3;
            this.grpTime.TabStop = false;
            this.grpTime.Text = "Time Setting";
            this.grpTime.Visible = false;
            // 
            // btnLast
            // 
            this.btnLast.ImageIndex = 5;
            this.btnLast.Location = new System.Drawing.Point(331, 23);
            this.btnLast.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(20, 20);
            this.btnLast.TabIndex = 28;
            this.btnLast.UseVisualStyleBackColor = true;
            // 
            // btnFirst
            // 
            this.btnFirst.ImageIndex = 4;
            this.btnFirst.Location = new System.Drawing.Point(135, 23);
            this.btnFirst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(20, 20);
            this.btnFirst.TabIndex = 17;
            this.btnFirst.UseVisualStyleBackColor = true;
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(7, 22);
            this.txtTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(121, 23);
            this.txtTime.TabIndex = 16;
            this.txtTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTime_KeyDown);
            // 
            // chkFixedTime
            // 
            this.chkFixedTime.AutoSize = true;
            this.chkFixedTime.Location = new System.Drawing.Point(372, 24);
            this.chkFixedTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkFixedTime.Name = "chkFixedTime";
            this.chkFixedTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkFixedTime.Size = new System.Drawing.Size(53, 19);
            this.chkFixedTime.TabIndex = 29;
            this.chkFixedTime.Text = "Fixed";
            this.chkFixedTime.UseVisualStyleBackColor = true;
            this.chkFixedTime.CheckedChanged += new System.EventHandler(this.chkFixedTime_CheckedChanged);
            // 
            // scrollbarTime
            // 
            this.scrollbarTime.Location = new System.Drawing.Point(159, 25);
            this.scrollbarTime.Name = "scrollbarTime";
            this.scrollbarTime.Size = new System.Drawing.Size(168, 17);
            this.scrollbarTime.TabIndex = 18;
            this.scrollbarTime.Value = 1;
            this.scrollbarTime.ValueChanged += new System.EventHandler(this.scrollbarTime_ValueChanged);
            // 
            // groupDiagenesis
            // 
            this.groupDiagenesis.Controls.Add(this.cbxDiagenesis);
            this.groupDiagenesis.Controls.Add(this.lblDiagenesis);
            this.groupDiagenesis.Location = new System.Drawing.Point(466, 102);
            this.groupDiagenesis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupDiagenesis.Name = "groupDiagenesis";
            this.groupDiagenesis.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupDiagenesis.Size = new System.Drawing.Size(450, 61);
            this.groupDiagenesis.TabIndex = 4;
            this.groupDiagenesis.TabStop = false;
            this.groupDiagenesis.Text = "Sediment Diagenesis";
            // 
            // cbxDiagenesis
            // 
            this.cbxDiagenesis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDiagenesis.FormattingEnabled = true;
            this.cbxDiagenesis.Items.AddRange(new object[] {
            "Total",
            "G-Class 1",
            "G-Class 2",
            "G-Class 3"});
            this.cbxDiagenesis.Location = new System.Drawing.Point(115, 22);
            this.cbxDiagenesis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDiagenesis.Name = "cbxDiagenesis";
            this.cbxDiagenesis.Size = new System.Drawing.Size(255, 23);
            this.cbxDiagenesis.TabIndex = 11;
            // 
            // lblDiagenesis
            // 
            this.lblDiagenesis.Location = new System.Drawing.Point(14, 21);
            this.lblDiagenesis.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDiagenesis.Name = "lblDiagenesis";
            this.lblDiagenesis.Size = new System.Drawing.Size(100, 23);
            this.lblDiagenesis.TabIndex = 3;
            this.lblDiagenesis.Text = "Sed Class:";
            this.lblDiagenesis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.grpGroup.Location = new System.Drawing.Point(7, 14);
            this.grpGroup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGroup.Name = "grpGroup";
            this.grpGroup.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGroup.Size = new System.Drawing.Size(450, 202);
            this.grpGroup.TabIndex = 1;
            this.grpGroup.TabStop = false;
            this.grpGroup.Enter += new System.EventHandler(this.grpGroup_Enter);
            // 
            // cbxParameters
            // 
            this.cbxParameters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxParameters.FormattingEnabled = true;
            this.cbxParameters.Location = new System.Drawing.Point(116, 166);
            this.cbxParameters.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxParameters.Name = "cbxParameters";
            this.cbxParameters.Size = new System.Drawing.Size(321, 23);
            this.cbxParameters.TabIndex = 26;
            this.cbxParameters.SelectedIndexChanged += new System.EventHandler(this.cbxParameters_SelectedIndexChanged);
            // 
            // cbxCompareOptions
            // 
            this.cbxCompareOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCompareOptions.FormattingEnabled = true;
            this.cbxCompareOptions.Location = new System.Drawing.Point(116, 104);
            this.cbxCompareOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCompareOptions.Name = "cbxCompareOptions";
            this.cbxCompareOptions.Size = new System.Drawing.Size(321, 23);
            this.cbxCompareOptions.TabIndex = 25;
            this.cbxCompareOptions.SelectedIndexChanged += new System.EventHandler(this.cbxCompareOptions_SelectedIndexChanged);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(9, 104);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(106, 23);
            this.label17.TabIndex = 24;
            this.label17.Text = "Compare Options:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(7, 73);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(108, 23);
            this.label9.TabIndex = 23;
            this.label9.Text = "Compare Model:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSameGrid
            // 
            this.chkSameGrid.AutoSize = true;
            this.chkSameGrid.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSameGrid.Location = new System.Drawing.Point(271, 15);
            this.chkSameGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSameGrid.Name = "chkSameGrid";
            this.chkSameGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSameGrid.Size = new System.Drawing.Size(80, 19);
            this.chkSameGrid.TabIndex = 22;
            this.chkSameGrid.Text = "Same Grid";
            this.chkSameGrid.UseVisualStyleBackColor = true;
            // 
            // txtModel
            // 
            this.txtModel.BackColor = System.Drawing.SystemColors.Menu;
            this.txtModel.Enabled = false;
            this.txtModel.Location = new System.Drawing.Point(116, 42);
            this.txtModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(321, 23);
            this.txtModel.TabIndex = 21;
            // 
            // chkCompareModel
            // 
            this.chkCompareModel.AutoSize = true;
            this.chkCompareModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkCompareModel.Location = new System.Drawing.Point(116, 15);
            this.chkCompareModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCompareModel.Name = "chkCompareModel";
            this.chkCompareModel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkCompareModel.Size = new System.Drawing.Size(115, 19);
            this.chkCompareModel.TabIndex = 18;
            this.chkCompareModel.Text = ":Compare Model";
            this.chkCompareModel.UseVisualStyleBackColor = true;
            this.chkCompareModel.CheckedChanged += new System.EventHandler(this.chkCompareModel_CheckedChanged);
            // 
            // cbxCompareModel
            // 
            this.cbxCompareModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCompareModel.FormattingEnabled = true;
            this.cbxCompareModel.Location = new System.Drawing.Point(116, 73);
            this.cbxCompareModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCompareModel.Name = "cbxCompareModel";
            this.cbxCompareModel.Size = new System.Drawing.Size(321, 23);
            this.cbxCompareModel.TabIndex = 19;
            this.cbxCompareModel.SelectedIndexChanged += new System.EventHandler(this.cbxCompareModel_SelectedIndexChanged);
            // 
            // lblModels
            // 
            this.lblModels.Location = new System.Drawing.Point(15, 42);
            this.lblModels.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblModels.Name = "lblModels";
            this.lblModels.Size = new System.Drawing.Size(100, 23);
            this.lblModels.TabIndex = 20;
            this.lblModels.Text = "Base Model:";
            this.lblModels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(15, 135);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Primary Group:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxGroups
            // 
            this.cbxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new System.Drawing.Point(116, 135);
            this.cbxGroups.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(321, 23);
            this.cbxGroups.TabIndex = 6;
            this.cbxGroups.SelectedIndexChanged += new System.EventHandler(this.cbxGroups_SelectedIndexChanged);
            // 
            // lblParameter
            // 
            this.lblParameter.Location = new System.Drawing.Point(15, 166);
            this.lblParameter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblParameter.Name = "lblParameter";
            this.lblParameter.Size = new System.Drawing.Size(100, 23);
            this.lblParameter.TabIndex = 6;
            this.lblParameter.Text = "Parameter:";
            this.lblParameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpSEDZLJ
            // 
            this.grpSEDZLJ.Controls.Add(this.label7);
            this.grpSEDZLJ.Controls.Add(this.cbxSEDZLJ);
            this.grpSEDZLJ.Location = new System.Drawing.Point(465, 170);
            this.grpSEDZLJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpSEDZLJ.Name = "grpSEDZLJ";
            this.grpSEDZLJ.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpSEDZLJ.Size = new System.Drawing.Size(450, 54);
            this.grpSEDZLJ.TabIndex = 6;
            this.grpSEDZLJ.TabStop = false;
            this.grpSEDZLJ.Text = "SEDZLJ Options";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 18);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(99, 23);
            this.label7.TabIndex = 14;
            this.label7.Text = "Parameter:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSEDZLJ
            // 
            this.cbxSEDZLJ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSEDZLJ.FormattingEnabled = true;
            this.cbxSEDZLJ.Items.AddRange(new object[] {
            "Total",
            "G-Class 1",
            "G-Class 2",
            "G-Class 3"});
            this.cbxSEDZLJ.Location = new System.Drawing.Point(116, 19);
            this.cbxSEDZLJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxSEDZLJ.Name = "cbxSEDZLJ";
            this.cbxSEDZLJ.Size = new System.Drawing.Size(255, 23);
            this.cbxSEDZLJ.TabIndex = 12;
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.txtFixedDepth);
            this.grpLayer.Controls.Add(this.cbxLayerOpt);
            this.grpLayer.Controls.Add(this.label10);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.lblLayer);
            this.grpLayer.Location = new System.Drawing.Point(7, 279);
            this.grpLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Size = new System.Drawing.Size(450, 87);
            this.grpLayer.TabIndex = 5;
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer Setting";
            // 
            // txtFixedDepth
            // 
            this.txtFixedDepth.Location = new System.Drawing.Point(116, 55);
            this.txtFixedDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFixedDepth.Name = "txtFixedDepth";
            this.txtFixedDepth.Size = new System.Drawing.Size(59, 23);
            this.txtFixedDepth.TabIndex = 21;
            this.txtFixedDepth.Text = "1";
            // 
            // cbxLayerOpt
            // 
            this.cbxLayerOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLayerOpt.FormattingEnabled = true;
            this.cbxLayerOpt.Location = new System.Drawing.Point(116, 20);
            this.cbxLayerOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxLayerOpt.Name = "cbxLayerOpt";
            this.cbxLayerOpt.Size = new System.Drawing.Size(210, 23);
            this.cbxLayerOpt.TabIndex = 19;
            this.cbxLayerOpt.SelectedIndexChanged += new System.EventHandler(this.cbxLayerOpt_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(15, 22);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 23);
            this.label10.TabIndex = 11;
            this.label10.Text = "Options:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudLayer
            // 
            this.nudLayer.Location = new System.Drawing.Point(116, 55);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLayer.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudLayer.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(55, 23);
            this.nudLayer.TabIndex = 20;
            this.nudLayer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLayer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblLayer
            // 
            this.lblLayer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLayer.Location = new System.Drawing.Point(9, 54);
            this.lblLayer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLayer.Name = "lblLayer";
            this.lblLayer.Size = new System.Drawing.Size(106, 23);
            this.lblLayer.TabIndex = 2;
            this.lblLayer.Text = "Layer:";
            this.lblLayer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(369, 380);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(88, 27);
            this.btnUpdate.TabIndex = 8;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Visible = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.Location = new System.Drawing.Point(243, 380);
            this.btnProperties.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Size = new System.Drawing.Size(88, 27);
            this.btnProperties.TabIndex = 7;
            this.btnProperties.Text = "Properties";
            this.btnProperties.UseVisualStyleBackColor = true;
            this.btnProperties.Visible = false;
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(634, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 99;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(508, 5);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 98;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(5, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(1491, 27);
            this.menuStrip1.TabIndex = 100;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.toolStripMenuItem2});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 23);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.openToolStripMenuItem.Text = "Open Profile Settings";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.saveToolStripMenuItem.Text = "Save Profile Settings";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(182, 6);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.grpProfile);
            this.splitContainer1.Panel1MinSize = 100;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.grpList);
            this.splitContainer1.Panel2.Controls.Add(this.grpParams);
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(1654, 721);
            this.splitContainer1.SplitterDistance = 276;
            this.splitContainer1.TabIndex = 101;
            this.splitContainer1.Resize += new System.EventHandler(this.splitContainer1_Resize);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.btnLoad);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 721);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1654, 39);
            this.panel1.TabIndex = 102;
            // 
            // frmLProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1654, 760);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLProfile";
            this.Tag = "223019040";
            this.Text = "Data Extraction for Longitudinal Profile";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmLProfile_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmLProfile_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmLProfile_HelpRequested);
            this.grpProfile.ResumeLayout(false);
            this.grpProfile.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.grpListCells.ResumeLayout(false);
            this.grpListCells.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCells)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIJ)).EndInit();
            this.grpList.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.grpParams.ResumeLayout(false);
            this.grpIceOption.ResumeLayout(false);
            this.grpIceOption.PerformLayout();
            this.grpBioOptions.ResumeLayout(false);
            this.grpBioOptions.PerformLayout();
            this.grpLPTOptions.ResumeLayout(false);
            this.grpLPTOptions.PerformLayout();
            this.grpLPTTime.ResumeLayout(false);
            this.grpLPTTime.PerformLayout();
            this.grpIrrad.ResumeLayout(false);
            this.grpIrrad.PerformLayout();
            this.grpDO.ResumeLayout(false);
            this.grpDO.PerformLayout();
            this.grpClass.ResumeLayout(false);
            this.grpClass.PerformLayout();
            this.grpTime.ResumeLayout(false);
            this.grpTime.PerformLayout();
            this.groupDiagenesis.ResumeLayout(false);
            this.grpGroup.ResumeLayout(false);
            this.grpGroup.PerformLayout();
            this.grpSEDZLJ.ResumeLayout(false);
            this.grpLayer.ResumeLayout(false);
            this.grpLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
