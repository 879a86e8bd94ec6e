using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using static EVRALIX.EFDC.EE_Config;
using static EVRALIX.EFDC.EE_Highlights;

namespace EVRALIX.EE
{
    partial class frmCalibVP
    {
        private IContainer components;
        private ToolTip toolTip1;
        private Panel panel3;
        private Button btnCancel;
        private Button btnOK;
        private Panel panel2;
        private GroupBox grpPlots;
        private Label lblPlotsHint;
        private Button btnReport;
        private Button btnPlots;
        private Panel panel1;
        private DataGridView dgvData;
        private ToolStrip toolStrip1;
        private ToolStripButton btnCopy;
        private ToolStripButton btnPaste;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnInsert;
        private ToolStripButton btnDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnImport;
        private ToolStripButton btnExport;
        private ToolStripButton btnInfo;
        private Label lbllayout;
        private TextBox txtLayoutFile;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private GroupBox groupBox2;
        private CheckBox chkReLoad;
        private Label lblLayoutFiles;
        private GroupBox groupBox1;
        private Label label8;
        private Label label7;
        private TextBox txtDataLabel;
        private TextBox txtModelLabel;
        private CheckBox chkAutoReport;
        private Button btnBrowse;
        private Button btnBrowseData;
        private CheckBox chkMultiColumn;
        private CheckBox chkEntireModel;
        private CheckBox chkEntireSeries;
        private TextBox tbxStartDate;
        private Label label3;
        private Label label1;
        private TextBox tbxTimeStop;
        private TextBox tbxTimeStart;
        private Label label2;
        private TextBox tbxEndDate;
        private TextBox txtTimeOff;
        private TextBox txtTimeTol;
        private Label label6;
        private Label lblnCalib;
        private TextBox txtCount;
        private DataGridViewTextBoxColumn ColID;
        private DataGridViewTextBoxColumn ColX;
        private DataGridViewTextBoxColumn ColY;
        private DataGridViewTextBoxColumn ColPar;
        private DataGridViewTextBoxColumn ColFile;
        private DataGridViewCheckBoxColumn ColUse;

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
            components = new Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            var dataGridViewCellStyle5 = new DataGridViewCellStyle();
            var dataGridViewCellStyle6 = new DataGridViewCellStyle();
            var dataGridViewCellStyle7 = new DataGridViewCellStyle();
            toolTip1 = new ToolTip(components);
            btnBrowse = new Button();
            chkEntireModel = new CheckBox();
            chkEntireSeries = new CheckBox();
            txtDataLabel = new TextBox();
            txtModelLabel = new TextBox();
            btnBrowseData = new Button();
            chkMultiColumn = new CheckBox();
            panel3 = new Panel();
            statusStrip = new StatusStrip();
            toolStripStatusLabel = new ToolStripStatusLabel();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            toolStripProgressBar1 = new ToolStripProgressBar();
            btnCancel = new Button();
            btnOK = new Button();
            panel2 = new Panel();
            groupBox2 = new GroupBox();
            chkAutoReport = new CheckBox();
            txtLayoutFile = new TextBox();
            chkReLoad = new CheckBox();
            lblLayoutFiles = new Label();
            lbllayout = new Label();
            groupBox1 = new GroupBox();
            label8 = new Label();
            label7 = new Label();
            tbxStartDate = new TextBox();
            label3 = new Label();
            label1 = new Label();
            tbxTimeStop = new TextBox();
            tbxTimeStart = new TextBox();
            label2 = new Label();
            tbxEndDate = new TextBox();
            txtTimeOff = new TextBox();
            txtTimeTol = new TextBox();
            label6 = new Label();
            lblnCalib = new Label();
            txtCount = new TextBox();
            toolStrip1 = new ToolStrip();
            btnCopy = new ToolStripButton();
            btnPaste = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnInsert = new ToolStripButton();
            btnDelete = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnImport = new ToolStripButton();
            btnExport = new ToolStripButton();
            btnInfo = new ToolStripButton();
            grpPlots = new GroupBox();
            lblPlotsHint = new Label();
            btnReport = new Button();
            btnPlots = new Button();
            panel1 = new Panel();
            dgvData = new DataGridView();
            ColID = new DataGridViewTextBoxColumn();
            ColX = new DataGridViewTextBoxColumn();
            ColY = new DataGridViewTextBoxColumn();
            ColPar = new DataGridViewTextBoxColumn();
            ColFile = new DataGridViewTextBoxColumn();
            ColUse = new DataGridViewCheckBoxColumn();
            panel3.SuspendLayout();
            statusStrip.SuspendLayout();
            panel2.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            toolStrip1.SuspendLayout();
            panel1.SuspendLayout();
            grpPlots.SuspendLayout();
            ((ISupportInitialize)dgvData).BeginInit();
            SuspendLayout();
            // 
            // toolTip1
            // 
            toolTip1.AutoPopDelay = 20000;
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new Point(424, 160);
            btnBrowse.Margin = new Padding(4, 3, 4, 3);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(28, 24);
            btnBrowse.TabIndex = 11;
            btnBrowse.Text = "...";
            toolTip1.SetToolTip(btnBrowse, "Choose the layout file these plots load");
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // chkEntireModel
            // 
            chkEntireModel.AutoSize = true;
            chkEntireModel.CheckAlign = ContentAlignment.MiddleRight;
            chkEntireModel.Location = new Point(343, 78);
            chkEntireModel.Margin = new Padding(4, 3, 4, 3);
            chkEntireModel.Name = "chkEntireModel";
            chkEntireModel.Size = new Size(93, 19);
            chkEntireModel.TabIndex = 12;
            chkEntireModel.Text = "Entire Model";
            toolTip1.SetToolTip(chkEntireModel, "Load entire of time series of model ouput");
            chkEntireModel.UseVisualStyleBackColor = true;
            chkEntireModel.Visible = false;
            // 
            // chkEntireSeries
            // 
            chkEntireSeries.AutoSize = true;
            chkEntireSeries.CheckAlign = ContentAlignment.MiddleRight;
            chkEntireSeries.Location = new Point(320, 108);
            chkEntireSeries.Margin = new Padding(4, 3, 4, 3);
            chkEntireSeries.Name = "chkEntireSeries";
            chkEntireSeries.Size = new Size(116, 19);
            chkEntireSeries.TabIndex = 13;
            chkEntireSeries.Text = "Entire Data Series";
            toolTip1.SetToolTip(chkEntireSeries, "Load entire of time series of data file");
            chkEntireSeries.UseVisualStyleBackColor = true;
            chkEntireSeries.Visible = false;
            // 
            // txtDataLabel
            // 
            txtDataLabel.Location = new Point(194, 164);
            txtDataLabel.Margin = new Padding(4, 3, 4, 3);
            txtDataLabel.Name = "txtDataLabel";
            txtDataLabel.Size = new Size(242, 23);
            txtDataLabel.TabIndex = 10;
            txtDataLabel.Text = "Data";
            toolTip1.SetToolTip(txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // txtModelLabel
            // 
            txtModelLabel.Location = new Point(194, 135);
            txtModelLabel.Margin = new Padding(4, 3, 4, 3);
            txtModelLabel.Name = "txtModelLabel";
            txtModelLabel.Size = new Size(242, 23);
            txtModelLabel.TabIndex = 8;
            txtModelLabel.Text = "Model";
            toolTip1.SetToolTip(txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // btnBrowseData
            // 
            btnBrowseData.Location = new Point(349, 45);
            btnBrowseData.Margin = new Padding(4, 3, 4, 3);
            btnBrowseData.Name = "btnBrowseData";
            btnBrowseData.Size = new Size(103, 27);
            btnBrowseData.TabIndex = 67;
            btnBrowseData.Text = "Change Folder";
            toolTip1.SetToolTip(btnBrowseData, "The folder the ASCII model extractions are written to.\r\nThis is the same folder as Exported Data in the Auto Generate form.");
            btnBrowseData.UseVisualStyleBackColor = true;
            btnBrowseData.Click += btnBrowseData_Click;
            // 
            // chkMultiColumn
            // 
            chkMultiColumn.AutoSize = true;
            chkMultiColumn.Enabled = false;
            chkMultiColumn.Location = new Point(44, 75);
            chkMultiColumn.Margin = new Padding(4, 3, 4, 3);
            chkMultiColumn.Name = "chkMultiColumn";
            chkMultiColumn.Size = new Size(162, 19);
            chkMultiColumn.TabIndex = 66;
            chkMultiColumn.Text = "Combine Model and Data";
            toolTip1.SetToolTip(chkMultiColumn, "Export one file per station, holding every profile for that station with its data and model series.\r\nLeave it off to export one file per plot page instead, holding the profiles that page shows.");
            chkMultiColumn.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            panel3.Controls.Add(statusStrip);
            panel3.Dock = DockStyle.Bottom;
            panel3.Location = new Point(2, 555);
            panel3.Margin = new Padding(4, 3, 4, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(1165, 29);
            panel3.TabIndex = 62;
            // 
            // statusStrip
            // 
            statusStrip.ImageScalingSize = new Size(20, 20);
            statusStrip.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel, toolStripStatusLabel1, toolStripProgressBar1 });
            statusStrip.Location = new Point(0, 5);
            statusStrip.Name = "statusStrip";
            statusStrip.Padding = new Padding(1, 0, 16, 0);
            statusStrip.Size = new Size(1165, 24);
            statusStrip.TabIndex = 58;
            statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            toolStripStatusLabel.Name = "toolStripStatusLabel";
            toolStripStatusLabel.Size = new Size(42, 19);
            toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(894, 19);
            toolStripStatusLabel1.Spring = true;
            toolStripStatusLabel1.Text = " ";
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new Size(210, 18);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(1058, 171);
            btnCancel.Margin = new Padding(5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(88, 27);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(962, 171);
            btnOK.Margin = new Padding(5);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(88, 27);
            btnOK.TabIndex = 9;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // panel2
            // 
            panel2.Controls.Add(groupBox2);
            panel2.Controls.Add(btnCancel);
            panel2.Controls.Add(btnOK);
            panel2.Controls.Add(groupBox1);
            panel2.Controls.Add(lblnCalib);
            panel2.Controls.Add(txtCount);
            panel2.Controls.Add(toolStrip1);
            panel2.Controls.Add(grpPlots);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(2, 0);
            panel2.Margin = new Padding(4, 3, 4, 3);
            panel2.Name = "panel2";
            panel2.Padding = new Padding(2);
            panel2.Size = new Size(1165, 236);
            panel2.TabIndex = 63;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnBrowseData);
            groupBox2.Controls.Add(chkAutoReport);
            groupBox2.Controls.Add(chkMultiColumn);
            groupBox2.Controls.Add(txtLayoutFile);
            groupBox2.Controls.Add(chkReLoad);
            groupBox2.Controls.Add(lblLayoutFiles);
            groupBox2.Controls.Add(lbllayout);
            groupBox2.Controls.Add(btnBrowse);
            groupBox2.Location = new Point(454, 3);
            groupBox2.Margin = new Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 3, 4, 3);
            groupBox2.Size = new Size(458, 193);
            groupBox2.TabIndex = 65;
            groupBox2.TabStop = false;
            groupBox2.Text = "General Options";
            groupBox2.Paint += groupBox2_Paint;
            // 
            // chkAutoReport
            // 
            chkAutoReport.AutoSize = true;
            chkAutoReport.Location = new Point(7, 49);
            chkAutoReport.Margin = new Padding(4, 3, 4, 3);
            chkAutoReport.Name = "chkAutoReport";
            chkAutoReport.Size = new Size(259, 19);
            chkAutoReport.TabIndex = 65;
            chkAutoReport.Text = "Automatically Export ASCII Model Extraction";
            toolTip1.SetToolTip(chkAutoReport, "Write the plotted series to an ASCII .dat file every time plots are drawn, into the folder set by Change Folder.\r\nAuto Generate shares this setting, and the export is skipped when no export folder has been set yet.");
            chkAutoReport.UseVisualStyleBackColor = true;
            chkAutoReport.CheckedChanged += chkAutoReport_CheckedChanged;
            // 
            // txtLayoutFile
            // 
            txtLayoutFile.Location = new Point(38, 160);
            txtLayoutFile.Margin = new Padding(4, 3, 4, 3);
            txtLayoutFile.Name = "txtLayoutFile";
            toolTip1.SetToolTip(txtLayoutFile, "The layout file these plots load, and where Save Layout in a plot defaults to. Saving or opening a layout in a plot updates it.");
            txtLayoutFile.Size = new Size(377, 23);
            txtLayoutFile.TabIndex = 8;
            txtLayoutFile.TextChanged += txtLayoutFile_TextChanged;
            // 
            // chkReLoad
            // 
            chkReLoad.AutoSize = true;
            chkReLoad.Location = new Point(7, 22);
            chkReLoad.Margin = new Padding(4, 3, 4, 3);
            chkReLoad.Name = "chkReLoad";
            chkReLoad.Size = new Size(140, 19);
            chkReLoad.TabIndex = 6;
            chkReLoad.Text = "Reload Model Output";
            chkReLoad.TextAlign = ContentAlignment.MiddleRight;
            toolTip1.SetToolTip(chkReLoad, "Clear the model output and data already loaded for these stations, so that the next plot reads them from disk again.\r\nTurn this on after re-running the model while EE is open; leave it off to replot quickly from what is already in memory.");
            chkReLoad.UseVisualStyleBackColor = true;
            // 
            // lblLayoutFiles
            // 
            lblLayoutFiles.AutoSize = true;
            lblLayoutFiles.Location = new Point(10, 110);
            lblLayoutFiles.Margin = new Padding(4, 0, 4, 0);
            lblLayoutFiles.Name = "lblLayoutFiles";
            lblLayoutFiles.Size = new Size(261, 15);
            lblLayoutFiles.TabIndex = 7;
            lblLayoutFiles.Text = "Plots load this layout file when it exists:";
            toolTip1.SetToolTip(lblLayoutFiles, "The plots load the layout file below when it exists, and use the default look when the box is blank\r\nor the file is missing. Save Layout in a plot window writes the file.");
            // 
            // lbllayout
            // 
            lbllayout.Location = new Point(7, 132);
            lbllayout.Margin = new Padding(4, 0, 4, 0);
            lbllayout.Name = "lbllayout";
            lbllayout.Size = new Size(99, 24);
            lbllayout.TabIndex = 64;
            lbllayout.Text = "Layout File:";
            lbllayout.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(txtDataLabel);
            groupBox1.Controls.Add(txtModelLabel);
            groupBox1.Controls.Add(chkEntireModel);
            groupBox1.Controls.Add(chkEntireSeries);
            groupBox1.Controls.Add(tbxStartDate);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(tbxTimeStop);
            groupBox1.Controls.Add(tbxTimeStart);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(tbxEndDate);
            groupBox1.Controls.Add(txtTimeOff);
            groupBox1.Controls.Add(txtTimeTol);
            groupBox1.Controls.Add(label6);
            groupBox1.Location = new Point(4, 3);
            groupBox1.Margin = new Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 3, 4, 3);
            groupBox1.Size = new Size(443, 193);
            groupBox1.TabIndex = 65;
            groupBox1.TabStop = false;
            groupBox1.Text = "Time Options";
            // 
            // label8
            // 
            label8.Location = new Point(34, 164);
            label8.Margin = new Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new Size(153, 23);
            label8.TabIndex = 22;
            label8.Text = "Data Label:";
            label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            label7.Location = new Point(34, 135);
            label7.Margin = new Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new Size(153, 23);
            label7.TabIndex = 23;
            label7.Text = "Model Results Label:";
            label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbxStartDate
            // 
            tbxStartDate.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            tbxStartDate.Location = new Point(268, 17);
            tbxStartDate.Margin = new Padding(4, 3, 4, 3);
            tbxStartDate.Name = "tbxStartDate";
            tbxStartDate.Size = new Size(168, 23);
            tbxStartDate.TabIndex = 5;
            tbxStartDate.Text = "1";
            tbxStartDate.TextChanged += tbxStartDate_TextChanged;
            tbxStartDate.KeyDown += tbxStartDate_KeyDown;
            tbxStartDate.Leave += tbxStartDate_Leave;
            // 
            // label3
            // 
            label3.Location = new Point(75, 46);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(112, 24);
            label3.TabIndex = 11;
            label3.Text = "Stop (days):";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            label1.Location = new Point(75, 16);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(112, 24);
            label1.TabIndex = 3;
            label1.Text = "Start (days):";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbxTimeStop
            // 
            tbxTimeStop.Location = new Point(194, 47);
            tbxTimeStop.Margin = new Padding(4, 3, 4, 3);
            tbxTimeStop.Name = "tbxTimeStop";
            tbxTimeStop.Size = new Size(59, 23);
            tbxTimeStop.TabIndex = 5;
            tbxTimeStop.Text = "1";
            tbxTimeStop.TextChanged += tbxTimeStop_TextChanged;
            // 
            // tbxTimeStart
            // 
            tbxTimeStart.Location = new Point(194, 17);
            tbxTimeStart.Margin = new Padding(4, 3, 4, 3);
            tbxTimeStart.Name = "tbxTimeStart";
            tbxTimeStart.Size = new Size(59, 23);
            tbxTimeStart.TabIndex = 4;
            tbxTimeStart.Text = "1";
            tbxTimeStart.TextChanged += tbxTimeStart_TextChanged;
            // 
            // label2
            // 
            label2.Location = new Point(2, 105);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(184, 24);
            label2.TabIndex = 14;
            label2.Text = "Julian Date Offset (days):";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbxEndDate
            // 
            tbxEndDate.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            tbxEndDate.Location = new Point(268, 47);
            tbxEndDate.Margin = new Padding(4, 3, 4, 3);
            tbxEndDate.Name = "tbxEndDate";
            tbxEndDate.Size = new Size(168, 23);
            tbxEndDate.TabIndex = 13;
            tbxEndDate.Text = "1";
            tbxEndDate.TextChanged += tbxEndDate_TextChanged;
            tbxEndDate.KeyDown += tbxEndDate_KeyDown;
            tbxEndDate.Leave += tbxEndDate_Leave;
            // 
            // txtTimeOff
            // 
            txtTimeOff.Location = new Point(194, 106);
            txtTimeOff.Margin = new Padding(4, 3, 4, 3);
            txtTimeOff.Name = "txtTimeOff";
            txtTimeOff.Size = new Size(59, 23);
            txtTimeOff.TabIndex = 7;
            txtTimeOff.Text = "0";
            toolTip1.SetToolTip(txtTimeOff, "Days added to the observed profile times to put them on the model's clock");
            // 
            // txtTimeTol
            // 
            txtTimeTol.Location = new Point(194, 76);
            txtTimeTol.Margin = new Padding(4, 3, 4, 3);
            txtTimeTol.Name = "txtTimeTol";
            txtTimeTol.Size = new Size(59, 23);
            txtTimeTol.TabIndex = 6;
            txtTimeTol.Text = "0";
            toolTip1.SetToolTip(txtTimeTol, "How far the model output may be from an observed profile to be compared with it; 0 takes the nearest output");
            // 
            // label6
            // 
            label6.Location = new Point(-6, 75);
            label6.Margin = new Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new Size(192, 24);
            label6.TabIndex = 9;
            label6.Text = "Time Tolerance  (minutes):";
            label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblnCalib
            // 
            lblnCalib.Location = new Point(920, 6);
            lblnCalib.Margin = new Padding(4, 0, 4, 0);
            lblnCalib.Name = "lblnCalib";
            lblnCalib.Size = new Size(143, 24);
            lblnCalib.TabIndex = 1;
            lblnCalib.Text = "Number of Profiles:";
            lblnCalib.TextAlign = ContentAlignment.MiddleRight;
            toolTip1.SetToolTip(lblnCalib, "How many profiles are in the table below. Type a larger number and press Enter to add new rows at the end,\r\nor a smaller one to remove rows from the end. The Insert button above the table also adds a row: a copy\r\nof the selected row, placed above it, or a new row at the end when no row is selected.");
            lblnCalib.Click += lblnCalib_Click;
            // 
            // txtCount
            // 
            txtCount.Location = new Point(1067, 6);
            txtCount.Margin = new Padding(4, 3, 4, 3);
            txtCount.Name = "txtCount";
            txtCount.Size = new Size(59, 23);
            txtCount.TabIndex = 2;
            toolTip1.SetToolTip(txtCount, "How many profiles are in the table below. Type a larger number and press Enter to add new rows at the end,\r\nor a smaller one to remove rows from the end. The Insert button above the table also adds a row: a copy\r\nof the selected row, placed above it, or a new row at the end when no row is selected.");
            txtCount.TextChanged += txtCount_TextChanged;
            txtCount.KeyDown += txtCount_KeyDown;
            txtCount.Leave += txtCount_Leave;
            // 
            // toolStrip1
            // 
            toolStrip1.CanOverflow = false;
            toolStrip1.Dock = DockStyle.Bottom;
            toolStrip1.ImageScalingSize = new Size(20, 20);
            toolStrip1.Items.AddRange(new ToolStripItem[] { btnCopy, btnPaste, toolStripSeparator3, btnInsert, btnDelete, toolStripSeparator1, btnImport, btnExport, btnInfo });
            toolStrip1.Location = new Point(2, 205);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new Padding(1, 1, 1, 1);
            toolStrip1.Size = new Size(1161, 29);
            toolStrip1.Stretch = true;
            toolStrip1.TabIndex = 54;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnCopy.ImageTransparentColor = Color.Magenta;
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new Size(24, 24);
            btnCopy.Text = "Copy selected data to memory";
            btnCopy.Click += btnCopy_Click;
            // 
            // btnPaste
            // 
            btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPaste.ImageTransparentColor = Color.Magenta;
            btnPaste.Name = "btnPaste";
            btnPaste.Size = new Size(24, 24);
            btnPaste.Text = "Paste data from memory to selected  column";
            btnPaste.Click += btnPaste_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 27);
            // 
            // btnInsert
            // 
            btnInsert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnInsert.ImageTransparentColor = Color.Magenta;
            btnInsert.Name = "btnInsert";
            btnInsert.Size = new Size(24, 24);
            btnInsert.Text = "Insert a copy of the selected row above it, or add a new row at the end when none is selected";
            btnInsert.Click += btnInsert_Click;
            // 
            // btnDelete
            // 
            btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDelete.ImageTransparentColor = Color.Magenta;
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(24, 24);
            btnDelete.Text = "Delete selected rows";
            btnDelete.Click += btnDelete_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 27);
            // 
            // btnImport
            // 
            btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImport.ImageTransparentColor = Color.Magenta;
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(24, 24);
            btnImport.Text = "Import data from file";
            btnImport.Click += btnImport_Click;
            // 
            // btnExport
            // 
            btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExport.ImageTransparentColor = Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(24, 24);
            btnExport.Text = "Export data to file";
            btnExport.Click += btnExport_Click;
            // 
            // btnInfo
            // 
            btnInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnInfo.ImageTransparentColor = Color.Magenta;
            btnInfo.Name = "btnInfo";
            btnInfo.Size = new Size(24, 24);
            btnInfo.Text = "Infomation";
            btnInfo.Click += btnInfo_Click;
            // 
            // grpPlots
            // 
            grpPlots.Controls.Add(lblPlotsHint);
            grpPlots.Controls.Add(btnPlots);
            grpPlots.Controls.Add(btnReport);
            grpPlots.Location = new Point(920, 33);
            grpPlots.Margin = new Padding(4, 3, 4, 3);
            grpPlots.Name = "grpPlots";
            grpPlots.Padding = new Padding(4, 3, 4, 3);
            grpPlots.Size = new Size(234, 131);
            grpPlots.TabIndex = 7;
            grpPlots.TabStop = false;
            grpPlots.Text = "Configure and View Plots";
            // 
            // lblPlotsHint
            // 
            lblPlotsHint.Location = new Point(8, 18);
            lblPlotsHint.Margin = new Padding(4, 0, 4, 0);
            lblPlotsHint.Name = "lblPlotsHint";
            lblPlotsHint.Size = new Size(218, 45);
            lblPlotsHint.TabIndex = 0;
            lblPlotsHint.Text = "Plots are set up in the plot window itself. Use Save Layout there to keep the setup.";
            // 
            // btnReport
            // 
            btnReport.Location = new Point(12, 95);
            btnReport.Margin = new Padding(4, 3, 4, 3);
            btnReport.Name = "btnReport";
            btnReport.Size = new Size(210, 27);
            btnReport.TabIndex = 2;
            btnReport.Text = "Error Statistics";
            toolTip1.SetToolTip(btnReport, "Calculate error statistics between the model's vertical profiles and the observed profiles for the stations\r\nchecked under Use, and open a report of them. Choose which statistics to report, then save, print or copy it.");
            btnReport.UseVisualStyleBackColor = true;
            btnReport.Click += btnReport_Click;
            // 
            // btnPlots
            // 
            btnPlots.Location = new Point(12, 64);
            btnPlots.Margin = new Padding(4, 3, 4, 3);
            btnPlots.Name = "btnPlots";
            btnPlots.Size = new Size(210, 27);
            btnPlots.TabIndex = 1;
            btnPlots.Text = "Plots";
            toolTip1.SetToolTip(btnPlots, "Open plots of the model's vertical profiles against the observed profiles for the stations checked under Use,\r\none station at a time. Set up the axes, titles and series styles in the plot window, then use Save Layout\r\nthere so the plots open the same way next time.");
            btnPlots.UseVisualStyleBackColor = true;
            btnPlots.Click += btnPlots_Click;
            // 
            // panel1
            // 
            panel1.Controls.Add(dgvData);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(2, 236);
            panel1.Margin = new Padding(4, 3, 4, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(1165, 319);
            panel1.TabIndex = 64;
            // 
            // dgvData
            // 
            dgvData.AllowUserToAddRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvData.Columns.AddRange(new DataGridViewColumn[] { ColID, ColX, ColY, ColPar, ColFile, ColUse });
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvData.DefaultCellStyle = dataGridViewCellStyle2;
            dgvData.Dock = DockStyle.Fill;
            dgvData.Location = new Point(0, 0);
            dgvData.Margin = new Padding(4, 3, 4, 3);
            dgvData.Name = "dgvData";
            dgvData.RowHeadersWidth = 51;
            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvData.Size = new Size(1165, 319);
            dgvData.TabIndex = 59;
            dgvData.CellClick += dgvData_CellClick;
            dgvData.CellMouseDown += dgvData_CellMouseDown;
            dgvData.CellValueChanged += dgvData_CellValueChanged;
            dgvData.DataBindingComplete += dgvData_DataBindingComplete;
            dgvData.DataError += dgvData_DataError;
            dgvData.RowPostPaint += dgvData_RowPostPaint;
            dgvData.KeyDown += dgvData_KeyDown;
            dgvData.KeyUp += dgvData_KeyUp;
            // 
            // ColID
            // 
            ColID.DataPropertyName = "Name";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            ColID.DefaultCellStyle = dataGridViewCellStyle3;
            ColID.HeaderText = "Name";
            ColID.MinimumWidth = 6;
            ColID.Name = "ColID";
            ColID.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColID.Width = 150;
            // 
            // ColX
            // 
            ColX.DataPropertyName = "X";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F2";
            ColX.DefaultCellStyle = dataGridViewCellStyle4;
            ColX.HeaderText = "X (m)";
            ColX.MinimumWidth = 6;
            ColX.Name = "ColX";
            ColX.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColX.Width = 110;
            // 
            // ColY
            // 
            ColY.DataPropertyName = "Y";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "F2";
            ColY.DefaultCellStyle = dataGridViewCellStyle5;
            ColY.HeaderText = "Y (m)";
            ColY.MinimumWidth = 6;
            ColY.Name = "ColY";
            ColY.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColY.Width = 110;
            // 
            // ColPar
            // 
            ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
            ColPar.DefaultCellStyle = dataGridViewCellStyle6;
            ColPar.HeaderText = "Param";
            ColPar.MinimumWidth = 6;
            ColPar.Name = "ColPar";
            ColPar.SortMode = DataGridViewColumnSortMode.NotSortable;
            ColPar.ToolTipText = "Parameter";
            ColPar.Width = 110;
            // 
            // ColFile
            // 
            ColFile.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColFile.DataPropertyName = "FileData";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            ColFile.DefaultCellStyle = dataGridViewCellStyle7;
            ColFile.FillWeight = 240F;
            ColFile.HeaderText = "Data File";
            ColFile.MinimumWidth = 6;
            ColFile.Name = "ColFile";
            ColFile.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColUse
            // 
            ColUse.DataPropertyName = "IsUse";
            ColUse.HeaderText = "Use";
            ColUse.MinimumWidth = 6;
            ColUse.Name = "ColUse";
            ColUse.Resizable = DataGridViewTriState.True;
            ColUse.ToolTipText = "Use";
            ColUse.Width = 95;
            // 
            // frmCalibVP
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1169, 584);
            Controls.Add(panel1);
            Controls.Add(panel2);
            Controls.Add(panel3);
            HelpButton = true;
            MinimizeBox = false;
            Name = "frmCalibVP";
            Padding = new Padding(2, 0, 2, 0);
            Tag = "240419210";
            Text = "Model Calibration: Vertical Profile Comparisons";
            HelpButtonClicked += frmCalibVP_HelpButtonClicked;
            HelpRequested += frmCalibVP_HelpRequested;
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panel1.ResumeLayout(false);
            grpPlots.ResumeLayout(false);
            ((ISupportInitialize)dgvData).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
