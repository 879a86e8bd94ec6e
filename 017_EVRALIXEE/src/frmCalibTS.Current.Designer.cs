namespace EVRALIX.EE
{
    partial class frmCalibTS
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkSplit = new System.Windows.Forms.CheckBox();
            this.chkEntireModel = new System.Windows.Forms.CheckBox();
            this.chkEntireSeries = new System.Windows.Forms.CheckBox();
            this.txtDuration = new System.Windows.Forms.TextBox();
            this.btnBrowseCP = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkMultiColumn = new System.Windows.Forms.CheckBox();
            this.txtModelLabel = new System.Windows.Forms.TextBox();
            this.txtDataLabel = new System.Windows.Forms.TextBox();
            this.btnBrowseData = new System.Windows.Forms.Button();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtTimeOff = new System.Windows.Forms.TextBox();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTimeTol = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.tbxEndDate = new System.Windows.Forms.TextBox();
            this.tbxTimeStop = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpReport = new System.Windows.Forms.GroupBox();
            this.btnBrowseImport = new System.Windows.Forms.Button();
            this.chkAutoReport = new System.Windows.Forms.CheckBox();
            this.pnlLayout = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCPLayout = new System.Windows.Forms.TextBox();
            this.txtTSLayout = new System.Windows.Forms.TextBox();
            this.chkReLoad = new System.Windows.Forms.CheckBox();
            this.chkLoadExistingTS = new System.Windows.Forms.CheckBox();
            this.chkUseLayout = new System.Windows.Forms.CheckBox();
            this.lblnCalib = new System.Windows.Forms.Label();
            this.txtCount = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnLineStyle = new System.Windows.Forms.ToolStripDropDownButton();
            this.defineMMAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lineStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuApplyUserDefined = new System.Windows.Forms.ToolStripMenuItem();
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnCRPlots = new System.Windows.Forms.Button();
            this.btnTSPlots = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColZ = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpReport.SuspendLayout();
            this.pnlLayout.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSplit
            // 
            this.chkSplit.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSplit.Location = new System.Drawing.Point(250, 134);
            this.chkSplit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSplit.Name = "chkSplit";
            this.chkSplit.Size = new System.Drawing.Size(168, 24);
            this.chkSplit.TabIndex = 14;
            this.chkSplit.Text = "Split Time Series";
            this.chkSplit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkSplit, "Split time series into single interval plot");
            this.chkSplit.UseVisualStyleBackColor = true;
            this.chkSplit.CheckedChanged += new System.EventHandler(this.chkSplit_CheckedChanged);
            // 
            // chkEntireModel
            // 
            this.chkEntireModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireModel.Location = new System.Drawing.Point(250, 77);
            this.chkEntireModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireModel.Name = "chkEntireModel";
            this.chkEntireModel.Size = new System.Drawing.Size(169, 22);
            this.chkEntireModel.TabIndex = 12;
            this.chkEntireModel.Text = "Entire Model";
            this.chkEntireModel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkEntireModel, "Load entire of time series of model ouput");
            this.chkEntireModel.UseVisualStyleBackColor = true;
            this.chkEntireModel.CheckedChanged += new System.EventHandler(this.chkEntireModel_CheckedChanged);
            // 
            // chkEntireSeries
            // 
            this.chkEntireSeries.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireSeries.Location = new System.Drawing.Point(250, 105);
            this.chkEntireSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireSeries.Name = "chkEntireSeries";
            this.chkEntireSeries.Size = new System.Drawing.Size(168, 23);
            this.chkEntireSeries.TabIndex = 13;
            this.chkEntireSeries.Text = "Entire Data Series";
            this.chkEntireSeries.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkEntireSeries, "Load entire of time series of data file");
            this.chkEntireSeries.UseVisualStyleBackColor = true;
            // 
            // txtDuration
            // 
            this.txtDuration.Location = new System.Drawing.Point(173, 135);
            this.txtDuration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDuration.Name = "txtDuration";
            this.txtDuration.Size = new System.Drawing.Size(59, 23);
            this.txtDuration.TabIndex = 11;
            this.txtDuration.Text = "10";
            this.toolTip1.SetToolTip(this.txtDuration, "Interval time in days");
            this.txtDuration.Visible = false;
            // 
            // btnBrowseCP
            // 
            this.btnBrowseCP.Location = new System.Drawing.Point(469, 30);
            this.btnBrowseCP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseCP.Name = "btnBrowseCP";
            this.btnBrowseCP.Size = new System.Drawing.Size(29, 24);
            this.btnBrowseCP.TabIndex = 11;
            this.btnBrowseCP.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowseCP, "Correlation Existing Layout File");
            this.btnBrowseCP.UseVisualStyleBackColor = true;
            this.btnBrowseCP.Click += new System.EventHandler(this.btnBrowseCP_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(469, 1);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(29, 24);
            this.btnBrowse.TabIndex = 10;
            this.btnBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowse, "Time Series Existing Layout File");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkMultiColumn
            // 
            this.chkMultiColumn.AutoSize = true;
            this.chkMultiColumn.Enabled = false;
            this.chkMultiColumn.Location = new System.Drawing.Point(44, 79);
            this.chkMultiColumn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMultiColumn.Name = "chkMultiColumn";
            this.chkMultiColumn.Size = new System.Drawing.Size(162, 19);
            this.chkMultiColumn.TabIndex = 3;
            this.chkMultiColumn.Text = "Combine Model and Data";
            this.toolTip1.SetToolTip(this.chkMultiColumn, "Combine model results and observational data points to specify merge series as columns");
            this.chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // txtModelLabel
            // 
            this.txtModelLabel.Location = new System.Drawing.Point(173, 167);
            this.txtModelLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModelLabel.Name = "txtModelLabel";
            this.txtModelLabel.Size = new System.Drawing.Size(243, 23);
            this.txtModelLabel.TabIndex = 11;
            this.txtModelLabel.Text = "Model";
            this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // txtDataLabel
            // 
            this.txtDataLabel.Location = new System.Drawing.Point(173, 197);
            this.txtDataLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDataLabel.Name = "txtDataLabel";
            this.txtDataLabel.Size = new System.Drawing.Size(243, 23);
            this.txtDataLabel.TabIndex = 12;
            this.txtDataLabel.Text = "Data";
            this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // btnBrowseData
            // 
            this.btnBrowseData.Location = new System.Drawing.Point(402, 47);
            this.btnBrowseData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseData.Name = "btnBrowseData";
            this.btnBrowseData.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseData.TabIndex = 6;
            this.btnBrowseData.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowseData, "Change Exported Data Path");
            this.btnBrowseData.UseVisualStyleBackColor = true;
            this.btnBrowseData.Click += new System.EventHandler(this.btnBrowseData_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 70;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "X";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F2";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn2.HeaderText = "X (m)";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 70;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Y";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "F2";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn3.HeaderText = "Y (m)";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 70;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "K";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn4.HeaderText = "Layer";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 40;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "Z";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "F2";
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn5.HeaderText = "H (m)";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 40;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "ViewParID";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn6.HeaderText = "Param";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ToolTipText = "Parameter";
            this.dataGridViewTextBoxColumn6.Width = 40;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn7.DataPropertyName = "FileName";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn7.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn7.FillWeight = 240F;
            this.dataGridViewTextBoxColumn7.HeaderText = "Data File";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.DataPropertyName = "Ravg";
            this.dataGridViewTextBoxColumn8.HeaderText = "Filter";
            this.dataGridViewTextBoxColumn8.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.Width = 50;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.DataPropertyName = "GrpID";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewTextBoxColumn9.HeaderText = "Group";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Width = 40;
            // 
            // gridViewCheckBoxColumn1
            // 
            this.gridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.gridViewCheckBoxColumn1.DataPropertyName = "IsUse";
            this.gridViewCheckBoxColumn1.FillWeight = 50F;
            this.gridViewCheckBoxColumn1.HeaderText = "";
            this.gridViewCheckBoxColumn1.MinimumWidth = 6;
            this.gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            this.gridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.gridViewCheckBoxColumn1.ToolTipText = "Time Series Plots";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.grpReport);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.btnReport);
            this.panel2.Controls.Add(this.btnCRPlots);
            this.panel2.Controls.Add(this.btnTSPlots);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(2, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(2);
            this.panel2.Size = new System.Drawing.Size(1209, 273);
            this.panel2.TabIndex = 61;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(1102, 149);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 59;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtTimeOff);
            this.groupBox1.Controls.Add(this.tbxTimeStart);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lblInterval);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.chkSplit);
            this.groupBox1.Controls.Add(this.chkEntireModel);
            this.groupBox1.Controls.Add(this.chkEntireSeries);
            this.groupBox1.Controls.Add(this.txtDataLabel);
            this.groupBox1.Controls.Add(this.txtTimeTol);
            this.groupBox1.Controls.Add(this.txtModelLabel);
            this.groupBox1.Controls.Add(this.txtDuration);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbxStartDate);
            this.groupBox1.Controls.Add(this.tbxEndDate);
            this.groupBox1.Controls.Add(this.tbxTimeStop);
            this.groupBox1.Location = new System.Drawing.Point(4, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(433, 231);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Options";
            // 
            // txtTimeOff
            // 
            this.txtTimeOff.Location = new System.Drawing.Point(173, 77);
            this.txtTimeOff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeOff.Name = "txtTimeOff";
            this.txtTimeOff.Size = new System.Drawing.Size(59, 23);
            this.txtTimeOff.TabIndex = 9;
            this.txtTimeOff.Text = "0";
            // 
            // tbxTimeStart
            // 
            this.tbxTimeStart.Location = new System.Drawing.Point(173, 18);
            this.tbxTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStart.TabIndex = 5;
            this.tbxTimeStart.Text = "1";
            this.tbxTimeStart.TextChanged += new System.EventHandler(this.tbxTimeStart_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(9, 77);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(156, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Julian Date Offset (days):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(13, 48);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(153, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Stop (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(13, 197);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(153, 23);
            this.label8.TabIndex = 4;
            this.label8.Text = "Data Label:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(13, 167);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(153, 23);
            this.label7.TabIndex = 4;
            this.label7.Text = "Model Results Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblInterval
            // 
            this.lblInterval.Location = new System.Drawing.Point(13, 135);
            this.lblInterval.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new System.Drawing.Size(153, 23);
            this.lblInterval.TabIndex = 4;
            this.lblInterval.Text = "Time Interval  (days):";
            this.lblInterval.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblInterval.Visible = false;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 105);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(166, 23);
            this.label6.TabIndex = 3;
            this.label6.Text = "Time Tolerance  (minutes):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTimeTol
            // 
            this.txtTimeTol.Location = new System.Drawing.Point(173, 105);
            this.txtTimeTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeTol.Name = "txtTimeTol";
            this.txtTimeTol.Size = new System.Drawing.Size(59, 23);
            this.txtTimeTol.TabIndex = 10;
            this.txtTimeTol.Text = "5";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 17);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Start (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxStartDate.Location = new System.Drawing.Point(250, 19);
            this.tbxStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.Size = new System.Drawing.Size(168, 23);
            this.tbxStartDate.TabIndex = 6;
            this.tbxStartDate.Text = "1";
            this.tbxStartDate.TextChanged += new System.EventHandler(this.tbxStartDate_TextChanged);
            this.tbxStartDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStartDate_KeyDown);
            this.tbxStartDate.Leave += new System.EventHandler(this.tbxStartDate_Leave);
            // 
            // tbxEndDate
            // 
            this.tbxEndDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxEndDate.Location = new System.Drawing.Point(250, 48);
            this.tbxEndDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxEndDate.Name = "tbxEndDate";
            this.tbxEndDate.Size = new System.Drawing.Size(168, 23);
            this.tbxEndDate.TabIndex = 8;
            this.tbxEndDate.Text = "1";
            this.tbxEndDate.TextChanged += new System.EventHandler(this.tbxEndDate_TextChanged);
            this.tbxEndDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxEndDate_KeyDown);
            this.tbxEndDate.Leave += new System.EventHandler(this.tbxEndDate_Leave);
            // 
            // tbxTimeStop
            // 
            this.tbxTimeStop.Location = new System.Drawing.Point(173, 48);
            this.tbxTimeStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStop.Name = "tbxTimeStop";
            this.tbxTimeStop.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStop.TabIndex = 7;
            this.tbxTimeStop.Text = "1";
            this.tbxTimeStop.TextChanged += new System.EventHandler(this.tbxTimeStop_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(988, 149);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 58;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpReport
            // 
            this.grpReport.Controls.Add(this.btnBrowseImport);
            this.grpReport.Controls.Add(this.btnBrowseData);
            this.grpReport.Controls.Add(this.chkAutoReport);
            this.grpReport.Controls.Add(this.pnlLayout);
            this.grpReport.Controls.Add(this.chkReLoad);
            this.grpReport.Controls.Add(this.chkMultiColumn);
            this.grpReport.Controls.Add(this.chkLoadExistingTS);
            this.grpReport.Controls.Add(this.chkUseLayout);
            this.grpReport.Location = new System.Drawing.Point(443, 3);
            this.grpReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpReport.Name = "grpReport";
            this.grpReport.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpReport.Size = new System.Drawing.Size(516, 231);
            this.grpReport.TabIndex = 1;
            this.grpReport.TabStop = false;
            this.grpReport.Text = "General Options";
            // 
            // btnBrowseImport
            // 
            this.btnBrowseImport.Location = new System.Drawing.Point(402, 103);
            this.btnBrowseImport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseImport.Name = "btnBrowseImport";
            this.btnBrowseImport.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseImport.TabIndex = 6;
            this.btnBrowseImport.Text = "Change Folder";
            this.btnBrowseImport.UseVisualStyleBackColor = true;
            this.btnBrowseImport.Click += new System.EventHandler(this.btnBrowseImport_Click);
            // 
            // chkAutoReport
            // 
            this.chkAutoReport.AutoSize = true;
            this.chkAutoReport.Location = new System.Drawing.Point(7, 51);
            this.chkAutoReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoReport.Name = "chkAutoReport";
            this.chkAutoReport.Size = new System.Drawing.Size(182, 19);
            this.chkAutoReport.TabIndex = 2;
            this.chkAutoReport.Text = "Export ASCII Model Extraction";
            this.chkAutoReport.UseVisualStyleBackColor = true;
            this.chkAutoReport.CheckedChanged += new System.EventHandler(this.chkAutoReport_CheckedChanged);
            // 
            // pnlLayout
            // 
            this.pnlLayout.Controls.Add(this.label5);
            this.pnlLayout.Controls.Add(this.label4);
            this.pnlLayout.Controls.Add(this.btnBrowseCP);
            this.pnlLayout.Controls.Add(this.btnBrowse);
            this.pnlLayout.Controls.Add(this.txtCPLayout);
            this.pnlLayout.Controls.Add(this.txtTSLayout);
            this.pnlLayout.Location = new System.Drawing.Point(9, 165);
            this.pnlLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlLayout.Name = "pnlLayout";
            this.pnlLayout.Size = new System.Drawing.Size(502, 58);
            this.pnlLayout.TabIndex = 5;
            this.pnlLayout.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlLayout_Paint);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 28);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(117, 23);
            this.label5.TabIndex = 3;
            this.label5.Text = "Correlation Layout:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 2);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(117, 23);
            this.label4.TabIndex = 1;
            this.label4.Text = "Time Series Layout:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCPLayout
            // 
            this.txtCPLayout.Location = new System.Drawing.Point(122, 31);
            this.txtCPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCPLayout.Name = "txtCPLayout";
            this.txtCPLayout.Size = new System.Drawing.Size(339, 23);
            this.txtCPLayout.TabIndex = 9;
            this.txtCPLayout.TextChanged += new System.EventHandler(this.txtCPLayout_TextChanged);
            // 
            // txtTSLayout
            // 
            this.txtTSLayout.Location = new System.Drawing.Point(122, 2);
            this.txtTSLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTSLayout.Name = "txtTSLayout";
            this.txtTSLayout.Size = new System.Drawing.Size(339, 23);
            this.txtTSLayout.TabIndex = 8;
            this.txtTSLayout.TextChanged += new System.EventHandler(this.txtTSLayout_TextChanged);
            // 
            // chkReLoad
            // 
            this.chkReLoad.AutoSize = true;
            this.chkReLoad.Location = new System.Drawing.Point(7, 21);
            this.chkReLoad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReLoad.Name = "chkReLoad";
            this.chkReLoad.Size = new System.Drawing.Size(140, 19);
            this.chkReLoad.TabIndex = 1;
            this.chkReLoad.Text = "Reload Model Output";
            this.chkReLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkReLoad.UseVisualStyleBackColor = true;
            // 
            // chkLoadExistingTS
            // 
            this.chkLoadExistingTS.AutoSize = true;
            this.chkLoadExistingTS.Location = new System.Drawing.Point(7, 107);
            this.chkLoadExistingTS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadExistingTS.Name = "chkLoadExistingTS";
            this.chkLoadExistingTS.Size = new System.Drawing.Size(185, 19);
            this.chkLoadExistingTS.TabIndex = 4;
            this.chkLoadExistingTS.Text = "Use Existing Model Extractions";
            this.chkLoadExistingTS.UseVisualStyleBackColor = true;
            // 
            // chkUseLayout
            // 
            this.chkUseLayout.AutoSize = true;
            this.chkUseLayout.Location = new System.Drawing.Point(7, 137);
            this.chkUseLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseLayout.Name = "chkUseLayout";
            this.chkUseLayout.Size = new System.Drawing.Size(172, 19);
            this.chkUseLayout.TabIndex = 5;
            this.chkUseLayout.Text = "Use Existing Layout Settings";
            this.chkUseLayout.UseVisualStyleBackColor = true;
            this.chkUseLayout.CheckedChanged += new System.EventHandler(this.chkUseLayout_CheckedChanged);
            // 
            // lblnCalib
            // 
            this.lblnCalib.Location = new System.Drawing.Point(976, 19);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(124, 23);
            this.lblnCalib.TabIndex = 2;
            this.lblnCalib.Text = "Number of Series:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(1102, 19);
            this.txtCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(59, 23);
            this.txtCount.TabIndex = 3;
            this.txtCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCount_KeyDown);
            this.txtCount.Leave += new System.EventHandler(this.txtCount_Leave);
            // 
            // toolStrip1
            // 
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnImport,
            this.btnExport,
            this.btnLineStyle,
            this.btnInfo});
            this.toolStrip1.Location = new System.Drawing.Point(2, 242);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(1);
            this.toolStrip1.Size = new System.Drawing.Size(1205, 29);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 20;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = global::EVRALIX.EE.Properties.Resources._320;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.Image = global::EVRALIX.EE.Properties.Resources._321;
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(24, 24);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsert.Image = global::EVRALIX.EE.Properties.Resources._322;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert new rows";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = global::EVRALIX.EE.Properties.Resources._323;
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 24);
            this.btnDelete.Text = "Delete selected rows";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.Image = global::EVRALIX.EE.Properties.Resources._324;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.Image = global::EVRALIX.EE.Properties.Resources._325;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(24, 24);
            this.btnExport.Text = "Export data to file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnLineStyle
            // 
            this.btnLineStyle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLineStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defineMMAToolStripMenuItem,
            this.lineStyleToolStripMenuItem,
            this.mnuApplyUserDefined});
            this.btnLineStyle.Image = global::EVRALIX.EE.Properties.Resources._84;
            this.btnLineStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLineStyle.Name = "btnLineStyle";
            this.btnLineStyle.Size = new System.Drawing.Size(33, 24);
            this.btnLineStyle.Text = "Line Style";
            this.btnLineStyle.Click += new System.EventHandler(this.btnLineStyle_Click);
            // 
            // defineMMAToolStripMenuItem
            // 
            this.defineMMAToolStripMenuItem.Name = "defineMMAToolStripMenuItem";
            this.defineMMAToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.defineMMAToolStripMenuItem.Text = "Define MMA";
            this.defineMMAToolStripMenuItem.ToolTipText = "Set the default value for the Min - Max- Average for type calibration curves";
            this.defineMMAToolStripMenuItem.Click += new System.EventHandler(this.defineMMAToolStripMenuItem_Click);
            // 
            // lineStyleToolStripMenuItem
            // 
            this.lineStyleToolStripMenuItem.Name = "lineStyleToolStripMenuItem";
            this.lineStyleToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.lineStyleToolStripMenuItem.Text = "Define Layer";
            this.lineStyleToolStripMenuItem.ToolTipText = "Set the default value for the matched Layer/Date type calibration curves";
            this.lineStyleToolStripMenuItem.Click += new System.EventHandler(this.lineStyleToolStripMenuItem_Click);
            // 
            // mnuApplyUserDefined
            // 
            this.mnuApplyUserDefined.Name = "mnuApplyUserDefined";
            this.mnuApplyUserDefined.Size = new System.Drawing.Size(175, 22);
            this.mnuApplyUserDefined.Text = "Apply User Defined";
            this.mnuApplyUserDefined.Click += new System.EventHandler(this.applyUserDefinedToolStripMenuItem_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInfo.Image = global::EVRALIX.EE.Properties.Resources._35;
            this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(24, 24);
            this.btnInfo.Text = "Infomation";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnReport
            // 
            this.btnReport.Location = new System.Drawing.Point(997, 114);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(164, 27);
            this.btnReport.TabIndex = 6;
            this.btnReport.Text = "Error Statistics";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnCRPlots
            // 
            this.btnCRPlots.Location = new System.Drawing.Point(997, 81);
            this.btnCRPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCRPlots.Name = "btnCRPlots";
            this.btnCRPlots.Size = new System.Drawing.Size(164, 27);
            this.btnCRPlots.TabIndex = 5;
            this.btnCRPlots.Text = "Correlation Plots";
            this.btnCRPlots.UseVisualStyleBackColor = true;
            this.btnCRPlots.Click += new System.EventHandler(this.btnCRPlots_Click);
            // 
            // btnTSPlots
            // 
            this.btnTSPlots.Location = new System.Drawing.Point(997, 49);
            this.btnTSPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnTSPlots.Name = "btnTSPlots";
            this.btnTSPlots.Size = new System.Drawing.Size(164, 27);
            this.btnTSPlots.TabIndex = 4;
            this.btnTSPlots.Text = "Time-Series Plots";
            this.btnTSPlots.UseVisualStyleBackColor = true;
            this.btnTSPlots.Click += new System.EventHandler(this.btnTSPlots_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.statusStrip);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(2, 624);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1209, 30);
            this.panel3.TabIndex = 63;
            // 
            // statusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 0);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(1209, 30);
            this.statusStrip.TabIndex = 60;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(42, 25);
            this.toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(938, 25);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 24);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvData);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(2, 273);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1209, 351);
            this.panel1.TabIndex = 64;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColX,
            this.ColY,
            this.ColK,
            this.ColZ,
            this.ColPar,
            this.ColFile,
            this.ColFilter,
            this.ColGroup,
            this.ColUse});
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 0);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1209, 351);
            this.dgvData.TabIndex = 60;
            this.dgvData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellClick);
            this.dgvData.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvData_CellMouseDown);
            this.dgvData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
            this.dgvData.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvData_DataBindingComplete);
            this.dgvData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvData_DataError);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.Paint += new System.Windows.Forms.PaintEventHandler(this.dgvData_Paint);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            this.dgvData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyUp);
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "Name";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = dataGridViewCellStyle11;
            this.ColID.HeaderText = "Name";
            this.ColID.MinimumWidth = 6;
            this.ColID.Name = "ColID";
            this.ColID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColID.Width = 110;
            // 
            // ColX
            // 
            this.ColX.DataPropertyName = "X";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle12.Format = "F2";
            this.ColX.DefaultCellStyle = dataGridViewCellStyle12;
            this.ColX.HeaderText = "X (m)";
            this.ColX.MinimumWidth = 6;
            this.ColX.Name = "ColX";
            this.ColX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColY
            // 
            this.ColY.DataPropertyName = "Y";
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle13.Format = "F2";
            this.ColY.DefaultCellStyle = dataGridViewCellStyle13;
            this.ColY.HeaderText = "Y (m)";
            this.ColY.MinimumWidth = 6;
            this.ColY.Name = "ColY";
            this.ColY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColK
            // 
            this.ColK.DataPropertyName = "K";
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColK.DefaultCellStyle = dataGridViewCellStyle14;
            this.ColK.HeaderText = "Layer";
            this.ColK.MinimumWidth = 6;
            this.ColK.Name = "ColK";
            this.ColK.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColK.Width = 60;
            // 
            // ColZ
            // 
            this.ColZ.DataPropertyName = "Z";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle15.Format = "F2";
            this.ColZ.DefaultCellStyle = dataGridViewCellStyle15;
            this.ColZ.HeaderText = "H (m)";
            this.ColZ.MinimumWidth = 6;
            this.ColZ.Name = "ColZ";
            this.ColZ.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColZ.Width = 60;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle16;
            this.ColPar.HeaderText = "Param";
            this.ColPar.MinimumWidth = 6;
            this.ColPar.Name = "ColPar";
            this.ColPar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColPar.ToolTipText = "Parameter";
            this.ColPar.Width = 125;
            // 
            // ColFile
            // 
            this.ColFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFile.DataPropertyName = "FileData";
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColFile.DefaultCellStyle = dataGridViewCellStyle17;
            this.ColFile.FillWeight = 320F;
            this.ColFile.HeaderText = "Data File";
            this.ColFile.MinimumWidth = 6;
            this.ColFile.Name = "ColFile";
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColFilter
            // 
            this.ColFilter.DataPropertyName = "Ravg";
            this.ColFilter.HeaderText = "Filter";
            this.ColFilter.MinimumWidth = 6;
            this.ColFilter.Name = "ColFilter";
            this.ColFilter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColFilter.Width = 60;
            // 
            // ColGroup
            // 
            this.ColGroup.DataPropertyName = "GrpID";
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColGroup.DefaultCellStyle = dataGridViewCellStyle18;
            this.ColGroup.HeaderText = "Group";
            this.ColGroup.MinimumWidth = 6;
            this.ColGroup.Name = "ColGroup";
            this.ColGroup.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColGroup.Width = 70;
            // 
            // ColUse
            // 
            this.ColUse.DataPropertyName = "IsUse";
            this.ColUse.FillWeight = 95F;
            this.ColUse.HeaderText = "Use";
            this.ColUse.MinimumWidth = 6;
            this.ColUse.Name = "ColUse";
            this.ColUse.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColUse.ToolTipText = "Use";
            this.ColUse.Width = 95;
            // 
            // frmCalibTS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1213, 654);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimizeBox = false;
            this.Name = "frmCalibTS";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Tag = "240255472";
            this.Text = "Model Calibration: Time Series Comparisons";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibTS_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCalibTS_HelpRequested);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpReport.ResumeLayout(false);
            this.grpReport.PerformLayout();
            this.pnlLayout.ResumeLayout(false);
            this.pnlLayout.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtTimeOff;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkSplit;
        private System.Windows.Forms.CheckBox chkEntireModel;
        private System.Windows.Forms.CheckBox chkEntireSeries;
        private System.Windows.Forms.TextBox txtTimeTol;
        private System.Windows.Forms.TextBox txtDuration;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxEndDate;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.GroupBox grpReport;
        private System.Windows.Forms.CheckBox chkAutoReport;
        private System.Windows.Forms.Panel pnlLayout;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnBrowseCP;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.CheckBox chkReLoad;
        private System.Windows.Forms.CheckBox chkMultiColumn;
        private System.Windows.Forms.CheckBox chkLoadExistingTS;
        private System.Windows.Forms.CheckBox chkUseLayout;
        private System.Windows.Forms.Label lblnCalib;
        private System.Windows.Forms.TextBox txtCount;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripButton btnInfo;
        private System.Windows.Forms.ToolStripDropDownButton btnLineStyle;
        private System.Windows.Forms.ToolStripMenuItem defineMMAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lineStyleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuApplyUserDefined;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnCRPlots;
        private System.Windows.Forms.Button btnTSPlots;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtCPLayout;
        private System.Windows.Forms.TextBox txtTSLayout;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtDataLabel;
        private System.Windows.Forms.TextBox txtModelLabel;
        private System.Windows.Forms.Button btnBrowseData;
        private System.Windows.Forms.Button btnBrowseImport;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColY;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColZ;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPar;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColGroup;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUse;
    }
}
