namespace EVRALIX.EE
{
    partial class frmEditLayerBasedData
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditLayerBasedData));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCopySeries = new System.Windows.Forms.Button();
            this.btnWeighting = new System.Windows.Forms.Button();
            this.chkViewAllLayer = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnRemoveSeries = new System.Windows.Forms.Button();
            this.btnAddSeries = new System.Windows.Forms.Button();
            this.txtSeriesName = new System.Windows.Forms.TextBox();
            this.txtSeriesCount = new System.Windows.Forms.TextBox();
            this.nudSeriesIndex = new System.Windows.Forms.NumericUpDown();
            this.cbxDataSeries = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripDropDownButton();
            this.insertBlankRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertMultipleRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.deleteSelectedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.txbValue = new System.Windows.Forms.ToolStripTextBox();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnSubtract = new System.Windows.Forms.ToolStripButton();
            this.btnMult = new System.Windows.Forms.ToolStripButton();
            this.btnDiv = new System.Windows.Forms.ToolStripButton();
            this.btnAssign = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPlot = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnCurrentView = new System.Windows.Forms.ToolStripMenuItem();
            this.btnViewOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSmooth = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteSeries = new System.Windows.Forms.ToolStripButton();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txtTotal = new System.Windows.Forms.ToolStripTextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabData = new System.Windows.Forms.TabPage();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.tabColumns = new System.Windows.Forms.TabPage();
            this.dgvColumns = new System.Windows.Forms.DataGridView();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tbxHeader = new System.Windows.Forms.TextBox();
            this.tabParameter = new System.Windows.Forms.TabPage();
            this.dgvParam = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeriesIndex)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.tabColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
            this.tabGeneral.SuspendLayout();
            this.tabParameter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCopySeries);
            this.panel1.Controls.Add(this.btnWeighting);
            this.panel1.Controls.Add(this.chkViewAllLayer);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.btnRemoveSeries);
            this.panel1.Controls.Add(this.btnAddSeries);
            this.panel1.Controls.Add(this.txtSeriesName);
            this.panel1.Controls.Add(this.txtSeriesCount);
            this.panel1.Controls.Add(this.nudSeriesIndex);
            this.panel1.Controls.Add(this.cbxDataSeries);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(912, 78);
            this.panel1.TabIndex = 0;
            // 
            // btnCopySeries
            // 
            this.btnCopySeries.Location = new System.Drawing.Point(581, 39);
            this.btnCopySeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnCopySeries.Name = "btnCopySeries";
            this.btnCopySeries.Size = new System.Drawing.Size(72, 27);
            this.btnCopySeries.TabIndex = 15;
            this.btnCopySeries.Text = "Copy";
            this.toolTip1.SetToolTip(this.btnCopySeries, "Copy current data series to add new series");
            this.btnCopySeries.UseVisualStyleBackColor = true;
            this.btnCopySeries.Click += new System.EventHandler(this.btnCopySeries_Click);
            // 
            // btnWeighting
            // 
            this.btnWeighting.Location = new System.Drawing.Point(318, 39);
            this.btnWeighting.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnWeighting.Name = "btnWeighting";
            this.btnWeighting.Size = new System.Drawing.Size(72, 27);
            this.btnWeighting.TabIndex = 14;
            this.btnWeighting.Text = "Reformat";
            this.toolTip1.SetToolTip(this.btnWeighting, "Update the series table below using weightings and formats from the \"Columns\" tab");
            this.btnWeighting.UseVisualStyleBackColor = true;
            this.btnWeighting.Click += new System.EventHandler(this.btnWeighting_Click);
            // 
            // chkViewAllLayer
            // 
            this.chkViewAllLayer.AutoSize = true;
            this.chkViewAllLayer.Checked = true;
            this.chkViewAllLayer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkViewAllLayer.Location = new System.Drawing.Point(409, 43);
            this.chkViewAllLayer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.chkViewAllLayer.Name = "chkViewAllLayer";
            this.chkViewAllLayer.Size = new System.Drawing.Size(104, 19);
            this.chkViewAllLayer.TabIndex = 11;
            this.chkViewAllLayer.Text = "View All Layers";
            this.chkViewAllLayer.UseVisualStyleBackColor = true;
            this.chkViewAllLayer.CheckedChanged += new System.EventHandler(this.chkViewAllLayer_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 40);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 23);
            this.label4.TabIndex = 7;
            this.label4.Text = "Series Name:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRemoveSeries
            // 
            this.btnRemoveSeries.Location = new System.Drawing.Point(668, 9);
            this.btnRemoveSeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnRemoveSeries.Name = "btnRemoveSeries";
            this.btnRemoveSeries.Size = new System.Drawing.Size(63, 27);
            this.btnRemoveSeries.TabIndex = 10;
            this.btnRemoveSeries.Text = "Delete";
            this.toolTip1.SetToolTip(this.btnRemoveSeries, "Delete Current Data Series");
            this.btnRemoveSeries.UseVisualStyleBackColor = true;
            this.btnRemoveSeries.Click += new System.EventHandler(this.btnRemoveSeries_Click);
            // 
            // btnAddSeries
            // 
            this.btnAddSeries.Location = new System.Drawing.Point(581, 9);
            this.btnAddSeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnAddSeries.Name = "btnAddSeries";
            this.btnAddSeries.Size = new System.Drawing.Size(72, 27);
            this.btnAddSeries.TabIndex = 9;
            this.btnAddSeries.Text = "Add New";
            this.toolTip1.SetToolTip(this.btnAddSeries, "Add New Data Series");
            this.btnAddSeries.UseVisualStyleBackColor = true;
            this.btnAddSeries.Click += new System.EventHandler(this.btnAddSeries_Click);
            // 
            // txtSeriesName
            // 
            this.txtSeriesName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtSeriesName.Location = new System.Drawing.Point(102, 41);
            this.txtSeriesName.Margin = new System.Windows.Forms.Padding(2);
            this.txtSeriesName.Name = "txtSeriesName";
            this.txtSeriesName.Size = new System.Drawing.Size(207, 23);
            this.txtSeriesName.TabIndex = 8;
            this.toolTip1.SetToolTip(this.txtSeriesName, "Enter to apply your change");
            this.txtSeriesName.TextChanged += new System.EventHandler(this.txtSeriesName_TextChanged);
            this.txtSeriesName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSeriesName_KeyDown);
            this.txtSeriesName.Leave += new System.EventHandler(this.txtSeriesName_Leave);
            // 
            // txtSeriesCount
            // 
            this.txtSeriesCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtSeriesCount.Location = new System.Drawing.Point(521, 11);
            this.txtSeriesCount.Margin = new System.Windows.Forms.Padding(2);
            this.txtSeriesCount.Name = "txtSeriesCount";
            this.txtSeriesCount.Size = new System.Drawing.Size(53, 23);
            this.txtSeriesCount.TabIndex = 5;
            this.toolTip1.SetToolTip(this.txtSeriesCount, "Displays the maximum number of defined series.  Edit to add/remove layers.");
            this.txtSeriesCount.TextChanged += new System.EventHandler(this.txtSeriesCount_TextChanged);
            this.txtSeriesCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNumberOfSeries_KeyDown);
            this.txtSeriesCount.Leave += new System.EventHandler(this.txtSeriesCount_Leave);
            // 
            // nudSeriesIndex
            // 
            this.nudSeriesIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.nudSeriesIndex.Location = new System.Drawing.Point(318, 11);
            this.nudSeriesIndex.Margin = new System.Windows.Forms.Padding(2);
            this.nudSeriesIndex.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudSeriesIndex.Name = "nudSeriesIndex";
            this.nudSeriesIndex.Size = new System.Drawing.Size(72, 23);
            this.nudSeriesIndex.TabIndex = 3;
            this.nudSeriesIndex.ValueChanged += new System.EventHandler(this.numericUpDownSeriesIndexSearch_ValueChanged);
            this.nudSeriesIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNumberOfSeries_KeyDown);
            // 
            // cbxDataSeries
            // 
            this.cbxDataSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataSeries.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxDataSeries.FormattingEnabled = true;
            this.cbxDataSeries.Location = new System.Drawing.Point(103, 11);
            this.cbxDataSeries.Margin = new System.Windows.Forms.Padding(2);
            this.cbxDataSeries.Name = "cbxDataSeries";
            this.cbxDataSeries.Size = new System.Drawing.Size(207, 23);
            this.cbxDataSeries.TabIndex = 2;
            this.cbxDataSeries.SelectedIndexChanged += new System.EventHandler(this.cbxDataSeries_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(796, 9);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(86, 27);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(796, 40);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(86, 25);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Series:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(395, 11);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(125, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "Number of Series:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.txbValue,
            this.btnAdd,
            this.btnSubtract,
            this.btnMult,
            this.btnDiv,
            this.btnAssign,
            this.toolStripSeparator2,
            this.btnPlot,
            this.btnSmooth,
            this.toolStripSeparator4,
            this.btnImport,
            this.btnExport,
            this.btnDeleteSeries});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(912, 27);
            this.toolStrip1.TabIndex = 1;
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
            this.btnInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertBlankRowToolStripMenuItem,
            this.insertRowToolStripMenuItem,
            this.insertMultipleRowsToolStripMenuItem});
            this.btnInsert.Image = Properties.Resources._322;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(33, 24);
            this.btnInsert.Text = "toolStripButton10";
            this.btnInsert.ToolTipText = "Insert Row";
            // 
            // insertBlankRowToolStripMenuItem
            // 
            this.insertBlankRowToolStripMenuItem.Image = Properties.Resources._105;
            this.insertBlankRowToolStripMenuItem.Name = "insertBlankRowToolStripMenuItem";
            this.insertBlankRowToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.insertBlankRowToolStripMenuItem.Text = "Insert Blank Row";
            this.insertBlankRowToolStripMenuItem.Click += new System.EventHandler(this.insertBlankRowToolStripMenuItem_Click);
            // 
            // insertRowToolStripMenuItem
            // 
            this.insertRowToolStripMenuItem.Image = Properties.Resources._106;
            this.insertRowToolStripMenuItem.Name = "insertRowToolStripMenuItem";
            this.insertRowToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.insertRowToolStripMenuItem.Text = "Insert Row";
            this.insertRowToolStripMenuItem.Click += new System.EventHandler(this.insertRowToolStripMenuItem_Click);
            // 
            // insertMultipleRowsToolStripMenuItem
            // 
            this.insertMultipleRowsToolStripMenuItem.Image = Properties.Resources._108;
            this.insertMultipleRowsToolStripMenuItem.Name = "insertMultipleRowsToolStripMenuItem";
            this.insertMultipleRowsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.insertMultipleRowsToolStripMenuItem.Text = "Insert Multiple Rows";
            this.insertMultipleRowsToolStripMenuItem.Click += new System.EventHandler(this.insertMultipleRowsToolStripMenuItem_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSelectedRowsToolStripMenuItem,
            this.deleteAllRowsToolStripMenuItem});
            this.toolStripButton1.Image = Properties.Resources._323;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(33, 24);
            this.toolStripButton1.Text = "toolStripButton11";
            this.toolStripButton1.ToolTipText = "Delete Data";
            // 
            // deleteSelectedRowsToolStripMenuItem
            // 
            this.deleteSelectedRowsToolStripMenuItem.Image = Properties.Resources._111;
            this.deleteSelectedRowsToolStripMenuItem.Name = "deleteSelectedRowsToolStripMenuItem";
            this.deleteSelectedRowsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.deleteSelectedRowsToolStripMenuItem.Text = "Delete Selected Rows";
            this.deleteSelectedRowsToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedRowsToolStripMenuItem_Click);
            // 
            // deleteAllRowsToolStripMenuItem
            // 
            this.deleteAllRowsToolStripMenuItem.Image = Properties.Resources._109;
            this.deleteAllRowsToolStripMenuItem.Name = "deleteAllRowsToolStripMenuItem";
            this.deleteAllRowsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.deleteAllRowsToolStripMenuItem.Text = "Delete All Rows";
            this.deleteAllRowsToolStripMenuItem.Click += new System.EventHandler(this.deleteAllRowsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // txbValue
            // 
            this.txbValue.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txbValue.Name = "txbValue";
            this.txbValue.Size = new System.Drawing.Size(116, 27);
            this.txbValue.Text = "0.00";
            this.txbValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txbValue_KeyDown);
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAdd.Image = Properties.Resources._51;
            this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(24, 24);
            this.btnAdd.Tag = "2";
            this.btnAdd.Text = "Add selected cells with a number";
            this.btnAdd.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnSubtract
            // 
            this.btnSubtract.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSubtract.Image = Properties.Resources._50;
            this.btnSubtract.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(24, 24);
            this.btnSubtract.Tag = "3";
            this.btnSubtract.Text = "Subtract selected cells with a number";
            this.btnSubtract.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnMult
            // 
            this.btnMult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMult.Image = Properties.Resources._54;
            this.btnMult.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMult.Name = "btnMult";
            this.btnMult.Size = new System.Drawing.Size(24, 24);
            this.btnMult.Tag = "4";
            this.btnMult.Text = "Multiply selected cells with a number";
            this.btnMult.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnDiv
            // 
            this.btnDiv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDiv.Image = Properties.Resources._53;
            this.btnDiv.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDiv.Name = "btnDiv";
            this.btnDiv.Size = new System.Drawing.Size(24, 24);
            this.btnDiv.Tag = "5";
            this.btnDiv.Text = "Divide selected cells by a number";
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
            this.btnAssign.Text = "Assign value to the selected cells";
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // btnPlot
            // 
            this.btnPlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPlot.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCurrentView,
            this.btnViewOptions});
            this.btnPlot.Image = ((System.Drawing.Image)(resources.GetObject("btnPlot.Image")));
            this.btnPlot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPlot.Name = "btnPlot";
            this.btnPlot.Size = new System.Drawing.Size(33, 24);
            this.btnPlot.Text = "View time series plot";
            // 
            // btnCurrentView
            // 
            this.btnCurrentView.Image = ((System.Drawing.Image)(resources.GetObject("btnCurrentView.Image")));
            this.btnCurrentView.Name = "btnCurrentView";
            this.btnCurrentView.Size = new System.Drawing.Size(144, 22);
            this.btnCurrentView.Text = "View Series";
            this.btnCurrentView.Click += new System.EventHandler(this.btnCurrentView_Click);
            // 
            // btnViewOptions
            // 
            this.btnViewOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnViewOptions.Image")));
            this.btnViewOptions.Name = "btnViewOptions";
            this.btnViewOptions.Size = new System.Drawing.Size(144, 22);
            this.btnViewOptions.Text = "View Options";
            this.btnViewOptions.Click += new System.EventHandler(this.btnViewOptions_Click);
            // 
            // btnSmooth
            // 
            this.btnSmooth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSmooth.Image = ((System.Drawing.Image)(resources.GetObject("btnSmooth.Image")));
            this.btnSmooth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSmooth.Name = "btnSmooth";
            this.btnSmooth.Size = new System.Drawing.Size(24, 24);
            this.btnSmooth.Text = "Smooths the current data series";
            this.btnSmooth.Visible = false;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.Image = Properties.Resources._324;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new System.EventHandler(this.tsmiImportSeries_Click);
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
            // btnDeleteSeries
            // 
            this.btnDeleteSeries.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDeleteSeries.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteSeries.Image")));
            this.btnDeleteSeries.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteSeries.Name = "btnDeleteSeries";
            this.btnDeleteSeries.Size = new System.Drawing.Size(24, 24);
            this.btnDeleteSeries.Text = "Delete current series";
            this.btnDeleteSeries.Visible = false;
            this.btnDeleteSeries.Click += new System.EventHandler(this.btnDeleteSeries_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.txtTotal});
            this.toolStrip2.Location = new System.Drawing.Point(0, 472);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.toolStrip2.Size = new System.Drawing.Size(912, 25);
            this.toolStrip2.TabIndex = 5;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(67, 22);
            this.toolStripLabel1.Text = "# of Points:";
            // 
            // txtTotal
            // 
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.ReadOnly = true;
            this.txtTotal.Size = new System.Drawing.Size(116, 25);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabData);
            this.tabControl1.Controls.Add(this.tabColumns);
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabParameter);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 27);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(912, 367);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.dgvData);
            this.tabData.Location = new System.Drawing.Point(4, 24);
            this.tabData.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabData.Name = "tabData";
            this.tabData.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabData.Size = new System.Drawing.Size(904, 339);
            this.tabData.TabIndex = 0;
            this.tabData.Text = "Data Series";
            this.tabData.UseVisualStyleBackColor = true;
            // 
            // dgvData
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvData.ColumnHeadersHeight = 29;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(2, 3);
            this.dgvData.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(900, 333);
            this.dgvData.TabIndex = 4;
            this.dgvData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellEndEdit);
            this.dgvData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvData_DataError);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.SelectionChanged += new System.EventHandler(this.dgvData_SelectionChanged);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            this.dgvData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyUp);
            this.dgvData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgvData_MouseClick);
            // 
            // tabColumns
            // 
            this.tabColumns.Controls.Add(this.dgvColumns);
            this.tabColumns.Location = new System.Drawing.Point(4, 24);
            this.tabColumns.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabColumns.Name = "tabColumns";
            this.tabColumns.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabColumns.Size = new System.Drawing.Size(904, 339);
            this.tabColumns.TabIndex = 1;
            this.tabColumns.Text = "Columns";
            this.tabColumns.UseVisualStyleBackColor = true;
            // 
            // dgvColumns
            // 
            this.dgvColumns.AllowUserToAddRows = false;
            this.dgvColumns.AllowUserToDeleteRows = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvColumns.ColumnHeadersHeight = 29;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvColumns.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvColumns.Location = new System.Drawing.Point(2, 3);
            this.dgvColumns.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dgvColumns.Name = "dgvColumns";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvColumns.RowHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvColumns.RowHeadersWidth = 51;
            this.dgvColumns.Size = new System.Drawing.Size(900, 333);
            this.dgvColumns.TabIndex = 0;
            this.dgvColumns.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvColumns_CellDoubleClick);
            this.dgvColumns.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvColumns_CellFormatting);
            this.dgvColumns.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvColumns_CellValueChanged);
            this.dgvColumns.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvColumns_KeyDown);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.tbxHeader);
            this.tabGeneral.Location = new System.Drawing.Point(4, 24);
            this.tabGeneral.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabGeneral.Size = new System.Drawing.Size(904, 339);
            this.tabGeneral.TabIndex = 2;
            this.tabGeneral.Text = "File Header";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // tbxHeader
            // 
            this.tbxHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxHeader.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.tbxHeader.Location = new System.Drawing.Point(2, 3);
            this.tbxHeader.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tbxHeader.Multiline = true;
            this.tbxHeader.Name = "tbxHeader";
            this.tbxHeader.Size = new System.Drawing.Size(900, 333);
            this.tbxHeader.TabIndex = 0;
            this.tbxHeader.WordWrap = false;
            // 
            // tabParameter
            // 
            this.tabParameter.Controls.Add(this.dgvParam);
            this.tabParameter.Location = new System.Drawing.Point(4, 24);
            this.tabParameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabParameter.Name = "tabParameter";
            this.tabParameter.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tabParameter.Size = new System.Drawing.Size(904, 339);
            this.tabParameter.TabIndex = 3;
            this.tabParameter.Text = "Parameters";
            this.tabParameter.UseVisualStyleBackColor = true;
            // 
            // dgvParam
            // 
            this.dgvParam.AllowUserToAddRows = false;
            this.dgvParam.AllowUserToDeleteRows = false;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvParam.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvParam.ColumnHeadersHeight = 29;
            this.dgvParam.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgvParam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvParam.Location = new System.Drawing.Point(2, 3);
            this.dgvParam.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dgvParam.Name = "dgvParam";
            this.dgvParam.RowHeadersWidth = 60;
            this.dgvParam.Size = new System.Drawing.Size(900, 333);
            this.dgvParam.TabIndex = 1;
            this.dgvParam.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvParam_KeyDown);
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "Name";
            this.Column1.HeaderText = "Parameter";
            this.Column1.MinimumWidth = 6;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 148;
            // 
            // Column2
            // 
            this.Column2.DataPropertyName = "Value";
            this.Column2.HeaderText = "Value";
            this.Column2.MinimumWidth = 6;
            this.Column2.Name = "Column2";
            this.Column2.Width = 102;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 78);
            this.panel2.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(912, 394);
            this.panel2.TabIndex = 3;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumn1.HeaderText = "Parameter";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 148;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Value";
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 102;
            // 
            // frmEditLayerBasedData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(912, 497);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.panel1);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MinimizeBox = false;
            this.Name = "frmEditLayerBasedData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Boundary Data Series";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmDataLayer_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmDataLayer_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmDataLayer_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDataLayer_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frm_DataLayer_KeyUp);
            this.Resize += new System.EventHandler(this.frm_DataLayer_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeriesIndex)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.tabColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabParameter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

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
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnAssign;
        private System.Windows.Forms.ComboBox cbxDataSeries;
        private System.Windows.Forms.ToolStripButton btnSmooth;
        private System.Windows.Forms.ToolStripButton btnDeleteSeries;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.NumericUpDown nudSeriesIndex;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSeriesCount;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnRemoveSeries;
        private System.Windows.Forms.Button btnAddSeries;
        private System.Windows.Forms.TextBox txtSeriesName;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox txtTotal;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabData;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.TabPage tabColumns;
        private System.Windows.Forms.DataGridView dgvColumns;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TextBox tbxHeader;
        private System.Windows.Forms.TabPage tabParameter;
        private System.Windows.Forms.DataGridView dgvParam;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ToolStripDropDownButton btnPlot;
        private System.Windows.Forms.ToolStripMenuItem btnCurrentView;
        private System.Windows.Forms.ToolStripMenuItem btnViewOptions;
        private System.Windows.Forms.CheckBox chkViewAllLayer;
        private System.Windows.Forms.ToolStripButton btnImport;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButton1;
        private System.Windows.Forms.ToolStripMenuItem deleteSelectedRowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllRowsToolStripMenuItem;
        private System.Windows.Forms.Button btnWeighting;
        private System.Windows.Forms.Button btnCopySeries;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.ToolStripDropDownButton btnInsert;
        private System.Windows.Forms.ToolStripMenuItem insertBlankRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertRowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertMultipleRowsToolStripMenuItem;
    }
}
