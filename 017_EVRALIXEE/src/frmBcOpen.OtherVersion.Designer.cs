namespace EVRALIX.EE
{
    partial class frmBcOpen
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxResidual = new System.Windows.Forms.ComboBox();
            this.lblResidual = new System.Windows.Forms.Label();
            this.txtTransition = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cbxOpenType = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.rdbWest = new System.Windows.Forms.RadioButton();
            this.rdbNorth = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.rdbSouth = new System.Windows.Forms.RadioButton();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.rdbEast = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.txtGroupNum = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnFlatten = new System.Windows.Forms.Button();
            this.btnEditHarmonicData = new System.Windows.Forms.Button();
            this.cbxHarmonicSeries = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.btnEditSeries = new System.Windows.Forms.Button();
            this.cbxLevelSeries = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtGroupCount = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtSeriesCount = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnCellApply = new System.Windows.Forms.Button();
            this.txtCellFactor = new System.Windows.Forms.TextBox();
            this.dgvConst = new System.Windows.Forms.DataGridView();
            this.Constituent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Bottom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Surface = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label15 = new System.Windows.Forms.Label();
            this.grpConst = new System.Windows.Forms.GroupBox();
            this.txtCellCount = new System.Windows.Forms.TextBox();
            this.grpVariable = new System.Windows.Forms.GroupBox();
            this.dgvVariable = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnShowDataSeries = new System.Windows.Forms.DataGridViewButtonColumn();
            this.label13 = new System.Windows.Forms.Label();
            this.btnCellRemoveAll = new System.Windows.Forms.Button();
            this.btnCellRemove = new System.Windows.Forms.Button();
            this.btnCellAdd = new System.Windows.Forms.Button();
            this.txtCellBottom = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCellDepth = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtCellWSEL = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtCellCol = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtCellRow = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCellIdx = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.hsbCell = new System.Windows.Forms.HScrollBar();
            this.txtCellNum = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAll = new System.Windows.Forms.Button();
            this.btnEditSeries2 = new System.Windows.Forms.Button();
            this.cbxLevelSeries2 = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnInterpReset = new System.Windows.Forms.Button();
            this.btnInterpAssign = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.errorProviderBC = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTipBC = new System.Windows.Forms.ToolTip(this.components);
            this.btnUpdateAllCells = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConst)).BeginInit();
            this.grpConst.SuspendLayout();
            this.grpVariable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvVariable)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBC)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxResidual);
            this.groupBox2.Controls.Add(this.lblResidual);
            this.groupBox2.Controls.Add(this.txtTransition);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.cbxOpenType);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.rdbWest);
            this.groupBox2.Controls.Add(this.rdbNorth);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.rdbSouth);
            this.groupBox2.Controls.Add(this.txtGroupName);
            this.groupBox2.Controls.Add(this.rdbEast);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.txtGroupNum);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(15, 104);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(505, 207);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Boundary Group Information";
            // 
            // cbxResidual
            // 
            this.cbxResidual.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxResidual.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxResidual.FormattingEnabled = true;
            this.cbxResidual.Items.AddRange(new object[] {
            "No Residual Flow Adjustment of Momentum",
            "Sum of All Inflows",
            "Running Average Based on Reference Period"});
            this.cbxResidual.Location = new System.Drawing.Point(154, 136);
            this.cbxResidual.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxResidual.Name = "cbxResidual";
            this.cbxResidual.Size = new System.Drawing.Size(311, 23);
            this.cbxResidual.TabIndex = 15;
            this.toolTipBC.SetToolTip(this.cbxResidual, "Method to compute residual flows that will be removed from the outgoing wave momentum.");
            // 
            // lblResidual
            // 
            this.lblResidual.Location = new System.Drawing.Point(2, 136);
            this.lblResidual.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblResidual.Name = "lblResidual";
            this.lblResidual.Size = new System.Drawing.Size(150, 23);
            this.lblResidual.TabIndex = 14;
            this.lblResidual.Text = " Residual Flow Method:";
            this.lblResidual.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipBC.SetToolTip(this.lblResidual, "Method to compute residual flows that will be removed from the outgoing wave momentum.");
            // 
            // txtTransition
            // 
            this.txtTransition.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtTransition.Location = new System.Drawing.Point(393, 170);
            this.txtTransition.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTransition.Name = "txtTransition";
            this.txtTransition.Size = new System.Drawing.Size(73, 23);
            this.txtTransition.TabIndex = 13;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(15, 170);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(373, 23);
            this.label19.TabIndex = 12;
            this.label19.Text = "Number of Time Steps for Smooth Transition:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxOpenType
            // 
            this.cbxOpenType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOpenType.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxOpenType.FormattingEnabled = true;
            this.cbxOpenType.Location = new System.Drawing.Point(155, 106);
            this.cbxOpenType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOpenType.Name = "cbxOpenType";
            this.cbxOpenType.Size = new System.Drawing.Size(311, 23);
            this.cbxOpenType.TabIndex = 11;
            this.cbxOpenType.SelectedIndexChanged += new System.EventHandler(this.cbxOpenType_SelectedIndexChanged);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(4, 106);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(150, 23);
            this.label16.TabIndex = 10;
            this.label16.Text = "Open Boundary Type:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbWest
            // 
            this.rdbWest.AutoSize = true;
            this.rdbWest.Location = new System.Drawing.Point(312, 80);
            this.rdbWest.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbWest.Name = "rdbWest";
            this.rdbWest.Size = new System.Drawing.Size(51, 19);
            this.rdbWest.TabIndex = 8;
            this.rdbWest.TabStop = true;
            this.rdbWest.Tag = "0";
            this.rdbWest.Text = "West";
            this.rdbWest.UseVisualStyleBackColor = true;
            // 
            // rdbNorth
            // 
            this.rdbNorth.AutoSize = true;
            this.rdbNorth.Location = new System.Drawing.Point(386, 80);
            this.rdbNorth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbNorth.Name = "rdbNorth";
            this.rdbNorth.Size = new System.Drawing.Size(56, 19);
            this.rdbNorth.TabIndex = 9;
            this.rdbNorth.TabStop = true;
            this.rdbNorth.Tag = "1";
            this.rdbNorth.Text = "North";
            this.rdbNorth.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(4, 76);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(150, 23);
            this.label12.TabIndex = 5;
            this.label12.Text = "Open Face:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbSouth
            // 
            this.rdbSouth.AutoSize = true;
            this.rdbSouth.Location = new System.Drawing.Point(163, 80);
            this.rdbSouth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbSouth.Name = "rdbSouth";
            this.rdbSouth.Size = new System.Drawing.Size(56, 19);
            this.rdbSouth.TabIndex = 6;
            this.rdbSouth.TabStop = true;
            this.rdbSouth.Tag = "0";
            this.rdbSouth.Text = "South";
            this.rdbSouth.UseVisualStyleBackColor = true;
            // 
            // txtGroupName
            // 
            this.txtGroupName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtGroupName.Location = new System.Drawing.Point(154, 48);
            this.txtGroupName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(312, 23);
            this.txtGroupName.TabIndex = 3;
            this.txtGroupName.TextChanged += new System.EventHandler(this.txtGroupName_TextChanged);
            // 
            // rdbEast
            // 
            this.rdbEast.AutoSize = true;
            this.rdbEast.Location = new System.Drawing.Point(241, 80);
            this.rdbEast.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbEast.Name = "rdbEast";
            this.rdbEast.Size = new System.Drawing.Size(46, 19);
            this.rdbEast.TabIndex = 7;
            this.rdbEast.TabStop = true;
            this.rdbEast.Tag = "1";
            this.rdbEast.Text = "East";
            this.rdbEast.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 48);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(150, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "Group Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGroupNum
            // 
            this.txtGroupNum.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtGroupNum.Location = new System.Drawing.Point(155, 18);
            this.txtGroupNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupNum.Name = "txtGroupNum";
            this.txtGroupNum.ReadOnly = true;
            this.txtGroupNum.Size = new System.Drawing.Size(73, 23);
            this.txtGroupNum.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 18);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(150, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "Boundary Group:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFlatten
            // 
            this.btnFlatten.Location = new System.Drawing.Point(309, 633);
            this.btnFlatten.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFlatten.Name = "btnFlatten";
            this.btnFlatten.Size = new System.Drawing.Size(211, 27);
            this.btnFlatten.TabIndex = 2;
            this.btnFlatten.Text = "Flatten Two Adjacent Interior Cells";
            this.toolTipBC.SetToolTip(this.btnFlatten, "Set the bathymetry of the 2 interior adjacent cells.  This will improve constituent transport stability.");
            this.btnFlatten.UseVisualStyleBackColor = true;
            this.btnFlatten.Click += new System.EventHandler(this.btnFlatten_Click);
            // 
            // btnEditHarmonicData
            // 
            this.btnEditHarmonicData.Location = new System.Drawing.Point(394, 173);
            this.btnEditHarmonicData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditHarmonicData.Name = "btnEditHarmonicData";
            this.btnEditHarmonicData.Size = new System.Drawing.Size(51, 27);
            this.btnEditHarmonicData.TabIndex = 25;
            this.btnEditHarmonicData.Text = "Edit";
            this.btnEditHarmonicData.UseVisualStyleBackColor = true;
            this.btnEditHarmonicData.Click += new System.EventHandler(this.btnEditHarmonicData_Click);
            // 
            // cbxHarmonicSeries
            // 
            this.cbxHarmonicSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxHarmonicSeries.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxHarmonicSeries.FormattingEnabled = true;
            this.cbxHarmonicSeries.Location = new System.Drawing.Point(138, 174);
            this.cbxHarmonicSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxHarmonicSeries.Name = "cbxHarmonicSeries";
            this.cbxHarmonicSeries.Size = new System.Drawing.Size(247, 23);
            this.cbxHarmonicSeries.TabIndex = 24;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(14, 174);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(117, 23);
            this.label18.TabIndex = 23;
            this.label18.Text = "Harmonic Data:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnEditSeries
            // 
            this.btnEditSeries.Location = new System.Drawing.Point(394, 142);
            this.btnEditSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditSeries.Name = "btnEditSeries";
            this.btnEditSeries.Size = new System.Drawing.Size(51, 27);
            this.btnEditSeries.TabIndex = 22;
            this.btnEditSeries.Text = "Edit";
            this.btnEditSeries.UseVisualStyleBackColor = true;
            this.btnEditSeries.Click += new System.EventHandler(this.btnEditSeries_Click);
            // 
            // cbxLevelSeries
            // 
            this.cbxLevelSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLevelSeries.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxLevelSeries.FormattingEnabled = true;
            this.cbxLevelSeries.Location = new System.Drawing.Point(138, 143);
            this.cbxLevelSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxLevelSeries.Name = "cbxLevelSeries";
            this.cbxLevelSeries.Size = new System.Drawing.Size(247, 23);
            this.cbxLevelSeries.TabIndex = 21;
            this.cbxLevelSeries.SelectedIndexChanged += new System.EventHandler(this.cbxLevelSeries_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 143);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(119, 23);
            this.label14.TabIndex = 20;
            this.label14.Text = "Level Data:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtGroupCount
            // 
            this.txtGroupCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtGroupCount.Location = new System.Drawing.Point(408, 16);
            this.txtGroupCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupCount.Name = "txtGroupCount";
            this.txtGroupCount.ReadOnly = true;
            this.txtGroupCount.Size = new System.Drawing.Size(73, 23);
            this.txtGroupCount.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(160, 16);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(247, 23);
            this.label11.TabIndex = 0;
            this.label11.Text = "Number of Open Boundary Groups:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSeriesCount
            // 
            this.txtSeriesCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtSeriesCount.Location = new System.Drawing.Point(408, 46);
            this.txtSeriesCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtSeriesCount.Name = "txtSeriesCount";
            this.txtSeriesCount.ReadOnly = true;
            this.txtSeriesCount.Size = new System.Drawing.Size(73, 23);
            this.txtSeriesCount.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(158, 46);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(250, 23);
            this.label5.TabIndex = 2;
            this.label5.Text = "Number of Water Level Series:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCellApply
            // 
            this.btnCellApply.Location = new System.Drawing.Point(355, 246);
            this.btnCellApply.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellApply.Name = "btnCellApply";
            this.btnCellApply.Size = new System.Drawing.Size(91, 27);
            this.btnCellApply.TabIndex = 32;
            this.btnCellApply.Text = "Apply";
            this.toolTipBC.SetToolTip(this.btnCellApply, "Using 1st and Last Cell Locations, Generate Tangential Factors.");
            this.btnCellApply.UseVisualStyleBackColor = true;
            this.btnCellApply.Click += new System.EventHandler(this.btnCellApply_Click);
            // 
            // txtCellFactor
            // 
            this.txtCellFactor.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellFactor.Location = new System.Drawing.Point(274, 248);
            this.txtCellFactor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellFactor.Name = "txtCellFactor";
            this.txtCellFactor.Size = new System.Drawing.Size(73, 23);
            this.txtCellFactor.TabIndex = 31;
            // 
            // dgvConst
            // 
            this.dgvConst.AllowUserToAddRows = false;
            this.dgvConst.AllowUserToDeleteRows = false;
            this.dgvConst.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConst.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Constituent,
            this.Bottom,
            this.Surface});
            this.dgvConst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvConst.Location = new System.Drawing.Point(4, 19);
            this.dgvConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvConst.Name = "dgvConst";
            this.dgvConst.RowHeadersWidth = 51;
            this.dgvConst.Size = new System.Drawing.Size(456, 248);
            this.dgvConst.TabIndex = 35;
            this.dgvConst.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvConst_CellValidating);
            // 
            // Constituent
            // 
            this.Constituent.HeaderText = "Constituent";
            this.Constituent.MinimumWidth = 200;
            this.Constituent.Name = "Constituent";
            this.Constituent.ReadOnly = true;
            this.Constituent.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Constituent.Width = 280;
            // 
            // Bottom
            // 
            this.Bottom.HeaderText = "Bottom";
            this.Bottom.MaxInputLength = 15;
            this.Bottom.MinimumWidth = 6;
            this.Bottom.Name = "Bottom";
            this.Bottom.Width = 80;
            // 
            // Surface
            // 
            this.Surface.HeaderText = "Surface";
            this.Surface.MaxInputLength = 15;
            this.Surface.MinimumWidth = 6;
            this.Surface.Name = "Surface";
            this.Surface.Width = 80;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(124, 248);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(145, 23);
            this.label15.TabIndex = 30;
            this.label15.Text = "Tangential Factor:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpConst
            // 
            this.grpConst.Controls.Add(this.dgvConst);
            this.grpConst.Location = new System.Drawing.Point(7, 23);
            this.grpConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpConst.Name = "grpConst";
            this.grpConst.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpConst.Size = new System.Drawing.Size(464, 270);
            this.grpConst.TabIndex = 34;
            this.grpConst.TabStop = false;
            this.grpConst.Text = "Constant Concentration";
            // 
            // txtCellCount
            // 
            this.txtCellCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellCount.Location = new System.Drawing.Point(138, 23);
            this.txtCellCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellCount.Name = "txtCellCount";
            this.txtCellCount.ReadOnly = true;
            this.txtCellCount.Size = new System.Drawing.Size(59, 23);
            this.txtCellCount.TabIndex = 1;
            // 
            // grpVariable
            // 
            this.grpVariable.Controls.Add(this.dgvVariable);
            this.grpVariable.Location = new System.Drawing.Point(7, 305);
            this.grpVariable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVariable.Name = "grpVariable";
            this.grpVariable.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVariable.Size = new System.Drawing.Size(461, 282);
            this.grpVariable.TabIndex = 36;
            this.grpVariable.TabStop = false;
            this.grpVariable.Text = "Time Varying Concentration";
            // 
            // dgvVariable
            // 
            this.dgvVariable.AllowUserToAddRows = false;
            this.dgvVariable.AllowUserToDeleteRows = false;
            this.dgvVariable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvVariable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.ColumnShowDataSeries});
            this.dgvVariable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvVariable.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvVariable.Location = new System.Drawing.Point(4, 19);
            this.dgvVariable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvVariable.Name = "dgvVariable";
            this.dgvVariable.RowHeadersWidth = 51;
            this.dgvVariable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvVariable.Size = new System.Drawing.Size(453, 260);
            this.dgvVariable.TabIndex = 37;
            this.dgvVariable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvVariable_CellClick);
            this.dgvVariable.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvVariable_CellEndEdit);
            this.dgvVariable.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvVariable_EditingControlShowing);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Constituent";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 6;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 150;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.dataGridViewTextBoxColumn2.HeaderText = "Data Series";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 60;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.Width = 250;
            // 
            // ColumnShowDataSeries
            // 
            this.ColumnShowDataSeries.FillWeight = 30F;
            this.ColumnShowDataSeries.HeaderText = "";
            this.ColumnShowDataSeries.MinimumWidth = 40;
            this.ColumnShowDataSeries.Name = "ColumnShowDataSeries";
            this.ColumnShowDataSeries.Text = "E";
            this.ColumnShowDataSeries.UseColumnTextForButtonValue = true;
            this.ColumnShowDataSeries.Width = 40;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(16, 23);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(113, 23);
            this.label13.TabIndex = 0;
            this.label13.Text = "Number of Cells:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCellRemoveAll
            // 
            this.btnCellRemoveAll.Location = new System.Drawing.Point(405, 22);
            this.btnCellRemoveAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellRemoveAll.Name = "btnCellRemoveAll";
            this.btnCellRemoveAll.Size = new System.Drawing.Size(88, 27);
            this.btnCellRemoveAll.TabIndex = 4;
            this.btnCellRemoveAll.Text = "Remove All";
            this.toolTipBC.SetToolTip(this.btnCellRemoveAll, "Remove all the cells but keep the group");
            this.btnCellRemoveAll.UseVisualStyleBackColor = true;
            this.btnCellRemoveAll.Click += new System.EventHandler(this.btnCellRemoveAll_Click);
            // 
            // btnCellRemove
            // 
            this.btnCellRemove.Location = new System.Drawing.Point(313, 22);
            this.btnCellRemove.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellRemove.Name = "btnCellRemove";
            this.btnCellRemove.Size = new System.Drawing.Size(88, 27);
            this.btnCellRemove.TabIndex = 3;
            this.btnCellRemove.Text = "Remove";
            this.toolTipBC.SetToolTip(this.btnCellRemove, "Delete the current cell from the group");
            this.btnCellRemove.UseVisualStyleBackColor = true;
            this.btnCellRemove.Click += new System.EventHandler(this.btnCellRemove_Click);
            // 
            // btnCellAdd
            // 
            this.btnCellAdd.Location = new System.Drawing.Point(218, 22);
            this.btnCellAdd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellAdd.Name = "btnCellAdd";
            this.btnCellAdd.Size = new System.Drawing.Size(88, 27);
            this.btnCellAdd.TabIndex = 2;
            this.btnCellAdd.Text = "Add";
            this.toolTipBC.SetToolTip(this.btnCellAdd, "Add a new cell to the current group");
            this.btnCellAdd.UseVisualStyleBackColor = true;
            this.btnCellAdd.Click += new System.EventHandler(this.btnCellAdd_Click);
            // 
            // txtCellBottom
            // 
            this.txtCellBottom.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellBottom.Location = new System.Drawing.Point(433, 113);
            this.txtCellBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellBottom.Name = "txtCellBottom";
            this.txtCellBottom.ReadOnly = true;
            this.txtCellBottom.Size = new System.Drawing.Size(59, 23);
            this.txtCellBottom.TabIndex = 19;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(341, 113);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(88, 23);
            this.label8.TabIndex = 18;
            this.label8.Text = "Bottom:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellDepth
            // 
            this.txtCellDepth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellDepth.Location = new System.Drawing.Point(274, 113);
            this.txtCellDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellDepth.Name = "txtCellDepth";
            this.txtCellDepth.ReadOnly = true;
            this.txtCellDepth.Size = new System.Drawing.Size(59, 23);
            this.txtCellDepth.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(204, 113);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 23);
            this.label9.TabIndex = 16;
            this.label9.Text = "Depth:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellWSEL
            // 
            this.txtCellWSEL.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellWSEL.Location = new System.Drawing.Point(138, 113);
            this.txtCellWSEL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellWSEL.Name = "txtCellWSEL";
            this.txtCellWSEL.ReadOnly = true;
            this.txtCellWSEL.Size = new System.Drawing.Size(59, 23);
            this.txtCellWSEL.TabIndex = 15;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(7, 113);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(124, 23);
            this.label10.TabIndex = 14;
            this.label10.Text = "Initial WSEL:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellCol
            // 
            this.txtCellCol.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellCol.Location = new System.Drawing.Point(274, 83);
            this.txtCellCol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellCol.Name = "txtCellCol";
            this.txtCellCol.Size = new System.Drawing.Size(59, 23);
            this.txtCellCol.TabIndex = 11;
            this.toolTipBC.SetToolTip(this.txtCellCol, "Please hit enter to update data");
            this.txtCellCol.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCellCol_KeyDown);
            this.txtCellCol.Leave += new System.EventHandler(this.txtCellCol_Leave);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(370, 83);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 23);
            this.label7.TabIndex = 12;
            this.label7.Text = "J:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellRow
            // 
            this.txtCellRow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellRow.Location = new System.Drawing.Point(433, 83);
            this.txtCellRow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellRow.Name = "txtCellRow";
            this.txtCellRow.Size = new System.Drawing.Size(59, 23);
            this.txtCellRow.TabIndex = 13;
            this.toolTipBC.SetToolTip(this.txtCellRow, "Please hit enter to update data");
            this.txtCellRow.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCellRow_KeyDown);
            this.txtCellRow.Leave += new System.EventHandler(this.txtCellRow_Leave);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(778, 635);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 39;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(218, 83);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(50, 23);
            this.label6.TabIndex = 10;
            this.label6.Text = "I:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCellIdx
            // 
            this.txtCellIdx.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellIdx.Location = new System.Drawing.Point(138, 83);
            this.txtCellIdx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellIdx.Name = "txtCellIdx";
            this.txtCellIdx.Size = new System.Drawing.Size(59, 23);
            this.txtCellIdx.TabIndex = 9;
            this.toolTipBC.SetToolTip(this.txtCellIdx, "Please hit enter to update data");
            this.txtCellIdx.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCellIdx_KeyDown);
            this.txtCellIdx.Leave += new System.EventHandler(this.txtCellIdx_Leave);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(59, 83);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 23);
            this.label2.TabIndex = 8;
            this.label2.Text = "L:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.grpVariable);
            this.groupBox5.Controls.Add(this.grpConst);
            this.groupBox5.Location = new System.Drawing.Point(527, 3);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(481, 600);
            this.groupBox5.TabIndex = 33;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Boundary Group Conditions (EFDC+ adds Constant + Time Series for total)";
            // 
            // hsbCell
            // 
            this.hsbCell.LargeChange = 1;
            this.hsbCell.Location = new System.Drawing.Point(218, 52);
            this.hsbCell.Name = "hsbCell";
            this.hsbCell.Size = new System.Drawing.Size(274, 23);
            this.hsbCell.TabIndex = 7;
            this.hsbCell.ValueChanged += new System.EventHandler(this.hsbCell_ValueChanged);
            // 
            // txtCellNum
            // 
            this.txtCellNum.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtCellNum.Location = new System.Drawing.Point(138, 52);
            this.txtCellNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellNum.Name = "txtCellNum";
            this.txtCellNum.Size = new System.Drawing.Size(59, 23);
            this.txtCellNum.TabIndex = 6;
            this.txtCellNum.Text = "1";
            this.txtCellNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCellNum_KeyDown);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(35, 52);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 23);
            this.label1.TabIndex = 5;
            this.label1.Text = "Current Cell:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnCellApply);
            this.groupBox1.Controls.Add(this.btnAll);
            this.groupBox1.Controls.Add(this.btnEditSeries2);
            this.groupBox1.Controls.Add(this.cbxLevelSeries2);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.txtCellFactor);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.txtCellCount);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.btnEditHarmonicData);
            this.groupBox1.Controls.Add(this.btnCellRemoveAll);
            this.groupBox1.Controls.Add(this.btnCellRemove);
            this.groupBox1.Controls.Add(this.cbxHarmonicSeries);
            this.groupBox1.Controls.Add(this.btnCellAdd);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.txtCellBottom);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.btnEditSeries);
            this.groupBox1.Controls.Add(this.txtCellDepth);
            this.groupBox1.Controls.Add(this.cbxLevelSeries);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txtCellWSEL);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txtCellCol);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtCellRow);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtCellIdx);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.hsbCell);
            this.groupBox1.Controls.Add(this.txtCellNum);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(14, 316);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(505, 286);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Current Boundary Cell";
            // 
            // btnAll
            // 
            this.btnAll.Location = new System.Drawing.Point(454, 143);
            this.btnAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAll.Name = "btnAll";
            this.btnAll.Size = new System.Drawing.Size(36, 89);
            this.btnAll.TabIndex = 29;
            this.btnAll.Text = "All";
            this.toolTipBC.SetToolTip(this.btnAll, "Apply Water level series and Harmonic series for all cells in current group.");
            this.btnAll.UseVisualStyleBackColor = true;
            this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
            // 
            // btnEditSeries2
            // 
            this.btnEditSeries2.Location = new System.Drawing.Point(394, 204);
            this.btnEditSeries2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditSeries2.Name = "btnEditSeries2";
            this.btnEditSeries2.Size = new System.Drawing.Size(51, 27);
            this.btnEditSeries2.TabIndex = 28;
            this.btnEditSeries2.Text = "Edit";
            this.btnEditSeries2.UseVisualStyleBackColor = true;
            this.btnEditSeries2.Click += new System.EventHandler(this.btnEditSeries2_Click);
            // 
            // cbxLevelSeries2
            // 
            this.cbxLevelSeries2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLevelSeries2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.cbxLevelSeries2.FormattingEnabled = true;
            this.cbxLevelSeries2.Location = new System.Drawing.Point(138, 205);
            this.cbxLevelSeries2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxLevelSeries2.Name = "cbxLevelSeries2";
            this.cbxLevelSeries2.Size = new System.Drawing.Size(247, 23);
            this.cbxLevelSeries2.TabIndex = 27;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(49, 205);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(82, 23);
            this.label21.TabIndex = 26;
            this.label21.Text = "Series 2:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnInterpReset);
            this.groupBox3.Controls.Add(this.btnInterpAssign);
            this.groupBox3.Location = new System.Drawing.Point(15, 612);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(267, 55);
            this.groupBox3.TabIndex = 33;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Interpolate Between Known Series";
            // 
            // btnInterpReset
            // 
            this.btnInterpReset.Location = new System.Drawing.Point(153, 22);
            this.btnInterpReset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInterpReset.Name = "btnInterpReset";
            this.btnInterpReset.Size = new System.Drawing.Size(96, 27);
            this.btnInterpReset.TabIndex = 32;
            this.btnInterpReset.Text = "Reset";
            this.toolTipBC.SetToolTip(this.btnInterpReset, "Reset the interpolated series for this group (retains \"known\" series).");
            this.btnInterpReset.UseVisualStyleBackColor = true;
            this.btnInterpReset.Click += new System.EventHandler(this.btnInterpReset_Click);
            // 
            // btnInterpAssign
            // 
            this.btnInterpAssign.Location = new System.Drawing.Point(20, 22);
            this.btnInterpAssign.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInterpAssign.Name = "btnInterpAssign";
            this.btnInterpAssign.Size = new System.Drawing.Size(96, 27);
            this.btnInterpAssign.TabIndex = 32;
            this.btnInterpAssign.Text = "Assign";
            this.toolTipBC.SetToolTip(this.btnInterpAssign, "From defined series, generates unique time series for each cell along the boundary.");
            this.btnInterpAssign.UseVisualStyleBackColor = true;
            this.btnInterpAssign.Click += new System.EventHandler(this.btnInterpAssign_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(899, 635);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 40;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(160, 76);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(247, 23);
            this.label17.TabIndex = 4;
            this.label17.Text = "Number of Harmonic Series:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.textBox1.Location = new System.Drawing.Point(408, 76);
            this.textBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(73, 23);
            this.textBox1.TabIndex = 5;
            // 
            // errorProviderBC
            // 
            this.errorProviderBC.ContainerControl = this;
            // 
            // btnUpdateAllCells
            // 
            this.btnUpdateAllCells.Location = new System.Drawing.Point(527, 633);
            this.btnUpdateAllCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUpdateAllCells.Name = "btnUpdateAllCells";
            this.btnUpdateAllCells.Size = new System.Drawing.Size(80, 27);
            this.btnUpdateAllCells.TabIndex = 41;
            this.btnUpdateAllCells.Text = "Update All";
            this.toolTipBC.SetToolTip(this.btnUpdateAllCells, "Update current setting for all cells  in current group.");
            this.btnUpdateAllCells.UseVisualStyleBackColor = true;
            this.btnUpdateAllCells.Click += new System.EventHandler(this.btnUpdateAllCells_Click);
            // 
            // frmBcOpen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1006, 678);
            this.Controls.Add(this.btnUpdateAllCells);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtGroupCount);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.txtSeriesCount);
            this.Controls.Add(this.btnFlatten);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBcOpen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "240419124";
            this.Text = "Open Boundary Conditions";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmBcOpen_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmBcOpen_HelpRequested);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConst)).EndInit();
            this.grpConst.ResumeLayout(false);
            this.grpVariable.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvVariable)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBC)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtGroupCount;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtSeriesCount;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtGroupNum;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnCellApply;
        private System.Windows.Forms.TextBox txtCellFactor;
        private System.Windows.Forms.DataGridView dgvConst;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox grpConst;
        private System.Windows.Forms.TextBox txtCellCount;
        private System.Windows.Forms.GroupBox grpVariable;
        private System.Windows.Forms.DataGridView dgvVariable;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnCellRemoveAll;
        private System.Windows.Forms.Button btnCellRemove;
        private System.Windows.Forms.Button btnCellAdd;
        private System.Windows.Forms.Button btnEditSeries;
        private System.Windows.Forms.TextBox txtCellBottom;
        private System.Windows.Forms.ComboBox cbxLevelSeries;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtCellDepth;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtCellWSEL;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtCellCol;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtCellRow;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCellIdx;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.RadioButton rdbSouth;
        private System.Windows.Forms.RadioButton rdbEast;
        private System.Windows.Forms.HScrollBar hsbCell;
        private System.Windows.Forms.TextBox txtCellNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cbxOpenType;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.RadioButton rdbWest;
        private System.Windows.Forms.RadioButton rdbNorth;
        private System.Windows.Forms.Button btnEditHarmonicData;
        private System.Windows.Forms.ComboBox cbxHarmonicSeries;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox txtTransition;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ErrorProvider errorProviderBC;
        private System.Windows.Forms.ToolTip toolTipBC;
        private System.Windows.Forms.Button btnAll;
        private System.Windows.Forms.Button btnEditSeries2;
        private System.Windows.Forms.Button btnFlatten;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnInterpReset;
        private System.Windows.Forms.Button btnInterpAssign;
        private System.Windows.Forms.ComboBox cbxLevelSeries2;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox cbxResidual;
        private System.Windows.Forms.Label lblResidual;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewButtonColumn ColumnShowDataSeries;
        private System.Windows.Forms.DataGridViewTextBoxColumn Constituent;
        private System.Windows.Forms.DataGridViewTextBoxColumn Bottom;
        private System.Windows.Forms.DataGridViewTextBoxColumn Surface;
        private System.Windows.Forms.Button btnUpdateAllCells;
    }
}
