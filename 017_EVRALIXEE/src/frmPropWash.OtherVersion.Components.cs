using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EE.Properties;

namespace EVRALIX.EE
{
	
	public partial class frmPropWash : frmBase
	{
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPropWash));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnImportShips = new System.Windows.Forms.Button();
            this.btnImportTracks = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtFastMultiplier = new System.Windows.Forms.TextBox();
            this.txtFastFraction = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtMFEZ1 = new System.Windows.Forms.TextBox();
            this.txtMFEZ2 = new System.Windows.Forms.TextBox();
            this.txtMEZ = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label68 = new System.Windows.Forms.Label();
            this.txtEff_Mag_Factor = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMeshWidth = new System.Windows.Forms.TextBox();
            this.txtNRE = new System.Windows.Forms.TextBox();
            this.txtMeshLength = new System.Windows.Forms.TextBox();
            this.txtNAE = new System.Windows.Forms.TextBox();
            this.tabPageShip = new System.Windows.Forms.TabPage();
            this.btnDownload = new System.Windows.Forms.Button();
            this.lstShips = new System.Windows.Forms.ListBox();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPageShipInfo = new System.Windows.Forms.TabPage();
            this.rdbREV = new System.Windows.Forms.RadioButton();
            this.rdbHP = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.txtFreqOut = new System.Windows.Forms.TextBox();
            this.label73 = new System.Windows.Forms.Label();
            this.txtMaxHorsePower = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnFixedCells = new System.Windows.Forms.Button();
            this.txtAIS = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtTracks = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtDeadweight = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.txtGross = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtDistFromStern = new System.Windows.Forms.TextBox();
            this.txtLOA = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.lblMaxRevolution = new System.Windows.Forms.Label();
            this.txtDepth = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtMaxRevolution = new System.Windows.Forms.TextBox();
            this.txtCallSign = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.chkUse = new System.Windows.Forms.CheckBox();
            this.txtMinDraught = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.lblMaxHorsepower = new System.Windows.Forms.Label();
            this.txtYearBuilt = new System.Windows.Forms.TextBox();
            this.txtMMSI = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.txtBreadth = new System.Windows.Forms.TextBox();
            this.txtIMO = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.txtMaxDraught = new System.Windows.Forms.TextBox();
            this.txtUSCG = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtType = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.tabPagePropeller = new System.Windows.Forms.TabPage();
            this.label29 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.txtNumProps = new System.Windows.Forms.TextBox();
            this.txtPropDiam = new System.Windows.Forms.TextBox();
            this.txtThrustCoeff = new System.Windows.Forms.TextBox();
            this.txtPropOffset = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.txtDucted = new System.Windows.Forms.TextBox();
            this.txtDistBetweenProps = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.txtPitch = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.txtBladeAreaRatio = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.txtNumBlades = new System.Windows.Forms.TextBox();
            this.txtPropHubDiam = new System.Windows.Forms.TextBox();
            this.tabPageTrackInfo = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.btnShift_Track = new System.Windows.Forms.Button();
            this.btnDelTrack = new System.Windows.Forms.Button();
            this.nudTrack = new System.Windows.Forms.NumericUpDown();
            this.txtShipTracks = new System.Windows.Forms.TextBox();
            this.txtInvalid = new System.Windows.Forms.TextBox();
            this.txtMissing = new System.Windows.Forms.TextBox();
            this.txtMaxDist = new System.Windows.Forms.TextBox();
            this.txtMaxDT = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.txtTrackEnd = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.txtPoints = new System.Windows.Forms.TextBox();
            this.label53 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.txtTrackBegin = new System.Windows.Forms.TextBox();
            this.tabPageEditParam = new System.Windows.Forms.TabPage();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.txtDefaultValue = new System.Windows.Forms.TextBox();
            this.cbxField = new System.Windows.Forms.ComboBox();
            this.btnAssign = new System.Windows.Forms.Button();
            this.label62 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.txtCriteria3 = new System.Windows.Forms.TextBox();
            this.cbxCriteria1 = new System.Windows.Forms.ComboBox();
            this.cbxVesselType = new System.Windows.Forms.ComboBox();
            this.cbxCriteria3 = new System.Windows.Forms.ComboBox();
            this.label56 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.cbxOperator3 = new System.Windows.Forms.ComboBox();
            this.cbxOperator1 = new System.Windows.Forms.ComboBox();
            this.label60 = new System.Windows.Forms.Label();
            this.cbxOperator2 = new System.Windows.Forms.ComboBox();
            this.cbxCriteria2 = new System.Windows.Forms.ComboBox();
            this.txtCriteria2 = new System.Windows.Forms.TextBox();
            this.txtCriteria1 = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.lblSelected = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.txtFindText = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cbxOnline = new System.Windows.Forms.ComboBox();
            this.label64 = new System.Windows.Forms.Label();
            this.tabPageTrack = new System.Windows.Forms.TabPage();
            this.lstPWShips = new System.Windows.Forms.ListBox();
            this.btnPWAdd = new System.Windows.Forms.Button();
            this.btnPWDelete = new System.Windows.Forms.Button();
            this.btnViewTrackTable = new System.Windows.Forms.Button();
            this.btnProcessTracks = new System.Windows.Forms.Button();
            this.btnFillTracks = new System.Windows.Forms.Button();
            this.grpAllTracks = new System.Windows.Forms.GroupBox();
            this.txtAllTracksMissingPoints = new System.Windows.Forms.TextBox();
            this.txtAllTracksMaxDist = new System.Windows.Forms.TextBox();
            this.txtDateEnd = new System.Windows.Forms.TextBox();
            this.txtCurrentShipPointTotal = new System.Windows.Forms.TextBox();
            this.label80 = new System.Windows.Forms.Label();
            this.label78 = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label79 = new System.Windows.Forms.Label();
            this.label76 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.txtAllTracksInvalid = new System.Windows.Forms.TextBox();
            this.txtAllTracksMaxDT = new System.Windows.Forms.TextBox();
            this.txtDateBegin = new System.Windows.Forms.TextBox();
            this.txtTrackTotal = new System.Windows.Forms.TextBox();
            this.grpSpecificTracks = new System.Windows.Forms.GroupBox();
            this.btnDeleteCurrenTrack = new System.Windows.Forms.Button();
            this.nudShipTrack = new System.Windows.Forms.NumericUpDown();
            this.txtTrackPoints = new System.Windows.Forms.TextBox();
            this.txtTrkInvalid = new System.Windows.Forms.TextBox();
            this.txtTrkMissing = new System.Windows.Forms.TextBox();
            this.txtTrkMaxDist = new System.Windows.Forms.TextBox();
            this.txtTrkMaxDT = new System.Windows.Forms.TextBox();
            this.label77 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.txtTrkEnd = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label66 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.txtTrkBegin = new System.Windows.Forms.TextBox();
            this.txtShipFindText = new System.Windows.Forms.TextBox();
            this.btnShipSearch = new System.Windows.Forms.Button();
            this.txtTotalTracks = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.txtTotalShips = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeAllItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orderNameByAcessingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orderNameByDescendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNewShipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtTotalPoints = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageShip.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPageShipInfo.SuspendLayout();
            this.tabPagePropeller.SuspendLayout();
            this.tabPageTrackInfo.SuspendLayout();
            this.groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).BeginInit();
            this.tabPageEditParam.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.tabPageTrack.SuspendLayout();
            this.grpAllTracks.SuspendLayout();
            this.grpSpecificTracks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudShipTrack)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 584);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(729, 36);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(-63, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(792, 36);
            this.panel2.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(668, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 25);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(531, 6);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(110, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnImportShips
            // 
            this.btnImportShips.Location = new System.Drawing.Point(186, 429);
            this.btnImportShips.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnImportShips.Name = "btnImportShips";
            this.btnImportShips.Size = new System.Drawing.Size(110, 25);
            this.btnImportShips.TabIndex = 11;
            this.btnImportShips.Text = "Import Ships";
            this.toolTip1.SetToolTip(this.btnImportShips, "Import Ships from EEMS Ship Information Database");
            this.btnImportShips.UseVisualStyleBackColor = true;
            this.btnImportShips.Click += new System.EventHandler(this.btnImportShips_Click);
            // 
            // btnImportTracks
            // 
            this.btnImportTracks.Location = new System.Drawing.Point(27, 24);
            this.btnImportTracks.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnImportTracks.Name = "btnImportTracks";
            this.btnImportTracks.Size = new System.Drawing.Size(149, 25);
            this.btnImportTracks.TabIndex = 10;
            this.btnImportTracks.Text = "Import AIS Data";
            this.toolTip1.SetToolTip(this.btnImportTracks, " Import AIS Ship Tracking Data");
            this.btnImportTracks.UseVisualStyleBackColor = true;
            this.btnImportTracks.Click += new System.EventHandler(this.btnImportTracks_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPageShip);
            this.tabControl1.Controls.Add(this.tabPageTrack);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(729, 512);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox6);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(721, 484);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.label9);
            this.groupBox6.Controls.Add(this.txtFastMultiplier);
            this.groupBox6.Controls.Add(this.txtFastFraction);
            this.groupBox6.Location = new System.Drawing.Point(9, 186);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox6.Size = new System.Drawing.Size(350, 150);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "\"Mass\" Erosion Options for Cohesive Sediments";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label5.Location = new System.Drawing.Point(-10, 53);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(270, 23);
            this.label5.TabIndex = 4;
            this.label5.Text = "Multiplier for \"Fast\" Settling of Eroded Mass:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label9.Location = new System.Drawing.Point(36, 24);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(223, 23);
            this.label9.TabIndex = 5;
            this.label9.Text = "Fraction Eroded as Mass Erosion:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFastMultiplier
            // 
            this.txtFastMultiplier.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtFastMultiplier.Location = new System.Drawing.Point(264, 53);
            this.txtFastMultiplier.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFastMultiplier.Name = "txtFastMultiplier";
            this.txtFastMultiplier.Size = new System.Drawing.Size(72, 23);
            this.txtFastMultiplier.TabIndex = 10;
            this.toolTip1.SetToolTip(this.txtFastMultiplier, "Multiplier to increase the source cohesive settling velocity.");
            // 
            // txtFastFraction
            // 
            this.txtFastFraction.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtFastFraction.Location = new System.Drawing.Point(264, 24);
            this.txtFastFraction.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFastFraction.Name = "txtFastFraction";
            this.txtFastFraction.Size = new System.Drawing.Size(72, 23);
            this.txtFastFraction.TabIndex = 8;
            this.toolTip1.SetToolTip(this.txtFastFraction, "Of the total mass of the cohesive class eroded, this will split the mass into the base and \"mass\" eroded material");
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.txtMFEZ1);
            this.groupBox5.Controls.Add(this.txtMFEZ2);
            this.groupBox5.Controls.Add(this.txtMEZ);
            this.groupBox5.Location = new System.Drawing.Point(369, 24);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox5.Size = new System.Drawing.Size(327, 135);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Jet Velocity Regions (based on Propeller Diameter)";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label6.Location = new System.Drawing.Point(33, 60);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(202, 23);
            this.label6.TabIndex = 11;
            this.label6.Text = "Zone of Flow Establishment:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label7.Location = new System.Drawing.Point(7, 89);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(227, 23);
            this.label7.TabIndex = 12;
            this.label7.Text = "Flow Establishment Zone 2 Multiplier:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label7.Visible = false;
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label8.Location = new System.Drawing.Point(52, 32);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(182, 23);
            this.label8.TabIndex = 13;
            this.label8.Text = "Efflux Zone:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMFEZ1
            // 
            this.txtMFEZ1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtMFEZ1.Location = new System.Drawing.Point(239, 60);
            this.txtMFEZ1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMFEZ1.Name = "txtMFEZ1";
            this.txtMFEZ1.Size = new System.Drawing.Size(70, 23);
            this.txtMFEZ1.TabIndex = 6;
            // 
            // txtMFEZ2
            // 
            this.txtMFEZ2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtMFEZ2.Location = new System.Drawing.Point(239, 89);
            this.txtMFEZ2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMFEZ2.Name = "txtMFEZ2";
            this.txtMFEZ2.Size = new System.Drawing.Size(70, 23);
            this.txtMFEZ2.TabIndex = 7;
            this.txtMFEZ2.Visible = false;
            // 
            // txtMEZ
            // 
            this.txtMEZ.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtMEZ.Location = new System.Drawing.Point(239, 32);
            this.txtMEZ.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMEZ.Name = "txtMEZ";
            this.txtMEZ.Size = new System.Drawing.Size(70, 23);
            this.txtMEZ.TabIndex = 5;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label68);
            this.groupBox2.Controls.Add(this.txtEff_Mag_Factor);
            this.groupBox2.Location = new System.Drawing.Point(9, 24);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox2.Size = new System.Drawing.Size(350, 135);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Propeller Momentum Linkage to EFDC+ Hydrodynamics";
            // 
            // label68
            // 
            this.label68.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label68.Location = new System.Drawing.Point(33, 32);
            this.label68.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(226, 23);
            this.label68.TabIndex = 3;
            this.label68.Text = "Propeller Momentum Factor:";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEff_Mag_Factor
            // 
            this.txtEff_Mag_Factor.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtEff_Mag_Factor.Location = new System.Drawing.Point(264, 32);
            this.txtEff_Mag_Factor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtEff_Mag_Factor.Name = "txtEff_Mag_Factor";
            this.txtEff_Mag_Factor.Size = new System.Drawing.Size(72, 23);
            this.txtEff_Mag_Factor.TabIndex = 4;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtMeshWidth);
            this.groupBox1.Controls.Add(this.txtNRE);
            this.groupBox1.Controls.Add(this.txtMeshLength);
            this.groupBox1.Controls.Add(this.txtNAE);
            this.groupBox1.Location = new System.Drawing.Point(369, 186);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox1.Size = new System.Drawing.Size(327, 150);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sub-Grid Setting";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label4.Location = new System.Drawing.Point(40, 110);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(195, 23);
            this.label4.TabIndex = 1;
            this.label4.Text = "Sub-Grid Width Multiplier:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.Location = new System.Drawing.Point(12, 53);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(223, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Number of Radial Elements:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label3.Location = new System.Drawing.Point(29, 82);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(205, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Sub-Grid Length Multiplier:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.Location = new System.Drawing.Point(49, 24);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(186, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Number of Axial Elements:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMeshWidth
            // 
            this.txtMeshWidth.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtMeshWidth.Location = new System.Drawing.Point(239, 110);
            this.txtMeshWidth.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMeshWidth.Name = "txtMeshWidth";
            this.txtMeshWidth.Size = new System.Drawing.Size(70, 23);
            this.txtMeshWidth.TabIndex = 13;
            // 
            // txtNRE
            // 
            this.txtNRE.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtNRE.Location = new System.Drawing.Point(239, 53);
            this.txtNRE.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtNRE.Name = "txtNRE";
            this.txtNRE.Size = new System.Drawing.Size(70, 23);
            this.txtNRE.TabIndex = 11;
            // 
            // txtMeshLength
            // 
            this.txtMeshLength.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtMeshLength.Location = new System.Drawing.Point(239, 82);
            this.txtMeshLength.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMeshLength.Name = "txtMeshLength";
            this.txtMeshLength.Size = new System.Drawing.Size(70, 23);
            this.txtMeshLength.TabIndex = 12;
            // 
            // txtNAE
            // 
            this.txtNAE.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtNAE.Location = new System.Drawing.Point(239, 24);
            this.txtNAE.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtNAE.Name = "txtNAE";
            this.txtNAE.Size = new System.Drawing.Size(70, 23);
            this.txtNAE.TabIndex = 9;
            // 
            // tabPageShip
            // 
            this.tabPageShip.Controls.Add(this.btnDownload);
            this.tabPageShip.Controls.Add(this.btnImportShips);
            this.tabPageShip.Controls.Add(this.lstShips);
            this.tabPageShip.Controls.Add(this.tabControl2);
            this.tabPageShip.Controls.Add(this.txtFindText);
            this.tabPageShip.Controls.Add(this.label24);
            this.tabPageShip.Controls.Add(this.btnSearch);
            this.tabPageShip.Controls.Add(this.btnAdd);
            this.tabPageShip.Controls.Add(this.btnDelete);
            this.tabPageShip.Controls.Add(this.cbxOnline);
            this.tabPageShip.Controls.Add(this.label64);
            this.tabPageShip.Location = new System.Drawing.Point(4, 24);
            this.tabPageShip.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageShip.Name = "tabPageShip";
            this.tabPageShip.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageShip.Size = new System.Drawing.Size(721, 484);
            this.tabPageShip.TabIndex = 1;
            this.tabPageShip.Text = " Ships";
            this.tabPageShip.UseVisualStyleBackColor = true;
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(609, 429);
            this.btnDownload.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(88, 25);
            this.btnDownload.TabIndex = 12;
            this.btnDownload.Text = "Update";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // lstShips
            // 
            this.lstShips.FormattingEnabled = true;
            this.lstShips.ItemHeight = 15;
            this.lstShips.Location = new System.Drawing.Point(9, 8);
            this.lstShips.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.lstShips.Name = "lstShips";
            this.lstShips.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstShips.Size = new System.Drawing.Size(159, 379);
            this.lstShips.TabIndex = 0;
            this.lstShips.SelectedIndexChanged += new System.EventHandler(this.lstShips_SelectedIndexChanged);
            this.lstShips.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstShips_MouseDown);
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPageShipInfo);
            this.tabControl2.Controls.Add(this.tabPagePropeller);
            this.tabControl2.Controls.Add(this.tabPageTrackInfo);
            this.tabControl2.Controls.Add(this.tabPageEditParam);
            this.tabControl2.Location = new System.Drawing.Point(170, 8);
            this.tabControl2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(542, 381);
            this.tabControl2.TabIndex = 0;
            // 
            // tabPageShipInfo
            // 
            this.tabPageShipInfo.Controls.Add(this.rdbREV);
            this.tabPageShipInfo.Controls.Add(this.rdbHP);
            this.tabPageShipInfo.Controls.Add(this.label10);
            this.tabPageShipInfo.Controls.Add(this.txtFreqOut);
            this.tabPageShipInfo.Controls.Add(this.label73);
            this.tabPageShipInfo.Controls.Add(this.txtMaxHorsePower);
            this.tabPageShipInfo.Controls.Add(this.label11);
            this.tabPageShipInfo.Controls.Add(this.btnFixedCells);
            this.tabPageShipInfo.Controls.Add(this.txtAIS);
            this.tabPageShipInfo.Controls.Add(this.label12);
            this.tabPageShipInfo.Controls.Add(this.txtTracks);
            this.tabPageShipInfo.Controls.Add(this.label15);
            this.tabPageShipInfo.Controls.Add(this.txtDeadweight);
            this.tabPageShipInfo.Controls.Add(this.label18);
            this.tabPageShipInfo.Controls.Add(this.label67);
            this.tabPageShipInfo.Controls.Add(this.txtGross);
            this.tabPageShipInfo.Controls.Add(this.label13);
            this.tabPageShipInfo.Controls.Add(this.txtDistFromStern);
            this.tabPageShipInfo.Controls.Add(this.txtLOA);
            this.tabPageShipInfo.Controls.Add(this.label19);
            this.tabPageShipInfo.Controls.Add(this.lblMaxRevolution);
            this.tabPageShipInfo.Controls.Add(this.txtDepth);
            this.tabPageShipInfo.Controls.Add(this.label16);
            this.tabPageShipInfo.Controls.Add(this.txtMaxRevolution);
            this.tabPageShipInfo.Controls.Add(this.txtCallSign);
            this.tabPageShipInfo.Controls.Add(this.label20);
            this.tabPageShipInfo.Controls.Add(this.chkUse);
            this.tabPageShipInfo.Controls.Add(this.txtMinDraught);
            this.tabPageShipInfo.Controls.Add(this.label14);
            this.tabPageShipInfo.Controls.Add(this.lblMaxHorsepower);
            this.tabPageShipInfo.Controls.Add(this.txtYearBuilt);
            this.tabPageShipInfo.Controls.Add(this.txtMMSI);
            this.tabPageShipInfo.Controls.Add(this.label21);
            this.tabPageShipInfo.Controls.Add(this.label30);
            this.tabPageShipInfo.Controls.Add(this.txtBreadth);
            this.tabPageShipInfo.Controls.Add(this.txtIMO);
            this.tabPageShipInfo.Controls.Add(this.label17);
            this.tabPageShipInfo.Controls.Add(this.label26);
            this.tabPageShipInfo.Controls.Add(this.txtMaxDraught);
            this.tabPageShipInfo.Controls.Add(this.txtUSCG);
            this.tabPageShipInfo.Controls.Add(this.label22);
            this.tabPageShipInfo.Controls.Add(this.label27);
            this.tabPageShipInfo.Controls.Add(this.txtName);
            this.tabPageShipInfo.Controls.Add(this.txtType);
            this.tabPageShipInfo.Controls.Add(this.label23);
            this.tabPageShipInfo.Location = new System.Drawing.Point(4, 24);
            this.tabPageShipInfo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageShipInfo.Name = "tabPageShipInfo";
            this.tabPageShipInfo.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageShipInfo.Size = new System.Drawing.Size(534, 353);
            this.tabPageShipInfo.TabIndex = 0;
            this.tabPageShipInfo.Text = "Ship Info";
            this.tabPageShipInfo.UseVisualStyleBackColor = true;
            // 
            // rdbREV
            // 
            this.rdbREV.AutoSize = true;
            this.rdbREV.Location = new System.Drawing.Point(405, 238);
            this.rdbREV.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbREV.Name = "rdbREV";
            this.rdbREV.Size = new System.Drawing.Size(109, 19);
            this.rdbREV.TabIndex = 43;
            this.rdbREV.Text = "Use Revolutions";
            this.rdbREV.UseVisualStyleBackColor = true;
            this.rdbREV.CheckedChanged += new System.EventHandler(this.rdbREV_CheckedChanged);
            // 
            // rdbHP
            // 
            this.rdbHP.AutoSize = true;
            this.rdbHP.Location = new System.Drawing.Point(262, 238);
            this.rdbHP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbHP.Name = "rdbHP";
            this.rdbHP.Size = new System.Drawing.Size(111, 19);
            this.rdbHP.TabIndex = 42;
            this.rdbHP.Text = "Use Horsepower";
            this.rdbHP.UseVisualStyleBackColor = true;
            this.rdbHP.CheckedChanged += new System.EventHandler(this.rdbHP_CheckedChanged);
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label10.Location = new System.Drawing.Point(6, 22);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(111, 23);
            this.label10.TabIndex = 2;
            this.label10.Text = "MMSI:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFreqOut
            // 
            this.txtFreqOut.Location = new System.Drawing.Point(439, 209);
            this.txtFreqOut.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFreqOut.Name = "txtFreqOut";
            this.txtFreqOut.Size = new System.Drawing.Size(69, 23);
            this.txtFreqOut.TabIndex = 31;
            this.txtFreqOut.Text = "-999";
            // 
            // label73
            // 
            this.label73.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label73.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label73.Location = new System.Drawing.Point(278, 290);
            this.label73.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(226, 23);
            this.label73.TabIndex = 26;
            this.label73.Text = "Bolded Inputs are Required";
            this.label73.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxHorsePower
            // 
            this.txtMaxHorsePower.Location = new System.Drawing.Point(439, 262);
            this.txtMaxHorsePower.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMaxHorsePower.Name = "txtMaxHorsePower";
            this.txtMaxHorsePower.Size = new System.Drawing.Size(69, 23);
            this.txtMaxHorsePower.TabIndex = 29;
            this.txtMaxHorsePower.Text = "-999";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(83, 107);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(33, 15);
            this.label11.TabIndex = 2;
            this.label11.Text = "IMO:";
            // 
            // btnFixedCells
            // 
            this.btnFixedCells.Location = new System.Drawing.Point(304, 21);
            this.btnFixedCells.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnFixedCells.Name = "btnFixedCells";
            this.btnFixedCells.Size = new System.Drawing.Size(110, 25);
            this.btnFixedCells.TabIndex = 25;
            this.btnFixedCells.Text = "Fixed Cells";
            this.btnFixedCells.UseVisualStyleBackColor = true;
            this.btnFixedCells.Visible = false;
            this.btnFixedCells.Click += new System.EventHandler(this.btnFixedCells_Click);
            // 
            // txtAIS
            // 
            this.txtAIS.Location = new System.Drawing.Point(439, 103);
            this.txtAIS.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtAIS.Name = "txtAIS";
            this.txtAIS.Size = new System.Drawing.Size(69, 23);
            this.txtAIS.TabIndex = 25;
            this.txtAIS.Text = "-999";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(19, 129);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(98, 23);
            this.label12.TabIndex = 2;
            this.label12.Text = "USCG:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTracks
            // 
            this.txtTracks.Location = new System.Drawing.Point(119, 290);
            this.txtTracks.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTracks.Name = "txtTracks";
            this.txtTracks.ReadOnly = true;
            this.txtTracks.Size = new System.Drawing.Size(69, 23);
            this.txtTracks.TabIndex = 22;
            this.txtTracks.Text = "-999";
            this.txtTracks.Visible = false;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(19, 76);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(98, 23);
            this.label15.TabIndex = 2;
            this.label15.Text = "Vessel Type:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDeadweight
            // 
            this.txtDeadweight.Location = new System.Drawing.Point(439, 182);
            this.txtDeadweight.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtDeadweight.Name = "txtDeadweight";
            this.txtDeadweight.Size = new System.Drawing.Size(69, 23);
            this.txtDeadweight.TabIndex = 28;
            this.txtDeadweight.Text = "-999";
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(285, 50);
            this.label18.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(150, 23);
            this.label18.TabIndex = 2;
            this.label18.Text = "Max. Draft (m):";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label67
            // 
            this.label67.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label67.Location = new System.Drawing.Point(247, 129);
            this.label67.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(188, 23);
            this.label67.TabIndex = 21;
            this.label67.Text = "Stern to Propeller (m):";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label67, "Horizontal distance from stern to propeller");
            // 
            // txtGross
            // 
            this.txtGross.Location = new System.Drawing.Point(439, 156);
            this.txtGross.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtGross.Name = "txtGross";
            this.txtGross.Size = new System.Drawing.Size(69, 23);
            this.txtGross.TabIndex = 27;
            this.txtGross.Text = "-999";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(9, 50);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(107, 23);
            this.label13.TabIndex = 2;
            this.label13.Text = "Ship Name:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDistFromStern
            // 
            this.txtDistFromStern.Location = new System.Drawing.Point(439, 129);
            this.txtDistFromStern.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtDistFromStern.Name = "txtDistFromStern";
            this.txtDistFromStern.Size = new System.Drawing.Size(69, 23);
            this.txtDistFromStern.TabIndex = 26;
            this.txtDistFromStern.Text = "-999";
            // 
            // txtLOA
            // 
            this.txtLOA.Location = new System.Drawing.Point(119, 209);
            this.txtLOA.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtLOA.Name = "txtLOA";
            this.txtLOA.Size = new System.Drawing.Size(69, 23);
            this.txtLOA.TabIndex = 19;
            this.txtLOA.Text = "-999";
            this.toolTip1.SetToolTip(this.txtLOA, "Used for plan view plots and animations");
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label19.Location = new System.Drawing.Point(6, 235);
            this.label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(111, 23);
            this.label19.TabIndex = 2;
            this.label19.Text = "Breadth (m):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxRevolution
            // 
            this.lblMaxRevolution.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblMaxRevolution.Location = new System.Drawing.Point(241, 262);
            this.lblMaxRevolution.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMaxRevolution.Name = "lblMaxRevolution";
            this.lblMaxRevolution.Size = new System.Drawing.Size(194, 23);
            this.lblMaxRevolution.TabIndex = 19;
            this.lblMaxRevolution.Text = "Max. Revolutions (RPM):";
            this.lblMaxRevolution.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDepth
            // 
            this.txtDepth.Location = new System.Drawing.Point(119, 262);
            this.txtDepth.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtDepth.Name = "txtDepth";
            this.txtDepth.Size = new System.Drawing.Size(69, 23);
            this.txtDepth.TabIndex = 21;
            this.txtDepth.Text = "-999";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(19, 182);
            this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(98, 23);
            this.label16.TabIndex = 2;
            this.label16.Text = "Year Built:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxRevolution
            // 
            this.txtMaxRevolution.Location = new System.Drawing.Point(439, 262);
            this.txtMaxRevolution.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMaxRevolution.Name = "txtMaxRevolution";
            this.txtMaxRevolution.Size = new System.Drawing.Size(69, 23);
            this.txtMaxRevolution.TabIndex = 30;
            this.txtMaxRevolution.Text = "-999";
            // 
            // txtCallSign
            // 
            this.txtCallSign.Location = new System.Drawing.Point(119, 156);
            this.txtCallSign.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtCallSign.Name = "txtCallSign";
            this.txtCallSign.Size = new System.Drawing.Size(69, 23);
            this.txtCallSign.TabIndex = 17;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(288, 76);
            this.label20.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(147, 23);
            this.label20.TabIndex = 2;
            this.label20.Text = "Min. Draft (m):";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkUse
            // 
            this.chkUse.AutoSize = true;
            this.chkUse.Location = new System.Drawing.Point(439, 24);
            this.chkUse.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.chkUse.Name = "chkUse";
            this.chkUse.Size = new System.Drawing.Size(45, 19);
            this.chkUse.TabIndex = 18;
            this.chkUse.Text = "Use";
            this.chkUse.UseVisualStyleBackColor = true;
            // 
            // txtMinDraught
            // 
            this.txtMinDraught.Location = new System.Drawing.Point(439, 76);
            this.txtMinDraught.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMinDraught.Name = "txtMinDraught";
            this.txtMinDraught.Size = new System.Drawing.Size(69, 23);
            this.txtMinDraught.TabIndex = 24;
            this.txtMinDraught.Text = "-999";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(13, 156);
            this.label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(104, 23);
            this.label14.TabIndex = 2;
            this.label14.Text = "Call Sign:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMaxHorsepower
            // 
            this.lblMaxHorsepower.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblMaxHorsepower.Location = new System.Drawing.Point(241, 262);
            this.lblMaxHorsepower.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMaxHorsepower.Name = "lblMaxHorsepower";
            this.lblMaxHorsepower.Size = new System.Drawing.Size(194, 23);
            this.lblMaxHorsepower.TabIndex = 2;
            this.lblMaxHorsepower.Text = "Max. Horsepower (HP):";
            this.lblMaxHorsepower.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtYearBuilt
            // 
            this.txtYearBuilt.Location = new System.Drawing.Point(119, 182);
            this.txtYearBuilt.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtYearBuilt.Name = "txtYearBuilt";
            this.txtYearBuilt.Size = new System.Drawing.Size(69, 23);
            this.txtYearBuilt.TabIndex = 18;
            // 
            // txtMMSI
            // 
            this.txtMMSI.Location = new System.Drawing.Point(119, 22);
            this.txtMMSI.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMMSI.Name = "txtMMSI";
            this.txtMMSI.Size = new System.Drawing.Size(157, 23);
            this.txtMMSI.TabIndex = 12;
            this.txtMMSI.Text = "0";
            this.toolTip1.SetToolTip(this.txtMMSI, "Unique numeric code, typically the MMSI code");
            this.txtMMSI.Leave += new System.EventHandler(this.txtMMSI_Leave);
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(16, 262);
            this.label21.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(100, 23);
            this.label21.TabIndex = 2;
            this.label21.Text = "Hull Depth (m):";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(245, 209);
            this.label30.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(190, 23);
            this.label30.TabIndex = 2;
            this.label30.Text = "Output Frequency (min.):";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBreadth
            // 
            this.txtBreadth.Location = new System.Drawing.Point(119, 235);
            this.txtBreadth.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtBreadth.Name = "txtBreadth";
            this.txtBreadth.Size = new System.Drawing.Size(69, 23);
            this.txtBreadth.TabIndex = 20;
            this.txtBreadth.Text = "-999";
            this.toolTip1.SetToolTip(this.txtBreadth, "Used for plan view plots and animations");
            // 
            // txtIMO
            // 
            this.txtIMO.Location = new System.Drawing.Point(119, 103);
            this.txtIMO.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtIMO.Name = "txtIMO";
            this.txtIMO.Size = new System.Drawing.Size(69, 23);
            this.txtIMO.TabIndex = 15;
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label17.Location = new System.Drawing.Point(2, 209);
            this.label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(114, 23);
            this.label17.TabIndex = 2;
            this.label17.Text = "Length (m):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label17, "Length at waterline");
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label26.Location = new System.Drawing.Point(241, 103);
            this.label26.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(194, 23);
            this.label26.TabIndex = 2;
            this.label26.Text = "AIS Antenna to Stern (m):";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxDraught
            // 
            this.txtMaxDraught.Location = new System.Drawing.Point(439, 50);
            this.txtMaxDraught.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMaxDraught.Name = "txtMaxDraught";
            this.txtMaxDraught.Size = new System.Drawing.Size(69, 23);
            this.txtMaxDraught.TabIndex = 23;
            this.txtMaxDraught.Text = "-999";
            // 
            // txtUSCG
            // 
            this.txtUSCG.Location = new System.Drawing.Point(119, 129);
            this.txtUSCG.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtUSCG.Name = "txtUSCG";
            this.txtUSCG.Size = new System.Drawing.Size(69, 23);
            this.txtUSCG.TabIndex = 16;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(247, 156);
            this.label22.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(188, 23);
            this.label22.TabIndex = 2;
            this.label22.Text = "Gross Tonnage:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(6, 290);
            this.label27.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(111, 23);
            this.label27.TabIndex = 2;
            this.label27.Text = "Number of Tracks:";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label27.Visible = false;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(119, 50);
            this.txtName.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(157, 23);
            this.txtName.TabIndex = 13;
            // 
            // txtType
            // 
            this.txtType.Location = new System.Drawing.Point(119, 76);
            this.txtType.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(157, 23);
            this.txtType.TabIndex = 14;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(259, 182);
            this.label23.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(176, 23);
            this.label23.TabIndex = 2;
            this.label23.Text = "Deadweight Tonnage (MT):";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPagePropeller
            // 
            this.tabPagePropeller.Controls.Add(this.label29);
            this.tabPagePropeller.Controls.Add(this.label31);
            this.tabPagePropeller.Controls.Add(this.label43);
            this.tabPagePropeller.Controls.Add(this.txtNumProps);
            this.tabPagePropeller.Controls.Add(this.txtPropDiam);
            this.tabPagePropeller.Controls.Add(this.txtThrustCoeff);
            this.tabPagePropeller.Controls.Add(this.txtPropOffset);
            this.tabPagePropeller.Controls.Add(this.label41);
            this.tabPagePropeller.Controls.Add(this.txtDucted);
            this.tabPagePropeller.Controls.Add(this.txtDistBetweenProps);
            this.tabPagePropeller.Controls.Add(this.label44);
            this.tabPagePropeller.Controls.Add(this.txtPitch);
            this.tabPagePropeller.Controls.Add(this.label42);
            this.tabPagePropeller.Controls.Add(this.label45);
            this.tabPagePropeller.Controls.Add(this.txtBladeAreaRatio);
            this.tabPagePropeller.Controls.Add(this.label39);
            this.tabPagePropeller.Controls.Add(this.label40);
            this.tabPagePropeller.Controls.Add(this.label37);
            this.tabPagePropeller.Controls.Add(this.label28);
            this.tabPagePropeller.Controls.Add(this.txtNumBlades);
            this.tabPagePropeller.Controls.Add(this.txtPropHubDiam);
            this.tabPagePropeller.Location = new System.Drawing.Point(4, 24);
            this.tabPagePropeller.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPagePropeller.Name = "tabPagePropeller";
            this.tabPagePropeller.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPagePropeller.Size = new System.Drawing.Size(534, 353);
            this.tabPagePropeller.TabIndex = 1;
            this.tabPagePropeller.Text = "Propeller Info";
            this.tabPagePropeller.UseVisualStyleBackColor = true;
            // 
            // label29
            // 
            this.label29.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.label29.Location = new System.Drawing.Point(204, 298);
            this.label29.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(226, 23);
            this.label29.TabIndex = 27;
            this.label29.Text = "All Fields are Required";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(76, 25);
            this.label31.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(252, 23);
            this.label31.TabIndex = 5;
            this.label31.Text = "Number of Propellers:";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label43
            // 
            this.label43.Location = new System.Drawing.Point(97, 185);
            this.label43.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(231, 23);
            this.label43.TabIndex = 9;
            this.label43.Text = "Blade Area Ratio:";
            this.label43.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNumProps
            // 
            this.txtNumProps.Location = new System.Drawing.Point(336, 25);
            this.txtNumProps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtNumProps.Name = "txtNumProps";
            this.txtNumProps.Size = new System.Drawing.Size(97, 23);
            this.txtNumProps.TabIndex = 32;
            this.txtNumProps.Text = "-999";
            // 
            // txtPropDiam
            // 
            this.txtPropDiam.Location = new System.Drawing.Point(336, 78);
            this.txtPropDiam.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtPropDiam.Name = "txtPropDiam";
            this.txtPropDiam.Size = new System.Drawing.Size(97, 23);
            this.txtPropDiam.TabIndex = 34;
            this.txtPropDiam.Text = "0";
            // 
            // txtThrustCoeff
            // 
            this.txtThrustCoeff.Location = new System.Drawing.Point(336, 265);
            this.txtThrustCoeff.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtThrustCoeff.Name = "txtThrustCoeff";
            this.txtThrustCoeff.Size = new System.Drawing.Size(97, 23);
            this.txtThrustCoeff.TabIndex = 41;
            this.txtThrustCoeff.Text = "-999";
            this.toolTip1.SetToolTip(this.txtThrustCoeff, "Gross tonnage (metric tons)");
            // 
            // txtPropOffset
            // 
            this.txtPropOffset.Location = new System.Drawing.Point(336, 158);
            this.txtPropOffset.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtPropOffset.Name = "txtPropOffset";
            this.txtPropOffset.Size = new System.Drawing.Size(97, 23);
            this.txtPropOffset.TabIndex = 37;
            this.txtPropOffset.Text = "0";
            this.toolTip1.SetToolTip(this.txtPropOffset, "Vertical distance from current track draft to the propeller shaft centerline");
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(93, 265);
            this.label41.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(234, 23);
            this.label41.TabIndex = 10;
            this.label41.Text = "Thrust Coefficient:";
            this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label41, "Thrust coefficient (dependent on propeller and applied power):");
            // 
            // txtDucted
            // 
            this.txtDucted.Location = new System.Drawing.Point(336, 238);
            this.txtDucted.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtDucted.Name = "txtDucted";
            this.txtDucted.Size = new System.Drawing.Size(97, 23);
            this.txtDucted.TabIndex = 40;
            this.txtDucted.Text = "0";
            // 
            // txtDistBetweenProps
            // 
            this.txtDistBetweenProps.Location = new System.Drawing.Point(336, 132);
            this.txtDistBetweenProps.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtDistBetweenProps.Name = "txtDistBetweenProps";
            this.txtDistBetweenProps.Size = new System.Drawing.Size(97, 23);
            this.txtDistBetweenProps.TabIndex = 36;
            this.txtDistBetweenProps.Text = "0";
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(130, 211);
            this.label44.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(198, 23);
            this.label44.TabIndex = 8;
            this.label44.Text = "Pitch Ratio:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPitch
            // 
            this.txtPitch.Location = new System.Drawing.Point(336, 211);
            this.txtPitch.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtPitch.Name = "txtPitch";
            this.txtPitch.Size = new System.Drawing.Size(97, 23);
            this.txtPitch.TabIndex = 39;
            this.txtPitch.Text = "0";
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(41, 52);
            this.label42.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(287, 23);
            this.label42.TabIndex = 11;
            this.label42.Text = "Number of Propeller Blades:";
            this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(98, 238);
            this.label45.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(230, 23);
            this.label45.TabIndex = 8;
            this.label45.Text = "Ducted Propeller:";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBladeAreaRatio
            // 
            this.txtBladeAreaRatio.Location = new System.Drawing.Point(336, 185);
            this.txtBladeAreaRatio.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtBladeAreaRatio.Name = "txtBladeAreaRatio";
            this.txtBladeAreaRatio.Size = new System.Drawing.Size(97, 23);
            this.txtBladeAreaRatio.TabIndex = 38;
            this.txtBladeAreaRatio.Text = "0";
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(43, 106);
            this.label39.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(285, 23);
            this.label39.TabIndex = 8;
            this.label39.Text = "Propeller Hub Diameter (m):";
            this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(70, 78);
            this.label40.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(258, 23);
            this.label40.TabIndex = 9;
            this.label40.Text = "Propeller Diameter (m):";
            this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label37
            // 
            this.label37.Location = new System.Drawing.Point(18, 158);
            this.label37.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(310, 23);
            this.label37.TabIndex = 6;
            this.label37.Text = "Distance from Draft to Shaft (m):";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(12, 132);
            this.label28.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(316, 23);
            this.label28.TabIndex = 4;
            this.label28.Text = "Distance Between Propellers (m):";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNumBlades
            // 
            this.txtNumBlades.Location = new System.Drawing.Point(336, 52);
            this.txtNumBlades.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtNumBlades.Name = "txtNumBlades";
            this.txtNumBlades.Size = new System.Drawing.Size(97, 23);
            this.txtNumBlades.TabIndex = 33;
            this.txtNumBlades.Text = "-999";
            // 
            // txtPropHubDiam
            // 
            this.txtPropHubDiam.Location = new System.Drawing.Point(336, 106);
            this.txtPropHubDiam.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtPropHubDiam.Name = "txtPropHubDiam";
            this.txtPropHubDiam.Size = new System.Drawing.Size(97, 23);
            this.txtPropHubDiam.TabIndex = 35;
            this.txtPropHubDiam.Text = "0";
            // 
            // tabPageTrackInfo
            // 
            this.tabPageTrackInfo.Controls.Add(this.groupBox10);
            this.tabPageTrackInfo.Location = new System.Drawing.Point(4, 24);
            this.tabPageTrackInfo.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageTrackInfo.Name = "tabPageTrackInfo";
            this.tabPageTrackInfo.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageTrackInfo.Size = new System.Drawing.Size(534, 353);
            this.tabPageTrackInfo.TabIndex = 2;
            this.tabPageTrackInfo.Text = "Track Info";
            this.tabPageTrackInfo.UseVisualStyleBackColor = true;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.btnShift_Track);
            this.groupBox10.Controls.Add(this.btnDelTrack);
            this.groupBox10.Controls.Add(this.nudTrack);
            this.groupBox10.Controls.Add(this.txtShipTracks);
            this.groupBox10.Controls.Add(this.txtInvalid);
            this.groupBox10.Controls.Add(this.txtMissing);
            this.groupBox10.Controls.Add(this.txtMaxDist);
            this.groupBox10.Controls.Add(this.txtMaxDT);
            this.groupBox10.Controls.Add(this.label50);
            this.groupBox10.Controls.Add(this.label51);
            this.groupBox10.Controls.Add(this.label52);
            this.groupBox10.Controls.Add(this.txtTrackEnd);
            this.groupBox10.Controls.Add(this.label46);
            this.groupBox10.Controls.Add(this.txtPoints);
            this.groupBox10.Controls.Add(this.label53);
            this.groupBox10.Controls.Add(this.label54);
            this.groupBox10.Controls.Add(this.label55);
            this.groupBox10.Controls.Add(this.label58);
            this.groupBox10.Controls.Add(this.label59);
            this.groupBox10.Controls.Add(this.txtTrackBegin);
            this.groupBox10.Location = new System.Drawing.Point(9, 7);
            this.groupBox10.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox10.Size = new System.Drawing.Size(511, 338);
            this.groupBox10.TabIndex = 22;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Selected Ship";
            // 
            // btnShift_Track
            // 
            this.btnShift_Track.Location = new System.Drawing.Point(274, 142);
            this.btnShift_Track.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnShift_Track.Name = "btnShift_Track";
            this.btnShift_Track.Size = new System.Drawing.Size(58, 23);
            this.btnShift_Track.TabIndex = 23;
            this.btnShift_Track.Text = "Shift";
            this.toolTip1.SetToolTip(this.btnShift_Track, "Time shift the current ships tracks by an offset.");
            this.btnShift_Track.UseVisualStyleBackColor = true;
            this.btnShift_Track.Click += new System.EventHandler(this.btnShift_Track_Click);
            // 
            // btnDelTrack
            // 
            this.btnDelTrack.Location = new System.Drawing.Point(349, 142);
            this.btnDelTrack.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnDelTrack.Name = "btnDelTrack";
            this.btnDelTrack.Size = new System.Drawing.Size(141, 23);
            this.btnDelTrack.TabIndex = 21;
            this.btnDelTrack.Text = "Delete Current Track";
            this.btnDelTrack.UseVisualStyleBackColor = true;
            this.btnDelTrack.Click += new System.EventHandler(this.btnDelTrack_Click);
            // 
            // nudTrack
            // 
            this.nudTrack.Location = new System.Drawing.Point(175, 31);
            this.nudTrack.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.nudTrack.Name = "nudTrack";
            this.nudTrack.Size = new System.Drawing.Size(71, 23);
            this.nudTrack.TabIndex = 42;
            this.nudTrack.ValueChanged += new System.EventHandler(this.nudTrack_ValueChanged);
            // 
            // txtShipTracks
            // 
            this.txtShipTracks.Location = new System.Drawing.Point(419, 31);
            this.txtShipTracks.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtShipTracks.Name = "txtShipTracks";
            this.txtShipTracks.ReadOnly = true;
            this.txtShipTracks.Size = new System.Drawing.Size(70, 23);
            this.txtShipTracks.TabIndex = 47;
            this.txtShipTracks.Text = "0";
            this.toolTip1.SetToolTip(this.txtShipTracks, "Frequency of PW_MESH*.out output (minutes)");
            // 
            // txtInvalid
            // 
            this.txtInvalid.Location = new System.Drawing.Point(175, 114);
            this.txtInvalid.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtInvalid.Name = "txtInvalid";
            this.txtInvalid.ReadOnly = true;
            this.txtInvalid.Size = new System.Drawing.Size(70, 23);
            this.txtInvalid.TabIndex = 45;
            this.txtInvalid.Text = "0";
            // 
            // txtMissing
            // 
            this.txtMissing.Location = new System.Drawing.Point(419, 114);
            this.txtMissing.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMissing.Name = "txtMissing";
            this.txtMissing.ReadOnly = true;
            this.txtMissing.Size = new System.Drawing.Size(70, 23);
            this.txtMissing.TabIndex = 50;
            this.txtMissing.Text = "0";
            this.toolTip1.SetToolTip(this.txtMissing, "Distance from AIS antenna to stern of ship (meters)");
            // 
            // txtMaxDist
            // 
            this.txtMaxDist.Location = new System.Drawing.Point(419, 87);
            this.txtMaxDist.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMaxDist.Name = "txtMaxDist";
            this.txtMaxDist.ReadOnly = true;
            this.txtMaxDist.Size = new System.Drawing.Size(70, 23);
            this.txtMaxDist.TabIndex = 49;
            this.txtMaxDist.Text = "0";
            // 
            // txtMaxDT
            // 
            this.txtMaxDT.Location = new System.Drawing.Point(175, 87);
            this.txtMaxDT.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMaxDT.Name = "txtMaxDT";
            this.txtMaxDT.ReadOnly = true;
            this.txtMaxDT.Size = new System.Drawing.Size(70, 23);
            this.txtMaxDT.TabIndex = 44;
            this.txtMaxDT.Text = "0";
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(33, 32);
            this.label50.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(138, 22);
            this.label50.TabIndex = 11;
            this.label50.Text = "Current Track:";
            this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label51
            // 
            this.label51.Location = new System.Drawing.Point(41, 60);
            this.label51.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(130, 22);
            this.label51.TabIndex = 8;
            this.label51.Text = "Track Begin:";
            this.label51.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label52
            // 
            this.label52.Location = new System.Drawing.Point(294, 60);
            this.label52.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(120, 22);
            this.label52.TabIndex = 4;
            this.label52.Text = "Track End:";
            this.label52.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrackEnd
            // 
            this.txtTrackEnd.Location = new System.Drawing.Point(419, 59);
            this.txtTrackEnd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrackEnd.Name = "txtTrackEnd";
            this.txtTrackEnd.ReadOnly = true;
            this.txtTrackEnd.Size = new System.Drawing.Size(70, 23);
            this.txtTrackEnd.TabIndex = 48;
            this.txtTrackEnd.Text = "0";
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(14, 115);
            this.label46.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(156, 22);
            this.label46.TabIndex = 6;
            this.label46.Text = "Invalid Data Points:";
            this.label46.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPoints
            // 
            this.txtPoints.Location = new System.Drawing.Point(175, 142);
            this.txtPoints.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtPoints.Name = "txtPoints";
            this.txtPoints.ReadOnly = true;
            this.txtPoints.Size = new System.Drawing.Size(70, 23);
            this.txtPoints.TabIndex = 46;
            this.txtPoints.Text = "0";
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(257, 115);
            this.label53.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(158, 22);
            this.label53.TabIndex = 6;
            this.label53.Text = "Missing Data Points:";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(14, 143);
            this.label54.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(156, 22);
            this.label54.TabIndex = 9;
            this.label54.Text = "Number of Points:";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label55
            // 
            this.label55.Location = new System.Drawing.Point(257, 88);
            this.label55.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(158, 22);
            this.label55.TabIndex = 7;
            this.label55.Text = "Max. Track Gap (m):";
            this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(260, 32);
            this.label58.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(154, 22);
            this.label58.TabIndex = 5;
            this.label58.Text = "Number of Tracks:";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label59
            // 
            this.label59.Location = new System.Drawing.Point(6, 88);
            this.label59.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(164, 22);
            this.label59.TabIndex = 7;
            this.label59.Text = "Max. Track Gap (hours):";
            this.label59.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrackBegin
            // 
            this.txtTrackBegin.Location = new System.Drawing.Point(175, 59);
            this.txtTrackBegin.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrackBegin.Name = "txtTrackBegin";
            this.txtTrackBegin.ReadOnly = true;
            this.txtTrackBegin.Size = new System.Drawing.Size(70, 23);
            this.txtTrackBegin.TabIndex = 43;
            this.txtTrackBegin.Text = "0";
            // 
            // tabPageEditParam
            // 
            this.tabPageEditParam.Controls.Add(this.groupBox16);
            this.tabPageEditParam.Controls.Add(this.groupBox15);
            this.tabPageEditParam.Controls.Add(this.lblSelected);
            this.tabPageEditParam.Controls.Add(this.label63);
            this.tabPageEditParam.Location = new System.Drawing.Point(4, 24);
            this.tabPageEditParam.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageEditParam.Name = "tabPageEditParam";
            this.tabPageEditParam.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tabPageEditParam.Size = new System.Drawing.Size(534, 353);
            this.tabPageEditParam.TabIndex = 3;
            this.tabPageEditParam.Text = "Edit Parameter";
            this.tabPageEditParam.UseVisualStyleBackColor = true;
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.txtDefaultValue);
            this.groupBox16.Controls.Add(this.cbxField);
            this.groupBox16.Controls.Add(this.btnAssign);
            this.groupBox16.Controls.Add(this.label62);
            this.groupBox16.Controls.Add(this.label61);
            this.groupBox16.Location = new System.Drawing.Point(19, 209);
            this.groupBox16.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox16.Size = new System.Drawing.Size(503, 58);
            this.groupBox16.TabIndex = 9;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Batch Assignment to Selected Ships";
            // 
            // txtDefaultValue
            // 
            this.txtDefaultValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtDefaultValue.Location = new System.Drawing.Point(392, 23);
            this.txtDefaultValue.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDefaultValue.Name = "txtDefaultValue";
            this.txtDefaultValue.Size = new System.Drawing.Size(37, 20);
            this.txtDefaultValue.TabIndex = 63;
            this.txtDefaultValue.Text = "0";
            this.txtDefaultValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cbxField
            // 
            this.cbxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxField.FormattingEnabled = true;
            this.cbxField.Items.AddRange(new object[] {
            "MMSI",
            "Length (m)",
            "Breadth (m)",
            "Hull depth (m)",
            "Max. draft (m)",
            "Min. draft (m)",
            "Gross Tonnage",
            "Deadweight Tonnage (metric tons)",
            "Number of Propellers",
            "Number of Propeller Blades",
            "Propeller Diameter (m)",
            "Propeller Hub Diameter (m)",
            "Distance between Propellers (m)",
            "Distance from Stern to Propeller (m)",
            "Distance from AIS Antenna to Stern (m)",
            "Distance from Draft to Shaft (m)",
            "Max. Revolutions (RPM)",
            "Max. Horsepower (HP)",
            "Thrust Coefficient",
            "Blade Area Ratio",
            "Blade Pitch Ratio",
            "Ducted Propeller (0=none, 1=ducted)",
            "Output Frequency (min.)",
            "Active Flag (0=inactive, 1=active)"});
            this.cbxField.Location = new System.Drawing.Point(100, 23);
            this.cbxField.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxField.Name = "cbxField";
            this.cbxField.Size = new System.Drawing.Size(248, 21);
            this.cbxField.TabIndex = 62;
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(436, 21);
            this.btnAssign.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(58, 27);
            this.btnAssign.TabIndex = 64;
            this.btnAssign.Text = "Assign";
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // label62
            // 
            this.label62.Location = new System.Drawing.Point(344, 23);
            this.label62.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(49, 23);
            this.label62.TabIndex = 0;
            this.label62.Text = "Value:";
            this.label62.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(29, 23);
            this.label61.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(61, 23);
            this.label61.TabIndex = 0;
            this.label61.Text = "Field:";
            this.label61.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.txtCriteria3);
            this.groupBox15.Controls.Add(this.cbxCriteria1);
            this.groupBox15.Controls.Add(this.cbxVesselType);
            this.groupBox15.Controls.Add(this.cbxCriteria3);
            this.groupBox15.Controls.Add(this.label56);
            this.groupBox15.Controls.Add(this.label72);
            this.groupBox15.Controls.Add(this.label57);
            this.groupBox15.Controls.Add(this.cbxOperator3);
            this.groupBox15.Controls.Add(this.cbxOperator1);
            this.groupBox15.Controls.Add(this.label60);
            this.groupBox15.Controls.Add(this.cbxOperator2);
            this.groupBox15.Controls.Add(this.cbxCriteria2);
            this.groupBox15.Controls.Add(this.txtCriteria2);
            this.groupBox15.Controls.Add(this.txtCriteria1);
            this.groupBox15.Controls.Add(this.btnSelect);
            this.groupBox15.Location = new System.Drawing.Point(19, 6);
            this.groupBox15.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.groupBox15.Size = new System.Drawing.Size(503, 166);
            this.groupBox15.TabIndex = 9;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Ship Selection";
            // 
            // txtCriteria3
            // 
            this.txtCriteria3.Location = new System.Drawing.Point(436, 84);
            this.txtCriteria3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtCriteria3.Name = "txtCriteria3";
            this.txtCriteria3.Size = new System.Drawing.Size(58, 23);
            this.txtCriteria3.TabIndex = 59;
            this.txtCriteria3.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria3, "Units of criteria are based on the type of criteria");
            // 
            // cbxCriteria1
            // 
            this.cbxCriteria1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCriteria1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxCriteria1.FormattingEnabled = true;
            this.cbxCriteria1.Items.AddRange(new object[] {
            "No Criteria",
            "MMSI",
            "Length (m)",
            "Breadth (m)",
            "Hull depth (m)",
            "Max. draft (m)",
            "Min. draft (m)",
            "Gross Tonnage",
            "Deadweight Tonnage (metric tons)",
            "Number of Propellers",
            "Number of Propeller Blades",
            "Propeller Diameter (m)",
            "Propeller Hub Diameter (m)",
            "Distance between Propellers (m)",
            "Distance from Stern to Propeller (m)",
            "Distance from AIS Antenna to Stern (m)",
            "Distance from Draft to Shaft (m)",
            "Max. Revolutions (RPM)",
            "Max. Horsepower (HP)",
            "Thrust Coefficient",
            "Blade Area Ratio",
            "Blade Pitch Ratio",
            "Ducted Propeller (0=none, 1=ducted)",
            "Output Frequency (min.)",
            "Active Flag (0=inactive, 1=active)"});
            this.cbxCriteria1.Location = new System.Drawing.Point(98, 23);
            this.cbxCriteria1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria1.Name = "cbxCriteria1";
            this.cbxCriteria1.Size = new System.Drawing.Size(250, 21);
            this.cbxCriteria1.TabIndex = 51;
            // 
            // cbxVesselType
            // 
            this.cbxVesselType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVesselType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxVesselType.FormattingEnabled = true;
            this.cbxVesselType.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxVesselType.Location = new System.Drawing.Point(98, 118);
            this.cbxVesselType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxVesselType.Name = "cbxVesselType";
            this.cbxVesselType.Size = new System.Drawing.Size(250, 21);
            this.cbxVesselType.TabIndex = 60;
            // 
            // cbxCriteria3
            // 
            this.cbxCriteria3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCriteria3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxCriteria3.FormattingEnabled = true;
            this.cbxCriteria3.Items.AddRange(new object[] {
            "No Criteria",
            "MMSI",
            "Length (m)",
            "Breadth (m)",
            "Hull depth (m)",
            "Max. draft (m)",
            "Min. draft (m)",
            "Gross Tonnage",
            "Deadweight Tonnage (metric tons)",
            "Number of Propellers",
            "Number of Propeller Blades",
            "Propeller Diameter (m)",
            "Propeller Hub Diameter (m)",
            "Distance between Propellers (m)",
            "Distance from Stern to Propeller (m)",
            "Distance from AIS Antenna to Stern (m)",
            "Distance from Draft to Shaft (m)",
            "Max. Revolutions (RPM)",
            "Max. Horsepower (HP)",
            "Thrust Coefficient",
            "Blade Area Ratio",
            "Blade Pitch Ratio",
            "Ducted Propeller (0=none, 1=ducted)",
            "Output Frequency (min.)",
            "Active Flag (0=inactive, 1=active)"});
            this.cbxCriteria3.Location = new System.Drawing.Point(98, 84);
            this.cbxCriteria3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria3.Name = "cbxCriteria3";
            this.cbxCriteria3.Size = new System.Drawing.Size(250, 21);
            this.cbxCriteria3.TabIndex = 57;
            // 
            // label56
            // 
            this.label56.Location = new System.Drawing.Point(22, 23);
            this.label56.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(70, 23);
            this.label56.TabIndex = 39;
            this.label56.Text = "Select If";
            this.label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(46, 84);
            this.label72.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(47, 23);
            this.label72.TabIndex = 40;
            this.label72.Text = "And";
            this.label72.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label57
            // 
            this.label57.Location = new System.Drawing.Point(46, 53);
            this.label57.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(47, 23);
            this.label57.TabIndex = 40;
            this.label57.Text = "And";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxOperator3
            // 
            this.cbxOperator3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOperator3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxOperator3.FormattingEnabled = true;
            this.cbxOperator3.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator3.Location = new System.Drawing.Point(359, 84);
            this.cbxOperator3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator3.Name = "cbxOperator3";
            this.cbxOperator3.Size = new System.Drawing.Size(65, 21);
            this.cbxOperator3.TabIndex = 58;
            // 
            // cbxOperator1
            // 
            this.cbxOperator1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOperator1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxOperator1.FormattingEnabled = true;
            this.cbxOperator1.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator1.Location = new System.Drawing.Point(359, 23);
            this.cbxOperator1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator1.Name = "cbxOperator1";
            this.cbxOperator1.Size = new System.Drawing.Size(65, 21);
            this.cbxOperator1.TabIndex = 52;
            // 
            // label60
            // 
            this.label60.Location = new System.Drawing.Point(5, 118);
            this.label60.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(88, 23);
            this.label60.TabIndex = 44;
            this.label60.Text = "Vessel Type:";
            this.label60.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxOperator2
            // 
            this.cbxOperator2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOperator2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxOperator2.FormattingEnabled = true;
            this.cbxOperator2.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator2.Location = new System.Drawing.Point(359, 53);
            this.cbxOperator2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator2.Name = "cbxOperator2";
            this.cbxOperator2.Size = new System.Drawing.Size(65, 21);
            this.cbxOperator2.TabIndex = 55;
            // 
            // cbxCriteria2
            // 
            this.cbxCriteria2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCriteria2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxCriteria2.FormattingEnabled = true;
            this.cbxCriteria2.Items.AddRange(new object[] {
            "No Criteria",
            "MMSI",
            "Length (m)",
            "Breadth (m)",
            "Hull depth (m)",
            "Max. draft (m)",
            "Min. draft (m)",
            "Gross Tonnage",
            "Deadweight Tonnage (metric tons)",
            "Number of Propellers",
            "Number of Propeller Blades",
            "Propeller Diameter (m)",
            "Propeller Hub Diameter (m)",
            "Distance between Propellers (m)",
            "Distance from Stern to Propeller (m)",
            "Distance from AIS Antenna to Stern (m)",
            "Distance from Draft to Shaft (m)",
            "Max. Revolutions (RPM)",
            "Max. Horsepower (HP)",
            "Thrust Coefficient",
            "Blade Area Ratio",
            "Blade Pitch Ratio",
            "Ducted Propeller (0=none, 1=ducted)",
            "Output Frequency (min.)",
            "Active Flag (0=inactive, 1=active)"});
            this.cbxCriteria2.Location = new System.Drawing.Point(98, 53);
            this.cbxCriteria2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria2.Name = "cbxCriteria2";
            this.cbxCriteria2.Size = new System.Drawing.Size(250, 21);
            this.cbxCriteria2.TabIndex = 54;
            // 
            // txtCriteria2
            // 
            this.txtCriteria2.Location = new System.Drawing.Point(436, 53);
            this.txtCriteria2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtCriteria2.Name = "txtCriteria2";
            this.txtCriteria2.Size = new System.Drawing.Size(58, 23);
            this.txtCriteria2.TabIndex = 56;
            this.txtCriteria2.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria2, "Units of criteria are based on the type of criteria");
            // 
            // txtCriteria1
            // 
            this.txtCriteria1.Location = new System.Drawing.Point(436, 23);
            this.txtCriteria1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtCriteria1.Name = "txtCriteria1";
            this.txtCriteria1.Size = new System.Drawing.Size(58, 23);
            this.txtCriteria1.TabIndex = 53;
            this.txtCriteria1.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria1, "Units of criteria are based on the type of criteria");
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(436, 118);
            this.btnSelect.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(58, 27);
            this.btnSelect.TabIndex = 61;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // lblSelected
            // 
            this.lblSelected.AutoSize = true;
            this.lblSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblSelected.Location = new System.Drawing.Point(180, 183);
            this.lblSelected.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSelected.Name = "lblSelected";
            this.lblSelected.Size = new System.Drawing.Size(14, 13);
            this.lblSelected.TabIndex = 0;
            this.lblSelected.Text = "0";
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(19, 183);
            this.label63.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(146, 15);
            this.label63.TabIndex = 0;
            this.label63.Text = "Number of Selected Ships:";
            // 
            // txtFindText
            // 
            this.txtFindText.Location = new System.Drawing.Point(9, 430);
            this.txtFindText.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtFindText.Name = "txtFindText";
            this.txtFindText.Size = new System.Drawing.Size(122, 23);
            this.txtFindText.TabIndex = 3;
            this.txtFindText.Text = "Search by Name";
            this.toolTip1.SetToolTip(this.txtFindText, "Enter the text to Order by ship name contain");
            this.txtFindText.Enter += new System.EventHandler(this.txtFindText_Enter);
            this.txtFindText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFindText_KeyDown);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(7, 425);
            this.label24.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(0, 15);
            this.label24.TabIndex = 2;
            // 
            // btnSearch
            // 
            this.btnSearch.BackgroundImage = global::EVRALIX.EE.Properties.Resources._326;
            this.btnSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnSearch.Location = new System.Drawing.Point(135, 429);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(26, 25);
            this.btnSearch.TabIndex = 0;
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(8, 392);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(68, 25);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAddShip_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(102, 392);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(68, 25);
            this.btnDelete.TabIndex = 0;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDeleteShip_Click);
            // 
            // cbxOnline
            // 
            this.cbxOnline.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOnline.Enabled = false;
            this.cbxOnline.FormattingEnabled = true;
            this.cbxOnline.Location = new System.Drawing.Point(420, 430);
            this.cbxOnline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxOnline.Name = "cbxOnline";
            this.cbxOnline.Size = new System.Drawing.Size(174, 23);
            this.cbxOnline.TabIndex = 11;
            // 
            // label64
            // 
            this.label64.Location = new System.Drawing.Point(294, 430);
            this.label64.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(121, 23);
            this.label64.TabIndex = 10;
            this.label64.Text = "Get Ship Info From:";
            this.label64.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPageTrack
            // 
            this.tabPageTrack.Controls.Add(this.lstPWShips);
            this.tabPageTrack.Controls.Add(this.btnPWAdd);
            this.tabPageTrack.Controls.Add(this.btnPWDelete);
            this.tabPageTrack.Controls.Add(this.btnViewTrackTable);
            this.tabPageTrack.Controls.Add(this.btnProcessTracks);
            this.tabPageTrack.Controls.Add(this.btnFillTracks);
            this.tabPageTrack.Controls.Add(this.grpAllTracks);
            this.tabPageTrack.Controls.Add(this.grpSpecificTracks);
            this.tabPageTrack.Controls.Add(this.txtShipFindText);
            this.tabPageTrack.Controls.Add(this.btnShipSearch);
            this.tabPageTrack.Location = new System.Drawing.Point(4, 24);
            this.tabPageTrack.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageTrack.Name = "tabPageTrack";
            this.tabPageTrack.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPageTrack.Size = new System.Drawing.Size(721, 484);
            this.tabPageTrack.TabIndex = 4;
            this.tabPageTrack.Text = "Tracks";
            this.tabPageTrack.UseVisualStyleBackColor = true;
            // 
            // lstPWShips
            // 
            this.lstPWShips.FormattingEnabled = true;
            this.lstPWShips.ItemHeight = 15;
            this.lstPWShips.Location = new System.Drawing.Point(9, 8);
            this.lstPWShips.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.lstPWShips.Name = "lstPWShips";
            this.lstPWShips.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstPWShips.Size = new System.Drawing.Size(159, 379);
            this.lstPWShips.TabIndex = 125;
            this.lstPWShips.SelectedIndexChanged += new System.EventHandler(this.lstPWShips_SelectedIndexChanged);
            this.lstPWShips.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstPWShips_MouseDown);
            // 
            // btnPWAdd
            // 
            this.btnPWAdd.Location = new System.Drawing.Point(8, 392);
            this.btnPWAdd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnPWAdd.Name = "btnPWAdd";
            this.btnPWAdd.Size = new System.Drawing.Size(68, 25);
            this.btnPWAdd.TabIndex = 123;
            this.btnPWAdd.Text = "Add";
            this.btnPWAdd.UseVisualStyleBackColor = true;
            this.btnPWAdd.Click += new System.EventHandler(this.btnPWAdd_Click);
            // 
            // btnPWDelete
            // 
            this.btnPWDelete.Location = new System.Drawing.Point(102, 392);
            this.btnPWDelete.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnPWDelete.Name = "btnPWDelete";
            this.btnPWDelete.Size = new System.Drawing.Size(68, 25);
            this.btnPWDelete.TabIndex = 124;
            this.btnPWDelete.Text = "Delete";
            this.btnPWDelete.UseVisualStyleBackColor = true;
            this.btnPWDelete.Click += new System.EventHandler(this.btnPWDelete_Click);
            // 
            // btnViewTrackTable
            // 
            this.btnViewTrackTable.Location = new System.Drawing.Point(186, 429);
            this.btnViewTrackTable.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnViewTrackTable.Name = "btnViewTrackTable";
            this.btnViewTrackTable.Size = new System.Drawing.Size(136, 25);
            this.btnViewTrackTable.TabIndex = 120;
            this.btnViewTrackTable.Text = "Edit Track Table";
            this.toolTip1.SetToolTip(this.btnViewTrackTable, "Edit/Modify Individual Ship Tracks");
            this.btnViewTrackTable.UseVisualStyleBackColor = true;
            this.btnViewTrackTable.Click += new System.EventHandler(this.btnViewTrackTable_Click);
            // 
            // btnProcessTracks
            // 
            this.btnProcessTracks.Location = new System.Drawing.Point(352, 429);
            this.btnProcessTracks.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnProcessTracks.Name = "btnProcessTracks";
            this.btnProcessTracks.Size = new System.Drawing.Size(136, 25);
            this.btnProcessTracks.TabIndex = 121;
            this.btnProcessTracks.Text = "Refine Global Tracks";
            this.toolTip1.SetToolTip(this.btnProcessTracks, "Refine Global Tracks for All Ships");
            this.btnProcessTracks.UseVisualStyleBackColor = true;
            this.btnProcessTracks.Click += new System.EventHandler(this.btnProcessTracks_Click);
            // 
            // btnFillTracks
            // 
            this.btnFillTracks.Location = new System.Drawing.Point(519, 429);
            this.btnFillTracks.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnFillTracks.Name = "btnFillTracks";
            this.btnFillTracks.Size = new System.Drawing.Size(136, 25);
            this.btnFillTracks.TabIndex = 122;
            this.btnFillTracks.Text = "Fill Missing Values";
            this.toolTip1.SetToolTip(this.btnFillTracks, "Fill Missing Data Values for Global Ship Track Points");
            this.btnFillTracks.UseVisualStyleBackColor = true;
            this.btnFillTracks.Click += new System.EventHandler(this.btnFillTracks_Click);
            // 
            // grpAllTracks
            // 
            this.grpAllTracks.Controls.Add(this.txtAllTracksMissingPoints);
            this.grpAllTracks.Controls.Add(this.txtAllTracksMaxDist);
            this.grpAllTracks.Controls.Add(this.txtDateEnd);
            this.grpAllTracks.Controls.Add(this.txtCurrentShipPointTotal);
            this.grpAllTracks.Controls.Add(this.label80);
            this.grpAllTracks.Controls.Add(this.label78);
            this.grpAllTracks.Controls.Add(this.label75);
            this.grpAllTracks.Controls.Add(this.label71);
            this.grpAllTracks.Controls.Add(this.label79);
            this.grpAllTracks.Controls.Add(this.label76);
            this.grpAllTracks.Controls.Add(this.label74);
            this.grpAllTracks.Controls.Add(this.label69);
            this.grpAllTracks.Controls.Add(this.txtAllTracksInvalid);
            this.grpAllTracks.Controls.Add(this.txtAllTracksMaxDT);
            this.grpAllTracks.Controls.Add(this.txtDateBegin);
            this.grpAllTracks.Controls.Add(this.txtTrackTotal);
            this.grpAllTracks.Location = new System.Drawing.Point(170, 8);
            this.grpAllTracks.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpAllTracks.Name = "grpAllTracks";
            this.grpAllTracks.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpAllTracks.Size = new System.Drawing.Size(533, 196);
            this.grpAllTracks.TabIndex = 26;
            this.grpAllTracks.TabStop = false;
            this.grpAllTracks.Text = "All Tracks for Selected Ship";
            // 
            // txtAllTracksMissingPoints
            // 
            this.txtAllTracksMissingPoints.Location = new System.Drawing.Point(433, 115);
            this.txtAllTracksMissingPoints.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtAllTracksMissingPoints.Name = "txtAllTracksMissingPoints";
            this.txtAllTracksMissingPoints.ReadOnly = true;
            this.txtAllTracksMissingPoints.Size = new System.Drawing.Size(80, 23);
            this.txtAllTracksMissingPoints.TabIndex = 107;
            this.txtAllTracksMissingPoints.Text = "0";
            this.toolTip1.SetToolTip(this.txtAllTracksMissingPoints, "Number of points having a null or -999 for speed, course, heading, draft, or appl" +
        "ied power factor");
            // 
            // txtAllTracksMaxDist
            // 
            this.txtAllTracksMaxDist.Location = new System.Drawing.Point(433, 88);
            this.txtAllTracksMaxDist.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtAllTracksMaxDist.Name = "txtAllTracksMaxDist";
            this.txtAllTracksMaxDist.ReadOnly = true;
            this.txtAllTracksMaxDist.Size = new System.Drawing.Size(80, 23);
            this.txtAllTracksMaxDist.TabIndex = 105;
            this.txtAllTracksMaxDist.Text = "0";
            // 
            // txtDateEnd
            // 
            this.txtDateEnd.Location = new System.Drawing.Point(433, 60);
            this.txtDateEnd.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtDateEnd.Name = "txtDateEnd";
            this.txtDateEnd.ReadOnly = true;
            this.txtDateEnd.Size = new System.Drawing.Size(80, 23);
            this.txtDateEnd.TabIndex = 103;
            this.txtDateEnd.Text = "0";
            // 
            // txtCurrentShipPointTotal
            // 
            this.txtCurrentShipPointTotal.Location = new System.Drawing.Point(433, 32);
            this.txtCurrentShipPointTotal.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtCurrentShipPointTotal.Name = "txtCurrentShipPointTotal";
            this.txtCurrentShipPointTotal.ReadOnly = true;
            this.txtCurrentShipPointTotal.Size = new System.Drawing.Size(80, 23);
            this.txtCurrentShipPointTotal.TabIndex = 101;
            this.txtCurrentShipPointTotal.Text = "0";
            // 
            // label80
            // 
            this.label80.AutoSize = true;
            this.label80.Location = new System.Drawing.Point(307, 120);
            this.label80.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(114, 15);
            this.label80.TabIndex = 23;
            this.label80.Text = "Missing Data Points:";
            // 
            // label78
            // 
            this.label78.AutoSize = true;
            this.label78.Location = new System.Drawing.Point(289, 92);
            this.label78.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(130, 15);
            this.label78.TabIndex = 23;
            this.label78.Text = "Max. Distance Gap (m):";
            // 
            // label75
            // 
            this.label75.AutoSize = true;
            this.label75.Location = new System.Drawing.Point(327, 65);
            this.label75.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(92, 15);
            this.label75.TabIndex = 23;
            this.label75.Text = "Data End (days):";
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.Location = new System.Drawing.Point(321, 37);
            this.label71.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(104, 15);
            this.label71.TabIndex = 23;
            this.label71.Text = "Number of Points:";
            // 
            // label79
            // 
            this.label79.Location = new System.Drawing.Point(12, 117);
            this.label79.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(154, 22);
            this.label79.TabIndex = 5;
            this.label79.Text = "Invalid Data Points:";
            this.label79.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(12, 89);
            this.label76.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(154, 22);
            this.label76.TabIndex = 5;
            this.label76.Text = "Max. Time Gap (hours):";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(12, 61);
            this.label74.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(154, 22);
            this.label74.TabIndex = 5;
            this.label74.Text = "Data Begin (days):";
            this.label74.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label69
            // 
            this.label69.Location = new System.Drawing.Point(12, 33);
            this.label69.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(154, 22);
            this.label69.TabIndex = 5;
            this.label69.Text = "Number of Tracks:";
            this.label69.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAllTracksInvalid
            // 
            this.txtAllTracksInvalid.Location = new System.Drawing.Point(170, 115);
            this.txtAllTracksInvalid.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtAllTracksInvalid.Name = "txtAllTracksInvalid";
            this.txtAllTracksInvalid.ReadOnly = true;
            this.txtAllTracksInvalid.Size = new System.Drawing.Size(80, 23);
            this.txtAllTracksInvalid.TabIndex = 106;
            this.txtAllTracksInvalid.Text = "0";
            this.toolTip1.SetToolTip(this.txtAllTracksInvalid, "Number of points having a null or -999 for X, Y coordinates");
            // 
            // txtAllTracksMaxDT
            // 
            this.txtAllTracksMaxDT.Location = new System.Drawing.Point(170, 88);
            this.txtAllTracksMaxDT.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtAllTracksMaxDT.Name = "txtAllTracksMaxDT";
            this.txtAllTracksMaxDT.ReadOnly = true;
            this.txtAllTracksMaxDT.Size = new System.Drawing.Size(80, 23);
            this.txtAllTracksMaxDT.TabIndex = 104;
            this.txtAllTracksMaxDT.Text = "0";
            // 
            // txtDateBegin
            // 
            this.txtDateBegin.Location = new System.Drawing.Point(170, 60);
            this.txtDateBegin.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtDateBegin.Name = "txtDateBegin";
            this.txtDateBegin.ReadOnly = true;
            this.txtDateBegin.Size = new System.Drawing.Size(80, 23);
            this.txtDateBegin.TabIndex = 102;
            this.txtDateBegin.Text = "0";
            // 
            // txtTrackTotal
            // 
            this.txtTrackTotal.Location = new System.Drawing.Point(170, 32);
            this.txtTrackTotal.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrackTotal.Name = "txtTrackTotal";
            this.txtTrackTotal.ReadOnly = true;
            this.txtTrackTotal.Size = new System.Drawing.Size(80, 23);
            this.txtTrackTotal.TabIndex = 100;
            this.txtTrackTotal.Text = "0";
            this.toolTip1.SetToolTip(this.txtTrackTotal, "Frequency of PW_MESH*.out output (minutes)");
            // 
            // grpSpecificTracks
            // 
            this.grpSpecificTracks.Controls.Add(this.btnDeleteCurrenTrack);
            this.grpSpecificTracks.Controls.Add(this.nudShipTrack);
            this.grpSpecificTracks.Controls.Add(this.txtTrackPoints);
            this.grpSpecificTracks.Controls.Add(this.txtTrkInvalid);
            this.grpSpecificTracks.Controls.Add(this.txtTrkMissing);
            this.grpSpecificTracks.Controls.Add(this.txtTrkMaxDist);
            this.grpSpecificTracks.Controls.Add(this.txtTrkMaxDT);
            this.grpSpecificTracks.Controls.Add(this.label77);
            this.grpSpecificTracks.Controls.Add(this.label33);
            this.grpSpecificTracks.Controls.Add(this.label34);
            this.grpSpecificTracks.Controls.Add(this.label35);
            this.grpSpecificTracks.Controls.Add(this.txtTrkEnd);
            this.grpSpecificTracks.Controls.Add(this.label36);
            this.grpSpecificTracks.Controls.Add(this.label38);
            this.grpSpecificTracks.Controls.Add(this.label66);
            this.grpSpecificTracks.Controls.Add(this.label70);
            this.grpSpecificTracks.Controls.Add(this.txtTrkBegin);
            this.grpSpecificTracks.Location = new System.Drawing.Point(170, 208);
            this.grpSpecificTracks.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpSpecificTracks.Name = "grpSpecificTracks";
            this.grpSpecificTracks.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpSpecificTracks.Size = new System.Drawing.Size(533, 181);
            this.grpSpecificTracks.TabIndex = 26;
            this.grpSpecificTracks.TabStop = false;
            this.grpSpecificTracks.Text = "Specific Track for Selected Ship";
            // 
            // btnDeleteCurrenTrack
            // 
            this.btnDeleteCurrenTrack.Location = new System.Drawing.Point(373, 144);
            this.btnDeleteCurrenTrack.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnDeleteCurrenTrack.Name = "btnDeleteCurrenTrack";
            this.btnDeleteCurrenTrack.Size = new System.Drawing.Size(141, 23);
            this.btnDeleteCurrenTrack.TabIndex = 117;
            this.btnDeleteCurrenTrack.Text = "Delete Current Track";
            this.btnDeleteCurrenTrack.UseVisualStyleBackColor = true;
            this.btnDeleteCurrenTrack.Visible = false;
            this.btnDeleteCurrenTrack.Click += new System.EventHandler(this.btnDeleteTrack_Click);
            // 
            // nudShipTrack
            // 
            this.nudShipTrack.Location = new System.Drawing.Point(170, 30);
            this.nudShipTrack.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.nudShipTrack.Name = "nudShipTrack";
            this.nudShipTrack.Size = new System.Drawing.Size(80, 23);
            this.nudShipTrack.TabIndex = 108;
            this.nudShipTrack.ValueChanged += new System.EventHandler(this.nudShipTrack_ValueChanged);
            // 
            // txtTrackPoints
            // 
            this.txtTrackPoints.Location = new System.Drawing.Point(433, 30);
            this.txtTrackPoints.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtTrackPoints.Name = "txtTrackPoints";
            this.txtTrackPoints.ReadOnly = true;
            this.txtTrackPoints.Size = new System.Drawing.Size(80, 23);
            this.txtTrackPoints.TabIndex = 109;
            this.txtTrackPoints.Text = "0";
            // 
            // txtTrkInvalid
            // 
            this.txtTrkInvalid.Location = new System.Drawing.Point(170, 113);
            this.txtTrkInvalid.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrkInvalid.Name = "txtTrkInvalid";
            this.txtTrkInvalid.ReadOnly = true;
            this.txtTrkInvalid.Size = new System.Drawing.Size(80, 23);
            this.txtTrkInvalid.TabIndex = 114;
            this.txtTrkInvalid.Text = "0";
            this.toolTip1.SetToolTip(this.txtTrkInvalid, "Number of points having a null or -999 for X, Y coordinates");
            // 
            // txtTrkMissing
            // 
            this.txtTrkMissing.Location = new System.Drawing.Point(433, 113);
            this.txtTrkMissing.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrkMissing.Name = "txtTrkMissing";
            this.txtTrkMissing.ReadOnly = true;
            this.txtTrkMissing.Size = new System.Drawing.Size(80, 23);
            this.txtTrkMissing.TabIndex = 115;
            this.txtTrkMissing.Text = "0";
            this.toolTip1.SetToolTip(this.txtTrkMissing, "Number of points having a null or -999 for speed, course, heading, draft, or appl" +
        "ied power factor");
            // 
            // txtTrkMaxDist
            // 
            this.txtTrkMaxDist.Location = new System.Drawing.Point(433, 85);
            this.txtTrkMaxDist.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrkMaxDist.Name = "txtTrkMaxDist";
            this.txtTrkMaxDist.ReadOnly = true;
            this.txtTrkMaxDist.Size = new System.Drawing.Size(80, 23);
            this.txtTrkMaxDist.TabIndex = 113;
            this.txtTrkMaxDist.Text = "0";
            // 
            // txtTrkMaxDT
            // 
            this.txtTrkMaxDT.Location = new System.Drawing.Point(170, 85);
            this.txtTrkMaxDT.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrkMaxDT.Name = "txtTrkMaxDT";
            this.txtTrkMaxDT.ReadOnly = true;
            this.txtTrkMaxDT.Size = new System.Drawing.Size(80, 23);
            this.txtTrkMaxDT.TabIndex = 112;
            this.txtTrkMaxDT.Text = "0";
            // 
            // label77
            // 
            this.label77.AutoSize = true;
            this.label77.Location = new System.Drawing.Point(321, 35);
            this.label77.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label77.Name = "label77";
            this.label77.Size = new System.Drawing.Size(104, 15);
            this.label77.TabIndex = 23;
            this.label77.Text = "Number of Points:";
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(28, 31);
            this.label33.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(138, 22);
            this.label33.TabIndex = 11;
            this.label33.Text = "Current Track:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label34
            // 
            this.label34.Location = new System.Drawing.Point(36, 59);
            this.label34.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(130, 22);
            this.label34.TabIndex = 8;
            this.label34.Text = "Track Begin (days):";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(307, 59);
            this.label35.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(120, 22);
            this.label35.TabIndex = 4;
            this.label35.Text = "Track End (days):";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrkEnd
            // 
            this.txtTrkEnd.Location = new System.Drawing.Point(433, 58);
            this.txtTrkEnd.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrkEnd.Name = "txtTrkEnd";
            this.txtTrkEnd.ReadOnly = true;
            this.txtTrkEnd.Size = new System.Drawing.Size(80, 23);
            this.txtTrkEnd.TabIndex = 111;
            this.txtTrkEnd.Text = "0";
            // 
            // label36
            // 
            this.label36.Location = new System.Drawing.Point(9, 114);
            this.label36.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(156, 22);
            this.label36.TabIndex = 6;
            this.label36.Text = "Invalid Data Points:";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label38
            // 
            this.label38.Location = new System.Drawing.Point(270, 114);
            this.label38.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(158, 22);
            this.label38.TabIndex = 6;
            this.label38.Text = "Missing Data Points:";
            this.label38.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label66
            // 
            this.label66.Location = new System.Drawing.Point(270, 87);
            this.label66.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(158, 22);
            this.label66.TabIndex = 7;
            this.label66.Text = "Max. Distance Gap (m):";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label70
            // 
            this.label70.Location = new System.Drawing.Point(1, 87);
            this.label70.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(164, 22);
            this.label70.TabIndex = 7;
            this.label70.Text = "Max. Time Gap (hours):";
            this.label70.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTrkBegin
            // 
            this.txtTrkBegin.Location = new System.Drawing.Point(170, 58);
            this.txtTrkBegin.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTrkBegin.Name = "txtTrkBegin";
            this.txtTrkBegin.ReadOnly = true;
            this.txtTrkBegin.Size = new System.Drawing.Size(80, 23);
            this.txtTrkBegin.TabIndex = 110;
            this.txtTrkBegin.Text = "0";
            // 
            // txtShipFindText
            // 
            this.txtShipFindText.Location = new System.Drawing.Point(9, 430);
            this.txtShipFindText.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtShipFindText.Name = "txtShipFindText";
            this.txtShipFindText.Size = new System.Drawing.Size(122, 23);
            this.txtShipFindText.TabIndex = 118;
            this.txtShipFindText.Text = "Search by Name";
            this.toolTip1.SetToolTip(this.txtShipFindText, "Enter the text to Order by ship name contain");
            this.txtShipFindText.Enter += new System.EventHandler(this.txtShipFindText_Enter);
            this.txtShipFindText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtShipFindText_KeyDown);
            // 
            // btnShipSearch
            // 
            this.btnShipSearch.BackgroundImage = global::EVRALIX.EE.Properties.Resources._326;
            this.btnShipSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnShipSearch.Location = new System.Drawing.Point(135, 429);
            this.btnShipSearch.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnShipSearch.Name = "btnShipSearch";
            this.btnShipSearch.Size = new System.Drawing.Size(26, 25);
            this.btnShipSearch.TabIndex = 119;
            this.btnShipSearch.UseVisualStyleBackColor = true;
            this.btnShipSearch.Click += new System.EventHandler(this.btnShipSearch_Click);
            // 
            // txtTotalTracks
            // 
            this.txtTotalTracks.Location = new System.Drawing.Point(456, 25);
            this.txtTotalTracks.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTotalTracks.Name = "txtTotalTracks";
            this.txtTotalTracks.ReadOnly = true;
            this.txtTotalTracks.Size = new System.Drawing.Size(68, 23);
            this.txtTotalTracks.TabIndex = 5;
            this.txtTotalTracks.Text = "0";
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(366, 25);
            this.label48.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(83, 23);
            this.label48.TabIndex = 4;
            this.label48.Text = "Total Tracks:";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTotalShips
            // 
            this.txtTotalShips.Location = new System.Drawing.Point(275, 25);
            this.txtTotalShips.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTotalShips.Name = "txtTotalShips";
            this.txtTotalShips.ReadOnly = true;
            this.txtTotalShips.Size = new System.Drawing.Size(68, 23);
            this.txtTotalShips.TabIndex = 5;
            this.txtTotalShips.Text = "0";
            // 
            // label47
            // 
            this.label47.Location = new System.Drawing.Point(195, 25);
            this.label47.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(75, 23);
            this.label47.TabIndex = 4;
            this.label47.Text = "Total Ships:";
            this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem,
            this.removeAllItemsToolStripMenuItem,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem,
            this.orderNameByAcessingToolStripMenuItem,
            this.orderNameByDescendingToolStripMenuItem,
            this.addNewShipToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(273, 158);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.removeToolStripMenuItem.Text = "Remove Selected Ship(s)";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.btnDeleteShip_Click);
            // 
            // removeAllItemsToolStripMenuItem
            // 
            this.removeAllItemsToolStripMenuItem.Name = "removeAllItemsToolStripMenuItem";
            this.removeAllItemsToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.removeAllItemsToolStripMenuItem.Text = "Remove All Ships";
            this.removeAllItemsToolStripMenuItem.Click += new System.EventHandler(this.removeAllItemsToolStripMenuItem_Click);
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            this.moveUpToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.moveUpToolStripMenuItem.Text = "Move Up";
            this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            this.moveDownToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.moveDownToolStripMenuItem.Text = "Move Down";
            this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.moveDownToolStripMenuItem_Click);
            // 
            // orderNameByAcessingToolStripMenuItem
            // 
            this.orderNameByAcessingToolStripMenuItem.Name = "orderNameByAcessingToolStripMenuItem";
            this.orderNameByAcessingToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.orderNameByAcessingToolStripMenuItem.Text = "Sort Ship Names in Ascending Order";
            this.orderNameByAcessingToolStripMenuItem.Click += new System.EventHandler(this.orderNameByAcessingToolStripMenuItem_Click);
            // 
            // orderNameByDescendingToolStripMenuItem
            // 
            this.orderNameByDescendingToolStripMenuItem.Name = "orderNameByDescendingToolStripMenuItem";
            this.orderNameByDescendingToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.orderNameByDescendingToolStripMenuItem.Text = "Sort Ship Names in Descending Order";
            this.orderNameByDescendingToolStripMenuItem.Click += new System.EventHandler(this.orderNameByDescendingToolStripMenuItem_Click);
            // 
            // addNewShipToolStripMenuItem
            // 
            this.addNewShipToolStripMenuItem.Name = "addNewShipToolStripMenuItem";
            this.addNewShipToolStripMenuItem.Size = new System.Drawing.Size(272, 22);
            this.addNewShipToolStripMenuItem.Text = "Add New Ship";
            this.addNewShipToolStripMenuItem.Click += new System.EventHandler(this.btnAddShip_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtTotalPoints);
            this.panel3.Controls.Add(this.txtTotalTracks);
            this.panel3.Controls.Add(this.label32);
            this.panel3.Controls.Add(this.txtTotalShips);
            this.panel3.Controls.Add(this.label48);
            this.panel3.Controls.Add(this.label47);
            this.panel3.Controls.Add(this.btnImportTracks);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(729, 72);
            this.panel3.TabIndex = 2;
            // 
            // txtTotalPoints
            // 
            this.txtTotalPoints.Location = new System.Drawing.Point(631, 25);
            this.txtTotalPoints.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtTotalPoints.Name = "txtTotalPoints";
            this.txtTotalPoints.ReadOnly = true;
            this.txtTotalPoints.Size = new System.Drawing.Size(68, 23);
            this.txtTotalPoints.TabIndex = 5;
            this.txtTotalPoints.Text = "0";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(541, 25);
            this.label32.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(83, 23);
            this.label32.TabIndex = 4;
            this.label32.Text = "Total Points:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.tabControl1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 72);
            this.panel4.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(729, 512);
            this.panel4.TabIndex = 2;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "t";
            dataGridViewCellStyle1.Format = "N4";
            dataGridViewCellStyle1.NullValue = null;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.HeaderText = "Time (days)";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ToolTipText = "Time in Julian days since the model base date";
            this.dataGridViewTextBoxColumn1.Width = 80;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "x";
            dataGridViewCellStyle2.Format = "F3";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn2.HeaderText = "UTM-X (m)";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ToolTipText = "UTM-X (m)";
            this.dataGridViewTextBoxColumn2.Width = 80;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "y";
            dataGridViewCellStyle3.Format = "F3";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn3.HeaderText = "UTM-Y (m)";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 80;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ToolTipText = "UTM-Y (m)";
            this.dataGridViewTextBoxColumn3.Width = 80;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "n";
            dataGridViewCellStyle4.Format = "N0";
            dataGridViewCellStyle4.NullValue = null;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn4.HeaderText = "Status";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 50;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ToolTipText = "Status";
            this.dataGridViewTextBoxColumn4.Width = 50;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "s";
            dataGridViewCellStyle5.Format = "N4";
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn5.HeaderText = "Vessel speed (m/s)";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ToolTipText = "Vessel speed in m/s";
            this.dataGridViewTextBoxColumn5.Width = 60;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "c";
            dataGridViewCellStyle6.Format = "F2";
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn6.HeaderText = "Course (deg)";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ToolTipText = "Course in degrees";
            this.dataGridViewTextBoxColumn6.Width = 60;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "h";
            dataGridViewCellStyle7.Format = "F2";
            this.dataGridViewTextBoxColumn7.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn7.HeaderText = "Heading (deg)";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ToolTipText = "Heading in degrees";
            this.dataGridViewTextBoxColumn7.Width = 60;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "p";
            dataGridViewCellStyle8.Format = "F2";
            this.dataGridViewTextBoxColumn8.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn8.HeaderText = "Applied Power Factor";
            this.dataGridViewTextBoxColumn8.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ToolTipText = "Applied power factor";
            this.dataGridViewTextBoxColumn8.Width = 60;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.DataPropertyName = "d";
            dataGridViewCellStyle9.Format = "F2";
            this.dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewTextBoxColumn9.HeaderText = "Draft (m)";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ToolTipText = "Draft in meters";
            this.dataGridViewTextBoxColumn9.Width = 60;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.DataPropertyName = "o";
            dataGridViewCellStyle10.Format = "F2";
            this.dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewTextBoxColumn10.HeaderText = "Output frequency (minutes)";
            this.dataGridViewTextBoxColumn10.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ToolTipText = "Track specific pw_mesh output frequency. Overwrites whats in ships.inp (minutes)";
            this.dataGridViewTextBoxColumn10.Width = 60;
            // 
            // frmPropWash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(729, 620);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MinimizeBox = false;
            this.Name = "frmPropWash";
            this.Tag = "848167001";
            this.Text = "Propeller Wash";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmPropWash_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmPropWash_HelpRequested);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageShip.ResumeLayout(false);
            this.tabPageShip.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.tabPageShipInfo.ResumeLayout(false);
            this.tabPageShipInfo.PerformLayout();
            this.tabPagePropeller.ResumeLayout(false);
            this.tabPagePropeller.PerformLayout();
            this.tabPageTrackInfo.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).EndInit();
            this.tabPageEditParam.ResumeLayout(false);
            this.tabPageEditParam.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.tabPageTrack.ResumeLayout(false);
            this.tabPageTrack.PerformLayout();
            this.grpAllTracks.ResumeLayout(false);
            this.grpAllTracks.PerformLayout();
            this.grpSpecificTracks.ResumeLayout(false);
            this.grpSpecificTracks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudShipTrack)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
