namespace EVRALIX.EE
{
    partial class frmWQOptions
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.btnBoundaryConditions_Dry = new System.Windows.Forms.Button();
            this.btnBoundaryConditions_West = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cboBoundaryCondition = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.cbxZeroNegativeConcenstration = new System.Windows.Forms.CheckBox();
            this.cbxOutputNegativeConc = new System.Windows.Forms.CheckBox();
            this.cbxOutputRestartFile = new System.Windows.Forms.CheckBox();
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
            this.btnInitWQParamFromFile = new System.Windows.Forms.Button();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.txtWQTimeSerieNum = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.btnWQTimeSerieConc = new System.Windows.Forms.Button();
            this.btnConvertConctoML = new System.Windows.Forms.Button();
            this.btnConvertMLtoConc = new System.Windows.Forms.Button();
            this.btnImportConcFile = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grbShellfish = new System.Windows.Forms.GroupBox();
            this.chkZooplankton = new System.Windows.Forms.CheckBox();
            this.chkShellfishFarm = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.groupBox8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.grbShellfish.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.btnBoundaryConditions_Dry);
            this.groupBox8.Controls.Add(this.btnBoundaryConditions_West);
            this.groupBox8.Location = new System.Drawing.Point(10, 222);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Size = new System.Drawing.Size(355, 95);
            this.groupBox8.TabIndex = 55;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Atmospheric Deposition";
            // 
            // btnBoundaryConditions_Dry
            // 
            this.btnBoundaryConditions_Dry.Location = new System.Drawing.Point(149, 58);
            this.btnBoundaryConditions_Dry.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBoundaryConditions_Dry.Name = "btnBoundaryConditions_Dry";
            this.btnBoundaryConditions_Dry.Size = new System.Drawing.Size(111, 27);
            this.btnBoundaryConditions_Dry.TabIndex = 51;
            this.btnBoundaryConditions_Dry.Text = "Dry Deposition";
            this.btnBoundaryConditions_Dry.UseVisualStyleBackColor = true;
            this.btnBoundaryConditions_Dry.Click += new System.EventHandler(this.btnBoundaryConditions_Dry_Click);
            // 
            // btnBoundaryConditions_West
            // 
            this.btnBoundaryConditions_West.Location = new System.Drawing.Point(149, 24);
            this.btnBoundaryConditions_West.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBoundaryConditions_West.Name = "btnBoundaryConditions_West";
            this.btnBoundaryConditions_West.Size = new System.Drawing.Size(111, 27);
            this.btnBoundaryConditions_West.TabIndex = 50;
            this.btnBoundaryConditions_West.Text = "Wet Deposition";
            this.btnBoundaryConditions_West.UseVisualStyleBackColor = true;
            this.btnBoundaryConditions_West.Click += new System.EventHandler(this.btnBoundaryConditions_West_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label12);
            this.groupBox7.Controls.Add(this.cboBoundaryCondition);
            this.groupBox7.Location = new System.Drawing.Point(10, 66);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(758, 54);
            this.groupBox7.TabIndex = 54;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Eutrophication Point Source Loading";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 20);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(83, 23);
            this.label12.TabIndex = 0;
            this.label12.Text = "Options:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboBoundaryCondition
            // 
            this.cboBoundaryCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBoundaryCondition.FormattingEnabled = true;
            this.cboBoundaryCondition.Location = new System.Drawing.Point(98, 20);
            this.cboBoundaryCondition.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboBoundaryCondition.Name = "cboBoundaryCondition";
            this.cboBoundaryCondition.Size = new System.Drawing.Size(391, 23);
            this.cboBoundaryCondition.TabIndex = 51;
            this.cboBoundaryCondition.SelectedIndexChanged += new System.EventHandler(this.cboBoundaryCondition_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(678, 492);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 29);
            this.btnCancel.TabIndex = 58;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(570, 492);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 29);
            this.btnOK.TabIndex = 57;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.cbxZeroNegativeConcenstration);
            this.groupBox14.Controls.Add(this.cbxOutputNegativeConc);
            this.groupBox14.Controls.Add(this.cbxOutputRestartFile);
            this.groupBox14.Location = new System.Drawing.Point(384, 222);
            this.groupBox14.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Size = new System.Drawing.Size(384, 95);
            this.groupBox14.TabIndex = 60;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Miscellaneous";
            // 
            // cbxZeroNegativeConcenstration
            // 
            this.cbxZeroNegativeConcenstration.AutoSize = true;
            this.cbxZeroNegativeConcenstration.Location = new System.Drawing.Point(8, 69);
            this.cbxZeroNegativeConcenstration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxZeroNegativeConcenstration.Name = "cbxZeroNegativeConcenstration";
            this.cbxZeroNegativeConcenstration.Size = new System.Drawing.Size(184, 19);
            this.cbxZeroNegativeConcenstration.TabIndex = 3;
            this.cbxZeroNegativeConcenstration.Text = "Zero Negative Concentrations";
            this.cbxZeroNegativeConcenstration.UseVisualStyleBackColor = true;
            // 
            // cbxOutputNegativeConc
            // 
            this.cbxOutputNegativeConc.AutoSize = true;
            this.cbxOutputNegativeConc.Location = new System.Drawing.Point(8, 44);
            this.cbxOutputNegativeConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOutputNegativeConc.Name = "cbxOutputNegativeConc";
            this.cbxOutputNegativeConc.Size = new System.Drawing.Size(212, 19);
            this.cbxOutputNegativeConc.TabIndex = 2;
            this.cbxOutputNegativeConc.Text = "Output Negative Conc. Diagnostics";
            this.cbxOutputNegativeConc.UseVisualStyleBackColor = true;
            // 
            // cbxOutputRestartFile
            // 
            this.cbxOutputRestartFile.AutoSize = true;
            this.cbxOutputRestartFile.Location = new System.Drawing.Point(8, 20);
            this.cbxOutputRestartFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOutputRestartFile.Name = "cbxOutputRestartFile";
            this.cbxOutputRestartFile.Size = new System.Drawing.Size(219, 19);
            this.cbxOutputRestartFile.TabIndex = 1;
            this.cbxOutputRestartFile.Text = "Output Restart File (WQWCRST.OUT)";
            this.cbxOutputRestartFile.UseVisualStyleBackColor = true;
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.txtElevOffset);
            this.groupBox18.Controls.Add(this.label21);
            this.groupBox18.Controls.Add(this.label20);
            this.groupBox18.Controls.Add(this.label19);
            this.groupBox18.Controls.Add(this.cbxDOSelev);
            this.groupBox18.Controls.Add(this.cbxDOSfrom);
            this.groupBox18.Location = new System.Drawing.Point(384, 362);
            this.groupBox18.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox18.Size = new System.Drawing.Size(384, 121);
            this.groupBox18.TabIndex = 62;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "DO Saturation Options";
            // 
            // txtElevOffset
            // 
            this.txtElevOffset.Location = new System.Drawing.Point(204, 85);
            this.txtElevOffset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtElevOffset.Name = "txtElevOffset";
            this.txtElevOffset.Size = new System.Drawing.Size(67, 23);
            this.txtElevOffset.TabIndex = 8;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(8, 85);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(189, 23);
            this.label21.TabIndex = 7;
            this.label21.Text = "Elevation Offset (m):";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label20.Location = new System.Drawing.Point(4, 54);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(194, 23);
            this.label20.TabIndex = 2;
            this.label20.Text = "Elevation Adjusment Approach:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label19.Location = new System.Drawing.Point(18, 22);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(180, 23);
            this.label19.TabIndex = 2;
            this.label19.Text = "Saturation Formulation:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDOSelev
            // 
            this.cbxDOSelev.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDOSelev.FormattingEnabled = true;
            this.cbxDOSelev.Items.AddRange(new object[] {
            "Not used",
            "Chapra et al. (1997)",
            "Zison et al. (1978)"});
            this.cbxDOSelev.Location = new System.Drawing.Point(204, 54);
            this.cbxDOSelev.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDOSelev.Name = "cbxDOSelev";
            this.cbxDOSelev.Size = new System.Drawing.Size(163, 23);
            this.cbxDOSelev.TabIndex = 3;
            // 
            // cbxDOSfrom
            // 
            this.cbxDOSfrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDOSfrom.FormattingEnabled = true;
            this.cbxDOSfrom.Items.AddRange(new object[] {
            "Garcia and Gordon (1992)",
            "Chapra et al. (1997)",
            "Genet et al. (1974) "});
            this.cbxDOSfrom.Location = new System.Drawing.Point(204, 22);
            this.cbxDOSfrom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDOSfrom.Name = "cbxDOSfrom";
            this.cbxDOSfrom.Size = new System.Drawing.Size(163, 23);
            this.cbxDOSfrom.TabIndex = 3;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtReadAdj);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.cbxReaerationOpt);
            this.groupBox4.Controls.Add(this.txtKRO);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Location = new System.Drawing.Point(10, 362);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(355, 121);
            this.groupBox4.TabIndex = 61;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Reaeration Options";
            // 
            // txtReadAdj
            // 
            this.txtReadAdj.Location = new System.Drawing.Point(271, 83);
            this.txtReadAdj.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtReadAdj.Name = "txtReadAdj";
            this.txtReadAdj.Size = new System.Drawing.Size(67, 23);
            this.txtReadAdj.TabIndex = 6;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(49, 83);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(219, 23);
            this.label18.TabIndex = 5;
            this.label18.Text = "Reaeration Adjustment Factor:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(16, 21);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(78, 23);
            this.label9.TabIndex = 0;
            this.label9.Text = "Option:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxReaerationOpt
            // 
            this.cbxReaerationOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxReaerationOpt.FormattingEnabled = true;
            this.cbxReaerationOpt.Items.AddRange(new object[] {
            "Constant(WQKRO)",
            "Constant + Wind Generated",
            "O'Connor-Dobbins (1958)",
            "Owens & Gibbs(1964)",
            "Owens & Gibbs(Modified)"});
            this.cbxReaerationOpt.Location = new System.Drawing.Point(98, 22);
            this.cbxReaerationOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxReaerationOpt.Name = "cbxReaerationOpt";
            this.cbxReaerationOpt.Size = new System.Drawing.Size(240, 23);
            this.cbxReaerationOpt.TabIndex = 1;
            // 
            // txtKRO
            // 
            this.txtKRO.Location = new System.Drawing.Point(271, 53);
            this.txtKRO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKRO.Name = "txtKRO";
            this.txtKRO.Size = new System.Drawing.Size(67, 23);
            this.txtKRO.TabIndex = 4;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(49, 53);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(219, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "Reaeration Constant:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnInitWQParamFromFile
            // 
            this.btnInitWQParamFromFile.Location = new System.Drawing.Point(384, 324);
            this.btnInitWQParamFromFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInitWQParamFromFile.Name = "btnInitWQParamFromFile";
            this.btnInitWQParamFromFile.Size = new System.Drawing.Size(251, 27);
            this.btnInitWQParamFromFile.TabIndex = 63;
            this.btnInitWQParamFromFile.Text = "Initialize WQ Parameters from File";
            this.btnInitWQParamFromFile.UseVisualStyleBackColor = true;
            this.btnInitWQParamFromFile.Click += new System.EventHandler(this.btnInitWQParamFromFile_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.txtWQTimeSerieNum);
            this.groupBox9.Controls.Add(this.label22);
            this.groupBox9.Controls.Add(this.btnWQTimeSerieConc);
            this.groupBox9.Controls.Add(this.btnConvertConctoML);
            this.groupBox9.Controls.Add(this.btnConvertMLtoConc);
            this.groupBox9.Controls.Add(this.btnImportConcFile);
            this.groupBox9.Location = new System.Drawing.Point(10, 125);
            this.groupBox9.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox9.Size = new System.Drawing.Size(758, 91);
            this.groupBox9.TabIndex = 64;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Time Series Data";
            // 
            // txtWQTimeSerieNum
            // 
            this.txtWQTimeSerieNum.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtWQTimeSerieNum.Location = new System.Drawing.Point(323, 22);
            this.txtWQTimeSerieNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWQTimeSerieNum.Name = "txtWQTimeSerieNum";
            this.txtWQTimeSerieNum.ReadOnly = true;
            this.txtWQTimeSerieNum.Size = new System.Drawing.Size(70, 23);
            this.txtWQTimeSerieNum.TabIndex = 53;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(3, 24);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(312, 23);
            this.label22.TabIndex = 59;
            this.label22.Text = "Eutrophication Mass Loading && Concentration:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnWQTimeSerieConc
            // 
            this.btnWQTimeSerieConc.Location = new System.Drawing.Point(401, 20);
            this.btnWQTimeSerieConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnWQTimeSerieConc.Name = "btnWQTimeSerieConc";
            this.btnWQTimeSerieConc.Size = new System.Drawing.Size(51, 27);
            this.btnWQTimeSerieConc.TabIndex = 54;
            this.btnWQTimeSerieConc.Text = "Edit";
            this.btnWQTimeSerieConc.UseVisualStyleBackColor = true;
            this.btnWQTimeSerieConc.Click += new System.EventHandler(this.btnWQTimeSerieConc_Click);
            // 
            // btnConvertConctoML
            // 
            this.btnConvertConctoML.Location = new System.Drawing.Point(560, 20);
            this.btnConvertConctoML.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnConvertConctoML.Name = "btnConvertConctoML";
            this.btnConvertConctoML.Size = new System.Drawing.Size(181, 27);
            this.btnConvertConctoML.TabIndex = 55;
            this.btnConvertConctoML.Text = "Convert to Mass Loading";
            this.toolTip1.SetToolTip(this.btnConvertConctoML, "Convert Concentration to Mass Loading data series");
            this.btnConvertConctoML.UseVisualStyleBackColor = true;
            this.btnConvertConctoML.Click += new System.EventHandler(this.btnConvertConctoML_Click);
            // 
            // btnConvertMLtoConc
            // 
            this.btnConvertMLtoConc.Location = new System.Drawing.Point(560, 53);
            this.btnConvertMLtoConc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnConvertMLtoConc.Name = "btnConvertMLtoConc";
            this.btnConvertMLtoConc.Size = new System.Drawing.Size(181, 27);
            this.btnConvertMLtoConc.TabIndex = 56;
            this.btnConvertMLtoConc.Text = "Convert to Concentration";
            this.toolTip1.SetToolTip(this.btnConvertMLtoConc, "Convert Mass Loading to Concentration data series");
            this.btnConvertMLtoConc.UseVisualStyleBackColor = true;
            this.btnConvertMLtoConc.Click += new System.EventHandler(this.btnConvertMLtoConc_Click);
            // 
            // btnImportConcFile
            // 
            this.btnImportConcFile.Location = new System.Drawing.Point(470, 20);
            this.btnImportConcFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnImportConcFile.Name = "btnImportConcFile";
            this.btnImportConcFile.Size = new System.Drawing.Size(72, 27);
            this.btnImportConcFile.TabIndex = 57;
            this.btnImportConcFile.Text = "Import";
            this.btnImportConcFile.UseVisualStyleBackColor = true;
            this.btnImportConcFile.Click += new System.EventHandler(this.btnImportConcFile_Click);
            // 
            // grbShellfish
            // 
            this.grbShellfish.Controls.Add(this.chkZooplankton);
            this.grbShellfish.Controls.Add(this.chkShellfishFarm);
            this.grbShellfish.Location = new System.Drawing.Point(10, 12);
            this.grbShellfish.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbShellfish.Name = "grbShellfish";
            this.grbShellfish.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbShellfish.Size = new System.Drawing.Size(758, 53);
            this.grbShellfish.TabIndex = 54;
            this.grbShellfish.TabStop = false;
            this.grbShellfish.Text = "Submodules";
            // 
            // chkZooplankton
            // 
            this.chkZooplankton.AutoSize = true;
            this.chkZooplankton.Location = new System.Drawing.Point(299, 22);
            this.chkZooplankton.Name = "chkZooplankton";
            this.chkZooplankton.Size = new System.Drawing.Size(130, 19);
            this.chkZooplankton.TabIndex = 54;
            this.chkZooplankton.Text = "Active Zooplankton";
            this.chkZooplankton.UseVisualStyleBackColor = true;
            // 
            // chkShellfishFarm
            // 
            this.chkShellfishFarm.AutoSize = true;
            this.chkShellfishFarm.Location = new System.Drawing.Point(20, 22);
            this.chkShellfishFarm.Name = "chkShellfishFarm";
            this.chkShellfishFarm.Size = new System.Drawing.Size(136, 19);
            this.chkShellfishFarm.TabIndex = 54;
            this.chkShellfishFarm.Text = "Active Shellfish Farm";
            this.chkShellfishFarm.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 530);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new System.Drawing.Size(777, 24);
            this.statusStrip1.TabIndex = 65;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(604, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.AutoSize = false;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(158, 18);
            // 
            // frmWQOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(777, 554);
            this.Controls.Add(this.groupBox9);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnInitWQParamFromFile);
            this.Controls.Add(this.groupBox18);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.grbShellfish);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWQOptions";
            this.Text = "General Options";
            this.groupBox8.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.grbShellfish.ResumeLayout(false);
            this.grbShellfish.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Button btnBoundaryConditions_Dry;
        private System.Windows.Forms.Button btnBoundaryConditions_West;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cboBoundaryCondition;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.CheckBox cbxZeroNegativeConcenstration;
        private System.Windows.Forms.CheckBox cbxOutputNegativeConc;
        private System.Windows.Forms.CheckBox cbxOutputRestartFile;
        private System.Windows.Forms.GroupBox groupBox18;
        private System.Windows.Forms.TextBox txtElevOffset;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cbxDOSelev;
        private System.Windows.Forms.ComboBox cbxDOSfrom;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtReadAdj;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbxReaerationOpt;
        private System.Windows.Forms.TextBox txtKRO;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btnInitWQParamFromFile;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Button btnWQTimeSerieConc;
        private System.Windows.Forms.Button btnConvertConctoML;
        private System.Windows.Forms.Button btnConvertMLtoConc;
        private System.Windows.Forms.Button btnImportConcFile;
        private System.Windows.Forms.Button btnImportMLFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnWQTimeSerie;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox grbShellfish;
        private System.Windows.Forms.CheckBox chkShellfishFarm;
        private System.Windows.Forms.CheckBox chkZooplankton;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.TextBox txtWQTimeSerieNum;
    }
}
