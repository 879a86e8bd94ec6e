namespace EVRALIX.EE
{
    partial class frmIC_SedBed
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIC_SedBed));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtMinSurfThickness = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMaxThickness = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnApply_DSM = new System.Windows.Forms.Button();
            this.btnInterpOpt = new System.Windows.Forms.Button();
            this.btnLabel = new System.Windows.Forms.Button();
            this.chkOverridePor = new System.Windows.Forms.CheckBox();
            this.txtMinThickness = new System.Windows.Forms.TextBox();
            this.label61 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.txtConstantPorosity = new System.Windows.Forms.TextBox();
            this.txtNumberOfInitialLayer = new System.Windows.Forms.TextBox();
            this.label57 = new System.Windows.Forms.Label();
            this.gridSizes = new System.Windows.Forms.DataGridView();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtDSM = new System.Windows.Forms.TextBox();
            this.btnCreateUniform = new System.Windows.Forms.Button();
            this.optSedInit1 = new System.Windows.Forms.RadioButton();
            this.optSedInit0 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslDescription = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.errSed = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grbPolygon = new System.Windows.Forms.GroupBox();
            this.btnRemoveFile = new System.Windows.Forms.Button();
            this.btnAddFile = new System.Windows.Forms.Button();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.grbCellOpts = new System.Windows.Forms.GroupBox();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.rdbMesh = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSizes)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).BeginInit();
            this.grbPolygon.SuspendLayout();
            this.grbCellOpts.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(709, 3);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(598, 3);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 26;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtMinSurfThickness);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtMaxThickness);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.btnApply_DSM);
            this.groupBox1.Controls.Add(this.btnInterpOpt);
            this.groupBox1.Controls.Add(this.btnLabel);
            this.groupBox1.Controls.Add(this.chkOverridePor);
            this.groupBox1.Controls.Add(this.txtMinThickness);
            this.groupBox1.Controls.Add(this.label61);
            this.groupBox1.Controls.Add(this.label59);
            this.groupBox1.Controls.Add(this.txtConstantPorosity);
            this.groupBox1.Controls.Add(this.txtNumberOfInitialLayer);
            this.groupBox1.Controls.Add(this.label57);
            this.groupBox1.Controls.Add(this.gridSizes);
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.txtDSM);
            this.groupBox1.Controls.Add(this.btnCreateUniform);
            this.groupBox1.Controls.Add(this.optSedInit1);
            this.groupBox1.Controls.Add(this.optSedInit0);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 182);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(793, 220);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Initialization of Sediment Beds";
            // 
            // txtMinSurfThickness
            // 
            this.txtMinSurfThickness.Location = new System.Drawing.Point(720, 91);
            this.txtMinSurfThickness.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinSurfThickness.Name = "txtMinSurfThickness";
            this.txtMinSurfThickness.Size = new System.Drawing.Size(65, 23);
            this.txtMinSurfThickness.TabIndex = 11;
            this.txtMinSurfThickness.Text = ".25";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(391, 91);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(326, 23);
            this.label2.TabIndex = 10;
            this.label2.Text = "Minimum Surface Sediment Layer Thickness (m):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxThickness
            // 
            this.txtMaxThickness.Location = new System.Drawing.Point(720, 149);
            this.txtMaxThickness.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxThickness.Name = "txtMaxThickness";
            this.txtMaxThickness.Size = new System.Drawing.Size(65, 23);
            this.txtMaxThickness.TabIndex = 18;
            this.txtMaxThickness.Text = "1";
            this.txtMaxThickness.Visible = false;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(489, 149);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(227, 23);
            this.label10.TabIndex = 17;
            this.label10.Text = "Maximum Layer Thickness (m):";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label10.Visible = false;
            // 
            // btnApply_DSM
            // 
            this.btnApply_DSM.Location = new System.Drawing.Point(650, 182);
            this.btnApply_DSM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnApply_DSM.Name = "btnApply_DSM";
            this.btnApply_DSM.Size = new System.Drawing.Size(135, 27);
            this.btnApply_DSM.TabIndex = 32;
            this.btnApply_DSM.Text = "Apply";
            this.btnApply_DSM.UseVisualStyleBackColor = true;
            this.btnApply_DSM.Click += new System.EventHandler(this.cmdApply_DSM_Click);
            // 
            // btnInterpOpt
            // 
            this.btnInterpOpt.Location = new System.Drawing.Point(306, 182);
            this.btnInterpOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInterpOpt.Name = "btnInterpOpt";
            this.btnInterpOpt.Size = new System.Drawing.Size(135, 27);
            this.btnInterpOpt.TabIndex = 29;
            this.btnInterpOpt.Text = "Interpolation Options";
            this.btnInterpOpt.UseVisualStyleBackColor = true;
            this.btnInterpOpt.Click += new System.EventHandler(this.cmdInterpOpt_Click);
            // 
            // btnLabel
            // 
            this.btnLabel.Location = new System.Drawing.Point(162, 182);
            this.btnLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLabel.Name = "btnLabel";
            this.btnLabel.Size = new System.Drawing.Size(135, 27);
            this.btnLabel.TabIndex = 19;
            this.btnLabel.Text = "Create Labels";
            this.btnLabel.UseVisualStyleBackColor = true;
            this.btnLabel.Click += new System.EventHandler(this.cmdLabel_Click);
            // 
            // chkOverridePor
            // 
            this.chkOverridePor.AutoSize = true;
            this.chkOverridePor.Location = new System.Drawing.Point(233, 147);
            this.chkOverridePor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkOverridePor.Name = "chkOverridePor";
            this.chkOverridePor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkOverridePor.Size = new System.Drawing.Size(142, 19);
            this.chkOverridePor.TabIndex = 16;
            this.chkOverridePor.Text = "Use Constant Porosity";
            this.chkOverridePor.UseVisualStyleBackColor = true;
            this.chkOverridePor.CheckedChanged += new System.EventHandler(this.chkOverridePor_CheckedChanged);
            // 
            // txtMinThickness
            // 
            this.txtMinThickness.Location = new System.Drawing.Point(720, 119);
            this.txtMinThickness.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinThickness.Name = "txtMinThickness";
            this.txtMinThickness.Size = new System.Drawing.Size(65, 23);
            this.txtMinThickness.TabIndex = 15;
            this.txtMinThickness.Text = ".5";
            // 
            // label61
            // 
            this.label61.Location = new System.Drawing.Point(166, 115);
            this.label61.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(173, 23);
            this.label61.TabIndex = 12;
            this.label61.Text = "Constant Porosity:";
            this.label61.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label59
            // 
            this.label59.Location = new System.Drawing.Point(426, 119);
            this.label59.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(290, 23);
            this.label59.TabIndex = 14;
            this.label59.Text = "Minimum Subsurface Layer Thickness (m):";
            this.label59.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtConstantPorosity
            // 
            this.txtConstantPorosity.Location = new System.Drawing.Point(341, 115);
            this.txtConstantPorosity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtConstantPorosity.Name = "txtConstantPorosity";
            this.txtConstantPorosity.Size = new System.Drawing.Size(42, 23);
            this.txtConstantPorosity.TabIndex = 13;
            this.txtConstantPorosity.Text = "0.4";
            // 
            // txtNumberOfInitialLayer
            // 
            this.txtNumberOfInitialLayer.Location = new System.Drawing.Point(341, 88);
            this.txtNumberOfInitialLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNumberOfInitialLayer.Name = "txtNumberOfInitialLayer";
            this.txtNumberOfInitialLayer.Size = new System.Drawing.Size(42, 23);
            this.txtNumberOfInitialLayer.TabIndex = 9;
            this.txtNumberOfInitialLayer.Text = "1";
            this.txtNumberOfInitialLayer.TextChanged += new System.EventHandler(this.txtNumberOfInitialLayer_TextChanged);
            // 
            // label57
            // 
            this.label57.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label57.Location = new System.Drawing.Point(158, 88);
            this.label57.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(181, 23);
            this.label57.TabIndex = 8;
            this.label57.Text = "Number of Initial Layers:";
            this.label57.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gridSizes
            // 
            this.gridSizes.AllowUserToAddRows = false;
            this.gridSizes.AllowUserToDeleteRows = false;
            this.gridSizes.AllowUserToResizeRows = false;
            this.gridSizes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.gridSizes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSizes.Location = new System.Drawing.Point(19, 87);
            this.gridSizes.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.gridSizes.Name = "gridSizes";
            this.gridSizes.RowHeadersVisible = false;
            this.gridSizes.RowHeadersWidth = 51;
            this.gridSizes.Size = new System.Drawing.Size(133, 122);
            this.gridSizes.TabIndex = 7;
            this.gridSizes.CellStateChanged += new System.Windows.Forms.DataGridViewCellStateChangedEventHandler(this.gridSizes_CellStateChanged);
            this.gridSizes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridSizes_KeyDown);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(721, 53);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(64, 27);
            this.btnBrowse.TabIndex = 6;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtDSM
            // 
            this.txtDSM.Location = new System.Drawing.Point(52, 55);
            this.txtDSM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDSM.Name = "txtDSM";
            this.txtDSM.Size = new System.Drawing.Size(661, 23);
            this.txtDSM.TabIndex = 5;
            // 
            // btnCreateUniform
            // 
            this.btnCreateUniform.Location = new System.Drawing.Point(628, 24);
            this.btnCreateUniform.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCreateUniform.Name = "btnCreateUniform";
            this.btnCreateUniform.Size = new System.Drawing.Size(158, 24);
            this.btnCreateUniform.TabIndex = 3;
            this.btnCreateUniform.Text = "Create Uniform Bed";
            this.btnCreateUniform.UseVisualStyleBackColor = true;
            this.btnCreateUniform.Click += new System.EventHandler(this.cmdCreateUniform_Click);
            // 
            // optSedInit1
            // 
            this.optSedInit1.AutoSize = true;
            this.optSedInit1.Location = new System.Drawing.Point(240, 23);
            this.optSedInit1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optSedInit1.Name = "optSedInit1";
            this.optSedInit1.Size = new System.Drawing.Size(206, 19);
            this.optSedInit1.TabIndex = 2;
            this.optSedInit1.TabStop = true;
            this.optSedInit1.Text = "Use Sediment Cores with Grainsize";
            this.optSedInit1.UseVisualStyleBackColor = true;
            this.optSedInit1.CheckedChanged += new System.EventHandler(this.optSedInit1_CheckedChanged);
            // 
            // optSedInit0
            // 
            this.optSedInit0.AutoSize = true;
            this.optSedInit0.Location = new System.Drawing.Point(19, 23);
            this.optSedInit0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.optSedInit0.Name = "optSedInit0";
            this.optSedInit0.Size = new System.Drawing.Size(119, 19);
            this.optSedInit0.TabIndex = 1;
            this.optSedInit0.TabStop = true;
            this.optSedInit0.Text = "Use Polygon DSM";
            this.optSedInit0.UseVisualStyleBackColor = true;
            this.optSedInit0.CheckedChanged += new System.EventHandler(this.optSedInit0_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 59);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "File:";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslStatusLabel,
            this.tsslStatus,
            this.tsslDescription,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 0);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(812, 26);
            this.statusStrip1.TabIndex = 99;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslStatusLabel
            // 
            this.tsslStatusLabel.Name = "tsslStatusLabel";
            this.tsslStatusLabel.Size = new System.Drawing.Size(0, 21);
            // 
            // tsslStatus
            // 
            this.tsslStatus.Name = "tsslStatus";
            this.tsslStatus.Size = new System.Drawing.Size(0, 21);
            // 
            // tsslDescription
            // 
            this.tsslDescription.Name = "tsslDescription";
            this.tsslDescription.Size = new System.Drawing.Size(795, 21);
            this.tsslDescription.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 20);
            this.toolStripProgressBar1.Visible = false;
            // 
            // errSed
            // 
            this.errSed.ContainerControl = this;
            // 
            // grbPolygon
            // 
            this.grbPolygon.Controls.Add(this.btnRemoveFile);
            this.grbPolygon.Controls.Add(this.btnAddFile);
            this.grbPolygon.Controls.Add(this.lstLine);
            this.grbPolygon.Enabled = false;
            this.grbPolygon.Location = new System.Drawing.Point(285, 15);
            this.grbPolygon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbPolygon.Name = "grbPolygon";
            this.grbPolygon.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbPolygon.Size = new System.Drawing.Size(462, 140);
            this.grbPolygon.TabIndex = 3;
            this.grbPolygon.TabStop = false;
            this.grbPolygon.Text = "Polygon files";
            // 
            // btnRemoveFile
            // 
            this.btnRemoveFile.Location = new System.Drawing.Point(355, 22);
            this.btnRemoveFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnRemoveFile.Name = "btnRemoveFile";
            this.btnRemoveFile.Size = new System.Drawing.Size(88, 27);
            this.btnRemoveFile.TabIndex = 9;
            this.btnRemoveFile.Text = "Remove File";
            this.btnRemoveFile.UseVisualStyleBackColor = true;
            this.btnRemoveFile.Click += new System.EventHandler(this.btnRemoveFile_Click);
            // 
            // btnAddFile
            // 
            this.btnAddFile.Location = new System.Drawing.Point(245, 22);
            this.btnAddFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddFile.Name = "btnAddFile";
            this.btnAddFile.Size = new System.Drawing.Size(88, 27);
            this.btnAddFile.TabIndex = 8;
            this.btnAddFile.Text = "Add File";
            this.btnAddFile.UseVisualStyleBackColor = true;
            this.btnAddFile.Click += new System.EventHandler(this.btnAddFile_Click);
            // 
            // lstLine
            // 
            this.lstLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lstLine.FormattingEnabled = true;
            this.lstLine.ItemHeight = 15;
            this.lstLine.Location = new System.Drawing.Point(1, 62);
            this.lstLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstLine.Name = "lstLine";
            this.lstLine.Size = new System.Drawing.Size(461, 64);
            this.lstLine.TabIndex = 7;
            // 
            // grbCellOpts
            // 
            this.grbCellOpts.Controls.Add(this.grbPolygon);
            this.grbCellOpts.Controls.Add(this.rdbRegions);
            this.grbCellOpts.Controls.Add(this.rdbMesh);
            this.grbCellOpts.Location = new System.Drawing.Point(12, 14);
            this.grbCellOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbCellOpts.Name = "grbCellOpts";
            this.grbCellOpts.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grbCellOpts.Size = new System.Drawing.Size(793, 162);
            this.grbCellOpts.TabIndex = 1;
            this.grbCellOpts.TabStop = false;
            this.grbCellOpts.Text = "Grid Cells Options";
            // 
            // rdbRegions
            // 
            this.rdbRegions.Location = new System.Drawing.Point(12, 48);
            this.rdbRegions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Size = new System.Drawing.Size(266, 23);
            this.rdbRegions.TabIndex = 2;
            this.rdbRegions.Tag = "1";
            this.rdbRegions.Text = "Only grid cells inside polygons";
            this.rdbRegions.UseVisualStyleBackColor = true;
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbRegions_CheckedChanged);
            // 
            // rdbMesh
            // 
            this.rdbMesh.Checked = true;
            this.rdbMesh.Location = new System.Drawing.Point(12, 22);
            this.rdbMesh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMesh.Name = "rdbMesh";
            this.rdbMesh.Size = new System.Drawing.Size(93, 23);
            this.rdbMesh.TabIndex = 1;
            this.rdbMesh.TabStop = true;
            this.rdbMesh.Tag = "0";
            this.rdbMesh.Text = "All grid cells";
            this.rdbMesh.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.statusStrip1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 452);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(812, 26);
            this.panel2.TabIndex = 100;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnCancel);
            this.panel3.Controls.Add(this.btnOK);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 411);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(812, 41);
            this.panel3.TabIndex = 101;
            // 
            // frmIC_SedBed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 478);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.grbCellOpts);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIC_SedBed";
            this.Tag = "240288056";
            this.Text = "Initialization of Sediment Beds";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmIC_SedBed_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmIC_SedBed_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSizes)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errSed)).EndInit();
            this.grbPolygon.ResumeLayout(false);
            this.grbCellOpts.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtMaxThickness;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnApply_DSM;
        private System.Windows.Forms.Button btnInterpOpt;
        private System.Windows.Forms.Button btnLabel;
        private System.Windows.Forms.CheckBox chkOverridePor;
        private System.Windows.Forms.TextBox txtMinThickness;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.TextBox txtConstantPorosity;
        private System.Windows.Forms.TextBox txtNumberOfInitialLayer;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.DataGridView gridSizes;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtDSM;
        private System.Windows.Forms.Button btnCreateUniform;
        private System.Windows.Forms.RadioButton optSedInit1;
        private System.Windows.Forms.RadioButton optSedInit0;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel tsslStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsslDescription;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ErrorProvider errSed;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox grbCellOpts;
        private System.Windows.Forms.GroupBox grbPolygon;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.TextBox txtMinSurfThickness;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Button btnRemoveFile;
        private System.Windows.Forms.Button btnAddFile;
    }
}
