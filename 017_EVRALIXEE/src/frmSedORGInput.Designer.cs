namespace EVRALIX.EE
{
    partial class frmSedORGInput
    {
        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtNSND = new System.Windows.Forms.TextBox();
            this.txtNSED = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtKB = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslDescription = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.errSed = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabSed = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.cmbD50 = new System.Windows.Forms.ComboBox();
            this.txtKVSCS = new System.Windows.Forms.TextBox();
            this.chkISBSDFUF = new System.Windows.Forms.CheckBox();
            this.txtHSC = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.optBedShear5 = new System.Windows.Forms.RadioButton();
            this.optBedShear4 = new System.Windows.Forms.RadioButton();
            this.optBedShear3 = new System.Windows.Forms.RadioButton();
            this.optBedShear2 = new System.Windows.Forms.RadioButton();
            this.optBedShear1 = new System.Windows.Forms.RadioButton();
            this.optBedShear0 = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbxWriteDebugDiag = new System.Windows.Forms.CheckBox();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtSedimentTimeStep = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtNoTS = new System.Windows.Forms.TextBox();
            this.txtPairs = new System.Windows.Forms.TextBox();
            this.cbBank = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkBedload = new System.Windows.Forms.CheckBox();
            this.chkActivate1 = new System.Windows.Forms.CheckBox();
            this.chkActivate0 = new System.Windows.Forms.CheckBox();
            this.tabPageCohesives = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.gridSed0 = new System.Windows.Forms.DataGridView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtMax = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.chkMud = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.chkArmoring0 = new System.Windows.Forms.CheckBox();
            this.cmbCohSettling = new System.Windows.Forms.ComboBox();
            this.chkVDiff0 = new System.Windows.Forms.CheckBox();
            this.tabPageNonCohSusp = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.gridSed1 = new System.Windows.Forms.DataGridView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label28 = new System.Windows.Forms.Label();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.btnSedParams1 = new System.Windows.Forms.Button();
            this.btnSedParams0 = new System.Windows.Forms.Button();
            this.chkHinderedSettling = new System.Windows.Forms.CheckBox();
            this.cmbSndSettling = new System.Windows.Forms.ComboBox();
            this.grbEqu = new System.Windows.Forms.GroupBox();
            this.optEq5 = new System.Windows.Forms.RadioButton();
            this.optEq4 = new System.Windows.Forms.RadioButton();
            this.optEq2 = new System.Windows.Forms.RadioButton();
            this.optEq3 = new System.Windows.Forms.RadioButton();
            this.optEq1 = new System.Windows.Forms.RadioButton();
            this.optEq0 = new System.Windows.Forms.RadioButton();
            this.cbxAVD = new System.Windows.Forms.CheckBox();
            this.tabPageNonCohBedload = new System.Windows.Forms.TabPage();
            this.chkBLExit = new System.Windows.Forms.CheckBox();
            this.txtMaxAVSB = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.cbxTrans = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.txtConstantPhi = new System.Windows.Forms.TextBox();
            this.cbxPhi = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.cmdBL_Init0 = new System.Windows.Forms.Button();
            this.cmdBL_Init1 = new System.Windows.Forms.Button();
            this.txtGamma4 = new System.Windows.Forms.TextBox();
            this.txtGamma2 = new System.Windows.Forms.TextBox();
            this.txtGamma3 = new System.Windows.Forms.TextBox();
            this.txtGamma1 = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.hsbNonCohesive = new EVRALIX.Controls.FlatScrollBar();
            this.txtBetaExp = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtCurrentNonCoh = new System.Windows.Forms.TextBox();
            this.txtAlphaExp = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.tabPageMorphConsol = new System.Windows.Forms.TabPage();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.gridSizes = new System.Windows.Forms.DataGridView();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.txtDepVR = new System.Windows.Forms.TextBox();
            this.txtBedPorc = new System.Windows.Forms.TextBox();
            this.txtDepVRDesc = new System.Windows.Forms.Label();
            this.txtBedPorcDesc = new System.Windows.Forms.Label();
            this.rdbBedMechanics1 = new System.Windows.Forms.RadioButton();
            this.rdbBedMechanics0 = new System.Windows.Forms.RadioButton();
            this.txtMinVR = new System.Windows.Forms.TextBox();
            this.txtMinVRDesc = new System.Windows.Forms.Label();
            this.txtCC = new System.Windows.Forms.TextBox();
            this.txtCCDesc = new System.Windows.Forms.Label();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.txtMaxLayerThickness = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.cbxMorphology = new System.Windows.Forms.CheckBox();
            this.tabPageBedProcesses = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.cmdBedMap = new System.Windows.Forms.Button();
            this.chkBedMap = new System.Windows.Forms.CheckBox();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.optResuspension2 = new System.Windows.Forms.RadioButton();
            this.optResuspension1 = new System.Windows.Forms.RadioButton();
            this.optResuspension0 = new System.Windows.Forms.RadioButton();
            this.label56 = new System.Windows.Forms.Label();
            this.txtCoefficient2 = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.txtCoefficient1 = new System.Windows.Forms.TextBox();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.chkStartUp = new System.Windows.Forms.CheckBox();
            this.frameArmor = new System.Windows.Forms.GroupBox();
            this.optArmorT1 = new System.Windows.Forms.RadioButton();
            this.txtActiveLayerThickness = new System.Windows.Forms.TextBox();
            this.optArmorT0 = new System.Windows.Forms.RadioButton();
            this.label53 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.optArmor2 = new System.Windows.Forms.RadioButton();
            this.optArmor1 = new System.Windows.Forms.RadioButton();
            this.optArmor0 = new System.Windows.Forms.RadioButton();
            this.tabPageIC = new System.Windows.Forms.TabPage();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.btnAssignIC = new System.Windows.Forms.Button();
            this.groupBoxBedMassOptions = new System.Windows.Forms.GroupBox();
            this.rbSMF = new System.Windows.Forms.RadioButton();
            this.rbSMA = new System.Windows.Forms.RadioButton();
            this.optIC3 = new System.Windows.Forms.RadioButton();
            this.optIC1 = new System.Windows.Forms.RadioButton();
            this.optIC2 = new System.Windows.Forms.RadioButton();
            this.optIC0 = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).BeginInit();
            this.panel1.SuspendLayout();
            this.tabSed.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageCohesives.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSed0)).BeginInit();
            this.panel2.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.tabPageNonCohSusp.SuspendLayout();
            this.groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSed1)).BeginInit();
            this.panel3.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.grbEqu.SuspendLayout();
            this.tabPageNonCohBedload.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.tabPageMorphConsol.SuspendLayout();
            this.groupBox19.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSizes)).BeginInit();
            this.groupBox16.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.tabPageBedProcesses.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.frameArmor.SuspendLayout();
            this.tabPageIC.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.groupBoxBedMassOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label25);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtNSND);
            this.groupBox1.Controls.Add(this.txtNSED);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtKB);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(826, 81);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Major Settings";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(7, 23);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(190, 23);
            this.label25.TabIndex = 0;
            this.label25.Text = "# Sediment Bed Layers:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(69, 57);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(466, 14);
            this.label4.TabIndex = 7;
            this.label4.Text = "Warning!  Changing these may cause loss of current initial and boundary conditio" +
    "ns";
            // 
            // txtNSND
            // 
            this.txtNSND.Location = new System.Drawing.Point(620, 24);
            this.txtNSND.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNSND.Name = "txtNSND";
            this.txtNSND.Size = new System.Drawing.Size(55, 23);
            this.txtNSND.TabIndex = 5;
            this.txtNSND.Leave += new System.EventHandler(this.txtNSND_Leave);
            this.txtNSND.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNSND_KeyDown);
            // 
            // txtNSED
            // 
            this.txtNSED.Location = new System.Drawing.Point(396, 24);
            this.txtNSED.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNSED.Name = "txtNSED";
            this.txtNSED.Size = new System.Drawing.Size(55, 23);
            this.txtNSED.TabIndex = 3;
            this.txtNSED.Leave += new System.EventHandler(this.txtNSED_Leave);
            this.txtNSED.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNSED_KeyDown);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(481, 23);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(135, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "# Non-Cohesives:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(278, 23);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "# Cohesives:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtKB
            // 
            this.txtKB.Location = new System.Drawing.Point(201, 24);
            this.txtKB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKB.Name = "txtKB";
            this.txtKB.Size = new System.Drawing.Size(55, 23);
            this.txtKB.TabIndex = 1;
            this.txtKB.Leave += new System.EventHandler(this.txtKB_Leave);
            this.txtKB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtKB_KeyDown);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(690, 14);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 47;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(592, 14);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 46;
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
            this.statusStrip1.Location = new System.Drawing.Point(4, 651);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(826, 22);
            this.statusStrip1.TabIndex = 90;
            this.statusStrip1.Tag = "";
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
            this.tsslDescription.Size = new System.Drawing.Size(809, 17);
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
            this.panel1.Location = new System.Drawing.Point(4, 598);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(826, 53);
            this.panel1.TabIndex = 91;
            // 
            // tabSed
            // 
            this.tabSed.Controls.Add(this.tabPageGeneral);
            this.tabSed.Controls.Add(this.tabPageCohesives);
            this.tabSed.Controls.Add(this.tabPageNonCohSusp);
            this.tabSed.Controls.Add(this.tabPageNonCohBedload);
            this.tabSed.Controls.Add(this.tabPageMorphConsol);
            this.tabSed.Controls.Add(this.tabPageBedProcesses);
            this.tabSed.Controls.Add(this.tabPageIC);
            this.tabSed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSed.Location = new System.Drawing.Point(4, 85);
            this.tabSed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabSed.Name = "tabSed";
            this.tabSed.SelectedIndex = 0;
            this.tabSed.Size = new System.Drawing.Size(826, 513);
            this.tabSed.TabIndex = 50;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.groupBox5);
            this.tabPageGeneral.Controls.Add(this.groupBox4);
            this.tabPageGeneral.Controls.Add(this.groupBox3);
            this.tabPageGeneral.Controls.Add(this.groupBox2);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabPageGeneral.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageGeneral.Size = new System.Drawing.Size(818, 485);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.groupBox6);
            this.groupBox5.Controls.Add(this.txtKVSCS);
            this.groupBox5.Controls.Add(this.chkISBSDFUF);
            this.groupBox5.Controls.Add(this.txtHSC);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.optBedShear5);
            this.groupBox5.Controls.Add(this.optBedShear4);
            this.groupBox5.Controls.Add(this.optBedShear3);
            this.groupBox5.Controls.Add(this.optBedShear2);
            this.groupBox5.Controls.Add(this.optBedShear1);
            this.groupBox5.Controls.Add(this.optBedShear0);
            this.groupBox5.Location = new System.Drawing.Point(302, 23);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(509, 354);
            this.groupBox5.TabIndex = 11;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Bed Shear Calculation Options";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.cmbD50);
            this.groupBox6.Location = new System.Drawing.Point(118, 284);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(378, 54);
            this.groupBox6.TabIndex = 12;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Non-Cohesive Roughness Grainsize";
            // 
            // cmbD50
            // 
            this.cmbD50.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbD50.FormattingEnabled = true;
            this.cmbD50.Items.AddRange(new object[] {
            "Use  D50  Diameter",
            "Use 2*D50 Diameter",
            "Use  D90  Diameter",
            "Use 2*D90 Diameter"});
            this.cmbD50.Location = new System.Drawing.Point(75, 21);
            this.cmbD50.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbD50.Name = "cmbD50";
            this.cmbD50.Size = new System.Drawing.Size(279, 23);
            this.cmbD50.TabIndex = 13;
            // 
            // txtKVSCS
            // 
            this.txtKVSCS.Location = new System.Drawing.Point(450, 254);
            this.txtKVSCS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKVSCS.Name = "txtKVSCS";
            this.txtKVSCS.Size = new System.Drawing.Size(46, 23);
            this.txtKVSCS.TabIndex = 11;
            this.toolTip1.SetToolTip(this.txtKVSCS, "Used in Determining Cohesive Grain Stress");
            // 
            // chkISBSDFUF
            // 
            this.chkISBSDFUF.Location = new System.Drawing.Point(14, 196);
            this.chkISBSDFUF.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkISBSDFUF.Name = "chkISBSDFUF";
            this.chkISBSDFUF.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkISBSDFUF.Size = new System.Drawing.Size(482, 23);
            this.chkISBSDFUF.TabIndex = 7;
            this.chkISBSDFUF.Text = "Correct Grain Stress Partitioning For Non-Uniform Flow Effects";
            this.chkISBSDFUF.UseVisualStyleBackColor = true;
            // 
            // txtHSC
            // 
            this.txtHSC.Location = new System.Drawing.Point(450, 224);
            this.txtHSC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHSC.Name = "txtHSC";
            this.txtHSC.Size = new System.Drawing.Size(46, 23);
            this.txtHSC.TabIndex = 9;
            this.toolTip1.SetToolTip(this.txtHSC, "Fully Smooth = 4, Fully Rough = 100");
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(5, 171);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(491, 22);
            this.label9.TabIndex = 6;
            this.label9.Text = "______________________________________________________________";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(88, 253);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(359, 23);
            this.label11.TabIndex = 10;
            this.label11.Text = "Kinematic Viscosity for Splitting Cohesive Stress:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(139, 223);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(309, 23);
            this.label12.TabIndex = 8;
            this.label12.Text = "Hydrodynamic Smoothness Coefficient:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // optBedShear5
            // 
            this.optBedShear5.AutoSize = true;
            this.optBedShear5.Location = new System.Drawing.Point(14, 151);
            this.optBedShear5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optBedShear5.Name = "optBedShear5";
            this.optBedShear5.Size = new System.Drawing.Size(340, 19);
            this.optBedShear5.TabIndex = 5;
            this.optBedShear5.TabStop = true;
            this.optBedShear5.Text = "Separate Bed Stress by Weighted Coh/NonC and Power Law";
            this.optBedShear5.UseVisualStyleBackColor = true;
            this.optBedShear5.CheckedChanged += new System.EventHandler(this.optBedShear5_CheckedChanged);
            // 
            // optBedShear4
            // 
            this.optBedShear4.AutoSize = true;
            this.optBedShear4.Location = new System.Drawing.Point(14, 126);
            this.optBedShear4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optBedShear4.Name = "optBedShear4";
            this.optBedShear4.Size = new System.Drawing.Size(327, 19);
            this.optBedShear4.TabIndex = 4;
            this.optBedShear4.TabStop = true;
            this.optBedShear4.Text = "Separate Bed Stress by Weighted Coh/NonC and Log Law";
            this.toolTip1.SetToolTip(this.optBedShear4, "Separate Grain Stress From Total Using Cohesive/Non-Cohesive Weighted Roughness A" +
        "nd Log Law Resistance");
            this.optBedShear4.UseVisualStyleBackColor = true;
            this.optBedShear4.CheckedChanged += new System.EventHandler(this.optBedShear4_CheckedChanged);
            // 
            // optBedShear3
            // 
            this.optBedShear3.AutoSize = true;
            this.optBedShear3.Location = new System.Drawing.Point(14, 100);
            this.optBedShear3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optBedShear3.Name = "optBedShear3";
            this.optBedShear3.Size = new System.Drawing.Size(262, 19);
            this.optBedShear3.TabIndex = 3;
            this.optBedShear3.TabStop = true;
            this.optBedShear3.Text = "Independent Log Law (Read SEDROUGH.INP)";
            this.toolTip1.SetToolTip(this.optBedShear3, "Use Independent Log Law Roughness Height For Sediment Transport Read From File S" +
        "EDROUGH.INP");
            this.optBedShear3.UseVisualStyleBackColor = true;
            this.optBedShear3.CheckedChanged += new System.EventHandler(this.optBedShear3_CheckedChanged);
            // 
            // optBedShear2
            // 
            this.optBedShear2.AutoSize = true;
            this.optBedShear2.Location = new System.Drawing.Point(14, 75);
            this.optBedShear2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optBedShear2.Name = "optBedShear2";
            this.optBedShear2.Size = new System.Drawing.Size(332, 19);
            this.optBedShear2.TabIndex = 2;
            this.optBedShear2.TabStop = true;
            this.optBedShear2.Text = "Aggregate Bed Reaggregate Bed Stress by Mass Weighting";
            this.toolTip1.SetToolTip(this.optBedShear2, "Separate Grain Stress From Total then Apply To Cohesive And Noncohesive Sediments" +
        "");
            this.optBedShear2.UseVisualStyleBackColor = true;
            this.optBedShear2.CheckedChanged += new System.EventHandler(this.optBedShear2_CheckedChanged);
            // 
            // optBedShear1
            // 
            this.optBedShear1.AutoSize = true;
            this.optBedShear1.Location = new System.Drawing.Point(14, 50);
            this.optBedShear1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optBedShear1.Name = "optBedShear1";
            this.optBedShear1.Size = new System.Drawing.Size(229, 19);
            this.optBedShear1.TabIndex = 1;
            this.optBedShear1.TabStop = true;
            this.optBedShear1.Text = "Separate Bed Stress into Coh && NonCo";
            this.optBedShear1.UseVisualStyleBackColor = true;
            this.optBedShear1.CheckedChanged += new System.EventHandler(this.optBedShear1_CheckedChanged);
            // 
            // optBedShear0
            // 
            this.optBedShear0.AutoSize = true;
            this.optBedShear0.Location = new System.Drawing.Point(14, 24);
            this.optBedShear0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optBedShear0.Name = "optBedShear0";
            this.optBedShear0.Size = new System.Drawing.Size(193, 19);
            this.optBedShear0.TabIndex = 0;
            this.optBedShear0.TabStop = true;
            this.optBedShear0.Text = "Aggregate Bed Shear (Standard)";
            this.optBedShear0.UseVisualStyleBackColor = true;
            this.optBedShear0.CheckedChanged += new System.EventHandler(this.optBedShear0_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbxWriteDebugDiag);
            this.groupBox4.Controls.Add(this.tbxTimeStart);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.txtSedimentTimeStep);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Location = new System.Drawing.Point(23, 265);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(266, 112);
            this.groupBox4.TabIndex = 10;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "General";
            // 
            // cbxWriteDebugDiag
            // 
            this.cbxWriteDebugDiag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbxWriteDebugDiag.Location = new System.Drawing.Point(10, 76);
            this.cbxWriteDebugDiag.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWriteDebugDiag.Name = "cbxWriteDebugDiag";
            this.cbxWriteDebugDiag.Size = new System.Drawing.Size(243, 23);
            this.cbxWriteDebugDiag.TabIndex = 4;
            this.cbxWriteDebugDiag.Text = " Write Debugging Diagnostics";
            this.cbxWriteDebugDiag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.cbxWriteDebugDiag, "Enables EFDC+ to write SED / SND diagnostic files.");
            this.cbxWriteDebugDiag.UseVisualStyleBackColor = true;
            // 
            // tbxTimeStart
            // 
            this.tbxTimeStart.Location = new System.Drawing.Point(208, 45);
            this.tbxTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.Size = new System.Drawing.Size(46, 23);
            this.tbxTimeStart.TabIndex = 3;
            this.toolTip1.SetToolTip(this.tbxTimeStart, "Julian date to begin sediment transport bed processes.");
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(22, 45);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(184, 23);
            this.label7.TabIndex = 2;
            this.label7.Text = "Time to Start Calcs (d):";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSedimentTimeStep
            // 
            this.txtSedimentTimeStep.Location = new System.Drawing.Point(208, 15);
            this.txtSedimentTimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSedimentTimeStep.Name = "txtSedimentTimeStep";
            this.txtSedimentTimeStep.Size = new System.Drawing.Size(46, 23);
            this.txtSedimentTimeStep.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtSedimentTimeStep, "Time interval to compute sediment-water interactions.");
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(22, 15);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(184, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "Sediment Timestep (s):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtNoTS);
            this.groupBox3.Controls.Add(this.txtPairs);
            this.groupBox3.Controls.Add(this.cbBank);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Location = new System.Drawing.Point(23, 136);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(266, 122);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Bank Erosion";
            // 
            // txtNoTS
            // 
            this.txtNoTS.Enabled = false;
            this.txtNoTS.Location = new System.Drawing.Point(208, 90);
            this.txtNoTS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNoTS.Name = "txtNoTS";
            this.txtNoTS.Size = new System.Drawing.Size(46, 23);
            this.txtNoTS.TabIndex = 4;
            this.txtNoTS.Text = "0";
            this.txtNoTS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPairs
            // 
            this.txtPairs.Enabled = false;
            this.txtPairs.Location = new System.Drawing.Point(208, 60);
            this.txtPairs.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPairs.Name = "txtPairs";
            this.txtPairs.Size = new System.Drawing.Size(46, 23);
            this.txtPairs.TabIndex = 2;
            this.txtPairs.Text = "0";
            this.txtPairs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbBank
            // 
            this.cbBank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBank.FormattingEnabled = true;
            this.cbBank.Items.AddRange(new object[] {
            "Disabled",
            "External Time Series",
            "Computed (Not Active)"});
            this.cbBank.Location = new System.Drawing.Point(48, 24);
            this.cbBank.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbBank.Name = "cbBank";
            this.cbBank.Size = new System.Drawing.Size(206, 23);
            this.cbBank.TabIndex = 0;
            this.cbBank.SelectedIndexChanged += new System.EventHandler(this.cbBank_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(54, 90);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(153, 23);
            this.label6.TabIndex = 3;
            this.label6.Text = "# of Time Series:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 60);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(200, 23);
            this.label5.TabIndex = 1;
            this.label5.Text = "# of Bank/Channel Pairs:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkBedload);
            this.groupBox2.Controls.Add(this.chkActivate1);
            this.groupBox2.Controls.Add(this.chkActivate0);
            this.groupBox2.Location = new System.Drawing.Point(23, 23);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(266, 107);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Primary Computational Options";
            // 
            // chkBedload
            // 
            this.chkBedload.AutoSize = true;
            this.chkBedload.Location = new System.Drawing.Point(20, 75);
            this.chkBedload.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBedload.Name = "chkBedload";
            this.chkBedload.Size = new System.Drawing.Size(91, 19);
            this.chkBedload.TabIndex = 2;
            this.chkBedload.Text = "Use Bedload";
            this.chkBedload.UseVisualStyleBackColor = true;
            this.chkBedload.CheckedChanged += new System.EventHandler(this.chkBedload_CheckedChanged);
            // 
            // chkActivate1
            // 
            this.chkActivate1.AutoSize = true;
            this.chkActivate1.Location = new System.Drawing.Point(20, 50);
            this.chkActivate1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkActivate1.Name = "chkActivate1";
            this.chkActivate1.Size = new System.Drawing.Size(156, 19);
            this.chkActivate1.TabIndex = 1;
            this.chkActivate1.Text = "Simulate Non-Cohesives";
            this.chkActivate1.UseVisualStyleBackColor = true;
            this.chkActivate1.CheckedChanged += new System.EventHandler(this.chkActivate1_CheckedChanged);
            // 
            // chkActivate0
            // 
            this.chkActivate0.AutoSize = true;
            this.chkActivate0.Location = new System.Drawing.Point(20, 24);
            this.chkActivate0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkActivate0.Name = "chkActivate0";
            this.chkActivate0.Size = new System.Drawing.Size(128, 19);
            this.chkActivate0.TabIndex = 0;
            this.chkActivate0.Text = "Simulate Cohesives";
            this.chkActivate0.UseVisualStyleBackColor = true;
            this.chkActivate0.CheckedChanged += new System.EventHandler(this.chkActivate0_CheckedChanged);
            // 
            // tabPageCohesives
            // 
            this.tabPageCohesives.Controls.Add(this.groupBox7);
            this.tabPageCohesives.Controls.Add(this.panel2);
            this.tabPageCohesives.Location = new System.Drawing.Point(4, 24);
            this.tabPageCohesives.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageCohesives.Name = "tabPageCohesives";
            this.tabPageCohesives.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageCohesives.Size = new System.Drawing.Size(818, 485);
            this.tabPageCohesives.TabIndex = 1;
            this.tabPageCohesives.Text = "Cohesives";
            this.tabPageCohesives.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.gridSed0);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox7.Location = new System.Drawing.Point(262, 9);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox7.Size = new System.Drawing.Size(547, 467);
            this.groupBox7.TabIndex = 20;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Erosion && Deposition Parameters";
            // 
            // gridSed0
            // 
            this.gridSed0.AllowUserToAddRows = false;
            this.gridSed0.AllowUserToDeleteRows = false;
            this.gridSed0.AllowUserToResizeRows = false;
            this.gridSed0.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.gridSed0.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSed0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSed0.Location = new System.Drawing.Point(6, 22);
            this.gridSed0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gridSed0.Name = "gridSed0";
            this.gridSed0.RowHeadersVisible = false;
            this.gridSed0.RowHeadersWidth = 51;
            this.gridSed0.Size = new System.Drawing.Size(535, 439);
            this.gridSed0.TabIndex = 0;
            this.toolTip1.SetToolTip(this.gridSed0, "Select a Cell and Press F2 to get more information (where applicable)");
            this.gridSed0.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridSed0_CellFormatting);
            this.gridSed0.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this.grdSed0_CellStateChanged);
            this.gridSed0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridSed0_KeyDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox8);
            this.panel2.Controls.Add(this.label13);
            this.panel2.Controls.Add(this.chkArmoring0);
            this.panel2.Controls.Add(this.cmbCohSettling);
            this.panel2.Controls.Add(this.chkVDiff0);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(9, 9);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(253, 467);
            this.panel2.TabIndex = 19;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.label20);
            this.groupBox8.Controls.Add(this.label18);
            this.groupBox8.Controls.Add(this.txtMax);
            this.groupBox8.Controls.Add(this.label19);
            this.groupBox8.Controls.Add(this.txtMin);
            this.groupBox8.Controls.Add(this.label17);
            this.groupBox8.Controls.Add(this.chkMud);
            this.groupBox8.Location = new System.Drawing.Point(6, 133);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Size = new System.Drawing.Size(240, 114);
            this.groupBox8.TabIndex = 4;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Cohesive Fluids Concentration";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(170, 83);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(44, 15);
            this.label20.TabIndex = 6;
            this.label20.Text = "(mg/L)";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(170, 57);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(44, 15);
            this.label18.TabIndex = 3;
            this.label18.Text = "(mg/L)";
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(75, 81);
            this.txtMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(89, 23);
            this.txtMax.TabIndex = 5;
            this.txtMax.Text = ".6";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(5, 81);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(65, 23);
            this.label19.TabIndex = 4;
            this.label19.Text = "Max:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMin
            // 
            this.txtMin.Location = new System.Drawing.Point(75, 53);
            this.txtMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new System.Drawing.Size(89, 23);
            this.txtMin.TabIndex = 2;
            this.txtMin.Text = ".6";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(8, 53);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(62, 23);
            this.label17.TabIndex = 1;
            this.label17.Text = "Min:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkMud
            // 
            this.chkMud.AutoSize = true;
            this.chkMud.Location = new System.Drawing.Point(21, 27);
            this.chkMud.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMud.Name = "chkMud";
            this.chkMud.Size = new System.Drawing.Size(102, 19);
            this.chkMud.TabIndex = 0;
            this.chkMud.Text = "Use Fluid Mud";
            this.toolTip1.SetToolTip(this.chkMud, "Include Cohesive Fluid Mud Viscous Effects Using Function CSEDVIS(SEDT)");
            this.chkMud.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(9, 6);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(237, 20);
            this.label13.TabIndex = 0;
            this.label13.Text = "Cohesive Settling:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkArmoring0
            // 
            this.chkArmoring0.Location = new System.Drawing.Point(40, 86);
            this.chkArmoring0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkArmoring0.Name = "chkArmoring0";
            this.chkArmoring0.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkArmoring0.Size = new System.Drawing.Size(206, 20);
            this.chkArmoring0.TabIndex = 2;
            this.chkArmoring0.Text = "Cohesive Armoring";
            this.chkArmoring0.UseVisualStyleBackColor = true;
            // 
            // cmbCohSettling
            // 
            this.cmbCohSettling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCohSettling.FormattingEnabled = true;
            this.cmbCohSettling.Items.AddRange(new object[] {
            "Constant",
            "Huang & Mehta",
            "Shrestha & Orlob",
            "Ziegler & Nesbit - fresh water",
            "Shear Dependent",
            "Housatonic",
            "Conc & Shear Dependent 1",
            "Conc & Shear Dependent 2",
            "Modified Shrestha & Orlob"});
            this.cmbCohSettling.Location = new System.Drawing.Point(9, 29);
            this.cmbCohSettling.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbCohSettling.Name = "cmbCohSettling";
            this.cmbCohSettling.Size = new System.Drawing.Size(237, 23);
            this.cmbCohSettling.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cmbCohSettling, "Cohesive settling velocity option (ISEDVW)");
            // 
            // chkVDiff0
            // 
            this.chkVDiff0.Location = new System.Drawing.Point(40, 60);
            this.chkVDiff0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVDiff0.Name = "chkVDiff0";
            this.chkVDiff0.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVDiff0.Size = new System.Drawing.Size(206, 20);
            this.chkVDiff0.TabIndex = 1;
            this.chkVDiff0.Text = "Apply Vertical Diffusion";
            this.toolTip1.SetToolTip(this.chkVDiff0, "Apply Vertical Diffusion to the Cohesives.");
            this.chkVDiff0.UseVisualStyleBackColor = true;
            // 
            // tabPageNonCohSusp
            // 
            this.tabPageNonCohSusp.Controls.Add(this.groupBox10);
            this.tabPageNonCohSusp.Controls.Add(this.panel3);
            this.tabPageNonCohSusp.Location = new System.Drawing.Point(4, 24);
            this.tabPageNonCohSusp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageNonCohSusp.Name = "tabPageNonCohSusp";
            this.tabPageNonCohSusp.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageNonCohSusp.Size = new System.Drawing.Size(818, 485);
            this.tabPageNonCohSusp.TabIndex = 2;
            this.tabPageNonCohSusp.Text = "NonCohesive Suspended";
            this.tabPageNonCohSusp.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.gridSed1);
            this.groupBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox10.Location = new System.Drawing.Point(252, 9);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox10.Size = new System.Drawing.Size(557, 467);
            this.groupBox10.TabIndex = 31;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Erosion && Deposition Parameters";
            // 
            // gridSed1
            // 
            this.gridSed1.AllowUserToAddRows = false;
            this.gridSed1.AllowUserToDeleteRows = false;
            this.gridSed1.AllowUserToResizeRows = false;
            this.gridSed1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.gridSed1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSed1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSed1.Location = new System.Drawing.Point(6, 22);
            this.gridSed1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gridSed1.Name = "gridSed1";
            this.gridSed1.RowHeadersVisible = false;
            this.gridSed1.RowHeadersWidth = 51;
            this.gridSed1.Size = new System.Drawing.Size(545, 439);
            this.gridSed1.TabIndex = 0;
            this.toolTip1.SetToolTip(this.gridSed1, "Select a Cell and Press F2 to get more information (where applicable)");
            this.gridSed1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridSed1_CellFormatting);
            this.gridSed1.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this.grdSed1_CellStateChanged);
            this.gridSed1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridSed1_KeyDown);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label28);
            this.panel3.Controls.Add(this.groupBox11);
            this.panel3.Controls.Add(this.chkHinderedSettling);
            this.panel3.Controls.Add(this.cmbSndSettling);
            this.panel3.Controls.Add(this.grbEqu);
            this.panel3.Controls.Add(this.cbxAVD);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(9, 9);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(243, 467);
            this.panel3.TabIndex = 30;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(14, 6);
            this.label28.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(222, 20);
            this.label28.TabIndex = 0;
            this.label28.Text = "Settling Options:";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.btnSedParams1);
            this.groupBox11.Controls.Add(this.btnSedParams0);
            this.groupBox11.Location = new System.Drawing.Point(14, 304);
            this.groupBox11.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox11.Size = new System.Drawing.Size(222, 120);
            this.groupBox11.TabIndex = 29;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Incipient Motion Data";
            // 
            // btnSedParams1
            // 
            this.btnSedParams1.Location = new System.Drawing.Point(20, 72);
            this.btnSedParams1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSedParams1.Name = "btnSedParams1";
            this.btnSedParams1.Size = new System.Drawing.Size(118, 36);
            this.btnSedParams1.TabIndex = 1;
            this.btnSedParams1.Text = "Set Parameters";
            this.btnSedParams1.UseVisualStyleBackColor = true;
            this.btnSedParams1.Click += new System.EventHandler(this.cmdSedParams1_Click);
            // 
            // btnSedParams0
            // 
            this.btnSedParams0.Location = new System.Drawing.Point(20, 28);
            this.btnSedParams0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSedParams0.Name = "btnSedParams0";
            this.btnSedParams0.Size = new System.Drawing.Size(119, 36);
            this.btnSedParams0.TabIndex = 0;
            this.btnSedParams0.Text = "Sediment Info";
            this.btnSedParams0.UseVisualStyleBackColor = true;
            this.btnSedParams0.Click += new System.EventHandler(this.cmdSedParams0_Click);
            // 
            // chkHinderedSettling
            // 
            this.chkHinderedSettling.Location = new System.Drawing.Point(4, 58);
            this.chkHinderedSettling.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkHinderedSettling.Name = "chkHinderedSettling";
            this.chkHinderedSettling.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkHinderedSettling.Size = new System.Drawing.Size(233, 23);
            this.chkHinderedSettling.TabIndex = 2;
            this.chkHinderedSettling.Text = "Hindered Settling";
            this.toolTip1.SetToolTip(this.chkHinderedSettling, "Apply hindered settling correction to the non-cohesive settling velocities (ISNDV" +
        "W)");
            this.chkHinderedSettling.UseVisualStyleBackColor = true;
            // 
            // cmbSndSettling
            // 
            this.cmbSndSettling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSndSettling.FormattingEnabled = true;
            this.cmbSndSettling.Items.AddRange(new object[] {
            "Constant",
            "Van Rijn (1984)",
            "Cheng (1997)"});
            this.cmbSndSettling.Location = new System.Drawing.Point(14, 29);
            this.cmbSndSettling.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmbSndSettling.Name = "cmbSndSettling";
            this.cmbSndSettling.Size = new System.Drawing.Size(222, 23);
            this.cmbSndSettling.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cmbSndSettling, "Non-cohesive settling velocity option (SND_SETTLING_OPT)");
            // 
            // grbEqu
            // 
            this.grbEqu.Controls.Add(this.optEq5);
            this.grbEqu.Controls.Add(this.optEq4);
            this.grbEqu.Controls.Add(this.optEq2);
            this.grbEqu.Controls.Add(this.optEq3);
            this.grbEqu.Controls.Add(this.optEq1);
            this.grbEqu.Controls.Add(this.optEq0);
            this.grbEqu.Location = new System.Drawing.Point(14, 112);
            this.grbEqu.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbEqu.Name = "grbEqu";
            this.grbEqu.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbEqu.Size = new System.Drawing.Size(222, 183);
            this.grbEqu.TabIndex = 28;
            this.grbEqu.TabStop = false;
            this.grbEqu.Text = "Equilibrium Conc";
            // 
            // optEq5
            // 
            this.optEq5.AutoSize = true;
            this.optEq5.Location = new System.Drawing.Point(20, 149);
            this.optEq5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optEq5.Name = "optEq5";
            this.optEq5.Size = new System.Drawing.Size(118, 19);
            this.optEq5.TabIndex = 5;
            this.optEq5.TabStop = true;
            this.optEq5.Tag = "5";
            this.optEq5.Text = "Sedflume with CS";
            this.toolTip1.SetToolTip(this.optEq5, "EQ Concentration computed from Sedflume Data with Critical Shear Stress");
            this.optEq5.UseVisualStyleBackColor = true;
            // 
            // optEq4
            // 
            this.optEq4.AutoSize = true;
            this.optEq4.Location = new System.Drawing.Point(20, 123);
            this.optEq4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optEq4.Name = "optEq4";
            this.optEq4.Size = new System.Drawing.Size(116, 19);
            this.optEq4.TabIndex = 4;
            this.optEq4.TabStop = true;
            this.optEq4.Tag = "4";
            this.optEq4.Text = "Sedflume w/o CS";
            this.toolTip1.SetToolTip(this.optEq4, "EQ Concentration computed from Sedflume without Critical Shear Stress");
            this.optEq4.UseVisualStyleBackColor = true;
            // 
            // optEq2
            // 
            this.optEq2.AutoSize = true;
            this.optEq2.Location = new System.Drawing.Point(20, 98);
            this.optEq2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optEq2.Name = "optEq2";
            this.optEq2.Size = new System.Drawing.Size(114, 19);
            this.optEq2.TabIndex = 3;
            this.optEq2.TabStop = true;
            this.optEq2.Tag = "2";
            this.optEq2.Text = "Smith && McLean";
            this.optEq2.UseVisualStyleBackColor = true;
            // 
            // optEq3
            // 
            this.optEq3.AutoSize = true;
            this.optEq3.Location = new System.Drawing.Point(20, 73);
            this.optEq3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optEq3.Name = "optEq3";
            this.optEq3.Size = new System.Drawing.Size(67, 19);
            this.optEq3.TabIndex = 2;
            this.optEq3.TabStop = true;
            this.optEq3.Tag = "3";
            this.optEq3.Text = "van Rijn";
            this.optEq3.UseVisualStyleBackColor = true;
            // 
            // optEq1
            // 
            this.optEq1.AutoSize = true;
            this.optEq1.Location = new System.Drawing.Point(20, 47);
            this.optEq1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optEq1.Name = "optEq1";
            this.optEq1.Size = new System.Drawing.Size(107, 19);
            this.optEq1.TabIndex = 1;
            this.optEq1.TabStop = true;
            this.optEq1.Tag = "1";
            this.optEq1.Text = "Garcia && Parker";
            this.optEq1.UseVisualStyleBackColor = true;
            // 
            // optEq0
            // 
            this.optEq0.AutoSize = true;
            this.optEq0.Location = new System.Drawing.Point(20, 22);
            this.optEq0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optEq0.Name = "optEq0";
            this.optEq0.Size = new System.Drawing.Size(87, 19);
            this.optEq0.TabIndex = 0;
            this.optEq0.TabStop = true;
            this.optEq0.Tag = "0";
            this.optEq0.Text = "Direct Input";
            this.optEq0.UseVisualStyleBackColor = true;
            // 
            // cbxAVD
            // 
            this.cbxAVD.Location = new System.Drawing.Point(4, 84);
            this.cbxAVD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxAVD.Name = "cbxAVD";
            this.cbxAVD.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxAVD.Size = new System.Drawing.Size(233, 23);
            this.cbxAVD.TabIndex = 22;
            this.cbxAVD.Text = "Apply Vertical Diffusion";
            this.toolTip1.SetToolTip(this.cbxAVD, "Apply Vertical Diffusion to the Non-Cohesives.");
            this.cbxAVD.UseVisualStyleBackColor = true;
            // 
            // tabPageNonCohBedload
            // 
            this.tabPageNonCohBedload.Controls.Add(this.chkBLExit);
            this.tabPageNonCohBedload.Controls.Add(this.txtMaxAVSB);
            this.tabPageNonCohBedload.Controls.Add(this.label34);
            this.tabPageNonCohBedload.Controls.Add(this.cbxTrans);
            this.tabPageNonCohBedload.Controls.Add(this.label33);
            this.tabPageNonCohBedload.Controls.Add(this.groupBox13);
            this.tabPageNonCohBedload.Controls.Add(this.groupBox12);
            this.tabPageNonCohBedload.Location = new System.Drawing.Point(4, 24);
            this.tabPageNonCohBedload.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageNonCohBedload.Name = "tabPageNonCohBedload";
            this.tabPageNonCohBedload.Size = new System.Drawing.Size(818, 485);
            this.tabPageNonCohBedload.TabIndex = 3;
            this.tabPageNonCohBedload.Text = "NonCohesive Bedload";
            this.tabPageNonCohBedload.UseVisualStyleBackColor = true;
            // 
            // chkBLExit
            // 
            this.chkBLExit.Location = new System.Drawing.Point(13, 287);
            this.chkBLExit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBLExit.Name = "chkBLExit";
            this.chkBLExit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkBLExit.Size = new System.Drawing.Size(714, 23);
            this.chkBLExit.TabIndex = 19;
            this.chkBLExit.Text = "Allow Bedload to Leave Domain and/or Move Between Cells at Hydraulic Structures";
            this.chkBLExit.UseVisualStyleBackColor = true;
            // 
            // txtMaxAVSB
            // 
            this.txtMaxAVSB.Location = new System.Drawing.Point(684, 257);
            this.txtMaxAVSB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxAVSB.Name = "txtMaxAVSB";
            this.txtMaxAVSB.Size = new System.Drawing.Size(42, 23);
            this.txtMaxAVSB.TabIndex = 17;
            this.toolTip1.SetToolTip(this.txtMaxAVSB, "If BLBSNT>0 it will prevent bedload movement if cell to cell slope is > BLBSNT");
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(262, 257);
            this.label34.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(421, 23);
            this.label34.TabIndex = 16;
            this.label34.Text = "Maximum Allowable Adverse Slope for Bedload:";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTrans
            // 
            this.cbxTrans.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTrans.FormattingEnabled = true;
            this.cbxTrans.Items.AddRange(new object[] {
            "Calculate by Downwind Projection",
            "Calculate by Downwind Projection with Corner Correction",
            "Calculate by Averaging Vector Components"});
            this.cbxTrans.Location = new System.Drawing.Point(262, 225);
            this.cbxTrans.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxTrans.Name = "cbxTrans";
            this.cbxTrans.Size = new System.Drawing.Size(466, 23);
            this.cbxTrans.TabIndex = 15;
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(9, 225);
            this.label33.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(253, 23);
            this.label33.TabIndex = 2;
            this.label33.Text = "Cell Face Transport Rate Option:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.txtConstantPhi);
            this.groupBox13.Controls.Add(this.cbxPhi);
            this.groupBox13.Controls.Add(this.label31);
            this.groupBox13.Location = new System.Drawing.Point(482, 28);
            this.groupBox13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Size = new System.Drawing.Size(247, 172);
            this.groupBox13.TabIndex = 1;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Bedload Phi Options";
            // 
            // txtConstantPhi
            // 
            this.txtConstantPhi.Location = new System.Drawing.Point(191, 68);
            this.txtConstantPhi.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtConstantPhi.Name = "txtConstantPhi";
            this.txtConstantPhi.Size = new System.Drawing.Size(42, 23);
            this.txtConstantPhi.TabIndex = 14;
            this.txtConstantPhi.Text = "0";
            this.txtConstantPhi.TextChanged += new System.EventHandler(this.txtConstantPhi_TextChanged);
            // 
            // cbxPhi
            // 
            this.cbxPhi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPhi.FormattingEnabled = true;
            this.cbxPhi.Items.AddRange(new object[] {
            "Constant/Manual",
            "van Rijn",
            "Engelund-Hansen",
            "Wu, Wang & Jia"});
            this.cbxPhi.Location = new System.Drawing.Point(21, 28);
            this.cbxPhi.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxPhi.Name = "cbxPhi";
            this.cbxPhi.Size = new System.Drawing.Size(213, 23);
            this.cbxPhi.TabIndex = 0;
            this.cbxPhi.SelectedIndexChanged += new System.EventHandler(this.cbxPhi_SelectedIndexChanged);
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(46, 67);
            this.label31.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(147, 23);
            this.label31.TabIndex = 13;
            this.label31.Text = "Constant Phi:";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.cmdBL_Init0);
            this.groupBox12.Controls.Add(this.cmdBL_Init1);
            this.groupBox12.Controls.Add(this.txtGamma4);
            this.groupBox12.Controls.Add(this.txtGamma2);
            this.groupBox12.Controls.Add(this.txtGamma3);
            this.groupBox12.Controls.Add(this.txtGamma1);
            this.groupBox12.Controls.Add(this.label32);
            this.groupBox12.Controls.Add(this.label24);
            this.groupBox12.Controls.Add(this.label30);
            this.groupBox12.Controls.Add(this.label29);
            this.groupBox12.Controls.Add(this.label23);
            this.groupBox12.Controls.Add(this.hsbNonCohesive);
            this.groupBox12.Controls.Add(this.txtBetaExp);
            this.groupBox12.Controls.Add(this.label22);
            this.groupBox12.Controls.Add(this.txtCurrentNonCoh);
            this.groupBox12.Controls.Add(this.txtAlphaExp);
            this.groupBox12.Controls.Add(this.label21);
            this.groupBox12.Location = new System.Drawing.Point(9, 28);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Size = new System.Drawing.Size(447, 172);
            this.groupBox12.TabIndex = 0;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Bed Equation Constants";
            // 
            // cmdBL_Init0
            // 
            this.cmdBL_Init0.Location = new System.Drawing.Point(35, 132);
            this.cmdBL_Init0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmdBL_Init0.Name = "cmdBL_Init0";
            this.cmdBL_Init0.Size = new System.Drawing.Size(203, 24);
            this.cmdBL_Init0.TabIndex = 15;
            this.cmdBL_Init0.Text = "Initialize Constants";
            this.toolTip1.SetToolTip(this.cmdBL_Init0, "Set bedload transport constants based on standard literature values.");
            this.cmdBL_Init0.UseVisualStyleBackColor = true;
            this.cmdBL_Init0.Click += new System.EventHandler(this.cmdBL_Init0_Click);
            // 
            // cmdBL_Init1
            // 
            this.cmdBL_Init1.Location = new System.Drawing.Point(246, 132);
            this.cmdBL_Init1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmdBL_Init1.Name = "cmdBL_Init1";
            this.cmdBL_Init1.Size = new System.Drawing.Size(138, 24);
            this.cmdBL_Init1.TabIndex = 16;
            this.cmdBL_Init1.Text = "Set All";
            this.toolTip1.SetToolTip(this.cmdBL_Init1, "Set all bedload settings for current class to all non-cohesive classes.");
            this.cmdBL_Init1.UseVisualStyleBackColor = true;
            this.cmdBL_Init1.Click += new System.EventHandler(this.cmdBL_Init1_Click);
            // 
            // txtGamma4
            // 
            this.txtGamma4.Location = new System.Drawing.Point(386, 97);
            this.txtGamma4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGamma4.Name = "txtGamma4";
            this.txtGamma4.Size = new System.Drawing.Size(42, 23);
            this.txtGamma4.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtGamma4, "sqrt(Critical Shields) Factor:  (Gamma3*SQRT(Shields)-Gamma4*SQRT(Shields_Critic" +
        "al))");
            // 
            // txtGamma2
            // 
            this.txtGamma2.Location = new System.Drawing.Point(386, 67);
            this.txtGamma2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGamma2.Name = "txtGamma2";
            this.txtGamma2.Size = new System.Drawing.Size(42, 23);
            this.txtGamma2.TabIndex = 8;
            this.toolTip1.SetToolTip(this.txtGamma2, "Critical Shields Factor  (Gamma1*Shields-Gamma2*Shields_Critical)");
            // 
            // txtGamma3
            // 
            this.txtGamma3.Location = new System.Drawing.Point(246, 97);
            this.txtGamma3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGamma3.Name = "txtGamma3";
            this.txtGamma3.Size = new System.Drawing.Size(42, 23);
            this.txtGamma3.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtGamma3, "sqrt(Shields) Factor:  (Gamma3*SQRT(Shields)-Gamma4*SQRT(Shields_Critical))");
            // 
            // txtGamma1
            // 
            this.txtGamma1.Location = new System.Drawing.Point(246, 67);
            this.txtGamma1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGamma1.Name = "txtGamma1";
            this.txtGamma1.Size = new System.Drawing.Size(42, 23);
            this.txtGamma1.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtGamma1, "Current Shields Factor (Gamma1*Shields-Gamma2*Shields_Critical)");
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(154, 96);
            this.label32.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(88, 23);
            this.label32.TabIndex = 11;
            this.label32.Text = "Gamma 3:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(150, 66);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(91, 23);
            this.label24.TabIndex = 5;
            this.label24.Text = "Gamma 1:";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(300, 96);
            this.label30.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(82, 23);
            this.label30.TabIndex = 13;
            this.label30.Text = "Gamma 4:";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(296, 66);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(85, 23);
            this.label29.TabIndex = 7;
            this.label29.Text = "Gamma 2:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(5, 23);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(162, 23);
            this.label23.TabIndex = 0;
            this.label23.Text = "Current Non-Coh:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // hsbNonCohesive
            // 
            this.hsbNonCohesive.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(113)))), ((int)(((byte)(121)))));
            this.hsbNonCohesive.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(192)))), ((int)(((byte)(198)))));
            this.hsbNonCohesive.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(251)))), ((int)(((byte)(252)))));
            this.hsbNonCohesive.LargeChange = 1;
            this.hsbNonCohesive.Location = new System.Drawing.Point(231, 24);
            this.hsbNonCohesive.Minimum = 1;
            this.hsbNonCohesive.Name = "hsbNonCohesive";
            this.hsbNonCohesive.Size = new System.Drawing.Size(198, 16);
            this.hsbNonCohesive.TabIndex = 2;
            this.hsbNonCohesive.ThumbColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(181)))), ((int)(((byte)(196)))));
            this.hsbNonCohesive.ThumbHotColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(165)))), ((int)(((byte)(208)))));
            this.hsbNonCohesive.ThumbPressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(143)))), ((int)(((byte)(194)))));
            this.toolTip1.SetToolTip(this.hsbNonCohesive, "Use to select the current non-cohesive class");
            this.hsbNonCohesive.TrackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(232)))), ((int)(((byte)(235)))));
            this.hsbNonCohesive.Value = 1;
            this.hsbNonCohesive.ValueChanged += new System.EventHandler(this.hsbNonCohesive_ValueChanged);
            // 
            // txtBetaExp
            // 
            this.txtBetaExp.Location = new System.Drawing.Point(100, 97);
            this.txtBetaExp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBetaExp.Name = "txtBetaExp";
            this.txtBetaExp.Size = new System.Drawing.Size(42, 23);
            this.txtBetaExp.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtBetaExp, "Exponent for (G1*SQRT(Shields) - G2*SQRT(Shields_Crit)) Term");
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(8, 96);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(90, 23);
            this.label22.TabIndex = 9;
            this.label22.Text = "Beta Exp:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCurrentNonCoh
            // 
            this.txtCurrentNonCoh.Location = new System.Drawing.Point(176, 23);
            this.txtCurrentNonCoh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCurrentNonCoh.Name = "txtCurrentNonCoh";
            this.txtCurrentNonCoh.ReadOnly = true;
            this.txtCurrentNonCoh.Size = new System.Drawing.Size(42, 23);
            this.txtCurrentNonCoh.TabIndex = 1;
            // 
            // txtAlphaExp
            // 
            this.txtAlphaExp.Location = new System.Drawing.Point(100, 67);
            this.txtAlphaExp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAlphaExp.Name = "txtAlphaExp";
            this.txtAlphaExp.Size = new System.Drawing.Size(42, 23);
            this.txtAlphaExp.TabIndex = 4;
            this.toolTip1.SetToolTip(this.txtAlphaExp, "Exponent for (G1*Shields - G2*Shields_Crit) Term");
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(8, 66);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(90, 23);
            this.label21.TabIndex = 3;
            this.label21.Text = "Alpha Exp:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageMorphConsol
            // 
            this.tabPageMorphConsol.Controls.Add(this.groupBox19);
            this.tabPageMorphConsol.Controls.Add(this.groupBox16);
            this.tabPageMorphConsol.Controls.Add(this.groupBox15);
            this.tabPageMorphConsol.Controls.Add(this.groupBox14);
            this.tabPageMorphConsol.Location = new System.Drawing.Point(4, 24);
            this.tabPageMorphConsol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageMorphConsol.Name = "tabPageMorphConsol";
            this.tabPageMorphConsol.Size = new System.Drawing.Size(818, 485);
            this.tabPageMorphConsol.TabIndex = 4;
            this.tabPageMorphConsol.Text = "Morphology && Consolidation";
            this.tabPageMorphConsol.UseVisualStyleBackColor = true;
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.gridSizes);
            this.groupBox19.Location = new System.Drawing.Point(439, 3);
            this.groupBox19.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox19.Size = new System.Drawing.Size(345, 472);
            this.groupBox19.TabIndex = 7;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "Class Maximum Grain Size (μm) (Used for Computing D50 Only)";
            this.groupBox19.Visible = false;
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
            this.gridSizes.Size = new System.Drawing.Size(337, 356);
            this.gridSizes.TabIndex = 27;
            this.gridSizes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridSizes_KeyDown);
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.txtDepVR);
            this.groupBox16.Controls.Add(this.txtBedPorc);
            this.groupBox16.Controls.Add(this.txtDepVRDesc);
            this.groupBox16.Controls.Add(this.txtBedPorcDesc);
            this.groupBox16.Controls.Add(this.rdbBedMechanics1);
            this.groupBox16.Controls.Add(this.rdbBedMechanics0);
            this.groupBox16.Controls.Add(this.txtMinVR);
            this.groupBox16.Controls.Add(this.txtMinVRDesc);
            this.groupBox16.Controls.Add(this.txtCC);
            this.groupBox16.Controls.Add(this.txtCCDesc);
            this.groupBox16.Location = new System.Drawing.Point(8, 185);
            this.groupBox16.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Size = new System.Drawing.Size(379, 290);
            this.groupBox16.TabIndex = 8;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Bed Consolidation && Mechanics Options";
            // 
            // txtDepVR
            // 
            this.txtDepVR.Location = new System.Drawing.Point(290, 145);
            this.txtDepVR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDepVR.Name = "txtDepVR";
            this.txtDepVR.Size = new System.Drawing.Size(68, 23);
            this.txtDepVR.TabIndex = 15;
            this.txtDepVR.Text = "0.6";
            // 
            // txtBedPorc
            // 
            this.txtBedPorc.Location = new System.Drawing.Point(290, 114);
            this.txtBedPorc.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBedPorc.Name = "txtBedPorc";
            this.txtBedPorc.Size = new System.Drawing.Size(68, 23);
            this.txtBedPorc.TabIndex = 13;
            this.txtBedPorc.Text = "0.6";
            // 
            // txtDepVRDesc
            // 
            this.txtDepVRDesc.Location = new System.Drawing.Point(26, 145);
            this.txtDepVRDesc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtDepVRDesc.Name = "txtDepVRDesc";
            this.txtDepVRDesc.Size = new System.Drawing.Size(257, 23);
            this.txtDepVRDesc.TabIndex = 14;
            this.txtDepVRDesc.Text = "Porosity of Depositing Cohesives:";
            this.txtDepVRDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBedPorcDesc
            // 
            this.txtBedPorcDesc.Location = new System.Drawing.Point(26, 113);
            this.txtBedPorcDesc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtBedPorcDesc.Name = "txtBedPorcDesc";
            this.txtBedPorcDesc.Size = new System.Drawing.Size(257, 23);
            this.txtBedPorcDesc.TabIndex = 12;
            this.txtBedPorcDesc.Text = "Deposition/Constant Porosity:";
            this.txtBedPorcDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbBedMechanics1
            // 
            this.rdbBedMechanics1.AutoSize = true;
            this.rdbBedMechanics1.Location = new System.Drawing.Point(26, 65);
            this.rdbBedMechanics1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBedMechanics1.Name = "rdbBedMechanics1";
            this.rdbBedMechanics1.Size = new System.Drawing.Size(203, 19);
            this.rdbBedMechanics1.TabIndex = 11;
            this.rdbBedMechanics1.TabStop = true;
            this.rdbBedMechanics1.Text = "Allow Time Varying Bed Porosities";
            this.toolTip1.SetToolTip(this.rdbBedMechanics1, "Allow bed densities to change with time due to bed processes and deposition");
            this.rdbBedMechanics1.UseVisualStyleBackColor = true;
            this.rdbBedMechanics1.CheckedChanged += new System.EventHandler(this.rdbBedMechanics1_CheckedChanged);
            // 
            // rdbBedMechanics0
            // 
            this.rdbBedMechanics0.AutoSize = true;
            this.rdbBedMechanics0.Location = new System.Drawing.Point(26, 40);
            this.rdbBedMechanics0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBedMechanics0.Name = "rdbBedMechanics0";
            this.rdbBedMechanics0.Size = new System.Drawing.Size(272, 19);
            this.rdbBedMechanics0.TabIndex = 10;
            this.rdbBedMechanics0.TabStop = true;
            this.rdbBedMechanics0.Text = "Use Spatially and Temporally Constant Porosity";
            this.toolTip1.SetToolTip(this.rdbBedMechanics0, "Does not allow bed layers to change porosities from initial conditions");
            this.rdbBedMechanics0.UseVisualStyleBackColor = true;
            this.rdbBedMechanics0.CheckedChanged += new System.EventHandler(this.rdbBedMechanics0_CheckedChanged);
            // 
            // txtMinVR
            // 
            this.txtMinVR.Location = new System.Drawing.Point(290, 222);
            this.txtMinVR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinVR.Name = "txtMinVR";
            this.txtMinVR.Size = new System.Drawing.Size(68, 23);
            this.txtMinVR.TabIndex = 9;
            this.txtMinVR.Text = "0.6";
            this.toolTip1.SetToolTip(this.txtMinVR, "Only used if IBMECH>0");
            // 
            // txtMinVRDesc
            // 
            this.txtMinVRDesc.Location = new System.Drawing.Point(26, 221);
            this.txtMinVRDesc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtMinVRDesc.Name = "txtMinVRDesc";
            this.txtMinVRDesc.Size = new System.Drawing.Size(257, 23);
            this.txtMinVRDesc.TabIndex = 8;
            this.txtMinVRDesc.Text = "Minimum Porosity:";
            this.txtMinVRDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCC
            // 
            this.txtCC.Location = new System.Drawing.Point(290, 191);
            this.txtCC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCC.Name = "txtCC";
            this.txtCC.Size = new System.Drawing.Size(68, 23);
            this.txtCC.TabIndex = 4;
            this.txtCC.Text = "0.6";
            this.toolTip1.SetToolTip(this.txtCC, "Hit F2 for more Details");
            this.txtCC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCC_KeyDown);
            // 
            // txtCCDesc
            // 
            this.txtCCDesc.Location = new System.Drawing.Point(26, 191);
            this.txtCCDesc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtCCDesc.Name = "txtCCDesc";
            this.txtCCDesc.Size = new System.Drawing.Size(257, 20);
            this.txtCCDesc.TabIndex = 3;
            this.txtCCDesc.Text = "Consolidation Constant (sec):";
            this.txtCCDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.txtMaxLayerThickness);
            this.groupBox15.Controls.Add(this.label39);
            this.groupBox15.Location = new System.Drawing.Point(8, 97);
            this.groupBox15.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox15.Size = new System.Drawing.Size(380, 87);
            this.groupBox15.TabIndex = 1;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Bed Layer Option";
            // 
            // txtMaxLayerThickness
            // 
            this.txtMaxLayerThickness.Location = new System.Drawing.Point(290, 37);
            this.txtMaxLayerThickness.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxLayerThickness.Name = "txtMaxLayerThickness";
            this.txtMaxLayerThickness.Size = new System.Drawing.Size(68, 23);
            this.txtMaxLayerThickness.TabIndex = 1;
            this.txtMaxLayerThickness.Text = "0.25";
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(44, 36);
            this.label39.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(239, 23);
            this.label39.TabIndex = 0;
            this.label39.Text = "Maximum Layer Thickness (m):";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.cbxMorphology);
            this.groupBox14.Location = new System.Drawing.Point(8, 3);
            this.groupBox14.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox14.Size = new System.Drawing.Size(380, 87);
            this.groupBox14.TabIndex = 0;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Bed Morphology";
            // 
            // cbxMorphology
            // 
            this.cbxMorphology.Location = new System.Drawing.Point(6, 37);
            this.cbxMorphology.Margin = new System.Windows.Forms.Padding(2);
            this.cbxMorphology.Name = "cbxMorphology";
            this.cbxMorphology.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxMorphology.Size = new System.Drawing.Size(330, 23);
            this.cbxMorphology.TabIndex = 7;
            this.cbxMorphology.Text = "Use Morphologic Feedback to Hydrodynamics";
            this.toolTip1.SetToolTip(this.cbxMorphology, "Check to turn on hydrodynamic feedback due to bed elevation changes.");
            this.cbxMorphology.UseVisualStyleBackColor = true;
            // 
            // tabPageBedProcesses
            // 
            this.tabPageBedProcesses.Controls.Add(this.groupBox9);
            this.tabPageBedProcesses.Controls.Add(this.groupBox20);
            this.tabPageBedProcesses.Controls.Add(this.groupBox18);
            this.tabPageBedProcesses.Location = new System.Drawing.Point(4, 24);
            this.tabPageBedProcesses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageBedProcesses.Name = "tabPageBedProcesses";
            this.tabPageBedProcesses.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageBedProcesses.Size = new System.Drawing.Size(818, 485);
            this.tabPageBedProcesses.TabIndex = 5;
            this.tabPageBedProcesses.Text = "Bed Processes";
            this.tabPageBedProcesses.UseVisualStyleBackColor = true;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.cmdBedMap);
            this.groupBox9.Controls.Add(this.chkBedMap);
            this.groupBox9.Location = new System.Drawing.Point(9, 335);
            this.groupBox9.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox9.Size = new System.Drawing.Size(782, 63);
            this.groupBox9.TabIndex = 4;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Hard Bottom Option";
            // 
            // cmdBedMap
            // 
            this.cmdBedMap.Enabled = false;
            this.cmdBedMap.Location = new System.Drawing.Point(612, 25);
            this.cmdBedMap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cmdBedMap.Name = "cmdBedMap";
            this.cmdBedMap.Size = new System.Drawing.Size(86, 27);
            this.cmdBedMap.TabIndex = 17;
            this.cmdBedMap.Text = "Assign";
            this.cmdBedMap.UseVisualStyleBackColor = true;
            this.cmdBedMap.Click += new System.EventHandler(this.btnBedMap_Click);
            // 
            // chkBedMap
            // 
            this.chkBedMap.Location = new System.Drawing.Point(96, 27);
            this.chkBedMap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBedMap.Name = "chkBedMap";
            this.chkBedMap.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkBedMap.Size = new System.Drawing.Size(512, 23);
            this.chkBedMap.TabIndex = 3;
            this.chkBedMap.Text = "Use Cell by Cell Hard Bottom Assignment using BEDMAP.INP";
            this.chkBedMap.UseVisualStyleBackColor = true;
            this.chkBedMap.CheckedChanged += new System.EventHandler(this.chkBedMap_CheckedChanged);
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.optResuspension2);
            this.groupBox20.Controls.Add(this.optResuspension1);
            this.groupBox20.Controls.Add(this.optResuspension0);
            this.groupBox20.Controls.Add(this.label56);
            this.groupBox20.Controls.Add(this.txtCoefficient2);
            this.groupBox20.Controls.Add(this.label55);
            this.groupBox20.Controls.Add(this.txtCoefficient1);
            this.groupBox20.Location = new System.Drawing.Point(9, 195);
            this.groupBox20.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox20.Size = new System.Drawing.Size(782, 130);
            this.groupBox20.TabIndex = 3;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "Non-Cohesive Resuspension Options";
            // 
            // optResuspension2
            // 
            this.optResuspension2.AutoSize = true;
            this.optResuspension2.Location = new System.Drawing.Point(19, 81);
            this.optResuspension2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optResuspension2.Name = "optResuspension2";
            this.optResuspension2.Size = new System.Drawing.Size(352, 19);
            this.optResuspension2.TabIndex = 2;
            this.optResuspension2.TabStop = true;
            this.optResuspension2.Text = "Modify using:  1 + (C2-1)*(1-EXP( -C1*FRACTION COHESIVE) )";
            this.optResuspension2.UseVisualStyleBackColor = true;
            this.optResuspension2.CheckedChanged += new System.EventHandler(this.optResuspension2_CheckedChanged);
            // 
            // optResuspension1
            // 
            this.optResuspension1.AutoSize = true;
            this.optResuspension1.Location = new System.Drawing.Point(19, 55);
            this.optResuspension1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optResuspension1.Name = "optResuspension1";
            this.optResuspension1.Size = new System.Drawing.Size(272, 19);
            this.optResuspension1.TabIndex = 1;
            this.optResuspension1.TabStop = true;
            this.optResuspension1.Text = "Modify using:  EXP( -C1*FRACTION COHESIVE)";
            this.optResuspension1.UseVisualStyleBackColor = true;
            this.optResuspension1.CheckedChanged += new System.EventHandler(this.optResuspension1_CheckedChanged);
            // 
            // optResuspension0
            // 
            this.optResuspension0.AutoSize = true;
            this.optResuspension0.Location = new System.Drawing.Point(19, 30);
            this.optResuspension0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optResuspension0.Name = "optResuspension0";
            this.optResuspension0.Size = new System.Drawing.Size(201, 19);
            this.optResuspension0.TabIndex = 0;
            this.optResuspension0.TabStop = true;
            this.optResuspension0.Text = "No Modification to Resuspension";
            this.optResuspension0.UseVisualStyleBackColor = true;
            this.optResuspension0.CheckedChanged += new System.EventHandler(this.optResuspension0_CheckedChanged);
            // 
            // label56
            // 
            this.label56.Location = new System.Drawing.Point(476, 78);
            this.label56.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(132, 23);
            this.label56.TabIndex = 6;
            this.label56.Text = "Coefficient 2:";
            this.label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCoefficient2
            // 
            this.txtCoefficient2.Location = new System.Drawing.Point(611, 81);
            this.txtCoefficient2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCoefficient2.Name = "txtCoefficient2";
            this.txtCoefficient2.Size = new System.Drawing.Size(87, 23);
            this.txtCoefficient2.TabIndex = 7;
            this.txtCoefficient2.Text = "0";
            this.toolTip1.SetToolTip(this.txtCoefficient2, "Maximum allowable water depth to allow \"lost\" due to \'NEG DEPTH\' morphological ch" +
        "ange.");
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(476, 53);
            this.label55.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(132, 23);
            this.label55.TabIndex = 4;
            this.label55.Text = "Coefficient 1:";
            this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCoefficient1
            // 
            this.txtCoefficient1.Location = new System.Drawing.Point(611, 54);
            this.txtCoefficient1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCoefficient1.Name = "txtCoefficient1";
            this.txtCoefficient1.Size = new System.Drawing.Size(87, 23);
            this.txtCoefficient1.TabIndex = 5;
            this.txtCoefficient1.Text = "0";
            this.toolTip1.SetToolTip(this.txtCoefficient1, "Maximum allowable water depth to allow \"lost\" due to \'NEG DEPTH\' morphological ch" +
        "ange.");
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.chkStartUp);
            this.groupBox18.Controls.Add(this.frameArmor);
            this.groupBox18.Controls.Add(this.optArmor2);
            this.groupBox18.Controls.Add(this.optArmor1);
            this.groupBox18.Controls.Add(this.optArmor0);
            this.groupBox18.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox18.Location = new System.Drawing.Point(9, 9);
            this.groupBox18.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox18.Size = new System.Drawing.Size(800, 174);
            this.groupBox18.TabIndex = 0;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "Bed Armoring";
            // 
            // chkStartUp
            // 
            this.chkStartUp.Location = new System.Drawing.Point(268, 141);
            this.chkStartUp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkStartUp.Name = "chkStartUp";
            this.chkStartUp.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkStartUp.Size = new System.Drawing.Size(479, 23);
            this.chkStartUp.TabIndex = 9;
            this.chkStartUp.Text = "Create Armoring Layer From Initial Top Layer At Start Up";
            this.chkStartUp.UseVisualStyleBackColor = true;
            // 
            // frameArmor
            // 
            this.frameArmor.Controls.Add(this.optArmorT1);
            this.frameArmor.Controls.Add(this.txtActiveLayerThickness);
            this.frameArmor.Controls.Add(this.optArmorT0);
            this.frameArmor.Controls.Add(this.label53);
            this.frameArmor.Controls.Add(this.label52);
            this.frameArmor.Location = new System.Drawing.Point(422, 22);
            this.frameArmor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.frameArmor.Name = "frameArmor";
            this.frameArmor.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.frameArmor.Size = new System.Drawing.Size(329, 110);
            this.frameArmor.TabIndex = 3;
            this.frameArmor.TabStop = false;
            this.frameArmor.Text = "Active Layer Options";
            // 
            // optArmorT1
            // 
            this.optArmorT1.AutoSize = true;
            this.optArmorT1.Location = new System.Drawing.Point(22, 77);
            this.optArmorT1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optArmorT1.Name = "optArmorT1";
            this.optArmorT1.Size = new System.Drawing.Size(173, 19);
            this.optArmorT1.TabIndex = 8;
            this.optArmorT1.TabStop = true;
            this.optArmorT1.Text = "Active Layer: Constant Mass";
            this.optArmorT1.UseVisualStyleBackColor = true;
            // 
            // txtActiveLayerThickness
            // 
            this.txtActiveLayerThickness.Location = new System.Drawing.Point(167, 24);
            this.txtActiveLayerThickness.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtActiveLayerThickness.Name = "txtActiveLayerThickness";
            this.txtActiveLayerThickness.Size = new System.Drawing.Size(46, 23);
            this.txtActiveLayerThickness.TabIndex = 5;
            this.txtActiveLayerThickness.Text = "0";
            this.toolTip1.SetToolTip(this.txtActiveLayerThickness, "Maximum allowable water depth to allow \"lost\" due to \'NEG DEPTH\' morphological ch" +
        "ange.");
            // 
            // optArmorT0
            // 
            this.optArmorT0.AutoSize = true;
            this.optArmorT0.Location = new System.Drawing.Point(22, 53);
            this.optArmorT0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optArmorT0.Name = "optArmorT0";
            this.optArmorT0.Size = new System.Drawing.Size(197, 19);
            this.optArmorT0.TabIndex = 7;
            this.optArmorT0.TabStop = true;
            this.optArmorT0.Text = "Active Layer: Constant Thickness";
            this.optArmorT0.UseVisualStyleBackColor = true;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(219, 28);
            this.label53.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(26, 15);
            this.label53.TabIndex = 6;
            this.label53.Text = "(m)";
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(27, 29);
            this.label52.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(128, 15);
            this.label52.TabIndex = 4;
            this.label52.Text = "Active Layer Thickness:";
            // 
            // optArmor2
            // 
            this.optArmor2.AutoSize = true;
            this.optArmor2.Location = new System.Drawing.Point(19, 83);
            this.optArmor2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optArmor2.Name = "optArmor2";
            this.optArmor2.Size = new System.Drawing.Size(225, 19);
            this.optArmor2.TabIndex = 2;
            this.optArmor2.TabStop = true;
            this.optArmor2.Text = "Armoring with Active-Parent Layering";
            this.optArmor2.UseVisualStyleBackColor = true;
            this.optArmor2.CheckedChanged += new System.EventHandler(this.optArmor2_CheckedChanged);
            // 
            // optArmor1
            // 
            this.optArmor1.AutoSize = true;
            this.optArmor1.Location = new System.Drawing.Point(19, 58);
            this.optArmor1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optArmor1.Name = "optArmor1";
            this.optArmor1.Size = new System.Drawing.Size(247, 19);
            this.optArmor1.TabIndex = 1;
            this.optArmor1.TabStop = true;
            this.optArmor1.Text = "Non-Cohesive Armoring for Garcia-Parker";
            this.optArmor1.UseVisualStyleBackColor = true;
            this.optArmor1.CheckedChanged += new System.EventHandler(this.optArmor1_CheckedChanged);
            // 
            // optArmor0
            // 
            this.optArmor0.AutoSize = true;
            this.optArmor0.Location = new System.Drawing.Point(19, 31);
            this.optArmor0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optArmor0.Name = "optArmor0";
            this.optArmor0.Size = new System.Drawing.Size(95, 19);
            this.optArmor0.TabIndex = 0;
            this.optArmor0.TabStop = true;
            this.optArmor0.Text = "No Armoring";
            this.optArmor0.UseVisualStyleBackColor = true;
            this.optArmor0.CheckedChanged += new System.EventHandler(this.optArmor0_CheckedChanged);
            // 
            // tabPageIC
            // 
            this.tabPageIC.Controls.Add(this.groupBox21);
            this.tabPageIC.Location = new System.Drawing.Point(4, 24);
            this.tabPageIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageIC.Name = "tabPageIC";
            this.tabPageIC.Padding = new System.Windows.Forms.Padding(9);
            this.tabPageIC.Size = new System.Drawing.Size(818, 485);
            this.tabPageIC.TabIndex = 6;
            this.tabPageIC.Text = "Initial Conditions";
            this.tabPageIC.UseVisualStyleBackColor = true;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.btnAssignIC);
            this.groupBox21.Controls.Add(this.groupBoxBedMassOptions);
            this.groupBox21.Controls.Add(this.optIC3);
            this.groupBox21.Controls.Add(this.optIC1);
            this.groupBox21.Controls.Add(this.optIC2);
            this.groupBox21.Controls.Add(this.optIC0);
            this.groupBox21.Location = new System.Drawing.Point(20, 24);
            this.groupBox21.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Size = new System.Drawing.Size(769, 162);
            this.groupBox21.TabIndex = 0;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Sediment Initial Condition Options";
            // 
            // btnAssignIC
            // 
            this.btnAssignIC.Location = new System.Drawing.Point(648, 123);
            this.btnAssignIC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAssignIC.Name = "btnAssignIC";
            this.btnAssignIC.Size = new System.Drawing.Size(105, 27);
            this.btnAssignIC.TabIndex = 5;
            this.btnAssignIC.Text = "Assign Bed IC";
            this.toolTip1.SetToolTip(this.btnAssignIC, "Bed Properties by SEDB, BEDLAY, BEDBDN and BEDDDN");
            this.btnAssignIC.UseVisualStyleBackColor = true;
            this.btnAssignIC.Click += new System.EventHandler(this.btnAssignIC_Click);
            // 
            // groupBoxBedMassOptions
            // 
            this.groupBoxBedMassOptions.Controls.Add(this.rbSMF);
            this.groupBoxBedMassOptions.Controls.Add(this.rbSMA);
            this.groupBoxBedMassOptions.Location = new System.Drawing.Point(523, 22);
            this.groupBoxBedMassOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxBedMassOptions.Name = "groupBoxBedMassOptions";
            this.groupBoxBedMassOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxBedMassOptions.Size = new System.Drawing.Size(230, 95);
            this.groupBoxBedMassOptions.TabIndex = 4;
            this.groupBoxBedMassOptions.TabStop = false;
            this.groupBoxBedMassOptions.Text = "Bed Mass Specification Options";
            // 
            // rbSMF
            // 
            this.rbSMF.AutoSize = true;
            this.rbSMF.Location = new System.Drawing.Point(8, 52);
            this.rbSMF.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbSMF.Name = "rbSMF";
            this.rbSMF.Size = new System.Drawing.Size(142, 19);
            this.rbSMF.TabIndex = 4;
            this.rbSMF.TabStop = true;
            this.rbSMF.Text = "Specifiy Mass Fraction";
            this.toolTip1.SetToolTip(this.rbSMF, "Required BEDLAY.INP as additional IC file");
            this.rbSMF.UseVisualStyleBackColor = true;
            // 
            // rbSMA
            // 
            this.rbSMA.AutoSize = true;
            this.rbSMA.Location = new System.Drawing.Point(8, 25);
            this.rbSMA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbSMA.Name = "rbSMA";
            this.rbSMA.Size = new System.Drawing.Size(125, 19);
            this.rbSMA.TabIndex = 1;
            this.rbSMA.TabStop = true;
            this.rbSMA.Text = "Specifiy Mass/Area";
            this.rbSMA.UseVisualStyleBackColor = true;
            // 
            // optIC3
            // 
            this.optIC3.AutoSize = true;
            this.optIC3.Location = new System.Drawing.Point(258, 73);
            this.optIC3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optIC3.Name = "optIC3";
            this.optIC3.Size = new System.Drawing.Size(169, 19);
            this.optIC3.TabIndex = 3;
            this.optIC3.TabStop = true;
            this.optIC3.Text = "Spatially Varying Bed && WC";
            this.toolTip1.SetToolTip(this.optIC3, "Requires both SEDB.INP / SEDW.INP and SNDB.INP / SNDW.INP.");
            this.optIC3.UseVisualStyleBackColor = true;
            this.optIC3.CheckedChanged += new System.EventHandler(this.optIC3_CheckedChanged);
            // 
            // optIC1
            // 
            this.optIC1.AutoSize = true;
            this.optIC1.Location = new System.Drawing.Point(19, 72);
            this.optIC1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optIC1.Name = "optIC1";
            this.optIC1.Size = new System.Drawing.Size(191, 19);
            this.optIC1.TabIndex = 2;
            this.optIC1.TabStop = true;
            this.optIC1.Text = "Spatially Varying Water Column";
            this.toolTip1.SetToolTip(this.optIC1, "Requires SEDW.INP and SNDW.INP");
            this.optIC1.UseVisualStyleBackColor = true;
            this.optIC1.CheckedChanged += new System.EventHandler(this.optIC1_CheckedChanged);
            // 
            // optIC2
            // 
            this.optIC2.AutoSize = true;
            this.optIC2.Location = new System.Drawing.Point(258, 47);
            this.optIC2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optIC2.Name = "optIC2";
            this.optIC2.Size = new System.Drawing.Size(195, 19);
            this.optIC2.TabIndex = 1;
            this.optIC2.TabStop = true;
            this.optIC2.Text = "Spatially Varying Bed Conditions";
            this.toolTip1.SetToolTip(this.optIC2, "Requires SEDB.INP and SNDB.INP");
            this.optIC2.UseVisualStyleBackColor = true;
            this.optIC2.CheckedChanged += new System.EventHandler(this.optIC2_CheckedChanged);
            // 
            // optIC0
            // 
            this.optIC0.AutoSize = true;
            this.optIC0.Location = new System.Drawing.Point(19, 46);
            this.optIC0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optIC0.Name = "optIC0";
            this.optIC0.Size = new System.Drawing.Size(202, 19);
            this.optIC0.TabIndex = 0;
            this.optIC0.TabStop = true;
            this.optIC0.Text = "Constant Water Column and Bed ";
            this.toolTip1.SetToolTip(this.optIC0, "Concentrations and masses specified in Sediments");
            this.optIC0.UseVisualStyleBackColor = true;
            this.optIC0.CheckedChanged += new System.EventHandler(this.optIC0_CheckedChanged);
            // 
            // frmSedORGInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(834, 677);
            this.Controls.Add(this.tabSed);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox1);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MinimizeBox = false;
            this.Name = "frmSedORGInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "245071938";
            this.Text = "Sediment and Sediment Bed Properties";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmSedORGInput_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmSedORGInput_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tabSed.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPageCohesives.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSed0)).EndInit();
            this.panel2.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.tabPageNonCohSusp.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSed1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.grbEqu.ResumeLayout(false);
            this.grbEqu.PerformLayout();
            this.tabPageNonCohBedload.ResumeLayout(false);
            this.tabPageNonCohBedload.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.tabPageMorphConsol.ResumeLayout(false);
            this.groupBox19.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSizes)).EndInit();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.tabPageBedProcesses.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox20.ResumeLayout(false);
            this.groupBox20.PerformLayout();
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.frameArmor.ResumeLayout(false);
            this.frameArmor.PerformLayout();
            this.tabPageIC.ResumeLayout(false);
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.groupBoxBedMassOptions.ResumeLayout(false);
            this.groupBoxBedMassOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
