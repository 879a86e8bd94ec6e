using System;

namespace EVRALIX.EE
{
    public partial class frmWQDiagenesisInput : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWQDiagenesisInput));
            tabControlDiagOpt = new System.Windows.Forms.TabControl();
            tabPageConstantGeneral = new System.Windows.Forms.TabPage();
            grbFluxFile = new System.Windows.Forms.GroupBox();
            cmdBrowseFluxFile = new System.Windows.Forms.Button();
            txtFluxFile = new System.Windows.Forms.TextBox();
            gbConstantFluxRate = new System.Windows.Forms.GroupBox();
            grbBlockTimes = new System.Windows.Forms.GroupBox();
            txtBlockTime = new System.Windows.Forms.TextBox();
            txtBenTimeTotal = new System.Windows.Forms.TextBox();
            nudCurrentBenTime = new System.Windows.Forms.NumericUpDown();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            cmdSetZone = new System.Windows.Forms.Button();
            grbZones = new System.Windows.Forms.GroupBox();
            cbxZoneType = new System.Windows.Forms.ComboBox();
            txtZoneTotal = new System.Windows.Forms.TextBox();
            nudCurrentZone = new System.Windows.Forms.NumericUpDown();
            label11 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            txtSODTC = new System.Windows.Forms.TextBox();
            txtSOD = new System.Windows.Forms.TextBox();
            txtN02N03 = new System.Windows.Forms.TextBox();
            txtCOD = new System.Windows.Forms.TextBox();
            txtAmmoniaNitrogen = new System.Windows.Forms.TextBox();
            txtSilica = new System.Windows.Forms.TextBox();
            txtPhosphate = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            lblNO2Nitrogen = new System.Windows.Forms.Label();
            lblAmmoniaNitrogen = new System.Windows.Forms.Label();
            lblSOD = new System.Windows.Forms.Label();
            lblCOD = new System.Windows.Forms.Label();
            lblSilica = new System.Windows.Forms.Label();
            lblPhophate = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            rdbFullDiagModel = new System.Windows.Forms.RadioButton();
            rdbSpacialFluxes = new System.Windows.Forms.RadioButton();
            rdbSpacialConst = new System.Windows.Forms.RadioButton();
            tabPageDiagOpt = new System.Windows.Forms.TabPage();
            btnLoadSetting = new System.Windows.Forms.Button();
            btnSCSP = new System.Windows.Forms.Button();
            btnDS = new System.Windows.Forms.Button();
            btnSCP = new System.Windows.Forms.Button();
            btnNPSCP = new System.Windows.Forms.Button();
            btnSCSFP = new System.Windows.Forms.Button();
            btnSANSGC = new System.Windows.Forms.Button();
            btnBenthicMHP = new System.Windows.Forms.Button();
            chkActivateDiag = new System.Windows.Forms.CheckBox();
            cbxUseBenthicMH = new System.Windows.Forms.CheckBox();
            groupBox6 = new System.Windows.Forms.GroupBox();
            txtICFile = new System.Windows.Forms.TextBox();
            label22 = new System.Windows.Forms.Label();
            btnSpacialVaryingIC = new System.Windows.Forms.Button();
            btnSpacialConstIC = new System.Windows.Forms.Button();
            cbxIC = new System.Windows.Forms.ComboBox();
            tabPageDiagRate = new System.Windows.Forms.TabPage();
            groupBox7 = new System.Windows.Forms.GroupBox();
            btnNDecayRate = new System.Windows.Forms.Button();
            lblPCPO4AC = new System.Windows.Forms.Label();
            lblCDOPO4 = new System.Windows.Forms.Label();
            lblRVCH4 = new System.Windows.Forms.Label();
            lblRVPSO = new System.Windows.Forms.Label();
            lblRVDSO = new System.Windows.Forms.Label();
            lblDCST = new System.Windows.Forms.Label();
            lblIST = new System.Windows.Forms.Label();
            lblIABS = new System.Windows.Forms.Label();
            lblODABS = new System.Windows.Forms.Label();
            lblPMHSCO = new System.Windows.Forms.Label();
            txtPCPO4AC = new System.Windows.Forms.TextBox();
            txtCDOPO4 = new System.Windows.Forms.TextBox();
            txtRVCH4 = new System.Windows.Forms.TextBox();
            txtRVPSO = new System.Windows.Forms.TextBox();
            txtRVDSO = new System.Windows.Forms.TextBox();
            txtDCST = new System.Windows.Forms.TextBox();
            txtIST = new System.Windows.Forms.TextBox();
            txtIABS = new System.Windows.Forms.TextBox();
            txtODABS = new System.Windows.Forms.TextBox();
            txtPMHSCO = new System.Windows.Forms.TextBox();
            label42 = new System.Windows.Forms.Label();
            label41 = new System.Windows.Forms.Label();
            label37 = new System.Windows.Forms.Label();
            label35 = new System.Windows.Forms.Label();
            label33 = new System.Windows.Forms.Label();
            label31 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label27 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            tabPageDiagZone = new System.Windows.Forms.TabPage();
            groupBox8 = new System.Windows.Forms.GroupBox();
            btnAddNew = new System.Windows.Forms.Button();
            btnRemoveZoo = new System.Windows.Forms.Button();
            nudDiagenesisZone = new System.Windows.Forms.NumericUpDown();
            txtDiagensisZoneTotal = new System.Windows.Forms.TextBox();
            label39 = new System.Windows.Forms.Label();
            label40 = new System.Windows.Forms.Label();
            btnSVNF = new System.Windows.Forms.Button();
            btnDiaSetZone = new System.Windows.Forms.Button();
            lblDVL2 = new System.Windows.Forms.Label();
            lblDVL1 = new System.Windows.Forms.Label();
            lblONV = new System.Windows.Forms.Label();
            lblPMADC = new System.Windows.Forms.Label();
            lblDCP = new System.Windows.Forms.Label();
            lblSBR = new System.Windows.Forms.Label();
            lblDST = new System.Windows.Forms.Label();
            txtSODScalingFactor = new System.Windows.Forms.TextBox();
            txtPO4 = new System.Windows.Forms.TextBox();
            txtDVL2 = new System.Windows.Forms.TextBox();
            txtDVL1 = new System.Windows.Forms.TextBox();
            txtONV = new System.Windows.Forms.TextBox();
            txtPMADC = new System.Windows.Forms.TextBox();
            txtDCP = new System.Windows.Forms.TextBox();
            txtSBR = new System.Windows.Forms.TextBox();
            txtDST = new System.Windows.Forms.TextBox();
            label53 = new System.Windows.Forms.Label();
            label54 = new System.Windows.Forms.Label();
            label55 = new System.Windows.Forms.Label();
            label56 = new System.Windows.Forms.Label();
            label57 = new System.Windows.Forms.Label();
            label58 = new System.Windows.Forms.Label();
            label59 = new System.Windows.Forms.Label();
            label60 = new System.Windows.Forms.Label();
            label61 = new System.Windows.Forms.Label();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            toolTipWQDiagInput = new System.Windows.Forms.ToolTip(components);
            errorProviderSD = new System.Windows.Forms.ErrorProvider(components);
            tabControlDiagOpt.SuspendLayout();
            tabPageConstantGeneral.SuspendLayout();
            grbFluxFile.SuspendLayout();
            gbConstantFluxRate.SuspendLayout();
            grbBlockTimes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudCurrentBenTime).BeginInit();
            grbZones.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudCurrentZone).BeginInit();
            groupBox1.SuspendLayout();
            tabPageDiagOpt.SuspendLayout();
            groupBox6.SuspendLayout();
            tabPageDiagRate.SuspendLayout();
            groupBox7.SuspendLayout();
            tabPageDiagZone.SuspendLayout();
            groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudDiagenesisZone).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProviderSD).BeginInit();
            SuspendLayout();
            // 
            // tabControlDiagOpt
            // 
            tabControlDiagOpt.Controls.Add(tabPageConstantGeneral);
            tabControlDiagOpt.Controls.Add(tabPageDiagOpt);
            tabControlDiagOpt.Controls.Add(tabPageDiagRate);
            tabControlDiagOpt.Controls.Add(tabPageDiagZone);
            tabControlDiagOpt.Location = new System.Drawing.Point(14, 14);
            tabControlDiagOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabControlDiagOpt.Name = "tabControlDiagOpt";
            tabControlDiagOpt.SelectedIndex = 0;
            tabControlDiagOpt.Size = new System.Drawing.Size(861, 441);
            tabControlDiagOpt.TabIndex = 0;
            // 
            // tabPageConstantGeneral
            // 
            tabPageConstantGeneral.Controls.Add(grbFluxFile);
            tabPageConstantGeneral.Controls.Add(gbConstantFluxRate);
            tabPageConstantGeneral.Controls.Add(groupBox1);
            tabPageConstantGeneral.Location = new System.Drawing.Point(4, 24);
            tabPageConstantGeneral.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPageConstantGeneral.Name = "tabPageConstantGeneral";
            tabPageConstantGeneral.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPageConstantGeneral.Size = new System.Drawing.Size(853, 413);
            tabPageConstantGeneral.TabIndex = 0;
            tabPageConstantGeneral.Text = "Constants && General";
            tabPageConstantGeneral.UseVisualStyleBackColor = true;
            // 
            // grbFluxFile
            // 
            grbFluxFile.Controls.Add(cmdBrowseFluxFile);
            grbFluxFile.Controls.Add(txtFluxFile);
            grbFluxFile.Location = new System.Drawing.Point(8, 353);
            grbFluxFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbFluxFile.Name = "grbFluxFile";
            grbFluxFile.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbFluxFile.Size = new System.Drawing.Size(830, 53);
            grbFluxFile.TabIndex = 2;
            grbFluxFile.TabStop = false;
            grbFluxFile.Text = "Spatial/Temporal Varying Flux File";
            // 
            // cmdBrowseFluxFile
            // 
            cmdBrowseFluxFile.Location = new System.Drawing.Point(730, 18);
            cmdBrowseFluxFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cmdBrowseFluxFile.Name = "cmdBrowseFluxFile";
            cmdBrowseFluxFile.Size = new System.Drawing.Size(76, 27);
            cmdBrowseFluxFile.TabIndex = 12;
            cmdBrowseFluxFile.Text = "Browse";
            cmdBrowseFluxFile.UseVisualStyleBackColor = true;
            cmdBrowseFluxFile.Click += cmdBrowseFluxFile_Click;
            // 
            // txtFluxFile
            // 
            txtFluxFile.Location = new System.Drawing.Point(7, 20);
            txtFluxFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtFluxFile.Name = "txtFluxFile";
            txtFluxFile.ReadOnly = true;
            txtFluxFile.Size = new System.Drawing.Size(716, 23);
            txtFluxFile.TabIndex = 1;
            // 
            // gbConstantFluxRate
            // 
            gbConstantFluxRate.Controls.Add(grbBlockTimes);
            gbConstantFluxRate.Controls.Add(cmdSetZone);
            gbConstantFluxRate.Controls.Add(grbZones);
            gbConstantFluxRate.Controls.Add(txtSODTC);
            gbConstantFluxRate.Controls.Add(txtSOD);
            gbConstantFluxRate.Controls.Add(txtN02N03);
            gbConstantFluxRate.Controls.Add(txtCOD);
            gbConstantFluxRate.Controls.Add(txtAmmoniaNitrogen);
            gbConstantFluxRate.Controls.Add(txtSilica);
            gbConstantFluxRate.Controls.Add(txtPhosphate);
            gbConstantFluxRate.Controls.Add(label7);
            gbConstantFluxRate.Controls.Add(label6);
            gbConstantFluxRate.Controls.Add(label3);
            gbConstantFluxRate.Controls.Add(label5);
            gbConstantFluxRate.Controls.Add(label4);
            gbConstantFluxRate.Controls.Add(lblNO2Nitrogen);
            gbConstantFluxRate.Controls.Add(lblAmmoniaNitrogen);
            gbConstantFluxRate.Controls.Add(lblSOD);
            gbConstantFluxRate.Controls.Add(lblCOD);
            gbConstantFluxRate.Controls.Add(lblSilica);
            gbConstantFluxRate.Controls.Add(lblPhophate);
            gbConstantFluxRate.Controls.Add(label14);
            gbConstantFluxRate.Controls.Add(label2);
            gbConstantFluxRate.Controls.Add(label10);
            gbConstantFluxRate.Controls.Add(label9);
            gbConstantFluxRate.Controls.Add(label8);
            gbConstantFluxRate.Location = new System.Drawing.Point(8, 97);
            gbConstantFluxRate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            gbConstantFluxRate.Name = "gbConstantFluxRate";
            gbConstantFluxRate.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            gbConstantFluxRate.Size = new System.Drawing.Size(836, 248);
            gbConstantFluxRate.TabIndex = 1;
            gbConstantFluxRate.TabStop = false;
            gbConstantFluxRate.Text = "Constant Sediment Fluxes Rates";
            // 
            // grbBlockTimes
            // 
            grbBlockTimes.Controls.Add(txtBlockTime);
            grbBlockTimes.Controls.Add(txtBenTimeTotal);
            grbBlockTimes.Controls.Add(nudCurrentBenTime);
            grbBlockTimes.Controls.Add(label12);
            grbBlockTimes.Controls.Add(label13);
            grbBlockTimes.Location = new System.Drawing.Point(476, 179);
            grbBlockTimes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbBlockTimes.Name = "grbBlockTimes";
            grbBlockTimes.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbBlockTimes.Size = new System.Drawing.Size(354, 52);
            grbBlockTimes.TabIndex = 10;
            grbBlockTimes.TabStop = false;
            grbBlockTimes.Text = "Block Times";
            // 
            // txtBlockTime
            // 
            txtBlockTime.Location = new System.Drawing.Point(72, 21);
            txtBlockTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtBlockTime.Name = "txtBlockTime";
            txtBlockTime.Size = new System.Drawing.Size(55, 23);
            txtBlockTime.TabIndex = 2;
            txtBlockTime.Text = "0";
            toolTipWQDiagInput.SetToolTip(txtBlockTime, "Start time of the current TIME BLOCK");
            // 
            // txtBenTimeTotal
            // 
            txtBenTimeTotal.Location = new System.Drawing.Point(285, 21);
            txtBenTimeTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtBenTimeTotal.Name = "txtBenTimeTotal";
            txtBenTimeTotal.Size = new System.Drawing.Size(45, 23);
            txtBenTimeTotal.TabIndex = 5;
            txtBenTimeTotal.Text = "0";
            toolTipWQDiagInput.SetToolTip(txtBenTimeTotal, "Sediment Flux Zonation");
            txtBenTimeTotal.KeyDown += txtBenTimeTotal_KeyDown;
            txtBenTimeTotal.Leave += txtBenTimeTotal_Leave;
            // 
            // nudCurrentBenTime
            // 
            nudCurrentBenTime.Location = new System.Drawing.Point(135, 21);
            nudCurrentBenTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudCurrentBenTime.Name = "nudCurrentBenTime";
            nudCurrentBenTime.Size = new System.Drawing.Size(42, 23);
            nudCurrentBenTime.TabIndex = 3;
            nudCurrentBenTime.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudCurrentBenTime.ValueChanged += nudCurrentBenTime_ValueChanged;
            // 
            // label12
            // 
            label12.Location = new System.Drawing.Point(188, 20);
            label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(93, 23);
            label12.TabIndex = 4;
            label12.Text = "# of Times:";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(4, 20);
            label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(65, 23);
            label13.TabIndex = 1;
            label13.Text = "Current:";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdSetZone
            // 
            cmdSetZone.Location = new System.Drawing.Point(393, 196);
            cmdSetZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cmdSetZone.Name = "cmdSetZone";
            cmdSetZone.Size = new System.Drawing.Size(76, 27);
            cmdSetZone.TabIndex = 9;
            cmdSetZone.Text = "Set Zones";
            cmdSetZone.UseVisualStyleBackColor = true;
            cmdSetZone.Click += btnSetZone_Click;
            // 
            // grbZones
            // 
            grbZones.Controls.Add(cbxZoneType);
            grbZones.Controls.Add(txtZoneTotal);
            grbZones.Controls.Add(nudCurrentZone);
            grbZones.Controls.Add(label11);
            grbZones.Controls.Add(label1);
            grbZones.Location = new System.Drawing.Point(7, 179);
            grbZones.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbZones.Name = "grbZones";
            grbZones.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grbZones.Size = new System.Drawing.Size(379, 52);
            grbZones.TabIndex = 8;
            grbZones.TabStop = false;
            grbZones.Text = "Zones";
            // 
            // cbxZoneType
            // 
            cbxZoneType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxZoneType.FormattingEnabled = true;
            cbxZoneType.Items.AddRange(new object[] { "Mud Zone", "Sand Zone", "Percent Mud" });
            cbxZoneType.Location = new System.Drawing.Point(7, 18);
            cbxZoneType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxZoneType.Name = "cbxZoneType";
            cbxZoneType.Size = new System.Drawing.Size(107, 23);
            cbxZoneType.TabIndex = 1;
            // 
            // txtZoneTotal
            // 
            txtZoneTotal.Location = new System.Drawing.Point(318, 18);
            txtZoneTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtZoneTotal.Name = "txtZoneTotal";
            txtZoneTotal.Size = new System.Drawing.Size(55, 23);
            txtZoneTotal.TabIndex = 5;
            txtZoneTotal.Text = "0";
            toolTipWQDiagInput.SetToolTip(txtZoneTotal, "Sediment Flux Zonation");
            txtZoneTotal.TextChanged += txtZoneTotal_TextChanged;
            txtZoneTotal.KeyDown += txtZoneTotal_KeyDown;
            txtZoneTotal.Leave += txtZoneTotal_Leave;
            // 
            // nudCurrentZone
            // 
            nudCurrentZone.Location = new System.Drawing.Point(184, 18);
            nudCurrentZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudCurrentZone.Name = "nudCurrentZone";
            nudCurrentZone.Size = new System.Drawing.Size(42, 23);
            nudCurrentZone.TabIndex = 3;
            nudCurrentZone.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudCurrentZone.ValueChanged += nudCurrentZone_ValueChanged;
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(229, 18);
            label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(88, 23);
            label11.TabIndex = 4;
            label11.Text = "# of Zones:";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(121, 18);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(56, 23);
            label1.TabIndex = 2;
            label1.Text = "Current:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSODTC
            // 
            txtSODTC.Location = new System.Drawing.Point(493, 114);
            txtSODTC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtSODTC.Name = "txtSODTC";
            txtSODTC.Size = new System.Drawing.Size(55, 23);
            txtSODTC.TabIndex = 7;
            txtSODTC.Text = "1";
            // 
            // txtSOD
            // 
            txtSOD.Location = new System.Drawing.Point(493, 83);
            txtSOD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtSOD.Name = "txtSOD";
            txtSOD.Size = new System.Drawing.Size(55, 23);
            txtSOD.TabIndex = 6;
            txtSOD.Text = "1";
            // 
            // txtN02N03
            // 
            txtN02N03.Location = new System.Drawing.Point(154, 83);
            txtN02N03.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtN02N03.Name = "txtN02N03";
            txtN02N03.Size = new System.Drawing.Size(55, 23);
            txtN02N03.TabIndex = 5;
            txtN02N03.Text = "1";
            // 
            // txtCOD
            // 
            txtCOD.Location = new System.Drawing.Point(493, 52);
            txtCOD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCOD.Name = "txtCOD";
            txtCOD.Size = new System.Drawing.Size(55, 23);
            txtCOD.TabIndex = 4;
            txtCOD.Text = "1";
            // 
            // txtAmmoniaNitrogen
            // 
            txtAmmoniaNitrogen.Location = new System.Drawing.Point(154, 52);
            txtAmmoniaNitrogen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtAmmoniaNitrogen.Name = "txtAmmoniaNitrogen";
            txtAmmoniaNitrogen.Size = new System.Drawing.Size(55, 23);
            txtAmmoniaNitrogen.TabIndex = 3;
            txtAmmoniaNitrogen.Text = "1";
            // 
            // txtSilica
            // 
            txtSilica.Location = new System.Drawing.Point(493, 23);
            txtSilica.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtSilica.Name = "txtSilica";
            txtSilica.Size = new System.Drawing.Size(55, 23);
            txtSilica.TabIndex = 2;
            txtSilica.Text = "1";
            // 
            // txtPhosphate
            // 
            txtPhosphate.Location = new System.Drawing.Point(154, 23);
            txtPhosphate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtPhosphate.Name = "txtPhosphate";
            txtPhosphate.Size = new System.Drawing.Size(55, 23);
            txtPhosphate.TabIndex = 1;
            txtPhosphate.Text = "1";
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(220, 114);
            label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(270, 23);
            label7.TabIndex = 0;
            label7.Text = "Oxygen Temperature Coefficient:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(296, 83);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(194, 23);
            label6.TabIndex = 0;
            label6.Text = "Oxygen:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(8, 83);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(142, 23);
            label3.TabIndex = 0;
            label3.Text = "NO₂-NO₃ Nitrogen:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(299, 52);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(191, 23);
            label5.TabIndex = 0;
            label5.Text = "Chemical Oxygen Demand:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(415, 23);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(75, 23);
            label4.TabIndex = 0;
            label4.Text = "Silica:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNO2Nitrogen
            // 
            lblNO2Nitrogen.AutoSize = true;
            lblNO2Nitrogen.Location = new System.Drawing.Point(217, 87);
            lblNO2Nitrogen.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblNO2Nitrogen.Name = "lblNO2Nitrogen";
            lblNO2Nitrogen.Size = new System.Drawing.Size(66, 15);
            lblNO2Nitrogen.TabIndex = 0;
            lblNO2Nitrogen.Text = "(g/m²/day)";
            // 
            // lblAmmoniaNitrogen
            // 
            lblAmmoniaNitrogen.AutoSize = true;
            lblAmmoniaNitrogen.Location = new System.Drawing.Point(217, 56);
            lblAmmoniaNitrogen.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblAmmoniaNitrogen.Name = "lblAmmoniaNitrogen";
            lblAmmoniaNitrogen.Size = new System.Drawing.Size(66, 15);
            lblAmmoniaNitrogen.TabIndex = 0;
            lblAmmoniaNitrogen.Text = "(g/m²/day)";
            // 
            // lblSOD
            // 
            lblSOD.AutoSize = true;
            lblSOD.Location = new System.Drawing.Point(552, 87);
            lblSOD.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSOD.Name = "lblSOD";
            lblSOD.Size = new System.Drawing.Size(66, 15);
            lblSOD.TabIndex = 0;
            lblSOD.Text = "(g/m²/day)";
            // 
            // lblCOD
            // 
            lblCOD.AutoSize = true;
            lblCOD.Location = new System.Drawing.Point(552, 56);
            lblCOD.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCOD.Name = "lblCOD";
            lblCOD.Size = new System.Drawing.Size(66, 15);
            lblCOD.TabIndex = 0;
            lblCOD.Text = "(g/m²/day)";
            // 
            // lblSilica
            // 
            lblSilica.AutoSize = true;
            lblSilica.Location = new System.Drawing.Point(552, 27);
            lblSilica.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSilica.Name = "lblSilica";
            lblSilica.Size = new System.Drawing.Size(66, 15);
            lblSilica.TabIndex = 0;
            lblSilica.Text = "(g/m²/day)";
            // 
            // lblPhophate
            // 
            lblPhophate.AutoSize = true;
            lblPhophate.Location = new System.Drawing.Point(217, 27);
            lblPhophate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblPhophate.Name = "lblPhophate";
            lblPhophate.Size = new System.Drawing.Size(66, 15);
            lblPhophate.TabIndex = 0;
            lblPhophate.Text = "(g/m²/day)";
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(49, 23);
            label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(102, 23);
            label14.TabIndex = 0;
            label14.Text = "Phosphate:";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(8, 52);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(142, 23);
            label2.TabIndex = 0;
            label2.Text = "Ammonia-Nitrogen:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(399, 144);
            label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(264, 23);
            label10.TabIndex = 0;
            label10.Text = "(-) From Water Column to Sediments";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(150, 144);
            label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(241, 23);
            label9.TabIndex = 0;
            label9.Text = "(+) From Sediments to Water column,";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(7, 144);
            label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(136, 23);
            label8.TabIndex = 0;
            label8.Text = "Sign Convention:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rdbFullDiagModel);
            groupBox1.Controls.Add(rdbSpacialFluxes);
            groupBox1.Controls.Add(rdbSpacialConst);
            groupBox1.Location = new System.Drawing.Point(8, 8);
            groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Size = new System.Drawing.Size(836, 81);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Benthic Nutrient Flux Method";
            // 
            // rdbFullDiagModel
            // 
            rdbFullDiagModel.AutoSize = true;
            rdbFullDiagModel.Checked = true;
            rdbFullDiagModel.Location = new System.Drawing.Point(421, 22);
            rdbFullDiagModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdbFullDiagModel.Name = "rdbFullDiagModel";
            rdbFullDiagModel.Size = new System.Drawing.Size(140, 19);
            rdbFullDiagModel.TabIndex = 2;
            rdbFullDiagModel.TabStop = true;
            rdbFullDiagModel.Text = "Full Diagenesis Model";
            rdbFullDiagModel.UseVisualStyleBackColor = true;
            rdbFullDiagModel.CheckedChanged += rdbFullDiagModel_CheckedChanged;
            // 
            // rdbSpacialFluxes
            // 
            rdbSpacialFluxes.AutoSize = true;
            rdbSpacialFluxes.Location = new System.Drawing.Point(14, 48);
            rdbSpacialFluxes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdbSpacialFluxes.Name = "rdbSpacialFluxes";
            rdbSpacialFluxes.Size = new System.Drawing.Size(261, 19);
            rdbSpacialFluxes.TabIndex = 3;
            rdbSpacialFluxes.Text = "Specified Spatially/Temporally Varying Fluxes";
            rdbSpacialFluxes.UseVisualStyleBackColor = true;
            rdbSpacialFluxes.CheckedChanged += rdbSpacialFluxes_CheckedChanged;
            // 
            // rdbSpacialConst
            // 
            rdbSpacialConst.AutoSize = true;
            rdbSpacialConst.Location = new System.Drawing.Point(14, 22);
            rdbSpacialConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            rdbSpacialConst.Name = "rdbSpacialConst";
            rdbSpacialConst.Size = new System.Drawing.Size(197, 19);
            rdbSpacialConst.TabIndex = 1;
            rdbSpacialConst.Text = "Spatially && Temporally Constant ";
            rdbSpacialConst.UseVisualStyleBackColor = true;
            rdbSpacialConst.CheckedChanged += rdbSpacialConst_CheckedChanged;
            // 
            // tabPageDiagOpt
            // 
            tabPageDiagOpt.Controls.Add(btnLoadSetting);
            tabPageDiagOpt.Controls.Add(btnSCSP);
            tabPageDiagOpt.Controls.Add(btnDS);
            tabPageDiagOpt.Controls.Add(btnSCP);
            tabPageDiagOpt.Controls.Add(btnNPSCP);
            tabPageDiagOpt.Controls.Add(btnSCSFP);
            tabPageDiagOpt.Controls.Add(btnSANSGC);
            tabPageDiagOpt.Controls.Add(btnBenthicMHP);
            tabPageDiagOpt.Controls.Add(chkActivateDiag);
            tabPageDiagOpt.Controls.Add(cbxUseBenthicMH);
            tabPageDiagOpt.Controls.Add(groupBox6);
            tabPageDiagOpt.Location = new System.Drawing.Point(4, 24);
            tabPageDiagOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPageDiagOpt.Name = "tabPageDiagOpt";
            tabPageDiagOpt.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPageDiagOpt.Size = new System.Drawing.Size(853, 413);
            tabPageDiagOpt.TabIndex = 1;
            tabPageDiagOpt.Text = "Diagenesis - Options";
            tabPageDiagOpt.UseVisualStyleBackColor = true;
            // 
            // btnLoadSetting
            // 
            btnLoadSetting.Location = new System.Drawing.Point(20, 284);
            btnLoadSetting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnLoadSetting.Name = "btnLoadSetting";
            btnLoadSetting.Size = new System.Drawing.Size(268, 27);
            btnLoadSetting.TabIndex = 11;
            btnLoadSetting.Text = "Import Settings from Another Model";
            toolTipWQDiagInput.SetToolTip(btnLoadSetting, "Load an Existing EFDC+ Sediment Diagenesis File (WQ_3DSD.INP)");
            btnLoadSetting.UseVisualStyleBackColor = true;
            btnLoadSetting.Click += btnLoadSetting_Click;
            // 
            // btnSCSP
            // 
            btnSCSP.Location = new System.Drawing.Point(350, 284);
            btnSCSP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSCSP.Name = "btnSCSP";
            btnSCSP.Size = new System.Drawing.Size(293, 27);
            btnSCSP.TabIndex = 12;
            btnSCSP.Text = "Spatially Constant SILICA Parameters";
            btnSCSP.UseVisualStyleBackColor = true;
            btnSCSP.Click += btnSCSP_Click;
            // 
            // btnDS
            // 
            btnDS.Location = new System.Drawing.Point(350, 250);
            btnDS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnDS.Name = "btnDS";
            btnDS.Size = new System.Drawing.Size(293, 27);
            btnDS.TabIndex = 10;
            btnDS.Text = "Diagenesis Stoichiometry";
            btnDS.UseVisualStyleBackColor = true;
            btnDS.Click += btnDS_Click;
            // 
            // btnSCP
            // 
            btnSCP.Location = new System.Drawing.Point(350, 217);
            btnSCP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSCP.Name = "btnSCP";
            btnSCP.Size = new System.Drawing.Size(293, 27);
            btnSCP.TabIndex = 8;
            btnSCP.Text = "H₂S/CH₄/SOD Spatially Constant Parameters";
            btnSCP.UseVisualStyleBackColor = true;
            btnSCP.Click += btnSCP_Click;
            // 
            // btnNPSCP
            // 
            btnNPSCP.Location = new System.Drawing.Point(350, 183);
            btnNPSCP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNPSCP.Name = "btnNPSCP";
            btnNPSCP.Size = new System.Drawing.Size(293, 27);
            btnNPSCP.TabIndex = 6;
            btnNPSCP.Text = "N && P Spatially Constant Parameters";
            btnNPSCP.UseVisualStyleBackColor = true;
            btnNPSCP.Click += btnNPSCP_Click;
            // 
            // btnSCSFP
            // 
            btnSCSFP.Location = new System.Drawing.Point(350, 150);
            btnSCSFP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSCSFP.Name = "btnSCSFP";
            btnSCSFP.Size = new System.Drawing.Size(293, 27);
            btnSCSFP.TabIndex = 5;
            btnSCSFP.Text = "Spatially Constant Sediment Flux Parameters";
            btnSCSFP.UseVisualStyleBackColor = true;
            btnSCSFP.Click += btnSCSFP_Click;
            // 
            // btnSANSGC
            // 
            btnSANSGC.Location = new System.Drawing.Point(350, 113);
            btnSANSGC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSANSGC.Name = "btnSANSGC";
            btnSANSGC.Size = new System.Drawing.Size(293, 27);
            btnSANSGC.TabIndex = 3;
            btnSANSGC.Text = "Settled Algae Nutrient Split to Gi Classes";
            btnSANSGC.UseVisualStyleBackColor = true;
            btnSANSGC.Click += btnSANSGC_Click;
            // 
            // btnBenthicMHP
            // 
            btnBenthicMHP.Enabled = false;
            btnBenthicMHP.Location = new System.Drawing.Point(18, 150);
            btnBenthicMHP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnBenthicMHP.Name = "btnBenthicMHP";
            btnBenthicMHP.Size = new System.Drawing.Size(230, 27);
            btnBenthicMHP.TabIndex = 4;
            btnBenthicMHP.Text = "Benthic Mixing Hysteresis Parameters";
            btnBenthicMHP.UseVisualStyleBackColor = true;
            btnBenthicMHP.Click += btnBenthicMHP_Click;
            // 
            // chkActivateDiag
            // 
            chkActivateDiag.Location = new System.Drawing.Point(20, 254);
            chkActivateDiag.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkActivateDiag.Name = "chkActivateDiag";
            chkActivateDiag.Size = new System.Drawing.Size(323, 23);
            chkActivateDiag.TabIndex = 9;
            chkActivateDiag.Text = "Activate diagnostics to ZBRENT.LOG";
            chkActivateDiag.UseVisualStyleBackColor = true;
            // 
            // cbxUseBenthicMH
            // 
            cbxUseBenthicMH.AutoSize = true;
            cbxUseBenthicMH.Location = new System.Drawing.Point(18, 118);
            cbxUseBenthicMH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxUseBenthicMH.Name = "cbxUseBenthicMH";
            cbxUseBenthicMH.Size = new System.Drawing.Size(184, 19);
            cbxUseBenthicMH.TabIndex = 2;
            cbxUseBenthicMH.Text = "Use Benthic Mixing Hysteresis";
            cbxUseBenthicMH.UseVisualStyleBackColor = true;
            cbxUseBenthicMH.CheckedChanged += cbxUseBenthicMH_CheckedChanged;
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(txtICFile);
            groupBox6.Controls.Add(label22);
            groupBox6.Controls.Add(btnSpacialVaryingIC);
            groupBox6.Controls.Add(btnSpacialConstIC);
            groupBox6.Controls.Add(cbxIC);
            groupBox6.Location = new System.Drawing.Point(7, 7);
            groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox6.Size = new System.Drawing.Size(654, 95);
            groupBox6.TabIndex = 1;
            groupBox6.TabStop = false;
            groupBox6.Text = "Initial Conditions";
            // 
            // txtICFile
            // 
            txtICFile.Location = new System.Drawing.Point(113, 55);
            txtICFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtICFile.Name = "txtICFile";
            txtICFile.ReadOnly = true;
            txtICFile.Size = new System.Drawing.Size(522, 23);
            txtICFile.TabIndex = 4;
            // 
            // label22
            // 
            label22.Location = new System.Drawing.Point(10, 54);
            label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(96, 23);
            label22.TabIndex = 3;
            label22.Text = "IC File:";
            label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSpacialVaryingIC
            // 
            btnSpacialVaryingIC.Enabled = false;
            btnSpacialVaryingIC.Location = new System.Drawing.Point(485, 22);
            btnSpacialVaryingIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSpacialVaryingIC.Name = "btnSpacialVaryingIC";
            btnSpacialVaryingIC.Size = new System.Drawing.Size(150, 27);
            btnSpacialVaryingIC.TabIndex = 2;
            btnSpacialVaryingIC.Text = "Spatially Varying IC's";
            toolTipWQDiagInput.SetToolTip(btnSpacialVaryingIC, "Assign Spatially Variable Initial Conditions");
            btnSpacialVaryingIC.UseVisualStyleBackColor = true;
            btnSpacialVaryingIC.Click += btnSpacialVaryingIC_Click;
            // 
            // btnSpacialConstIC
            // 
            btnSpacialConstIC.Location = new System.Drawing.Point(301, 22);
            btnSpacialConstIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSpacialConstIC.Name = "btnSpacialConstIC";
            btnSpacialConstIC.Size = new System.Drawing.Size(150, 27);
            btnSpacialConstIC.TabIndex = 1;
            btnSpacialConstIC.Text = "Spatially Constant IC's";
            toolTipWQDiagInput.SetToolTip(btnSpacialConstIC, "Set Spatially Constant Initial Conditions");
            btnSpacialConstIC.UseVisualStyleBackColor = true;
            btnSpacialConstIC.Click += btnSpacialConstIC_Click;
            // 
            // cbxIC
            // 
            cbxIC.FormattingEnabled = true;
            cbxIC.Items.AddRange(new object[] { "Spatially Constant", "Spatially Varying (WQSDICI.INP)", "Spatially Varying (WQSDRST.INP)" });
            cbxIC.Location = new System.Drawing.Point(59, 23);
            cbxIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxIC.Name = "cbxIC";
            cbxIC.Size = new System.Drawing.Size(222, 23);
            cbxIC.TabIndex = 0;
            cbxIC.SelectedIndexChanged += cbxIC_SelectedIndexChanged;
            // 
            // tabPageDiagRate
            // 
            tabPageDiagRate.Controls.Add(groupBox7);
            tabPageDiagRate.Location = new System.Drawing.Point(4, 24);
            tabPageDiagRate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPageDiagRate.Name = "tabPageDiagRate";
            tabPageDiagRate.Size = new System.Drawing.Size(853, 413);
            tabPageDiagRate.TabIndex = 2;
            tabPageDiagRate.Text = "Diagenesis - Rates";
            tabPageDiagRate.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(btnNDecayRate);
            groupBox7.Controls.Add(lblPCPO4AC);
            groupBox7.Controls.Add(lblCDOPO4);
            groupBox7.Controls.Add(lblRVCH4);
            groupBox7.Controls.Add(lblRVPSO);
            groupBox7.Controls.Add(lblRVDSO);
            groupBox7.Controls.Add(lblDCST);
            groupBox7.Controls.Add(lblIST);
            groupBox7.Controls.Add(lblIABS);
            groupBox7.Controls.Add(lblODABS);
            groupBox7.Controls.Add(lblPMHSCO);
            groupBox7.Controls.Add(txtPCPO4AC);
            groupBox7.Controls.Add(txtCDOPO4);
            groupBox7.Controls.Add(txtRVCH4);
            groupBox7.Controls.Add(txtRVPSO);
            groupBox7.Controls.Add(txtRVDSO);
            groupBox7.Controls.Add(txtDCST);
            groupBox7.Controls.Add(txtIST);
            groupBox7.Controls.Add(txtIABS);
            groupBox7.Controls.Add(txtODABS);
            groupBox7.Controls.Add(txtPMHSCO);
            groupBox7.Controls.Add(label42);
            groupBox7.Controls.Add(label41);
            groupBox7.Controls.Add(label37);
            groupBox7.Controls.Add(label35);
            groupBox7.Controls.Add(label33);
            groupBox7.Controls.Add(label31);
            groupBox7.Controls.Add(label29);
            groupBox7.Controls.Add(label27);
            groupBox7.Controls.Add(label25);
            groupBox7.Controls.Add(label23);
            groupBox7.Location = new System.Drawing.Point(16, 20);
            groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox7.Name = "groupBox7";
            groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox7.Size = new System.Drawing.Size(648, 388);
            groupBox7.TabIndex = 0;
            groupBox7.TabStop = false;
            groupBox7.Text = "Spatially Constant General Conditions";
            // 
            // btnNDecayRate
            // 
            btnNDecayRate.Location = new System.Drawing.Point(316, 355);
            btnNDecayRate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNDecayRate.Name = "btnNDecayRate";
            btnNDecayRate.Size = new System.Drawing.Size(258, 27);
            btnNDecayRate.TabIndex = 11;
            btnNDecayRate.Tag = "11";
            btnNDecayRate.Text = "Nutrient Decay Rates for each Gi Class";
            btnNDecayRate.UseVisualStyleBackColor = true;
            btnNDecayRate.Click += btnNDecayRate_Click;
            // 
            // lblPCPO4AC
            // 
            lblPCPO4AC.AutoSize = true;
            lblPCPO4AC.Location = new System.Drawing.Point(579, 314);
            lblPCPO4AC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblPCPO4AC.Name = "lblPCPO4AC";
            lblPCPO4AC.Size = new System.Drawing.Size(39, 15);
            lblPCPO4AC.TabIndex = 0;
            lblPCPO4AC.Text = "(L/kg)";
            // 
            // lblCDOPO4
            // 
            lblCDOPO4.AutoSize = true;
            lblCDOPO4.Location = new System.Drawing.Point(579, 282);
            lblCDOPO4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCDOPO4.Name = "lblCDOPO4";
            lblCDOPO4.Size = new System.Drawing.Size(44, 15);
            lblCDOPO4.TabIndex = 0;
            lblCDOPO4.Text = "(mg/L)";
            // 
            // lblRVCH4
            // 
            lblRVCH4.AutoSize = true;
            lblRVCH4.Location = new System.Drawing.Point(579, 250);
            lblRVCH4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblRVCH4.Name = "lblRVCH4";
            lblRVCH4.Size = new System.Drawing.Size(50, 15);
            lblRVCH4.TabIndex = 0;
            lblRVCH4.Text = "(m/day)";
            // 
            // lblRVPSO
            // 
            lblRVPSO.AutoSize = true;
            lblRVPSO.Location = new System.Drawing.Point(579, 219);
            lblRVPSO.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblRVPSO.Name = "lblRVPSO";
            lblRVPSO.Size = new System.Drawing.Size(50, 15);
            lblRVPSO.TabIndex = 0;
            lblRVPSO.Text = "(m/day)";
            // 
            // lblRVDSO
            // 
            lblRVDSO.AutoSize = true;
            lblRVDSO.Location = new System.Drawing.Point(579, 188);
            lblRVDSO.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblRVDSO.Name = "lblRVDSO";
            lblRVDSO.Size = new System.Drawing.Size(50, 15);
            lblRVDSO.TabIndex = 0;
            lblRVDSO.Text = "(m/day)";
            // 
            // lblDCST
            // 
            lblDCST.AutoSize = true;
            lblDCST.Location = new System.Drawing.Point(579, 157);
            lblDCST.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblDCST.Name = "lblDCST";
            lblDCST.Size = new System.Drawing.Size(40, 15);
            lblDCST.TabIndex = 0;
            lblDCST.Text = "(m²/s)";
            // 
            // lblIST
            // 
            lblIST.AutoSize = true;
            lblIST.Location = new System.Drawing.Point(579, 126);
            lblIST.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblIST.Name = "lblIST";
            lblIST.Size = new System.Drawing.Size(28, 15);
            lblIST.TabIndex = 0;
            lblIST.Text = "(°C)";
            // 
            // lblIABS
            // 
            lblIABS.AutoSize = true;
            lblIABS.Location = new System.Drawing.Point(579, 95);
            lblIABS.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblIABS.Name = "lblIABS";
            lblIABS.Size = new System.Drawing.Size(39, 15);
            lblIABS.TabIndex = 0;
            lblIABS.Text = "(days)";
            // 
            // lblODABS
            // 
            lblODABS.AutoSize = true;
            lblODABS.Location = new System.Drawing.Point(579, 63);
            lblODABS.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblODABS.Name = "lblODABS";
            lblODABS.Size = new System.Drawing.Size(45, 15);
            lblODABS.TabIndex = 0;
            lblODABS.Text = "(1/day)";
            // 
            // lblPMHSCO
            // 
            lblPMHSCO.AutoSize = true;
            lblPMHSCO.Location = new System.Drawing.Point(579, 32);
            lblPMHSCO.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblPMHSCO.Name = "lblPMHSCO";
            lblPMHSCO.Size = new System.Drawing.Size(44, 15);
            lblPMHSCO.TabIndex = 0;
            lblPMHSCO.Text = "(mg/L)";
            // 
            // txtPCPO4AC
            // 
            txtPCPO4AC.Location = new System.Drawing.Point(518, 309);
            txtPCPO4AC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtPCPO4AC.Name = "txtPCPO4AC";
            txtPCPO4AC.Size = new System.Drawing.Size(53, 23);
            txtPCPO4AC.TabIndex = 10;
            txtPCPO4AC.Tag = "10";
            txtPCPO4AC.Text = "1";
            // 
            // txtCDOPO4
            // 
            txtCDOPO4.Location = new System.Drawing.Point(518, 277);
            txtCDOPO4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCDOPO4.Name = "txtCDOPO4";
            txtCDOPO4.Size = new System.Drawing.Size(53, 23);
            txtCDOPO4.TabIndex = 9;
            txtCDOPO4.Tag = "9";
            txtCDOPO4.Text = "1";
            toolTipWQDiagInput.SetToolTip(txtCDOPO4, "Above this O2 Threshold 100% of Aerobic PO4 Enhancement Factor is Used");
            // 
            // txtRVCH4
            // 
            txtRVCH4.Location = new System.Drawing.Point(518, 246);
            txtRVCH4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtRVCH4.Name = "txtRVCH4";
            txtRVCH4.Size = new System.Drawing.Size(53, 23);
            txtRVCH4.TabIndex = 8;
            txtRVCH4.Tag = "8";
            txtRVCH4.Text = "1";
            // 
            // txtRVPSO
            // 
            txtRVPSO.Location = new System.Drawing.Point(518, 215);
            txtRVPSO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtRVPSO.Name = "txtRVPSO";
            txtRVPSO.Size = new System.Drawing.Size(53, 23);
            txtRVPSO.TabIndex = 7;
            txtRVPSO.Tag = "7";
            txtRVPSO.Text = "1";
            // 
            // txtRVDSO
            // 
            txtRVDSO.Location = new System.Drawing.Point(518, 183);
            txtRVDSO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtRVDSO.Name = "txtRVDSO";
            txtRVDSO.Size = new System.Drawing.Size(53, 23);
            txtRVDSO.TabIndex = 6;
            txtRVDSO.Tag = "6";
            txtRVDSO.Text = "1";
            // 
            // txtDCST
            // 
            txtDCST.Location = new System.Drawing.Point(518, 152);
            txtDCST.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDCST.Name = "txtDCST";
            txtDCST.Size = new System.Drawing.Size(53, 23);
            txtDCST.TabIndex = 5;
            txtDCST.Tag = "5";
            txtDCST.Text = "1";
            // 
            // txtIST
            // 
            txtIST.Location = new System.Drawing.Point(518, 121);
            txtIST.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtIST.Name = "txtIST";
            txtIST.Size = new System.Drawing.Size(53, 23);
            txtIST.TabIndex = 4;
            txtIST.Tag = "4";
            txtIST.Text = "1";
            // 
            // txtIABS
            // 
            txtIABS.Location = new System.Drawing.Point(518, 90);
            txtIABS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtIABS.Name = "txtIABS";
            txtIABS.Size = new System.Drawing.Size(53, 23);
            txtIABS.TabIndex = 3;
            txtIABS.Tag = "3";
            txtIABS.Text = "1";
            // 
            // txtODABS
            // 
            txtODABS.Location = new System.Drawing.Point(518, 59);
            txtODABS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtODABS.Name = "txtODABS";
            txtODABS.Size = new System.Drawing.Size(53, 23);
            txtODABS.TabIndex = 2;
            txtODABS.Tag = "2";
            txtODABS.Text = "1";
            // 
            // txtPMHSCO
            // 
            txtPMHSCO.Location = new System.Drawing.Point(518, 28);
            txtPMHSCO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtPMHSCO.Name = "txtPMHSCO";
            txtPMHSCO.Size = new System.Drawing.Size(53, 23);
            txtPMHSCO.TabIndex = 1;
            txtPMHSCO.Tag = "1";
            txtPMHSCO.Text = "1";
            toolTipWQDiagInput.SetToolTip(txtPMHSCO, "Above this O2 Threshold Benthic Stress Decays, Below this Benthic Stress Grows.");
            // 
            // label42
            // 
            label42.Location = new System.Drawing.Point(7, 309);
            label42.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label42.Name = "label42";
            label42.Size = new System.Drawing.Size(505, 23);
            label42.TabIndex = 0;
            label42.Text = "Partition Coefficient for PO₄ in Anaerobic Conditions:";
            label42.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label41
            // 
            label41.Location = new System.Drawing.Point(10, 277);
            label41.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label41.Name = "label41";
            label41.Size = new System.Drawing.Size(502, 23);
            label41.TabIndex = 0;
            label41.Text = "Critical Dissolved Oxygen for PO₄ Sorption:";
            label41.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label37
            // 
            label37.Location = new System.Drawing.Point(10, 246);
            label37.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(502, 23);
            label37.TabIndex = 0;
            label37.Text = "Reaction Velocity for CH₄ Oxidation in Layer 1 at 20 °C:";
            label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label35
            // 
            label35.Location = new System.Drawing.Point(7, 215);
            label35.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(505, 23);
            label35.TabIndex = 0;
            label35.Text = "Reaction Velocity of Part. Sulfide Oxidation in Layer 1 at 20 °C:";
            label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label33
            // 
            label33.Location = new System.Drawing.Point(7, 183);
            label33.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(505, 23);
            label33.TabIndex = 0;
            label33.Text = "Reaction Velocity of Dis. Sulfide Oxidation in Layer 1 at 20 °C:";
            label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label31
            // 
            label31.Location = new System.Drawing.Point(7, 152);
            label31.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(505, 23);
            label31.TabIndex = 0;
            label31.Text = "Diffusion Coefficient for Sediment Temperature:";
            label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label29
            // 
            label29.Location = new System.Drawing.Point(7, 121);
            label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(505, 23);
            label29.TabIndex = 0;
            label29.Text = "Initial Sediment Temperature:";
            label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label27
            // 
            label27.Location = new System.Drawing.Point(10, 90);
            label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(502, 23);
            label27.TabIndex = 0;
            label27.Text = "Initial Accumulated Benthic Stress:";
            label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label25
            // 
            label25.Location = new System.Drawing.Point(7, 59);
            label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(505, 23);
            label25.TabIndex = 0;
            label25.Text = "1st Order Decay of Accumulated Benthic Stress:";
            label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            label23.Location = new System.Drawing.Point(7, 28);
            label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(505, 23);
            label23.TabIndex = 0;
            label23.Text = "Particle Mixing Half-Saturation Constant For Oxygen:";
            label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageDiagZone
            // 
            tabPageDiagZone.Controls.Add(groupBox8);
            tabPageDiagZone.Location = new System.Drawing.Point(4, 24);
            tabPageDiagZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPageDiagZone.Name = "tabPageDiagZone";
            tabPageDiagZone.Size = new System.Drawing.Size(853, 413);
            tabPageDiagZone.TabIndex = 3;
            tabPageDiagZone.Text = "Diagenesis - Zones";
            tabPageDiagZone.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(btnAddNew);
            groupBox8.Controls.Add(btnRemoveZoo);
            groupBox8.Controls.Add(nudDiagenesisZone);
            groupBox8.Controls.Add(txtDiagensisZoneTotal);
            groupBox8.Controls.Add(label39);
            groupBox8.Controls.Add(label40);
            groupBox8.Controls.Add(btnSVNF);
            groupBox8.Controls.Add(btnDiaSetZone);
            groupBox8.Controls.Add(lblDVL2);
            groupBox8.Controls.Add(lblDVL1);
            groupBox8.Controls.Add(lblONV);
            groupBox8.Controls.Add(lblPMADC);
            groupBox8.Controls.Add(lblDCP);
            groupBox8.Controls.Add(lblSBR);
            groupBox8.Controls.Add(lblDST);
            groupBox8.Controls.Add(txtSODScalingFactor);
            groupBox8.Controls.Add(txtPO4);
            groupBox8.Controls.Add(txtDVL2);
            groupBox8.Controls.Add(txtDVL1);
            groupBox8.Controls.Add(txtONV);
            groupBox8.Controls.Add(txtPMADC);
            groupBox8.Controls.Add(txtDCP);
            groupBox8.Controls.Add(txtSBR);
            groupBox8.Controls.Add(txtDST);
            groupBox8.Controls.Add(label53);
            groupBox8.Controls.Add(label54);
            groupBox8.Controls.Add(label55);
            groupBox8.Controls.Add(label56);
            groupBox8.Controls.Add(label57);
            groupBox8.Controls.Add(label58);
            groupBox8.Controls.Add(label59);
            groupBox8.Controls.Add(label60);
            groupBox8.Controls.Add(label61);
            groupBox8.Location = new System.Drawing.Point(18, 12);
            groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox8.Size = new System.Drawing.Size(761, 396);
            groupBox8.TabIndex = 1;
            groupBox8.TabStop = false;
            groupBox8.Text = "Diagenesis Zones";
            // 
            // btnAddNew
            // 
            btnAddNew.Location = new System.Drawing.Point(455, 24);
            btnAddNew.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnAddNew.Name = "btnAddNew";
            btnAddNew.Size = new System.Drawing.Size(70, 27);
            btnAddNew.TabIndex = 25;
            btnAddNew.Text = "Add New";
            toolTipWQDiagInput.SetToolTip(btnAddNew, "Add new zone");
            btnAddNew.UseVisualStyleBackColor = true;
            btnAddNew.Click += btnAddNew_Click;
            // 
            // btnRemoveZoo
            // 
            btnRemoveZoo.Location = new System.Drawing.Point(532, 24);
            btnRemoveZoo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnRemoveZoo.Name = "btnRemoveZoo";
            btnRemoveZoo.Size = new System.Drawing.Size(63, 27);
            btnRemoveZoo.TabIndex = 24;
            btnRemoveZoo.Text = "Delete";
            toolTipWQDiagInput.SetToolTip(btnRemoveZoo, "Delete current zone");
            btnRemoveZoo.UseVisualStyleBackColor = true;
            btnRemoveZoo.Click += btnRemoveZoo_Click;
            // 
            // nudDiagenesisZone
            // 
            nudDiagenesisZone.Location = new System.Drawing.Point(214, 25);
            nudDiagenesisZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudDiagenesisZone.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudDiagenesisZone.Name = "nudDiagenesisZone";
            nudDiagenesisZone.ReadOnly = true;
            nudDiagenesisZone.Size = new System.Drawing.Size(42, 23);
            nudDiagenesisZone.TabIndex = 2;
            nudDiagenesisZone.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudDiagenesisZone.ValueChanged += nudDiagenesisZone_ValueChanged;
            // 
            // txtDiagensisZoneTotal
            // 
            txtDiagensisZoneTotal.Location = new System.Drawing.Point(394, 25);
            txtDiagensisZoneTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDiagensisZoneTotal.Name = "txtDiagensisZoneTotal";
            txtDiagensisZoneTotal.Size = new System.Drawing.Size(53, 23);
            txtDiagensisZoneTotal.TabIndex = 3;
            txtDiagensisZoneTotal.Text = "1";
            txtDiagensisZoneTotal.TextChanged += txtDiagensisZoneTotal_TextChanged;
            txtDiagensisZoneTotal.KeyDown += txtDiagensisZoneTotal_KeyDown;
            // 
            // label39
            // 
            label39.Location = new System.Drawing.Point(262, 25);
            label39.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(127, 23);
            label39.TabIndex = 0;
            label39.Text = "# of Zones:";
            label39.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label39.Click += label39_Click;
            // 
            // label40
            // 
            label40.Location = new System.Drawing.Point(108, 25);
            label40.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label40.Name = "label40";
            label40.Size = new System.Drawing.Size(102, 23);
            label40.TabIndex = 1;
            label40.Text = "Current:";
            label40.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label40.Click += label40_Click;
            // 
            // btnSVNF
            // 
            btnSVNF.Location = new System.Drawing.Point(455, 265);
            btnSVNF.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSVNF.Name = "btnSVNF";
            btnSVNF.Size = new System.Drawing.Size(230, 27);
            btnSVNF.TabIndex = 13;
            btnSVNF.Text = "Spatially Varying Nutrient Fractionation";
            toolTipWQDiagInput.SetToolTip(btnSVNF, "By zone, set the fraction of POC/PON/POP that is routed to the Gi Classes.");
            btnSVNF.UseVisualStyleBackColor = true;
            btnSVNF.Click += txtSVNF_Click;
            // 
            // btnDiaSetZone
            // 
            btnDiaSetZone.Location = new System.Drawing.Point(602, 24);
            btnDiaSetZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnDiaSetZone.Name = "btnDiaSetZone";
            btnDiaSetZone.Size = new System.Drawing.Size(88, 27);
            btnDiaSetZone.TabIndex = 4;
            btnDiaSetZone.Text = "Set Zones";
            btnDiaSetZone.UseVisualStyleBackColor = true;
            btnDiaSetZone.Click += btnDiaSetZone_Click;
            // 
            // lblDVL2
            // 
            lblDVL2.AutoSize = true;
            lblDVL2.Location = new System.Drawing.Point(453, 241);
            lblDVL2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblDVL2.Name = "lblDVL2";
            lblDVL2.Size = new System.Drawing.Size(50, 15);
            lblDVL2.TabIndex = 0;
            lblDVL2.Text = "(m/day)";
            // 
            // lblDVL1
            // 
            lblDVL1.AutoSize = true;
            lblDVL1.Location = new System.Drawing.Point(453, 211);
            lblDVL1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblDVL1.Name = "lblDVL1";
            lblDVL1.Size = new System.Drawing.Size(50, 15);
            lblDVL1.TabIndex = 0;
            lblDVL1.Text = "(m/day)";
            // 
            // lblONV
            // 
            lblONV.AutoSize = true;
            lblONV.Location = new System.Drawing.Point(453, 182);
            lblONV.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblONV.Name = "lblONV";
            lblONV.Size = new System.Drawing.Size(50, 15);
            lblONV.TabIndex = 0;
            lblONV.Text = "(m/day)";
            // 
            // lblPMADC
            // 
            lblPMADC.AutoSize = true;
            lblPMADC.Location = new System.Drawing.Point(453, 152);
            lblPMADC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblPMADC.Name = "lblPMADC";
            lblPMADC.Size = new System.Drawing.Size(42, 15);
            lblPMADC.TabIndex = 0;
            lblPMADC.Text = "(m²/d)";
            // 
            // lblDCP
            // 
            lblDCP.AutoSize = true;
            lblDCP.Location = new System.Drawing.Point(453, 122);
            lblDCP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblDCP.Name = "lblDCP";
            lblDCP.Size = new System.Drawing.Size(42, 15);
            lblDCP.TabIndex = 0;
            lblDCP.Text = "(m²/d)";
            // 
            // lblSBR
            // 
            lblSBR.AutoSize = true;
            lblSBR.Location = new System.Drawing.Point(453, 92);
            lblSBR.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSBR.Name = "lblSBR";
            lblSBR.Size = new System.Drawing.Size(47, 15);
            lblSBR.TabIndex = 0;
            lblSBR.Text = "(cm/yr)";
            // 
            // lblDST
            // 
            lblDST.AutoSize = true;
            lblDST.Location = new System.Drawing.Point(453, 62);
            lblDST.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblDST.Name = "lblDST";
            lblDST.Size = new System.Drawing.Size(26, 15);
            lblDST.TabIndex = 0;
            lblDST.Text = "(m)";
            // 
            // txtSODScalingFactor
            // 
            txtSODScalingFactor.Location = new System.Drawing.Point(394, 297);
            txtSODScalingFactor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtSODScalingFactor.Name = "txtSODScalingFactor";
            txtSODScalingFactor.Size = new System.Drawing.Size(53, 23);
            txtSODScalingFactor.TabIndex = 14;
            txtSODScalingFactor.Text = "1";
            // 
            // txtPO4
            // 
            txtPO4.Location = new System.Drawing.Point(394, 267);
            txtPO4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtPO4.Name = "txtPO4";
            txtPO4.Size = new System.Drawing.Size(53, 23);
            txtPO4.TabIndex = 12;
            txtPO4.Text = "1";
            toolTipWQDiagInput.SetToolTip(txtPO4, "For Aerobic Conditions, if DO<DOCPO4 then Net Effect is Reduced.");
            // 
            // txtDVL2
            // 
            txtDVL2.Location = new System.Drawing.Point(394, 237);
            txtDVL2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDVL2.Name = "txtDVL2";
            txtDVL2.Size = new System.Drawing.Size(53, 23);
            txtDVL2.TabIndex = 11;
            txtDVL2.Text = "1";
            // 
            // txtDVL1
            // 
            txtDVL1.Location = new System.Drawing.Point(394, 207);
            txtDVL1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDVL1.Name = "txtDVL1";
            txtDVL1.Size = new System.Drawing.Size(53, 23);
            txtDVL1.TabIndex = 10;
            txtDVL1.Text = "1";
            // 
            // txtONV
            // 
            txtONV.Location = new System.Drawing.Point(394, 178);
            txtONV.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtONV.Name = "txtONV";
            txtONV.Size = new System.Drawing.Size(53, 23);
            txtONV.TabIndex = 9;
            txtONV.Text = "1";
            // 
            // txtPMADC
            // 
            txtPMADC.Location = new System.Drawing.Point(394, 148);
            txtPMADC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtPMADC.Name = "txtPMADC";
            txtPMADC.Size = new System.Drawing.Size(53, 23);
            txtPMADC.TabIndex = 8;
            txtPMADC.Text = "1";
            // 
            // txtDCP
            // 
            txtDCP.Location = new System.Drawing.Point(394, 118);
            txtDCP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDCP.Name = "txtDCP";
            txtDCP.Size = new System.Drawing.Size(53, 23);
            txtDCP.TabIndex = 7;
            txtDCP.Text = "1";
            // 
            // txtSBR
            // 
            txtSBR.Location = new System.Drawing.Point(394, 88);
            txtSBR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtSBR.Name = "txtSBR";
            txtSBR.Size = new System.Drawing.Size(53, 23);
            txtSBR.TabIndex = 6;
            txtSBR.Text = "1";
            // 
            // txtDST
            // 
            txtDST.Location = new System.Drawing.Point(394, 58);
            txtDST.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDST.Name = "txtDST";
            txtDST.Size = new System.Drawing.Size(53, 23);
            txtDST.TabIndex = 5;
            txtDST.Text = "1";
            // 
            // label53
            // 
            label53.Location = new System.Drawing.Point(136, 297);
            label53.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label53.Name = "label53";
            label53.Size = new System.Drawing.Size(253, 23);
            label53.TabIndex = 0;
            label53.Text = "Oxygen Scaling Factor:";
            label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label54
            // 
            label54.Location = new System.Drawing.Point(56, 267);
            label54.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label54.Name = "label54";
            label54.Size = new System.Drawing.Size(334, 23);
            label54.TabIndex = 0;
            label54.Text = "PO₄ Sorption Enhancement Factor:";
            label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label54.Click += label54_Click;
            // 
            // label55
            // 
            label55.Location = new System.Drawing.Point(36, 237);
            label55.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label55.Name = "label55";
            label55.Size = new System.Drawing.Size(354, 23);
            label55.TabIndex = 0;
            label55.Text = "Denitrification Velocity, Layer 2 (20 °C):";
            label55.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label55.Click += label55_Click;
            // 
            // label56
            // 
            label56.Location = new System.Drawing.Point(36, 207);
            label56.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label56.Name = "label56";
            label56.Size = new System.Drawing.Size(354, 23);
            label56.TabIndex = 0;
            label56.Text = "Denitrification Velocity, Layer 1 (20 °C):";
            label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label56.Click += label56_Click;
            // 
            // label57
            // 
            label57.Location = new System.Drawing.Point(54, 178);
            label57.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label57.Name = "label57";
            label57.Size = new System.Drawing.Size(336, 23);
            label57.TabIndex = 0;
            label57.Text = "Optimal Nitrification Velocity (20 °C):";
            label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label57.Click += label57_Click;
            // 
            // label58
            // 
            label58.Location = new System.Drawing.Point(29, 148);
            label58.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label58.Name = "label58";
            label58.Size = new System.Drawing.Size(360, 23);
            label58.TabIndex = 0;
            label58.Text = "Particle Mixing Apparent Diffusion Coeff:";
            label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label58.Click += label58_Click;
            // 
            // label59
            // 
            label59.Location = new System.Drawing.Point(93, 118);
            label59.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label59.Name = "label59";
            label59.Size = new System.Drawing.Size(296, 23);
            label59.TabIndex = 0;
            label59.Text = "Diffusion Coeff in Porewater:";
            label59.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label59.Click += label59_Click;
            // 
            // label60
            // 
            label60.Location = new System.Drawing.Point(131, 88);
            label60.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label60.Name = "label60";
            label60.Size = new System.Drawing.Size(259, 23);
            label60.TabIndex = 0;
            label60.Text = "Sediment Burial Rate:";
            label60.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label60.Click += label60_Click;
            // 
            // label61
            // 
            label61.Location = new System.Drawing.Point(70, 58);
            label61.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label61.Name = "label61";
            label61.Size = new System.Drawing.Size(320, 23);
            label61.TabIndex = 0;
            label61.Text = "Diagenesis Sediment Thickness:";
            label61.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label61.Click += label61_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(782, 462);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 39;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(672, 462);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 38;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // errorProviderSD
            // 
            errorProviderSD.ContainerControl = this;
            // 
            // frmWQDiagenesisInput
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(876, 500);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(tabControlDiagOpt);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            HelpButton = true;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmWQDiagenesisInput";
            Tag = "246775976";
            Text = "Sediment Diagenesis Options & Parameters";
            HelpButtonClicked += frmWQDiagInput_HelpButtonClicked;
            Load += frm_WQDiagInput_Load;
            HelpRequested += frmWQDiagInput_HelpRequested;
            tabControlDiagOpt.ResumeLayout(false);
            tabPageConstantGeneral.ResumeLayout(false);
            grbFluxFile.ResumeLayout(false);
            grbFluxFile.PerformLayout();
            gbConstantFluxRate.ResumeLayout(false);
            gbConstantFluxRate.PerformLayout();
            grbBlockTimes.ResumeLayout(false);
            grbBlockTimes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudCurrentBenTime).EndInit();
            grbZones.ResumeLayout(false);
            grbZones.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudCurrentZone).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPageDiagOpt.ResumeLayout(false);
            tabPageDiagOpt.PerformLayout();
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            tabPageDiagRate.ResumeLayout(false);
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            tabPageDiagZone.ResumeLayout(false);
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudDiagenesisZone).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProviderSD).EndInit();
            ResumeLayout(false);
        }
    }
}
