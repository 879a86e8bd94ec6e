/*
 * Declares the state and the controls of a tabbed Windows Forms dialog built on frmBase, along
 * with its two constructors. The form holds an EFDC Model, a WaterQualityModule, an RPEMModule, a
 * list of overlay layers and a refresh callback, and these are shared with the other parts of this
 * partial class. Construction happens in a fixed order. The control fields are created by
 * InitializeComponent first. The three-argument constructor then hands the model and the RPEM
 * module to SetControls. Only after that does it store the callback. Nothing else in this file
 * reads or writes the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
namespace EVRALIX.EE
{
    public partial class frmWQRPEM : EVRALIX.Common.frmBase
    {
        /// <summary>
        /// Starts null, and neither constructor body assigns it directly. The model given to the
        /// three-argument constructor reaches the form only through SetControls. Code reading this
        /// field on a form built with the parameterless constructor sees null.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model = null;
        /// <summary>
        /// Starts null, and no constructor body here assigns it. It is typed as the water quality
        /// module, separate from the RPEM field below, so the two can be set independently.
        /// </summary>
        protected EVRALIX.EFDC.WaterQualityModule m_WQ = null;
        /// <summary>
        /// Public, unlike the other state fields, so code outside the form can read or replace the
        /// RPEM module directly. The three-argument constructor does not copy its rpem argument
        /// into this field itself; that argument goes only to SetControls.
        /// </summary>
        public EVRALIX.EFDC.RPEMModule RPEM = null;
        /// <summary>
        /// Field initializers run before any constructor body, so this flag is false while
        /// InitializeComponent runs. It stays false on entry to SetControls unless something sets
        /// it first.
        /// </summary>
        protected bool isLoading = false;

        /// <summary>
        /// Created as an empty list by the field initializer, so it is non-null from the moment the
        /// object exists, even before InitializeComponent. Callers can add to it or enumerate it
        /// without a null check. The element type is written out in full here, while the
        /// constructor call uses the short name from the ViewLayers using directive; both name the
        /// same OverlayLayer type.
        /// </summary>
        protected List<EVRALIX.Common.ViewLayers.OverlayLayer> m_polygons = new List<OverlayLayer>();
        
        /// <summary>
        /// Holds the callback passed as the third constructor argument. It is null after the
        /// parameterless constructor, and it is also still null while SetControls runs, because the
        /// assignment comes after that call. Any code that invokes it needs to allow for null.
        /// </summary>
        private EventHandler OnRefreshData;

        /// <summary>
        /// Declared without an initializer, so it is null until something assigns it; the
        /// constructor bodies shown here do not.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This and every control field below are declared without initializers, so each is null
        /// until InitializeComponent creates it. Both constructors run InitializeComponent before
        /// anything else in their bodies. The control fields cannot be touched safely in field
        /// initializers or before that call.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolTip toolTipRPEM;
        /// <summary>
        /// An ErrorProvider draws an error icon beside a control that has been given a message
        /// through SetError, and shows the message as a tooltip on that icon. It keeps one message
        /// per control, so setting a new message replaces the old one.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProviderRPEM;
        /// <summary>
        /// The tab pages are separate fields. Which control hosts each page is decided where the
        /// controls are wired together, not by the order of these declarations.
        /// </summary>
        private System.Windows.Forms.TabControl tabControlRPEM;
        private System.Windows.Forms.TabPage tabPage1;
        /// <summary>
        /// In Windows Forms, RadioButtons that check automatically are mutually exclusive only
        /// among siblings sharing one parent container. Each pair declared under a group box field
        /// here gives a single either-or choice only if both buttons are placed in the same
        /// container.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton rbUseRPEMSediment;
        private System.Windows.Forms.RadioButton rbDisableRPEMSediment;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbUseRPEMNutrient;
        private System.Windows.Forms.RadioButton rbDisableRPEMNutrient;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbEpGrow;
        private System.Windows.Forms.RadioButton rbEpiNotSimulate;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbSimulateRootedPlant;
        private System.Windows.Forms.RadioButton rbDoNotSimulateRootedPlant;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox19;
        private System.Windows.Forms.Label lblISCB;
        private System.Windows.Forms.Label lblIRCB;
        private System.Windows.Forms.Label lblDepthBelow;
        private System.Windows.Forms.Button btnBrowse;
        /// <summary>
        /// A TextBox stores only a string. Any numeric use of what the user typed needs a parse
        /// step, and that step has to handle text that is empty or not a number.
        /// </summary>
        private System.Windows.Forms.TextBox txtDepthBelow;
        private System.Windows.Forms.Label lblIECB;
        private System.Windows.Forms.Label lblRootPlants;
        private System.Windows.Forms.TextBox txtChooseFile;
        private System.Windows.Forms.TextBox txtISCB;
        /// <summary>
        /// A CheckBox exposes its state through Checked, and through CheckState when three states
        /// are enabled. That is the value to read for this option, not Text.
        /// </summary>
        private System.Windows.Forms.CheckBox cbxUseSubset;
        private System.Windows.Forms.Label lblIDCB;
        private System.Windows.Forms.Button btnDetritisICUnit;
        private System.Windows.Forms.TextBox txtIRCB;
        private System.Windows.Forms.Button btnSDCI;
        private System.Windows.Forms.TextBox txtIECB;
        private System.Windows.Forms.Button btnSRCI;
        private System.Windows.Forms.TextBox txtIDCB;
        private System.Windows.Forms.Button btnSetSCIC;
        private System.Windows.Forms.Label lblShootCarbonICUnit;
        private System.Windows.Forms.Label lblInitialDCB;
        private System.Windows.Forms.Label lblRootCarbonICUnit;
        private System.Windows.Forms.Label lblEpiphyteCarbonICUnit;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.Label lblPhophate;
        private System.Windows.Forms.Label label95;
        private System.Windows.Forms.TextBox txtP04;
        private System.Windows.Forms.Label lblNitrate;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox txtN03;
        private System.Windows.Forms.Label lblAmmonia;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtNH4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnLoadRPEM;
        /// <summary>
        /// Shares the cbx prefix with cbxUseSubset but is a ComboBox. Its state is a selected item
        /// or SelectedIndex rather than Checked, and SelectedIndex is -1 when nothing is selected.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxICApproach;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox17;
        private System.Windows.Forms.Label lblMaxLightOSG;
        private System.Windows.Forms.TextBox txtConstantIrradiance;
        private System.Windows.Forms.Label label97;
        private System.Windows.Forms.TextBox txtMaxLightOSG;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtSSS;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label lblConstantIrradiance;
        private System.Windows.Forms.Label lblSSS;
        private System.Windows.Forms.GroupBox groupBox8;
        /// <summary>
        /// Three radio buttons are declared together for this group, so one choice out of three is
        /// expressed, again only if all three share a parent. When automatic checking is on,
        /// checking one of them clears the other two.
        /// </summary>
        private System.Windows.Forms.RadioButton rbLightDependent;
        /// <summary>
        /// Mixes the rbx prefix with the rb prefix of its neighbours; the type is RadioButton
        /// either way.
        /// </summary>
        private System.Windows.Forms.RadioButton rbxObserved;
        private System.Windows.Forms.RadioButton rbxConstantRDLP;
        private System.Windows.Forms.TextBox txtHSSolarRatio;
        private System.Windows.Forms.TextBox txtCCT;
        private System.Windows.Forms.Label lblHSRSSUnit;
        private System.Windows.Forms.Label lblCCTUnit;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label lblHSRSS;
        private System.Windows.Forms.Label lblCCT;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox txtLossRRateForPR;
        private System.Windows.Forms.TextBox txtNonRLossRateForPR;
        private System.Windows.Forms.TextBox txtMaxRRateForPR;
        private System.Windows.Forms.Label lblLossRRateForPR;
        private System.Windows.Forms.Label lblNonRLossRateForPR;
        private System.Windows.Forms.Label lblMaxRRateForPR;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox txtNPHS;
        private System.Windows.Forms.TextBox txtFractionNonRL2D;
        private System.Windows.Forms.TextBox txtNonRLostRate;
        private System.Windows.Forms.TextBox txtMaxRRate;
        private System.Windows.Forms.TextBox txtFracPT2Root;
        private System.Windows.Forms.TextBox txtMaxGrowthRate;
        private System.Windows.Forms.Label lblNPHS;
        private System.Windows.Forms.Label lblNonRLostRate;
        private System.Windows.Forms.Label lblMaxRRate;
        private System.Windows.Forms.Label lblMaxGrowthRate;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.GroupBox groupBox18;
        private System.Windows.Forms.TextBox txtNHSUW;
        private System.Windows.Forms.TextBox txtPHSUW;
        private System.Windows.Forms.Label label93;
        private System.Windows.Forms.Label lblPHSUW;
        private System.Windows.Forms.Label lblNHSUW;
        private System.Windows.Forms.Label label102;
        private System.Windows.Forms.GroupBox groupBox20;
        private System.Windows.Forms.TextBox txtEPTCR;
        private System.Windows.Forms.TextBox txtPRNTCR;
        private System.Windows.Forms.TextBox txtENTCR;
        private System.Windows.Forms.TextBox txtPSPTCR;
        private System.Windows.Forms.TextBox txtEOTCR;
        private System.Windows.Forms.TextBox txtPSNTCR;
        private System.Windows.Forms.TextBox txtPRPTCR;
        private System.Windows.Forms.TextBox txtPSOTCR;
        private System.Windows.Forms.Label label106;
        private System.Windows.Forms.Label lblEPTCR;
        private System.Windows.Forms.Label lblEOTCR;
        private System.Windows.Forms.Label lblPRPTCR;
        private System.Windows.Forms.Label lblENTCR;
        private System.Windows.Forms.Label lblPRNTCR;
        private System.Windows.Forms.Label lblPSPTCR;
        private System.Windows.Forms.Label lblPSNTCR;
        private System.Windows.Forms.Label label107;
        private System.Windows.Forms.Label label108;
        private System.Windows.Forms.Label lblPSOTCR;
        private System.Windows.Forms.Label label113;
        private System.Windows.Forms.Label label114;
        private System.Windows.Forms.Label label115;
        private System.Windows.Forms.Label label109;
        private System.Windows.Forms.Label label116;
        private System.Windows.Forms.GroupBox groupBox21;
        private System.Windows.Forms.TextBox txtPHSUFB;
        private System.Windows.Forms.TextBox txtPHSUFW;
        private System.Windows.Forms.TextBox txtNHSUFB;
        private System.Windows.Forms.TextBox txtNHSUFW;
        private System.Windows.Forms.Label lblPHSUFB;
        private System.Windows.Forms.Label lblPHSUFW;
        private System.Windows.Forms.Label lblNHSUFB;
        private System.Windows.Forms.Label lblNHSUFW;
        private System.Windows.Forms.Label label122;
        private System.Windows.Forms.Label label123;
        private System.Windows.Forms.Label label124;
        private System.Windows.Forms.Label label125;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.TextBox txt_ETBLL_RR;
        private System.Windows.Forms.TextBox txt_ETAUL_RR;
        private System.Windows.Forms.TextBox txtLOTRP_RR;
        private System.Windows.Forms.TextBox txtUOTRP_RR;
        private System.Windows.Forms.Label lblLOTRP_RR;
        private System.Windows.Forms.Label lblUOTRP_RR;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TextBox txt_ETBLL_SR;
        private System.Windows.Forms.TextBox txt_ETAUL_SR;
        private System.Windows.Forms.TextBox txtLOTRP_SR;
        private System.Windows.Forms.TextBox txtUOTRP_SR;
        private System.Windows.Forms.Label lblLOTRP_SR;
        private System.Windows.Forms.Label lblUOTRP_SR;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.TextBox txt_ETBLL_Growth;
        private System.Windows.Forms.TextBox txt_ETAUL_Growth;
        private System.Windows.Forms.TextBox txtLOTRP_Growth;
        private System.Windows.Forms.TextBox txtUOTRP_Growth;
        private System.Windows.Forms.Label lblLOTRP_Growth;
        private System.Windows.Forms.Label lblUOTRP_Growth;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.TextBox txtMaxOSSWEpiphyteGrowth;
        private System.Windows.Forms.TextBox txtCCREpiphytes;
        private System.Windows.Forms.TextBox txtLECDEpiphytes;
        private System.Windows.Forms.Label lblMaxOSSWEpiphyteGrowth;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.Label lblLECDEpiphytes;
        private System.Windows.Forms.Label lblCCREpiphytes;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.Label label89;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.TextBox txtETBLLEpiphyte;
        private System.Windows.Forms.TextBox txtETAULEpiphyte;
        private System.Windows.Forms.TextBox txtLOTRPEpiphyte;
        private System.Windows.Forms.TextBox txtUOTRP;
        private System.Windows.Forms.Label lblLOTRPEpiphyte;
        private System.Windows.Forms.Label lblUOTRP;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label63;
        /// <summary>
        /// Typed as Label even though its name begins like the TextBox fields. Its Text is
        /// display-only and the user cannot type into it, so it yields no user input.
        /// </summary>
        private System.Windows.Forms.Label txtLOTRP;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.TextBox txtETBLL;
        private System.Windows.Forms.TextBox txtETAUL;
        private System.Windows.Forms.TextBox txtLOTRProduction;
        private System.Windows.Forms.TextBox txtUOTRProduction;
        private System.Windows.Forms.Label lblLOTRProduction;
        private System.Windows.Forms.Label lblUOTRProduction;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.TextBox txtNHSEpiphytes;
        private System.Windows.Forms.TextBox txtNRLREpiphytes;
        private System.Windows.Forms.TextBox txtMRREpiphytes;
        private System.Windows.Forms.TextBox txtMGREpiphytes;
        private System.Windows.Forms.Label lblNHSEpiphytes;
        private System.Windows.Forms.Label lblNRLREpiphytes;
        private System.Windows.Forms.Label lblMRREpiphytes;
        private System.Windows.Forms.Label lblMGREpiphytes;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCellNum;
        private System.Windows.Forms.TextBox txtRPEMCellNum;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox26;
        /// <summary>
        /// Generic names such as this one say nothing about the value held. Find where the control
        /// is placed and read to learn its role before reusing it.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox txtFCrpsTotalCarbon;
        private System.Windows.Forms.TextBox txtFCDrps;
        private System.Windows.Forms.TextBox txtFCRrps;
        private System.Windows.Forms.TextBox txtFCLrps;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblAssimPOC;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label26;
        /// <summary>
        /// A second TabControl field, separate from tabControlRPEM. The tab pages declared after it
        /// belong to whichever control they are added to during control setup, not to the one
        /// declared nearest.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TextBox txtFCLrpsTotal;
        private System.Windows.Forms.TextBox txtFCDLrps;
        private System.Windows.Forms.TextBox txtFCRLrps;
        private System.Windows.Forms.TextBox txtFCLLrps;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage tabPage9;
        private System.Windows.Forms.TabPage tabPage10;
        private System.Windows.Forms.TabPage tabPage11;
        private System.Windows.Forms.TextBox txtFNLrpsTotal;
        private System.Windows.Forms.TextBox txtFNrpsTotal;
        private System.Windows.Forms.TextBox txtFNDLrps;
        private System.Windows.Forms.TextBox txtFNDrps;
        private System.Windows.Forms.TextBox txtFNRLrps;
        private System.Windows.Forms.TextBox txtFNLLrps;
        private System.Windows.Forms.TextBox txtFNRrps;
        private System.Windows.Forms.TextBox txtFNLrps;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.Label label88;
        private System.Windows.Forms.Label label91;
        private System.Windows.Forms.Label label92;
        private System.Windows.Forms.TextBox txtFPLrpsTotal;
        private System.Windows.Forms.TextBox txtFPrpsTotal;
        private System.Windows.Forms.TextBox txtFPDLrps;
        private System.Windows.Forms.TextBox txtFPDrps;
        private System.Windows.Forms.TextBox txtFPRLrps;
        private System.Windows.Forms.TextBox txtFPLLrps;
        private System.Windows.Forms.TextBox txtFPRrps;
        private System.Windows.Forms.TextBox txtFPLrps;
        private System.Windows.Forms.Label label140;
        private System.Windows.Forms.Label label141;
        private System.Windows.Forms.Label label142;
        private System.Windows.Forms.Label label143;
        private System.Windows.Forms.Label label144;
        private System.Windows.Forms.Label label145;
        private System.Windows.Forms.Label label146;
        private System.Windows.Forms.Label label147;
        private System.Windows.Forms.TextBox txtFNLrpdTotal;
        private System.Windows.Forms.TextBox txtFNDLrpd;
        private System.Windows.Forms.TextBox txtFNRLrpd;
        private System.Windows.Forms.TextBox txtFNLLrpd;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox txtFPLrpdTotal;
        private System.Windows.Forms.TextBox txtFPDLrpd;
        private System.Windows.Forms.TextBox txtFPRLrpd;
        private System.Windows.Forms.TextBox txtFPLLrpd;
        private System.Windows.Forms.Label label94;
        private System.Windows.Forms.Label label96;
        private System.Windows.Forms.Label label98;
        private System.Windows.Forms.Label label99;
        private System.Windows.Forms.GroupBox groupBox31;
        private System.Windows.Forms.TextBox textBox60;
        private System.Windows.Forms.TextBox txtFCLrpdTotal;
        private System.Windows.Forms.TextBox txtFCDLrpd;
        private System.Windows.Forms.TextBox txtFCRLrpd;
        private System.Windows.Forms.TextBox txtFCLLrpd;
        private System.Windows.Forms.Label label119;
        private System.Windows.Forms.Label label121;
        private System.Windows.Forms.Label label128;
        private System.Windows.Forms.Label label129;
        private System.Windows.Forms.TabPage tabPage12;
        private System.Windows.Forms.GroupBox groupBox25;
        /// <summary>
        /// Like every TextBox here, this holds only the text last set or typed. If it is meant to
        /// show a value derived from other fields, that value exists only when some code writes it
        /// in.
        /// </summary>
        private System.Windows.Forms.TextBox txtGclassTotal;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtFRPRRPG3;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtFRPRRPG2;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtFRPRRPG1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtFNILrps;
        private System.Windows.Forms.TextBox txtFNIrps;
        private System.Windows.Forms.Label label151;
        private System.Windows.Forms.Label label150;
        private System.Windows.Forms.TextBox txtFPILrps;
        private System.Windows.Forms.TextBox txtFPIrps;
        private System.Windows.Forms.Label label149;
        private System.Windows.Forms.Label label148;
        private System.Windows.Forms.GroupBox groupBox38;
        private System.Windows.Forms.TextBox textBox87;
        private System.Windows.Forms.TextBox txtFPILrpd;
        private System.Windows.Forms.Label label160;
        private System.Windows.Forms.GroupBox groupBox27;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox txtFNLrprTotal;
        private System.Windows.Forms.TextBox txtFPLrprTotal;
        private System.Windows.Forms.TextBox txtFNILrpr;
        private System.Windows.Forms.TextBox txtFCLrprTotal;
        private System.Windows.Forms.TextBox txtFNDLrpr;
        private System.Windows.Forms.TextBox txtFPILrpr;
        private System.Windows.Forms.TextBox txtFNRLrpr;
        private System.Windows.Forms.TextBox txtFNLLrpr;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtFPDLrpr;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtFPRLrpr;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.TextBox txtFPLLrpr;
        private System.Windows.Forms.TextBox txtFCDLrpr;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.TextBox txtFCLLrpr;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.TextBox txtFCRLrpr;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.GroupBox groupBox28;
        private System.Windows.Forms.TextBox textBox34;
        private System.Windows.Forms.TextBox txtFCrprTotal;
        private System.Windows.Forms.TextBox txtFNrprTotal;
        private System.Windows.Forms.TextBox txtFPrprTotal;
        private System.Windows.Forms.TextBox txtFCDrpr;
        private System.Windows.Forms.TextBox txtFNIrpr;
        private System.Windows.Forms.TextBox txtFCRrpr;
        private System.Windows.Forms.TextBox txtFCLrpr;
        private System.Windows.Forms.TextBox txtFNDrpr;
        private System.Windows.Forms.TextBox txtFPIrpr;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.TextBox txtFPDrpr;
        private System.Windows.Forms.TextBox txtFNRrpr;
        private System.Windows.Forms.TextBox txtFNLrpr;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.Label label132;
        private System.Windows.Forms.Label label133;
        private System.Windows.Forms.Label label134;
        private System.Windows.Forms.TextBox txtFPRrpr;
        private System.Windows.Forms.Label label135;
        private System.Windows.Forms.TextBox txtFPLrpr;
        private System.Windows.Forms.Label label136;
        private System.Windows.Forms.Label label137;
        private System.Windows.Forms.Label label138;
        private System.Windows.Forms.Label label139;
        private System.Windows.Forms.Label label152;
        private System.Windows.Forms.Label label153;
        private System.Windows.Forms.Label label154;
        private System.Windows.Forms.Label label155;
        private System.Windows.Forms.GroupBox groupBox29;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.TextBox txtFNLrpeTotal;
        private System.Windows.Forms.TextBox txtFPLrpeTotal;
        private System.Windows.Forms.TextBox txtFNILrpe;
        private System.Windows.Forms.TextBox txtFCLrpeTotal;
        private System.Windows.Forms.TextBox txtFNDLrpe;
        private System.Windows.Forms.TextBox txtFPILrpe;
        private System.Windows.Forms.TextBox txtFNRLrpe;
        private System.Windows.Forms.TextBox txtFNLLrpe;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox txtFPDLrpe;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox txtFPRLrpe;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.TextBox txtFPLLrpe;
        private System.Windows.Forms.TextBox txtFCDLrpe;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.Label label100;
        private System.Windows.Forms.Label label101;
        private System.Windows.Forms.TextBox txtFCLLrpe;
        private System.Windows.Forms.Label label103;
        private System.Windows.Forms.TextBox txtFCRLrpe;
        private System.Windows.Forms.Label label104;
        private System.Windows.Forms.Label label105;
        private System.Windows.Forms.GroupBox groupBox30;
        private System.Windows.Forms.TextBox textBox55;
        private System.Windows.Forms.TextBox txtFCrpeTotal;
        private System.Windows.Forms.TextBox txtFNrpeTotal;
        private System.Windows.Forms.TextBox txtFPrpeTotal;
        private System.Windows.Forms.TextBox txtFCDrpe;
        private System.Windows.Forms.TextBox txtFNIrpe;
        private System.Windows.Forms.TextBox txtFCRrpe;
        private System.Windows.Forms.TextBox txtFCLrpe;
        private System.Windows.Forms.TextBox txtFNDrpe;
        private System.Windows.Forms.TextBox txtFPIrpe;
        private System.Windows.Forms.Label label110;
        private System.Windows.Forms.TextBox txtFPDrpe;
        private System.Windows.Forms.TextBox txtFNRrpe;
        private System.Windows.Forms.TextBox txtFNLrpe;
        private System.Windows.Forms.Label label111;
        private System.Windows.Forms.Label label112;
        private System.Windows.Forms.Label label117;
        private System.Windows.Forms.Label label118;
        private System.Windows.Forms.TextBox txtFPRrpe;
        private System.Windows.Forms.Label label120;
        private System.Windows.Forms.TextBox txtFPLrpe;
        private System.Windows.Forms.Label label126;
        private System.Windows.Forms.Label label127;
        private System.Windows.Forms.Label label130;
        private System.Windows.Forms.Label label131;
        private System.Windows.Forms.Label label156;
        private System.Windows.Forms.Label label157;
        private System.Windows.Forms.Label label158;
        private System.Windows.Forms.Label label159;
        private System.Windows.Forms.TextBox txtFNILrpd;
        private System.Windows.Forms.Label label161;


        /// <summary>
        /// Builds the controls and nothing else. The model, the water quality module, the RPEM
        /// field and the refresh callback all keep their initial null values, and isLoading stays
        /// false. The three-argument constructor chains to this one, so every way of building the
        /// form goes through InitializeComponent.
        /// </summary>
        public frmWQRPEM()
        {
            // Must come before any code touches a control field, because each control is null
            // until this call creates it. Both SetControls in the other constructor and any event
            // wiring depend on it having run.
            InitializeComponent();
        }

        /// <summary>
        /// The ": this()" chain runs the parameterless constructor, and with it
        /// InitializeComponent, before this body starts. The body then has a fixed order: first the
        /// controls are filled from the model and module, then the callback is stored. The
        /// arguments are passed on as given, with no null check in this body.
        /// </summary>
        public frmWQRPEM(EVRALIX.EFDC.Model model, RPEMModule rpem, EventHandler OnRefreshEventHandler) : this()
        {
            // Runs with every control already created. It runs before OnRefreshData is assigned,
            // so anything reached from here that raises the refresh callback finds it null and
            // cannot notify the caller.
            SetControls(model, rpem);

            // Plain assignment, not "+=", so exactly the delegate passed in is kept, including a
            // multicast one, and any earlier value is replaced. Passing null leaves the form with
            // no callback.
            OnRefreshData = OnRefreshEventHandler;
        }
    }
}
