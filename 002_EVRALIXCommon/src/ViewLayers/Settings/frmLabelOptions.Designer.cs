namespace EVRALIX.Common.ViewLayers.Settings
{
    partial class frmLabelOptions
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkShowText = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grpPosition = new System.Windows.Forms.GroupBox();
            this.txtLabelX = new System.Windows.Forms.TextBox();
            this.txtLabelZ = new System.Windows.Forms.TextBox();
            this.txtLabelY = new System.Windows.Forms.TextBox();
            this.lblZ = new System.Windows.Forms.Label();
            this.lblX = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.grpAlignment = new System.Windows.Forms.GroupBox();
            this.cbxVAlign = new System.Windows.Forms.ComboBox();
            this.cbxHAlign = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxBoxFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxBoxOutline = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.grpOffset = new System.Windows.Forms.GroupBox();
            this.txtOffsetX = new System.Windows.Forms.TextBox();
            this.txtOffsetZ = new System.Windows.Forms.TextBox();
            this.txtOffsetY = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.grpLabelSettings = new System.Windows.Forms.GroupBox();
            this.lblSampleText = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbxTextOutline = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label15 = new System.Windows.Forms.Label();
            this.cbxTextColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnConvertTo = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtCoordSys = new System.Windows.Forms.TextBox();
            this.txtLabelA = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkAllLabels = new System.Windows.Forms.CheckBox();
            this.chkShowSymbol = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnSymbolSettings = new System.Windows.Forms.Button();
            this.txtLabelText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnFont = new System.Windows.Forms.Button();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.grpLabels = new System.Windows.Forms.GroupBox();
            this.lstLabels = new System.Windows.Forms.ListBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuSelAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNoneSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeAllItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.AddNewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpPosition.SuspendLayout();
            this.grpAlignment.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpOffset.SuspendLayout();
            this.grpLabelSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grpLabels.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.chkShowText);
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Controls.Add(this.txtLabelA);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.chkAllLabels);
            this.panel1.Controls.Add(this.chkShowSymbol);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnDelete);
            this.panel1.Controls.Add(this.btnApply);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnSymbolSettings);
            this.panel1.Controls.Add(this.txtLabelText);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.btnFont);
            this.panel1.Controls.Add(this.chkVisible);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(258, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(456, 540);
            this.panel1.TabIndex = 2;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // chkShowText
            // 
            this.chkShowText.AutoSize = true;
            this.chkShowText.Location = new System.Drawing.Point(15, 53);
            this.chkShowText.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowText.Name = "chkShowText";
            this.chkShowText.Size = new System.Drawing.Size(79, 19);
            this.chkShowText.TabIndex = 19;
            this.chkShowText.Text = "Show Text";
            this.chkShowText.UseVisualStyleBackColor = true;
            this.chkShowText.CheckedChanged += new System.EventHandler(this.chkSymbol_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(6, 111);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(447, 380);
            this.tabControl1.TabIndex = 18;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grpPosition);
            this.tabPage1.Controls.Add(this.grpAlignment);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.grpOffset);
            this.tabPage1.Controls.Add(this.grpLabelSettings);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(439, 352);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Labels";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // grpPosition
            // 
            this.grpPosition.Controls.Add(this.txtLabelX);
            this.grpPosition.Controls.Add(this.txtLabelZ);
            this.grpPosition.Controls.Add(this.txtLabelY);
            this.grpPosition.Controls.Add(this.lblZ);
            this.grpPosition.Controls.Add(this.lblX);
            this.grpPosition.Controls.Add(this.lblY);
            this.grpPosition.Location = new System.Drawing.Point(7, 5);
            this.grpPosition.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPosition.Name = "grpPosition";
            this.grpPosition.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPosition.Size = new System.Drawing.Size(211, 121);
            this.grpPosition.TabIndex = 9;
            this.grpPosition.TabStop = false;
            this.grpPosition.Text = "Position";
            // 
            // txtLabelX
            // 
            this.txtLabelX.Location = new System.Drawing.Point(89, 22);
            this.txtLabelX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLabelX.Name = "txtLabelX";
            this.txtLabelX.Size = new System.Drawing.Size(112, 23);
            this.txtLabelX.TabIndex = 2;
            this.txtLabelX.TextChanged += new System.EventHandler(this.txtLabelX_TextChanged);
            // 
            // txtLabelZ
            // 
            this.txtLabelZ.Location = new System.Drawing.Point(89, 82);
            this.txtLabelZ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLabelZ.Name = "txtLabelZ";
            this.txtLabelZ.Size = new System.Drawing.Size(112, 23);
            this.txtLabelZ.TabIndex = 6;
            this.txtLabelZ.TextChanged += new System.EventHandler(this.txtLabelZ_TextChanged);
            // 
            // txtLabelY
            // 
            this.txtLabelY.Location = new System.Drawing.Point(89, 52);
            this.txtLabelY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLabelY.Name = "txtLabelY";
            this.txtLabelY.Size = new System.Drawing.Size(112, 23);
            this.txtLabelY.TabIndex = 4;
            this.txtLabelY.TextChanged += new System.EventHandler(this.txtLabelY_TextChanged);
            // 
            // lblZ
            // 
            this.lblZ.Location = new System.Drawing.Point(8, 83);
            this.lblZ.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblZ.Name = "lblZ";
            this.lblZ.Size = new System.Drawing.Size(74, 23);
            this.lblZ.TabIndex = 5;
            this.lblZ.Text = "Z (m):";
            this.lblZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblX
            // 
            this.lblX.Location = new System.Drawing.Point(7, 23);
            this.lblX.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(75, 23);
            this.lblX.TabIndex = 1;
            this.lblX.Text = "X (m):";
            this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblY
            // 
            this.lblY.Location = new System.Drawing.Point(8, 53);
            this.lblY.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(74, 23);
            this.lblY.TabIndex = 3;
            this.lblY.Text = "Y (m):";
            this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpAlignment
            // 
            this.grpAlignment.Controls.Add(this.cbxVAlign);
            this.grpAlignment.Controls.Add(this.cbxHAlign);
            this.grpAlignment.Controls.Add(this.label6);
            this.grpAlignment.Controls.Add(this.label7);
            this.grpAlignment.Location = new System.Drawing.Point(7, 128);
            this.grpAlignment.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpAlignment.Name = "grpAlignment";
            this.grpAlignment.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpAlignment.Size = new System.Drawing.Size(420, 53);
            this.grpAlignment.TabIndex = 11;
            this.grpAlignment.TabStop = false;
            this.grpAlignment.Text = "Alignment";
            // 
            // cbxVAlign
            // 
            this.cbxVAlign.FormattingEnabled = true;
            this.cbxVAlign.Items.AddRange(new object[] {
            "Top",
            "Center",
            "Bottom"});
            this.cbxVAlign.Location = new System.Drawing.Point(327, 17);
            this.cbxVAlign.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxVAlign.Name = "cbxVAlign";
            this.cbxVAlign.Size = new System.Drawing.Size(87, 23);
            this.cbxVAlign.TabIndex = 3;
            this.cbxVAlign.SelectedIndexChanged += new System.EventHandler(this.cbxVAlign_SelectedIndexChanged);
            // 
            // cbxHAlign
            // 
            this.cbxHAlign.FormattingEnabled = true;
            this.cbxHAlign.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.cbxHAlign.Location = new System.Drawing.Point(118, 17);
            this.cbxHAlign.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxHAlign.Name = "cbxHAlign";
            this.cbxHAlign.Size = new System.Drawing.Size(83, 23);
            this.cbxHAlign.TabIndex = 1;
            this.cbxHAlign.SelectedIndexChanged += new System.EventHandler(this.cbxHAlign_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 17);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(105, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "Horizontal:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(212, 17);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(111, 23);
            this.label7.TabIndex = 2;
            this.label7.Text = "Vertical:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxBoxFill);
            this.groupBox2.Controls.Add(this.cbxBoxOutline);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Location = new System.Drawing.Point(211, 182);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(216, 83);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Box Color";
            // 
            // cbxBoxFill
            // 
            this.cbxBoxFill.AnchorSize = new System.Drawing.Size(89, 24);
            this.cbxBoxFill.BackColor = System.Drawing.Color.White;
            this.cbxBoxFill.Color = System.Drawing.Color.Transparent;
            this.cbxBoxFill.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxBoxFill.Location = new System.Drawing.Point(121, 17);
            this.cbxBoxFill.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxBoxFill.Name = "cbxBoxFill";
            this.cbxBoxFill.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.cbxBoxFill.Size = new System.Drawing.Size(89, 24);
            this.cbxBoxFill.TabIndex = 2;
            this.cbxBoxFill.ColorChanged += new System.EventHandler(this.cbxBoxFill_ColorChanged);
            // 
            // cbxBoxOutline
            // 
            this.cbxBoxOutline.AnchorSize = new System.Drawing.Size(89, 24);
            this.cbxBoxOutline.BackColor = System.Drawing.Color.White;
            this.cbxBoxOutline.Color = System.Drawing.Color.Transparent;
            this.cbxBoxOutline.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxBoxOutline.Location = new System.Drawing.Point(121, 48);
            this.cbxBoxOutline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxBoxOutline.Name = "cbxBoxOutline";
            this.cbxBoxOutline.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.cbxBoxOutline.Size = new System.Drawing.Size(89, 24);
            this.cbxBoxOutline.TabIndex = 4;
            this.cbxBoxOutline.ColorChanged += new System.EventHandler(this.cbxBoxOutline_ColorChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(22, 50);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(97, 24);
            this.label13.TabIndex = 3;
            this.label13.Text = "Outline:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(6, 17);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(113, 24);
            this.label14.TabIndex = 1;
            this.label14.Text = "Background:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpOffset
            // 
            this.grpOffset.Controls.Add(this.txtOffsetX);
            this.grpOffset.Controls.Add(this.txtOffsetZ);
            this.grpOffset.Controls.Add(this.txtOffsetY);
            this.grpOffset.Controls.Add(this.label2);
            this.grpOffset.Controls.Add(this.label10);
            this.grpOffset.Controls.Add(this.label11);
            this.grpOffset.Location = new System.Drawing.Point(225, 5);
            this.grpOffset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpOffset.Name = "grpOffset";
            this.grpOffset.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpOffset.Size = new System.Drawing.Size(202, 121);
            this.grpOffset.TabIndex = 10;
            this.grpOffset.TabStop = false;
            this.grpOffset.Text = "Offset";
            // 
            // txtOffsetX
            // 
            this.txtOffsetX.Location = new System.Drawing.Point(108, 22);
            this.txtOffsetX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtOffsetX.Name = "txtOffsetX";
            this.txtOffsetX.Size = new System.Drawing.Size(87, 23);
            this.txtOffsetX.TabIndex = 2;
            this.txtOffsetX.TextChanged += new System.EventHandler(this.txtOffsetX_TextChanged);
            // 
            // txtOffsetZ
            // 
            this.txtOffsetZ.Location = new System.Drawing.Point(108, 82);
            this.txtOffsetZ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtOffsetZ.Name = "txtOffsetZ";
            this.txtOffsetZ.Size = new System.Drawing.Size(87, 23);
            this.txtOffsetZ.TabIndex = 6;
            this.txtOffsetZ.Visible = false;
            // 
            // txtOffsetY
            // 
            this.txtOffsetY.Location = new System.Drawing.Point(108, 52);
            this.txtOffsetY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtOffsetY.Name = "txtOffsetY";
            this.txtOffsetY.Size = new System.Drawing.Size(87, 23);
            this.txtOffsetY.TabIndex = 4;
            this.txtOffsetY.TextChanged += new System.EventHandler(this.txtOffsetY_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 83);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Z (pixels):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Visible = false;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(7, 23);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(98, 23);
            this.label10.TabIndex = 1;
            this.label10.Text = "X (pixels):";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(7, 53);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(98, 23);
            this.label11.TabIndex = 3;
            this.label11.Text = "Y (pixels):";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpLabelSettings
            // 
            this.grpLabelSettings.Controls.Add(this.lblSampleText);
            this.grpLabelSettings.Location = new System.Drawing.Point(7, 271);
            this.grpLabelSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLabelSettings.Name = "grpLabelSettings";
            this.grpLabelSettings.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLabelSettings.Size = new System.Drawing.Size(420, 70);
            this.grpLabelSettings.TabIndex = 14;
            this.grpLabelSettings.TabStop = false;
            this.grpLabelSettings.Text = "Sample Text";
            // 
            // lblSampleText
            // 
            this.lblSampleText.AutoSize = true;
            this.lblSampleText.Location = new System.Drawing.Point(14, 28);
            this.lblSampleText.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSampleText.Name = "lblSampleText";
            this.lblSampleText.Size = new System.Drawing.Size(70, 15);
            this.lblSampleText.TabIndex = 9;
            this.lblSampleText.Text = "Sample Text";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.cbxTextOutline);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.cbxTextColor);
            this.groupBox1.Location = new System.Drawing.Point(7, 182);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(200, 83);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Text Color";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(10, 18);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(94, 23);
            this.label12.TabIndex = 1;
            this.label12.Text = "Color:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTextOutline
            // 
            this.cbxTextOutline.AnchorSize = new System.Drawing.Size(84, 24);
            this.cbxTextOutline.BackColor = System.Drawing.Color.White;
            this.cbxTextOutline.Color = System.Drawing.Color.Transparent;
            this.cbxTextOutline.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxTextOutline.Location = new System.Drawing.Point(111, 50);
            this.cbxTextOutline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxTextOutline.Name = "cbxTextOutline";
            this.cbxTextOutline.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.cbxTextOutline.Size = new System.Drawing.Size(84, 24);
            this.cbxTextOutline.TabIndex = 4;
            this.cbxTextOutline.ColorChanged += new System.EventHandler(this.cbxTextOutline_ColorChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(2, 50);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(103, 23);
            this.label15.TabIndex = 3;
            this.label15.Text = "Outline Color:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTextColor
            // 
            this.cbxTextColor.AnchorSize = new System.Drawing.Size(84, 24);
            this.cbxTextColor.BackColor = System.Drawing.Color.White;
            this.cbxTextColor.Color = System.Drawing.Color.Transparent;
            this.cbxTextColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxTextColor.Location = new System.Drawing.Point(111, 18);
            this.cbxTextColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxTextColor.Name = "cbxTextColor";
            this.cbxTextColor.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.cbxTextColor.Size = new System.Drawing.Size(84, 24);
            this.cbxTextColor.TabIndex = 2;
            this.cbxTextColor.ColorChanged += new System.EventHandler(this.cbxTextColor_ColorChanged);
            this.cbxTextColor.Load += new System.EventHandler(this.cbxTextColor_Load);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnConvertTo);
            this.tabPage2.Controls.Add(this.btnModify);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(439, 352);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Coordinate Systems";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnConvertTo
            // 
            this.btnConvertTo.Location = new System.Drawing.Point(345, 313);
            this.btnConvertTo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnConvertTo.Name = "btnConvertTo";
            this.btnConvertTo.Size = new System.Drawing.Size(88, 27);
            this.btnConvertTo.TabIndex = 17;
            this.btnConvertTo.Text = "Convert";
            this.btnConvertTo.UseVisualStyleBackColor = true;
            this.btnConvertTo.Click += new System.EventHandler(this.btnConvertTo_Click);
            // 
            // btnModify
            // 
            this.btnModify.Location = new System.Drawing.Point(240, 313);
            this.btnModify.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(88, 27);
            this.btnModify.TabIndex = 16;
            this.btnModify.Text = "Define";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtCoordSys);
            this.groupBox4.Location = new System.Drawing.Point(7, 2);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox4.Size = new System.Drawing.Size(428, 305);
            this.groupBox4.TabIndex = 15;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Spatial Reference";
            // 
            // txtCoordSys
            // 
            this.txtCoordSys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCoordSys.Location = new System.Drawing.Point(2, 18);
            this.txtCoordSys.Margin = new System.Windows.Forms.Padding(2);
            this.txtCoordSys.Multiline = true;
            this.txtCoordSys.Name = "txtCoordSys";
            this.txtCoordSys.ReadOnly = true;
            this.txtCoordSys.Size = new System.Drawing.Size(424, 285);
            this.txtCoordSys.TabIndex = 0;
            // 
            // txtLabelA
            // 
            this.txtLabelA.Location = new System.Drawing.Point(341, 51);
            this.txtLabelA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLabelA.Name = "txtLabelA";
            this.txtLabelA.Size = new System.Drawing.Size(88, 23);
            this.txtLabelA.TabIndex = 6;
            this.txtLabelA.TextChanged += new System.EventHandler(this.txtLabelA_TextChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(245, 51);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(98, 23);
            this.label8.TabIndex = 5;
            this.label8.Text = "Angle (Deg.):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAllLabels
            // 
            this.chkAllLabels.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAllLabels.Location = new System.Drawing.Point(270, 84);
            this.chkAllLabels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAllLabels.Name = "chkAllLabels";
            this.chkAllLabels.Size = new System.Drawing.Size(160, 20);
            this.chkAllLabels.TabIndex = 7;
            this.chkAllLabels.Text = "Apply all labels";
            this.chkAllLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkAllLabels, "Apply Symbol Setting, Alignment, Text Color and Box Color for All Labels");
            this.chkAllLabels.UseVisualStyleBackColor = true;
            this.chkAllLabels.Visible = false;
            this.chkAllLabels.CheckedChanged += new System.EventHandler(this.chkAllLabels_CheckedChanged);
            // 
            // chkShowSymbol
            // 
            this.chkShowSymbol.AutoSize = true;
            this.chkShowSymbol.Location = new System.Drawing.Point(15, 84);
            this.chkShowSymbol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowSymbol.Name = "chkShowSymbol";
            this.chkShowSymbol.Size = new System.Drawing.Size(98, 19);
            this.chkShowSymbol.TabIndex = 7;
            this.chkShowSymbol.Text = "Show Symbol";
            this.chkShowSymbol.UseVisualStyleBackColor = true;
            this.chkShowSymbol.CheckedChanged += new System.EventHandler(this.chkSymbol_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(344, 497);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(135, 497);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(88, 27);
            this.btnDelete.TabIndex = 15;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(41, 497);
            this.btnApply.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(88, 27);
            this.btnApply.TabIndex = 15;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Visible = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(250, 497);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 16;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnSymbolSettings
            // 
            this.btnSymbolSettings.Location = new System.Drawing.Point(177, 80);
            this.btnSymbolSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSymbolSettings.Name = "btnSymbolSettings";
            this.btnSymbolSettings.Size = new System.Drawing.Size(61, 27);
            this.btnSymbolSettings.TabIndex = 8;
            this.btnSymbolSettings.Text = "Symbol";
            this.btnSymbolSettings.UseVisualStyleBackColor = true;
            this.btnSymbolSettings.Click += new System.EventHandler(this.btnSymbol_Click);
            // 
            // txtLabelText
            // 
            this.txtLabelText.Location = new System.Drawing.Point(53, 19);
            this.txtLabelText.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLabelText.Name = "txtLabelText";
            this.txtLabelText.Size = new System.Drawing.Size(302, 23);
            this.txtLabelText.TabIndex = 2;
            this.txtLabelText.TextChanged += new System.EventHandler(this.txtLabelText_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 19);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Text:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnFont
            // 
            this.btnFont.Location = new System.Drawing.Point(177, 50);
            this.btnFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(61, 27);
            this.btnFont.TabIndex = 4;
            this.btnFont.Text = "Font";
            this.btnFont.UseVisualStyleBackColor = true;
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(363, 21);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(60, 19);
            this.chkVisible.TabIndex = 3;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // grpLabels
            // 
            this.grpLabels.Controls.Add(this.lstLabels);
            this.grpLabels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpLabels.Location = new System.Drawing.Point(0, 0);
            this.grpLabels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLabels.Name = "grpLabels";
            this.grpLabels.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLabels.Size = new System.Drawing.Size(258, 540);
            this.grpLabels.TabIndex = 1;
            this.grpLabels.TabStop = false;
            this.grpLabels.Text = "Labels";
            // 
            // lstLabels
            // 
            this.lstLabels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLabels.FormattingEnabled = true;
            this.lstLabels.ItemHeight = 15;
            this.lstLabels.Location = new System.Drawing.Point(4, 19);
            this.lstLabels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstLabels.Name = "lstLabels";
            this.lstLabels.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstLabels.Size = new System.Drawing.Size(250, 518);
            this.lstLabels.TabIndex = 5;
            this.lstLabels.SelectedIndexChanged += new System.EventHandler(this.lstLabels_SelectedIndexChanged);
            this.lstLabels.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstLabels_MouseUp);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSelAll,
            this.mnuNoneSelect,
            this.toolStripSeparator1,
            this.removeToolStripMenuItem,
            this.removeAllItemsToolStripMenuItem,
            this.toolStripSeparator2,
            this.AddNewMenuItem,
            this.propertiesToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(201, 148);
            // 
            // mnuSelAll
            // 
            this.mnuSelAll.Name = "mnuSelAll";
            this.mnuSelAll.Size = new System.Drawing.Size(200, 22);
            this.mnuSelAll.Text = "Select All Labels";
            this.mnuSelAll.Click += new System.EventHandler(this.moveUpToolStripMenuItem_Click);
            // 
            // mnuNoneSelect
            // 
            this.mnuNoneSelect.Name = "mnuNoneSelect";
            this.mnuNoneSelect.Size = new System.Drawing.Size(200, 22);
            this.mnuNoneSelect.Text = "Select No Label";
            this.mnuNoneSelect.Click += new System.EventHandler(this.mnuNoneSelect_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(197, 6);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.removeToolStripMenuItem.Text = "Remove Selected Labels";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // removeAllItemsToolStripMenuItem
            // 
            this.removeAllItemsToolStripMenuItem.Name = "removeAllItemsToolStripMenuItem";
            this.removeAllItemsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.removeAllItemsToolStripMenuItem.Text = "Remove All Labels";
            this.removeAllItemsToolStripMenuItem.Click += new System.EventHandler(this.removeAllItemsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(197, 6);
            // 
            // AddNewMenuItem
            // 
            this.AddNewMenuItem.Name = "AddNewMenuItem";
            this.AddNewMenuItem.Size = new System.Drawing.Size(200, 22);
            this.AddNewMenuItem.Text = "Add New Label";
            this.AddNewMenuItem.Click += new System.EventHandler(this.AddNewMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Visible = false;
            // 
            // frmLabelOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(714, 540);
            this.Controls.Add(this.grpLabels);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLabelOptions";
            this.Text = "Label Properties";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.grpPosition.ResumeLayout(false);
            this.grpPosition.PerformLayout();
            this.grpAlignment.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.grpOffset.ResumeLayout(false);
            this.grpOffset.PerformLayout();
            this.grpLabelSettings.ResumeLayout(false);
            this.grpLabelSettings.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grpLabels.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox grpLabels;
        private System.Windows.Forms.GroupBox grpLabelSettings;
        private System.Windows.Forms.ComboBox cbxVAlign;
        private System.Windows.Forms.ComboBox cbxHAlign;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtLabelA;
        private System.Windows.Forms.TextBox txtLabelY;
        private System.Windows.Forms.TextBox txtLabelX;
        private System.Windows.Forms.TextBox txtLabelText;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListBox lstLabels;
        private System.Windows.Forms.GroupBox grpAlignment;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.GroupBox grpOffset;
        private System.Windows.Forms.TextBox txtOffsetX;
        private System.Windows.Forms.TextBox txtOffsetZ;
        private System.Windows.Forms.TextBox txtOffsetY;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox grpPosition;
        private System.Windows.Forms.TextBox txtLabelZ;
        private System.Windows.Forms.Label lblZ;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.Button btnApply;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxTextColor;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblSampleText;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxBoxFill;
        private System.Windows.Forms.Label label14;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxTextOutline;
        private System.Windows.Forms.Label label15;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxBoxOutline;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnSymbolSettings;
        private System.Windows.Forms.CheckBox chkShowSymbol;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuSelAll;
        private System.Windows.Forms.ToolStripMenuItem mnuNoneSelect;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkAllLabels;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnConvertTo;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtCoordSys;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem AddNewMenuItem;
        private System.Windows.Forms.CheckBox chkShowText;
    }
}
