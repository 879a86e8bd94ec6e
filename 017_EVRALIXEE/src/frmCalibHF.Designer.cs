namespace EVRALIX.EE
{
    partial class frmCalibHF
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnBrowseImport = new System.Windows.Forms.Button();
            this.btnBrowseData = new System.Windows.Forms.Button();
            this.txtLayoutFile = new System.Windows.Forms.TextBox();
            this.chkMultiColumn = new System.Windows.Forms.CheckBox();
            this.chkLoadExistingTS = new System.Windows.Forms.CheckBox();
            this.chkReLoad = new System.Windows.Forms.CheckBox();
            this.chkUseLayout = new System.Windows.Forms.CheckBox();
            this.chkAutoReport = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lbllayout = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDataLabel = new System.Windows.Forms.TextBox();
            this.txtModelLabel = new System.Windows.Forms.TextBox();
            this.chkEntireModel = new System.Windows.Forms.CheckBox();
            this.chkEntireSeries = new System.Windows.Forms.CheckBox();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxTimeStop = new System.Windows.Forms.TextBox();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.txtTimeOff = new System.Windows.Forms.TextBox();
            this.tbxEndDate = new System.Windows.Forms.TextBox();
            this.txtTimeTol = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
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
            this.btnTSPlots = new System.Windows.Forms.Button();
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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 513);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(1213, 24);
            this.statusStrip.TabIndex = 57;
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
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(942, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 18);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.btnReport);
            this.panel2.Controls.Add(this.btnTSPlots);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1213, 240);
            this.panel2.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnBrowseImport);
            this.groupBox2.Controls.Add(this.btnBrowseData);
            this.groupBox2.Controls.Add(this.txtLayoutFile);
            this.groupBox2.Controls.Add(this.chkMultiColumn);
            this.groupBox2.Controls.Add(this.chkLoadExistingTS);
            this.groupBox2.Controls.Add(this.chkReLoad);
            this.groupBox2.Controls.Add(this.chkUseLayout);
            this.groupBox2.Controls.Add(this.chkAutoReport);
            this.groupBox2.Controls.Add(this.btnBrowse);
            this.groupBox2.Controls.Add(this.lbllayout);
            this.groupBox2.Location = new System.Drawing.Point(472, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(483, 171);
            this.groupBox2.TabIndex = 59;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "General Options";
            // 
            // btnBrowseImport
            // 
            this.btnBrowseImport.Location = new System.Drawing.Point(373, 84);
            this.btnBrowseImport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseImport.Name = "btnBrowseImport";
            this.btnBrowseImport.Size = new System.Drawing.Size(102, 23);
            this.btnBrowseImport.TabIndex = 63;
            this.btnBrowseImport.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowseImport, "Change Import Data Path");
            this.btnBrowseImport.UseVisualStyleBackColor = true;
            this.btnBrowseImport.Click += new System.EventHandler(this.btnBrowseImport_Click);
            // 
            // btnBrowseData
            // 
            this.btnBrowseData.Location = new System.Drawing.Point(373, 40);
            this.btnBrowseData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseData.Name = "btnBrowseData";
            this.btnBrowseData.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseData.TabIndex = 62;
            this.btnBrowseData.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowseData, "Change Exported Data Path");
            this.btnBrowseData.UseVisualStyleBackColor = true;
            this.btnBrowseData.Click += new System.EventHandler(this.btnBrowseData_Click);
            // 
            // txtLayoutFile
            // 
            this.txtLayoutFile.Location = new System.Drawing.Point(104, 136);
            this.txtLayoutFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLayoutFile.Name = "txtLayoutFile";
            this.txtLayoutFile.Size = new System.Drawing.Size(324, 23);
            this.txtLayoutFile.TabIndex = 11;
            this.txtLayoutFile.TextChanged += new System.EventHandler(this.txtLayoutFile_TextChanged);
            // 
            // chkMultiColumn
            // 
            this.chkMultiColumn.AutoSize = true;
            this.chkMultiColumn.Enabled = false;
            this.chkMultiColumn.Location = new System.Drawing.Point(44, 66);
            this.chkMultiColumn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMultiColumn.Name = "chkMultiColumn";
            this.chkMultiColumn.Size = new System.Drawing.Size(162, 19);
            this.chkMultiColumn.TabIndex = 8;
            this.chkMultiColumn.Text = "Combine Model and Data";
            this.toolTip1.SetToolTip(this.chkMultiColumn, "Combine model results and observational data points to specify merge series as columns");
            this.chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // chkLoadExistingTS
            // 
            this.chkLoadExistingTS.AutoSize = true;
            this.chkLoadExistingTS.Location = new System.Drawing.Point(7, 87);
            this.chkLoadExistingTS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadExistingTS.Name = "chkLoadExistingTS";
            this.chkLoadExistingTS.Size = new System.Drawing.Size(185, 19);
            this.chkLoadExistingTS.TabIndex = 9;
            this.chkLoadExistingTS.Text = "Use Existing Model Extractions";
            this.chkLoadExistingTS.UseVisualStyleBackColor = true;
            // 
            // chkReLoad
            // 
            this.chkReLoad.AutoSize = true;
            this.chkReLoad.Location = new System.Drawing.Point(7, 20);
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
            this.chkUseLayout.Location = new System.Drawing.Point(7, 112);
            this.chkUseLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseLayout.Name = "chkUseLayout";
            this.chkUseLayout.Size = new System.Drawing.Size(172, 19);
            this.chkUseLayout.TabIndex = 10;
            this.chkUseLayout.Text = "Use Existing Layout Settings";
            this.chkUseLayout.UseVisualStyleBackColor = true;
            this.chkUseLayout.CheckedChanged += new System.EventHandler(this.chkUseLayout_CheckedChanged);
            // 
            // chkAutoReport
            // 
            this.chkAutoReport.AutoSize = true;
            this.chkAutoReport.Location = new System.Drawing.Point(7, 45);
            this.chkAutoReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoReport.Name = "chkAutoReport";
            this.chkAutoReport.Size = new System.Drawing.Size(182, 19);
            this.chkAutoReport.TabIndex = 7;
            this.chkAutoReport.Text = "Export ASCII Model Extraction";
            this.chkAutoReport.UseVisualStyleBackColor = true;
            this.chkAutoReport.CheckedChanged += new System.EventHandler(this.chkAutoReport_CheckedChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(435, 135);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(41, 25);
            this.btnBrowse.TabIndex = 12;
            this.btnBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowse, "Existing Layout File");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lbllayout
            // 
            this.lbllayout.Location = new System.Drawing.Point(8, 136);
            this.lbllayout.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayout.Name = "lbllayout";
            this.lbllayout.Size = new System.Drawing.Size(90, 23);
            this.lbllayout.TabIndex = 58;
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
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbxTimeStop);
            this.groupBox1.Controls.Add(this.tbxTimeStart);
            this.groupBox1.Controls.Add(this.txtTimeOff);
            this.groupBox1.Controls.Add(this.tbxEndDate);
            this.groupBox1.Controls.Add(this.txtTimeTol);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(4, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(462, 202);
            this.groupBox1.TabIndex = 60;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Options";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(34, 168);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(153, 23);
            this.label8.TabIndex = 18;
            this.label8.Text = "Data Label:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(34, 138);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(153, 23);
            this.label7.TabIndex = 19;
            this.label7.Text = "Model Results Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDataLabel
            // 
            this.txtDataLabel.Location = new System.Drawing.Point(194, 168);
            this.txtDataLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDataLabel.Name = "txtDataLabel";
            this.txtDataLabel.Size = new System.Drawing.Size(243, 23);
            this.txtDataLabel.TabIndex = 11;
            this.txtDataLabel.Text = "Data";
            this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // txtModelLabel
            // 
            this.txtModelLabel.Location = new System.Drawing.Point(194, 138);
            this.txtModelLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModelLabel.Name = "txtModelLabel";
            this.txtModelLabel.Size = new System.Drawing.Size(243, 23);
            this.txtModelLabel.TabIndex = 10;
            this.txtModelLabel.Text = "Model";
            this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // chkEntireModel
            // 
            this.chkEntireModel.AutoSize = true;
            this.chkEntireModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireModel.Location = new System.Drawing.Point(338, 82);
            this.chkEntireModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireModel.Name = "chkEntireModel";
            this.chkEntireModel.Size = new System.Drawing.Size(93, 19);
            this.chkEntireModel.TabIndex = 12;
            this.chkEntireModel.Text = "Entire Model";
            this.toolTip1.SetToolTip(this.chkEntireModel, "Load entire of time series of model ouput");
            this.chkEntireModel.UseVisualStyleBackColor = true;
            this.chkEntireModel.CheckedChanged += new System.EventHandler(this.chkEntireModel_CheckedChanged);
            // 
            // chkEntireSeries
            // 
            this.chkEntireSeries.AutoSize = true;
            this.chkEntireSeries.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireSeries.Location = new System.Drawing.Point(315, 112);
            this.chkEntireSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireSeries.Name = "chkEntireSeries";
            this.chkEntireSeries.Size = new System.Drawing.Size(116, 19);
            this.chkEntireSeries.TabIndex = 13;
            this.chkEntireSeries.Text = "Entire Data Series";
            this.toolTip1.SetToolTip(this.chkEntireSeries, "Load entire of time series of data file");
            this.chkEntireSeries.UseVisualStyleBackColor = true;
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxStartDate.Location = new System.Drawing.Point(268, 18);
            this.tbxStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.Size = new System.Drawing.Size(168, 23);
            this.tbxStartDate.TabIndex = 5;
            this.tbxStartDate.Text = "1";
            this.tbxStartDate.TextChanged += new System.EventHandler(this.tbxStartDate_TextChanged);
            this.tbxStartDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStartDate_KeyDown);
            this.tbxStartDate.Leave += new System.EventHandler(this.tbxStartDate_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(-9, 110);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(196, 23);
            this.label2.TabIndex = 14;
            this.label2.Text = "Julian Date Offset (days):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(83, 49);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 23);
            this.label3.TabIndex = 11;
            this.label3.Text = "Stop (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(83, 18);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Start (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxTimeStop
            // 
            this.tbxTimeStop.Location = new System.Drawing.Point(194, 49);
            this.tbxTimeStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStop.Name = "tbxTimeStop";
            this.tbxTimeStop.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStop.TabIndex = 6;
            this.tbxTimeStop.Text = "1";
            this.tbxTimeStop.TextChanged += new System.EventHandler(this.tbxTimeStop_TextChanged);
            // 
            // tbxTimeStart
            // 
            this.tbxTimeStart.Location = new System.Drawing.Point(194, 18);
            this.tbxTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStart.TabIndex = 4;
            this.tbxTimeStart.Text = "1";
            this.tbxTimeStart.TextChanged += new System.EventHandler(this.tbxTimeStart_TextChanged);
            // 
            // txtTimeOff
            // 
            this.txtTimeOff.Location = new System.Drawing.Point(194, 110);
            this.txtTimeOff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeOff.Name = "txtTimeOff";
            this.txtTimeOff.Size = new System.Drawing.Size(59, 23);
            this.txtTimeOff.TabIndex = 9;
            this.txtTimeOff.Text = "0";
            // 
            // tbxEndDate
            // 
            this.tbxEndDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxEndDate.Location = new System.Drawing.Point(268, 49);
            this.tbxEndDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxEndDate.Name = "tbxEndDate";
            this.tbxEndDate.Size = new System.Drawing.Size(168, 23);
            this.tbxEndDate.TabIndex = 7;
            this.tbxEndDate.Text = "1";
            this.tbxEndDate.TextChanged += new System.EventHandler(this.tbxEndDate_TextChanged);
            this.tbxEndDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxEndDate_KeyDown);
            this.tbxEndDate.Leave += new System.EventHandler(this.tbxEndDate_Leave);
            // 
            // txtTimeTol
            // 
            this.txtTimeTol.Location = new System.Drawing.Point(194, 80);
            this.txtTimeTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeTol.Name = "txtTimeTol";
            this.txtTimeTol.Size = new System.Drawing.Size(59, 23);
            this.txtTimeTol.TabIndex = 8;
            this.txtTimeTol.Text = "5";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(-7, 80);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(194, 23);
            this.label6.TabIndex = 9;
            this.label6.Text = "Time Tolerance  (minutes):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(997, 122);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(1093, 122);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblnCalib
            // 
            this.lblnCalib.Location = new System.Drawing.Point(963, 14);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(146, 23);
            this.lblnCalib.TabIndex = 1;
            this.lblnCalib.Text = "Number of Series:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(1112, 15);
            this.txtCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(59, 23);
            this.txtCount.TabIndex = 2;
            this.txtCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCount_KeyDown);
            this.txtCount.Leave += new System.EventHandler(this.txtCount_Leave);
            // 
            // toolStrip1
            // 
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
            this.toolStrip1.Location = new System.Drawing.Point(0, 213);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1213, 27);
            this.toolStrip1.TabIndex = 54;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.Image = Properties.Resources._320;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.Image = Properties.Resources._321;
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
            this.btnInsert.Image = Properties.Resources._322;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert new rows";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = Properties.Resources._323;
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
            this.btnImport.Image = Properties.Resources._324;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.Image = Properties.Resources._325;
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
            this.btnLineStyle.Image = Properties.Resources._84;
            this.btnLineStyle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnLineStyle.Name = "btnLineStyle";
            this.btnLineStyle.Size = new System.Drawing.Size(33, 24);
            this.btnLineStyle.Text = "Line Style";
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
            this.mnuApplyUserDefined.Click += new System.EventHandler(this.mnuApplyUserDefined_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInfo.Image = Properties.Resources._35;
            this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(24, 24);
            this.btnInfo.Text = "Infomation";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnReport
            // 
            this.btnReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReport.Location = new System.Drawing.Point(1007, 83);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(164, 27);
            this.btnReport.TabIndex = 16;
            this.btnReport.Text = "Error Statistics";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnTSPlots
            // 
            this.btnTSPlots.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSPlots.Location = new System.Drawing.Point(1007, 45);
            this.btnTSPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnTSPlots.Name = "btnTSPlots";
            this.btnTSPlots.Size = new System.Drawing.Size(164, 27);
            this.btnTSPlots.TabIndex = 7;
            this.btnTSPlots.Text = "Time-Series Plots";
            this.btnTSPlots.UseVisualStyleBackColor = true;
            this.btnTSPlots.Click += new System.EventHandler(this.btnTSPlots_Click);
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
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
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 240);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1213, 273);
            this.dgvData.TabIndex = 20;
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
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColID.HeaderText = "Name";
            this.ColID.MinimumWidth = 6;
            this.ColID.Name = "ColID";
            this.ColID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColX
            // 
            this.ColX.DataPropertyName = "X";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F2";
            this.ColX.DefaultCellStyle = dataGridViewCellStyle4;
            this.ColX.HeaderText = "X (m)";
            this.ColX.MinimumWidth = 6;
            this.ColX.Name = "ColX";
            this.ColX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColY
            // 
            this.ColY.DataPropertyName = "Y";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "F2";
            this.ColY.DefaultCellStyle = dataGridViewCellStyle5;
            this.ColY.HeaderText = "Y (m)";
            this.ColY.MinimumWidth = 6;
            this.ColY.Name = "ColY";
            this.ColY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColK
            // 
            this.ColK.DataPropertyName = "K";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColK.DefaultCellStyle = dataGridViewCellStyle6;
            this.ColK.HeaderText = "Layer";
            this.ColK.MinimumWidth = 6;
            this.ColK.Name = "ColK";
            this.ColK.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColK.Width = 50;
            // 
            // ColZ
            // 
            this.ColZ.DataPropertyName = "Z";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "F2";
            this.ColZ.DefaultCellStyle = dataGridViewCellStyle7;
            this.ColZ.HeaderText = "H (m)";
            this.ColZ.MinimumWidth = 6;
            this.ColZ.Name = "ColZ";
            this.ColZ.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColZ.Width = 60;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle8;
            this.ColPar.HeaderText = "Param";
            this.ColPar.MinimumWidth = 6;
            this.ColPar.Name = "ColPar";
            this.ColPar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColPar.ToolTipText = "Parameter";
            // 
            // ColFile
            // 
            this.ColFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFile.DataPropertyName = "FileData";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColFile.DefaultCellStyle = dataGridViewCellStyle9;
            this.ColFile.FillWeight = 340F;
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
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColGroup.DefaultCellStyle = dataGridViewCellStyle10;
            this.ColGroup.HeaderText = "Group";
            this.ColGroup.MinimumWidth = 6;
            this.ColGroup.Name = "ColGroup";
            this.ColGroup.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColGroup.Width = 80;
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
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle11;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 70;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "X";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle12.Format = "F2";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridViewTextBoxColumn2.HeaderText = "X (m)";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 70;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Y";
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle13.Format = "F2";
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewTextBoxColumn3.HeaderText = "Y (m)";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 70;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "K";
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle14;
            this.dataGridViewTextBoxColumn4.HeaderText = "Layer";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Width = 40;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "Z";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle15.Format = "F2";
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle15;
            this.dataGridViewTextBoxColumn5.HeaderText = "H (m)";
            this.dataGridViewTextBoxColumn5.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.Width = 40;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "ViewParID";
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle16;
            this.dataGridViewTextBoxColumn6.HeaderText = "Param";
            this.dataGridViewTextBoxColumn6.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ToolTipText = "Parameter";
            this.dataGridViewTextBoxColumn6.Width = 40;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.DataPropertyName = "FileName";
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn7.DefaultCellStyle = dataGridViewCellStyle17;
            this.dataGridViewTextBoxColumn7.HeaderText = "Data File";
            this.dataGridViewTextBoxColumn7.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.Width = 300;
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
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle18;
            this.dataGridViewTextBoxColumn9.HeaderText = "Group";
            this.dataGridViewTextBoxColumn9.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.Width = 40;
            // 
            // gridViewCheckBoxColumn1
            // 
            this.gridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.gridViewCheckBoxColumn1.DataPropertyName = "IsUse";
            this.gridViewCheckBoxColumn1.HeaderText = "";
            this.gridViewCheckBoxColumn1.MinimumWidth = 6;
            this.gridViewCheckBoxColumn1.Name = "gridViewCheckBoxColumn1";
            this.gridViewCheckBoxColumn1.ToolTipText = "Time Series Plots";
            // 
            // frmCalibHF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1213, 537);
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MinimizeBox = false;
            this.Name = "frmCalibHF";
            this.Tag = "240320755";
            this.Text = "Model Calibration: High Frequency Comparisons";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibHF_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCalibHF_HelpRequested);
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtTimeTol;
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
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnTSPlots;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkReLoad;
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
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTimeOff;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxEndDate;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripButton btnInfo;
        private System.Windows.Forms.CheckBox chkAutoReport;
        private System.Windows.Forms.CheckBox chkLoadExistingTS;
        private System.Windows.Forms.CheckBox chkUseLayout;
        private System.Windows.Forms.Label lbllayout;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkEntireSeries;
        private System.Windows.Forms.CheckBox chkEntireModel;
        private System.Windows.Forms.CheckBox chkMultiColumn;
        private System.Windows.Forms.TextBox txtLayoutFile;
        private System.Windows.Forms.ToolStripDropDownButton btnLineStyle;
        private System.Windows.Forms.ToolStripMenuItem defineMMAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lineStyleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuApplyUserDefined;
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
