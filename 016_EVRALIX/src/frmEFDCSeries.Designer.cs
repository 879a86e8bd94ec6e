namespace EVRALIX
{
    partial class frmEFDCSeries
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEFDCSeries));
            this.label1 = new System.Windows.Forms.Label();
            this.lbxSeries = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtXmin = new System.Windows.Forms.TextBox();
            this.txtXmax = new System.Windows.Forms.TextBox();
            this.txtYmax = new System.Windows.Forms.TextBox();
            this.txtYmin = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkShowSymbols = new System.Windows.Forms.CheckBox();
            this.cbxOutline = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label5 = new System.Windows.Forms.Label();
            this.nudOutline = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.cbxFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.nudSkipSymb = new System.Windows.Forms.NumericUpDown();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.chkSkipSymb = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.nudSize = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkShowLine = new System.Windows.Forms.CheckBox();
            this.cbxLineColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxLineStyle = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudLineWidth = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.tbxIdx = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtnPoints = new System.Windows.Forms.TextBox();
            this.tlsXVal = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.txbXValue = new System.Windows.Forms.ToolStripTextBox();
            this.btnAddX = new System.Windows.Forms.ToolStripButton();
            this.btnSubtractX = new System.Windows.Forms.ToolStripButton();
            this.btnMultX = new System.Windows.Forms.ToolStripButton();
            this.btnDivX = new System.Windows.Forms.ToolStripButton();
            this.btnAssignX = new System.Windows.Forms.ToolStripButton();
            this.tlsYVal = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.txbYValue = new System.Windows.Forms.ToolStripTextBox();
            this.btnAddY = new System.Windows.Forms.ToolStripButton();
            this.btnSubY = new System.Windows.Forms.ToolStripButton();
            this.btnMultY = new System.Windows.Forms.ToolStripButton();
            this.btnDivY = new System.Windows.Forms.ToolStripButton();
            this.btnAssignY = new System.Windows.Forms.ToolStripButton();
            this.rbnLineTranform = new System.Windows.Forms.RadioButton();
            this.rbnSerieEdit = new System.Windows.Forms.RadioButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chkBoxWhisker = new System.Windows.Forms.CheckBox();
            this.btnLegendSetting = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbRight = new System.Windows.Forms.RadioButton();
            this.rdbLeft = new System.Windows.Forms.RadioButton();
            this.chkShowinAxis = new System.Windows.Forms.CheckBox();
            this.chkShowBars = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbBottom = new System.Windows.Forms.RadioButton();
            this.rdbTop = new System.Windows.Forms.RadioButton();
            this.tbxInvalid = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnAddSubSeries = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rdLowPass = new System.Windows.Forms.RadioButton();
            this.txtHoursFilter = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.btnFilter = new System.Windows.Forms.Button();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.chkUsedInterval = new System.Windows.Forms.CheckBox();
            this.grdInterval = new System.Windows.Forms.DataGridView();
            this.Interval = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtInterval = new System.Windows.Forms.TextBox();
            this.btnApplyInterval = new System.Windows.Forms.Button();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.assignPrefixForSelectedLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.assignSurfixForSelectedLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findAndReplaceStringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameMultipleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipSymb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).BeginInit();
            this.groupBox6.SuspendLayout();
            this.tlsXVal.SuspendLayout();
            this.tlsYVal.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdInterval)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 10);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Data Series:";
            // 
            // lbxSeries
            // 
            this.lbxSeries.FormattingEnabled = true;
            this.lbxSeries.HorizontalScrollbar = true;
            this.lbxSeries.ItemHeight = 15;
            this.lbxSeries.Location = new System.Drawing.Point(16, 29);
            this.lbxSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lbxSeries.Name = "lbxSeries";
            this.lbxSeries.ScrollAlwaysVisible = true;
            this.lbxSeries.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxSeries.Size = new System.Drawing.Size(306, 259);
            this.lbxSeries.TabIndex = 1;
            this.toolTip1.SetToolTip(this.lbxSeries, "Please press F2 for more detail functions");
            this.lbxSeries.SelectedIndexChanged += new System.EventHandler(this.lbxSeries_SelectedIndexChanged);
            this.lbxSeries.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbxSeries_KeyDown);
            this.lbxSeries.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbxSeries_MouseDown);
            this.lbxSeries.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbxSeries_MouseUp);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 20);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Title:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(98, 22);
            this.txtTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(271, 23);
            this.txtTitle.TabIndex = 7;
            this.toolTip1.SetToolTip(this.txtTitle, "Press Enter Key to Apply Change");
            this.txtTitle.TextChanged += new System.EventHandler(this.txtTitle_TextChanged);
            this.txtTitle.Enter += new System.EventHandler(this.txtTitle_Enter);
            this.txtTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle_KeyDown);
            this.txtTitle.Leave += new System.EventHandler(this.txtTitle_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 53);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "X Range:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // txtXmin
            // 
            this.txtXmin.Enabled = false;
            this.txtXmin.Location = new System.Drawing.Point(98, 55);
            this.txtXmin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtXmin.Name = "txtXmin";
            this.txtXmin.ReadOnly = true;
            this.txtXmin.Size = new System.Drawing.Size(130, 23);
            this.txtXmin.TabIndex = 5;
            // 
            // txtXmax
            // 
            this.txtXmax.Enabled = false;
            this.txtXmax.Location = new System.Drawing.Point(239, 55);
            this.txtXmax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtXmax.Name = "txtXmax";
            this.txtXmax.ReadOnly = true;
            this.txtXmax.Size = new System.Drawing.Size(130, 23);
            this.txtXmax.TabIndex = 6;
            // 
            // txtYmax
            // 
            this.txtYmax.Enabled = false;
            this.txtYmax.Location = new System.Drawing.Point(239, 82);
            this.txtYmax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtYmax.Name = "txtYmax";
            this.txtYmax.ReadOnly = true;
            this.txtYmax.Size = new System.Drawing.Size(130, 23);
            this.txtYmax.TabIndex = 9;
            // 
            // txtYmin
            // 
            this.txtYmin.Enabled = false;
            this.txtYmin.Location = new System.Drawing.Point(98, 82);
            this.txtYmin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtYmin.Name = "txtYmin";
            this.txtYmin.ReadOnly = true;
            this.txtYmin.Size = new System.Drawing.Size(130, 23);
            this.txtYmin.TabIndex = 8;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(626, 490);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 25);
            this.btnOK.TabIndex = 35;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(721, 490);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 25);
            this.btnCancel.TabIndex = 36;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.groupBox5);
            this.groupBox3.Controls.Add(this.groupBox4);
            this.groupBox3.Location = new System.Drawing.Point(402, 157);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(407, 325);
            this.groupBox3.TabIndex = 36;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Line Formatting";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkShowSymbols);
            this.groupBox5.Controls.Add(this.cbxOutline);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.nudOutline);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.cbxFill);
            this.groupBox5.Controls.Add(this.nudSkipSymb);
            this.groupBox5.Controls.Add(this.cboType);
            this.groupBox5.Controls.Add(this.chkSkipSymb);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.nudSize);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.label16);
            this.groupBox5.Location = new System.Drawing.Point(14, 135);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.groupBox5.Size = new System.Drawing.Size(379, 171);
            this.groupBox5.TabIndex = 70;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Symbol Settings";
            // 
            // chkShowSymbols
            // 
            this.chkShowSymbols.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowSymbols.Location = new System.Drawing.Point(223, 13);
            this.chkShowSymbols.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowSymbols.Name = "chkShowSymbols";
            this.chkShowSymbols.Size = new System.Drawing.Size(134, 23);
            this.chkShowSymbols.TabIndex = 63;
            this.chkShowSymbols.Text = "Show Symbols";
            this.chkShowSymbols.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowSymbols.UseVisualStyleBackColor = true;
            this.chkShowSymbols.CheckedChanged += new System.EventHandler(this.chkShowSymbols_CheckedChanged);
            // 
            // cbxOutline
            // 
            this.cbxOutline.AnchorSize = new System.Drawing.Size(62, 24);
            this.cbxOutline.BackColor = System.Drawing.Color.White;
            this.cbxOutline.Color = System.Drawing.Color.White;
            this.cbxOutline.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxOutline.Location = new System.Drawing.Point(99, 102);
            this.cbxOutline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.cbxOutline.Name = "cbxOutline";
            this.cbxOutline.Size = new System.Drawing.Size(62, 24);
            this.cbxOutline.TabIndex = 16;
            this.cbxOutline.ColorChanged += new System.EventHandler(this.cbxOutline_ColorChanged);
            this.cbxOutline.Load += new System.EventHandler(this.cbxOutline_Load);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(168, 134);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(132, 23);
            this.label5.TabIndex = 10;
            this.label5.Text = "Skip Interval:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label5, "Symbol ");
            this.label5.Click += new System.EventHandler(this.label5_Click);
            // 
            // nudOutline
            // 
            this.nudOutline.DecimalPlaces = 1;
            this.nudOutline.Location = new System.Drawing.Point(302, 103);
            this.nudOutline.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudOutline.Name = "nudOutline";
            this.nudOutline.Size = new System.Drawing.Size(55, 23);
            this.nudOutline.TabIndex = 17;
            this.nudOutline.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOutline.ValueChanged += new System.EventHandler(this.nudOutline_ValueChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(167, 103);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(133, 23);
            this.label10.TabIndex = 60;
            this.label10.Text = "Outline Thickness:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label10.Click += new System.EventHandler(this.label10_Click);
            // 
            // cbxFill
            // 
            this.cbxFill.AnchorSize = new System.Drawing.Size(62, 24);
            this.cbxFill.BackColor = System.Drawing.Color.White;
            this.cbxFill.Color = System.Drawing.Color.White;
            this.cbxFill.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxFill.Location = new System.Drawing.Point(99, 72);
            this.cbxFill.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.cbxFill.Name = "cbxFill";
            this.cbxFill.Size = new System.Drawing.Size(62, 24);
            this.cbxFill.TabIndex = 14;
            this.cbxFill.ColorChanged += new System.EventHandler(this.cbxFill_ColorChanged);
            this.cbxFill.Load += new System.EventHandler(this.cbxFill_Load);
            // 
            // nudSkipSymb
            // 
            this.nudSkipSymb.Enabled = false;
            this.nudSkipSymb.Location = new System.Drawing.Point(302, 134);
            this.nudSkipSymb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudSkipSymb.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.nudSkipSymb.Name = "nudSkipSymb";
            this.nudSkipSymb.Size = new System.Drawing.Size(55, 23);
            this.nudSkipSymb.TabIndex = 19;
            this.toolTip1.SetToolTip(this.nudSkipSymb, "Show the symbol once each interval");
            this.nudSkipSymb.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nudSkipSymb.ValueChanged += new System.EventHandler(this.nudSkipSymb_ValueChanged);
            // 
            // cboType
            // 
            this.cboType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.FormattingEnabled = true;
            this.cboType.Location = new System.Drawing.Point(99, 43);
            this.cboType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(257, 24);
            this.cboType.TabIndex = 13;
            this.cboType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboType_DrawItem);
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // chkSkipSymb
            // 
            this.chkSkipSymb.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSkipSymb.Location = new System.Drawing.Point(18, 134);
            this.chkSkipSymb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSkipSymb.Name = "chkSkipSymb";
            this.chkSkipSymb.Size = new System.Drawing.Size(144, 23);
            this.chkSkipSymb.TabIndex = 18;
            this.chkSkipSymb.Text = "Skip Symbol";
            this.chkSkipSymb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSkipSymb.UseVisualStyleBackColor = true;
            this.chkSkipSymb.CheckedChanged += new System.EventHandler(this.chkSkipSymb_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(14, 41);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(83, 23);
            this.label9.TabIndex = 59;
            this.label9.Text = "Style:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label9.Click += new System.EventHandler(this.label9_Click);
            // 
            // nudSize
            // 
            this.nudSize.DecimalPlaces = 1;
            this.nudSize.Location = new System.Drawing.Point(302, 73);
            this.nudSize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new System.Drawing.Size(55, 23);
            this.nudSize.TabIndex = 15;
            this.nudSize.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.nudSize.ValueChanged += new System.EventHandler(this.nudSize_ValueChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(225, 73);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(75, 23);
            this.label11.TabIndex = 60;
            this.label11.Text = "Size:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(16, 73);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(83, 23);
            this.label12.TabIndex = 61;
            this.label12.Text = "Fill Color:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label12.Click += new System.EventHandler(this.label12_Click);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(9, 103);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(90, 23);
            this.label16.TabIndex = 61;
            this.label16.Text = "Outline Color:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label16.Click += new System.EventHandler(this.label16_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkShowLine);
            this.groupBox4.Controls.Add(this.cbxLineColor);
            this.groupBox4.Controls.Add(this.cbxLineStyle);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.nudLineWidth);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Location = new System.Drawing.Point(14, 23);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(379, 106);
            this.groupBox4.TabIndex = 55;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Line Settings";
            // 
            // chkShowLine
            // 
            this.chkShowLine.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowLine.Location = new System.Drawing.Point(183, 13);
            this.chkShowLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowLine.Name = "chkShowLine";
            this.chkShowLine.Size = new System.Drawing.Size(174, 23);
            this.chkShowLine.TabIndex = 12;
            this.chkShowLine.Text = "Show Line";
            this.chkShowLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowLine.UseVisualStyleBackColor = true;
            this.chkShowLine.CheckedChanged += new System.EventHandler(this.chkShowLine_CheckedChanged);
            // 
            // cbxLineColor
            // 
            this.cbxLineColor.AnchorSize = new System.Drawing.Size(77, 24);
            this.cbxLineColor.BackColor = System.Drawing.Color.White;
            this.cbxLineColor.Color = System.Drawing.Color.White;
            this.cbxLineColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxLineColor.Location = new System.Drawing.Point(99, 70);
            this.cbxLineColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.cbxLineColor.Name = "cbxLineColor";
            this.cbxLineColor.Size = new System.Drawing.Size(77, 24);
            this.cbxLineColor.TabIndex = 10;
            this.cbxLineColor.ColorChanged += new System.EventHandler(this.cbxLineColor_ColorChanged);
            this.cbxLineColor.Load += new System.EventHandler(this.cbxLineColor_Load);
            // 
            // cbxLineStyle
            // 
            this.cbxLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLineStyle.FormattingEnabled = true;
            this.cbxLineStyle.Location = new System.Drawing.Point(99, 42);
            this.cbxLineStyle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxLineStyle.Name = "cbxLineStyle";
            this.cbxLineStyle.Size = new System.Drawing.Size(257, 24);
            this.cbxLineStyle.TabIndex = 9;
            this.cbxLineStyle.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxLineStyle_DrawItem);
            this.cbxLineStyle.SelectedIndexChanged += new System.EventHandler(this.cbxLineStyle_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(14, 40);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 23);
            this.label6.TabIndex = 8;
            this.label6.Text = "Style:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label6.Click += new System.EventHandler(this.label6_Click);
            // 
            // nudLineWidth
            // 
            this.nudLineWidth.DecimalPlaces = 1;
            this.nudLineWidth.Location = new System.Drawing.Point(302, 71);
            this.nudLineWidth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLineWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudLineWidth.Name = "nudLineWidth";
            this.nudLineWidth.Size = new System.Drawing.Size(55, 23);
            this.nudLineWidth.TabIndex = 11;
            this.nudLineWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLineWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLineWidth.ValueChanged += new System.EventHandler(this.nudLineWidth_ValueChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(226, 71);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(74, 23);
            this.label7.TabIndex = 5;
            this.label7.Text = "Width:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label7.Click += new System.EventHandler(this.label7_Click);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 71);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 23);
            this.label8.TabIndex = 3;
            this.label8.Text = "Color:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label8.Click += new System.EventHandler(this.label8_Click);
            // 
            // btnUp
            // 
            this.btnUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnUp.Location = new System.Drawing.Point(342, 151);
            this.btnUp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(34, 58);
            this.btnUp.TabIndex = 5;
            this.btnUp.Text = "&Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(342, 226);
            this.btnDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(34, 62);
            this.btnDown.TabIndex = 6;
            this.btnDown.Text = "&Dn";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label15);
            this.groupBox6.Controls.Add(this.tbxIdx);
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.txtTitle);
            this.groupBox6.Controls.Add(this.label14);
            this.groupBox6.Controls.Add(this.label13);
            this.groupBox6.Controls.Add(this.label3);
            this.groupBox6.Controls.Add(this.txtXmin);
            this.groupBox6.Controls.Add(this.txtnPoints);
            this.groupBox6.Controls.Add(this.txtYmin);
            this.groupBox6.Controls.Add(this.txtXmax);
            this.groupBox6.Controls.Add(this.txtYmax);
            this.groupBox6.Location = new System.Drawing.Point(402, 10);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(407, 147);
            this.groupBox6.TabIndex = 36;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Series Information";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(10, 113);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(85, 23);
            this.label15.TabIndex = 10;
            this.label15.Text = "Index:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label15.Click += new System.EventHandler(this.label15_Click);
            // 
            // tbxIdx
            // 
            this.tbxIdx.Enabled = false;
            this.tbxIdx.Location = new System.Drawing.Point(98, 115);
            this.tbxIdx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxIdx.Name = "tbxIdx";
            this.tbxIdx.ReadOnly = true;
            this.tbxIdx.Size = new System.Drawing.Size(45, 23);
            this.tbxIdx.TabIndex = 11;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(162, 113);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(130, 23);
            this.label14.TabIndex = 4;
            this.label14.Text = "Number of Points:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label14.Click += new System.EventHandler(this.label14_Click);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(10, 80);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(85, 23);
            this.label13.TabIndex = 4;
            this.label13.Text = "Y Range:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label13.Click += new System.EventHandler(this.label13_Click);
            // 
            // txtnPoints
            // 
            this.txtnPoints.Enabled = false;
            this.txtnPoints.Location = new System.Drawing.Point(293, 115);
            this.txtnPoints.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtnPoints.Name = "txtnPoints";
            this.txtnPoints.ReadOnly = true;
            this.txtnPoints.Size = new System.Drawing.Size(78, 23);
            this.txtnPoints.TabIndex = 8;
            // 
            // tlsXVal
            // 
            this.tlsXVal.Dock = System.Windows.Forms.DockStyle.None;
            this.tlsXVal.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlsXVal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.txbXValue,
            this.btnAddX,
            this.btnSubtractX,
            this.btnMultX,
            this.btnDivX,
            this.btnAssignX});
            this.tlsXVal.Location = new System.Drawing.Point(29, 88);
            this.tlsXVal.Name = "tlsXVal";
            this.tlsXVal.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.tlsXVal.Size = new System.Drawing.Size(264, 27);
            this.tlsXVal.TabIndex = 37;
            this.tlsXVal.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(48, 24);
            this.toolStripLabel1.Text = "X Value:";
            // 
            // txbXValue
            // 
            this.txbXValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txbXValue.Name = "txbXValue";
            this.txbXValue.Size = new System.Drawing.Size(81, 27);
            this.txbXValue.Text = "0.00";
            this.txbXValue.ToolTipText = "Apply math operation to selected values";
            // 
            // btnAddX
            // 
            this.btnAddX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddX.Image = global::EVRALIX.Properties.Resources._51;
            this.btnAddX.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddX.Name = "btnAddX";
            this.btnAddX.Size = new System.Drawing.Size(24, 24);
            this.btnAddX.Tag = "2";
            this.btnAddX.Text = "Add selected column with a number";
            this.btnAddX.ToolTipText = "Add selected values with a number";
            this.btnAddX.Click += new System.EventHandler(this.btnAssignXValue_Click);
            // 
            // btnSubtractX
            // 
            this.btnSubtractX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSubtractX.Image = global::EVRALIX.Properties.Resources._50;
            this.btnSubtractX.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSubtractX.Name = "btnSubtractX";
            this.btnSubtractX.Size = new System.Drawing.Size(24, 24);
            this.btnSubtractX.Tag = "3";
            this.btnSubtractX.Text = "Subtract selected column with a number";
            this.btnSubtractX.ToolTipText = "Subtract selected values with a number";
            this.btnSubtractX.Click += new System.EventHandler(this.btnAssignXValue_Click);
            // 
            // btnMultX
            // 
            this.btnMultX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMultX.Image = global::EVRALIX.Properties.Resources._54;
            this.btnMultX.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMultX.Name = "btnMultX";
            this.btnMultX.Size = new System.Drawing.Size(24, 24);
            this.btnMultX.Tag = "4";
            this.btnMultX.Text = "Multiply selected column with a number";
            this.btnMultX.ToolTipText = "Multiply selected values with a number";
            this.btnMultX.Click += new System.EventHandler(this.btnAssignXValue_Click);
            // 
            // btnDivX
            // 
            this.btnDivX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDivX.Image = global::EVRALIX.Properties.Resources._53;
            this.btnDivX.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDivX.Name = "btnDivX";
            this.btnDivX.Size = new System.Drawing.Size(24, 24);
            this.btnDivX.Tag = "5";
            this.btnDivX.Text = "Divide selected column by a number";
            this.btnDivX.ToolTipText = "Divide selected values by a number";
            this.btnDivX.Click += new System.EventHandler(this.btnAssignXValue_Click);
            // 
            // btnAssignX
            // 
            this.btnAssignX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAssignX.Image = global::EVRALIX.Properties.Resources._52;
            this.btnAssignX.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAssignX.Name = "btnAssignX";
            this.btnAssignX.Size = new System.Drawing.Size(24, 24);
            this.btnAssignX.Tag = "1";
            this.btnAssignX.Text = "Assign value to selected column";
            this.btnAssignX.ToolTipText = "Assign specified value to selected cells";
            this.btnAssignX.Click += new System.EventHandler(this.btnAssignXValue_Click);
            // 
            // tlsYVal
            // 
            this.tlsYVal.Dock = System.Windows.Forms.DockStyle.None;
            this.tlsYVal.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlsYVal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel2,
            this.txbYValue,
            this.btnAddY,
            this.btnSubY,
            this.btnMultY,
            this.btnDivY,
            this.btnAssignY});
            this.tlsYVal.Location = new System.Drawing.Point(29, 47);
            this.tlsYVal.Name = "tlsYVal";
            this.tlsYVal.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.tlsYVal.Size = new System.Drawing.Size(264, 27);
            this.tlsYVal.TabIndex = 37;
            this.tlsYVal.Text = "toolStrip1";
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(48, 24);
            this.toolStripLabel2.Text = "Y Value:";
            // 
            // txbYValue
            // 
            this.txbYValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txbYValue.Name = "txbYValue";
            this.txbYValue.Size = new System.Drawing.Size(81, 27);
            this.txbYValue.Text = "0.00";
            this.txbYValue.ToolTipText = "Apply math operation to selected values";
            // 
            // btnAddY
            // 
            this.btnAddY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAddY.Image = global::EVRALIX.Properties.Resources._51;
            this.btnAddY.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddY.Name = "btnAddY";
            this.btnAddY.Size = new System.Drawing.Size(24, 24);
            this.btnAddY.Tag = "2";
            this.btnAddY.Text = "Add selected column with a number";
            this.btnAddY.ToolTipText = "Add selected values with a number";
            this.btnAddY.Click += new System.EventHandler(this.btnAssignYValue_Click);
            // 
            // btnSubY
            // 
            this.btnSubY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSubY.Image = global::EVRALIX.Properties.Resources._50;
            this.btnSubY.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSubY.Name = "btnSubY";
            this.btnSubY.Size = new System.Drawing.Size(24, 24);
            this.btnSubY.Tag = "3";
            this.btnSubY.Text = "Subtract selected column with a number";
            this.btnSubY.ToolTipText = "Subtract selected values with a number";
            this.btnSubY.Click += new System.EventHandler(this.btnAssignYValue_Click);
            // 
            // btnMultY
            // 
            this.btnMultY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMultY.Image = global::EVRALIX.Properties.Resources._54;
            this.btnMultY.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMultY.Name = "btnMultY";
            this.btnMultY.Size = new System.Drawing.Size(24, 24);
            this.btnMultY.Tag = "4";
            this.btnMultY.Text = "Multiply selected column with a number";
            this.btnMultY.ToolTipText = "Multiply selected values with a number";
            this.btnMultY.Click += new System.EventHandler(this.btnAssignYValue_Click);
            // 
            // btnDivY
            // 
            this.btnDivY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDivY.Image = global::EVRALIX.Properties.Resources._53;
            this.btnDivY.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDivY.Name = "btnDivY";
            this.btnDivY.Size = new System.Drawing.Size(24, 24);
            this.btnDivY.Tag = "5";
            this.btnDivY.Text = "Divide selected column by a number";
            this.btnDivY.ToolTipText = "Divide selected values by a number";
            this.btnDivY.Click += new System.EventHandler(this.btnAssignYValue_Click);
            // 
            // btnAssignY
            // 
            this.btnAssignY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAssignY.Image = global::EVRALIX.Properties.Resources._52;
            this.btnAssignY.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAssignY.Name = "btnAssignY";
            this.btnAssignY.Size = new System.Drawing.Size(24, 24);
            this.btnAssignY.Tag = "1";
            this.btnAssignY.Text = "Assign value to selected column";
            this.btnAssignY.ToolTipText = "Assign specified value to selected cells";
            this.btnAssignY.Click += new System.EventHandler(this.btnAssignYValue_Click);
            // 
            // rbnLineTranform
            // 
            this.rbnLineTranform.AutoSize = true;
            this.rbnLineTranform.Location = new System.Drawing.Point(33, 20);
            this.rbnLineTranform.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnLineTranform.Name = "rbnLineTranform";
            this.rbnLineTranform.Size = new System.Drawing.Size(126, 19);
            this.rbnLineTranform.TabIndex = 29;
            this.rbnLineTranform.TabStop = true;
            this.rbnLineTranform.Text = "Line Tranformation";
            this.rbnLineTranform.UseVisualStyleBackColor = true;
            this.rbnLineTranform.Visible = false;
            this.rbnLineTranform.CheckedChanged += new System.EventHandler(this.rbnLineTranform_CheckedChanged);
            this.rbnLineTranform.Click += new System.EventHandler(this.rbnLineTranform_CheckedChanged);
            // 
            // rbnSerieEdit
            // 
            this.rbnSerieEdit.AutoSize = true;
            this.rbnSerieEdit.Location = new System.Drawing.Point(201, 20);
            this.rbnSerieEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnSerieEdit.Name = "rbnSerieEdit";
            this.rbnSerieEdit.Size = new System.Drawing.Size(95, 19);
            this.rbnSerieEdit.TabIndex = 30;
            this.rbnSerieEdit.TabStop = true;
            this.rbnSerieEdit.Text = "Series Editing";
            this.rbnSerieEdit.UseVisualStyleBackColor = true;
            this.rbnSerieEdit.Visible = false;
            this.rbnSerieEdit.CheckedChanged += new System.EventHandler(this.rbnSerieEdit_CheckedChanged);
            this.rbnSerieEdit.Click += new System.EventHandler(this.rbnSerieEdit_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(14, 295);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(382, 187);
            this.tabControl1.TabIndex = 38;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.chkBoxWhisker);
            this.tabPage1.Controls.Add(this.btnLegendSetting);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.chkShowinAxis);
            this.tabPage1.Controls.Add(this.chkShowBars);
            this.tabPage1.Controls.Add(this.chkVisible);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.tbxInvalid);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(374, 159);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Gereral Options";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // chkBoxWhisker
            // 
            this.chkBoxWhisker.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBoxWhisker.Location = new System.Drawing.Point(186, 39);
            this.chkBoxWhisker.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBoxWhisker.Name = "chkBoxWhisker";
            this.chkBoxWhisker.Size = new System.Drawing.Size(163, 20);
            this.chkBoxWhisker.TabIndex = 28;
            this.chkBoxWhisker.Text = "Show as Box && Whisker";
            this.chkBoxWhisker.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkBoxWhisker.UseVisualStyleBackColor = true;
            this.chkBoxWhisker.CheckedChanged += new System.EventHandler(this.chkBoxWhisker_CheckedChanged);
            // 
            // btnLegendSetting
            // 
            this.btnLegendSetting.Location = new System.Drawing.Point(24, 35);
            this.btnLegendSetting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLegendSetting.Name = "btnLegendSetting";
            this.btnLegendSetting.Size = new System.Drawing.Size(133, 27);
            this.btnLegendSetting.TabIndex = 23;
            this.btnLegendSetting.Text = "Legend Formatting";
            this.btnLegendSetting.UseVisualStyleBackColor = true;
            this.btnLegendSetting.Click += new System.EventHandler(this.btnLegendSetting_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbRight);
            this.groupBox2.Controls.Add(this.rdbLeft);
            this.groupBox2.Location = new System.Drawing.Point(215, 69);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(134, 45);
            this.groupBox2.TabIndex = 43;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Y-Axis";
            // 
            // rdbRight
            // 
            this.rdbRight.AutoSize = true;
            this.rdbRight.Location = new System.Drawing.Point(68, 16);
            this.rdbRight.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRight.Name = "rdbRight";
            this.rdbRight.Size = new System.Drawing.Size(53, 19);
            this.rdbRight.TabIndex = 27;
            this.rdbRight.TabStop = true;
            this.rdbRight.Text = "Right";
            this.rdbRight.UseVisualStyleBackColor = true;
            this.rdbRight.CheckedChanged += new System.EventHandler(this.rdbRight_CheckedChanged);
            this.rdbRight.Click += new System.EventHandler(this.rdbRight_Click);
            // 
            // rdbLeft
            // 
            this.rdbLeft.AutoSize = true;
            this.rdbLeft.Location = new System.Drawing.Point(7, 16);
            this.rdbLeft.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbLeft.Name = "rdbLeft";
            this.rdbLeft.Size = new System.Drawing.Size(45, 19);
            this.rdbLeft.TabIndex = 26;
            this.rdbLeft.TabStop = true;
            this.rdbLeft.Text = "Left";
            this.rdbLeft.UseVisualStyleBackColor = true;
            this.rdbLeft.CheckedChanged += new System.EventHandler(this.rdbLeft_CheckedChanged);
            this.rdbLeft.Click += new System.EventHandler(this.rdbLeft_Click);
            // 
            // chkShowinAxis
            // 
            this.chkShowinAxis.Location = new System.Drawing.Point(24, 124);
            this.chkShowinAxis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowinAxis.Name = "chkShowinAxis";
            this.chkShowinAxis.Size = new System.Drawing.Size(145, 21);
            this.chkShowinAxis.TabIndex = 21;
            this.chkShowinAxis.Text = "Show in Axis Title";
            this.toolTip1.SetToolTip(this.chkShowinAxis, "Show selected data series in Axis Settings (Title, Unit, Scale, ...)");
            this.chkShowinAxis.UseVisualStyleBackColor = true;
            this.chkShowinAxis.CheckedChanged += new System.EventHandler(this.chkShowTitle_CheckedChanged);
            // 
            // chkShowBars
            // 
            this.chkShowBars.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowBars.Location = new System.Drawing.Point(217, 12);
            this.chkShowBars.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowBars.Name = "chkShowBars";
            this.chkShowBars.Size = new System.Drawing.Size(132, 20);
            this.chkShowBars.TabIndex = 21;
            this.chkShowBars.Text = "Show as Bars";
            this.chkShowBars.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowBars.UseVisualStyleBackColor = true;
            this.chkShowBars.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(24, 12);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(108, 20);
            this.chkVisible.TabIndex = 20;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbBottom);
            this.groupBox1.Controls.Add(this.rdbTop);
            this.groupBox1.Location = new System.Drawing.Point(24, 68);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(134, 45);
            this.groupBox1.TabIndex = 42;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "X-Axis";
            // 
            // rdbBottom
            // 
            this.rdbBottom.AutoSize = true;
            this.rdbBottom.Location = new System.Drawing.Point(65, 17);
            this.rdbBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBottom.Name = "rdbBottom";
            this.rdbBottom.Size = new System.Drawing.Size(65, 19);
            this.rdbBottom.TabIndex = 25;
            this.rdbBottom.TabStop = true;
            this.rdbBottom.Text = "Bottom";
            this.rdbBottom.UseVisualStyleBackColor = true;
            this.rdbBottom.CheckedChanged += new System.EventHandler(this.rdbBottom_CheckedChanged);
            this.rdbBottom.Click += new System.EventHandler(this.rdbBottom_Click);
            // 
            // rdbTop
            // 
            this.rdbTop.AutoSize = true;
            this.rdbTop.Location = new System.Drawing.Point(7, 17);
            this.rdbTop.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTop.Name = "rdbTop";
            this.rdbTop.Size = new System.Drawing.Size(45, 19);
            this.rdbTop.TabIndex = 24;
            this.rdbTop.TabStop = true;
            this.rdbTop.Text = "Top";
            this.rdbTop.UseVisualStyleBackColor = true;
            this.rdbTop.CheckedChanged += new System.EventHandler(this.rdbTop_CheckedChanged);
            this.rdbTop.Click += new System.EventHandler(this.rdbTop_Click);
            // 
            // tbxInvalid
            // 
            this.tbxInvalid.Location = new System.Drawing.Point(275, 122);
            this.tbxInvalid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxInvalid.Name = "tbxInvalid";
            this.tbxInvalid.Size = new System.Drawing.Size(73, 23);
            this.tbxInvalid.TabIndex = 22;
            this.tbxInvalid.TextChanged += new System.EventHandler(this.tbxInvalid_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(176, 122);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(97, 23);
            this.label4.TabIndex = 38;
            this.label4.Text = "Invalid Flag:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.rbnLineTranform);
            this.tabPage2.Controls.Add(this.tlsXVal);
            this.tabPage2.Controls.Add(this.tlsYVal);
            this.tabPage2.Controls.Add(this.rbnSerieEdit);
            this.tabPage2.Controls.Add(this.btnAddSubSeries);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(374, 159);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Transform/Edit Series";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnAddSubSeries
            // 
            this.btnAddSubSeries.Location = new System.Drawing.Point(121, 120);
            this.btnAddSubSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddSubSeries.Name = "btnAddSubSeries";
            this.btnAddSubSeries.Size = new System.Drawing.Size(146, 25);
            this.btnAddSubSeries.TabIndex = 4;
            this.btnAddSubSeries.Text = "Add/Subtract Series";
            this.btnAddSubSeries.UseVisualStyleBackColor = true;
            this.btnAddSubSeries.Click += new System.EventHandler(this.btnAddSubSeries_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.radioButton1);
            this.tabPage3.Controls.Add(this.rdLowPass);
            this.tabPage3.Controls.Add(this.txtHoursFilter);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.btnFilter);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Size = new System.Drawing.Size(374, 159);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Filters";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(180, 65);
            this.radioButton1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(106, 19);
            this.radioButton1.TabIndex = 33;
            this.radioButton1.Text = "High Pass Filter";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // rdLowPass
            // 
            this.rdLowPass.AutoSize = true;
            this.rdLowPass.Checked = true;
            this.rdLowPass.Location = new System.Drawing.Point(42, 65);
            this.rdLowPass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdLowPass.Name = "rdLowPass";
            this.rdLowPass.Size = new System.Drawing.Size(102, 19);
            this.rdLowPass.TabIndex = 32;
            this.rdLowPass.TabStop = true;
            this.rdLowPass.Text = "Low Pass Filter";
            this.rdLowPass.UseVisualStyleBackColor = true;
            // 
            // txtHoursFilter
            // 
            this.txtHoursFilter.Location = new System.Drawing.Point(103, 21);
            this.txtHoursFilter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHoursFilter.Name = "txtHoursFilter";
            this.txtHoursFilter.Size = new System.Drawing.Size(69, 23);
            this.txtHoursFilter.TabIndex = 31;
            this.txtHoursFilter.Text = "2";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(28, 19);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(68, 23);
            this.label17.TabIndex = 48;
            this.label17.Text = "Hours:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnFilter
            // 
            this.btnFilter.Location = new System.Drawing.Point(42, 100);
            this.btnFilter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(108, 27);
            this.btnFilter.TabIndex = 34;
            this.btnFilter.Text = "Apply Filter";
            this.btnFilter.UseVisualStyleBackColor = true;
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label19);
            this.tabPage4.Controls.Add(this.label18);
            this.tabPage4.Controls.Add(this.chkUsedInterval);
            this.tabPage4.Controls.Add(this.grdInterval);
            this.tabPage4.Controls.Add(this.txtInterval);
            this.tabPage4.Controls.Add(this.btnApplyInterval);
            this.tabPage4.Location = new System.Drawing.Point(4, 24);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Size = new System.Drawing.Size(374, 159);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Gaps";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label19
            // 
            this.label19.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label19.Location = new System.Drawing.Point(82, 8);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(138, 21);
            this.label19.TabIndex = 63;
            this.label19.Text = "Maximum Gap (hours):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label19, "Maximum allowable data gap.  Gaps larger will be flagged as missing.");
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(20, 35);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(326, 16);
            this.label18.TabIndex = 62;
            this.label18.Text = "Data Gap Summary (current line)";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkUsedInterval
            // 
            this.chkUsedInterval.Location = new System.Drawing.Point(23, 7);
            this.chkUsedInterval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkUsedInterval.Name = "chkUsedInterval";
            this.chkUsedInterval.Size = new System.Drawing.Size(59, 23);
            this.chkUsedInterval.TabIndex = 53;
            this.chkUsedInterval.Text = "Use";
            this.toolTip1.SetToolTip(this.chkUsedInterval, "Use this option to remove a straight line if data time series has gaps (missing data)");
            this.chkUsedInterval.UseVisualStyleBackColor = true;
            this.chkUsedInterval.CheckedChanged += new System.EventHandler(this.chkUsedInterval_CheckedChanged);
            // 
            // grdInterval
            // 
            this.grdInterval.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdInterval.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Interval,
            this.Count});
            this.grdInterval.Location = new System.Drawing.Point(23, 57);
            this.grdInterval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grdInterval.Name = "grdInterval";
            this.grdInterval.RowHeadersVisible = false;
            this.grdInterval.RowHeadersWidth = 62;
            this.grdInterval.Size = new System.Drawing.Size(334, 93);
            this.grdInterval.TabIndex = 52;
            this.grdInterval.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdInterval_CellClick);
            // 
            // Interval
            // 
            this.Interval.DataPropertyName = "Interval";
            this.Interval.HeaderText = "Data Gap (hours)";
            this.Interval.MinimumWidth = 8;
            this.Interval.Name = "Interval";
            this.Interval.Width = 130;
            // 
            // Count
            // 
            this.Count.DataPropertyName = "Count";
            this.Count.HeaderText = "Number of Data Gaps";
            this.Count.MinimumWidth = 8;
            this.Count.Name = "Count";
            this.Count.Width = 135;
            // 
            // txtInterval
            // 
            this.txtInterval.Location = new System.Drawing.Point(223, 7);
            this.txtInterval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new System.Drawing.Size(48, 23);
            this.txtInterval.TabIndex = 49;
            this.txtInterval.Text = "2";
            // 
            // btnApplyInterval
            // 
            this.btnApplyInterval.Location = new System.Drawing.Point(276, 5);
            this.btnApplyInterval.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnApplyInterval.Name = "btnApplyInterval";
            this.btnApplyInterval.Size = new System.Drawing.Size(80, 27);
            this.btnApplyInterval.TabIndex = 50;
            this.btnApplyInterval.Text = "Apply";
            this.btnApplyInterval.UseVisualStyleBackColor = true;
            this.btnApplyInterval.Click += new System.EventHandler(this.btnApplyInterval_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLoad,
            this.mnuSave,
            this.mnuDelete,
            this.selectToolStripMenuItem,
            this.assignPrefixForSelectedLinesToolStripMenuItem,
            this.assignSurfixForSelectedLinesToolStripMenuItem,
            this.findAndReplaceStringToolStripMenuItem,
            this.renameMultipleToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(233, 180);
            // 
            // mnuLoad
            // 
            this.mnuLoad.Name = "mnuLoad";
            this.mnuLoad.Size = new System.Drawing.Size(232, 22);
            this.mnuLoad.Text = "Load Style";
            this.mnuLoad.Click += new System.EventHandler(this.mnuLoad_Click);
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new System.Drawing.Size(232, 22);
            this.mnuSave.Text = "Save Style";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(232, 22);
            this.mnuDelete.Text = "Delete Lines";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            this.selectToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.selectToolStripMenuItem.Text = "Select ALL or NONE";
            this.selectToolStripMenuItem.Click += new System.EventHandler(this.selectToolStripMenuItem_Click);
            // 
            // assignPrefixForSelectedLinesToolStripMenuItem
            // 
            this.assignPrefixForSelectedLinesToolStripMenuItem.Name = "assignPrefixForSelectedLinesToolStripMenuItem";
            this.assignPrefixForSelectedLinesToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.assignPrefixForSelectedLinesToolStripMenuItem.Text = "Assign Prefix for selected lines";
            this.assignPrefixForSelectedLinesToolStripMenuItem.Click += new System.EventHandler(this.assignPrefixForSelectedLinesToolStripMenuItem_Click);
            // 
            // assignSurfixForSelectedLinesToolStripMenuItem
            // 
            this.assignSurfixForSelectedLinesToolStripMenuItem.Name = "assignSurfixForSelectedLinesToolStripMenuItem";
            this.assignSurfixForSelectedLinesToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.assignSurfixForSelectedLinesToolStripMenuItem.Text = "Assign Suffix for selected lines";
            this.assignSurfixForSelectedLinesToolStripMenuItem.Click += new System.EventHandler(this.assignSurfixForSelectedLinesToolStripMenuItem_Click);
            // 
            // findAndReplaceStringToolStripMenuItem
            // 
            this.findAndReplaceStringToolStripMenuItem.Name = "findAndReplaceStringToolStripMenuItem";
            this.findAndReplaceStringToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.findAndReplaceStringToolStripMenuItem.Text = "Find and Replace String";
            this.findAndReplaceStringToolStripMenuItem.Click += new System.EventHandler(this.findAndReplaceStringToolStripMenuItem_Click);
            // 
            // renameMultipleToolStripMenuItem
            // 
            this.renameMultipleToolStripMenuItem.Name = "renameMultipleToolStripMenuItem";
            this.renameMultipleToolStripMenuItem.Size = new System.Drawing.Size(232, 22);
            this.renameMultipleToolStripMenuItem.Text = "Multi - Rename Tool";
            this.renameMultipleToolStripMenuItem.Visible = false;
            this.renameMultipleToolStripMenuItem.Click += new System.EventHandler(this.renameMultipleToolStripMenuItem_Click);
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(330, 28);
            this.btnLoad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(59, 25);
            this.btnLoad.TabIndex = 2;
            this.btnLoad.Text = "&Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.mnuLoad_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(330, 61);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(59, 25);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(330, 95);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(59, 25);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // frmEFDCSeries
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(822, 530);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbxSeries);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEFDCSeries";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "245137628";
            this.Text = "Data Series Plotting Controls";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmEFDCSeries_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmEFDCSeries_HelpRequested);
            this.groupBox3.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudOutline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipSymb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).EndInit();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tlsXVal.ResumeLayout(false);
            this.tlsXVal.PerformLayout();
            this.tlsYVal.ResumeLayout(false);
            this.tlsYVal.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdInterval)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lbxSeries;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtXmin;
        private System.Windows.Forms.TextBox txtXmax;
        private System.Windows.Forms.TextBox txtYmax;
        private System.Windows.Forms.TextBox txtYmin;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtnPoints;
        private System.Windows.Forms.ToolStrip tlsXVal;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox txbXValue;
        private System.Windows.Forms.ToolStripButton btnAddX;
        private System.Windows.Forms.ToolStripButton btnSubtractX;
        private System.Windows.Forms.ToolStripButton btnMultX;
        private System.Windows.Forms.ToolStripButton btnDivX;
        private System.Windows.Forms.ToolStripButton btnAssignX;
        private System.Windows.Forms.ToolStrip tlsYVal;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripTextBox txbYValue;
        private System.Windows.Forms.ToolStripButton btnAddY;
        private System.Windows.Forms.ToolStripButton btnSubY;
        private System.Windows.Forms.ToolStripButton btnMultY;
        private System.Windows.Forms.ToolStripButton btnDivY;
        private System.Windows.Forms.ToolStripButton btnAssignY;
        private System.Windows.Forms.RadioButton rbnLineTranform;
        private System.Windows.Forms.RadioButton rbnSerieEdit;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbRight;
        private System.Windows.Forms.RadioButton rdbLeft;
        private System.Windows.Forms.CheckBox chkShowBars;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbBottom;
        private System.Windows.Forms.RadioButton rdbTop;
        private System.Windows.Forms.TextBox tbxInvalid;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuLoad;
        private System.Windows.Forms.ToolStripMenuItem mnuSave;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        private System.Windows.Forms.Button btnLegendSetting;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbxIdx;
        private System.Windows.Forms.NumericUpDown nudSkipSymb;
        private System.Windows.Forms.CheckBox chkSkipSymb;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox4;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxLineColor;
        private System.Windows.Forms.ComboBox cbxLineStyle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudLineWidth;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox5;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxOutline;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxFill;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudOutline;
        private System.Windows.Forms.NumericUpDown nudSize;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button btnFilter;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.CheckBox chkUsedInterval;
        private System.Windows.Forms.DataGridView grdInterval;
        private System.Windows.Forms.TextBox txtInterval;
        private System.Windows.Forms.Button btnApplyInterval;
        private System.Windows.Forms.TextBox txtHoursFilter;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton rdLowPass;
        private System.Windows.Forms.CheckBox chkBoxWhisker;
        private System.Windows.Forms.Button btnAddSubSeries;
        private System.Windows.Forms.ToolStripMenuItem selectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem assignPrefixForSelectedLinesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem assignSurfixForSelectedLinesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findAndReplaceStringToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkShowinAxis;
        private System.Windows.Forms.ToolStripMenuItem renameMultipleToolStripMenuItem;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox chkShowSymbols;
        private System.Windows.Forms.DataGridViewTextBoxColumn Interval;
        private System.Windows.Forms.DataGridViewTextBoxColumn Count;
        private System.Windows.Forms.CheckBox chkShowLine;
        private System.Windows.Forms.CheckBox chkVisible;
    }
}
