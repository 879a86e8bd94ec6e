namespace EVRALIX.EE
{
    partial class frmShellfish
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmShellfish));
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControlShellfish = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtLWFactor = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtLWExp = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtMeatCal = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtRatioNC = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtFracC = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.txtMaxFilt = new System.Windows.Forms.TextBox();
            this.label56 = new System.Windows.Forms.Label();
            this.cbxFiltModel = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.txtFiltDOQX = new System.Windows.Forms.TextBox();
            this.label52 = new System.Windows.Forms.Label();
            this.txtFiltDOHX = new System.Windows.Forms.TextBox();
            this.label51 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.cbxFiltDO = new System.Windows.Forms.ComboBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cbxFiltTSS = new System.Windows.Forms.ComboBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtFiltSalt = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cbxFiltSalt = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtTemOpt = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtTemCoeff = new System.Windows.Forms.TextBox();
            this.cbxFiltTemp = new System.Windows.Forms.ComboBox();
            this.label54 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label58 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.cbxResSalt = new System.Windows.Forms.ComboBox();
            this.cbxResTemp = new System.Windows.Forms.ComboBox();
            this.txtRespCal = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtRespTempRef = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtRespTempCoeff = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtBasalRate = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbxRespModel = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnModify = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.txtAssimPOC = new System.Windows.Forms.TextBox();
            this.lblAssimPOC = new System.Windows.Forms.Label();
            this.txtAssimEff = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtGrowthEff = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.txtDeadTempRef = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtDeadDOC = new System.Windows.Forms.TextBox();
            this.txtDeadLPOC = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtDeadRPOC = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.txtDeadRate = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtDeadTempCoeff = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.chkDeadTemp = new System.Windows.Forms.CheckBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.txtUrineNHX = new System.Windows.Forms.TextBox();
            this.txtUrineRON = new System.Windows.Forms.TextBox();
            this.txtUrineDON = new System.Windows.Forms.TextBox();
            this.txtUrineP4D = new System.Windows.Forms.TextBox();
            this.txtUrineDOP = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.txtUrineLON = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtUrineLOP = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.txtUrineROP = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.txtFecesDOC = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.txtFecesSA = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.txtFecesSUU = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.txtFecesLPOC = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.txtFecesRPOC = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.chkSpawn = new System.Windows.Forms.CheckBox();
            this.txtEggTemp2 = new System.Windows.Forms.TextBox();
            this.txtEggWeight = new System.Windows.Forms.TextBox();
            this.txtEggTemp1 = new System.Windows.Forms.TextBox();
            this.txtSpawnCRB = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.txtEggCal = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.txtSpawnTemp = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.txtSpawnWeight = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.txtEggSalt2 = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.txtEggSalt1 = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.txtLarvaeLifeSpan = new System.Windows.Forms.TextBox();
            this.txtLarvaeRecruited = new System.Windows.Forms.TextBox();
            this.txtLarvaeSurvival = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.txtLarvaeFrac = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControlShellfish.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(507, 32);
            this.panel1.TabIndex = 0;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(103, 10);
            this.txtName.Margin = new System.Windows.Forms.Padding(2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(211, 20);
            this.txtName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 385);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(507, 28);
            this.panel2.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(327, 2);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 22);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(203, 2);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(60, 22);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabControlShellfish
            // 
            this.tabControlShellfish.Controls.Add(this.tabPage1);
            this.tabControlShellfish.Controls.Add(this.tabPage2);
            this.tabControlShellfish.Controls.Add(this.tabPage3);
            this.tabControlShellfish.Controls.Add(this.tabPage4);
            this.tabControlShellfish.Controls.Add(this.tabPage5);
            this.tabControlShellfish.Controls.Add(this.tabPage6);
            this.tabControlShellfish.Controls.Add(this.tabPage7);
            this.tabControlShellfish.Controls.Add(this.tabPage8);
            this.tabControlShellfish.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlShellfish.Location = new System.Drawing.Point(0, 32);
            this.tabControlShellfish.Margin = new System.Windows.Forms.Padding(2);
            this.tabControlShellfish.Name = "tabControlShellfish";
            this.tabControlShellfish.SelectedIndex = 0;
            this.tabControlShellfish.Size = new System.Drawing.Size(507, 353);
            this.tabControlShellfish.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(499, 327);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtLWFactor);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtLWExp);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(6, 123);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(320, 76);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Shell Length - Weight Relationship";
            // 
            // txtLWFactor
            // 
            this.txtLWFactor.Location = new System.Drawing.Point(243, 20);
            this.txtLWFactor.Margin = new System.Windows.Forms.Padding(2);
            this.txtLWFactor.Name = "txtLWFactor";
            this.txtLWFactor.Size = new System.Drawing.Size(61, 20);
            this.txtLWFactor.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtLWFactor, "Factor");
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 20);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(230, 20);
            this.label5.TabIndex = 0;
            this.label5.Text = "Factor:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLWExp
            // 
            this.txtLWExp.Location = new System.Drawing.Point(243, 44);
            this.txtLWExp.Margin = new System.Windows.Forms.Padding(2);
            this.txtLWExp.Name = "txtLWExp";
            this.txtLWExp.Size = new System.Drawing.Size(61, 20);
            this.txtLWExp.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtLWExp, "Exponent");
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 44);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(230, 20);
            this.label6.TabIndex = 0;
            this.label6.Text = "Exponent:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtMeatCal);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtRatioNC);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtFracC);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(6, 5);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(320, 100);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General";
            // 
            // txtMeatCal
            // 
            this.txtMeatCal.Location = new System.Drawing.Point(243, 67);
            this.txtMeatCal.Margin = new System.Windows.Forms.Padding(2);
            this.txtMeatCal.Name = "txtMeatCal";
            this.txtMeatCal.Size = new System.Drawing.Size(61, 20);
            this.txtMeatCal.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtMeatCal, "Caloric Content");
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 67);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(237, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = "Caloric Content (cal./g C):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRatioNC
            // 
            this.txtRatioNC.Location = new System.Drawing.Point(243, 42);
            this.txtRatioNC.Margin = new System.Windows.Forms.Padding(2);
            this.txtRatioNC.Name = "txtRatioNC";
            this.txtRatioNC.Size = new System.Drawing.Size(61, 20);
            this.txtRatioNC.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtRatioNC, "N/C Ratio");
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 42);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(233, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "N/C Ratio (g N/g C):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFracC
            // 
            this.txtFracC.Location = new System.Drawing.Point(243, 17);
            this.txtFracC.Margin = new System.Windows.Forms.Padding(2);
            this.txtFracC.Name = "txtFracC";
            this.txtFracC.Size = new System.Drawing.Size(61, 20);
            this.txtFracC.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtFracC, "Fraction of Carbon in Dry Meat Weight");
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 17);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(236, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Fraction of Carbon in Dry Meat Weight:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtMaxFilt);
            this.tabPage2.Controls.Add(this.label56);
            this.tabPage2.Controls.Add(this.cbxFiltModel);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.groupBox7);
            this.tabPage2.Controls.Add(this.groupBox6);
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage2.Size = new System.Drawing.Size(499, 327);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Infiltration";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // txtMaxFilt
            // 
            this.txtMaxFilt.Location = new System.Drawing.Point(393, 37);
            this.txtMaxFilt.Margin = new System.Windows.Forms.Padding(2);
            this.txtMaxFilt.Name = "txtMaxFilt";
            this.txtMaxFilt.Size = new System.Drawing.Size(61, 20);
            this.txtMaxFilt.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtMaxFilt, "Maximum filtration rate");
            // 
            // label56
            // 
            this.label56.Location = new System.Drawing.Point(81, 36);
            this.label56.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(310, 20);
            this.label56.TabIndex = 11;
            this.label56.Text = "Maximum filtration rate (m³/g C/day):";
            this.label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFiltModel
            // 
            this.cbxFiltModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFiltModel.FormattingEnabled = true;
            this.cbxFiltModel.Items.AddRange(new object[] {
            "Cerco and Noel (2007)",
            "Kobayshi et al. (1997)",
            "Doering and Oviatt (1986)",
            "Cloern (1982)",
            "Coughlan & Ansell (1964)"});
            this.cbxFiltModel.Location = new System.Drawing.Point(268, 8);
            this.cbxFiltModel.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFiltModel.Name = "cbxFiltModel";
            this.cbxFiltModel.Size = new System.Drawing.Size(187, 21);
            this.cbxFiltModel.TabIndex = 2;
            this.cbxFiltModel.SelectedIndexChanged += new System.EventHandler(this.cbxFiltModel_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(133, 8);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(131, 20);
            this.label8.TabIndex = 1;
            this.label8.Text = "Filtration Model:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.txtFiltDOQX);
            this.groupBox7.Controls.Add(this.label52);
            this.groupBox7.Controls.Add(this.txtFiltDOHX);
            this.groupBox7.Controls.Add(this.label51);
            this.groupBox7.Controls.Add(this.label50);
            this.groupBox7.Controls.Add(this.cbxFiltDO);
            this.groupBox7.Location = new System.Drawing.Point(5, 230);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox7.Size = new System.Drawing.Size(487, 63);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Dissolved Oxygen Effect";
            // 
            // txtFiltDOQX
            // 
            this.txtFiltDOQX.Location = new System.Drawing.Point(418, 38);
            this.txtFiltDOQX.Margin = new System.Windows.Forms.Padding(2);
            this.txtFiltDOQX.Name = "txtFiltDOQX";
            this.txtFiltDOQX.Size = new System.Drawing.Size(61, 20);
            this.txtFiltDOQX.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtFiltDOQX, "Fourth DO");
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(267, 38);
            this.label52.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(148, 20);
            this.label52.TabIndex = 11;
            this.label52.Text = "Fourth DO (mg/L):";
            this.label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFiltDOHX
            // 
            this.txtFiltDOHX.Location = new System.Drawing.Point(418, 15);
            this.txtFiltDOHX.Margin = new System.Windows.Forms.Padding(2);
            this.txtFiltDOHX.Name = "txtFiltDOHX";
            this.txtFiltDOHX.Size = new System.Drawing.Size(61, 20);
            this.txtFiltDOHX.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtFiltDOHX, "Halved DO");
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(264, 15);
            this.label51.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(151, 20);
            this.label51.TabIndex = 11;
            this.label51.Text = "Halved DO (mg/L):";
            this.label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(4, 15);
            this.label50.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(62, 20);
            this.label50.TabIndex = 3;
            this.label50.Text = "Option:";
            this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFiltDO
            // 
            this.cbxFiltDO.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFiltDO.FormattingEnabled = true;
            this.cbxFiltDO.Items.AddRange(new object[] {
            "No DO effect",
            "Cerco and Noel (2005)"});
            this.cbxFiltDO.Location = new System.Drawing.Point(71, 15);
            this.cbxFiltDO.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFiltDO.Name = "cbxFiltDO";
            this.cbxFiltDO.Size = new System.Drawing.Size(183, 21);
            this.cbxFiltDO.TabIndex = 2;
            this.cbxFiltDO.SelectedIndexChanged += new System.EventHandler(this.cbxFiltDO_SelectedIndexChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label18);
            this.groupBox6.Controls.Add(this.cbxFiltTSS);
            this.groupBox6.Location = new System.Drawing.Point(5, 180);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox6.Size = new System.Drawing.Size(487, 46);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Total Suspended Sediments Effect";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(1, 15);
            this.label18.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(65, 20);
            this.label18.TabIndex = 3;
            this.label18.Text = "Option:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFiltTSS
            // 
            this.cbxFiltTSS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFiltTSS.FormattingEnabled = true;
            this.cbxFiltTSS.Items.AddRange(new object[] {
            "No TSS effect",
            "Fulford (2007)",
            "Cerco and Noel (2005)",
            "Hofmann et al. (1992)"});
            this.cbxFiltTSS.Location = new System.Drawing.Point(71, 15);
            this.cbxFiltTSS.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFiltTSS.Name = "cbxFiltTSS";
            this.cbxFiltTSS.Size = new System.Drawing.Size(183, 21);
            this.cbxFiltTSS.TabIndex = 2;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txtFiltSalt);
            this.groupBox5.Controls.Add(this.label53);
            this.groupBox5.Controls.Add(this.label17);
            this.groupBox5.Controls.Add(this.cbxFiltSalt);
            this.groupBox5.Location = new System.Drawing.Point(6, 134);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox5.Size = new System.Drawing.Size(486, 43);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Salinity Effect";
            // 
            // txtFiltSalt
            // 
            this.txtFiltSalt.Location = new System.Drawing.Point(417, 15);
            this.txtFiltSalt.Margin = new System.Windows.Forms.Padding(2);
            this.txtFiltSalt.Name = "txtFiltSalt";
            this.txtFiltSalt.Size = new System.Drawing.Size(61, 20);
            this.txtFiltSalt.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtFiltSalt, "Halved Slinity");
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(257, 15);
            this.label53.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(158, 20);
            this.label53.TabIndex = 11;
            this.label53.Text = "Halved Slinity (ppt):";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(3, 14);
            this.label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(63, 20);
            this.label17.TabIndex = 3;
            this.label17.Text = "Option:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFiltSalt
            // 
            this.cbxFiltSalt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFiltSalt.FormattingEnabled = true;
            this.cbxFiltSalt.Items.AddRange(new object[] {
            "No salinity effect",
            "Buzzelli et al. (2015)",
            "Fulford (2007)",
            "Cerco and Noel (2005)",
            "Quayle (1988), Mann et al. (1991)",
            "Loosanoff (1958)"});
            this.cbxFiltSalt.Location = new System.Drawing.Point(70, 14);
            this.cbxFiltSalt.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFiltSalt.Name = "cbxFiltSalt";
            this.cbxFiltSalt.Size = new System.Drawing.Size(183, 21);
            this.cbxFiltSalt.TabIndex = 2;
            this.cbxFiltSalt.SelectedIndexChanged += new System.EventHandler(this.cbxFiltSalt_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtTemOpt);
            this.groupBox3.Controls.Add(this.label55);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.txtTemCoeff);
            this.groupBox3.Controls.Add(this.cbxFiltTemp);
            this.groupBox3.Controls.Add(this.label54);
            this.groupBox3.Location = new System.Drawing.Point(5, 58);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(487, 72);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Temperature Effect";
            // 
            // txtTemOpt
            // 
            this.txtTemOpt.Location = new System.Drawing.Point(388, 41);
            this.txtTemOpt.Margin = new System.Windows.Forms.Padding(2);
            this.txtTemOpt.Name = "txtTemOpt";
            this.txtTemOpt.Size = new System.Drawing.Size(61, 20);
            this.txtTemOpt.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtTemOpt, "Optimal Temperature");
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(142, 41);
            this.label55.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(244, 20);
            this.label55.TabIndex = 11;
            this.label55.Text = "Optimal Temperature (deg. C):";
            this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(4, 16);
            this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(62, 20);
            this.label16.TabIndex = 3;
            this.label16.Text = "Option:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTemCoeff
            // 
            this.txtTemCoeff.Location = new System.Drawing.Point(388, 15);
            this.txtTemCoeff.Margin = new System.Windows.Forms.Padding(2);
            this.txtTemCoeff.Name = "txtTemCoeff";
            this.txtTemCoeff.Size = new System.Drawing.Size(61, 20);
            this.txtTemCoeff.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtTemCoeff, "Coefficient");
            // 
            // cbxFiltTemp
            // 
            this.cbxFiltTemp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFiltTemp.FormattingEnabled = true;
            this.cbxFiltTemp.Items.AddRange(new object[] {
            "No temperature effect",
            "Kobayashi et al. (1997)",
            "Cerco and Noel (2007)"});
            this.cbxFiltTemp.Location = new System.Drawing.Point(70, 16);
            this.cbxFiltTemp.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFiltTemp.Name = "cbxFiltTemp";
            this.cbxFiltTemp.Size = new System.Drawing.Size(184, 21);
            this.cbxFiltTemp.TabIndex = 2;
            this.cbxFiltTemp.SelectedIndexChanged += new System.EventHandler(this.cbxFiltTemp_SelectedIndexChanged);
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(269, 15);
            this.label54.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(117, 20);
            this.label54.TabIndex = 11;
            this.label54.Text = "Coefficient:";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label58);
            this.tabPage3.Controls.Add(this.label57);
            this.tabPage3.Controls.Add(this.cbxResSalt);
            this.tabPage3.Controls.Add(this.cbxResTemp);
            this.tabPage3.Controls.Add(this.txtRespCal);
            this.tabPage3.Controls.Add(this.label10);
            this.tabPage3.Controls.Add(this.txtRespTempRef);
            this.tabPage3.Controls.Add(this.label21);
            this.tabPage3.Controls.Add(this.txtRespTempCoeff);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.txtBasalRate);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Controls.Add(this.cbxRespModel);
            this.tabPage3.Controls.Add(this.label9);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage3.Size = new System.Drawing.Size(499, 327);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Respiration";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(30, 75);
            this.label58.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(159, 20);
            this.label58.TabIndex = 3;
            this.label58.Text = "Salinity Effect:";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label57
            // 
            this.label57.Location = new System.Drawing.Point(3, 45);
            this.label57.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(186, 20);
            this.label57.TabIndex = 3;
            this.label57.Text = "Temperature Effect:";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxResSalt
            // 
            this.cbxResSalt.FormattingEnabled = true;
            this.cbxResSalt.Items.AddRange(new object[] {
            "No salinity effect",
            "Shumway and Koehn (1982)",
            "Hoffman et al. (1992)"});
            this.cbxResSalt.Location = new System.Drawing.Point(193, 75);
            this.cbxResSalt.Margin = new System.Windows.Forms.Padding(2);
            this.cbxResSalt.Name = "cbxResSalt";
            this.cbxResSalt.Size = new System.Drawing.Size(153, 21);
            this.cbxResSalt.TabIndex = 2;
            // 
            // cbxResTemp
            // 
            this.cbxResTemp.FormattingEnabled = true;
            this.cbxResTemp.Items.AddRange(new object[] {
            "No temperature effect",
            "Shumway and Koehn (1982)"});
            this.cbxResTemp.Location = new System.Drawing.Point(193, 45);
            this.cbxResTemp.Margin = new System.Windows.Forms.Padding(2);
            this.cbxResTemp.Name = "cbxResTemp";
            this.cbxResTemp.Size = new System.Drawing.Size(153, 21);
            this.cbxResTemp.TabIndex = 2;
            // 
            // txtRespCal
            // 
            this.txtRespCal.Location = new System.Drawing.Point(285, 201);
            this.txtRespCal.Margin = new System.Windows.Forms.Padding(2);
            this.txtRespCal.Name = "txtRespCal";
            this.txtRespCal.Size = new System.Drawing.Size(61, 20);
            this.txtRespCal.TabIndex = 9;
            this.toolTip1.SetToolTip(this.txtRespCal, "Energy Comsumption");
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(32, 201);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(251, 20);
            this.label10.TabIndex = 6;
            this.label10.Text = "Energy Comsumption (cal/mL O₂):";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRespTempRef
            // 
            this.txtRespTempRef.Location = new System.Drawing.Point(285, 137);
            this.txtRespTempRef.Margin = new System.Windows.Forms.Padding(2);
            this.txtRespTempRef.Name = "txtRespTempRef";
            this.txtRespTempRef.Size = new System.Drawing.Size(61, 20);
            this.txtRespTempRef.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtRespTempRef, "Reference Temperature");
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(55, 137);
            this.label21.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(228, 20);
            this.label21.TabIndex = 7;
            this.label21.Text = "Reference Temperature (°C):";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRespTempCoeff
            // 
            this.txtRespTempCoeff.Location = new System.Drawing.Point(285, 169);
            this.txtRespTempCoeff.Margin = new System.Windows.Forms.Padding(2);
            this.txtRespTempCoeff.Name = "txtRespTempCoeff";
            this.txtRespTempCoeff.Size = new System.Drawing.Size(61, 20);
            this.txtRespTempCoeff.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtRespTempCoeff, "Temperature Coefficient");
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(75, 169);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(208, 20);
            this.label11.TabIndex = 7;
            this.label11.Text = "Temperature Coefficient:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBasalRate
            // 
            this.txtBasalRate.Location = new System.Drawing.Point(285, 108);
            this.txtBasalRate.Margin = new System.Windows.Forms.Padding(2);
            this.txtBasalRate.Name = "txtBasalRate";
            this.txtBasalRate.Size = new System.Drawing.Size(61, 20);
            this.txtBasalRate.TabIndex = 11;
            this.toolTip1.SetToolTip(this.txtBasalRate, "Basal Metabolic Rate");
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(50, 108);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(233, 20);
            this.label12.TabIndex = 8;
            this.label12.Text = "Basal Metabolic Rate (1/day):";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxRespModel
            // 
            this.cbxRespModel.FormattingEnabled = true;
            this.cbxRespModel.Items.AddRange(new object[] {
            "Kobayshi et al. (1997)",
            "NIFS (2020)",
            "Cerco and Noel (2007"});
            this.cbxRespModel.Location = new System.Drawing.Point(193, 13);
            this.cbxRespModel.Margin = new System.Windows.Forms.Padding(2);
            this.cbxRespModel.Name = "cbxRespModel";
            this.cbxRespModel.Size = new System.Drawing.Size(153, 21);
            this.cbxRespModel.TabIndex = 5;
            this.cbxRespModel.SelectedIndexChanged += new System.EventHandler(this.cbxRespModel_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(9, 13);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(180, 20);
            this.label9.TabIndex = 4;
            this.label9.Text = "Respiration Model:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnModify);
            this.tabPage4.Controls.Add(this.label13);
            this.tabPage4.Controls.Add(this.txtAssimPOC);
            this.tabPage4.Controls.Add(this.lblAssimPOC);
            this.tabPage4.Controls.Add(this.txtAssimEff);
            this.tabPage4.Controls.Add(this.label14);
            this.tabPage4.Controls.Add(this.txtGrowthEff);
            this.tabPage4.Controls.Add(this.label15);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage4.Size = new System.Drawing.Size(499, 327);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Growth";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnModify
            // 
            this.btnModify.Location = new System.Drawing.Point(284, 58);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(62, 23);
            this.btnModify.TabIndex = 19;
            this.btnModify.Text = "Modify";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.Location = new System.Drawing.Point(10, 59);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(271, 20);
            this.label13.TabIndex = 18;
            this.label13.Text = "Assimilation Efficiency for algae:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAssimPOC
            // 
            this.txtAssimPOC.Location = new System.Drawing.Point(285, 85);
            this.txtAssimPOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtAssimPOC.Name = "txtAssimPOC";
            this.txtAssimPOC.Size = new System.Drawing.Size(61, 20);
            this.txtAssimPOC.TabIndex = 15;
            this.toolTip1.SetToolTip(this.txtAssimPOC, "Assimilation Efficiency for POC");
            // 
            // lblAssimPOC
            // 
            this.lblAssimPOC.Location = new System.Drawing.Point(36, 85);
            this.lblAssimPOC.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAssimPOC.Name = "lblAssimPOC";
            this.lblAssimPOC.Size = new System.Drawing.Size(245, 20);
            this.lblAssimPOC.TabIndex = 12;
            this.lblAssimPOC.Text = "Assimilation Efficiency for POC:";
            this.lblAssimPOC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAssimEff
            // 
            this.txtAssimEff.Location = new System.Drawing.Point(285, 35);
            this.txtAssimEff.Margin = new System.Windows.Forms.Padding(2);
            this.txtAssimEff.Name = "txtAssimEff";
            this.txtAssimEff.Size = new System.Drawing.Size(61, 20);
            this.txtAssimEff.TabIndex = 16;
            this.toolTip1.SetToolTip(this.txtAssimEff, "Assimilation Efficiency");
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(36, 35);
            this.label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(245, 20);
            this.label14.TabIndex = 13;
            this.label14.Text = "Assimilation Efficiency:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGrowthEff
            // 
            this.txtGrowthEff.Location = new System.Drawing.Point(285, 12);
            this.txtGrowthEff.Margin = new System.Windows.Forms.Padding(2);
            this.txtGrowthEff.Name = "txtGrowthEff";
            this.txtGrowthEff.Size = new System.Drawing.Size(61, 20);
            this.txtGrowthEff.TabIndex = 17;
            this.toolTip1.SetToolTip(this.txtGrowthEff, "Growth Efficiency");
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(36, 12);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(245, 20);
            this.label15.TabIndex = 14;
            this.label15.Text = "Growth Efficiency:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.txtDeadTempRef);
            this.tabPage5.Controls.Add(this.label22);
            this.tabPage5.Controls.Add(this.txtDeadDOC);
            this.tabPage5.Controls.Add(this.txtDeadLPOC);
            this.tabPage5.Controls.Add(this.label26);
            this.tabPage5.Controls.Add(this.txtDeadRPOC);
            this.tabPage5.Controls.Add(this.label25);
            this.tabPage5.Controls.Add(this.label19);
            this.tabPage5.Controls.Add(this.txtDeadRate);
            this.tabPage5.Controls.Add(this.label23);
            this.tabPage5.Controls.Add(this.txtDeadTempCoeff);
            this.tabPage5.Controls.Add(this.label24);
            this.tabPage5.Controls.Add(this.chkDeadTemp);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage5.Size = new System.Drawing.Size(499, 327);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Mortality";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // txtDeadTempRef
            // 
            this.txtDeadTempRef.Location = new System.Drawing.Point(284, 45);
            this.txtDeadTempRef.Margin = new System.Windows.Forms.Padding(2);
            this.txtDeadTempRef.Name = "txtDeadTempRef";
            this.txtDeadTempRef.Size = new System.Drawing.Size(61, 20);
            this.txtDeadTempRef.TabIndex = 31;
            this.toolTip1.SetToolTip(this.txtDeadTempRef, "Reference Temperature");
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(19, 45);
            this.label22.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(261, 20);
            this.label22.TabIndex = 30;
            this.label22.Text = "Reference Temperature (°C):";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDeadDOC
            // 
            this.txtDeadDOC.Location = new System.Drawing.Point(284, 193);
            this.txtDeadDOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtDeadDOC.Name = "txtDeadDOC";
            this.txtDeadDOC.Size = new System.Drawing.Size(61, 20);
            this.txtDeadDOC.TabIndex = 24;
            this.toolTip1.SetToolTip(this.txtDeadDOC, "Fraction of DOC from Dead Shellfish");
            // 
            // txtDeadLPOC
            // 
            this.txtDeadLPOC.Location = new System.Drawing.Point(284, 162);
            this.txtDeadLPOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtDeadLPOC.Name = "txtDeadLPOC";
            this.txtDeadLPOC.Size = new System.Drawing.Size(61, 20);
            this.txtDeadLPOC.TabIndex = 24;
            this.toolTip1.SetToolTip(this.txtDeadLPOC, "Fraction of LPOC from Dead Shellfish");
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(19, 193);
            this.label26.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(261, 20);
            this.label26.TabIndex = 18;
            this.label26.Text = "Fraction of DOC from Dead Shellfish:";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDeadRPOC
            // 
            this.txtDeadRPOC.Location = new System.Drawing.Point(284, 133);
            this.txtDeadRPOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtDeadRPOC.Name = "txtDeadRPOC";
            this.txtDeadRPOC.Size = new System.Drawing.Size(61, 20);
            this.txtDeadRPOC.TabIndex = 24;
            this.toolTip1.SetToolTip(this.txtDeadRPOC, "Fraction of RPOC from Dead Shellfish");
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(19, 162);
            this.label25.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(261, 20);
            this.label25.TabIndex = 18;
            this.label25.Text = "Fraction of LPOC from Dead Shellfish:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(19, 133);
            this.label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(261, 20);
            this.label19.TabIndex = 18;
            this.label19.Text = "Fraction of RPOC from Dead Shellfish:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDeadRate
            // 
            this.txtDeadRate.Location = new System.Drawing.Point(284, 104);
            this.txtDeadRate.Margin = new System.Windows.Forms.Padding(2);
            this.txtDeadRate.Name = "txtDeadRate";
            this.txtDeadRate.Size = new System.Drawing.Size(61, 20);
            this.txtDeadRate.TabIndex = 28;
            this.toolTip1.SetToolTip(this.txtDeadRate, "Specific Mortality Rate");
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(19, 104);
            this.label23.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(261, 20);
            this.label23.TabIndex = 22;
            this.label23.Text = "Specific Mortality Rate (1/day):";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDeadTempCoeff
            // 
            this.txtDeadTempCoeff.Location = new System.Drawing.Point(284, 75);
            this.txtDeadTempCoeff.Margin = new System.Windows.Forms.Padding(2);
            this.txtDeadTempCoeff.Name = "txtDeadTempCoeff";
            this.txtDeadTempCoeff.Size = new System.Drawing.Size(61, 20);
            this.txtDeadTempCoeff.TabIndex = 29;
            this.toolTip1.SetToolTip(this.txtDeadTempCoeff, "Temperature Coefficient for Mortality");
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(19, 75);
            this.label24.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(261, 20);
            this.label24.TabIndex = 23;
            this.label24.Text = "Temperature Coefficient for Mortality:";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkDeadTemp
            // 
            this.chkDeadTemp.Location = new System.Drawing.Point(20, 15);
            this.chkDeadTemp.Margin = new System.Windows.Forms.Padding(2);
            this.chkDeadTemp.Name = "chkDeadTemp";
            this.chkDeadTemp.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkDeadTemp.Size = new System.Drawing.Size(325, 17);
            this.chkDeadTemp.TabIndex = 2;
            this.chkDeadTemp.Text = "Include Temperature Influence";
            this.chkDeadTemp.UseVisualStyleBackColor = true;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.txtUrineNHX);
            this.tabPage6.Controls.Add(this.txtUrineRON);
            this.tabPage6.Controls.Add(this.txtUrineDON);
            this.tabPage6.Controls.Add(this.txtUrineP4D);
            this.tabPage6.Controls.Add(this.txtUrineDOP);
            this.tabPage6.Controls.Add(this.label37);
            this.tabPage6.Controls.Add(this.label27);
            this.tabPage6.Controls.Add(this.txtUrineLON);
            this.tabPage6.Controls.Add(this.label36);
            this.tabPage6.Controls.Add(this.label20);
            this.tabPage6.Controls.Add(this.txtUrineLOP);
            this.tabPage6.Controls.Add(this.label28);
            this.tabPage6.Controls.Add(this.label35);
            this.tabPage6.Controls.Add(this.txtUrineROP);
            this.tabPage6.Controls.Add(this.label29);
            this.tabPage6.Controls.Add(this.txtFecesDOC);
            this.tabPage6.Controls.Add(this.label30);
            this.tabPage6.Controls.Add(this.label31);
            this.tabPage6.Controls.Add(this.txtFecesSA);
            this.tabPage6.Controls.Add(this.label59);
            this.tabPage6.Controls.Add(this.txtFecesSUU);
            this.tabPage6.Controls.Add(this.label32);
            this.tabPage6.Controls.Add(this.txtFecesLPOC);
            this.tabPage6.Controls.Add(this.label33);
            this.tabPage6.Controls.Add(this.txtFecesRPOC);
            this.tabPage6.Controls.Add(this.label34);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage6.Size = new System.Drawing.Size(499, 327);
            this.tabPage6.TabIndex = 5;
            this.tabPage6.Text = "Excretion";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // txtUrineNHX
            // 
            this.txtUrineNHX.Location = new System.Drawing.Point(285, 174);
            this.txtUrineNHX.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineNHX.Name = "txtUrineNHX";
            this.txtUrineNHX.Size = new System.Drawing.Size(61, 20);
            this.txtUrineNHX.TabIndex = 38;
            this.toolTip1.SetToolTip(this.txtUrineNHX, "Fraction of NH4 in Urine");
            // 
            // txtUrineRON
            // 
            this.txtUrineRON.Location = new System.Drawing.Point(285, 106);
            this.txtUrineRON.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineRON.Name = "txtUrineRON";
            this.txtUrineRON.Size = new System.Drawing.Size(61, 20);
            this.txtUrineRON.TabIndex = 38;
            this.toolTip1.SetToolTip(this.txtUrineRON, "Fraction of RON in Urine");
            // 
            // txtUrineDON
            // 
            this.txtUrineDON.Location = new System.Drawing.Point(285, 151);
            this.txtUrineDON.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineDON.Name = "txtUrineDON";
            this.txtUrineDON.Size = new System.Drawing.Size(61, 20);
            this.txtUrineDON.TabIndex = 39;
            this.toolTip1.SetToolTip(this.txtUrineDON, "Fraction of DON in Urine");
            // 
            // txtUrineP4D
            // 
            this.txtUrineP4D.Location = new System.Drawing.Point(285, 83);
            this.txtUrineP4D.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineP4D.Name = "txtUrineP4D";
            this.txtUrineP4D.Size = new System.Drawing.Size(61, 20);
            this.txtUrineP4D.TabIndex = 39;
            this.toolTip1.SetToolTip(this.txtUrineP4D, "Fraction of PO4 in Urine");
            // 
            // txtUrineDOP
            // 
            this.txtUrineDOP.Location = new System.Drawing.Point(285, 60);
            this.txtUrineDOP.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineDOP.Name = "txtUrineDOP";
            this.txtUrineDOP.Size = new System.Drawing.Size(61, 20);
            this.txtUrineDOP.TabIndex = 39;
            this.toolTip1.SetToolTip(this.txtUrineDOP, "Fraction of DOP in Urine");
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(7, 174);
            this.label37.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(274, 20);
            this.label37.TabIndex = 30;
            this.label37.Text = "Fraction of NH4 in Urine:";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(7, 106);
            this.label27.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(274, 20);
            this.label27.TabIndex = 30;
            this.label27.Text = "Fraction of RON in Urine:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUrineLON
            // 
            this.txtUrineLON.Location = new System.Drawing.Point(285, 128);
            this.txtUrineLON.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineLON.Name = "txtUrineLON";
            this.txtUrineLON.Size = new System.Drawing.Size(61, 20);
            this.txtUrineLON.TabIndex = 40;
            this.toolTip1.SetToolTip(this.txtUrineLON, "Fraction of LON in Urine");
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(7, 151);
            this.label36.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(274, 20);
            this.label36.TabIndex = 31;
            this.label36.Text = "Fraction of DON in Urine:";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(7, 83);
            this.label20.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(274, 20);
            this.label20.TabIndex = 31;
            this.label20.Text = "Fraction of PO4 in Urine:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUrineLOP
            // 
            this.txtUrineLOP.Location = new System.Drawing.Point(285, 37);
            this.txtUrineLOP.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineLOP.Name = "txtUrineLOP";
            this.txtUrineLOP.Size = new System.Drawing.Size(61, 20);
            this.txtUrineLOP.TabIndex = 40;
            this.toolTip1.SetToolTip(this.txtUrineLOP, "Fraction of LOP in Urine");
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(7, 60);
            this.label28.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(274, 20);
            this.label28.TabIndex = 31;
            this.label28.Text = "Fraction of DOP in Urine:";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(7, 128);
            this.label35.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(274, 20);
            this.label35.TabIndex = 32;
            this.label35.Text = "Fraction of LON in Urine:";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUrineROP
            // 
            this.txtUrineROP.Location = new System.Drawing.Point(285, 15);
            this.txtUrineROP.Margin = new System.Windows.Forms.Padding(2);
            this.txtUrineROP.Name = "txtUrineROP";
            this.txtUrineROP.Size = new System.Drawing.Size(61, 20);
            this.txtUrineROP.TabIndex = 41;
            this.toolTip1.SetToolTip(this.txtUrineROP, "Fraction of ROP in Urine");
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(7, 37);
            this.label29.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(274, 20);
            this.label29.TabIndex = 32;
            this.label29.Text = "Fraction of LOP in Urine:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFecesDOC
            // 
            this.txtFecesDOC.Location = new System.Drawing.Point(285, 242);
            this.txtFecesDOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtFecesDOC.Name = "txtFecesDOC";
            this.txtFecesDOC.Size = new System.Drawing.Size(61, 20);
            this.txtFecesDOC.TabIndex = 42;
            this.toolTip1.SetToolTip(this.txtFecesDOC, "Fraction of DOC in Feces");
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(7, 15);
            this.label30.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(274, 20);
            this.label30.TabIndex = 33;
            this.label30.Text = "Fraction of ROP in Urine:";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(7, 242);
            this.label31.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(274, 20);
            this.label31.TabIndex = 34;
            this.label31.Text = "Fraction of DOC in Feces:";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFecesSA
            // 
            this.txtFecesSA.Location = new System.Drawing.Point(285, 289);
            this.txtFecesSA.Margin = new System.Windows.Forms.Padding(2);
            this.txtFecesSA.Name = "txtFecesSA";
            this.txtFecesSA.Size = new System.Drawing.Size(61, 20);
            this.txtFecesSA.TabIndex = 43;
            this.toolTip1.SetToolTip(this.txtFecesSA, "Fraction of SA in Feces");
            // 
            // label59
            // 
            this.label59.Location = new System.Drawing.Point(7, 289);
            this.label59.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(274, 20);
            this.label59.TabIndex = 35;
            this.label59.Text = "Fraction of SA in Feces:";
            this.label59.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFecesSUU
            // 
            this.txtFecesSUU.Location = new System.Drawing.Point(285, 265);
            this.txtFecesSUU.Margin = new System.Windows.Forms.Padding(2);
            this.txtFecesSUU.Name = "txtFecesSUU";
            this.txtFecesSUU.Size = new System.Drawing.Size(61, 20);
            this.txtFecesSUU.TabIndex = 43;
            this.toolTip1.SetToolTip(this.txtFecesSUU, "Fraction of SUU in Feces");
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(7, 265);
            this.label32.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(274, 20);
            this.label32.TabIndex = 35;
            this.label32.Text = "Fraction of SUU in Feces:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFecesLPOC
            // 
            this.txtFecesLPOC.Location = new System.Drawing.Point(285, 219);
            this.txtFecesLPOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtFecesLPOC.Name = "txtFecesLPOC";
            this.txtFecesLPOC.Size = new System.Drawing.Size(61, 20);
            this.txtFecesLPOC.TabIndex = 44;
            this.toolTip1.SetToolTip(this.txtFecesLPOC, "Fraction of LPOC in Feces");
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(7, 219);
            this.label33.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(274, 20);
            this.label33.TabIndex = 36;
            this.label33.Text = "Fraction of LPOC in Feces:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFecesRPOC
            // 
            this.txtFecesRPOC.Location = new System.Drawing.Point(285, 197);
            this.txtFecesRPOC.Margin = new System.Windows.Forms.Padding(2);
            this.txtFecesRPOC.Name = "txtFecesRPOC";
            this.txtFecesRPOC.Size = new System.Drawing.Size(61, 20);
            this.txtFecesRPOC.TabIndex = 45;
            this.toolTip1.SetToolTip(this.txtFecesRPOC, "Fraction of RPOC in Feces");
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(7, 197);
            this.label34.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(274, 20);
            this.label34.TabIndex = 37;
            this.label34.Text = "Fraction of RPOC in Feces:";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.chkSpawn);
            this.tabPage7.Controls.Add(this.txtEggTemp2);
            this.tabPage7.Controls.Add(this.txtEggWeight);
            this.tabPage7.Controls.Add(this.txtEggTemp1);
            this.tabPage7.Controls.Add(this.txtSpawnCRB);
            this.tabPage7.Controls.Add(this.label7);
            this.tabPage7.Controls.Add(this.label38);
            this.tabPage7.Controls.Add(this.txtEggCal);
            this.tabPage7.Controls.Add(this.label39);
            this.tabPage7.Controls.Add(this.txtSpawnTemp);
            this.tabPage7.Controls.Add(this.label40);
            this.tabPage7.Controls.Add(this.label41);
            this.tabPage7.Controls.Add(this.txtSpawnWeight);
            this.tabPage7.Controls.Add(this.label42);
            this.tabPage7.Controls.Add(this.label43);
            this.tabPage7.Controls.Add(this.txtEggSalt2);
            this.tabPage7.Controls.Add(this.label46);
            this.tabPage7.Controls.Add(this.txtEggSalt1);
            this.tabPage7.Controls.Add(this.label47);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage7.Size = new System.Drawing.Size(499, 327);
            this.tabPage7.TabIndex = 6;
            this.tabPage7.Text = "Spawning";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // chkSpawn
            // 
            this.chkSpawn.Location = new System.Drawing.Point(80, 14);
            this.chkSpawn.Margin = new System.Windows.Forms.Padding(2);
            this.chkSpawn.Name = "chkSpawn";
            this.chkSpawn.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSpawn.Size = new System.Drawing.Size(332, 17);
            this.chkSpawn.TabIndex = 68;
            this.chkSpawn.Text = "Include Shellfish Spawning";
            this.chkSpawn.UseVisualStyleBackColor = true;
            // 
            // txtEggTemp2
            // 
            this.txtEggTemp2.Enabled = false;
            this.txtEggTemp2.Location = new System.Drawing.Point(351, 184);
            this.txtEggTemp2.Margin = new System.Windows.Forms.Padding(2);
            this.txtEggTemp2.Name = "txtEggTemp2";
            this.txtEggTemp2.Size = new System.Drawing.Size(61, 20);
            this.txtEggTemp2.TabIndex = 58;
            this.toolTip1.SetToolTip(this.txtEggTemp2, "Max. Temprature for Spawned Eggs to Survive");
            // 
            // txtEggWeight
            // 
            this.txtEggWeight.Location = new System.Drawing.Point(351, 109);
            this.txtEggWeight.Margin = new System.Windows.Forms.Padding(2);
            this.txtEggWeight.Name = "txtEggWeight";
            this.txtEggWeight.Size = new System.Drawing.Size(61, 20);
            this.txtEggWeight.TabIndex = 57;
            this.toolTip1.SetToolTip(this.txtEggWeight, "Egg Dry Weight");
            // 
            // txtEggTemp1
            // 
            this.txtEggTemp1.Enabled = false;
            this.txtEggTemp1.Location = new System.Drawing.Point(351, 159);
            this.txtEggTemp1.Margin = new System.Windows.Forms.Padding(2);
            this.txtEggTemp1.Name = "txtEggTemp1";
            this.txtEggTemp1.Size = new System.Drawing.Size(61, 20);
            this.txtEggTemp1.TabIndex = 60;
            this.toolTip1.SetToolTip(this.txtEggTemp1, "Min. Temprature for Spawned Eggs to Survive");
            // 
            // txtSpawnCRB
            // 
            this.txtSpawnCRB.Location = new System.Drawing.Point(351, 84);
            this.txtSpawnCRB.Margin = new System.Windows.Forms.Padding(2);
            this.txtSpawnCRB.Name = "txtSpawnCRB";
            this.txtSpawnCRB.Size = new System.Drawing.Size(61, 20);
            this.txtSpawnCRB.TabIndex = 59;
            this.toolTip1.SetToolTip(this.txtSpawnCRB, "Fraction of CRB for Spawing");
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 184);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(344, 20);
            this.label7.TabIndex = 46;
            this.label7.Text = "Max. Temprature for Spawned Eggs to Survive (deg. C):";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(9, 109);
            this.label38.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(339, 20);
            this.label38.TabIndex = 47;
            this.label38.Text = "Egg Dry Weight (g C):";
            this.label38.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEggCal
            // 
            this.txtEggCal.Location = new System.Drawing.Point(351, 134);
            this.txtEggCal.Margin = new System.Windows.Forms.Padding(2);
            this.txtEggCal.Name = "txtEggCal";
            this.txtEggCal.Size = new System.Drawing.Size(61, 20);
            this.txtEggCal.TabIndex = 62;
            this.toolTip1.SetToolTip(this.txtEggCal, "Egg Caloric Content");
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(9, 159);
            this.label39.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(339, 20);
            this.label39.TabIndex = 48;
            this.label39.Text = "Min. Temprature for Spawned Eggs to Survive (deg. C):";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSpawnTemp
            // 
            this.txtSpawnTemp.Location = new System.Drawing.Point(351, 60);
            this.txtSpawnTemp.Margin = new System.Windows.Forms.Padding(2);
            this.txtSpawnTemp.Name = "txtSpawnTemp";
            this.txtSpawnTemp.Size = new System.Drawing.Size(61, 20);
            this.txtSpawnTemp.TabIndex = 61;
            this.toolTip1.SetToolTip(this.txtSpawnTemp, "Min. Temperature for Spawning");
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(9, 84);
            this.label40.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(339, 20);
            this.label40.TabIndex = 49;
            this.label40.Text = "Fraction of CRB for Spawing:";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(12, 134);
            this.label41.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(336, 20);
            this.label41.TabIndex = 50;
            this.label41.Text = "Egg Caloric Content (cal/g C):";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSpawnWeight
            // 
            this.txtSpawnWeight.Location = new System.Drawing.Point(351, 36);
            this.txtSpawnWeight.Margin = new System.Windows.Forms.Padding(2);
            this.txtSpawnWeight.Name = "txtSpawnWeight";
            this.txtSpawnWeight.Size = new System.Drawing.Size(61, 20);
            this.txtSpawnWeight.TabIndex = 63;
            this.toolTip1.SetToolTip(this.txtSpawnWeight, "Min. Dry Weight for Spawning");
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(9, 60);
            this.label42.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(339, 20);
            this.label42.TabIndex = 51;
            this.label42.Text = "Min. Temperature for Spawning (deg C):";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(7, 36);
            this.label43.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(341, 20);
            this.label43.TabIndex = 52;
            this.label43.Text = "Min. Dry Weight for Spawning (g C):";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEggSalt2
            // 
            this.txtEggSalt2.Enabled = false;
            this.txtEggSalt2.Location = new System.Drawing.Point(351, 234);
            this.txtEggSalt2.Margin = new System.Windows.Forms.Padding(2);
            this.txtEggSalt2.Name = "txtEggSalt2";
            this.txtEggSalt2.Size = new System.Drawing.Size(61, 20);
            this.txtEggSalt2.TabIndex = 66;
            this.toolTip1.SetToolTip(this.txtEggSalt2, "Max. Salinity for Spawned Eggs to Survive");
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(4, 234);
            this.label46.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(344, 20);
            this.label46.TabIndex = 55;
            this.label46.Text = "Max. Salinity for Spawned Eggs to Survive (ppt):";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEggSalt1
            // 
            this.txtEggSalt1.Enabled = false;
            this.txtEggSalt1.Location = new System.Drawing.Point(351, 209);
            this.txtEggSalt1.Margin = new System.Windows.Forms.Padding(2);
            this.txtEggSalt1.Name = "txtEggSalt1";
            this.txtEggSalt1.Size = new System.Drawing.Size(61, 20);
            this.txtEggSalt1.TabIndex = 67;
            this.toolTip1.SetToolTip(this.txtEggSalt1, "Min. Salinity for Spawned Eggs to Survive");
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(7, 209);
            this.label47.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(341, 20);
            this.label47.TabIndex = 56;
            this.label47.Text = "Min. Salinity for Spawned Eggs to Survive (ppt):";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.txtLarvaeLifeSpan);
            this.tabPage8.Controls.Add(this.txtLarvaeRecruited);
            this.tabPage8.Controls.Add(this.txtLarvaeSurvival);
            this.tabPage8.Controls.Add(this.label49);
            this.tabPage8.Controls.Add(this.label44);
            this.tabPage8.Controls.Add(this.txtLarvaeFrac);
            this.tabPage8.Controls.Add(this.label45);
            this.tabPage8.Controls.Add(this.label48);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Margin = new System.Windows.Forms.Padding(2);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Padding = new System.Windows.Forms.Padding(2);
            this.tabPage8.Size = new System.Drawing.Size(499, 327);
            this.tabPage8.TabIndex = 7;
            this.tabPage8.Text = "Larvae";
            this.tabPage8.UseVisualStyleBackColor = true;
            // 
            // txtLarvaeLifeSpan
            // 
            this.txtLarvaeLifeSpan.Enabled = false;
            this.txtLarvaeLifeSpan.Location = new System.Drawing.Point(285, 96);
            this.txtLarvaeLifeSpan.Margin = new System.Windows.Forms.Padding(2);
            this.txtLarvaeLifeSpan.Name = "txtLarvaeLifeSpan";
            this.txtLarvaeLifeSpan.Size = new System.Drawing.Size(61, 20);
            this.txtLarvaeLifeSpan.TabIndex = 67;
            this.toolTip1.SetToolTip(this.txtLarvaeLifeSpan, "Larvae Life Span (days)");
            // 
            // txtLarvaeRecruited
            // 
            this.txtLarvaeRecruited.Enabled = false;
            this.txtLarvaeRecruited.Location = new System.Drawing.Point(285, 73);
            this.txtLarvaeRecruited.Margin = new System.Windows.Forms.Padding(2);
            this.txtLarvaeRecruited.Name = "txtLarvaeRecruited";
            this.txtLarvaeRecruited.Size = new System.Drawing.Size(61, 20);
            this.txtLarvaeRecruited.TabIndex = 68;
            this.toolTip1.SetToolTip(this.txtLarvaeRecruited, "Fraction of Larvae Recruited per Spawn");
            // 
            // txtLarvaeSurvival
            // 
            this.txtLarvaeSurvival.Enabled = false;
            this.txtLarvaeSurvival.Location = new System.Drawing.Point(285, 50);
            this.txtLarvaeSurvival.Margin = new System.Windows.Forms.Padding(2);
            this.txtLarvaeSurvival.Name = "txtLarvaeSurvival";
            this.txtLarvaeSurvival.Size = new System.Drawing.Size(61, 20);
            this.txtLarvaeSurvival.TabIndex = 69;
            this.toolTip1.SetToolTip(this.txtLarvaeSurvival, "Fraction of Larvae to Spat Survival");
            // 
            // label49
            // 
            this.label49.Location = new System.Drawing.Point(5, 96);
            this.label49.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(276, 20);
            this.label49.TabIndex = 64;
            this.label49.Text = "Larvae Life Span (days):";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(5, 73);
            this.label44.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(276, 20);
            this.label44.TabIndex = 64;
            this.label44.Text = "Fraction of Larvae Recruited per Spawn:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLarvaeFrac
            // 
            this.txtLarvaeFrac.Enabled = false;
            this.txtLarvaeFrac.Location = new System.Drawing.Point(285, 27);
            this.txtLarvaeFrac.Margin = new System.Windows.Forms.Padding(2);
            this.txtLarvaeFrac.Name = "txtLarvaeFrac";
            this.txtLarvaeFrac.Size = new System.Drawing.Size(61, 20);
            this.txtLarvaeFrac.TabIndex = 70;
            this.toolTip1.SetToolTip(this.txtLarvaeFrac, "Fraction of Egg Hatched to Larvae");
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(5, 50);
            this.label45.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(276, 20);
            this.label45.TabIndex = 65;
            this.label45.Text = "Fraction of Larvae to Spat Survival:";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(5, 27);
            this.label48.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(276, 20);
            this.label48.TabIndex = 66;
            this.label48.Text = "Fraction of Egg Hatched to Larvae:";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmShellfish
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(507, 413);
            this.Controls.Add(this.tabControlShellfish);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmShellfish";
            this.Text = "Shellfish Species Characteristics";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabControlShellfish.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.tabPage7.PerformLayout();
            this.tabPage8.ResumeLayout(false);
            this.tabPage8.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TabControl tabControlShellfish;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtLWFactor;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtLWExp;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtMeatCal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtRatioNC;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtFracC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ComboBox cbxFiltModel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TextBox txtRespCal;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtRespTempCoeff;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtBasalRate;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxRespModel;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TextBox txtAssimPOC;
        private System.Windows.Forms.Label lblAssimPOC;
        private System.Windows.Forms.TextBox txtAssimEff;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtGrowthEff;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TextBox txtDeadDOC;
        private System.Windows.Forms.TextBox txtDeadLPOC;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtDeadRPOC;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtDeadRate;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtDeadTempCoeff;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.CheckBox chkDeadTemp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TextBox txtUrineNHX;
        private System.Windows.Forms.TextBox txtUrineRON;
        private System.Windows.Forms.TextBox txtUrineDON;
        private System.Windows.Forms.TextBox txtUrineDOP;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtUrineLON;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox txtUrineLOP;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox txtUrineROP;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtFecesDOC;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtFecesSUU;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox txtFecesLPOC;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtFecesRPOC;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.CheckBox chkSpawn;
        private System.Windows.Forms.TextBox txtEggTemp2;
        private System.Windows.Forms.TextBox txtEggWeight;
        private System.Windows.Forms.TextBox txtEggTemp1;
        private System.Windows.Forms.TextBox txtSpawnCRB;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox txtEggCal;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox txtSpawnTemp;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TextBox txtSpawnWeight;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox txtEggSalt2;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TextBox txtEggSalt1;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TextBox txtLarvaeLifeSpan;
        private System.Windows.Forms.TextBox txtLarvaeRecruited;
        private System.Windows.Forms.TextBox txtLarvaeSurvival;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox txtLarvaeFrac;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cbxFiltTemp;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.ComboBox cbxFiltDO;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cbxFiltTSS;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cbxFiltSalt;
        private System.Windows.Forms.TextBox txtFiltDOQX;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox txtFiltDOHX;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox txtFiltSalt;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox txtTemOpt;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.TextBox txtTemCoeff;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.TextBox txtMaxFilt;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.ComboBox cbxResTemp;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.ComboBox cbxResSalt;
        private System.Windows.Forms.TextBox txtUrineP4D;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtRespTempRef;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtDeadTempRef;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtFecesSA;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
