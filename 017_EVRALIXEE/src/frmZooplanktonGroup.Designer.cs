namespace EVRALIX.EE
{
    partial class frmZooplanktonGroup
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panel2 = new System.Windows.Forms.Panel();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            btnAddNew = new System.Windows.Forms.Button();
            btnRemoveZoo = new System.Windows.Forms.Button();
            txtZooCount = new System.Windows.Forms.TextBox();
            label78 = new System.Windows.Forms.Label();
            nudZooIndex = new System.Windows.Forms.NumericUpDown();
            cbxZoo = new System.Windows.Forms.ComboBox();
            label79 = new System.Windows.Forms.Label();
            label58 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            tabRespiration = new System.Windows.Forms.TabPage();
            groupBox10 = new System.Windows.Forms.GroupBox();
            txtTotalMP = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            txtTotalMN = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            txtFNIBZ = new System.Windows.Forms.TextBox();
            txtFPIBZ = new System.Windows.Forms.TextBox();
            label44 = new System.Windows.Forms.Label();
            label43 = new System.Windows.Forms.Label();
            txtFNDBZ = new System.Windows.Forms.TextBox();
            label42 = new System.Windows.Forms.Label();
            txtFPDBZ = new System.Windows.Forms.TextBox();
            label47 = new System.Windows.Forms.Label();
            groupBox11 = new System.Windows.Forms.GroupBox();
            txtTRZB = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            txtKTBZ = new System.Windows.Forms.TextBox();
            groupBox9 = new System.Windows.Forms.GroupBox();
            txtBMRZ = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            tabGrazing = new System.Windows.Forms.TabPage();
            groupBox4 = new System.Windows.Forms.GroupBox();
            txtCTZ = new System.Windows.Forms.TextBox();
            label59 = new System.Windows.Forms.Label();
            label45 = new System.Windows.Forms.Label();
            txtZooplanktonIngestionEfficiency = new System.Windows.Forms.TextBox();
            label22 = new System.Windows.Forms.Label();
            txtRMAXZ = new System.Windows.Forms.TextBox();
            txtKHCZ = new System.Windows.Forms.TextBox();
            label21 = new System.Windows.Forms.Label();
            groupBox5 = new System.Windows.Forms.GroupBox();
            txtTMZG1 = new System.Windows.Forms.TextBox();
            label50 = new System.Windows.Forms.Label();
            txtKTGZ2 = new System.Windows.Forms.TextBox();
            txtKTGZ1 = new System.Windows.Forms.TextBox();
            txtTMZG2 = new System.Windows.Forms.TextBox();
            label49 = new System.Windows.Forms.Label();
            label51 = new System.Windows.Forms.Label();
            label53 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            btnModify = new System.Windows.Forms.Button();
            label46 = new System.Windows.Forms.Label();
            txtDOC = new System.Windows.Forms.TextBox();
            label56 = new System.Windows.Forms.Label();
            label48 = new System.Windows.Forms.Label();
            txtpredatorZPL = new System.Windows.Forms.TextBox();
            label17 = new System.Windows.Forms.Label();
            txtLPOC = new System.Windows.Forms.TextBox();
            label18 = new System.Windows.Forms.Label();
            txtURZ = new System.Windows.Forms.TextBox();
            tabGeneral = new System.Windows.Forms.TabPage();
            groupBox14 = new System.Windows.Forms.GroupBox();
            label77 = new System.Windows.Forms.Label();
            txtCODDecay = new System.Windows.Forms.TextBox();
            btnBioZones = new System.Windows.Forms.Button();
            label80 = new System.Windows.Forms.Label();
            updownKineticZoneNum = new System.Windows.Forms.NumericUpDown();
            btnKineticAlgalModify = new System.Windows.Forms.Button();
            txtKineticNumZones = new System.Windows.Forms.TextBox();
            btnKineticZoneSettingModify = new System.Windows.Forms.Button();
            label81 = new System.Windows.Forms.Label();
            chkKineticAlgal = new System.Windows.Forms.CheckBox();
            chkKineticZoneSetting = new System.Windows.Forms.CheckBox();
            cboKineticREaerationOpt = new System.Windows.Forms.ComboBox();
            label82 = new System.Windows.Forms.Label();
            label83 = new System.Windows.Forms.Label();
            txtKineticREserationConst = new System.Windows.Forms.TextBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            rdbPreyFlag = new System.Windows.Forms.RadioButton();
            rdbPredatorFlag = new System.Windows.Forms.RadioButton();
            chkDaughterProduct = new System.Windows.Forms.CheckBox();
            txtSettlingVelocity = new System.Windows.Forms.TextBox();
            txtASCZ = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            txtAPCZ = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            txtANCZ = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            tabControlZooplanton = new System.Windows.Forms.TabControl();
            tabPedation = new System.Windows.Forms.TabPage();
            groupBox2 = new System.Windows.Forms.GroupBox();
            label13 = new System.Windows.Forms.Label();
            txtPRRZ = new System.Windows.Forms.TextBox();
            groupBox12 = new System.Windows.Forms.GroupBox();
            txtKTPZ = new System.Windows.Forms.TextBox();
            txtTRZP = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            groupBox7 = new System.Windows.Forms.GroupBox();
            txtPTotalPhosphorus = new System.Windows.Forms.TextBox();
            txtPTotalSilica = new System.Windows.Forms.TextBox();
            txtPTotalNitrogen = new System.Windows.Forms.TextBox();
            txtPTotalCarbon = new System.Windows.Forms.TextBox();
            label71 = new System.Windows.Forms.Label();
            label70 = new System.Windows.Forms.Label();
            label72 = new System.Windows.Forms.Label();
            label69 = new System.Windows.Forms.Label();
            txtFSAPZ = new System.Windows.Forms.TextBox();
            txtFPIPZ = new System.Windows.Forms.TextBox();
            txtFNIPZ = new System.Windows.Forms.TextBox();
            label23 = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            label28 = new System.Windows.Forms.Label();
            lblAssimPOC = new System.Windows.Forms.Label();
            txtFSPPZ = new System.Windows.Forms.TextBox();
            txtFPDPZ = new System.Windows.Forms.TextBox();
            label20 = new System.Windows.Forms.Label();
            txtFNDPZ = new System.Windows.Forms.TextBox();
            label31 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            txtFPRPZ = new System.Windows.Forms.TextBox();
            txtFNRPZ = new System.Windows.Forms.TextBox();
            label30 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            txtFPLPZ = new System.Windows.Forms.TextBox();
            label29 = new System.Windows.Forms.Label();
            txtFNLPZ = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            txtFCDPZ = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            txtFCRPZ = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            txtFCLPZ = new System.Windows.Forms.TextBox();
            tabDeath = new System.Windows.Forms.TabPage();
            groupBox6 = new System.Windows.Forms.GroupBox();
            txtDOCRIT = new System.Windows.Forms.TextBox();
            lblAssimCHD = new System.Windows.Forms.Label();
            lblAssimCHG = new System.Windows.Forms.Label();
            txtDZEROZ = new System.Windows.Forms.TextBox();
            groupBox8 = new System.Windows.Forms.GroupBox();
            txtSilicaFraction = new System.Windows.Forms.TextBox();
            label57 = new System.Windows.Forms.Label();
            txtPhosphorusFraction = new System.Windows.Forms.TextBox();
            label55 = new System.Windows.Forms.Label();
            txtNitrogenCarbon = new System.Windows.Forms.TextBox();
            label54 = new System.Windows.Forms.Label();
            txtCarbonFraction = new System.Windows.Forms.TextBox();
            label52 = new System.Windows.Forms.Label();
            txtFSADZ = new System.Windows.Forms.TextBox();
            txtFPIDZ = new System.Windows.Forms.TextBox();
            txtFNIDZ = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            label27 = new System.Windows.Forms.Label();
            txtFSPDZ = new System.Windows.Forms.TextBox();
            txtFPDDZ = new System.Windows.Forms.TextBox();
            label33 = new System.Windows.Forms.Label();
            txtFNDDZ = new System.Windows.Forms.TextBox();
            label34 = new System.Windows.Forms.Label();
            label35 = new System.Windows.Forms.Label();
            txtFPRDZ = new System.Windows.Forms.TextBox();
            txtFNRDZ = new System.Windows.Forms.TextBox();
            label36 = new System.Windows.Forms.Label();
            label37 = new System.Windows.Forms.Label();
            txtFPLDZ = new System.Windows.Forms.TextBox();
            label38 = new System.Windows.Forms.Label();
            txtFNLDZ = new System.Windows.Forms.TextBox();
            label39 = new System.Windows.Forms.Label();
            txtFCDDZ = new System.Windows.Forms.TextBox();
            label40 = new System.Windows.Forms.Label();
            txtFCRDZ = new System.Windows.Forms.TextBox();
            label41 = new System.Windows.Forms.Label();
            txtFCLDZ = new System.Windows.Forms.TextBox();
            tabDaughterProducts = new System.Windows.Forms.TabPage();
            grbDPConfig = new System.Windows.Forms.GroupBox();
            panel3 = new System.Windows.Forms.Panel();
            groupBox13 = new System.Windows.Forms.GroupBox();
            txtDPStoichiometry = new System.Windows.Forms.TextBox();
            txtDPParticulateFraction = new System.Windows.Forms.TextBox();
            label125 = new System.Windows.Forms.Label();
            txtDPMetabolismFactor = new System.Windows.Forms.TextBox();
            label126 = new System.Windows.Forms.Label();
            label127 = new System.Windows.Forms.Label();
            cmbDPParticulatePhaseLinkage = new System.Windows.Forms.ComboBox();
            label128 = new System.Windows.Forms.Label();
            cmbDPDissolvePhaseLinkage = new System.Windows.Forms.ComboBox();
            label129 = new System.Windows.Forms.Label();
            btnAddDP = new System.Windows.Forms.Button();
            btnDeleteDP = new System.Windows.Forms.Button();
            cmbDaughterProduct = new System.Windows.Forms.ComboBox();
            label118 = new System.Windows.Forms.Label();
            label109 = new System.Windows.Forms.Label();
            txtDaughterProductName = new System.Windows.Forms.TextBox();
            label116 = new System.Windows.Forms.Label();
            txtNameDP = new System.Windows.Forms.TextBox();
            label114 = new System.Windows.Forms.Label();
            txtMAdjustFactor = new System.Windows.Forms.TextBox();
            label113 = new System.Windows.Forms.Label();
            txtParticulateFraction = new System.Windows.Forms.TextBox();
            label112 = new System.Windows.Forms.Label();
            txtStoich = new System.Windows.Forms.TextBox();
            cmbParticulate = new System.Windows.Forms.ComboBox();
            label111 = new System.Windows.Forms.Label();
            cmbDissolved = new System.Windows.Forms.ComboBox();
            label110 = new System.Windows.Forms.Label();
            errorProviderZpl = new System.Windows.Forms.ErrorProvider(components);
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudZooIndex).BeginInit();
            tabRespiration.SuspendLayout();
            groupBox10.SuspendLayout();
            groupBox11.SuspendLayout();
            groupBox9.SuspendLayout();
            tabGrazing.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox3.SuspendLayout();
            tabGeneral.SuspendLayout();
            groupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)updownKineticZoneNum).BeginInit();
            groupBox1.SuspendLayout();
            tabControlZooplanton.SuspendLayout();
            tabPedation.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox12.SuspendLayout();
            groupBox7.SuspendLayout();
            tabDeath.SuspendLayout();
            groupBox6.SuspendLayout();
            groupBox8.SuspendLayout();
            tabDaughterProducts.SuspendLayout();
            grbDPConfig.SuspendLayout();
            panel3.SuspendLayout();
            groupBox13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProviderZpl).BeginInit();
            SuspendLayout();
            // 
            // panel2
            // 
            panel2.Controls.Add(btnCancel);
            panel2.Controls.Add(btnOK);
            panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(4, 535);
            panel2.Margin = new System.Windows.Forms.Padding(2);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(890, 32);
            panel2.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(641, 2);
            btnCancel.Margin = new System.Windows.Forms.Padding(2);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(70, 26);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(548, 2);
            btnOK.Margin = new System.Windows.Forms.Padding(2);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(70, 26);
            btnOK.TabIndex = 0;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnAddNew);
            panel1.Controls.Add(btnRemoveZoo);
            panel1.Controls.Add(txtZooCount);
            panel1.Controls.Add(label78);
            panel1.Controls.Add(nudZooIndex);
            panel1.Controls.Add(cbxZoo);
            panel1.Controls.Add(label79);
            panel1.Controls.Add(label58);
            panel1.Controls.Add(txtName);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(4, 4);
            panel1.Margin = new System.Windows.Forms.Padding(2);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(890, 79);
            panel1.TabIndex = 2;
            // 
            // btnAddNew
            // 
            btnAddNew.Location = new System.Drawing.Point(535, 13);
            btnAddNew.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnAddNew.Name = "btnAddNew";
            btnAddNew.Size = new System.Drawing.Size(70, 26);
            btnAddNew.TabIndex = 23;
            btnAddNew.Text = "Add New";
            toolTip1.SetToolTip(btnAddNew, "Add New Zooplankton Group");
            btnAddNew.UseVisualStyleBackColor = true;
            btnAddNew.Click += btnAddNew_Click;
            // 
            // btnRemoveZoo
            // 
            btnRemoveZoo.Location = new System.Drawing.Point(611, 13);
            btnRemoveZoo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnRemoveZoo.Name = "btnRemoveZoo";
            btnRemoveZoo.Size = new System.Drawing.Size(63, 26);
            btnRemoveZoo.TabIndex = 20;
            btnRemoveZoo.Text = "Delete";
            toolTip1.SetToolTip(btnRemoveZoo, "Delete Current Zooplankton Group");
            btnRemoveZoo.UseVisualStyleBackColor = true;
            btnRemoveZoo.Click += btnRemoveZoo_Click;
            // 
            // txtZooCount
            // 
            txtZooCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtZooCount.Location = new System.Drawing.Point(483, 15);
            txtZooCount.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtZooCount.Name = "txtZooCount";
            txtZooCount.Size = new System.Drawing.Size(44, 23);
            txtZooCount.TabIndex = 19;
            txtZooCount.TextChanged += txtZooCount_TextChanged;
            txtZooCount.KeyDown += txtZooCount_KeyDown;
            txtZooCount.Leave += txtZooCount_Leave;
            // 
            // label78
            // 
            label78.Location = new System.Drawing.Point(446, 15);
            label78.Name = "label78";
            label78.Size = new System.Drawing.Size(30, 23);
            label78.TabIndex = 18;
            label78.Text = "/ #";
            label78.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudZooIndex
            // 
            nudZooIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            nudZooIndex.Location = new System.Drawing.Point(398, 15);
            nudZooIndex.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            nudZooIndex.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudZooIndex.Name = "nudZooIndex";
            nudZooIndex.Size = new System.Drawing.Size(42, 23);
            nudZooIndex.TabIndex = 17;
            nudZooIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudZooIndex.ValueChanged += nudZooIndex_ValueChanged;
            // 
            // cbxZoo
            // 
            cbxZoo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxZoo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxZoo.FormattingEnabled = true;
            cbxZoo.Location = new System.Drawing.Point(161, 15);
            cbxZoo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            cbxZoo.Name = "cbxZoo";
            cbxZoo.Size = new System.Drawing.Size(230, 23);
            cbxZoo.TabIndex = 16;
            cbxZoo.SelectedIndexChanged += cbxAlgae_SelectedIndexChanged;
            // 
            // label79
            // 
            label79.Location = new System.Drawing.Point(4, 15);
            label79.Name = "label79";
            label79.Size = new System.Drawing.Size(154, 23);
            label79.TabIndex = 15;
            label79.Text = "Zooplankton Class:";
            label79.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label58
            // 
            label58.Location = new System.Drawing.Point(73, 44);
            label58.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label58.Name = "label58";
            label58.Size = new System.Drawing.Size(86, 23);
            label58.TabIndex = 13;
            label58.Text = "Name:";
            label58.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(161, 44);
            txtName.Margin = new System.Windows.Forms.Padding(2);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(230, 23);
            txtName.TabIndex = 1;
            txtName.TextChanged += txtName_TextChanged;
            txtName.KeyDown += txtName_KeyDown;
            txtName.Leave += txtName_Leave;
            // 
            // tabRespiration
            // 
            tabRespiration.Controls.Add(groupBox10);
            tabRespiration.Controls.Add(groupBox11);
            tabRespiration.Controls.Add(groupBox9);
            tabRespiration.Location = new System.Drawing.Point(4, 24);
            tabRespiration.Margin = new System.Windows.Forms.Padding(2);
            tabRespiration.Name = "tabRespiration";
            tabRespiration.Padding = new System.Windows.Forms.Padding(2);
            tabRespiration.Size = new System.Drawing.Size(882, 424);
            tabRespiration.TabIndex = 3;
            tabRespiration.Text = "Basal Metabolism";
            tabRespiration.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            groupBox10.Controls.Add(txtTotalMP);
            groupBox10.Controls.Add(label16);
            groupBox10.Controls.Add(txtTotalMN);
            groupBox10.Controls.Add(label8);
            groupBox10.Controls.Add(txtFNIBZ);
            groupBox10.Controls.Add(txtFPIBZ);
            groupBox10.Controls.Add(label44);
            groupBox10.Controls.Add(label43);
            groupBox10.Controls.Add(txtFNDBZ);
            groupBox10.Controls.Add(label42);
            groupBox10.Controls.Add(txtFPDBZ);
            groupBox10.Controls.Add(label47);
            groupBox10.Location = new System.Drawing.Point(100, 66);
            groupBox10.Margin = new System.Windows.Forms.Padding(2);
            groupBox10.Name = "groupBox10";
            groupBox10.Padding = new System.Windows.Forms.Padding(2);
            groupBox10.Size = new System.Drawing.Size(546, 216);
            groupBox10.TabIndex = 23;
            groupBox10.TabStop = false;
            groupBox10.Text = "Basal Metabolism Nutrient Fractions";
            // 
            // txtTotalMP
            // 
            txtTotalMP.Location = new System.Drawing.Point(446, 178);
            txtTotalMP.Margin = new System.Windows.Forms.Padding(2);
            txtTotalMP.Name = "txtTotalMP";
            txtTotalMP.ReadOnly = true;
            txtTotalMP.Size = new System.Drawing.Size(71, 23);
            txtTotalMP.TabIndex = 19;
            // 
            // label16
            // 
            label16.Location = new System.Drawing.Point(61, 178);
            label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(383, 23);
            label16.TabIndex = 18;
            label16.Text = "Total Fraction of Phosphorus:";
            label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTotalMN
            // 
            txtTotalMN.Location = new System.Drawing.Point(446, 79);
            txtTotalMN.Margin = new System.Windows.Forms.Padding(2);
            txtTotalMN.Name = "txtTotalMN";
            txtTotalMN.ReadOnly = true;
            txtTotalMN.Size = new System.Drawing.Size(71, 23);
            txtTotalMN.TabIndex = 19;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(61, 79);
            label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(383, 23);
            label8.TabIndex = 18;
            label8.Text = "Total Fraction of Nitrogen:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFNIBZ
            // 
            txtFNIBZ.Location = new System.Drawing.Point(446, 49);
            txtFNIBZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNIBZ.Name = "txtFNIBZ";
            txtFNIBZ.Size = new System.Drawing.Size(71, 23);
            txtFNIBZ.TabIndex = 15;
            txtFNIBZ.TextChanged += txtFNIBZ_TextChanged;
            // 
            // txtFPIBZ
            // 
            txtFPIBZ.Location = new System.Drawing.Point(446, 148);
            txtFPIBZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPIBZ.Name = "txtFPIBZ";
            txtFPIBZ.Size = new System.Drawing.Size(71, 23);
            txtFPIBZ.TabIndex = 15;
            txtFPIBZ.TextChanged += txtFPIBZ_TextChanged;
            // 
            // label44
            // 
            label44.Location = new System.Drawing.Point(61, 49);
            label44.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label44.Name = "label44";
            label44.Size = new System.Drawing.Size(383, 23);
            label44.TabIndex = 12;
            label44.Text = "Fraction of Nitrogen Produced as NH4:";
            label44.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label43
            // 
            label43.Location = new System.Drawing.Point(61, 148);
            label43.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label43.Name = "label43";
            label43.Size = new System.Drawing.Size(383, 23);
            label43.TabIndex = 12;
            label43.Text = "Fraction of Phosphorus Produced as PO4:";
            label43.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFNDBZ
            // 
            txtFNDBZ.Location = new System.Drawing.Point(446, 19);
            txtFNDBZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNDBZ.Name = "txtFNDBZ";
            txtFNDBZ.Size = new System.Drawing.Size(71, 23);
            txtFNDBZ.TabIndex = 15;
            txtFNDBZ.TextChanged += txtFNDBZ_TextChanged;
            // 
            // label42
            // 
            label42.Location = new System.Drawing.Point(61, 19);
            label42.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label42.Name = "label42";
            label42.Size = new System.Drawing.Size(383, 23);
            label42.TabIndex = 12;
            label42.Text = "Fraction of Nitrogen Produced as DON:";
            label42.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFPDBZ
            // 
            txtFPDBZ.Location = new System.Drawing.Point(446, 118);
            txtFPDBZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPDBZ.Name = "txtFPDBZ";
            txtFPDBZ.Size = new System.Drawing.Size(71, 23);
            txtFPDBZ.TabIndex = 15;
            txtFPDBZ.TextChanged += txtFPDBZ_TextChanged;
            // 
            // label47
            // 
            label47.Location = new System.Drawing.Point(61, 118);
            label47.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label47.Name = "label47";
            label47.Size = new System.Drawing.Size(383, 23);
            label47.TabIndex = 12;
            label47.Text = "Fraction of Phosphorus Produced as DOP:";
            label47.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox11
            // 
            groupBox11.Controls.Add(txtTRZB);
            groupBox11.Controls.Add(label11);
            groupBox11.Controls.Add(label12);
            groupBox11.Controls.Add(txtKTBZ);
            groupBox11.Location = new System.Drawing.Point(100, 286);
            groupBox11.Margin = new System.Windows.Forms.Padding(2);
            groupBox11.Name = "groupBox11";
            groupBox11.Padding = new System.Windows.Forms.Padding(2);
            groupBox11.Size = new System.Drawing.Size(546, 82);
            groupBox11.TabIndex = 22;
            groupBox11.TabStop = false;
            groupBox11.Text = "Optimal Temperature Options";
            // 
            // txtTRZB
            // 
            txtTRZB.Location = new System.Drawing.Point(446, 20);
            txtTRZB.Margin = new System.Windows.Forms.Padding(2);
            txtTRZB.Name = "txtTRZB";
            txtTRZB.Size = new System.Drawing.Size(71, 23);
            txtTRZB.TabIndex = 11;
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(61, 49);
            label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(383, 23);
            label11.TabIndex = 7;
            label11.Text = "Effect of Temperature on Basal Metabolism (1/℃):";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            label12.Location = new System.Drawing.Point(61, 20);
            label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(383, 23);
            label12.TabIndex = 8;
            label12.Text = "Reference Temperature for Basal Metabolism (℃):";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtKTBZ
            // 
            txtKTBZ.Location = new System.Drawing.Point(446, 49);
            txtKTBZ.Margin = new System.Windows.Forms.Padding(2);
            txtKTBZ.Name = "txtKTBZ";
            txtKTBZ.Size = new System.Drawing.Size(71, 23);
            txtKTBZ.TabIndex = 10;
            // 
            // groupBox9
            // 
            groupBox9.Controls.Add(txtBMRZ);
            groupBox9.Controls.Add(label10);
            groupBox9.Location = new System.Drawing.Point(100, 4);
            groupBox9.Margin = new System.Windows.Forms.Padding(2);
            groupBox9.Name = "groupBox9";
            groupBox9.Padding = new System.Windows.Forms.Padding(2);
            groupBox9.Size = new System.Drawing.Size(546, 56);
            groupBox9.TabIndex = 22;
            groupBox9.TabStop = false;
            groupBox9.Text = "General Options";
            // 
            // txtBMRZ
            // 
            txtBMRZ.Location = new System.Drawing.Point(446, 20);
            txtBMRZ.Margin = new System.Windows.Forms.Padding(2);
            txtBMRZ.Name = "txtBMRZ";
            txtBMRZ.Size = new System.Drawing.Size(71, 23);
            txtBMRZ.TabIndex = 9;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(5, 20);
            label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(439, 23);
            label10.TabIndex = 6;
            label10.Text = "Basal Metabolism Rate at Reference Temperature (1/day):";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabGrazing
            // 
            tabGrazing.Controls.Add(groupBox4);
            tabGrazing.Controls.Add(groupBox5);
            tabGrazing.Controls.Add(groupBox3);
            tabGrazing.Location = new System.Drawing.Point(4, 24);
            tabGrazing.Margin = new System.Windows.Forms.Padding(2);
            tabGrazing.Name = "tabGrazing";
            tabGrazing.Padding = new System.Windows.Forms.Padding(2);
            tabGrazing.Size = new System.Drawing.Size(882, 424);
            tabGrazing.TabIndex = 1;
            tabGrazing.Text = "Grazing";
            tabGrazing.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(txtCTZ);
            groupBox4.Controls.Add(label59);
            groupBox4.Controls.Add(label45);
            groupBox4.Controls.Add(txtZooplanktonIngestionEfficiency);
            groupBox4.Controls.Add(label22);
            groupBox4.Controls.Add(txtRMAXZ);
            groupBox4.Controls.Add(txtKHCZ);
            groupBox4.Controls.Add(label21);
            groupBox4.Location = new System.Drawing.Point(40, 14);
            groupBox4.Margin = new System.Windows.Forms.Padding(2);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new System.Windows.Forms.Padding(2);
            groupBox4.Size = new System.Drawing.Size(714, 136);
            groupBox4.TabIndex = 15;
            groupBox4.TabStop = false;
            groupBox4.Text = "Zooplankton Grazing Parameters";
            // 
            // txtCTZ
            // 
            txtCTZ.Location = new System.Drawing.Point(622, 46);
            txtCTZ.Margin = new System.Windows.Forms.Padding(2);
            txtCTZ.Name = "txtCTZ";
            txtCTZ.Size = new System.Drawing.Size(72, 23);
            txtCTZ.TabIndex = 12;
            // 
            // label59
            // 
            label59.Location = new System.Drawing.Point(100, 99);
            label59.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label59.Name = "label59";
            label59.Size = new System.Drawing.Size(516, 28);
            label59.TabIndex = 11;
            label59.Text = "Ingestion Efficiency Factor:";
            label59.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label45
            // 
            label45.Location = new System.Drawing.Point(100, 15);
            label45.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label45.Name = "label45";
            label45.Size = new System.Drawing.Size(516, 28);
            label45.TabIndex = 11;
            label45.Text = "Maximum Growth Rate (1/day):";
            label45.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtZooplanktonIngestionEfficiency
            // 
            txtZooplanktonIngestionEfficiency.Location = new System.Drawing.Point(622, 102);
            txtZooplanktonIngestionEfficiency.Margin = new System.Windows.Forms.Padding(2);
            txtZooplanktonIngestionEfficiency.Name = "txtZooplanktonIngestionEfficiency";
            txtZooplanktonIngestionEfficiency.Size = new System.Drawing.Size(72, 23);
            txtZooplanktonIngestionEfficiency.TabIndex = 12;
            // 
            // label22
            // 
            label22.Location = new System.Drawing.Point(114, 71);
            label22.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(502, 28);
            label22.TabIndex = 11;
            label22.Text = "Prey Density at Which Grazing is Halved (gC/m³):";
            label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtRMAXZ
            // 
            txtRMAXZ.Location = new System.Drawing.Point(622, 18);
            txtRMAXZ.Margin = new System.Windows.Forms.Padding(2);
            txtRMAXZ.Name = "txtRMAXZ";
            txtRMAXZ.Size = new System.Drawing.Size(72, 23);
            txtRMAXZ.TabIndex = 12;
            // 
            // txtKHCZ
            // 
            txtKHCZ.Location = new System.Drawing.Point(622, 74);
            txtKHCZ.Margin = new System.Windows.Forms.Padding(2);
            txtKHCZ.Name = "txtKHCZ";
            txtKHCZ.Size = new System.Drawing.Size(72, 23);
            txtKHCZ.TabIndex = 12;
            // 
            // label21
            // 
            label21.Location = new System.Drawing.Point(296, 43);
            label21.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(320, 28);
            label21.TabIndex = 11;
            label21.Text = "Prey Threshold for Grazing (gC/m³):";
            label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(txtTMZG1);
            groupBox5.Controls.Add(label50);
            groupBox5.Controls.Add(txtKTGZ2);
            groupBox5.Controls.Add(txtKTGZ1);
            groupBox5.Controls.Add(txtTMZG2);
            groupBox5.Controls.Add(label49);
            groupBox5.Controls.Add(label51);
            groupBox5.Controls.Add(label53);
            groupBox5.Location = new System.Drawing.Point(40, 275);
            groupBox5.Margin = new System.Windows.Forms.Padding(2);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new System.Windows.Forms.Padding(2);
            groupBox5.Size = new System.Drawing.Size(714, 142);
            groupBox5.TabIndex = 13;
            groupBox5.TabStop = false;
            groupBox5.Text = "Optimal Temperature Options";
            // 
            // txtTMZG1
            // 
            txtTMZG1.Location = new System.Drawing.Point(622, 20);
            txtTMZG1.Margin = new System.Windows.Forms.Padding(2);
            txtTMZG1.Name = "txtTMZG1";
            txtTMZG1.Size = new System.Drawing.Size(72, 23);
            txtTMZG1.TabIndex = 12;
            // 
            // label50
            // 
            label50.Location = new System.Drawing.Point(208, 20);
            label50.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label50.Name = "label50";
            label50.Size = new System.Drawing.Size(408, 23);
            label50.TabIndex = 11;
            label50.Text = "Optimal Temperature Lower Bound (℃):";
            label50.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtKTGZ2
            // 
            txtKTGZ2.Location = new System.Drawing.Point(622, 101);
            txtKTGZ2.Margin = new System.Windows.Forms.Padding(2);
            txtKTGZ2.Name = "txtKTGZ2";
            txtKTGZ2.Size = new System.Drawing.Size(72, 23);
            txtKTGZ2.TabIndex = 12;
            // 
            // txtKTGZ1
            // 
            txtKTGZ1.Location = new System.Drawing.Point(622, 74);
            txtKTGZ1.Margin = new System.Windows.Forms.Padding(2);
            txtKTGZ1.Name = "txtKTGZ1";
            txtKTGZ1.Size = new System.Drawing.Size(72, 23);
            txtKTGZ1.TabIndex = 12;
            // 
            // txtTMZG2
            // 
            txtTMZG2.Location = new System.Drawing.Point(622, 47);
            txtTMZG2.Margin = new System.Windows.Forms.Padding(2);
            txtTMZG2.Name = "txtTMZG2";
            txtTMZG2.Size = new System.Drawing.Size(72, 23);
            txtTMZG2.TabIndex = 12;
            // 
            // label49
            // 
            label49.Location = new System.Drawing.Point(185, 74);
            label49.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label49.Name = "label49";
            label49.Size = new System.Drawing.Size(431, 23);
            label49.TabIndex = 11;
            label49.Text = "Temperature Effect Coefficient below Optimal Range (1/℃²):";
            label49.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label51
            // 
            label51.Location = new System.Drawing.Point(208, 47);
            label51.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label51.Name = "label51";
            label51.Size = new System.Drawing.Size(408, 23);
            label51.TabIndex = 11;
            label51.Text = "Optimal Temperature Upper Bound (℃):";
            label51.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label53
            // 
            label53.Location = new System.Drawing.Point(184, 101);
            label53.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label53.Name = "label53";
            label53.Size = new System.Drawing.Size(432, 23);
            label53.TabIndex = 11;
            label53.Text = "Temperature Effect Coefficient above Optimal Range (1/℃²):";
            label53.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(btnModify);
            groupBox3.Controls.Add(label46);
            groupBox3.Controls.Add(txtDOC);
            groupBox3.Controls.Add(label56);
            groupBox3.Controls.Add(label48);
            groupBox3.Controls.Add(txtpredatorZPL);
            groupBox3.Controls.Add(label17);
            groupBox3.Controls.Add(txtLPOC);
            groupBox3.Controls.Add(label18);
            groupBox3.Controls.Add(txtURZ);
            groupBox3.Location = new System.Drawing.Point(40, 158);
            groupBox3.Margin = new System.Windows.Forms.Padding(2);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new System.Windows.Forms.Padding(2);
            groupBox3.Size = new System.Drawing.Size(714, 113);
            groupBox3.TabIndex = 13;
            groupBox3.TabStop = false;
            groupBox3.Text = "Zooplankton Prey Preference Factors";
            // 
            // btnModify
            // 
            btnModify.Location = new System.Drawing.Point(271, 19);
            btnModify.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnModify.Name = "btnModify";
            btnModify.Size = new System.Drawing.Size(72, 26);
            btnModify.TabIndex = 15;
            btnModify.Text = "Modify";
            btnModify.UseVisualStyleBackColor = true;
            btnModify.Click += btnModify_Click;
            // 
            // label46
            // 
            label46.Location = new System.Drawing.Point(348, 48);
            label46.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label46.Name = "label46";
            label46.Size = new System.Drawing.Size(268, 28);
            label46.TabIndex = 13;
            label46.Text = "Dissolved Organic Carbon Preference Factor:";
            label46.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDOC
            // 
            txtDOC.Location = new System.Drawing.Point(622, 51);
            txtDOC.Margin = new System.Windows.Forms.Padding(2);
            txtDOC.Name = "txtDOC";
            txtDOC.Size = new System.Drawing.Size(72, 23);
            txtDOC.TabIndex = 14;
            // 
            // label56
            // 
            label56.Location = new System.Drawing.Point(5, 17);
            label56.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label56.Name = "label56";
            label56.Size = new System.Drawing.Size(264, 28);
            label56.TabIndex = 11;
            label56.Text = "Biota Preference Factors:";
            label56.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label48
            // 
            label48.Location = new System.Drawing.Point(348, 76);
            label48.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label48.Name = "label48";
            label48.Size = new System.Drawing.Size(268, 28);
            label48.TabIndex = 11;
            label48.Text = "Zooplankton (as Prey) Preference Factor:";
            label48.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtpredatorZPL
            // 
            txtpredatorZPL.Location = new System.Drawing.Point(622, 79);
            txtpredatorZPL.Margin = new System.Windows.Forms.Padding(2);
            txtpredatorZPL.Name = "txtpredatorZPL";
            txtpredatorZPL.Size = new System.Drawing.Size(72, 23);
            txtpredatorZPL.TabIndex = 12;
            // 
            // label17
            // 
            label17.Location = new System.Drawing.Point(5, 76);
            label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(264, 28);
            label17.TabIndex = 11;
            label17.Text = "Labile POC  Preference Factor:";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLPOC
            // 
            txtLPOC.Location = new System.Drawing.Point(271, 79);
            txtLPOC.Margin = new System.Windows.Forms.Padding(2);
            txtLPOC.Name = "txtLPOC";
            txtLPOC.Size = new System.Drawing.Size(71, 23);
            txtLPOC.TabIndex = 12;
            // 
            // label18
            // 
            label18.Location = new System.Drawing.Point(5, 48);
            label18.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(264, 28);
            label18.TabIndex = 11;
            label18.Text = "Refactory POC  Preference Factor:";
            label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtURZ
            // 
            txtURZ.Location = new System.Drawing.Point(271, 51);
            txtURZ.Margin = new System.Windows.Forms.Padding(2);
            txtURZ.Name = "txtURZ";
            txtURZ.Size = new System.Drawing.Size(71, 23);
            txtURZ.TabIndex = 12;
            // 
            // tabGeneral
            // 
            tabGeneral.Controls.Add(groupBox14);
            tabGeneral.Controls.Add(groupBox1);
            tabGeneral.Location = new System.Drawing.Point(4, 24);
            tabGeneral.Margin = new System.Windows.Forms.Padding(2);
            tabGeneral.Name = "tabGeneral";
            tabGeneral.Padding = new System.Windows.Forms.Padding(2);
            tabGeneral.Size = new System.Drawing.Size(882, 424);
            tabGeneral.TabIndex = 0;
            tabGeneral.Text = "General";
            tabGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBox14
            // 
            groupBox14.Controls.Add(label77);
            groupBox14.Controls.Add(txtCODDecay);
            groupBox14.Controls.Add(btnBioZones);
            groupBox14.Controls.Add(label80);
            groupBox14.Controls.Add(updownKineticZoneNum);
            groupBox14.Controls.Add(btnKineticAlgalModify);
            groupBox14.Controls.Add(txtKineticNumZones);
            groupBox14.Controls.Add(btnKineticZoneSettingModify);
            groupBox14.Controls.Add(label81);
            groupBox14.Controls.Add(chkKineticAlgal);
            groupBox14.Controls.Add(chkKineticZoneSetting);
            groupBox14.Controls.Add(cboKineticREaerationOpt);
            groupBox14.Controls.Add(label82);
            groupBox14.Controls.Add(label83);
            groupBox14.Controls.Add(txtKineticREserationConst);
            groupBox14.Location = new System.Drawing.Point(118, 250);
            groupBox14.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox14.Name = "groupBox14";
            groupBox14.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            groupBox14.Size = new System.Drawing.Size(529, 62);
            groupBox14.TabIndex = 5;
            groupBox14.TabStop = false;
            groupBox14.Text = "Zones Parameters Settings";
            // 
            // label77
            // 
            label77.AutoSize = true;
            label77.Location = new System.Drawing.Point(254, 214);
            label77.Name = "label77";
            label77.Size = new System.Drawing.Size(70, 15);
            label77.TabIndex = 2;
            label77.Text = "COD Decay:";
            // 
            // txtCODDecay
            // 
            txtCODDecay.Location = new System.Drawing.Point(334, 212);
            txtCODDecay.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtCODDecay.Name = "txtCODDecay";
            txtCODDecay.ReadOnly = true;
            txtCODDecay.Size = new System.Drawing.Size(54, 23);
            txtCODDecay.TabIndex = 7;
            // 
            // btnBioZones
            // 
            btnBioZones.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnBioZones.Location = new System.Drawing.Point(367, 22);
            btnBioZones.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnBioZones.Name = "btnBioZones";
            btnBioZones.Size = new System.Drawing.Size(124, 26);
            btnBioZones.TabIndex = 1;
            btnBioZones.Text = "Edit";
            btnBioZones.UseVisualStyleBackColor = true;
            btnBioZones.Click += btnBioZones_Click;
            // 
            // label80
            // 
            label80.Location = new System.Drawing.Point(68, 19);
            label80.Name = "label80";
            label80.Size = new System.Drawing.Size(198, 32);
            label80.TabIndex = 2;
            label80.Text = "Number of Zones:";
            label80.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // updownKineticZoneNum
            // 
            updownKineticZoneNum.Location = new System.Drawing.Point(512, 169);
            updownKineticZoneNum.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            updownKineticZoneNum.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            updownKineticZoneNum.Name = "updownKineticZoneNum";
            updownKineticZoneNum.ReadOnly = true;
            updownKineticZoneNum.Size = new System.Drawing.Size(96, 23);
            updownKineticZoneNum.TabIndex = 5;
            updownKineticZoneNum.Value = new decimal(new int[] { 2, 0, 0, 0 });
            updownKineticZoneNum.Visible = false;
            // 
            // btnKineticAlgalModify
            // 
            btnKineticAlgalModify.Location = new System.Drawing.Point(297, 274);
            btnKineticAlgalModify.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnKineticAlgalModify.Name = "btnKineticAlgalModify";
            btnKineticAlgalModify.Size = new System.Drawing.Size(90, 26);
            btnKineticAlgalModify.TabIndex = 12;
            btnKineticAlgalModify.Text = "Modify";
            btnKineticAlgalModify.UseVisualStyleBackColor = true;
            // 
            // txtKineticNumZones
            // 
            txtKineticNumZones.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtKineticNumZones.Location = new System.Drawing.Point(274, 24);
            txtKineticNumZones.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtKineticNumZones.Name = "txtKineticNumZones";
            txtKineticNumZones.ReadOnly = true;
            txtKineticNumZones.Size = new System.Drawing.Size(71, 23);
            txtKineticNumZones.TabIndex = 3;
            // 
            // btnKineticZoneSettingModify
            // 
            btnKineticZoneSettingModify.Location = new System.Drawing.Point(297, 240);
            btnKineticZoneSettingModify.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnKineticZoneSettingModify.Name = "btnKineticZoneSettingModify";
            btnKineticZoneSettingModify.Size = new System.Drawing.Size(90, 26);
            btnKineticZoneSettingModify.TabIndex = 9;
            btnKineticZoneSettingModify.Text = "Modify";
            btnKineticZoneSettingModify.UseVisualStyleBackColor = true;
            // 
            // label81
            // 
            label81.AutoSize = true;
            label81.Location = new System.Drawing.Point(423, 172);
            label81.Name = "label81";
            label81.Size = new System.Drawing.Size(80, 15);
            label81.TabIndex = 2;
            label81.Text = "Current Zone:";
            label81.Visible = false;
            // 
            // chkKineticAlgal
            // 
            chkKineticAlgal.AutoSize = true;
            chkKineticAlgal.Location = new System.Drawing.Point(67, 279);
            chkKineticAlgal.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            chkKineticAlgal.Name = "chkKineticAlgal";
            chkKineticAlgal.Size = new System.Drawing.Size(183, 19);
            chkKineticAlgal.TabIndex = 11;
            chkKineticAlgal.Text = "Use Zones for Algal Dynamics";
            chkKineticAlgal.UseVisualStyleBackColor = true;
            // 
            // chkKineticZoneSetting
            // 
            chkKineticZoneSetting.AutoSize = true;
            chkKineticZoneSetting.Location = new System.Drawing.Point(67, 244);
            chkKineticZoneSetting.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            chkKineticZoneSetting.Name = "chkKineticZoneSetting";
            chkKineticZoneSetting.Size = new System.Drawing.Size(141, 19);
            chkKineticZoneSetting.TabIndex = 8;
            chkKineticZoneSetting.Text = "Use Zones for Settling";
            chkKineticZoneSetting.UseVisualStyleBackColor = true;
            // 
            // cboKineticREaerationOpt
            // 
            cboKineticREaerationOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboKineticREaerationOpt.FormattingEnabled = true;
            cboKineticREaerationOpt.Items.AddRange(new object[] { "Constant (WQKRO)", "Constant + Wind Generated", "O'Connor-Dobbins (1958)", "Owens & Gibbs (1964)", "Owens & Gibbs (Modified)" });
            cboKineticREaerationOpt.Location = new System.Drawing.Point(182, 182);
            cboKineticREaerationOpt.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            cboKineticREaerationOpt.Name = "cboKineticREaerationOpt";
            cboKineticREaerationOpt.Size = new System.Drawing.Size(206, 23);
            cboKineticREaerationOpt.TabIndex = 4;
            // 
            // label82
            // 
            label82.AutoSize = true;
            label82.Location = new System.Drawing.Point(62, 184);
            label82.Name = "label82";
            label82.Size = new System.Drawing.Size(111, 15);
            label82.TabIndex = 2;
            label82.Text = "Reaeration Options:";
            // 
            // label83
            // 
            label83.AutoSize = true;
            label83.Location = new System.Drawing.Point(73, 214);
            label83.Name = "label83";
            label83.Size = new System.Drawing.Size(100, 15);
            label83.TabIndex = 2;
            label83.Text = "Reaeration Const:";
            // 
            // txtKineticREserationConst
            // 
            txtKineticREserationConst.Location = new System.Drawing.Point(182, 212);
            txtKineticREserationConst.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtKineticREserationConst.Name = "txtKineticREserationConst";
            txtKineticREserationConst.ReadOnly = true;
            txtKineticREserationConst.Size = new System.Drawing.Size(54, 23);
            txtKineticREserationConst.TabIndex = 6;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rdbPreyFlag);
            groupBox1.Controls.Add(rdbPredatorFlag);
            groupBox1.Controls.Add(chkDaughterProduct);
            groupBox1.Controls.Add(txtSettlingVelocity);
            groupBox1.Controls.Add(txtASCZ);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(txtAPCZ);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(txtANCZ);
            groupBox1.Controls.Add(label2);
            groupBox1.Location = new System.Drawing.Point(118, 29);
            groupBox1.Margin = new System.Windows.Forms.Padding(2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(2);
            groupBox1.Size = new System.Drawing.Size(529, 212);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "General";
            // 
            // rdbPreyFlag
            // 
            rdbPreyFlag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rdbPreyFlag.Location = new System.Drawing.Point(261, 180);
            rdbPreyFlag.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            rdbPreyFlag.Name = "rdbPreyFlag";
            rdbPreyFlag.Size = new System.Drawing.Size(173, 20);
            rdbPreyFlag.TabIndex = 18;
            rdbPreyFlag.Text = "Prey Flag:";
            rdbPreyFlag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            rdbPreyFlag.UseVisualStyleBackColor = true;
            rdbPreyFlag.CheckedChanged += rdbPreyFlag_CheckedChanged;
            // 
            // rdbPredatorFlag
            // 
            rdbPredatorFlag.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            rdbPredatorFlag.Location = new System.Drawing.Point(19, 180);
            rdbPredatorFlag.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            rdbPredatorFlag.Name = "rdbPredatorFlag";
            rdbPredatorFlag.Size = new System.Drawing.Size(194, 20);
            rdbPredatorFlag.TabIndex = 17;
            rdbPredatorFlag.Text = "Predator Flag:";
            rdbPredatorFlag.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            rdbPredatorFlag.UseVisualStyleBackColor = true;
            rdbPredatorFlag.CheckedChanged += rdbPredatorFlag_CheckedChanged;
            // 
            // chkDaughterProduct
            // 
            chkDaughterProduct.Location = new System.Drawing.Point(19, 150);
            chkDaughterProduct.Margin = new System.Windows.Forms.Padding(2);
            chkDaughterProduct.Name = "chkDaughterProduct";
            chkDaughterProduct.RightToLeft = System.Windows.Forms.RightToLeft.No;
            chkDaughterProduct.Size = new System.Drawing.Size(439, 23);
            chkDaughterProduct.TabIndex = 16;
            chkDaughterProduct.Text = "Daughter Product Generation (e.g. Taste && Odor Compounds)";
            chkDaughterProduct.UseVisualStyleBackColor = true;
            chkDaughterProduct.CheckedChanged += chkDaughterProduct_CheckedChanged;
            // 
            // txtSettlingVelocity
            // 
            txtSettlingVelocity.Location = new System.Drawing.Point(420, 109);
            txtSettlingVelocity.Margin = new System.Windows.Forms.Padding(2);
            txtSettlingVelocity.Name = "txtSettlingVelocity";
            txtSettlingVelocity.Size = new System.Drawing.Size(71, 23);
            txtSettlingVelocity.TabIndex = 1;
            // 
            // txtASCZ
            // 
            txtASCZ.Location = new System.Drawing.Point(420, 80);
            txtASCZ.Margin = new System.Windows.Forms.Padding(2);
            txtASCZ.Name = "txtASCZ";
            txtASCZ.Size = new System.Drawing.Size(71, 23);
            txtASCZ.TabIndex = 1;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label1.Location = new System.Drawing.Point(68, 109);
            label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(348, 23);
            label1.TabIndex = 0;
            label1.Text = "Settling Velocity (m/day):";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label4.Location = new System.Drawing.Point(68, 80);
            label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(348, 23);
            label4.TabIndex = 0;
            label4.Text = "Silica to Carbon Ratio (gSi/gC):";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAPCZ
            // 
            txtAPCZ.Location = new System.Drawing.Point(420, 51);
            txtAPCZ.Margin = new System.Windows.Forms.Padding(2);
            txtAPCZ.Name = "txtAPCZ";
            txtAPCZ.Size = new System.Drawing.Size(71, 23);
            txtAPCZ.TabIndex = 1;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.Location = new System.Drawing.Point(68, 51);
            label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(348, 23);
            label3.TabIndex = 0;
            label3.Text = "Phosphorus to Carbon Ratio (gP/gC):";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtANCZ
            // 
            txtANCZ.Location = new System.Drawing.Point(420, 22);
            txtANCZ.Margin = new System.Windows.Forms.Padding(2);
            txtANCZ.Name = "txtANCZ";
            txtANCZ.Size = new System.Drawing.Size(71, 23);
            txtANCZ.TabIndex = 1;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label2.Location = new System.Drawing.Point(68, 22);
            label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(348, 23);
            label2.TabIndex = 0;
            label2.Text = "Nitrogen to Carbon Ratio (gN/gC):";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabControlZooplanton
            // 
            tabControlZooplanton.Controls.Add(tabGeneral);
            tabControlZooplanton.Controls.Add(tabGrazing);
            tabControlZooplanton.Controls.Add(tabRespiration);
            tabControlZooplanton.Controls.Add(tabPedation);
            tabControlZooplanton.Controls.Add(tabDeath);
            tabControlZooplanton.Controls.Add(tabDaughterProducts);
            tabControlZooplanton.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlZooplanton.Location = new System.Drawing.Point(4, 83);
            tabControlZooplanton.Margin = new System.Windows.Forms.Padding(2);
            tabControlZooplanton.Name = "tabControlZooplanton";
            tabControlZooplanton.SelectedIndex = 0;
            tabControlZooplanton.Size = new System.Drawing.Size(890, 452);
            tabControlZooplanton.TabIndex = 3;
            tabControlZooplanton.SelectedIndexChanged += tabControlZooplanton_SelectedIndexChanged;
            // 
            // tabPedation
            // 
            tabPedation.Controls.Add(groupBox2);
            tabPedation.Controls.Add(groupBox12);
            tabPedation.Controls.Add(groupBox7);
            tabPedation.Location = new System.Drawing.Point(4, 24);
            tabPedation.Margin = new System.Windows.Forms.Padding(2);
            tabPedation.Name = "tabPedation";
            tabPedation.Padding = new System.Windows.Forms.Padding(2);
            tabPedation.Size = new System.Drawing.Size(882, 424);
            tabPedation.TabIndex = 4;
            tabPedation.Text = "Predation";
            tabPedation.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label13);
            groupBox2.Controls.Add(txtPRRZ);
            groupBox2.Location = new System.Drawing.Point(5, 4);
            groupBox2.Margin = new System.Windows.Forms.Padding(2);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(2);
            groupBox2.Size = new System.Drawing.Size(796, 56);
            groupBox2.TabIndex = 22;
            groupBox2.TabStop = false;
            groupBox2.Text = "General Options";
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(140, 18);
            label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(558, 28);
            label13.TabIndex = 12;
            label13.Text = "Predation Rate at Reference Temperature (1/day):";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPRRZ
            // 
            txtPRRZ.Location = new System.Drawing.Point(702, 21);
            txtPRRZ.Margin = new System.Windows.Forms.Padding(2);
            txtPRRZ.Name = "txtPRRZ";
            txtPRRZ.Size = new System.Drawing.Size(71, 23);
            txtPRRZ.TabIndex = 15;
            // 
            // groupBox12
            // 
            groupBox12.Controls.Add(txtKTPZ);
            groupBox12.Controls.Add(txtTRZP);
            groupBox12.Controls.Add(label15);
            groupBox12.Controls.Add(label14);
            groupBox12.Location = new System.Drawing.Point(5, 359);
            groupBox12.Margin = new System.Windows.Forms.Padding(2);
            groupBox12.Name = "groupBox12";
            groupBox12.Padding = new System.Windows.Forms.Padding(2);
            groupBox12.Size = new System.Drawing.Size(796, 49);
            groupBox12.TabIndex = 22;
            groupBox12.TabStop = false;
            groupBox12.Text = "Optimal Temperature Options";
            // 
            // txtKTPZ
            // 
            txtKTPZ.Location = new System.Drawing.Point(702, 17);
            txtKTPZ.Margin = new System.Windows.Forms.Padding(2);
            txtKTPZ.Name = "txtKTPZ";
            txtKTPZ.Size = new System.Drawing.Size(71, 23);
            txtKTPZ.TabIndex = 17;
            // 
            // txtTRZP
            // 
            txtTRZP.Location = new System.Drawing.Point(308, 17);
            txtTRZP.Margin = new System.Windows.Forms.Padding(2);
            txtTRZP.Name = "txtTRZP";
            txtTRZP.Size = new System.Drawing.Size(71, 23);
            txtTRZP.TabIndex = 17;
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(9, 17);
            label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(299, 23);
            label15.TabIndex = 14;
            label15.Text = "Reference Temperature for Predation (℃):";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(374, 17);
            label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(324, 23);
            label14.TabIndex = 14;
            label14.Text = "Effect of Temperature on Predation of (1/℃):";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox7
            // 
            groupBox7.Controls.Add(txtPTotalPhosphorus);
            groupBox7.Controls.Add(txtPTotalSilica);
            groupBox7.Controls.Add(txtPTotalNitrogen);
            groupBox7.Controls.Add(txtPTotalCarbon);
            groupBox7.Controls.Add(label71);
            groupBox7.Controls.Add(label70);
            groupBox7.Controls.Add(label72);
            groupBox7.Controls.Add(label69);
            groupBox7.Controls.Add(txtFSAPZ);
            groupBox7.Controls.Add(txtFPIPZ);
            groupBox7.Controls.Add(txtFNIPZ);
            groupBox7.Controls.Add(label23);
            groupBox7.Controls.Add(label32);
            groupBox7.Controls.Add(label28);
            groupBox7.Controls.Add(lblAssimPOC);
            groupBox7.Controls.Add(txtFSPPZ);
            groupBox7.Controls.Add(txtFPDPZ);
            groupBox7.Controls.Add(label20);
            groupBox7.Controls.Add(txtFNDPZ);
            groupBox7.Controls.Add(label31);
            groupBox7.Controls.Add(label19);
            groupBox7.Controls.Add(txtFPRPZ);
            groupBox7.Controls.Add(txtFNRPZ);
            groupBox7.Controls.Add(label30);
            groupBox7.Controls.Add(label9);
            groupBox7.Controls.Add(txtFPLPZ);
            groupBox7.Controls.Add(label29);
            groupBox7.Controls.Add(txtFNLPZ);
            groupBox7.Controls.Add(label7);
            groupBox7.Controls.Add(txtFCDPZ);
            groupBox7.Controls.Add(label6);
            groupBox7.Controls.Add(txtFCRPZ);
            groupBox7.Controls.Add(label5);
            groupBox7.Controls.Add(txtFCLPZ);
            groupBox7.Location = new System.Drawing.Point(5, 58);
            groupBox7.Margin = new System.Windows.Forms.Padding(2);
            groupBox7.Name = "groupBox7";
            groupBox7.Padding = new System.Windows.Forms.Padding(2);
            groupBox7.Size = new System.Drawing.Size(796, 297);
            groupBox7.TabIndex = 21;
            groupBox7.TabStop = false;
            groupBox7.Text = "Nutrient Fractions Produced by the Predation of Zooplankton";
            // 
            // txtPTotalPhosphorus
            // 
            txtPTotalPhosphorus.Location = new System.Drawing.Point(308, 260);
            txtPTotalPhosphorus.Margin = new System.Windows.Forms.Padding(2);
            txtPTotalPhosphorus.Name = "txtPTotalPhosphorus";
            txtPTotalPhosphorus.ReadOnly = true;
            txtPTotalPhosphorus.Size = new System.Drawing.Size(71, 23);
            txtPTotalPhosphorus.TabIndex = 22;
            txtPTotalPhosphorus.Text = "1";
            // 
            // txtPTotalSilica
            // 
            txtPTotalSilica.Location = new System.Drawing.Point(702, 243);
            txtPTotalSilica.Margin = new System.Windows.Forms.Padding(2);
            txtPTotalSilica.Name = "txtPTotalSilica";
            txtPTotalSilica.ReadOnly = true;
            txtPTotalSilica.Size = new System.Drawing.Size(71, 23);
            txtPTotalSilica.TabIndex = 23;
            txtPTotalSilica.Text = "1";
            // 
            // txtPTotalNitrogen
            // 
            txtPTotalNitrogen.Location = new System.Drawing.Point(702, 143);
            txtPTotalNitrogen.Margin = new System.Windows.Forms.Padding(2);
            txtPTotalNitrogen.Name = "txtPTotalNitrogen";
            txtPTotalNitrogen.ReadOnly = true;
            txtPTotalNitrogen.Size = new System.Drawing.Size(71, 23);
            txtPTotalNitrogen.TabIndex = 24;
            txtPTotalNitrogen.Text = "1";
            // 
            // txtPTotalCarbon
            // 
            txtPTotalCarbon.Location = new System.Drawing.Point(308, 116);
            txtPTotalCarbon.Margin = new System.Windows.Forms.Padding(2);
            txtPTotalCarbon.Name = "txtPTotalCarbon";
            txtPTotalCarbon.ReadOnly = true;
            txtPTotalCarbon.Size = new System.Drawing.Size(71, 23);
            txtPTotalCarbon.TabIndex = 25;
            txtPTotalCarbon.Text = "1";
            // 
            // label71
            // 
            label71.Location = new System.Drawing.Point(1, 257);
            label71.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label71.Name = "label71";
            label71.Size = new System.Drawing.Size(307, 28);
            label71.TabIndex = 18;
            label71.Text = "Total Fraction of Phosphorus:";
            label71.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label70
            // 
            label70.Location = new System.Drawing.Point(407, 240);
            label70.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label70.Name = "label70";
            label70.Size = new System.Drawing.Size(291, 28);
            label70.TabIndex = 19;
            label70.Text = "Total Fraction of Silica:";
            label70.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label72
            // 
            label72.Location = new System.Drawing.Point(407, 140);
            label72.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label72.Name = "label72";
            label72.Size = new System.Drawing.Size(291, 28);
            label72.TabIndex = 20;
            label72.Text = "Total Fraction of Nitrogen:";
            label72.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label69
            // 
            label69.Location = new System.Drawing.Point(1, 113);
            label69.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label69.Name = "label69";
            label69.Size = new System.Drawing.Size(307, 28);
            label69.TabIndex = 21;
            label69.Text = "Total Fraction of Carbon:";
            label69.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFSAPZ
            // 
            txtFSAPZ.Location = new System.Drawing.Point(702, 215);
            txtFSAPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFSAPZ.Name = "txtFSAPZ";
            txtFSAPZ.Size = new System.Drawing.Size(71, 23);
            txtFSAPZ.TabIndex = 15;
            txtFSAPZ.TextChanged += txtFSAPZ_TextChanged;
            // 
            // txtFPIPZ
            // 
            txtFPIPZ.Location = new System.Drawing.Point(308, 233);
            txtFPIPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPIPZ.Name = "txtFPIPZ";
            txtFPIPZ.Size = new System.Drawing.Size(71, 23);
            txtFPIPZ.TabIndex = 15;
            txtFPIPZ.TextChanged += txtFPIPZ_TextChanged;
            // 
            // txtFNIPZ
            // 
            txtFNIPZ.Location = new System.Drawing.Point(702, 115);
            txtFNIPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNIPZ.Name = "txtFNIPZ";
            txtFNIPZ.Size = new System.Drawing.Size(71, 23);
            txtFNIPZ.TabIndex = 15;
            txtFNIPZ.TextChanged += txtFNIPZ_TextChanged;
            // 
            // label23
            // 
            label23.Location = new System.Drawing.Point(407, 212);
            label23.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(291, 28);
            label23.TabIndex = 12;
            label23.Text = "Fraction of Silica Produced as SA:";
            label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label32
            // 
            label32.Location = new System.Drawing.Point(1, 230);
            label32.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(307, 28);
            label32.TabIndex = 12;
            label32.Text = "Fraction of Phosphorus Produced as PO4:";
            label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label28
            // 
            label28.Location = new System.Drawing.Point(407, 112);
            label28.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(291, 28);
            label28.TabIndex = 12;
            label28.Text = "Fraction of Nitrogen Produced as NH4:";
            label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAssimPOC
            // 
            lblAssimPOC.Location = new System.Drawing.Point(1, 85);
            lblAssimPOC.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblAssimPOC.Name = "lblAssimPOC";
            lblAssimPOC.Size = new System.Drawing.Size(307, 28);
            lblAssimPOC.TabIndex = 12;
            lblAssimPOC.Text = "Fraction of Carbon Produced as DOC:";
            lblAssimPOC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFSPPZ
            // 
            txtFSPPZ.Location = new System.Drawing.Point(702, 187);
            txtFSPPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFSPPZ.Name = "txtFSPPZ";
            txtFSPPZ.Size = new System.Drawing.Size(71, 23);
            txtFSPPZ.TabIndex = 15;
            txtFSPPZ.TextChanged += txtFSPPZ_TextChanged;
            // 
            // txtFPDPZ
            // 
            txtFPDPZ.Location = new System.Drawing.Point(308, 206);
            txtFPDPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPDPZ.Name = "txtFPDPZ";
            txtFPDPZ.Size = new System.Drawing.Size(71, 23);
            txtFPDPZ.TabIndex = 15;
            txtFPDPZ.TextChanged += txtFPDPZ_TextChanged;
            // 
            // label20
            // 
            label20.Location = new System.Drawing.Point(407, 184);
            label20.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(291, 28);
            label20.TabIndex = 12;
            label20.Text = "Fraction of Silica Produced as SU:";
            label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFNDPZ
            // 
            txtFNDPZ.Location = new System.Drawing.Point(702, 87);
            txtFNDPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNDPZ.Name = "txtFNDPZ";
            txtFNDPZ.Size = new System.Drawing.Size(71, 23);
            txtFNDPZ.TabIndex = 15;
            txtFNDPZ.TextChanged += txtFNDPZ_TextChanged;
            // 
            // label31
            // 
            label31.Location = new System.Drawing.Point(1, 203);
            label31.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(307, 28);
            label31.TabIndex = 12;
            label31.Text = "Fraction of Phosphorus Produced as DOP:";
            label31.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            label19.Location = new System.Drawing.Point(407, 84);
            label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(291, 28);
            label19.TabIndex = 12;
            label19.Text = "Fraction of Nitrogen Produced as DON:";
            label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFPRPZ
            // 
            txtFPRPZ.Location = new System.Drawing.Point(308, 152);
            txtFPRPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPRPZ.Name = "txtFPRPZ";
            txtFPRPZ.Size = new System.Drawing.Size(71, 23);
            txtFPRPZ.TabIndex = 15;
            txtFPRPZ.TextChanged += txtFPRPZ_TextChanged;
            // 
            // txtFNRPZ
            // 
            txtFNRPZ.Location = new System.Drawing.Point(702, 31);
            txtFNRPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNRPZ.Name = "txtFNRPZ";
            txtFNRPZ.Size = new System.Drawing.Size(71, 23);
            txtFNRPZ.TabIndex = 15;
            txtFNRPZ.TextChanged += txtFNRPZ_TextChanged;
            // 
            // label30
            // 
            label30.Location = new System.Drawing.Point(1, 149);
            label30.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(307, 28);
            label30.TabIndex = 12;
            label30.Text = "Fraction of Phosphorus Produced as RPOP:";
            label30.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(407, 28);
            label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(291, 28);
            label9.TabIndex = 12;
            label9.Text = "Fraction of Nitrogen Produced as RPON:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFPLPZ
            // 
            txtFPLPZ.Location = new System.Drawing.Point(308, 179);
            txtFPLPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPLPZ.Name = "txtFPLPZ";
            txtFPLPZ.Size = new System.Drawing.Size(71, 23);
            txtFPLPZ.TabIndex = 15;
            txtFPLPZ.TextChanged += txtFPLPZ_TextChanged;
            // 
            // label29
            // 
            label29.Location = new System.Drawing.Point(1, 176);
            label29.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(307, 28);
            label29.TabIndex = 12;
            label29.Text = "Fraction of Phosphorus Produced as LPOP:";
            label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFNLPZ
            // 
            txtFNLPZ.Location = new System.Drawing.Point(702, 59);
            txtFNLPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNLPZ.Name = "txtFNLPZ";
            txtFNLPZ.Size = new System.Drawing.Size(71, 23);
            txtFNLPZ.TabIndex = 15;
            txtFNLPZ.TextChanged += txtFNLPZ_TextChanged;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(407, 56);
            label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(291, 28);
            label7.TabIndex = 12;
            label7.Text = "Fraction of Nitrogen Produced as LPON:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFCDPZ
            // 
            txtFCDPZ.Location = new System.Drawing.Point(308, 88);
            txtFCDPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFCDPZ.Name = "txtFCDPZ";
            txtFCDPZ.Size = new System.Drawing.Size(71, 23);
            txtFCDPZ.TabIndex = 15;
            txtFCDPZ.TextChanged += txtFCDPZ_TextChanged;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(1, 29);
            label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(307, 28);
            label6.TabIndex = 12;
            label6.Text = "Fraction of Carbon Produced as RPOC:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFCRPZ
            // 
            txtFCRPZ.Location = new System.Drawing.Point(308, 32);
            txtFCRPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFCRPZ.Name = "txtFCRPZ";
            txtFCRPZ.Size = new System.Drawing.Size(71, 23);
            txtFCRPZ.TabIndex = 15;
            txtFCRPZ.TextChanged += txtFCRPZ_TextChanged;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(1, 57);
            label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(307, 28);
            label5.TabIndex = 12;
            label5.Text = "Fraction of Carbon Produced as LPOC:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFCLPZ
            // 
            txtFCLPZ.Location = new System.Drawing.Point(308, 60);
            txtFCLPZ.Margin = new System.Windows.Forms.Padding(2);
            txtFCLPZ.Name = "txtFCLPZ";
            txtFCLPZ.Size = new System.Drawing.Size(71, 23);
            txtFCLPZ.TabIndex = 15;
            txtFCLPZ.TextChanged += txtFCLPZ_TextChanged;
            // 
            // tabDeath
            // 
            tabDeath.Controls.Add(groupBox6);
            tabDeath.Controls.Add(groupBox8);
            tabDeath.Location = new System.Drawing.Point(4, 24);
            tabDeath.Margin = new System.Windows.Forms.Padding(2);
            tabDeath.Name = "tabDeath";
            tabDeath.Padding = new System.Windows.Forms.Padding(2);
            tabDeath.Size = new System.Drawing.Size(882, 424);
            tabDeath.TabIndex = 5;
            tabDeath.Text = "Death";
            tabDeath.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(txtDOCRIT);
            groupBox6.Controls.Add(lblAssimCHD);
            groupBox6.Controls.Add(lblAssimCHG);
            groupBox6.Controls.Add(txtDZEROZ);
            groupBox6.Location = new System.Drawing.Point(11, 7);
            groupBox6.Margin = new System.Windows.Forms.Padding(2);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new System.Windows.Forms.Padding(2);
            groupBox6.Size = new System.Drawing.Size(767, 81);
            groupBox6.TabIndex = 23;
            groupBox6.TabStop = false;
            groupBox6.Text = "General Options";
            // 
            // txtDOCRIT
            // 
            txtDOCRIT.Location = new System.Drawing.Point(674, 20);
            txtDOCRIT.Margin = new System.Windows.Forms.Padding(2);
            txtDOCRIT.Name = "txtDOCRIT";
            txtDOCRIT.Size = new System.Drawing.Size(71, 23);
            txtDOCRIT.TabIndex = 16;
            // 
            // lblAssimCHD
            // 
            lblAssimCHD.Location = new System.Drawing.Point(210, 17);
            lblAssimCHD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblAssimCHD.Name = "lblAssimCHD";
            lblAssimCHD.Size = new System.Drawing.Size(459, 28);
            lblAssimCHD.TabIndex = 13;
            lblAssimCHD.Text = "Critical DO Below Which Death Occurs (g DO/m³):";
            lblAssimCHD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblAssimCHG
            // 
            lblAssimCHG.Location = new System.Drawing.Point(114, 45);
            lblAssimCHG.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            lblAssimCHG.Name = "lblAssimCHG";
            lblAssimCHG.Size = new System.Drawing.Size(555, 28);
            lblAssimCHG.TabIndex = 12;
            lblAssimCHG.Text = "Zooplankton Death at Zero DO Concentration (1/day):";
            lblAssimCHG.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDZEROZ
            // 
            txtDZEROZ.Location = new System.Drawing.Point(674, 47);
            txtDZEROZ.Margin = new System.Windows.Forms.Padding(2);
            txtDZEROZ.Name = "txtDZEROZ";
            txtDZEROZ.Size = new System.Drawing.Size(71, 23);
            txtDZEROZ.TabIndex = 15;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(txtSilicaFraction);
            groupBox8.Controls.Add(label57);
            groupBox8.Controls.Add(txtPhosphorusFraction);
            groupBox8.Controls.Add(label55);
            groupBox8.Controls.Add(txtNitrogenCarbon);
            groupBox8.Controls.Add(label54);
            groupBox8.Controls.Add(txtCarbonFraction);
            groupBox8.Controls.Add(label52);
            groupBox8.Controls.Add(txtFSADZ);
            groupBox8.Controls.Add(txtFPIDZ);
            groupBox8.Controls.Add(txtFNIDZ);
            groupBox8.Controls.Add(label24);
            groupBox8.Controls.Add(label25);
            groupBox8.Controls.Add(label26);
            groupBox8.Controls.Add(label27);
            groupBox8.Controls.Add(txtFSPDZ);
            groupBox8.Controls.Add(txtFPDDZ);
            groupBox8.Controls.Add(label33);
            groupBox8.Controls.Add(txtFNDDZ);
            groupBox8.Controls.Add(label34);
            groupBox8.Controls.Add(label35);
            groupBox8.Controls.Add(txtFPRDZ);
            groupBox8.Controls.Add(txtFNRDZ);
            groupBox8.Controls.Add(label36);
            groupBox8.Controls.Add(label37);
            groupBox8.Controls.Add(txtFPLDZ);
            groupBox8.Controls.Add(label38);
            groupBox8.Controls.Add(txtFNLDZ);
            groupBox8.Controls.Add(label39);
            groupBox8.Controls.Add(txtFCDDZ);
            groupBox8.Controls.Add(label40);
            groupBox8.Controls.Add(txtFCRDZ);
            groupBox8.Controls.Add(label41);
            groupBox8.Controls.Add(txtFCLDZ);
            groupBox8.Location = new System.Drawing.Point(11, 88);
            groupBox8.Margin = new System.Windows.Forms.Padding(2);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new System.Windows.Forms.Padding(2);
            groupBox8.Size = new System.Drawing.Size(767, 293);
            groupBox8.TabIndex = 22;
            groupBox8.TabStop = false;
            groupBox8.Text = "Nutrient Fractions Produced by the Death of Zooplankton";
            // 
            // txtSilicaFraction
            // 
            txtSilicaFraction.Location = new System.Drawing.Point(674, 231);
            txtSilicaFraction.Margin = new System.Windows.Forms.Padding(2);
            txtSilicaFraction.Name = "txtSilicaFraction";
            txtSilicaFraction.ReadOnly = true;
            txtSilicaFraction.Size = new System.Drawing.Size(71, 23);
            txtSilicaFraction.TabIndex = 23;
            // 
            // label57
            // 
            label57.Location = new System.Drawing.Point(377, 228);
            label57.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label57.Name = "label57";
            label57.Size = new System.Drawing.Size(292, 28);
            label57.TabIndex = 22;
            label57.Text = "Total Fraction of Silica:";
            label57.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPhosphorusFraction
            // 
            txtPhosphorusFraction.Location = new System.Drawing.Point(296, 252);
            txtPhosphorusFraction.Margin = new System.Windows.Forms.Padding(2);
            txtPhosphorusFraction.Name = "txtPhosphorusFraction";
            txtPhosphorusFraction.ReadOnly = true;
            txtPhosphorusFraction.Size = new System.Drawing.Size(71, 23);
            txtPhosphorusFraction.TabIndex = 21;
            // 
            // label55
            // 
            label55.Location = new System.Drawing.Point(8, 249);
            label55.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label55.Name = "label55";
            label55.Size = new System.Drawing.Size(286, 28);
            label55.TabIndex = 20;
            label55.Text = "Total Fraction of Phosphorus:";
            label55.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNitrogenCarbon
            // 
            txtNitrogenCarbon.Location = new System.Drawing.Point(674, 138);
            txtNitrogenCarbon.Margin = new System.Windows.Forms.Padding(2);
            txtNitrogenCarbon.Name = "txtNitrogenCarbon";
            txtNitrogenCarbon.ReadOnly = true;
            txtNitrogenCarbon.Size = new System.Drawing.Size(71, 23);
            txtNitrogenCarbon.TabIndex = 19;
            // 
            // label54
            // 
            label54.Location = new System.Drawing.Point(377, 135);
            label54.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label54.Name = "label54";
            label54.Size = new System.Drawing.Size(292, 28);
            label54.TabIndex = 18;
            label54.Text = "Total Fraction of Nitrogen:";
            label54.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCarbonFraction
            // 
            txtCarbonFraction.Location = new System.Drawing.Point(296, 107);
            txtCarbonFraction.Margin = new System.Windows.Forms.Padding(2);
            txtCarbonFraction.Name = "txtCarbonFraction";
            txtCarbonFraction.ReadOnly = true;
            txtCarbonFraction.Size = new System.Drawing.Size(71, 23);
            txtCarbonFraction.TabIndex = 17;
            txtCarbonFraction.TextChanged += txtCarbonFraction_TextChanged;
            // 
            // label52
            // 
            label52.Location = new System.Drawing.Point(8, 104);
            label52.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label52.Name = "label52";
            label52.Size = new System.Drawing.Size(286, 28);
            label52.TabIndex = 16;
            label52.Text = "Total Fraction of Carbon:";
            label52.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFSADZ
            // 
            txtFSADZ.Location = new System.Drawing.Point(674, 204);
            txtFSADZ.Margin = new System.Windows.Forms.Padding(2);
            txtFSADZ.Name = "txtFSADZ";
            txtFSADZ.Size = new System.Drawing.Size(71, 23);
            txtFSADZ.TabIndex = 15;
            txtFSADZ.TextChanged += txtFSADZ_TextChanged;
            // 
            // txtFPIDZ
            // 
            txtFPIDZ.Location = new System.Drawing.Point(296, 225);
            txtFPIDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPIDZ.Name = "txtFPIDZ";
            txtFPIDZ.Size = new System.Drawing.Size(71, 23);
            txtFPIDZ.TabIndex = 15;
            txtFPIDZ.TextChanged += txtFPIDZ_TextChanged;
            // 
            // txtFNIDZ
            // 
            txtFNIDZ.Location = new System.Drawing.Point(674, 110);
            txtFNIDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNIDZ.Name = "txtFNIDZ";
            txtFNIDZ.Size = new System.Drawing.Size(71, 23);
            txtFNIDZ.TabIndex = 15;
            txtFNIDZ.TextChanged += txtFNIDZ_TextChanged;
            // 
            // label24
            // 
            label24.Location = new System.Drawing.Point(377, 201);
            label24.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(292, 28);
            label24.TabIndex = 12;
            label24.Text = "Fraction of Silica Produced as SA:";
            label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label25
            // 
            label25.Location = new System.Drawing.Point(8, 222);
            label25.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(286, 28);
            label25.TabIndex = 12;
            label25.Text = "Fraction of Phosphorus Produced as PO4:";
            label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label26
            // 
            label26.Location = new System.Drawing.Point(377, 107);
            label26.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(292, 28);
            label26.TabIndex = 12;
            label26.Text = "Fraction of Nitrogen Produced as NH4:";
            label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label27
            // 
            label27.Location = new System.Drawing.Point(8, 77);
            label27.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(286, 28);
            label27.TabIndex = 12;
            label27.Text = "Fraction of Carbon Produced as DOC:";
            label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFSPDZ
            // 
            txtFSPDZ.Location = new System.Drawing.Point(674, 177);
            txtFSPDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFSPDZ.Name = "txtFSPDZ";
            txtFSPDZ.Size = new System.Drawing.Size(71, 23);
            txtFSPDZ.TabIndex = 15;
            txtFSPDZ.TextChanged += txtFSPDZ_TextChanged;
            // 
            // txtFPDDZ
            // 
            txtFPDDZ.Location = new System.Drawing.Point(296, 198);
            txtFPDDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPDDZ.Name = "txtFPDDZ";
            txtFPDDZ.Size = new System.Drawing.Size(71, 23);
            txtFPDDZ.TabIndex = 15;
            txtFPDDZ.TextChanged += txtFPDDZ_TextChanged;
            // 
            // label33
            // 
            label33.Location = new System.Drawing.Point(377, 174);
            label33.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(292, 28);
            label33.TabIndex = 12;
            label33.Text = "Fraction of Silica Produced as SU:";
            label33.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFNDDZ
            // 
            txtFNDDZ.Location = new System.Drawing.Point(674, 82);
            txtFNDDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNDDZ.Name = "txtFNDDZ";
            txtFNDDZ.Size = new System.Drawing.Size(71, 23);
            txtFNDDZ.TabIndex = 15;
            txtFNDDZ.TextChanged += txtFNDDZ_TextChanged;
            // 
            // label34
            // 
            label34.Location = new System.Drawing.Point(8, 195);
            label34.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(286, 28);
            label34.TabIndex = 12;
            label34.Text = "Fraction of Phosphorus Produced as DOP:";
            label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label35
            // 
            label35.Location = new System.Drawing.Point(377, 79);
            label35.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(292, 28);
            label35.TabIndex = 12;
            label35.Text = "Fraction of Nitrogen Produced as DON:";
            label35.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFPRDZ
            // 
            txtFPRDZ.Location = new System.Drawing.Point(296, 144);
            txtFPRDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPRDZ.Name = "txtFPRDZ";
            txtFPRDZ.Size = new System.Drawing.Size(71, 23);
            txtFPRDZ.TabIndex = 15;
            txtFPRDZ.TextChanged += txtFPRDZ_TextChanged;
            // 
            // txtFNRDZ
            // 
            txtFNRDZ.Location = new System.Drawing.Point(674, 26);
            txtFNRDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNRDZ.Name = "txtFNRDZ";
            txtFNRDZ.Size = new System.Drawing.Size(71, 23);
            txtFNRDZ.TabIndex = 15;
            txtFNRDZ.TextChanged += txtFNRDZ_TextChanged;
            // 
            // label36
            // 
            label36.Location = new System.Drawing.Point(8, 141);
            label36.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(286, 28);
            label36.TabIndex = 12;
            label36.Text = "Fraction of Phosphorus Produced as RPOP:";
            label36.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label37
            // 
            label37.Location = new System.Drawing.Point(377, 23);
            label37.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(292, 28);
            label37.TabIndex = 12;
            label37.Text = "Fraction of Nitrogen Produced as RPON:";
            label37.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFPLDZ
            // 
            txtFPLDZ.Location = new System.Drawing.Point(296, 171);
            txtFPLDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFPLDZ.Name = "txtFPLDZ";
            txtFPLDZ.Size = new System.Drawing.Size(71, 23);
            txtFPLDZ.TabIndex = 15;
            txtFPLDZ.TextChanged += txtFPLDZ_TextChanged;
            // 
            // label38
            // 
            label38.Location = new System.Drawing.Point(8, 168);
            label38.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(286, 28);
            label38.TabIndex = 12;
            label38.Text = "Fraction of Phosphorus Produced as LPOP:";
            label38.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFNLDZ
            // 
            txtFNLDZ.Location = new System.Drawing.Point(674, 54);
            txtFNLDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFNLDZ.Name = "txtFNLDZ";
            txtFNLDZ.Size = new System.Drawing.Size(71, 23);
            txtFNLDZ.TabIndex = 15;
            txtFNLDZ.TextChanged += txtFNLDZ_TextChanged;
            // 
            // label39
            // 
            label39.Location = new System.Drawing.Point(377, 51);
            label39.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(292, 28);
            label39.TabIndex = 12;
            label39.Text = "Fraction of Nitrogen Produced as LPON:";
            label39.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFCDDZ
            // 
            txtFCDDZ.Location = new System.Drawing.Point(296, 80);
            txtFCDDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFCDDZ.Name = "txtFCDDZ";
            txtFCDDZ.Size = new System.Drawing.Size(71, 23);
            txtFCDDZ.TabIndex = 15;
            txtFCDDZ.TextChanged += txtFCDDZ_TextChanged;
            // 
            // label40
            // 
            label40.Location = new System.Drawing.Point(8, 23);
            label40.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label40.Name = "label40";
            label40.Size = new System.Drawing.Size(286, 28);
            label40.TabIndex = 12;
            label40.Text = "Fraction of Carbon Produced as RPOC:";
            label40.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFCRDZ
            // 
            txtFCRDZ.Location = new System.Drawing.Point(296, 26);
            txtFCRDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFCRDZ.Name = "txtFCRDZ";
            txtFCRDZ.Size = new System.Drawing.Size(71, 23);
            txtFCRDZ.TabIndex = 15;
            txtFCRDZ.TextChanged += txtFCRDZ_TextChanged;
            // 
            // label41
            // 
            label41.Location = new System.Drawing.Point(8, 51);
            label41.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label41.Name = "label41";
            label41.Size = new System.Drawing.Size(286, 28);
            label41.TabIndex = 12;
            label41.Text = "Fraction of Carbon Produced as LPOC:";
            label41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFCLDZ
            // 
            txtFCLDZ.Location = new System.Drawing.Point(296, 54);
            txtFCLDZ.Margin = new System.Windows.Forms.Padding(2);
            txtFCLDZ.Name = "txtFCLDZ";
            txtFCLDZ.Size = new System.Drawing.Size(71, 23);
            txtFCLDZ.TabIndex = 15;
            txtFCLDZ.TextChanged += txtFCLDZ_TextChanged;
            // 
            // tabDaughterProducts
            // 
            tabDaughterProducts.Controls.Add(grbDPConfig);
            tabDaughterProducts.Location = new System.Drawing.Point(4, 24);
            tabDaughterProducts.Name = "tabDaughterProducts";
            tabDaughterProducts.Size = new System.Drawing.Size(882, 424);
            tabDaughterProducts.TabIndex = 6;
            tabDaughterProducts.Text = "Daughter Products";
            tabDaughterProducts.UseVisualStyleBackColor = true;
            // 
            // grbDPConfig
            // 
            grbDPConfig.Controls.Add(panel3);
            grbDPConfig.Location = new System.Drawing.Point(13, 15);
            grbDPConfig.Name = "grbDPConfig";
            grbDPConfig.Padding = new System.Windows.Forms.Padding(10);
            grbDPConfig.Size = new System.Drawing.Size(854, 353);
            grbDPConfig.TabIndex = 1;
            grbDPConfig.TabStop = false;
            grbDPConfig.Text = "Daughter Product Configuration";
            // 
            // panel3
            // 
            panel3.Controls.Add(groupBox13);
            panel3.Controls.Add(btnAddDP);
            panel3.Controls.Add(btnDeleteDP);
            panel3.Controls.Add(cmbDaughterProduct);
            panel3.Controls.Add(label118);
            panel3.Controls.Add(label109);
            panel3.Controls.Add(txtDaughterProductName);
            panel3.Dock = System.Windows.Forms.DockStyle.Top;
            panel3.Location = new System.Drawing.Point(10, 26);
            panel3.Margin = new System.Windows.Forms.Padding(2);
            panel3.Name = "panel3";
            panel3.Padding = new System.Windows.Forms.Padding(6);
            panel3.Size = new System.Drawing.Size(834, 367);
            panel3.TabIndex = 0;
            // 
            // groupBox13
            // 
            groupBox13.Controls.Add(txtDPStoichiometry);
            groupBox13.Controls.Add(txtDPParticulateFraction);
            groupBox13.Controls.Add(label125);
            groupBox13.Controls.Add(txtDPMetabolismFactor);
            groupBox13.Controls.Add(label126);
            groupBox13.Controls.Add(label127);
            groupBox13.Controls.Add(cmbDPParticulatePhaseLinkage);
            groupBox13.Controls.Add(label128);
            groupBox13.Controls.Add(cmbDPDissolvePhaseLinkage);
            groupBox13.Controls.Add(label129);
            groupBox13.Location = new System.Drawing.Point(119, 84);
            groupBox13.Name = "groupBox13";
            groupBox13.Size = new System.Drawing.Size(610, 235);
            groupBox13.TabIndex = 25;
            groupBox13.TabStop = false;
            groupBox13.Text = "Daughter Product Settings";
            // 
            // txtDPStoichiometry
            // 
            txtDPStoichiometry.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtDPStoichiometry.Location = new System.Drawing.Point(432, 131);
            txtDPStoichiometry.Margin = new System.Windows.Forms.Padding(6);
            txtDPStoichiometry.Name = "txtDPStoichiometry";
            txtDPStoichiometry.Size = new System.Drawing.Size(87, 23);
            txtDPStoichiometry.TabIndex = 12;
            txtDPStoichiometry.Text = "1";
            // 
            // txtDPParticulateFraction
            // 
            txtDPParticulateFraction.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtDPParticulateFraction.Location = new System.Drawing.Point(432, 166);
            txtDPParticulateFraction.Margin = new System.Windows.Forms.Padding(6);
            txtDPParticulateFraction.Name = "txtDPParticulateFraction";
            txtDPParticulateFraction.Size = new System.Drawing.Size(87, 23);
            txtDPParticulateFraction.TabIndex = 12;
            txtDPParticulateFraction.Text = "1";
            // 
            // label125
            // 
            label125.Location = new System.Drawing.Point(49, 194);
            label125.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label125.Name = "label125";
            label125.Size = new System.Drawing.Size(379, 21);
            label125.TabIndex = 19;
            label125.Text = "Metabolism Adjustment Factor (-):";
            label125.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDPMetabolismFactor
            // 
            txtDPMetabolismFactor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtDPMetabolismFactor.Location = new System.Drawing.Point(432, 194);
            txtDPMetabolismFactor.Margin = new System.Windows.Forms.Padding(6);
            txtDPMetabolismFactor.Name = "txtDPMetabolismFactor";
            txtDPMetabolismFactor.Size = new System.Drawing.Size(87, 23);
            txtDPMetabolismFactor.TabIndex = 12;
            txtDPMetabolismFactor.Text = "1";
            // 
            // label126
            // 
            label126.Location = new System.Drawing.Point(26, 163);
            label126.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label126.Name = "label126";
            label126.Size = new System.Drawing.Size(402, 21);
            label126.TabIndex = 17;
            label126.Text = "Fraction of Tranformation Product that is Particulate (-):";
            label126.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label127
            // 
            label127.Location = new System.Drawing.Point(5, 131);
            label127.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label127.Name = "label127";
            label127.Size = new System.Drawing.Size(423, 21);
            label127.TabIndex = 15;
            label127.Text = "Stoichiometric Ratio for Daughter Product Generation  (g DP/g C):";
            label127.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDPParticulatePhaseLinkage
            // 
            cmbDPParticulatePhaseLinkage.FormattingEnabled = true;
            cmbDPParticulatePhaseLinkage.Location = new System.Drawing.Point(346, 89);
            cmbDPParticulatePhaseLinkage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cmbDPParticulatePhaseLinkage.Name = "cmbDPParticulatePhaseLinkage";
            cmbDPParticulatePhaseLinkage.Size = new System.Drawing.Size(173, 23);
            cmbDPParticulatePhaseLinkage.TabIndex = 10;
            // 
            // label128
            // 
            label128.Location = new System.Drawing.Point(133, 90);
            label128.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label128.Name = "label128";
            label128.Size = new System.Drawing.Size(209, 21);
            label128.TabIndex = 11;
            label128.Text = "Particulate Phase Linkage:";
            label128.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDPDissolvePhaseLinkage
            // 
            cmbDPDissolvePhaseLinkage.FormattingEnabled = true;
            cmbDPDissolvePhaseLinkage.Location = new System.Drawing.Point(346, 58);
            cmbDPDissolvePhaseLinkage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cmbDPDissolvePhaseLinkage.Name = "cmbDPDissolvePhaseLinkage";
            cmbDPDissolvePhaseLinkage.Size = new System.Drawing.Size(173, 23);
            cmbDPDissolvePhaseLinkage.TabIndex = 8;
            // 
            // label129
            // 
            label129.Location = new System.Drawing.Point(133, 59);
            label129.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label129.Name = "label129";
            label129.Size = new System.Drawing.Size(209, 21);
            label129.TabIndex = 9;
            label129.Text = "Dissolved Phase Linkage:";
            label129.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAddDP
            // 
            btnAddDP.Location = new System.Drawing.Point(518, 18);
            btnAddDP.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            btnAddDP.Name = "btnAddDP";
            btnAddDP.Size = new System.Drawing.Size(79, 25);
            btnAddDP.TabIndex = 22;
            btnAddDP.Text = "Add New";
            btnAddDP.UseVisualStyleBackColor = true;
            btnAddDP.Click += btnAddDP_Click;
            // 
            // btnDeleteDP
            // 
            btnDeleteDP.Location = new System.Drawing.Point(518, 54);
            btnDeleteDP.Margin = new System.Windows.Forms.Padding(6);
            btnDeleteDP.Name = "btnDeleteDP";
            btnDeleteDP.Size = new System.Drawing.Size(79, 25);
            btnDeleteDP.TabIndex = 21;
            btnDeleteDP.Text = "Delete";
            btnDeleteDP.UseVisualStyleBackColor = true;
            btnDeleteDP.Click += btnDeleteDP_Click;
            // 
            // cmbDaughterProduct
            // 
            cmbDaughterProduct.FormattingEnabled = true;
            cmbDaughterProduct.Items.AddRange(new object[] { "None", "GSM - WC" });
            cmbDaughterProduct.Location = new System.Drawing.Point(270, 55);
            cmbDaughterProduct.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            cmbDaughterProduct.Name = "cmbDaughterProduct";
            cmbDaughterProduct.Size = new System.Drawing.Size(238, 23);
            cmbDaughterProduct.TabIndex = 6;
            cmbDaughterProduct.SelectedValueChanged += cmbDaughterProduct_SelectedIndexChanged;
            // 
            // label118
            // 
            label118.Location = new System.Drawing.Point(168, 20);
            label118.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label118.Name = "label118";
            label118.Size = new System.Drawing.Size(101, 21);
            label118.TabIndex = 7;
            label118.Text = "Name:";
            label118.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label109
            // 
            label109.Location = new System.Drawing.Point(119, 56);
            label109.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label109.Name = "label109";
            label109.Size = new System.Drawing.Size(150, 21);
            label109.TabIndex = 7;
            label109.Text = "Daughter Product:";
            label109.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDaughterProductName
            // 
            txtDaughterProductName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtDaughterProductName.Location = new System.Drawing.Point(270, 19);
            txtDaughterProductName.Margin = new System.Windows.Forms.Padding(6);
            txtDaughterProductName.Name = "txtDaughterProductName";
            txtDaughterProductName.Size = new System.Drawing.Size(238, 23);
            txtDaughterProductName.TabIndex = 12;
            // 
            // label116
            // 
            label116.Location = new System.Drawing.Point(161, 21);
            label116.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label116.Name = "label116";
            label116.Size = new System.Drawing.Size(111, 23);
            label116.TabIndex = 21;
            label116.Text = "Name:";
            label116.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNameDP
            // 
            txtNameDP.Location = new System.Drawing.Point(281, 21);
            txtNameDP.Margin = new System.Windows.Forms.Padding(2);
            txtNameDP.Name = "txtNameDP";
            txtNameDP.Size = new System.Drawing.Size(238, 23);
            txtNameDP.TabIndex = 22;
            // 
            // label114
            // 
            label114.Location = new System.Drawing.Point(49, 194);
            label114.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label114.Name = "label114";
            label114.Size = new System.Drawing.Size(379, 21);
            label114.TabIndex = 19;
            label114.Text = "Metabolism Adjustment Factor (-):";
            label114.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMAdjustFactor
            // 
            txtMAdjustFactor.Location = new System.Drawing.Point(432, 193);
            txtMAdjustFactor.Margin = new System.Windows.Forms.Padding(2);
            txtMAdjustFactor.Name = "txtMAdjustFactor";
            txtMAdjustFactor.Size = new System.Drawing.Size(87, 23);
            txtMAdjustFactor.TabIndex = 20;
            // 
            // label113
            // 
            label113.Location = new System.Drawing.Point(26, 163);
            label113.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label113.Name = "label113";
            label113.Size = new System.Drawing.Size(402, 21);
            label113.TabIndex = 17;
            label113.Text = "Fraction of Tranformation Product that is Particulate (-):";
            label113.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtParticulateFraction
            // 
            txtParticulateFraction.Location = new System.Drawing.Point(432, 162);
            txtParticulateFraction.Margin = new System.Windows.Forms.Padding(2);
            txtParticulateFraction.Name = "txtParticulateFraction";
            txtParticulateFraction.Size = new System.Drawing.Size(87, 23);
            txtParticulateFraction.TabIndex = 18;
            // 
            // label112
            // 
            label112.Location = new System.Drawing.Point(5, 131);
            label112.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label112.Name = "label112";
            label112.Size = new System.Drawing.Size(423, 21);
            label112.TabIndex = 15;
            label112.Text = "Stoichiometric Ratio for Daughter Product Generation  (g DP/g C):";
            label112.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStoich
            // 
            txtStoich.Location = new System.Drawing.Point(432, 130);
            txtStoich.Margin = new System.Windows.Forms.Padding(2);
            txtStoich.Name = "txtStoich";
            txtStoich.Size = new System.Drawing.Size(87, 23);
            txtStoich.TabIndex = 16;
            // 
            // cmbParticulate
            // 
            cmbParticulate.FormattingEnabled = true;
            cmbParticulate.Location = new System.Drawing.Point(346, 89);
            cmbParticulate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cmbParticulate.Name = "cmbParticulate";
            cmbParticulate.Size = new System.Drawing.Size(173, 23);
            cmbParticulate.TabIndex = 10;
            // 
            // label111
            // 
            label111.Location = new System.Drawing.Point(133, 90);
            label111.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label111.Name = "label111";
            label111.Size = new System.Drawing.Size(209, 21);
            label111.TabIndex = 11;
            label111.Text = "Particulate Phase Linkage:";
            label111.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDissolved
            // 
            cmbDissolved.FormattingEnabled = true;
            cmbDissolved.Location = new System.Drawing.Point(346, 58);
            cmbDissolved.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cmbDissolved.Name = "cmbDissolved";
            cmbDissolved.Size = new System.Drawing.Size(173, 23);
            cmbDissolved.TabIndex = 8;
            // 
            // label110
            // 
            label110.Location = new System.Drawing.Point(133, 59);
            label110.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label110.Name = "label110";
            label110.Size = new System.Drawing.Size(209, 21);
            label110.TabIndex = 9;
            label110.Text = "Dissolved Phase Linkage:";
            label110.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // errorProviderZpl
            // 
            errorProviderZpl.ContainerControl = this;
            // 
            // frmZooplanktonGroup
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(898, 571);
            Controls.Add(tabControlZooplanton);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Margin = new System.Windows.Forms.Padding(2);
            Name = "frmZooplanktonGroup";
            Text = "Zooplankton Group";
            panel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudZooIndex).EndInit();
            tabRespiration.ResumeLayout(false);
            groupBox10.ResumeLayout(false);
            groupBox10.PerformLayout();
            groupBox11.ResumeLayout(false);
            groupBox11.PerformLayout();
            groupBox9.ResumeLayout(false);
            groupBox9.PerformLayout();
            tabGrazing.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            tabGeneral.ResumeLayout(false);
            groupBox14.ResumeLayout(false);
            groupBox14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)updownKineticZoneNum).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabControlZooplanton.ResumeLayout(false);
            tabPedation.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox12.ResumeLayout(false);
            groupBox12.PerformLayout();
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            tabDeath.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            groupBox6.PerformLayout();
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            tabDaughterProducts.ResumeLayout(false);
            grbDPConfig.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            groupBox13.ResumeLayout(false);
            groupBox13.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProviderZpl).EndInit();
            ResumeLayout(false);
        }
    }
}
