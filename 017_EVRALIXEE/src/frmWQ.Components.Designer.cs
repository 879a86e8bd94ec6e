using EVRALIX.Controls;

namespace EVRALIX.EE
{
    partial class frmWQ
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWQ));
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            tabControlWQ = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            groupBox14 = new System.Windows.Forms.GroupBox();
            btnInitWQParamFromFile = new System.Windows.Forms.Button();
            cbxZeroNegativeConcenstration = new System.Windows.Forms.CheckBox();
            cbxOutputNegativeConc = new System.Windows.Forms.CheckBox();
            cbxOutputRestartFile = new System.Windows.Forms.CheckBox();
            groupBox12 = new System.Windows.Forms.GroupBox();
            btnLightExtinction = new System.Windows.Forms.Button();
            groupBox16 = new System.Windows.Forms.GroupBox();
            chkKineticZone = new System.Windows.Forms.CheckBox();
            btnDefineZone = new System.Windows.Forms.Button();
            btnKineticZoneModify = new System.Windows.Forms.Button();
            txtKineticNumZones = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            btnFecalColiformDecay = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label10 = new System.Windows.Forms.Label();
            cboKineticOption = new System.Windows.Forms.ComboBox();
            txtKineticOption_TimeStep = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            btnKineticOption_Param = new System.Windows.Forms.Button();
            txtKineticOption_Simulate = new System.Windows.Forms.TextBox();
            tabPage2 = new System.Windows.Forms.TabPage();
            groupBox2 = new System.Windows.Forms.GroupBox();
            groupBox18 = new System.Windows.Forms.GroupBox();
            txtElevOffset = new System.Windows.Forms.TextBox();
            label21 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            cbxDOSelev = new System.Windows.Forms.ComboBox();
            cbxDOSfrom = new System.Windows.Forms.ComboBox();
            groupBox4 = new System.Windows.Forms.GroupBox();
            txtReadAdj = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            cbxReaerationOpt = new System.Windows.Forms.ComboBox();
            txtKRO = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            btnTemperature = new System.Windows.Forms.Button();
            groupBox3 = new System.Windows.Forms.GroupBox();
            btnNutrients_ModifyParameters = new System.Windows.Forms.Button();
            rdNutrients_Conhensive = new System.Windows.Forms.RadioButton();
            rdNutrients_Total = new System.Windows.Forms.RadioButton();
            rdNutrients_None = new System.Windows.Forms.RadioButton();
            btnNutrients_COD = new System.Windows.Forms.Button();
            btnNutrients_Phosphorus = new System.Windows.Forms.Button();
            btnNutrients_Nitrogen = new System.Windows.Forms.Button();
            btnNutrients_Carbon = new System.Windows.Forms.Button();
            tabPage3 = new System.Windows.Forms.TabPage();
            groupBox15 = new System.Windows.Forms.GroupBox();
            txtNCShf = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            chkShellfish = new System.Windows.Forms.CheckBox();
            btnShellfish = new System.Windows.Forms.Button();
            groupBox11 = new System.Windows.Forms.GroupBox();
            chkRPEM = new System.Windows.Forms.CheckBox();
            btnModify = new System.Windows.Forms.Button();
            groupBox17 = new System.Windows.Forms.GroupBox();
            txtNCZoo = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            chkZooplankton = new System.Windows.Forms.CheckBox();
            btnZooplankton = new System.Windows.Forms.Button();
            grbAlgaeClasses = new System.Windows.Forms.GroupBox();
            btnEdit = new System.Windows.Forms.Button();
            txtNC = new System.Windows.Forms.TextBox();
            label17 = new System.Windows.Forms.Label();
            groupBox13 = new System.Windows.Forms.GroupBox();
            txtFracSR = new System.Windows.Forms.TextBox();
            label14 = new System.Windows.Forms.Label();
            txtDailyAvg = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            cboSource = new System.Windows.Forms.ComboBox();
            btnModifyData = new System.Windows.Forms.Button();
            tabPage4 = new System.Windows.Forms.TabPage();
            grbWQIC = new System.Windows.Forms.GroupBox();
            dgvWQ = new System.Windows.Forms.DataGridView();
            colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colIC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            groupBox5 = new System.Windows.Forms.GroupBox();
            label11 = new System.Windows.Forms.Label();
            groupBox6 = new System.Windows.Forms.GroupBox();
            btnInitialConditions_Init = new System.Windows.Forms.Button();
            btnImportICFiles = new System.Windows.Forms.Button();
            btnInitialConditions_Varying = new System.Windows.Forms.Button();
            cboInitialConditions = new System.Windows.Forms.ComboBox();
            tabPage5 = new System.Windows.Forms.TabPage();
            groupBox9 = new System.Windows.Forms.GroupBox();
            txtWQTimeSerieNumConc = new System.Windows.Forms.TextBox();
            label22 = new System.Windows.Forms.Label();
            btnWQTimeSerieConc = new System.Windows.Forms.Button();
            btnConvertConctoML = new System.Windows.Forms.Button();
            btnConvertMLtoConc = new System.Windows.Forms.Button();
            btnImportConcFile = new System.Windows.Forms.Button();
            btnImportMLFile = new System.Windows.Forms.Button();
            txtWQTimeSerieNumML = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            btnWQTimeSerie = new System.Windows.Forms.Button();
            groupBox8 = new System.Windows.Forms.GroupBox();
            btnBoundaryConditions_Dry = new System.Windows.Forms.Button();
            btnBoundaryConditions_West = new System.Windows.Forms.Button();
            groupBox7 = new System.Windows.Forms.GroupBox();
            label12 = new System.Windows.Forms.Label();
            cboBoundaryCondition = new System.Windows.Forms.ComboBox();
            btnOverrideSeries = new System.Windows.Forms.Button();
            btnAppendSeries = new System.Windows.Forms.Button();
            tabPage6 = new System.Windows.Forms.TabPage();
            groupBox10 = new System.Windows.Forms.GroupBox();
            txtDiagensisZoneTotal = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            txtComputeMethod = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            btnModifyParam = new System.Windows.Forms.Button();
            toolTipWQ = new ToolTip(components);
            errorProviderWQ = new System.Windows.Forms.ErrorProvider(components);
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            gridViewCheckBoxColumn1 = new GridViewCheckBoxColumn();
            tabControlWQ.SuspendLayout();
            tabPage1.SuspendLayout();
            groupBox14.SuspendLayout();
            groupBox12.SuspendLayout();
            groupBox16.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPage2.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox18.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox3.SuspendLayout();
            tabPage3.SuspendLayout();
            groupBox15.SuspendLayout();
            groupBox11.SuspendLayout();
            groupBox17.SuspendLayout();
            grbAlgaeClasses.SuspendLayout();
            groupBox13.SuspendLayout();
            tabPage4.SuspendLayout();
            grbWQIC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvWQ).BeginInit();
            groupBox5.SuspendLayout();
            groupBox6.SuspendLayout();
            tabPage5.SuspendLayout();
            groupBox9.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox7.SuspendLayout();
            tabPage6.SuspendLayout();
            groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProviderWQ).BeginInit();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(569, 477);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 37;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(460, 477);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 36;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += this.btnOK_Click;
            // 
            // tabControlWQ
            // 
            tabControlWQ.Controls.Add(tabPage1);
            tabControlWQ.Controls.Add(tabPage2);
            tabControlWQ.Controls.Add(tabPage3);
            tabControlWQ.Controls.Add(tabPage4);
            tabControlWQ.Controls.Add(tabPage5);
            tabControlWQ.Controls.Add(tabPage6);
            tabControlWQ.Location = new System.Drawing.Point(14, 14);
            tabControlWQ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabControlWQ.Name = "tabControlWQ";
            tabControlWQ.SelectedIndex = 0;
            tabControlWQ.Size = new System.Drawing.Size(734, 456);
            tabControlWQ.TabIndex = 0;
            tabControlWQ.SelectedIndexChanged += this.tabControlWQ_SelectedIndexChanged;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(groupBox14);
            tabPage1.Controls.Add(groupBox12);
            tabPage1.Controls.Add(groupBox1);
            tabPage1.Location = new System.Drawing.Point(4, 24);
            tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage1.Size = new System.Drawing.Size(726, 428);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "Kinetics";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox14
            // 
            groupBox14.Controls.Add(btnInitWQParamFromFile);
            groupBox14.Controls.Add(cbxZeroNegativeConcenstration);
            groupBox14.Controls.Add(cbxOutputNegativeConc);
            groupBox14.Location = new System.Drawing.Point(413, 13);
            groupBox14.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox14.Name = "groupBox14";
            groupBox14.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox14.Size = new System.Drawing.Size(298, 126);
            groupBox14.TabIndex = 2;
            groupBox14.TabStop = false;
            groupBox14.Text = "Miscellaneous";
            // 
            // btnInitWQParamFromFile
            // 
            btnInitWQParamFromFile.Location = new System.Drawing.Point(21, 91);
            btnInitWQParamFromFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnInitWQParamFromFile.Name = "btnInitWQParamFromFile";
            btnInitWQParamFromFile.Size = new System.Drawing.Size(251, 27);
            btnInitWQParamFromFile.TabIndex = 4;
            btnInitWQParamFromFile.Text = "Initialize WQ Parameters from File";
            toolTipWQ.SetToolTip(btnInitWQParamFromFile, "Load WQ Parameters from an Existing WQ3DWC.INP File");
            btnInitWQParamFromFile.UseVisualStyleBackColor = true;
            btnInitWQParamFromFile.Click += this.btnInitWQParamFromFile_Click;
            // 
            // cbxZeroNegativeConcenstration
            // 
            cbxZeroNegativeConcenstration.AutoSize = true;
            cbxZeroNegativeConcenstration.Location = new System.Drawing.Point(13, 54);
            cbxZeroNegativeConcenstration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxZeroNegativeConcenstration.Name = "cbxZeroNegativeConcenstration";
            cbxZeroNegativeConcenstration.Size = new System.Drawing.Size(184, 19);
            cbxZeroNegativeConcenstration.TabIndex = 3;
            cbxZeroNegativeConcenstration.Text = "Zero Negative Concentrations";
            cbxZeroNegativeConcenstration.UseVisualStyleBackColor = true;
            // 
            // cbxOutputNegativeConc
            // 
            cbxOutputNegativeConc.AutoSize = true;
            cbxOutputNegativeConc.Location = new System.Drawing.Point(13, 23);
            cbxOutputNegativeConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxOutputNegativeConc.Name = "cbxOutputNegativeConc";
            cbxOutputNegativeConc.Size = new System.Drawing.Size(257, 19);
            cbxOutputNegativeConc.TabIndex = 2;
            cbxOutputNegativeConc.Text = "Output Negative Concentration Diagnostics";
            cbxOutputNegativeConc.UseVisualStyleBackColor = true;
            cbxOutputNegativeConc.CheckedChanged += this.cbxOutputNegativeConc_CheckedChanged;
            // 
            // groupBox12
            // 
            groupBox12.Controls.Add(btnLightExtinction);
            groupBox12.Controls.Add(groupBox16);
            groupBox12.Controls.Add(btnFecalColiformDecay);
            groupBox12.Location = new System.Drawing.Point(13, 163);
            groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox12.Name = "groupBox12";
            groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox12.Size = new System.Drawing.Size(698, 183);
            groupBox12.TabIndex = 3;
            groupBox12.TabStop = false;
            groupBox12.Text = "Water Column Kinetics ";
            // 
            // btnLightExtinction
            // 
            btnLightExtinction.Location = new System.Drawing.Point(27, 138);
            btnLightExtinction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnLightExtinction.Name = "btnLightExtinction";
            btnLightExtinction.Size = new System.Drawing.Size(204, 27);
            btnLightExtinction.TabIndex = 45;
            btnLightExtinction.Text = "Light Extinction";
            btnLightExtinction.UseVisualStyleBackColor = true;
            btnLightExtinction.Click += this.btnLightExtinctionOpt_Click;
            // 
            // groupBox16
            // 
            groupBox16.Controls.Add(chkKineticZone);
            groupBox16.Controls.Add(btnDefineZone);
            groupBox16.Controls.Add(btnKineticZoneModify);
            groupBox16.Controls.Add(txtKineticNumZones);
            groupBox16.Controls.Add(label8);
            groupBox16.Location = new System.Drawing.Point(10, 22);
            groupBox16.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox16.Name = "groupBox16";
            groupBox16.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox16.Size = new System.Drawing.Size(664, 99);
            groupBox16.TabIndex = 44;
            groupBox16.TabStop = false;
            groupBox16.Text = "Zone Settings";
            // 
            // chkKineticZone
            // 
            chkKineticZone.Location = new System.Drawing.Point(379, 25);
            chkKineticZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkKineticZone.Name = "chkKineticZone";
            chkKineticZone.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            chkKineticZone.Size = new System.Drawing.Size(261, 29);
            chkKineticZone.TabIndex = 0;
            chkKineticZone.Text = "Use Zones for Kinetics";
            chkKineticZone.UseVisualStyleBackColor = true;
            chkKineticZone.CheckedChanged += this.chkKineticZone_CheckedChanged;
            // 
            // btnDefineZone
            // 
            btnDefineZone.Location = new System.Drawing.Point(550, 61);
            btnDefineZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnDefineZone.Name = "btnDefineZone";
            btnDefineZone.Size = new System.Drawing.Size(91, 27);
            btnDefineZone.TabIndex = 10;
            btnDefineZone.Text = "Define Zones";
            btnDefineZone.UseVisualStyleBackColor = true;
            btnDefineZone.Click += this.btnDefineZone_Click;
            // 
            // btnKineticZoneModify
            // 
            btnKineticZoneModify.Location = new System.Drawing.Point(16, 27);
            btnKineticZoneModify.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnKineticZoneModify.Name = "btnKineticZoneModify";
            btnKineticZoneModify.Size = new System.Drawing.Size(203, 27);
            btnKineticZoneModify.TabIndex = 1;
            btnKineticZoneModify.Text = "Modify Kinetic Parameters";
            btnKineticZoneModify.UseVisualStyleBackColor = true;
            btnKineticZoneModify.Click += this.btnKineticZoneModify_Click;
            // 
            // txtKineticNumZones
            // 
            txtKineticNumZones.Location = new System.Drawing.Point(509, 63);
            txtKineticNumZones.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtKineticNumZones.Name = "txtKineticNumZones";
            txtKineticNumZones.ReadOnly = true;
            txtKineticNumZones.Size = new System.Drawing.Size(34, 23);
            txtKineticNumZones.TabIndex = 3;
            toolTipWQ.SetToolTip(txtKineticNumZones, "Number of transport steps for each kinetic update.");
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(376, 62);
            label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(133, 23);
            label8.TabIndex = 2;
            label8.Text = "Number of Zones:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFecalColiformDecay
            // 
            btnFecalColiformDecay.Location = new System.Drawing.Point(450, 138);
            btnFecalColiformDecay.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnFecalColiformDecay.Name = "btnFecalColiformDecay";
            btnFecalColiformDecay.Size = new System.Drawing.Size(201, 27);
            btnFecalColiformDecay.TabIndex = 13;
            btnFecalColiformDecay.Text = "Fecal Coliform Decay";
            btnFecalColiformDecay.UseVisualStyleBackColor = true;
            btnFecalColiformDecay.Click += this.btnFecalColiformDecay_Click;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(cboKineticOption);
            groupBox1.Controls.Add(txtKineticOption_TimeStep);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(btnKineticOption_Param);
            groupBox1.Controls.Add(txtKineticOption_Simulate);
            groupBox1.Location = new System.Drawing.Point(13, 13);
            groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Size = new System.Drawing.Size(393, 126);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Global Kinetics Options";
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(5, 23);
            label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(66, 23);
            label10.TabIndex = 0;
            label10.Text = "Options:";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboKineticOption
            // 
            cboKineticOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboKineticOption.FormattingEnabled = true;
            cboKineticOption.Location = new System.Drawing.Point(74, 23);
            cboKineticOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cboKineticOption.Name = "cboKineticOption";
            cboKineticOption.Size = new System.Drawing.Size(308, 23);
            cboKineticOption.TabIndex = 1;
            cboKineticOption.SelectedIndexChanged += this.cboKineticOption_SelectedIndexChanged;
            cboKineticOption.SelectedValueChanged += this.cboKineticOption_SelectedValueChanged;
            // 
            // txtKineticOption_TimeStep
            // 
            txtKineticOption_TimeStep.Location = new System.Drawing.Point(325, 90);
            txtKineticOption_TimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtKineticOption_TimeStep.Name = "txtKineticOption_TimeStep";
            txtKineticOption_TimeStep.Size = new System.Drawing.Size(56, 23);
            txtKineticOption_TimeStep.TabIndex = 4;
            toolTipWQ.SetToolTip(txtKineticOption_TimeStep, "The number of seconds between kinetic rate updates to the WQ parameters.");
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(103, 90);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(219, 23);
            label1.TabIndex = 0;
            label1.Text = "Kinetic Update Time Step(s):";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(239, 56);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(83, 23);
            label3.TabIndex = 0;
            label3.Text = "# Simulated:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnKineticOption_Param
            // 
            btnKineticOption_Param.Location = new System.Drawing.Point(74, 54);
            btnKineticOption_Param.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnKineticOption_Param.Name = "btnKineticOption_Param";
            btnKineticOption_Param.Size = new System.Drawing.Size(155, 27);
            btnKineticOption_Param.TabIndex = 2;
            btnKineticOption_Param.Text = "Parameter Selection";
            toolTipWQ.SetToolTip(btnKineticOption_Param, "Enable/Disable Parameter Simulation");
            btnKineticOption_Param.UseVisualStyleBackColor = true;
            btnKineticOption_Param.Click += this.btnKineticOption_Param_Click;
            // 
            // txtKineticOption_Simulate
            // 
            txtKineticOption_Simulate.Location = new System.Drawing.Point(325, 56);
            txtKineticOption_Simulate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtKineticOption_Simulate.Name = "txtKineticOption_Simulate";
            txtKineticOption_Simulate.ReadOnly = true;
            txtKineticOption_Simulate.Size = new System.Drawing.Size(56, 23);
            txtKineticOption_Simulate.TabIndex = 3;
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(groupBox2);
            tabPage2.Location = new System.Drawing.Point(4, 24);
            tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage2.Size = new System.Drawing.Size(726, 428);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "Nutrients";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(groupBox18);
            groupBox2.Controls.Add(groupBox4);
            groupBox2.Controls.Add(btnTemperature);
            groupBox2.Controls.Add(groupBox3);
            groupBox2.Controls.Add(btnNutrients_COD);
            groupBox2.Controls.Add(btnNutrients_Phosphorus);
            groupBox2.Controls.Add(btnNutrients_Nitrogen);
            groupBox2.Controls.Add(btnNutrients_Carbon);
            groupBox2.Location = new System.Drawing.Point(7, 7);
            groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Size = new System.Drawing.Size(710, 414);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Nutrient Options && Parameters";
            // 
            // groupBox18
            // 
            groupBox18.Controls.Add(txtElevOffset);
            groupBox18.Controls.Add(label21);
            groupBox18.Controls.Add(label20);
            groupBox18.Controls.Add(label19);
            groupBox18.Controls.Add(cbxDOSelev);
            groupBox18.Controls.Add(cbxDOSfrom);
            groupBox18.Location = new System.Drawing.Point(320, 220);
            groupBox18.Margin = new System.Windows.Forms.Padding(2);
            groupBox18.Name = "groupBox18";
            groupBox18.Padding = new System.Windows.Forms.Padding(2);
            groupBox18.Size = new System.Drawing.Size(364, 153);
            groupBox18.TabIndex = 46;
            groupBox18.TabStop = false;
            groupBox18.Text = "DO Saturation Options";
            // 
            // txtElevOffset
            // 
            txtElevOffset.Location = new System.Drawing.Point(289, 108);
            txtElevOffset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtElevOffset.Name = "txtElevOffset";
            txtElevOffset.Size = new System.Drawing.Size(67, 23);
            txtElevOffset.TabIndex = 8;
            toolTipWQ.SetToolTip(txtElevOffset, "Offset to add to bottom elevation for elevation adjustments.");
            // 
            // label21
            // 
            label21.Location = new System.Drawing.Point(68, 107);
            label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(219, 23);
            label21.TabIndex = 7;
            label21.Text = "Elevation Offset (m):";
            label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            label20.Anchor = System.Windows.Forms.AnchorStyles.None;
            label20.Location = new System.Drawing.Point(-2, 69);
            label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(194, 23);
            label20.TabIndex = 2;
            label20.Text = "Elevation Adjusment Approach:";
            label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            label19.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label19.Location = new System.Drawing.Point(10, 29);
            label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(180, 23);
            label19.TabIndex = 2;
            label19.Text = "Saturation Formulation:";
            label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDOSelev
            // 
            cbxDOSelev.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxDOSelev.FormattingEnabled = true;
            cbxDOSelev.Items.AddRange(new object[] { "Not used", "Chapra et al. (1997)", "Zison et al. (1978)" });
            cbxDOSelev.Location = new System.Drawing.Point(194, 70);
            cbxDOSelev.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxDOSelev.Name = "cbxDOSelev";
            cbxDOSelev.Size = new System.Drawing.Size(163, 23);
            cbxDOSelev.TabIndex = 3;
            cbxDOSelev.SelectedIndexChanged += this.cbxDOSelev_SelectedIndexChanged;
            // 
            // cbxDOSfrom
            // 
            cbxDOSfrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxDOSfrom.FormattingEnabled = true;
            cbxDOSfrom.Items.AddRange(new object[] { "Garcia and Gordon (1992)", "Chapra et al. (1997)", "Genet et al. (1974) " });
            cbxDOSfrom.Location = new System.Drawing.Point(194, 29);
            cbxDOSfrom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxDOSfrom.Name = "cbxDOSfrom";
            cbxDOSfrom.Size = new System.Drawing.Size(163, 23);
            cbxDOSfrom.TabIndex = 3;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(txtReadAdj);
            groupBox4.Controls.Add(label18);
            groupBox4.Controls.Add(label9);
            groupBox4.Controls.Add(cbxReaerationOpt);
            groupBox4.Controls.Add(txtKRO);
            groupBox4.Controls.Add(label16);
            groupBox4.Location = new System.Drawing.Point(320, 36);
            groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox4.Size = new System.Drawing.Size(364, 133);
            groupBox4.TabIndex = 45;
            groupBox4.TabStop = false;
            groupBox4.Text = "Reaeration Options";
            // 
            // txtReadAdj
            // 
            txtReadAdj.Location = new System.Drawing.Point(289, 83);
            txtReadAdj.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtReadAdj.Name = "txtReadAdj";
            txtReadAdj.Size = new System.Drawing.Size(67, 23);
            txtReadAdj.TabIndex = 6;
            toolTipWQ.SetToolTip(txtReadAdj, "Multiplicative factor to adjust computed reaeration.");
            // 
            // label18
            // 
            label18.Location = new System.Drawing.Point(68, 82);
            label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(219, 23);
            label18.TabIndex = 5;
            label18.Text = "Reaeration Adjustment Factor:";
            label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(7, 21);
            label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(97, 23);
            label9.TabIndex = 0;
            label9.Text = "Option:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxReaerationOpt
            // 
            cbxReaerationOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxReaerationOpt.FormattingEnabled = true;
            cbxReaerationOpt.Items.AddRange(new object[] { "Constant(WQKRO)", "Constant + Wind Generated", "O'Connor-Dobbins (1958)", "Owens & Gibbs(1964)", "Owens & Gibbs(Modified)" });
            cbxReaerationOpt.Location = new System.Drawing.Point(111, 22);
            cbxReaerationOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxReaerationOpt.Name = "cbxReaerationOpt";
            cbxReaerationOpt.Size = new System.Drawing.Size(245, 23);
            cbxReaerationOpt.TabIndex = 1;
            cbxReaerationOpt.SelectedIndexChanged += this.cboKRO_SelectedIndexChanged;
            // 
            // txtKRO
            // 
            txtKRO.Location = new System.Drawing.Point(289, 53);
            txtKRO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtKRO.Name = "txtKRO";
            txtKRO.Size = new System.Drawing.Size(67, 23);
            txtKRO.TabIndex = 4;
            toolTipWQ.SetToolTip(txtKRO, "Reaeration coefficient for selected option.");
            // 
            // label16
            // 
            label16.Location = new System.Drawing.Point(68, 53);
            label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(219, 23);
            label16.TabIndex = 0;
            label16.Text = "Reaeration Constant:";
            label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnTemperature
            // 
            btnTemperature.Location = new System.Drawing.Point(24, 42);
            btnTemperature.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnTemperature.Name = "btnTemperature";
            btnTemperature.Size = new System.Drawing.Size(236, 27);
            btnTemperature.TabIndex = 44;
            btnTemperature.Text = "Temperature Effects";
            toolTipWQ.SetToolTip(btnTemperature, "Optimum and Coefficients for Hydrolysis and Mineralization");
            btnTemperature.UseVisualStyleBackColor = true;
            btnTemperature.Click += this.btnTemperature_Click;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(btnNutrients_ModifyParameters);
            groupBox3.Controls.Add(rdNutrients_Conhensive);
            groupBox3.Controls.Add(rdNutrients_Total);
            groupBox3.Controls.Add(rdNutrients_None);
            groupBox3.Location = new System.Drawing.Point(16, 220);
            groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox3.Size = new System.Drawing.Size(257, 153);
            groupBox3.TabIndex = 43;
            groupBox3.TabStop = false;
            groupBox3.Text = "Sorption Options";
            // 
            // btnNutrients_ModifyParameters
            // 
            btnNutrients_ModifyParameters.Enabled = false;
            btnNutrients_ModifyParameters.Location = new System.Drawing.Point(21, 108);
            btnNutrients_ModifyParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNutrients_ModifyParameters.Name = "btnNutrients_ModifyParameters";
            btnNutrients_ModifyParameters.Size = new System.Drawing.Size(175, 27);
            btnNutrients_ModifyParameters.TabIndex = 42;
            btnNutrients_ModifyParameters.Text = "Modify Parameters";
            btnNutrients_ModifyParameters.UseVisualStyleBackColor = true;
            btnNutrients_ModifyParameters.Click += this.btnNutrients_ModifyParameters_Click;
            // 
            // rdNutrients_Conhensive
            // 
            rdNutrients_Conhensive.AutoSize = true;
            rdNutrients_Conhensive.Location = new System.Drawing.Point(21, 82);
            rdNutrients_Conhensive.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdNutrients_Conhensive.Name = "rdNutrients_Conhensive";
            rdNutrients_Conhensive.Size = new System.Drawing.Size(160, 19);
            rdNutrients_Conhensive.TabIndex = 2;
            rdNutrients_Conhensive.Text = "Cohesive Sediment Based";
            rdNutrients_Conhensive.UseVisualStyleBackColor = true;
            rdNutrients_Conhensive.CheckedChanged += this.rdNutrients_Conhensive_CheckedChanged;
            // 
            // rdNutrients_Total
            // 
            rdNutrients_Total.AutoSize = true;
            rdNutrients_Total.Location = new System.Drawing.Point(21, 55);
            rdNutrients_Total.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdNutrients_Total.Name = "rdNutrients_Total";
            rdNutrients_Total.Size = new System.Drawing.Size(188, 19);
            rdNutrients_Total.TabIndex = 1;
            rdNutrients_Total.Text = "Total Active Metal (TAM) Based";
            rdNutrients_Total.UseVisualStyleBackColor = true;
            rdNutrients_Total.CheckedChanged += this.rdNutrients_Total_CheckedChanged;
            // 
            // rdNutrients_None
            // 
            rdNutrients_None.AutoSize = true;
            rdNutrients_None.Checked = true;
            rdNutrients_None.Location = new System.Drawing.Point(21, 29);
            rdNutrients_None.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdNutrients_None.Name = "rdNutrients_None";
            rdNutrients_None.Size = new System.Drawing.Size(54, 19);
            rdNutrients_None.TabIndex = 0;
            rdNutrients_None.TabStop = true;
            rdNutrients_None.Text = "None";
            rdNutrients_None.UseVisualStyleBackColor = true;
            rdNutrients_None.CheckedChanged += this.rdNutrients_None_CheckedChanged;
            // 
            // btnNutrients_COD
            // 
            btnNutrients_COD.Location = new System.Drawing.Point(153, 107);
            btnNutrients_COD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNutrients_COD.Name = "btnNutrients_COD";
            btnNutrients_COD.Size = new System.Drawing.Size(107, 27);
            btnNutrients_COD.TabIndex = 42;
            btnNutrients_COD.Text = "COD && DO";
            toolTipWQ.SetToolTip(btnNutrients_COD, "Set Default COD and Reaeration Parameters");
            btnNutrients_COD.UseVisualStyleBackColor = true;
            btnNutrients_COD.Click += this.btnNutrients_COD_Click;
            // 
            // btnNutrients_Phosphorus
            // 
            btnNutrients_Phosphorus.Location = new System.Drawing.Point(24, 107);
            btnNutrients_Phosphorus.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNutrients_Phosphorus.Name = "btnNutrients_Phosphorus";
            btnNutrients_Phosphorus.Size = new System.Drawing.Size(107, 27);
            btnNutrients_Phosphorus.TabIndex = 41;
            btnNutrients_Phosphorus.Text = "Phosphorus";
            btnNutrients_Phosphorus.UseVisualStyleBackColor = true;
            btnNutrients_Phosphorus.Click += this.btnNutrients_Phosphorus_Click;
            // 
            // btnNutrients_Nitrogen
            // 
            btnNutrients_Nitrogen.Location = new System.Drawing.Point(153, 75);
            btnNutrients_Nitrogen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNutrients_Nitrogen.Name = "btnNutrients_Nitrogen";
            btnNutrients_Nitrogen.Size = new System.Drawing.Size(107, 27);
            btnNutrients_Nitrogen.TabIndex = 40;
            btnNutrients_Nitrogen.Text = "Nitrogen";
            btnNutrients_Nitrogen.UseVisualStyleBackColor = true;
            btnNutrients_Nitrogen.Click += this.btnNutrients_Nitrogen_Click;
            // 
            // btnNutrients_Carbon
            // 
            btnNutrients_Carbon.Location = new System.Drawing.Point(24, 74);
            btnNutrients_Carbon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNutrients_Carbon.Name = "btnNutrients_Carbon";
            btnNutrients_Carbon.Size = new System.Drawing.Size(107, 27);
            btnNutrients_Carbon.TabIndex = 39;
            btnNutrients_Carbon.Text = "Carbon";
            btnNutrients_Carbon.UseVisualStyleBackColor = true;
            btnNutrients_Carbon.Click += this.btnNutrients_Carbon_Click;
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(groupBox15);
            tabPage3.Controls.Add(groupBox11);
            tabPage3.Controls.Add(groupBox17);
            tabPage3.Controls.Add(grbAlgaeClasses);
            tabPage3.Controls.Add(groupBox13);
            tabPage3.Location = new System.Drawing.Point(4, 24);
            tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage3.Name = "tabPage3";
            tabPage3.Size = new System.Drawing.Size(726, 428);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Biota";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox15
            // 
            groupBox15.Controls.Add(txtNCShf);
            groupBox15.Controls.Add(label7);
            groupBox15.Controls.Add(chkShellfish);
            groupBox15.Controls.Add(btnShellfish);
            groupBox15.Location = new System.Drawing.Point(58, 166);
            groupBox15.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox15.Name = "groupBox15";
            groupBox15.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox15.Size = new System.Drawing.Size(609, 54);
            groupBox15.TabIndex = 57;
            groupBox15.TabStop = false;
            groupBox15.Text = "Shellfish Farm Options";
            // 
            // txtNCShf
            // 
            txtNCShf.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            txtNCShf.Location = new System.Drawing.Point(365, 20);
            txtNCShf.Margin = new System.Windows.Forms.Padding(2);
            txtNCShf.Name = "txtNCShf";
            txtNCShf.ReadOnly = true;
            txtNCShf.Size = new System.Drawing.Size(70, 23);
            txtNCShf.TabIndex = 46;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(218, 20);
            label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(142, 23);
            label7.TabIndex = 45;
            label7.Text = "Number of Groups:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShellfish
            // 
            chkShellfish.AutoSize = true;
            chkShellfish.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkShellfish.Location = new System.Drawing.Point(142, 22);
            chkShellfish.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkShellfish.Name = "chkShellfish";
            chkShellfish.Size = new System.Drawing.Size(45, 19);
            chkShellfish.TabIndex = 1;
            chkShellfish.Text = "Use";
            chkShellfish.UseVisualStyleBackColor = true;
            chkShellfish.Click += this.chkShellfish_CheckedChanged;
            // 
            // btnShellfish
            // 
            btnShellfish.Location = new System.Drawing.Point(471, 18);
            btnShellfish.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnShellfish.Name = "btnShellfish";
            btnShellfish.Size = new System.Drawing.Size(90, 27);
            btnShellfish.TabIndex = 2;
            btnShellfish.Text = "Modify";
            toolTipWQ.SetToolTip(btnShellfish, "Enter and Edit Shellfish Farm");
            btnShellfish.UseVisualStyleBackColor = true;
            btnShellfish.Click += this.btnShellfish_Click;
            // 
            // groupBox11
            // 
            groupBox11.Controls.Add(chkRPEM);
            groupBox11.Controls.Add(btnModify);
            groupBox11.Location = new System.Drawing.Point(58, 231);
            groupBox11.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox11.Name = "groupBox11";
            groupBox11.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox11.Size = new System.Drawing.Size(607, 57);
            groupBox11.TabIndex = 56;
            groupBox11.TabStop = false;
            groupBox11.Text = "Rooted Plant and Epiphyte Options";
            // 
            // chkRPEM
            // 
            chkRPEM.AutoSize = true;
            chkRPEM.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkRPEM.Location = new System.Drawing.Point(384, 22);
            chkRPEM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkRPEM.Name = "chkRPEM";
            chkRPEM.Size = new System.Drawing.Size(45, 19);
            chkRPEM.TabIndex = 1;
            chkRPEM.Text = "Use";
            chkRPEM.UseVisualStyleBackColor = true;
            chkRPEM.CheckedChanged += this.chkRPEM_CheckedChanged;
            // 
            // btnModify
            // 
            btnModify.Location = new System.Drawing.Point(471, 18);
            btnModify.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnModify.Name = "btnModify";
            btnModify.Size = new System.Drawing.Size(90, 27);
            btnModify.TabIndex = 2;
            btnModify.Text = "Modify";
            toolTipWQ.SetToolTip(btnModify, "Enter and Edit Rooted Plant and Epiphyte Algae Model (RPEM)");
            btnModify.UseVisualStyleBackColor = true;
            btnModify.Click += this.btnModify_Click;
            // 
            // groupBox17
            // 
            groupBox17.Controls.Add(txtNCZoo);
            groupBox17.Controls.Add(label6);
            groupBox17.Controls.Add(chkZooplankton);
            groupBox17.Controls.Add(btnZooplankton);
            groupBox17.Location = new System.Drawing.Point(58, 99);
            groupBox17.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox17.Name = "groupBox17";
            groupBox17.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox17.Size = new System.Drawing.Size(609, 57);
            groupBox17.TabIndex = 4;
            groupBox17.TabStop = false;
            groupBox17.Text = "Zooplankton Options";
            // 
            // txtNCZoo
            // 
            txtNCZoo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            txtNCZoo.Location = new System.Drawing.Point(365, 20);
            txtNCZoo.Margin = new System.Windows.Forms.Padding(2);
            txtNCZoo.Name = "txtNCZoo";
            txtNCZoo.ReadOnly = true;
            txtNCZoo.Size = new System.Drawing.Size(70, 23);
            txtNCZoo.TabIndex = 44;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(215, 20);
            label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(146, 23);
            label6.TabIndex = 43;
            label6.Text = "Number of Groups:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkZooplankton
            // 
            chkZooplankton.AutoSize = true;
            chkZooplankton.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkZooplankton.Location = new System.Drawing.Point(142, 22);
            chkZooplankton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkZooplankton.Name = "chkZooplankton";
            chkZooplankton.Size = new System.Drawing.Size(45, 19);
            chkZooplankton.TabIndex = 3;
            chkZooplankton.Text = "Use";
            chkZooplankton.UseVisualStyleBackColor = true;
            chkZooplankton.CheckedChanged += this.chkZooplankton_CheckedChanged;
            // 
            // btnZooplankton
            // 
            btnZooplankton.Location = new System.Drawing.Point(471, 18);
            btnZooplankton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnZooplankton.Name = "btnZooplankton";
            btnZooplankton.Size = new System.Drawing.Size(90, 27);
            btnZooplankton.TabIndex = 4;
            btnZooplankton.Text = "Modify";
            toolTipWQ.SetToolTip(btnZooplankton, "Enter and Edit Zooplankton");
            btnZooplankton.UseVisualStyleBackColor = true;
            btnZooplankton.Click += this.btnZooplankton_Click;
            // 
            // grbAlgaeClasses
            // 
            grbAlgaeClasses.Controls.Add(btnEdit);
            grbAlgaeClasses.Controls.Add(txtNC);
            grbAlgaeClasses.Controls.Add(label17);
            grbAlgaeClasses.Location = new System.Drawing.Point(58, 13);
            grbAlgaeClasses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbAlgaeClasses.Name = "grbAlgaeClasses";
            grbAlgaeClasses.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbAlgaeClasses.Size = new System.Drawing.Size(609, 77);
            grbAlgaeClasses.TabIndex = 4;
            grbAlgaeClasses.TabStop = false;
            grbAlgaeClasses.Text = "Algae and Macrophyte Options";
            grbAlgaeClasses.Visible = false;
            // 
            // btnEdit
            // 
            btnEdit.Location = new System.Drawing.Point(471, 30);
            btnEdit.Margin = new System.Windows.Forms.Padding(2);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new System.Drawing.Size(90, 27);
            btnEdit.TabIndex = 43;
            btnEdit.Text = "Modify";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += this.btnEdit_Click;
            // 
            // txtNC
            // 
            txtNC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            txtNC.Location = new System.Drawing.Point(365, 31);
            txtNC.Margin = new System.Windows.Forms.Padding(2);
            txtNC.Name = "txtNC";
            txtNC.ReadOnly = true;
            txtNC.Size = new System.Drawing.Size(70, 23);
            txtNC.TabIndex = 42;
            txtNC.TextChanged += this.txtNC_TextChanged;
            txtNC.KeyDown += this.txtNC_KeyDown;
            // 
            // label17
            // 
            label17.Location = new System.Drawing.Point(170, 31);
            label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(190, 23);
            label17.TabIndex = 41;
            label17.Text = "Number of Groups:";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox13
            // 
            groupBox13.Controls.Add(txtFracSR);
            groupBox13.Controls.Add(label14);
            groupBox13.Controls.Add(txtDailyAvg);
            groupBox13.Controls.Add(label15);
            groupBox13.Controls.Add(label13);
            groupBox13.Controls.Add(cboSource);
            groupBox13.Controls.Add(btnModifyData);
            groupBox13.Location = new System.Drawing.Point(58, 298);
            groupBox13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox13.Name = "groupBox13";
            groupBox13.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox13.Size = new System.Drawing.Size(607, 115);
            groupBox13.TabIndex = 3;
            groupBox13.TabStop = false;
            groupBox13.Text = "Solar Radiation Option for Photosynthesis";
            // 
            // txtFracSR
            // 
            txtFracSR.Location = new System.Drawing.Point(365, 83);
            txtFracSR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtFracSR.Name = "txtFracSR";
            txtFracSR.Size = new System.Drawing.Size(70, 23);
            txtFracSR.TabIndex = 4;
            toolTipWQ.SetToolTip(txtFracSR, "PAR – Photosynthetically Active Radiation");
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(56, 83);
            label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(307, 23);
            label14.TabIndex = 0;
            label14.Text = "Fraction of solar radiation used (PAR):";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDailyAvg
            // 
            txtDailyAvg.Location = new System.Drawing.Point(365, 54);
            txtDailyAvg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDailyAvg.Name = "txtDailyAvg";
            txtDailyAvg.Size = new System.Drawing.Size(70, 23);
            txtDailyAvg.TabIndex = 3;
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(128, 54);
            label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(234, 23);
            label15.TabIndex = 0;
            label15.Text = "Daily average (Langley/day):";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(82, 22);
            label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(75, 23);
            label13.TabIndex = 0;
            label13.Text = "Source:";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSource
            // 
            cboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboSource.FormattingEnabled = true;
            cboSource.Items.AddRange(new object[] { "Constant", "Read Daily Avg (SUNDAY.INP)", "Use Solar Rad. in ASER.INP", "Compute Daily Avg From ASER.INP" });
            cboSource.Location = new System.Drawing.Point(159, 22);
            cboSource.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cboSource.Name = "cboSource";
            cboSource.Size = new System.Drawing.Size(277, 23);
            cboSource.TabIndex = 1;
            cboSource.SelectedIndexChanged += this.cboSource_SelectedIndexChanged;
            // 
            // btnModifyData
            // 
            btnModifyData.Location = new System.Drawing.Point(471, 21);
            btnModifyData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnModifyData.Name = "btnModifyData";
            btnModifyData.Size = new System.Drawing.Size(90, 27);
            btnModifyData.TabIndex = 2;
            btnModifyData.Text = "Modify";
            btnModifyData.UseVisualStyleBackColor = true;
            btnModifyData.Click += this.btnModifyData_Click;
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(grbWQIC);
            tabPage4.Controls.Add(groupBox5);
            tabPage4.Location = new System.Drawing.Point(4, 24);
            tabPage4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage4.Name = "tabPage4";
            tabPage4.Size = new System.Drawing.Size(726, 428);
            tabPage4.TabIndex = 3;
            tabPage4.Text = "Initial Conditions";
            tabPage4.UseVisualStyleBackColor = true;
            // 
            // grbWQIC
            // 
            grbWQIC.Controls.Add(dgvWQ);
            grbWQIC.Location = new System.Drawing.Point(4, 123);
            grbWQIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbWQIC.Name = "grbWQIC";
            grbWQIC.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbWQIC.Size = new System.Drawing.Size(716, 287);
            grbWQIC.TabIndex = 5;
            grbWQIC.TabStop = false;
            grbWQIC.Text = "WQ parameters";
            // 
            // dgvWQ
            // 
            dgvWQ.AllowUserToAddRows = false;
            dgvWQ.AllowUserToDeleteRows = false;
            dgvWQ.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvWQ.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvWQ.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { colID, colIC, gridViewCheckBoxColumn1 });
            dgvWQ.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvWQ.Location = new System.Drawing.Point(4, 19);
            dgvWQ.Margin = new System.Windows.Forms.Padding(2);
            dgvWQ.Name = "dgvWQ";
            dgvWQ.RowHeadersWidth = 51;
            dgvWQ.RowTemplate.Height = 24;
            dgvWQ.Size = new System.Drawing.Size(708, 265);
            dgvWQ.TabIndex = 38;
            dgvWQ.RowPostPaint += this.dgvWQ_RowPostPaint;
            dgvWQ.KeyDown += this.dgvWQ_KeyDown;
            // 
            // colID
            // 
            colID.HeaderText = "ID";
            colID.MinimumWidth = 6;
            colID.Name = "colID";
            colID.Width = 43;
            // 
            // colIC
            // 
            colIC.HeaderText = "Initial Conc.";
            colIC.MinimumWidth = 6;
            colIC.Name = "colIC";
            colIC.Width = 95;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(label11);
            groupBox5.Controls.Add(groupBox6);
            groupBox5.Controls.Add(cboInitialConditions);
            groupBox5.Location = new System.Drawing.Point(4, 3);
            groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox5.Size = new System.Drawing.Size(716, 113);
            groupBox5.TabIndex = 6;
            groupBox5.TabStop = false;
            groupBox5.Text = "Initial Conditions";
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(8, 32);
            label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(77, 23);
            label11.TabIndex = 0;
            label11.Text = "Options:";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(btnInitialConditions_Init);
            groupBox6.Controls.Add(btnImportICFiles);
            groupBox6.Controls.Add(btnInitialConditions_Varying);
            groupBox6.Location = new System.Drawing.Point(393, 10);
            groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox6.Size = new System.Drawing.Size(316, 92);
            groupBox6.TabIndex = 3;
            groupBox6.TabStop = false;
            groupBox6.Text = "Set Spatially Varying Initial Conditions";
            // 
            // btnInitialConditions_Init
            // 
            btnInitialConditions_Init.Location = new System.Drawing.Point(43, 22);
            btnInitialConditions_Init.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnInitialConditions_Init.Name = "btnInitialConditions_Init";
            btnInitialConditions_Init.Size = new System.Drawing.Size(103, 27);
            btnInitialConditions_Init.TabIndex = 3;
            btnInitialConditions_Init.Text = "Initialize IC's";
            toolTipWQ.SetToolTip(btnInitialConditions_Init, "Initialize Spatially Varying IC's to Constants");
            btnInitialConditions_Init.UseVisualStyleBackColor = true;
            btnInitialConditions_Init.Click += this.btnInitialConditions_Init_Click;
            // 
            // btnImportICFiles
            // 
            btnImportICFiles.Location = new System.Drawing.Point(84, 55);
            btnImportICFiles.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnImportICFiles.Name = "btnImportICFiles";
            btnImportICFiles.Size = new System.Drawing.Size(160, 27);
            btnImportICFiles.TabIndex = 2;
            btnImportICFiles.Text = "Import WQWCRST.INP";
            btnImportICFiles.UseVisualStyleBackColor = true;
            btnImportICFiles.Click += this.btnImportICFiles_Click;
            // 
            // btnInitialConditions_Varying
            // 
            btnInitialConditions_Varying.Location = new System.Drawing.Point(170, 22);
            btnInitialConditions_Varying.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnInitialConditions_Varying.Name = "btnInitialConditions_Varying";
            btnInitialConditions_Varying.Size = new System.Drawing.Size(111, 27);
            btnInitialConditions_Varying.TabIndex = 2;
            btnInitialConditions_Varying.Text = "Assign IC's";
            btnInitialConditions_Varying.UseVisualStyleBackColor = true;
            btnInitialConditions_Varying.Click += this.btnInitialConditions_Varying_Click;
            // 
            // cboInitialConditions
            // 
            cboInitialConditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboInitialConditions.FormattingEnabled = true;
            cboInitialConditions.Items.AddRange(new object[] { "Spatially Constant", "Spatially Varying IC's (ICIFN Format)", "Spatially Varying IC's (WQWCRST.INP)" });
            cboInitialConditions.Location = new System.Drawing.Point(89, 32);
            cboInitialConditions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cboInitialConditions.Name = "cboInitialConditions";
            cboInitialConditions.Size = new System.Drawing.Size(283, 23);
            cboInitialConditions.TabIndex = 1;
            cboInitialConditions.SelectedIndexChanged += this.cboInitialConditions_SelectedIndexChanged;
            // 
            // tabPage5
            // 
            tabPage5.Controls.Add(groupBox9);
            tabPage5.Controls.Add(groupBox8);
            tabPage5.Controls.Add(groupBox7);
            tabPage5.Location = new System.Drawing.Point(4, 24);
            tabPage5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage5.Name = "tabPage5";
            tabPage5.Size = new System.Drawing.Size(726, 428);
            tabPage5.TabIndex = 4;
            tabPage5.Text = "Boundary Conditions";
            tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox9
            // 
            groupBox9.Controls.Add(txtWQTimeSerieNumConc);
            groupBox9.Controls.Add(label22);
            groupBox9.Controls.Add(btnWQTimeSerieConc);
            groupBox9.Controls.Add(btnConvertConctoML);
            groupBox9.Controls.Add(btnConvertMLtoConc);
            groupBox9.Controls.Add(btnImportConcFile);
            groupBox9.Controls.Add(btnImportMLFile);
            groupBox9.Controls.Add(txtWQTimeSerieNumML);
            groupBox9.Controls.Add(label2);
            groupBox9.Controls.Add(btnWQTimeSerie);
            groupBox9.Location = new System.Drawing.Point(16, 225);
            groupBox9.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox9.Name = "groupBox9";
            groupBox9.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox9.Size = new System.Drawing.Size(607, 92);
            groupBox9.TabIndex = 53;
            groupBox9.TabStop = false;
            groupBox9.Text = "Time Series Data";
            // 
            // txtWQTimeSerieNumConc
            // 
            txtWQTimeSerieNumConc.Location = new System.Drawing.Point(227, 55);
            txtWQTimeSerieNumConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtWQTimeSerieNumConc.Name = "txtWQTimeSerieNumConc";
            txtWQTimeSerieNumConc.ReadOnly = true;
            txtWQTimeSerieNumConc.Size = new System.Drawing.Size(70, 23);
            txtWQTimeSerieNumConc.TabIndex = 53;
            // 
            // label22
            // 
            label22.Location = new System.Drawing.Point(30, 55);
            label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(190, 23);
            label22.TabIndex = 59;
            label22.Text = "Water Quality Concentration:";
            label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnWQTimeSerieConc
            // 
            btnWQTimeSerieConc.Location = new System.Drawing.Point(307, 54);
            btnWQTimeSerieConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnWQTimeSerieConc.Name = "btnWQTimeSerieConc";
            btnWQTimeSerieConc.Size = new System.Drawing.Size(51, 27);
            btnWQTimeSerieConc.TabIndex = 54;
            btnWQTimeSerieConc.Text = "Edit";
            btnWQTimeSerieConc.UseVisualStyleBackColor = true;
            btnWQTimeSerieConc.Click += this.btnBoundaryConditions_Edit_Click;
            // 
            // btnConvertConctoML
            // 
            btnConvertConctoML.Location = new System.Drawing.Point(467, 54);
            btnConvertConctoML.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnConvertConctoML.Name = "btnConvertConctoML";
            btnConvertConctoML.Size = new System.Drawing.Size(111, 27);
            btnConvertConctoML.TabIndex = 55;
            btnConvertConctoML.Text = "Convert";
            toolTipWQ.SetToolTip(btnConvertConctoML, "Convert Concentration to Mass Loading data series");
            btnConvertConctoML.UseVisualStyleBackColor = true;
            btnConvertConctoML.Click += this.btnConvertConctoML_Click;
            // 
            // btnConvertMLtoConc
            // 
            btnConvertMLtoConc.Location = new System.Drawing.Point(467, 21);
            btnConvertMLtoConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnConvertMLtoConc.Name = "btnConvertMLtoConc";
            btnConvertMLtoConc.Size = new System.Drawing.Size(111, 27);
            btnConvertMLtoConc.TabIndex = 56;
            btnConvertMLtoConc.Text = "Convert";
            toolTipWQ.SetToolTip(btnConvertMLtoConc, "Convert Mass Loading to Concentration data series");
            btnConvertMLtoConc.UseVisualStyleBackColor = true;
            btnConvertMLtoConc.Click += this.btnConvertMLtoConc_Click;
            // 
            // btnImportConcFile
            // 
            btnImportConcFile.Location = new System.Drawing.Point(376, 54);
            btnImportConcFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnImportConcFile.Name = "btnImportConcFile";
            btnImportConcFile.Size = new System.Drawing.Size(72, 27);
            btnImportConcFile.TabIndex = 57;
            btnImportConcFile.Text = "Import";
            toolTipWQ.SetToolTip(btnImportConcFile, "Import WQ Concentration Time Series from Concentration file (wqcsr*.inp)");
            btnImportConcFile.UseVisualStyleBackColor = true;
            btnImportConcFile.Click += this.btnImportConcFile_Click;
            // 
            // btnImportMLFile
            // 
            btnImportMLFile.Location = new System.Drawing.Point(376, 21);
            btnImportMLFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnImportMLFile.Name = "btnImportMLFile";
            btnImportMLFile.Size = new System.Drawing.Size(72, 27);
            btnImportMLFile.TabIndex = 58;
            btnImportMLFile.Text = "Import";
            toolTipWQ.SetToolTip(btnImportMLFile, "Import WQ Mass Loading Time Series from WQPSL.INP file");
            btnImportMLFile.UseVisualStyleBackColor = true;
            btnImportMLFile.Click += this.btnImportMLFile_Click;
            // 
            // txtWQTimeSerieNumML
            // 
            txtWQTimeSerieNumML.Location = new System.Drawing.Point(227, 23);
            txtWQTimeSerieNumML.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtWQTimeSerieNumML.Name = "txtWQTimeSerieNumML";
            txtWQTimeSerieNumML.ReadOnly = true;
            txtWQTimeSerieNumML.Size = new System.Drawing.Size(70, 23);
            txtWQTimeSerieNumML.TabIndex = 44;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(7, 23);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(214, 23);
            label2.TabIndex = 52;
            label2.Text = "Water Quality Mass Loading:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnWQTimeSerie
            // 
            btnWQTimeSerie.Location = new System.Drawing.Point(307, 21);
            btnWQTimeSerie.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnWQTimeSerie.Name = "btnWQTimeSerie";
            btnWQTimeSerie.Size = new System.Drawing.Size(51, 27);
            btnWQTimeSerie.TabIndex = 51;
            btnWQTimeSerie.Text = "Edit";
            btnWQTimeSerie.UseVisualStyleBackColor = true;
            btnWQTimeSerie.Click += this.btnWQTimeSerieML_Click;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(btnBoundaryConditions_Dry);
            groupBox8.Controls.Add(btnBoundaryConditions_West);
            groupBox8.Location = new System.Drawing.Point(16, 150);
            groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox8.Size = new System.Drawing.Size(607, 68);
            groupBox8.TabIndex = 52;
            groupBox8.TabStop = false;
            groupBox8.Text = "Atmospheric Deposition";
            // 
            // btnBoundaryConditions_Dry
            // 
            btnBoundaryConditions_Dry.Location = new System.Drawing.Point(248, 22);
            btnBoundaryConditions_Dry.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnBoundaryConditions_Dry.Name = "btnBoundaryConditions_Dry";
            btnBoundaryConditions_Dry.Size = new System.Drawing.Size(111, 27);
            btnBoundaryConditions_Dry.TabIndex = 51;
            btnBoundaryConditions_Dry.Text = "Dry Deposition";
            toolTipWQ.SetToolTip(btnBoundaryConditions_Dry, "Atmospheric Dry Deposition Mass Loading Rates");
            btnBoundaryConditions_Dry.UseVisualStyleBackColor = true;
            btnBoundaryConditions_Dry.Click += this.btnBoundaryConditions_Dry_Click;
            // 
            // btnBoundaryConditions_West
            // 
            btnBoundaryConditions_West.Location = new System.Drawing.Point(114, 22);
            btnBoundaryConditions_West.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnBoundaryConditions_West.Name = "btnBoundaryConditions_West";
            btnBoundaryConditions_West.Size = new System.Drawing.Size(111, 27);
            btnBoundaryConditions_West.TabIndex = 50;
            btnBoundaryConditions_West.Text = "Wet Deposition";
            toolTipWQ.SetToolTip(btnBoundaryConditions_West, "Atmospheric Wet Deposition Mass Loading Rates");
            btnBoundaryConditions_West.UseVisualStyleBackColor = true;
            btnBoundaryConditions_West.Click += this.btnBoundaryConditions_West_Click;
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(label12);
            groupBox7.Controls.Add(cboBoundaryCondition);
            groupBox7.Controls.Add(btnOverrideSeries);
            groupBox7.Controls.Add(btnAppendSeries);
            groupBox7.Location = new System.Drawing.Point(16, 8);
            groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox7.Name = "groupBox7";
            groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox7.Size = new System.Drawing.Size(607, 121);
            groupBox7.TabIndex = 51;
            groupBox7.TabStop = false;
            groupBox7.Text = "Water Quality Point Source Loading";
            // 
            // label12
            // 
            label12.Location = new System.Drawing.Point(28, 21);
            label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(84, 23);
            label12.TabIndex = 0;
            label12.Text = "Options:";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboBoundaryCondition
            // 
            cboBoundaryCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboBoundaryCondition.FormattingEnabled = true;
            cboBoundaryCondition.Location = new System.Drawing.Point(114, 21);
            cboBoundaryCondition.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cboBoundaryCondition.Name = "cboBoundaryCondition";
            cboBoundaryCondition.Size = new System.Drawing.Size(391, 23);
            cboBoundaryCondition.TabIndex = 51;
            cboBoundaryCondition.SelectedIndexChanged += this.cboBoundaryCondition_SelectedIndexChanged;
            // 
            // btnOverrideSeries
            // 
            btnOverrideSeries.Location = new System.Drawing.Point(114, 52);
            btnOverrideSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOverrideSeries.Name = "btnOverrideSeries";
            btnOverrideSeries.Size = new System.Drawing.Size(392, 27);
            btnOverrideSeries.TabIndex = 52;
            btnOverrideSeries.Text = "Import && Convert WQPSLC.INP (Override)";
            btnOverrideSeries.UseVisualStyleBackColor = true;
            btnOverrideSeries.Visible = false;
            btnOverrideSeries.Click += this.btnBoundaryConditions_Import_Click;
            // 
            // btnAppendSeries
            // 
            btnAppendSeries.Location = new System.Drawing.Point(114, 87);
            btnAppendSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnAppendSeries.Name = "btnAppendSeries";
            btnAppendSeries.Size = new System.Drawing.Size(392, 27);
            btnAppendSeries.TabIndex = 53;
            btnAppendSeries.Text = "Import && Convert WQPSLC.INP (Append)";
            btnAppendSeries.UseVisualStyleBackColor = true;
            btnAppendSeries.Visible = false;
            btnAppendSeries.Click += this.btnAppendSeries_Click;
            // 
            // tabPage6
            // 
            tabPage6.Controls.Add(groupBox10);
            tabPage6.Location = new System.Drawing.Point(4, 24);
            tabPage6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage6.Name = "tabPage6";
            tabPage6.Size = new System.Drawing.Size(726, 428);
            tabPage6.TabIndex = 5;
            tabPage6.Text = "Sediment Fluxes";
            tabPage6.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            groupBox10.Controls.Add(txtDiagensisZoneTotal);
            groupBox10.Controls.Add(label5);
            groupBox10.Controls.Add(txtComputeMethod);
            groupBox10.Controls.Add(label4);
            groupBox10.Controls.Add(btnModifyParam);
            groupBox10.Location = new System.Drawing.Point(14, 3);
            groupBox10.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox10.Name = "groupBox10";
            groupBox10.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox10.Size = new System.Drawing.Size(607, 136);
            groupBox10.TabIndex = 54;
            groupBox10.TabStop = false;
            groupBox10.Text = "Sediment Fluxes";
            // 
            // txtDiagensisZoneTotal
            // 
            txtDiagensisZoneTotal.Location = new System.Drawing.Point(427, 54);
            txtDiagensisZoneTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDiagensisZoneTotal.Name = "txtDiagensisZoneTotal";
            txtDiagensisZoneTotal.ReadOnly = true;
            txtDiagensisZoneTotal.Size = new System.Drawing.Size(59, 23);
            txtDiagensisZoneTotal.TabIndex = 2;
            txtDiagensisZoneTotal.Text = "0";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(86, 54);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(334, 23);
            label5.TabIndex = 0;
            label5.Text = "Number of Diagenesis Zones:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtComputeMethod
            // 
            txtComputeMethod.Location = new System.Drawing.Point(223, 24);
            txtComputeMethod.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtComputeMethod.Name = "txtComputeMethod";
            txtComputeMethod.ReadOnly = true;
            txtComputeMethod.Size = new System.Drawing.Size(264, 23);
            txtComputeMethod.TabIndex = 1;
            txtComputeMethod.Text = "0";
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(7, 24);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(209, 23);
            label4.TabIndex = 0;
            label4.Text = "Computational Method:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnModifyParam
            // 
            btnModifyParam.Location = new System.Drawing.Point(360, 85);
            btnModifyParam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnModifyParam.Name = "btnModifyParam";
            btnModifyParam.Size = new System.Drawing.Size(126, 27);
            btnModifyParam.TabIndex = 3;
            btnModifyParam.Text = "Modify Parameters";
            btnModifyParam.UseVisualStyleBackColor = true;
            btnModifyParam.Click += this.btnModifyParam_Click;
            // 
            // errorProviderWQ
            // 
            errorProviderWQ.ContainerControl = this;
            // 
            // statusStrip1
            // 
            statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripStatusLabel1, toolStripProgressBar1 });
            statusStrip1.Location = new System.Drawing.Point(0, 509);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            statusStrip1.Size = new System.Drawing.Size(752, 24);
            statusStrip1.TabIndex = 38;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new System.Drawing.Size(579, 19);
            toolStripStatusLabel1.Spring = true;
            toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new System.Drawing.Size(158, 18);
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.HeaderText = "ID";
            dataGridViewTextBoxColumn1.MinimumWidth = 6;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 280;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.HeaderText = "Initial Conc.";
            dataGridViewTextBoxColumn2.MinimumWidth = 6;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Width = 125;
            // 
            // gridViewCheckBoxColumn1
            // 
            gridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            gridViewCheckBoxColumn1.HeaderText = "IC Flag";
            gridViewCheckBoxColumn1.MinimumWidth = 6;
            gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            gridViewCheckBoxColumn1.Width = 95;
            // 
            // frmWQ
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(752, 533);
            Controls.Add(statusStrip1);
            Controls.Add(tabControlWQ);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            HelpButton = true;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmWQ";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Tag = "1034387457";
            Text = "Water Quality";
            HelpButtonClicked += this.frmWQ_HelpButtonClicked;
            HelpRequested += this.frmWQ_HelpRequested;
            tabControlWQ.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            groupBox14.ResumeLayout(false);
            groupBox14.PerformLayout();
            groupBox12.ResumeLayout(false);
            groupBox16.ResumeLayout(false);
            groupBox16.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPage2.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox18.ResumeLayout(false);
            groupBox18.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            tabPage3.ResumeLayout(false);
            groupBox15.ResumeLayout(false);
            groupBox15.PerformLayout();
            groupBox11.ResumeLayout(false);
            groupBox11.PerformLayout();
            groupBox17.ResumeLayout(false);
            groupBox17.PerformLayout();
            grbAlgaeClasses.ResumeLayout(false);
            grbAlgaeClasses.PerformLayout();
            groupBox13.ResumeLayout(false);
            groupBox13.PerformLayout();
            tabPage4.ResumeLayout(false);
            grbWQIC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvWQ).EndInit();
            groupBox5.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            tabPage5.ResumeLayout(false);
            groupBox9.ResumeLayout(false);
            groupBox9.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            tabPage6.ResumeLayout(false);
            groupBox10.ResumeLayout(false);
            groupBox10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProviderWQ).EndInit();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
