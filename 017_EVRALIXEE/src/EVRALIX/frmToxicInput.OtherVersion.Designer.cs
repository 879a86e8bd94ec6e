namespace EVRALIX
{
    partial class frmToxicInput
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmToxicInput));
            this.label4 = new System.Windows.Forms.Label();
            this.tbxnToxics = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.chkActivate = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtAvgPOCB = new System.Windows.Forms.TextBox();
            this.rdbPOCBFunc = new System.Windows.Forms.RadioButton();
            this.rdbPOCBPwVaryfPOC = new System.Windows.Forms.RadioButton();
            this.rdbPOCBPVaryfPOC = new System.Windows.Forms.RadioButton();
            this.rdbPOCBPVary = new System.Windows.Forms.RadioButton();
            this.txtAvgPOCWC = new System.Windows.Forms.TextBox();
            this.rdbPOCFunc = new System.Windows.Forms.RadioButton();
            this.rdbPOCPwVaryfPOC = new System.Windows.Forms.RadioButton();
            this.rdbPOCPVaryfPOC = new System.Windows.Forms.RadioButton();
            this.rdbPOCPVary = new System.Windows.Forms.RadioButton();
            this.rdbWCDOCB_PartialyVary = new System.Windows.Forms.RadioButton();
            this.grbDOCwc = new System.Windows.Forms.GroupBox();
            this.txtAvgDOCWC = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnAssignDOCW = new System.Windows.Forms.Button();
            this.rdbWCDOC_Partialy_Vary = new System.Windows.Forms.RadioButton();
            this.rdbWCDOC_Const = new System.Windows.Forms.RadioButton();
            this.tbxSTDOCWC = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.chkUseTemp = new System.Windows.Forms.CheckBox();
            this.txtDEP_MIN = new System.Windows.Forms.TextBox();
            this.txtVEL_MAX = new System.Windows.Forms.TextBox();
            this.tbxTOXSTEPB = new System.Windows.Forms.TextBox();
            this.tbxTOXSTEPW = new System.Windows.Forms.TextBox();
            this.txtAvgIC_WC = new System.Windows.Forms.TextBox();
            this.tbxWCIC = new System.Windows.Forms.TextBox();
            this.rbnToxSed = new System.Windows.Forms.RadioButton();
            this.rbnUnitVolume = new System.Windows.Forms.RadioButton();
            this.tbxBedIC = new System.Windows.Forms.TextBox();
            this.tbxDPDIFTOX = new System.Windows.Forms.TextBox();
            this.tbxDIFTOX = new System.Windows.Forms.TextBox();
            this.textBox21 = new System.Windows.Forms.TextBox();
            this.textBox22 = new System.Windows.Forms.TextBox();
            this.textBox23 = new System.Windows.Forms.TextBox();
            this.textBox24 = new System.Windows.Forms.TextBox();
            this.textBox26 = new System.Windows.Forms.TextBox();
            this.textBox29 = new System.Windows.Forms.TextBox();
            this.textBox30 = new System.Windows.Forms.TextBox();
            this.textBox32 = new System.Windows.Forms.TextBox();
            this.textBox33 = new System.Windows.Forms.TextBox();
            this.btnAll = new System.Windows.Forms.Button();
            this.btnAssignWCIC = new System.Windows.Forms.Button();
            this.btnAssignBedIC = new System.Windows.Forms.Button();
            this.btnDry = new System.Windows.Forms.Button();
            this.tbxDry = new System.Windows.Forms.TextBox();
            this.btnWet = new System.Windows.Forms.Button();
            this.tbxWet = new System.Windows.Forms.TextBox();
            this.rbnUnitArea = new System.Windows.Forms.RadioButton();
            this.txtAvg = new System.Windows.Forms.TextBox();
            this.rdbDOCfPOC = new System.Windows.Forms.RadioButton();
            this.rdbfPOC = new System.Windows.Forms.RadioButton();
            this.rdbDOC_POC = new System.Windows.Forms.RadioButton();
            this.rdbKd = new System.Windows.Forms.RadioButton();
            this.grbParICB = new System.Windows.Forms.GroupBox();
            this.txtAVGVaryParB = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.btnVaryParB = new System.Windows.Forms.Button();
            this.rdbVaryParB = new System.Windows.Forms.RadioButton();
            this.rdbConstParB = new System.Windows.Forms.RadioButton();
            this.grbParICWC = new System.Windows.Forms.GroupBox();
            this.txtAVGVaryParWC = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.btnVaryParWC = new System.Windows.Forms.Button();
            this.rdbVaryParWC = new System.Windows.Forms.RadioButton();
            this.rdbConstParWC = new System.Windows.Forms.RadioButton();
            this.txtAvgDOCB = new System.Windows.Forms.TextBox();
            this.btnToxAdd = new System.Windows.Forms.Button();
            this.btnToxCopy = new System.Windows.Forms.Button();
            this.btnToxDelete = new System.Windows.Forms.Button();
            this.txtWCLimit = new System.Windows.Forms.TextBox();
            this.cbxVolatile = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.tabControlSedimentInput = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.grbPOCbed = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.btnAssignPOCB = new System.Windows.Forms.Button();
            this.rdbPOCBCons = new System.Windows.Forms.RadioButton();
            this.tbxSTPOCSedB = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.grbPOCwc = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnAssignPOCW = new System.Windows.Forms.Button();
            this.rdbPOCCons = new System.Windows.Forms.RadioButton();
            this.tbxSTPOCWC = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.grbDOCbed = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.btnAssignDOCB = new System.Windows.Forms.Button();
            this.rdbWCDOCB_Const = new System.Windows.Forms.RadioButton();
            this.tbxSTDOCSedB = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grbTemperature = new System.Windows.Forms.GroupBox();
            this.cbxTemp = new System.Windows.Forms.ComboBox();
            this.txtTemp = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.grbSorption = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dgvToxic_0 = new System.Windows.Forms.DataGridView();
            this.dgvToxic_1 = new System.Windows.Forms.DataGridView();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.cbxWetDep = new System.Windows.Forms.ComboBox();
            this.txtWetAvg = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.cbxDryDep = new System.Windows.Forms.ComboBox();
            this.txtDryAvg = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkConstantWC = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.grbBedSpec = new System.Windows.Forms.GroupBox();
            this.chkConstantBed = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tbxPDIFTOX = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbxDIFTOXS = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.grbVol_Limits = new System.Windows.Forms.GroupBox();
            this.label51 = new System.Windows.Forms.Label();
            this.grbBiodegradation = new System.Windows.Forms.GroupBox();
            this.chkUseBio = new System.Windows.Forms.CheckBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.textBox25 = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.textBox27 = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.grbVolatilization = new System.Windows.Forms.GroupBox();
            this.textBox28 = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.textBox31 = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.grbBulk_Decay = new System.Windows.Forms.GroupBox();
            this.chkUseBulk = new System.Windows.Forms.CheckBox();
            this.label48 = new System.Windows.Forms.Label();
            this.textBox34 = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.textBox35 = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbxToxic = new System.Windows.Forms.ComboBox();
            this.tbxToxic = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.errSed = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            this.grbDOCwc.SuspendLayout();
            this.grbParICB.SuspendLayout();
            this.grbParICWC.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabControlSedimentInput.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.grbPOCbed.SuspendLayout();
            this.grbPOCwc.SuspendLayout();
            this.grbDOCbed.SuspendLayout();
            this.grbTemperature.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grbSorption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvToxic_0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvToxic_1)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grbBedSpec.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.grbVol_Limits.SuspendLayout();
            this.grbBiodegradation.SuspendLayout();
            this.grbVolatilization.SuspendLayout();
            this.grbBulk_Decay.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).BeginInit();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label4.Location = new System.Drawing.Point(296, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(618, 23);
            this.label4.TabIndex = 7;
            this.label4.Text = "Warning!  Changing these may cause loss of current initial and boundary conditions" +
    "";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbxnToxics
            // 
            this.tbxnToxics.Location = new System.Drawing.Point(229, 19);
            this.tbxnToxics.Name = "tbxnToxics";
            this.tbxnToxics.Size = new System.Drawing.Size(60, 23);
            this.tbxnToxics.TabIndex = 1;
            this.tbxnToxics.TextChanged += new System.EventHandler(this.tbxnToxics_TextChanged);
            this.tbxnToxics.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxnToxics_KeyDown);
            this.tbxnToxics.Leave += new System.EventHandler(this.tbxnToxics_Leave);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label25);
            this.groupBox1.Controls.Add(this.tbxnToxics);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(9);
            this.groupBox1.Size = new System.Drawing.Size(918, 54);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Major Settings";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // label25
            // 
            this.label25.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label25.Location = new System.Drawing.Point(43, 19);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(179, 23);
            this.label25.TabIndex = 0;
            this.label25.Text = "Number of Contaminants:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkActivate
            // 
            this.chkActivate.AutoSize = true;
            this.chkActivate.Location = new System.Drawing.Point(8, 31);
            this.chkActivate.Name = "chkActivate";
            this.chkActivate.Size = new System.Drawing.Size(230, 19);
            this.chkActivate.TabIndex = 0;
            this.chkActivate.Text = "Compute Chemical Fate and Transport";
            this.chkActivate.UseVisualStyleBackColor = true;
            this.chkActivate.CheckedChanged += new System.EventHandler(this.chkActivate_CheckedChanged);
            // 
            // txtAvgPOCB
            // 
            this.txtAvgPOCB.Enabled = false;
            this.txtAvgPOCB.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvgPOCB.Location = new System.Drawing.Point(103, 155);
            this.txtAvgPOCB.Name = "txtAvgPOCB";
            this.txtAvgPOCB.ReadOnly = true;
            this.txtAvgPOCB.Size = new System.Drawing.Size(96, 23);
            this.txtAvgPOCB.TabIndex = 18;
            this.toolTip1.SetToolTip(this.txtAvgPOCB, "Average of IC Field for this Parameter");
            // 
            // rdbPOCBFunc
            // 
            this.rdbPOCBFunc.AutoSize = true;
            this.rdbPOCBFunc.Location = new System.Drawing.Point(7, 128);
            this.rdbPOCBFunc.Name = "rdbPOCBFunc";
            this.rdbPOCBFunc.Size = new System.Drawing.Size(163, 19);
            this.rdbPOCBFunc.TabIndex = 13;
            this.rdbPOCBFunc.TabStop = true;
            this.rdbPOCBFunc.Tag = "4";
            this.rdbPOCBFunc.Text = "Func Specification of POC";
            this.toolTip1.SetToolTip(this.rdbPOCBFunc, "Requires EFDC+ code modifications to subroutine SETFPOCB to set POC in the bed.");
            this.rdbPOCBFunc.UseVisualStyleBackColor = true;
            this.rdbPOCBFunc.CheckedChanged += new System.EventHandler(this.rdPOCB_CheckedChanged);
            // 
            // rdbPOCBPwVaryfPOC
            // 
            this.rdbPOCBPwVaryfPOC.AutoSize = true;
            this.rdbPOCBPwVaryfPOC.Location = new System.Drawing.Point(7, 102);
            this.rdbPOCBPwVaryfPOC.Name = "rdbPOCBPwVaryfPOC";
            this.rdbPOCBPwVaryfPOC.Size = new System.Drawing.Size(214, 19);
            this.rdbPOCBPwVaryfPOC.TabIndex = 4;
            this.rdbPOCBPwVaryfPOC.TabStop = true;
            this.rdbPOCBPwVaryfPOC.Tag = "3";
            this.rdbPOCBPwVaryfPOC.Text = "Spatially Vary POC w/ Varying  fPOC";
            this.toolTip1.SetToolTip(this.rdbPOCBPwVaryfPOC, "Spatially Varying POC using Bed Sediments & Spatially Varying fPOC from FPOCB.INP");
            this.rdbPOCBPwVaryfPOC.UseVisualStyleBackColor = true;
            this.rdbPOCBPwVaryfPOC.CheckedChanged += new System.EventHandler(this.rdPOCB_CheckedChanged);
            // 
            // rdbPOCBPVaryfPOC
            // 
            this.rdbPOCBPVaryfPOC.AutoSize = true;
            this.rdbPOCBPVaryfPOC.Location = new System.Drawing.Point(7, 75);
            this.rdbPOCBPVaryfPOC.Name = "rdbPOCBPVaryfPOC";
            this.rdbPOCBPVaryfPOC.Size = new System.Drawing.Size(184, 19);
            this.rdbPOCBPVaryfPOC.TabIndex = 3;
            this.rdbPOCBPVaryfPOC.TabStop = true;
            this.rdbPOCBPVaryfPOC.Tag = "2";
            this.rdbPOCBPVaryfPOC.Text = "Spatially Vary POC using fPOC";
            this.toolTip1.SetToolTip(this.rdbPOCBPVaryfPOC, "Spatially Varying POC using Bed Sediments & Constant fPOC by Class");
            this.rdbPOCBPVaryfPOC.UseVisualStyleBackColor = true;
            this.rdbPOCBPVaryfPOC.CheckedChanged += new System.EventHandler(this.rdPOCB_CheckedChanged);
            // 
            // rdbPOCBPVary
            // 
            this.rdbPOCBPVary.AutoSize = true;
            this.rdbPOCBPVary.Location = new System.Drawing.Point(7, 48);
            this.rdbPOCBPVary.Name = "rdbPOCBPVary";
            this.rdbPOCBPVary.Size = new System.Drawing.Size(121, 19);
            this.rdbPOCBPVary.TabIndex = 2;
            this.rdbPOCBPVary.TabStop = true;
            this.rdbPOCBPVary.Tag = "1";
            this.rdbPOCBPVary.Text = "Spatially Vary POC";
            this.toolTip1.SetToolTip(this.rdbPOCBPVary, "Spatially Varying POC using POCB.INP");
            this.rdbPOCBPVary.UseVisualStyleBackColor = true;
            this.rdbPOCBPVary.CheckedChanged += new System.EventHandler(this.rdPOCB_CheckedChanged);
            // 
            // txtAvgPOCWC
            // 
            this.txtAvgPOCWC.Enabled = false;
            this.txtAvgPOCWC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvgPOCWC.Location = new System.Drawing.Point(121, 153);
            this.txtAvgPOCWC.Name = "txtAvgPOCWC";
            this.txtAvgPOCWC.ReadOnly = true;
            this.txtAvgPOCWC.Size = new System.Drawing.Size(85, 23);
            this.txtAvgPOCWC.TabIndex = 18;
            this.toolTip1.SetToolTip(this.txtAvgPOCWC, "Average of IC Field for this Parameter");
            // 
            // rdbPOCFunc
            // 
            this.rdbPOCFunc.AutoSize = true;
            this.rdbPOCFunc.Enabled = false;
            this.rdbPOCFunc.Location = new System.Drawing.Point(7, 128);
            this.rdbPOCFunc.Name = "rdbPOCFunc";
            this.rdbPOCFunc.Size = new System.Drawing.Size(163, 19);
            this.rdbPOCFunc.TabIndex = 5;
            this.rdbPOCFunc.TabStop = true;
            this.rdbPOCFunc.Tag = "4";
            this.rdbPOCFunc.Text = "Func Specification of POC";
            this.toolTip1.SetToolTip(this.rdbPOCFunc, "You must modify EFDC+ subroutine SETFPOCB to set POC in the water column.");
            this.rdbPOCFunc.UseVisualStyleBackColor = true;
            this.rdbPOCFunc.CheckedChanged += new System.EventHandler(this.rbPOC_CheckedChanged);
            // 
            // rdbPOCPwVaryfPOC
            // 
            this.rdbPOCPwVaryfPOC.AutoSize = true;
            this.rdbPOCPwVaryfPOC.Location = new System.Drawing.Point(7, 102);
            this.rdbPOCPwVaryfPOC.Name = "rdbPOCPwVaryfPOC";
            this.rdbPOCPwVaryfPOC.Size = new System.Drawing.Size(214, 19);
            this.rdbPOCPwVaryfPOC.TabIndex = 4;
            this.rdbPOCPwVaryfPOC.TabStop = true;
            this.rdbPOCPwVaryfPOC.Tag = "3";
            this.rdbPOCPwVaryfPOC.Text = "Spatially Vary POC w/ Varying  fPOC";
            this.toolTip1.SetToolTip(this.rdbPOCPwVaryfPOC, "Spatially Varying POC using WC Seds & Spatially Varying fPOC from FPOCW.INP");
            this.rdbPOCPwVaryfPOC.UseVisualStyleBackColor = true;
            this.rdbPOCPwVaryfPOC.CheckedChanged += new System.EventHandler(this.rbPOC_CheckedChanged);
            // 
            // rdbPOCPVaryfPOC
            // 
            this.rdbPOCPVaryfPOC.AutoSize = true;
            this.rdbPOCPVaryfPOC.Location = new System.Drawing.Point(7, 75);
            this.rdbPOCPVaryfPOC.Name = "rdbPOCPVaryfPOC";
            this.rdbPOCPVaryfPOC.Size = new System.Drawing.Size(184, 19);
            this.rdbPOCPVaryfPOC.TabIndex = 3;
            this.rdbPOCPVaryfPOC.TabStop = true;
            this.rdbPOCPVaryfPOC.Tag = "2";
            this.rdbPOCPVaryfPOC.Text = "Spatially Vary POC using fPOC";
            this.toolTip1.SetToolTip(this.rdbPOCPVaryfPOC, "Spatially Varying POC using WC Seds & Constant fPOC by Class");
            this.rdbPOCPVaryfPOC.UseVisualStyleBackColor = true;
            this.rdbPOCPVaryfPOC.CheckedChanged += new System.EventHandler(this.rbPOC_CheckedChanged);
            // 
            // rdbPOCPVary
            // 
            this.rdbPOCPVary.AutoSize = true;
            this.rdbPOCPVary.Location = new System.Drawing.Point(7, 48);
            this.rdbPOCPVary.Name = "rdbPOCPVary";
            this.rdbPOCPVary.Size = new System.Drawing.Size(121, 19);
            this.rdbPOCPVary.TabIndex = 2;
            this.rdbPOCPVary.TabStop = true;
            this.rdbPOCPVary.Tag = "1";
            this.rdbPOCPVary.Text = "Spatially Vary POC";
            this.toolTip1.SetToolTip(this.rdbPOCPVary, "Spatially Varying POC using POCW.INP");
            this.rdbPOCPVary.UseVisualStyleBackColor = true;
            this.rdbPOCPVary.CheckedChanged += new System.EventHandler(this.rbPOC_CheckedChanged);
            // 
            // rdbWCDOCB_PartialyVary
            // 
            this.rdbWCDOCB_PartialyVary.AutoSize = true;
            this.rdbWCDOCB_PartialyVary.Location = new System.Drawing.Point(7, 48);
            this.rdbWCDOCB_PartialyVary.Name = "rdbWCDOCB_PartialyVary";
            this.rdbWCDOCB_PartialyVary.Size = new System.Drawing.Size(94, 19);
            this.rdbWCDOCB_PartialyVary.TabIndex = 15;
            this.rdbWCDOCB_PartialyVary.TabStop = true;
            this.rdbWCDOCB_PartialyVary.Tag = "1";
            this.rdbWCDOCB_PartialyVary.Text = "Spatially Vary";
            this.toolTip1.SetToolTip(this.rdbWCDOCB_PartialyVary, "Use the DOCB.INP file to assign Constant Time - Spatially Varying DOC");
            this.rdbWCDOCB_PartialyVary.UseVisualStyleBackColor = true;
            this.rdbWCDOCB_PartialyVary.CheckedChanged += new System.EventHandler(this.rdbWCDOCB_Const_CheckedChanged);
            // 
            // grbDOCwc
            // 
            this.grbDOCwc.Controls.Add(this.txtAvgDOCWC);
            this.grbDOCwc.Controls.Add(this.label13);
            this.grbDOCwc.Controls.Add(this.btnAssignDOCW);
            this.grbDOCwc.Controls.Add(this.rdbWCDOC_Partialy_Vary);
            this.grbDOCwc.Controls.Add(this.rdbWCDOC_Const);
            this.grbDOCwc.Controls.Add(this.tbxSTDOCWC);
            this.grbDOCwc.Controls.Add(this.label24);
            this.grbDOCwc.Location = new System.Drawing.Point(7, 20);
            this.grbDOCwc.Name = "grbDOCwc";
            this.grbDOCwc.Size = new System.Drawing.Size(280, 107);
            this.grbDOCwc.TabIndex = 1;
            this.grbDOCwc.TabStop = false;
            this.grbDOCwc.Text = "Water Column DOC";
            this.toolTip1.SetToolTip(this.grbDOCwc, "ISTDOCW Variable");
            // 
            // txtAvgDOCWC
            // 
            this.txtAvgDOCWC.Enabled = false;
            this.txtAvgDOCWC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvgDOCWC.Location = new System.Drawing.Point(121, 73);
            this.txtAvgDOCWC.Name = "txtAvgDOCWC";
            this.txtAvgDOCWC.ReadOnly = true;
            this.txtAvgDOCWC.Size = new System.Drawing.Size(85, 23);
            this.txtAvgDOCWC.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtAvgDOCWC, "Average of IC Field for this Parameter");
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(7, 73);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(112, 23);
            this.label13.TabIndex = 5;
            this.label13.Text = "Average:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAssignDOCW
            // 
            this.btnAssignDOCW.Location = new System.Drawing.Point(210, 70);
            this.btnAssignDOCW.Name = "btnAssignDOCW";
            this.btnAssignDOCW.Size = new System.Drawing.Size(57, 27);
            this.btnAssignDOCW.TabIndex = 7;
            this.btnAssignDOCW.Text = "Assign";
            this.btnAssignDOCW.UseVisualStyleBackColor = true;
            this.btnAssignDOCW.Click += new System.EventHandler(this.btnAssignDOCW_Click);
            // 
            // rdbWCDOC_Partialy_Vary
            // 
            this.rdbWCDOC_Partialy_Vary.AutoSize = true;
            this.rdbWCDOC_Partialy_Vary.Location = new System.Drawing.Point(7, 48);
            this.rdbWCDOC_Partialy_Vary.Name = "rdbWCDOC_Partialy_Vary";
            this.rdbWCDOC_Partialy_Vary.Size = new System.Drawing.Size(94, 19);
            this.rdbWCDOC_Partialy_Vary.TabIndex = 2;
            this.rdbWCDOC_Partialy_Vary.TabStop = true;
            this.rdbWCDOC_Partialy_Vary.Tag = "1";
            this.rdbWCDOC_Partialy_Vary.Text = "Spatially Vary";
            this.toolTip1.SetToolTip(this.rdbWCDOC_Partialy_Vary, "Use the DOCW.INP file to assign Constant Time - Spatially Varying DOC");
            this.rdbWCDOC_Partialy_Vary.UseVisualStyleBackColor = true;
            this.rdbWCDOC_Partialy_Vary.CheckedChanged += new System.EventHandler(this.rdbWCDOC_CheckedChanged);
            // 
            // rdbWCDOC_Const
            // 
            this.rdbWCDOC_Const.AutoSize = true;
            this.rdbWCDOC_Const.Location = new System.Drawing.Point(7, 22);
            this.rdbWCDOC_Const.Name = "rdbWCDOC_Const";
            this.rdbWCDOC_Const.Size = new System.Drawing.Size(73, 19);
            this.rdbWCDOC_Const.TabIndex = 1;
            this.rdbWCDOC_Const.TabStop = true;
            this.rdbWCDOC_Const.Tag = "0";
            this.rdbWCDOC_Const.Text = "Constant";
            this.rdbWCDOC_Const.UseVisualStyleBackColor = true;
            this.rdbWCDOC_Const.CheckedChanged += new System.EventHandler(this.rdbWCDOC_CheckedChanged);
            // 
            // tbxSTDOCWC
            // 
            this.tbxSTDOCWC.Location = new System.Drawing.Point(210, 20);
            this.tbxSTDOCWC.Name = "tbxSTDOCWC";
            this.tbxSTDOCWC.Size = new System.Drawing.Size(53, 23);
            this.tbxSTDOCWC.TabIndex = 4;
            this.tbxSTDOCWC.TextChanged += new System.EventHandler(this.tbxSTDOCWC_TextChanged);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(92, 20);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(114, 23);
            this.label24.TabIndex = 3;
            this.label24.Text = "DOC (g/m³):";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkUseTemp
            // 
            this.chkUseTemp.AutoSize = true;
            this.chkUseTemp.Location = new System.Drawing.Point(12, 26);
            this.chkUseTemp.Name = "chkUseTemp";
            this.chkUseTemp.Size = new System.Drawing.Size(45, 19);
            this.chkUseTemp.TabIndex = 0;
            this.chkUseTemp.Text = "Use";
            this.toolTip1.SetToolTip(this.chkUseTemp, "If temperature is not simulated then assign user specified temperatures.");
            this.chkUseTemp.UseVisualStyleBackColor = true;
            this.chkUseTemp.CheckedChanged += new System.EventHandler(this.chkUseTemp_CheckedChanged);
            // 
            // txtDEP_MIN
            // 
            this.txtDEP_MIN.Location = new System.Drawing.Point(205, 53);
            this.txtDEP_MIN.Name = "txtDEP_MIN";
            this.txtDEP_MIN.Size = new System.Drawing.Size(72, 23);
            this.txtDEP_MIN.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtDEP_MIN, "If depth is above this value then lake/quiescent approach used.  Depths below wil" +
        "l use river approach.");
            // 
            // txtVEL_MAX
            // 
            this.txtVEL_MAX.Location = new System.Drawing.Point(205, 23);
            this.txtVEL_MAX.Name = "txtVEL_MAX";
            this.txtVEL_MAX.Size = new System.Drawing.Size(72, 23);
            this.txtVEL_MAX.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtVEL_MAX, "If velocity is below this value then lake/quiescent approach used.  Velocities ab" +
        "ove will use river approach.");
            // 
            // tbxTOXSTEPB
            // 
            this.tbxTOXSTEPB.Location = new System.Drawing.Point(521, 30);
            this.tbxTOXSTEPB.Name = "tbxTOXSTEPB";
            this.tbxTOXSTEPB.Size = new System.Drawing.Size(53, 23);
            this.tbxTOXSTEPB.TabIndex = 2;
            this.toolTip1.SetToolTip(this.tbxTOXSTEPB, "Porewater and bed mixing (e.g. bioturbation) will be computed at this time interv" +
        "al.");
            // 
            // tbxTOXSTEPW
            // 
            this.tbxTOXSTEPW.Location = new System.Drawing.Point(185, 30);
            this.tbxTOXSTEPW.Name = "tbxTOXSTEPW";
            this.tbxTOXSTEPW.Size = new System.Drawing.Size(60, 23);
            this.tbxTOXSTEPW.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbxTOXSTEPW, "Water column and sediment bed kinetic processes will be computed at this time int" +
        "erval.");
            // 
            // txtAvgIC_WC
            // 
            this.txtAvgIC_WC.Enabled = false;
            this.txtAvgIC_WC.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvgIC_WC.Location = new System.Drawing.Point(193, 74);
            this.txtAvgIC_WC.Name = "txtAvgIC_WC";
            this.txtAvgIC_WC.ReadOnly = true;
            this.txtAvgIC_WC.Size = new System.Drawing.Size(85, 20);
            this.txtAvgIC_WC.TabIndex = 11;
            this.txtAvgIC_WC.Text = "NA";
            this.toolTip1.SetToolTip(this.txtAvgIC_WC, "Average of IC Field for this Parameter");
            // 
            // tbxWCIC
            // 
            this.tbxWCIC.Location = new System.Drawing.Point(193, 32);
            this.tbxWCIC.Name = "tbxWCIC";
            this.tbxWCIC.Size = new System.Drawing.Size(85, 23);
            this.tbxWCIC.TabIndex = 8;
            this.toolTip1.SetToolTip(this.tbxWCIC, "A spatially constant water column concentration in ug/l");
            this.tbxWCIC.TextChanged += new System.EventHandler(this.tbxWCIC_TextChanged);
            // 
            // rbnToxSed
            // 
            this.rbnToxSed.AutoSize = true;
            this.rbnToxSed.Location = new System.Drawing.Point(104, 98);
            this.rbnToxSed.Name = "rbnToxSed";
            this.rbnToxSed.Size = new System.Drawing.Size(196, 19);
            this.rbnToxSed.TabIndex = 1;
            this.rbnToxSed.TabStop = true;
            this.rbnToxSed.Tag = "1";
            this.rbnToxSed.Text = "Mass Contaminant/Sed (mg/kg)";
            this.toolTip1.SetToolTip(this.rbnToxSed, "RMC for Options");
            this.rbnToxSed.UseVisualStyleBackColor = true;
            this.rbnToxSed.CheckedChanged += new System.EventHandler(this.rdbBedMass_CheckedChanged);
            // 
            // rbnUnitVolume
            // 
            this.rbnUnitVolume.AutoSize = true;
            this.rbnUnitVolume.Location = new System.Drawing.Point(104, 55);
            this.rbnUnitVolume.Name = "rbnUnitVolume";
            this.rbnUnitVolume.Size = new System.Drawing.Size(244, 19);
            this.rbnUnitVolume.TabIndex = 0;
            this.rbnUnitVolume.TabStop = true;
            this.rbnUnitVolume.Tag = "0";
            this.rbnUnitVolume.Text = "Unit Volume Contaminant Mass (mg/m3)";
            this.toolTip1.SetToolTip(this.rbnUnitVolume, "RMC for Options");
            this.rbnUnitVolume.UseVisualStyleBackColor = true;
            this.rbnUnitVolume.CheckedChanged += new System.EventHandler(this.rdbBedMass_CheckedChanged);
            // 
            // tbxBedIC
            // 
            this.tbxBedIC.Location = new System.Drawing.Point(173, 25);
            this.tbxBedIC.Name = "tbxBedIC";
            this.tbxBedIC.Size = new System.Drawing.Size(85, 23);
            this.tbxBedIC.TabIndex = 8;
            this.toolTip1.SetToolTip(this.tbxBedIC, "Spatially constant sediment bed concentration in the units above.");
            this.tbxBedIC.TextChanged += new System.EventHandler(this.tbxBedIC_TextChanged);
            // 
            // tbxDPDIFTOX
            // 
            this.tbxDPDIFTOX.Location = new System.Drawing.Point(576, 50);
            this.tbxDPDIFTOX.Name = "tbxDPDIFTOX";
            this.tbxDPDIFTOX.Size = new System.Drawing.Size(83, 23);
            this.tbxDPDIFTOX.TabIndex = 2;
            this.tbxDPDIFTOX.Text = "13";
            this.toolTip1.SetToolTip(this.tbxDPDIFTOX, "Diffusion rate for porewater in the deeper bed.");
            // 
            // tbxDIFTOX
            // 
            this.tbxDIFTOX.Location = new System.Drawing.Point(576, 51);
            this.tbxDIFTOX.Name = "tbxDIFTOX";
            this.tbxDIFTOX.Size = new System.Drawing.Size(83, 23);
            this.tbxDIFTOX.TabIndex = 2;
            this.tbxDIFTOX.Text = "13";
            this.toolTip1.SetToolTip(this.tbxDIFTOX, "Diffusion rate for porewater in the deeper bed.");
            // 
            // textBox21
            // 
            this.textBox21.Enabled = false;
            this.textBox21.Location = new System.Drawing.Point(747, 105);
            this.textBox21.Name = "textBox21";
            this.textBox21.Size = new System.Drawing.Size(76, 23);
            this.textBox21.TabIndex = 18;
            this.textBox21.Tag = "20";
            this.textBox21.Text = "14";
            this.toolTip1.SetToolTip(this.textBox21, "Tref in:    Q10^[(T-Tref)/10]");
            // 
            // textBox22
            // 
            this.textBox22.Enabled = false;
            this.textBox22.Location = new System.Drawing.Point(747, 51);
            this.textBox22.Name = "textBox22";
            this.textBox22.Size = new System.Drawing.Size(76, 23);
            this.textBox22.TabIndex = 14;
            this.textBox22.Tag = "15";
            this.textBox22.Text = "14";
            this.toolTip1.SetToolTip(this.textBox22, "Bulk decay will only be applied for sediments shallower than this depth.");
            // 
            // textBox23
            // 
            this.textBox23.Enabled = false;
            this.textBox23.Location = new System.Drawing.Point(375, 105);
            this.textBox23.Name = "textBox23";
            this.textBox23.Size = new System.Drawing.Size(76, 23);
            this.textBox23.TabIndex = 17;
            this.textBox23.Tag = "21";
            this.toolTip1.SetToolTip(this.textBox23, "Tref in:    Q10^[(T-Tref)/10]");
            // 
            // textBox24
            // 
            this.textBox24.Enabled = false;
            this.textBox24.Location = new System.Drawing.Point(747, 78);
            this.textBox24.Name = "textBox24";
            this.textBox24.Size = new System.Drawing.Size(76, 23);
            this.textBox24.TabIndex = 16;
            this.textBox24.Tag = "18";
            this.textBox24.Text = "13";
            this.toolTip1.SetToolTip(this.textBox24, "Dimensionless temperature correction factor.    Q10^[(T-Tref)/10]");
            // 
            // textBox26
            // 
            this.textBox26.Enabled = false;
            this.textBox26.Location = new System.Drawing.Point(375, 78);
            this.textBox26.Name = "textBox26";
            this.textBox26.Size = new System.Drawing.Size(76, 23);
            this.textBox26.TabIndex = 15;
            this.textBox26.Tag = "19";
            this.toolTip1.SetToolTip(this.textBox26, "Dimensionless temperature correction factor.  Q10^[(T-Tref)/10]");
            // 
            // textBox29
            // 
            this.textBox29.Enabled = false;
            this.textBox29.Location = new System.Drawing.Point(747, 78);
            this.textBox29.Name = "textBox29";
            this.textBox29.Size = new System.Drawing.Size(76, 23);
            this.textBox29.TabIndex = 16;
            this.textBox29.Tag = "26";
            this.textBox29.Text = "14";
            this.toolTip1.SetToolTip(this.textBox29, "Dimensionless multiplicative factor to adjust final volatilization rate.");
            // 
            // textBox30
            // 
            this.textBox30.Enabled = false;
            this.textBox30.Location = new System.Drawing.Point(747, 23);
            this.textBox30.Name = "textBox30";
            this.textBox30.Size = new System.Drawing.Size(76, 23);
            this.textBox30.TabIndex = 15;
            this.textBox30.Tag = "24";
            this.textBox30.Text = "14";
            this.toolTip1.SetToolTip(this.textBox30, "Henry\'s Law constant in  atm*m^3/mole");
            // 
            // textBox32
            // 
            this.textBox32.Enabled = false;
            this.textBox32.Location = new System.Drawing.Point(380, 51);
            this.textBox32.Name = "textBox32";
            this.textBox32.Size = new System.Drawing.Size(76, 23);
            this.textBox32.TabIndex = 12;
            this.textBox32.Tag = "22";
            this.textBox32.Text = "12";
            this.toolTip1.SetToolTip(this.textBox32, "Dimensionless factor used to correct mass transfer rate to actual temperatures.  " +
        "Factor^(T-20)");
            // 
            // textBox33
            // 
            this.textBox33.Enabled = false;
            this.textBox33.Location = new System.Drawing.Point(747, 47);
            this.textBox33.Name = "textBox33";
            this.textBox33.Size = new System.Drawing.Size(76, 23);
            this.textBox33.TabIndex = 14;
            this.textBox33.Tag = "14";
            this.textBox33.Text = "14";
            this.toolTip1.SetToolTip(this.textBox33, "Bulk decay will only be applied for sediments shallower than this depth.");
            // 
            // btnAll
            // 
            this.btnAll.Location = new System.Drawing.Point(423, 6);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(208, 25);
            this.btnAll.TabIndex = 12;
            this.btnAll.Text = "Set All Contaminants to Current Options";
            this.toolTip1.SetToolTip(this.btnAll, "Set all of the toxics to the same sorption and IC options as currently selected.");
            this.btnAll.UseVisualStyleBackColor = true;
            this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
            // 
            // btnAssignWCIC
            // 
            this.btnAssignWCIC.Location = new System.Drawing.Point(322, 71);
            this.btnAssignWCIC.Name = "btnAssignWCIC";
            this.btnAssignWCIC.Size = new System.Drawing.Size(81, 27);
            this.btnAssignWCIC.TabIndex = 12;
            this.btnAssignWCIC.Text = "Assign";
            this.toolTip1.SetToolTip(this.btnAssignWCIC, "Assign spatially varying concentrations");
            this.btnAssignWCIC.UseVisualStyleBackColor = true;
            this.btnAssignWCIC.Click += new System.EventHandler(this.btnAssignWCIC_Click);
            // 
            // btnAssignBedIC
            // 
            this.btnAssignBedIC.Location = new System.Drawing.Point(322, 121);
            this.btnAssignBedIC.Name = "btnAssignBedIC";
            this.btnAssignBedIC.Size = new System.Drawing.Size(81, 27);
            this.btnAssignBedIC.TabIndex = 17;
            this.btnAssignBedIC.Text = "Assign";
            this.toolTip1.SetToolTip(this.btnAssignBedIC, "Assign spatially varying concentrations");
            this.btnAssignBedIC.UseVisualStyleBackColor = true;
            this.btnAssignBedIC.Click += new System.EventHandler(this.btnAssignBedIC_Click);
            // 
            // btnDry
            // 
            this.btnDry.Location = new System.Drawing.Point(215, 93);
            this.btnDry.Name = "btnDry";
            this.btnDry.Size = new System.Drawing.Size(93, 27);
            this.btnDry.TabIndex = 17;
            this.btnDry.Text = "Edit Series";
            this.toolTip1.SetToolTip(this.btnDry, "Assign spatially varying concentrations");
            this.btnDry.UseVisualStyleBackColor = true;
            this.btnDry.Click += new System.EventHandler(this.btnDry_Click);
            // 
            // tbxDry
            // 
            this.tbxDry.Location = new System.Drawing.Point(123, 61);
            this.tbxDry.Name = "tbxDry";
            this.tbxDry.Size = new System.Drawing.Size(85, 23);
            this.tbxDry.TabIndex = 8;
            this.toolTip1.SetToolTip(this.tbxDry, "A temporally constant dry deposition flux");
            // 
            // btnWet
            // 
            this.btnWet.Location = new System.Drawing.Point(216, 107);
            this.btnWet.Name = "btnWet";
            this.btnWet.Size = new System.Drawing.Size(93, 27);
            this.btnWet.TabIndex = 17;
            this.btnWet.Text = "Edit Series";
            this.toolTip1.SetToolTip(this.btnWet, "Assign spatially varying concentrations");
            this.btnWet.UseVisualStyleBackColor = true;
            this.btnWet.Click += new System.EventHandler(this.btnWet_Click);
            // 
            // tbxWet
            // 
            this.tbxWet.Location = new System.Drawing.Point(124, 77);
            this.tbxWet.Name = "tbxWet";
            this.tbxWet.Size = new System.Drawing.Size(85, 23);
            this.tbxWet.TabIndex = 8;
            this.toolTip1.SetToolTip(this.tbxWet, "A temporally constant wet deposition concentration");
            // 
            // rbnUnitArea
            // 
            this.rbnUnitArea.AutoSize = true;
            this.rbnUnitArea.Location = new System.Drawing.Point(104, 75);
            this.rbnUnitArea.Name = "rbnUnitArea";
            this.rbnUnitArea.Size = new System.Drawing.Size(228, 19);
            this.rbnUnitArea.TabIndex = 18;
            this.rbnUnitArea.TabStop = true;
            this.rbnUnitArea.Tag = "2";
            this.rbnUnitArea.Text = "Unit Area Contaminant Mass (mg/m2)";
            this.toolTip1.SetToolTip(this.rbnUnitArea, "RMC for Options");
            this.rbnUnitArea.UseVisualStyleBackColor = true;
            // 
            // txtAvg
            // 
            this.txtAvg.Enabled = false;
            this.txtAvg.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvg.Location = new System.Drawing.Point(230, 124);
            this.txtAvg.Name = "txtAvg";
            this.txtAvg.ReadOnly = true;
            this.txtAvg.Size = new System.Drawing.Size(85, 20);
            this.txtAvg.TabIndex = 16;
            this.txtAvg.Text = "NA";
            this.toolTip1.SetToolTip(this.txtAvg, "Average toxic mass in mg/m2");
            // 
            // rdbDOCfPOC
            // 
            this.rdbDOCfPOC.AutoSize = true;
            this.rdbDOCfPOC.Location = new System.Drawing.Point(376, 22);
            this.rdbDOCfPOC.Name = "rdbDOCfPOC";
            this.rdbDOCfPOC.Size = new System.Drawing.Size(228, 19);
            this.rdbDOCfPOC.TabIndex = 13;
            this.rdbDOCfPOC.TabStop = true;
            this.rdbDOCfPOC.Tag = "2";
            this.rdbDOCfPOC.Text = "DOC && POC. POC = (foc*SED) by class";
            this.toolTip1.SetToolTip(this.rdbDOCfPOC, "3 Phase partitioning. POC is based on fPOC per sediment class.");
            this.rdbDOCfPOC.UseVisualStyleBackColor = true;
            this.rdbDOCfPOC.CheckedChanged += new System.EventHandler(this.rdbSorpOpt_CheckedChanged);
            // 
            // rdbfPOC
            // 
            this.rdbfPOC.AutoSize = true;
            this.rdbfPOC.Location = new System.Drawing.Point(632, 22);
            this.rdbfPOC.Name = "rdbfPOC";
            this.rdbfPOC.Size = new System.Drawing.Size(213, 19);
            this.rdbfPOC.TabIndex = 13;
            this.rdbfPOC.TabStop = true;
            this.rdbfPOC.Tag = "3";
            this.rdbfPOC.Text = "POC only. POC = (foc*SED) by class";
            this.toolTip1.SetToolTip(this.rdbfPOC, "2 Phase partitioning. No DOC component. POC is based on fPOC per sediment class." +
        "");
            this.rdbfPOC.UseVisualStyleBackColor = true;
            this.rdbfPOC.CheckedChanged += new System.EventHandler(this.rdbSorpOpt_CheckedChanged);
            // 
            // rdbDOC_POC
            // 
            this.rdbDOC_POC.AutoSize = true;
            this.rdbDOC_POC.Location = new System.Drawing.Point(151, 22);
            this.rdbDOC_POC.Name = "rdbDOC_POC";
            this.rdbDOC_POC.Size = new System.Drawing.Size(198, 19);
            this.rdbDOC_POC.TabIndex = 14;
            this.rdbDOC_POC.TabStop = true;
            this.rdbDOC_POC.Tag = "1";
            this.rdbDOC_POC.Text = "DOC && POC (Class Independent)";
            this.toolTip1.SetToolTip(this.rdbDOC_POC, "3 Phase partitioning using a single partioning factor for all sediment classes. " +
        " POC may be externally provided.");
            this.rdbDOC_POC.UseVisualStyleBackColor = true;
            this.rdbDOC_POC.CheckedChanged += new System.EventHandler(this.rdbSorpOpt_CheckedChanged);
            // 
            // rdbKd
            // 
            this.rdbKd.AutoSize = true;
            this.rdbKd.Location = new System.Drawing.Point(7, 22);
            this.rdbKd.Name = "rdbKd";
            this.rdbKd.Size = new System.Drawing.Size(129, 19);
            this.rdbKd.TabIndex = 14;
            this.rdbKd.TabStop = true;
            this.rdbKd.Tag = "0";
            this.rdbKd.Text = "Kd (Non-OC based)";
            this.toolTip1.SetToolTip(this.rdbKd, "2-Phase partitioning using non-organic carbon (OC) based solids.");
            this.rdbKd.UseVisualStyleBackColor = true;
            this.rdbKd.CheckedChanged += new System.EventHandler(this.rdbSorpOpt_CheckedChanged);
            // 
            // grbParICB
            // 
            this.grbParICB.Controls.Add(this.txtAVGVaryParB);
            this.grbParICB.Controls.Add(this.label23);
            this.grbParICB.Controls.Add(this.btnVaryParB);
            this.grbParICB.Controls.Add(this.rdbVaryParB);
            this.grbParICB.Controls.Add(this.rdbConstParB);
            this.grbParICB.Location = new System.Drawing.Point(441, 47);
            this.grbParICB.Name = "grbParICB";
            this.grbParICB.Size = new System.Drawing.Size(418, 81);
            this.grbParICB.TabIndex = 16;
            this.grbParICB.TabStop = false;
            this.grbParICB.Text = "Sediment Bed";
            this.toolTip1.SetToolTip(this.grbParICB, "Partition coefficients for Sediment Bed");
            // 
            // txtAVGVaryParB
            // 
            this.txtAVGVaryParB.Enabled = false;
            this.txtAVGVaryParB.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAVGVaryParB.Location = new System.Drawing.Point(239, 48);
            this.txtAVGVaryParB.Name = "txtAVGVaryParB";
            this.txtAVGVaryParB.ReadOnly = true;
            this.txtAVGVaryParB.Size = new System.Drawing.Size(95, 23);
            this.txtAVGVaryParB.TabIndex = 20;
            this.toolTip1.SetToolTip(this.txtAVGVaryParB, "Average of IC Field for this Parameter");
            // 
            // label23
            // 
            this.label23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label23.Location = new System.Drawing.Point(129, 48);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(110, 23);
            this.label23.TabIndex = 19;
            this.label23.Text = "Average:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnVaryParB
            // 
            this.btnVaryParB.Location = new System.Drawing.Point(342, 46);
            this.btnVaryParB.Name = "btnVaryParB";
            this.btnVaryParB.Size = new System.Drawing.Size(57, 27);
            this.btnVaryParB.TabIndex = 21;
            this.btnVaryParB.Text = "Assign";
            this.btnVaryParB.UseVisualStyleBackColor = true;
            this.btnVaryParB.Click += new System.EventHandler(this.btnVaryParB_Click);
            // 
            // rdbVaryParB
            // 
            this.rdbVaryParB.AutoSize = true;
            this.rdbVaryParB.Location = new System.Drawing.Point(20, 50);
            this.rdbVaryParB.Name = "rdbVaryParB";
            this.rdbVaryParB.Size = new System.Drawing.Size(94, 19);
            this.rdbVaryParB.TabIndex = 15;
            this.rdbVaryParB.TabStop = true;
            this.rdbVaryParB.Tag = "1";
            this.rdbVaryParB.Text = "Spatially Vary";
            this.toolTip1.SetToolTip(this.rdbVaryParB, "Use the PARTITIONB.INP file to assign Constant Time - Spatially Varying Partitio" +
        "n coefficients");
            this.rdbVaryParB.UseVisualStyleBackColor = true;
            this.rdbVaryParB.CheckedChanged += new System.EventHandler(this.rdbVaryParB_CheckedChanged);
            // 
            // rdbConstParB
            // 
            this.rdbConstParB.AutoSize = true;
            this.rdbConstParB.Location = new System.Drawing.Point(20, 22);
            this.rdbConstParB.Name = "rdbConstParB";
            this.rdbConstParB.Size = new System.Drawing.Size(73, 19);
            this.rdbConstParB.TabIndex = 14;
            this.rdbConstParB.TabStop = true;
            this.rdbConstParB.Tag = "0";
            this.rdbConstParB.Text = "Constant";
            this.rdbConstParB.UseVisualStyleBackColor = true;
            this.rdbConstParB.CheckedChanged += new System.EventHandler(this.rdbConstParB_CheckedChanged);
            // 
            // grbParICWC
            // 
            this.grbParICWC.Controls.Add(this.txtAVGVaryParWC);
            this.grbParICWC.Controls.Add(this.label35);
            this.grbParICWC.Controls.Add(this.btnVaryParWC);
            this.grbParICWC.Controls.Add(this.rdbVaryParWC);
            this.grbParICWC.Controls.Add(this.rdbConstParWC);
            this.grbParICWC.Location = new System.Drawing.Point(19, 47);
            this.grbParICWC.Name = "grbParICWC";
            this.grbParICWC.Size = new System.Drawing.Size(409, 81);
            this.grbParICWC.TabIndex = 15;
            this.grbParICWC.TabStop = false;
            this.grbParICWC.Text = "Water Column";
            this.toolTip1.SetToolTip(this.grbParICWC, "Partition coefficients for water column");
            // 
            // txtAVGVaryParWC
            // 
            this.txtAVGVaryParWC.Enabled = false;
            this.txtAVGVaryParWC.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAVGVaryParWC.Location = new System.Drawing.Point(230, 48);
            this.txtAVGVaryParWC.Name = "txtAVGVaryParWC";
            this.txtAVGVaryParWC.ReadOnly = true;
            this.txtAVGVaryParWC.Size = new System.Drawing.Size(95, 23);
            this.txtAVGVaryParWC.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtAVGVaryParWC, "Average of IC Field for this Parameter");
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(124, 48);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(103, 23);
            this.label35.TabIndex = 5;
            this.label35.Text = "Average:";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnVaryParWC
            // 
            this.btnVaryParWC.Location = new System.Drawing.Point(333, 46);
            this.btnVaryParWC.Name = "btnVaryParWC";
            this.btnVaryParWC.Size = new System.Drawing.Size(57, 27);
            this.btnVaryParWC.TabIndex = 7;
            this.btnVaryParWC.Text = "Assign";
            this.btnVaryParWC.UseVisualStyleBackColor = true;
            this.btnVaryParWC.Click += new System.EventHandler(this.btnVaryParWC_Click);
            // 
            // rdbVaryParWC
            // 
            this.rdbVaryParWC.AutoSize = true;
            this.rdbVaryParWC.Location = new System.Drawing.Point(25, 49);
            this.rdbVaryParWC.Name = "rdbVaryParWC";
            this.rdbVaryParWC.Size = new System.Drawing.Size(94, 19);
            this.rdbVaryParWC.TabIndex = 2;
            this.rdbVaryParWC.TabStop = true;
            this.rdbVaryParWC.Tag = "1";
            this.rdbVaryParWC.Text = "Spatially Vary";
            this.toolTip1.SetToolTip(this.rdbVaryParWC, "Use the PARTITIONW.INP file to assign Constant Time - Spatially Varying Partitio" +
        "n coefficients");
            this.rdbVaryParWC.UseVisualStyleBackColor = true;
            this.rdbVaryParWC.CheckedChanged += new System.EventHandler(this.rdbVaryParWC_CheckedChanged);
            // 
            // rdbConstParWC
            // 
            this.rdbConstParWC.AutoSize = true;
            this.rdbConstParWC.Location = new System.Drawing.Point(25, 20);
            this.rdbConstParWC.Name = "rdbConstParWC";
            this.rdbConstParWC.Size = new System.Drawing.Size(73, 19);
            this.rdbConstParWC.TabIndex = 1;
            this.rdbConstParWC.TabStop = true;
            this.rdbConstParWC.Tag = "0";
            this.rdbConstParWC.Text = "Constant";
            this.rdbConstParWC.UseVisualStyleBackColor = true;
            this.rdbConstParWC.CheckedChanged += new System.EventHandler(this.rdbConstParWC_CheckedChanged);
            // 
            // txtAvgDOCB
            // 
            this.txtAvgDOCB.Enabled = false;
            this.txtAvgDOCB.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAvgDOCB.Location = new System.Drawing.Point(103, 73);
            this.txtAvgDOCB.Name = "txtAvgDOCB";
            this.txtAvgDOCB.ReadOnly = true;
            this.txtAvgDOCB.Size = new System.Drawing.Size(96, 23);
            this.txtAvgDOCB.TabIndex = 20;
            this.toolTip1.SetToolTip(this.txtAvgDOCB, "Average of IC Field for this Parameter");
            // 
            // btnToxAdd
            // 
            this.btnToxAdd.Location = new System.Drawing.Point(637, 6);
            this.btnToxAdd.Name = "btnToxAdd";
            this.btnToxAdd.Size = new System.Drawing.Size(73, 25);
            this.btnToxAdd.TabIndex = 13;
            this.btnToxAdd.Text = "Add New";
            this.toolTip1.SetToolTip(this.btnToxAdd, "Set all of the toxics to the same sorption and IC options as currently selected.");
            this.btnToxAdd.UseVisualStyleBackColor = true;
            this.btnToxAdd.Click += new System.EventHandler(this.btnToxAdd_Click);
            // 
            // btnToxCopy
            // 
            this.btnToxCopy.Location = new System.Drawing.Point(719, 6);
            this.btnToxCopy.Name = "btnToxCopy";
            this.btnToxCopy.Size = new System.Drawing.Size(90, 25);
            this.btnToxCopy.TabIndex = 14;
            this.btnToxCopy.Text = "Copy && New";
            this.toolTip1.SetToolTip(this.btnToxCopy, "Set all of the toxics to the same sorption and IC options as currently selected.");
            this.btnToxCopy.UseVisualStyleBackColor = true;
            this.btnToxCopy.Click += new System.EventHandler(this.btnToxCopy_Click);
            // 
            // btnToxDelete
            // 
            this.btnToxDelete.Location = new System.Drawing.Point(815, 6);
            this.btnToxDelete.Name = "btnToxDelete";
            this.btnToxDelete.Size = new System.Drawing.Size(57, 25);
            this.btnToxDelete.TabIndex = 15;
            this.btnToxDelete.Text = "Delete";
            this.toolTip1.SetToolTip(this.btnToxDelete, "Set all of the toxics to the same sorption and IC options as currently selected.");
            this.btnToxDelete.UseVisualStyleBackColor = true;
            this.btnToxDelete.Click += new System.EventHandler(this.btnToxDelete_Click);
            // 
            // txtWCLimit
            // 
            this.txtWCLimit.Location = new System.Drawing.Point(747, 19);
            this.txtWCLimit.Margin = new System.Windows.Forms.Padding(4);
            this.txtWCLimit.Name = "txtWCLimit";
            this.txtWCLimit.Size = new System.Drawing.Size(76, 23);
            this.txtWCLimit.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtWCLimit, "Maximum concentration allowed to bypass water column transport.  Set to 0.0 to di" +
        "sable bypass.");
            // 
            // cbxVolatile
            // 
            this.cbxVolatile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVolatile.FormattingEnabled = true;
            this.cbxVolatile.Items.AddRange(new object[] {
            "Ignore",
            "Use O\'Connor",
            "Use MacKay"});
            this.cbxVolatile.Location = new System.Drawing.Point(10, 23);
            this.cbxVolatile.Name = "cbxVolatile";
            this.cbxVolatile.Size = new System.Drawing.Size(155, 23);
            this.cbxVolatile.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cbxVolatile, "Liquid Film Coefficient Option");
            this.cbxVolatile.SelectedIndexChanged += new System.EventHandler(this.cbxVolatile_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 645);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(918, 54);
            this.panel1.TabIndex = 55;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(726, 14);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 27);
            this.btnOK.TabIndex = 50;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(820, 14);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 27);
            this.btnCancel.TabIndex = 51;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.tabControlSedimentInput);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Location = new System.Drawing.Point(0, 54);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(918, 591);
            this.groupBox6.TabIndex = 54;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Chemical Fate and Transport Parameters";
            // 
            // tabControlSedimentInput
            // 
            this.tabControlSedimentInput.Controls.Add(this.tabPage2);
            this.tabControlSedimentInput.Controls.Add(this.tabPage1);
            this.tabControlSedimentInput.Location = new System.Drawing.Point(3, 36);
            this.tabControlSedimentInput.Name = "tabControlSedimentInput";
            this.tabControlSedimentInput.SelectedIndex = 0;
            this.tabControlSedimentInput.Size = new System.Drawing.Size(915, 549);
            this.tabControlSedimentInput.TabIndex = 52;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox7);
            this.tabPage2.Controls.Add(this.grbTemperature);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.chkActivate);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(9);
            this.tabPage2.Size = new System.Drawing.Size(907, 521);
            this.tabPage2.TabIndex = 5;
            this.tabPage2.Text = "Global Options (All Contaminants)";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.grbPOCbed);
            this.groupBox7.Controls.Add(this.grbPOCwc);
            this.groupBox7.Controls.Add(this.grbDOCbed);
            this.groupBox7.Controls.Add(this.grbDOCwc);
            this.groupBox7.Location = new System.Drawing.Point(302, 77);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(590, 329);
            this.groupBox7.TabIndex = 5;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "DOC && POC Assignment";
            // 
            // grbPOCbed
            // 
            this.grbPOCbed.Controls.Add(this.txtAvgPOCB);
            this.grbPOCbed.Controls.Add(this.label12);
            this.grbPOCbed.Controls.Add(this.btnAssignPOCB);
            this.grbPOCbed.Controls.Add(this.rdbPOCBFunc);
            this.grbPOCbed.Controls.Add(this.rdbPOCBPwVaryfPOC);
            this.grbPOCbed.Controls.Add(this.rdbPOCBPVaryfPOC);
            this.grbPOCbed.Controls.Add(this.rdbPOCBPVary);
            this.grbPOCbed.Controls.Add(this.rdbPOCBCons);
            this.grbPOCbed.Controls.Add(this.tbxSTPOCSedB);
            this.grbPOCbed.Controls.Add(this.label3);
            this.grbPOCbed.Location = new System.Drawing.Point(294, 134);
            this.grbPOCbed.Name = "grbPOCbed";
            this.grbPOCbed.Size = new System.Drawing.Size(289, 190);
            this.grbPOCbed.TabIndex = 4;
            this.grbPOCbed.TabStop = false;
            this.grbPOCbed.Text = "Sediment Bed POC (Single Koc)";
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label12.Location = new System.Drawing.Point(8, 152);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(92, 23);
            this.label12.TabIndex = 17;
            this.label12.Text = "Average:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAssignPOCB
            // 
            this.btnAssignPOCB.Location = new System.Drawing.Point(207, 152);
            this.btnAssignPOCB.Name = "btnAssignPOCB";
            this.btnAssignPOCB.Size = new System.Drawing.Size(57, 27);
            this.btnAssignPOCB.TabIndex = 19;
            this.btnAssignPOCB.Text = "Assign";
            this.btnAssignPOCB.UseVisualStyleBackColor = true;
            this.btnAssignPOCB.Click += new System.EventHandler(this.btnAssignPOCB_Click);
            // 
            // rdbPOCBCons
            // 
            this.rdbPOCBCons.AutoSize = true;
            this.rdbPOCBCons.Location = new System.Drawing.Point(7, 22);
            this.rdbPOCBCons.Name = "rdbPOCBCons";
            this.rdbPOCBCons.Size = new System.Drawing.Size(73, 19);
            this.rdbPOCBCons.TabIndex = 1;
            this.rdbPOCBCons.TabStop = true;
            this.rdbPOCBCons.Tag = "0";
            this.rdbPOCBCons.Text = "Constant";
            this.rdbPOCBCons.UseVisualStyleBackColor = true;
            this.rdbPOCBCons.CheckedChanged += new System.EventHandler(this.rdPOCB_CheckedChanged);
            // 
            // tbxSTPOCSedB
            // 
            this.tbxSTPOCSedB.Location = new System.Drawing.Point(226, 21);
            this.tbxSTPOCSedB.Name = "tbxSTPOCSedB";
            this.tbxSTPOCSedB.Size = new System.Drawing.Size(53, 23);
            this.tbxSTPOCSedB.TabIndex = 8;
            this.tbxSTPOCSedB.TextChanged += new System.EventHandler(this.tbxSTPOCSedB_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(100, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 23);
            this.label3.TabIndex = 7;
            this.label3.Text = "POC (g/m³):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbPOCwc
            // 
            this.grbPOCwc.Controls.Add(this.txtAvgPOCWC);
            this.grbPOCwc.Controls.Add(this.label11);
            this.grbPOCwc.Controls.Add(this.btnAssignPOCW);
            this.grbPOCwc.Controls.Add(this.rdbPOCFunc);
            this.grbPOCwc.Controls.Add(this.rdbPOCPwVaryfPOC);
            this.grbPOCwc.Controls.Add(this.rdbPOCPVaryfPOC);
            this.grbPOCwc.Controls.Add(this.rdbPOCPVary);
            this.grbPOCwc.Controls.Add(this.rdbPOCCons);
            this.grbPOCwc.Controls.Add(this.tbxSTPOCWC);
            this.grbPOCwc.Controls.Add(this.label2);
            this.grbPOCwc.Location = new System.Drawing.Point(7, 134);
            this.grbPOCwc.Name = "grbPOCwc";
            this.grbPOCwc.Size = new System.Drawing.Size(280, 190);
            this.grbPOCwc.TabIndex = 3;
            this.grbPOCwc.TabStop = false;
            this.grbPOCwc.Text = "Water Column POC (Single Koc)";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 152);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(110, 23);
            this.label11.TabIndex = 17;
            this.label11.Text = "Average:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAssignPOCW
            // 
            this.btnAssignPOCW.Location = new System.Drawing.Point(210, 152);
            this.btnAssignPOCW.Name = "btnAssignPOCW";
            this.btnAssignPOCW.Size = new System.Drawing.Size(57, 27);
            this.btnAssignPOCW.TabIndex = 19;
            this.btnAssignPOCW.Text = "Assign";
            this.btnAssignPOCW.UseVisualStyleBackColor = true;
            this.btnAssignPOCW.Click += new System.EventHandler(this.btnAssignPOCW_Click);
            // 
            // rdbPOCCons
            // 
            this.rdbPOCCons.AutoSize = true;
            this.rdbPOCCons.Location = new System.Drawing.Point(7, 22);
            this.rdbPOCCons.Name = "rdbPOCCons";
            this.rdbPOCCons.Size = new System.Drawing.Size(73, 19);
            this.rdbPOCCons.TabIndex = 1;
            this.rdbPOCCons.TabStop = true;
            this.rdbPOCCons.Tag = "0";
            this.rdbPOCCons.Text = "Constant";
            this.rdbPOCCons.UseVisualStyleBackColor = true;
            this.rdbPOCCons.CheckedChanged += new System.EventHandler(this.rbPOC_CheckedChanged);
            // 
            // tbxSTPOCWC
            // 
            this.tbxSTPOCWC.Location = new System.Drawing.Point(210, 21);
            this.tbxSTPOCWC.Name = "tbxSTPOCWC";
            this.tbxSTPOCWC.Size = new System.Drawing.Size(53, 23);
            this.tbxSTPOCWC.TabIndex = 8;
            this.tbxSTPOCWC.TextChanged += new System.EventHandler(this.tbxSTPOCWC_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(91, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = "POC (g/m³):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbDOCbed
            // 
            this.grbDOCbed.Controls.Add(this.txtAvgDOCB);
            this.grbDOCbed.Controls.Add(this.label14);
            this.grbDOCbed.Controls.Add(this.btnAssignDOCB);
            this.grbDOCbed.Controls.Add(this.rdbWCDOCB_PartialyVary);
            this.grbDOCbed.Controls.Add(this.rdbWCDOCB_Const);
            this.grbDOCbed.Controls.Add(this.tbxSTDOCSedB);
            this.grbDOCbed.Controls.Add(this.label1);
            this.grbDOCbed.Location = new System.Drawing.Point(294, 20);
            this.grbDOCbed.Name = "grbDOCbed";
            this.grbDOCbed.Size = new System.Drawing.Size(289, 107);
            this.grbDOCbed.TabIndex = 2;
            this.grbDOCbed.TabStop = false;
            this.grbDOCbed.Text = "Sediment Bed DOC";
            // 
            // label14
            // 
            this.label14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label14.Location = new System.Drawing.Point(19, 73);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(79, 23);
            this.label14.TabIndex = 19;
            this.label14.Text = "Average:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnAssignDOCB
            // 
            this.btnAssignDOCB.Location = new System.Drawing.Point(207, 70);
            this.btnAssignDOCB.Name = "btnAssignDOCB";
            this.btnAssignDOCB.Size = new System.Drawing.Size(57, 27);
            this.btnAssignDOCB.TabIndex = 21;
            this.btnAssignDOCB.Text = "Assign";
            this.btnAssignDOCB.UseVisualStyleBackColor = true;
            this.btnAssignDOCB.Click += new System.EventHandler(this.btnAssignDOCB_Click);
            // 
            // rdbWCDOCB_Const
            // 
            this.rdbWCDOCB_Const.AutoSize = true;
            this.rdbWCDOCB_Const.Location = new System.Drawing.Point(7, 22);
            this.rdbWCDOCB_Const.Name = "rdbWCDOCB_Const";
            this.rdbWCDOCB_Const.Size = new System.Drawing.Size(73, 19);
            this.rdbWCDOCB_Const.TabIndex = 14;
            this.rdbWCDOCB_Const.TabStop = true;
            this.rdbWCDOCB_Const.Tag = "0";
            this.rdbWCDOCB_Const.Text = "Constant";
            this.rdbWCDOCB_Const.UseVisualStyleBackColor = true;
            this.rdbWCDOCB_Const.CheckedChanged += new System.EventHandler(this.rdbWCDOCB_Const_CheckedChanged);
            // 
            // tbxSTDOCSedB
            // 
            this.tbxSTDOCSedB.Location = new System.Drawing.Point(226, 20);
            this.tbxSTDOCSedB.Name = "tbxSTDOCSedB";
            this.tbxSTDOCSedB.Size = new System.Drawing.Size(53, 23);
            this.tbxSTDOCSedB.TabIndex = 18;
            this.tbxSTDOCSedB.TextChanged += new System.EventHandler(this.tbxSTDOCSedB_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(111, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 23);
            this.label1.TabIndex = 17;
            this.label1.Text = "DOC (g/m³):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbTemperature
            // 
            this.grbTemperature.Controls.Add(this.cbxTemp);
            this.grbTemperature.Controls.Add(this.txtTemp);
            this.grbTemperature.Controls.Add(this.label19);
            this.grbTemperature.Controls.Add(this.chkUseTemp);
            this.grbTemperature.Location = new System.Drawing.Point(8, 175);
            this.grbTemperature.Name = "grbTemperature";
            this.grbTemperature.Size = new System.Drawing.Size(287, 84);
            this.grbTemperature.TabIndex = 3;
            this.grbTemperature.TabStop = false;
            this.grbTemperature.Text = "Temperature Source (if not Simulated)";
            // 
            // cbxTemp
            // 
            this.cbxTemp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTemp.Enabled = false;
            this.cbxTemp.FormattingEnabled = true;
            this.cbxTemp.Items.AddRange(new object[] {
            "Constant/Manual",
            "van Rijn",
            "Engelund-Hansen",
            "Wu, Wang & Jia"});
            this.cbxTemp.Location = new System.Drawing.Point(104, 25);
            this.cbxTemp.Name = "cbxTemp";
            this.cbxTemp.Size = new System.Drawing.Size(173, 23);
            this.cbxTemp.TabIndex = 1;
            this.cbxTemp.SelectedIndexChanged += new System.EventHandler(this.cbxTemp_SelectedIndexChanged);
            // 
            // txtTemp
            // 
            this.txtTemp.Enabled = false;
            this.txtTemp.Location = new System.Drawing.Point(205, 52);
            this.txtTemp.Name = "txtTemp";
            this.txtTemp.Size = new System.Drawing.Size(72, 23);
            this.txtTemp.TabIndex = 3;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(13, 50);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(189, 23);
            this.label19.TabIndex = 2;
            this.label19.Text = "Fixed Temperature (°C):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtDEP_MIN);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.txtVEL_MAX);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Location = new System.Drawing.Point(8, 77);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(287, 85);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Global Volatilization Settings";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(13, 51);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(189, 23);
            this.label17.TabIndex = 11;
            this.label17.Text = "Min Depth for Lakes (m):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(13, 21);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(189, 23);
            this.label18.TabIndex = 9;
            this.label18.Text = "Max Velocity for Lakes (m/s):";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbxTOXSTEPB);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.tbxTOXSTEPW);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Location = new System.Drawing.Point(302, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(590, 67);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Computational Time Steps (Seconds)";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(247, 28);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(274, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "Time Step for Bed Mixing && Diffusion:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(8, 28);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(174, 23);
            this.label15.TabIndex = 0;
            this.label15.Text = "Time Step for Kinetics:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tabControl1);
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(9);
            this.tabPage1.Size = new System.Drawing.Size(907, 521);
            this.tabPage1.TabIndex = 4;
            this.tabPage1.Text = "Individual Contaminant Options";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(9, 45);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(889, 467);
            this.tabControl1.TabIndex = 52;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.grbSorption);
            this.tabPage3.Controls.Add(this.splitContainer1);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage3.Size = new System.Drawing.Size(881, 439);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Partition Coefficients";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // grbSorption
            // 
            this.grbSorption.Controls.Add(this.grbParICB);
            this.grbSorption.Controls.Add(this.grbParICWC);
            this.grbSorption.Controls.Add(this.rdbDOCfPOC);
            this.grbSorption.Controls.Add(this.rdbfPOC);
            this.grbSorption.Controls.Add(this.rdbDOC_POC);
            this.grbSorption.Controls.Add(this.rdbKd);
            this.grbSorption.Dock = System.Windows.Forms.DockStyle.Top;
            this.grbSorption.Location = new System.Drawing.Point(6, 6);
            this.grbSorption.Name = "grbSorption";
            this.grbSorption.Size = new System.Drawing.Size(869, 136);
            this.grbSorption.TabIndex = 23;
            this.grbSorption.TabStop = false;
            this.grbSorption.Text = "Sorption Model";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitContainer1.Location = new System.Drawing.Point(6, 146);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dgvToxic_0);
            this.splitContainer1.Panel1MinSize = 120;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.dgvToxic_1);
            this.splitContainer1.Size = new System.Drawing.Size(869, 287);
            this.splitContainer1.SplitterDistance = 161;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 21;
            // 
            // dgvToxic_0
            // 
            this.dgvToxic_0.AllowUserToAddRows = false;
            this.dgvToxic_0.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvToxic_0.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvToxic_0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvToxic_0.Location = new System.Drawing.Point(0, 0);
            this.dgvToxic_0.Name = "dgvToxic_0";
            this.dgvToxic_0.RowHeadersVisible = false;
            this.dgvToxic_0.RowHeadersWidth = 51;
            this.dgvToxic_0.Size = new System.Drawing.Size(869, 161);
            this.dgvToxic_0.TabIndex = 15;
            this.dgvToxic_0.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvToxic_0_CellValueChanged);
            this.dgvToxic_0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvToxic_0_KeyDown);
            this.dgvToxic_0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvToxic_0_MouseDown);
            this.dgvToxic_0.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dgvToxic_0_MouseMove);
            this.dgvToxic_0.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgvToxic_0_MouseUp);
            // 
            // dgvToxic_1
            // 
            this.dgvToxic_1.AllowUserToAddRows = false;
            this.dgvToxic_1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvToxic_1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvToxic_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvToxic_1.Location = new System.Drawing.Point(0, 0);
            this.dgvToxic_1.Name = "dgvToxic_1";
            this.dgvToxic_1.RowHeadersVisible = false;
            this.dgvToxic_1.RowHeadersWidth = 51;
            this.dgvToxic_1.Size = new System.Drawing.Size(869, 121);
            this.dgvToxic_1.TabIndex = 19;
            this.dgvToxic_1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvToxic_1_CellValueChanged);
            this.dgvToxic_1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvToxic_1_KeyDown);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.groupBox11);
            this.tabPage4.Controls.Add(this.groupBox10);
            this.tabPage4.Controls.Add(this.groupBox4);
            this.tabPage4.Controls.Add(this.grbBedSpec);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage4.Size = new System.Drawing.Size(881, 439);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "Initial Conditions & Atmospheric Deposition";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.label30);
            this.groupBox11.Controls.Add(this.label31);
            this.groupBox11.Controls.Add(this.cbxWetDep);
            this.groupBox11.Controls.Add(this.txtWetAvg);
            this.groupBox11.Controls.Add(this.label32);
            this.groupBox11.Controls.Add(this.btnWet);
            this.groupBox11.Controls.Add(this.tbxWet);
            this.groupBox11.Controls.Add(this.label33);
            this.groupBox11.Location = new System.Drawing.Point(477, 144);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(333, 157);
            this.groupBox11.TabIndex = 9;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Atmospheric Wet Deposition (Uses ASER Rainfall)";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(215, 79);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(40, 15);
            this.label30.TabIndex = 21;
            this.label30.Text = "(μg/L)";
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(16, 43);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(107, 23);
            this.label31.TabIndex = 20;
            this.label31.Text = "Usage:";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxWetDep
            // 
            this.cbxWetDep.FormattingEnabled = true;
            this.cbxWetDep.Items.AddRange(new object[] {
            "Constant/Manual",
            "van Rijn",
            "Engelund-Hansen",
            "Wu, Wang & Jia"});
            this.cbxWetDep.Location = new System.Drawing.Point(124, 43);
            this.cbxWetDep.Name = "cbxWetDep";
            this.cbxWetDep.Size = new System.Drawing.Size(186, 23);
            this.cbxWetDep.TabIndex = 19;
            this.cbxWetDep.SelectedIndexChanged += new System.EventHandler(this.cbxWetDep_SelectedIndexChanged_1);
            // 
            // txtWetAvg
            // 
            this.txtWetAvg.Enabled = false;
            this.txtWetAvg.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtWetAvg.Location = new System.Drawing.Point(124, 113);
            this.txtWetAvg.Name = "txtWetAvg";
            this.txtWetAvg.ReadOnly = true;
            this.txtWetAvg.Size = new System.Drawing.Size(85, 20);
            this.txtWetAvg.TabIndex = 16;
            this.txtWetAvg.Text = "NA";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(6, 109);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(117, 23);
            this.label32.TabIndex = 15;
            this.label32.Text = "Average:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(9, 75);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(114, 23);
            this.label33.TabIndex = 7;
            this.label33.Text = "Constant Conc:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.label29);
            this.groupBox10.Controls.Add(this.label28);
            this.groupBox10.Controls.Add(this.cbxDryDep);
            this.groupBox10.Controls.Add(this.txtDryAvg);
            this.groupBox10.Controls.Add(this.label26);
            this.groupBox10.Controls.Add(this.btnDry);
            this.groupBox10.Controls.Add(this.tbxDry);
            this.groupBox10.Controls.Add(this.label27);
            this.groupBox10.Location = new System.Drawing.Point(477, 9);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(333, 128);
            this.groupBox10.TabIndex = 8;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Atmospheric Dry Deposition";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(214, 65);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(77, 15);
            this.label29.TabIndex = 21;
            this.label29.Text = "(mg/m²/day)";
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(7, 27);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(115, 23);
            this.label28.TabIndex = 20;
            this.label28.Text = "Usage:";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDryDep
            // 
            this.cbxDryDep.FormattingEnabled = true;
            this.cbxDryDep.Items.AddRange(new object[] {
            "Constant/Manual",
            "van Rijn",
            "Engelund-Hansen",
            "Wu, Wang & Jia"});
            this.cbxDryDep.Location = new System.Drawing.Point(123, 29);
            this.cbxDryDep.Name = "cbxDryDep";
            this.cbxDryDep.Size = new System.Drawing.Size(186, 23);
            this.cbxDryDep.TabIndex = 19;
            this.cbxDryDep.SelectedIndexChanged += new System.EventHandler(this.cbxDryDep_SelectedIndexChanged);
            // 
            // txtDryAvg
            // 
            this.txtDryAvg.Enabled = false;
            this.txtDryAvg.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtDryAvg.Location = new System.Drawing.Point(123, 96);
            this.txtDryAvg.Name = "txtDryAvg";
            this.txtDryAvg.ReadOnly = true;
            this.txtDryAvg.Size = new System.Drawing.Size(85, 20);
            this.txtDryAvg.TabIndex = 16;
            this.txtDryAvg.Text = "NA";
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(6, 95);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(115, 23);
            this.label26.TabIndex = 15;
            this.label26.Text = "Average:";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(6, 61);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(116, 23);
            this.label27.TabIndex = 7;
            this.label27.Text = "Constant Flux:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkConstantWC);
            this.groupBox4.Controls.Add(this.txtAvgIC_WC);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.btnAssignWCIC);
            this.groupBox4.Controls.Add(this.tbxWCIC);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Location = new System.Drawing.Point(9, 9);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(429, 128);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Water Column Concentration (μg/L)";
            // 
            // chkConstantWC
            // 
            this.chkConstantWC.AutoSize = true;
            this.chkConstantWC.Location = new System.Drawing.Point(286, 32);
            this.chkConstantWC.Margin = new System.Windows.Forms.Padding(2);
            this.chkConstantWC.Name = "chkConstantWC";
            this.chkConstantWC.Size = new System.Drawing.Size(96, 19);
            this.chkConstantWC.TabIndex = 17;
            this.chkConstantWC.Text = "Use Constant";
            this.chkConstantWC.UseVisualStyleBackColor = true;
            this.chkConstantWC.CheckedChanged += new System.EventHandler(this.chkConstantWC_CheckedChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(26, 73);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(160, 23);
            this.label10.TabIndex = 10;
            this.label10.Text = "Average Concentration:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(55, 30);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(135, 23);
            this.label6.TabIndex = 7;
            this.label6.Text = "Constant IC:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbBedSpec
            // 
            this.grbBedSpec.Controls.Add(this.chkConstantBed);
            this.grbBedSpec.Controls.Add(this.rbnUnitArea);
            this.grbBedSpec.Controls.Add(this.txtAvg);
            this.grbBedSpec.Controls.Add(this.label9);
            this.grbBedSpec.Controls.Add(this.btnAssignBedIC);
            this.grbBedSpec.Controls.Add(this.rbnToxSed);
            this.grbBedSpec.Controls.Add(this.rbnUnitVolume);
            this.grbBedSpec.Controls.Add(this.tbxBedIC);
            this.grbBedSpec.Controls.Add(this.label7);
            this.grbBedSpec.Location = new System.Drawing.Point(9, 144);
            this.grbBedSpec.Name = "grbBedSpec";
            this.grbBedSpec.Size = new System.Drawing.Size(429, 157);
            this.grbBedSpec.TabIndex = 7;
            this.grbBedSpec.TabStop = false;
            this.grbBedSpec.Text = "Sediment Bed Mass";
            // 
            // chkConstantBed
            // 
            this.chkConstantBed.AutoSize = true;
            this.chkConstantBed.Location = new System.Drawing.Point(266, 27);
            this.chkConstantBed.Margin = new System.Windows.Forms.Padding(2);
            this.chkConstantBed.Name = "chkConstantBed";
            this.chkConstantBed.Size = new System.Drawing.Size(96, 19);
            this.chkConstantBed.TabIndex = 19;
            this.chkConstantBed.Text = "Use Constant";
            this.chkConstantBed.UseVisualStyleBackColor = true;
            this.chkConstantBed.CheckedChanged += new System.EventHandler(this.chkConstantBed_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(17, 123);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(206, 23);
            this.label9.TabIndex = 15;
            this.label9.Text = "Average Bed Mass (mg/m2):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(14, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(156, 23);
            this.label7.TabIndex = 7;
            this.label7.Text = "Constant IC:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox9);
            this.tabPage5.Controls.Add(this.groupBox8);
            this.tabPage5.Location = new System.Drawing.Point(4, 24);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage5.Size = new System.Drawing.Size(881, 439);
            this.tabPage5.TabIndex = 2;
            this.tabPage5.Text = "Diffusion && Bed Mixing";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.tbxDPDIFTOX);
            this.groupBox9.Controls.Add(this.label21);
            this.groupBox9.Controls.Add(this.tbxPDIFTOX);
            this.groupBox9.Controls.Add(this.label22);
            this.groupBox9.Location = new System.Drawing.Point(16, 104);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(801, 84);
            this.groupBox9.TabIndex = 3;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Bed Surface Particle Mixing";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(51, 50);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(524, 23);
            this.label21.TabIndex = 0;
            this.label21.Text = "Maximum Depth of the Particle Mixing (m):";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxPDIFTOX
            // 
            this.tbxPDIFTOX.Location = new System.Drawing.Point(576, 20);
            this.tbxPDIFTOX.Name = "tbxPDIFTOX";
            this.tbxPDIFTOX.Size = new System.Drawing.Size(83, 23);
            this.tbxPDIFTOX.TabIndex = 1;
            this.tbxPDIFTOX.Text = "12";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(51, 20);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(524, 23);
            this.label22.TabIndex = 0;
            this.label22.Text = "Apparent Diffusion Rate due to Particle Mixing (m²/s):";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.tbxDIFTOX);
            this.groupBox8.Controls.Add(this.label8);
            this.groupBox8.Controls.Add(this.tbxDIFTOXS);
            this.groupBox8.Controls.Add(this.label20);
            this.groupBox8.Location = new System.Drawing.Point(16, 13);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(801, 84);
            this.groupBox8.TabIndex = 2;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Porewater Diffusion Rates";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(51, 51);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(524, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "Porewater Diffusion Rate Between Sediment Layers (m²/s):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxDIFTOXS
            // 
            this.tbxDIFTOXS.Location = new System.Drawing.Point(576, 21);
            this.tbxDIFTOXS.Name = "tbxDIFTOXS";
            this.tbxDIFTOXS.Size = new System.Drawing.Size(83, 23);
            this.tbxDIFTOXS.TabIndex = 1;
            this.tbxDIFTOXS.Text = "12";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(51, 21);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(524, 23);
            this.label20.TabIndex = 0;
            this.label20.Text = "Porewater Diffusion Rate at the Sediment-Water Column Interface (m²/s):";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.grbVol_Limits);
            this.tabPage6.Controls.Add(this.grbBiodegradation);
            this.tabPage6.Controls.Add(this.grbVolatilization);
            this.tabPage6.Controls.Add(this.grbBulk_Decay);
            this.tabPage6.Location = new System.Drawing.Point(4, 24);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage6.Size = new System.Drawing.Size(881, 439);
            this.tabPage6.TabIndex = 3;
            this.tabPage6.Text = "Transport Options && Loss Terms";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // grbVol_Limits
            // 
            this.grbVol_Limits.Controls.Add(this.txtWCLimit);
            this.grbVol_Limits.Controls.Add(this.label51);
            this.grbVol_Limits.Location = new System.Drawing.Point(17, 10);
            this.grbVol_Limits.Margin = new System.Windows.Forms.Padding(4);
            this.grbVol_Limits.Name = "grbVol_Limits";
            this.grbVol_Limits.Padding = new System.Windows.Forms.Padding(4);
            this.grbVol_Limits.Size = new System.Drawing.Size(845, 55);
            this.grbVol_Limits.TabIndex = 6;
            this.grbVol_Limits.TabStop = false;
            this.grbVol_Limits.Text = "Water Column Transport Options";
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(534, 19);
            this.label51.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(209, 23);
            this.label51.TabIndex = 9;
            this.label51.Text = "Transport Threshold (ug/L):";
            this.label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbBiodegradation
            // 
            this.grbBiodegradation.Controls.Add(this.chkUseBio);
            this.grbBiodegradation.Controls.Add(this.textBox21);
            this.grbBiodegradation.Controls.Add(this.textBox22);
            this.grbBiodegradation.Controls.Add(this.label36);
            this.grbBiodegradation.Controls.Add(this.textBox23);
            this.grbBiodegradation.Controls.Add(this.textBox24);
            this.grbBiodegradation.Controls.Add(this.label37);
            this.grbBiodegradation.Controls.Add(this.textBox25);
            this.grbBiodegradation.Controls.Add(this.label38);
            this.grbBiodegradation.Controls.Add(this.label39);
            this.grbBiodegradation.Controls.Add(this.label40);
            this.grbBiodegradation.Controls.Add(this.textBox26);
            this.grbBiodegradation.Controls.Add(this.textBox27);
            this.grbBiodegradation.Controls.Add(this.label41);
            this.grbBiodegradation.Controls.Add(this.label42);
            this.grbBiodegradation.Location = new System.Drawing.Point(17, 165);
            this.grbBiodegradation.Name = "grbBiodegradation";
            this.grbBiodegradation.Size = new System.Drawing.Size(845, 139);
            this.grbBiodegradation.TabIndex = 1;
            this.grbBiodegradation.TabStop = false;
            this.grbBiodegradation.Text = "Biodegradation";
            // 
            // chkUseBio
            // 
            this.chkUseBio.AutoSize = true;
            this.chkUseBio.Location = new System.Drawing.Point(11, 26);
            this.chkUseBio.Name = "chkUseBio";
            this.chkUseBio.Size = new System.Drawing.Size(45, 19);
            this.chkUseBio.TabIndex = 11;
            this.chkUseBio.Text = "Use";
            this.chkUseBio.UseVisualStyleBackColor = true;
            this.chkUseBio.CheckedChanged += new System.EventHandler(this.chkUseBio_CheckedChanged);
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(452, 105);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(291, 23);
            this.label36.TabIndex = 9;
            this.label36.Text = "Sediment Bed Reference Temperature (°C):";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(473, 51);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(270, 23);
            this.label37.TabIndex = 9;
            this.label37.Text = "Maximum Depth of Decay in Bed (m):";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox25
            // 
            this.textBox25.Enabled = false;
            this.textBox25.Location = new System.Drawing.Point(747, 24);
            this.textBox25.Name = "textBox25";
            this.textBox25.Size = new System.Drawing.Size(76, 23);
            this.textBox25.TabIndex = 13;
            this.textBox25.Tag = "16";
            this.textBox25.Text = "13";
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(473, 78);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(270, 23);
            this.label38.TabIndex = 9;
            this.label38.Text = "Sediment Bed Temperature Q10:";
            this.label38.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(61, 105);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(312, 23);
            this.label39.TabIndex = 9;
            this.label39.Text = "Water Column Reference Temperature (°C):";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(473, 24);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(270, 23);
            this.label40.TabIndex = 9;
            this.label40.Text = "Sediment Bed Decay Rate (1/s):";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox27
            // 
            this.textBox27.Enabled = false;
            this.textBox27.Location = new System.Drawing.Point(376, 24);
            this.textBox27.Name = "textBox27";
            this.textBox27.Size = new System.Drawing.Size(76, 23);
            this.textBox27.TabIndex = 12;
            this.textBox27.Tag = "17";
            this.textBox27.Text = "12";
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(86, 78);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(287, 23);
            this.label41.TabIndex = 9;
            this.label41.Text = "Water Column Temperature Q10:";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(83, 24);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(291, 23);
            this.label42.TabIndex = 9;
            this.label42.Text = "Water Column Decay Rate (1/s):";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbVolatilization
            // 
            this.grbVolatilization.Controls.Add(this.cbxVolatile);
            this.grbVolatilization.Controls.Add(this.textBox28);
            this.grbVolatilization.Controls.Add(this.label43);
            this.grbVolatilization.Controls.Add(this.textBox29);
            this.grbVolatilization.Controls.Add(this.label44);
            this.grbVolatilization.Controls.Add(this.textBox30);
            this.grbVolatilization.Controls.Add(this.label45);
            this.grbVolatilization.Controls.Add(this.textBox31);
            this.grbVolatilization.Controls.Add(this.label46);
            this.grbVolatilization.Controls.Add(this.textBox32);
            this.grbVolatilization.Controls.Add(this.label47);
            this.grbVolatilization.Location = new System.Drawing.Point(17, 314);
            this.grbVolatilization.Name = "grbVolatilization";
            this.grbVolatilization.Size = new System.Drawing.Size(845, 113);
            this.grbVolatilization.TabIndex = 3;
            this.grbVolatilization.TabStop = false;
            this.grbVolatilization.Text = "Volatilization";
            // 
            // textBox28
            // 
            this.textBox28.Enabled = false;
            this.textBox28.Location = new System.Drawing.Point(747, 51);
            this.textBox28.Name = "textBox28";
            this.textBox28.Size = new System.Drawing.Size(76, 23);
            this.textBox28.TabIndex = 14;
            this.textBox28.Tag = "25";
            this.textBox28.Text = "14";
            // 
            // label43
            // 
            this.label43.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label43.Location = new System.Drawing.Point(472, 49);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(271, 23);
            this.label43.TabIndex = 9;
            this.label43.Text = "Atmospheric Concentration (μg/L):";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label44
            // 
            this.label44.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label44.Location = new System.Drawing.Point(473, 74);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(270, 23);
            this.label44.TabIndex = 9;
            this.label44.Text = "Multiplier:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label45
            // 
            this.label45.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label45.Location = new System.Drawing.Point(473, 23);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(270, 23);
            this.label45.TabIndex = 9;
            this.label45.Text = "Henry\'s Constant (atm*m^3/mole):";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox31
            // 
            this.textBox31.Enabled = false;
            this.textBox31.Location = new System.Drawing.Point(380, 23);
            this.textBox31.Name = "textBox31";
            this.textBox31.Size = new System.Drawing.Size(76, 23);
            this.textBox31.TabIndex = 13;
            this.textBox31.Tag = "23";
            this.textBox31.Text = "13";
            // 
            // label46
            // 
            this.label46.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label46.Location = new System.Drawing.Point(185, 23);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(192, 23);
            this.label46.TabIndex = 9;
            this.label46.Text = "Molecular Weight (g/mole):";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label47
            // 
            this.label47.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label47.Location = new System.Drawing.Point(138, 49);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(240, 23);
            this.label47.TabIndex = 9;
            this.label47.Text = "Temperature Adjustment Coefficient:";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbBulk_Decay
            // 
            this.grbBulk_Decay.Controls.Add(this.chkUseBulk);
            this.grbBulk_Decay.Controls.Add(this.textBox33);
            this.grbBulk_Decay.Controls.Add(this.label48);
            this.grbBulk_Decay.Controls.Add(this.textBox34);
            this.grbBulk_Decay.Controls.Add(this.label49);
            this.grbBulk_Decay.Controls.Add(this.textBox35);
            this.grbBulk_Decay.Controls.Add(this.label50);
            this.grbBulk_Decay.Location = new System.Drawing.Point(17, 72);
            this.grbBulk_Decay.Name = "grbBulk_Decay";
            this.grbBulk_Decay.Size = new System.Drawing.Size(845, 81);
            this.grbBulk_Decay.TabIndex = 0;
            this.grbBulk_Decay.TabStop = false;
            this.grbBulk_Decay.Text = "Bulk Decay";
            // 
            // chkUseBulk
            // 
            this.chkUseBulk.AutoSize = true;
            this.chkUseBulk.Location = new System.Drawing.Point(11, 22);
            this.chkUseBulk.Name = "chkUseBulk";
            this.chkUseBulk.Size = new System.Drawing.Size(45, 19);
            this.chkUseBulk.TabIndex = 11;
            this.chkUseBulk.Text = "Use";
            this.chkUseBulk.UseVisualStyleBackColor = true;
            this.chkUseBulk.CheckedChanged += new System.EventHandler(this.chkUseBulk_CheckedChanged);
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(473, 47);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(270, 23);
            this.label48.TabIndex = 9;
            this.label48.Text = "Maximum Depth of Decay in Bed (m):";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox34
            // 
            this.textBox34.Enabled = false;
            this.textBox34.Location = new System.Drawing.Point(747, 20);
            this.textBox34.Name = "textBox34";
            this.textBox34.Size = new System.Drawing.Size(76, 23);
            this.textBox34.TabIndex = 13;
            this.textBox34.Tag = "13";
            this.textBox34.Text = "13";
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(473, 20);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(270, 23);
            this.label49.TabIndex = 9;
            this.label49.Text = "Sediment Bed Decay Rate (1/s):";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox35
            // 
            this.textBox35.Enabled = false;
            this.textBox35.Location = new System.Drawing.Point(375, 20);
            this.textBox35.Name = "textBox35";
            this.textBox35.Size = new System.Drawing.Size(76, 23);
            this.textBox35.TabIndex = 12;
            this.textBox35.Tag = "12";
            this.textBox35.Text = "12";
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(79, 20);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(294, 23);
            this.label50.TabIndex = 9;
            this.label50.Text = "Water Column Decay Rate (1/s):";
            this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnToxDelete);
            this.panel2.Controls.Add(this.btnToxCopy);
            this.panel2.Controls.Add(this.btnToxAdd);
            this.panel2.Controls.Add(this.btnAll);
            this.panel2.Controls.Add(this.cbxToxic);
            this.panel2.Controls.Add(this.tbxToxic);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(9, 9);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(889, 36);
            this.panel2.TabIndex = 51;
            // 
            // cbxToxic
            // 
            this.cbxToxic.FormattingEnabled = true;
            this.cbxToxic.Items.AddRange(new object[] {
            "Constant/Manual",
            "van Rijn",
            "Engelund-Hansen",
            "Wu, Wang & Jia"});
            this.cbxToxic.Location = new System.Drawing.Point(93, 7);
            this.cbxToxic.Name = "cbxToxic";
            this.cbxToxic.Size = new System.Drawing.Size(284, 23);
            this.cbxToxic.TabIndex = 3;
            this.cbxToxic.SelectedIndexChanged += new System.EventHandler(this.cbxToxic_SelectedIndexChanged);
            this.cbxToxic.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbxToxic_KeyDown);
            // 
            // tbxToxic
            // 
            this.tbxToxic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tbxToxic.Location = new System.Drawing.Point(385, 7);
            this.tbxToxic.Name = "tbxToxic";
            this.tbxToxic.ReadOnly = true;
            this.tbxToxic.Size = new System.Drawing.Size(27, 23);
            this.tbxToxic.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(2, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 23);
            this.label5.TabIndex = 2;
            this.label5.Text = "Contaminant:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // errSed
            // 
            this.errSed.ContainerControl = this;
            // 
            // frmToxicInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(918, 699);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmToxicInput";
            this.Tag = "240222357";
            this.Text = "Water Column and Sediment Bed Contaminant Properties";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmToxicInput_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmToxicInput_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grbDOCwc.ResumeLayout(false);
            this.grbDOCwc.PerformLayout();
            this.grbParICB.ResumeLayout(false);
            this.grbParICB.PerformLayout();
            this.grbParICWC.ResumeLayout(false);
            this.grbParICWC.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.tabControlSedimentInput.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.grbPOCbed.ResumeLayout(false);
            this.grbPOCbed.PerformLayout();
            this.grbPOCwc.ResumeLayout(false);
            this.grbPOCwc.PerformLayout();
            this.grbDOCbed.ResumeLayout(false);
            this.grbDOCbed.PerformLayout();
            this.grbTemperature.ResumeLayout(false);
            this.grbTemperature.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.grbSorption.ResumeLayout(false);
            this.grbSorption.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvToxic_0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvToxic_1)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grbBedSpec.ResumeLayout(false);
            this.grbBedSpec.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.grbVol_Limits.ResumeLayout(false);
            this.grbVol_Limits.PerformLayout();
            this.grbBiodegradation.ResumeLayout(false);
            this.grbBiodegradation.PerformLayout();
            this.grbVolatilization.ResumeLayout(false);
            this.grbVolatilization.PerformLayout();
            this.grbBulk_Decay.ResumeLayout(false);
            this.grbBulk_Decay.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
