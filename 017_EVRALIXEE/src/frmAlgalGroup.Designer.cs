using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmAlgalGroup : frmBase
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnLoadDefaultValues = new System.Windows.Forms.Button();
            this.btnCopyNew = new System.Windows.Forms.Button();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.btnRemoveBiota = new System.Windows.Forms.Button();
            this.txtAlgaeCount = new System.Windows.Forms.TextBox();
            this.label78 = new System.Windows.Forms.Label();
            this.nudAlgaeIndex = new System.Windows.Forms.NumericUpDown();
            this.cbxAlgae = new System.Windows.Forms.ComboBox();
            this.label79 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblBiotaType = new System.Windows.Forms.Label();
            this.cbxBiotaType = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControlBiota = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.label77 = new System.Windows.Forms.Label();
            this.txtCODDecay = new System.Windows.Forms.TextBox();
            this.label80 = new System.Windows.Forms.Label();
            this.updownKineticZoneNum = new System.Windows.Forms.NumericUpDown();
            this.btnKineticAlgalModify = new System.Windows.Forms.Button();
            this.txtKineticNumZones = new System.Windows.Forms.TextBox();
            this.btnKineticZoneSettingModify = new System.Windows.Forms.Button();
            this.label81 = new System.Windows.Forms.Label();
            this.chkKineticAlgal = new System.Windows.Forms.CheckBox();
            this.chkKineticZoneSetting = new System.Windows.Forms.CheckBox();
            this.cboKineticREaerationOpt = new System.Windows.Forms.ComboBox();
            this.label82 = new System.Windows.Forms.Label();
            this.label83 = new System.Windows.Forms.Label();
            this.btnBioZones = new System.Windows.Forms.Button();
            this.txtKineticREserationConst = new System.Windows.Forms.TextBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.chkDaughterProduct = new System.Windows.Forms.CheckBox();
            this.txtBmin = new System.Windows.Forms.TextBox();
            this.lblMinConc = new System.Windows.Forms.Label();
            this.chksilica_active = new System.Windows.Forms.CheckBox();
            this.chkSalTox = new System.Windows.Forms.CheckBox();
            this.chkMobility = new System.Windows.Forms.CheckBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.txtgDWgC = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.txtASCZ = new System.Windows.Forms.TextBox();
            this.txtCChlaR = new System.Windows.Forms.TextBox();
            this.txtAPCM = new System.Windows.Forms.TextBox();
            this.txtANCZ = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabGrowth = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtTMZG1 = new System.Windows.Forms.TextBox();
            this.txtKTGZ2 = new System.Windows.Forms.TextBox();
            this.txtKTGZ1 = new System.Windows.Forms.TextBox();
            this.txtTMZG2 = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.grbGrowthAlg = new System.Windows.Forms.GroupBox();
            this.pnlActinobacteria = new System.Windows.Forms.Panel();
            this.txtDOHalfSat = new System.Windows.Forms.TextBox();
            this.label123 = new System.Windows.Forms.Label();
            this.txtPOCHalfSat = new System.Windows.Forms.TextBox();
            this.label120 = new System.Windows.Forms.Label();
            this.cbxActinobacteria1 = new System.Windows.Forms.CheckBox();
            this.txtCTZ = new System.Windows.Forms.TextBox();
            this.txtGrowthRate = new System.Windows.Forms.TextBox();
            this.txtKHCZ = new System.Windows.Forms.TextBox();
            this.txtNHalfSat = new System.Windows.Forms.TextBox();
            this.txtNFixRelGrowth = new System.Windows.Forms.TextBox();
            this.txtGrowthO22_2_C = new System.Windows.Forms.TextBox();
            this.txtOptimalDepth = new System.Windows.Forms.TextBox();
            this.txtPHalfSat = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lblNFixRelGrowth = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.tabMetabolism = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtBMTotalSilica = new System.Windows.Forms.TextBox();
            this.txtBMTotalP = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtBMTotalN = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtFSAR = new System.Windows.Forms.TextBox();
            this.txtFPIR = new System.Windows.Forms.TextBox();
            this.txtFNIR = new System.Windows.Forms.TextBox();
            this.txtFSPR = new System.Windows.Forms.TextBox();
            this.txtFPDR = new System.Windows.Forms.TextBox();
            this.txtFNDR = new System.Windows.Forms.TextBox();
            this.txtFPRR = new System.Windows.Forms.TextBox();
            this.txtFNRR = new System.Windows.Forms.TextBox();
            this.txtFPLR = new System.Windows.Forms.TextBox();
            this.txtFNLR = new System.Windows.Forms.TextBox();
            this.label75 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.label60 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.label65 = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.txtRTBM = new System.Windows.Forms.TextBox();
            this.txtETOM = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.txtFCDR = new System.Windows.Forms.TextBox();
            this.txtKTB = new System.Windows.Forms.TextBox();
            this.label58 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.txtTRZB = new System.Windows.Forms.TextBox();
            this.txtBMRZ = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.tabPredation = new System.Windows.Forms.TabPage();
            this.grbPredationOptimalTemp = new System.Windows.Forms.GroupBox();
            this.txtTMZP1 = new System.Windows.Forms.TextBox();
            this.txtKTZP2 = new System.Windows.Forms.TextBox();
            this.txtKTZP1 = new System.Windows.Forms.TextBox();
            this.txtTMZP2 = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkWinter = new System.Windows.Forms.CheckBox();
            this.txtTRZP = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.txtPTotalPhosphorus = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.txtPTotalSilica = new System.Windows.Forms.TextBox();
            this.txtPTotalNitrogen = new System.Windows.Forms.TextBox();
            this.txtPTotalCarbon = new System.Windows.Forms.TextBox();
            this.txtFSAP = new System.Windows.Forms.TextBox();
            this.txtFPIP = new System.Windows.Forms.TextBox();
            this.txtFNIP = new System.Windows.Forms.TextBox();
            this.txtFSPP = new System.Windows.Forms.TextBox();
            this.txtFPDP = new System.Windows.Forms.TextBox();
            this.txtFNDP = new System.Windows.Forms.TextBox();
            this.txtFPRP = new System.Windows.Forms.TextBox();
            this.txtFNRP = new System.Windows.Forms.TextBox();
            this.txtFPLP = new System.Windows.Forms.TextBox();
            this.txtFNLP = new System.Windows.Forms.TextBox();
            this.txtFCDP = new System.Windows.Forms.TextBox();
            this.txtFCRP = new System.Windows.Forms.TextBox();
            this.txtFCLP = new System.Windows.Forms.TextBox();
            this.label71 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.lblAssimPOC = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabAttached = new System.Windows.Forms.TabPage();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.txtShading = new System.Windows.Forms.TextBox();
            this.label89 = new System.Windows.Forms.Label();
            this.txtThreshold = new System.Windows.Forms.TextBox();
            this.label90 = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.label85 = new System.Windows.Forms.Label();
            this.txtBase = new System.Windows.Forms.TextBox();
            this.label84 = new System.Windows.Forms.Label();
            this.txtStemDensity = new System.Windows.Forms.TextBox();
            this.label88 = new System.Windows.Forms.Label();
            this.txtStemDiameter = new System.Windows.Forms.TextBox();
            this.label87 = new System.Windows.Forms.Label();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.txtblocking_factor = new System.Windows.Forms.TextBox();
            this.label108 = new System.Windows.Forms.Label();
            this.txtDragCoeff = new System.Windows.Forms.TextBox();
            this.label86 = new System.Windows.Forms.Label();
            this.chklaminarflow = new System.Windows.Forms.CheckBox();
            this.chkHydroFeedback = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtBurial = new System.Windows.Forms.TextBox();
            this.label55 = new System.Windows.Forms.Label();
            this.txtBmax = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.txtPlantDensity = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtAONT = new System.Windows.Forms.TextBox();
            this.label92 = new System.Windows.Forms.Label();
            this.txtAOCR = new System.Windows.Forms.TextBox();
            this.label91 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.txt_E = new System.Windows.Forms.TextBox();
            this.lbl_E = new System.Windows.Forms.Label();
            this.txt_D = new System.Windows.Forms.TextBox();
            this.lbl_D = new System.Windows.Forms.Label();
            this.txt_C = new System.Windows.Forms.TextBox();
            this.lbl_C = new System.Windows.Forms.Label();
            this.txt_B = new System.Windows.Forms.TextBox();
            this.lbl_B = new System.Windows.Forms.Label();
            this.txt_A = new System.Windows.Forms.TextBox();
            this.lbl_A = new System.Windows.Forms.Label();
            this.txtVelocity_Half_Sat = new System.Windows.Forms.TextBox();
            this.lblVelocity_Half_Sat = new System.Windows.Forms.Label();
            this.txtVelocity_Min = new System.Windows.Forms.TextBox();
            this.lblVelocity_Min = new System.Windows.Forms.Label();
            this.cboVel_Limit = new System.Windows.Forms.ComboBox();
            this.label76 = new System.Windows.Forms.Label();
            this.tabDiagenesisLinkage = new System.Windows.Forms.TabPage();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.txtSDPOP = new System.Windows.Forms.TextBox();
            this.txtSDPOC1 = new System.Windows.Forms.TextBox();
            this.txtSDPOC = new System.Windows.Forms.TextBox();
            this.txtSDPON = new System.Windows.Forms.TextBox();
            this.txtSDPOP3 = new System.Windows.Forms.TextBox();
            this.txtSDPOC2 = new System.Windows.Forms.TextBox();
            this.txtSDPOP1 = new System.Windows.Forms.TextBox();
            this.txtSDPOC3 = new System.Windows.Forms.TextBox();
            this.txtSDPOP2 = new System.Windows.Forms.TextBox();
            this.txtSDPON3 = new System.Windows.Forms.TextBox();
            this.txtSDPON1 = new System.Windows.Forms.TextBox();
            this.txtSDPON2 = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.label66 = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.tabVerticalMigration = new System.Windows.Forms.TabPage();
            this.grbVisser = new System.Windows.Forms.GroupBox();
            this.txtminimum_depth = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.txtcell_increase_f1 = new System.Windows.Forms.TextBox();
            this.label104 = new System.Windows.Forms.Label();
            this.txtcell_increase_f2 = new System.Windows.Forms.TextBox();
            this.label107 = new System.Windows.Forms.Label();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.txtcell_increase_c1 = new System.Windows.Forms.TextBox();
            this.txtcell_increase_c2 = new System.Windows.Forms.TextBox();
            this.label103 = new System.Windows.Forms.Label();
            this.label106 = new System.Windows.Forms.Label();
            this.txtcell_light_min = new System.Windows.Forms.TextBox();
            this.label102 = new System.Windows.Forms.Label();
            this.txtcell_light_sat = new System.Windows.Forms.TextBox();
            this.label105 = new System.Windows.Forms.Label();
            this.label96 = new System.Windows.Forms.Label();
            this.txtcell_density_max = new System.Windows.Forms.TextBox();
            this.label95 = new System.Windows.Forms.Label();
            this.label98 = new System.Windows.Forms.Label();
            this.label101 = new System.Windows.Forms.Label();
            this.txtcell_density_init = new System.Windows.Forms.TextBox();
            this.txtcell_density_min = new System.Windows.Forms.TextBox();
            this.txtcell_to_colony_ratio = new System.Windows.Forms.TextBox();
            this.txtcell_drag_coefficient = new System.Windows.Forms.TextBox();
            this.label100 = new System.Windows.Forms.Label();
            this.txtcell_radius = new System.Windows.Forms.TextBox();
            this.label99 = new System.Windows.Forms.Label();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.cmbBedLinkage = new System.Windows.Forms.ComboBox();
            this.label117 = new System.Windows.Forms.Label();
            this.grbAmplitude = new System.Windows.Forms.GroupBox();
            this.chkLightEffect = new System.Windows.Forms.CheckBox();
            this.label94 = new System.Windows.Forms.Label();
            this.txtphase_shift = new System.Windows.Forms.TextBox();
            this.label93 = new System.Windows.Forms.Label();
            this.txtamplitude = new System.Windows.Forms.TextBox();
            this.cbxvariable_settling = new System.Windows.Forms.ComboBox();
            this.label97 = new System.Windows.Forms.Label();
            this.grbConstantVel = new System.Windows.Forms.GroupBox();
            this.txtSettling = new System.Windows.Forms.TextBox();
            this.lblConstantVel = new System.Windows.Forms.Label();
            this.tabDaughterProducts = new System.Windows.Forms.TabPage();
            this.grbDPConfig = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtDPStoichiometry = new System.Windows.Forms.TextBox();
            this.txtDPParticulateFraction = new System.Windows.Forms.TextBox();
            this.label125 = new System.Windows.Forms.Label();
            this.txtDPMetabolismFactor = new System.Windows.Forms.TextBox();
            this.label126 = new System.Windows.Forms.Label();
            this.label127 = new System.Windows.Forms.Label();
            this.cmbDPParticulatePhaseLinkage = new System.Windows.Forms.ComboBox();
            this.label128 = new System.Windows.Forms.Label();
            this.cmbDPDissolvePhaseLinkage = new System.Windows.Forms.ComboBox();
            this.label129 = new System.Windows.Forms.Label();
            this.btnAddDP = new System.Windows.Forms.Button();
            this.btnDeleteDP = new System.Windows.Forms.Button();
            this.cmbDaughterProduct = new System.Windows.Forms.ComboBox();
            this.label118 = new System.Windows.Forms.Label();
            this.label109 = new System.Windows.Forms.Label();
            this.txtDaughterProductName = new System.Windows.Forms.TextBox();
            this.grbDPSetting = new System.Windows.Forms.GroupBox();
            this.label116 = new System.Windows.Forms.Label();
            this.txtNameDP = new System.Windows.Forms.TextBox();
            this.label114 = new System.Windows.Forms.Label();
            this.txtMAdjustFactor = new System.Windows.Forms.TextBox();
            this.label113 = new System.Windows.Forms.Label();
            this.txtParticulateFraction = new System.Windows.Forms.TextBox();
            this.label112 = new System.Windows.Forms.Label();
            this.txtStoich = new System.Windows.Forms.TextBox();
            this.cmbParticulate = new System.Windows.Forms.ComboBox();
            this.label111 = new System.Windows.Forms.Label();
            this.cmbDissolved = new System.Windows.Forms.ComboBox();
            this.label110 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlgaeIndex)).BeginInit();
            this.panel2.SuspendLayout();
            this.tabControlBiota.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.groupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updownKineticZoneNum)).BeginInit();
            this.groupBox12.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.tabGrowth.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.grbGrowthAlg.SuspendLayout();
            this.pnlActinobacteria.SuspendLayout();
            this.tabMetabolism.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.tabPredation.SuspendLayout();
            this.grbPredationOptimalTemp.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.tabAttached.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabDiagenesisLinkage.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.tabVerticalMigration.SuspendLayout();
            this.grbVisser.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.grbAmplitude.SuspendLayout();
            this.grbConstantVel.SuspendLayout();
            this.tabDaughterProducts.SuspendLayout();
            this.grbDPConfig.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnLoadDefaultValues);
            this.panel1.Controls.Add(this.btnCopyNew);
            this.panel1.Controls.Add(this.btnAddNew);
            this.panel1.Controls.Add(this.btnRemoveBiota);
            this.panel1.Controls.Add(this.txtAlgaeCount);
            this.panel1.Controls.Add(this.label78);
            this.panel1.Controls.Add(this.nudAlgaeIndex);
            this.panel1.Controls.Add(this.cbxAlgae);
            this.panel1.Controls.Add(this.label79);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblBiotaType);
            this.panel1.Controls.Add(this.cbxBiotaType);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(904, 84);
            this.panel1.TabIndex = 3;
            // 
            // btnLoadDefaultValues
            // 
            this.btnLoadDefaultValues.Location = new System.Drawing.Point(749, 46);
            this.btnLoadDefaultValues.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLoadDefaultValues.Name = "btnLoadDefaultValues";
            this.btnLoadDefaultValues.Size = new System.Drawing.Size(118, 25);
            this.btnLoadDefaultValues.TabIndex = 24;
            this.btnLoadDefaultValues.Text = "Reset to Default";
            this.toolTip1.SetToolTip(this.btnLoadDefaultValues, "Load the default values of the originally specified group");
            this.btnLoadDefaultValues.UseVisualStyleBackColor = true;
            this.btnLoadDefaultValues.Click += new System.EventHandler(this.btnLoadDefaultValues_Click);
            // 
            // btnCopyNew
            // 
            this.btnCopyNew.Location = new System.Drawing.Point(618, 46);
            this.btnCopyNew.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCopyNew.Name = "btnCopyNew";
            this.btnCopyNew.Size = new System.Drawing.Size(118, 25);
            this.btnCopyNew.TabIndex = 25;
            this.btnCopyNew.Text = "Duplicate";
            this.toolTip1.SetToolTip(this.btnCopyNew, "Create a copy of current biota group");
            this.btnCopyNew.UseVisualStyleBackColor = true;
            this.btnCopyNew.Click += new System.EventHandler(this.btnCopyNew_Click);
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(618, 17);
            this.btnAddNew.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(118, 25);
            this.btnAddNew.TabIndex = 22;
            this.btnAddNew.Text = "Add New";
            this.toolTip1.SetToolTip(this.btnAddNew, "Add a new biota group");
            this.btnAddNew.UseVisualStyleBackColor = true;
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // btnRemoveBiota
            // 
            this.btnRemoveBiota.Location = new System.Drawing.Point(749, 17);
            this.btnRemoveBiota.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnRemoveBiota.Name = "btnRemoveBiota";
            this.btnRemoveBiota.Size = new System.Drawing.Size(118, 25);
            this.btnRemoveBiota.TabIndex = 21;
            this.btnRemoveBiota.Text = "Delete";
            this.toolTip1.SetToolTip(this.btnRemoveBiota, "Delete current biota group");
            this.btnRemoveBiota.UseVisualStyleBackColor = true;
            this.btnRemoveBiota.Click += new System.EventHandler(this.btnRemoveBiota_Click);
            // 
            // txtAlgaeCount
            // 
            this.txtAlgaeCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAlgaeCount.Location = new System.Drawing.Point(532, 18);
            this.txtAlgaeCount.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.txtAlgaeCount.Name = "txtAlgaeCount";
            this.txtAlgaeCount.Size = new System.Drawing.Size(69, 23);
            this.txtAlgaeCount.TabIndex = 12;
            this.toolTip1.SetToolTip(this.txtAlgaeCount, "Maximum number of biota classes to use.");
            this.txtAlgaeCount.TextChanged += new System.EventHandler(this.txtAlgaeCount_TextChanged);
            this.txtAlgaeCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtAlgaeCount_KeyDown);
            this.txtAlgaeCount.Leave += new System.EventHandler(this.txtAlgaeCount_Leave);
            // 
            // label78
            // 
            this.label78.Location = new System.Drawing.Point(491, 18);
            this.label78.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(37, 23);
            this.label78.TabIndex = 11;
            this.label78.Text = "/ #";
            this.label78.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudAlgaeIndex
            // 
            this.nudAlgaeIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.nudAlgaeIndex.Location = new System.Drawing.Point(439, 18);
            this.nudAlgaeIndex.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.nudAlgaeIndex.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudAlgaeIndex.Name = "nudAlgaeIndex";
            this.nudAlgaeIndex.Size = new System.Drawing.Size(52, 23);
            this.nudAlgaeIndex.TabIndex = 10;
            this.nudAlgaeIndex.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAlgaeIndex.ValueChanged += new System.EventHandler(this.nudAlgaeIndex_ValueChanged);
            // 
            // cbxAlgae
            // 
            this.cbxAlgae.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxAlgae.FormattingEnabled = true;
            this.cbxAlgae.Location = new System.Drawing.Point(168, 18);
            this.cbxAlgae.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cbxAlgae.Name = "cbxAlgae";
            this.cbxAlgae.Size = new System.Drawing.Size(261, 23);
            this.cbxAlgae.TabIndex = 9;
            this.cbxAlgae.SelectedIndexChanged += new System.EventHandler(this.cbxAlgae_SelectedIndexChanged);
            // 
            // label79
            // 
            this.label79.Location = new System.Drawing.Point(45, 18);
            this.label79.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(119, 23);
            this.label79.TabIndex = 8;
            this.label79.Text = "Biota Class:";
            this.label79.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(168, 47);
            this.txtName.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(261, 23);
            this.txtName.TabIndex = 1;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(53, 47);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBiotaType
            // 
            this.lblBiotaType.Location = new System.Drawing.Point(429, 47);
            this.lblBiotaType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBiotaType.Name = "lblBiotaType";
            this.lblBiotaType.Size = new System.Drawing.Size(46, 23);
            this.lblBiotaType.TabIndex = 26;
            this.lblBiotaType.Text = "Type:";
            this.lblBiotaType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxBiotaType
            // 
            this.cbxBiotaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBiotaType.FormattingEnabled = true;
            this.cbxBiotaType.Location = new System.Drawing.Point(479, 47);
            this.cbxBiotaType.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxBiotaType.Name = "cbxBiotaType";
            this.cbxBiotaType.Size = new System.Drawing.Size(122, 23);
            this.cbxBiotaType.TabIndex = 27;
            this.toolTip1.SetToolTip(this.cbxBiotaType, "Type of the current biota group. It defines the group specific options and the de" +
        "fault parameters.");
            this.cbxBiotaType.SelectedIndexChanged += new System.EventHandler(this.cbxBiotaType_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 568);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(904, 40);
            this.panel2.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(650, 5);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(517, 5);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tabControlBiota
            // 
            this.tabControlBiota.Controls.Add(this.tabGeneral);
            this.tabControlBiota.Controls.Add(this.tabGrowth);
            this.tabControlBiota.Controls.Add(this.tabMetabolism);
            this.tabControlBiota.Controls.Add(this.tabPredation);
            this.tabControlBiota.Controls.Add(this.tabAttached);
            this.tabControlBiota.Controls.Add(this.tabDiagenesisLinkage);
            this.tabControlBiota.Controls.Add(this.tabVerticalMigration);
            this.tabControlBiota.Controls.Add(this.tabDaughterProducts);
            this.tabControlBiota.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlBiota.Location = new System.Drawing.Point(4, 88);
            this.tabControlBiota.Margin = new System.Windows.Forms.Padding(2);
            this.tabControlBiota.Name = "tabControlBiota";
            this.tabControlBiota.SelectedIndex = 0;
            this.tabControlBiota.Size = new System.Drawing.Size(904, 480);
            this.tabControlBiota.TabIndex = 5;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.groupBox14);
            this.tabGeneral.Controls.Add(this.groupBox12);
            this.tabGeneral.Controls.Add(this.groupBox11);
            this.tabGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabGeneral.Margin = new System.Windows.Forms.Padding(2);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(2);
            this.tabGeneral.Size = new System.Drawing.Size(896, 452);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.label77);
            this.groupBox14.Controls.Add(this.txtCODDecay);
            this.groupBox14.Controls.Add(this.label80);
            this.groupBox14.Controls.Add(this.updownKineticZoneNum);
            this.groupBox14.Controls.Add(this.btnKineticAlgalModify);
            this.groupBox14.Controls.Add(this.txtKineticNumZones);
            this.groupBox14.Controls.Add(this.btnKineticZoneSettingModify);
            this.groupBox14.Controls.Add(this.label81);
            this.groupBox14.Controls.Add(this.chkKineticAlgal);
            this.groupBox14.Controls.Add(this.chkKineticZoneSetting);
            this.groupBox14.Controls.Add(this.cboKineticREaerationOpt);
            this.groupBox14.Controls.Add(this.label82);
            this.groupBox14.Controls.Add(this.label83);
            this.groupBox14.Controls.Add(this.btnBioZones);
            this.groupBox14.Controls.Add(this.txtKineticREserationConst);
            this.groupBox14.Location = new System.Drawing.Point(146, 310);
            this.groupBox14.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.groupBox14.Size = new System.Drawing.Size(582, 62);
            this.groupBox14.TabIndex = 4;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Zonal Parameters";
            // 
            // label77
            // 
            this.label77.AutoSize = true;
            this.label77.Location = new System.Drawing.Point(317, 268);
            this.label77.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(70, 15);
            this.label77.TabIndex = 2;
            this.label77.Text = "COD Decay:";
            // 
            // txtCODDecay
            // 
            this.txtCODDecay.Location = new System.Drawing.Point(419, 265);
            this.txtCODDecay.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.txtCODDecay.Name = "txtCODDecay";
            this.txtCODDecay.ReadOnly = true;
            this.txtCODDecay.Size = new System.Drawing.Size(67, 23);
            this.txtCODDecay.TabIndex = 7;
            // 
            // label80
            // 
            this.label80.Location = new System.Drawing.Point(19, 27);
            this.label80.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(238, 23);
            this.label80.TabIndex = 2;
            this.label80.Text = "Number of Zones:";
            this.label80.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // updownKineticZoneNum
            // 
            this.updownKineticZoneNum.Location = new System.Drawing.Point(640, 210);
            this.updownKineticZoneNum.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.updownKineticZoneNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updownKineticZoneNum.Name = "updownKineticZoneNum";
            this.updownKineticZoneNum.ReadOnly = true;
            this.updownKineticZoneNum.Size = new System.Drawing.Size(119, 23);
            this.updownKineticZoneNum.TabIndex = 5;
            this.updownKineticZoneNum.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.updownKineticZoneNum.Visible = false;
            // 
            // btnKineticAlgalModify
            // 
            this.btnKineticAlgalModify.Location = new System.Drawing.Point(372, 344);
            this.btnKineticAlgalModify.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnKineticAlgalModify.Name = "btnKineticAlgalModify";
            this.btnKineticAlgalModify.Size = new System.Drawing.Size(112, 33);
            this.btnKineticAlgalModify.TabIndex = 12;
            this.btnKineticAlgalModify.Text = "Modify";
            this.btnKineticAlgalModify.UseVisualStyleBackColor = true;
            // 
            // txtKineticNumZones
            // 
            this.txtKineticNumZones.Location = new System.Drawing.Point(257, 27);
            this.txtKineticNumZones.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.txtKineticNumZones.Name = "txtKineticNumZones";
            this.txtKineticNumZones.ReadOnly = true;
            this.txtKineticNumZones.Size = new System.Drawing.Size(87, 23);
            this.txtKineticNumZones.TabIndex = 3;
            // 
            // btnKineticZoneSettingModify
            // 
            this.btnKineticZoneSettingModify.Location = new System.Drawing.Point(372, 300);
            this.btnKineticZoneSettingModify.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnKineticZoneSettingModify.Name = "btnKineticZoneSettingModify";
            this.btnKineticZoneSettingModify.Size = new System.Drawing.Size(112, 33);
            this.btnKineticZoneSettingModify.TabIndex = 9;
            this.btnKineticZoneSettingModify.Text = "Modify";
            this.btnKineticZoneSettingModify.UseVisualStyleBackColor = true;
            // 
            // label81
            // 
            this.label81.AutoSize = true;
            this.label81.Location = new System.Drawing.Point(530, 215);
            this.label81.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(80, 15);
            this.label81.TabIndex = 2;
            this.label81.Text = "Current Zone:";
            this.label81.Visible = false;
            // 
            // chkKineticAlgal
            // 
            this.chkKineticAlgal.AutoSize = true;
            this.chkKineticAlgal.Location = new System.Drawing.Point(83, 348);
            this.chkKineticAlgal.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.chkKineticAlgal.Name = "chkKineticAlgal";
            this.chkKineticAlgal.Size = new System.Drawing.Size(183, 19);
            this.chkKineticAlgal.TabIndex = 11;
            this.chkKineticAlgal.Text = "Use Zones for Algal Dynamics";
            this.chkKineticAlgal.UseVisualStyleBackColor = true;
            // 
            // chkKineticZoneSetting
            // 
            this.chkKineticZoneSetting.AutoSize = true;
            this.chkKineticZoneSetting.Location = new System.Drawing.Point(83, 306);
            this.chkKineticZoneSetting.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.chkKineticZoneSetting.Name = "chkKineticZoneSetting";
            this.chkKineticZoneSetting.Size = new System.Drawing.Size(141, 19);
            this.chkKineticZoneSetting.TabIndex = 8;
            this.chkKineticZoneSetting.Text = "Use Zones for Settling";
            this.chkKineticZoneSetting.UseVisualStyleBackColor = true;
            // 
            // cboKineticREaerationOpt
            // 
            this.cboKineticREaerationOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboKineticREaerationOpt.FormattingEnabled = true;
            this.cboKineticREaerationOpt.Items.AddRange(new object[] {
            "Constant (WQKRO)",
            "Constant + Wind Generated",
            "O\'Connor-Dobbins (1958)",
            "Owens & Gibbs (1964)",
            "Owens & Gibbs (Modified)"});
            this.cboKineticREaerationOpt.Location = new System.Drawing.Point(227, 226);
            this.cboKineticREaerationOpt.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.cboKineticREaerationOpt.Name = "cboKineticREaerationOpt";
            this.cboKineticREaerationOpt.Size = new System.Drawing.Size(256, 23);
            this.cboKineticREaerationOpt.TabIndex = 4;
            // 
            // label82
            // 
            this.label82.AutoSize = true;
            this.label82.Location = new System.Drawing.Point(77, 231);
            this.label82.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(111, 15);
            this.label82.TabIndex = 2;
            this.label82.Text = "Reaeration Options:";
            // 
            // label83
            // 
            this.label83.AutoSize = true;
            this.label83.Location = new System.Drawing.Point(92, 268);
            this.label83.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(100, 15);
            this.label83.TabIndex = 2;
            this.label83.Text = "Reaeration Const:";
            // 
            // btnBioZones
            // 
            this.btnBioZones.Location = new System.Drawing.Point(371, 26);
            this.btnBioZones.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnBioZones.Name = "btnBioZones";
            this.btnBioZones.Size = new System.Drawing.Size(188, 25);
            this.btnBioZones.TabIndex = 1;
            this.btnBioZones.Text = "Edit";
            this.toolTip1.SetToolTip(this.btnBioZones, "Definition of Bio Zones Parameters");
            this.btnBioZones.UseVisualStyleBackColor = true;
            this.btnBioZones.Click += new System.EventHandler(this.btnBioZones_Click);
            // 
            // txtKineticREserationConst
            // 
            this.txtKineticREserationConst.Location = new System.Drawing.Point(227, 265);
            this.txtKineticREserationConst.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.txtKineticREserationConst.Name = "txtKineticREserationConst";
            this.txtKineticREserationConst.ReadOnly = true;
            this.txtKineticREserationConst.Size = new System.Drawing.Size(67, 23);
            this.txtKineticREserationConst.TabIndex = 6;
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.chkDaughterProduct);
            this.groupBox12.Controls.Add(this.txtBmin);
            this.groupBox12.Controls.Add(this.lblMinConc);
            this.groupBox12.Controls.Add(this.chksilica_active);
            this.groupBox12.Controls.Add(this.chkSalTox);
            this.groupBox12.Controls.Add(this.chkMobility);
            this.groupBox12.Location = new System.Drawing.Point(146, 9);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox12.Size = new System.Drawing.Size(582, 117);
            this.groupBox12.TabIndex = 0;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "General";
            // 
            // chkDaughterProduct
            // 
            this.chkDaughterProduct.Location = new System.Drawing.Point(24, 86);
            this.chkDaughterProduct.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chkDaughterProduct.Name = "chkDaughterProduct";
            this.chkDaughterProduct.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkDaughterProduct.Size = new System.Drawing.Size(537, 23);
            this.chkDaughterProduct.TabIndex = 15;
            this.chkDaughterProduct.Text = "Daughter Product Generation (e.g. Taste && Odor Compounds)";
            this.chkDaughterProduct.UseVisualStyleBackColor = true;
            this.chkDaughterProduct.CheckedChanged += new System.EventHandler(this.chkDaughterProduct_CheckedChanged);
            // 
            // txtBmin
            // 
            this.txtBmin.Location = new System.Drawing.Point(474, 55);
            this.txtBmin.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtBmin.Name = "txtBmin";
            this.txtBmin.Size = new System.Drawing.Size(87, 23);
            this.txtBmin.TabIndex = 14;
            this.toolTip1.SetToolTip(this.txtBmin, "Minimum allowable biomass.");
            // 
            // lblMinConc
            // 
            this.lblMinConc.Location = new System.Drawing.Point(184, 55);
            this.lblMinConc.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMinConc.Name = "lblMinConc";
            this.lblMinConc.Size = new System.Drawing.Size(285, 23);
            this.lblMinConc.TabIndex = 13;
            this.lblMinConc.Text = "Minimum Biomass Density (g C/m²):";
            this.lblMinConc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chksilica_active
            // 
            this.chksilica_active.Location = new System.Drawing.Point(24, 23);
            this.chksilica_active.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chksilica_active.Name = "chksilica_active";
            this.chksilica_active.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chksilica_active.Size = new System.Drawing.Size(154, 23);
            this.chksilica_active.TabIndex = 2;
            this.chksilica_active.Text = "Silica Active";
            this.chksilica_active.UseVisualStyleBackColor = true;
            this.chksilica_active.CheckedChanged += new System.EventHandler(this.chksilica_active_CheckedChanged);
            // 
            // chkSalTox
            // 
            this.chkSalTox.Location = new System.Drawing.Point(24, 55);
            this.chkSalTox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chkSalTox.Name = "chkSalTox";
            this.chkSalTox.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkSalTox.Size = new System.Drawing.Size(173, 23);
            this.chkSalTox.TabIndex = 2;
            this.chkSalTox.Text = "Salinity Toxicity";
            this.chkSalTox.UseVisualStyleBackColor = true;
            this.chkSalTox.CheckedChanged += new System.EventHandler(this.chkSalTox_CheckedChanged);
            // 
            // chkMobility
            // 
            this.chkMobility.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkMobility.Location = new System.Drawing.Point(374, 23);
            this.chkMobility.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chkMobility.Name = "chkMobility";
            this.chkMobility.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkMobility.Size = new System.Drawing.Size(187, 23);
            this.chkMobility.TabIndex = 2;
            this.chkMobility.Text = "Is Mobile";
            this.chkMobility.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkMobility.UseVisualStyleBackColor = true;
            this.chkMobility.CheckedChanged += new System.EventHandler(this.chkMobility_CheckedChanged);
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.txtgDWgC);
            this.groupBox11.Controls.Add(this.label27);
            this.groupBox11.Controls.Add(this.txtASCZ);
            this.groupBox11.Controls.Add(this.txtCChlaR);
            this.groupBox11.Controls.Add(this.txtAPCM);
            this.groupBox11.Controls.Add(this.txtANCZ);
            this.groupBox11.Controls.Add(this.label14);
            this.groupBox11.Controls.Add(this.label4);
            this.groupBox11.Controls.Add(this.label3);
            this.groupBox11.Controls.Add(this.label2);
            this.groupBox11.Location = new System.Drawing.Point(146, 136);
            this.groupBox11.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox11.Size = new System.Drawing.Size(582, 166);
            this.groupBox11.TabIndex = 0;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Stoichiometry";
            // 
            // txtgDWgC
            // 
            this.txtgDWgC.Location = new System.Drawing.Point(471, 130);
            this.txtgDWgC.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtgDWgC.Name = "txtgDWgC";
            this.txtgDWgC.Size = new System.Drawing.Size(87, 23);
            this.txtgDWgC.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtgDWgC, "P:C ratio is not group specific (see main WQ form).  Use this factor to modify t" +
        "he global APC.");
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(154, 127);
            this.label27.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(313, 29);
            this.label27.TabIndex = 5;
            this.label27.Text = "Biomass Dry Weight Ratio (gDW/gC):";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtASCZ
            // 
            this.txtASCZ.Location = new System.Drawing.Point(471, 75);
            this.txtASCZ.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtASCZ.Name = "txtASCZ";
            this.txtASCZ.Size = new System.Drawing.Size(87, 23);
            this.txtASCZ.TabIndex = 1;
            // 
            // txtCChlaR
            // 
            this.txtCChlaR.Location = new System.Drawing.Point(471, 20);
            this.txtCChlaR.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtCChlaR.Name = "txtCChlaR";
            this.txtCChlaR.Size = new System.Drawing.Size(87, 23);
            this.txtCChlaR.TabIndex = 4;
            // 
            // txtAPCM
            // 
            this.txtAPCM.Location = new System.Drawing.Point(471, 103);
            this.txtAPCM.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtAPCM.Name = "txtAPCM";
            this.txtAPCM.Size = new System.Drawing.Size(87, 23);
            this.txtAPCM.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtAPCM, "P:C ratio is not group specific (see main WQ form).  Use this factor to modify t" +
        "he global APC.");
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
        }
    }
}
