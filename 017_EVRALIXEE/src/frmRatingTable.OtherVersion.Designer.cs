namespace EVRALIX.EE
{
    partial class frmRatingTable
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRatingTable));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSeriesCount = new System.Windows.Forms.TextBox();
            this.nudSeriesIndex = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdUSOnly = new System.Windows.Forms.RadioButton();
            this.rdUSDS = new System.Windows.Forms.RadioButton();
            this.txtSeriesName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnRemoveSeries = new System.Windows.Forms.Button();
            this.btnAddSeries = new System.Windows.Forms.Button();
            this.cbxDataSeries = new System.Windows.Forms.ComboBox();
            this.chkAllLayer = new System.Windows.Forms.CheckBox();
            this.spnLayers = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnMult = new System.Windows.Forms.ToolStripButton();
            this.btnSubtract = new System.Windows.Forms.ToolStripButton();
            this.btnDiv = new System.Windows.Forms.ToolStripButton();
            this.btnAssign = new System.Windows.Forms.ToolStripButton();
            this.txbValue = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPlot = new System.Windows.Forms.ToolStripButton();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tbxHeader = new System.Windows.Forms.TextBox();
            this.tabColumns = new System.Windows.Forms.TabPage();
            this.dgvColumns = new System.Windows.Forms.DataGridView();
            this.tabData = new System.Windows.Forms.TabPage();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.tabControlRatingTable = new System.Windows.Forms.TabControl();
            this.tabParameters = new System.Windows.Forms.TabPage();
            this.dgvParam = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeriesIndex)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLayers)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
            this.tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.tabControlRatingTable.SuspendLayout();
            this.tabParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.txtSeriesCount);
            this.panel1.Controls.Add(this.nudSeriesIndex);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.txtSeriesName);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.btnRemoveSeries);
            this.panel1.Controls.Add(this.btnAddSeries);
            this.panel1.Controls.Add(this.cbxDataSeries);
            this.panel1.Controls.Add(this.chkAllLayer);
            this.panel1.Controls.Add(this.spnLayers);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(824, 131);
            this.panel1.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(472, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 23);
            this.label4.TabIndex = 3;
            this.label4.Text = "/ #";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSeriesCount
            // 
            this.txtSeriesCount.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtSeriesCount.Location = new System.Drawing.Point(535, 11);
            this.txtSeriesCount.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSeriesCount.Name = "txtSeriesCount";
            this.txtSeriesCount.Size = new System.Drawing.Size(66, 20);
            this.txtSeriesCount.TabIndex = 3;
            this.txtSeriesCount.Text = "0";
            this.txtSeriesCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSeriesCount_KeyDown);
            // 
            // nudSeriesIndex
            // 
            this.nudSeriesIndex.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.nudSeriesIndex.Location = new System.Drawing.Point(410, 11);
            this.nudSeriesIndex.Margin = new System.Windows.Forms.Padding(1);
            this.nudSeriesIndex.Name = "nudSeriesIndex";
            this.nudSeriesIndex.Size = new System.Drawing.Size(58, 20);
            this.nudSeriesIndex.TabIndex = 2;
            this.nudSeriesIndex.ValueChanged += new System.EventHandler(this.nudSeriesIndex_ValueChanged);
            this.nudSeriesIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudSeriesIndex_KeyDown);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdUSOnly);
            this.groupBox1.Controls.Add(this.rdUSDS);
            this.groupBox1.Location = new System.Drawing.Point(428, 34);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(198, 32);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // rdUSOnly
            // 
            this.rdUSOnly.AutoSize = true;
            this.rdUSOnly.Checked = true;
            this.rdUSOnly.Location = new System.Drawing.Point(7, 9);
            this.rdUSOnly.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdUSOnly.Name = "rdUSOnly";
            this.rdUSOnly.Size = new System.Drawing.Size(67, 19);
            this.rdUSOnly.TabIndex = 5;
            this.rdUSOnly.TabStop = true;
            this.rdUSOnly.Text = "US Only";
            this.rdUSOnly.UseVisualStyleBackColor = true;
            this.rdUSOnly.CheckedChanged += new System.EventHandler(this.rdUSOnly_CheckedChanged);
            // 
            // rdUSDS
            // 
            this.rdUSDS.AutoSize = true;
            this.rdUSDS.Location = new System.Drawing.Point(100, 9);
            this.rdUSDS.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdUSDS.Name = "rdUSDS";
            this.rdUSDS.Size = new System.Drawing.Size(79, 19);
            this.rdUSDS.TabIndex = 6;
            this.rdUSDS.Text = "US and DS";
            this.rdUSDS.UseVisualStyleBackColor = true;
            this.rdUSDS.CheckedChanged += new System.EventHandler(this.rdUSDS_CheckedChanged);
            // 
            // txtSeriesName
            // 
            this.txtSeriesName.Location = new System.Drawing.Point(101, 42);
            this.txtSeriesName.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtSeriesName.Name = "txtSeriesName";
            this.txtSeriesName.Size = new System.Drawing.Size(305, 23);
            this.txtSeriesName.TabIndex = 4;
            this.txtSeriesName.TextChanged += new System.EventHandler(this.txtSeriesName_TextChanged);
            this.txtSeriesName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSeriesName_KeyDown);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(93, 23);
            this.label3.TabIndex = 7;
            this.label3.Text = "Series Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRemoveSeries
            // 
            this.btnRemoveSeries.Location = new System.Drawing.Point(428, 71);
            this.btnRemoveSeries.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnRemoveSeries.Name = "btnRemoveSeries";
            this.btnRemoveSeries.Size = new System.Drawing.Size(87, 26);
            this.btnRemoveSeries.TabIndex = 10;
            this.btnRemoveSeries.Text = "Delete";
            this.btnRemoveSeries.UseVisualStyleBackColor = true;
            this.btnRemoveSeries.Click += new System.EventHandler(this.btnRemoveSeries_Click);
            // 
            // btnAddSeries
            // 
            this.btnAddSeries.Location = new System.Drawing.Point(319, 71);
            this.btnAddSeries.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnAddSeries.Name = "btnAddSeries";
            this.btnAddSeries.Size = new System.Drawing.Size(87, 26);
            this.btnAddSeries.TabIndex = 9;
            this.btnAddSeries.Text = "Add New";
            this.btnAddSeries.UseVisualStyleBackColor = true;
            this.btnAddSeries.Click += new System.EventHandler(this.btnAddSeries_Click);
            // 
            // cbxDataSeries
            // 
            this.cbxDataSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataSeries.FormattingEnabled = true;
            this.cbxDataSeries.Location = new System.Drawing.Point(101, 10);
            this.cbxDataSeries.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxDataSeries.Name = "cbxDataSeries";
            this.cbxDataSeries.Size = new System.Drawing.Size(305, 23);
            this.cbxDataSeries.TabIndex = 1;
            this.cbxDataSeries.SelectedIndexChanged += new System.EventHandler(this.cbxDataSeries_SelectedIndexChanged);
            // 
            // chkAllLayer
            // 
            this.chkAllLayer.AutoSize = true;
            this.chkAllLayer.Checked = true;
            this.chkAllLayer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAllLayer.Location = new System.Drawing.Point(180, 76);
            this.chkAllLayer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkAllLayer.Name = "chkAllLayer";
            this.chkAllLayer.Size = new System.Drawing.Size(71, 19);
            this.chkAllLayer.TabIndex = 8;
            this.chkAllLayer.Text = "All Layer";
            this.chkAllLayer.UseVisualStyleBackColor = true;
            this.chkAllLayer.CheckedChanged += new System.EventHandler(this.chkAllLayer_CheckedChanged);
            // 
            // spnLayers
            // 
            this.spnLayers.Enabled = false;
            this.spnLayers.Location = new System.Drawing.Point(101, 74);
            this.spnLayers.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.spnLayers.Name = "spnLayers";
            this.spnLayers.Size = new System.Drawing.Size(58, 23);
            this.spnLayers.TabIndex = 7;
            this.spnLayers.ValueChanged += new System.EventHandler(this.spnLayers_ValueChanged);
            this.spnLayers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.spnLayers_KeyDown);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(25, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 23);
            this.label2.TabIndex = 12;
            this.label2.Text = "Layer:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.btnAdd,
            this.btnMult,
            this.btnSubtract,
            this.btnDiv,
            this.btnAssign,
            this.txbValue,
            this.toolStripSeparator2,
            this.btnPlot,
            this.btnImport,
            this.btnExport});
            this.toolStrip1.Location = new System.Drawing.Point(0, 104);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(824, 27);
            this.toolStrip1.TabIndex = 17;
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
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdd.Image = Properties.Resources._51;
            this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(24, 24);
            this.btnAdd.Tag = "2";
            this.btnAdd.Text = "Add selected column with a number";
            this.btnAdd.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnMult
            // 
            this.btnMult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMult.Image = Properties.Resources._54;
            this.btnMult.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMult.Name = "btnMult";
            this.btnMult.Size = new System.Drawing.Size(24, 24);
            this.btnMult.Tag = "4";
            this.btnMult.Text = "Multiply selected column with a number";
            this.btnMult.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnSubtract
            // 
            this.btnSubtract.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSubtract.Image = Properties.Resources._50;
            this.btnSubtract.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(24, 24);
            this.btnSubtract.Tag = "3";
            this.btnSubtract.Text = "Subtract selected column with a number";
            this.btnSubtract.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnDiv
            // 
            this.btnDiv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDiv.Image = Properties.Resources._53;
            this.btnDiv.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDiv.Name = "btnDiv";
            this.btnDiv.Size = new System.Drawing.Size(24, 24);
            this.btnDiv.Tag = "5";
            this.btnDiv.Text = "Divide selected column by a number";
            this.btnDiv.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnAssign
            // 
            this.btnAssign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAssign.Image = Properties.Resources._52;
            this.btnAssign.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(24, 24);
            this.btnAssign.Tag = "1";
            this.btnAssign.Text = "Assign value to selected column";
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // txbValue
            // 
            this.txbValue.Name = "txbValue";
            this.txbValue.Size = new System.Drawing.Size(116, 27);
            this.txbValue.Text = "0.00";
            this.txbValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txbValue_KeyDown);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // btnPlot
            // 
            this.btnPlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPlot.Image = ((System.Drawing.Image)(resources.GetObject("btnPlot.Image")));
            this.btnPlot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPlot.Name = "btnPlot";
            this.btnPlot.Size = new System.Drawing.Size(24, 24);
            this.btnPlot.Text = "View time series plot";
            this.btnPlot.Click += new System.EventHandler(this.btnPlot_ButtonClick);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.Image = Properties.Resources._324;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Visible = false;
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
            this.btnExport.Visible = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(632, 7);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 26);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(726, 7);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 26);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Series:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.tbxHeader);
            this.tabGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabGeneral.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabGeneral.Size = new System.Drawing.Size(808, 470);
            this.tabGeneral.TabIndex = 2;
            this.tabGeneral.Text = "File Header";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // tbxHeader
            // 
            this.tbxHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxHeader.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.tbxHeader.Location = new System.Drawing.Point(3, 4);
            this.tbxHeader.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbxHeader.Multiline = true;
            this.tbxHeader.Name = "tbxHeader";
            this.tbxHeader.Size = new System.Drawing.Size(802, 462);
            this.tbxHeader.TabIndex = 0;
            this.tbxHeader.WordWrap = false;
            // 
            // tabColumns
            // 
            this.tabColumns.Controls.Add(this.dgvColumns);
            this.tabColumns.Location = new System.Drawing.Point(4, 24);
            this.tabColumns.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabColumns.Name = "tabColumns";
            this.tabColumns.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabColumns.Size = new System.Drawing.Size(808, 470);
            this.tabColumns.TabIndex = 3;
            this.tabColumns.Text = "Columns";
            this.tabColumns.UseVisualStyleBackColor = true;
            // 
            // dgvColumns
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvColumns.ColumnHeadersHeight = 34;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvColumns.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvColumns.Location = new System.Drawing.Point(3, 4);
            this.dgvColumns.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvColumns.Name = "dgvColumns";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvColumns.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvColumns.RowHeadersWidth = 72;
            this.dgvColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvColumns.Size = new System.Drawing.Size(802, 462);
            this.dgvColumns.TabIndex = 1;
            this.dgvColumns.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvColumns_CellEndEdit);
            this.dgvColumns.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvColumns_CellValueChanged);
            this.dgvColumns.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvColumns_RowPostPaint);
            this.dgvColumns.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvColumns_KeyDown);
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.dgvData);
            this.tabData.Location = new System.Drawing.Point(4, 24);
            this.tabData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabData.Name = "tabData";
            this.tabData.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabData.Size = new System.Drawing.Size(816, 478);
            this.tabData.TabIndex = 0;
            this.tabData.Text = "Data Series";
            this.tabData.UseVisualStyleBackColor = true;
            // 
            // dgvData
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvData.ColumnHeadersHeight = 34;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(3, 4);
            this.dgvData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvData.Name = "dgvData";
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(810, 470);
            this.dgvData.TabIndex = 0;
            this.dgvData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellEndEdit);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.SelectionChanged += new System.EventHandler(this.dgvData_SelectionChanged);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            this.dgvData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgvData_MouseClick);
            // 
            // tabControlRatingTable
            // 
            this.tabControlRatingTable.Controls.Add(this.tabData);
            this.tabControlRatingTable.Controls.Add(this.tabColumns);
            this.tabControlRatingTable.Controls.Add(this.tabGeneral);
            this.tabControlRatingTable.Controls.Add(this.tabParameters);
            this.tabControlRatingTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlRatingTable.Location = new System.Drawing.Point(0, 131);
            this.tabControlRatingTable.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControlRatingTable.Name = "tabControlRatingTable";
            this.tabControlRatingTable.SelectedIndex = 0;
            this.tabControlRatingTable.Size = new System.Drawing.Size(824, 506);
            this.tabControlRatingTable.TabIndex = 18;
            this.tabControlRatingTable.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabParameters
            // 
            this.tabParameters.Controls.Add(this.dgvParam);
            this.tabParameters.Location = new System.Drawing.Point(4, 24);
            this.tabParameters.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabParameters.Name = "tabParameters";
            this.tabParameters.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabParameters.Size = new System.Drawing.Size(816, 478);
            this.tabParameters.TabIndex = 4;
            this.tabParameters.Text = "Parameter";
            this.tabParameters.UseVisualStyleBackColor = true;
            // 
            // dgvParam
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvParam.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvParam.ColumnHeadersHeight = 34;
            this.dgvParam.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgvParam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvParam.Location = new System.Drawing.Point(3, 4);
            this.dgvParam.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dgvParam.Name = "dgvParam";
            this.dgvParam.RowHeadersWidth = 60;
            this.dgvParam.Size = new System.Drawing.Size(810, 470);
            this.dgvParam.TabIndex = 3;
            this.dgvParam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvParam_KeyDown);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Parameter";
            this.Column1.MinimumWidth = 6;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 270;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Value";
            this.Column2.MinimumWidth = 6;
            this.Column2.Name = "Column2";
            this.Column2.Width = 90;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Parameter";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 270;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 90;
            // 
            // frmRatingTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(824, 637);
            this.Controls.Add(this.tabControlRatingTable);
            this.Controls.Add(this.panel1);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MinimizeBox = false;
            this.Name = "frmRatingTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "240255383";
            this.Text = "Hydraulic Lookup Table";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmRatingTable_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmRatingTable_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmRatingTable_KeyDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeriesIndex)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLayers)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
            this.tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.tabControlRatingTable.ResumeLayout(false);
            this.tabParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnCopy;
        private System.Windows.Forms.ToolStripButton btnPaste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnSubtract;
        private System.Windows.Forms.ToolStripButton btnMult;
        private System.Windows.Forms.ToolStripButton btnDiv;
        private System.Windows.Forms.ToolStripTextBox txbValue;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripButton btnAssign;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TextBox tbxHeader;
        private System.Windows.Forms.TabPage tabColumns;
        private System.Windows.Forms.DataGridView dgvColumns;
        private System.Windows.Forms.TabPage tabData;
        private System.Windows.Forms.TabControl tabControlRatingTable;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdUSDS;
        private System.Windows.Forms.RadioButton rdUSOnly;
        private System.Windows.Forms.NumericUpDown spnLayers;
        private System.Windows.Forms.CheckBox chkAllLayer;
        private System.Windows.Forms.ComboBox cbxDataSeries;
        private System.Windows.Forms.TabPage tabParameters;
        private System.Windows.Forms.DataGridView dgvParam;
        private System.Windows.Forms.Button btnRemoveSeries;
        private System.Windows.Forms.Button btnAddSeries;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSeriesName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtSeriesCount;
        private System.Windows.Forms.NumericUpDown nudSeriesIndex;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.ToolStripButton btnPlot;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    }
}
