namespace EVRALIX.EE
{
    partial class frmCalibParams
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnGetIJ = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txbID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txbX = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txbY = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txbPathName = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkUse = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txbFilter = new System.Windows.Forms.TextBox();
            this.btnBrowseFLine = new System.Windows.Forms.Button();
            this.txtFluxLine = new System.Windows.Forms.TextBox();
            this.lblFLine = new System.Windows.Forms.Label();
            this.lblMult = new System.Windows.Forms.Label();
            this.txtMult = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtGroup = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.grpParams = new System.Windows.Forms.GroupBox();
            this.grpIceOption = new System.Windows.Forms.GroupBox();
            this.chkIncludeIce = new System.Windows.Forms.CheckBox();
            this.grpBioOptions = new System.Windows.Forms.GroupBox();
            this.cbxAlgClass = new System.Windows.Forms.ComboBox();
            this.cbxWQUnitOpt = new System.Windows.Forms.ComboBox();
            this.lblWQUnitOpt = new System.Windows.Forms.Label();
            this.chkTolPhyto = new System.Windows.Forms.CheckBox();
            this.chkTolAttached = new System.Windows.Forms.CheckBox();
            this.lblAlgClass = new System.Windows.Forms.Label();
            this.groupDiagenesis = new System.Windows.Forms.GroupBox();
            this.lblDiagenesis = new System.Windows.Forms.Label();
            this.cbxSedSD = new System.Windows.Forms.ComboBox();
            this.lblSedSD = new System.Windows.Forms.Label();
            this.grpIrrad = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtIrradianceDepth = new System.Windows.Forms.TextBox();
            this.grpDO = new System.Windows.Forms.GroupBox();
            this.rdAnoxicVolume = new System.Windows.Forms.RadioButton();
            this.rdStaturation = new System.Windows.Forms.RadioButton();
            this.rdConcentration = new System.Windows.Forms.RadioButton();
            this.txtDOCutoff = new System.Windows.Forms.TextBox();
            this.lblDOCutoff = new System.Windows.Forms.Label();
            this.grpSEDZLJ = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxSEDZLJ = new System.Windows.Forms.ComboBox();
            this.grpClass = new System.Windows.Forms.GroupBox();
            this.chkTotalClasses = new System.Windows.Forms.CheckBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.cbxToxOpt = new System.Windows.Forms.ComboBox();
            this.lblToxOpt = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.cbxBCGroups = new System.Windows.Forms.ComboBox();
            this.cbxLayerOpt = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.lblLayer = new System.Windows.Forms.Label();
            this.txtFixedDepth = new System.Windows.Forms.TextBox();
            this.grpGroup = new System.Windows.Forms.GroupBox();
            this.cbxParameters = new EVRALIX.WQCombo();
            this.label12 = new System.Windows.Forms.Label();
            this.cbxGroups = new System.Windows.Forms.ComboBox();
            this.lblParameter = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.grpParams.SuspendLayout();
            this.grpIceOption.SuspendLayout();
            this.grpBioOptions.SuspendLayout();
            this.groupDiagenesis.SuspendLayout();
            this.grpIrrad.SuspendLayout();
            this.grpDO.SuspendLayout();
            this.grpSEDZLJ.SuspendLayout();
            this.grpClass.SuspendLayout();
            this.grpLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.grpGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnGetIJ);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 492);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(749, 40);
            this.panel1.TabIndex = 43;
            // 
            // btnGetIJ
            // 
            this.btnGetIJ.Location = new System.Drawing.Point(446, 6);
            this.btnGetIJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGetIJ.Name = "btnGetIJ";
            this.btnGetIJ.Size = new System.Drawing.Size(91, 27);
            this.btnGetIJ.TabIndex = 51;
            this.btnGetIJ.Text = "&Get I && J";
            this.btnGetIJ.UseVisualStyleBackColor = true;
            this.btnGetIJ.Click += new System.EventHandler(this.btnGetIJ_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(548, 6);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(91, 27);
            this.btnOK.TabIndex = 52;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(653, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 53;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "ID:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txbID
            // 
            this.txbID.Location = new System.Drawing.Point(78, 14);
            this.txbID.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txbID.Name = "txbID";
            this.txbID.Size = new System.Drawing.Size(188, 23);
            this.txbID.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(13, 43);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 23);
            this.label4.TabIndex = 2;
            this.label4.Text = "X (m):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txbX
            // 
            this.txbX.Location = new System.Drawing.Point(78, 43);
            this.txbX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txbX.Name = "txbX";
            this.txbX.Size = new System.Drawing.Size(188, 23);
            this.txbX.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(13, 73);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 23);
            this.label5.TabIndex = 4;
            this.label5.Text = "Y (m):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txbY
            // 
            this.txbY.Location = new System.Drawing.Point(78, 73);
            this.txbY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txbY.Name = "txbY";
            this.txbY.Size = new System.Drawing.Size(188, 23);
            this.txbY.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 17);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 15);
            this.label7.TabIndex = 45;
            this.label7.Text = "Data File:";
            // 
            // txbPathName
            // 
            this.txbPathName.Location = new System.Drawing.Point(77, 14);
            this.txbPathName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txbPathName.Name = "txbPathName";
            this.txbPathName.Size = new System.Drawing.Size(568, 23);
            this.txbPathName.TabIndex = 46;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(653, 12);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(88, 27);
            this.btnBrowse.TabIndex = 47;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkUse
            // 
            this.chkUse.AutoSize = true;
            this.chkUse.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkUse.Location = new System.Drawing.Point(221, 136);
            this.chkUse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUse.Name = "chkUse";
            this.chkUse.Size = new System.Drawing.Size(45, 19);
            this.chkUse.TabIndex = 12;
            this.chkUse.Text = "Use";
            this.chkUse.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkUse.UseVisualStyleBackColor = true;
            this.chkUse.Visible = false;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(13, 104);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(61, 23);
            this.label9.TabIndex = 6;
            this.label9.Text = "Filter:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txbFilter
            // 
            this.txbFilter.Location = new System.Drawing.Point(78, 104);
            this.txbFilter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txbFilter.Name = "txbFilter";
            this.txbFilter.Size = new System.Drawing.Size(58, 23);
            this.txbFilter.TabIndex = 7;
            // 
            // btnBrowseFLine
            // 
            this.btnBrowseFLine.Location = new System.Drawing.Point(653, 42);
            this.btnBrowseFLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseFLine.Name = "btnBrowseFLine";
            this.btnBrowseFLine.Size = new System.Drawing.Size(88, 27);
            this.btnBrowseFLine.TabIndex = 50;
            this.btnBrowseFLine.Text = "Browse";
            this.btnBrowseFLine.UseVisualStyleBackColor = true;
            this.btnBrowseFLine.Click += new System.EventHandler(this.btnBrowseFLine_Click);
            // 
            // txtFluxLine
            // 
            this.txtFluxLine.Location = new System.Drawing.Point(77, 44);
            this.txtFluxLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFluxLine.Name = "txtFluxLine";
            this.txtFluxLine.Size = new System.Drawing.Size(568, 23);
            this.txtFluxLine.TabIndex = 49;
            // 
            // lblFLine
            // 
            this.lblFLine.AutoSize = true;
            this.lblFLine.Location = new System.Drawing.Point(9, 46);
            this.lblFLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFLine.Name = "lblFLine";
            this.lblFLine.Size = new System.Drawing.Size(57, 15);
            this.lblFLine.TabIndex = 48;
            this.lblFLine.Text = "Flux Line:";
            // 
            // lblMult
            // 
            this.lblMult.Location = new System.Drawing.Point(13, 134);
            this.lblMult.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMult.Name = "lblMult";
            this.lblMult.Size = new System.Drawing.Size(61, 23);
            this.lblMult.TabIndex = 10;
            this.lblMult.Text = "Mult:";
            this.lblMult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMult
            // 
            this.txtMult.Location = new System.Drawing.Point(78, 134);
            this.txtMult.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMult.Name = "txtMult";
            this.txtMult.Size = new System.Drawing.Size(58, 23);
            this.txtMult.TabIndex = 11;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(144, 104);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(61, 23);
            this.label8.TabIndex = 8;
            this.label8.Text = "Group:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGroup
            // 
            this.txtGroup.Location = new System.Drawing.Point(208, 104);
            this.txtGroup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroup.Name = "txtGroup";
            this.txtGroup.Size = new System.Drawing.Size(58, 23);
            this.txtGroup.TabIndex = 9;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txbPathName);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.btnBrowseFLine);
            this.panel2.Controls.Add(this.btnBrowse);
            this.panel2.Controls.Add(this.txtFluxLine);
            this.panel2.Controls.Add(this.lblFLine);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 418);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(749, 74);
            this.panel2.TabIndex = 42;
            // 
            // grpParams
            // 
            this.grpParams.Controls.Add(this.grpIceOption);
            this.grpParams.Controls.Add(this.grpBioOptions);
            this.grpParams.Controls.Add(this.groupDiagenesis);
            this.grpParams.Controls.Add(this.grpIrrad);
            this.grpParams.Controls.Add(this.grpDO);
            this.grpParams.Controls.Add(this.grpSEDZLJ);
            this.grpParams.Controls.Add(this.grpClass);
            this.grpParams.Controls.Add(this.grpLayer);
            this.grpParams.Controls.Add(this.grpGroup);
            this.grpParams.Location = new System.Drawing.Point(274, 9);
            this.grpParams.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpParams.Name = "grpParams";
            this.grpParams.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpParams.Size = new System.Drawing.Size(467, 390);
            this.grpParams.TabIndex = 40;
            this.grpParams.TabStop = false;
            this.grpParams.Text = "Define Parameter to Plot";
            // 
            // grpIceOption
            // 
            this.grpIceOption.Controls.Add(this.chkIncludeIce);
            this.grpIceOption.Location = new System.Drawing.Point(475, 303);
            this.grpIceOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Name = "grpIceOption";
            this.grpIceOption.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Size = new System.Drawing.Size(451, 44);
            this.grpIceOption.TabIndex = 44;
            this.grpIceOption.TabStop = false;
            this.grpIceOption.Text = "Ice Options";
            // 
            // chkIncludeIce
            // 
            this.chkIncludeIce.AutoSize = true;
            this.chkIncludeIce.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIncludeIce.Location = new System.Drawing.Point(24, 19);
            this.chkIncludeIce.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkIncludeIce.Name = "chkIncludeIce";
            this.chkIncludeIce.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkIncludeIce.Size = new System.Drawing.Size(195, 19);
            this.chkIncludeIce.TabIndex = 11;
            this.chkIncludeIce.Text = "Include Equivalent Ice Thickness";
            this.chkIncludeIce.UseVisualStyleBackColor = true;
            // 
            // grpBioOptions
            // 
            this.grpBioOptions.Controls.Add(this.cbxAlgClass);
            this.grpBioOptions.Controls.Add(this.cbxWQUnitOpt);
            this.grpBioOptions.Controls.Add(this.lblWQUnitOpt);
            this.grpBioOptions.Controls.Add(this.chkTolPhyto);
            this.grpBioOptions.Controls.Add(this.chkTolAttached);
            this.grpBioOptions.Controls.Add(this.lblAlgClass);
            this.grpBioOptions.Location = new System.Drawing.Point(8, 276);
            this.grpBioOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBioOptions.Name = "grpBioOptions";
            this.grpBioOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBioOptions.Size = new System.Drawing.Size(451, 106);
            this.grpBioOptions.TabIndex = 43;
            this.grpBioOptions.TabStop = false;
            this.grpBioOptions.Tag = "2";
            this.grpBioOptions.Text = "Biota Options";
            // 
            // cbxAlgClass
            // 
            this.cbxAlgClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAlgClass.Enabled = false;
            this.cbxAlgClass.FormattingEnabled = true;
            this.cbxAlgClass.Location = new System.Drawing.Point(122, 18);
            this.cbxAlgClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxAlgClass.Name = "cbxAlgClass";
            this.cbxAlgClass.Size = new System.Drawing.Size(321, 23);
            this.cbxAlgClass.TabIndex = 6;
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
            this.cbxWQUnitOpt.Location = new System.Drawing.Point(122, 73);
            this.cbxWQUnitOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWQUnitOpt.Name = "cbxWQUnitOpt";
            this.cbxWQUnitOpt.Size = new System.Drawing.Size(321, 23);
            this.cbxWQUnitOpt.TabIndex = 10;
            // 
            // lblWQUnitOpt
            // 
            this.lblWQUnitOpt.Location = new System.Drawing.Point(10, 69);
            this.lblWQUnitOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWQUnitOpt.Name = "lblWQUnitOpt";
            this.lblWQUnitOpt.Size = new System.Drawing.Size(110, 23);
            this.lblWQUnitOpt.TabIndex = 9;
            this.lblWQUnitOpt.Text = "Unit Options:";
            this.lblWQUnitOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTolPhyto
            // 
            this.chkTolPhyto.AutoSize = true;
            this.chkTolPhyto.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolPhyto.Location = new System.Drawing.Point(122, 48);
            this.chkTolPhyto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTolPhyto.Name = "chkTolPhyto";
            this.chkTolPhyto.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolPhyto.Size = new System.Drawing.Size(132, 19);
            this.chkTolPhyto.TabIndex = 2;
            this.chkTolPhyto.Text = "Total Phytoplankton";
            this.chkTolPhyto.UseVisualStyleBackColor = true;
            this.chkTolPhyto.CheckedChanged += new System.EventHandler(this.chkTolPhyto_CheckedChanged);
            // 
            // chkTolAttached
            // 
            this.chkTolAttached.AutoSize = true;
            this.chkTolAttached.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolAttached.Location = new System.Drawing.Point(341, 46);
            this.chkTolAttached.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTolAttached.Name = "chkTolAttached";
            this.chkTolAttached.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolAttached.Size = new System.Drawing.Size(102, 19);
            this.chkTolAttached.TabIndex = 2;
            this.chkTolAttached.Text = "Total Attached";
            this.chkTolAttached.UseVisualStyleBackColor = true;
            this.chkTolAttached.CheckedChanged += new System.EventHandler(this.chkTolAttached_CheckedChanged);
            // 
            // lblAlgClass
            // 
            this.lblAlgClass.Location = new System.Drawing.Point(28, 18);
            this.lblAlgClass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAlgClass.Name = "lblAlgClass";
            this.lblAlgClass.Size = new System.Drawing.Size(92, 23);
            this.lblAlgClass.TabIndex = 5;
            this.lblAlgClass.Text = "Class:";
            this.lblAlgClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupDiagenesis
            // 
            this.groupDiagenesis.Controls.Add(this.lblDiagenesis);
            this.groupDiagenesis.Controls.Add(this.cbxSedSD);
            this.groupDiagenesis.Controls.Add(this.lblSedSD);
            this.groupDiagenesis.Location = new System.Drawing.Point(475, 232);
            this.groupDiagenesis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupDiagenesis.Name = "groupDiagenesis";
            this.groupDiagenesis.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupDiagenesis.Size = new System.Drawing.Size(451, 65);
            this.groupDiagenesis.TabIndex = 42;
            this.groupDiagenesis.TabStop = false;
            this.groupDiagenesis.Text = "Sediment Diagenesis";
            // 
            // lblDiagenesis
            // 
            this.lblDiagenesis.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDiagenesis.Location = new System.Drawing.Point(8, 28);
            this.lblDiagenesis.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDiagenesis.Name = "lblDiagenesis";
            this.lblDiagenesis.Size = new System.Drawing.Size(106, 23);
            this.lblDiagenesis.TabIndex = 45;
            this.lblDiagenesis.Text = "Class:";
            this.lblDiagenesis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSedSD
            // 
            this.cbxSedSD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSedSD.FormattingEnabled = true;
            this.cbxSedSD.Items.AddRange(new object[] {
            "Total",
            "G-Class 1",
            "G-Class 2",
            "G-Class 3"});
            this.cbxSedSD.Location = new System.Drawing.Point(122, 27);
            this.cbxSedSD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxSedSD.Name = "cbxSedSD";
            this.cbxSedSD.Size = new System.Drawing.Size(321, 23);
            this.cbxSedSD.TabIndex = 44;
            // 
            // lblSedSD
            // 
            this.lblSedSD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSedSD.Location = new System.Drawing.Point(99, 28);
            this.lblSedSD.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSedSD.Name = "lblSedSD";
            this.lblSedSD.Size = new System.Drawing.Size(111, 23);
            this.lblSedSD.TabIndex = 43;
            this.lblSedSD.Text = "Sed Class:";
            this.lblSedSD.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpIrrad
            // 
            this.grpIrrad.Controls.Add(this.label2);
            this.grpIrrad.Controls.Add(this.txtIrradianceDepth);
            this.grpIrrad.Location = new System.Drawing.Point(475, 33);
            this.grpIrrad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIrrad.Name = "grpIrrad";
            this.grpIrrad.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIrrad.Size = new System.Drawing.Size(451, 57);
            this.grpIrrad.TabIndex = 30;
            this.grpIrrad.TabStop = false;
            this.grpIrrad.Text = "Irradiance";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 20);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 23);
            this.label2.TabIndex = 31;
            this.label2.Text = "Depth (m):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIrradianceDepth
            // 
            this.txtIrradianceDepth.Location = new System.Drawing.Point(122, 22);
            this.txtIrradianceDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIrradianceDepth.Name = "txtIrradianceDepth";
            this.txtIrradianceDepth.Size = new System.Drawing.Size(75, 23);
            this.txtIrradianceDepth.TabIndex = 32;
            this.txtIrradianceDepth.Text = "16";
            // 
            // grpDO
            // 
            this.grpDO.Controls.Add(this.rdAnoxicVolume);
            this.grpDO.Controls.Add(this.rdStaturation);
            this.grpDO.Controls.Add(this.rdConcentration);
            this.grpDO.Controls.Add(this.txtDOCutoff);
            this.grpDO.Controls.Add(this.lblDOCutoff);
            this.grpDO.Location = new System.Drawing.Point(475, 152);
            this.grpDO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpDO.Name = "grpDO";
            this.grpDO.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpDO.Size = new System.Drawing.Size(451, 78);
            this.grpDO.TabIndex = 36;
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
            this.rdAnoxicVolume.Size = new System.Drawing.Size(105, 19);
            this.rdAnoxicVolume.TabIndex = 39;
            this.rdAnoxicVolume.Tag = "2";
            this.rdAnoxicVolume.Text = "Anoxic Volume";
            this.rdAnoxicVolume.UseVisualStyleBackColor = true;
            this.rdAnoxicVolume.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // rdStaturation
            // 
            this.rdStaturation.AutoSize = true;
            this.rdStaturation.Location = new System.Drawing.Point(241, 22);
            this.rdStaturation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdStaturation.Name = "rdStaturation";
            this.rdStaturation.Size = new System.Drawing.Size(92, 19);
            this.rdStaturation.TabIndex = 38;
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
            this.rdConcentration.TabIndex = 37;
            this.rdConcentration.TabStop = true;
            this.rdConcentration.Tag = "0";
            this.rdConcentration.Text = "Concentration";
            this.rdConcentration.UseVisualStyleBackColor = true;
            this.rdConcentration.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // txtDOCutoff
            // 
            this.txtDOCutoff.Location = new System.Drawing.Point(306, 45);
            this.txtDOCutoff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDOCutoff.Name = "txtDOCutoff";
            this.txtDOCutoff.Size = new System.Drawing.Size(46, 23);
            this.txtDOCutoff.TabIndex = 41;
            this.txtDOCutoff.Text = "2";
            this.txtDOCutoff.Visible = false;
            // 
            // lblDOCutoff
            // 
            this.lblDOCutoff.Location = new System.Drawing.Point(195, 44);
            this.lblDOCutoff.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDOCutoff.Name = "lblDOCutoff";
            this.lblDOCutoff.Size = new System.Drawing.Size(108, 23);
            this.lblDOCutoff.TabIndex = 40;
            this.lblDOCutoff.Text = "DO Cutoff:";
            this.lblDOCutoff.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDOCutoff.Visible = false;
            // 
            // grpSEDZLJ
            // 
            this.grpSEDZLJ.Controls.Add(this.label3);
            this.grpSEDZLJ.Controls.Add(this.cbxSEDZLJ);
            this.grpSEDZLJ.Location = new System.Drawing.Point(475, 91);
            this.grpSEDZLJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpSEDZLJ.Name = "grpSEDZLJ";
            this.grpSEDZLJ.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpSEDZLJ.Size = new System.Drawing.Size(451, 54);
            this.grpSEDZLJ.TabIndex = 33;
            this.grpSEDZLJ.TabStop = false;
            this.grpSEDZLJ.Text = "SEDZLJ Options";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 21);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 23);
            this.label3.TabIndex = 34;
            this.label3.Text = "Parameter:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.cbxSEDZLJ.Location = new System.Drawing.Point(122, 22);
            this.cbxSEDZLJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxSEDZLJ.Name = "cbxSEDZLJ";
            this.cbxSEDZLJ.Size = new System.Drawing.Size(321, 23);
            this.cbxSEDZLJ.TabIndex = 35;
            // 
            // grpClass
            // 
            this.grpClass.Controls.Add(this.chkTotalClasses);
            this.grpClass.Controls.Add(this.cbxClass);
            this.grpClass.Controls.Add(this.cbxToxOpt);
            this.grpClass.Controls.Add(this.lblToxOpt);
            this.grpClass.Controls.Add(this.label10);
            this.grpClass.Location = new System.Drawing.Point(8, 189);
            this.grpClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Name = "grpClass";
            this.grpClass.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Size = new System.Drawing.Size(451, 81);
            this.grpClass.TabIndex = 24;
            this.grpClass.TabStop = false;
            this.grpClass.Text = "Class Settings";
            // 
            // chkTotalClasses
            // 
            this.chkTotalClasses.AutoSize = true;
            this.chkTotalClasses.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTotalClasses.Location = new System.Drawing.Point(9, 17);
            this.chkTotalClasses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTotalClasses.Name = "chkTotalClasses";
            this.chkTotalClasses.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTotalClasses.Size = new System.Drawing.Size(51, 19);
            this.chkTotalClasses.TabIndex = 25;
            this.chkTotalClasses.Text = "Total";
            this.chkTotalClasses.UseVisualStyleBackColor = true;
            this.chkTotalClasses.Click += new System.EventHandler(this.chkTotalClasses_CheckedChanged);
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
            this.cbxClass.Location = new System.Drawing.Point(122, 15);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(321, 23);
            this.cbxClass.TabIndex = 27;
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
            this.cbxToxOpt.Location = new System.Drawing.Point(122, 46);
            this.cbxToxOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxToxOpt.Name = "cbxToxOpt";
            this.cbxToxOpt.Size = new System.Drawing.Size(321, 23);
            this.cbxToxOpt.TabIndex = 29;
            // 
            // lblToxOpt
            // 
            this.lblToxOpt.Location = new System.Drawing.Point(8, 46);
            this.lblToxOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblToxOpt.Name = "lblToxOpt";
            this.lblToxOpt.Size = new System.Drawing.Size(111, 23);
            this.lblToxOpt.TabIndex = 28;
            this.lblToxOpt.Text = "Options:";
            this.lblToxOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(68, 15);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(51, 23);
            this.label10.TabIndex = 26;
            this.label10.Text = "Class:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.cbxBCGroups);
            this.grpLayer.Controls.Add(this.cbxLayerOpt);
            this.grpLayer.Controls.Add(this.label11);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.lblLayer);
            this.grpLayer.Controls.Add(this.txtFixedDepth);
            this.grpLayer.Location = new System.Drawing.Point(8, 104);
            this.grpLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Size = new System.Drawing.Size(451, 78);
            this.grpLayer.TabIndex = 19;
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer Setting";
            // 
            // cbxBCGroups
            // 
            this.cbxBCGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBCGroups.FormattingEnabled = true;
            this.cbxBCGroups.Location = new System.Drawing.Point(122, 50);
            this.cbxBCGroups.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxBCGroups.Name = "cbxBCGroups";
            this.cbxBCGroups.Size = new System.Drawing.Size(321, 23);
            this.cbxBCGroups.TabIndex = 21;
            this.cbxBCGroups.Visible = false;
            // 
            // cbxLayerOpt
            // 
            this.cbxLayerOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLayerOpt.FormattingEnabled = true;
            this.cbxLayerOpt.Location = new System.Drawing.Point(122, 17);
            this.cbxLayerOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxLayerOpt.Name = "cbxLayerOpt";
            this.cbxLayerOpt.Size = new System.Drawing.Size(321, 23);
            this.cbxLayerOpt.TabIndex = 21;
            this.cbxLayerOpt.SelectedIndexChanged += new System.EventHandler(this.cbxLayerOpt_SelectedIndexChanged);
            this.cbxLayerOpt.Click += new System.EventHandler(this.cbxLayerOpt_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(37, 17);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(82, 23);
            this.label11.TabIndex = 20;
            this.label11.Text = "Options:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudLayer
            // 
            this.nudLayer.Location = new System.Drawing.Point(122, 51);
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
            this.nudLayer.TabIndex = 23;
            this.nudLayer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLayer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblLayer
            // 
            this.lblLayer.Location = new System.Drawing.Point(31, 50);
            this.lblLayer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLayer.Name = "lblLayer";
            this.lblLayer.Size = new System.Drawing.Size(88, 23);
            this.lblLayer.TabIndex = 22;
            this.lblLayer.Text = "Layer:";
            this.lblLayer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLayer.UseCompatibleTextRendering = true;
            // 
            // txtFixedDepth
            // 
            this.txtFixedDepth.Location = new System.Drawing.Point(122, 51);
            this.txtFixedDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFixedDepth.Name = "txtFixedDepth";
            this.txtFixedDepth.Size = new System.Drawing.Size(59, 23);
            this.txtFixedDepth.TabIndex = 24;
            this.txtFixedDepth.Text = "1";
            // 
            // grpGroup
            // 
            this.grpGroup.Controls.Add(this.cbxParameters);
            this.grpGroup.Controls.Add(this.label12);
            this.grpGroup.Controls.Add(this.cbxGroups);
            this.grpGroup.Controls.Add(this.lblParameter);
            this.grpGroup.Location = new System.Drawing.Point(8, 16);
            this.grpGroup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGroup.Name = "grpGroup";
            this.grpGroup.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGroup.Size = new System.Drawing.Size(451, 81);
            this.grpGroup.TabIndex = 14;
            this.grpGroup.TabStop = false;
            // 
            // cbxParameters
            // 
            this.cbxParameters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxParameters.FormattingEnabled = true;
            this.cbxParameters.Location = new System.Drawing.Point(122, 46);
            this.cbxParameters.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxParameters.Name = "cbxParameters";
            this.cbxParameters.Size = new System.Drawing.Size(321, 23);
            this.cbxParameters.TabIndex = 21;
            this.cbxParameters.SelectedIndexChanged += new System.EventHandler(this.cbxParameters_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(7, 16);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(112, 23);
            this.label12.TabIndex = 15;
            this.label12.Text = "Primary Group:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxGroups
            // 
            this.cbxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new System.Drawing.Point(122, 16);
            this.cbxGroups.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(321, 23);
            this.cbxGroups.TabIndex = 16;
            this.cbxGroups.SelectedIndexChanged += new System.EventHandler(this.cbxGroups_SelectedIndexChanged);
            // 
            // lblParameter
            // 
            this.lblParameter.Location = new System.Drawing.Point(12, 46);
            this.lblParameter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblParameter.Name = "lblParameter";
            this.lblParameter.Size = new System.Drawing.Size(107, 23);
            this.lblParameter.TabIndex = 17;
            this.lblParameter.Text = "Parameter:";
            this.lblParameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmCalibParams
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(749, 532);
            this.Controls.Add(this.grpParams);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.chkUse);
            this.Controls.Add(this.txtGroup);
            this.Controls.Add(this.txtMult);
            this.Controls.Add(this.txbFilter);
            this.Controls.Add(this.txbY);
            this.Controls.Add(this.txbX);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txbID);
            this.Controls.Add(this.lblMult);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCalibParams";
            this.ShowIcon = false;
            this.Text = "Station Information";
            this.Load += new System.EventHandler(this.frm_Calibration_Params_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.grpParams.ResumeLayout(false);
            this.grpIceOption.ResumeLayout(false);
            this.grpIceOption.PerformLayout();
            this.grpBioOptions.ResumeLayout(false);
            this.grpBioOptions.PerformLayout();
            this.groupDiagenesis.ResumeLayout(false);
            this.grpIrrad.ResumeLayout(false);
            this.grpIrrad.PerformLayout();
            this.grpDO.ResumeLayout(false);
            this.grpDO.PerformLayout();
            this.grpSEDZLJ.ResumeLayout(false);
            this.grpClass.ResumeLayout(false);
            this.grpClass.PerformLayout();
            this.grpLayer.ResumeLayout(false);
            this.grpLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.grpGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txbX;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txbY;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txbPathName;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox chkUse;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txbFilter;
        private System.Windows.Forms.Button btnGetIJ;
        private System.Windows.Forms.Button btnBrowseFLine;
        private System.Windows.Forms.TextBox txtFluxLine;
        private System.Windows.Forms.Label lblFLine;
        private System.Windows.Forms.Label lblMult;
        private System.Windows.Forms.TextBox txtMult;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtGroup;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox grpParams;
        private System.Windows.Forms.GroupBox groupDiagenesis;
        private System.Windows.Forms.ComboBox cbxSedSD;
        private System.Windows.Forms.Label lblSedSD;
        private System.Windows.Forms.GroupBox grpIrrad;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtIrradianceDepth;
        private System.Windows.Forms.GroupBox grpDO;
        private System.Windows.Forms.RadioButton rdAnoxicVolume;
        private System.Windows.Forms.RadioButton rdStaturation;
        private System.Windows.Forms.RadioButton rdConcentration;
        private System.Windows.Forms.TextBox txtDOCutoff;
        private System.Windows.Forms.Label lblDOCutoff;
        private System.Windows.Forms.GroupBox grpSEDZLJ;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbxSEDZLJ;
        private System.Windows.Forms.GroupBox grpClass;
        private System.Windows.Forms.CheckBox chkTotalClasses;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.ComboBox cbxToxOpt;
        private System.Windows.Forms.Label lblToxOpt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox grpLayer;
        private System.Windows.Forms.TextBox txtFixedDepth;
        private System.Windows.Forms.ComboBox cbxLayerOpt;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.Label lblLayer;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.ComboBox cbxBCGroups;
        private System.Windows.Forms.GroupBox grpBioOptions;
        private System.Windows.Forms.ComboBox cbxAlgClass;
        private System.Windows.Forms.ComboBox cbxWQUnitOpt;
        private System.Windows.Forms.Label lblWQUnitOpt;
        private System.Windows.Forms.CheckBox chkTolPhyto;
        private System.Windows.Forms.CheckBox chkTolAttached;
        private System.Windows.Forms.Label lblAlgClass;
        private EVRALIX.WQCombo cbxParameters;
        private System.Windows.Forms.GroupBox grpIceOption;
        private System.Windows.Forms.CheckBox chkIncludeIce;
        private System.Windows.Forms.Label lblDiagenesis;
    }
}
