using System;
using System.Drawing;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Padding = System.Windows.Forms.Padding;
using Size = System.Drawing.Size;

namespace EVRALIX.EE
{
    public partial class frmSEDZLJInput : frmBase
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSEDZLJInput));
            groupBox1 = new GroupBox();
            label25 = new Label();
            label4 = new Label();
            txtNSXD = new TextBox();
            label2 = new Label();
            txtKB = new TextBox();
            tabSEDZLJ = new TabControl();
            tabPageGeneral = new TabPage();
            grbErateOpt = new GroupBox();
            label13 = new Label();
            btnAssignIC = new Button();
            rbnERateEq3 = new RadioButton();
            rbnERateEq2 = new RadioButton();
            rbnERateTable = new RadioButton();
            groupBox9 = new GroupBox();
            btnBedMap = new Button();
            chkBedMap = new CheckBox();
            groupBox3 = new GroupBox();
            chkDebug = new CheckBox();
            chkHotstart = new CheckBox();
            groupBox4 = new GroupBox();
            btnFldERate = new Button();
            cbxFldERate = new ComboBox();
            label22 = new Label();
            groupBox2 = new GroupBox();
            txtMaxThickness = new TextBox();
            label23 = new Label();
            chkActivate = new CheckBox();
            txtDepWCLimit = new TextBox();
            chkAD = new CheckBox();
            txtStartSedTran = new TextBox();
            txtSedStep = new TextBox();
            txtMinHPUpdate = new TextBox();
            label6 = new Label();
            chkBedSlope = new CheckBox();
            label3 = new Label();
            label5 = new Label();
            label8 = new Label();
            chkIMORPH = new CheckBox();
            tabPageSedProperties = new TabPage();
            groupBox10 = new GroupBox();
            dgvSed = new DataGridView();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            colThreshold = new DataGridViewTextBoxColumn();
            groupBox11 = new GroupBox();
            btnSedParams1 = new Button();
            btnSedParams0 = new Button();
            tabPageSediment_Bed = new TabPage();
            grbSedBed = new GroupBox();
            groupBox5 = new GroupBox();
            cbxBank = new ComboBox();
            txtBanknSer = new TextBox();
            label11 = new Label();
            txtBanknPair = new TextBox();
            label9 = new Label();
            groupBox8 = new GroupBox();
            txtSED214 = new TextBox();
            label17 = new Label();
            chkBLBCs = new CheckBox();
            chkBedload = new CheckBox();
            grbSedbedErosion = new GroupBox();
            dgvSed1 = new DataGridView();
            colClass = new DataGridViewTextBoxColumn();
            colSize = new DataGridViewTextBoxColumn();
            colErosion = new DataGridViewTextBoxColumn();
            tbxSED203 = new TextBox();
            label12 = new Label();
            tbxShearCats = new TextBox();
            lblShearCats = new Label();
            txtLayerActive = new TextBox();
            label7 = new Label();
            tabPageErosionRates = new TabPage();
            groupBox6 = new GroupBox();
            dgvErosion = new DataGridView();
            tabPageCoreDefinitions = new TabPage();
            panel4 = new Panel();
            grbSedCoreDef = new GroupBox();
            splitContainer1 = new SplitContainer();
            grbBedProperties = new GroupBox();
            dgvCore0 = new DataGridView();
            grbSedFlume = new GroupBox();
            dgvCore1 = new DataGridView();
            panel6 = new Panel();
            txtNorthing = new TextBox();
            btnExport = new Button();
            label18 = new Label();
            label19 = new Label();
            txtEasting = new TextBox();
            panel5 = new Panel();
            tbxCoreCnt = new TextBox();
            label20 = new Label();
            nudCoreIdx = new NumericUpDown();
            cbxCore = new ComboBox();
            txtCore_BedDensity = new TextBox();
            txtCore_WCDensity = new TextBox();
            label15 = new Label();
            label14 = new Label();
            panel3 = new Panel();
            txtnSedCore = new TextBox();
            label16 = new Label();
            tabPageCoreAssignment = new TabPage();
            chkVarBed = new CheckBox();
            txtDefaultCore = new TextBox();
            grbCoreIC = new GroupBox();
            btnApply = new Button();
            btnBrowse = new Button();
            frameArmor = new GroupBox();
            rbnFormat1 = new RadioButton();
            rbnFormat0 = new RadioButton();
            tbxDSM = new TextBox();
            lblCore1 = new Label();
            lblCore0 = new Label();
            rbnCoreIC2 = new RadioButton();
            rbnCoreIC1 = new RadioButton();
            label21 = new Label();
            tabPageWaveOptions = new TabPage();
            chkEQ = new CheckBox();
            chkToxics = new CheckBox();
            cbxWave = new ComboBox();
            label59 = new Label();
            label61 = new Label();
            tabPageMiscellaneous = new TabPage();
            groupBox7 = new GroupBox();
            gridSizes = new DataGridView();
            groupBox13 = new GroupBox();
            txtTauConst = new TextBox();
            label10 = new Label();
            chkTauConst = new CheckBox();
            groupBox12 = new GroupBox();
            txtSkinFiction = new TextBox();
            label1 = new Label();
            chkSkinFiction = new CheckBox();
            btnCancel = new Button();
            btnOK = new Button();
            statusStrip1 = new StatusStrip();
            tsslStatusLabel = new ToolStripStatusLabel();
            tsslStatus = new ToolStripStatusLabel();
            tsslDescription = new ToolStripStatusLabel();
            toolStripProgressBar1 = new ToolStripProgressBar();
            errSed = new ErrorProvider(components);
            panel1 = new Panel();
            panel2 = new Panel();
            toolTipSedZLJ = new System.Windows.Forms.ToolTip(components);
            dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn8 = new DataGridViewTextBoxColumn();
            groupBox1.SuspendLayout();
            tabSEDZLJ.SuspendLayout();
            tabPageGeneral.SuspendLayout();
            grbErateOpt.SuspendLayout();
            groupBox9.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox2.SuspendLayout();
            tabPageSedProperties.SuspendLayout();
            groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSed).BeginInit();
            groupBox11.SuspendLayout();
            tabPageSediment_Bed.SuspendLayout();
            grbSedBed.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox8.SuspendLayout();
            grbSedbedErosion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSed1).BeginInit();
            tabPageErosionRates.SuspendLayout();
            groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvErosion).BeginInit();
            tabPageCoreDefinitions.SuspendLayout();
            panel4.SuspendLayout();
            grbSedCoreDef.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            grbBedProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvCore0).BeginInit();
            grbSedFlume.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvCore1).BeginInit();
            panel6.SuspendLayout();
            panel5.SuspendLayout();
            nudCoreIdx.BeginInit();
            panel3.SuspendLayout();
            tabPageCoreAssignment.SuspendLayout();
            grbCoreIC.SuspendLayout();
            frameArmor.SuspendLayout();
            tabPageWaveOptions.SuspendLayout();
            tabPageMiscellaneous.SuspendLayout();
            groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridSizes).BeginInit();
            groupBox13.SuspendLayout();
            groupBox12.SuspendLayout();
            statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errSed).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label25);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(txtNSXD);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(txtKB);
            groupBox1.Dock = DockStyle.Top;
            groupBox1.Location = new Point(0, 0);
            groupBox1.Margin = new Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 3, 4, 3);
            groupBox1.Size = new Size(940, 82);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Major Settings";
            // 
            // label25
            // 
            label25.Location = new Point(169, 22);
            label25.Margin = new Padding(4, 0, 4, 0);
            label25.Name = "label25";
            label25.Size = new Size(195, 23);
            label25.TabIndex = 8;
            label25.Text = "# Sediment Bed Layers:";
            label25.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            label4.Location = new Point(242, 59);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new Size(466, 14);
            label4.TabIndex = 12;
            label4.Text = "Warning!  Changing these may cause loss of current initial and boundary conditions";
            // 
            // txtNSXD
            // 
            txtNSXD.Location = new Point(653, 22);
            txtNSXD.Margin = new Padding(4, 3, 4, 3);
            txtNSXD.Name = "txtNSXD";
            txtNSXD.Size = new Size(55, 23);
            txtNSXD.TabIndex = 11;
            txtNSXD.Text = "0";
            txtNSXD.TextChanged += txtNSXD_TextChanged;
            txtNSXD.KeyDown += txtNSXD_KeyDown;
            txtNSXD.Leave += txtNSXD_Leave;
            // 
            // label2
            // 
            label2.Location = new Point(451, 22);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(195, 23);
            label2.TabIndex = 10;
            label2.Text = "# Sediment Classes:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtKB
            // 
            txtKB.Location = new Point(371, 22);
            txtKB.Margin = new Padding(4, 3, 4, 3);
            txtKB.Name = "txtKB";
            txtKB.Size = new Size(55, 23);
            txtKB.TabIndex = 9;
            txtKB.Text = "0";
            txtKB.TextChanged += txtKB_TextChanged;
            txtKB.KeyDown += txtKB_KeyDown;
            txtKB.Leave += txtKB_Leave;
            // 
            // tabSEDZLJ
            // 
            tabSEDZLJ.Controls.Add(tabPageGeneral);
            tabSEDZLJ.Controls.Add(tabPageSedProperties);
            tabSEDZLJ.Controls.Add(tabPageSediment_Bed);
            tabSEDZLJ.Controls.Add(tabPageErosionRates);
            tabSEDZLJ.Controls.Add(tabPageCoreDefinitions);
            tabSEDZLJ.Controls.Add(tabPageCoreAssignment);
            tabSEDZLJ.Controls.Add(tabPageWaveOptions);
            tabSEDZLJ.Controls.Add(tabPageMiscellaneous);
            tabSEDZLJ.Dock = DockStyle.Fill;
            tabSEDZLJ.Location = new Point(0, 0);
            tabSEDZLJ.Margin = new Padding(4, 3, 4, 3);
            tabSEDZLJ.Name = "tabSEDZLJ";
            tabSEDZLJ.SelectedIndex = 0;
            tabSEDZLJ.Size = new Size(940, 501);
            tabSEDZLJ.TabIndex = 1;
            // 
            // tabPageGeneral
            // 
            tabPageGeneral.Controls.Add(grbErateOpt);
            tabPageGeneral.Controls.Add(groupBox9);
            tabPageGeneral.Controls.Add(groupBox3);
            tabPageGeneral.Controls.Add(groupBox4);
            tabPageGeneral.Controls.Add(groupBox2);
            tabPageGeneral.Location = new Point(4, 24);
            tabPageGeneral.Margin = new Padding(4, 3, 4, 3);
            tabPageGeneral.Name = "tabPageGeneral";
            tabPageGeneral.Padding = new Padding(9);
            tabPageGeneral.Size = new Size(932, 473);
            tabPageGeneral.TabIndex = 0;
            tabPageGeneral.Text = "General";
            tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // grbErateOpt
            // 
            grbErateOpt.Controls.Add(label13);
            grbErateOpt.Controls.Add(btnAssignIC);
            grbErateOpt.Controls.Add(rbnERateEq3);
            grbErateOpt.Controls.Add(rbnERateEq2);
            grbErateOpt.Controls.Add(rbnERateTable);
            grbErateOpt.Location = new Point(9, 212);
            grbErateOpt.Margin = new Padding(4, 3, 4, 3);
            grbErateOpt.Name = "grbErateOpt";
            grbErateOpt.Padding = new Padding(4, 3, 4, 3);
            grbErateOpt.Size = new Size(581, 114);
            grbErateOpt.TabIndex = 1;
            grbErateOpt.TabStop = false;
            grbErateOpt.Text = "Erosion Rate Options";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(153, 89);
            label13.Margin = new Padding(2, 0, 2, 0);
            label13.Name = "label13";
            label13.Size = new Size(207, 15);
            label13.TabIndex = 6;
            label13.Text = " SEDB, BEDLAY, BEDBDN and BEDDDN";
            // 
            // btnAssignIC
            // 
            btnAssignIC.Enabled = false;
            btnAssignIC.Location = new Point(439, 81);
            btnAssignIC.Margin = new Padding(4, 3, 4, 3);
            btnAssignIC.Name = "btnAssignIC";
            btnAssignIC.Size = new Size(105, 27);
            btnAssignIC.TabIndex = 7;
            btnAssignIC.Text = "Assign Bed IC";
            btnAssignIC.UseVisualStyleBackColor = true;
            btnAssignIC.Click += btnAssignIC_Click;
            // 
            // rbnERateEq3
            // 
            rbnERateEq3.AutoEllipsis = true;
            rbnERateEq3.Location = new Point(8, 67);
            rbnERateEq3.Margin = new Padding(4, 3, 4, 3);
            rbnERateEq3.Name = "rbnERateEq3";
            rbnERateEq3.Size = new Size(398, 22);
            rbnERateEq3.TabIndex = 5;
            rbnERateEq3.Text = "Equation (E= A*Tau^n) and Bed Properties Using";
            rbnERateEq3.UseVisualStyleBackColor = true;
            rbnERateEq3.CheckedChanged += rbnERateEq3_CheckedChanged;
            rbnERateEq3.Click += rbnERateEq3_Click;
            // 
            // rbnERateEq2
            // 
            rbnERateEq2.AccessibleRole = AccessibleRole.IpAddress;
            rbnERateEq2.AutoSize = true;
            rbnERateEq2.Location = new Point(8, 44);
            rbnERateEq2.Margin = new Padding(4, 3, 4, 3);
            rbnERateEq2.Name = "rbnERateEq2";
            rbnERateEq2.Size = new Size(306, 19);
            rbnERateEq2.TabIndex = 4;
            rbnERateEq2.Text = "Equation (E= A*Tau^n) and Bed Properties by Core ID";
            rbnERateEq2.UseVisualStyleBackColor = true;
            rbnERateEq2.Click += rbnERateEq2_Click;
            // 
            // rbnERateTable
            // 
            rbnERateTable.AutoSize = true;
            rbnERateTable.Checked = true;
            rbnERateTable.Location = new Point(8, 22);
            rbnERateTable.Margin = new Padding(4, 3, 4, 3);
            rbnERateTable.Name = "rbnERateTable";
            rbnERateTable.Size = new Size(255, 19);
            rbnERateTable.TabIndex = 3;
            rbnERateTable.TabStop = true;
            rbnERateTable.Text = "Lookup Table and Bed Properties by Core ID";
            rbnERateTable.UseVisualStyleBackColor = true;
            rbnERateTable.Click += rbnERateTable_Click;
            // 
            // groupBox9
            // 
            groupBox9.Controls.Add(btnBedMap);
            groupBox9.Controls.Add(chkBedMap);
            groupBox9.Location = new Point(9, 388);
            groupBox9.Margin = new Padding(2);
            groupBox9.Name = "groupBox9";
            groupBox9.Padding = new Padding(2);
            groupBox9.Size = new Size(912, 50);
            groupBox9.TabIndex = 4;
            groupBox9.TabStop = false;
            groupBox9.Text = "Hard Bottom Option";
            // 
            // btnBedMap
            // 
            btnBedMap.Location = new Point(684, 17);
            btnBedMap.Margin = new Padding(4, 3, 4, 3);
            btnBedMap.Name = "btnBedMap";
            btnBedMap.Size = new Size(86, 27);
            btnBedMap.TabIndex = 4;
            btnBedMap.Text = "Assign";
            btnBedMap.UseVisualStyleBackColor = true;
            btnBedMap.Click += cmdBedMap_Click;
            // 
            // chkBedMap
            // 
            chkBedMap.Location = new Point(88, 18);
            chkBedMap.Margin = new Padding(4, 3, 4, 3);
            chkBedMap.Name = "chkBedMap";
            chkBedMap.RightToLeft = RightToLeft.Yes;
            chkBedMap.Size = new Size(586, 23);
            chkBedMap.TabIndex = 3;
            chkBedMap.Text = "Use Cell by Cell Hard Bottom Assignment using BEDMAP.INP";
            chkBedMap.UseVisualStyleBackColor = true;
            chkBedMap.CheckedChanged += chkBedMap_CheckedChanged;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(chkDebug);
            groupBox3.Controls.Add(chkHotstart);
            groupBox3.Location = new Point(9, 332);
            groupBox3.Margin = new Padding(2);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(2);
            groupBox3.Size = new Size(912, 50);
            groupBox3.TabIndex = 3;
            groupBox3.TabStop = false;
            groupBox3.Text = "Other Options";
            // 
            // chkDebug
            // 
            chkDebug.AutoSize = true;
            chkDebug.Location = new Point(279, 21);
            chkDebug.Margin = new Padding(4, 3, 4, 3);
            chkDebug.Name = "chkDebug";
            chkDebug.Size = new Size(118, 19);
            chkDebug.TabIndex = 1;
            chkDebug.Text = "Write Diagnostics";
            chkDebug.UseVisualStyleBackColor = true;
            // 
            // chkHotstart
            // 
            chkHotstart.AutoSize = true;
            chkHotstart.Location = new Point(88, 21);
            chkHotstart.Margin = new Padding(4, 3, 4, 3);
            chkHotstart.Name = "chkHotstart";
            chkHotstart.Size = new Size(112, 19);
            chkHotstart.TabIndex = 0;
            chkHotstart.Text = "Use Hotstart File";
            chkHotstart.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(btnFldERate);
            groupBox4.Controls.Add(cbxFldERate);
            groupBox4.Controls.Add(label22);
            groupBox4.Location = new Point(612, 212);
            groupBox4.Margin = new Padding(4, 3, 4, 3);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new Padding(4, 3, 4, 3);
            groupBox4.Size = new Size(309, 114);
            groupBox4.TabIndex = 2;
            groupBox4.TabStop = false;
            groupBox4.Text = "Temporally Varying Erosion Rate Parameters";
            // 
            // btnFldERate
            // 
            btnFldERate.Enabled = false;
            btnFldERate.Location = new Point(252, 43);
            btnFldERate.Margin = new Padding(4, 3, 4, 3);
            btnFldERate.Name = "btnFldERate";
            btnFldERate.Size = new Size(46, 24);
            btnFldERate.TabIndex = 29;
            btnFldERate.Tag = "1";
            btnFldERate.Text = "Edit";
            btnFldERate.UseVisualStyleBackColor = true;
            btnFldERate.Click += btnFldERate_Click;
            // 
            // cbxFldERate
            // 
            cbxFldERate.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxFldERate.FormattingEnabled = true;
            cbxFldERate.Items.AddRange(new object[] { "Not Used", "From ASCII File", "From Binary File" });
            cbxFldERate.Location = new Point(89, 43);
            cbxFldERate.Margin = new Padding(2);
            cbxFldERate.Name = "cbxFldERate";
            cbxFldERate.Size = new Size(157, 23);
            cbxFldERate.TabIndex = 28;
            cbxFldERate.SelectedIndexChanged += cbxFldERate_SelectedIndexChanged;
            // 
            // label22
            // 
            label22.Location = new Point(7, 43);
            label22.Margin = new Padding(4, 0, 4, 0);
            label22.Name = "label22";
            label22.Size = new Size(76, 23);
            label22.TabIndex = 27;
            label22.Text = "Options:";
            label22.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(txtMaxThickness);
            groupBox2.Controls.Add(label23);
            groupBox2.Controls.Add(chkActivate);
            groupBox2.Controls.Add(txtDepWCLimit);
            groupBox2.Controls.Add(chkAD);
            groupBox2.Controls.Add(txtStartSedTran);
            groupBox2.Controls.Add(txtSedStep);
            groupBox2.Controls.Add(txtMinHPUpdate);
            groupBox2.Controls.Add(label6);
            groupBox2.Controls.Add(chkBedSlope);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(label5);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(chkIMORPH);
            groupBox2.Dock = DockStyle.Top;
            groupBox2.Location = new Point(9, 9);
            groupBox2.Margin = new Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 3, 4, 3);
            groupBox2.Size = new Size(914, 195);
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            groupBox2.Text = "Primary Computational Options";
            // 
            // txtMaxThickness
            // 
            txtMaxThickness.Location = new Point(848, 108);
            txtMaxThickness.Margin = new Padding(4, 3, 4, 3);
            txtMaxThickness.Name = "txtMaxThickness";
            txtMaxThickness.Size = new Size(56, 23);
            txtMaxThickness.TabIndex = 17;
            txtMaxThickness.Text = "0";
            toolTipSedZLJ.SetToolTip(txtMaxThickness, "Will add new sediment bed depostion layer if > this thickness (if empty layer available)");
            // 
            // label23
            // 
            label23.Location = new Point(458, 108);
            label23.Margin = new Padding(4, 0, 4, 0);
            label23.Name = "label23";
            label23.Size = new Size(385, 23);
            label23.TabIndex = 16;
            label23.Text = "Maximum Deposition Layer Thickness (m):";
            label23.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkActivate
            // 
            chkActivate.BackColor = Color.White;
            chkActivate.CheckAlign = ContentAlignment.MiddleRight;
            chkActivate.Location = new Point(499, 22);
            chkActivate.Margin = new Padding(4, 3, 4, 3);
            chkActivate.Name = "chkActivate";
            chkActivate.Size = new Size(406, 20);
            chkActivate.TabIndex = 4;
            chkActivate.Text = "Simulate Sediment Transport Using SEDZLJ Sub-Model";
            chkActivate.TextAlign = ContentAlignment.MiddleRight;
            chkActivate.UseVisualStyleBackColor = false;
            chkActivate.Visible = false;
            // 
            // txtDepWCLimit
            // 
            txtDepWCLimit.Location = new Point(848, 76);
            txtDepWCLimit.Margin = new Padding(4, 3, 4, 3);
            txtDepWCLimit.Name = "txtDepWCLimit";
            txtDepWCLimit.Size = new Size(56, 23);
            txtDepWCLimit.TabIndex = 11;
            txtDepWCLimit.Text = "1";
            toolTipSedZLJ.SetToolTip(txtDepWCLimit, "Maximum fraction of sediment in the bottom water layer allowed to deposit in a single time step (default = 1).");
            txtDepWCLimit.KeyDown += tbxGenSed2_KeyDown;
            txtDepWCLimit.Leave += tbxGenSed2_Leave;
            // 
            // chkAD
            // 
            chkAD.AutoSize = true;
            chkAD.Location = new Point(8, 70);
            chkAD.Margin = new Padding(4, 3, 4, 3);
            chkAD.Name = "chkAD";
            chkAD.Size = new Size(327, 19);
            chkAD.TabIndex = 3;
            chkAD.Text = "Apply Anti-Diffusion to Vertical Sediment Concentrations";
            chkAD.UseVisualStyleBackColor = true;
            // 
            // txtStartSedTran
            // 
            txtStartSedTran.Location = new Point(848, 48);
            txtStartSedTran.Margin = new Padding(4, 3, 4, 3);
            txtStartSedTran.Name = "txtStartSedTran";
            txtStartSedTran.Size = new Size(56, 23);
            txtStartSedTran.TabIndex = 9;
            txtStartSedTran.Text = "0";
            toolTipSedZLJ.SetToolTip(txtStartSedTran, "Julian date to start sediment bed calculations.");
            // 
            // txtSedStep
            // 
            txtSedStep.Location = new Point(848, 165);
            txtSedStep.Margin = new Padding(4, 3, 4, 3);
            txtSedStep.Name = "txtSedStep";
            txtSedStep.Size = new Size(56, 23);
            txtSedStep.TabIndex = 15;
            txtSedStep.Text = "0";
            toolTipSedZLJ.SetToolTip(txtSedStep, "Time interval to compute sediment-water interactions.");
            // 
            // txtMinHPUpdate
            // 
            txtMinHPUpdate.Location = new Point(848, 136);
            txtMinHPUpdate.Margin = new Padding(4, 3, 4, 3);
            txtMinHPUpdate.Name = "txtMinHPUpdate";
            txtMinHPUpdate.Size = new Size(56, 23);
            txtMinHPUpdate.TabIndex = 13;
            txtMinHPUpdate.Text = "0";
            toolTipSedZLJ.SetToolTip(txtMinHPUpdate, "Zero bed shear when water depth is less than this value.");
            // 
            // label6
            // 
            label6.Location = new Point(462, 76);
            label6.Margin = new Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new Size(382, 23);
            label6.TabIndex = 10;
            label6.Text = "Deposition Limit of Water Column Sediments (0-1):";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkBedSlope
            // 
            chkBedSlope.AutoSize = true;
            chkBedSlope.Location = new Point(8, 45);
            chkBedSlope.Margin = new Padding(4, 3, 4, 3);
            chkBedSlope.Name = "chkBedSlope";
            chkBedSlope.Size = new Size(362, 19);
            chkBedSlope.TabIndex = 2;
            chkBedSlope.Text = "Account for Bed Slope Changes in the Erosion Rate Calculations";
            chkBedSlope.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.Location = new Point(458, 165);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(385, 23);
            label3.TabIndex = 14;
            label3.Text = "Sediment Timestep (s):";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.Location = new Point(470, 48);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new Size(373, 23);
            label5.TabIndex = 8;
            label5.Text = "Date/Time to Start Sediment Transport (days):";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            label8.Location = new Point(458, 136);
            label8.Margin = new Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new Size(385, 23);
            label8.TabIndex = 12;
            label8.Text = "Minimum Water Depth for Shear Stress Updates (m):";
            label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkIMORPH
            // 
            chkIMORPH.AutoSize = true;
            chkIMORPH.Location = new Point(8, 22);
            chkIMORPH.Margin = new Padding(4, 3, 4, 3);
            chkIMORPH.Name = "chkIMORPH";
            chkIMORPH.Size = new Size(361, 19);
            chkIMORPH.TabIndex = 1;
            chkIMORPH.Text = "Allow Bed Morphology Changes with Hydrodynamic Feedback ";
            chkIMORPH.UseVisualStyleBackColor = true;
            // 
            // tabPageSedProperties
            // 
            tabPageSedProperties.Controls.Add(groupBox10);
            tabPageSedProperties.Controls.Add(groupBox11);
            tabPageSedProperties.Location = new Point(4, 24);
            tabPageSedProperties.Margin = new Padding(4, 3, 4, 3);
            tabPageSedProperties.Name = "tabPageSedProperties";
            tabPageSedProperties.Padding = new Padding(9);
            tabPageSedProperties.Size = new Size(932, 473);
            tabPageSedProperties.TabIndex = 2;
            tabPageSedProperties.Text = "Sediment Properties";
            tabPageSedProperties.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            groupBox10.Controls.Add(dgvSed);
            groupBox10.Dock = DockStyle.Fill;
            groupBox10.Location = new Point(176, 9);
            groupBox10.Margin = new Padding(0);
            groupBox10.Name = "groupBox10";
            groupBox10.Padding = new Padding(4, 3, 4, 3);
            groupBox10.Size = new Size(747, 455);
            groupBox10.TabIndex = 30;
            groupBox10.TabStop = false;
            groupBox10.Text = "Sediment Class Properties";
            // 
            // dgvSed
            // 
            dgvSed.AllowUserToAddRows = false;
            dgvSed.AllowUserToDeleteRows = false;
            dgvSed.AllowUserToResizeRows = false;
            dgvSed.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvSed.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvSed.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvSed.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3, dataGridViewTextBoxColumn4, dataGridViewTextBoxColumn5, colThreshold });
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.BackColor = SystemColors.Window;
            dataGridViewCellStyle4.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle4.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.False;
            dgvSed.DefaultCellStyle = dataGridViewCellStyle4;
            dgvSed.Dock = DockStyle.Fill;
            dgvSed.Location = new Point(4, 19);
            dgvSed.Margin = new Padding(4, 3, 4, 3);
            dgvSed.Name = "dgvSed";
            dgvSed.RowHeadersVisible = false;
            dgvSed.RowHeadersWidth = 51;
            dgvSed.Size = new Size(739, 433);
            dgvSed.TabIndex = 0;
            toolTipSedZLJ.SetToolTip(dgvSed, "Settling Velocities: Enter value or -1 to compute by Cheng.");
            dgvSed.CellValueChanged += dgvSed_CellValueChanged;
            dgvSed.KeyDown += dgvSed_KeyDown;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.FillWeight = 50F;
            dataGridViewTextBoxColumn1.HeaderText = "Class";
            dataGridViewTextBoxColumn1.MinimumWidth = 6;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 57;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.FillWeight = 120F;
            dataGridViewTextBoxColumn2.HeaderText = "Size (μm)";
            dataGridViewTextBoxColumn2.MinimumWidth = 6;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Width = 52;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.FillWeight = 50F;
            dataGridViewTextBoxColumn3.HeaderText = "Critical Shear Stress for Erosion (dynes/cm²)";
            dataGridViewTextBoxColumn3.MinimumWidth = 90;
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.Width = 166;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.FillWeight = 50F;
            dataGridViewTextBoxColumn4.HeaderText = "Critical Shear Stress for Suspension (dynes/cm²)";
            dataGridViewTextBoxColumn4.MinimumWidth = 6;
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.Width = 184;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.FillWeight = 80F;
            dataGridViewTextBoxColumn5.HeaderText = "Settling Velocity (cm/s)";
            dataGridViewTextBoxColumn5.MinimumWidth = 6;
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.Width = 128;
            // 
            // colThreshold
            // 
            colThreshold.FillWeight = 90F;
            colThreshold.HeaderText = "Transport Threshold (mg/L)";
            colThreshold.Name = "colThreshold";
            colThreshold.Width = 119;
            // 
            // groupBox11
            // 
            groupBox11.Controls.Add(btnSedParams1);
            groupBox11.Controls.Add(btnSedParams0);
            groupBox11.Dock = DockStyle.Left;
            groupBox11.Location = new Point(9, 9);
            groupBox11.Margin = new Padding(4, 3, 4, 3);
            groupBox11.Name = "groupBox11";
            groupBox11.Padding = new Padding(4, 3, 4, 3);
            groupBox11.Size = new Size(167, 455);
            groupBox11.TabIndex = 29;
            groupBox11.TabStop = false;
            groupBox11.Text = "Sediment Information";
            // 
            // btnSedParams1
            // 
            btnSedParams1.Location = new Point(20, 72);
            btnSedParams1.Margin = new Padding(4, 3, 4, 3);
            btnSedParams1.Name = "btnSedParams1";
            btnSedParams1.Size = new Size(118, 27);
            btnSedParams1.TabIndex = 1;
            btnSedParams1.Text = "Initialize Values";
            btnSedParams1.UseVisualStyleBackColor = true;
            btnSedParams1.Click += cmdSedParams1_Click;
            // 
            // btnSedParams0
            // 
            btnSedParams0.Location = new Point(20, 28);
            btnSedParams0.Margin = new Padding(4, 3, 4, 3);
            btnSedParams0.Name = "btnSedParams0";
            btnSedParams0.Size = new Size(119, 27);
            btnSedParams0.TabIndex = 0;
            btnSedParams0.Text = "Sediment Info";
            btnSedParams0.UseVisualStyleBackColor = true;
            btnSedParams0.Click += cmdSedParams0_Click;
            // 
            // tabPageSediment_Bed
            // 
            tabPageSediment_Bed.Controls.Add(grbSedBed);
            tabPageSediment_Bed.Location = new Point(4, 24);
            tabPageSediment_Bed.Margin = new Padding(4, 3, 4, 3);
            tabPageSediment_Bed.Name = "tabPageSediment_Bed";
            tabPageSediment_Bed.Padding = new Padding(9);
            tabPageSediment_Bed.Size = new Size(932, 473);
            tabPageSediment_Bed.TabIndex = 1;
            tabPageSediment_Bed.Text = "Sediment Bed";
            tabPageSediment_Bed.UseVisualStyleBackColor = true;
            // 
            // grbSedBed
            // 
            grbSedBed.Controls.Add(groupBox5);
            grbSedBed.Controls.Add(groupBox8);
            grbSedBed.Controls.Add(grbSedbedErosion);
            grbSedBed.Controls.Add(tbxShearCats);
            grbSedBed.Controls.Add(lblShearCats);
            grbSedBed.Controls.Add(txtLayerActive);
            grbSedBed.Controls.Add(label7);
            grbSedBed.Dock = DockStyle.Fill;
            grbSedBed.Location = new Point(9, 9);
            grbSedBed.Margin = new Padding(4, 3, 4, 3);
            grbSedBed.Name = "grbSedBed";
            grbSedBed.Padding = new Padding(4, 3, 4, 3);
            grbSedBed.Size = new Size(914, 455);
            grbSedBed.TabIndex = 1;
            grbSedBed.TabStop = false;
            grbSedBed.Text = "Active && Deposited Sediment Bed Characteristics";
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(cbxBank);
            groupBox5.Controls.Add(txtBanknSer);
            groupBox5.Controls.Add(label11);
            groupBox5.Controls.Add(txtBanknPair);
            groupBox5.Controls.Add(label9);
            groupBox5.Location = new Point(10, 129);
            groupBox5.Margin = new Padding(4, 3, 4, 3);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new Padding(4, 3, 4, 3);
            groupBox5.Size = new Size(337, 122);
            groupBox5.TabIndex = 6;
            groupBox5.TabStop = false;
            groupBox5.Text = "Bank Erosion";
            // 
            // cbxBank
            // 
            cbxBank.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxBank.FormattingEnabled = true;
            cbxBank.Items.AddRange(new object[] { "Disabled", "External Time Series", "Computed (Not Active)" });
            cbxBank.Location = new Point(117, 22);
            cbxBank.Margin = new Padding(4, 3, 4, 3);
            cbxBank.Name = "cbxBank";
            cbxBank.Size = new Size(213, 23);
            cbxBank.TabIndex = 0;
            cbxBank.SelectedIndexChanged += cbxBank_SelectedIndexChanged;
            // 
            // txtBanknSer
            // 
            txtBanknSer.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtBanknSer.Location = new Point(265, 84);
            txtBanknSer.Margin = new Padding(4, 3, 4, 3);
            txtBanknSer.Name = "txtBanknSer";
            txtBanknSer.ReadOnly = true;
            txtBanknSer.Size = new Size(63, 23);
            txtBanknSer.TabIndex = 4;
            txtBanknSer.Text = "0";
            // 
            // label11
            // 
            label11.Location = new Point(93, 84);
            label11.Margin = new Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new Size(164, 23);
            label11.TabIndex = 3;
            label11.Text = "# of Time Series:";
            label11.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtBanknPair
            // 
            txtBanknPair.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtBanknPair.Location = new Point(265, 54);
            txtBanknPair.Margin = new Padding(4, 3, 4, 3);
            txtBanknPair.Name = "txtBanknPair";
            txtBanknPair.ReadOnly = true;
            txtBanknPair.Size = new Size(63, 23);
            txtBanknPair.TabIndex = 2;
            txtBanknPair.Text = "0";
            // 
            // label9
            // 
            label9.Location = new Point(83, 54);
            label9.Margin = new Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new Size(175, 23);
            label9.TabIndex = 1;
            label9.Text = "# of Bank/Channel Pairs:";
            label9.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(txtSED214);
            groupBox8.Controls.Add(label17);
            groupBox8.Controls.Add(chkBLBCs);
            groupBox8.Controls.Add(chkBedload);
            groupBox8.Location = new Point(10, 302);
            groupBox8.Margin = new Padding(4, 3, 4, 3);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new Padding(4, 3, 4, 3);
            groupBox8.Size = new Size(337, 114);
            groupBox8.TabIndex = 18;
            groupBox8.TabStop = false;
            groupBox8.Text = "Bedload Options";
            // 
            // txtSED214
            // 
            txtSED214.Location = new Point(265, 48);
            txtSED214.Margin = new Padding(4, 3, 4, 3);
            txtSED214.Name = "txtSED214";
            txtSED214.Size = new Size(63, 23);
            txtSED214.TabIndex = 2;
            txtSED214.Text = "0";
            toolTipSedZLJ.SetToolTip(txtSED214, "The grainsize to allow bedload and switch between Krones and Gessler probability of deposition.");
            // 
            // label17
            // 
            label17.Location = new Point(7, 48);
            label17.Margin = new Padding(4, 0, 4, 0);
            label17.Name = "label17";
            label17.Size = new Size(255, 23);
            label17.TabIndex = 1;
            label17.Text = "Bedload Grainsize Cutoff (μm):";
            label17.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkBLBCs
            // 
            chkBLBCs.CheckAlign = ContentAlignment.MiddleRight;
            chkBLBCs.Location = new Point(10, 78);
            chkBLBCs.Margin = new Padding(4, 3, 4, 3);
            chkBLBCs.Name = "chkBLBCs";
            chkBLBCs.Size = new Size(318, 20);
            chkBLBCs.TabIndex = 3;
            chkBLBCs.Text = "Allow Bedload to Exit Domain at BCs";
            chkBLBCs.TextAlign = ContentAlignment.MiddleRight;
            toolTipSedZLJ.SetToolTip(chkBLBCs, "Removes bedload accumulation at boundary conditions.");
            chkBLBCs.UseVisualStyleBackColor = true;
            // 
            // chkBedload
            // 
            chkBedload.CheckAlign = ContentAlignment.MiddleRight;
            chkBedload.Location = new Point(23, 22);
            chkBedload.Margin = new Padding(4, 3, 4, 3);
            chkBedload.Name = "chkBedload";
            chkBedload.Size = new Size(306, 20);
            chkBedload.TabIndex = 0;
            chkBedload.Text = "Compute Bedload for Coarser Classes";
            chkBedload.TextAlign = ContentAlignment.MiddleRight;
            toolTipSedZLJ.SetToolTip(chkBedload, "Compute bedload for sediment sizes > 200 um");
            chkBedload.UseVisualStyleBackColor = true;
            // 
            // grbSedbedErosion
            // 
            grbSedbedErosion.Controls.Add(dgvSed1);
            grbSedbedErosion.Controls.Add(tbxSED203);
            grbSedbedErosion.Controls.Add(label12);
            grbSedbedErosion.Location = new Point(410, 52);
            grbSedbedErosion.Margin = new Padding(4, 3, 4, 3);
            grbSedbedErosion.Name = "grbSedbedErosion";
            grbSedbedErosion.Padding = new Padding(4, 3, 4, 3);
            grbSedbedErosion.Size = new Size(469, 365);
            grbSedbedErosion.TabIndex = 20;
            grbSedbedErosion.TabStop = false;
            grbSedbedErosion.Text = "Sediment Erosion Characteristics";
            // 
            // dgvSed1
            // 
            dgvSed1.AllowUserToAddRows = false;
            dgvSed1.AllowUserToDeleteRows = false;
            dgvSed1.AllowUserToResizeRows = false;
            dgvSed1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvSed1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvSed1.Columns.AddRange(new DataGridViewColumn[] { colClass, colSize, colErosion });
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.BackColor = SystemColors.Window;
            dataGridViewCellStyle5.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle5.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            dgvSed1.DefaultCellStyle = dataGridViewCellStyle5;
            dgvSed1.Location = new Point(14, 54);
            dgvSed1.Margin = new Padding(4, 3, 4, 3);
            dgvSed1.Name = "dgvSed1";
            dgvSed1.RowHeadersVisible = false;
            dgvSed1.RowHeadersWidth = 51;
            dgvSed1.Size = new Size(444, 287);
            dgvSed1.TabIndex = 3;
            dgvSed1.CellValueChanged += dgvSed1_CellValueChanged;
            dgvSed1.KeyDown += dgvSed1_KeyDown;
            // 
            // colClass
            // 
            colClass.HeaderText = "Class";
            colClass.MinimumWidth = 6;
            colClass.Name = "colClass";
            colClass.Visible = false;
            colClass.Width = 60;
            // 
            // colSize
            // 
            colSize.HeaderText = "Size (μm)";
            colSize.MinimumWidth = 6;
            colSize.Name = "colSize";
            colSize.Width = 75;
            // 
            // colErosion
            // 
            colErosion.HeaderText = "Critical Shear Stress for Erosion (dynes/cm²)";
            colErosion.MinimumWidth = 6;
            colErosion.Name = "colErosion";
            colErosion.Width = 238;
            // 
            // tbxSED203
            // 
            tbxSED203.Location = new Point(371, 22);
            tbxSED203.Margin = new Padding(4, 3, 4, 3);
            tbxSED203.Name = "tbxSED203";
            tbxSED203.Size = new Size(46, 23);
            tbxSED203.TabIndex = 2;
            tbxSED203.Text = "0";
            toolTipSedZLJ.SetToolTip(tbxSED203, "Controls erosion/deposition calculations.  Water column transport is always active.");
            tbxSED203.TextChanged += tbxSED203_TextChanged;
            tbxSED203.KeyDown += tbxSED203_KeyDown;
            // 
            // label12
            // 
            label12.Location = new Point(14, 22);
            label12.Margin = new Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new Size(350, 23);
            label12.TabIndex = 1;
            label12.Text = "Number of Sediment Size Categories:";
            label12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbxShearCats
            // 
            tbxShearCats.Font = new Font("Microsoft Sans Serif", 8.25F);
            tbxShearCats.Location = new Point(780, 22);
            tbxShearCats.Margin = new Padding(4, 3, 4, 3);
            tbxShearCats.Name = "tbxShearCats";
            tbxShearCats.Size = new Size(46, 20);
            tbxShearCats.TabIndex = 2;
            tbxShearCats.Text = "0";
            toolTipSedZLJ.SetToolTip(tbxShearCats, "Controls erosion/deposition calculations.  Water column transport is always active.");
            tbxShearCats.TextChanged += tbxSED204_TextChanged;
            // 
            // lblShearCats
            // 
            lblShearCats.Location = new Point(159, 22);
            lblShearCats.Margin = new Padding(4, 0, 4, 0);
            lblShearCats.Name = "lblShearCats";
            lblShearCats.Size = new Size(615, 23);
            lblShearCats.TabIndex = 1;
            lblShearCats.Text = "Number of Shear Stress Categories to Calculate Erosion Rates:";
            lblShearCats.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtLayerActive
            // 
            txtLayerActive.Location = new Point(290, 75);
            txtLayerActive.Margin = new Padding(4, 3, 4, 3);
            txtLayerActive.Name = "txtLayerActive";
            txtLayerActive.Size = new Size(56, 23);
            txtLayerActive.TabIndex = 4;
            txtLayerActive.Text = "0";
            toolTipSedZLJ.SetToolTip(txtLayerActive, "A dimensionless multiplier for the active layer thickness.");
            // 
            // label7
            // 
            label7.Location = new Point(7, 75);
            label7.Margin = new Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new Size(285, 23);
            label7.TabIndex = 3;
            label7.Text = "Active Layer Thickness Multiplier:";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tabPageErosionRates
            // 
            tabPageErosionRates.Controls.Add(groupBox6);
            tabPageErosionRates.Location = new Point(4, 24);
            tabPageErosionRates.Margin = new Padding(4, 3, 4, 3);
            tabPageErosionRates.Name = "tabPageErosionRates";
            tabPageErosionRates.Padding = new Padding(9);
            tabPageErosionRates.Size = new Size(932, 473);
            tabPageErosionRates.TabIndex = 3;
            tabPageErosionRates.Text = "Erosion Rates";
            tabPageErosionRates.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(dgvErosion);
            groupBox6.Dock = DockStyle.Fill;
            groupBox6.Location = new Point(9, 9);
            groupBox6.Margin = new Padding(4, 3, 4, 3);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new Padding(6);
            groupBox6.Size = new Size(914, 455);
            groupBox6.TabIndex = 2;
            groupBox6.TabStop = false;
            groupBox6.Text = "Erosion Rate Matrix (cm/s) for Active && Deposited Sediment Bed";
            // 
            // dgvErosion
            // 
            dgvErosion.AllowUserToAddRows = false;
            dgvErosion.AllowUserToDeleteRows = false;
            dgvErosion.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = SystemColors.Control;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle6.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dgvErosion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.BackColor = SystemColors.Window;
            dataGridViewCellStyle7.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle7.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.False;
            dgvErosion.DefaultCellStyle = dataGridViewCellStyle7;
            dgvErosion.Dock = DockStyle.Fill;
            dgvErosion.Location = new Point(6, 22);
            dgvErosion.Margin = new Padding(4, 3, 4, 3);
            dgvErosion.Name = "dgvErosion";
            dgvErosion.RowHeadersWidth = 51;
            dgvErosion.Size = new Size(902, 427);
            dgvErosion.TabIndex = 0;
            dgvErosion.CellLeave += dgvErosion_CellLeave;
            dgvErosion.CellPainting += dgvErosion_CellPainting;
            dgvErosion.KeyDown += dgvErosion_KeyDown;
            // 
            // tabPageCoreDefinitions
            // 
            tabPageCoreDefinitions.Controls.Add(panel4);
            tabPageCoreDefinitions.Controls.Add(panel3);
            tabPageCoreDefinitions.Location = new Point(4, 24);
            tabPageCoreDefinitions.Margin = new Padding(4, 3, 4, 3);
            tabPageCoreDefinitions.Name = "tabPageCoreDefinitions";
            tabPageCoreDefinitions.Size = new Size(932, 473);
            tabPageCoreDefinitions.TabIndex = 4;
            tabPageCoreDefinitions.Text = "Core Definitions";
            tabPageCoreDefinitions.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            panel4.Controls.Add(grbSedCoreDef);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(0, 35);
            panel4.Margin = new Padding(4, 3, 4, 3);
            panel4.Name = "panel4";
            panel4.Size = new Size(932, 438);
            panel4.TabIndex = 15;
            // 
            // grbSedCoreDef
            // 
            grbSedCoreDef.Controls.Add(splitContainer1);
            grbSedCoreDef.Controls.Add(panel6);
            grbSedCoreDef.Controls.Add(panel5);
            grbSedCoreDef.Dock = DockStyle.Fill;
            grbSedCoreDef.Location = new Point(0, 0);
            grbSedCoreDef.Margin = new Padding(4, 3, 4, 3);
            grbSedCoreDef.Name = "grbSedCoreDef";
            grbSedCoreDef.Padding = new Padding(4, 3, 4, 3);
            grbSedCoreDef.Size = new Size(932, 438);
            grbSedCoreDef.TabIndex = 14;
            grbSedCoreDef.TabStop = false;
            grbSedCoreDef.Text = "Sediment Bed Characteristics";
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(4, 61);
            splitContainer1.Margin = new Padding(4, 3, 4, 3);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(grbBedProperties);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(grbSedFlume);
            splitContainer1.Size = new Size(924, 337);
            splitContainer1.SplitterDistance = 148;
            splitContainer1.SplitterWidth = 5;
            splitContainer1.TabIndex = 20;
            // 
            // grbBedProperties
            // 
            grbBedProperties.Controls.Add(dgvCore0);
            grbBedProperties.Dock = DockStyle.Fill;
            grbBedProperties.Location = new Point(0, 0);
            grbBedProperties.Margin = new Padding(4, 3, 4, 3);
            grbBedProperties.Name = "grbBedProperties";
            grbBedProperties.Padding = new Padding(6);
            grbBedProperties.Size = new Size(924, 148);
            grbBedProperties.TabIndex = 48;
            grbBedProperties.TabStop = false;
            grbBedProperties.Text = "Bed Layer Properties and Grain Size Distribution";
            // 
            // dgvCore0
            // 
            dgvCore0.AllowUserToAddRows = false;
            dgvCore0.AllowUserToDeleteRows = false;
            dgvCore0.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.BackColor = SystemColors.Control;
            dataGridViewCellStyle8.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle8.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
            dgvCore0.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.BackColor = SystemColors.Window;
            dataGridViewCellStyle9.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle9.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.False;
            dgvCore0.DefaultCellStyle = dataGridViewCellStyle9;
            dgvCore0.Dock = DockStyle.Fill;
            dgvCore0.EnableHeadersVisualStyles = false;
            dgvCore0.Location = new Point(6, 22);
            dgvCore0.Margin = new Padding(4, 3, 4, 3);
            dgvCore0.Name = "dgvCore0";
            dgvCore0.RowHeadersVisible = false;
            dgvCore0.RowHeadersWidth = 51;
            dgvCore0.Size = new Size(912, 120);
            dgvCore0.TabIndex = 1;
            dgvCore0.CellFormatting += dgvCore0_CellFormatting;
            dgvCore0.KeyDown += dgvCore0_KeyDown;
            // 
            // grbSedFlume
            // 
            grbSedFlume.Controls.Add(dgvCore1);
            grbSedFlume.Dock = DockStyle.Fill;
            grbSedFlume.Location = new Point(0, 0);
            grbSedFlume.Margin = new Padding(4, 3, 4, 3);
            grbSedFlume.Name = "grbSedFlume";
            grbSedFlume.Padding = new Padding(6);
            grbSedFlume.Size = new Size(924, 184);
            grbSedFlume.TabIndex = 50;
            grbSedFlume.TabStop = false;
            grbSedFlume.Text = "SEDFlume Measured Erosion Rates";
            // 
            // dgvCore1
            // 
            dgvCore1.AllowUserToAddRows = false;
            dgvCore1.AllowUserToDeleteRows = false;
            dgvCore1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = SystemColors.Control;
            dataGridViewCellStyle10.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle10.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = DataGridViewTriState.True;
            dgvCore1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle11.BackColor = SystemColors.Window;
            dataGridViewCellStyle11.Font = new Font("Microsoft Sans Serif", 7.8F);
            dataGridViewCellStyle11.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.False;
            dgvCore1.DefaultCellStyle = dataGridViewCellStyle11;
            dgvCore1.Dock = DockStyle.Fill;
            dgvCore1.Location = new Point(6, 22);
            dgvCore1.Margin = new Padding(4, 3, 4, 3);
            dgvCore1.Name = "dgvCore1";
            dgvCore1.RowHeadersVisible = false;
            dgvCore1.RowHeadersWidth = 51;
            dgvCore1.Size = new Size(912, 156);
            dgvCore1.TabIndex = 2;
            toolTipSedZLJ.SetToolTip(dgvCore1, "Shears are in dynes/cm2.  Erosion Rates are in cm/s.");
            dgvCore1.CellValueChanged += dgvCore1_CellValueChanged;
            dgvCore1.KeyDown += dgvCore1_KeyDown;
            // 
            // panel6
            // 
            panel6.Controls.Add(txtNorthing);
            panel6.Controls.Add(btnExport);
            panel6.Controls.Add(label18);
            panel6.Controls.Add(label19);
            panel6.Controls.Add(txtEasting);
            panel6.Dock = DockStyle.Bottom;
            panel6.Location = new Point(4, 398);
            panel6.Margin = new Padding(4, 3, 4, 3);
            panel6.Name = "panel6";
            panel6.Size = new Size(924, 37);
            panel6.TabIndex = 30;
            // 
            // txtNorthing
            // 
            txtNorthing.Location = new Point(441, 8);
            txtNorthing.Margin = new Padding(4, 3, 4, 3);
            txtNorthing.Name = "txtNorthing";
            txtNorthing.Size = new Size(114, 23);
            txtNorthing.TabIndex = 4;
            txtNorthing.Text = "0";
            // 
            // btnExport
            // 
            btnExport.Location = new Point(595, 7);
            btnExport.Margin = new Padding(4, 3, 4, 3);
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(142, 25);
            btnExport.TabIndex = 46;
            btnExport.Text = "&Export Core ID's";
            toolTipSedZLJ.SetToolTip(btnExport, "Export X, Y and Core ID's to label file.");
            btnExport.UseVisualStyleBackColor = true;
            btnExport.Click += btnExport_Click;
            // 
            // label18
            // 
            label18.Location = new Point(9, 8);
            label18.Margin = new Padding(4, 0, 4, 0);
            label18.Name = "label18";
            label18.Size = new Size(147, 23);
            label18.TabIndex = 1;
            label18.Text = "Easting (meters):";
            label18.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            label19.Location = new Point(279, 8);
            label19.Margin = new Padding(4, 0, 4, 0);
            label19.Name = "label19";
            label19.Size = new Size(159, 23);
            label19.TabIndex = 3;
            label19.Text = "Northing (meters):";
            label19.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtEasting
            // 
            txtEasting.Location = new Point(159, 8);
            txtEasting.Margin = new Padding(4, 3, 4, 3);
            txtEasting.Name = "txtEasting";
            txtEasting.Size = new Size(114, 23);
            txtEasting.TabIndex = 2;
            txtEasting.Text = "0";
            // 
            // panel5
            // 
            panel5.Controls.Add(tbxCoreCnt);
            panel5.Controls.Add(label20);
            panel5.Controls.Add(nudCoreIdx);
            panel5.Controls.Add(cbxCore);
            panel5.Controls.Add(txtCore_BedDensity);
            panel5.Controls.Add(txtCore_WCDensity);
            panel5.Controls.Add(label15);
            panel5.Controls.Add(label14);
            panel5.Dock = DockStyle.Top;
            panel5.Location = new Point(4, 19);
            panel5.Margin = new Padding(4, 3, 4, 3);
            panel5.Name = "panel5";
            panel5.Size = new Size(924, 42);
            panel5.TabIndex = 13;
            // 
            // tbxCoreCnt
            // 
            tbxCoreCnt.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            tbxCoreCnt.Location = new Point(335, 9);
            tbxCoreCnt.Margin = new Padding(4, 3, 4, 3);
            tbxCoreCnt.Name = "tbxCoreCnt";
            tbxCoreCnt.ReadOnly = true;
            tbxCoreCnt.Size = new Size(32, 23);
            tbxCoreCnt.TabIndex = 7;
            // 
            // label20
            // 
            label20.Location = new Point(280, 8);
            label20.Margin = new Padding(4, 0, 4, 0);
            label20.Name = "label20";
            label20.Size = new Size(36, 23);
            label20.TabIndex = 6;
            label20.Text = "/ #";
            label20.TextAlign = ContentAlignment.MiddleRight;
            // 
            // nudCoreIdx
            // 
            nudCoreIdx.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            nudCoreIdx.Location = new Point(232, 8);
            nudCoreIdx.Margin = new Padding(4, 3, 4, 3);
            nudCoreIdx.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudCoreIdx.Name = "nudCoreIdx";
            nudCoreIdx.ReadOnly = true;
            nudCoreIdx.Size = new Size(41, 23);
            nudCoreIdx.TabIndex = 5;
            nudCoreIdx.ValueChanged += nudCoreIdx_ValueChanged;
            // 
            // cbxCore
            // 
            cbxCore.FormattingEnabled = true;
            cbxCore.Items.AddRange(new object[] { "Constant/Manual", "Van Rijn", "Engelund-Hansen", "Wu, Wang & Jia" });
            cbxCore.Location = new Point(6, 8);
            cbxCore.Margin = new Padding(4, 3, 4, 3);
            cbxCore.Name = "cbxCore";
            cbxCore.Size = new Size(219, 23);
            cbxCore.TabIndex = 4;
            toolTipSedZLJ.SetToolTip(cbxCore, "Enter the name for this core and press Enter to update name");
            cbxCore.SelectedIndexChanged += cbxCore_SelectedIndexChanged;
            cbxCore.KeyDown += cbxCore_KeyDown;
            // 
            // txtCore_BedDensity
            // 
            txtCore_BedDensity.Location = new Point(816, 9);
            txtCore_BedDensity.Margin = new Padding(4, 3, 4, 3);
            txtCore_BedDensity.Name = "txtCore_BedDensity";
            txtCore_BedDensity.Size = new Size(62, 23);
            txtCore_BedDensity.TabIndex = 11;
            txtCore_BedDensity.Text = "0";
            toolTipSedZLJ.SetToolTip(txtCore_BedDensity, "Sediment Density should be 1 to 4");
            // 
            // txtCore_WCDensity
            // 
            txtCore_WCDensity.Location = new Point(542, 9);
            txtCore_WCDensity.Margin = new Padding(4, 3, 4, 3);
            txtCore_WCDensity.Name = "txtCore_WCDensity";
            txtCore_WCDensity.Size = new Size(63, 23);
            txtCore_WCDensity.TabIndex = 9;
            txtCore_WCDensity.Text = "0";
            toolTipSedZLJ.SetToolTip(txtCore_WCDensity, "Water Density should be from 0.7 to 1.5");
            // 
            // label15
            // 
            label15.Location = new Point(634, 9);
            label15.Margin = new Padding(4, 0, 4, 0);
            label15.Name = "label15";
            label15.Size = new Size(181, 23);
            label15.TabIndex = 10;
            label15.Text = "Sediment Density (g/cm³):";
            label15.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            label14.Location = new Point(376, 9);
            label14.Margin = new Padding(4, 0, 4, 0);
            label14.Name = "label14";
            label14.Size = new Size(167, 23);
            label14.TabIndex = 8;
            label14.Text = "Water Density (g/cm³):";
            label14.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel3
            // 
            panel3.Controls.Add(txtnSedCore);
            panel3.Controls.Add(label16);
            panel3.Dock = DockStyle.Top;
            panel3.Location = new Point(0, 0);
            panel3.Margin = new Padding(4, 3, 4, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(932, 35);
            panel3.TabIndex = 13;
            // 
            // txtnSedCore
            // 
            txtnSedCore.Location = new Point(236, 8);
            txtnSedCore.Margin = new Padding(4, 3, 4, 3);
            txtnSedCore.Name = "txtnSedCore";
            txtnSedCore.Size = new Size(55, 23);
            txtnSedCore.TabIndex = 13;
            txtnSedCore.Text = "0";
            txtnSedCore.KeyDown += txtnSedCore_KeyDown;
            txtnSedCore.Leave += txtnSedCore_Leave;
            // 
            // label16
            // 
            label16.Location = new Point(9, 8);
            label16.Margin = new Padding(4, 0, 4, 0);
            label16.Name = "label16";
            label16.Size = new Size(219, 23);
            label16.TabIndex = 12;
            label16.Text = "Number of SEDFlume Cores:";
            label16.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tabPageCoreAssignment
            // 
            tabPageCoreAssignment.Controls.Add(chkVarBed);
            tabPageCoreAssignment.Controls.Add(txtDefaultCore);
            tabPageCoreAssignment.Controls.Add(grbCoreIC);
            tabPageCoreAssignment.Controls.Add(label21);
            tabPageCoreAssignment.Location = new Point(4, 24);
            tabPageCoreAssignment.Margin = new Padding(4, 3, 4, 3);
            tabPageCoreAssignment.Name = "tabPageCoreAssignment";
            tabPageCoreAssignment.Size = new Size(932, 473);
            tabPageCoreAssignment.TabIndex = 5;
            tabPageCoreAssignment.Text = "Core Assignment";
            tabPageCoreAssignment.UseVisualStyleBackColor = true;
            // 
            // chkVarBed
            // 
            chkVarBed.AutoSize = true;
            chkVarBed.Location = new Point(18, 23);
            chkVarBed.Margin = new Padding(4, 3, 4, 3);
            chkVarBed.Name = "chkVarBed";
            chkVarBed.Size = new Size(261, 19);
            chkVarBed.TabIndex = 0;
            chkVarBed.Text = "Allow Core Definitions on a Cell by Cell Basis";
            chkVarBed.UseVisualStyleBackColor = true;
            chkVarBed.CheckedChanged += chkVarBed_CheckedChanged;
            // 
            // txtDefaultCore
            // 
            txtDefaultCore.Location = new Point(558, 21);
            txtDefaultCore.Margin = new Padding(4, 3, 4, 3);
            txtDefaultCore.Name = "txtDefaultCore";
            txtDefaultCore.Size = new Size(56, 23);
            txtDefaultCore.TabIndex = 2;
            txtDefaultCore.Text = "0";
            toolTipSedZLJ.SetToolTip(txtDefaultCore, "Used for Uniform Core option or cells whose core number falls outside the valid range.");
            // 
            // grbCoreIC
            // 
            grbCoreIC.Controls.Add(btnApply);
            grbCoreIC.Controls.Add(btnBrowse);
            grbCoreIC.Controls.Add(frameArmor);
            grbCoreIC.Controls.Add(tbxDSM);
            grbCoreIC.Controls.Add(lblCore1);
            grbCoreIC.Controls.Add(lblCore0);
            grbCoreIC.Controls.Add(rbnCoreIC2);
            grbCoreIC.Controls.Add(rbnCoreIC1);
            grbCoreIC.Location = new Point(18, 60);
            grbCoreIC.Margin = new Padding(4, 3, 4, 3);
            grbCoreIC.Name = "grbCoreIC";
            grbCoreIC.Padding = new Padding(4, 3, 4, 3);
            grbCoreIC.Size = new Size(886, 367);
            grbCoreIC.TabIndex = 3;
            grbCoreIC.TabStop = false;
            grbCoreIC.Text = "Spatially Varying Core Assignment";
            // 
            // btnApply
            // 
            btnApply.Location = new Point(684, 186);
            btnApply.Margin = new Padding(4, 3, 4, 3);
            btnApply.Name = "btnApply";
            btnApply.Size = new Size(88, 27);
            btnApply.TabIndex = 9;
            btnApply.Text = "&Apply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += btnApply_Click;
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new Point(684, 150);
            btnBrowse.Margin = new Padding(4, 3, 4, 3);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(88, 27);
            btnBrowse.TabIndex = 8;
            btnBrowse.Text = "&Browse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // frameArmor
            // 
            frameArmor.Controls.Add(rbnFormat1);
            frameArmor.Controls.Add(rbnFormat0);
            frameArmor.Location = new Point(19, 167);
            frameArmor.Margin = new Padding(4, 3, 4, 3);
            frameArmor.Name = "frameArmor";
            frameArmor.Padding = new Padding(4, 3, 4, 3);
            frameArmor.Size = new Size(400, 54);
            frameArmor.TabIndex = 5;
            frameArmor.TabStop = false;
            frameArmor.Text = "CORE_FIELD.SDF Format Option";
            // 
            // rbnFormat1
            // 
            rbnFormat1.AutoSize = true;
            rbnFormat1.Location = new Point(176, 22);
            rbnFormat1.Margin = new Padding(4, 3, 4, 3);
            rbnFormat1.Name = "rbnFormat1";
            rbnFormat1.Size = new Size(132, 19);
            rbnFormat1.TabIndex = 7;
            rbnFormat1.Text = "Sandia Lab Standard";
            rbnFormat1.UseVisualStyleBackColor = true;
            // 
            // rbnFormat0
            // 
            rbnFormat0.AutoSize = true;
            rbnFormat0.Checked = true;
            rbnFormat0.Location = new Point(26, 22);
            rbnFormat0.Margin = new Padding(4, 3, 4, 3);
            rbnFormat0.Name = "rbnFormat0";
            rbnFormat0.Size = new Size(92, 19);
            rbnFormat0.TabIndex = 6;
            rbnFormat0.TabStop = true;
            rbnFormat0.Text = "EVRALIX Standard";
            rbnFormat0.UseVisualStyleBackColor = true;
            // 
            // tbxDSM
            // 
            tbxDSM.Location = new Point(65, 120);
            tbxDSM.Margin = new Padding(4, 3, 4, 3);
            tbxDSM.Name = "tbxDSM";
            tbxDSM.Size = new Size(705, 23);
            tbxDSM.TabIndex = 4;
            toolTipSedZLJ.SetToolTip(tbxDSM, "P2D based Digital Sediment Model (DSM) Coverage File");
            // 
            // lblCore1
            // 
            lblCore1.AutoSize = true;
            lblCore1.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            lblCore1.Location = new Point(15, 91);
            lblCore1.Margin = new Padding(4, 0, 4, 0);
            lblCore1.Name = "lblCore1";
            lblCore1.Size = new Size(510, 14);
            lblCore1.TabIndex = 3;
            lblCore1.Text = "If any cells are outside all of the polygons the cell will be assigned the Default Core Number";
            // 
            // lblCore0
            // 
            lblCore0.AutoSize = true;
            lblCore0.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            lblCore0.Location = new Point(54, 72);
            lblCore0.Margin = new Padding(4, 0, 4, 0);
            lblCore0.Name = "lblCore0";
            lblCore0.Size = new Size(341, 14);
            lblCore0.TabIndex = 2;
            lblCore0.Text = "File can contain one or more polygons with Core Number IDs";
            // 
            // rbnCoreIC2
            // 
            rbnCoreIC2.AutoSize = true;
            rbnCoreIC2.Location = new Point(19, 47);
            rbnCoreIC2.Margin = new Padding(4, 3, 4, 3);
            rbnCoreIC2.Name = "rbnCoreIC2";
            rbnCoreIC2.Size = new Size(326, 19);
            rbnCoreIC2.TabIndex = 1;
            rbnCoreIC2.Text = "Assign Core Numbers using Polygons with ID's (e.g. P2D)";
            rbnCoreIC2.UseVisualStyleBackColor = true;
            rbnCoreIC2.CheckedChanged += rbnCoreIC1_CheckedChanged;
            // 
            // rbnCoreIC1
            // 
            rbnCoreIC1.AutoSize = true;
            rbnCoreIC1.Checked = true;
            rbnCoreIC1.Location = new Point(19, 22);
            rbnCoreIC1.Margin = new Padding(4, 3, 4, 3);
            rbnCoreIC1.Name = "rbnCoreIC1";
            rbnCoreIC1.Size = new Size(430, 19);
            rbnCoreIC1.TabIndex = 0;
            rbnCoreIC1.TabStop = true;
            rbnCoreIC1.Text = "Nearest Neighbor Approach to Assign  Core Numbers using Core XY Settings";
            rbnCoreIC1.UseVisualStyleBackColor = true;
            rbnCoreIC1.CheckedChanged += rbnCoreIC1_CheckedChanged;
            // 
            // label21
            // 
            label21.Location = new Point(315, 21);
            label21.Margin = new Padding(4, 0, 4, 0);
            label21.Name = "label21";
            label21.Size = new Size(236, 23);
            label21.TabIndex = 1;
            label21.Text = "Default Core Number:";
            label21.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tabPageWaveOptions
            // 
            tabPageWaveOptions.Controls.Add(chkEQ);
            tabPageWaveOptions.Controls.Add(chkToxics);
            tabPageWaveOptions.Controls.Add(cbxWave);
            tabPageWaveOptions.Controls.Add(label59);
            tabPageWaveOptions.Controls.Add(label61);
            tabPageWaveOptions.Location = new Point(4, 24);
            tabPageWaveOptions.Margin = new Padding(4, 3, 4, 3);
            tabPageWaveOptions.Name = "tabPageWaveOptions";
            tabPageWaveOptions.Size = new Size(932, 473);
            tabPageWaveOptions.TabIndex = 6;
            tabPageWaveOptions.Text = "Wave Options";
            tabPageWaveOptions.UseVisualStyleBackColor = true;
            // 
            // chkEQ
            // 
            chkEQ.AutoSize = true;
            chkEQ.Location = new Point(24, 144);
            chkEQ.Margin = new Padding(4, 3, 4, 3);
            chkEQ.Name = "chkEQ";
            chkEQ.Size = new Size(174, 19);
            chkEQ.TabIndex = 4;
            chkEQ.Text = "Use Equilibrium Partitioning";
            chkEQ.UseVisualStyleBackColor = true;
            chkEQ.Visible = false;
            // 
            // chkToxics
            // 
            chkToxics.AutoSize = true;
            chkToxics.Location = new Point(24, 118);
            chkToxics.Margin = new Padding(4, 3, 4, 3);
            chkToxics.Name = "chkToxics";
            chkToxics.Size = new Size(214, 19);
            chkToxics.TabIndex = 3;
            chkToxics.Text = "Compute Contaminant Partitioning";
            chkToxics.UseVisualStyleBackColor = true;
            chkToxics.Visible = false;
            // 
            // cbxWave
            // 
            cbxWave.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxWave.FormattingEnabled = true;
            cbxWave.Items.AddRange(new object[] { "No Wave Action", "Wind Wave (SEDZLJ)", "STWAVE Wave" });
            cbxWave.Location = new Point(220, 35);
            cbxWave.Margin = new Padding(4, 3, 4, 3);
            cbxWave.Name = "cbxWave";
            cbxWave.Size = new Size(303, 23);
            cbxWave.TabIndex = 2;
            // 
            // label59
            // 
            label59.AutoSize = true;
            label59.Location = new Point(4, 9);
            label59.Margin = new Padding(4, 0, 4, 0);
            label59.Name = "label59";
            label59.Size = new Size(243, 15);
            label59.TabIndex = 0;
            label59.Text = "SEDZLJ wave options impact bed shears only";
            // 
            // label61
            // 
            label61.Location = new Point(9, 35);
            label61.Margin = new Padding(4, 0, 4, 0);
            label61.Name = "label61";
            label61.Size = new Size(204, 23);
            label61.TabIndex = 1;
            label61.Text = "Wave Action Option:";
            label61.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tabPageMiscellaneous
            // 
            tabPageMiscellaneous.Controls.Add(groupBox7);
            tabPageMiscellaneous.Controls.Add(groupBox13);
            tabPageMiscellaneous.Controls.Add(groupBox12);
            tabPageMiscellaneous.Location = new Point(4, 24);
            tabPageMiscellaneous.Margin = new Padding(4, 3, 4, 3);
            tabPageMiscellaneous.Name = "tabPageMiscellaneous";
            tabPageMiscellaneous.Padding = new Padding(9);
            tabPageMiscellaneous.Size = new Size(932, 473);
            tabPageMiscellaneous.TabIndex = 7;
            tabPageMiscellaneous.Text = "Miscellaneous";
            tabPageMiscellaneous.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(gridSizes);
            groupBox7.Location = new Point(518, 13);
            groupBox7.Margin = new Padding(2);
            groupBox7.Name = "groupBox7";
            groupBox7.Padding = new Padding(2);
            groupBox7.Size = new Size(401, 246);
            groupBox7.TabIndex = 20;
            groupBox7.TabStop = false;
            groupBox7.Text = "Class Maximum Grain Size (μm) (Used for Computing D50 Only)";
            groupBox7.Visible = false;
            // 
            // gridSizes
            // 
            gridSizes.AllowUserToAddRows = false;
            gridSizes.AllowUserToDeleteRows = false;
            gridSizes.AllowUserToResizeRows = false;
            gridSizes.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            gridSizes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gridSizes.Location = new Point(19, 31);
            gridSizes.Margin = new Padding(4, 3, 4, 3);
            gridSizes.Name = "gridSizes";
            gridSizes.RowHeadersVisible = false;
            gridSizes.RowHeadersWidth = 51;
            gridSizes.Size = new Size(349, 188);
            gridSizes.TabIndex = 27;
            gridSizes.KeyDown += gridSizes_KeyDown;
            // 
            // groupBox13
            // 
            groupBox13.Controls.Add(txtTauConst);
            groupBox13.Controls.Add(label10);
            groupBox13.Controls.Add(chkTauConst);
            groupBox13.Location = new Point(9, 143);
            groupBox13.Margin = new Padding(4, 3, 4, 3);
            groupBox13.Name = "groupBox13";
            groupBox13.Padding = new Padding(4, 3, 4, 3);
            groupBox13.Size = new Size(503, 114);
            groupBox13.TabIndex = 19;
            groupBox13.TabStop = false;
            groupBox13.Text = "Use Constant Bed Shear Stress (Testing Only) ";
            // 
            // txtTauConst
            // 
            txtTauConst.Location = new Point(432, 62);
            txtTauConst.Margin = new Padding(4, 3, 4, 3);
            txtTauConst.Name = "txtTauConst";
            txtTauConst.Size = new Size(63, 23);
            txtTauConst.TabIndex = 2;
            txtTauConst.Text = "0";
            // 
            // label10
            // 
            label10.Location = new Point(13, 62);
            label10.Margin = new Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new Size(412, 23);
            label10.TabIndex = 1;
            label10.Text = "Constant Bed Shear Stress (Testing Only) (dynes/cm²):";
            label10.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkTauConst
            // 
            chkTauConst.CheckAlign = ContentAlignment.MiddleRight;
            chkTauConst.Location = new Point(119, 36);
            chkTauConst.Margin = new Padding(4, 3, 4, 3);
            chkTauConst.Name = "chkTauConst";
            chkTauConst.Size = new Size(377, 20);
            chkTauConst.TabIndex = 0;
            chkTauConst.Text = "Use Constant Bed Shear Stress";
            chkTauConst.TextAlign = ContentAlignment.MiddleRight;
            chkTauConst.UseVisualStyleBackColor = true;
            chkTauConst.CheckedChanged += chkTauConst_CheckedChanged;
            // 
            // groupBox12
            // 
            groupBox12.Controls.Add(txtSkinFiction);
            groupBox12.Controls.Add(label1);
            groupBox12.Controls.Add(chkSkinFiction);
            groupBox12.Location = new Point(9, 13);
            groupBox12.Margin = new Padding(4, 3, 4, 3);
            groupBox12.Name = "groupBox12";
            groupBox12.Padding = new Padding(4, 3, 4, 3);
            groupBox12.Size = new Size(503, 114);
            groupBox12.TabIndex = 0;
            groupBox12.TabStop = false;
            groupBox12.Text = "Skin Friction Options";
            // 
            // txtSkinFiction
            // 
            txtSkinFiction.Location = new Point(432, 60);
            txtSkinFiction.Margin = new Padding(4, 3, 4, 3);
            txtSkinFiction.Name = "txtSkinFiction";
            txtSkinFiction.Size = new Size(63, 23);
            txtSkinFiction.TabIndex = 2;
            txtSkinFiction.Text = "0";
            // 
            // label1
            // 
            label1.Location = new Point(9, 60);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(415, 23);
            label1.TabIndex = 1;
            label1.Text = "User Specified Grainsize to Compute Skin Friction (μm):";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkSkinFiction
            // 
            chkSkinFiction.CheckAlign = ContentAlignment.MiddleRight;
            chkSkinFiction.Location = new Point(135, 36);
            chkSkinFiction.Margin = new Padding(4, 3, 4, 3);
            chkSkinFiction.Name = "chkSkinFiction";
            chkSkinFiction.Size = new Size(360, 20);
            chkSkinFiction.TabIndex = 0;
            chkSkinFiction.Text = "Compute Skin Friction from D50";
            chkSkinFiction.TextAlign = ContentAlignment.MiddleRight;
            chkSkinFiction.UseVisualStyleBackColor = true;
            chkSkinFiction.CheckedChanged += chkSkinFiction_CheckedChanged;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(757, 8);
            btnCancel.Margin = new Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(142, 27);
            btnCancel.TabIndex = 14;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(566, 6);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(142, 27);
            btnOK.TabIndex = 13;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // statusStrip1
            // 
            statusStrip1.ImageScalingSize = new Size(20, 20);
            statusStrip1.Items.AddRange(new ToolStripItem[] { tsslStatusLabel, tsslStatus, tsslDescription, toolStripProgressBar1 });
            statusStrip1.Location = new Point(0, 625);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Padding = new Padding(1, 0, 16, 0);
            statusStrip1.Size = new Size(940, 22);
            statusStrip1.TabIndex = 50;
            statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatusLabel
            // 
            tsslStatusLabel.Name = "tsslStatusLabel";
            tsslStatusLabel.Size = new Size(0, 17);
            // 
            // tsslStatus
            // 
            tsslStatus.Name = "tsslStatus";
            tsslStatus.Size = new Size(0, 17);
            // 
            // tsslDescription
            // 
            tsslDescription.Name = "tsslDescription";
            tsslDescription.Size = new Size(923, 17);
            tsslDescription.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new Size(210, 18);
            toolStripProgressBar1.Visible = false;
            // 
            // errSed
            // 
            errSed.ContainerControl = this;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnOK);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 583);
            panel1.Margin = new Padding(4, 3, 4, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(940, 42);
            panel1.TabIndex = 49;
            // 
            // panel2
            // 
            panel2.Controls.Add(tabSEDZLJ);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 82);
            panel2.Margin = new Padding(4, 3, 4, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(940, 501);
            panel2.TabIndex = 10;
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewTextBoxColumn6.HeaderText = "Class";
            dataGridViewTextBoxColumn6.MinimumWidth = 6;
            dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            dataGridViewTextBoxColumn6.Visible = false;
            dataGridViewTextBoxColumn6.Width = 60;
            // 
            // dataGridViewTextBoxColumn7
            // 
            dataGridViewTextBoxColumn7.HeaderText = "Size (um)";
            dataGridViewTextBoxColumn7.MinimumWidth = 6;
            dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            dataGridViewTextBoxColumn7.Width = 70;
            // 
            // dataGridViewTextBoxColumn8
            // 
            dataGridViewTextBoxColumn8.HeaderText = "Critical Shear Stress for Erosion (dynes/cm2)";
            dataGridViewTextBoxColumn8.MinimumWidth = 6;
            dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            dataGridViewTextBoxColumn8.Width = 150;
            // 
            // frmSEDZLJInput
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(940, 647);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(statusStrip1);
            Controls.Add(groupBox1);
            HelpButton = true;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(5);
            MinimizeBox = false;
            Name = "frmSEDZLJInput";
            StartPosition = FormStartPosition.CenterScreen;
            Tag = "245104705";
            Text = "SEDZLJ Sediment and Sediment Bed Properties";
            HelpButtonClicked += frmSEDZLJInput_HelpButtonClicked;
            Load += frm_SedInput_Load;
            HelpRequested += frmSEDZLJInput_HelpRequested;
            Resize += frmSEDZLJInput_Resize;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabSEDZLJ.ResumeLayout(false);
            tabPageGeneral.ResumeLayout(false);
            grbErateOpt.ResumeLayout(false);
            grbErateOpt.PerformLayout();
            groupBox9.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tabPageSedProperties.ResumeLayout(false);
            groupBox10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvSed).EndInit();
            groupBox11.ResumeLayout(false);
            tabPageSediment_Bed.ResumeLayout(false);
            grbSedBed.ResumeLayout(false);
            grbSedBed.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            grbSedbedErosion.ResumeLayout(false);
            grbSedbedErosion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSed1).EndInit();
            tabPageErosionRates.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvErosion).EndInit();
            tabPageCoreDefinitions.ResumeLayout(false);
            panel4.ResumeLayout(false);
            grbSedCoreDef.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            grbBedProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvCore0).EndInit();
            grbSedFlume.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvCore1).EndInit();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            nudCoreIdx.EndInit();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            tabPageCoreAssignment.ResumeLayout(false);
            tabPageCoreAssignment.PerformLayout();
            grbCoreIC.ResumeLayout(false);
            grbCoreIC.PerformLayout();
            frameArmor.ResumeLayout(false);
            frameArmor.PerformLayout();
            tabPageWaveOptions.ResumeLayout(false);
            tabPageWaveOptions.PerformLayout();
            tabPageMiscellaneous.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridSizes).EndInit();
            groupBox13.ResumeLayout(false);
            groupBox13.PerformLayout();
            groupBox12.ResumeLayout(false);
            groupBox12.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errSed).EndInit();
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
