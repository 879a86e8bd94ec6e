namespace EVRALIX.EE
{
    public partial class frmWQRPEM : frmBase
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            toolTipRPEM = new System.Windows.Forms.ToolTip(components);
            txtChooseFile = new System.Windows.Forms.TextBox();
            txtFRPRRPG3 = new System.Windows.Forms.TextBox();
            txtFRPRRPG2 = new System.Windows.Forms.TextBox();
            txtFRPRRPG1 = new System.Windows.Forms.TextBox();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage8 = new System.Windows.Forms.TabPage();
            groupBox38 = new System.Windows.Forms.GroupBox();
            textBox87 = new System.Windows.Forms.TextBox();
            txtFNLrpsTotal = new System.Windows.Forms.TextBox();
            txtFPLrpsTotal = new System.Windows.Forms.TextBox();
            txtFNILrps = new System.Windows.Forms.TextBox();
            txtFCLrpsTotal = new System.Windows.Forms.TextBox();
            txtFNDLrps = new System.Windows.Forms.TextBox();
            txtFPILrps = new System.Windows.Forms.TextBox();
            txtFNRLrps = new System.Windows.Forms.TextBox();
            txtFNLLrps = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            label79 = new System.Windows.Forms.Label();
            txtFPDLrps = new System.Windows.Forms.TextBox();
            label151 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label84 = new System.Windows.Forms.Label();
            txtFPRLrps = new System.Windows.Forms.TextBox();
            label86 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label88 = new System.Windows.Forms.Label();
            txtFPLLrps = new System.Windows.Forms.TextBox();
            txtFCDLrps = new System.Windows.Forms.TextBox();
            label140 = new System.Windows.Forms.Label();
            label30 = new System.Windows.Forms.Label();
            label149 = new System.Windows.Forms.Label();
            txtFCLLrps = new System.Windows.Forms.TextBox();
            label142 = new System.Windows.Forms.Label();
            txtFCRLrps = new System.Windows.Forms.TextBox();
            label144 = new System.Windows.Forms.Label();
            label145 = new System.Windows.Forms.Label();
            groupBox26 = new System.Windows.Forms.GroupBox();
            textBox1 = new System.Windows.Forms.TextBox();
            txtFCrpsTotalCarbon = new System.Windows.Forms.TextBox();
            txtFNrpsTotal = new System.Windows.Forms.TextBox();
            txtFPrpsTotal = new System.Windows.Forms.TextBox();
            txtFCDrps = new System.Windows.Forms.TextBox();
            txtFNIrps = new System.Windows.Forms.TextBox();
            txtFCRrps = new System.Windows.Forms.TextBox();
            txtFCLrps = new System.Windows.Forms.TextBox();
            txtFNDrps = new System.Windows.Forms.TextBox();
            txtFPIrps = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            txtFPDrps = new System.Windows.Forms.TextBox();
            txtFNRrps = new System.Windows.Forms.TextBox();
            txtFNLrps = new System.Windows.Forms.TextBox();
            lblAssimPOC = new System.Windows.Forms.Label();
            label22 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            label82 = new System.Windows.Forms.Label();
            txtFPRrps = new System.Windows.Forms.TextBox();
            label150 = new System.Windows.Forms.Label();
            txtFPLrps = new System.Windows.Forms.TextBox();
            label147 = new System.Windows.Forms.Label();
            label85 = new System.Windows.Forms.Label();
            label146 = new System.Windows.Forms.Label();
            label141 = new System.Windows.Forms.Label();
            label143 = new System.Windows.Forms.Label();
            label91 = new System.Windows.Forms.Label();
            label148 = new System.Windows.Forms.Label();
            label92 = new System.Windows.Forms.Label();
            tabPage9 = new System.Windows.Forms.TabPage();
            groupBox27 = new System.Windows.Forms.GroupBox();
            textBox2 = new System.Windows.Forms.TextBox();
            txtFNLrprTotal = new System.Windows.Forms.TextBox();
            txtFPLrprTotal = new System.Windows.Forms.TextBox();
            txtFNILrpr = new System.Windows.Forms.TextBox();
            txtFCLrprTotal = new System.Windows.Forms.TextBox();
            txtFNDLrpr = new System.Windows.Forms.TextBox();
            txtFPILrpr = new System.Windows.Forms.TextBox();
            txtFNRLrpr = new System.Windows.Forms.TextBox();
            txtFNLLrpr = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            txtFPDLrpr = new System.Windows.Forms.TextBox();
            label12 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            txtFPRLrpr = new System.Windows.Forms.TextBox();
            label28 = new System.Windows.Forms.Label();
            label57 = new System.Windows.Forms.Label();
            label58 = new System.Windows.Forms.Label();
            txtFPLLrpr = new System.Windows.Forms.TextBox();
            txtFCDLrpr = new System.Windows.Forms.TextBox();
            label59 = new System.Windows.Forms.Label();
            label60 = new System.Windows.Forms.Label();
            label61 = new System.Windows.Forms.Label();
            txtFCLLrpr = new System.Windows.Forms.TextBox();
            label64 = new System.Windows.Forms.Label();
            txtFCRLrpr = new System.Windows.Forms.TextBox();
            label70 = new System.Windows.Forms.Label();
            label71 = new System.Windows.Forms.Label();
            groupBox28 = new System.Windows.Forms.GroupBox();
            textBox34 = new System.Windows.Forms.TextBox();
            txtFCrprTotal = new System.Windows.Forms.TextBox();
            txtFNrprTotal = new System.Windows.Forms.TextBox();
            txtFPrprTotal = new System.Windows.Forms.TextBox();
            txtFCDrpr = new System.Windows.Forms.TextBox();
            txtFNIrpr = new System.Windows.Forms.TextBox();
            txtFCRrpr = new System.Windows.Forms.TextBox();
            txtFCLrpr = new System.Windows.Forms.TextBox();
            txtFNDrpr = new System.Windows.Forms.TextBox();
            txtFPIrpr = new System.Windows.Forms.TextBox();
            label77 = new System.Windows.Forms.Label();
            txtFPDrpr = new System.Windows.Forms.TextBox();
            txtFNRrpr = new System.Windows.Forms.TextBox();
            txtFNLrpr = new System.Windows.Forms.TextBox();
            label78 = new System.Windows.Forms.Label();
            label132 = new System.Windows.Forms.Label();
            label133 = new System.Windows.Forms.Label();
            label134 = new System.Windows.Forms.Label();
            txtFPRrpr = new System.Windows.Forms.TextBox();
            label135 = new System.Windows.Forms.Label();
            txtFPLrpr = new System.Windows.Forms.TextBox();
            label136 = new System.Windows.Forms.Label();
            label137 = new System.Windows.Forms.Label();
            label138 = new System.Windows.Forms.Label();
            label139 = new System.Windows.Forms.Label();
            label152 = new System.Windows.Forms.Label();
            label153 = new System.Windows.Forms.Label();
            label154 = new System.Windows.Forms.Label();
            label155 = new System.Windows.Forms.Label();
            tabPage10 = new System.Windows.Forms.TabPage();
            groupBox29 = new System.Windows.Forms.GroupBox();
            textBox8 = new System.Windows.Forms.TextBox();
            txtFNLrpeTotal = new System.Windows.Forms.TextBox();
            txtFPLrpeTotal = new System.Windows.Forms.TextBox();
            txtFNILrpe = new System.Windows.Forms.TextBox();
            txtFCLrpeTotal = new System.Windows.Forms.TextBox();
            txtFNDLrpe = new System.Windows.Forms.TextBox();
            txtFPILrpe = new System.Windows.Forms.TextBox();
            txtFNRLrpe = new System.Windows.Forms.TextBox();
            txtFNLLrpe = new System.Windows.Forms.TextBox();
            label37 = new System.Windows.Forms.Label();
            label38 = new System.Windows.Forms.Label();
            txtFPDLrpe = new System.Windows.Forms.TextBox();
            label40 = new System.Windows.Forms.Label();
            label41 = new System.Windows.Forms.Label();
            label49 = new System.Windows.Forms.Label();
            txtFPRLrpe = new System.Windows.Forms.TextBox();
            label50 = new System.Windows.Forms.Label();
            label51 = new System.Windows.Forms.Label();
            label56 = new System.Windows.Forms.Label();
            txtFPLLrpe = new System.Windows.Forms.TextBox();
            txtFCDLrpe = new System.Windows.Forms.TextBox();
            label72 = new System.Windows.Forms.Label();
            label100 = new System.Windows.Forms.Label();
            label101 = new System.Windows.Forms.Label();
            txtFCLLrpe = new System.Windows.Forms.TextBox();
            label103 = new System.Windows.Forms.Label();
            txtFCRLrpe = new System.Windows.Forms.TextBox();
            label104 = new System.Windows.Forms.Label();
            label105 = new System.Windows.Forms.Label();
            groupBox30 = new System.Windows.Forms.GroupBox();
            textBox55 = new System.Windows.Forms.TextBox();
            txtFCrpeTotal = new System.Windows.Forms.TextBox();
            txtFNrpeTotal = new System.Windows.Forms.TextBox();
            txtFPrpeTotal = new System.Windows.Forms.TextBox();
            txtFCDrpe = new System.Windows.Forms.TextBox();
            txtFNIrpe = new System.Windows.Forms.TextBox();
            txtFCRrpe = new System.Windows.Forms.TextBox();
            txtFCLrpe = new System.Windows.Forms.TextBox();
            txtFNDrpe = new System.Windows.Forms.TextBox();
            txtFPIrpe = new System.Windows.Forms.TextBox();
            label110 = new System.Windows.Forms.Label();
            txtFPDrpe = new System.Windows.Forms.TextBox();
            txtFNRrpe = new System.Windows.Forms.TextBox();
            txtFNLrpe = new System.Windows.Forms.TextBox();
            label111 = new System.Windows.Forms.Label();
            label112 = new System.Windows.Forms.Label();
            label117 = new System.Windows.Forms.Label();
            label118 = new System.Windows.Forms.Label();
            txtFPRrpe = new System.Windows.Forms.TextBox();
            label120 = new System.Windows.Forms.Label();
            txtFPLrpe = new System.Windows.Forms.TextBox();
            label126 = new System.Windows.Forms.Label();
            label127 = new System.Windows.Forms.Label();
            label130 = new System.Windows.Forms.Label();
            label131 = new System.Windows.Forms.Label();
            label156 = new System.Windows.Forms.Label();
            label157 = new System.Windows.Forms.Label();
            label158 = new System.Windows.Forms.Label();
            label159 = new System.Windows.Forms.Label();
            tabPage11 = new System.Windows.Forms.TabPage();
            groupBox31 = new System.Windows.Forms.GroupBox();
            textBox60 = new System.Windows.Forms.TextBox();
            txtFNLrpdTotal = new System.Windows.Forms.TextBox();
            txtFPLrpdTotal = new System.Windows.Forms.TextBox();
            txtFNILrpd = new System.Windows.Forms.TextBox();
            txtFNDLrpd = new System.Windows.Forms.TextBox();
            txtFCLrpdTotal = new System.Windows.Forms.TextBox();
            txtFNRLrpd = new System.Windows.Forms.TextBox();
            txtFNLLrpd = new System.Windows.Forms.TextBox();
            txtFPILrpd = new System.Windows.Forms.TextBox();
            label33 = new System.Windows.Forms.Label();
            label161 = new System.Windows.Forms.Label();
            txtFCDLrpd = new System.Windows.Forms.TextBox();
            label34 = new System.Windows.Forms.Label();
            txtFPDLrpd = new System.Windows.Forms.TextBox();
            label35 = new System.Windows.Forms.Label();
            txtFCRLrpd = new System.Windows.Forms.TextBox();
            label36 = new System.Windows.Forms.Label();
            txtFPRLrpd = new System.Windows.Forms.TextBox();
            txtFPLLrpd = new System.Windows.Forms.TextBox();
            txtFCLLrpd = new System.Windows.Forms.TextBox();
            label160 = new System.Windows.Forms.Label();
            label119 = new System.Windows.Forms.Label();
            label94 = new System.Windows.Forms.Label();
            label121 = new System.Windows.Forms.Label();
            label96 = new System.Windows.Forms.Label();
            label128 = new System.Windows.Forms.Label();
            label98 = new System.Windows.Forms.Label();
            label129 = new System.Windows.Forms.Label();
            label99 = new System.Windows.Forms.Label();
            tabPage12 = new System.Windows.Forms.TabPage();
            groupBox25 = new System.Windows.Forms.GroupBox();
            txtGclassTotal = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            errorProviderRPEM = new System.Windows.Forms.ErrorProvider(components);
            panel1 = new System.Windows.Forms.Panel();
            txtRPEMCellNum = new System.Windows.Forms.TextBox();
            txtCellNum = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            tabControlRPEM = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            groupBox5 = new System.Windows.Forms.GroupBox();
            radioButton1 = new System.Windows.Forms.RadioButton();
            radioButton2 = new System.Windows.Forms.RadioButton();
            groupBox4 = new System.Windows.Forms.GroupBox();
            rbUseRPEMSediment = new System.Windows.Forms.RadioButton();
            rbDisableRPEMSediment = new System.Windows.Forms.RadioButton();
            groupBox2 = new System.Windows.Forms.GroupBox();
            rbUseRPEMNutrient = new System.Windows.Forms.RadioButton();
            rbDisableRPEMNutrient = new System.Windows.Forms.RadioButton();
            groupBox3 = new System.Windows.Forms.GroupBox();
            rbEpGrow = new System.Windows.Forms.RadioButton();
            rbEpiNotSimulate = new System.Windows.Forms.RadioButton();
            groupBox1 = new System.Windows.Forms.GroupBox();
            rbSimulateRootedPlant = new System.Windows.Forms.RadioButton();
            rbDoNotSimulateRootedPlant = new System.Windows.Forms.RadioButton();
            tabPage2 = new System.Windows.Forms.TabPage();
            groupBox19 = new System.Windows.Forms.GroupBox();
            lblISCB = new System.Windows.Forms.Label();
            lblIRCB = new System.Windows.Forms.Label();
            lblDepthBelow = new System.Windows.Forms.Label();
            btnBrowse = new System.Windows.Forms.Button();
            txtDepthBelow = new System.Windows.Forms.TextBox();
            lblIECB = new System.Windows.Forms.Label();
            lblRootPlants = new System.Windows.Forms.Label();
            txtISCB = new System.Windows.Forms.TextBox();
            cbxUseSubset = new System.Windows.Forms.CheckBox();
            lblIDCB = new System.Windows.Forms.Label();
            btnDetritisICUnit = new System.Windows.Forms.Button();
            txtIRCB = new System.Windows.Forms.TextBox();
            btnSDCI = new System.Windows.Forms.Button();
            txtIECB = new System.Windows.Forms.TextBox();
            btnSRCI = new System.Windows.Forms.Button();
            txtIDCB = new System.Windows.Forms.TextBox();
            btnSetSCIC = new System.Windows.Forms.Button();
            lblShootCarbonICUnit = new System.Windows.Forms.Label();
            lblInitialDCB = new System.Windows.Forms.Label();
            lblRootCarbonICUnit = new System.Windows.Forms.Label();
            lblEpiphyteCarbonICUnit = new System.Windows.Forms.Label();
            groupBox16 = new System.Windows.Forms.GroupBox();
            lblPhophate = new System.Windows.Forms.Label();
            label95 = new System.Windows.Forms.Label();
            txtP04 = new System.Windows.Forms.TextBox();
            lblNitrate = new System.Windows.Forms.Label();
            label39 = new System.Windows.Forms.Label();
            txtN03 = new System.Windows.Forms.TextBox();
            lblAmmonia = new System.Windows.Forms.Label();
            label31 = new System.Windows.Forms.Label();
            txtNH4 = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            btnLoadRPEM = new System.Windows.Forms.Button();
            cbxICApproach = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            tabPage3 = new System.Windows.Forms.TabPage();
            groupBox17 = new System.Windows.Forms.GroupBox();
            lblMaxLightOSG = new System.Windows.Forms.Label();
            txtConstantIrradiance = new System.Windows.Forms.TextBox();
            label97 = new System.Windows.Forms.Label();
            txtMaxLightOSG = new System.Windows.Forms.TextBox();
            label27 = new System.Windows.Forms.Label();
            txtSSS = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            lblConstantIrradiance = new System.Windows.Forms.Label();
            lblSSS = new System.Windows.Forms.Label();
            groupBox8 = new System.Windows.Forms.GroupBox();
            rbLightDependent = new System.Windows.Forms.RadioButton();
            rbxObserved = new System.Windows.Forms.RadioButton();
            rbxConstantRDLP = new System.Windows.Forms.RadioButton();
            txtHSSolarRatio = new System.Windows.Forms.TextBox();
            txtCCT = new System.Windows.Forms.TextBox();
            lblHSRSSUnit = new System.Windows.Forms.Label();
            lblCCTUnit = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            lblHSRSS = new System.Windows.Forms.Label();
            lblCCT = new System.Windows.Forms.Label();
            groupBox7 = new System.Windows.Forms.GroupBox();
            txtLossRRateForPR = new System.Windows.Forms.TextBox();
            txtNonRLossRateForPR = new System.Windows.Forms.TextBox();
            txtMaxRRateForPR = new System.Windows.Forms.TextBox();
            lblLossRRateForPR = new System.Windows.Forms.Label();
            lblNonRLossRateForPR = new System.Windows.Forms.Label();
            lblMaxRRateForPR = new System.Windows.Forms.Label();
            label42 = new System.Windows.Forms.Label();
            label43 = new System.Windows.Forms.Label();
            label44 = new System.Windows.Forms.Label();
            groupBox6 = new System.Windows.Forms.GroupBox();
            txtNPHS = new System.Windows.Forms.TextBox();
            txtFractionNonRL2D = new System.Windows.Forms.TextBox();
            txtNonRLostRate = new System.Windows.Forms.TextBox();
            txtMaxRRate = new System.Windows.Forms.TextBox();
            txtFracPT2Root = new System.Windows.Forms.TextBox();
            txtMaxGrowthRate = new System.Windows.Forms.TextBox();
            lblNPHS = new System.Windows.Forms.Label();
            lblNonRLostRate = new System.Windows.Forms.Label();
            lblMaxRRate = new System.Windows.Forms.Label();
            lblMaxGrowthRate = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            tabPage6 = new System.Windows.Forms.TabPage();
            groupBox18 = new System.Windows.Forms.GroupBox();
            txtNHSUW = new System.Windows.Forms.TextBox();
            txtPHSUW = new System.Windows.Forms.TextBox();
            label93 = new System.Windows.Forms.Label();
            lblPHSUW = new System.Windows.Forms.Label();
            lblNHSUW = new System.Windows.Forms.Label();
            label102 = new System.Windows.Forms.Label();
            groupBox20 = new System.Windows.Forms.GroupBox();
            txtEPTCR = new System.Windows.Forms.TextBox();
            txtPRNTCR = new System.Windows.Forms.TextBox();
            txtENTCR = new System.Windows.Forms.TextBox();
            txtPSPTCR = new System.Windows.Forms.TextBox();
            txtEOTCR = new System.Windows.Forms.TextBox();
            txtPSNTCR = new System.Windows.Forms.TextBox();
            txtPRPTCR = new System.Windows.Forms.TextBox();
            txtPSOTCR = new System.Windows.Forms.TextBox();
            label106 = new System.Windows.Forms.Label();
            lblEPTCR = new System.Windows.Forms.Label();
            lblEOTCR = new System.Windows.Forms.Label();
            lblPRPTCR = new System.Windows.Forms.Label();
            lblENTCR = new System.Windows.Forms.Label();
            lblPRNTCR = new System.Windows.Forms.Label();
            lblPSPTCR = new System.Windows.Forms.Label();
            lblPSNTCR = new System.Windows.Forms.Label();
            label107 = new System.Windows.Forms.Label();
            label108 = new System.Windows.Forms.Label();
            lblPSOTCR = new System.Windows.Forms.Label();
            label113 = new System.Windows.Forms.Label();
            label114 = new System.Windows.Forms.Label();
            label115 = new System.Windows.Forms.Label();
            label109 = new System.Windows.Forms.Label();
            label116 = new System.Windows.Forms.Label();
            groupBox21 = new System.Windows.Forms.GroupBox();
            txtPHSUFB = new System.Windows.Forms.TextBox();
            txtPHSUFW = new System.Windows.Forms.TextBox();
            txtNHSUFB = new System.Windows.Forms.TextBox();
            txtNHSUFW = new System.Windows.Forms.TextBox();
            lblPHSUFB = new System.Windows.Forms.Label();
            lblPHSUFW = new System.Windows.Forms.Label();
            lblNHSUFB = new System.Windows.Forms.Label();
            lblNHSUFW = new System.Windows.Forms.Label();
            label122 = new System.Windows.Forms.Label();
            label123 = new System.Windows.Forms.Label();
            label124 = new System.Windows.Forms.Label();
            label125 = new System.Windows.Forms.Label();
            tabPage4 = new System.Windows.Forms.TabPage();
            groupBox10 = new System.Windows.Forms.GroupBox();
            txt_ETBLL_RR = new System.Windows.Forms.TextBox();
            txt_ETAUL_RR = new System.Windows.Forms.TextBox();
            txtLOTRP_RR = new System.Windows.Forms.TextBox();
            txtUOTRP_RR = new System.Windows.Forms.TextBox();
            lblLOTRP_RR = new System.Windows.Forms.Label();
            lblUOTRP_RR = new System.Windows.Forms.Label();
            label52 = new System.Windows.Forms.Label();
            label53 = new System.Windows.Forms.Label();
            label54 = new System.Windows.Forms.Label();
            label55 = new System.Windows.Forms.Label();
            groupBox9 = new System.Windows.Forms.GroupBox();
            txt_ETBLL_SR = new System.Windows.Forms.TextBox();
            txt_ETAUL_SR = new System.Windows.Forms.TextBox();
            txtLOTRP_SR = new System.Windows.Forms.TextBox();
            txtUOTRP_SR = new System.Windows.Forms.TextBox();
            lblLOTRP_SR = new System.Windows.Forms.Label();
            lblUOTRP_SR = new System.Windows.Forms.Label();
            label45 = new System.Windows.Forms.Label();
            label46 = new System.Windows.Forms.Label();
            label47 = new System.Windows.Forms.Label();
            label48 = new System.Windows.Forms.Label();
            groupBox11 = new System.Windows.Forms.GroupBox();
            txt_ETBLL_Growth = new System.Windows.Forms.TextBox();
            txt_ETAUL_Growth = new System.Windows.Forms.TextBox();
            txtLOTRP_Growth = new System.Windows.Forms.TextBox();
            txtUOTRP_Growth = new System.Windows.Forms.TextBox();
            lblLOTRP_Growth = new System.Windows.Forms.Label();
            lblUOTRP_Growth = new System.Windows.Forms.Label();
            label65 = new System.Windows.Forms.Label();
            label66 = new System.Windows.Forms.Label();
            label67 = new System.Windows.Forms.Label();
            label68 = new System.Windows.Forms.Label();
            tabPage5 = new System.Windows.Forms.TabPage();
            groupBox15 = new System.Windows.Forms.GroupBox();
            txtMaxOSSWEpiphyteGrowth = new System.Windows.Forms.TextBox();
            txtCCREpiphytes = new System.Windows.Forms.TextBox();
            txtLECDEpiphytes = new System.Windows.Forms.TextBox();
            lblMaxOSSWEpiphyteGrowth = new System.Windows.Forms.Label();
            label90 = new System.Windows.Forms.Label();
            lblLECDEpiphytes = new System.Windows.Forms.Label();
            lblCCREpiphytes = new System.Windows.Forms.Label();
            label87 = new System.Windows.Forms.Label();
            label89 = new System.Windows.Forms.Label();
            groupBox12 = new System.Windows.Forms.GroupBox();
            txtETBLLEpiphyte = new System.Windows.Forms.TextBox();
            txtETAULEpiphyte = new System.Windows.Forms.TextBox();
            txtLOTRPEpiphyte = new System.Windows.Forms.TextBox();
            txtUOTRP = new System.Windows.Forms.TextBox();
            lblLOTRPEpiphyte = new System.Windows.Forms.Label();
            lblUOTRP = new System.Windows.Forms.Label();
            label62 = new System.Windows.Forms.Label();
            label63 = new System.Windows.Forms.Label();
            txtLOTRP = new System.Windows.Forms.Label();
            label69 = new System.Windows.Forms.Label();
            groupBox13 = new System.Windows.Forms.GroupBox();
            txtETBLL = new System.Windows.Forms.TextBox();
            txtETAUL = new System.Windows.Forms.TextBox();
            txtLOTRProduction = new System.Windows.Forms.TextBox();
            txtUOTRProduction = new System.Windows.Forms.TextBox();
            lblLOTRProduction = new System.Windows.Forms.Label();
            lblUOTRProduction = new System.Windows.Forms.Label();
            label73 = new System.Windows.Forms.Label();
            label74 = new System.Windows.Forms.Label();
            label75 = new System.Windows.Forms.Label();
            label76 = new System.Windows.Forms.Label();
            groupBox14 = new System.Windows.Forms.GroupBox();
            txtNHSEpiphytes = new System.Windows.Forms.TextBox();
            txtNRLREpiphytes = new System.Windows.Forms.TextBox();
            txtMRREpiphytes = new System.Windows.Forms.TextBox();
            txtMGREpiphytes = new System.Windows.Forms.TextBox();
            lblNHSEpiphytes = new System.Windows.Forms.Label();
            lblNRLREpiphytes = new System.Windows.Forms.Label();
            lblMRREpiphytes = new System.Windows.Forms.Label();
            lblMGREpiphytes = new System.Windows.Forms.Label();
            label80 = new System.Windows.Forms.Label();
            label81 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label83 = new System.Windows.Forms.Label();
            tabPage7 = new System.Windows.Forms.TabPage();
            tabControl1.SuspendLayout();
            tabPage8.SuspendLayout();
            groupBox38.SuspendLayout();
            groupBox26.SuspendLayout();
            tabPage9.SuspendLayout();
            groupBox27.SuspendLayout();
            groupBox28.SuspendLayout();
            tabPage10.SuspendLayout();
            groupBox29.SuspendLayout();
            groupBox30.SuspendLayout();
            tabPage11.SuspendLayout();
            groupBox31.SuspendLayout();
            tabPage12.SuspendLayout();
            groupBox25.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProviderRPEM).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            tabControlRPEM.SuspendLayout();
            tabPage1.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPage2.SuspendLayout();
            groupBox19.SuspendLayout();
            groupBox16.SuspendLayout();
            tabPage3.SuspendLayout();
            groupBox17.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox7.SuspendLayout();
            groupBox6.SuspendLayout();
            tabPage6.SuspendLayout();
            groupBox18.SuspendLayout();
            groupBox20.SuspendLayout();
            groupBox21.SuspendLayout();
            tabPage4.SuspendLayout();
            groupBox10.SuspendLayout();
            groupBox9.SuspendLayout();
            groupBox11.SuspendLayout();
            tabPage5.SuspendLayout();
            groupBox15.SuspendLayout();
            groupBox12.SuspendLayout();
            groupBox13.SuspendLayout();
            groupBox14.SuspendLayout();
            tabPage7.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(834, 3);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 39;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(724, 3);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 38;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // txtChooseFile
            // 
            txtChooseFile.Location = new System.Drawing.Point(209, 152);
            txtChooseFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtChooseFile.Name = "txtChooseFile";
            txtChooseFile.Size = new System.Drawing.Size(404, 23);
            txtChooseFile.TabIndex = 10;
            toolTipRPEM.SetToolTip(txtChooseFile, "Polygon file to select cells to assign the constant IC's to.  RPEM will be zero for cells outside the polygon(s).");
            // 
            // txtFRPRRPG3
            // 
            txtFRPRRPG3.Location = new System.Drawing.Point(461, 98);
            txtFRPRRPG3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtFRPRRPG3.Name = "txtFRPRRPG3";
            txtFRPRRPG3.Size = new System.Drawing.Size(87, 23);
            txtFRPRRPG3.TabIndex = 8;
            toolTipRPEM.SetToolTip(txtFRPRRPG3, "Fraction of root generated refractory POM routed to G-class 3");
            txtFRPRRPG3.TextChanged += txtFRPRRPG3_TextChanged;
            // 
            // txtFRPRRPG2
            // 
            txtFRPRRPG2.Location = new System.Drawing.Point(461, 68);
            txtFRPRRPG2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtFRPRRPG2.Name = "txtFRPRRPG2";
            txtFRPRRPG2.Size = new System.Drawing.Size(87, 23);
            txtFRPRRPG2.TabIndex = 7;
            toolTipRPEM.SetToolTip(txtFRPRRPG2, "Fraction of root generated refractory POM routed to G-class 2");
            txtFRPRRPG2.TextChanged += txtFRPRRPG2_TextChanged;
            // 
            // txtFRPRRPG1
            // 
            txtFRPRRPG1.Location = new System.Drawing.Point(461, 38);
            txtFRPRRPG1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtFRPRRPG1.Name = "txtFRPRRPG1";
            txtFRPRRPG1.Size = new System.Drawing.Size(87, 23);
            txtFRPRRPG1.TabIndex = 6;
            toolTipRPEM.SetToolTip(txtFRPRRPG1, "Fraction of root generated refractory POM routed to G-class 1");
            txtFRPRRPG1.TextChanged += txtFRPRRPG1_TextChanged;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage8);
            tabControl1.Controls.Add(tabPage9);
            tabControl1.Controls.Add(tabPage10);
            tabControl1.Controls.Add(tabPage11);
            tabControl1.Controls.Add(tabPage12);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(4, 3);
            tabControl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(955, 469);
            tabControl1.TabIndex = 23;
            toolTipRPEM.SetToolTip(tabControl1, "Fraction of respired phosphorus produced as total phosphate");
            // 
            // tabPage8
            // 
            tabPage8.Controls.Add(groupBox38);
            tabPage8.Controls.Add(groupBox26);
            tabPage8.Location = new System.Drawing.Point(4, 24);
            tabPage8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage8.Name = "tabPage8";
            tabPage8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            tabPage8.Size = new System.Drawing.Size(947, 441);
            tabPage8.TabIndex = 0;
            tabPage8.Text = "Shoot";
            tabPage8.UseVisualStyleBackColor = true;
            // 
            // groupBox38
            // 
            groupBox38.Controls.Add(textBox87);
            groupBox38.Controls.Add(txtFNLrpsTotal);
            groupBox38.Controls.Add(txtFPLrpsTotal);
            groupBox38.Controls.Add(txtFNILrps);
            groupBox38.Controls.Add(txtFCLrpsTotal);
            groupBox38.Controls.Add(txtFNDLrps);
            groupBox38.Controls.Add(txtFPILrps);
            groupBox38.Controls.Add(txtFNRLrps);
            groupBox38.Controls.Add(txtFNLLrps);
            groupBox38.Controls.Add(label10);
            groupBox38.Controls.Add(label79);
            groupBox38.Controls.Add(txtFPDLrps);
            groupBox38.Controls.Add(label151);
            groupBox38.Controls.Add(label9);
            groupBox38.Controls.Add(label84);
            groupBox38.Controls.Add(txtFPRLrps);
            groupBox38.Controls.Add(label86);
            groupBox38.Controls.Add(label29);
            groupBox38.Controls.Add(label88);
            groupBox38.Controls.Add(txtFPLLrps);
            groupBox38.Controls.Add(txtFCDLrps);
            groupBox38.Controls.Add(label140);
            groupBox38.Controls.Add(label30);
            groupBox38.Controls.Add(label149);
            groupBox38.Controls.Add(txtFCLLrps);
            groupBox38.Controls.Add(label142);
            groupBox38.Controls.Add(txtFCRLrps);
            groupBox38.Controls.Add(label144);
            groupBox38.Controls.Add(label145);
            groupBox38.Location = new System.Drawing.Point(461, 6);
            groupBox38.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            groupBox38.Name = "groupBox38";
            groupBox38.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            groupBox38.Size = new System.Drawing.Size(484, 425);
            groupBox38.TabIndex = 22;
            groupBox38.TabStop = false;
            groupBox38.Text = "Decay Nutrient Fractions";
            // 
            // textBox87
            // 
            textBox87.Location = new System.Drawing.Point(460, -42);
            textBox87.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            textBox87.Name = "textBox87";
            textBox87.Size = new System.Drawing.Size(87, 23);
            textBox87.TabIndex = 17;
            // 
            // txtFNLrpsTotal
            // 
            txtFNLrpsTotal.Location = new System.Drawing.Point(379, 392);
            txtFNLrpsTotal.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFNLrpsTotal.Name = "txtFNLrpsTotal";
            txtFNLrpsTotal.ReadOnly = true;
            txtFNLrpsTotal.Size = new System.Drawing.Size(87, 23);
            txtFNLrpsTotal.TabIndex = 30;
            txtFNLrpsTotal.Text = "1";
            // 
            // txtFPLrpsTotal
            // 
            txtFPLrpsTotal.Location = new System.Drawing.Point(379, 247);
            txtFPLrpsTotal.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFPLrpsTotal.Name = "txtFPLrpsTotal";
            txtFPLrpsTotal.ReadOnly = true;
            txtFPLrpsTotal.Size = new System.Drawing.Size(87, 23);
            txtFPLrpsTotal.TabIndex = 25;
            txtFPLrpsTotal.Text = "1";
            // 
            // txtFNILrps
            // 
            txtFNILrps.Location = new System.Drawing.Point(379, 365);
            txtFNILrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFNILrps.Name = "txtFNILrps";
            txtFNILrps.Size = new System.Drawing.Size(87, 23);
            txtFNILrps.TabIndex = 29;
            toolTipRPEM.SetToolTip(txtFNILrps, "Fraction of non-respired nitrogen nitrogen produced as ammonia");
            txtFNILrps.TextChanged += txtFNILrps_TextChanged;
            // 
            // txtFCLrpsTotal
            // 
            txtFCLrpsTotal.Location = new System.Drawing.Point(379, 100);
            txtFCLrpsTotal.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFCLrpsTotal.Name = "txtFCLrpsTotal";
            txtFCLrpsTotal.ReadOnly = true;
            txtFCLrpsTotal.Size = new System.Drawing.Size(87, 23);
            txtFCLrpsTotal.TabIndex = 20;
            txtFCLrpsTotal.Text = "1";
            // 
            // txtFNDLrps
            // 
            txtFNDLrps.Location = new System.Drawing.Point(379, 337);
            txtFNDLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFNDLrps.Name = "txtFNDLrps";
            txtFNDLrps.Size = new System.Drawing.Size(87, 23);
            txtFNDLrps.TabIndex = 28;
            toolTipRPEM.SetToolTip(txtFNDLrps, "Fraction of non-respired nitrogen produced as dissolved organic nitrogen");
            txtFNDLrps.TextChanged += txtFNDLrps_TextChanged;
            // 
            // txtFPILrps
            // 
            txtFPILrps.Location = new System.Drawing.Point(379, 219);
            txtFPILrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFPILrps.Name = "txtFPILrps";
            txtFPILrps.Size = new System.Drawing.Size(87, 23);
            txtFPILrps.TabIndex = 24;
            toolTipRPEM.SetToolTip(txtFPILrps, "Fraction of non-respired phosphorus produced as total phosphate");
            txtFPILrps.TextChanged += txtFPILrps_TextChanged;
            // 
            // txtFNRLrps
            // 
            txtFNRLrps.Location = new System.Drawing.Point(379, 282);
            txtFNRLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFNRLrps.Name = "txtFNRLrps";
            txtFNRLrps.Size = new System.Drawing.Size(87, 23);
            txtFNRLrps.TabIndex = 26;
            toolTipRPEM.SetToolTip(txtFNRLrps, "Fraction of non-respired nitrogen produced as refractory particulate organic nitrogen");
            txtFNRLrps.TextChanged += txtFNRLrps_TextChanged;
            // 
            // txtFNLLrps
            // 
            txtFNLLrps.Location = new System.Drawing.Point(379, 309);
            txtFNLLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFNLLrps.Name = "txtFNLLrps";
            txtFNLLrps.Size = new System.Drawing.Size(87, 23);
            txtFNLLrps.TabIndex = 27;
            toolTipRPEM.SetToolTip(txtFNLLrps, "Fraction of non-respired nitrogen produced as labile particulate organic nitrogen");
            txtFNLLrps.TextChanged += txtFNLLrps_TextChanged;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(5, 17);
            label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(370, 23);
            label10.TabIndex = 12;
            label10.Text = "Fraction of non-respired carbon produced as RPOC:";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label79
            // 
            label79.Location = new System.Drawing.Point(5, 391);
            label79.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label79.Name = "label79";
            label79.Size = new System.Drawing.Size(370, 23);
            label79.TabIndex = 16;
            label79.Text = "Total fraction of non-respired nitrogen:";
            label79.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFPDLrps
            // 
            txtFPDLrps.Location = new System.Drawing.Point(379, 192);
            txtFPDLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFPDLrps.Name = "txtFPDLrps";
            txtFPDLrps.Size = new System.Drawing.Size(87, 23);
            txtFPDLrps.TabIndex = 23;
            toolTipRPEM.SetToolTip(txtFPDLrps, "Fraction of non-respired phosphorus produced as dissolved organic phosphorus");
            txtFPDLrps.TextChanged += txtFPDLrps_TextChanged;
            // 
            // label151
            // 
            label151.Location = new System.Drawing.Point(5, 363);
            label151.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label151.Name = "label151";
            label151.Size = new System.Drawing.Size(370, 23);
            label151.TabIndex = 12;
            label151.Text = "Fraction of non-respired nitrogen produced as NH4:";
            label151.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(5, 44);
            label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(370, 23);
            label9.TabIndex = 12;
            label9.Text = "Fraction of non-respired carbon produced as LPOC:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label84
            // 
            label84.Location = new System.Drawing.Point(5, 336);
            label84.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label84.Name = "label84";
            label84.Size = new System.Drawing.Size(370, 23);
            label84.TabIndex = 12;
            label84.Text = "Fraction of non-respired nitrogen produced as DON:";
            label84.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFPRLrps
            // 
            txtFPRLrps.Location = new System.Drawing.Point(379, 136);
            txtFPRLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFPRLrps.Name = "txtFPRLrps";
            txtFPRLrps.Size = new System.Drawing.Size(87, 23);
            txtFPRLrps.TabIndex = 21;
            toolTipRPEM.SetToolTip(txtFPRLrps, "Fraction of non-respired phosphorus produced as refractory particulate organic phosphorus");
            txtFPRLrps.TextChanged += txtFPRLrps_TextChanged;
            // 
            // label86
            // 
            label86.Location = new System.Drawing.Point(5, 282);
            label86.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label86.Name = "label86";
            label86.Size = new System.Drawing.Size(370, 23);
            label86.TabIndex = 12;
            label86.Text = "Fraction of non-respired nitrogen produced as RPON:";
            label86.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label29
            // 
            label29.Location = new System.Drawing.Point(5, 72);
            label29.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(370, 23);
            label29.TabIndex = 12;
            label29.Text = "Fraction of non-respired carbon produced as DOC:";
            label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label88
            // 
            label88.Location = new System.Drawing.Point(5, 308);
            label88.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label88.Name = "label88";
            label88.Size = new System.Drawing.Size(370, 23);
            label88.TabIndex = 12;
            label88.Text = "Fraction of non-respired nitrogen produced as LPON:";
            label88.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFPLLrps
            // 
            txtFPLLrps.Location = new System.Drawing.Point(379, 164);
            txtFPLLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFPLLrps.Name = "txtFPLLrps";
            txtFPLLrps.Size = new System.Drawing.Size(87, 23);
            txtFPLLrps.TabIndex = 22;
            toolTipRPEM.SetToolTip(txtFPLLrps, "Fraction of non-respired phosphorus produced as labile particulate organic phosphorus");
            txtFPLLrps.TextChanged += txtFPLLrps_TextChanged;
            // 
            // txtFCDLrps
            // 
            txtFCDLrps.Location = new System.Drawing.Point(379, 73);
            txtFCDLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFCDLrps.Name = "txtFCDLrps";
            txtFCDLrps.Size = new System.Drawing.Size(87, 23);
            txtFCDLrps.TabIndex = 19;
            toolTipRPEM.SetToolTip(txtFCDLrps, "Fraction of non-respired carbon produced as dissolved organic carbon");
            txtFCDLrps.TextChanged += txtFCDLrps_TextChanged;
            // 
            // label140
            // 
            label140.Location = new System.Drawing.Point(5, 246);
            label140.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label140.Name = "label140";
            label140.Size = new System.Drawing.Size(370, 23);
            label140.TabIndex = 16;
            label140.Text = "Total fraction of non-respired phosphorus :";
            label140.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label30
            // 
            label30.Location = new System.Drawing.Point(5, 99);
            label30.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(370, 23);
            label30.TabIndex = 16;
            label30.Text = "Total fraction of non-respired carbon:";
            label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label149
            // 
            label149.Location = new System.Drawing.Point(5, 219);
            label149.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label149.Name = "label149";
            label149.Size = new System.Drawing.Size(370, 23);
            label149.TabIndex = 12;
            label149.Text = "Fraction of non-respired phosphorus produced as PO4:";
            label149.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFCLLrps
            // 
            txtFCLLrps.Location = new System.Drawing.Point(379, 45);
            txtFCLLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFCLLrps.Name = "txtFCLLrps";
            txtFCLLrps.Size = new System.Drawing.Size(87, 23);
            txtFCLLrps.TabIndex = 18;
            toolTipRPEM.SetToolTip(txtFCLLrps, "Fraction of non-respired carbon produced as labile particulate organic carbon");
            txtFCLLrps.TextChanged += txtFCLLrps_TextChanged;
            // 
            // label142
            // 
            label142.Location = new System.Drawing.Point(5, 190);
            label142.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label142.Name = "label142";
            label142.Size = new System.Drawing.Size(370, 23);
            label142.TabIndex = 12;
            label142.Text = "Fraction of non-respired phosphorus  produced as DOC:";
            label142.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFCRLrps
            // 
            txtFCRLrps.Location = new System.Drawing.Point(379, 17);
            txtFCRLrps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            txtFCRLrps.Name = "txtFCRLrps";
            txtFCRLrps.Size = new System.Drawing.Size(87, 23);
            txtFCRLrps.TabIndex = 17;
            toolTipRPEM.SetToolTip(txtFCRLrps, "Fraction of non-respired carbon produced as refractory particulate organic carbon");
            txtFCRLrps.TextChanged += txtFCRLrps_TextChanged;
            // 
            // label144
            // 
            label144.Location = new System.Drawing.Point(5, 136);
            label144.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label144.Name = "label144";
            label144.Size = new System.Drawing.Size(370, 23);
            label144.TabIndex = 12;
            label144.Text = "Fraction of non-respired phosphorus produced as RPOP:";
            label144.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label145
            // 
            label145.Location = new System.Drawing.Point(5, 163);
            label145.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label145.Name = "label145";
            label145.Size = new System.Drawing.Size(370, 23);
            label145.TabIndex = 12;
            label145.Text = "Fraction of non-respired phosphorus  produced as LPOC:";
            label145.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox26
            // 
            groupBox26.Controls.Add(textBox1);
            groupBox26.Controls.Add(txtFCrpsTotalCarbon);
            groupBox26.Controls.Add(txtFNrpsTotal);
            groupBox26.Controls.Add(txtFPrpsTotal);
            groupBox26.Controls.Add(txtFCDrps);
            groupBox26.Controls.Add(txtFNIrps);
            groupBox26.Controls.Add(txtFCRrps);
            groupBox26.Controls.Add(txtFCLrps);
            groupBox26.Controls.Add(txtFNDrps);
            groupBox26.Controls.Add(txtFPIrps);
            groupBox26.Controls.Add(label7);
            groupBox26.Controls.Add(txtFPDrps);
            groupBox26.Controls.Add(txtFNRrps);
            groupBox26.Controls.Add(txtFNLrps);
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
            InitializeComponentPart5();
            InitializeComponentPart6();
            InitializeComponentPart7();
        }
    }
}
