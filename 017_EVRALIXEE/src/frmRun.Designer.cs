using Sentry;

namespace EVRALIX.EE
{
    partial class frmRun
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
            this.components = new System.ComponentModel.Container();
            this.tpEFDCRun = new System.Windows.Forms.TabControl();
            this.tbGeneral = new System.Windows.Forms.TabPage();
            this.grbEXE = new System.Windows.Forms.GroupBox();
            this.txtExecutable = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.grbGeneral = new System.Windows.Forms.GroupBox();
            this.chkBypassQC = new System.Windows.Forms.CheckBox();
            this.chkNoPause = new System.Windows.Forms.CheckBox();
            this.grbRunStatus = new System.Windows.Forms.GroupBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.cbxParam = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtShowL = new System.Windows.Forms.TextBox();
            this.txtInterval = new System.Windows.Forms.TextBox();
            this.txtShowI = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtLogType = new System.Windows.Forms.TextBox();
            this.txtShowJ = new System.Windows.Forms.TextBox();
            this.lblClass = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.grbEE_Linkage = new System.Windows.Forms.GroupBox();
            this.chkEEArrays = new System.Windows.Forms.CheckBox();
            this.txtFreq = new System.Windows.Forms.TextBox();
            this.chkOverwrite = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.chkAutoGen = new System.Windows.Forms.CheckBox();
            this.grbProjectTitle = new System.Windows.Forms.GroupBox();
            this.txtProjectTitle = new System.Windows.Forms.TextBox();
            this.grbRunTitle = new System.Windows.Forms.GroupBox();
            this.txtRunTitle = new System.Windows.Forms.TextBox();
            this.grbHybridOptions = new System.Windows.Forms.GroupBox();
            this.txtTotalUsedCores = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.grbMPI = new System.Windows.Forms.GroupBox();
            this.lblMethodCaption = new System.Windows.Forms.Label();
            this.lblMethod = new System.Windows.Forms.Label();
            this.lblDomainsCaption = new System.Windows.Forms.Label();
            this.lblDomains = new System.Windows.Forms.Label();
            this.lblLayout = new System.Windows.Forms.Label();
            this.lblWidthICaption = new System.Windows.Forms.Label();
            this.lblWidthI = new System.Windows.Forms.Label();
            this.lblSumIC = new System.Windows.Forms.Label();
            this.lblWidthJCaption = new System.Windows.Forms.Label();
            this.lblWidthJ = new System.Windows.Forms.Label();
            this.lblSumJC = new System.Windows.Forms.Label();
            this.lblCutSummary = new System.Windows.Forms.Label();
            this.lblMpiStatusCaption = new System.Windows.Forms.Label();
            this.lblMpiStatus = new System.Windows.Forms.Label();
            this.btnEditDecomp = new System.Windows.Forms.Button();
            this.grbCores = new System.Windows.Forms.GroupBox();
            this.lblKMP_Offset = new System.Windows.Forms.Label();
            this.txtKMP_Offset = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblLogicalProcessors = new System.Windows.Forms.Label();
            this.txtPhysicalCores = new System.Windows.Forms.TextBox();
            this.txtMaxOMP = new System.Windows.Forms.TextBox();
            this.nudOMP = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chkUseMPI = new System.Windows.Forms.CheckBox();
            this.tpModelTiming = new System.Windows.Forms.TabPage();
            this.grbTiming = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtTimeStep = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtTREF = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtNTC = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtTBEGIN = new System.Windows.Forms.TextBox();
            this.grbDynamic2TL = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtMaxStep = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtGrowthStep = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtDTSSDHDT = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtRampupLoop = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtDTSSFAC = new System.Windows.Forms.TextBox();
            this.chkISDYNSTP = new System.Windows.Forms.CheckBox();
            this.lblMinStep = new System.Windows.Forms.Label();
            this.txtMinStep = new System.Windows.Forms.TextBox();
            this.grbDynamic3TL = new System.Windows.Forms.GroupBox();
            this.chk3TLDYN = new System.Windows.Forms.CheckBox();
            this.lbl3TLMinStep = new System.Windows.Forms.Label();
            this.txt3TLMinStep = new System.Windows.Forms.TextBox();
            this.lbl3TLMaxStep = new System.Windows.Forms.Label();
            this.txt3TLMaxStep = new System.Windows.Forms.TextBox();
            this.lbl3TLSafety = new System.Windows.Forms.Label();
            this.txt3TLSafety = new System.Windows.Forms.TextBox();
            this.lbl3TLDHDT = new System.Windows.Forms.Label();
            this.txt3TLDHDT = new System.Windows.Forms.TextBox();
            this.lbl3TLGrowthStep = new System.Windows.Forms.Label();
            this.txt3TLGrowthStep = new System.Windows.Forms.TextBox();
            this.lbl3TLRampup = new System.Windows.Forms.Label();
            this.txt3TLRampupLoop = new System.Windows.Forms.TextBox();
            this.btnEditTiming = new System.Windows.Forms.Button();
            this.tbDiagonostics = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.chkAllTimeSeriesForTiming = new System.Windows.Forms.CheckBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.txtSteps = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.ChkNegativeDepthCourant = new System.Windows.Forms.CheckBox();
            this.ChkWriteLog = new System.Windows.Forms.CheckBox();
            this.chkEnableDiagnostics = new System.Windows.Forms.CheckBox();
            this.tbQACheck = new System.Windows.Forms.TabPage();
            this.lstRunLogs = new System.Windows.Forms.ListBox();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolTipRun = new System.Windows.Forms.ToolTip(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.tpEFDCRun.SuspendLayout();
            this.tbGeneral.SuspendLayout();
            this.grbEXE.SuspendLayout();
            this.grbGeneral.SuspendLayout();
            this.grbRunStatus.SuspendLayout();
            this.grbEE_Linkage.SuspendLayout();
            this.grbProjectTitle.SuspendLayout();
            this.grbRunTitle.SuspendLayout();
            this.grbHybridOptions.SuspendLayout();
            this.grbMPI.SuspendLayout();
            this.grbCores.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOMP)).BeginInit();
            this.tpModelTiming.SuspendLayout();
            this.grbTiming.SuspendLayout();
            this.grbDynamic2TL.SuspendLayout();
            this.grbDynamic3TL.SuspendLayout();
            this.tbDiagonostics.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tbQACheck.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            //
            // tpEFDCRun
            //
            this.tpEFDCRun.Controls.Add(this.tbGeneral);
            this.tpEFDCRun.Controls.Add(this.tpModelTiming);
            this.tpEFDCRun.Controls.Add(this.tbDiagonostics);
            this.tpEFDCRun.Controls.Add(this.tbQACheck);
            this.tpEFDCRun.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tpEFDCRun.Location = new System.Drawing.Point(0, 0);
            this.tpEFDCRun.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tpEFDCRun.Name = "tpEFDCRun";
            this.tpEFDCRun.SelectedIndex = 0;
            this.tpEFDCRun.Size = new System.Drawing.Size(778, 705);
            this.tpEFDCRun.TabIndex = 0;
            //
            // tbGeneral
            //
            this.tbGeneral.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbGeneral.CausesValidation = false;
            this.tbGeneral.Controls.Add(this.grbEXE);
            this.tbGeneral.Controls.Add(this.grbGeneral);
            this.tbGeneral.Controls.Add(this.grbProjectTitle);
            this.tbGeneral.Controls.Add(this.grbRunTitle);
            this.tbGeneral.Controls.Add(this.grbHybridOptions);
            this.tbGeneral.ForeColor = System.Drawing.SystemColors.Desktop;
            this.tbGeneral.Location = new System.Drawing.Point(4, 24);
            this.tbGeneral.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbGeneral.Name = "tbGeneral";
            this.tbGeneral.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbGeneral.Size = new System.Drawing.Size(770, 677);
            this.tbGeneral.TabIndex = 0;
            this.tbGeneral.Text = "General";
            this.tbGeneral.UseVisualStyleBackColor = true;
            //
            // grbEXE
            //
            this.grbEXE.Controls.Add(this.txtExecutable);
            this.grbEXE.Controls.Add(this.btnBrowse);
            this.grbEXE.Location = new System.Drawing.Point(12, 390);
            this.grbEXE.Margin = new System.Windows.Forms.Padding(6, 6, 3, 3);
            this.grbEXE.Name = "grbEXE";
            this.grbEXE.Size = new System.Drawing.Size(749, 49);
            this.grbEXE.TabIndex = 117;
            this.grbEXE.TabStop = false;
            this.grbEXE.Text = "EFDC+ Executable to Use";
            //
            // txtExecutable
            //
            this.txtExecutable.Enabled = false;
            this.txtExecutable.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtExecutable.Location = new System.Drawing.Point(13, 19);
            this.txtExecutable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtExecutable.Name = "txtExecutable";
            this.txtExecutable.Size = new System.Drawing.Size(670, 20);
            this.txtExecutable.TabIndex = 108;
            //
            // btnBrowse
            //
            this.btnBrowse.Location = new System.Drawing.Point(704, 15);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(29, 27);
            this.btnBrowse.TabIndex = 109;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // grbGeneral
            //
            this.grbGeneral.Controls.Add(this.chkBypassQC);
            this.grbGeneral.Controls.Add(this.chkNoPause);
            this.grbGeneral.Controls.Add(this.grbRunStatus);
            this.grbGeneral.Controls.Add(this.label8);
            this.grbGeneral.Controls.Add(this.grbEE_Linkage);
            this.grbGeneral.Location = new System.Drawing.Point(12, 445);
            this.grbGeneral.Margin = new System.Windows.Forms.Padding(6, 6, 3, 3);
            this.grbGeneral.Name = "grbGeneral";
            this.grbGeneral.Size = new System.Drawing.Size(749, 220);
            this.grbGeneral.TabIndex = 116;
            this.grbGeneral.TabStop = false;
            this.grbGeneral.Text = "General Run Time Options";
            //
            // chkBypassQC
            //
            this.chkBypassQC.AutoSize = true;
            this.chkBypassQC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBypassQC.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBypassQC.Location = new System.Drawing.Point(481, 195);
            this.chkBypassQC.Margin = new System.Windows.Forms.Padding(2);
            this.chkBypassQC.Name = "chkBypassQC";
            this.chkBypassQC.Size = new System.Drawing.Size(252, 19);
            this.chkBypassQC.TabIndex = 108;
            this.chkBypassQC.Text = "Bypass input data QC checks (debug only):";
            this.chkBypassQC.UseVisualStyleBackColor = true;
            //
            // chkNoPause
            //
            this.chkNoPause.AutoSize = true;
            this.chkNoPause.Location = new System.Drawing.Point(20, 195);
            this.chkNoPause.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkNoPause.Name = "chkNoPause";
            this.chkNoPause.Size = new System.Drawing.Size(227, 19);
            this.chkNoPause.TabIndex = 104;
            this.chkNoPause.Text = "Do not pause when the run completes";
            this.chkNoPause.UseVisualStyleBackColor = true;
            //
            // grbRunStatus
            //
            this.grbRunStatus.Controls.Add(this.cbxClass);
            this.grbRunStatus.Controls.Add(this.cbxParam);
            this.grbRunStatus.Controls.Add(this.label21);
            this.grbRunStatus.Controls.Add(this.txtShowL);
            this.grbRunStatus.Controls.Add(this.txtInterval);
            this.grbRunStatus.Controls.Add(this.txtShowI);
            this.grbRunStatus.Controls.Add(this.label7);
            this.grbRunStatus.Controls.Add(this.label22);
            this.grbRunStatus.Controls.Add(this.label4);
            this.grbRunStatus.Controls.Add(this.txtLogType);
            this.grbRunStatus.Controls.Add(this.txtShowJ);
            this.grbRunStatus.Controls.Add(this.lblClass);
            this.grbRunStatus.Controls.Add(this.label5);
            this.grbRunStatus.Controls.Add(this.label6);
            this.grbRunStatus.Location = new System.Drawing.Point(15, 23);
            this.grbRunStatus.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbRunStatus.Name = "grbRunStatus";
            this.grbRunStatus.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbRunStatus.Size = new System.Drawing.Size(725, 80);
            this.grbRunStatus.TabIndex = 102;
            this.grbRunStatus.TabStop = false;
            this.grbRunStatus.Text = "Run Time Status";
            //
            // cbxClass
            //
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Items.AddRange(new object[] {
            "TSS",
            "Salinity",
            "Temperature",
            "Dye",
            "Chemical Fate and Transport",
            "Cohesives",
            "Non-Cohesives",
            "Water Quality"});
            this.cbxClass.Location = new System.Drawing.Point(472, 21);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(195, 23);
            this.cbxClass.TabIndex = 14;
            //
            // cbxParam
            //
            this.cbxParam.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxParam.FormattingEnabled = true;
            this.cbxParam.Location = new System.Drawing.Point(169, 21);
            this.cbxParam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxParam.Name = "cbxParam";
            this.cbxParam.Size = new System.Drawing.Size(216, 23);
            this.cbxParam.TabIndex = 12;
            //
            // label21
            //
            this.label21.Location = new System.Drawing.Point(104, 52);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(27, 22);
            this.label21.TabIndex = 17;
            this.label21.Text = "I:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtShowL
            //
            this.txtShowL.Location = new System.Drawing.Point(41, 51);
            this.txtShowL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShowL.Name = "txtShowL";
            this.txtShowL.Size = new System.Drawing.Size(56, 23);
            this.txtShowL.TabIndex = 16;
            this.txtShowL.Leave += new System.EventHandler(this.txtShowL_Leave);
            //
            // txtInterval
            //
            this.txtInterval.Location = new System.Drawing.Point(601, 51);
            this.txtInterval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new System.Drawing.Size(67, 23);
            this.txtInterval.TabIndex = 24;
            this.txtInterval.Text = "50";
            //
            // txtShowI
            //
            this.txtShowI.Location = new System.Drawing.Point(134, 51);
            this.txtShowI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShowI.Name = "txtShowI";
            this.txtShowI.Size = new System.Drawing.Size(46, 23);
            this.txtShowI.TabIndex = 18;
            this.txtShowI.Leave += new System.EventHandler(this.txtShowI_Leave);
            //
            // label7
            //
            this.label7.Location = new System.Drawing.Point(432, 52);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(169, 22);
            this.label7.TabIndex = 23;
            this.label7.Text = "Print Interval:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label22
            //
            this.label22.Location = new System.Drawing.Point(261, 52);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(78, 22);
            this.label22.TabIndex = 21;
            this.label22.Text = "Log Type:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label22.Visible = false;
            //
            // label4
            //
            this.label4.Location = new System.Drawing.Point(186, 52);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(27, 22);
            this.label4.TabIndex = 19;
            this.label4.Text = "J:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtLogType
            //
            this.txtLogType.Location = new System.Drawing.Point(340, 51);
            this.txtLogType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLogType.Name = "txtLogType";
            this.txtLogType.ReadOnly = true;
            this.txtLogType.Size = new System.Drawing.Size(46, 23);
            this.txtLogType.TabIndex = 22;
            this.txtLogType.Visible = false;
            //
            // txtShowJ
            //
            this.txtShowJ.Location = new System.Drawing.Point(215, 51);
            this.txtShowJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtShowJ.Name = "txtShowJ";
            this.txtShowJ.Size = new System.Drawing.Size(46, 23);
            this.txtShowJ.TabIndex = 20;
            this.txtShowJ.Leave += new System.EventHandler(this.txtShowJ_Leave);
            //
            // lblClass
            //
            this.lblClass.Location = new System.Drawing.Point(404, 22);
            this.lblClass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(62, 21);
            this.lblClass.TabIndex = 13;
            this.lblClass.Text = "Class:";
            this.lblClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label5
            //
            this.label5.Location = new System.Drawing.Point(8, 52);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(29, 22);
            this.label5.TabIndex = 15;
            this.label5.Text = "L:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label6
            //
            this.label6.Location = new System.Drawing.Point(14, 22);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(148, 21);
            this.label6.TabIndex = 11;
            this.label6.Text = "Display Parameter:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label8
            //
            this.label8.Location = new System.Drawing.Point(153, 259);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(93, 20);
            this.label8.TabIndex = 105;
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // grbEE_Linkage
            //
            this.grbEE_Linkage.Controls.Add(this.chkEEArrays);
            this.grbEE_Linkage.Controls.Add(this.txtFreq);
            this.grbEE_Linkage.Controls.Add(this.chkOverwrite);
            this.grbEE_Linkage.Controls.Add(this.label9);
            this.grbEE_Linkage.Controls.Add(this.chkAutoGen);
            this.grbEE_Linkage.Location = new System.Drawing.Point(15, 109);
            this.grbEE_Linkage.Margin = new System.Windows.Forms.Padding(2);
            this.grbEE_Linkage.Name = "grbEE_Linkage";
            this.grbEE_Linkage.Padding = new System.Windows.Forms.Padding(2);
            this.grbEE_Linkage.Size = new System.Drawing.Size(725, 77);
            this.grbEE_Linkage.TabIndex = 103;
            this.grbEE_Linkage.TabStop = false;
            this.grbEE_Linkage.Text = "EFDC+ Explorer Post Processing && Linkage";
            //
            // chkEEArrays
            //
            this.chkEEArrays.AutoSize = true;
            this.chkEEArrays.Location = new System.Drawing.Point(364, 51);
            this.chkEEArrays.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEEArrays.Name = "chkEEArrays";
            this.chkEEArrays.Size = new System.Drawing.Size(246, 19);
            this.chkEEArrays.TabIndex = 29;
            this.chkEEArrays.Text = "Write EE_Arrays.out Linkage file (optional)";
            this.chkEEArrays.UseVisualStyleBackColor = true;
            this.chkEEArrays.Visible = false;
            //
            // txtFreq
            //
            this.txtFreq.Location = new System.Drawing.Point(204, 23);
            this.txtFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFreq.Name = "txtFreq";
            this.txtFreq.Size = new System.Drawing.Size(54, 23);
            this.txtFreq.TabIndex = 27;
            this.txtFreq.Text = "50";
            //
            // chkOverwrite
            //
            this.chkOverwrite.AutoSize = true;
            this.chkOverwrite.Location = new System.Drawing.Point(32, 51);
            this.chkOverwrite.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkOverwrite.Name = "chkOverwrite";
            this.chkOverwrite.Size = new System.Drawing.Size(226, 19);
            this.chkOverwrite.TabIndex = 32;
            this.chkOverwrite.Text = "Overwrite the existing model outputs?";
            this.chkOverwrite.UseVisualStyleBackColor = true;
            //
            // label9
            //
            this.label9.Location = new System.Drawing.Point(8, 24);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(189, 21);
            this.label9.TabIndex = 26;
            this.label9.Text = "Output Interval (minutes):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // chkAutoGen
            //
            this.chkAutoGen.AutoSize = true;
            this.chkAutoGen.Location = new System.Drawing.Point(364, 23);
            this.chkAutoGen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoGen.Name = "chkAutoGen";
            this.chkAutoGen.Size = new System.Drawing.Size(255, 19);
            this.chkAutoGen.TabIndex = 30;
            this.chkAutoGen.Text = "Auto-generate Calibration Plots && Statistics";
            this.chkAutoGen.UseVisualStyleBackColor = true;
            //
            // grbProjectTitle
            //
            this.grbProjectTitle.Controls.Add(this.txtProjectTitle);
            this.grbProjectTitle.Location = new System.Drawing.Point(10, 6);
            this.grbProjectTitle.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.grbProjectTitle.Name = "grbProjectTitle";
            this.grbProjectTitle.Size = new System.Drawing.Size(322, 50);
            this.grbProjectTitle.TabIndex = 114;
            this.grbProjectTitle.TabStop = false;
            this.grbProjectTitle.Text = "Project Title";
            //
            // txtProjectTitle
            //
            this.txtProjectTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtProjectTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtProjectTitle.Location = new System.Drawing.Point(11, 19);
            this.txtProjectTitle.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.txtProjectTitle.Name = "txtProjectTitle";
            this.txtProjectTitle.Size = new System.Drawing.Size(299, 20);
            this.txtProjectTitle.TabIndex = 0;
            //
            // grbRunTitle
            //
            this.grbRunTitle.Controls.Add(this.txtRunTitle);
            this.grbRunTitle.Location = new System.Drawing.Point(341, 6);
            this.grbRunTitle.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.grbRunTitle.Name = "grbRunTitle";
            this.grbRunTitle.Size = new System.Drawing.Size(418, 50);
            this.grbRunTitle.TabIndex = 113;
            this.grbRunTitle.TabStop = false;
            this.grbRunTitle.Text = "Run Title";
            //
            // txtRunTitle
            //
            this.txtRunTitle.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtRunTitle.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtRunTitle.Location = new System.Drawing.Point(10, 19);
            this.txtRunTitle.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.txtRunTitle.Name = "txtRunTitle";
            this.txtRunTitle.Size = new System.Drawing.Size(394, 20);
            this.txtRunTitle.TabIndex = 1;
            //
            // grbHybridOptions
            //
            this.grbHybridOptions.Controls.Add(this.txtTotalUsedCores);
            this.grbHybridOptions.Controls.Add(this.label27);
            this.grbHybridOptions.Controls.Add(this.grbMPI);
            this.grbHybridOptions.Controls.Add(this.grbCores);
            this.grbHybridOptions.Controls.Add(this.chkUseMPI);
            this.grbHybridOptions.Location = new System.Drawing.Point(10, 62);
            this.grbHybridOptions.Margin = new System.Windows.Forms.Padding(6, 6, 3, 3);
            this.grbHybridOptions.Name = "grbHybridOptions";
            this.grbHybridOptions.Size = new System.Drawing.Size(749, 322);
            this.grbHybridOptions.TabIndex = 115;
            this.grbHybridOptions.TabStop = false;
            this.grbHybridOptions.Text = "Core and Domain Options to Use for this EFDC+ Run";
            //
            // txtTotalUsedCores
            //
            this.txtTotalUsedCores.Location = new System.Drawing.Point(672, 22);
            this.txtTotalUsedCores.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTotalUsedCores.Name = "txtTotalUsedCores";
            this.txtTotalUsedCores.ReadOnly = true;
            this.txtTotalUsedCores.Size = new System.Drawing.Size(55, 23);
            this.txtTotalUsedCores.TabIndex = 41;
            this.txtTotalUsedCores.Text = "1";
            //
            // label27
            //
            this.label27.Location = new System.Drawing.Point(442, 22);
            this.label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(225, 21);
            this.label27.TabIndex = 40;
            this.label27.Text = "Total # Cores Used:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblCutSummary
            //
            this.lblCutSummary.AutoEllipsis = true;
            this.lblCutSummary.Location = new System.Drawing.Point(150, 68);
            this.lblCutSummary.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCutSummary.Name = "lblCutSummary";
            this.lblCutSummary.Size = new System.Drawing.Size(565, 45);
            this.lblCutSummary.TabIndex = 37;
            this.lblCutSummary.Text = "Cut lines: 0 cuts";
            this.lblCutSummary.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblCutSummary.Visible = false;
            this.toolTipRun.SetToolTip(this.lblCutSummary, "The cut-line layout this model is divided by.  Draw or edit it on the Cell Map.");
            //
            // lblWidthJ
            //
            this.lblWidthJ.AutoEllipsis = true;
            this.lblWidthJ.Location = new System.Drawing.Point(150, 92);
            this.lblWidthJ.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWidthJ.Name = "lblWidthJ";
            this.lblWidthJ.Size = new System.Drawing.Size(445, 21);
            this.lblWidthJ.TabIndex = 35;
            this.lblWidthJ.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipRun.SetToolTip(this.lblWidthJ, "Number of grid rows in each sub-domain along the J direction.");
            //
            // lblSumJC
            //
            this.lblSumJC.Location = new System.Drawing.Point(600, 92);
            this.lblSumJC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSumJC.Name = "lblSumJC";
            this.lblSumJC.Size = new System.Drawing.Size(115, 21);
            this.lblSumJC.TabIndex = 36;
            this.lblSumJC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipRun.SetToolTip(this.lblSumJC, "Sum of the J widths.  Must equal the global JC.");
            //
            // lblWidthJCaption
            //
            this.lblWidthJCaption.Location = new System.Drawing.Point(6, 92);
            this.lblWidthJCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWidthJCaption.Name = "lblWidthJCaption";
            this.lblWidthJCaption.Size = new System.Drawing.Size(140, 21);
            this.lblWidthJCaption.TabIndex = 34;
            this.lblWidthJCaption.Text = "J Widths:";
            this.lblWidthJCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblWidthI
            //
            this.lblWidthI.AutoEllipsis = true;
            this.lblWidthI.Location = new System.Drawing.Point(150, 68);
            this.lblWidthI.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWidthI.Name = "lblWidthI";
            this.lblWidthI.Size = new System.Drawing.Size(445, 21);
            this.lblWidthI.TabIndex = 32;
            this.lblWidthI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTipRun.SetToolTip(this.lblWidthI, "Number of grid columns in each sub-domain along the I direction.");
            //
            // lblSumIC
            //
            this.lblSumIC.Location = new System.Drawing.Point(600, 68);
            this.lblSumIC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSumIC.Name = "lblSumIC";
            this.lblSumIC.Size = new System.Drawing.Size(115, 21);
            this.lblSumIC.TabIndex = 33;
            this.lblSumIC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipRun.SetToolTip(this.lblSumIC, "Sum of the I widths.  Must equal the global IC.");
            //
            // lblWidthICaption
            //
            this.lblWidthICaption.Location = new System.Drawing.Point(6, 68);
            this.lblWidthICaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWidthICaption.Name = "lblWidthICaption";
            this.lblWidthICaption.Size = new System.Drawing.Size(140, 21);
            this.lblWidthICaption.TabIndex = 31;
            this.lblWidthICaption.Text = "I Widths:";
            this.lblWidthICaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblLayout
            //
            this.lblLayout.AutoEllipsis = true;
            this.lblLayout.Location = new System.Drawing.Point(215, 44);
            this.lblLayout.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLayout.Name = "lblLayout";
            this.lblLayout.Size = new System.Drawing.Size(500, 21);
            this.lblLayout.TabIndex = 30;
            this.lblLayout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblDomains
            //
            this.lblDomains.AutoEllipsis = true;
            this.lblDomains.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblDomains.Location = new System.Drawing.Point(150, 44);
            this.lblDomains.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDomains.Name = "lblDomains";
            this.lblDomains.Size = new System.Drawing.Size(60, 21);
            this.lblDomains.TabIndex = 29;
            this.lblDomains.Text = "1";
            this.lblDomains.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblDomainsCaption
            //
            this.lblDomainsCaption.Location = new System.Drawing.Point(6, 44);
            this.lblDomainsCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDomainsCaption.Name = "lblDomainsCaption";
            this.lblDomainsCaption.Size = new System.Drawing.Size(140, 21);
            this.lblDomainsCaption.TabIndex = 28;
            this.lblDomainsCaption.Text = "Active Domains:";
            this.lblDomainsCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblMethod
            //
            this.lblMethod.AutoEllipsis = true;
            this.lblMethod.Location = new System.Drawing.Point(150, 20);
            this.lblMethod.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMethod.Name = "lblMethod";
            this.lblMethod.Size = new System.Drawing.Size(565, 21);
            this.lblMethod.TabIndex = 27;
            this.lblMethod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblMethodCaption
            //
            this.lblMethodCaption.Location = new System.Drawing.Point(6, 20);
            this.lblMethodCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMethodCaption.Name = "lblMethodCaption";
            this.lblMethodCaption.Size = new System.Drawing.Size(140, 21);
            this.lblMethodCaption.TabIndex = 26;
            this.lblMethodCaption.Text = "Method:";
            this.lblMethodCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // grbMPI
            //
            this.grbMPI.Controls.Add(this.lblCutSummary);
            this.grbMPI.Controls.Add(this.lblSumJC);
            this.grbMPI.Controls.Add(this.lblWidthJ);
            this.grbMPI.Controls.Add(this.lblWidthJCaption);
            this.grbMPI.Controls.Add(this.lblSumIC);
            this.grbMPI.Controls.Add(this.lblWidthI);
            this.grbMPI.Controls.Add(this.lblWidthICaption);
            this.grbMPI.Controls.Add(this.lblLayout);
            this.grbMPI.Controls.Add(this.lblDomains);
            this.grbMPI.Controls.Add(this.lblDomainsCaption);
            this.grbMPI.Controls.Add(this.lblMethod);
            this.grbMPI.Controls.Add(this.lblMethodCaption);
            this.grbMPI.Controls.Add(this.lblMpiStatus);
            this.grbMPI.Controls.Add(this.lblMpiStatusCaption);
            this.grbMPI.Controls.Add(this.btnEditDecomp);
            this.grbMPI.Location = new System.Drawing.Point(17, 162);
            this.grbMPI.Margin = new System.Windows.Forms.Padding(2);
            this.grbMPI.Name = "grbMPI";
            this.grbMPI.Padding = new System.Windows.Forms.Padding(2);
            this.grbMPI.Size = new System.Drawing.Size(725, 151);
            this.grbMPI.TabIndex = 39;
            this.grbMPI.TabStop = false;
            this.grbMPI.Text = "MPI Domain Decomposition";
            //
            // lblMpiStatusCaption
            //
            this.lblMpiStatusCaption.Location = new System.Drawing.Point(6, 118);
            this.lblMpiStatusCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMpiStatusCaption.Name = "lblMpiStatusCaption";
            this.lblMpiStatusCaption.Size = new System.Drawing.Size(140, 21);
            this.lblMpiStatusCaption.TabIndex = 38;
            this.lblMpiStatusCaption.Text = "Status:";
            this.lblMpiStatusCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblMpiStatus
            //
            this.lblMpiStatus.AutoEllipsis = true;
            this.lblMpiStatus.Location = new System.Drawing.Point(150, 118);
            this.lblMpiStatus.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMpiStatus.Name = "lblMpiStatus";
            this.lblMpiStatus.Size = new System.Drawing.Size(295, 21);
            this.lblMpiStatus.TabIndex = 39;
            this.lblMpiStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // btnEditDecomp
            //
            this.btnEditDecomp.Location = new System.Drawing.Point(450, 115);
            this.btnEditDecomp.Margin = new System.Windows.Forms.Padding(2);
            this.btnEditDecomp.Name = "btnEditDecomp";
            this.btnEditDecomp.Size = new System.Drawing.Size(265, 27);
            this.btnEditDecomp.TabIndex = 40;
            this.btnEditDecomp.Text = "Edit Domain Decomposition (MPI)...";
            this.toolTipRun.SetToolTip(this.btnEditDecomp, "Divide the grid into MPI sub-domains on the Cell Map.");
            this.btnEditDecomp.UseVisualStyleBackColor = true;
            this.btnEditDecomp.Click += new System.EventHandler(this.btnEditDecomp_Click);
            //
            // grbCores
            //
            this.grbCores.Controls.Add(this.lblKMP_Offset);
            this.grbCores.Controls.Add(this.txtKMP_Offset);
            this.grbCores.Controls.Add(this.label3);
            this.grbCores.Controls.Add(this.lblLogicalProcessors);
            this.grbCores.Controls.Add(this.txtPhysicalCores);
            this.grbCores.Controls.Add(this.txtMaxOMP);
            this.grbCores.Controls.Add(this.nudOMP);
            this.grbCores.Controls.Add(this.label1);
            this.grbCores.Location = new System.Drawing.Point(17, 51);
            this.grbCores.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbCores.Name = "grbCores";
            this.grbCores.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbCores.Size = new System.Drawing.Size(725, 74);
            this.grbCores.TabIndex = 32;
            this.grbCores.TabStop = false;
            this.grbCores.Text = "Number of Cores per Domain";
            //
            // lblKMP_Offset
            //
            this.lblKMP_Offset.Location = new System.Drawing.Point(559, 20);
            this.lblKMP_Offset.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblKMP_Offset.Name = "lblKMP_Offset";
            this.lblKMP_Offset.Size = new System.Drawing.Size(91, 20);
            this.lblKMP_Offset.TabIndex = 8;
            this.lblKMP_Offset.Text = "KMP Offset:";
            this.lblKMP_Offset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtKMP_Offset
            //
            this.txtKMP_Offset.Location = new System.Drawing.Point(652, 19);
            this.txtKMP_Offset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKMP_Offset.Name = "txtKMP_Offset";
            this.txtKMP_Offset.Size = new System.Drawing.Size(56, 23);
            this.txtKMP_Offset.TabIndex = 9;
            this.txtKMP_Offset.Text = "0";
            this.toolTipRun.SetToolTip(this.txtKMP_Offset, "Enter the Core offset for this run.  Usually this should be 0.  Needed if running" +
        " more than one EFDC_EVRALIX_OMP model at the same time.");
            //
            // label3
            //
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(14, 18);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(161, 20);
            this.label3.TabIndex = 6;
            this.label3.Text = "Physical Cores:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblLogicalProcessors
            //
            this.lblLogicalProcessors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLogicalProcessors.Location = new System.Drawing.Point(14, 47);
            this.lblLogicalProcessors.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLogicalProcessors.Name = "lblLogicalProcessors";
            this.lblLogicalProcessors.Size = new System.Drawing.Size(161, 20);
            this.lblLogicalProcessors.TabIndex = 6;
            this.lblLogicalProcessors.Text = "Logical Processors:";
            this.lblLogicalProcessors.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtPhysicalCores
            //
            this.txtPhysicalCores.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtPhysicalCores.Location = new System.Drawing.Point(179, 20);
            this.txtPhysicalCores.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPhysicalCores.Name = "txtPhysicalCores";
            this.txtPhysicalCores.ReadOnly = true;
            this.txtPhysicalCores.Size = new System.Drawing.Size(56, 20);
            this.txtPhysicalCores.TabIndex = 7;
            this.txtPhysicalCores.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipRun.SetToolTip(this.txtPhysicalCores, "The maximum number of physical cores \"threads\" allowed for this computer.");
            //
            // txtMaxOMP
            //
            this.txtMaxOMP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtMaxOMP.Location = new System.Drawing.Point(179, 47);
            this.txtMaxOMP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxOMP.Name = "txtMaxOMP";
            this.txtMaxOMP.ReadOnly = true;
            this.txtMaxOMP.Size = new System.Drawing.Size(56, 20);
            this.txtMaxOMP.TabIndex = 7;
            this.txtMaxOMP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTipRun.SetToolTip(this.txtMaxOMP, "The maximum number of logical processor \"threads\" allowed for this computer.");
            //
            // nudOMP
            //
            this.nudOMP.Location = new System.Drawing.Point(458, 19);
            this.nudOMP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudOMP.Name = "nudOMP";
            this.nudOMP.Size = new System.Drawing.Size(57, 23);
            this.nudOMP.TabIndex = 5;
            this.toolTipRun.SetToolTip(this.nudOMP, "Enter the number of threads to use for this EFDC_DS run.");
            this.nudOMP.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudOMP.ValueChanged += new System.EventHandler(this.nudOMP_ValueChanged);
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(283, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(172, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "Number of Cores to Use:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // chkUseMPI
            //
            this.chkUseMPI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkUseMPI.AutoSize = true;
            this.chkUseMPI.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUseMPI.Checked = true;
            this.chkUseMPI.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseMPI.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUseMPI.Location = new System.Drawing.Point(519, 138);
            this.chkUseMPI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseMPI.Name = "chkUseMPI";
            this.chkUseMPI.Size = new System.Drawing.Size(213, 19);
            this.chkUseMPI.TabIndex = 31;
            this.chkUseMPI.Text = "Use Domain Decomposition (MPI)";
            this.chkUseMPI.UseVisualStyleBackColor = true;
            this.chkUseMPI.CheckedChanged += new System.EventHandler(this.chkUseMPI_CheckedChanged);
            //
            // tpModelTiming
            //
            this.tpModelTiming.Controls.Add(this.btnEditTiming);
            this.tpModelTiming.Controls.Add(this.grbTiming);
            this.tpModelTiming.Controls.Add(this.grbDynamic2TL);
            this.tpModelTiming.Controls.Add(this.grbDynamic3TL);
            this.tpModelTiming.Location = new System.Drawing.Point(4, 24);
            this.tpModelTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tpModelTiming.Name = "tpModelTiming";
            this.tpModelTiming.Size = new System.Drawing.Size(770, 677);
            this.tpModelTiming.TabIndex = 5;
            this.tpModelTiming.Text = "Model Timing";
            this.tpModelTiming.UseVisualStyleBackColor = true;
            //
            // grbTiming
            //
            this.grbTiming.Controls.Add(this.label14);
            this.grbTiming.Controls.Add(this.txtTimeStep);
            this.grbTiming.Controls.Add(this.label15);
            this.grbTiming.Controls.Add(this.txtTREF);
            this.grbTiming.Controls.Add(this.label16);
            this.grbTiming.Controls.Add(this.txtNTC);
            this.grbTiming.Controls.Add(this.label17);
            this.grbTiming.Controls.Add(this.txtTBEGIN);
            this.grbTiming.Location = new System.Drawing.Point(141, 32);
            this.grbTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbTiming.Name = "grbTiming";
            this.grbTiming.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbTiming.Size = new System.Drawing.Size(419, 160);
            this.grbTiming.TabIndex = 46;
            this.grbTiming.TabStop = false;
            this.grbTiming.Text = "Model Run Timing";
            //
            // label14
            //
            this.label14.Location = new System.Drawing.Point(69, 121);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(238, 21);
            this.label14.TabIndex = 50;
            this.label14.Text = "Time Step (seconds):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtTimeStep
            //
            this.txtTimeStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtTimeStep.Location = new System.Drawing.Point(310, 121);
            this.txtTimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeStep.Name = "txtTimeStep";
            this.txtTimeStep.ReadOnly = true;
            this.txtTimeStep.Size = new System.Drawing.Size(79, 20);
            this.txtTimeStep.TabIndex = 51;
            this.txtTimeStep.TabStop = false;
            this.txtTimeStep.Text = "1.0";
            this.txtTimeStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // label15
            //
            this.label15.Location = new System.Drawing.Point(7, 88);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(300, 21);
            this.label15.TabIndex = 48;
            this.label15.Text = "Duration of Reference Period (hours):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtTREF
            //
            this.txtTREF.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtTREF.Location = new System.Drawing.Point(310, 89);
            this.txtTREF.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTREF.Name = "txtTREF";
            this.txtTREF.ReadOnly = true;
            this.txtTREF.Size = new System.Drawing.Size(79, 20);
            this.txtTREF.TabIndex = 49;
            this.txtTREF.TabStop = false;
            this.txtTREF.Text = "24";
            this.txtTREF.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // label16
            //
            this.label16.Location = new System.Drawing.Point(89, 57);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(218, 21);
            this.label16.TabIndex = 46;
            this.label16.Text = "Number of Reference Periods:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtNTC
            //
            this.txtNTC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtNTC.Location = new System.Drawing.Point(310, 58);
            this.txtNTC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNTC.Name = "txtNTC";
            this.txtNTC.ReadOnly = true;
            this.txtNTC.Size = new System.Drawing.Size(79, 20);
            this.txtNTC.TabIndex = 47;
            this.txtNTC.TabStop = false;
            this.txtNTC.Text = "1";
            this.txtNTC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // label17
            //
            this.label17.Location = new System.Drawing.Point(56, 24);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(251, 22);
            this.label17.TabIndex = 44;
            this.label17.Text = "Time of Start (days):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtTBEGIN
            //
            this.txtTBEGIN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtTBEGIN.Location = new System.Drawing.Point(310, 27);
            this.txtTBEGIN.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTBEGIN.Name = "txtTBEGIN";
            this.txtTBEGIN.ReadOnly = true;
            this.txtTBEGIN.Size = new System.Drawing.Size(79, 20);
            this.txtTBEGIN.TabIndex = 45;
            this.txtTBEGIN.TabStop = false;
            this.txtTBEGIN.Text = "0";
            this.txtTBEGIN.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // grbDynamic2TL
            //
            this.grbDynamic2TL.Controls.Add(this.chkISDYNSTP);
            this.grbDynamic2TL.Controls.Add(this.lblMinStep);
            this.grbDynamic2TL.Controls.Add(this.txtMinStep);
            this.grbDynamic2TL.Controls.Add(this.label19);
            this.grbDynamic2TL.Controls.Add(this.txtMaxStep);
            this.grbDynamic2TL.Controls.Add(this.label18);
            this.grbDynamic2TL.Controls.Add(this.txtGrowthStep);
            this.grbDynamic2TL.Controls.Add(this.label11);
            this.grbDynamic2TL.Controls.Add(this.txtDTSSDHDT);
            this.grbDynamic2TL.Controls.Add(this.label12);
            this.grbDynamic2TL.Controls.Add(this.txtRampupLoop);
            this.grbDynamic2TL.Controls.Add(this.label13);
            this.grbDynamic2TL.Controls.Add(this.txtDTSSFAC);
            this.grbDynamic2TL.Location = new System.Drawing.Point(141, 215);
            this.grbDynamic2TL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic2TL.Name = "grbDynamic2TL";
            this.grbDynamic2TL.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic2TL.Size = new System.Drawing.Size(419, 245);
            this.grbDynamic2TL.TabIndex = 44;
            this.grbDynamic2TL.TabStop = false;
            this.grbDynamic2TL.Text = "Dynamic Time Step Options";
            //
            // chkISDYNSTP
            //
            this.chkISDYNSTP.AutoSize = true;
            this.chkISDYNSTP.Enabled = false;
            this.chkISDYNSTP.Location = new System.Drawing.Point(17, 24);
            this.chkISDYNSTP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkISDYNSTP.Name = "chkISDYNSTP";
            this.chkISDYNSTP.Size = new System.Drawing.Size(172, 19);
            this.chkISDYNSTP.TabIndex = 43;
            this.chkISDYNSTP.TabStop = false;
            this.chkISDYNSTP.Text = "Use Dynamic Time Stepping";
            this.chkISDYNSTP.UseVisualStyleBackColor = true;
            //
            // lblMinStep
            //
            this.lblMinStep.Location = new System.Drawing.Point(7, 55);
            this.lblMinStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinStep.Name = "lblMinStep";
            this.lblMinStep.Size = new System.Drawing.Size(300, 22);
            this.lblMinStep.TabIndex = 55;
            this.lblMinStep.Text = "Minimum Time Step (seconds):";
            this.lblMinStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtMinStep
            //
            this.txtMinStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtMinStep.Location = new System.Drawing.Point(310, 56);
            this.txtMinStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinStep.Name = "txtMinStep";
            this.txtMinStep.ReadOnly = true;
            this.txtMinStep.Size = new System.Drawing.Size(79, 20);
            this.txtMinStep.TabIndex = 56;
            this.txtMinStep.TabStop = false;
            this.txtMinStep.Text = "0";
            this.txtMinStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txtMinStep, "The step EFDC+ runs with while dynamic time stepping is on: the floor, the ramp-up" +
        " step and the unit every dynamic step is a multiple of.");
            //
            // label19
            //
            this.label19.Location = new System.Drawing.Point(7, 86);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(300, 22);
            this.label19.TabIndex = 53;
            this.label19.Text = "Maximum Time Step (seconds):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtMaxStep
            //
            this.txtMaxStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtMaxStep.Location = new System.Drawing.Point(310, 87);
            this.txtMaxStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxStep.Name = "txtMaxStep";
            this.txtMaxStep.ReadOnly = true;
            this.txtMaxStep.Size = new System.Drawing.Size(79, 20);
            this.txtMaxStep.TabIndex = 54;
            this.txtMaxStep.TabStop = false;
            this.txtMaxStep.Text = "0";
            this.txtMaxStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txtMaxStep, "Maximum allowed time step.");
            //
            // label18
            //
            this.label18.Location = new System.Drawing.Point(84, 210);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(224, 22);
            this.label18.TabIndex = 51;
            this.label18.Text = "Growth Step:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtGrowthStep
            //
            this.txtGrowthStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtGrowthStep.Location = new System.Drawing.Point(310, 211);
            this.txtGrowthStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGrowthStep.Name = "txtGrowthStep";
            this.txtGrowthStep.ReadOnly = true;
            this.txtGrowthStep.Size = new System.Drawing.Size(79, 20);
            this.txtGrowthStep.TabIndex = 52;
            this.txtGrowthStep.TabStop = false;
            this.txtGrowthStep.Text = "0";
            this.txtGrowthStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txtGrowthStep, "Minimum number of iterations at same DTDYN before increasing DTDYN.");
            //
            // label11
            //
            this.label11.Location = new System.Drawing.Point(84, 148);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(224, 22);
            this.label11.TabIndex = 49;
            this.label11.Text = "Maximum dH/dT:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtDTSSDHDT
            //
            this.txtDTSSDHDT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtDTSSDHDT.Location = new System.Drawing.Point(310, 149);
            this.txtDTSSDHDT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDTSSDHDT.Name = "txtDTSSDHDT";
            this.txtDTSSDHDT.ReadOnly = true;
            this.txtDTSSDHDT.Size = new System.Drawing.Size(79, 20);
            this.txtDTSSDHDT.TabIndex = 50;
            this.txtDTSSDHDT.TabStop = false;
            this.txtDTSSDHDT.Text = "0";
            this.txtDTSSDHDT.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txtDTSSDHDT, "If 0 then EFDC+ ignores this criteria.  If >0 then CALSTEP will use this additi" +
        "onal criteria to determine the dynamic time step.");
            //
            // label12
            //
            this.label12.Location = new System.Drawing.Point(84, 179);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(224, 22);
            this.label12.TabIndex = 47;
            this.label12.Text = "# Ramp-up Loops:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtRampupLoop
            //
            this.txtRampupLoop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtRampupLoop.Location = new System.Drawing.Point(310, 180);
            this.txtRampupLoop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtRampupLoop.Name = "txtRampupLoop";
            this.txtRampupLoop.ReadOnly = true;
            this.txtRampupLoop.Size = new System.Drawing.Size(79, 20);
            this.txtRampupLoop.TabIndex = 48;
            this.txtRampupLoop.TabStop = false;
            this.txtRampupLoop.Text = "1000";
            this.txtRampupLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txtRampupLoop, "Number of initial iterations to hold the timestep to a constant during rampup.");
            //
            // label13
            //
            this.label13.Location = new System.Drawing.Point(84, 117);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(224, 22);
            this.label13.TabIndex = 45;
            this.label13.Text = "Safety Factor:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtDTSSFAC
            //
            this.txtDTSSFAC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtDTSSFAC.Location = new System.Drawing.Point(310, 118);
            this.txtDTSSFAC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDTSSFAC.Name = "txtDTSSFAC";
            this.txtDTSSFAC.ReadOnly = true;
            this.txtDTSSFAC.Size = new System.Drawing.Size(79, 20);
            this.txtDTSSFAC.TabIndex = 46;
            this.txtDTSSFAC.TabStop = false;
            this.txtDTSSFAC.Text = "0";
            this.txtDTSSFAC.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txtDTSSFAC, "Multiplier on the momentum limiting time step.");
            //
            // grbDynamic3TL
            //
            this.grbDynamic3TL.Controls.Add(this.chk3TLDYN);
            this.grbDynamic3TL.Controls.Add(this.lbl3TLMinStep);
            this.grbDynamic3TL.Controls.Add(this.txt3TLMinStep);
            this.grbDynamic3TL.Controls.Add(this.lbl3TLMaxStep);
            this.grbDynamic3TL.Controls.Add(this.txt3TLMaxStep);
            this.grbDynamic3TL.Controls.Add(this.lbl3TLSafety);
            this.grbDynamic3TL.Controls.Add(this.txt3TLSafety);
            this.grbDynamic3TL.Controls.Add(this.lbl3TLDHDT);
            this.grbDynamic3TL.Controls.Add(this.txt3TLDHDT);
            this.grbDynamic3TL.Controls.Add(this.lbl3TLGrowthStep);
            this.grbDynamic3TL.Controls.Add(this.txt3TLGrowthStep);
            this.grbDynamic3TL.Controls.Add(this.lbl3TLRampup);
            this.grbDynamic3TL.Controls.Add(this.txt3TLRampupLoop);
            this.grbDynamic3TL.Location = new System.Drawing.Point(141, 215);
            this.grbDynamic3TL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic3TL.Name = "grbDynamic3TL";
            this.grbDynamic3TL.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbDynamic3TL.Size = new System.Drawing.Size(419, 245);
            this.grbDynamic3TL.TabIndex = 45;
            this.grbDynamic3TL.TabStop = false;
            this.grbDynamic3TL.Text = "Dynamic Time Step Options";
            //
            // chk3TLDYN
            //
            this.chk3TLDYN.AutoSize = true;
            this.chk3TLDYN.Enabled = false;
            this.chk3TLDYN.Location = new System.Drawing.Point(17, 24);
            this.chk3TLDYN.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chk3TLDYN.Name = "chk3TLDYN";
            this.chk3TLDYN.Size = new System.Drawing.Size(172, 19);
            this.chk3TLDYN.TabIndex = 43;
            this.chk3TLDYN.TabStop = false;
            this.chk3TLDYN.Text = "Use Dynamic Time Stepping";
            this.chk3TLDYN.UseVisualStyleBackColor = true;
            //
            // lbl3TLMinStep
            //
            this.lbl3TLMinStep.Location = new System.Drawing.Point(7, 55);
            this.lbl3TLMinStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLMinStep.Name = "lbl3TLMinStep";
            this.lbl3TLMinStep.Size = new System.Drawing.Size(300, 22);
            this.lbl3TLMinStep.TabIndex = 44;
            this.lbl3TLMinStep.Text = "Minimum Time Step (seconds):";
            this.lbl3TLMinStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txt3TLMinStep
            //
            this.txt3TLMinStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txt3TLMinStep.Location = new System.Drawing.Point(310, 56);
            this.txt3TLMinStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLMinStep.Name = "txt3TLMinStep";
            this.txt3TLMinStep.ReadOnly = true;
            this.txt3TLMinStep.Size = new System.Drawing.Size(79, 20);
            this.txt3TLMinStep.TabIndex = 45;
            this.txt3TLMinStep.TabStop = false;
            this.txt3TLMinStep.Text = "0";
            this.txt3TLMinStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txt3TLMinStep, "Smallest time step the solver may drop to, and the step the run starts at. Every " +
        "time step is a whole multiple of it, and the time step grows by it each time it" +
        " grows.");
            //
            // lbl3TLMaxStep
            //
            this.lbl3TLMaxStep.Location = new System.Drawing.Point(7, 86);
            this.lbl3TLMaxStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLMaxStep.Name = "lbl3TLMaxStep";
            this.lbl3TLMaxStep.Size = new System.Drawing.Size(300, 22);
            this.lbl3TLMaxStep.TabIndex = 46;
            this.lbl3TLMaxStep.Text = "Maximum Time Step (seconds):";
            this.lbl3TLMaxStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txt3TLMaxStep
            //
            this.txt3TLMaxStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txt3TLMaxStep.Location = new System.Drawing.Point(310, 87);
            this.txt3TLMaxStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLMaxStep.Name = "txt3TLMaxStep";
            this.txt3TLMaxStep.ReadOnly = true;
            this.txt3TLMaxStep.Size = new System.Drawing.Size(79, 20);
            this.txt3TLMaxStep.TabIndex = 47;
            this.txt3TLMaxStep.TabStop = false;
            this.txt3TLMaxStep.Text = "0";
            this.txt3TLMaxStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txt3TLMaxStep, "Largest time step the solver may grow to, rounded down to a whole multiple of the" +
        " Minimum Time Step.");
            //
            // lbl3TLSafety
            //
            this.lbl3TLSafety.Location = new System.Drawing.Point(84, 117);
            this.lbl3TLSafety.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLSafety.Name = "lbl3TLSafety";
            this.lbl3TLSafety.Size = new System.Drawing.Size(224, 22);
            this.lbl3TLSafety.TabIndex = 50;
            this.lbl3TLSafety.Text = "Safety Factor:";
            this.lbl3TLSafety.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txt3TLSafety
            //
            this.txt3TLSafety.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txt3TLSafety.Location = new System.Drawing.Point(310, 118);
            this.txt3TLSafety.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLSafety.Name = "txt3TLSafety";
            this.txt3TLSafety.ReadOnly = true;
            this.txt3TLSafety.Size = new System.Drawing.Size(79, 20);
            this.txt3TLSafety.TabIndex = 51;
            this.txt3TLSafety.TabStop = false;
            this.txt3TLSafety.Text = "0";
            this.txt3TLSafety.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txt3TLSafety, "Safety factor applied to the momentum CFL limit.");
            //
            // lbl3TLDHDT
            //
            this.lbl3TLDHDT.Location = new System.Drawing.Point(84, 148);
            this.lbl3TLDHDT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLDHDT.Name = "lbl3TLDHDT";
            this.lbl3TLDHDT.Size = new System.Drawing.Size(224, 22);
            this.lbl3TLDHDT.TabIndex = 52;
            this.lbl3TLDHDT.Text = "Maximum dH/dT:";
            this.lbl3TLDHDT.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txt3TLDHDT
            //
            this.txt3TLDHDT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txt3TLDHDT.Location = new System.Drawing.Point(310, 149);
            this.txt3TLDHDT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLDHDT.Name = "txt3TLDHDT";
            this.txt3TLDHDT.ReadOnly = true;
            this.txt3TLDHDT.Size = new System.Drawing.Size(79, 20);
            this.txt3TLDHDT.TabIndex = 53;
            this.txt3TLDHDT.TabStop = false;
            this.txt3TLDHDT.Text = "0";
            this.txt3TLDHDT.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txt3TLDHDT, "Maximum allowable fractional depth change per time step. 0 ignores this criterion" +
        ".");
            //
            // lbl3TLGrowthStep
            //
            this.lbl3TLGrowthStep.Location = new System.Drawing.Point(84, 179);
            this.lbl3TLGrowthStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLGrowthStep.Name = "lbl3TLGrowthStep";
            this.lbl3TLGrowthStep.Size = new System.Drawing.Size(224, 22);
            this.lbl3TLGrowthStep.TabIndex = 54;
            this.lbl3TLGrowthStep.Text = "Growth Step:";
            this.lbl3TLGrowthStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txt3TLGrowthStep
            //
            this.txt3TLGrowthStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txt3TLGrowthStep.Location = new System.Drawing.Point(310, 180);
            this.txt3TLGrowthStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLGrowthStep.Name = "txt3TLGrowthStep";
            this.txt3TLGrowthStep.ReadOnly = true;
            this.txt3TLGrowthStep.Size = new System.Drawing.Size(79, 20);
            this.txt3TLGrowthStep.TabIndex = 55;
            this.txt3TLGrowthStep.TabStop = false;
            this.txt3TLGrowthStep.Text = "0";
            this.txt3TLGrowthStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txt3TLGrowthStep, "Minimum number of iterations to hold the time step constant before it may grow ag" +
        "ain.");
            //
            // lbl3TLRampup
            //
            this.lbl3TLRampup.Location = new System.Drawing.Point(84, 210);
            this.lbl3TLRampup.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3TLRampup.Name = "lbl3TLRampup";
            this.lbl3TLRampup.Size = new System.Drawing.Size(224, 22);
            this.lbl3TLRampup.TabIndex = 56;
            this.lbl3TLRampup.Text = "Number of Ramp-up Loops:";
            this.lbl3TLRampup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txt3TLRampupLoop
            //
            this.txt3TLRampupLoop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txt3TLRampupLoop.Location = new System.Drawing.Point(310, 211);
            this.txt3TLRampupLoop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txt3TLRampupLoop.Name = "txt3TLRampupLoop";
            this.txt3TLRampupLoop.ReadOnly = true;
            this.txt3TLRampupLoop.Size = new System.Drawing.Size(79, 20);
            this.txt3TLRampupLoop.TabIndex = 57;
            this.txt3TLRampupLoop.TabStop = false;
            this.txt3TLRampupLoop.Text = "0";
            this.txt3TLRampupLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTipRun.SetToolTip(this.txt3TLRampupLoop, "Number of iterations held at the Minimum Time Step at startup before the stabilit" +
        "y criteria may change it.");
            //
            // btnEditTiming
            //
            this.btnEditTiming.Location = new System.Drawing.Point(390, 468);
            this.btnEditTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditTiming.Name = "btnEditTiming";
            this.btnEditTiming.Size = new System.Drawing.Size(170, 27);
            this.btnEditTiming.TabIndex = 47;
            this.btnEditTiming.Text = "Edit Timing Options...";
            this.toolTipRun.SetToolTip(this.btnEditTiming, "Opens Simulation Timing Options, where the run timing and dynamic time stepping " +
        "are edited.");
            this.btnEditTiming.UseVisualStyleBackColor = true;
            this.btnEditTiming.Click += new System.EventHandler(this.btnEditTiming_Click);
            //
            // tbDiagonostics
            //
            this.tbDiagonostics.Controls.Add(this.groupBox6);
            this.tbDiagonostics.Controls.Add(this.groupBox7);
            this.tbDiagonostics.Controls.Add(this.groupBox5);
            this.tbDiagonostics.Location = new System.Drawing.Point(4, 24);
            this.tbDiagonostics.Margin = new System.Windows.Forms.Padding(2);
            this.tbDiagonostics.Name = "tbDiagonostics";
            this.tbDiagonostics.Padding = new System.Windows.Forms.Padding(2);
            this.tbDiagonostics.Size = new System.Drawing.Size(770, 677);
            this.tbDiagonostics.TabIndex = 4;
            this.tbDiagonostics.Text = "Run Time Diagnostics";
            this.tbDiagonostics.UseVisualStyleBackColor = true;
            //
            // groupBox6
            //
            this.groupBox6.Controls.Add(this.chkAllTimeSeriesForTiming);
            this.groupBox6.Location = new System.Drawing.Point(308, 28);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(271, 115);
            this.groupBox6.TabIndex = 59;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Data Quality Checking Options";
            //
            // chkAllTimeSeriesForTiming
            //
            this.chkAllTimeSeriesForTiming.Location = new System.Drawing.Point(18, 27);
            this.chkAllTimeSeriesForTiming.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAllTimeSeriesForTiming.Name = "chkAllTimeSeriesForTiming";
            this.chkAllTimeSeriesForTiming.Size = new System.Drawing.Size(231, 20);
            this.chkAllTimeSeriesForTiming.TabIndex = 60;
            this.chkAllTimeSeriesForTiming.Text = "Check All Series for Timing";
            this.toolTipRun.SetToolTip(this.chkAllTimeSeriesForTiming, "EE Run Data Preprocessing - Check all time series, even unused series for suffic" +
        "ient Start/Ending times.");
            this.chkAllTimeSeriesForTiming.UseVisualStyleBackColor = true;
            //
            // groupBox7
            //
            this.groupBox7.Controls.Add(this.txtSteps);
            this.groupBox7.Controls.Add(this.label20);
            this.groupBox7.Location = new System.Drawing.Point(14, 180);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(287, 115);
            this.groupBox7.TabIndex = 61;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Mass Balance Reporting Options";
            //
            // txtSteps
            //
            this.txtSteps.Location = new System.Drawing.Point(205, 44);
            this.txtSteps.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSteps.Name = "txtSteps";
            this.txtSteps.Size = new System.Drawing.Size(74, 23);
            this.txtSteps.TabIndex = 64;
            this.toolTipRun.SetToolTip(this.txtSteps, "Number of Time Steps Between Output.");
            //
            // label20
            //
            this.label20.Location = new System.Drawing.Point(122, 42);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(76, 22);
            this.label20.TabIndex = 63;
            this.label20.Text = "#Steps:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // groupBox5
            //
            this.groupBox5.Controls.Add(this.ChkNegativeDepthCourant);
            this.groupBox5.Controls.Add(this.ChkWriteLog);
            this.groupBox5.Controls.Add(this.chkEnableDiagnostics);
            this.groupBox5.Location = new System.Drawing.Point(14, 28);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(287, 115);
            this.groupBox5.TabIndex = 55;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Run Logging Options";
            //
            // ChkNegativeDepthCourant
            //
            this.ChkNegativeDepthCourant.AutoSize = true;
            this.ChkNegativeDepthCourant.Location = new System.Drawing.Point(18, 81);
            this.ChkNegativeDepthCourant.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ChkNegativeDepthCourant.Name = "ChkNegativeDepthCourant";
            this.ChkNegativeDepthCourant.Size = new System.Drawing.Size(162, 19);
            this.ChkNegativeDepthCourant.TabIndex = 58;
            this.ChkNegativeDepthCourant.Text = "Negative Depth / Courant";
            this.toolTipRun.SetToolTip(this.ChkNegativeDepthCourant, "Write Negative Depths and Courant Diagnostics");
            this.ChkNegativeDepthCourant.UseVisualStyleBackColor = true;
            //
            // ChkWriteLog
            //
            this.ChkWriteLog.AutoSize = true;
            this.ChkWriteLog.Location = new System.Drawing.Point(18, 52);
            this.ChkWriteLog.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ChkWriteLog.Name = "ChkWriteLog";
            this.ChkWriteLog.Size = new System.Drawing.Size(127, 19);
            this.ChkWriteLog.TabIndex = 57;
            this.ChkWriteLog.Text = "Write to the log file";
            this.ChkWriteLog.UseVisualStyleBackColor = true;
            //
            // chkEnableDiagnostics
            //
            this.chkEnableDiagnostics.AutoSize = true;
            this.chkEnableDiagnostics.Location = new System.Drawing.Point(18, 27);
            this.chkEnableDiagnostics.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEnableDiagnostics.Name = "chkEnableDiagnostics";
            this.chkEnableDiagnostics.Size = new System.Drawing.Size(125, 19);
            this.chkEnableDiagnostics.TabIndex = 56;
            this.chkEnableDiagnostics.Text = "Enable Diagnostics";
            this.toolTipRun.SetToolTip(this.chkEnableDiagnostics, "Global Enable/Disable Switch for EFDC+ Diagnostics Files");
            this.chkEnableDiagnostics.UseVisualStyleBackColor = true;
            //
            // tbQACheck
            //
            this.tbQACheck.Controls.Add(this.lstRunLogs);
            this.tbQACheck.Location = new System.Drawing.Point(4, 24);
            this.tbQACheck.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbQACheck.Name = "tbQACheck";
            this.tbQACheck.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbQACheck.Size = new System.Drawing.Size(770, 677);
            this.tbQACheck.TabIndex = 3;
            this.tbQACheck.Text = "QA Check";
            this.tbQACheck.UseVisualStyleBackColor = true;
            //
            // lstRunLogs
            //
            this.lstRunLogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstRunLogs.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lstRunLogs.FormattingEnabled = true;
            this.lstRunLogs.HorizontalScrollbar = true;
            this.lstRunLogs.Location = new System.Drawing.Point(4, 3);
            this.lstRunLogs.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstRunLogs.Name = "lstRunLogs";
            this.lstRunLogs.Size = new System.Drawing.Size(762, 671);
            this.lstRunLogs.TabIndex = 2;
            this.lstRunLogs.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstRunLogs_DrawItem);
            this.lstRunLogs.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lstRunLogs_MeasureItem);
            this.lstRunLogs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstRunLogs_KeyDown);
            //
            // btnRun
            //
            this.btnRun.Location = new System.Drawing.Point(12, 7);
            this.btnRun.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(357, 27);
            this.btnRun.TabIndex = 98;
            this.btnRun.Text = "Run EFDC+";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            //
            // btnClose
            //
            this.btnClose.Location = new System.Drawing.Point(643, 7);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(105, 27);
            this.btnClose.TabIndex = 99;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // panel1
            //
            this.panel1.Controls.Add(this.tpEFDCRun);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(778, 705);
            this.panel1.TabIndex = 3;
            //
            // panel2
            //
            this.panel2.Controls.Add(this.btnClose);
            this.panel2.Controls.Add(this.btnRun);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 705);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(778, 42);
            this.panel2.TabIndex = 97;
            //
            // frmRun
            //
            this.AcceptButton = this.btnRun;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(778, 747);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRun";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "246612082";
            this.Text = "Run Options for EFDC+";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmRun_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_Run_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmRun_HelpRequested);
            this.Validated += new System.EventHandler(this.frmRun_Validated);
            this.tpEFDCRun.ResumeLayout(false);
            this.tbGeneral.ResumeLayout(false);
            this.grbEXE.ResumeLayout(false);
            this.grbEXE.PerformLayout();
            this.grbGeneral.ResumeLayout(false);
            this.grbGeneral.PerformLayout();
            this.grbRunStatus.ResumeLayout(false);
            this.grbRunStatus.PerformLayout();
            this.grbEE_Linkage.ResumeLayout(false);
            this.grbEE_Linkage.PerformLayout();
            this.grbProjectTitle.ResumeLayout(false);
            this.grbProjectTitle.PerformLayout();
            this.grbRunTitle.ResumeLayout(false);
            this.grbRunTitle.PerformLayout();
            this.grbHybridOptions.ResumeLayout(false);
            this.grbHybridOptions.PerformLayout();
            this.grbMPI.ResumeLayout(false);
            this.grbMPI.PerformLayout();
            this.grbCores.ResumeLayout(false);
            this.grbCores.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOMP)).EndInit();
            this.tpModelTiming.ResumeLayout(false);
            this.grbTiming.ResumeLayout(false);
            this.grbTiming.PerformLayout();
            this.grbDynamic2TL.ResumeLayout(false);
            this.grbDynamic2TL.PerformLayout();
            this.grbDynamic3TL.ResumeLayout(false);
            this.grbDynamic3TL.PerformLayout();
            this.tbDiagonostics.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tbQACheck.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tpEFDCRun;
        public static string EFDC_EXE = "efdc*.exe";
        public static string INTEL_MPI_EXE = "mpiexec.exe";
        public bool IsDecomp { get => chkUseMPI.Checked; }
        private System.Windows.Forms.Button btnRun;
        private System.Collections.Generic.List<Host> m_nodes = new System.Collections.Generic.List<Host>();
        private int numDomains = 1;

        private EVRALIX.EFDC.Model m_model;
        private PelriRio.ActLicense m_lic;
        private EVRALIX.EFDC.Decomposition m_decomp = null;
        private EVRALIX.EFDC.CutDecompositionResult m_cutResult;
        public static int numOutputLines = 0;
        private System.Windows.Forms.Button btnClose;
        private System.EventHandler OnRefreshData;
        public System.Windows.Forms.Form parent = null;

        private System.Windows.Forms.TabPage tbQACheck;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ListBox lstRunLogs;
        private System.Windows.Forms.TabPage tbDiagonostics;

        private System.IO.TextWriter originalConsoleOut;
        private string m_shownL = "";
        private System.Windows.Forms.TabPage tpModelTiming;
        private System.Windows.Forms.GroupBox grbDynamic2TL;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtMaxStep;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtGrowthStep;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtDTSSDHDT;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtRampupLoop;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtDTSSFAC;
        private System.Windows.Forms.CheckBox chkISDYNSTP;
        private System.Windows.Forms.Label lblMinStep;
        private System.Windows.Forms.TextBox txtMinStep;
        private System.Windows.Forms.GroupBox grbDynamic3TL;
        private System.Windows.Forms.CheckBox chk3TLDYN;
        private System.Windows.Forms.Label lbl3TLMinStep;
        private System.Windows.Forms.TextBox txt3TLMinStep;
        private System.Windows.Forms.Label lbl3TLMaxStep;
        private System.Windows.Forms.TextBox txt3TLMaxStep;
        private System.Windows.Forms.Label lbl3TLSafety;
        private System.Windows.Forms.TextBox txt3TLSafety;
        private System.Windows.Forms.Label lbl3TLDHDT;
        private System.Windows.Forms.TextBox txt3TLDHDT;
        private System.Windows.Forms.Label lbl3TLGrowthStep;
        private System.Windows.Forms.TextBox txt3TLGrowthStep;
        private System.Windows.Forms.Label lbl3TLRampup;
        private System.Windows.Forms.TextBox txt3TLRampupLoop;
        private System.Windows.Forms.Button btnEditTiming;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox chkAllTimeSeriesForTiming;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox txtSteps;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox ChkNegativeDepthCourant;
        private System.Windows.Forms.CheckBox ChkWriteLog;
        private System.Windows.Forms.CheckBox chkEnableDiagnostics;
        private System.Windows.Forms.ToolTip toolTipRun;
        private System.Windows.Forms.TabPage tbGeneral;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox txtRunID;
        private System.Windows.Forms.Label lblMethodCaption;
        private System.Windows.Forms.Label lblMethod;
        private System.Windows.Forms.Label lblDomainsCaption;
        private System.Windows.Forms.Label lblDomains;
        private System.Windows.Forms.Label lblLayout;
        private System.Windows.Forms.Label lblWidthICaption;
        private System.Windows.Forms.Label lblWidthI;
        private System.Windows.Forms.Label lblSumIC;
        private System.Windows.Forms.Label lblWidthJCaption;
        private System.Windows.Forms.Label lblWidthJ;
        private System.Windows.Forms.Label lblSumJC;
        private System.Windows.Forms.Label lblCutSummary;
        private System.Windows.Forms.Label lblMpiStatusCaption;
        private System.Windows.Forms.Label lblMpiStatus;
        private System.Windows.Forms.Button btnEditDecomp;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox grbTiming;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtTimeStep;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtTREF;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtNTC;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtTBEGIN;
        private System.Windows.Forms.GroupBox grbProjectTitle;
        private System.Windows.Forms.GroupBox grbRunTitle;
        private System.Windows.Forms.GroupBox grbHybridOptions;
        private System.Windows.Forms.TextBox txtTotalUsedCores;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.GroupBox grbMPI;
        private System.Windows.Forms.GroupBox grbCores;
        private System.Windows.Forms.Label lblKMP_Offset;
        private System.Windows.Forms.TextBox txtKMP_Offset;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblLogicalProcessors;
        private System.Windows.Forms.TextBox txtPhysicalCores;
        private System.Windows.Forms.TextBox txtMaxOMP;
        private System.Windows.Forms.NumericUpDown nudOMP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkUseMPI;
        private System.Windows.Forms.GroupBox grbEXE;
        private System.Windows.Forms.TextBox txtExecutable;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.GroupBox grbGeneral;
        private System.Windows.Forms.CheckBox chkBypassQC;
        private System.Windows.Forms.CheckBox chkNoPause;
        private System.Windows.Forms.GroupBox grbRunStatus;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.ComboBox cbxParam;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtShowL;
        private System.Windows.Forms.TextBox txtInterval;
        private System.Windows.Forms.TextBox txtShowI;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtLogType;
        private System.Windows.Forms.TextBox txtShowJ;
        private System.Windows.Forms.Label lblClass;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox grbEE_Linkage;
        private System.Windows.Forms.CheckBox chkEEArrays;
        private System.Windows.Forms.TextBox txtFreq;
        private System.Windows.Forms.CheckBox chkOverwrite;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkAutoGen;
        private System.Windows.Forms.TextBox txtProjectTitle;
        private System.Windows.Forms.TextBox txtRunTitle;
    }
}
