// Written for this build: the first commit holds no InitializeComponent for frmSeries_byClass. Laid out as
// frmDataClass.Designer.cs (the same form under its other version's name), with the controls frmSeries_byClass adds
// (chkMassLoading, lblStoredAs, cbxStoredAs); the toolbar images come from Icons.Bind in the constructor.
namespace EVRALIX.EE
{
    partial class frmSeries_byClass
    {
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
            panel1 = new System.Windows.Forms.Panel();
            chkViewAllLayer = new System.Windows.Forms.CheckBox();
            label5 = new System.Windows.Forms.Label();
            btnRemoveSeries = new System.Windows.Forms.Button();
            btnCopySeries = new System.Windows.Forms.Button();
            btnAddSeries = new System.Windows.Forms.Button();
            txtSeriesName = new System.Windows.Forms.TextBox();
            txtSeriesCount = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            nudClassIndex = new System.Windows.Forms.NumericUpDown();
            nudSeriesIndex = new System.Windows.Forms.NumericUpDown();
            cbxDataSeries = new System.Windows.Forms.ComboBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            cbxClass = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            chkMassLoading = new System.Windows.Forms.CheckBox();
            lblStoredAs = new System.Windows.Forms.Label();
            cbxStoredAs = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            btnCopy = new System.Windows.Forms.ToolStripButton();
            btnPaste = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            btnInsert = new System.Windows.Forms.ToolStripDropDownButton();
            insertBlankRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            insertRowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            insertMultipleRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            btnDelete = new System.Windows.Forms.ToolStripDropDownButton();
            deleteSelectedRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deleteAllRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            txbValue = new System.Windows.Forms.ToolStripTextBox();
            btnAdd = new System.Windows.Forms.ToolStripButton();
            btnSubtract = new System.Windows.Forms.ToolStripButton();
            btnMult = new System.Windows.Forms.ToolStripButton();
            btnDiv = new System.Windows.Forms.ToolStripButton();
            btnAssign = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            btnPlot = new System.Windows.Forms.ToolStripSplitButton();
            btnCurrentView = new System.Windows.Forms.ToolStripMenuItem();
            btnViewOptions = new System.Windows.Forms.ToolStripMenuItem();
            btnSmooth = new System.Windows.Forms.ToolStripButton();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            btnImport = new System.Windows.Forms.ToolStripButton();
            btnExport = new System.Windows.Forms.ToolStripButton();
            toolStrip2 = new System.Windows.Forms.ToolStrip();
            toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            txtTotal = new System.Windows.Forms.ToolStripTextBox();
            tabParameter = new System.Windows.Forms.TabPage();
            dgvParam = new System.Windows.Forms.DataGridView();
            Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            tabGeneral = new System.Windows.Forms.TabPage();
            panel4 = new System.Windows.Forms.Panel();
            tbxHeader = new System.Windows.Forms.TextBox();
            tabColumns = new System.Windows.Forms.TabPage();
            dgvColumns = new System.Windows.Forms.DataGridView();
            tabData = new System.Windows.Forms.TabPage();
            dgvData = new System.Windows.Forms.DataGridView();
            tabControl1 = new System.Windows.Forms.TabControl();
            panel2 = new System.Windows.Forms.Panel();
            toolTip1 = new ToolTip(components);
            dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudClassIndex).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudSeriesIndex).BeginInit();
            toolStrip1.SuspendLayout();
            toolStrip2.SuspendLayout();
            tabParameter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvParam).BeginInit();
            tabGeneral.SuspendLayout();
            panel4.SuspendLayout();
            tabColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvColumns).BeginInit();
            tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvData).BeginInit();
            tabControl1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(chkViewAllLayer);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(btnRemoveSeries);
            panel1.Controls.Add(btnCopySeries);
            panel1.Controls.Add(btnAddSeries);
            panel1.Controls.Add(txtSeriesName);
            panel1.Controls.Add(txtSeriesCount);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(nudClassIndex);
            panel1.Controls.Add(nudSeriesIndex);
            panel1.Controls.Add(cbxDataSeries);
            panel1.Controls.Add(btnOK);
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(cbxClass);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(chkMassLoading);
            panel1.Controls.Add(lblStoredAs);
            panel1.Controls.Add(cbxStoredAs);
            panel1.Controls.Add(label1);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(954, 111);
            panel1.TabIndex = 0;
            // 
            // chkViewAllLayer
            // 
            chkViewAllLayer.AutoSize = true;
            chkViewAllLayer.Checked = true;
            chkViewAllLayer.CheckState = System.Windows.Forms.CheckState.Checked;
            chkViewAllLayer.Location = new System.Drawing.Point(677, 44);
            chkViewAllLayer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            chkViewAllLayer.Name = "chkViewAllLayer";
            chkViewAllLayer.Size = new System.Drawing.Size(104, 19);
            chkViewAllLayer.TabIndex = 10;
            chkViewAllLayer.Text = "View All Layers";
            chkViewAllLayer.UseVisualStyleBackColor = true;
            chkViewAllLayer.CheckedChanged += chkViewAllLayer_CheckedChanged;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(2, 42);
            label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(105, 23);
            label5.TabIndex = 6;
            label5.Text = "Series Name:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnRemoveSeries
            // 
            btnRemoveSeries.Location = new System.Drawing.Point(600, 40);
            btnRemoveSeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            btnRemoveSeries.Name = "btnRemoveSeries";
            btnRemoveSeries.Size = new System.Drawing.Size(70, 27);
            btnRemoveSeries.TabIndex = 7;
            btnRemoveSeries.Text = "Delete";
            toolTip1.SetToolTip(btnRemoveSeries, "Delete Current Data Series");
            btnRemoveSeries.UseVisualStyleBackColor = true;
            btnRemoveSeries.Click += btnRemoveSeries_Click;
            // 
            // btnCopySeries
            // 
            btnCopySeries.Location = new System.Drawing.Point(506, 40);
            btnCopySeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            btnCopySeries.Name = "btnCopySeries";
            btnCopySeries.Size = new System.Drawing.Size(86, 27);
            btnCopySeries.TabIndex = 6;
            btnCopySeries.Text = "Copy && New";
            toolTip1.SetToolTip(btnCopySeries, "Copy Current Data Series and Add New");
            btnCopySeries.UseVisualStyleBackColor = true;
            btnCopySeries.Click += btnCopySeries_Click;
            // 
            // btnAddSeries
            // 
            btnAddSeries.Location = new System.Drawing.Point(432, 40);
            btnAddSeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            btnAddSeries.Name = "btnAddSeries";
            btnAddSeries.Size = new System.Drawing.Size(70, 27);
            btnAddSeries.TabIndex = 5;
            btnAddSeries.Text = "Add New";
            toolTip1.SetToolTip(btnAddSeries, "Add New Data Series");
            btnAddSeries.UseVisualStyleBackColor = true;
            btnAddSeries.Click += btnAddSeries_Click;
            // 
            // txtSeriesName
            // 
            txtSeriesName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtSeriesName.Location = new System.Drawing.Point(112, 42);
            txtSeriesName.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            txtSeriesName.Name = "txtSeriesName";
            txtSeriesName.Size = new System.Drawing.Size(314, 23);
            txtSeriesName.TabIndex = 4;
            toolTip1.SetToolTip(txtSeriesName, "Enter to apply your change");
            txtSeriesName.TextChanged += txtSeriesName_TextChanged;
            txtSeriesName.KeyDown += txtSeriesName_KeyDown;
            // 
            // txtSeriesCount
            // 
            txtSeriesCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtSeriesCount.Location = new System.Drawing.Point(557, 13);
            txtSeriesCount.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            txtSeriesCount.Name = "txtSeriesCount";
            txtSeriesCount.Size = new System.Drawing.Size(72, 23);
            txtSeriesCount.TabIndex = 3;
            txtSeriesCount.KeyDown += txtSeriesCount_KeyDown;
            txtSeriesCount.Leave += txtSeriesCount_Leave;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(506, 13);
            label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(47, 23);
            label3.TabIndex = 4;
            label3.Text = "/ #";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudClassIndex
            // 
            nudClassIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            nudClassIndex.Location = new System.Drawing.Point(432, 73);
            nudClassIndex.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            nudClassIndex.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudClassIndex.Name = "nudClassIndex";
            nudClassIndex.Size = new System.Drawing.Size(70, 23);
            nudClassIndex.TabIndex = 9;
            nudClassIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudClassIndex.ValueChanged += nudClassIndex_ValueChanged;
            // 
            // nudSeriesIndex
            // 
            nudSeriesIndex.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            nudSeriesIndex.Location = new System.Drawing.Point(432, 13);
            nudSeriesIndex.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            nudSeriesIndex.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            nudSeriesIndex.Name = "nudSeriesIndex";
            nudSeriesIndex.Size = new System.Drawing.Size(70, 23);
            nudSeriesIndex.TabIndex = 2;
            nudSeriesIndex.Value = new decimal(new int[] { 1, 0, 0, 0 });
            nudSeriesIndex.ValueChanged += numericUpDownSeriesIndexSearch_ValueChanged;
            // 
            // cbxDataSeries
            // 
            cbxDataSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxDataSeries.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxDataSeries.FormattingEnabled = true;
            cbxDataSeries.Location = new System.Drawing.Point(112, 13);
            cbxDataSeries.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            cbxDataSeries.Name = "cbxDataSeries";
            cbxDataSeries.Size = new System.Drawing.Size(314, 23);
            cbxDataSeries.TabIndex = 1;
            cbxDataSeries.SelectedIndexChanged += cbxDataSeries_SelectedIndexChanged;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(852, 11);
            btnOK.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(86, 27);
            btnOK.TabIndex = 12;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(852, 40);
            btnCancel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(86, 27);
            btnCancel.TabIndex = 13;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // cbxClass
            // 
            cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxClass.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxClass.FormattingEnabled = true;
            cbxClass.Location = new System.Drawing.Point(112, 73);
            cbxClass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            cbxClass.Name = "cbxClass";
            cbxClass.Size = new System.Drawing.Size(314, 23);
            cbxClass.TabIndex = 12;
            cbxClass.SelectedIndexChanged += cbxClass_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(2, 73);
            label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(105, 23);
            label2.TabIndex = 11;
            label2.Text = "Select Class:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkMassLoading
            // 
            chkMassLoading.AutoSize = true;
            chkMassLoading.Location = new System.Drawing.Point(677, 75);
            chkMassLoading.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            chkMassLoading.Name = "chkMassLoading";
            chkMassLoading.Size = new System.Drawing.Size(149, 19);
            chkMassLoading.TabIndex = 11;
            chkMassLoading.Text = "Mass Loading";
            chkMassLoading.UseVisualStyleBackColor = true;
            chkMassLoading.CheckedChanged += chkMassLoading_CheckedChanged;
            // 
            // lblStoredAs
            // 
            lblStoredAs.AutoSize = true;
            lblStoredAs.Location = new System.Drawing.Point(677, 45);
            lblStoredAs.Name = "lblStoredAs";
            lblStoredAs.Size = new System.Drawing.Size(63, 15);
            lblStoredAs.Text = "Stored As:";
            // 
            // cbxStoredAs
            // 
            cbxStoredAs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxStoredAs.Items.AddRange(new object[] { "Column per Layer", "Value with Layer Weightings" });
            cbxStoredAs.Location = new System.Drawing.Point(745, 42);
            cbxStoredAs.Name = "cbxStoredAs";
            cbxStoredAs.Size = new System.Drawing.Size(140, 23);
            cbxStoredAs.SelectedIndexChanged += cbxStoredAs_SelectedIndexChanged;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(2, 13);
            label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(105, 23);
            label1.TabIndex = 1;
            label1.Text = "Select Series:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStrip1
            // 
            toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { btnCopy, btnPaste, toolStripSeparator3, btnInsert, btnDelete, toolStripSeparator1, txbValue, btnAdd, btnSubtract, btnMult, btnDiv, btnAssign, toolStripSeparator2, btnPlot, btnSmooth, toolStripSeparator4, btnImport, btnExport });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            toolStrip1.Size = new System.Drawing.Size(954, 27);
            toolStrip1.TabIndex = 2;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnCopy.Image = Properties.Resources._320;
            btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new System.Drawing.Size(24, 24);
            btnCopy.Text = "Copy selected data to memory";
            btnCopy.Click += btnCopy_Click;
            // 
            // btnPaste
            // 
            btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnPaste.Image = Properties.Resources._321;
            btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnPaste.Name = "btnPaste";
            btnPaste.Size = new System.Drawing.Size(24, 24);
            btnPaste.Text = "Paste data from memory to selected  column";
            btnPaste.Click += btnPaste_Click;
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // btnInsert
            // 
            btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { insertBlankRowToolStripMenuItem, insertRowToolStripMenuItem, insertMultipleRowsToolStripMenuItem });
            btnInsert.Image = Properties.Resources._322;
            btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnInsert.Name = "btnInsert";
            btnInsert.Size = new System.Drawing.Size(33, 24);
            btnInsert.Text = "Insert Row";
            // 
            // insertBlankRowToolStripMenuItem
            // 
            insertBlankRowToolStripMenuItem.Image = Properties.Resources._105;
            insertBlankRowToolStripMenuItem.Name = "insertBlankRowToolStripMenuItem";
            insertBlankRowToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            insertBlankRowToolStripMenuItem.Text = "Insert Blank Row";
            insertBlankRowToolStripMenuItem.Click += insertBlankRowToolStripMenuItem_Click;
            // 
            // insertRowToolStripMenuItem
            // 
            insertRowToolStripMenuItem.Image = Properties.Resources._106;
            insertRowToolStripMenuItem.Name = "insertRowToolStripMenuItem";
            insertRowToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            insertRowToolStripMenuItem.Text = "Insert Row";
            insertRowToolStripMenuItem.Click += insertRowToolStripMenuItem_Click;
            // 
            // insertMultipleRowsToolStripMenuItem
            // 
            insertMultipleRowsToolStripMenuItem.Image = Properties.Resources._108;
            insertMultipleRowsToolStripMenuItem.Name = "insertMultipleRowsToolStripMenuItem";
            insertMultipleRowsToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            insertMultipleRowsToolStripMenuItem.Text = "Insert Multiple Rows";
            insertMultipleRowsToolStripMenuItem.Click += insertMultipleRowsToolStripMenuItem_Click;
            // 
            // btnDelete
            // 
            btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnDelete.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { deleteSelectedRowsToolStripMenuItem, deleteAllRowsToolStripMenuItem });
            btnDelete.Image = Properties.Resources._323;
            btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(33, 24);
            btnDelete.Text = "Delete Data";
            // 
            // deleteSelectedRowsToolStripMenuItem
            // 
            deleteSelectedRowsToolStripMenuItem.Image = Properties.Resources._111;
            deleteSelectedRowsToolStripMenuItem.Name = "deleteSelectedRowsToolStripMenuItem";
            deleteSelectedRowsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            deleteSelectedRowsToolStripMenuItem.Text = "Delete Selected Rows";
            deleteSelectedRowsToolStripMenuItem.Click += deleteSelectedRowsToolStripMenuItem_Click;
            // 
            // deleteAllRowsToolStripMenuItem
            // 
            deleteAllRowsToolStripMenuItem.Image = Properties.Resources._109;
            deleteAllRowsToolStripMenuItem.Name = "deleteAllRowsToolStripMenuItem";
            deleteAllRowsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            deleteAllRowsToolStripMenuItem.Text = "Delete All Rows";
            deleteAllRowsToolStripMenuItem.Click += deleteAllRowsToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // txbValue
            // 
            txbValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txbValue.Name = "txbValue";
            txbValue.Size = new System.Drawing.Size(116, 27);
            txbValue.Text = "0.00";
            // 
            // btnAdd
            // 
            btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnAdd.Image = Properties.Resources._51;
            btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(24, 24);
            btnAdd.Tag = "2";
            btnAdd.Text = "Add selected cells with a number";
            btnAdd.Click += btnAssign_Click;
            // 
            // btnSubtract
            // 
            btnSubtract.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnSubtract.Image = Properties.Resources._50;
            btnSubtract.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSubtract.Name = "btnSubtract";
            btnSubtract.Size = new System.Drawing.Size(24, 24);
            btnSubtract.Tag = "3";
            btnSubtract.Text = "Subtract selected cells with a number";
            btnSubtract.Click += btnAssign_Click;
            // 
            // btnMult
            // 
            btnMult.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnMult.Image = Properties.Resources._54;
            btnMult.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnMult.Name = "btnMult";
            btnMult.Size = new System.Drawing.Size(24, 24);
            btnMult.Tag = "4";
            btnMult.Text = "Multiply selected cells with a number";
            btnMult.Click += btnAssign_Click;
            // 
            // btnDiv
            // 
            btnDiv.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnDiv.Image = Properties.Resources._53;
            btnDiv.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnDiv.Name = "btnDiv";
            btnDiv.Size = new System.Drawing.Size(24, 24);
            btnDiv.Tag = "5";
            btnDiv.Text = "Divide selected cells by a number";
            btnDiv.Click += btnAssign_Click;
            // 
            // btnAssign
            // 
            btnAssign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnAssign.Image = Properties.Resources._52;
            btnAssign.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnAssign.Name = "btnAssign";
            btnAssign.Size = new System.Drawing.Size(24, 24);
            btnAssign.Tag = "1";
            btnAssign.Text = "Assign value to the selected cells";
            btnAssign.Click += btnAssign_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // btnPlot
            // 
            btnPlot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnPlot.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { btnCurrentView, btnViewOptions });
            btnPlot.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnPlot.Name = "btnPlot";
            btnPlot.Size = new System.Drawing.Size(33, 24);
            btnPlot.Text = "View time series plot";
            // 
            // btnCurrentView
            // 
            btnCurrentView.Name = "btnCurrentView";
            btnCurrentView.Size = new System.Drawing.Size(144, 22);
            btnCurrentView.Text = "View Series";
            btnCurrentView.Click += btnPlot_Click;
            btnPlot.ButtonClick += btnPlot_Click;
            // 
            // btnViewOptions
            // 
            btnViewOptions.Name = "btnViewOptions";
            btnViewOptions.Size = new System.Drawing.Size(144, 22);
            btnViewOptions.Text = "View Options";
            btnViewOptions.Click += btnViewOptions_Click;
            // 
            // btnSmooth
            // 
            btnSmooth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnSmooth.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnSmooth.Name = "btnSmooth";
            btnSmooth.Size = new System.Drawing.Size(24, 24);
            btnSmooth.Text = "Smooths the current data series";
            btnSmooth.Visible = false;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // btnImport
            // 
            btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnImport.Image = Properties.Resources._324;
            btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(24, 24);
            btnImport.Text = "Import data from file";
            btnImport.Click += tsmiImportSeries_Click;
            // 
            // btnExport
            // 
            btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            btnExport.Image = Properties.Resources._325;
            btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new System.Drawing.Size(24, 24);
            btnExport.Text = "Export data to file";
            btnExport.Click += btnExport_Click;
            // 
            // toolStrip2
            // 
            toolStrip2.Dock = System.Windows.Forms.DockStyle.Bottom;
            toolStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripLabel1, txtTotal });
            toolStrip2.Location = new System.Drawing.Point(0, 492);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            toolStrip2.Size = new System.Drawing.Size(954, 25);
            toolStrip2.TabIndex = 4;
            toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new System.Drawing.Size(67, 22);
            toolStripLabel1.Text = "# of Points:";
            // 
            // txtTotal
            // 
            txtTotal.Name = "txtTotal";
            txtTotal.ReadOnly = true;
            txtTotal.Size = new System.Drawing.Size(116, 25);
            // 
            // tabParameter
            // 
            tabParameter.Controls.Add(dgvParam);
            tabParameter.Location = new System.Drawing.Point(4, 24);
            tabParameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabParameter.Name = "tabParameter";
            tabParameter.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabParameter.Size = new System.Drawing.Size(946, 326);
            tabParameter.TabIndex = 3;
            tabParameter.Text = "Parameters";
            tabParameter.UseVisualStyleBackColor = true;
            // 
            // dgvParam
            // 
            dgvParam.AllowUserToAddRows = false;
            dgvParam.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvParam.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvParam.ColumnHeadersHeight = 34;
            dgvParam.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { Column1, Column2 });
            dgvParam.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvParam.Location = new System.Drawing.Point(2, 3);
            dgvParam.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            dgvParam.Name = "dgvParam";
            dgvParam.RowHeadersWidth = 60;
            dgvParam.Size = new System.Drawing.Size(942, 320);
            dgvParam.TabIndex = 2;
            dgvParam.RowPostPaint += dgvData_RowPostPaint;
            dgvParam.KeyDown += dgvParam_KeyDown;
            // 
            // Column1
            // 
            Column1.DataPropertyName = "Name";
            Column1.HeaderText = "Parameter";
            Column1.MinimumWidth = 6;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            Column1.Width = 148;
            // 
            // Column2
            // 
            Column2.DataPropertyName = "Value";
            Column2.HeaderText = "Value";
            Column2.MinimumWidth = 6;
            Column2.Name = "Column2";
            Column2.Width = 102;
            // 
            // tabGeneral
            // 
            tabGeneral.Controls.Add(panel4);
            tabGeneral.Location = new System.Drawing.Point(4, 24);
            tabGeneral.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabGeneral.Name = "tabGeneral";
            tabGeneral.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabGeneral.Size = new System.Drawing.Size(946, 326);
            tabGeneral.TabIndex = 2;
            tabGeneral.Text = "File Header";
            tabGeneral.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            panel4.Controls.Add(tbxHeader);
            panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            panel4.Location = new System.Drawing.Point(2, 3);
            panel4.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(942, 320);
            panel4.TabIndex = 2;
            // 
            // tbxHeader
            // 
            tbxHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            tbxHeader.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            tbxHeader.Location = new System.Drawing.Point(0, 0);
            tbxHeader.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tbxHeader.Multiline = true;
            tbxHeader.Name = "tbxHeader";
            tbxHeader.Size = new System.Drawing.Size(942, 320);
            tbxHeader.TabIndex = 0;
            tbxHeader.WordWrap = false;
            // 
            // tabColumns
            // 
            tabColumns.Controls.Add(dgvColumns);
            tabColumns.Location = new System.Drawing.Point(4, 24);
            tabColumns.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabColumns.Name = "tabColumns";
            tabColumns.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabColumns.Size = new System.Drawing.Size(946, 326);
            tabColumns.TabIndex = 1;
            tabColumns.Text = "Columns";
            tabColumns.UseVisualStyleBackColor = true;
            // 
            // dgvColumns
            // 
            dgvColumns.AllowUserToAddRows = false;
            dgvColumns.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            dgvColumns.ColumnHeadersHeight = 34;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgvColumns.DefaultCellStyle = dataGridViewCellStyle3;
            dgvColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvColumns.Location = new System.Drawing.Point(2, 3);
            dgvColumns.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            dgvColumns.Name = "dgvColumns";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvColumns.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dgvColumns.RowHeadersWidth = 51;
            dgvColumns.Size = new System.Drawing.Size(942, 320);
            dgvColumns.TabIndex = 0;
            dgvColumns.CellDoubleClick += dgvColumns_CellDoubleClick;
            dgvColumns.CellEndEdit += dgvColumns_CellEndEdit;
            dgvColumns.CellFormatting += dgvColumns_CellFormatting;
            dgvColumns.CellValueChanged += dgvColumns_CellValueChanged;
            dgvColumns.KeyDown += dgvColumns_KeyDown;
            // 
            // tabData
            // 
            tabData.Controls.Add(dgvData);
            tabData.Location = new System.Drawing.Point(4, 24);
            tabData.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabData.Name = "tabData";
            tabData.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabData.Size = new System.Drawing.Size(946, 326);
            tabData.TabIndex = 0;
            tabData.Text = "Data Series";
            tabData.UseVisualStyleBackColor = true;
            // 
            // dgvData
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dgvData.ColumnHeadersHeight = 34;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgvData.DefaultCellStyle = dataGridViewCellStyle6;
            dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            dgvData.Location = new System.Drawing.Point(2, 3);
            dgvData.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            dgvData.Name = "dgvData";
            dgvData.RowHeadersWidth = 51;
            dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullColumnSelect;
            dgvData.Size = new System.Drawing.Size(942, 320);
            dgvData.TabIndex = 1;
            dgvData.CellEndEdit += dgvData_CellEndEdit;
            dgvData.CellFormatting += dgvData_CellFormatting;
            dgvData.DataError += dgvData_DataError;
            dgvData.RowPostPaint += dgvData_RowPostPaint;
            dgvData.SelectionChanged += dgvData_SelectionChanged;
            dgvData.KeyDown += dgvData_KeyDown;
            dgvData.KeyUp += dgvData_KeyDown;
            dgvData.MouseClick += dgvData_MouseClick;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabData);
            tabControl1.Controls.Add(tabColumns);
            tabControl1.Controls.Add(tabGeneral);
            tabControl1.Controls.Add(tabParameter);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(0, 27);
            tabControl1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(954, 354);
            tabControl1.TabIndex = 3;
            tabControl1.SelectedIndexChanged += tabControl1_SelectedIndexChanged;
            // 
            // panel2
            // 
            panel2.Controls.Add(tabControl1);
            panel2.Controls.Add(toolStrip1);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 111);
            panel2.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(954, 381);
            panel2.TabIndex = 2;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            dataGridViewTextBoxColumn1.HeaderText = "Parameter";
            dataGridViewTextBoxColumn1.MinimumWidth = 6;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.Width = 270;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.DataPropertyName = "Value";
            dataGridViewTextBoxColumn2.HeaderText = "Value";
            dataGridViewTextBoxColumn2.MinimumWidth = 6;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Width = 90;
            // 
            // frmSeries_byClass
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(954, 517);
            Controls.Add(panel2);
            Controls.Add(toolStrip2);
            Controls.Add(panel1);
            HelpButton = true;
            Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            MinimizeBox = false;
            Name = "frmSeries_byClass";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Boundary Data Series";
            HelpButtonClicked += frmSeries_byClass_HelpButtonClicked;
            Load += frmSeries_byClass_Load;
            HelpRequested += frmSeries_byClass_HelpRequested;
            KeyDown += frmSeries_byClass_KeyDown;
            Resize += frm_DataClass_Resize;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudClassIndex).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudSeriesIndex).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            tabParameter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvParam).EndInit();
            tabGeneral.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            tabColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvColumns).EndInit();
            tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvData).EndInit();
            tabControl1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
