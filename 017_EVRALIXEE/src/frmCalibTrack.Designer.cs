using System.Windows.Forms;

namespace EVRALIX.EE
{
    partial class frmCalibTrack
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
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDataLabel = new System.Windows.Forms.TextBox();
            this.txtModelLabel = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkReLoad = new System.Windows.Forms.CheckBox();
            this.btnCruiseStationBrowse = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlLayout = new System.Windows.Forms.Panel();
            this.txtCRPLayout = new System.Windows.Forms.TextBox();
            this.txtCRLayout = new System.Windows.Forms.TextBox();
            this.lbllayoutLine = new System.Windows.Forms.Label();
            this.lbllayoutProfile = new System.Windows.Forms.Label();
            this.btnBrowseP = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtCruiseStation = new System.Windows.Forms.TextBox();
            this.chkUseLayout = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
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
            this.btnVPPlot = new System.Windows.Forms.Button();
            this.btnPlots = new System.Windows.Forms.Button();
            this.txtTimeTol = new System.Windows.Forms.TextBox();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridViewCheckBoxColumn1 = new EVRALIX.Controls.GridViewCheckBoxColumn();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUSGS = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColAverage = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.statusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlLayout.SuspendLayout();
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
            this.statusStrip.Location = new System.Drawing.Point(0, 518);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(1154, 24);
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
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(883, 19);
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
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.txtDataLabel);
            this.panel2.Controls.Add(this.txtModelLabel);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.btnReport);
            this.panel2.Controls.Add(this.btnVPPlot);
            this.panel2.Controls.Add(this.btnPlots);
            this.panel2.Controls.Add(this.txtTimeTol);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1154, 216);
            this.panel2.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(14, 108);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(153, 23);
            this.label8.TabIndex = 65;
            this.label8.Text = "Data Label:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(14, 79);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(153, 23);
            this.label7.TabIndex = 66;
            this.label7.Text = "Model Results Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDataLabel
            // 
            this.txtDataLabel.Location = new System.Drawing.Point(174, 109);
            this.txtDataLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDataLabel.Name = "txtDataLabel";
            this.txtDataLabel.Size = new System.Drawing.Size(102, 23);
            this.txtDataLabel.TabIndex = 5;
            this.txtDataLabel.Text = "Data";
            this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // txtModelLabel
            // 
            this.txtModelLabel.Location = new System.Drawing.Point(174, 79);
            this.txtModelLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModelLabel.Name = "txtModelLabel";
            this.txtModelLabel.Size = new System.Drawing.Size(102, 23);
            this.txtModelLabel.TabIndex = 4;
            this.txtModelLabel.Text = "Model";
            this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkReLoad);
            this.groupBox1.Controls.Add(this.btnCruiseStationBrowse);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.pnlLayout);
            this.groupBox1.Controls.Add(this.txtCruiseStation);
            this.groupBox1.Controls.Add(this.chkUseLayout);
            this.groupBox1.Location = new System.Drawing.Point(284, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(625, 175);
            this.groupBox1.TabIndex = 64;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Options";
            // 
            // chkReLoad
            // 
            this.chkReLoad.AutoSize = true;
            this.chkReLoad.Location = new System.Drawing.Point(9, 51);
            this.chkReLoad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReLoad.Name = "chkReLoad";
            this.chkReLoad.Size = new System.Drawing.Size(140, 19);
            this.chkReLoad.TabIndex = 13;
            this.chkReLoad.Text = "Reload Model Output";
            this.chkReLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkReLoad.UseVisualStyleBackColor = true;
            // 
            // btnCruiseStationBrowse
            // 
            this.btnCruiseStationBrowse.Location = new System.Drawing.Point(588, 18);
            this.btnCruiseStationBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCruiseStationBrowse.Name = "btnCruiseStationBrowse";
            this.btnCruiseStationBrowse.Size = new System.Drawing.Size(27, 24);
            this.btnCruiseStationBrowse.TabIndex = 12;
            this.btnCruiseStationBrowse.Text = "...";
            this.btnCruiseStationBrowse.UseVisualStyleBackColor = true;
            this.btnCruiseStationBrowse.Click += new System.EventHandler(this.btnCruiseStationBrowse_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(174, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "Cruise Stations Location:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlLayout
            // 
            this.pnlLayout.Controls.Add(this.txtCRPLayout);
            this.pnlLayout.Controls.Add(this.txtCRLayout);
            this.pnlLayout.Controls.Add(this.lbllayoutLine);
            this.pnlLayout.Controls.Add(this.lbllayoutProfile);
            this.pnlLayout.Controls.Add(this.btnBrowseP);
            this.pnlLayout.Controls.Add(this.btnBrowse);
            this.pnlLayout.Location = new System.Drawing.Point(9, 107);
            this.pnlLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlLayout.Name = "pnlLayout";
            this.pnlLayout.Size = new System.Drawing.Size(609, 65);
            this.pnlLayout.TabIndex = 63;
            // 
            // txtCRPLayout
            // 
            this.txtCRPLayout.Location = new System.Drawing.Point(174, 32);
            this.txtCRPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCRPLayout.Name = "txtCRPLayout";
            this.txtCRPLayout.Size = new System.Drawing.Size(397, 23);
            this.txtCRPLayout.TabIndex = 17;
            this.txtCRPLayout.TextChanged += new System.EventHandler(this.txtCRPLayout_TextChanged);
            // 
            // txtCRLayout
            // 
            this.txtCRLayout.Location = new System.Drawing.Point(174, 3);
            this.txtCRLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCRLayout.Name = "txtCRLayout";
            this.txtCRLayout.Size = new System.Drawing.Size(397, 23);
            this.txtCRLayout.TabIndex = 15;
            this.txtCRLayout.TextChanged += new System.EventHandler(this.txtCRLayout_TextChanged);
            // 
            // lbllayoutLine
            // 
            this.lbllayoutLine.Location = new System.Drawing.Point(4, 2);
            this.lbllayoutLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayoutLine.Name = "lbllayoutLine";
            this.lbllayoutLine.Size = new System.Drawing.Size(163, 23);
            this.lbllayoutLine.TabIndex = 62;
            this.lbllayoutLine.Text = "Cruise Line Layout File:";
            this.lbllayoutLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbllayoutProfile
            // 
            this.lbllayoutProfile.Location = new System.Drawing.Point(7, 32);
            this.lbllayoutProfile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayoutProfile.Name = "lbllayoutProfile";
            this.lbllayoutProfile.Size = new System.Drawing.Size(160, 23);
            this.lbllayoutProfile.TabIndex = 62;
            this.lbllayoutProfile.Text = "Cruise Profile Layout File:";
            this.lbllayoutProfile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowseP
            // 
            this.btnBrowseP.Location = new System.Drawing.Point(579, 32);
            this.btnBrowseP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseP.Name = "btnBrowseP";
            this.btnBrowseP.Size = new System.Drawing.Size(27, 24);
            this.btnBrowseP.TabIndex = 18;
            this.btnBrowseP.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowseP, "Profile Plots Existing Layout File");
            this.btnBrowseP.UseVisualStyleBackColor = true;
            this.btnBrowseP.Click += new System.EventHandler(this.btnBrowseP_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(579, 2);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(27, 24);
            this.btnBrowse.TabIndex = 16;
            this.btnBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowse, "Line Plots Existing Layout File");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtCruiseStation
            // 
            this.txtCruiseStation.Enabled = false;
            this.txtCruiseStation.Location = new System.Drawing.Point(183, 19);
            this.txtCruiseStation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCruiseStation.Name = "txtCruiseStation";
            this.txtCruiseStation.Size = new System.Drawing.Size(397, 23);
            this.txtCruiseStation.TabIndex = 11;
            // 
            // chkUseLayout
            // 
            this.chkUseLayout.AutoSize = true;
            this.chkUseLayout.Location = new System.Drawing.Point(9, 81);
            this.chkUseLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUseLayout.Name = "chkUseLayout";
            this.chkUseLayout.Size = new System.Drawing.Size(173, 19);
            this.chkUseLayout.TabIndex = 14;
            this.chkUseLayout.Text = "Use Existing Layout Settings";
            this.chkUseLayout.UseVisualStyleBackColor = true;
            this.chkUseLayout.CheckedChanged += new System.EventHandler(this.chkUseLayout_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(944, 109);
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
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(1040, 109);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(14, 49);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(200, 23);
            this.label6.TabIndex = 8;
            this.label6.Text = "Time Tolerance  (minutes):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblnCalib
            // 
            this.lblnCalib.Location = new System.Drawing.Point(62, 19);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(152, 23);
            this.lblnCalib.TabIndex = 1;
            this.lblnCalib.Text = "# of Comps:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(217, 19);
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
            this.btnInfo});
            this.toolStrip1.Location = new System.Drawing.Point(0, 189);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1154, 27);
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
            this.btnReport.Location = new System.Drawing.Point(955, 77);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(159, 27);
            this.btnReport.TabIndex = 7;
            this.btnReport.Text = "Error Statistics";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnVPPlot
            // 
            this.btnVPPlot.Location = new System.Drawing.Point(955, 47);
            this.btnVPPlot.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnVPPlot.Name = "btnVPPlot";
            this.btnVPPlot.Size = new System.Drawing.Size(159, 27);
            this.btnVPPlot.TabIndex = 6;
            this.btnVPPlot.Text = "Profile Plots";
            this.btnVPPlot.UseVisualStyleBackColor = true;
            this.btnVPPlot.Click += new System.EventHandler(this.btnVPPlot_Click);
            // 
            // btnPlots
            // 
            this.btnPlots.Location = new System.Drawing.Point(955, 17);
            this.btnPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnPlots.Name = "btnPlots";
            this.btnPlots.Size = new System.Drawing.Size(159, 27);
            this.btnPlots.TabIndex = 5;
            this.btnPlots.Text = "Line Plots";
            this.btnPlots.UseVisualStyleBackColor = true;
            this.btnPlots.Click += new System.EventHandler(this.btnPlots_Click);
            // 
            // txtTimeTol
            // 
            this.txtTimeTol.Location = new System.Drawing.Point(217, 49);
            this.txtTimeTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeTol.Name = "txtTimeTol";
            this.txtTimeTol.Size = new System.Drawing.Size(59, 23);
            this.txtTimeTol.TabIndex = 3;
            this.txtTimeTol.Text = "5";
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColUSGS,
            this.ColAverage,
            this.ColDate,
            this.ColPar,
            this.ColFile,
            this.ColUse});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(0, 216);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1154, 302);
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
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 125;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "FXLine";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "F2";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewTextBoxColumn2.HeaderText = "Data Type";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 125;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Info";
            this.dataGridViewTextBoxColumn3.HeaderText = "Date";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 125;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "ViewParID";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn4.HeaderText = "Param";
            this.dataGridViewTextBoxColumn4.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ToolTipText = "Parameter";
            this.dataGridViewTextBoxColumn4.Width = 40;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "FileName";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle6;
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
            this.gridViewCheckBoxColumn1.Width = 50;
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "Name";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = dataGridViewCellStyle7;
            this.ColID.HeaderText = "Name";
            this.ColID.MinimumWidth = 6;
            this.ColID.Name = "ColID";
            this.ColID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColID.Width = 120;
            // 
            // ColUSGS
            // 
            this.ColUSGS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColUSGS.DataPropertyName = "IsUSGSFormat";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "F2";
            dataGridViewCellStyle8.NullValue = false;
            this.ColUSGS.DefaultCellStyle = dataGridViewCellStyle8;
            this.ColUSGS.HeaderText = "USGS Format";
            this.ColUSGS.MinimumWidth = 6;
            this.ColUSGS.Name = "ColUSGS";
            this.ColUSGS.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColUSGS.ToolTipText = "USGS or EVRALIX Format";
            this.ColUSGS.Width = 110;
            // 
            // ColAverage
            // 
            this.ColAverage.DataPropertyName = "IsAverage";
            this.ColAverage.HeaderText = "Average";
            this.ColAverage.Name = "ColAverage";
            this.ColAverage.Width = 90;
            // 
            // ColDate
            // 
            this.ColDate.DataPropertyName = "Info";
            this.ColDate.HeaderText = "Date";
            dataGridViewCellStyle7.Format = "yyyy-MM-dd HH:mm:ss";
            this.ColDate.DefaultCellStyle = dataGridViewCellStyle7;
            this.ColDate.MinimumWidth = 6;
            this.ColDate.Name = "ColDate";
            this.ColDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColDate.Width = 125;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle9;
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
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColFile.DefaultCellStyle = dataGridViewCellStyle10;
            this.ColFile.FillWeight = 240F;
            this.ColFile.HeaderText = "Data File";
            this.ColFile.MinimumWidth = 6;
            this.ColFile.Name = "ColFile";
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            this.ColUse.Width = 80;
            // 
            // frmCalibTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1154, 542);
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MinimizeBox = false;
            this.Name = "frmCalibTrack";
            this.Tag = "240419216";
            this.Text = "Model Calibration: Cruise Plot Comparisons";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibTrack_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCalibTrack_HelpRequested);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlLayout.ResumeLayout(false);
            this.pnlLayout.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private Panel panel2;
        private Label label6;
        private TextBox txtTimeTol;
        private Label lblnCalib;
        private TextBox txtCount;
        private ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.Button btnPlots;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private System.Windows.Forms.CheckBox chkReLoad;
        private System.Windows.Forms.Button btnVPPlot;
        private System.Windows.Forms.Button btnCruiseStationBrowse;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCruiseStation;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private EVRALIX.Controls.GridViewCheckBoxColumn gridViewCheckBoxColumn1;
        private System.Windows.Forms.ToolStripButton btnInfo;


        private CheckBox chkUseLayout;
        private Label lbllayoutProfile;
        private Label lbllayoutLine;
        private Button btnBrowseP;
        private Button btnBrowse;

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel pnlLayout;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtCRPLayout;
        private System.Windows.Forms.TextBox txtCRLayout;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtDataLabel;
        private System.Windows.Forms.TextBox txtModelLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUSGS;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColAverage;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPar;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColUse;
    }
}
