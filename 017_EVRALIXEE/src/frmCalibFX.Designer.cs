namespace EVRALIX.EE
{
    partial class frmCalibFX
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
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDataLabel = new System.Windows.Forms.TextBox();
            this.txtModelLabel = new System.Windows.Forms.TextBox();
            this.chkEntireModel = new System.Windows.Forms.CheckBox();
            this.chkEntireSeries = new System.Windows.Forms.CheckBox();
            this.tbxEndDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxTimeStop = new System.Windows.Forms.TextBox();
            this.tbxTimeStart = new System.Windows.Forms.TextBox();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTimeTol = new System.Windows.Forms.TextBox();
            this.txtTimeOff = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnBrowseImport = new System.Windows.Forms.Button();
            this.btnBrowseData = new System.Windows.Forms.Button();
            this.txtLayoutFile = new System.Windows.Forms.TextBox();
            this.chkMultiColumn = new System.Windows.Forms.CheckBox();
            this.chkLoadExistingTS = new System.Windows.Forms.CheckBox();
            this.chkAutoReport = new System.Windows.Forms.CheckBox();
            this.lbllayout = new System.Windows.Forms.Label();
            this.chkReLoad = new System.Windows.Forms.CheckBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblLayoutFiles = new System.Windows.Forms.Label();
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
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.grpPlots = new System.Windows.Forms.GroupBox();
            this.lblPlotsHint = new System.Windows.Forms.Label();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnPlots = new System.Windows.Forms.Button();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFXLine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColMult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColGrp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.grpPlots.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 20000;
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(4, 514);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(1176, 24);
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
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(905, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 18);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.grpPlots);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 4);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1176, 238);
            this.panel2.TabIndex = 1;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtDataLabel);
            this.groupBox1.Controls.Add(this.txtModelLabel);
            this.groupBox1.Controls.Add(this.chkEntireModel);
            this.groupBox1.Controls.Add(this.chkEntireSeries);
            this.groupBox1.Controls.Add(this.tbxEndDate);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbxTimeStop);
            this.groupBox1.Controls.Add(this.tbxTimeStart);
            this.groupBox1.Controls.Add(this.tbxStartDate);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtTimeTol);
            this.groupBox1.Controls.Add(this.txtTimeOff);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(4, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(457, 200);
            this.groupBox1.TabIndex = 62;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Options";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(57, 170);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(145, 23);
            this.label8.TabIndex = 22;
            this.label8.Text = "Data Label:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(57, 140);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(145, 23);
            this.label7.TabIndex = 23;
            this.label7.Text = "Model Results Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDataLabel
            // 
            this.txtDataLabel.Location = new System.Drawing.Point(206, 170);
            this.txtDataLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDataLabel.Name = "txtDataLabel";
            this.txtDataLabel.Size = new System.Drawing.Size(235, 23);
            this.txtDataLabel.TabIndex = 11;
            this.txtDataLabel.Text = "Data";
            this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // txtModelLabel
            // 
            this.txtModelLabel.Location = new System.Drawing.Point(206, 140);
            this.txtModelLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModelLabel.Name = "txtModelLabel";
            this.txtModelLabel.Size = new System.Drawing.Size(235, 23);
            this.txtModelLabel.TabIndex = 10;
            this.txtModelLabel.Text = "Model";
            this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // chkEntireModel
            // 
            this.chkEntireModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireModel.Location = new System.Drawing.Point(343, 85);
            this.chkEntireModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireModel.Name = "chkEntireModel";
            this.chkEntireModel.Size = new System.Drawing.Size(99, 20);
            this.chkEntireModel.TabIndex = 8;
            this.chkEntireModel.Text = "Entire Model";
            this.toolTip1.SetToolTip(this.chkEntireModel, "Load entire of time series of model ouput");
            this.chkEntireModel.UseVisualStyleBackColor = true;
            this.chkEntireModel.CheckedChanged += new System.EventHandler(this.chkEntireModel_CheckedChanged);
            // 
            // chkEntireSeries
            // 
            this.chkEntireSeries.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEntireSeries.Location = new System.Drawing.Point(313, 114);
            this.chkEntireSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkEntireSeries.Name = "chkEntireSeries";
            this.chkEntireSeries.Size = new System.Drawing.Size(130, 20);
            this.chkEntireSeries.TabIndex = 9;
            this.chkEntireSeries.Text = "Entire Data Series";
            this.toolTip1.SetToolTip(this.chkEntireSeries, "Load entire of time series of data file");
            this.chkEntireSeries.UseVisualStyleBackColor = true;
            // 
            // tbxEndDate
            // 
            this.tbxEndDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxEndDate.Location = new System.Drawing.Point(273, 53);
            this.tbxEndDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxEndDate.Name = "tbxEndDate";
            this.tbxEndDate.Size = new System.Drawing.Size(168, 23);
            this.tbxEndDate.TabIndex = 13;
            this.tbxEndDate.Text = "1";
            this.tbxEndDate.TextChanged += new System.EventHandler(this.tbxEndDate_TextChanged);
            this.tbxEndDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxEndDate_KeyDown);
            this.tbxEndDate.Leave += new System.EventHandler(this.tbxEndDate_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(104, 53);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 23);
            this.label3.TabIndex = 11;
            this.label3.Text = "Stop (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(104, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Start (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbxTimeStop
            // 
            this.tbxTimeStop.Location = new System.Drawing.Point(206, 53);
            this.tbxTimeStop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStop.Name = "tbxTimeStop";
            this.tbxTimeStop.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStop.TabIndex = 5;
            this.tbxTimeStop.Text = "1";
            this.tbxTimeStop.TextChanged += new System.EventHandler(this.tbxTimeStop_TextChanged);
            // 
            // tbxTimeStart
            // 
            this.tbxTimeStart.Location = new System.Drawing.Point(206, 20);
            this.tbxTimeStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxTimeStart.Name = "tbxTimeStart";
            this.tbxTimeStart.Size = new System.Drawing.Size(59, 23);
            this.tbxTimeStart.TabIndex = 4;
            this.tbxTimeStart.Text = "1";
            this.tbxTimeStart.TextChanged += new System.EventHandler(this.tbxTimeStart_TextChanged);
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxStartDate.Location = new System.Drawing.Point(273, 20);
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
            this.label2.Location = new System.Drawing.Point(10, 113);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(191, 23);
            this.label2.TabIndex = 14;
            this.label2.Text = "Julian Date Offset (days):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTimeTol
            // 
            this.txtTimeTol.Location = new System.Drawing.Point(206, 84);
            this.txtTimeTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeTol.Name = "txtTimeTol";
            this.txtTimeTol.Size = new System.Drawing.Size(59, 23);
            this.txtTimeTol.TabIndex = 6;
            this.txtTimeTol.Text = "5";
            // 
            // txtTimeOff
            // 
            this.txtTimeOff.Location = new System.Drawing.Point(206, 113);
            this.txtTimeOff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeOff.Name = "txtTimeOff";
            this.txtTimeOff.Size = new System.Drawing.Size(59, 23);
            this.txtTimeOff.TabIndex = 7;
            this.txtTimeOff.Text = "0";
            this.txtTimeOff.TextChanged += new System.EventHandler(this.txtTimeOff_TextChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(14, 84);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(188, 23);
            this.label6.TabIndex = 9;
            this.label6.Text = "Time Tolerance  (minutes):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnBrowseImport);
            this.groupBox2.Controls.Add(this.btnBrowseData);
            this.groupBox2.Controls.Add(this.txtLayoutFile);
            this.groupBox2.Controls.Add(this.chkMultiColumn);
            this.groupBox2.Controls.Add(this.chkLoadExistingTS);
            this.groupBox2.Controls.Add(this.chkAutoReport);
            this.groupBox2.Controls.Add(this.lbllayout);
            this.groupBox2.Controls.Add(this.chkReLoad);
            this.groupBox2.Controls.Add(this.btnBrowse);
            this.groupBox2.Controls.Add(this.lblLayoutFiles);
            this.groupBox2.Location = new System.Drawing.Point(468, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(455, 178);
            this.groupBox2.TabIndex = 61;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "General Options";
            this.groupBox2.Paint += new System.Windows.Forms.PaintEventHandler(this.groupBox2_Paint);
            // 
            // btnBrowseImport
            // 
            this.btnBrowseImport.Location = new System.Drawing.Point(345, 87);
            this.btnBrowseImport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseImport.Name = "btnBrowseImport";
            this.btnBrowseImport.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseImport.TabIndex = 62;
            this.btnBrowseImport.Text = "Change Folder";
            this.btnBrowseImport.UseVisualStyleBackColor = true;
            this.btnBrowseImport.Click += new System.EventHandler(this.btnBrowseImport_Click);
            // 
            // btnBrowseData
            // 
            this.btnBrowseData.Location = new System.Drawing.Point(345, 44);
            this.btnBrowseData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseData.Name = "btnBrowseData";
            this.btnBrowseData.Size = new System.Drawing.Size(103, 27);
            this.btnBrowseData.TabIndex = 61;
            this.btnBrowseData.Text = "Change Folder";
            this.toolTip1.SetToolTip(this.btnBrowseData, "The folder the ASCII model extractions are written to.\r\nThis is the same folder a" +
        "s Exported Data in the Auto Generate form.");
            this.btnBrowseData.UseVisualStyleBackColor = true;
            this.btnBrowseData.Click += new System.EventHandler(this.btnBrowseData_Click);
            // 
            // txtLayoutFile
            // 
            this.txtLayoutFile.Location = new System.Drawing.Point(98, 148);
            this.txtLayoutFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLayoutFile.Name = "txtLayoutFile";
            this.toolTip1.SetToolTip(this.txtLayoutFile, "The layout file these plots load, and where Save Layout in a plot defaults to. Sa" +
        "ving or opening a layout in a plot updates it.");
            this.txtLayoutFile.Size = new System.Drawing.Size(313, 23);
            this.txtLayoutFile.TabIndex = 11;
            this.txtLayoutFile.TextChanged += new System.EventHandler(this.txtLayoutFile_TextChanged);
            // 
            // chkMultiColumn
            // 
            this.chkMultiColumn.AutoSize = true;
            this.chkMultiColumn.Enabled = false;
            this.chkMultiColumn.Location = new System.Drawing.Point(44, 69);
            this.chkMultiColumn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMultiColumn.Name = "chkMultiColumn";
            this.chkMultiColumn.Size = new System.Drawing.Size(162, 19);
            this.chkMultiColumn.TabIndex = 8;
            this.chkMultiColumn.Text = "Combine Model and Data";
            this.toolTip1.SetToolTip(this.chkMultiColumn, "Export one file per flux line, with the data and model values as side-by-side col" +
        "umns on a shared time axis.\r\nLeave it off to export one file per plot instead, h" +
        "olding each chart as it is drawn.");
            this.chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // chkLoadExistingTS
            // 
            this.chkLoadExistingTS.AutoSize = true;
            this.chkLoadExistingTS.Location = new System.Drawing.Point(7, 91);
            this.chkLoadExistingTS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLoadExistingTS.Name = "chkLoadExistingTS";
            this.chkLoadExistingTS.Size = new System.Drawing.Size(185, 19);
            this.chkLoadExistingTS.TabIndex = 9;
            this.chkLoadExistingTS.Text = "Use Existing Model Extractions";
            this.chkLoadExistingTS.UseVisualStyleBackColor = true;
            // 
            // chkAutoReport
            // 
            this.chkAutoReport.AutoSize = true;
            this.chkAutoReport.Location = new System.Drawing.Point(7, 48);
            this.chkAutoReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoReport.Name = "chkAutoReport";
            this.chkAutoReport.Size = new System.Drawing.Size(259, 19);
            this.chkAutoReport.TabIndex = 7;
            this.chkAutoReport.Text = "Automatically Export ASCII Model Extraction";
            this.toolTip1.SetToolTip(this.chkAutoReport, "Write the plotted series to an ASCII .dat file every time plots are drawn, into t" +
        "he folder set by Change Folder.\r\nAuto Generate shares this setting, and the export " +
        "is skipped when no export folder has been set yet.");
            this.chkAutoReport.UseVisualStyleBackColor = true;
            this.chkAutoReport.CheckedChanged += new System.EventHandler(this.chkAutoReport_CheckedChanged);
            // 
            // lbllayout
            // 
            this.lbllayout.Location = new System.Drawing.Point(14, 147);
            this.lbllayout.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayout.Name = "lbllayout";
            this.lbllayout.Size = new System.Drawing.Size(84, 23);
            this.lbllayout.TabIndex = 60;
            this.lbllayout.Text = "Layout File:";
            this.lbllayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.toolTip1.SetToolTip(this.chkReLoad, "Clear the model output and data already loaded for these stations, so that the ne" +
        "xt plot reads them from disk again.\r\nTurn this on after re-running the model whil" +
        "e EE is open; leave it off to replot quickly from what is already in memory.");
            this.chkReLoad.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(419, 147);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(29, 25);
            this.btnBrowse.TabIndex = 12;
            this.btnBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowse, "Choose the layout file these plots load");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblLayoutFiles
            // 
            this.lblLayoutFiles.AutoSize = true;
            this.lblLayoutFiles.Location = new System.Drawing.Point(7, 120);
            this.lblLayoutFiles.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLayoutFiles.Name = "lblLayoutFiles";
            this.lblLayoutFiles.Size = new System.Drawing.Size(261, 15);
            this.lblLayoutFiles.TabIndex = 10;
            this.lblLayoutFiles.Text = "Plots load this layout file when it exists:";
            this.toolTip1.SetToolTip(this.lblLayoutFiles, "The plots load the layout file below when it exists, and use the default look whe" +
        "n the box is blank\r\nor the file is missing. Save Layout in a plot window writes t" +
        "he file.");
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(973, 176);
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
            this.btnCancel.Location = new System.Drawing.Point(1069, 176);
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
            this.lblnCalib.Location = new System.Drawing.Point(951, 8);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(151, 23);
            this.lblnCalib.TabIndex = 1;
            this.lblnCalib.Text = "Number of Flux Lines:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.lblnCalib, "How many flux lines are in the table below. Type a larger number and press Enter" +
        " to add new rows at the end,\r\nor a smaller one to remove rows from the end. The In" +
        "sert button above the table also adds a row: a copy\r\nof the selected row, placed" +
        " above it, or a new row at the end when no row is selected.");
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(1102, 8);
            this.txtCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(59, 23);
            this.txtCount.TabIndex = 2;
            this.toolTip1.SetToolTip(this.txtCount, "How many flux lines are in the table below. Type a larger number and press Enter" +
        " to add new rows at the end,\r\nor a smaller one to remove rows from the end. The In" +
        "sert button above the table also adds a row: a copy\r\nof the selected row, placed" +
        " above it, or a new row at the end when no row is selected.");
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
            this.btnInfo});
            this.toolStrip1.Location = new System.Drawing.Point(0, 211);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1176, 27);
            this.toolStrip1.TabIndex = 20;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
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
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert a copy of the selected row above it, or add a new row at the end when none" +
    " is selected";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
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
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(24, 24);
            this.btnExport.Text = "Export data to file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(24, 24);
            this.btnInfo.Text = "Infomation";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // grpPlots
            // 
            this.grpPlots.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPlots.Controls.Add(this.lblPlotsHint);
            this.grpPlots.Controls.Add(this.btnPlots);
            this.grpPlots.Controls.Add(this.btnReport);
            this.grpPlots.Location = new System.Drawing.Point(931, 36);
            this.grpPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPlots.Name = "grpPlots";
            this.grpPlots.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPlots.Size = new System.Drawing.Size(234, 131);
            this.grpPlots.TabIndex = 7;
            this.grpPlots.TabStop = false;
            this.grpPlots.Text = "Configure and View Plots";
            // 
            // lblPlotsHint
            // 
            this.lblPlotsHint.Location = new System.Drawing.Point(8, 18);
            this.lblPlotsHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPlotsHint.Name = "lblPlotsHint";
            this.lblPlotsHint.Size = new System.Drawing.Size(218, 45);
            this.lblPlotsHint.TabIndex = 0;
            this.lblPlotsHint.Text = "Plots are set up in the plot window itself. Use Save Layout there to keep the set" +
    "up.";
            // 
            // btnReport
            // 
            this.btnReport.Location = new System.Drawing.Point(12, 95);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(210, 27);
            this.btnReport.TabIndex = 2;
            this.btnReport.Text = "Error Statistics";
            this.toolTip1.SetToolTip(this.btnReport, "Calculate error statistics between the model\'s flow or flux across each flux line" +
        " and the observed data\r\nfor the comparisons checked under Use, and open a report" +
        " of them. Choose which statistics to report,\r\nthen save, print or copy it.");
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnPlots
            // 
            this.btnPlots.Location = new System.Drawing.Point(12, 64);
            this.btnPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnPlots.Name = "btnPlots";
            this.btnPlots.Size = new System.Drawing.Size(210, 27);
            this.btnPlots.TabIndex = 1;
            this.btnPlots.Text = "Plots";
            this.toolTip1.SetToolTip(this.btnPlots, "Open time-series plots of the model\'s flow or flux across each flux line and the " +
        "observed data for the\r\ncomparisons checked under Use. Comparisons with the same" +
        " Group number share a page. Set up the\r\naxes, titles and series styles in the p" +
        "lot window, then use Save Layout there so the plots open the\r\nsame way next time" +
        ".");
            this.btnPlots.UseVisualStyleBackColor = true;
            this.btnPlots.Click += new System.EventHandler(this.btnPlots_Click);
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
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
            this.ColFXLine,
            this.ColFile,
            this.ColPar,
            this.ColFilter,
            this.ColMult,
            this.ColGrp,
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
            this.dgvData.Location = new System.Drawing.Point(4, 242);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1176, 272);
            this.dgvData.TabIndex = 10;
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
            this.ColID.Width = 92;
            // 
            // ColFXLine
            // 
            this.ColFXLine.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFXLine.DataPropertyName = "FXLine";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F2";
            this.ColFXLine.DefaultCellStyle = dataGridViewCellStyle4;
            this.ColFXLine.FillWeight = 200F;
            this.ColFXLine.HeaderText = "Flux Line";
            this.ColFXLine.MinimumWidth = 6;
            this.ColFXLine.Name = "ColFXLine";
            this.ColFXLine.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColFile
            // 
            this.ColFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFile.DataPropertyName = "FileData";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColFile.DefaultCellStyle = dataGridViewCellStyle5;
            this.ColFile.FillWeight = 240F;
            this.ColFile.HeaderText = "Data File";
            this.ColFile.MinimumWidth = 6;
            this.ColFile.Name = "ColFile";
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle6;
            this.ColPar.HeaderText = "Parameter";
            this.ColPar.MinimumWidth = 6;
            this.ColPar.Name = "ColPar";
            this.ColPar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColPar.ToolTipText = "Parameter";
            this.ColPar.Width = 70;
            // 
            // ColFilter
            // 
            this.ColFilter.DataPropertyName = "RAvg";
            this.ColFilter.HeaderText = "Filter";
            this.ColFilter.MinimumWidth = 6;
            this.ColFilter.Name = "ColFilter";
            this.ColFilter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColFilter.Width = 70;
            // 
            // ColMult
            // 
            this.ColMult.DataPropertyName = "Z";
            this.ColMult.HeaderText = "Mult";
            this.ColMult.MinimumWidth = 6;
            this.ColMult.Name = "ColMult";
            this.ColMult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColMult.Width = 70;
            // 
            // ColGrp
            // 
            this.ColGrp.DataPropertyName = "GrpID";
            this.ColGrp.HeaderText = "Group";
            this.ColGrp.MinimumWidth = 6;
            this.ColGrp.Name = "ColGrp";
            this.ColGrp.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColGrp.Width = 70;
            // 
            // ColUse
            // 
            this.ColUse.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColUse.DataPropertyName = "IsUse";
            this.ColUse.HeaderText = "Use";
            this.ColUse.MinimumWidth = 6;
            this.ColUse.Name = "ColUse";
            this.ColUse.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColUse.ToolTipText = "Use";
            this.ColUse.Width = 90;
            // 
            // frmCalibFX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 542);
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MinimizeBox = false;
            this.Name = "frmCalibFX";
            this.Tag = "240419213";
            this.Text = "Model Calibration: Flux LineTime Series Comparisons";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibFX_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCalibFX_HelpRequested);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.grpPlots.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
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
        private System.Windows.Forms.GroupBox grpPlots;
        private System.Windows.Forms.Label lblPlotsHint;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnPlots;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkReLoad;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxEndDate;
        private System.Windows.Forms.TextBox tbxTimeStart;
        private System.Windows.Forms.TextBox tbxTimeStop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTimeOff;
        private System.Windows.Forms.ToolStripButton btnInfo;
        private System.Windows.Forms.CheckBox chkAutoReport;
        private System.Windows.Forms.CheckBox chkLoadExistingTS;
        private System.Windows.Forms.Label lblLayoutFiles;
        private System.Windows.Forms.Label lbllayout;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkEntireSeries;
        private System.Windows.Forms.CheckBox chkEntireModel;
        private System.Windows.Forms.CheckBox chkMultiColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFXLine;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPar;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColMult;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColGrp;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUse;
        private System.Windows.Forms.TextBox txtLayoutFile;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtDataLabel;
        private System.Windows.Forms.TextBox txtModelLabel;
        private System.Windows.Forms.Button btnBrowseData;
        private System.Windows.Forms.Button btnBrowseImport;
    }
}
