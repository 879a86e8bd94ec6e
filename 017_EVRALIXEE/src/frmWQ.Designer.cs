namespace EVRALIX.EE
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public partial class frmWQ : EVRALIX.Common.frmBase
    {
        public frmWQ()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControlWQ = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.btnInitWQParamFromFile = new System.Windows.Forms.Button();
            this.cbxZeroNegativeConcenstration = new System.Windows.Forms.CheckBox();
            this.cbxOutputNegativeConc = new System.Windows.Forms.CheckBox();
            this.cbxOutputRestartFile = new System.Windows.Forms.CheckBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.btnLightExtinction = new System.Windows.Forms.Button();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.chkKineticZone = new System.Windows.Forms.CheckBox();
            this.btnDefineZone = new System.Windows.Forms.Button();
            this.btnKineticZoneModify = new System.Windows.Forms.Button();
            this.txtKineticNumZones = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnFecalColiformDecay = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cboKineticOption = new System.Windows.Forms.ComboBox();
            this.txtKineticOption_TimeStep = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnKineticOption_Param = new System.Windows.Forms.Button();
            this.txtKineticOption_Simulate = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.txtElevOffset = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.cbxDOSelev = new System.Windows.Forms.ComboBox();
            this.cbxDOSfrom = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtReadAdj = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxReaerationOpt = new System.Windows.Forms.ComboBox();
            this.txtKRO = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.btnTemperature = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnNutrients_ModifyParameters = new System.Windows.Forms.Button();
            this.rdNutrients_Conhensive = new System.Windows.Forms.RadioButton();
            this.rdNutrients_Total = new System.Windows.Forms.RadioButton();
            this.rdNutrients_None = new System.Windows.Forms.RadioButton();
            this.btnNutrients_COD = new System.Windows.Forms.Button();
            this.btnNutrients_Phosphorus = new System.Windows.Forms.Button();
            this.btnNutrients_Nitrogen = new System.Windows.Forms.Button();
            this.btnNutrients_Carbon = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.txtNCShf = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.chkShellfish = new System.Windows.Forms.CheckBox();
            this.btnShellfish = new System.Windows.Forms.Button();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.chkRPEM = new System.Windows.Forms.CheckBox();
            this.btnModify = new System.Windows.Forms.Button();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.txtNCZoo = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkZooplankton = new System.Windows.Forms.CheckBox();
            this.btnZooplankton = new System.Windows.Forms.Button();
            this.grbAlgaeClasses = new System.Windows.Forms.GroupBox();
            this.btnEdit = new System.Windows.Forms.Button();
            this.txtNC = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.txtFracSR = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtDailyAvg = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cboSource = new System.Windows.Forms.ComboBox();
            this.btnModifyData = new System.Windows.Forms.Button();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.grbWQIC = new System.Windows.Forms.GroupBox();
            this.dgvWQ = new System.Windows.Forms.DataGridView();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.btnInitialConditions_Init = new System.Windows.Forms.Button();
            this.btnImportICFiles = new System.Windows.Forms.Button();
            this.btnInitialConditions_Varying = new System.Windows.Forms.Button();
            this.cboInitialConditions = new System.Windows.Forms.ComboBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.txtWQTimeSerieNumConc = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.btnWQTimeSerieConc = new System.Windows.Forms.Button();
            this.btnConvertConctoML = new System.Windows.Forms.Button();
            this.btnConvertMLtoConc = new System.Windows.Forms.Button();
            this.btnImportConcFile = new System.Windows.Forms.Button();
            this.btnImportMLFile = new System.Windows.Forms.Button();
            this.txtWQTimeSerieNumML = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnWQTimeSerie = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.btnBoundaryConditions_Dry = new System.Windows.Forms.Button();
            this.btnBoundaryConditions_West = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cboBoundaryCondition = new System.Windows.Forms.ComboBox();
            this.btnOverrideSeries = new System.Windows.Forms.Button();
            this.btnAppendSeries = new System.Windows.Forms.Button();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.txtDiagensisZoneTotal = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtComputeMethod = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnModifyParam = new System.Windows.Forms.Button();
            this.toolTipWQ = new System.Windows.Forms.ToolTip(this.components);
            this.errorProviderWQ = new System.Windows.Forms.ErrorProvider(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridViewCheckBoxColumn1 = new EVRALIX.Controls.GridViewCheckBoxColumn();
            this.tabControlWQ.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.grbAlgaeClasses.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.grbWQIC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWQ)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWQ)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(569, 477);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 37;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(460, 477);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 36;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.tabControlWQ.Controls.Add(this.tabPage1);
            this.tabControlWQ.Controls.Add(this.tabPage2);
            this.tabControlWQ.Controls.Add(this.tabPage3);
            this.tabControlWQ.Controls.Add(this.tabPage4);
            this.tabControlWQ.Controls.Add(this.tabPage5);
            this.tabControlWQ.Controls.Add(this.tabPage6);
            this.tabControlWQ.Location = new System.Drawing.Point(14, 14);
            this.tabControlWQ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControlWQ.Name = "tabControlWQ";
            this.tabControlWQ.SelectedIndex = 0;
            this.tabControlWQ.Size = new System.Drawing.Size(734, 456);
            this.tabControlWQ.TabIndex = 0;
            this.tabControlWQ.SelectedIndexChanged += new System.EventHandler(this.tabControlWQ_SelectedIndexChanged);
            this.tabPage1.Controls.Add(this.groupBox14);
            this.tabPage1.Controls.Add(this.groupBox12);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(726, 428);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Kinetics";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.groupBox14.Controls.Add(this.btnInitWQParamFromFile);
            this.groupBox14.Controls.Add(this.cbxZeroNegativeConcenstration);
            this.groupBox14.Controls.Add(this.cbxOutputNegativeConc);
            this.groupBox14.Controls.Add(this.cbxOutputRestartFile);
            this.groupBox14.Location = new System.Drawing.Point(413, 13);
            this.groupBox14.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Size = new System.Drawing.Size(298, 126);
            this.groupBox14.TabIndex = 2;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Miscellaneous";
            this.btnInitWQParamFromFile.Location = new System.Drawing.Point(7, 91);
            this.btnInitWQParamFromFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInitWQParamFromFile.Name = "btnInitWQParamFromFile";
            this.btnInitWQParamFromFile.Size = new System.Drawing.Size(251, 27);
            this.btnInitWQParamFromFile.TabIndex = 4;
            this.btnInitWQParamFromFile.Text = "Initialize WQ Parameters from File";
            this.toolTipWQ.SetToolTip(this.btnInitWQParamFromFile, "Load WQ Parameters from an Existing WQ3DWC.INP File");
            this.btnInitWQParamFromFile.UseVisualStyleBackColor = true;
            this.btnInitWQParamFromFile.Click += new System.EventHandler(this.btnInitWQParamFromFile_Click);
            this.cbxZeroNegativeConcenstration.AutoSize = true;
            this.cbxZeroNegativeConcenstration.Location = new System.Drawing.Point(8, 69);
            this.cbxZeroNegativeConcenstration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxZeroNegativeConcenstration.Name = "cbxZeroNegativeConcenstration";
            this.cbxZeroNegativeConcenstration.Size = new System.Drawing.Size(184, 19);
            this.cbxZeroNegativeConcenstration.TabIndex = 3;
            this.cbxZeroNegativeConcenstration.Text = "Zero Negative Concentrations";
            this.cbxZeroNegativeConcenstration.UseVisualStyleBackColor = true;
            this.cbxOutputNegativeConc.AutoSize = true;
            this.cbxOutputNegativeConc.Location = new System.Drawing.Point(8, 44);
            this.cbxOutputNegativeConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOutputNegativeConc.Name = "cbxOutputNegativeConc";
            this.cbxOutputNegativeConc.Size = new System.Drawing.Size(212, 19);
            this.cbxOutputNegativeConc.TabIndex = 2;
            this.cbxOutputNegativeConc.Text = "Output Negative Conc. Diagnostics";
            this.cbxOutputNegativeConc.UseVisualStyleBackColor = true;
            this.cbxOutputNegativeConc.CheckedChanged += new System.EventHandler(this.cbxOutputNegativeConc_CheckedChanged);
            this.cbxOutputRestartFile.AutoSize = true;
            this.cbxOutputRestartFile.Location = new System.Drawing.Point(8, 20);
            this.cbxOutputRestartFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOutputRestartFile.Name = "cbxOutputRestartFile";
            this.cbxOutputRestartFile.Size = new System.Drawing.Size(221, 19);
            this.cbxOutputRestartFile.TabIndex = 1;
            this.cbxOutputRestartFile.Text = "Output Restart File (WQWCRST.OUT)";
            this.cbxOutputRestartFile.UseVisualStyleBackColor = true;
            this.cbxOutputRestartFile.CheckedChanged += new System.EventHandler(this.cbxOutputRestartFile_CheckedChanged);
            this.groupBox12.Controls.Add(this.btnLightExtinction);
            this.groupBox12.Controls.Add(this.groupBox16);
            this.groupBox12.Controls.Add(this.btnFecalColiformDecay);
            this.groupBox12.Location = new System.Drawing.Point(13, 163);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Size = new System.Drawing.Size(698, 183);
            this.groupBox12.TabIndex = 3;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Water Column Kinetics ";
            this.btnLightExtinction.Location = new System.Drawing.Point(27, 138);
            this.btnLightExtinction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLightExtinction.Name = "btnLightExtinction";
            this.btnLightExtinction.Size = new System.Drawing.Size(204, 27);
            this.btnLightExtinction.TabIndex = 45;
            this.btnLightExtinction.Text = "Light Extinction";
            this.btnLightExtinction.UseVisualStyleBackColor = true;
            this.btnLightExtinction.Click += new System.EventHandler(this.btnLightExtinctionOpt_Click);
            this.groupBox16.Controls.Add(this.chkKineticZone);
            this.groupBox16.Controls.Add(this.btnDefineZone);
            this.groupBox16.Controls.Add(this.btnKineticZoneModify);
            this.groupBox16.Controls.Add(this.txtKineticNumZones);
            this.groupBox16.Controls.Add(this.label8);
            this.groupBox16.Location = new System.Drawing.Point(10, 22);
            this.groupBox16.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Size = new System.Drawing.Size(664, 99);
            this.groupBox16.TabIndex = 44;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Zone Settings";
            this.chkKineticZone.Location = new System.Drawing.Point(379, 25);
            this.chkKineticZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkKineticZone.Name = "chkKineticZone";
            this.chkKineticZone.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkKineticZone.Size = new System.Drawing.Size(261, 29);
            this.chkKineticZone.TabIndex = 0;
            this.chkKineticZone.Text = "Use Zones for Kinetics";
            this.chkKineticZone.UseVisualStyleBackColor = true;
            this.chkKineticZone.CheckedChanged += new System.EventHandler(this.chkKineticZone_CheckedChanged);
            this.btnDefineZone.Location = new System.Drawing.Point(550, 61);
            this.btnDefineZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDefineZone.Name = "btnDefineZone";
            this.btnDefineZone.Size = new System.Drawing.Size(91, 27);
            this.btnDefineZone.TabIndex = 10;
            this.btnDefineZone.Text = "Define Zones";
            this.btnDefineZone.UseVisualStyleBackColor = true;
            this.btnDefineZone.Click += new System.EventHandler(this.btnDefineZone_Click);
            this.btnKineticZoneModify.Location = new System.Drawing.Point(16, 27);
            this.btnKineticZoneModify.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnKineticZoneModify.Name = "btnKineticZoneModify";
            this.btnKineticZoneModify.Size = new System.Drawing.Size(203, 27);
            this.btnKineticZoneModify.TabIndex = 1;
            this.btnKineticZoneModify.Text = "Modify Kinetic Parameters";
            this.btnKineticZoneModify.UseVisualStyleBackColor = true;
            this.btnKineticZoneModify.Click += new System.EventHandler(this.btnKineticZoneModify_Click);
            this.txtKineticNumZones.Location = new System.Drawing.Point(509, 63);
            this.txtKineticNumZones.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKineticNumZones.Name = "txtKineticNumZones";
            this.txtKineticNumZones.ReadOnly = true;
            this.txtKineticNumZones.Size = new System.Drawing.Size(34, 23);
            this.txtKineticNumZones.TabIndex = 3;
            this.toolTipWQ.SetToolTip(this.txtKineticNumZones, "Number of transport steps for each kinetic update.");
            this.label8.Location = new System.Drawing.Point(376, 62);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(133, 23);
            this.label8.TabIndex = 2;
            this.label8.Text = "Number of Zones:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnFecalColiformDecay.Location = new System.Drawing.Point(450, 138);
            this.btnFecalColiformDecay.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFecalColiformDecay.Name = "btnFecalColiformDecay";
            this.btnFecalColiformDecay.Size = new System.Drawing.Size(201, 27);
            this.btnFecalColiformDecay.TabIndex = 13;
            this.btnFecalColiformDecay.Text = "Fecal Coliform Decay";
            this.btnFecalColiformDecay.UseVisualStyleBackColor = true;
            this.btnFecalColiformDecay.Click += new System.EventHandler(this.btnFecalColiformDecay_Click);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.cboKineticOption);
            this.groupBox1.Controls.Add(this.txtKineticOption_TimeStep);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btnKineticOption_Param);
            this.groupBox1.Controls.Add(this.txtKineticOption_Simulate);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(393, 126);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Global Kinetics Options";
            this.label10.Location = new System.Drawing.Point(5, 23);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(66, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Options:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cboKineticOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboKineticOption.FormattingEnabled = true;
            this.cboKineticOption.Location = new System.Drawing.Point(74, 23);
            this.cboKineticOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboKineticOption.Name = "cboKineticOption";
            this.cboKineticOption.Size = new System.Drawing.Size(308, 23);
            this.cboKineticOption.TabIndex = 1;
            this.cboKineticOption.SelectedIndexChanged += new System.EventHandler(this.cboKineticOption_SelectedIndexChanged);
            this.cboKineticOption.SelectedValueChanged += new System.EventHandler(this.cboKineticOption_SelectedValueChanged);
            this.txtKineticOption_TimeStep.Location = new System.Drawing.Point(318, 90);
            this.txtKineticOption_TimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKineticOption_TimeStep.Name = "txtKineticOption_TimeStep";
            this.txtKineticOption_TimeStep.Size = new System.Drawing.Size(63, 23);
            this.txtKineticOption_TimeStep.TabIndex = 4;
            this.toolTipWQ.SetToolTip(this.txtKineticOption_TimeStep, "The number of seconds between kinetic rate updates to the WQ parameters.");
            this.label1.Location = new System.Drawing.Point(98, 90);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kinetic Update Time Step(s):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Location = new System.Drawing.Point(219, 60);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "# Simulated:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnKineticOption_Param.Location = new System.Drawing.Point(74, 54);
            this.btnKineticOption_Param.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnKineticOption_Param.Name = "btnKineticOption_Param";
            this.btnKineticOption_Param.Size = new System.Drawing.Size(90, 27);
            this.btnKineticOption_Param.TabIndex = 2;
            this.btnKineticOption_Param.Text = "Params";
            this.toolTipWQ.SetToolTip(this.btnKineticOption_Param, "Enable/Disable Parameter Simulation");
            this.btnKineticOption_Param.UseVisualStyleBackColor = true;
            this.btnKineticOption_Param.Click += new System.EventHandler(this.btnKineticOption_Param_Click);
            this.txtKineticOption_Simulate.Location = new System.Drawing.Point(318, 60);
            this.txtKineticOption_Simulate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKineticOption_Simulate.Name = "txtKineticOption_Simulate";
            this.txtKineticOption_Simulate.ReadOnly = true;
            this.txtKineticOption_Simulate.Size = new System.Drawing.Size(63, 23);
            this.txtKineticOption_Simulate.TabIndex = 3;
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(726, 428);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Nutrients";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.groupBox2.Controls.Add(this.groupBox18);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this.btnTemperature);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.btnNutrients_COD);
            this.groupBox2.Controls.Add(this.btnNutrients_Phosphorus);
            this.groupBox2.Controls.Add(this.btnNutrients_Nitrogen);
            this.groupBox2.Controls.Add(this.btnNutrients_Carbon);
            this.groupBox2.Location = new System.Drawing.Point(7, 7);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(710, 414);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Nutrient Options && Parameters";
            this.groupBox18.Controls.Add(this.txtElevOffset);
            this.groupBox18.Controls.Add(this.label21);
            this.groupBox18.Controls.Add(this.label20);
            this.groupBox18.Controls.Add(this.label19);
            this.groupBox18.Controls.Add(this.cbxDOSelev);
            this.groupBox18.Controls.Add(this.cbxDOSfrom);
            this.groupBox18.Location = new System.Drawing.Point(320, 220);
            this.groupBox18.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox18.Size = new System.Drawing.Size(364, 153);
            this.groupBox18.TabIndex = 46;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "DO Saturation Options";
            this.txtElevOffset.Location = new System.Drawing.Point(289, 108);
            this.txtElevOffset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtElevOffset.Name = "txtElevOffset";
            this.txtElevOffset.Size = new System.Drawing.Size(67, 23);
            this.txtElevOffset.TabIndex = 8;
            this.toolTipWQ.SetToolTip(this.txtElevOffset, "Offset to add to bottom elevation for elevation adjustments.");
            this.label21.Location = new System.Drawing.Point(68, 107);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(219, 23);
            this.label21.TabIndex = 7;
            this.label21.Text = "Elevation Offset (m):";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label20.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label20.Location = new System.Drawing.Point(-2, 69);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(194, 23);
            this.label20.TabIndex = 2;
            this.label20.Text = "Elevation Adjusment Approach:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label19.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label19.Location = new System.Drawing.Point(10, 29);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(180, 23);
            this.label19.TabIndex = 2;
            this.label19.Text = "Saturation Formulation:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxDOSelev.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDOSelev.FormattingEnabled = true;
            this.cbxDOSelev.Items.AddRange(new object[] {
            "Not used",
            "Chapra et al. (1997)",
            "Zison et al. (1978)"});
            this.cbxDOSelev.Location = new System.Drawing.Point(194, 70);
            this.cbxDOSelev.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDOSelev.Name = "cbxDOSelev";
            this.cbxDOSelev.Size = new System.Drawing.Size(163, 23);
            this.cbxDOSelev.TabIndex = 3;
            this.cbxDOSelev.SelectedIndexChanged += new System.EventHandler(this.cbxDOSelev_SelectedIndexChanged);
            this.cbxDOSfrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDOSfrom.FormattingEnabled = true;
            this.cbxDOSfrom.Items.AddRange(new object[] {
            "Garcia and Gordon (1992)",
            "Chapra et al. (1997)",
            "Genet et al. (1974) "});
            this.cbxDOSfrom.Location = new System.Drawing.Point(194, 29);
            this.cbxDOSfrom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDOSfrom.Name = "cbxDOSfrom";
            this.cbxDOSfrom.Size = new System.Drawing.Size(163, 23);
            this.cbxDOSfrom.TabIndex = 3;
            this.groupBox4.Controls.Add(this.txtReadAdj);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.cbxReaerationOpt);
            this.groupBox4.Controls.Add(this.txtKRO);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Location = new System.Drawing.Point(320, 36);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(364, 133);
            this.groupBox4.TabIndex = 45;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Reaeration Options";
            this.txtReadAdj.Location = new System.Drawing.Point(289, 83);
            this.txtReadAdj.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtReadAdj.Name = "txtReadAdj";
            this.txtReadAdj.Size = new System.Drawing.Size(67, 23);
            this.txtReadAdj.TabIndex = 6;
            this.toolTipWQ.SetToolTip(this.txtReadAdj, "Multiplicative factor to adjust computed reaeration.");
            this.label18.Location = new System.Drawing.Point(68, 82);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(219, 23);
            this.label18.TabIndex = 5;
            this.label18.Text = "Reaeration Adjustment Factor:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label9.Location = new System.Drawing.Point(7, 21);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(97, 23);
            this.label9.TabIndex = 0;
            this.label9.Text = "Option:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxReaerationOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxReaerationOpt.FormattingEnabled = true;
            this.cbxReaerationOpt.Items.AddRange(new object[] {
            "Constant(WQKRO)",
            "Constant + Wind Generated",
            "O'Connor-Dobbins (1958)",
            "Owens & Gibbs(1964)",
            "Owens & Gibbs(Modified)"});
            this.cbxReaerationOpt.Location = new System.Drawing.Point(111, 22);
            this.cbxReaerationOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxReaerationOpt.Name = "cbxReaerationOpt";
            this.cbxReaerationOpt.Size = new System.Drawing.Size(245, 23);
            this.cbxReaerationOpt.TabIndex = 1;
            this.cbxReaerationOpt.SelectedIndexChanged += new System.EventHandler(this.cboKRO_SelectedIndexChanged);
            this.txtKRO.Location = new System.Drawing.Point(289, 53);
            this.txtKRO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKRO.Name = "txtKRO";
            this.txtKRO.Size = new System.Drawing.Size(67, 23);
            this.txtKRO.TabIndex = 4;
            this.toolTipWQ.SetToolTip(this.txtKRO, "Reaeration coefficient for selected option.");
            this.label16.Location = new System.Drawing.Point(68, 53);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(219, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "Reaeration Constant:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTemperature.Location = new System.Drawing.Point(24, 42);
            this.btnTemperature.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnTemperature.Name = "btnTemperature";
            this.btnTemperature.Size = new System.Drawing.Size(236, 27);
            this.btnTemperature.TabIndex = 44;
            this.btnTemperature.Text = "Temperature Effects";
            this.toolTipWQ.SetToolTip(this.btnTemperature, "Optimum and Coefficients for Hydrolysis and Mineralization");
            this.btnTemperature.UseVisualStyleBackColor = true;
            this.btnTemperature.Click += new System.EventHandler(this.btnTemperature_Click);
            this.groupBox3.Controls.Add(this.btnNutrients_ModifyParameters);
            this.groupBox3.Controls.Add(this.rdNutrients_Conhensive);
            this.groupBox3.Controls.Add(this.rdNutrients_Total);
            this.groupBox3.Controls.Add(this.rdNutrients_None);
            this.groupBox3.Location = new System.Drawing.Point(16, 220);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(257, 153);
            this.groupBox3.TabIndex = 43;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Sorption Options";
            this.btnNutrients_ModifyParameters.Enabled = false;
            this.btnNutrients_ModifyParameters.Location = new System.Drawing.Point(21, 108);
            this.btnNutrients_ModifyParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_ModifyParameters.Name = "btnNutrients_ModifyParameters";
            this.btnNutrients_ModifyParameters.Size = new System.Drawing.Size(175, 27);
            this.btnNutrients_ModifyParameters.TabIndex = 42;
            this.btnNutrients_ModifyParameters.Text = "Modify Parameters";
            this.btnNutrients_ModifyParameters.UseVisualStyleBackColor = true;
            this.btnNutrients_ModifyParameters.Click += new System.EventHandler(this.btnNutrients_ModifyParameters_Click);
            this.rdNutrients_Conhensive.AutoSize = true;
            this.rdNutrients_Conhensive.Location = new System.Drawing.Point(21, 82);
            this.rdNutrients_Conhensive.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdNutrients_Conhensive.Name = "rdNutrients_Conhensive";
            this.rdNutrients_Conhensive.Size = new System.Drawing.Size(160, 19);
            this.rdNutrients_Conhensive.TabIndex = 2;
            this.rdNutrients_Conhensive.Text = "Cohesive Sediment Based";
            this.rdNutrients_Conhensive.UseVisualStyleBackColor = true;
            this.rdNutrients_Conhensive.CheckedChanged += new System.EventHandler(this.rdNutrients_Conhensive_CheckedChanged);
            this.rdNutrients_Total.AutoSize = true;
            this.rdNutrients_Total.Location = new System.Drawing.Point(21, 55);
            this.rdNutrients_Total.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdNutrients_Total.Name = "rdNutrients_Total";
            this.rdNutrients_Total.Size = new System.Drawing.Size(190, 19);
            this.rdNutrients_Total.TabIndex = 1;
            this.rdNutrients_Total.Text = "Total Active Metal (TAM) Based";
            this.rdNutrients_Total.UseVisualStyleBackColor = true;
            this.rdNutrients_Total.CheckedChanged += new System.EventHandler(this.rdNutrients_Total_CheckedChanged);
            this.rdNutrients_None.AutoSize = true;
            this.rdNutrients_None.Checked = true;
            this.rdNutrients_None.Location = new System.Drawing.Point(21, 29);
            this.rdNutrients_None.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdNutrients_None.Name = "rdNutrients_None";
            this.rdNutrients_None.Size = new System.Drawing.Size(54, 19);
            this.rdNutrients_None.TabIndex = 0;
            this.rdNutrients_None.TabStop = true;
            this.rdNutrients_None.Text = "None";
            this.rdNutrients_None.UseVisualStyleBackColor = true;
            this.rdNutrients_None.CheckedChanged += new System.EventHandler(this.rdNutrients_None_CheckedChanged);
            this.btnNutrients_COD.Location = new System.Drawing.Point(153, 107);
            this.btnNutrients_COD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_COD.Name = "btnNutrients_COD";
            this.btnNutrients_COD.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_COD.TabIndex = 42;
            this.btnNutrients_COD.Text = "COD && DO";
            this.toolTipWQ.SetToolTip(this.btnNutrients_COD, "Set Default COD and Reaeration Parameters");
            this.btnNutrients_COD.UseVisualStyleBackColor = true;
            this.btnNutrients_COD.Click += new System.EventHandler(this.btnNutrients_COD_Click);
            this.btnNutrients_Phosphorus.Location = new System.Drawing.Point(24, 107);
            this.btnNutrients_Phosphorus.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_Phosphorus.Name = "btnNutrients_Phosphorus";
            this.btnNutrients_Phosphorus.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_Phosphorus.TabIndex = 41;
            this.btnNutrients_Phosphorus.Text = "Phosphorus";
            this.btnNutrients_Phosphorus.UseVisualStyleBackColor = true;
            this.btnNutrients_Phosphorus.Click += new System.EventHandler(this.btnNutrients_Phosphorus_Click);
            this.btnNutrients_Nitrogen.Location = new System.Drawing.Point(153, 75);
            this.btnNutrients_Nitrogen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_Nitrogen.Name = "btnNutrients_Nitrogen";
            this.btnNutrients_Nitrogen.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_Nitrogen.TabIndex = 40;
            this.btnNutrients_Nitrogen.Text = "Nitrogen";
            this.btnNutrients_Nitrogen.UseVisualStyleBackColor = true;
            this.btnNutrients_Nitrogen.Click += new System.EventHandler(this.btnNutrients_Nitrogen_Click);
            this.btnNutrients_Carbon.Location = new System.Drawing.Point(24, 74);
            this.btnNutrients_Carbon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_Carbon.Name = "btnNutrients_Carbon";
            this.btnNutrients_Carbon.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_Carbon.TabIndex = 39;
            this.btnNutrients_Carbon.Text = "Carbon";
            this.btnNutrients_Carbon.UseVisualStyleBackColor = true;
            this.btnNutrients_Carbon.Click += new System.EventHandler(this.btnNutrients_Carbon_Click);
            this.tabPage3.Controls.Add(this.groupBox15);
            this.tabPage3.Controls.Add(this.groupBox11);
            this.tabPage3.Controls.Add(this.groupBox17);
            this.tabPage3.Controls.Add(this.grbAlgaeClasses);
            this.tabPage3.Controls.Add(this.groupBox13);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(726, 428);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Biota";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.groupBox15.Controls.Add(this.txtNCShf);
            this.groupBox15.Controls.Add(this.label7);
            this.groupBox15.Controls.Add(this.chkShellfish);
            this.groupBox15.Controls.Add(this.btnShellfish);
            this.groupBox15.Location = new System.Drawing.Point(58, 166);
            this.groupBox15.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Size = new System.Drawing.Size(609, 54);
            this.groupBox15.TabIndex = 57;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Shellfish Farm Options";
            this.txtNCShf.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtNCShf.Location = new System.Drawing.Point(365, 20);
            this.txtNCShf.Margin = new System.Windows.Forms.Padding(2);
            this.txtNCShf.Name = "txtNCShf";
            this.txtNCShf.ReadOnly = true;
            this.txtNCShf.Size = new System.Drawing.Size(70, 23);
            this.txtNCShf.TabIndex = 46;
            this.label7.Location = new System.Drawing.Point(218, 20);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(142, 23);
            this.label7.TabIndex = 45;
            this.label7.Text = "Number of Groups:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShellfish.AutoSize = true;
            this.chkShellfish.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShellfish.Location = new System.Drawing.Point(142, 22);
            this.chkShellfish.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShellfish.Name = "chkShellfish";
            this.chkShellfish.Size = new System.Drawing.Size(45, 19);
            this.chkShellfish.TabIndex = 1;
            this.chkShellfish.Text = "Use";
            this.chkShellfish.UseVisualStyleBackColor = true;
            this.chkShellfish.Click += new System.EventHandler(this.chkShellfish_CheckedChanged);
            this.btnShellfish.Location = new System.Drawing.Point(471, 18);
            this.btnShellfish.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnShellfish.Name = "btnShellfish";
            this.btnShellfish.Size = new System.Drawing.Size(90, 27);
            this.btnShellfish.TabIndex = 2;
            this.btnShellfish.Text = "Modify";
            this.toolTipWQ.SetToolTip(this.btnShellfish, "Enter and Edit Shellfish Farm");
            this.btnShellfish.UseVisualStyleBackColor = true;
            this.btnShellfish.Click += new System.EventHandler(this.btnShellfish_Click);
            this.groupBox11.Controls.Add(this.chkRPEM);
            this.groupBox11.Controls.Add(this.btnModify);
            this.groupBox11.Location = new System.Drawing.Point(58, 231);
            this.groupBox11.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Size = new System.Drawing.Size(607, 57);
            this.groupBox11.TabIndex = 56;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Rooted Plant and Epiphyte Options";
            this.chkRPEM.AutoSize = true;
            this.chkRPEM.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkRPEM.Location = new System.Drawing.Point(384, 22);
            this.chkRPEM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkRPEM.Name = "chkRPEM";
            this.chkRPEM.Size = new System.Drawing.Size(45, 19);
            this.chkRPEM.TabIndex = 1;
            this.chkRPEM.Text = "Use";
            this.chkRPEM.UseVisualStyleBackColor = true;
            this.chkRPEM.CheckedChanged += new System.EventHandler(this.chkRPEM_CheckedChanged);
            this.btnModify.Location = new System.Drawing.Point(471, 18);
            this.btnModify.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(90, 27);
            this.btnModify.TabIndex = 2;
            this.btnModify.Text = "Modify";
            this.toolTipWQ.SetToolTip(this.btnModify, "Enter and Edit Rooted Plant and Epiphyte Algae Model (RPEM)");
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            this.groupBox17.Controls.Add(this.txtNCZoo);
            this.groupBox17.Controls.Add(this.label6);
            this.groupBox17.Controls.Add(this.chkZooplankton);
            this.groupBox17.Controls.Add(this.btnZooplankton);
            this.groupBox17.Location = new System.Drawing.Point(58, 99);
            this.groupBox17.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox17.Size = new System.Drawing.Size(609, 57);
            this.groupBox17.TabIndex = 4;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "Zooplankton Options";
            this.txtNCZoo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtNCZoo.Location = new System.Drawing.Point(365, 20);
            this.txtNCZoo.Margin = new System.Windows.Forms.Padding(2);
            this.txtNCZoo.Name = "txtNCZoo";
            this.txtNCZoo.ReadOnly = true;
            this.txtNCZoo.Size = new System.Drawing.Size(70, 23);
            this.txtNCZoo.TabIndex = 44;
            this.label6.Location = new System.Drawing.Point(215, 20);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(146, 23);
            this.label6.TabIndex = 43;
            this.label6.Text = "Number of Groups:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkZooplankton.AutoSize = true;
            this.chkZooplankton.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkZooplankton.Location = new System.Drawing.Point(142, 22);
            this.chkZooplankton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkZooplankton.Name = "chkZooplankton";
            this.chkZooplankton.Size = new System.Drawing.Size(45, 19);
            this.chkZooplankton.TabIndex = 3;
            this.chkZooplankton.Text = "Use";
            this.chkZooplankton.UseVisualStyleBackColor = true;
            this.chkZooplankton.CheckedChanged += new System.EventHandler(this.chkZooplankton_CheckedChanged);
            this.btnZooplankton.Location = new System.Drawing.Point(471, 18);
            this.btnZooplankton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnZooplankton.Name = "btnZooplankton";
            this.btnZooplankton.Size = new System.Drawing.Size(90, 27);
            this.btnZooplankton.TabIndex = 4;
            this.btnZooplankton.Text = "Modify";
            this.toolTipWQ.SetToolTip(this.btnZooplankton, "Enter and Edit Zooplankton");
            this.btnZooplankton.UseVisualStyleBackColor = true;
            this.btnZooplankton.Click += new System.EventHandler(this.btnZooplankton_Click);
            this.grbAlgaeClasses.Controls.Add(this.btnEdit);
            this.grbAlgaeClasses.Controls.Add(this.txtNC);
            this.grbAlgaeClasses.Controls.Add(this.label17);
            this.grbAlgaeClasses.Location = new System.Drawing.Point(58, 13);
            this.grbAlgaeClasses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbAlgaeClasses.Name = "grbAlgaeClasses";
            this.grbAlgaeClasses.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbAlgaeClasses.Size = new System.Drawing.Size(609, 77);
            this.grbAlgaeClasses.TabIndex = 4;
            this.grbAlgaeClasses.TabStop = false;
            this.grbAlgaeClasses.Text = "Algae and Macrophyte Options";
            this.grbAlgaeClasses.Visible = false;
            this.btnEdit.Location = new System.Drawing.Point(471, 30);
            this.btnEdit.Margin = new System.Windows.Forms.Padding(2);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(90, 27);
            this.btnEdit.TabIndex = 43;
            this.btnEdit.Text = "Modify";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            this.txtNC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtNC.Location = new System.Drawing.Point(365, 31);
            this.txtNC.Margin = new System.Windows.Forms.Padding(2);
            this.txtNC.Name = "txtNC";
            this.txtNC.ReadOnly = true;
            this.txtNC.Size = new System.Drawing.Size(70, 23);
            this.txtNC.TabIndex = 42;
            this.txtNC.TextChanged += new System.EventHandler(this.txtNC_TextChanged);
            this.txtNC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNC_KeyDown);
            this.label17.Location = new System.Drawing.Point(170, 31);
            this.label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(190, 23);
            this.label17.TabIndex = 41;
            this.label17.Text = "Number of Groups:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.groupBox13.Controls.Add(this.txtFracSR);
            this.groupBox13.Controls.Add(this.label14);
            this.groupBox13.Controls.Add(this.txtDailyAvg);
            this.groupBox13.Controls.Add(this.label15);
            this.groupBox13.Controls.Add(this.label13);
            this.groupBox13.Controls.Add(this.cboSource);
            this.groupBox13.Controls.Add(this.btnModifyData);
            this.groupBox13.Location = new System.Drawing.Point(58, 298);
            this.groupBox13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Size = new System.Drawing.Size(607, 115);
            this.groupBox13.TabIndex = 3;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Solar Radiation Option for Photosynthesis";
            this.txtFracSR.Location = new System.Drawing.Point(365, 83);
            this.txtFracSR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFracSR.Name = "txtFracSR";
            this.txtFracSR.Size = new System.Drawing.Size(70, 23);
            this.txtFracSR.TabIndex = 4;
            this.toolTipWQ.SetToolTip(this.txtFracSR, "PAR – Photosynthetically Active Radiation");
            this.label14.Location = new System.Drawing.Point(56, 83);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(307, 23);
            this.label14.TabIndex = 0;
            this.label14.Text = "Fraction of solar radiation used (PAR):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtDailyAvg.Location = new System.Drawing.Point(365, 54);
            this.txtDailyAvg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDailyAvg.Name = "txtDailyAvg";
            this.txtDailyAvg.Size = new System.Drawing.Size(70, 23);
            this.txtDailyAvg.TabIndex = 3;
            this.label15.Location = new System.Drawing.Point(128, 54);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(234, 23);
            this.label15.TabIndex = 0;
            this.label15.Text = "Daily average (Langley/day):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label13.Location = new System.Drawing.Point(82, 22);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(75, 23);
            this.label13.TabIndex = 0;
            this.label13.Text = "Source:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSource.FormattingEnabled = true;
            this.cboSource.Items.AddRange(new object[] {
            "Constant",
            "Read Daily Avg (SUNDAY.INP)",
            "Use Solar Rad. in ASER.INP",
            "Compute Daily Avg From ASER.INP"});
            this.cboSource.Location = new System.Drawing.Point(159, 22);
            this.cboSource.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboSource.Name = "cboSource";
            this.cboSource.Size = new System.Drawing.Size(277, 23);
            this.cboSource.TabIndex = 1;
            this.cboSource.SelectedIndexChanged += new System.EventHandler(this.cboSource_SelectedIndexChanged);
            this.btnModifyData.Location = new System.Drawing.Point(471, 21);
            this.btnModifyData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnModifyData.Name = "btnModifyData";
            this.btnModifyData.Size = new System.Drawing.Size(90, 27);
            this.btnModifyData.TabIndex = 2;
            this.btnModifyData.Text = "Modify";
            this.btnModifyData.UseVisualStyleBackColor = true;
            this.btnModifyData.Click += new System.EventHandler(this.btnModifyData_Click);
            this.tabPage4.Controls.Add(this.grbWQIC);
            this.tabPage4.Controls.Add(this.groupBox5);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(726, 428);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Initial Conditions";
            this.tabPage4.UseVisualStyleBackColor = true;
            this.grbWQIC.Controls.Add(this.dgvWQ);
            this.grbWQIC.Location = new System.Drawing.Point(4, 123);
            this.grbWQIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbWQIC.Name = "grbWQIC";
            this.grbWQIC.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbWQIC.Size = new System.Drawing.Size(716, 287);
            this.grbWQIC.TabIndex = 5;
            this.grbWQIC.TabStop = false;
            this.grbWQIC.Text = "WQ parameters";
            this.dgvWQ.AllowUserToAddRows = false;
            this.dgvWQ.AllowUserToDeleteRows = false;
            this.dgvWQ.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgvWQ.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWQ.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.colIC});
            this.dgvWQ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvWQ.Location = new System.Drawing.Point(4, 19);
            this.dgvWQ.Margin = new System.Windows.Forms.Padding(2);
            this.dgvWQ.Name = "dgvWQ";
            this.dgvWQ.RowHeadersWidth = 51;
            this.dgvWQ.RowTemplate.Height = 24;
            this.dgvWQ.Size = new System.Drawing.Size(708, 265);
            this.dgvWQ.TabIndex = 38;
            this.dgvWQ.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvWQ_RowPostPaint);
            this.dgvWQ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvWQ_KeyDown);
            this.colID.HeaderText = "ID";
            this.colID.MinimumWidth = 6;
            this.colID.Name = "colID";
            this.colID.Width = 43;
            this.colIC.HeaderText = "Initial Conc.";
            this.colIC.MinimumWidth = 6;
            this.colIC.Name = "colIC";
            this.colIC.Width = 95;
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.groupBox6);
            this.groupBox5.Controls.Add(this.cboInitialConditions);
            this.groupBox5.Location = new System.Drawing.Point(4, 3);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(716, 113);
            this.groupBox5.TabIndex = 6;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Initial Conditions";
            this.label11.Location = new System.Drawing.Point(7, 32);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(78, 23);
            this.label11.TabIndex = 0;
            this.label11.Text = "Options:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.groupBox6.Controls.Add(this.btnInitialConditions_Init);
            this.groupBox6.Controls.Add(this.btnImportICFiles);
            this.groupBox6.Controls.Add(this.btnInitialConditions_Varying);
            this.groupBox6.Location = new System.Drawing.Point(379, 10);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(330, 92);
            this.groupBox6.TabIndex = 3;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Set Spatially Varying Initial Conditions";
            this.btnInitialConditions_Init.Location = new System.Drawing.Point(43, 22);
            this.btnInitialConditions_Init.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInitialConditions_Init.Name = "btnInitialConditions_Init";
            this.btnInitialConditions_Init.Size = new System.Drawing.Size(103, 27);
            this.btnInitialConditions_Init.TabIndex = 3;
            this.btnInitialConditions_Init.Text = "Initialize IC's";
            this.toolTipWQ.SetToolTip(this.btnInitialConditions_Init, "Initialize Spatially Varying IC's to Constants");
            this.btnInitialConditions_Init.UseVisualStyleBackColor = true;
            this.btnInitialConditions_Init.Click += new System.EventHandler(this.btnInitialConditions_Init_Click);
            this.btnImportICFiles.Location = new System.Drawing.Point(84, 55);
            this.btnImportICFiles.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnImportICFiles.Name = "btnImportICFiles";
            this.btnImportICFiles.Size = new System.Drawing.Size(160, 27);
            this.btnImportICFiles.TabIndex = 2;
            this.btnImportICFiles.Text = "Import WQWCRST.INP";
            this.btnImportICFiles.UseVisualStyleBackColor = true;
            this.btnImportICFiles.Click += new System.EventHandler(this.btnImportICFiles_Click);
            this.btnInitialConditions_Varying.Location = new System.Drawing.Point(170, 22);
            this.btnInitialConditions_Varying.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInitialConditions_Varying.Name = "btnInitialConditions_Varying";
            this.btnInitialConditions_Varying.Size = new System.Drawing.Size(111, 27);
            this.btnInitialConditions_Varying.TabIndex = 2;
            this.btnInitialConditions_Varying.Text = "Assign IC's";
            this.btnInitialConditions_Varying.UseVisualStyleBackColor = true;
            this.btnInitialConditions_Varying.Click += new System.EventHandler(this.btnInitialConditions_Varying_Click);
            this.cboInitialConditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInitialConditions.FormattingEnabled = true;
            this.cboInitialConditions.Items.AddRange(new object[] {
            "Spatially Constant",
            "Spatially Varying IC's (ICIFN Format)",
            "Spatially Varying IC's (WQWCRST.INP)"});
            this.cboInitialConditions.Location = new System.Drawing.Point(89, 32);
            this.cboInitialConditions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboInitialConditions.Name = "cboInitialConditions";
            this.cboInitialConditions.Size = new System.Drawing.Size(283, 23);
            this.cboInitialConditions.TabIndex = 1;
            this.cboInitialConditions.SelectedIndexChanged += new System.EventHandler(this.cboInitialConditions_SelectedIndexChanged);
            this.tabPage5.Controls.Add(this.groupBox9);
            this.tabPage5.Controls.Add(this.groupBox8);
            this.tabPage5.Controls.Add(this.groupBox7);
            this.tabPage5.Location = new System.Drawing.Point(4, 24);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(726, 428);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Boundary Conditions";
            this.tabPage5.UseVisualStyleBackColor = true;
            this.groupBox9.Controls.Add(this.txtWQTimeSerieNumConc);
            this.groupBox9.Controls.Add(this.label22);
            this.groupBox9.Controls.Add(this.btnWQTimeSerieConc);
            this.groupBox9.Controls.Add(this.btnConvertConctoML);
            this.groupBox9.Controls.Add(this.btnConvertMLtoConc);
            this.groupBox9.Controls.Add(this.btnImportConcFile);
            this.groupBox9.Controls.Add(this.btnImportMLFile);
            this.groupBox9.Controls.Add(this.txtWQTimeSerieNumML);
            this.groupBox9.Controls.Add(this.label2);
            this.groupBox9.Controls.Add(this.btnWQTimeSerie);
            this.groupBox9.Location = new System.Drawing.Point(16, 225);
            this.groupBox9.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox9.Size = new System.Drawing.Size(607, 92);
            this.groupBox9.TabIndex = 53;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Time Series Data";
            this.txtWQTimeSerieNumConc.Location = new System.Drawing.Point(227, 55);
            this.txtWQTimeSerieNumConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWQTimeSerieNumConc.Name = "txtWQTimeSerieNumConc";
            this.txtWQTimeSerieNumConc.ReadOnly = true;
            this.txtWQTimeSerieNumConc.Size = new System.Drawing.Size(70, 23);
            this.txtWQTimeSerieNumConc.TabIndex = 53;
            this.label22.Location = new System.Drawing.Point(30, 55);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(190, 23);
            this.label22.TabIndex = 59;
            this.label22.Text = "Eutrophication Concentration:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnWQTimeSerieConc.Location = new System.Drawing.Point(307, 54);
            this.btnWQTimeSerieConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnWQTimeSerieConc.Name = "btnWQTimeSerieConc";
            this.btnWQTimeSerieConc.Size = new System.Drawing.Size(51, 27);
            this.btnWQTimeSerieConc.TabIndex = 54;
            this.btnWQTimeSerieConc.Text = "Edit";
            this.btnWQTimeSerieConc.UseVisualStyleBackColor = true;
            this.btnWQTimeSerieConc.Click += new System.EventHandler(this.btnBoundaryConditions_Edit_Click);
            this.btnConvertConctoML.Location = new System.Drawing.Point(467, 54);
            this.btnConvertConctoML.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnConvertConctoML.Name = "btnConvertConctoML";
            this.btnConvertConctoML.Size = new System.Drawing.Size(111, 27);
            this.btnConvertConctoML.TabIndex = 55;
            this.btnConvertConctoML.Text = "Convert";
            this.toolTipWQ.SetToolTip(this.btnConvertConctoML, "Convert Concentration to Mass Loading data series");
            this.btnConvertConctoML.UseVisualStyleBackColor = true;
            this.btnConvertConctoML.Click += new System.EventHandler(this.btnConvertConctoML_Click);
            this.btnConvertMLtoConc.Location = new System.Drawing.Point(467, 21);
            this.btnConvertMLtoConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnConvertMLtoConc.Name = "btnConvertMLtoConc";
            this.btnConvertMLtoConc.Size = new System.Drawing.Size(111, 27);
            this.btnConvertMLtoConc.TabIndex = 56;
            this.btnConvertMLtoConc.Text = "Convert";
            this.toolTipWQ.SetToolTip(this.btnConvertMLtoConc, "Convert Mass Loading to Concentration data series");
            this.btnConvertMLtoConc.UseVisualStyleBackColor = true;
            this.btnConvertMLtoConc.Click += new System.EventHandler(this.btnConvertMLtoConc_Click);
            this.btnImportConcFile.Location = new System.Drawing.Point(376, 54);
            this.btnImportConcFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnImportConcFile.Name = "btnImportConcFile";
            this.btnImportConcFile.Size = new System.Drawing.Size(72, 27);
            this.btnImportConcFile.TabIndex = 57;
            this.btnImportConcFile.Text = "Import";
            this.toolTipWQ.SetToolTip(this.btnImportConcFile, "Import WQ Concentration Time Series from Concentration file (wqcsr*.inp)");
            this.btnImportConcFile.UseVisualStyleBackColor = true;
            this.btnImportConcFile.Click += new System.EventHandler(this.btnImportConcFile_Click);
            this.btnImportMLFile.Location = new System.Drawing.Point(376, 21);
            this.btnImportMLFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnImportMLFile.Name = "btnImportMLFile";
            this.btnImportMLFile.Size = new System.Drawing.Size(72, 27);
            this.btnImportMLFile.TabIndex = 58;
            this.btnImportMLFile.Text = "Import";
            this.toolTipWQ.SetToolTip(this.btnImportMLFile, "Import WQ Mass Loading Time Series from WQPSL.INP file");
            this.btnImportMLFile.UseVisualStyleBackColor = true;
            this.btnImportMLFile.Click += new System.EventHandler(this.btnImportMLFile_Click);
            this.txtWQTimeSerieNumML.Location = new System.Drawing.Point(227, 23);
            this.txtWQTimeSerieNumML.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWQTimeSerieNumML.Name = "txtWQTimeSerieNumML";
            this.txtWQTimeSerieNumML.ReadOnly = true;
            this.txtWQTimeSerieNumML.Size = new System.Drawing.Size(70, 23);
            this.txtWQTimeSerieNumML.TabIndex = 44;
            this.label2.Location = new System.Drawing.Point(7, 23);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(214, 23);
            this.label2.TabIndex = 52;
            this.label2.Text = "Eutrophication Mass Loading:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnWQTimeSerie.Location = new System.Drawing.Point(307, 21);
            this.btnWQTimeSerie.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnWQTimeSerie.Name = "btnWQTimeSerie";
            this.btnWQTimeSerie.Size = new System.Drawing.Size(51, 27);
            this.btnWQTimeSerie.TabIndex = 51;
            this.btnWQTimeSerie.Text = "Edit";
            this.btnWQTimeSerie.UseVisualStyleBackColor = true;
            this.btnWQTimeSerie.Click += new System.EventHandler(this.btnWQTimeSerieML_Click);
            this.groupBox8.Controls.Add(this.btnBoundaryConditions_Dry);
            this.groupBox8.Controls.Add(this.btnBoundaryConditions_West);
            this.groupBox8.Location = new System.Drawing.Point(16, 150);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Size = new System.Drawing.Size(607, 68);
            this.groupBox8.TabIndex = 52;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Atmospheric Deposition";
            this.btnBoundaryConditions_Dry.Location = new System.Drawing.Point(248, 22);
            this.btnBoundaryConditions_Dry.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBoundaryConditions_Dry.Name = "btnBoundaryConditions_Dry";
            this.btnBoundaryConditions_Dry.Size = new System.Drawing.Size(111, 27);
            this.btnBoundaryConditions_Dry.TabIndex = 51;
            this.btnBoundaryConditions_Dry.Text = "Dry Deposition";
            this.toolTipWQ.SetToolTip(this.btnBoundaryConditions_Dry, "Atmospheric Dry Deposition Mass Loading Rates");
            this.btnBoundaryConditions_Dry.UseVisualStyleBackColor = true;
            this.btnBoundaryConditions_Dry.Click += new System.EventHandler(this.btnBoundaryConditions_Dry_Click);
            this.btnBoundaryConditions_West.Location = new System.Drawing.Point(114, 22);
            this.btnBoundaryConditions_West.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBoundaryConditions_West.Name = "btnBoundaryConditions_West";
            this.btnBoundaryConditions_West.Size = new System.Drawing.Size(111, 27);
            this.btnBoundaryConditions_West.TabIndex = 50;
            this.btnBoundaryConditions_West.Text = "Wet Deposition";
            this.toolTipWQ.SetToolTip(this.btnBoundaryConditions_West, "Atmospheric Wet Deposition Mass Loading Rates");
            this.btnBoundaryConditions_West.UseVisualStyleBackColor = true;
            this.btnBoundaryConditions_West.Click += new System.EventHandler(this.btnBoundaryConditions_West_Click);
            this.groupBox7.Controls.Add(this.label12);
            this.groupBox7.Controls.Add(this.cboBoundaryCondition);
            this.groupBox7.Controls.Add(this.btnOverrideSeries);
            this.groupBox7.Controls.Add(this.btnAppendSeries);
            this.groupBox7.Location = new System.Drawing.Point(16, 8);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(607, 121);
            this.groupBox7.TabIndex = 51;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Eutrophication Point Source Loading";
            this.label12.Location = new System.Drawing.Point(28, 21);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(84, 23);
            this.label12.TabIndex = 0;
            this.label12.Text = "Options:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cboBoundaryCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoundaryCondition.FormattingEnabled = true;
            this.cboBoundaryCondition.Location = new System.Drawing.Point(114, 21);
            this.cboBoundaryCondition.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboBoundaryCondition.Name = "cboBoundaryCondition";
            this.cboBoundaryCondition.Size = new System.Drawing.Size(391, 23);
            this.cboBoundaryCondition.TabIndex = 51;
            this.cboBoundaryCondition.SelectedIndexChanged += new System.EventHandler(this.cboBoundaryCondition_SelectedIndexChanged);
            this.btnOverrideSeries.Location = new System.Drawing.Point(114, 52);
            this.btnOverrideSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOverrideSeries.Name = "btnOverrideSeries";
            this.btnOverrideSeries.Size = new System.Drawing.Size(392, 27);
            this.btnOverrideSeries.TabIndex = 52;
            this.btnOverrideSeries.Text = "Import && Convert WQPSLC.INP (Override)";
            this.btnOverrideSeries.UseVisualStyleBackColor = true;
            this.btnOverrideSeries.Visible = false;
            this.btnOverrideSeries.Click += new System.EventHandler(this.btnBoundaryConditions_Import_Click);
            this.btnAppendSeries.Location = new System.Drawing.Point(114, 87);
            this.btnAppendSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAppendSeries.Name = "btnAppendSeries";
            this.btnAppendSeries.Size = new System.Drawing.Size(392, 27);
            this.btnAppendSeries.TabIndex = 53;
            this.btnAppendSeries.Text = "Import && Convert WQPSLC.INP (Append)";
            this.btnAppendSeries.UseVisualStyleBackColor = true;
            this.btnAppendSeries.Visible = false;
            this.btnAppendSeries.Click += new System.EventHandler(this.btnAppendSeries_Click);
            this.tabPage6.Controls.Add(this.groupBox10);
            this.tabPage6.Location = new System.Drawing.Point(4, 24);
            this.tabPage6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(726, 428);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Sediment Fluxes";
            this.tabPage6.UseVisualStyleBackColor = true;
            this.groupBox10.Controls.Add(this.txtDiagensisZoneTotal);
            this.groupBox10.Controls.Add(this.label5);
            this.groupBox10.Controls.Add(this.txtComputeMethod);
            this.groupBox10.Controls.Add(this.label4);
            this.groupBox10.Controls.Add(this.btnModifyParam);
            this.groupBox10.Location = new System.Drawing.Point(14, 3);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Size = new System.Drawing.Size(607, 136);
            this.groupBox10.TabIndex = 54;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Sediment Fluxes";
            this.txtDiagensisZoneTotal.Location = new System.Drawing.Point(427, 54);
            this.txtDiagensisZoneTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDiagensisZoneTotal.Name = "txtDiagensisZoneTotal";
            this.txtDiagensisZoneTotal.ReadOnly = true;
            this.txtDiagensisZoneTotal.Size = new System.Drawing.Size(59, 23);
            this.txtDiagensisZoneTotal.TabIndex = 2;
            this.txtDiagensisZoneTotal.Text = "0";
            this.label5.Location = new System.Drawing.Point(86, 54);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(334, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Number of Diagenesis Zones:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.txtComputeMethod.Location = new System.Drawing.Point(223, 24);
            this.txtComputeMethod.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtComputeMethod.Name = "txtComputeMethod";
            this.txtComputeMethod.ReadOnly = true;
            this.txtComputeMethod.Size = new System.Drawing.Size(264, 23);
            this.txtComputeMethod.TabIndex = 1;
            this.txtComputeMethod.Text = "0";
            this.label4.Location = new System.Drawing.Point(7, 24);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(209, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "Computational Method:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnModifyParam.Location = new System.Drawing.Point(360, 85);
            this.btnModifyParam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnModifyParam.Name = "btnModifyParam";
            this.btnModifyParam.Size = new System.Drawing.Size(126, 27);
            this.btnModifyParam.TabIndex = 3;
            this.btnModifyParam.Text = "Modify Parameters";
            this.btnModifyParam.UseVisualStyleBackColor = true;
            this.btnModifyParam.Click += new System.EventHandler(this.btnModifyParam_Click);
            this.errorProviderWQ.ContainerControl = this;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 509);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new System.Drawing.Size(752, 24);
            this.statusStrip1.TabIndex = 38;
            this.statusStrip1.Text = "statusStrip1";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(579, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(158, 18);
            this.dataGridViewTextBoxColumn1.HeaderText = "ID";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 280;
            this.dataGridViewTextBoxColumn2.HeaderText = "Initial Conc.";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 125;
            this.gridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.gridViewCheckBoxColumn1.HeaderText = "IC Flag";
            this.gridViewCheckBoxColumn1.MinimumWidth = 6;
            this.gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            this.gridViewCheckBoxColumn1.Width = 95;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 533);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControlWQ);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWQ";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "1034387457";
            this.Text = "Eutrophication";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmWQ_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmWQ_HelpRequested);
            this.tabControlWQ.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.grbAlgaeClasses.ResumeLayout(false);
            this.grbAlgaeClasses.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.grbWQIC.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvWQ)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWQ)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnInitialConditions_Init_Click(object sender, System.EventArgs e)
        {
            if (MessageBoxEx.Show(this, "This operation will re-initialize IC's to the user specified constants; Ok?", "Warning!", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return;
            }

            this.InitializeWQParameters((WQModelParameters)this.m_Model.Parameters);
            this.InitWQConstituentICsVariables((WQModelParameters)this.m_Model.Parameters);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            this.SetInputOption((WQModelParameters)this.m_Model.Parameters);
            this.SetKineticParameters((WQModelParameters)this.m_Model.Parameters);
            this.SetEutrophicationInputs((WQModelParameters)this.m_Model.Parameters);
            this.SetICs((WQModelParameters)this.m_Model.Parameters);
            this.SetBoundaryConditions((WQModelParameters)this.m_Model.Parameters);
        }

        private void btnShellfish_Click(object sender, EventArgs e)
        {
            this.SetShellFishParameters((WQModelParameters)this.m_Model.Parameters);
        }

        private void chkShellfish_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkZooplankton_CheckedChanged(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.grbAlgaeClasses.Text = "Algae Options";

            if (this.chkZooplankton.Checked == true)
            {
                this.grbAlgaeClasses.Text = "Algae and Macrophyte Options";
            }
        }

        private void btnZooplankton_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;
            this.SetZoopList(parameters);
        }

        private void cboBoundaryCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnOverrideSeries.Visible = false;
            this.btnAppendSeries.Visible = false;

            if (this.cboBoundaryCondition.SelectedIndex == 1)
            {
                this.btnOverrideSeries.Visible = true;
                this.btnAppendSeries.Visible = true;
            }
        }

        private void btnInitialConditions_Varying_Click(object sender, EventArgs e)
        {
            frmWQInitData dlg;

            if (this.m_Model.SetWQICState() == false)
            {
                MessageBoxEx.Show(this, "Eutrophication IC State Change Disallowed", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (this.dgvWQ.RowCount < 1)
            {
                MessageBoxEx.Show(this, "There are no eutrophication variables that can be edited.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            using (dlg = new frmWQInitData((WQModelParameters)this.m_Model.Parameters))
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.UpdateICAssignment();
                }

                dlg.Close();
            }
        }

        private void dgvWQ_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && this.dgvWQ.SelectedCells.Count > 0)
            {
                foreach (DataGridViewCell cell in this.dgvWQ.SelectedCells)
                {
                    if (cell.ColumnIndex == 1)
                    {
                        this.dgvWQ["colIC", cell.RowIndex].Value = "0.0";
                    }
                }
            }
        }

        private void cboInitialConditions_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetInputOption((WQModelParameters)this.m_Model.Parameters);
            this.UpdateFormControls();
        }

        private void btnImportICFiles_Click(object sender, EventArgs e)
        {
            this.InitializeICVariablesFromWQState((WQModelParameters)this.m_Model.Parameters);
        }

        private void cbxOutputRestartFile_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cbxOutputNegativeConc_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btnDefineZone_Click(object sender, EventArgs e)
        {
            this.SetKineticZones((WQModelParameters)this.m_Model.Parameters);
        }

        private void chkKineticZone_CheckedChanged(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            parameters.ZoneKinetics.Active = this.chkKineticZone.Checked;
        }

        private void btnKineticZoneModify_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.SetKineticParameters(parameters);
        }

        private void cbxDOSelev_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cboKRO_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txtKRO.Text = "2.0";
            this.txtReadAdj.Text = "1.0";
            this.txtKRO.Visible = false;
            this.txtReadAdj.Visible = false;

            switch (this.cbxReaerationOpt.SelectedIndex)
            {
                case (int)ReaerationOpts.Constant:
                    this.txtKRO.Visible = true;
                    break;

                case (int)ReaerationOpts.Constant_Wind:
                    this.txtKRO.Visible = true;

                    break;

                case (int)ReaerationOpts.OConnor:
                    this.txtReadAdj.Visible = true;

                    break;

                case (int)ReaerationOpts.OwensGibbs:
                    this.txtReadAdj.Visible = true;

                    break;

                case (int)ReaerationOpts.ModifiedOwensGibbs:
                    this.txtReadAdj.Visible = true;

                    break;
            }
        }

        private void txtNC_TextChanged(object sender, EventArgs e)
        {
            this.txtNCZoo.Text = this.txtNC.Text;
            this.txtNCShf.Text = this.txtNC.Text;
        }

        private void btnModifyData_Click(object sender, EventArgs e)
        {
            this.SetSRData(((WQModelParameters)this.m_Model.Parameters));
        }

        private void cboSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateSRCondition();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.SetAlgaeClasses(parameters);
        }

        private void chkRPEM_CheckedChanged(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;
            this.grbAlgaeClasses.Text = "Algae Options";

            if (this.chkRPEM.Checked == true)
            {
                this.grbAlgaeClasses.Text = "Algae and Macrophyte Options";
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.SetRPEMClasses(parameters);
        }

        private void btnTemperature_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.SetNutrientTemperature(parameters);
        }

        private void btnLightExtinctionOpt_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;
            this.SetLightExtinctionOpt(parameters);
        }

        private void btnKineticOption_Param_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;
            this.KineticOptionToggleSimulation(parameters);
        }

        private void tabControlWQ_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void cboKineticOption_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        private void cboKineticOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = this.cboKineticOption.SelectedIndex;

            switch (index)
            {
                case (int)KineticsOption.ConstantKinetics:
                    this.txtKineticOption_TimeStep.Visible = true;
                    break;
                case (int)KineticsOption.SimpleKinetcis:
                    this.txtKineticOption_TimeStep.Visible = true;
                    break;
                case (int)KineticsOption.FeatureRich:
                    this.txtKineticOption_TimeStep.Visible = false;
                    break;
            }
        }

        private void dgvWQ_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(this.dgvWQ.RowHeadersDefaultCellStyle.ForeColor))
            {
                e.PaintHeader(DataGridViewPaintParts.All);

                string rowNumber = (e.RowIndex + 1).ToString();

                e.Graphics.DrawString(rowNumber, this.dgvWQ.Font, brush, e.RowBounds.Location.X + 20, e.RowBounds.Location.Y + 4);
            }
        }

        private void btnBoundaryConditions_Import_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.GetEutrophicationLoadings(parameters, false);
        }

        private void btnAppendSeries_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.GetEutrophicationLoadings(parameters, true);
        }

        private void frmWQ_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void frmWQ_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
        }

        private void btnModifyParam_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;
            this.SetSedimentFluxes(parameters);
        }

        private void btnNutrients_ModifyParameters_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;
            this.SetCohessiveSediment(parameters);
        }

        private void rdNutrients_Total_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdNutrients_None.Checked == true)
            {
                this.btnNutrients_ModifyParameters.Visible = false;
            }
            if (this.rdNutrients_Total.Checked == true)
            {
                this.btnNutrients_ModifyParameters.Visible = true;
                this.btnNutrients_ModifyParameters.Text = "Modify TAM Parameters";
            }
            if (this.rdNutrients_Conhensive.Checked == true)
            {
                this.btnNutrients_ModifyParameters.Visible = true;
                this.btnNutrients_ModifyParameters.Text = "Modify COHS Parameters";
            }
        }

        private void rdNutrients_Conhensive_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btnNutrients_Carbon_Click(object sender, EventArgs e)
        {
            this.SetNutrientCarbon((WQModelParameters)this.m_Model.Parameters);
        }

        private void btnNutrients_COD_Click(object sender, EventArgs e)
        {
            this.SetNutrientCOD((WQModelParameters)this.m_Model.Parameters);
        }

        private void btnNutrients_Nitrogen_Click(object sender, EventArgs e)
        {
            this.SetNutrientN(((WQModelParameters)this.m_Model.Parameters));
        }

        private void btnNutrients_Phosphorus_Click(object sender, EventArgs e)
        {
            this.SetNutrientPhosphorus((WQModelParameters)this.m_Model.Parameters);
        }

        private void btnFecalColiformDecay_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;
            this.SetFecalColiformDecayConstants(parameters);
        }

        private void btnBoundaryConditions_Dry_Click(object sender, EventArgs e)
        {
            this.SetAtmosphericDepositionLoadings(((WQModelParameters)this.m_Model.Parameters), AtmosphericDepositionType.DryDeposition);
        }

        private void btnBoundaryConditions_West_Click(object sender, EventArgs e)
        {
            this.SetAtmosphericDepositionLoadings(((WQModelParameters)this.m_Model.Parameters), AtmosphericDepositionType.WetDeposition);
        }  

        private void btnInitWQParamFromFile_Click(object sender, EventArgs e)
        {
            this.SetWqInitParametersFromfile(((WQModelParameters)this.m_Model.Parameters));
        }

        private void btnImportConcFile_Click(object sender, EventArgs e)
        {
            this.UpdateConcentrationFromConcentrationFile();
        }

        private void btnImportMLFile_Click(object sender, EventArgs e)
        {
            this.UpdateConcentrationFromMassFile();
        }

        private void btnConvertConctoML_Click(object sender, EventArgs e)
        {
            this.EutrophicationScalingTools(EutrophicationScalingToolsType.ConcentrationToML);
        }

        private void btnConvertMLtoConc_Click(object sender, EventArgs e)
        {
            this.EutrophicationScalingTools(EutrophicationScalingToolsType.MLToConcentration);
        }

        private void EutrophicationScalingTools(EutrophicationScalingToolsType type)
        {
            if (MessageBoxEx.Show(this, "Do you wish to save your project before starting the scaling tool?  If not, any unsaved modifications will be lost.",
                this.Text + StringConstants.MSG_TITLE_Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

                string filename = m_Model.IOSharedData.Files[1].Filename;

                bool copied;
                if (type == EutrophicationScalingToolsType.ConcentrationToML)
                {
                    copied = CopyWQSharedFileData(this.m_Model,
                        this.WQPSLCFilename,
                        parameters.WQTimeSeries.DataTimeSeriesConcentration.OutputFilename);
                }
                else
                {
                    copied = CopyWQSharedFileData(this.m_Model,
                        this.WQPSLCFilename,
                        parameters.WQTimeSeries.DataTimeSeriesML.OutputFilename);
                }

                if (!copied)
                {
                    MessageBoxEx.Show(this, "There was a problem copying the relevant shared file data to the exchange folder.",
                        this.Text + StringConstants.MSG_TITLE_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (type == EutrophicationScalingToolsType.ConcentrationToML)
                {
                    parameters.WQTimeSeries.DataTimeSeriesConcentration.SetIOFilenames();
                }
                else
                {
                    parameters.WQTimeSeries.DataTimeSeriesML.SetIOFilenames();
                }

                this.CreateWQScalingToolsInputFile(this.m_Model, filename, type);

                if (this.StartWQScalingTools(this.m_Model, "WQScalingTools_Script", type))
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
        }

        private void btnWQTimeSerieML_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.SetTimeSeriesML(parameters);
        }

        private void btnBoundaryConditions_Edit_Click(object sender, EventArgs e)
        {
            WQModelParameters parameters = (WQModelParameters)this.m_Model.Parameters;

            this.SetTimeSeriesConc(parameters);
        }

        private void txtNC_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox callingCtrl = (TextBox)sender;

            if (Regex.IsMatch(callingCtrl.Text, CommonConstants.RegEx_WhiteSpaceOrBlank))
            {
                txtNCZoo.Text = StringConstants.DEFAULT_NUMBER_GROUPS;
            }
        }
    }
}
