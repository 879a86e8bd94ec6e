using System.Drawing;
using System.Windows.Forms;

#pragma warning disable CA1416

namespace EVRALIX.EE;

partial class frmRun
{
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRun));
        tpEFDCRun = new TabControl();
        tbGeneral = new TabPage();
        grbEXE = new GroupBox();
        txtExecutable = new TextBox();
        btnBrowse = new Button();
        grbGeneral = new GroupBox();
        chkBypassQC = new CheckBox();
        chkNoPause = new CheckBox();
        grbRunStatus = new GroupBox();
        cbxClass = new ComboBox();
        cbxParam = new ComboBox();
        label21 = new Label();
        txtShowL = new TextBox();
        txtInterval = new TextBox();
        txtShowI = new TextBox();
        label7 = new Label();
        label22 = new Label();
        label4 = new Label();
        txtLogType = new TextBox();
        txtShowJ = new TextBox();
        lblClass = new Label();
        label5 = new Label();
        label6 = new Label();
        label8 = new Label();
        grbEE_Linkage = new GroupBox();
        chkEEArrays = new CheckBox();
        txtFreq = new TextBox();
        chkOverwrite = new CheckBox();
        label9 = new Label();
        chkAutoGen = new CheckBox();
        grbProjectTitle = new GroupBox();
        txtProjectTitle = new TextBox();
        grbRunTitle = new GroupBox();
        txtRunTitle = new TextBox();
        grbHybridOptions = new GroupBox();
        txtCores = new TextBox();
        label27 = new Label();
        grbMPI = new GroupBox();
        lblSumJC = new Label();
        lblSumIC = new Label();
        cbxDecomp = new ComboBox();
        nudNY = new NumericUpDown();
        nudNX = new NumericUpDown();
        nudDomains = new NumericUpDown();
        btnLORP = new Button();
        label26 = new Label();
        lblNY = new Label();
        txtSubJ = new TextBox();
        txtSubI = new TextBox();
        label10 = new Label();
        lblNX = new Label();
        grbCores = new GroupBox();
        lblKMP_Offset = new Label();
        txtKMP_Offset = new TextBox();
        label3 = new Label();
        lblLogicalProcessors = new Label();
        txtPhysicalCores = new TextBox();
        txtMaxOMP = new TextBox();
        nudOMP = new NumericUpDown();
        label1 = new Label();
        chkUseMPI = new CheckBox();
        tpModelTiming = new TabPage();
        grbTiming = new GroupBox();
        label14 = new Label();
        txtTimeStep = new TextBox();
        label15 = new Label();
        txtTREF = new TextBox();
        label16 = new Label();
        txtNTC = new TextBox();
        label17 = new Label();
        txtTBEGIN = new TextBox();
        grbDynamic3TL = new GroupBox();
        label29 = new Label();
        txtVaryInc = new TextBox();
        label30 = new Label();
        txtThreshold = new TextBox();
        grbDynamic2TL = new GroupBox();
        label19 = new Label();
        txtMaxStep = new TextBox();
        label18 = new Label();
        txtGrowthStep = new TextBox();
        label11 = new Label();
        txtDTSSDHDT = new TextBox();
        label12 = new Label();
        txtRampupLoop = new TextBox();
        label13 = new Label();
        txtDTSSFAC = new TextBox();
        tbDiagonostics = new TabPage();
        groupBox6 = new GroupBox();
        chkAllTimeSeriesForTiming = new CheckBox();
        groupBox7 = new GroupBox();
        txtSteps = new TextBox();
        label20 = new Label();
        ChkBalance = new CheckBox();
        groupBox5 = new GroupBox();
        ChkNegativeDepthCourant = new CheckBox();
        ChkWriteLog = new CheckBox();
        chkEnableDiagnostics = new CheckBox();
        tbQACheck = new TabPage();
        lstRunLogs = new ListBox();
        btnMPI = new Button();
        btnRun = new Button();
        btnClose = new Button();
        panel1 = new Panel();
        toolTipRun = new ToolTip(components);
        panel2 = new Panel();
        tpEFDCRun.SuspendLayout();
        tbGeneral.SuspendLayout();
        grbEXE.SuspendLayout();
        grbGeneral.SuspendLayout();
        grbRunStatus.SuspendLayout();
        grbEE_Linkage.SuspendLayout();
        grbProjectTitle.SuspendLayout();
        grbRunTitle.SuspendLayout();
        grbHybridOptions.SuspendLayout();
        grbMPI.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)nudNY).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudNX).BeginInit();
        ((System.ComponentModel.ISupportInitialize)nudDomains).BeginInit();
        grbCores.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)nudOMP).BeginInit();
        tpModelTiming.SuspendLayout();
        grbTiming.SuspendLayout();
        grbDynamic3TL.SuspendLayout();
        grbDynamic2TL.SuspendLayout();
        tbDiagonostics.SuspendLayout();
        groupBox6.SuspendLayout();
        groupBox7.SuspendLayout();
        groupBox5.SuspendLayout();
        tbQACheck.SuspendLayout();
        panel1.SuspendLayout();
        panel2.SuspendLayout();
        SuspendLayout();
        // 
        // tpEFDCRun
        // 
        tpEFDCRun.Controls.Add(tbGeneral);
        tpEFDCRun.Controls.Add(tpModelTiming);
        tpEFDCRun.Controls.Add(tbDiagonostics);
        tpEFDCRun.Controls.Add(tbQACheck);
        tpEFDCRun.Dock = DockStyle.Fill;
        tpEFDCRun.Location = new Point(0, 0);
        tpEFDCRun.Margin = new Padding(4, 3, 4, 3);
        tpEFDCRun.Name = "tpEFDCRun";
        tpEFDCRun.SelectedIndex = 0;
        tpEFDCRun.Size = new Size(778, 705);
        tpEFDCRun.TabIndex = 0;
        // 
        // tbGeneral
        // 
        tbGeneral.BorderStyle = BorderStyle.FixedSingle;
        tbGeneral.CausesValidation = false;
        tbGeneral.Controls.Add(grbEXE);
        tbGeneral.Controls.Add(grbGeneral);
        tbGeneral.Controls.Add(grbProjectTitle);
        tbGeneral.Controls.Add(grbRunTitle);
        tbGeneral.Controls.Add(grbHybridOptions);
        tbGeneral.ForeColor = SystemColors.Desktop;
        tbGeneral.Location = new Point(4, 24);
        tbGeneral.Margin = new Padding(4, 3, 4, 3);
        tbGeneral.Name = "tbGeneral";
        tbGeneral.Padding = new Padding(4, 3, 4, 3);
        tbGeneral.Size = new Size(770, 677);
        tbGeneral.TabIndex = 0;
        tbGeneral.Text = "General";
        tbGeneral.UseVisualStyleBackColor = true;
        // 
        // grbEXE
        // 
        grbEXE.Controls.Add(txtExecutable);
        grbEXE.Controls.Add(btnBrowse);
        grbEXE.Location = new Point(12, 390);
        grbEXE.Margin = new Padding(6, 6, 3, 3);
        grbEXE.Name = "grbEXE";
        grbEXE.Size = new Size(749, 49);
        grbEXE.TabIndex = 117;
        grbEXE.TabStop = false;
        grbEXE.Text = "EFDC+ Executable to Use";
        // 
        // txtExecutable
        // 
        txtExecutable.Enabled = false;
        txtExecutable.Font = new Font("Arial", 8.25f, FontStyle.Bold);
        txtExecutable.Location = new Point(13, 19);
        txtExecutable.Margin = new Padding(4, 3, 4, 3);
        txtExecutable.Name = "txtExecutable";
        txtExecutable.Size = new Size(670, 20);
        txtExecutable.TabIndex = 108;
        // 
        // btnBrowse
        // 
        btnBrowse.Location = new Point(704, 15);
        btnBrowse.Margin = new Padding(4, 3, 4, 3);
        btnBrowse.Name = "btnBrowse";
        btnBrowse.Size = new Size(29, 27);
        btnBrowse.TabIndex = 109;
        btnBrowse.Text = "...";
        btnBrowse.UseVisualStyleBackColor = true;
        btnBrowse.Click += btnBrowse_Click;
        // 
        // grbGeneral
        // 
        grbGeneral.Controls.Add(chkBypassQC);
        grbGeneral.Controls.Add(chkNoPause);
        grbGeneral.Controls.Add(grbRunStatus);
        grbGeneral.Controls.Add(label8);
        grbGeneral.Controls.Add(grbEE_Linkage);
        grbGeneral.Location = new Point(12, 445);
        grbGeneral.Margin = new Padding(6, 6, 3, 3);
        grbGeneral.Name = "grbGeneral";
        grbGeneral.Size = new Size(749, 220);
        grbGeneral.TabIndex = 116;
        grbGeneral.TabStop = false;
        grbGeneral.Text = "General Run Time Options";
        // 
        // chkBypassQC
        // 
        chkBypassQC.AutoSize = true;
        chkBypassQC.CheckAlign = ContentAlignment.MiddleRight;
        chkBypassQC.Location = new Point(481, 195);
        chkBypassQC.Margin = new Padding(2);
        chkBypassQC.Name = "chkBypassQC";
        chkBypassQC.Size = new Size(252, 19);
        chkBypassQC.TabIndex = 108;
        chkBypassQC.Text = "Bypass input data QC checks (debug only):";
        chkBypassQC.UseVisualStyleBackColor = true;
        // 
        // chkNoPause
        // 
        chkNoPause.AutoSize = true;
        chkNoPause.Location = new Point(20, 195);
        chkNoPause.Margin = new Padding(4, 3, 4, 3);
        chkNoPause.Name = "chkNoPause";
        chkNoPause.Size = new Size(227, 19);
        chkNoPause.TabIndex = 104;
        chkNoPause.Text = "Do not pause when the run completes";
        chkNoPause.UseVisualStyleBackColor = true;
        // 
        // grbRunStatus
        // 
        grbRunStatus.Controls.Add(cbxClass);
        grbRunStatus.Controls.Add(cbxParam);
        grbRunStatus.Controls.Add(label21);
        grbRunStatus.Controls.Add(txtShowL);
        grbRunStatus.Controls.Add(txtInterval);
        grbRunStatus.Controls.Add(txtShowI);
        grbRunStatus.Controls.Add(label7);
        grbRunStatus.Controls.Add(label22);
        grbRunStatus.Controls.Add(label4);
        grbRunStatus.Controls.Add(txtLogType);
        grbRunStatus.Controls.Add(txtShowJ);
        grbRunStatus.Controls.Add(lblClass);
        grbRunStatus.Controls.Add(label5);
        grbRunStatus.Controls.Add(label6);
        grbRunStatus.Location = new Point(15, 23);
        grbRunStatus.Margin = new Padding(4, 3, 4, 3);
        grbRunStatus.Name = "grbRunStatus";
        grbRunStatus.Padding = new Padding(4, 3, 4, 3);
        grbRunStatus.Size = new Size(725, 80);
        grbRunStatus.TabIndex = 102;
        grbRunStatus.TabStop = false;
        grbRunStatus.Text = "Run Time Status";
        // 
        // cbxClass
        // 
        cbxClass.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxClass.FormattingEnabled = true;
        cbxClass.Items.AddRange(new object[]
        {
            "TSS", "Salinity", "Temperature", "Dye", "Chemical Fate and Transport", "Cohesives", "Non-Cohesives",
            "Water Quality"
        });
        cbxClass.Location = new Point(472, 21);
        cbxClass.Margin = new Padding(4, 3, 4, 3);
        cbxClass.Name = "cbxClass";
        cbxClass.Size = new Size(195, 23);
        cbxClass.TabIndex = 14;
        // 
        // cbxParam
        // 
        cbxParam.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxParam.FormattingEnabled = true;
        cbxParam.Location = new Point(169, 21);
        cbxParam.Margin = new Padding(4, 3, 4, 3);
        cbxParam.Name = "cbxParam";
        cbxParam.Size = new Size(216, 23);
        cbxParam.TabIndex = 12;
        // 
        // label21
        // 
        label21.Location = new Point(104, 52);
        label21.Margin = new Padding(4, 0, 4, 0);
        label21.Name = "label21";
        label21.Size = new Size(27, 22);
        label21.TabIndex = 17;
        label21.Text = "I:";
        label21.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtShowL
        // 
        txtShowL.Location = new Point(41, 51);
        txtShowL.Margin = new Padding(4, 3, 4, 3);
        txtShowL.Name = "txtShowL";
        txtShowL.Size = new Size(56, 23);
        txtShowL.TabIndex = 16;
        // 
        // txtInterval
        // 
        txtInterval.Location = new Point(601, 51);
        txtInterval.Margin = new Padding(4, 3, 4, 3);
        txtInterval.Name = "txtInterval";
        txtInterval.Size = new Size(67, 23);
        txtInterval.TabIndex = 24;
        txtInterval.Text = "50";
        // 
        // txtShowI
        // 
        txtShowI.Location = new Point(134, 51);
        txtShowI.Margin = new Padding(4, 3, 4, 3);
        txtShowI.Name = "txtShowI";
        txtShowI.Size = new Size(46, 23);
        txtShowI.TabIndex = 18;
        // 
        // label7
        // 
        label7.Location = new Point(432, 52);
        label7.Margin = new Padding(4, 0, 4, 0);
        label7.Name = "label7";
        label7.Size = new Size(169, 22);
        label7.TabIndex = 23;
        label7.Text = "Print Interval:";
        label7.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label22
        // 
        label22.Location = new Point(261, 52);
        label22.Margin = new Padding(4, 0, 4, 0);
        label22.Name = "label22";
        label22.Size = new Size(78, 22);
        label22.TabIndex = 21;
        label22.Text = "Log Type:";
        label22.TextAlign = ContentAlignment.MiddleRight;
        label22.Visible = false;
        // 
        // label4
        // 
        label4.Location = new Point(186, 52);
        label4.Margin = new Padding(4, 0, 4, 0);
        label4.Name = "label4";
        label4.Size = new Size(27, 22);
        label4.TabIndex = 19;
        label4.Text = "J:";
        label4.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtLogType
        // 
        txtLogType.Location = new Point(340, 51);
        txtLogType.Margin = new Padding(4, 3, 4, 3);
        txtLogType.Name = "txtLogType";
        txtLogType.ReadOnly = true;
        txtLogType.Size = new Size(46, 23);
        txtLogType.TabIndex = 22;
        txtLogType.Visible = false;
        // 
        // txtShowJ
        // 
        txtShowJ.Location = new Point(215, 51);
        txtShowJ.Margin = new Padding(4, 3, 4, 3);
        txtShowJ.Name = "txtShowJ";
        txtShowJ.Size = new Size(46, 23);
        txtShowJ.TabIndex = 20;
        // 
        // lblClass
        // 
        lblClass.Location = new Point(404, 22);
        lblClass.Margin = new Padding(4, 0, 4, 0);
        lblClass.Name = "lblClass";
        lblClass.Size = new Size(62, 21);
        lblClass.TabIndex = 13;
        lblClass.Text = "Class:";
        lblClass.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label5
        // 
        label5.Location = new Point(8, 52);
        label5.Margin = new Padding(4, 0, 4, 0);
        label5.Name = "label5";
        label5.Size = new Size(29, 22);
        label5.TabIndex = 15;
        label5.Text = "L:";
        label5.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label6
        // 
        label6.Location = new Point(14, 22);
        label6.Margin = new Padding(4, 0, 4, 0);
        label6.Name = "label6";
        label6.Size = new Size(148, 21);
        label6.TabIndex = 11;
        label6.Text = "Display Parameter:";
        label6.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label8
        // 
        label8.Location = new Point(153, 259);
        label8.Margin = new Padding(4, 0, 4, 0);
        label8.Name = "label8";
        label8.Size = new Size(93, 20);
        label8.TabIndex = 105;
        label8.TextAlign = ContentAlignment.MiddleRight;
        // 
        // grbEE_Linkage
        // 
        grbEE_Linkage.Controls.Add(chkEEArrays);
        grbEE_Linkage.Controls.Add(txtFreq);
        grbEE_Linkage.Controls.Add(chkOverwrite);
        grbEE_Linkage.Controls.Add(label9);
        grbEE_Linkage.Controls.Add(chkAutoGen);
        grbEE_Linkage.Location = new Point(15, 109);
        grbEE_Linkage.Margin = new Padding(2);
        grbEE_Linkage.Name = "grbEE_Linkage";
        grbEE_Linkage.Padding = new Padding(2);
        grbEE_Linkage.Size = new Size(725, 77);
        grbEE_Linkage.TabIndex = 103;
        grbEE_Linkage.TabStop = false;
        grbEE_Linkage.Text = "EFDC+ Explorer Post Processing && Linkage";
        // 
        // chkEEArrays
        // 
        chkEEArrays.AutoSize = true;
        chkEEArrays.Location = new Point(364, 51);
        chkEEArrays.Margin = new Padding(4, 3, 4, 3);
        chkEEArrays.Name = "chkEEArrays";
        chkEEArrays.Size = new Size(246, 19);
        chkEEArrays.TabIndex = 29;
        chkEEArrays.Text = "Write EE_Arrays.out Linkage file (optional)";
        chkEEArrays.UseVisualStyleBackColor = true;
        chkEEArrays.Visible = false;
        // 
        // txtFreq
        // 
        txtFreq.Location = new Point(204, 23);
        txtFreq.Margin = new Padding(4, 3, 4, 3);
        txtFreq.Name = "txtFreq";
        txtFreq.Size = new Size(54, 23);
        txtFreq.TabIndex = 27;
        txtFreq.Text = "50";
        // 
        // chkOverwrite
        // 
        chkOverwrite.AutoSize = true;
        chkOverwrite.Location = new Point(32, 51);
        chkOverwrite.Margin = new Padding(4, 3, 4, 3);
        chkOverwrite.Name = "chkOverwrite";
        chkOverwrite.Size = new Size(227, 19);
        chkOverwrite.TabIndex = 32;
        chkOverwrite.Text = "Overwrite the existing model outputs?";
        chkOverwrite.UseVisualStyleBackColor = true;
        // 
        // label9
        // 
        label9.Location = new Point(8, 24);
        label9.Margin = new Padding(4, 0, 4, 0);
        label9.Name = "label9";
        label9.Size = new Size(189, 21);
        label9.TabIndex = 26;
        label9.Text = "Output Interval (minutes):";
        label9.TextAlign = ContentAlignment.MiddleRight;
        // 
        // chkAutoGen
        // 
        chkAutoGen.AutoSize = true;
        chkAutoGen.Location = new Point(364, 23);
        chkAutoGen.Margin = new Padding(4, 3, 4, 3);
        chkAutoGen.Name = "chkAutoGen";
        chkAutoGen.Size = new Size(255, 19);
        chkAutoGen.TabIndex = 30;
        chkAutoGen.Text = "Auto-generate Calibration Plots && Statistics";
        chkAutoGen.UseVisualStyleBackColor = true;
        // 
        // grbProjectTitle
        // 
        grbProjectTitle.Controls.Add(txtProjectTitle);
        grbProjectTitle.Location = new Point(10, 6);
        grbProjectTitle.Margin = new Padding(6, 3, 3, 3);
        grbProjectTitle.Name = "grbProjectTitle";
        grbProjectTitle.Size = new Size(322, 50);
        grbProjectTitle.TabIndex = 114;
        grbProjectTitle.TabStop = false;
        grbProjectTitle.Text = "Project Title";
        // 
        // txtProjectTitle
        // 
        txtProjectTitle.Anchor = AnchorStyles.Left;
        txtProjectTitle.Font = new Font("Arial", 8.25f, FontStyle.Bold);
        txtProjectTitle.Location = new Point(11, 19);
        txtProjectTitle.Margin = new Padding(2, 4, 2, 4);
        txtProjectTitle.Name = "txtProjectTitle";
        txtProjectTitle.Size = new Size(299, 20);
        txtProjectTitle.TabIndex = 0;
        // 
        // grbRunTitle
        // 
        grbRunTitle.Controls.Add(txtRunTitle);
        grbRunTitle.Location = new Point(341, 6);
        grbRunTitle.Margin = new Padding(6, 3, 3, 3);
        grbRunTitle.Name = "grbRunTitle";
        grbRunTitle.Size = new Size(418, 50);
        grbRunTitle.TabIndex = 113;
        grbRunTitle.TabStop = false;
        grbRunTitle.Text = "Run Title";
        // 
        // txtRunTitle
        // 
        txtRunTitle.Anchor = AnchorStyles.Left;
        txtRunTitle.Font = new Font("Arial", 8.25f, FontStyle.Bold);
        txtRunTitle.Location = new Point(10, 19);
        txtRunTitle.Margin = new Padding(2, 4, 2, 4);
        txtRunTitle.Name = "txtRunTitle";
        txtRunTitle.Size = new Size(394, 20);
        txtRunTitle.TabIndex = 1;
        // 
        // grbHybridOptions
        // 
        grbHybridOptions.Controls.Add(txtCores);
        grbHybridOptions.Controls.Add(label27);
        grbHybridOptions.Controls.Add(grbMPI);
        grbHybridOptions.Controls.Add(grbCores);
        grbHybridOptions.Controls.Add(chkUseMPI);
        grbHybridOptions.Location = new Point(10, 62);
        grbHybridOptions.Margin = new Padding(6, 6, 3, 3);
        grbHybridOptions.Name = "grbHybridOptions";
        grbHybridOptions.Size = new Size(749, 322);
        grbHybridOptions.TabIndex = 115;
        grbHybridOptions.TabStop = false;
        grbHybridOptions.Text = "Core and Domain Options to Use for this EFDC+ Run";
        // 
        // txtCores
        // 
        txtCores.Location = new Point(672, 22);
        txtCores.Margin = new Padding(4, 3, 4, 3);
        txtCores.Name = "txtCores";
        txtCores.ReadOnly = true;
        txtCores.Size = new Size(55, 23);
        txtCores.TabIndex = 41;
        txtCores.Text = "1";
        // 
        // label27
        // 
        label27.Location = new Point(442, 22);
        label27.Margin = new Padding(4, 0, 4, 0);
        label27.Name = "label27";
        label27.Size = new Size(225, 21);
        label27.TabIndex = 40;
        label27.Text = "Total # Cores Used:";
        label27.TextAlign = ContentAlignment.MiddleRight;
        // 
        // grbMPI
        // 
        grbMPI.Controls.Add(lblSumJC);
        grbMPI.Controls.Add(lblSumIC);
        grbMPI.Controls.Add(cbxDecomp);
        grbMPI.Controls.Add(nudNY);
        grbMPI.Controls.Add(nudNX);
        grbMPI.Controls.Add(nudDomains);
        grbMPI.Controls.Add(btnLORP);
        grbMPI.Controls.Add(label26);
        grbMPI.Controls.Add(lblNY);
        grbMPI.Controls.Add(txtSubJ);
        grbMPI.Controls.Add(txtSubI);
        grbMPI.Controls.Add(label10);
        grbMPI.Controls.Add(lblNX);
        grbMPI.Location = new Point(17, 162);
        grbMPI.Margin = new Padding(2);
        grbMPI.Name = "grbMPI";
        grbMPI.Padding = new Padding(2);
        grbMPI.Size = new Size(725, 151);
        grbMPI.TabIndex = 39;
        grbMPI.TabStop = false;
        grbMPI.Text = "MPI Domain Decomposition Options";
        // 
        // lblSumJC
        // 
        lblSumJC.BorderStyle = BorderStyle.Fixed3D;
        lblSumJC.Location = new Point(671, 113);
        lblSumJC.Margin = new Padding(4, 0, 4, 0);
        lblSumJC.Name = "lblSumJC";
        lblSumJC.Size = new Size(45, 20);
        lblSumJC.TabIndex = 41;
        lblSumJC.Text = "0";
        lblSumJC.TextAlign = ContentAlignment.MiddleRight;
        toolTipRun.SetToolTip(lblSumJC, "Sum of J's along the J direction.  Sum must equal global JC.");
        // 
        // lblSumIC
        // 
        lblSumIC.BorderStyle = BorderStyle.Fixed3D;
        lblSumIC.Location = new Point(671, 83);
        lblSumIC.Margin = new Padding(4, 0, 4, 0);
        lblSumIC.Name = "lblSumIC";
        lblSumIC.Size = new Size(47, 20);
        lblSumIC.TabIndex = 40;
        lblSumIC.Text = "0";
        lblSumIC.TextAlign = ContentAlignment.MiddleRight;
        toolTipRun.SetToolTip(lblSumIC, "Sum of I's along the I direction.  Sum must equal global IC.");
        // 
        // cbxDecomp
        // 
        cbxDecomp.DropDownStyle = ComboBoxStyle.DropDownList;
        cbxDecomp.Enabled = false;
        cbxDecomp.FormattingEnabled = true;
        cbxDecomp.Location = new Point(260, 52);
        cbxDecomp.Margin = new Padding(4, 3, 4, 3);
        cbxDecomp.Name = "cbxDecomp";
        cbxDecomp.Size = new Size(403, 23);
        cbxDecomp.TabIndex = 14;
        cbxDecomp.SelectedIndexChanged += cbxDecomp_SelectedIndexChanged;
        // 
        // nudNY
        // 
        nudNY.Location = new Point(179, 112);
        nudNY.Margin = new Padding(2);
        nudNY.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        nudNY.Name = "nudNY";
        nudNY.Size = new Size(55, 23);
        nudNY.TabIndex = 37;
        nudNY.Tag = "2";
        nudNY.Value = new decimal(new int[] { 1, 0, 0, 0 });
        nudNY.ValueChanged += nudNX_ValueChanged;
        // 
        // nudNX
        // 
        nudNX.Location = new Point(179, 82);
        nudNX.Margin = new Padding(2);
        nudNX.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        nudNX.Name = "nudNX";
        nudNX.Size = new Size(55, 23);
        nudNX.TabIndex = 37;
        nudNX.Tag = "1";
        nudNX.Value = new decimal(new int[] { 1, 0, 0, 0 });
        nudNX.ValueChanged += nudNX_ValueChanged;
        // 
        // nudDomains
        // 
        nudDomains.Location = new Point(179, 21);
        nudDomains.Margin = new Padding(2);
        nudDomains.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
        nudDomains.Name = "nudDomains";
        nudDomains.Size = new Size(55, 23);
        nudDomains.TabIndex = 37;
        nudDomains.Value = new decimal(new int[] { 1, 0, 0, 0 });
        nudDomains.ValueChanged += nudDomains_ValueChanged;
        // 
        // btnLORP
        // 
        btnLORP.Location = new Point(260, 20);
        btnLORP.Margin = new Padding(2);
        btnLORP.Name = "btnLORP";
        btnLORP.Size = new Size(404, 27);
        btnLORP.TabIndex = 36;
        btnLORP.Text = "Run Automatic Domain Decomposition";
        btnLORP.UseVisualStyleBackColor = true;
        btnLORP.Click += btnLORP_Click;
        // 
        // label26
        // 
        label26.Location = new Point(6, 22);
        label26.Margin = new Padding(4, 0, 4, 0);
        label26.Name = "label26";
        label26.Size = new Size(169, 21);
        label26.TabIndex = 26;
        label26.Text = "Total Number of Domains:";
        label26.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblNY
        // 
        lblNY.Location = new Point(1, 112);
        lblNY.Margin = new Padding(4, 0, 4, 0);
        lblNY.Name = "lblNY";
        lblNY.Size = new Size(174, 20);
        lblNY.TabIndex = 26;
        lblNY.Text = "# Subdomains in J Direction:";
        lblNY.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtSubJ
        // 
        txtSubJ.Location = new Point(260, 112);
        txtSubJ.Margin = new Padding(4, 3, 4, 3);
        txtSubJ.Name = "txtSubJ";
        txtSubJ.Size = new Size(403, 23);
        txtSubJ.TabIndex = 27;
        toolTipRun.SetToolTip(txtSubJ, "Sum of sizes must equal the global JC");
        txtSubJ.TextChanged += txtSubJ_TextChanged;
        // 
        // txtSubI
        // 
        txtSubI.Location = new Point(260, 82);
        txtSubI.Margin = new Padding(4, 3, 4, 3);
        txtSubI.Name = "txtSubI";
        txtSubI.Size = new Size(403, 23);
        txtSubI.TabIndex = 27;
        toolTipRun.SetToolTip(txtSubI, "Sum of sizes must equal the global IC");
        txtSubI.TextChanged += txtSubI_TextChanged;
        // 
        // label10
        // 
        label10.Location = new Point(30, 53);
        label10.Margin = new Padding(4, 0, 4, 0);
        label10.Name = "label10";
        label10.Size = new Size(227, 21);
        label10.TabIndex = 26;
        label10.Text = "Domain Decomposition Option:";
        label10.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblNX
        // 
        lblNX.Location = new Point(2, 82);
        lblNX.Margin = new Padding(4, 0, 4, 0);
        lblNX.Name = "lblNX";
        lblNX.Size = new Size(173, 20);
        lblNX.TabIndex = 26;
        lblNX.Text = "# Subdomains in I Direction:";
        lblNX.TextAlign = ContentAlignment.MiddleRight;
        // 
        // grbCores
        // 
        grbCores.Controls.Add(lblKMP_Offset);
        grbCores.Controls.Add(txtKMP_Offset);
        grbCores.Controls.Add(label3);
        grbCores.Controls.Add(lblLogicalProcessors);
        grbCores.Controls.Add(txtPhysicalCores);
        grbCores.Controls.Add(txtMaxOMP);
        grbCores.Controls.Add(nudOMP);
        grbCores.Controls.Add(label1);
        grbCores.Location = new Point(17, 51);
        grbCores.Margin = new Padding(4, 3, 4, 3);
        grbCores.Name = "grbCores";
        grbCores.Padding = new Padding(4, 3, 4, 3);
        grbCores.Size = new Size(725, 74);
        grbCores.TabIndex = 32;
        grbCores.TabStop = false;
        grbCores.Text = "Number of Cores per Domain";
        // 
        // lblKMP_Offset
        // 
        lblKMP_Offset.Location = new Point(559, 20);
        lblKMP_Offset.Margin = new Padding(4, 0, 4, 0);
        lblKMP_Offset.Name = "lblKMP_Offset";
        lblKMP_Offset.Size = new Size(91, 20);
        lblKMP_Offset.TabIndex = 8;
        lblKMP_Offset.Text = "KMP Offset:";
        lblKMP_Offset.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtKMP_Offset
        // 
        txtKMP_Offset.Location = new Point(652, 19);
        txtKMP_Offset.Margin = new Padding(4, 3, 4, 3);
        txtKMP_Offset.Name = "txtKMP_Offset";
        txtKMP_Offset.Size = new Size(56, 23);
        txtKMP_Offset.TabIndex = 9;
        txtKMP_Offset.Text = "0";
        toolTipRun.SetToolTip(txtKMP_Offset,
            "Enter the Core offset for this run.  Usually this should be 0.  Needed if running more than one EFDC_EVRALIX_OMP model at the same time.");
        // 
        // label3
        // 
        label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label3.Location = new Point(14, 18);
        label3.Margin = new Padding(4, 0, 4, 0);
        label3.Name = "label3";
        label3.Size = new Size(161, 20);
        label3.TabIndex = 6;
        label3.Text = "Physical Cores:";
        label3.TextAlign = ContentAlignment.MiddleRight;
        // 
        // lblLogicalProcessors
        // 
        lblLogicalProcessors.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        lblLogicalProcessors.Location = new Point(14, 47);
        lblLogicalProcessors.Margin = new Padding(4, 0, 4, 0);
        lblLogicalProcessors.Name = "lblLogicalProcessors";
        lblLogicalProcessors.Size = new Size(161, 20);
        lblLogicalProcessors.TabIndex = 6;
        lblLogicalProcessors.Text = "Logical Processors:";
        lblLogicalProcessors.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtPhysicalCores
        // 
        txtPhysicalCores.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtPhysicalCores.Location = new Point(179, 20);
        txtPhysicalCores.Margin = new Padding(4, 3, 4, 3);
        txtPhysicalCores.Name = "txtPhysicalCores";
        txtPhysicalCores.ReadOnly = true;
        txtPhysicalCores.Size = new Size(56, 20);
        txtPhysicalCores.TabIndex = 7;
        txtPhysicalCores.TextAlign = HorizontalAlignment.Right;
        toolTipRun.SetToolTip(txtPhysicalCores,
            "The maximum number of physical cores \"threads\" allowed for this computer.");
        // 
        // txtMaxOMP
        // 
        txtMaxOMP.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtMaxOMP.Location = new Point(179, 47);
        txtMaxOMP.Margin = new Padding(4, 3, 4, 3);
        txtMaxOMP.Name = "txtMaxOMP";
        txtMaxOMP.ReadOnly = true;
        txtMaxOMP.Size = new Size(56, 20);
        txtMaxOMP.TabIndex = 7;
        txtMaxOMP.TextAlign = HorizontalAlignment.Right;
        toolTipRun.SetToolTip(txtMaxOMP,
            "The maximum number of logical processor \"threads\" allowed for this computer.");
        // 
        // nudOMP
        // 
        nudOMP.Location = new Point(458, 19);
        nudOMP.Margin = new Padding(4, 3, 4, 3);
        nudOMP.Name = "nudOMP";
        nudOMP.Size = new Size(57, 23);
        nudOMP.TabIndex = 5;
        toolTipRun.SetToolTip(nudOMP, "Enter the number of threads to use for this EFDC_DS run.");
        nudOMP.Value = new decimal(new int[] { 2, 0, 0, 0 });
        nudOMP.ValueChanged += nudOMP_ValueChanged;
        // 
        // label1
        // 
        label1.Location = new Point(283, 20);
        label1.Margin = new Padding(4, 0, 4, 0);
        label1.Name = "label1";
        label1.Size = new Size(172, 20);
        label1.TabIndex = 4;
        label1.Text = "Number of Cores to Use:";
        label1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // chkUseMPI
        // 
        chkUseMPI.AutoSize = true;
        chkUseMPI.CheckAlign = ContentAlignment.MiddleRight;
        chkUseMPI.Checked = true;
        chkUseMPI.CheckState = CheckState.Checked;
        chkUseMPI.Location = new Point(519, 138);
        chkUseMPI.Margin = new Padding(4, 3, 4, 3);
        chkUseMPI.Name = "chkUseMPI";
        chkUseMPI.Size = new Size(206, 19);
        chkUseMPI.TabIndex = 31;
        chkUseMPI.Text = "Use Domain Decomposition (MPI)";
        chkUseMPI.UseVisualStyleBackColor = true;
        chkUseMPI.CheckedChanged += chkUseMPI_CheckedChanged;
        // 
        // tpModelTiming
        // 
        tpModelTiming.Controls.Add(grbTiming);
        tpModelTiming.Controls.Add(grbDynamic3TL);
        tpModelTiming.Controls.Add(grbDynamic2TL);
        tpModelTiming.Location = new Point(4, 24);
        tpModelTiming.Margin = new Padding(4, 3, 4, 3);
        tpModelTiming.Name = "tpModelTiming";
        tpModelTiming.Size = new Size(770, 677);
        tpModelTiming.TabIndex = 5;
        tpModelTiming.Text = "Model Timing";
        tpModelTiming.UseVisualStyleBackColor = true;
        // 
        // grbTiming
        // 
        grbTiming.Controls.Add(label14);
        grbTiming.Controls.Add(txtTimeStep);
        grbTiming.Controls.Add(label15);
        grbTiming.Controls.Add(txtTREF);
        grbTiming.Controls.Add(label16);
        grbTiming.Controls.Add(txtNTC);
        grbTiming.Controls.Add(label17);
        grbTiming.Controls.Add(txtTBEGIN);
        grbTiming.Location = new Point(141, 32);
        grbTiming.Margin = new Padding(4, 3, 4, 3);
        grbTiming.Name = "grbTiming";
        grbTiming.Padding = new Padding(4, 3, 4, 3);
        grbTiming.Size = new Size(419, 160);
        grbTiming.TabIndex = 46;
        grbTiming.TabStop = false;
        grbTiming.Text = "Model Run Timing";
        // 
        // label14
        // 
        label14.Location = new Point(69, 121);
        label14.Margin = new Padding(4, 0, 4, 0);
        label14.Name = "label14";
        label14.Size = new Size(238, 21);
        label14.TabIndex = 50;
        label14.Text = "Time Step (seconds):";
        label14.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtTimeStep
        // 
        txtTimeStep.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtTimeStep.Location = new Point(310, 121);
        txtTimeStep.Margin = new Padding(4, 3, 4, 3);
        txtTimeStep.Name = "txtTimeStep";
        txtTimeStep.Size = new Size(79, 20);
        txtTimeStep.TabIndex = 51;
        txtTimeStep.Text = "1.0";
        txtTimeStep.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtTimeStep, "Time Step, or if AutoSetting is used then minimum time step.");
        // 
        // label15
        // 
        label15.Location = new Point(7, 88);
        label15.Margin = new Padding(4, 0, 4, 0);
        label15.Name = "label15";
        label15.Size = new Size(300, 21);
        label15.TabIndex = 48;
        label15.Text = "Duration of Reference Period (hours):";
        label15.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtTREF
        // 
        txtTREF.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtTREF.Location = new Point(310, 89);
        txtTREF.Margin = new Padding(4, 3, 4, 3);
        txtTREF.Name = "txtTREF";
        txtTREF.Size = new Size(79, 20);
        txtTREF.TabIndex = 49;
        txtTREF.Text = "24";
        txtTREF.TextAlign = HorizontalAlignment.Center;
        // 
        // label16
        // 
        label16.Location = new Point(89, 57);
        label16.Margin = new Padding(4, 0, 4, 0);
        label16.Name = "label16";
        label16.Size = new Size(218, 21);
        label16.TabIndex = 46;
        label16.Text = "Number of Reference Periods:";
        label16.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtNTC
        // 
        txtNTC.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtNTC.Location = new Point(310, 58);
        txtNTC.Margin = new Padding(4, 3, 4, 3);
        txtNTC.Name = "txtNTC";
        txtNTC.Size = new Size(79, 20);
        txtNTC.TabIndex = 47;
        txtNTC.Text = "1";
        txtNTC.TextAlign = HorizontalAlignment.Center;
        // 
        // label17
        // 
        label17.Location = new Point(56, 24);
        label17.Margin = new Padding(4, 0, 4, 0);
        label17.Name = "label17";
        label17.Size = new Size(251, 22);
        label17.TabIndex = 44;
        label17.Text = "Time of Start (days):";
        label17.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtTBEGIN
        // 
        txtTBEGIN.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtTBEGIN.Location = new Point(310, 27);
        txtTBEGIN.Margin = new Padding(4, 3, 4, 3);
        txtTBEGIN.Name = "txtTBEGIN";
        txtTBEGIN.Size = new Size(79, 20);
        txtTBEGIN.TabIndex = 45;
        txtTBEGIN.Text = "0";
        txtTBEGIN.TextAlign = HorizontalAlignment.Center;
        // 
        // grbDynamic3TL
        // 
        grbDynamic3TL.Controls.Add(label29);
        grbDynamic3TL.Controls.Add(txtVaryInc);
        grbDynamic3TL.Controls.Add(label30);
        grbDynamic3TL.Controls.Add(txtThreshold);
        grbDynamic3TL.Location = new Point(141, 408);
        grbDynamic3TL.Margin = new Padding(4, 3, 4, 3);
        grbDynamic3TL.Name = "grbDynamic3TL";
        grbDynamic3TL.Padding = new Padding(4, 3, 4, 3);
        grbDynamic3TL.Size = new Size(419, 95);
        grbDynamic3TL.TabIndex = 45;
        grbDynamic3TL.TabStop = false;
        grbDynamic3TL.Text = "Dynamic Time Step Adjustment Options";
        // 
        // label29
        // 
        label29.Location = new Point(84, 61);
        label29.Margin = new Padding(4, 0, 4, 0);
        label29.Name = "label29";
        label29.Size = new Size(224, 22);
        label29.TabIndex = 47;
        label29.Text = "Time Increment (seconds):";
        label29.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtVaryInc
        // 
        txtVaryInc.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtVaryInc.Location = new Point(310, 62);
        txtVaryInc.Margin = new Padding(4, 3, 4, 3);
        txtVaryInc.Name = "txtVaryInc";
        txtVaryInc.Size = new Size(79, 20);
        txtVaryInc.TabIndex = 48;
        txtVaryInc.Text = "1.0";
        txtVaryInc.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtVaryInc, "Timestep adjustment increment.");
        // 
        // label30
        // 
        label30.Location = new Point(9, 31);
        label30.Margin = new Padding(4, 0, 4, 0);
        label30.Name = "label30";
        label30.Size = new Size(299, 22);
        label30.TabIndex = 45;
        label30.Text = "Adjustment Factor per Time Step Increment (1/s):";
        label30.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtThreshold
        // 
        txtThreshold.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtThreshold.Location = new Point(310, 32);
        txtThreshold.Margin = new Padding(4, 3, 4, 3);
        txtThreshold.Name = "txtThreshold";
        txtThreshold.Size = new Size(79, 20);
        txtThreshold.TabIndex = 46;
        txtThreshold.Text = "0";
        txtThreshold.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtThreshold, "0 for Fixed Time Steps. Threshold based on Inflow/Cell Volume");
        // 
        // grbDynamic2TL
        // 
        grbDynamic2TL.Controls.Add(label19);
        grbDynamic2TL.Controls.Add(txtMaxStep);
        grbDynamic2TL.Controls.Add(label18);
        grbDynamic2TL.Controls.Add(txtGrowthStep);
        grbDynamic2TL.Controls.Add(label11);
        grbDynamic2TL.Controls.Add(txtDTSSDHDT);
        grbDynamic2TL.Controls.Add(label12);
        grbDynamic2TL.Controls.Add(txtRampupLoop);
        grbDynamic2TL.Controls.Add(label13);
        grbDynamic2TL.Controls.Add(txtDTSSFAC);
        grbDynamic2TL.Location = new Point(141, 215);
        grbDynamic2TL.Margin = new Padding(4, 3, 4, 3);
        grbDynamic2TL.Name = "grbDynamic2TL";
        grbDynamic2TL.Padding = new Padding(4, 3, 4, 3);
        grbDynamic2TL.Size = new Size(419, 187);
        grbDynamic2TL.TabIndex = 44;
        grbDynamic2TL.TabStop = false;
        grbDynamic2TL.Text = "Dynamic Time Step Options";
        // 
        // label19
        // 
        label19.Location = new Point(84, 150);
        label19.Margin = new Padding(4, 0, 4, 0);
        label19.Name = "label19";
        label19.Size = new Size(224, 22);
        label19.TabIndex = 53;
        label19.Text = "Maximum Time Step:";
        label19.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtMaxStep
        // 
        txtMaxStep.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtMaxStep.Location = new Point(310, 151);
        txtMaxStep.Margin = new Padding(4, 3, 4, 3);
        txtMaxStep.Name = "txtMaxStep";
        txtMaxStep.Size = new Size(79, 20);
        txtMaxStep.TabIndex = 54;
        txtMaxStep.Text = "0";
        txtMaxStep.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtMaxStep, "Maximum allowed time step.");
        // 
        // label18
        // 
        label18.Location = new Point(84, 119);
        label18.Margin = new Padding(4, 0, 4, 0);
        label18.Name = "label18";
        label18.Size = new Size(224, 22);
        label18.TabIndex = 51;
        label18.Text = "Growth Step:";
        label18.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtGrowthStep
        // 
        txtGrowthStep.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtGrowthStep.Location = new Point(310, 120);
        txtGrowthStep.Margin = new Padding(4, 3, 4, 3);
        txtGrowthStep.Name = "txtGrowthStep";
        txtGrowthStep.Size = new Size(79, 20);
        txtGrowthStep.TabIndex = 52;
        txtGrowthStep.Text = "0";
        txtGrowthStep.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtGrowthStep, "Minimum number of iterations at same DTDYN before increasing DTDYN.");
        // 
        // label11
        // 
        label11.Location = new Point(84, 87);
        label11.Margin = new Padding(4, 0, 4, 0);
        label11.Name = "label11";
        label11.Size = new Size(224, 22);
        label11.TabIndex = 49;
        label11.Text = "Maximum dH/dT:";
        label11.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtDTSSDHDT
        // 
        txtDTSSDHDT.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtDTSSDHDT.Location = new Point(310, 89);
        txtDTSSDHDT.Margin = new Padding(4, 3, 4, 3);
        txtDTSSDHDT.Name = "txtDTSSDHDT";
        txtDTSSDHDT.Size = new Size(79, 20);
        txtDTSSDHDT.TabIndex = 50;
        txtDTSSDHDT.Text = "0";
        txtDTSSDHDT.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtDTSSDHDT,
            "If 0 then EFDC+ ignores this criteria.  If >0 then CALSTEP will use this additional criteria to determine the dynamic time step.");
        // 
        // label12
        // 
        label12.Location = new Point(84, 57);
        label12.Margin = new Padding(4, 0, 4, 0);
        label12.Name = "label12";
        label12.Size = new Size(224, 22);
        label12.TabIndex = 47;
        label12.Text = "# Ramp-up Loops:";
        label12.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtRampupLoop
        // 
        txtRampupLoop.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtRampupLoop.Location = new Point(310, 58);
        txtRampupLoop.Margin = new Padding(4, 3, 4, 3);
        txtRampupLoop.Name = "txtRampupLoop";
        txtRampupLoop.Size = new Size(79, 20);
        txtRampupLoop.TabIndex = 48;
        txtRampupLoop.Text = "1000";
        txtRampupLoop.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtRampupLoop,
            "Number of initial iterations to hold the timestep to a constant during rampup.");
        // 
        // label13
        // 
        label13.Location = new Point(84, 24);
        label13.Margin = new Padding(4, 0, 4, 0);
        label13.Name = "label13";
        label13.Size = new Size(224, 22);
        label13.TabIndex = 45;
        label13.Text = "Safety Factor:";
        label13.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtDTSSFAC
        // 
        txtDTSSFAC.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        txtDTSSFAC.Location = new Point(310, 27);
        txtDTSSFAC.Margin = new Padding(4, 3, 4, 3);
        txtDTSSFAC.Name = "txtDTSSFAC";
        txtDTSSFAC.Size = new Size(79, 20);
        txtDTSSFAC.TabIndex = 46;
        txtDTSSFAC.Text = "0";
        txtDTSSFAC.TextAlign = HorizontalAlignment.Center;
        toolTipRun.SetToolTip(txtDTSSFAC,
            "Set to 0 for Fixed Time Steps.  Multiplier times the momentum limiting DT.");
        // 
        // tbDiagonostics
        // 
        tbDiagonostics.Controls.Add(groupBox6);
        tbDiagonostics.Controls.Add(groupBox7);
        tbDiagonostics.Controls.Add(groupBox5);
        tbDiagonostics.Location = new Point(4, 24);
        tbDiagonostics.Margin = new Padding(2);
        tbDiagonostics.Name = "tbDiagonostics";
        tbDiagonostics.Padding = new Padding(2);
        tbDiagonostics.Size = new Size(770, 677);
        tbDiagonostics.TabIndex = 4;
        tbDiagonostics.Text = "Run Time Diagnostics";
        tbDiagonostics.UseVisualStyleBackColor = true;
        // 
        // groupBox6
        // 
        groupBox6.Controls.Add(chkAllTimeSeriesForTiming);
        groupBox6.Location = new Point(308, 28);
        groupBox6.Margin = new Padding(4, 3, 4, 3);
        groupBox6.Name = "groupBox6";
        groupBox6.Padding = new Padding(4, 3, 4, 3);
        groupBox6.Size = new Size(271, 115);
        groupBox6.TabIndex = 59;
        groupBox6.TabStop = false;
        groupBox6.Text = "Data Quality Checking Options";
        // 
        // chkAllTimeSeriesForTiming
        // 
        chkAllTimeSeriesForTiming.Location = new Point(18, 27);
        chkAllTimeSeriesForTiming.Margin = new Padding(4, 3, 4, 3);
        chkAllTimeSeriesForTiming.Name = "chkAllTimeSeriesForTiming";
        chkAllTimeSeriesForTiming.Size = new Size(231, 20);
        chkAllTimeSeriesForTiming.TabIndex = 60;
        chkAllTimeSeriesForTiming.Text = "Check All Series for Timing";
        toolTipRun.SetToolTip(chkAllTimeSeriesForTiming,
            "EE Run Data Preprocessing - Check all time series, even unused series for sufficient Start/Ending times.");
        chkAllTimeSeriesForTiming.UseVisualStyleBackColor = true;
        // 
        // groupBox7
        // 
        groupBox7.Controls.Add(txtSteps);
        groupBox7.Controls.Add(label20);
        groupBox7.Controls.Add(ChkBalance);
        groupBox7.Location = new Point(14, 180);
        groupBox7.Margin = new Padding(4, 3, 4, 3);
        groupBox7.Name = "groupBox7";
        groupBox7.Padding = new Padding(4, 3, 4, 3);
        groupBox7.Size = new Size(287, 115);
        groupBox7.TabIndex = 61;
        groupBox7.TabStop = false;
        groupBox7.Text = "Mass Balance Reporting Options";
        // 
        // txtSteps
        // 
        txtSteps.Location = new Point(205, 44);
        txtSteps.Margin = new Padding(4, 3, 4, 3);
        txtSteps.Name = "txtSteps";
        txtSteps.Size = new Size(74, 23);
        txtSteps.TabIndex = 64;
        toolTipRun.SetToolTip(txtSteps, "Number of Time Steps Between Output.");
        // 
        // label20
        // 
        label20.Location = new Point(122, 42);
        label20.Margin = new Padding(4, 0, 4, 0);
        label20.Name = "label20";
        label20.Size = new Size(76, 22);
        label20.TabIndex = 63;
        label20.Text = "#Steps:";
        label20.TextAlign = ContentAlignment.MiddleRight;
        // 
        // ChkBalance
        // 
        ChkBalance.AutoSize = true;
        ChkBalance.Location = new Point(18, 44);
        ChkBalance.Margin = new Padding(4, 3, 4, 3);
        ChkBalance.Name = "ChkBalance";
        ChkBalance.Size = new Size(76, 19);
        ChkBalance.TabIndex = 62;
        ChkBalance.Text = "Compute";
        ChkBalance.UseVisualStyleBackColor = true;
        // 
        // groupBox5
        // 
        groupBox5.Controls.Add(ChkNegativeDepthCourant);
        groupBox5.Controls.Add(ChkWriteLog);
        groupBox5.Controls.Add(chkEnableDiagnostics);
        groupBox5.Location = new Point(14, 28);
        groupBox5.Margin = new Padding(4, 3, 4, 3);
        groupBox5.Name = "groupBox5";
        groupBox5.Padding = new Padding(4, 3, 4, 3);
        groupBox5.Size = new Size(287, 115);
        groupBox5.TabIndex = 55;
        groupBox5.TabStop = false;
        groupBox5.Text = "Run Logging Options";
        // 
        // ChkNegativeDepthCourant
        // 
        ChkNegativeDepthCourant.AutoSize = true;
        ChkNegativeDepthCourant.Location = new Point(18, 81);
        ChkNegativeDepthCourant.Margin = new Padding(4, 3, 4, 3);
        ChkNegativeDepthCourant.Name = "ChkNegativeDepthCourant";
        ChkNegativeDepthCourant.Size = new Size(162, 19);
        ChkNegativeDepthCourant.TabIndex = 58;
        ChkNegativeDepthCourant.Text = "Negative Depth / Courant";
        toolTipRun.SetToolTip(ChkNegativeDepthCourant, "Write Negative Depths and Courant Diagnostics");
        ChkNegativeDepthCourant.UseVisualStyleBackColor = true;
        // 
        // ChkWriteLog
        // 
        ChkWriteLog.AutoSize = true;
        ChkWriteLog.Location = new Point(18, 52);
        ChkWriteLog.Margin = new Padding(4, 3, 4, 3);
        ChkWriteLog.Name = "ChkWriteLog";
        ChkWriteLog.Size = new Size(127, 19);
        ChkWriteLog.TabIndex = 57;
        ChkWriteLog.Text = "Write to the log file";
        ChkWriteLog.UseVisualStyleBackColor = true;
        // 
        // chkEnableDiagnostics
        // 
        chkEnableDiagnostics.AutoSize = true;
        chkEnableDiagnostics.Location = new Point(18, 27);
        chkEnableDiagnostics.Margin = new Padding(4, 3, 4, 3);
        chkEnableDiagnostics.Name = "chkEnableDiagnostics";
        chkEnableDiagnostics.Size = new Size(125, 19);
        chkEnableDiagnostics.TabIndex = 56;
        chkEnableDiagnostics.Text = "Enable Diagnostics";
        toolTipRun.SetToolTip(chkEnableDiagnostics, "Global Enable/Disable Switch for EFDC+ Diagnostics Files");
        chkEnableDiagnostics.UseVisualStyleBackColor = true;
        // 
        // tbQACheck
        // 
        tbQACheck.Controls.Add(lstRunLogs);
        tbQACheck.Location = new Point(4, 24);
        tbQACheck.Margin = new Padding(4, 3, 4, 3);
        tbQACheck.Name = "tbQACheck";
        tbQACheck.Padding = new Padding(4, 3, 4, 3);
        tbQACheck.Size = new Size(770, 677);
        tbQACheck.TabIndex = 3;
        tbQACheck.Text = "QA Check";
        tbQACheck.UseVisualStyleBackColor = true;
        // 
        // lstRunLogs
        // 
        lstRunLogs.Dock = DockStyle.Fill;
        lstRunLogs.DrawMode = DrawMode.OwnerDrawVariable;
        lstRunLogs.FormattingEnabled = true;
        lstRunLogs.HorizontalScrollbar = true;
        lstRunLogs.Location = new Point(4, 3);
        lstRunLogs.Margin = new Padding(4, 3, 4, 3);
        lstRunLogs.Name = "lstRunLogs";
        lstRunLogs.Size = new Size(762, 671);
        lstRunLogs.TabIndex = 2;
        lstRunLogs.DrawItem += lstRunLogs_DrawItem;
        lstRunLogs.MeasureItem += lstRunLogs_MeasureItem;
        lstRunLogs.KeyDown += lstRunLogs_KeyDown;
        // 
        // btnMPI
        // 
        btnMPI.Location = new Point(488, 7);
        btnMPI.Margin = new Padding(2);
        btnMPI.Name = "btnMPI";
        btnMPI.Size = new Size(138, 27);
        btnMPI.TabIndex = 10;
        btnMPI.Text = "MPI (old test)";
        btnMPI.UseVisualStyleBackColor = true;
        btnMPI.Visible = false;
        btnMPI.Click += btnMPI_Click;
        // 
        // btnRun
        // 
        btnRun.DialogResult = DialogResult.OK;
        btnRun.Location = new Point(12, 7);
        btnRun.Margin = new Padding(4, 3, 4, 3);
        btnRun.Name = "btnRun";
        btnRun.Size = new Size(357, 27);
        btnRun.TabIndex = 98;
        btnRun.Text = "Run EFDC+";
        btnRun.UseVisualStyleBackColor = true;
        btnRun.Click += btnRun_Click;
        // 
        // btnClose
        // 
        btnClose.Location = new Point(643, 7);
        btnClose.Margin = new Padding(4, 3, 4, 3);
        btnClose.Name = "btnClose";
        btnClose.Size = new Size(105, 27);
        btnClose.TabIndex = 99;
        btnClose.Text = "&Close";
        btnClose.UseVisualStyleBackColor = true;
        btnClose.Click += btnClose_Click;
        // 
        // panel1
        // 
        panel1.Controls.Add(tpEFDCRun);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(0, 0);
        panel1.Margin = new Padding(4, 3, 4, 3);
        panel1.Name = "panel1";
        panel1.Size = new Size(778, 705);
        panel1.TabIndex = 3;
        // 
        // panel2
        // 
        panel2.Controls.Add(btnClose);
        panel2.Controls.Add(btnRun);
        panel2.Controls.Add(btnMPI);
        panel2.Dock = DockStyle.Bottom;
        panel2.Location = new Point(0, 705);
        panel2.Margin = new Padding(4, 3, 4, 3);
        panel2.Name = "panel2";
        panel2.Size = new Size(778, 42);
        panel2.TabIndex = 97;
        // 
        // frmRun
        // 
        AcceptButton = btnRun;
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(778, 747);
        Controls.Add(panel1);
        Controls.Add(panel2);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        HelpButton = true;
        Icon = (Icon)resources.GetObject("$this.Icon");
        Margin = new Padding(4, 3, 4, 3);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmRun";
        StartPosition = FormStartPosition.CenterParent;
        Tag = "246612082";
        Text = "Run Options for EFDC+";
        HelpButtonClicked += frmRun_HelpButtonClicked;
        FormClosing += frmRun_FormClosing;
        Load += frm_Run_Load;
        HelpRequested += frmRun_HelpRequested;
        Validated += frmRun_Validated;
        tpEFDCRun.ResumeLayout(false);
        tbGeneral.ResumeLayout(false);
        grbEXE.ResumeLayout(false);
        grbEXE.PerformLayout();
        grbGeneral.ResumeLayout(false);
        grbGeneral.PerformLayout();
        grbRunStatus.ResumeLayout(false);
        grbRunStatus.PerformLayout();
        grbEE_Linkage.ResumeLayout(false);
        grbEE_Linkage.PerformLayout();
        grbProjectTitle.ResumeLayout(false);
        grbProjectTitle.PerformLayout();
        grbRunTitle.ResumeLayout(false);
        grbRunTitle.PerformLayout();
        grbHybridOptions.ResumeLayout(false);
        grbHybridOptions.PerformLayout();
        grbMPI.ResumeLayout(false);
        grbMPI.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)nudNY).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudNX).EndInit();
        ((System.ComponentModel.ISupportInitialize)nudDomains).EndInit();
        grbCores.ResumeLayout(false);
        grbCores.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)nudOMP).EndInit();
        tpModelTiming.ResumeLayout(false);
        grbTiming.ResumeLayout(false);
        grbTiming.PerformLayout();
        grbDynamic3TL.ResumeLayout(false);
        grbDynamic3TL.PerformLayout();
        grbDynamic2TL.ResumeLayout(false);
        grbDynamic2TL.PerformLayout();
        tbDiagonostics.ResumeLayout(false);
        groupBox6.ResumeLayout(false);
        groupBox7.ResumeLayout(false);
        groupBox7.PerformLayout();
        groupBox5.ResumeLayout(false);
        groupBox5.PerformLayout();
        tbQACheck.ResumeLayout(false);
        panel1.ResumeLayout(false);
        panel2.ResumeLayout(false);
        ResumeLayout(false);
    }

    private TabControl tpEFDCRun;
    private Button btnRun;
    private Button btnClose;
    private TabPage tbQACheck;
    private Panel panel1;
    private ListBox lstRunLogs;
    private TabPage tbDiagonostics;
    private TabPage tpModelTiming;
    private GroupBox grbDynamic2TL;
    private Label label19;
    private TextBox txtMaxStep;
    private Label label18;
    private TextBox txtGrowthStep;
    private Label label11;
    private TextBox txtDTSSDHDT;
    private Label label12;
    private TextBox txtRampupLoop;
    private Label label13;
    private TextBox txtDTSSFAC;
    private GroupBox groupBox6;
    private CheckBox chkAllTimeSeriesForTiming;
    private GroupBox groupBox7;
    private TextBox txtSteps;
    private Label label20;
    private CheckBox ChkBalance;
    private GroupBox groupBox5;
    private CheckBox ChkNegativeDepthCourant;
    private CheckBox ChkWriteLog;
    private CheckBox chkEnableDiagnostics;
    private ToolTip toolTipRun;
    private TabPage tbGeneral;
    private GroupBox groupBox8;
    private TextBox txtRunID;
    private Button btnMPI;
    private Panel panel2;
    private GroupBox grbTiming;
    private Label label14;
    private TextBox txtTimeStep;
    private Label label15;
    private TextBox txtTREF;
    private Label label16;
    private TextBox txtNTC;
    private Label label17;
    private TextBox txtTBEGIN;
    private GroupBox grbDynamic3TL;
    private Label label29;
    private TextBox txtVaryInc;
    private Label label30;
    private TextBox txtThreshold;
    private GroupBox grbProjectTitle;
    private GroupBox grbRunTitle;
    private GroupBox grbHybridOptions;
    private TextBox txtCores;
    private Label label27;
    private GroupBox grbMPI;
    private ComboBox cbxDecomp;
    private NumericUpDown nudNY;
    private NumericUpDown nudNX;
    private NumericUpDown nudDomains;
    private Button btnLORP;
    private Label label26;
    private Label lblNY;
    private TextBox txtSubJ;
    private TextBox txtSubI;
    private Label label10;
    private Label lblNX;
    private GroupBox grbCores;
    private Label lblKMP_Offset;
    private TextBox txtKMP_Offset;
    private Label label3;
    private Label lblLogicalProcessors;
    private TextBox txtPhysicalCores;
    private TextBox txtMaxOMP;
    private NumericUpDown nudOMP;
    private Label label1;
    private CheckBox chkUseMPI;
    private GroupBox grbEXE;
    private TextBox txtExecutable;
    private Button btnBrowse;
    private GroupBox grbGeneral;
    private CheckBox chkBypassQC;
    private CheckBox chkNoPause;
    private GroupBox grbRunStatus;
    private ComboBox cbxClass;
    private ComboBox cbxParam;
    private Label label21;
    private TextBox txtShowL;
    private TextBox txtInterval;
    private TextBox txtShowI;
    private Label label7;
    private Label label22;
    private Label label4;
    private TextBox txtLogType;
    private TextBox txtShowJ;
    private Label lblClass;
    private Label label5;
    private Label label6;
    private Label label8;
    private GroupBox grbEE_Linkage;
    private CheckBox chkEEArrays;
    private TextBox txtFreq;
    private CheckBox chkOverwrite;
    private Label label9;
    private CheckBox chkAutoGen;
    private TextBox txtProjectTitle;
    private TextBox txtRunTitle;
    private Label lblSumJC;
    private Label lblSumIC;
}

#pragma warning restore CA1416
