namespace EVRALIX.EE
{
    partial class frmCalibVP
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
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkEntireModel = new System.Windows.Forms.CheckBox();
            this.chkEntireSeries = new System.Windows.Forms.CheckBox();
            this.txtDataLabel = new System.Windows.Forms.TextBox();
            this.txtModelLabel = new System.Windows.Forms.TextBox();
            this.btnBrowseData = new System.Windows.Forms.Button();
            this.chkMultiColumn = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkAutoReport = new System.Windows.Forms.CheckBox();
            this.txtLayoutFile = new System.Windows.Forms.TextBox();
            this.chkReLoad = new System.Windows.Forms.CheckBox();
            this.chkUseLayout = new System.Windows.Forms.CheckBox();
            this.lbllayout = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxTimeStop = new System.Windows.Forms.TextBox();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxEndDate = new System.Windows.Forms.TextBox();
            this.txtTimeOff = new System.Windows.Forms.TextBox();
            this.txtTimeTol = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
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
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnPlots = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel3.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 125;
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
            this.dataGridViewTextBoxColumn4.DataPropertyName = "ViewParID";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn4.HeaderText = "Param";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ToolTipText = "Parameter";
            this.dataGridViewTextBoxColumn4.Width = 40;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "FileName";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn5.HeaderText = "Data File";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 420;
            // 
            // gridViewCheckBoxColumn1
            // 
            this.gridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.gridViewCheckBoxColumn1.DataPropertyName = "IsUse";
            this.gridViewCheckBoxColumn1.HeaderText = "";
            this.gridViewCheckBoxColumn1.MinimumWidth = 6;
            this.gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            this.gridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.gridViewCheckBoxColumn1.ToolTipText = "Time Series Plots";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(424, 160);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(28, 24);
            this.btnBrowse.TabIndex = 11;
            this.btnBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowse, "Existing Layout File");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkEntireModel
            // 
            this.chkEntireModel.AutoSize = true;
            this.chkEntireModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireModel.Location = new System.Drawing.Point(343, 78);
            this.chkEntireModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireModel.Name = "chkEntireModel";
            this.chkEntireModel.Size = new System.Drawing.Size(93, 19);
            this.chkEntireModel.TabIndex = 12;
            this.chkEntireModel.Text = "Entire Model";
            this.toolTip1.SetToolTip(this.chkEntireModel, "Load entire of time series of model ouput");
            this.chkEntireModel.UseVisualStyleBackColor = true;
            this.chkEntireModel.Visible = false;
            // 
            // chkEntireSeries
            // 
            this.chkEntireSeries.AutoSize = true;
            this.chkEntireSeries.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireSeries.Location = new System.Drawing.Point(320, 108);
            this.chkEntireSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireSeries.Name = "chkEntireSeries";
            this.chkEntireSeries.Size = new System.Drawing.Size(116, 19);
            this.chkEntireSeries.TabIndex = 13;
            this.chkEntireSeries.Text = "Entire Data Series";
            this.toolTip1.SetToolTip(this.chkEntireSeries, "Load entire of time series of data file");
            this.chkEntireSeries.UseVisualStyleBackColor = true;
            this.chkEntireSeries.Visible = false;
            // 
            // txtDataLabel
            // 
            this.txtDataLabel.Location = new System.Drawing.Point(194, 164);
            this.txtDataLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDataLabel.Name = "txtDataLabel";
            this.txtDataLabel.Size = new System.Drawing.Size(242, 23);
            this.txtDataLabel.TabIndex = 10;
            this.txtDataLabel.Text = "Data";
            this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // txtModelLabel
            // 
            this.txtModelLabel.Location = new System.Drawing.Point(194, 135);
            this.txtModelLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModelLabel.Name = "txtModelLabel";
            this.txtModelLabel.Size = new System.Drawing.Size(242, 23);
            this.txtModelLabel.TabIndex = 8;
            this.txtModelLabel.Text = "Model";
            this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // btnBrowseData
            // 
            this.btnBrowseData.Location = new System.Drawing.Point(349, 45);
            this.btnBrowseData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseData.Name = "btnBrowseData";
            this.btnBrowseData.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseData.TabIndex = 67;
            this.btnBrowseData.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowseData, "Change Exported Data Path");
            this.btnBrowseData.UseVisualStyleBackColor = true;
            this.btnBrowseData.Click += new System.EventHandler(this.btnBrowseData_Click);
            // 
            // chkMultiColumn
            // 
            this.chkMultiColumn.AutoSize = true;
            this.chkMultiColumn.Enabled = false;
            this.chkMultiColumn.Location = new System.Drawing.Point(44, 75);
            this.chkMultiColumn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMultiColumn.Name = "chkMultiColumn";
            this.chkMultiColumn.Size = new System.Drawing.Size(162, 19);
            this.chkMultiColumn.TabIndex = 66;
            this.chkMultiColumn.Text = "Combine Model and Data";
            this.toolTip1.SetToolTip(this.chkMultiColumn, "Combine model results and observational data points to specify merge series as columns");
            this.chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.statusStrip);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(2, 555);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1165, 29);
            this.panel3.TabIndex = 62;
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 5);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(1165, 24);
            this.statusStrip.TabIndex = 58;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(42, 19);
            this.toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(894, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 18);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(1048, 123);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(952, 123);
            this.btnOK.Margin = new System.Windows.Forms.Padding(5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.btnReport);
            this.panel2.Controls.Add(this.btnPlots);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(2, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(2);
            this.panel2.Size = new System.Drawing.Size(1165, 236);
            this.panel2.TabIndex = 63;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnBrowseData);
            this.groupBox2.Controls.Add(this.chkAutoReport);
            this.groupBox2.Controls.Add(this.chkMultiColumn);
            this.groupBox2.Controls.Add(this.txtLayoutFile);
            this.groupBox2.Controls.Add(this.chkReLoad);
            this.groupBox2.Controls.Add(this.chkUseLayout);
            this.groupBox2.Controls.Add(this.lbllayout);
            this.groupBox2.Controls.Add(this.btnBrowse);
            this.groupBox2.Location = new System.Drawing.Point(454, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(458, 193);
            this.groupBox2.TabIndex = 65;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "General Options";
            // 
            // chkAutoReport
            // 
            this.chkAutoReport.AutoSize = true;
            this.chkAutoReport.Location = new System.Drawing.Point(7, 49);
            this.chkAutoReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoReport.Name = "chkAutoReport";
            this.chkAutoReport.Size = new System.Drawing.Size(182, 19);
            this.chkAutoReport.TabIndex = 65;
            this.chkAutoReport.Text = "Export ASCII Model Extraction";
            this.chkAutoReport.UseVisualStyleBackColor = true;
            this.chkAutoReport.CheckedChanged += new System.EventHandler(this.chkAutoReport_CheckedChanged);
            // 
            // txtLayoutFile
            // 
            this.txtLayoutFile.Location = new System.Drawing.Point(38, 160);
            this.txtLayoutFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLayoutFile.Name = "txtLayoutFile";
            this.txtLayoutFile.Size = new System.Drawing.Size(377, 23);
            this.txtLayoutFile.TabIndex = 8;
            this.txtLayoutFile.TextChanged += new System.EventHandler(this.txtLayoutFile_TextChanged);
            // 
            // chkReLoad
            // 
            this.chkReLoad.AutoSize = true;
            this.chkReLoad.Location = new System.Drawing.Point(7, 22);
            this.chkReLoad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReLoad.Name = "chkReLoad";
            this.chkReLoad.Size = new System.Drawing.Size(140, 19);
            this.chkReLoad.TabIndex = 6;
            this.chkReLoad.Text = "Reload Model Output";
            this.chkReLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkReLoad.UseVisualStyleBackColor = true;
            // 
            // chkUseLayout
            // 
            this.chkUseLayout.AutoSize = true;
            this.chkUseLayout.Location = new System.Drawing.Point(10, 108);
            this.chkUseLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseLayout.Name = "chkUseLayout";
            this.chkUseLayout.Size = new System.Drawing.Size(172, 19);
            this.chkUseLayout.TabIndex = 7;
            this.chkUseLayout.Text = "Use Existing Layout Settings";
            this.chkUseLayout.UseVisualStyleBackColor = true;
            this.chkUseLayout.CheckedChanged += new System.EventHandler(this.chkUseLayout_CheckedChanged);
            // 
            // lbllayout
            // 
            this.lbllayout.Location = new System.Drawing.Point(7, 132);
            this.lbllayout.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayout.Name = "lbllayout";
            this.lbllayout.Size = new System.Drawing.Size(99, 24);
            this.lbllayout.TabIndex = 64;
            this.lbllayout.Text = "Layout File:";
            this.lbllayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtDataLabel);
            this.groupBox1.Controls.Add(this.txtModelLabel);
            this.groupBox1.Controls.Add(this.chkEntireModel);
            this.groupBox1.Controls.Add(this.chkEntireSeries);
            this.groupBox1.Controls.Add(this.tbxStartDate);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbxTimeStop);
            this.groupBox1.Controls.Add(this.tbxTimeStart);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbxEndDate);
            this.groupBox1.Controls.Add(this.txtTimeOff);
            this.groupBox1.Controls.Add(this.txtTimeTol);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(4, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(443, 193);
            this.groupBox1.TabIndex = 65;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Options";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(34, 164);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(153, 23);
            this.label8.TabIndex = 22;
            this.label8.Text = "Data Label:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(34, 135);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(153, 23);
            this.label7.TabIndex = 23;
            this.label7.Text = "Model Results Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxStartDate.Location = new System.Drawing.Point(268, 17);
            this.tbxStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.Size = new System.Drawing.Size(168, 23);
            this.tbxStartDate.TabIndex = 5;
            this.tbxStartDate.Text = "1";
            this.tbxStartDate.TextChanged += new System.EventHandler(this.tbxStartDate_TextChanged);
            this.tbxStartDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStartDate_KeyDown);
            this.tbxStartDate.Leave += new System.EventHandler(this.tbxStartDate_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(75, 46);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 24);
            this.label3.TabIndex = 11;
            this.label3.Text = "Stop (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(75, 16);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 24);
            this.label1.TabIndex = 3;
            this.label1.Text = "Start (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxTimeStop
            // 
            this.tbxTimeStop.Location = new System.Drawing.Point(194, 47);
            this.tbxTimeStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStop.Name = "tbxTimeStop";
            this.tbxTimeStop.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStop.TabIndex = 5;
            this.tbxTimeStop.Text = "1";
            this.tbxTimeStop.TextChanged += new System.EventHandler(this.tbxTimeStop_TextChanged);
            // 
            // tbxTimeStart
            // 
            this.tbxTimeStart.Location = new System.Drawing.Point(194, 17);
            this.tbxTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStart.TabIndex = 4;
            this.tbxTimeStart.Text = "1";
            this.tbxTimeStart.TextChanged += new System.EventHandler(this.tbxTimeStart_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 105);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(184, 24);
            this.label2.TabIndex = 14;
            this.label2.Text = "Julian Date Offset (days):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxEndDate
            // 
            this.tbxEndDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxEndDate.Location = new System.Drawing.Point(268, 47);
            this.tbxEndDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxEndDate.Name = "tbxEndDate";
            this.tbxEndDate.Size = new System.Drawing.Size(168, 23);
            this.tbxEndDate.TabIndex = 13;
            this.tbxEndDate.Text = "1";
            this.tbxEndDate.TextChanged += new System.EventHandler(this.tbxEndDate_TextChanged);
            this.tbxEndDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxEndDate_KeyDown);
            this.tbxEndDate.Leave += new System.EventHandler(this.tbxEndDate_Leave);
            // 
            // txtTimeOff
            // 
            this.txtTimeOff.Location = new System.Drawing.Point(194, 106);
            this.txtTimeOff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeOff.Name = "txtTimeOff";
            this.txtTimeOff.Size = new System.Drawing.Size(59, 23);
            this.txtTimeOff.TabIndex = 7;
            this.txtTimeOff.Text = "0";
            // 
            // txtTimeTol
            // 
            this.txtTimeTol.Enabled = false;
            this.txtTimeTol.Location = new System.Drawing.Point(194, 76);
            this.txtTimeTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeTol.Name = "txtTimeTol";
            this.txtTimeTol.Size = new System.Drawing.Size(59, 23);
            this.txtTimeTol.TabIndex = 6;
            this.txtTimeTol.Text = "5";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(-6, 75);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(192, 24);
            this.label6.TabIndex = 9;
            this.label6.Text = "Time Tolerance  (minutes):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblnCalib
            // 
            this.lblnCalib.Location = new System.Drawing.Point(941, 18);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(122, 24);
            this.lblnCalib.TabIndex = 1;
            this.lblnCalib.Text = "# of Comps:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblnCalib.Click += new System.EventHandler(this.lblnCalib_Click);
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(1067, 19);
            this.txtCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(59, 23);
            this.txtCount.TabIndex = 2;
            this.txtCount.TextChanged += new System.EventHandler(this.txtCount_TextChanged);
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
            this.btnInfo});
            this.toolStrip1.Location = new System.Drawing.Point(2, 205);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(1);
            this.toolStrip1.Size = new System.Drawing.Size(1161, 29);
            this.toolStrip1.Stretch = true;
            this.toolStrip1.TabIndex = 54;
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
            this.btnReport.Location = new System.Drawing.Point(962, 86);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(164, 27);
            this.btnReport.TabIndex = 8;
            this.btnReport.Text = "Error Statistics";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnPlots
            // 
            this.btnPlots.Location = new System.Drawing.Point(962, 49);
            this.btnPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnPlots.Name = "btnPlots";
            this.btnPlots.Size = new System.Drawing.Size(164, 27);
            this.btnPlots.TabIndex = 7;
            this.btnPlots.Text = "Plots";
            this.btnPlots.UseVisualStyleBackColor = true;
            this.btnPlots.Click += new System.EventHandler(this.btnPlots_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvData);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(2, 236);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1165, 319);
            this.panel1.TabIndex = 64;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColX,
            this.ColY,
            this.ColPar,
            this.ColFile,
            this.ColUse});
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle7;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 0);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1165, 319);
            this.dgvData.TabIndex = 59;
            this.dgvData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellClick);
            this.dgvData.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvData_CellMouseDown);
            this.dgvData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
            this.dgvData.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvData_DataBindingComplete);
            this.dgvData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvData_DataError);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            this.dgvData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyUp);
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "Name";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = dataGridViewCellStyle8;
            this.ColID.HeaderText = "Name";
            this.ColID.MinimumWidth = 6;
            this.ColID.Name = "ColID";
            this.ColID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColID.Width = 150;
            // 
            // ColX
            // 
            this.ColX.DataPropertyName = "X";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.Format = "F2";
            this.ColX.DefaultCellStyle = dataGridViewCellStyle9;
            this.ColX.HeaderText = "X (m)";
            this.ColX.MinimumWidth = 6;
            this.ColX.Name = "ColX";
            this.ColX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColX.Width = 110;
            // 
            // ColY
            // 
            this.ColY.DataPropertyName = "Y";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.Format = "F2";
            this.ColY.DefaultCellStyle = dataGridViewCellStyle10;
            this.ColY.HeaderText = "Y (m)";
            this.ColY.MinimumWidth = 6;
            this.ColY.Name = "ColY";
            this.ColY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColY.Width = 110;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle11;
            this.ColPar.HeaderText = "Param";
            this.ColPar.MinimumWidth = 6;
            this.ColPar.Name = "ColPar";
            this.ColPar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColPar.ToolTipText = "Parameter";
            this.ColPar.Width = 110;
            // 
            // ColFile
            // 
            this.ColFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFile.DataPropertyName = "FileData";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColFile.DefaultCellStyle = dataGridViewCellStyle12;
            this.ColFile.FillWeight = 240F;
            this.ColFile.HeaderText = "Data File";
            this.ColFile.MinimumWidth = 6;
            this.ColFile.Name = "ColFile";
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColUse
            // 
            this.ColUse.DataPropertyName = "IsUse";
            this.ColUse.HeaderText = "Use";
            this.ColUse.MinimumWidth = 6;
            this.ColUse.Name = "ColUse";
            this.ColUse.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColUse.ToolTipText = "Use";
            this.ColUse.Width = 95;
            // 
            // frmCalibVP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1169, 584);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.HelpButton = true;
            this.MinimizeBox = false;
            this.Name = "frmCalibVP";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Tag = "240419210";
            this.Text = "Model Calibration: Vertical Profile Comparisons";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibVP_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCalibVP_HelpRequested);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkReLoad;
        private System.Windows.Forms.CheckBox chkUseLayout;
        private System.Windows.Forms.Label lbllayout;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkEntireModel;
        private System.Windows.Forms.CheckBox chkEntireSeries;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxEndDate;
        private System.Windows.Forms.TextBox txtTimeOff;
        private System.Windows.Forms.TextBox txtTimeTol;
        private System.Windows.Forms.Label label6;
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
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnPlots;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.TextBox txtLayoutFile;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtDataLabel;
        private System.Windows.Forms.TextBox txtModelLabel;
        private System.Windows.Forms.CheckBox chkAutoReport;
        private System.Windows.Forms.Button btnBrowseData;
        private System.Windows.Forms.CheckBox chkMultiColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColY;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPar;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUse;
    }
}
