namespace EVRALIX.EE
{
    partial class frmSEDZLJInput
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtNSXD = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtKB = new System.Windows.Forms.TextBox();
            this.tabSEDZLJ = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.grbErateOpt = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnAssignIC = new System.Windows.Forms.Button();
            this.rbnERateEq3 = new System.Windows.Forms.RadioButton();
            this.rbnERateEq2 = new System.Windows.Forms.RadioButton();
            this.rbnERateTable = new System.Windows.Forms.RadioButton();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.btnBedMap = new System.Windows.Forms.Button();
            this.chkBedMap = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkDebug = new System.Windows.Forms.CheckBox();
            this.chkHotstart = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnFldERate = new System.Windows.Forms.Button();
            this.cbxFldERate = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtMaxThickness = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.chkActivate = new System.Windows.Forms.CheckBox();
            this.txtDepWCLimit = new System.Windows.Forms.TextBox();
            this.chkAD = new System.Windows.Forms.CheckBox();
            this.txtStartSedTran = new System.Windows.Forms.TextBox();
            this.txtSedStep = new System.Windows.Forms.TextBox();
            this.txtMinHPUpdate = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkBedSlope = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.chkIMORPH = new System.Windows.Forms.CheckBox();
            this.tabPageSedProperties = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.dgvSed = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colThreshold = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.btnSedParams1 = new System.Windows.Forms.Button();
            this.btnSedParams0 = new System.Windows.Forms.Button();
            this.tabPageSediment_Bed = new System.Windows.Forms.TabPage();
            this.grbSedBed = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cbxBank = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtBanknPair = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.txtSED214 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.chkBLBCs = new System.Windows.Forms.CheckBox();
            this.chkBedload = new System.Windows.Forms.CheckBox();
            this.grbSedbedErosion = new System.Windows.Forms.GroupBox();
            this.dgvSed1 = new System.Windows.Forms.DataGridView();
            this.colClass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colErosion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbxSED203 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbxShearCats = new System.Windows.Forms.TextBox();
            this.lblShearCats = new System.Windows.Forms.Label();
            this.txtLayerActive = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtMaxLayerThickness = new System.Windows.Forms.TextBox();
            this.lblMaxLayerThickness = new System.Windows.Forms.Label();
            this.tabPageErosionRates = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.dgvErosion = new System.Windows.Forms.DataGridView();
            this.tabPageCoreDefinitions = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.grbSedCoreDef = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grbBedProperties = new System.Windows.Forms.GroupBox();
            this.dgvCore0 = new System.Windows.Forms.DataGridView();
            this.grbSedFlume = new System.Windows.Forms.GroupBox();
            this.dgvCore1 = new System.Windows.Forms.DataGridView();
            this.panel6 = new System.Windows.Forms.Panel();
            this.txtNorthing = new System.Windows.Forms.TextBox();
            this.btnExport = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.txtEasting = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tbxCoreCnt = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.nudCoreIdx = new System.Windows.Forms.NumericUpDown();
            this.cbxCore = new System.Windows.Forms.ComboBox();
            this.txtCore_BedDensity = new System.Windows.Forms.TextBox();
            this.txtCore_WCDensity = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtnSedCore = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tabPageCoreAssignment = new System.Windows.Forms.TabPage();
            this.chkVarBed = new System.Windows.Forms.CheckBox();
            this.txtDefaultCore = new System.Windows.Forms.TextBox();
            this.grbCoreIC = new System.Windows.Forms.GroupBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.tbxDSM = new System.Windows.Forms.TextBox();
            this.lblCore1 = new System.Windows.Forms.Label();
            this.lblCore0 = new System.Windows.Forms.Label();
            this.rbnCoreIC2 = new System.Windows.Forms.RadioButton();
            this.rbnCoreIC1 = new System.Windows.Forms.RadioButton();
            this.label21 = new System.Windows.Forms.Label();
            this.tabPageWaveOptions = new System.Windows.Forms.TabPage();
            this.chkEQ = new System.Windows.Forms.CheckBox();
            this.chkToxics = new System.Windows.Forms.CheckBox();
            this.cbxWave = new System.Windows.Forms.ComboBox();
            this.label59 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.tabPageMiscellaneous = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.gridSizes = new System.Windows.Forms.DataGridView();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.txtTauConst = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chkTauConst = new System.Windows.Forms.CheckBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.txtSkinFiction = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkSkinFiction = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslDescription = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.errSed = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolTipSedZLJ = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1.SuspendLayout();
            this.tabSEDZLJ.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.grbErateOpt.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageSedProperties.SuspendLayout();
            this.groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSed)).BeginInit();
            this.groupBox11.SuspendLayout();
            this.tabPageSediment_Bed.SuspendLayout();
            this.grbSedBed.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.grbSedbedErosion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSed1)).BeginInit();
            this.tabPageErosionRates.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvErosion)).BeginInit();
            this.tabPageCoreDefinitions.SuspendLayout();
            this.panel4.SuspendLayout();
            this.grbSedCoreDef.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grbBedProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCore0)).BeginInit();
            this.grbSedFlume.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCore1)).BeginInit();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCoreIdx)).BeginInit();
            this.panel3.SuspendLayout();
            this.tabPageCoreAssignment.SuspendLayout();
            this.grbCoreIC.SuspendLayout();
            this.tabPageWaveOptions.SuspendLayout();
            this.tabPageMiscellaneous.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSizes)).BeginInit();
            this.groupBox13.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label25);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtNSXD);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtKB);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(932, 82);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Major Settings";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(169, 22);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(195, 23);
            this.label25.TabIndex = 8;
            this.label25.Text = "# Sediment Bed Layers:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(242, 59);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(466, 14);
            this.label4.TabIndex = 12;
            this.label4.Text = "Warning!  Changing these may cause loss of current initial and boundary conditions" +
    "";
            // 
            // txtNSXD
            // 
            this.txtNSXD.Location = new System.Drawing.Point(653, 22);
            this.txtNSXD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNSXD.Name = "txtNSXD";
            this.txtNSXD.Size = new System.Drawing.Size(55, 23);
            this.txtNSXD.TabIndex = 11;
            this.txtNSXD.Text = "0";
            this.txtNSXD.TextChanged += new System.EventHandler(this.txtNSXD_TextChanged);
            this.txtNSXD.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNSXD_KeyDown);
            this.txtNSXD.Leave += new System.EventHandler(this.txtNSXD_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(451, 22);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(195, 23);
            this.label2.TabIndex = 10;
            this.label2.Text = "# Sediment Classes:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtKB
            // 
            this.txtKB.Location = new System.Drawing.Point(371, 22);
            this.txtKB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKB.Name = "txtKB";
            this.txtKB.Size = new System.Drawing.Size(55, 23);
            this.txtKB.TabIndex = 9;
            this.txtKB.Text = "0";
            this.txtKB.TextChanged += new System.EventHandler(this.txtKB_TextChanged);
            this.txtKB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtKB_KeyDown);
            this.txtKB.Leave += new System.EventHandler(this.txtKB_Leave);
            // 
            // tabSEDZLJ
            // 
            this.tabSEDZLJ.Controls.Add(this.tabPageGeneral);
            this.tabSEDZLJ.Controls.Add(this.tabPageSedProperties);
            this.tabSEDZLJ.Controls.Add(this.tabPageSediment_Bed);
            this.tabSEDZLJ.Controls.Add(this.tabPageErosionRates);
            this.tabSEDZLJ.Controls.Add(this.tabPageCoreDefinitions);
            this.tabSEDZLJ.Controls.Add(this.tabPageCoreAssignment);
            this.tabSEDZLJ.Controls.Add(this.tabPageWaveOptions);
            this.tabSEDZLJ.Controls.Add(this.tabPageMiscellaneous);
            this.tabSEDZLJ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSEDZLJ.Location = new System.Drawing.Point(0, 0);
            this.tabSEDZLJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabSEDZLJ.Name = "tabSEDZLJ";
            this.tabSEDZLJ.SelectedIndex = 0;
            this.tabSEDZLJ.Size = new System.Drawing.Size(932, 493);
            this.tabSEDZLJ.TabIndex = 1;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.grbErateOpt);
            this.tabPageGeneral.Controls.Add(this.groupBox9);
            this.tabPageGeneral.Controls.Add(this.groupBox3);
            this.tabPageGeneral.Controls.Add(this.groupBox4);
            this.tabPageGeneral.Controls.Add(this.groupBox2);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabPageGeneral.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageGeneral.Size = new System.Drawing.Size(924, 465);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // grbErateOpt
            // 
            this.grbErateOpt.Controls.Add(this.label13);
            this.grbErateOpt.Controls.Add(this.btnAssignIC);
            this.grbErateOpt.Controls.Add(this.rbnERateEq3);
            this.grbErateOpt.Controls.Add(this.rbnERateEq2);
            this.grbErateOpt.Controls.Add(this.rbnERateTable);
            this.grbErateOpt.Location = new System.Drawing.Point(9, 212);
            this.grbErateOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbErateOpt.Name = "grbErateOpt";
            this.grbErateOpt.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbErateOpt.Size = new System.Drawing.Size(581, 114);
            this.grbErateOpt.TabIndex = 1;
            this.grbErateOpt.TabStop = false;
            this.grbErateOpt.Text = "Erosion Rate Options";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(153, 89);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(207, 15);
            this.label13.TabIndex = 6;
            this.label13.Text = " SEDB, BEDLAY, BEDBDN and BEDDDN";
            // 
            // btnAssignIC
            // 
            this.btnAssignIC.Enabled = false;
            this.btnAssignIC.Location = new System.Drawing.Point(439, 81);
            this.btnAssignIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAssignIC.Name = "btnAssignIC";
            this.btnAssignIC.Size = new System.Drawing.Size(105, 27);
            this.btnAssignIC.TabIndex = 7;
            this.btnAssignIC.Text = "Assign Bed IC";
            this.btnAssignIC.UseVisualStyleBackColor = true;
            this.btnAssignIC.Click += new System.EventHandler(this.btnAssignIC_Click);
            // 
            // rbnERateEq3
            // 
            this.rbnERateEq3.AutoEllipsis = true;
            this.rbnERateEq3.Location = new System.Drawing.Point(8, 67);
            this.rbnERateEq3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnERateEq3.Name = "rbnERateEq3";
            this.rbnERateEq3.Size = new System.Drawing.Size(398, 22);
            this.rbnERateEq3.TabIndex = 5;
            this.rbnERateEq3.Text = "Equation (E= A*Tau^n) and Bed Properties Using";
            this.rbnERateEq3.UseVisualStyleBackColor = true;
            this.rbnERateEq3.CheckedChanged += new System.EventHandler(this.rbnERateEq3_CheckedChanged);
            this.rbnERateEq3.Click += new System.EventHandler(this.rbnERateEq3_Click);
            // 
            // rbnERateEq2
            // 
            this.rbnERateEq2.AccessibleRole = System.Windows.Forms.AccessibleRole.IpAddress;
            this.rbnERateEq2.AutoSize = true;
            this.rbnERateEq2.Location = new System.Drawing.Point(8, 44);
            this.rbnERateEq2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnERateEq2.Name = "rbnERateEq2";
            this.rbnERateEq2.Size = new System.Drawing.Size(307, 19);
            this.rbnERateEq2.TabIndex = 4;
            this.rbnERateEq2.Text = "Equation (E= A*Tau^n) and Bed Properties by Core ID";
            this.rbnERateEq2.UseVisualStyleBackColor = true;
            this.rbnERateEq2.Click += new System.EventHandler(this.rbnERateEq2_Click);
            // 
            // rbnERateTable
            // 
            this.rbnERateTable.AutoSize = true;
            this.rbnERateTable.Checked = true;
            this.rbnERateTable.Location = new System.Drawing.Point(8, 22);
            this.rbnERateTable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnERateTable.Name = "rbnERateTable";
            this.rbnERateTable.Size = new System.Drawing.Size(256, 19);
            this.rbnERateTable.TabIndex = 3;
            this.rbnERateTable.TabStop = true;
            this.rbnERateTable.Text = "Lookup Table and Bed Properties by Core ID";
            this.rbnERateTable.UseVisualStyleBackColor = true;
            this.rbnERateTable.Click += new System.EventHandler(this.rbnERateTable_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.btnBedMap);
            this.groupBox9.Controls.Add(this.chkBedMap);
            this.groupBox9.Location = new System.Drawing.Point(9, 388);
            this.groupBox9.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox9.Size = new System.Drawing.Size(912, 50);
            this.groupBox9.TabIndex = 4;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Hard Bottom Option";
            // 
            // btnBedMap
            // 
            this.btnBedMap.Location = new System.Drawing.Point(684, 17);
            this.btnBedMap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBedMap.Name = "btnBedMap";
            this.btnBedMap.Size = new System.Drawing.Size(86, 27);
            this.btnBedMap.TabIndex = 4;
            this.btnBedMap.Text = "Assign";
            this.btnBedMap.UseVisualStyleBackColor = true;
            this.btnBedMap.Click += new System.EventHandler(this.cmdBedMap_Click);
            // 
            // chkBedMap
            // 
            this.chkBedMap.Location = new System.Drawing.Point(88, 18);
            this.chkBedMap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBedMap.Name = "chkBedMap";
            this.chkBedMap.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkBedMap.Size = new System.Drawing.Size(586, 23);
            this.chkBedMap.TabIndex = 3;
            this.chkBedMap.Text = "Use Cell by Cell Hard Bottom Assignment using BEDMAP.INP";
            this.chkBedMap.UseVisualStyleBackColor = true;
            this.chkBedMap.CheckedChanged += new System.EventHandler(this.chkBedMap_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkDebug);
            this.groupBox3.Controls.Add(this.chkHotstart);
            this.groupBox3.Location = new System.Drawing.Point(9, 332);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(912, 50);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Other Options";
            // 
            // chkDebug
            // 
            this.chkDebug.AutoSize = true;
            this.chkDebug.Location = new System.Drawing.Point(279, 21);
            this.chkDebug.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkDebug.Name = "chkDebug";
            this.chkDebug.Size = new System.Drawing.Size(118, 19);
            this.chkDebug.TabIndex = 1;
            this.chkDebug.Text = "Write Diagnostics";
            this.chkDebug.UseVisualStyleBackColor = true;
            // 
            // chkHotstart
            // 
            this.chkHotstart.AutoSize = true;
            this.chkHotstart.Location = new System.Drawing.Point(88, 21);
            this.chkHotstart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkHotstart.Name = "chkHotstart";
            this.chkHotstart.Size = new System.Drawing.Size(112, 19);
            this.chkHotstart.TabIndex = 0;
            this.chkHotstart.Text = "Use Hotstart File";
            this.chkHotstart.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnFldERate);
            this.groupBox4.Controls.Add(this.cbxFldERate);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Location = new System.Drawing.Point(612, 212);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(309, 114);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Temporally Varying Erosion Rate Parameters";
            // 
            // btnFldERate
            // 
            this.btnFldERate.Enabled = false;
            this.btnFldERate.Location = new System.Drawing.Point(252, 43);
            this.btnFldERate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFldERate.Name = "btnFldERate";
            this.btnFldERate.Size = new System.Drawing.Size(46, 24);
            this.btnFldERate.TabIndex = 29;
            this.btnFldERate.Tag = "1";
            this.btnFldERate.Text = "Edit";
            this.btnFldERate.UseVisualStyleBackColor = true;
            this.btnFldERate.Click += new System.EventHandler(this.btnFldERate_Click);
            // 
            // cbxFldERate
            // 
            this.cbxFldERate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFldERate.FormattingEnabled = true;
            this.cbxFldERate.Items.AddRange(new object[] {
            "Not Used",
            "From ASCII File",
            "From Binary File"});
            this.cbxFldERate.Location = new System.Drawing.Point(89, 43);
            this.cbxFldERate.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFldERate.Name = "cbxFldERate";
            this.cbxFldERate.Size = new System.Drawing.Size(157, 23);
            this.cbxFldERate.TabIndex = 28;
            this.cbxFldERate.SelectedIndexChanged += new System.EventHandler(this.cbxFldERate_SelectedIndexChanged);
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(7, 43);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(76, 23);
            this.label22.TabIndex = 27;
            this.label22.Text = "Options:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtMaxThickness);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.chkActivate);
            this.groupBox2.Controls.Add(this.txtDepWCLimit);
            this.groupBox2.Controls.Add(this.chkAD);
            this.groupBox2.Controls.Add(this.txtStartSedTran);
            this.groupBox2.Controls.Add(this.txtSedStep);
            this.groupBox2.Controls.Add(this.txtMinHPUpdate);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.chkBedSlope);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.chkIMORPH);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(9, 9);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(906, 195);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Primary Computational Options";
            // 
            // txtMaxThickness
            // 
            this.txtMaxThickness.Location = new System.Drawing.Point(848, 108);
            this.txtMaxThickness.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxThickness.Name = "txtMaxThickness";
            this.txtMaxThickness.Size = new System.Drawing.Size(56, 23);
            this.txtMaxThickness.TabIndex = 17;
            this.txtMaxThickness.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtMaxThickness, "Will add new sediment bed depostion layer if > this thickness (if empty layer avai" +
        "lable)");
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(458, 108);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(385, 23);
            this.label23.TabIndex = 16;
            this.label23.Text = "Maximum Deposition Layer Thickness (m):";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkActivate
            // 
            this.chkActivate.BackColor = System.Drawing.Color.White;
            this.chkActivate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkActivate.Location = new System.Drawing.Point(499, 22);
            this.chkActivate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkActivate.Name = "chkActivate";
            this.chkActivate.Size = new System.Drawing.Size(406, 20);
            this.chkActivate.TabIndex = 4;
            this.chkActivate.Text = "Simulate Sediment Transport Using SEDZLJ Sub-Model";
            this.chkActivate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkActivate.UseVisualStyleBackColor = false;
            this.chkActivate.Visible = false;
            // 
            // txtDepWCLimit
            // 
            this.txtDepWCLimit.Location = new System.Drawing.Point(848, 76);
            this.txtDepWCLimit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDepWCLimit.Name = "txtDepWCLimit";
            this.txtDepWCLimit.Size = new System.Drawing.Size(56, 23);
            this.txtDepWCLimit.TabIndex = 11;
            this.txtDepWCLimit.Text = "1";
            this.toolTipSedZLJ.SetToolTip(this.txtDepWCLimit, "Maximum fraction of sediment in the bottom water layer allowed to deposit in a si" +
        "ngle time step (default = 1).");
            this.txtDepWCLimit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxGenSed2_KeyDown);
            this.txtDepWCLimit.Leave += new System.EventHandler(this.tbxGenSed2_Leave);
            // 
            // chkAD
            // 
            this.chkAD.AutoSize = true;
            this.chkAD.Location = new System.Drawing.Point(8, 70);
            this.chkAD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAD.Name = "chkAD";
            this.chkAD.Size = new System.Drawing.Size(327, 19);
            this.chkAD.TabIndex = 3;
            this.chkAD.Text = "Apply Anti-Diffusion to Vertical Sediment Concentrations";
            this.chkAD.UseVisualStyleBackColor = true;
            // 
            // txtStartSedTran
            // 
            this.txtStartSedTran.Location = new System.Drawing.Point(848, 48);
            this.txtStartSedTran.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtStartSedTran.Name = "txtStartSedTran";
            this.txtStartSedTran.Size = new System.Drawing.Size(56, 23);
            this.txtStartSedTran.TabIndex = 9;
            this.txtStartSedTran.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtStartSedTran, "Julian date to start sediment bed calculations.");
            // 
            // txtSedStep
            // 
            this.txtSedStep.Location = new System.Drawing.Point(848, 165);
            this.txtSedStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSedStep.Name = "txtSedStep";
            this.txtSedStep.Size = new System.Drawing.Size(56, 23);
            this.txtSedStep.TabIndex = 15;
            this.txtSedStep.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtSedStep, "Time interval to compute sediment-water interactions.");
            // 
            // txtMinHPUpdate
            // 
            this.txtMinHPUpdate.Location = new System.Drawing.Point(848, 136);
            this.txtMinHPUpdate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinHPUpdate.Name = "txtMinHPUpdate";
            this.txtMinHPUpdate.Size = new System.Drawing.Size(56, 23);
            this.txtMinHPUpdate.TabIndex = 13;
            this.txtMinHPUpdate.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtMinHPUpdate, "Zero bed shear when water depth is less than this value.");
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(462, 76);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(382, 23);
            this.label6.TabIndex = 10;
            this.label6.Text = "Deposition Limit of Water Column Sediments (0-1):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkBedSlope
            // 
            this.chkBedSlope.AutoSize = true;
            this.chkBedSlope.Location = new System.Drawing.Point(8, 45);
            this.chkBedSlope.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBedSlope.Name = "chkBedSlope";
            this.chkBedSlope.Size = new System.Drawing.Size(362, 19);
            this.chkBedSlope.TabIndex = 2;
            this.chkBedSlope.Text = "Account for Bed Slope Changes in the Erosion Rate Calculations";
            this.chkBedSlope.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(458, 165);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(385, 23);
            this.label3.TabIndex = 14;
            this.label3.Text = "Sediment Timestep (s):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(470, 48);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(373, 23);
            this.label5.TabIndex = 8;
            this.label5.Text = "Date/Time to Start Sediment Transport (days):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(458, 136);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(385, 23);
            this.label8.TabIndex = 12;
            this.label8.Text = "Minimum Water Depth for Shear Stress Updates (m):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkIMORPH
            // 
            this.chkIMORPH.AutoSize = true;
            this.chkIMORPH.Location = new System.Drawing.Point(8, 22);
            this.chkIMORPH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkIMORPH.Name = "chkIMORPH";
            this.chkIMORPH.Size = new System.Drawing.Size(361, 19);
            this.chkIMORPH.TabIndex = 1;
            this.chkIMORPH.Text = "Allow Bed Morphology Changes with Hydrodynamic Feedback ";
            this.chkIMORPH.UseVisualStyleBackColor = true;
            // 
            // tabPageSedProperties
            // 
            this.tabPageSedProperties.Controls.Add(this.groupBox10);
            this.tabPageSedProperties.Controls.Add(this.groupBox11);
            this.tabPageSedProperties.Location = new System.Drawing.Point(4, 24);
            this.tabPageSedProperties.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageSedProperties.Name = "tabPageSedProperties";
            this.tabPageSedProperties.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageSedProperties.Size = new System.Drawing.Size(924, 465);
            this.tabPageSedProperties.TabIndex = 2;
            this.tabPageSedProperties.Text = "Sediment Properties";
            this.tabPageSedProperties.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.dgvSed);
            this.groupBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox10.Location = new System.Drawing.Point(176, 9);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Size = new System.Drawing.Size(739, 447);
            this.groupBox10.TabIndex = 30;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Sediment Class Properties";
            // 
            // dgvSed
            // 
            this.dgvSed.AllowUserToAddRows = false;
            this.dgvSed.AllowUserToDeleteRows = false;
            this.dgvSed.AllowUserToResizeRows = false;
            this.dgvSed.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSed.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSed.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSed.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5,
            this.colThreshold});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSed.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSed.Location = new System.Drawing.Point(4, 19);
            this.dgvSed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvSed.Name = "dgvSed";
            this.dgvSed.RowHeadersVisible = false;
            this.dgvSed.RowHeadersWidth = 51;
            this.dgvSed.Size = new System.Drawing.Size(731, 425);
            this.dgvSed.TabIndex = 0;
            this.toolTipSedZLJ.SetToolTip(this.dgvSed, "Settling Velocities: Enter value or -1 to compute by Cheng.");
            this.dgvSed.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSed_CellValueChanged);
            this.dgvSed.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvSed_KeyDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.FillWeight = 50F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Class";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 57;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.FillWeight = 120F;
            this.dataGridViewTextBoxColumn2.HeaderText = "Size (μm)";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 52;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.FillWeight = 50F;
            this.dataGridViewTextBoxColumn3.HeaderText = "Critical Shear Stress for Erosion (dynes/cm²)";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 90;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 166;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.FillWeight = 50F;
            this.dataGridViewTextBoxColumn4.HeaderText = "Critical Shear Stress for Suspension (dynes/cm²)";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 184;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.FillWeight = 80F;
            this.dataGridViewTextBoxColumn5.HeaderText = "Settling Velocity (cm/s)";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 128;
            // 
            // colThreshold
            // 
            this.colThreshold.FillWeight = 90F;
            this.colThreshold.HeaderText = "Transport Threshold (mg/L)";
            this.colThreshold.Name = "colThreshold";
            this.colThreshold.Width = 119;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.btnSedParams1);
            this.groupBox11.Controls.Add(this.btnSedParams0);
            this.groupBox11.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox11.Location = new System.Drawing.Point(9, 9);
            this.groupBox11.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Size = new System.Drawing.Size(167, 447);
            this.groupBox11.TabIndex = 29;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Sediment Information";
            // 
            // btnSedParams1
            // 
            this.btnSedParams1.Location = new System.Drawing.Point(20, 72);
            this.btnSedParams1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSedParams1.Name = "btnSedParams1";
            this.btnSedParams1.Size = new System.Drawing.Size(118, 27);
            this.btnSedParams1.TabIndex = 1;
            this.btnSedParams1.Text = "Initialize Values";
            this.btnSedParams1.UseVisualStyleBackColor = true;
            this.btnSedParams1.Click += new System.EventHandler(this.cmdSedParams1_Click);
            // 
            // btnSedParams0
            // 
            this.btnSedParams0.Location = new System.Drawing.Point(20, 28);
            this.btnSedParams0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSedParams0.Name = "btnSedParams0";
            this.btnSedParams0.Size = new System.Drawing.Size(119, 27);
            this.btnSedParams0.TabIndex = 0;
            this.btnSedParams0.Text = "Sediment Info";
            this.btnSedParams0.UseVisualStyleBackColor = true;
            this.btnSedParams0.Click += new System.EventHandler(this.cmdSedParams0_Click);
            // 
            // tabPageSediment_Bed
            // 
            this.tabPageSediment_Bed.Controls.Add(this.grbSedBed);
            this.tabPageSediment_Bed.Location = new System.Drawing.Point(4, 24);
            this.tabPageSediment_Bed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageSediment_Bed.Name = "tabPageSediment_Bed";
            this.tabPageSediment_Bed.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageSediment_Bed.Size = new System.Drawing.Size(932, 473);
            this.tabPageSediment_Bed.TabIndex = 1;
            this.tabPageSediment_Bed.Text = "Sediment Bed";
            this.tabPageSediment_Bed.UseVisualStyleBackColor = true;
            // 
            // grbSedBed
            // 
            this.grbSedBed.Controls.Add(this.groupBox5);
            this.grbSedBed.Controls.Add(this.groupBox8);
            this.grbSedBed.Controls.Add(this.grbSedbedErosion);
            this.grbSedBed.Controls.Add(this.tbxShearCats);
            this.grbSedBed.Controls.Add(this.lblShearCats);
            this.grbSedBed.Controls.Add(this.txtMaxLayerThickness);
            this.grbSedBed.Controls.Add(this.lblMaxLayerThickness);
            this.grbSedBed.Controls.Add(this.txtLayerActive);
            this.grbSedBed.Controls.Add(this.label7);
            this.grbSedBed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbSedBed.Location = new System.Drawing.Point(9, 9);
            this.grbSedBed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbSedBed.Name = "grbSedBed";
            this.grbSedBed.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbSedBed.Size = new System.Drawing.Size(914, 455);
            this.grbSedBed.TabIndex = 1;
            this.grbSedBed.TabStop = false;
            this.grbSedBed.Text = "Active && Deposited Sediment Bed Characteristics";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cbxBank);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.txtBanknPair);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Location = new System.Drawing.Point(10, 140);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(337, 122);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Bank Erosion";
            // 
            // cbxBank
            // 
            this.cbxBank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBank.FormattingEnabled = true;
            this.cbxBank.Items.AddRange(new object[] {
            "Disabled",
            "External Time Series",
            "Computed (Not Active)"});
            this.cbxBank.Location = new System.Drawing.Point(117, 22);
            this.cbxBank.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxBank.Name = "cbxBank";
            this.cbxBank.Size = new System.Drawing.Size(213, 23);
            this.cbxBank.TabIndex = 0;
            this.cbxBank.SelectedIndexChanged += new System.EventHandler(this.cbxBank_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(93, 84);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(164, 23);
            this.label11.TabIndex = 3;
            this.label11.Text = "# of Time Series:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBanknPair
            // 
            this.txtBanknPair.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBanknPair.Location = new System.Drawing.Point(265, 54);
            this.txtBanknPair.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBanknPair.Name = "txtBanknPair";
            this.txtBanknPair.ReadOnly = true;
            this.txtBanknPair.Size = new System.Drawing.Size(63, 23);
            this.txtBanknPair.TabIndex = 2;
            this.txtBanknPair.Text = "0";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(83, 54);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(175, 23);
            this.label9.TabIndex = 1;
            this.label9.Text = "# of Bank/Channel Pairs:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.txtSED214);
            this.groupBox8.Controls.Add(this.label17);
            this.groupBox8.Controls.Add(this.chkBLBCs);
            this.groupBox8.Controls.Add(this.chkBedload);
            this.groupBox8.Location = new System.Drawing.Point(10, 302);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Size = new System.Drawing.Size(337, 114);
            this.groupBox8.TabIndex = 18;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Bedload Options";
            // 
            // txtSED214
            // 
            this.txtSED214.Location = new System.Drawing.Point(265, 48);
            this.txtSED214.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSED214.Name = "txtSED214";
            this.txtSED214.Size = new System.Drawing.Size(63, 23);
            this.txtSED214.TabIndex = 2;
            this.txtSED214.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtSED214, "The grainsize to allow bedload and switch between Krones and Gessler probability " +
        "of deposition.");
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(7, 48);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(255, 23);
            this.label17.TabIndex = 1;
            this.label17.Text = "Bedload Grainsize Cutoff (μm):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkBLBCs
            // 
            this.chkBLBCs.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBLBCs.Location = new System.Drawing.Point(10, 78);
            this.chkBLBCs.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBLBCs.Name = "chkBLBCs";
            this.chkBLBCs.Size = new System.Drawing.Size(318, 20);
            this.chkBLBCs.TabIndex = 3;
            this.chkBLBCs.Text = "Allow Bedload to Exit Domain at BCs";
            this.chkBLBCs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipSedZLJ.SetToolTip(this.chkBLBCs, "Removes bedload accumulation at boundary conditions.");
            this.chkBLBCs.UseVisualStyleBackColor = true;
            // 
            // chkBedload
            // 
            this.chkBedload.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBedload.Location = new System.Drawing.Point(23, 22);
            this.chkBedload.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBedload.Name = "chkBedload";
            this.chkBedload.Size = new System.Drawing.Size(306, 20);
            this.chkBedload.TabIndex = 0;
            this.chkBedload.Text = "Compute Bedload for Coarser Classes";
            this.chkBedload.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipSedZLJ.SetToolTip(this.chkBedload, "Compute bedload for sediment sizes > 200 um");
            this.chkBedload.UseVisualStyleBackColor = true;
            // 
            // grbSedbedErosion
            // 
            this.grbSedbedErosion.Controls.Add(this.dgvSed1);
            this.grbSedbedErosion.Controls.Add(this.tbxSED203);
            this.grbSedbedErosion.Controls.Add(this.label12);
            this.grbSedbedErosion.Location = new System.Drawing.Point(410, 52);
            this.grbSedbedErosion.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbSedbedErosion.Name = "grbSedbedErosion";
            this.grbSedbedErosion.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbSedbedErosion.Size = new System.Drawing.Size(469, 365);
            this.grbSedbedErosion.TabIndex = 20;
            this.grbSedbedErosion.TabStop = false;
            this.grbSedbedErosion.Text = "Sediment Erosion Characteristics";
            // 
            // dgvSed1
            // 
            this.dgvSed1.AllowUserToAddRows = false;
            this.dgvSed1.AllowUserToDeleteRows = false;
            this.dgvSed1.AllowUserToResizeRows = false;
            this.dgvSed1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSed1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvSed1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colClass,
            this.colSize,
            this.colErosion});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSed1.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvSed1.Location = new System.Drawing.Point(14, 54);
            this.dgvSed1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvSed1.Name = "dgvSed1";
            this.dgvSed1.RowHeadersVisible = false;
            this.dgvSed1.RowHeadersWidth = 51;
            this.dgvSed1.Size = new System.Drawing.Size(444, 287);
            this.dgvSed1.TabIndex = 3;
            this.dgvSed1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSed1_CellValueChanged);
            this.dgvSed1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvSed1_KeyDown);
            // 
            // colClass
            // 
            this.colClass.HeaderText = "Class";
            this.colClass.MinimumWidth = 6;
            this.colClass.Name = "colClass";
            this.colClass.Visible = false;
            this.colClass.Width = 60;
            // 
            // colSize
            // 
            this.colSize.HeaderText = "Size (μm)";
            this.colSize.MinimumWidth = 6;
            this.colSize.Name = "colSize";
            this.colSize.Width = 75;
            // 
            // colErosion
            // 
            this.colErosion.HeaderText = "Critical Shear Stress for Erosion (dynes/cm²)";
            this.colErosion.MinimumWidth = 6;
            this.colErosion.Name = "colErosion";
            this.colErosion.Width = 238;
            // 
            // tbxSED203
            // 
            this.tbxSED203.Location = new System.Drawing.Point(371, 22);
            this.tbxSED203.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxSED203.Name = "tbxSED203";
            this.tbxSED203.Size = new System.Drawing.Size(46, 23);
            this.tbxSED203.TabIndex = 2;
            this.tbxSED203.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.tbxSED203, "Controls erosion/deposition calculations.  Water column transport is always acti" +
        "ve.");
            this.tbxSED203.TextChanged += new System.EventHandler(this.tbxSED203_TextChanged);
            this.tbxSED203.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxSED203_KeyDown);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(14, 22);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(350, 23);
            this.label12.TabIndex = 1;
            this.label12.Text = "Number of Sediment Size Categories:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxShearCats
            // 
            this.tbxShearCats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.tbxShearCats.Location = new System.Drawing.Point(780, 22);
            this.tbxShearCats.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxShearCats.Name = "tbxShearCats";
            this.tbxShearCats.Size = new System.Drawing.Size(46, 20);
            this.tbxShearCats.TabIndex = 2;
            this.tbxShearCats.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.tbxShearCats, "Controls erosion/deposition calculations.  Water column transport is always acti" +
        "ve.");
            this.tbxShearCats.TextChanged += new System.EventHandler(this.tbxSED204_TextChanged);
            // 
            // lblShearCats
            // 
            this.lblShearCats.Location = new System.Drawing.Point(159, 22);
            this.lblShearCats.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblShearCats.Name = "lblShearCats";
            this.lblShearCats.Size = new System.Drawing.Size(615, 23);
            this.lblShearCats.TabIndex = 1;
            this.lblShearCats.Text = "Number of Shear Stress Categories to Calculate Erosion Rates:";
            this.lblShearCats.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLayerActive
            // 
            this.txtLayerActive.Location = new System.Drawing.Point(290, 75);
            this.txtLayerActive.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLayerActive.Name = "txtLayerActive";
            this.txtLayerActive.Size = new System.Drawing.Size(56, 23);
            this.txtLayerActive.TabIndex = 4;
            this.txtLayerActive.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtLayerActive, "A dimensionless multiplier for the active layer thickness.");
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(7, 75);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(285, 23);
            this.label7.TabIndex = 3;
            this.label7.Text = "Active Layer Thickness Multiplier:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxLayerThickness
            // 
            this.txtMaxLayerThickness.Location = new System.Drawing.Point(290, 104);
            this.txtMaxLayerThickness.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxLayerThickness.Name = "txtMaxLayerThickness";
            this.txtMaxLayerThickness.Size = new System.Drawing.Size(56, 23);
            this.txtMaxLayerThickness.TabIndex = 5;
            this.txtMaxLayerThickness.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtMaxLayerThickness, "Maximum sediment bed layer thickness.  Use 0 for no limit.");
            // 
            // lblMaxLayerThickness
            // 
            this.lblMaxLayerThickness.Location = new System.Drawing.Point(7, 104);
            this.lblMaxLayerThickness.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMaxLayerThickness.Name = "lblMaxLayerThickness";
            this.lblMaxLayerThickness.Size = new System.Drawing.Size(285, 23);
            this.lblMaxLayerThickness.TabIndex = 7;
            this.lblMaxLayerThickness.Text = "Maximum Layer Thickness (cm):";
            this.lblMaxLayerThickness.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageErosionRates
            // 
            this.tabPageErosionRates.Controls.Add(this.groupBox6);
            this.tabPageErosionRates.Location = new System.Drawing.Point(4, 24);
            this.tabPageErosionRates.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageErosionRates.Name = "tabPageErosionRates";
            this.tabPageErosionRates.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageErosionRates.Size = new System.Drawing.Size(932, 473);
            this.tabPageErosionRates.TabIndex = 3;
            this.tabPageErosionRates.Text = "Erosion Rates";
            this.tabPageErosionRates.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.dgvErosion);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Location = new System.Drawing.Point(9, 9);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox6.Size = new System.Drawing.Size(914, 455);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Erosion Rate Matrix (cm/s) for Active && Deposited Sediment Bed";
            // 
            // dgvErosion
            // 
            this.dgvErosion.AllowUserToAddRows = false;
            this.dgvErosion.AllowUserToDeleteRows = false;
            this.dgvErosion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvErosion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvErosion.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgvErosion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvErosion.Location = new System.Drawing.Point(6, 22);
            this.dgvErosion.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvErosion.Name = "dgvErosion";
            this.dgvErosion.RowHeadersWidth = 51;
            this.dgvErosion.Size = new System.Drawing.Size(902, 427);
            this.dgvErosion.TabIndex = 0;
            this.dgvErosion.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvErosion_CellLeave);
            this.dgvErosion.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvErosion_CellPainting);
            this.dgvErosion.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvErosion_KeyDown);
            // 
            // tabPageCoreDefinitions
            // 
            this.tabPageCoreDefinitions.Controls.Add(this.panel4);
            this.tabPageCoreDefinitions.Controls.Add(this.panel3);
            this.tabPageCoreDefinitions.Location = new System.Drawing.Point(4, 24);
            this.tabPageCoreDefinitions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageCoreDefinitions.Name = "tabPageCoreDefinitions";
            this.tabPageCoreDefinitions.Size = new System.Drawing.Size(932, 473);
            this.tabPageCoreDefinitions.TabIndex = 4;
            this.tabPageCoreDefinitions.Text = "Core Definitions";
            this.tabPageCoreDefinitions.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.grbSedCoreDef);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 35);
            this.panel4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(932, 438);
            this.panel4.TabIndex = 15;
            // 
            // grbSedCoreDef
            // 
            this.grbSedCoreDef.Controls.Add(this.splitContainer1);
            this.grbSedCoreDef.Controls.Add(this.panel6);
            this.grbSedCoreDef.Controls.Add(this.panel5);
            this.grbSedCoreDef.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbSedCoreDef.Location = new System.Drawing.Point(0, 0);
            this.grbSedCoreDef.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbSedCoreDef.Name = "grbSedCoreDef";
            this.grbSedCoreDef.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbSedCoreDef.Size = new System.Drawing.Size(932, 438);
            this.grbSedCoreDef.TabIndex = 14;
            this.grbSedCoreDef.TabStop = false;
            this.grbSedCoreDef.Text = "Sediment Bed Characteristics";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(4, 61);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.grbBedProperties);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.grbSedFlume);
            this.splitContainer1.Size = new System.Drawing.Size(924, 337);
            this.splitContainer1.SplitterDistance = 148;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 20;
            // 
            // grbBedProperties
            // 
            this.grbBedProperties.Controls.Add(this.dgvCore0);
            this.grbBedProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbBedProperties.Location = new System.Drawing.Point(0, 0);
            this.grbBedProperties.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbBedProperties.Name = "grbBedProperties";
            this.grbBedProperties.Padding = new System.Windows.Forms.Padding(6);
            this.grbBedProperties.Size = new System.Drawing.Size(924, 148);
            this.grbBedProperties.TabIndex = 48;
            this.grbBedProperties.TabStop = false;
            this.grbBedProperties.Text = "Bed Layer Properties and Grain Size Distribution";
            // 
            // dgvCore0
            // 
            this.dgvCore0.AllowUserToAddRows = false;
            this.dgvCore0.AllowUserToDeleteRows = false;
            this.dgvCore0.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCore0.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCore0.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgvCore0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCore0.EnableHeadersVisualStyles = false;
            this.dgvCore0.Location = new System.Drawing.Point(6, 22);
            this.dgvCore0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvCore0.Name = "dgvCore0";
            this.dgvCore0.RowHeadersVisible = false;
            this.dgvCore0.RowHeadersWidth = 51;
            this.dgvCore0.Size = new System.Drawing.Size(912, 120);
            this.dgvCore0.TabIndex = 1;
            this.dgvCore0.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvCore0_CellFormatting);
            this.dgvCore0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvCore0_KeyDown);
            // 
            // grbSedFlume
            // 
            this.grbSedFlume.Controls.Add(this.dgvCore1);
            this.grbSedFlume.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbSedFlume.Location = new System.Drawing.Point(0, 0);
            this.grbSedFlume.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbSedFlume.Name = "grbSedFlume";
            this.grbSedFlume.Padding = new System.Windows.Forms.Padding(6);
            this.grbSedFlume.Size = new System.Drawing.Size(924, 184);
            this.grbSedFlume.TabIndex = 50;
            this.grbSedFlume.TabStop = false;
            this.grbSedFlume.Text = "SEDFlume Measured Erosion Rates";
            // 
            // dgvCore1
            // 
            this.dgvCore1.AllowUserToAddRows = false;
            this.dgvCore1.AllowUserToDeleteRows = false;
            this.dgvCore1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCore1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCore1.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgvCore1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCore1.Location = new System.Drawing.Point(6, 22);
            this.dgvCore1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvCore1.Name = "dgvCore1";
            this.dgvCore1.RowHeadersVisible = false;
            this.dgvCore1.RowHeadersWidth = 51;
            this.dgvCore1.Size = new System.Drawing.Size(912, 156);
            this.dgvCore1.TabIndex = 2;
            this.toolTipSedZLJ.SetToolTip(this.dgvCore1, "Shears are in dynes/cm2.  Erosion Rates are in cm/s.");
            this.dgvCore1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCore1_CellValueChanged);
            this.dgvCore1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvCore1_KeyDown);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.txtNorthing);
            this.panel6.Controls.Add(this.btnExport);
            this.panel6.Controls.Add(this.label18);
            this.panel6.Controls.Add(this.label19);
            this.panel6.Controls.Add(this.txtEasting);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(4, 398);
            this.panel6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(924, 37);
            this.panel6.TabIndex = 30;
            // 
            // txtNorthing
            // 
            this.txtNorthing.Location = new System.Drawing.Point(441, 8);
            this.txtNorthing.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNorthing.Name = "txtNorthing";
            this.txtNorthing.Size = new System.Drawing.Size(114, 23);
            this.txtNorthing.TabIndex = 4;
            this.txtNorthing.Text = "0";
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(595, 7);
            this.btnExport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(142, 25);
            this.btnExport.TabIndex = 46;
            this.btnExport.Text = "&Export Core ID\'s";
            this.toolTipSedZLJ.SetToolTip(this.btnExport, "Export X, Y and Core ID\'s to label file.");
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(9, 8);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(147, 23);
            this.label18.TabIndex = 1;
            this.label18.Text = "Easting (meters):";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(279, 8);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(159, 23);
            this.label19.TabIndex = 3;
            this.label19.Text = "Northing (meters):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEasting
            // 
            this.txtEasting.Location = new System.Drawing.Point(159, 8);
            this.txtEasting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEasting.Name = "txtEasting";
            this.txtEasting.Size = new System.Drawing.Size(114, 23);
            this.txtEasting.TabIndex = 2;
            this.txtEasting.Text = "0";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.tbxCoreCnt);
            this.panel5.Controls.Add(this.label20);
            this.panel5.Controls.Add(this.nudCoreIdx);
            this.panel5.Controls.Add(this.cbxCore);
            this.panel5.Controls.Add(this.txtCore_BedDensity);
            this.panel5.Controls.Add(this.txtCore_WCDensity);
            this.panel5.Controls.Add(this.label15);
            this.panel5.Controls.Add(this.label14);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(4, 19);
            this.panel5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(924, 42);
            this.panel5.TabIndex = 13;
            // 
            // tbxCoreCnt
            // 
            this.tbxCoreCnt.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxCoreCnt.Location = new System.Drawing.Point(335, 9);
            this.tbxCoreCnt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxCoreCnt.Name = "tbxCoreCnt";
            this.tbxCoreCnt.ReadOnly = true;
            this.tbxCoreCnt.Size = new System.Drawing.Size(32, 23);
            this.tbxCoreCnt.TabIndex = 7;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(280, 8);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(36, 23);
            this.label20.TabIndex = 6;
            this.label20.Text = "/ #";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudCoreIdx
            // 
            this.nudCoreIdx.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudCoreIdx.Location = new System.Drawing.Point(232, 8);
            this.nudCoreIdx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudCoreIdx.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudCoreIdx.Name = "nudCoreIdx";
            this.nudCoreIdx.ReadOnly = true;
            this.nudCoreIdx.Size = new System.Drawing.Size(41, 23);
            this.nudCoreIdx.TabIndex = 5;
            this.nudCoreIdx.ValueChanged += new System.EventHandler(this.nudCoreIdx_ValueChanged);
            // 
            // cbxCore
            // 
            this.cbxCore.FormattingEnabled = true;
            this.cbxCore.Items.AddRange(new object[] {
            "Constant/Manual",
            "Van Rijn",
            "Engelund-Hansen",
            "Wu, Wang & Jia"});
            this.cbxCore.Location = new System.Drawing.Point(6, 8);
            this.cbxCore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCore.Name = "cbxCore";
            this.cbxCore.Size = new System.Drawing.Size(219, 23);
            this.cbxCore.TabIndex = 4;
            this.toolTipSedZLJ.SetToolTip(this.cbxCore, "Enter the name for this core and press Enter to update name");
            this.cbxCore.SelectedIndexChanged += new System.EventHandler(this.cbxCore_SelectedIndexChanged);
            this.cbxCore.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbxCore_KeyDown);
            // 
            // txtCore_BedDensity
            // 
            this.txtCore_BedDensity.Location = new System.Drawing.Point(816, 9);
            this.txtCore_BedDensity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCore_BedDensity.Name = "txtCore_BedDensity";
            this.txtCore_BedDensity.Size = new System.Drawing.Size(62, 23);
            this.txtCore_BedDensity.TabIndex = 11;
            this.txtCore_BedDensity.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtCore_BedDensity, "Sediment Density should be 1 to 4");
            // 
            // txtCore_WCDensity
            // 
            this.txtCore_WCDensity.Location = new System.Drawing.Point(542, 9);
            this.txtCore_WCDensity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCore_WCDensity.Name = "txtCore_WCDensity";
            this.txtCore_WCDensity.Size = new System.Drawing.Size(63, 23);
            this.txtCore_WCDensity.TabIndex = 9;
            this.txtCore_WCDensity.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtCore_WCDensity, "Water Density should be from 0.7 to 1.5");
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(634, 9);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(181, 23);
            this.label15.TabIndex = 10;
            this.label15.Text = "Sediment Density (g/cm³):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(376, 9);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(167, 23);
            this.label14.TabIndex = 8;
            this.label14.Text = "Water Density (g/cm³):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtnSedCore);
            this.panel3.Controls.Add(this.label16);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(932, 35);
            this.panel3.TabIndex = 13;
            // 
            // txtnSedCore
            // 
            this.txtnSedCore.Location = new System.Drawing.Point(236, 8);
            this.txtnSedCore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtnSedCore.Name = "txtnSedCore";
            this.txtnSedCore.Size = new System.Drawing.Size(55, 23);
            this.txtnSedCore.TabIndex = 13;
            this.txtnSedCore.Text = "0";
            this.txtnSedCore.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtnSedCore_KeyDown);
            this.txtnSedCore.Leave += new System.EventHandler(this.txtnSedCore_Leave);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(9, 8);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(219, 23);
            this.label16.TabIndex = 12;
            this.label16.Text = "Number of SEDFlume Cores:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageCoreAssignment
            // 
            this.tabPageCoreAssignment.Controls.Add(this.chkVarBed);
            this.tabPageCoreAssignment.Controls.Add(this.txtDefaultCore);
            this.tabPageCoreAssignment.Controls.Add(this.grbCoreIC);
            this.tabPageCoreAssignment.Controls.Add(this.label21);
            this.tabPageCoreAssignment.Location = new System.Drawing.Point(4, 24);
            this.tabPageCoreAssignment.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageCoreAssignment.Name = "tabPageCoreAssignment";
            this.tabPageCoreAssignment.Size = new System.Drawing.Size(932, 473);
            this.tabPageCoreAssignment.TabIndex = 5;
            this.tabPageCoreAssignment.Text = "Core Assignment";
            this.tabPageCoreAssignment.UseVisualStyleBackColor = true;
            // 
            // chkVarBed
            // 
            this.chkVarBed.AutoSize = true;
            this.chkVarBed.Location = new System.Drawing.Point(18, 23);
            this.chkVarBed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVarBed.Name = "chkVarBed";
            this.chkVarBed.Size = new System.Drawing.Size(261, 19);
            this.chkVarBed.TabIndex = 0;
            this.chkVarBed.Text = "Allow Core Definitions on a Cell by Cell Basis";
            this.chkVarBed.UseVisualStyleBackColor = true;
            this.chkVarBed.CheckedChanged += new System.EventHandler(this.chkVarBed_CheckedChanged);
            // 
            // txtDefaultCore
            // 
            this.txtDefaultCore.Location = new System.Drawing.Point(558, 21);
            this.txtDefaultCore.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDefaultCore.Name = "txtDefaultCore";
            this.txtDefaultCore.Size = new System.Drawing.Size(56, 23);
            this.txtDefaultCore.TabIndex = 2;
            this.txtDefaultCore.Text = "0";
            this.toolTipSedZLJ.SetToolTip(this.txtDefaultCore, "Used for Uniform Core option or cells whose core number falls outside the valid r" +
        "ange.");
            // 
            // grbCoreIC
            // 
            this.grbCoreIC.Controls.Add(this.btnApply);
            this.grbCoreIC.Controls.Add(this.btnBrowse);
            this.grbCoreIC.Controls.Add(this.tbxDSM);
            this.grbCoreIC.Controls.Add(this.lblCore1);
            this.grbCoreIC.Controls.Add(this.lblCore0);
            this.grbCoreIC.Controls.Add(this.rbnCoreIC2);
            this.grbCoreIC.Controls.Add(this.rbnCoreIC1);
            this.grbCoreIC.Location = new System.Drawing.Point(18, 60);
            this.grbCoreIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbCoreIC.Name = "grbCoreIC";
            this.grbCoreIC.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbCoreIC.Size = new System.Drawing.Size(886, 367);
            this.grbCoreIC.TabIndex = 3;
            this.grbCoreIC.TabStop = false;
            this.grbCoreIC.Text = "Spatially Varying Core Assignment";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(684, 186);
            this.btnApply.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(88, 27);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(684, 150);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(88, 27);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "&Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // tbxDSM
            // 
            this.tbxDSM.Location = new System.Drawing.Point(65, 120);
            this.tbxDSM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxDSM.Name = "tbxDSM";
            this.tbxDSM.Size = new System.Drawing.Size(705, 23);
            this.tbxDSM.TabIndex = 4;
            this.toolTipSedZLJ.SetToolTip(this.tbxDSM, "P2D based Digital Sediment Model (DSM) Coverage File");
            // 
            // lblCore1
            // 
            this.lblCore1.AutoSize = true;
            this.lblCore1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCore1.Location = new System.Drawing.Point(15, 91);
            this.lblCore1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCore1.Name = "lblCore1";
            this.lblCore1.Size = new System.Drawing.Size(510, 14);
            this.lblCore1.TabIndex = 3;
            this.lblCore1.Text = "If any cells are outside all of the polygons the cell will be assigned the Default" +
    " Core Number";
            // 
            // lblCore0
            // 
            this.lblCore0.AutoSize = true;
            this.lblCore0.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCore0.Location = new System.Drawing.Point(54, 72);
            this.lblCore0.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCore0.Name = "lblCore0";
            this.lblCore0.Size = new System.Drawing.Size(341, 14);
            this.lblCore0.TabIndex = 2;
            this.lblCore0.Text = "File can contain one or more polygons with Core Number IDs";
            // 
            // rbnCoreIC2
            // 
            this.rbnCoreIC2.AutoSize = true;
            this.rbnCoreIC2.Location = new System.Drawing.Point(19, 47);
            this.rbnCoreIC2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnCoreIC2.Name = "rbnCoreIC2";
            this.rbnCoreIC2.Size = new System.Drawing.Size(326, 19);
            this.rbnCoreIC2.TabIndex = 1;
            this.rbnCoreIC2.Text = "Assign Core Numbers using Polygons with ID\'s (e.g. P2D)";
            this.rbnCoreIC2.UseVisualStyleBackColor = true;
            this.rbnCoreIC2.CheckedChanged += new System.EventHandler(this.rbnCoreIC1_CheckedChanged);
            // 
            // rbnCoreIC1
            // 
            this.rbnCoreIC1.AutoSize = true;
            this.rbnCoreIC1.Checked = true;
            this.rbnCoreIC1.Location = new System.Drawing.Point(19, 22);
            this.rbnCoreIC1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnCoreIC1.Name = "rbnCoreIC1";
            this.rbnCoreIC1.Size = new System.Drawing.Size(430, 19);
            this.rbnCoreIC1.TabIndex = 0;
            this.rbnCoreIC1.TabStop = true;
            this.rbnCoreIC1.Text = "Nearest Neighbor Approach to Assign  Core Numbers using Core XY Settings";
            this.rbnCoreIC1.UseVisualStyleBackColor = true;
            this.rbnCoreIC1.CheckedChanged += new System.EventHandler(this.rbnCoreIC1_CheckedChanged);
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(315, 21);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(236, 23);
            this.label21.TabIndex = 1;
            this.label21.Text = "Default Core Number:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageWaveOptions
            // 
            this.tabPageWaveOptions.Controls.Add(this.chkEQ);
            this.tabPageWaveOptions.Controls.Add(this.chkToxics);
            this.tabPageWaveOptions.Controls.Add(this.cbxWave);
            this.tabPageWaveOptions.Controls.Add(this.label59);
            this.tabPageWaveOptions.Controls.Add(this.label61);
            this.tabPageWaveOptions.Location = new System.Drawing.Point(4, 24);
            this.tabPageWaveOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageWaveOptions.Name = "tabPageWaveOptions";
            this.tabPageWaveOptions.Size = new System.Drawing.Size(932, 473);
            this.tabPageWaveOptions.TabIndex = 6;
            this.tabPageWaveOptions.Text = "Wave Options";
            this.tabPageWaveOptions.UseVisualStyleBackColor = true;
            // 
            // chkEQ
            // 
            this.chkEQ.AutoSize = true;
            this.chkEQ.Location = new System.Drawing.Point(24, 144);
            this.chkEQ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEQ.Name = "chkEQ";
            this.chkEQ.Size = new System.Drawing.Size(174, 19);
            this.chkEQ.TabIndex = 4;
            this.chkEQ.Text = "Use Equilibrium Partitioning";
            this.chkEQ.UseVisualStyleBackColor = true;
            this.chkEQ.Visible = false;
            // 
            // chkToxics
            // 
            this.chkToxics.AutoSize = true;
            this.chkToxics.Location = new System.Drawing.Point(24, 118);
            this.chkToxics.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkToxics.Name = "chkToxics";
            this.chkToxics.Size = new System.Drawing.Size(214, 19);
            this.chkToxics.TabIndex = 3;
            this.chkToxics.Text = "Compute Contaminant Partitioning";
            this.chkToxics.UseVisualStyleBackColor = true;
            this.chkToxics.Visible = false;
            // 
            // cbxWave
            // 
            this.cbxWave.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWave.FormattingEnabled = true;
            this.cbxWave.Items.AddRange(new object[] {
            "No Wave Action",
            "Wind Wave (SEDZLJ)",
            "STWAVE Wave"});
            this.cbxWave.Location = new System.Drawing.Point(220, 35);
            this.cbxWave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWave.Name = "cbxWave";
            this.cbxWave.Size = new System.Drawing.Size(303, 23);
            this.cbxWave.TabIndex = 2;
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(4, 9);
            this.label59.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(243, 15);
            this.label59.TabIndex = 0;
            this.label59.Text = "SEDZLJ wave options impact bed shears only";
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(9, 35);
            this.label61.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(204, 23);
            this.label61.TabIndex = 1;
            this.label61.Text = "Wave Action Option:";
            this.label61.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageMiscellaneous
            // 
            this.tabPageMiscellaneous.Controls.Add(this.groupBox7);
            this.tabPageMiscellaneous.Controls.Add(this.groupBox13);
            this.tabPageMiscellaneous.Controls.Add(this.groupBox12);
            this.tabPageMiscellaneous.Location = new System.Drawing.Point(4, 24);
            this.tabPageMiscellaneous.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageMiscellaneous.Name = "tabPageMiscellaneous";
            this.tabPageMiscellaneous.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageMiscellaneous.Size = new System.Drawing.Size(932, 473);
            this.tabPageMiscellaneous.TabIndex = 7;
            this.tabPageMiscellaneous.Text = "Miscellaneous";
            this.tabPageMiscellaneous.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.gridSizes);
            this.groupBox7.Location = new System.Drawing.Point(518, 13);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox7.Size = new System.Drawing.Size(401, 246);
            this.groupBox7.TabIndex = 20;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Class Maximum Grain Size (μm) (Used for Computing D50 Only)";
            this.groupBox7.Visible = false;
            // 
            // gridSizes
            // 
            this.gridSizes.AllowUserToAddRows = false;
            this.gridSizes.AllowUserToDeleteRows = false;
            this.gridSizes.AllowUserToResizeRows = false;
            this.gridSizes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.gridSizes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSizes.Location = new System.Drawing.Point(19, 31);
            this.gridSizes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gridSizes.Name = "gridSizes";
            this.gridSizes.RowHeadersVisible = false;
            this.gridSizes.RowHeadersWidth = 51;
            this.gridSizes.Size = new System.Drawing.Size(349, 188);
            this.gridSizes.TabIndex = 27;
            this.gridSizes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridSizes_KeyDown);
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.txtTauConst);
            this.groupBox13.Controls.Add(this.label10);
            this.groupBox13.Controls.Add(this.chkTauConst);
            this.groupBox13.Location = new System.Drawing.Point(9, 143);
            this.groupBox13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Size = new System.Drawing.Size(503, 114);
            this.groupBox13.TabIndex = 19;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Use Constant Bed Shear Stress (Testing Only) ";
            // 
            // txtTauConst
            // 
            this.txtTauConst.Location = new System.Drawing.Point(432, 62);
            this.txtTauConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTauConst.Name = "txtTauConst";
            this.txtTauConst.Size = new System.Drawing.Size(63, 23);
            this.txtTauConst.TabIndex = 2;
            this.txtTauConst.Text = "0";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(13, 62);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(412, 23);
            this.label10.TabIndex = 1;
            this.label10.Text = "Constant Bed Shear Stress (Testing Only) (dynes/cm²):";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTauConst
            // 
            this.chkTauConst.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTauConst.Location = new System.Drawing.Point(119, 36);
            this.chkTauConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTauConst.Name = "chkTauConst";
            this.chkTauConst.Size = new System.Drawing.Size(377, 20);
            this.chkTauConst.TabIndex = 0;
            this.chkTauConst.Text = "Use Constant Bed Shear Stress";
            this.chkTauConst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTauConst.UseVisualStyleBackColor = true;
            this.chkTauConst.CheckedChanged += new System.EventHandler(this.chkTauConst_CheckedChanged);
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.txtSkinFiction);
            this.groupBox12.Controls.Add(this.label1);
            this.groupBox12.Controls.Add(this.chkSkinFiction);
            this.groupBox12.Location = new System.Drawing.Point(9, 13);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Size = new System.Drawing.Size(503, 114);
            this.groupBox12.TabIndex = 0;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Skin Friction Options";
            // 
            // txtSkinFiction
            // 
            this.txtSkinFiction.Location = new System.Drawing.Point(432, 60);
            this.txtSkinFiction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSkinFiction.Name = "txtSkinFiction";
            this.txtSkinFiction.Size = new System.Drawing.Size(63, 23);
            this.txtSkinFiction.TabIndex = 2;
            this.txtSkinFiction.Text = "0";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 60);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(415, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "User Specified Grainsize to Compute Skin Friction (μm):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSkinFiction
            // 
            this.chkSkinFiction.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSkinFiction.Location = new System.Drawing.Point(135, 36);
            this.chkSkinFiction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSkinFiction.Name = "chkSkinFiction";
            this.chkSkinFiction.Size = new System.Drawing.Size(360, 20);
            this.chkSkinFiction.TabIndex = 0;
            this.chkSkinFiction.Text = "Compute Skin Friction from D50";
            this.chkSkinFiction.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSkinFiction.UseVisualStyleBackColor = true;
            this.chkSkinFiction.CheckedChanged += new System.EventHandler(this.chkSkinFiction_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(749, 8);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(142, 27);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(558, 6);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(142, 27);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatusLabel,
            this.tsslStatus,
            this.tsslDescription,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(4, 621);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(932, 22);
            this.statusStrip1.TabIndex = 50;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatusLabel
            // 
            this.tsslStatusLabel.Name = "tsslStatusLabel";
            this.tsslStatusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // tsslStatus
            // 
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // tsslDescription
            // 
            this.tsslDescription.Name = "tsslDescription";
            this.tsslDescription.Size = new System.Drawing.Size(915, 17);
            this.tsslDescription.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 18);
            this.toolStripProgressBar1.Visible = false;
            // 
            // errSed
            // 
            this.errSed.ContainerControl = this;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 579);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(932, 42);
            this.panel1.TabIndex = 49;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tabSEDZLJ);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(4, 86);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(932, 493);
            this.panel2.TabIndex = 10;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.HeaderText = "Class";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.Visible = false;
            this.dataGridViewTextBoxColumn6.Width = 60;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.HeaderText = "Size (um)";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Width = 70;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.HeaderText = "Critical Shear Stress for Erosion (dynes/cm2)";
            this.dataGridViewTextBoxColumn8.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Width = 150;
            // 
            // frmSEDZLJInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 647);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox1);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimizeBox = false;
            this.Name = "frmSEDZLJInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "245104705";
            this.Text = "SEDZLJ Sediment and Sediment Bed Properties";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmSEDZLJInput_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_SedInput_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmSEDZLJInput_HelpRequested);
            this.Resize += new System.EventHandler(this.frmSEDZLJInput_Resize);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabSEDZLJ.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.grbErateOpt.ResumeLayout(false);
            this.grbErateOpt.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPageSedProperties.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSed)).EndInit();
            this.groupBox11.ResumeLayout(false);
            this.tabPageSediment_Bed.ResumeLayout(false);
            this.grbSedBed.ResumeLayout(false);
            this.grbSedBed.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.grbSedbedErosion.ResumeLayout(false);
            this.grbSedbedErosion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSed1)).EndInit();
            this.tabPageErosionRates.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvErosion)).EndInit();
            this.tabPageCoreDefinitions.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.grbSedCoreDef.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.grbBedProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCore0)).EndInit();
            this.grbSedFlume.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCore1)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCoreIdx)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabPageCoreAssignment.ResumeLayout(false);
            this.tabPageCoreAssignment.PerformLayout();
            this.grbCoreIC.ResumeLayout(false);
            this.grbCoreIC.PerformLayout();
            this.tabPageWaveOptions.ResumeLayout(false);
            this.tabPageWaveOptions.PerformLayout();
            this.tabPageMiscellaneous.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSizes)).EndInit();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
