namespace EVRALIX.EE
{
    partial class frmBcJetPlume
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Model object for current simulation
        /// </summary>
        public EVRALIX.EFDC.Model Model { get => m_model; set => m_model = value; }

        /// <summary>
        /// Boundary Edit/Create Group
        /// </summary>
        public EVRALIX.EFDC.BoundaryConditions.BoundaryGroup Group { get => m_group; set => m_group = value; }

        /// <summary>
        /// Boundary edit/create cell
        /// </summary>
        public EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }

        /// <summary>
        /// Raised when a boundary cell is shown
        /// </summary>
        public event System.EventHandler OnShowCell = null;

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
            this.label16 = new System.Windows.Forms.Label();
            this.txtUP_Ldx = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtUP_Row = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtPortTotal = new System.Windows.Forms.TextBox();
            this.txtDiameter = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtUP_Col = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtDN_Ldx = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtDN_Row = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtWRSeriesCount = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtNUDJP = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.cbxFlowSeries = new System.Windows.Forms.ComboBox();
            this.cbxWRSeries = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.txtFlowSeriesCount = new System.Windows.Forms.TextBox();
            this.txtGroupCount = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.btnEditFlowSeries = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.cbxControlType = new System.Windows.Forms.ComboBox();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDsDepth = new System.Windows.Forms.TextBox();
            this.txtDN_Col = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtUsDepth = new System.Windows.Forms.TextBox();
            this.txtUsBottom = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.lblGroupConcentrations = new System.Windows.Forms.Label();
            this.tabControlBGC = new System.Windows.Forms.TabControl();
            this.tabConstant = new System.Windows.Forms.TabPage();
            this.grpConst = new System.Windows.Forms.GroupBox();
            this.dgvConst = new System.Windows.Forms.DataGridView();
            this.Constituent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Conc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabTimeVarying = new System.Windows.Forms.TabPage();
            this.grpVariable = new System.Windows.Forms.GroupBox();
            this.dgvVariable = new System.Windows.Forms.DataGridView();
            this.ModelConstituent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataSeries = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnShowDataSeries = new System.Windows.Forms.DataGridViewButtonColumn();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.cbxDiagnostics = new System.Windows.Forms.ComboBox();
            this.label36 = new System.Windows.Forms.Label();
            this.txtElement = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxEntraimentStop = new System.Windows.Forms.ComboBox();
            this.label32 = new System.Windows.Forms.Label();
            this.btnEditWRSeries = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnUpdateAllCells = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.cbxEntraimentOption = new System.Windows.Forms.ComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.txtAdjustmentFactor = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.txtErrorCriteria = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.txtIteration = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.btnAll = new System.Windows.Forms.Button();
            this.txtConstFlow = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.btnDistrQ = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.hsbCell = new System.Windows.Forms.HScrollBar();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtY = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.txtX = new System.Windows.Forms.TextBox();
            this.txtHorizontalAngle = new System.Windows.Forms.TextBox();
            this.txtElevation = new System.Windows.Forms.TextBox();
            this.txtVerticalAngle = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.txtCellCount = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.btnCellRemoveAll = new System.Windows.Forms.Button();
            this.btnCellRemove = new System.Windows.Forms.Button();
            this.btnCellAdd = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtUP_K = new System.Windows.Forms.TextBox();
            this.txtDsBottom = new System.Windows.Forms.TextBox();
            this.label37 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtCellNum = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.errorProviderBcJetPlume = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTipBC = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControlBGC.SuspendLayout();
            this.tabConstant.SuspendLayout();
            this.grpConst.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConst)).BeginInit();
            this.tabTimeVarying.SuspendLayout();
            this.grpVariable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVariable)).BeginInit();
            this.groupBox7.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBcJetPlume)).BeginInit();
            this.SuspendLayout();
            // 
            // label16
            // 
            this.label16.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label16.Location = new System.Drawing.Point(7, 17);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(47, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "L:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUP_Ldx
            // 
            this.txtUP_Ldx.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUP_Ldx.Location = new System.Drawing.Point(57, 17);
            this.txtUP_Ldx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUP_Ldx.Name = "txtUP_Ldx";
            this.txtUP_Ldx.Size = new System.Drawing.Size(73, 23);
            this.txtUP_Ldx.TabIndex = 1;
            this.toolTipBC.SetToolTip(this.txtUP_Ldx, "Please hit enter to update data");
            this.txtUP_Ldx.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDsIdx_KeyDown);
            this.txtUP_Ldx.Leave += new System.EventHandler(this.txtDsIdx_Leave);
            // 
            // label17
            // 
            this.label17.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label17.Location = new System.Drawing.Point(12, 46);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(42, 23);
            this.label17.TabIndex = 2;
            this.label17.Text = "I:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUP_Row
            // 
            this.txtUP_Row.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUP_Row.Location = new System.Drawing.Point(57, 75);
            this.txtUP_Row.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUP_Row.Name = "txtUP_Row";
            this.txtUP_Row.Size = new System.Drawing.Size(73, 23);
            this.txtUP_Row.TabIndex = 5;
            this.toolTipBC.SetToolTip(this.txtUP_Row, "Please hit enter to update data");
            this.txtUP_Row.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDsRow_KeyDown);
            this.txtUP_Row.Leave += new System.EventHandler(this.txtDsRow_Leave);
            // 
            // label24
            // 
            this.label24.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label24.Location = new System.Drawing.Point(8, 47);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(138, 23);
            this.label24.TabIndex = 2;
            this.label24.Text = "Diameter (m):";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPortTotal
            // 
            this.txtPortTotal.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtPortTotal.Location = new System.Drawing.Point(149, 18);
            this.txtPortTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPortTotal.Name = "txtPortTotal";
            this.txtPortTotal.Size = new System.Drawing.Size(45, 23);
            this.txtPortTotal.TabIndex = 1;
            this.txtPortTotal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPortTotal_KeyDown);
            // 
            // txtDiameter
            // 
            this.txtDiameter.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDiameter.Location = new System.Drawing.Point(149, 48);
            this.txtDiameter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDiameter.Name = "txtDiameter";
            this.txtDiameter.Size = new System.Drawing.Size(45, 23);
            this.txtDiameter.TabIndex = 2;
            this.txtDiameter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDiameter_KeyDown);
            // 
            // label18
            // 
            this.label18.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label18.Location = new System.Drawing.Point(5, 75);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(49, 23);
            this.label18.TabIndex = 4;
            this.label18.Text = "J:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUP_Col
            // 
            this.txtUP_Col.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUP_Col.Location = new System.Drawing.Point(57, 46);
            this.txtUP_Col.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUP_Col.Name = "txtUP_Col";
            this.txtUP_Col.Size = new System.Drawing.Size(73, 23);
            this.txtUP_Col.TabIndex = 3;
            this.toolTipBC.SetToolTip(this.txtUP_Col, "Please hit enter to update data");
            this.txtUP_Col.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDsCol_KeyDown);
            this.txtUP_Col.Leave += new System.EventHandler(this.txtDsCol_Leave);
            // 
            // label15
            // 
            this.label15.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label15.Location = new System.Drawing.Point(8, 17);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(138, 23);
            this.label15.TabIndex = 0;
            this.label15.Text = "Number of Ports:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDN_Ldx
            // 
            this.txtDN_Ldx.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDN_Ldx.Location = new System.Drawing.Point(72, 17);
            this.txtDN_Ldx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDN_Ldx.Name = "txtDN_Ldx";
            this.txtDN_Ldx.Size = new System.Drawing.Size(73, 23);
            this.txtDN_Ldx.TabIndex = 1;
            this.toolTipBC.SetToolTip(this.txtDN_Ldx, "Please hit enter to update data");
            this.txtDN_Ldx.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUsIdx_KeyDown);
            this.txtDN_Ldx.Leave += new System.EventHandler(this.txtUsIdx_Leave);
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label6.Location = new System.Drawing.Point(10, 46);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 23);
            this.label6.TabIndex = 2;
            this.label6.Text = "I:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDN_Row
            // 
            this.txtDN_Row.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDN_Row.Location = new System.Drawing.Point(72, 76);
            this.txtDN_Row.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDN_Row.Name = "txtDN_Row";
            this.txtDN_Row.Size = new System.Drawing.Size(73, 23);
            this.txtDN_Row.TabIndex = 5;
            this.toolTipBC.SetToolTip(this.txtDN_Row, "Please hit enter to update data");
            this.txtDN_Row.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtUsRow_KeyUp);
            this.txtDN_Row.Leave += new System.EventHandler(this.txtUsRow_Leave);
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(5, 163);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(49, 23);
            this.label20.TabIndex = 8;
            this.label20.Text = "Depth:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label7.Location = new System.Drawing.Point(10, 75);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 23);
            this.label7.TabIndex = 4;
            this.label7.Text = "J:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtWRSeriesCount
            // 
            this.txtWRSeriesCount.Font = new System.Drawing.Font("Arial", 8.25F);
            this.txtWRSeriesCount.Location = new System.Drawing.Point(358, 73);
            this.txtWRSeriesCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWRSeriesCount.Name = "txtWRSeriesCount";
            this.txtWRSeriesCount.ReadOnly = true;
            this.txtWRSeriesCount.Size = new System.Drawing.Size(73, 20);
            this.txtWRSeriesCount.TabIndex = 5;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(176, 73);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(181, 23);
            this.label14.TabIndex = 4;
            this.label14.Text = "Number of W/R Series:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNUDJP
            // 
            this.txtNUDJP.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtNUDJP.Location = new System.Drawing.Point(337, 194);
            this.txtNUDJP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNUDJP.Name = "txtNUDJP";
            this.txtNUDJP.Size = new System.Drawing.Size(80, 23);
            this.txtNUDJP.TabIndex = 6;
            this.toolTipBC.SetToolTip(this.txtNUDJP, "Number of hydrodynamic time steps to update plume distribution");
            this.txtNUDJP.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNUDJP_KeyDown);
            // 
            // label25
            // 
            this.label25.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label25.Location = new System.Drawing.Point(63, 193);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(272, 23);
            this.label25.TabIndex = 12;
            this.label25.Text = "Number of Time Steps for Update:";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFlowSeries
            // 
            this.cbxFlowSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFlowSeries.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxFlowSeries.FormattingEnabled = true;
            this.cbxFlowSeries.Location = new System.Drawing.Point(107, 25);
            this.cbxFlowSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxFlowSeries.Name = "cbxFlowSeries";
            this.cbxFlowSeries.Size = new System.Drawing.Size(154, 23);
            this.cbxFlowSeries.TabIndex = 1;
            // 
            // cbxWRSeries
            // 
            this.cbxWRSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWRSeries.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxWRSeries.FormattingEnabled = true;
            this.cbxWRSeries.Location = new System.Drawing.Point(107, 55);
            this.cbxWRSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWRSeries.Name = "cbxWRSeries";
            this.cbxWRSeries.Size = new System.Drawing.Size(154, 23);
            this.cbxWRSeries.TabIndex = 4;
            // 
            // label23
            // 
            this.label23.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label23.Location = new System.Drawing.Point(6, 55);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(98, 24);
            this.label23.TabIndex = 3;
            this.label23.Text = "W/R Series:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label22
            // 
            this.label22.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label22.Location = new System.Drawing.Point(6, 24);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(98, 24);
            this.label22.TabIndex = 0;
            this.label22.Text = "Flow Series:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFlowSeriesCount
            // 
            this.txtFlowSeriesCount.Font = new System.Drawing.Font("Arial", 8.25F);
            this.txtFlowSeriesCount.Location = new System.Drawing.Point(358, 43);
            this.txtFlowSeriesCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFlowSeriesCount.Name = "txtFlowSeriesCount";
            this.txtFlowSeriesCount.ReadOnly = true;
            this.txtFlowSeriesCount.Size = new System.Drawing.Size(73, 20);
            this.txtFlowSeriesCount.TabIndex = 3;
            // 
            // txtGroupCount
            // 
            this.txtGroupCount.Font = new System.Drawing.Font("Arial", 8.25F);
            this.txtGroupCount.Location = new System.Drawing.Point(358, 14);
            this.txtGroupCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupCount.Name = "txtGroupCount";
            this.txtGroupCount.ReadOnly = true;
            this.txtGroupCount.Size = new System.Drawing.Size(73, 20);
            this.txtGroupCount.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(176, 43);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(181, 23);
            this.label5.TabIndex = 2;
            this.label5.Text = "Number of Flow Series:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(176, 14);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(181, 23);
            this.label11.TabIndex = 0;
            this.label11.Text = "Number of Groups:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnEditFlowSeries
            // 
            this.btnEditFlowSeries.Location = new System.Drawing.Point(268, 24);
            this.btnEditFlowSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditFlowSeries.Name = "btnEditFlowSeries";
            this.btnEditFlowSeries.Size = new System.Drawing.Size(43, 27);
            this.btnEditFlowSeries.TabIndex = 2;
            this.btnEditFlowSeries.Text = "Edit";
            this.toolTipBC.SetToolTip(this.btnEditFlowSeries, "Edit/View the flow time series tables.");
            this.btnEditFlowSeries.UseVisualStyleBackColor = true;
            this.btnEditFlowSeries.Click += new System.EventHandler(this.btnEditFlowSeries_Click);
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label12.Location = new System.Drawing.Point(43, 62);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(153, 23);
            this.label12.TabIndex = 2;
            this.label12.Text = "Jet/Plume Type:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxControlType
            // 
            this.cbxControlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxControlType.FormattingEnabled = true;
            this.cbxControlType.Items.AddRange(new object[] {
            "Bypass J/P Calculations",
            "Use J/P with QSER Series",
            "Use J/P with W/R Series"});
            this.cbxControlType.Location = new System.Drawing.Point(197, 63);
            this.cbxControlType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxControlType.Name = "cbxControlType";
            this.cbxControlType.Size = new System.Drawing.Size(220, 23);
            this.cbxControlType.TabIndex = 3;
            this.cbxControlType.SelectedIndexChanged += new System.EventHandler(this.cbxControlType_SelectedIndexChanged);
            // 
            // txtGroupName
            // 
            this.txtGroupName.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtGroupName.Location = new System.Drawing.Point(197, 33);
            this.txtGroupName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(220, 23);
            this.txtGroupName.TabIndex = 1;
            this.txtGroupName.TextChanged += new System.EventHandler(this.txtGroupName_TextChanged);
            this.txtGroupName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtGroupName_KeyDown);
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.Location = new System.Drawing.Point(43, 32);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(153, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "Group Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsDepth
            // 
            this.txtDsDepth.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsDepth.Location = new System.Drawing.Point(57, 165);
            this.txtDsDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsDepth.Name = "txtDsDepth";
            this.txtDsDepth.ReadOnly = true;
            this.txtDsDepth.Size = new System.Drawing.Size(73, 23);
            this.txtDsDepth.TabIndex = 9;
            // 
            // txtDN_Col
            // 
            this.txtDN_Col.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDN_Col.Location = new System.Drawing.Point(72, 46);
            this.txtDN_Col.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDN_Col.Name = "txtDN_Col";
            this.txtDN_Col.Size = new System.Drawing.Size(73, 23);
            this.txtDN_Col.TabIndex = 3;
            this.toolTipBC.SetToolTip(this.txtDN_Col, "Please hit enter to update data");
            this.txtDN_Col.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUsCol_KeyDown);
            this.txtDN_Col.Leave += new System.EventHandler(this.txtUsCol_Leave);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 134);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 23);
            this.label9.TabIndex = 8;
            this.label9.Text = "Depth:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsDepth
            // 
            this.txtUsDepth.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsDepth.Location = new System.Drawing.Point(72, 137);
            this.txtUsDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsDepth.Name = "txtUsDepth";
            this.txtUsDepth.ReadOnly = true;
            this.txtUsDepth.Size = new System.Drawing.Size(73, 23);
            this.txtUsDepth.TabIndex = 9;
            // 
            // txtUsBottom
            // 
            this.txtUsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsBottom.Location = new System.Drawing.Point(72, 106);
            this.txtUsBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsBottom.Name = "txtUsBottom";
            this.txtUsBottom.ReadOnly = true;
            this.txtUsBottom.Size = new System.Drawing.Size(73, 23);
            this.txtUsBottom.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(2, 104);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(69, 23);
            this.label8.TabIndex = 6;
            this.label8.Text = "Bottom:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.txtWRSeriesCount);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.groupBox7);
            this.panel1.Controls.Add(this.txtFlowSeriesCount);
            this.panel1.Controls.Add(this.txtGroupCount);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1040, 345);
            this.panel1.TabIndex = 21;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.lblGroupConcentrations);
            this.groupBox2.Controls.Add(this.tabControlBGC);
            this.groupBox2.Location = new System.Drawing.Point(471, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(555, 336);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Boundary Group Conditions";
            // 
            // label10
            // 
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic);
            this.label10.Location = new System.Drawing.Point(128, 40);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(243, 13);
            this.label10.TabIndex = 3;
            this.label10.Text = "Time varying concentrations used with time series.";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblGroupConcentrations
            // 
            this.lblGroupConcentrations.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblGroupConcentrations.AutoSize = true;
            this.lblGroupConcentrations.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic);
            this.lblGroupConcentrations.Location = new System.Drawing.Point(79, 23);
            this.lblGroupConcentrations.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblGroupConcentrations.Name = "lblGroupConcentrations";
            this.lblGroupConcentrations.Size = new System.Drawing.Size(343, 13);
            this.lblGroupConcentrations.TabIndex = 2;
            this.lblGroupConcentrations.Text = "Constant concentrations used with constant flows (not used with W/R).";
            this.lblGroupConcentrations.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tabControlBGC
            // 
            this.tabControlBGC.Controls.Add(this.tabConstant);
            this.tabControlBGC.Controls.Add(this.tabTimeVarying);
            this.tabControlBGC.Location = new System.Drawing.Point(23, 69);
            this.tabControlBGC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControlBGC.Name = "tabControlBGC";
            this.tabControlBGC.SelectedIndex = 0;
            this.tabControlBGC.Size = new System.Drawing.Size(503, 260);
            this.tabControlBGC.TabIndex = 1;
            // 
            // tabConstant
            // 
            this.tabConstant.Controls.Add(this.grpConst);
            this.tabConstant.Location = new System.Drawing.Point(4, 24);
            this.tabConstant.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabConstant.Name = "tabConstant";
            this.tabConstant.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabConstant.Size = new System.Drawing.Size(495, 232);
            this.tabConstant.TabIndex = 1;
            this.tabConstant.Text = "Constant Concentration";
            this.tabConstant.UseVisualStyleBackColor = true;
            // 
            // grpConst
            // 
            this.grpConst.Controls.Add(this.dgvConst);
            this.grpConst.Location = new System.Drawing.Point(7, 7);
            this.grpConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpConst.Name = "grpConst";
            this.grpConst.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpConst.Size = new System.Drawing.Size(488, 261);
            this.grpConst.TabIndex = 2;
            this.grpConst.TabStop = false;
            this.grpConst.Text = "Constant Concentrations";
            // 
            // dgvConst
            // 
            this.dgvConst.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgvConst.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConst.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Constituent,
            this.Conc});
            this.dgvConst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConst.Location = new System.Drawing.Point(4, 19);
            this.dgvConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvConst.Name = "dgvConst";
            this.dgvConst.RowHeadersWidth = 51;
            this.dgvConst.Size = new System.Drawing.Size(480, 239);
            this.dgvConst.TabIndex = 3;
            // 
            // Constituent
            // 
            this.Constituent.Frozen = true;
            this.Constituent.HeaderText = "Constituent";
            this.Constituent.MinimumWidth = 6;
            this.Constituent.Name = "Constituent";
            this.Constituent.ReadOnly = true;
            this.Constituent.Width = 94;
            // 
            // Conc
            // 
            this.Conc.HeaderText = "Conc";
            this.Conc.MaxInputLength = 15;
            this.Conc.MinimumWidth = 6;
            this.Conc.Name = "Conc";
            this.Conc.Width = 60;
            // 
            // tabTimeVarying
            // 
            this.tabTimeVarying.Controls.Add(this.grpVariable);
            this.tabTimeVarying.Location = new System.Drawing.Point(4, 24);
            this.tabTimeVarying.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabTimeVarying.Name = "tabTimeVarying";
            this.tabTimeVarying.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabTimeVarying.Size = new System.Drawing.Size(495, 232);
            this.tabTimeVarying.TabIndex = 0;
            this.tabTimeVarying.Text = "Time Varying Concentration";
            this.tabTimeVarying.UseVisualStyleBackColor = true;
            // 
            // grpVariable
            // 
            this.grpVariable.Controls.Add(this.dgvVariable);
            this.grpVariable.Location = new System.Drawing.Point(7, 8);
            this.grpVariable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVariable.Name = "grpVariable";
            this.grpVariable.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVariable.Size = new System.Drawing.Size(488, 260);
            this.grpVariable.TabIndex = 0;
            this.grpVariable.TabStop = false;
            this.grpVariable.Text = "Time Varying Concentrations";
            // 
            // dgvVariable
            // 
            this.dgvVariable.AllowUserToAddRows = false;
            this.dgvVariable.AllowUserToDeleteRows = false;
            this.dgvVariable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvVariable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ModelConstituent,
            this.DataSeries,
            this.ColumnShowDataSeries});
            this.dgvVariable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvVariable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvVariable.Location = new System.Drawing.Point(4, 19);
            this.dgvVariable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvVariable.Name = "dgvVariable";
            this.dgvVariable.RowHeadersWidth = 51;
            this.dgvVariable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvVariable.Size = new System.Drawing.Size(480, 238);
            this.dgvVariable.TabIndex = 1;
            this.dgvVariable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvVariable_CellClick);
            this.dgvVariable.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvVariable_CellEndEdit);
            this.dgvVariable.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvVariable_EditingControlShowing);
            // 
            // ModelConstituent
            // 
            this.ModelConstituent.HeaderText = "Constituent";
            this.ModelConstituent.MinimumWidth = 6;
            this.ModelConstituent.Name = "dataGridViewTextBoxColumn1";
            this.ModelConstituent.ReadOnly = true;
            this.ModelConstituent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ModelConstituent.Width = 150;
            // 
            // DataSeries
            // 
            this.DataSeries.HeaderText = "Data Series";
            this.DataSeries.MinimumWidth = 6;
            this.DataSeries.Name = "DataSeries";
            this.DataSeries.Width = 120;
            // 
            // ColumnShowDataSeries
            // 
            this.ColumnShowDataSeries.HeaderText = "";
            this.ColumnShowDataSeries.MinimumWidth = 6;
            this.ColumnShowDataSeries.Name = "ColumnShowDataSeries";
            this.ColumnShowDataSeries.Text = "E";
            this.ColumnShowDataSeries.UseColumnTextForButtonValue = true;
            this.ColumnShowDataSeries.Width = 40;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.cbxDiagnostics);
            this.groupBox7.Controls.Add(this.label36);
            this.groupBox7.Controls.Add(this.txtElement);
            this.groupBox7.Controls.Add(this.label4);
            this.groupBox7.Controls.Add(this.txtNUDJP);
            this.groupBox7.Controls.Add(this.cbxControlType);
            this.groupBox7.Controls.Add(this.txtGroupName);
            this.groupBox7.Controls.Add(this.label3);
            this.groupBox7.Controls.Add(this.cbxEntraimentStop);
            this.groupBox7.Controls.Add(this.label12);
            this.groupBox7.Controls.Add(this.label32);
            this.groupBox7.Controls.Add(this.label25);
            this.groupBox7.Location = new System.Drawing.Point(18, 100);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(425, 239);
            this.groupBox7.TabIndex = 9;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Current Boundary Group";
            // 
            // cbxDiagnostics
            // 
            this.cbxDiagnostics.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDiagnostics.FormattingEnabled = true;
            this.cbxDiagnostics.Items.AddRange(new object[] {
            "No Diagnostics",
            "Display Jet/Plume Stop Conditions",
            "Save Plume Growth Details in JPLOGxxx.OUT"});
            this.cbxDiagnostics.Location = new System.Drawing.Point(197, 96);
            this.cbxDiagnostics.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDiagnostics.Name = "cbxDiagnostics";
            this.cbxDiagnostics.Size = new System.Drawing.Size(220, 23);
            this.cbxDiagnostics.TabIndex = 16;
            // 
            // label36
            // 
            this.label36.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label36.Location = new System.Drawing.Point(43, 93);
            this.label36.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(153, 23);
            this.label36.TabIndex = 15;
            this.label36.Text = "Diagnostics Option:";
            this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtElement
            // 
            this.txtElement.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtElement.Location = new System.Drawing.Point(337, 157);
            this.txtElement.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtElement.Name = "txtElement";
            this.txtElement.Size = new System.Drawing.Size(81, 23);
            this.txtElement.TabIndex = 5;
            this.txtElement.Text = "100000";
            this.toolTipBC.SetToolTip(this.txtElement, "Maximum number of elements along the plume length.");
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.Location = new System.Drawing.Point(62, 157);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(273, 23);
            this.label4.TabIndex = 14;
            this.label4.Text = "Maximum Number of Elements:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxEntraimentStop
            // 
            this.cbxEntraimentStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxEntraimentStop.FormattingEnabled = true;
            this.cbxEntraimentStop.Items.AddRange(new object[] {
            "Bypass J/P Calculations",
            "Use J/P with QSER Series",
            "Use J/P with W/R Series"});
            this.cbxEntraimentStop.Location = new System.Drawing.Point(197, 127);
            this.cbxEntraimentStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxEntraimentStop.Name = "cbxEntraimentStop";
            this.cbxEntraimentStop.Size = new System.Drawing.Size(220, 23);
            this.cbxEntraimentStop.TabIndex = 4;
            this.toolTipBC.SetToolTip(this.cbxEntraimentStop, "Plume will always stop if the plume reaches neutral buoyancy.");
            // 
            // label32
            // 
            this.label32.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label32.Location = new System.Drawing.Point(15, 126);
            this.label32.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(181, 23);
            this.label32.TabIndex = 6;
            this.label32.Text = "Stop Plume Growth Option:";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnEditWRSeries
            // 
            this.btnEditWRSeries.Location = new System.Drawing.Point(268, 54);
            this.btnEditWRSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditWRSeries.Name = "btnEditWRSeries";
            this.btnEditWRSeries.Size = new System.Drawing.Size(43, 27);
            this.btnEditWRSeries.TabIndex = 5;
            this.btnEditWRSeries.Text = "Edit";
            this.toolTipBC.SetToolTip(this.btnEditWRSeries, "Edit/View the W/R time series");
            this.btnEditWRSeries.UseVisualStyleBackColor = true;
            this.btnEditWRSeries.Click += new System.EventHandler(this.btnEditWRSeries_Click);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.Location = new System.Drawing.Point(16, 17);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "L:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnUpdateAllCells);
            this.panel2.Controls.Add(this.groupBox8);
            this.panel2.Controls.Add(this.groupBox6);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Location = new System.Drawing.Point(0, 352);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1026, 333);
            this.panel2.TabIndex = 22;
            // 
            // btnUpdateAllCells
            // 
            this.btnUpdateAllCells.Location = new System.Drawing.Point(649, 293);
            this.btnUpdateAllCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUpdateAllCells.Name = "btnUpdateAllCells";
            this.btnUpdateAllCells.Size = new System.Drawing.Size(88, 27);
            this.btnUpdateAllCells.TabIndex = 23;
            this.btnUpdateAllCells.Text = "Update All";
            this.toolTipBC.SetToolTip(this.btnUpdateAllCells, "Update current setting for all cells  in current group.");
            this.btnUpdateAllCells.UseVisualStyleBackColor = true;
            this.btnUpdateAllCells.Click += new System.EventHandler(this.btnUpdateAllCells_Click);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.cbxEntraimentOption);
            this.groupBox8.Controls.Add(this.label31);
            this.groupBox8.Controls.Add(this.txtAdjustmentFactor);
            this.groupBox8.Controls.Add(this.label33);
            this.groupBox8.Controls.Add(this.txtErrorCriteria);
            this.groupBox8.Controls.Add(this.label34);
            this.groupBox8.Controls.Add(this.txtIteration);
            this.groupBox8.Controls.Add(this.label19);
            this.groupBox8.Location = new System.Drawing.Point(649, 144);
            this.groupBox8.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox8.Size = new System.Drawing.Size(366, 136);
            this.groupBox8.TabIndex = 39;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Entrainment Criteria";
            // 
            // cbxEntraimentOption
            // 
            this.cbxEntraimentOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxEntraimentOption.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxEntraimentOption.FormattingEnabled = true;
            this.cbxEntraimentOption.Items.AddRange(new object[] {
            "Bypass J/P Calculations",
            "Use J/P with QSER Series",
            "Use J/P with W/R Series"});
            this.cbxEntraimentOption.Location = new System.Drawing.Point(159, 48);
            this.cbxEntraimentOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxEntraimentOption.Name = "cbxEntraimentOption";
            this.cbxEntraimentOption.Size = new System.Drawing.Size(174, 23);
            this.cbxEntraimentOption.TabIndex = 2;
            // 
            // label31
            // 
            this.label31.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label31.Location = new System.Drawing.Point(9, 48);
            this.label31.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(147, 23);
            this.label31.TabIndex = 16;
            this.label31.Text = "Calculation Option:";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAdjustmentFactor
            // 
            this.txtAdjustmentFactor.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtAdjustmentFactor.Location = new System.Drawing.Point(264, 104);
            this.txtAdjustmentFactor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAdjustmentFactor.Name = "txtAdjustmentFactor";
            this.txtAdjustmentFactor.Size = new System.Drawing.Size(69, 23);
            this.txtAdjustmentFactor.TabIndex = 4;
            this.toolTipBC.SetToolTip(this.txtAdjustmentFactor, "Multiplicative factor for Froude Number");
            // 
            // label33
            // 
            this.label33.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label33.Location = new System.Drawing.Point(33, 105);
            this.label33.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(229, 22);
            this.label33.TabIndex = 14;
            this.label33.Text = "Froude Number Adjustment Factor:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtErrorCriteria
            // 
            this.txtErrorCriteria.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtErrorCriteria.Location = new System.Drawing.Point(264, 75);
            this.txtErrorCriteria.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtErrorCriteria.Name = "txtErrorCriteria";
            this.txtErrorCriteria.Size = new System.Drawing.Size(69, 23);
            this.txtErrorCriteria.TabIndex = 3;
            this.toolTipBC.SetToolTip(this.txtErrorCriteria, "Shear convergence for entrainment loop");
            // 
            // label34
            // 
            this.label34.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label34.Location = new System.Drawing.Point(46, 76);
            this.label34.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(216, 22);
            this.label34.TabIndex = 12;
            this.label34.Text = "Convergence Criteria:";
            this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIteration
            // 
            this.txtIteration.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtIteration.Location = new System.Drawing.Point(264, 18);
            this.txtIteration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIteration.Name = "txtIteration";
            this.txtIteration.Size = new System.Drawing.Size(69, 23);
            this.txtIteration.TabIndex = 1;
            this.txtIteration.Text = "150";
            this.toolTipBC.SetToolTip(this.txtIteration, "Max iterations for entrainment convergence for each element.");
            this.txtIteration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtIteration_KeyDown);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(57, 20);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(203, 22);
            this.label19.TabIndex = 0;
            this.label19.Text = "Maximum Number of Iterations:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.btnAll);
            this.groupBox6.Controls.Add(this.txtConstFlow);
            this.groupBox6.Controls.Add(this.cbxFlowSeries);
            this.groupBox6.Controls.Add(this.cbxWRSeries);
            this.groupBox6.Controls.Add(this.label29);
            this.groupBox6.Controls.Add(this.label23);
            this.groupBox6.Controls.Add(this.label22);
            this.groupBox6.Controls.Add(this.btnDistrQ);
            this.groupBox6.Controls.Add(this.btnEditWRSeries);
            this.groupBox6.Controls.Add(this.btnEditFlowSeries);
            this.groupBox6.Location = new System.Drawing.Point(649, 9);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(373, 128);
            this.groupBox6.TabIndex = 35;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Flow Assignment for Cell";
            // 
            // btnAll
            // 
            this.btnAll.Location = new System.Drawing.Point(317, 24);
            this.btnAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(49, 55);
            this.btnAll.TabIndex = 6;
            this.btnAll.Text = "All";
            this.toolTipBC.SetToolTip(this.btnAll, "Apply the flow assignment for all cells in current group.");
            this.btnAll.UseVisualStyleBackColor = true;
            this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
            // 
            // txtConstFlow
            // 
            this.txtConstFlow.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtConstFlow.Location = new System.Drawing.Point(161, 88);
            this.txtConstFlow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtConstFlow.Name = "txtConstFlow";
            this.txtConstFlow.Size = new System.Drawing.Size(101, 23);
            this.txtConstFlow.TabIndex = 8;
            this.txtConstFlow.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtConstFlow_KeyDown);
            // 
            // label29
            // 
            this.label29.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label29.Location = new System.Drawing.Point(15, 89);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(144, 23);
            this.label29.TabIndex = 7;
            this.label29.Text = "Constant Flow (m3/s):";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDistrQ
            // 
            this.btnDistrQ.Location = new System.Drawing.Point(268, 86);
            this.btnDistrQ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDistrQ.Name = "btnDistrQ";
            this.btnDistrQ.Size = new System.Drawing.Size(98, 27);
            this.btnDistrQ.TabIndex = 9;
            this.btnDistrQ.Text = "Distr Q";
            this.toolTipBC.SetToolTip(this.btnDistrQ, "Distribute Constant Flow Across Group Based on Cell Volumes.");
            this.btnDistrQ.UseVisualStyleBackColor = true;
            this.btnDistrQ.Click += new System.EventHandler(this.btnDistrQ_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.hsbCell);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.txtCellCount);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.btnCellRemoveAll);
            this.groupBox1.Controls.Add(this.btnCellRemove);
            this.groupBox1.Controls.Add(this.btnCellAdd);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.txtCellNum);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(4, 9);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(638, 310);
            this.groupBox1.TabIndex = 23;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Current Boundary Cell";
            // 
            // hsbCell
            // 
            this.hsbCell.LargeChange = 1;
            this.hsbCell.Location = new System.Drawing.Point(240, 48);
            this.hsbCell.Name = "hsbCell";
            this.hsbCell.Size = new System.Drawing.Size(279, 23);
            this.hsbCell.TabIndex = 31;
            this.hsbCell.ValueChanged += new System.EventHandler(this.hsbCell_ValueChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtDN_Ldx);
            this.groupBox3.Controls.Add(this.txtDN_Row);
            this.groupBox3.Controls.Add(this.txtDN_Col);
            this.groupBox3.Controls.Add(this.txtUsDepth);
            this.groupBox3.Controls.Add(this.txtUsBottom);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Location = new System.Drawing.Point(166, 80);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(166, 203);
            this.groupBox3.TabIndex = 32;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Discharge Cell";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txtY);
            this.groupBox5.Controls.Add(this.label35);
            this.groupBox5.Controls.Add(this.txtX);
            this.groupBox5.Controls.Add(this.txtHorizontalAngle);
            this.groupBox5.Controls.Add(this.txtElevation);
            this.groupBox5.Controls.Add(this.txtVerticalAngle);
            this.groupBox5.Controls.Add(this.txtPortTotal);
            this.groupBox5.Controls.Add(this.txtDiameter);
            this.groupBox5.Controls.Add(this.label30);
            this.groupBox5.Controls.Add(this.label28);
            this.groupBox5.Controls.Add(this.label26);
            this.groupBox5.Controls.Add(this.label27);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.label24);
            this.groupBox5.Location = new System.Drawing.Point(348, 80);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(284, 203);
            this.groupBox5.TabIndex = 34;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Diffuser Port Settings ";
            // 
            // txtY
            // 
            this.txtY.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtY.Location = new System.Drawing.Point(202, 136);
            this.txtY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtY.Name = "txtY";
            this.txtY.Size = new System.Drawing.Size(70, 23);
            this.txtY.TabIndex = 7;
            this.toolTipBC.SetToolTip(this.txtY, "Local north jet location relative to discharge cell center (m)");
            // 
            // label35
            // 
            this.label35.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label35.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label35.Location = new System.Drawing.Point(200, 105);
            this.label35.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(75, 23);
            this.label35.TabIndex = 11;
            this.label35.Text = "Y";
            this.label35.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // txtX
            // 
            this.txtX.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtX.Location = new System.Drawing.Point(202, 77);
            this.txtX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtX.Name = "txtX";
            this.txtX.Size = new System.Drawing.Size(70, 23);
            this.txtX.TabIndex = 6;
            this.toolTipBC.SetToolTip(this.txtX, "Local east jet location relative to discharge cell center (m)");
            // 
            // txtHorizontalAngle
            // 
            this.txtHorizontalAngle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtHorizontalAngle.Location = new System.Drawing.Point(149, 136);
            this.txtHorizontalAngle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHorizontalAngle.Name = "txtHorizontalAngle";
            this.txtHorizontalAngle.Size = new System.Drawing.Size(45, 23);
            this.txtHorizontalAngle.TabIndex = 5;
            this.txtHorizontalAngle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHorizontalAngle_KeyDown);
            // 
            // txtElevation
            // 
            this.txtElevation.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtElevation.Location = new System.Drawing.Point(149, 77);
            this.txtElevation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtElevation.Name = "txtElevation";
            this.txtElevation.Size = new System.Drawing.Size(45, 23);
            this.txtElevation.TabIndex = 3;
            this.txtElevation.TextChanged += new System.EventHandler(this.txtElevation_TextChanged);
            // 
            // txtVerticalAngle
            // 
            this.txtVerticalAngle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtVerticalAngle.Location = new System.Drawing.Point(149, 107);
            this.txtVerticalAngle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtVerticalAngle.Name = "txtVerticalAngle";
            this.txtVerticalAngle.Size = new System.Drawing.Size(45, 23);
            this.txtVerticalAngle.TabIndex = 4;
            this.txtVerticalAngle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtVerticalAngle_KeyDown);
            // 
            // label30
            // 
            this.label30.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.label30.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.label30.Location = new System.Drawing.Point(200, 47);
            this.label30.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(75, 23);
            this.label30.TabIndex = 4;
            this.label30.Text = "X";
            this.label30.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // label28
            // 
            this.label28.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label28.Location = new System.Drawing.Point(8, 134);
            this.label28.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(138, 23);
            this.label28.TabIndex = 8;
            this.label28.Text = "Horizontal Angle (deg):";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(19, 77);
            this.label26.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(127, 23);
            this.label26.TabIndex = 4;
            this.label26.Text = "Elevation (m):";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label27
            // 
            this.label27.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label27.Location = new System.Drawing.Point(8, 106);
            this.label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(138, 23);
            this.label27.TabIndex = 6;
            this.label27.Text = "Vertical Angle (deg):";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellCount
            // 
            this.txtCellCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtCellCount.Location = new System.Drawing.Point(154, 20);
            this.txtCellCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellCount.Name = "txtCellCount";
            this.txtCellCount.ReadOnly = true;
            this.txtCellCount.Size = new System.Drawing.Size(73, 23);
            this.txtCellCount.TabIndex = 25;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(12, 20);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(135, 23);
            this.label13.TabIndex = 24;
            this.label13.Text = "Number of Cells:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCellRemoveAll
            // 
            this.btnCellRemoveAll.Location = new System.Drawing.Point(432, 18);
            this.btnCellRemoveAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellRemoveAll.Name = "btnCellRemoveAll";
            this.btnCellRemoveAll.Size = new System.Drawing.Size(88, 27);
            this.btnCellRemoveAll.TabIndex = 30;
            this.btnCellRemoveAll.Text = "Remove All";
            this.toolTipBC.SetToolTip(this.btnCellRemoveAll, "Remove all the cells but keep the group");
            this.btnCellRemoveAll.UseVisualStyleBackColor = true;
            this.btnCellRemoveAll.Click += new System.EventHandler(this.btnCellRemoveAll_Click);
            // 
            // btnCellRemove
            // 
            this.btnCellRemove.Location = new System.Drawing.Point(335, 18);
            this.btnCellRemove.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellRemove.Name = "btnCellRemove";
            this.btnCellRemove.Size = new System.Drawing.Size(88, 27);
            this.btnCellRemove.TabIndex = 29;
            this.btnCellRemove.Text = "Remove";
            this.toolTipBC.SetToolTip(this.btnCellRemove, "Delete the current cell from the group");
            this.btnCellRemove.UseVisualStyleBackColor = true;
            this.btnCellRemove.Click += new System.EventHandler(this.btnCellRemove_Click);
            // 
            // btnCellAdd
            // 
            this.btnCellAdd.Location = new System.Drawing.Point(240, 18);
            this.btnCellAdd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellAdd.Name = "btnCellAdd";
            this.btnCellAdd.Size = new System.Drawing.Size(88, 27);
            this.btnCellAdd.TabIndex = 28;
            this.btnCellAdd.Text = "Add";
            this.toolTipBC.SetToolTip(this.btnCellAdd, "Add a new cell to the current group");
            this.btnCellAdd.UseVisualStyleBackColor = true;
            this.btnCellAdd.Click += new System.EventHandler(this.btnCellAdd_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtUP_Ldx);
            this.groupBox4.Controls.Add(this.txtUP_K);
            this.groupBox4.Controls.Add(this.txtUP_Row);
            this.groupBox4.Controls.Add(this.txtUP_Col);
            this.groupBox4.Controls.Add(this.txtDsDepth);
            this.groupBox4.Controls.Add(this.txtDsBottom);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.label37);
            this.groupBox4.Controls.Add(this.label17);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.label21);
            this.groupBox4.Location = new System.Drawing.Point(10, 80);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(148, 203);
            this.groupBox4.TabIndex = 33;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Withdrawal Cell";
            // 
            // txtUP_K
            // 
            this.txtUP_K.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUP_K.Location = new System.Drawing.Point(57, 104);
            this.txtUP_K.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUP_K.Name = "txtUP_K";
            this.txtUP_K.Size = new System.Drawing.Size(73, 23);
            this.txtUP_K.TabIndex = 5;
            this.txtUP_K.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDsRow_KeyDown);
            this.txtUP_K.Leave += new System.EventHandler(this.txtDsRow_Leave);
            // 
            // txtDsBottom
            // 
            this.txtDsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsBottom.Location = new System.Drawing.Point(57, 134);
            this.txtDsBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsBottom.Name = "txtDsBottom";
            this.txtDsBottom.ReadOnly = true;
            this.txtDsBottom.Size = new System.Drawing.Size(73, 23);
            this.txtDsBottom.TabIndex = 7;
            // 
            // label37
            // 
            this.label37.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label37.Location = new System.Drawing.Point(5, 104);
            this.label37.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(49, 23);
            this.label37.TabIndex = 4;
            this.label37.Text = "K:";
            this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(4, 133);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(50, 23);
            this.label21.TabIndex = 6;
            this.label21.Text = "Bottom:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellNum
            // 
            this.txtCellNum.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtCellNum.Location = new System.Drawing.Point(154, 48);
            this.txtCellNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellNum.Name = "txtCellNum";
            this.txtCellNum.Size = new System.Drawing.Size(73, 23);
            this.txtCellNum.TabIndex = 27;
            this.txtCellNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCellNum_KeyDown);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 48);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(135, 23);
            this.label1.TabIndex = 26;
            this.label1.Text = "Current Cell:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(926, 293);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(807, 293);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 37;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // errorProviderBcJetPlume
            // 
            this.errorProviderBcJetPlume.ContainerControl = this;
            // 
            // frmBcJetPlume
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1040, 693);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBcJetPlume";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "240288146";
            this.Text = "Jet/Plume Boundary Conditions";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmBcJetPlume_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmBcJetPlume_HelpRequested);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControlBGC.ResumeLayout(false);
            this.tabConstant.ResumeLayout(false);
            this.grpConst.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConst)).EndInit();
            this.tabTimeVarying.ResumeLayout(false);
            this.grpVariable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvVariable)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBcJetPlume)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtUP_Ldx;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtUP_Row;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtPortTotal;
        private System.Windows.Forms.TextBox txtDiameter;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtUP_Col;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtDN_Ldx;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtDN_Row;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtWRSeriesCount;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtNUDJP;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.ComboBox cbxFlowSeries;
        private System.Windows.Forms.ComboBox cbxWRSeries;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtFlowSeriesCount;
        private System.Windows.Forms.TextBox txtGroupCount;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnEditFlowSeries;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxControlType;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDsDepth;
        private System.Windows.Forms.TextBox txtDN_Col;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtUsDepth;
        private System.Windows.Forms.TextBox txtUsBottom;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtHorizontalAngle;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtElevation;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox txtVerticalAngle;
        private System.Windows.Forms.TextBox txtCellCount;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnCellRemoveAll;
        private System.Windows.Forms.Button btnCellRemove;
        private System.Windows.Forms.Button btnCellAdd;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtDsBottom;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtCellNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ComboBox cbxEntraimentStop;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox txtConstFlow;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox grpConst;
        private System.Windows.Forms.DataGridView dgvConst;
        private System.Windows.Forms.ErrorProvider errorProviderBcJetPlume;
        private System.Windows.Forms.TabControl tabControlBGC;
        private System.Windows.Forms.TabPage tabTimeVarying;
        private System.Windows.Forms.GroupBox grpVariable;
        private System.Windows.Forms.DataGridView dgvVariable;
        private System.Windows.Forms.TabPage tabConstant;
        private System.Windows.Forms.Button btnEditWRSeries;
        private System.Windows.Forms.HScrollBar hsbCell;
        private System.Windows.Forms.Button btnDistrQ;
        private System.Windows.Forms.Button btnAll;
        private System.Windows.Forms.ToolTip toolTipBC;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox txtIteration;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.DataGridViewTextBoxColumn ModelConstituent;
        private System.Windows.Forms.DataGridViewComboBoxColumn DataSeries;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnShowDataSeries;
        private System.Windows.Forms.DataGridViewTextBoxColumn Constituent;
        private System.Windows.Forms.DataGridViewTextBoxColumn Conc;
        private System.Windows.Forms.TextBox txtElement;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtAdjustmentFactor;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox txtErrorCriteria;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox cbxEntraimentOption;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtY;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox txtX;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblGroupConcentrations;
        private System.Windows.Forms.ComboBox cbxDiagnostics;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.TextBox txtUP_K;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button btnUpdateAllCells;
    }
}
