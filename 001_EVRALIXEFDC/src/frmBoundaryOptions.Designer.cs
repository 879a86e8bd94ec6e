namespace EVRALIX.EFDC
{
    partial class frmBoundaryOptions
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
            panelRight = new System.Windows.Forms.Panel();
            tabGroup = new System.Windows.Forms.TabControl();
            tabSymbol = new System.Windows.Forms.TabPage();
            lblSymbolHint = new System.Windows.Forms.Label();
            btnSymbolInherit = new System.Windows.Forms.Button();
            grpSymbol = new System.Windows.Forms.GroupBox();
            lblSymbolColor = new System.Windows.Forms.Label();
            cbxSymbolColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblSymbolWidth = new System.Windows.Forms.Label();
            numSymbolWidth = new System.Windows.Forms.NumericUpDown();
            lblSymbolScale = new System.Windows.Forms.Label();
            numSymbolScale = new System.Windows.Forms.NumericUpDown();
            lblSymbolDash = new System.Windows.Forms.Label();
            cbxSymbolDash = new System.Windows.Forms.ComboBox();
            chkShowSymbol = new System.Windows.Forms.CheckBox();
            tabText = new System.Windows.Forms.TabPage();
            grpSample = new System.Windows.Forms.GroupBox();
            lblSampleText = new System.Windows.Forms.Label();
            grpAlignment = new System.Windows.Forms.GroupBox();
            lblHAlign = new System.Windows.Forms.Label();
            cbxHAlign = new System.Windows.Forms.ComboBox();
            lblVAlign = new System.Windows.Forms.Label();
            cbxVAlign = new System.Windows.Forms.ComboBox();
            grpBoxColor = new System.Windows.Forms.GroupBox();
            lblBoxFill = new System.Windows.Forms.Label();
            cbxBoxFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblBoxOutline = new System.Windows.Forms.Label();
            cbxBoxOutline = new EVRALIX.Common.Graphics.Controls.ColorBox();
            grpTextColor = new System.Windows.Forms.GroupBox();
            lblTextColor = new System.Windows.Forms.Label();
            cbxTextColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblTextOutline = new System.Windows.Forms.Label();
            cbxTextOutline = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblFontName = new System.Windows.Forms.Label();
            btnFont = new System.Windows.Forms.Button();
            chkShowText = new System.Windows.Forms.CheckBox();
            txtGroupName = new System.Windows.Forms.TextBox();
            lblGroupName = new System.Windows.Forms.Label();
            tabPlacement = new System.Windows.Forms.TabPage();
            grpPosition = new System.Windows.Forms.GroupBox();
            chkOverridePosition = new System.Windows.Forms.CheckBox();
            lblPosX = new System.Windows.Forms.Label();
            txtPosX = new System.Windows.Forms.TextBox();
            lblPosY = new System.Windows.Forms.Label();
            txtPosY = new System.Windows.Forms.TextBox();
            lblPosZ = new System.Windows.Forms.Label();
            txtPosZ = new System.Windows.Forms.TextBox();
            grpOffset = new System.Windows.Forms.GroupBox();
            lblOffsetHint = new System.Windows.Forms.Label();
            lblOffsetX = new System.Windows.Forms.Label();
            txtOffsetX = new System.Windows.Forms.TextBox();
            lblOffsetY = new System.Windows.Forms.Label();
            txtOffsetY = new System.Windows.Forms.TextBox();
            lblAngle = new System.Windows.Forms.Label();
            txtAngle = new System.Windows.Forms.TextBox();
            lblManualHint = new System.Windows.Forms.Label();
            chkManualPlacement = new System.Windows.Forms.CheckBox();
            grpGroups = new System.Windows.Forms.GroupBox();
            lstGroups = new System.Windows.Forms.ListView();
            colName = new System.Windows.Forms.ColumnHeader();
            colCells = new System.Windows.Forms.ColumnHeader();
            colSymbol = new System.Windows.Forms.ColumnHeader();
            colText = new System.Windows.Forms.ColumnHeader();
            mnuGroups = new System.Windows.Forms.ContextMenuStrip(components);
            mnuShowAll = new System.Windows.Forms.ToolStripMenuItem();
            mnuHideAll = new System.Windows.Forms.ToolStripMenuItem();
            mnuSep1 = new System.Windows.Forms.ToolStripSeparator();
            mnuShowSelected = new System.Windows.Forms.ToolStripMenuItem();
            mnuHideSelected = new System.Windows.Forms.ToolStripMenuItem();
            mnuSep2 = new System.Windows.Forms.ToolStripSeparator();
            mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            mnuSelectNone = new System.Windows.Forms.ToolStripMenuItem();
            panelToggles = new System.Windows.Forms.Panel();
            flowTypes = new System.Windows.Forms.FlowLayoutPanel();
            chkAllGroups = new System.Windows.Forms.CheckBox();
            panelTop = new System.Windows.Forms.Panel();
            chkShowLegend = new System.Windows.Forms.CheckBox();
            chkShowLabels = new System.Windows.Forms.CheckBox();
            chkVisible = new System.Windows.Forms.CheckBox();
            txtName = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            panelBottom = new System.Windows.Forms.Panel();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            panelRight.SuspendLayout();
            tabGroup.SuspendLayout();
            tabSymbol.SuspendLayout();
            grpSymbol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numSymbolWidth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numSymbolScale).BeginInit();
            tabText.SuspendLayout();
            grpSample.SuspendLayout();
            grpAlignment.SuspendLayout();
            grpBoxColor.SuspendLayout();
            grpTextColor.SuspendLayout();
            tabPlacement.SuspendLayout();
            grpPosition.SuspendLayout();
            grpOffset.SuspendLayout();
            grpGroups.SuspendLayout();
            mnuGroups.SuspendLayout();
            panelToggles.SuspendLayout();
            panelTop.SuspendLayout();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // panelRight
            // 
            panelRight.Controls.Add(tabGroup);
            panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            panelRight.Location = new System.Drawing.Point(372, 44);
            panelRight.Name = "panelRight";
            panelRight.Padding = new System.Windows.Forms.Padding(6, 3, 8, 3);
            panelRight.Size = new System.Drawing.Size(506, 512);
            panelRight.TabIndex = 1;
            // 
            // tabGroup
            // 
            tabGroup.Controls.Add(tabText);
            tabGroup.Controls.Add(tabSymbol);
            tabGroup.Controls.Add(tabPlacement);
            tabGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            tabGroup.Location = new System.Drawing.Point(6, 3);
            tabGroup.Name = "tabGroup";
            tabGroup.SelectedIndex = 0;
            tabGroup.Size = new System.Drawing.Size(492, 506);
            tabGroup.TabIndex = 0;
            // 
            // tabSymbol
            // 
            tabSymbol.Controls.Add(lblSymbolHint);
            tabSymbol.Controls.Add(btnSymbolInherit);
            tabSymbol.Controls.Add(grpSymbol);
            tabSymbol.Controls.Add(chkShowSymbol);
            tabSymbol.Location = new System.Drawing.Point(4, 24);
            tabSymbol.Name = "tabSymbol";
            tabSymbol.Padding = new System.Windows.Forms.Padding(3);
            tabSymbol.Size = new System.Drawing.Size(484, 478);
            tabSymbol.TabIndex = 0;
            tabSymbol.Text = "Symbol";
            tabSymbol.UseVisualStyleBackColor = true;
            // 
            // lblSymbolHint
            // 
            lblSymbolHint.ForeColor = System.Drawing.SystemColors.GrayText;
            lblSymbolHint.Location = new System.Drawing.Point(16, 250);
            lblSymbolHint.Name = "lblSymbolHint";
            lblSymbolHint.Size = new System.Drawing.Size(452, 52);
            lblSymbolHint.TabIndex = 3;
            lblSymbolHint.Text = "Groups with no color of their own are drawn in the layer default (black). Select several groups — or a whole BC type — to set their color in one step.";
            // 
            // btnSymbolInherit
            // 
            btnSymbolInherit.Location = new System.Drawing.Point(16, 214);
            btnSymbolInherit.Name = "btnSymbolInherit";
            btnSymbolInherit.Size = new System.Drawing.Size(140, 27);
            btnSymbolInherit.TabIndex = 2;
            btnSymbolInherit.Text = "Reset to Default";
            toolTip1.SetToolTip(btnSymbolInherit, "Clear this group's own color and width, returning it to the layer default (black).");
            btnSymbolInherit.UseVisualStyleBackColor = true;
            btnSymbolInherit.Click += btnSymbolInherit_Click;
            // 
            // grpSymbol
            //
            grpSymbol.Controls.Add(lblSymbolColor);
            grpSymbol.Controls.Add(cbxSymbolColor);
            grpSymbol.Controls.Add(lblSymbolWidth);
            grpSymbol.Controls.Add(numSymbolWidth);
            grpSymbol.Controls.Add(lblSymbolScale);
            grpSymbol.Controls.Add(numSymbolScale);
            grpSymbol.Controls.Add(lblSymbolDash);
            grpSymbol.Controls.Add(cbxSymbolDash);
            grpSymbol.Location = new System.Drawing.Point(16, 44);
            grpSymbol.Name = "grpSymbol";
            grpSymbol.Size = new System.Drawing.Size(300, 160);
            grpSymbol.TabIndex = 1;
            grpSymbol.TabStop = false;
            grpSymbol.Text = "Symbol Appearance";
            // 
            // lblSymbolColor
            //
            lblSymbolColor.Location = new System.Drawing.Point(12, 26);
            lblSymbolColor.Name = "lblSymbolColor";
            lblSymbolColor.Size = new System.Drawing.Size(110, 23);
            lblSymbolColor.TabIndex = 0;
            lblSymbolColor.Text = "Color:";
            lblSymbolColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSymbolColor
            //
            cbxSymbolColor.AnchorSize = new System.Drawing.Size(110, 24);
            cbxSymbolColor.BackColor = System.Drawing.Color.White;
            cbxSymbolColor.Color = System.Drawing.Color.Transparent;
            cbxSymbolColor.DockSide = Common.Graphics.Controls.DropDownControl.DockSideStyle.Bottom;
            cbxSymbolColor.Location = new System.Drawing.Point(128, 26);
            cbxSymbolColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            cbxSymbolColor.Name = "cbxSymbolColor";
            cbxSymbolColor.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            cbxSymbolColor.Size = new System.Drawing.Size(110, 24);
            cbxSymbolColor.TabIndex = 1;
            cbxSymbolColor.ColorChanged += cbxSymbolColor_ColorChanged;
            // 
            // lblSymbolWidth
            //
            lblSymbolWidth.Location = new System.Drawing.Point(12, 58);
            lblSymbolWidth.Name = "lblSymbolWidth";
            lblSymbolWidth.Size = new System.Drawing.Size(110, 23);
            lblSymbolWidth.TabIndex = 2;
            lblSymbolWidth.Text = "Line width:";
            lblSymbolWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSymbolWidth
            //
            numSymbolWidth.DecimalPlaces = 1;
            numSymbolWidth.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            numSymbolWidth.Location = new System.Drawing.Point(128, 59);
            numSymbolWidth.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            numSymbolWidth.Name = "numSymbolWidth";
            numSymbolWidth.Size = new System.Drawing.Size(80, 23);
            numSymbolWidth.TabIndex = 3;
            numSymbolWidth.ValueChanged += numSymbolWidth_ValueChanged;
            // 
            // lblSymbolScale
            //
            lblSymbolScale.Location = new System.Drawing.Point(12, 90);
            lblSymbolScale.Name = "lblSymbolScale";
            lblSymbolScale.Size = new System.Drawing.Size(110, 23);
            lblSymbolScale.TabIndex = 4;
            lblSymbolScale.Text = "Size scale:";
            lblSymbolScale.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSymbolScale
            //
            numSymbolScale.DecimalPlaces = 2;
            numSymbolScale.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
            numSymbolScale.Location = new System.Drawing.Point(128, 91);
            numSymbolScale.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            numSymbolScale.Minimum = new decimal(new int[] { 5, 0, 0, 131072 });
            numSymbolScale.Name = "numSymbolScale";
            numSymbolScale.Size = new System.Drawing.Size(80, 23);
            numSymbolScale.TabIndex = 5;
            numSymbolScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            numSymbolScale.ValueChanged += numSymbolScale_ValueChanged;
            // 
            // lblSymbolDash
            //
            lblSymbolDash.Location = new System.Drawing.Point(12, 122);
            lblSymbolDash.Name = "lblSymbolDash";
            lblSymbolDash.Size = new System.Drawing.Size(110, 23);
            lblSymbolDash.TabIndex = 6;
            lblSymbolDash.Text = "Line pattern:";
            lblSymbolDash.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSymbolDash
            //
            cbxSymbolDash.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxSymbolDash.FormattingEnabled = true;
            cbxSymbolDash.Items.AddRange(new object[] { "Solid", "Dash", "Dot", "Dash-Dot", "Dash-Dot-Dot" });
            cbxSymbolDash.Location = new System.Drawing.Point(128, 122);
            cbxSymbolDash.Name = "cbxSymbolDash";
            cbxSymbolDash.Size = new System.Drawing.Size(140, 23);
            cbxSymbolDash.TabIndex = 7;
            toolTip1.SetToolTip(cbxSymbolDash, "Mainly visible on the connector lines; glyphs are too small to show a pattern well.");
            cbxSymbolDash.SelectedIndexChanged += cbxSymbolDash_SelectedIndexChanged;
            // 
            // chkShowSymbol
            //
            chkShowSymbol.AutoSize = true;
            chkShowSymbol.Location = new System.Drawing.Point(16, 16);
            chkShowSymbol.Name = "chkShowSymbol";
            chkShowSymbol.Size = new System.Drawing.Size(97, 19);
            chkShowSymbol.TabIndex = 0;
            chkShowSymbol.Text = "Show symbol";
            chkShowSymbol.UseVisualStyleBackColor = true;
            chkShowSymbol.CheckedChanged += chkShowSymbol_CheckedChanged;
            // 
            // tabText
            //
            tabText.Controls.Add(grpSample);
            tabText.Controls.Add(grpAlignment);
            tabText.Controls.Add(grpBoxColor);
            tabText.Controls.Add(grpTextColor);
            tabText.Controls.Add(lblFontName);
            tabText.Controls.Add(btnFont);
            tabText.Controls.Add(chkShowText);
            tabText.Controls.Add(txtGroupName);
            tabText.Controls.Add(lblGroupName);
            tabText.Location = new System.Drawing.Point(4, 24);
            tabText.Name = "tabText";
            tabText.Padding = new System.Windows.Forms.Padding(3);
            tabText.Size = new System.Drawing.Size(484, 478);
            tabText.TabIndex = 1;
            tabText.Text = "Text";
            tabText.UseVisualStyleBackColor = true;
            // 
            // grpSample
            //
            grpSample.Controls.Add(lblSampleText);
            grpSample.Location = new System.Drawing.Point(16, 284);
            grpSample.Name = "grpSample";
            grpSample.Size = new System.Drawing.Size(458, 74);
            grpSample.TabIndex = 8;
            grpSample.TabStop = false;
            grpSample.Text = "Sample";
            // 
            // lblSampleText
            //
            lblSampleText.Location = new System.Drawing.Point(16, 30);
            lblSampleText.AutoSize = true;
            lblSampleText.Name = "lblSampleText";
            lblSampleText.Size = new System.Drawing.Size(70, 15);
            lblSampleText.TabIndex = 0;
            lblSampleText.Text = "Sample Text";
            // 
            // grpAlignment
            //
            grpAlignment.Controls.Add(lblHAlign);
            grpAlignment.Controls.Add(cbxHAlign);
            grpAlignment.Controls.Add(lblVAlign);
            grpAlignment.Controls.Add(cbxVAlign);
            grpAlignment.Location = new System.Drawing.Point(16, 214);
            grpAlignment.Name = "grpAlignment";
            grpAlignment.Size = new System.Drawing.Size(458, 62);
            grpAlignment.TabIndex = 7;
            grpAlignment.TabStop = false;
            grpAlignment.Text = "Alignment";
            // 
            // lblHAlign
            //
            lblHAlign.Location = new System.Drawing.Point(6, 24);
            lblHAlign.Name = "lblHAlign";
            lblHAlign.Size = new System.Drawing.Size(94, 23);
            lblHAlign.TabIndex = 0;
            lblHAlign.Text = "Horizontal:";
            lblHAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxHAlign
            //
            cbxHAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxHAlign.FormattingEnabled = true;
            cbxHAlign.Items.AddRange(new object[] { "Left", "Center", "Right" });
            cbxHAlign.Location = new System.Drawing.Point(106, 24);
            cbxHAlign.Name = "cbxHAlign";
            cbxHAlign.Size = new System.Drawing.Size(106, 23);
            cbxHAlign.TabIndex = 1;
            cbxHAlign.SelectedIndexChanged += cbxHAlign_SelectedIndexChanged;
            // 
            // lblVAlign
            //
            lblVAlign.Location = new System.Drawing.Point(232, 24);
            lblVAlign.Name = "lblVAlign";
            lblVAlign.Size = new System.Drawing.Size(94, 23);
            lblVAlign.TabIndex = 2;
            lblVAlign.Text = "Vertical:";
            lblVAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxVAlign
            //
            cbxVAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxVAlign.FormattingEnabled = true;
            cbxVAlign.Items.AddRange(new object[] { "Top", "Center", "Bottom" });
            cbxVAlign.Location = new System.Drawing.Point(332, 24);
            cbxVAlign.Name = "cbxVAlign";
            cbxVAlign.Size = new System.Drawing.Size(106, 23);
            cbxVAlign.TabIndex = 3;
            cbxVAlign.SelectedIndexChanged += cbxVAlign_SelectedIndexChanged;
            // 
            // grpBoxColor
            //
            grpBoxColor.Controls.Add(lblBoxFill);
            grpBoxColor.Controls.Add(cbxBoxFill);
            grpBoxColor.Controls.Add(lblBoxOutline);
            grpBoxColor.Controls.Add(cbxBoxOutline);
            grpBoxColor.Location = new System.Drawing.Point(248, 110);
            grpBoxColor.Name = "grpBoxColor";
            grpBoxColor.Size = new System.Drawing.Size(226, 96);
            grpBoxColor.TabIndex = 6;
            grpBoxColor.TabStop = false;
            grpBoxColor.Text = "Box Color";
            // 
            // lblBoxFill
            //
            lblBoxFill.Location = new System.Drawing.Point(6, 24);
            lblBoxFill.Name = "lblBoxFill";
            lblBoxFill.Size = new System.Drawing.Size(94, 23);
            lblBoxFill.TabIndex = 0;
            lblBoxFill.Text = "Background:";
            lblBoxFill.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxBoxFill
            //
            cbxBoxFill.AnchorSize = new System.Drawing.Size(106, 24);
            cbxBoxFill.BackColor = System.Drawing.Color.White;
            cbxBoxFill.Color = System.Drawing.Color.Transparent;
            cbxBoxFill.DockSide = Common.Graphics.Controls.DropDownControl.DockSideStyle.Bottom;
            cbxBoxFill.Location = new System.Drawing.Point(106, 24);
            cbxBoxFill.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            cbxBoxFill.Name = "cbxBoxFill";
            cbxBoxFill.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            cbxBoxFill.Size = new System.Drawing.Size(106, 24);
            cbxBoxFill.TabIndex = 1;
            cbxBoxFill.ColorChanged += cbxBoxFill_ColorChanged;
            // 
            // lblBoxOutline
            //
            lblBoxOutline.Location = new System.Drawing.Point(6, 56);
            lblBoxOutline.Name = "lblBoxOutline";
            lblBoxOutline.Size = new System.Drawing.Size(94, 23);
            lblBoxOutline.TabIndex = 2;
            lblBoxOutline.Text = "Outline:";
            lblBoxOutline.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxBoxOutline
            //
            cbxBoxOutline.AnchorSize = new System.Drawing.Size(106, 24);
            cbxBoxOutline.BackColor = System.Drawing.Color.White;
            cbxBoxOutline.Color = System.Drawing.Color.Transparent;
            cbxBoxOutline.DockSide = Common.Graphics.Controls.DropDownControl.DockSideStyle.Bottom;
            cbxBoxOutline.Location = new System.Drawing.Point(106, 56);
            cbxBoxOutline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            cbxBoxOutline.Name = "cbxBoxOutline";
            cbxBoxOutline.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            cbxBoxOutline.Size = new System.Drawing.Size(106, 24);
            cbxBoxOutline.TabIndex = 3;
            cbxBoxOutline.ColorChanged += cbxBoxOutline_ColorChanged;
            // 
            // grpTextColor
            //
            grpTextColor.Controls.Add(lblTextColor);
            grpTextColor.Controls.Add(cbxTextColor);
            grpTextColor.Controls.Add(lblTextOutline);
            grpTextColor.Controls.Add(cbxTextOutline);
            grpTextColor.Location = new System.Drawing.Point(16, 110);
            grpTextColor.Name = "grpTextColor";
            grpTextColor.Size = new System.Drawing.Size(226, 96);
            grpTextColor.TabIndex = 5;
            grpTextColor.TabStop = false;
            grpTextColor.Text = "Text Color";
            // 
            // lblTextColor
            //
            lblTextColor.Location = new System.Drawing.Point(6, 24);
            lblTextColor.Name = "lblTextColor";
            lblTextColor.Size = new System.Drawing.Size(94, 23);
            lblTextColor.TabIndex = 0;
            lblTextColor.Text = "Color:";
            lblTextColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTextColor
            //
            cbxTextColor.AnchorSize = new System.Drawing.Size(106, 24);
            cbxTextColor.BackColor = System.Drawing.Color.White;
            cbxTextColor.Color = System.Drawing.Color.Transparent;
            cbxTextColor.DockSide = Common.Graphics.Controls.DropDownControl.DockSideStyle.Bottom;
            cbxTextColor.Location = new System.Drawing.Point(106, 24);
            cbxTextColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            cbxTextColor.Name = "cbxTextColor";
            cbxTextColor.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            cbxTextColor.Size = new System.Drawing.Size(106, 24);
            cbxTextColor.TabIndex = 1;
            cbxTextColor.ColorChanged += cbxTextColor_ColorChanged;
            // 
            // lblTextOutline
            //
            lblTextOutline.Location = new System.Drawing.Point(6, 56);
            lblTextOutline.Name = "lblTextOutline";
            lblTextOutline.Size = new System.Drawing.Size(94, 23);
            lblTextOutline.TabIndex = 2;
            lblTextOutline.Text = "Outline:";
            lblTextOutline.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTextOutline
            //
            cbxTextOutline.AnchorSize = new System.Drawing.Size(106, 24);
            cbxTextOutline.BackColor = System.Drawing.Color.White;
            cbxTextOutline.Color = System.Drawing.Color.Transparent;
            cbxTextOutline.DockSide = Common.Graphics.Controls.DropDownControl.DockSideStyle.Bottom;
            cbxTextOutline.Location = new System.Drawing.Point(106, 56);
            cbxTextOutline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            cbxTextOutline.Name = "cbxTextOutline";
            cbxTextOutline.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            cbxTextOutline.Size = new System.Drawing.Size(106, 24);
            cbxTextOutline.TabIndex = 3;
            cbxTextOutline.ColorChanged += cbxTextOutline_ColorChanged;
            // 
            // lblFontName
            //
            lblFontName.Location = new System.Drawing.Point(124, 73);
            lblFontName.Name = "lblFontName";
            lblFontName.Size = new System.Drawing.Size(344, 27);
            lblFontName.TabIndex = 4;
            lblFontName.Text = "-";
            lblFontName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnFont
            //
            btnFont.Location = new System.Drawing.Point(16, 73);
            btnFont.Name = "btnFont";
            btnFont.Size = new System.Drawing.Size(100, 27);
            btnFont.TabIndex = 3;
            btnFont.Text = "Font...";
            btnFont.UseVisualStyleBackColor = true;
            btnFont.Click += btnFont_Click;
            // 
            // chkShowText
            //
            chkShowText.AutoSize = true;
            chkShowText.Location = new System.Drawing.Point(16, 46);
            chkShowText.Name = "chkShowText";
            chkShowText.Size = new System.Drawing.Size(78, 19);
            chkShowText.TabIndex = 2;
            chkShowText.Text = "Show text";
            chkShowText.UseVisualStyleBackColor = true;
            chkShowText.CheckedChanged += chkShowText_CheckedChanged;
            // 
            // txtGroupName
            //
            txtGroupName.Location = new System.Drawing.Point(100, 16);
            txtGroupName.MaxLength = 200;
            txtGroupName.Name = "txtGroupName";
            txtGroupName.Size = new System.Drawing.Size(374, 23);
            txtGroupName.TabIndex = 1;
            txtGroupName.TextChanged += txtGroupName_TextChanged;
            // 
            // lblGroupName
            //
            lblGroupName.AutoSize = true;
            lblGroupName.Location = new System.Drawing.Point(16, 19);
            lblGroupName.Name = "lblGroupName";
            lblGroupName.Size = new System.Drawing.Size(61, 15);
            lblGroupName.TabIndex = 0;
            lblGroupName.Text = "Group name:";
            // 
            // tabPlacement
            //
            tabPlacement.Controls.Add(grpPosition);
            tabPlacement.Controls.Add(grpOffset);
            tabPlacement.Controls.Add(lblManualHint);
            tabPlacement.Controls.Add(lblOffsetHint);
            tabPlacement.Controls.Add(chkManualPlacement);
            tabPlacement.Location = new System.Drawing.Point(4, 24);
            tabPlacement.Name = "tabPlacement";
            tabPlacement.Padding = new System.Windows.Forms.Padding(3);
            tabPlacement.Size = new System.Drawing.Size(484, 478);
            tabPlacement.TabIndex = 2;
            tabPlacement.Text = "Placement";
            tabPlacement.UseVisualStyleBackColor = true;
            // 
            // grpPosition
            //
            grpPosition.Controls.Add(chkOverridePosition);
            grpPosition.Controls.Add(lblPosX);
            grpPosition.Controls.Add(txtPosX);
            grpPosition.Controls.Add(lblPosY);
            grpPosition.Controls.Add(txtPosY);
            grpPosition.Controls.Add(lblPosZ);
            grpPosition.Controls.Add(txtPosZ);
            grpPosition.Location = new System.Drawing.Point(248, 92);
            grpPosition.Name = "grpPosition";
            grpPosition.Size = new System.Drawing.Size(226, 160);
            grpPosition.TabIndex = 3;
            grpPosition.TabStop = false;
            grpPosition.Text = "Anchor Position";
            // 
            // chkOverridePosition
            //
            chkOverridePosition.AutoSize = true;
            chkOverridePosition.Location = new System.Drawing.Point(12, 22);
            chkOverridePosition.Name = "chkOverridePosition";
            chkOverridePosition.Size = new System.Drawing.Size(111, 19);
            chkOverridePosition.TabIndex = 0;
            chkOverridePosition.Text = "Override anchor";
            toolTip1.SetToolTip(chkOverridePosition, "Off: the anchor follows the boundary group's centroid.");
            chkOverridePosition.UseVisualStyleBackColor = true;
            chkOverridePosition.CheckedChanged += chkOverridePosition_CheckedChanged;
            // 
            // lblPosX
            //
            lblPosX.Location = new System.Drawing.Point(6, 50);
            lblPosX.Name = "lblPosX";
            lblPosX.Size = new System.Drawing.Size(94, 23);
            lblPosX.TabIndex = 1;
            lblPosX.Text = "X:";
            lblPosX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPosX
            //
            txtPosX.Location = new System.Drawing.Point(106, 50);
            txtPosX.Name = "txtPosX";
            txtPosX.Size = new System.Drawing.Size(106, 23);
            txtPosX.TabIndex = 2;
            txtPosX.TextChanged += txtPosition_TextChanged;
            // 
            // lblPosY
            //
            lblPosY.Location = new System.Drawing.Point(6, 82);
            lblPosY.Name = "lblPosY";
            lblPosY.Size = new System.Drawing.Size(94, 23);
            lblPosY.TabIndex = 3;
            lblPosY.Text = "Y:";
            lblPosY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPosY
            //
            txtPosY.Location = new System.Drawing.Point(106, 82);
            txtPosY.Name = "txtPosY";
            txtPosY.Size = new System.Drawing.Size(106, 23);
            txtPosY.TabIndex = 4;
            txtPosY.TextChanged += txtPosition_TextChanged;
            // 
            // lblPosZ
            //
            lblPosZ.Location = new System.Drawing.Point(6, 114);
            lblPosZ.Name = "lblPosZ";
            lblPosZ.Size = new System.Drawing.Size(94, 23);
            lblPosZ.TabIndex = 5;
            lblPosZ.Text = "Z:";
            lblPosZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPosZ
            //
            txtPosZ.Location = new System.Drawing.Point(106, 114);
            txtPosZ.Name = "txtPosZ";
            txtPosZ.Size = new System.Drawing.Size(106, 23);
            txtPosZ.TabIndex = 6;
            txtPosZ.TextChanged += txtPosition_TextChanged;
            // 
            // grpOffset
            //
            grpOffset.Controls.Add(lblOffsetX);
            grpOffset.Controls.Add(txtOffsetX);
            grpOffset.Controls.Add(lblOffsetY);
            grpOffset.Controls.Add(txtOffsetY);
            grpOffset.Controls.Add(lblAngle);
            grpOffset.Controls.Add(txtAngle);
            grpOffset.Location = new System.Drawing.Point(16, 92);
            grpOffset.Name = "grpOffset";
            grpOffset.Size = new System.Drawing.Size(226, 128);
            grpOffset.TabIndex = 2;
            grpOffset.TabStop = false;
            grpOffset.Text = "Offset && Angle";
            // 
            // lblOffsetX
            //
            lblOffsetX.Location = new System.Drawing.Point(6, 24);
            lblOffsetX.Name = "lblOffsetX";
            lblOffsetX.Size = new System.Drawing.Size(94, 23);
            lblOffsetX.TabIndex = 0;
            lblOffsetX.Text = "X (pixels):";
            lblOffsetX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOffsetX
            //
            txtOffsetX.Location = new System.Drawing.Point(106, 24);
            txtOffsetX.Name = "txtOffsetX";
            txtOffsetX.Size = new System.Drawing.Size(106, 23);
            txtOffsetX.TabIndex = 1;
            toolTip1.SetToolTip(txtOffsetX, "Pixels from the anchor: +X right, +Y up, turned with the label's angle.");
            txtOffsetX.TextChanged += txtOffsetX_TextChanged;
            // 
            // lblOffsetY
            //
            lblOffsetY.Location = new System.Drawing.Point(6, 56);
            lblOffsetY.Name = "lblOffsetY";
            lblOffsetY.Size = new System.Drawing.Size(94, 23);
            lblOffsetY.TabIndex = 2;
            lblOffsetY.Text = "Y (pixels):";
            lblOffsetY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOffsetY
            //
            txtOffsetY.Location = new System.Drawing.Point(106, 56);
            txtOffsetY.Name = "txtOffsetY";
            txtOffsetY.Size = new System.Drawing.Size(106, 23);
            txtOffsetY.TabIndex = 3;
            toolTip1.SetToolTip(txtOffsetY, "Pixels from the anchor: +X right, +Y up, turned with the label's angle.");
            txtOffsetY.TextChanged += txtOffsetY_TextChanged;
            // 
            // lblAngle
            //
            lblAngle.Location = new System.Drawing.Point(6, 88);
            lblAngle.Name = "lblAngle";
            lblAngle.Size = new System.Drawing.Size(94, 23);
            lblAngle.TabIndex = 4;
            lblAngle.Text = "Angle (deg.):";
            lblAngle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAngle
            //
            txtAngle.Location = new System.Drawing.Point(106, 88);
            txtAngle.Name = "txtAngle";
            txtAngle.Size = new System.Drawing.Size(106, 23);
            txtAngle.TabIndex = 5;
            txtAngle.TextChanged += txtAngle_TextChanged;
            // 
            // lblManualHint
            //
            lblManualHint.ForeColor = System.Drawing.SystemColors.GrayText;
            lblManualHint.Location = new System.Drawing.Point(16, 38);
            lblManualHint.Name = "lblManualHint";
            lblManualHint.Size = new System.Drawing.Size(452, 46);
            lblManualHint.TabIndex = 1;
            lblManualHint.Text = "Labels that share a cell are stacked automatically. Tick this to keep a label where you put it — its offset and position below are then left alone.";
            // 
            // lblOffsetHint
            //
            lblOffsetHint.ForeColor = System.Drawing.SystemColors.GrayText;
            lblOffsetHint.Location = new System.Drawing.Point(16, 262);
            lblOffsetHint.Name = "lblOffsetHint";
            lblOffsetHint.Size = new System.Drawing.Size(452, 64);
            lblOffsetHint.TabIndex = 4;
            lblOffsetHint.Text = "Offset moves the text away from its anchor (the group's centroid, or the anchor position at right), in screen pixels: +X right, +Y up, turned with the label's angle. Easier: put the layer in edit mode and drag the label on the map - a red dot marks the anchor while you drag.";
            // 
            // chkManualPlacement
            //
            chkManualPlacement.AutoSize = true;
            chkManualPlacement.Location = new System.Drawing.Point(16, 16);
            chkManualPlacement.Name = "chkManualPlacement";
            chkManualPlacement.Size = new System.Drawing.Size(156, 19);
            chkManualPlacement.TabIndex = 0;
            chkManualPlacement.Text = "Place this label manually";
            chkManualPlacement.UseVisualStyleBackColor = true;
            chkManualPlacement.CheckedChanged += chkManualPlacement_CheckedChanged;
            // 
            // grpGroups
            //
            grpGroups.Controls.Add(lstGroups);
            grpGroups.Controls.Add(panelToggles);
            grpGroups.Dock = System.Windows.Forms.DockStyle.Left;
            grpGroups.Location = new System.Drawing.Point(0, 44);
            grpGroups.Name = "grpGroups";
            grpGroups.Padding = new System.Windows.Forms.Padding(8, 3, 4, 6);
            grpGroups.Size = new System.Drawing.Size(372, 512);
            grpGroups.TabIndex = 0;
            grpGroups.TabStop = false;
            grpGroups.Text = "Boundary Groups";
            // 
            // lstGroups
            //
            lstGroups.CheckBoxes = true;
            lstGroups.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { colName, colCells, colSymbol, colText });
            lstGroups.ContextMenuStrip = mnuGroups;
            lstGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            lstGroups.FullRowSelect = true;
            lstGroups.Location = new System.Drawing.Point(8, 115);
            lstGroups.Name = "lstGroups";
            lstGroups.OwnerDraw = true;
            lstGroups.Size = new System.Drawing.Size(360, 391);
            lstGroups.TabIndex = 1;
            lstGroups.UseCompatibleStateImageBehavior = false;
            lstGroups.View = System.Windows.Forms.View.Details;
            lstGroups.DrawColumnHeader += lstGroups_DrawColumnHeader;
            lstGroups.DrawItem += lstGroups_DrawItem;
            lstGroups.DrawSubItem += lstGroups_DrawSubItem;
            lstGroups.ItemChecked += lstGroups_ItemChecked;
            lstGroups.SelectedIndexChanged += lstGroups_SelectedIndexChanged;
            lstGroups.MouseUp += lstGroups_MouseUp;
            // 
            // colName
            //
            colName.Text = "Group";
            colName.Width = 172;
            // 
            // colCells
            //
            colCells.Text = "Cells";
            colCells.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            colCells.Width = 46;
            // 
            // colSymbol
            //
            colSymbol.Text = "Symbol";
            colSymbol.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colText
            //
            colText.Text = "Text";
            colText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            colText.Width = 50;
            // 
            // mnuGroups
            //
            mnuGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuShowAll, mnuHideAll, mnuSep1, mnuShowSelected, mnuHideSelected, mnuSep2, mnuSelectAll, mnuSelectNone });
            mnuGroups.Name = "mnuGroups";
            mnuGroups.Size = new System.Drawing.Size(162, 148);
            // 
            // mnuShowAll
            //
            mnuShowAll.Name = "mnuShowAll";
            mnuShowAll.Size = new System.Drawing.Size(161, 22);
            mnuShowAll.Text = "Show All Groups";
            mnuShowAll.Click += mnuShowAll_Click;
            // 
            // mnuHideAll
            //
            mnuHideAll.Name = "mnuHideAll";
            mnuHideAll.Size = new System.Drawing.Size(161, 22);
            mnuHideAll.Text = "Hide All Groups";
            mnuHideAll.Click += mnuHideAll_Click;
            // 
            // mnuSep1
            //
            mnuSep1.Name = "mnuSep1";
            mnuSep1.Size = new System.Drawing.Size(158, 6);
            // 
            // mnuShowSelected
            //
            mnuShowSelected.Name = "mnuShowSelected";
            mnuShowSelected.Size = new System.Drawing.Size(161, 22);
            mnuShowSelected.Text = "Show Selected";
            mnuShowSelected.Click += mnuShowSelected_Click;
            // 
            // mnuHideSelected
            //
            mnuHideSelected.Name = "mnuHideSelected";
            mnuHideSelected.Size = new System.Drawing.Size(161, 22);
            mnuHideSelected.Text = "Hide Selected";
            mnuHideSelected.Click += mnuHideSelected_Click;
            // 
            // mnuSep2
            //
            mnuSep2.Name = "mnuSep2";
            mnuSep2.Size = new System.Drawing.Size(158, 6);
            // 
            // mnuSelectAll
            //
            mnuSelectAll.Name = "mnuSelectAll";
            mnuSelectAll.Size = new System.Drawing.Size(161, 22);
            mnuSelectAll.Text = "Select All";
            mnuSelectAll.Click += mnuSelectAll_Click;
            // 
            // mnuSelectNone
            //
            mnuSelectNone.Name = "mnuSelectNone";
            mnuSelectNone.Size = new System.Drawing.Size(161, 22);
            mnuSelectNone.Text = "Select None";
            mnuSelectNone.Click += mnuSelectNone_Click;
            // 
            // panelToggles
            //
            panelToggles.Controls.Add(flowTypes);
            panelToggles.Controls.Add(chkAllGroups);
            panelToggles.Dock = System.Windows.Forms.DockStyle.Top;
            panelToggles.Location = new System.Drawing.Point(8, 19);
            panelToggles.Name = "panelToggles";
            panelToggles.Size = new System.Drawing.Size(360, 96);
            panelToggles.TabIndex = 0;
            // 
            // flowTypes
            //
            flowTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            flowTypes.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowTypes.Location = new System.Drawing.Point(0, 23);
            flowTypes.Name = "flowTypes";
            flowTypes.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
            flowTypes.Size = new System.Drawing.Size(360, 73);
            flowTypes.TabIndex = 1;
            // 
            // chkAllGroups
            //
            chkAllGroups.AutoCheck = false;
            chkAllGroups.AutoSize = true;
            chkAllGroups.Dock = System.Windows.Forms.DockStyle.Top;
            chkAllGroups.Location = new System.Drawing.Point(0, 0);
            chkAllGroups.Name = "chkAllGroups";
            chkAllGroups.Padding = new System.Windows.Forms.Padding(2, 2, 0, 2);
            chkAllGroups.Size = new System.Drawing.Size(360, 23);
            chkAllGroups.TabIndex = 0;
            chkAllGroups.Text = "All groups";
            chkAllGroups.ThreeState = true;
            toolTip1.SetToolTip(chkAllGroups, "Show or hide every boundary group in the layer.");
            chkAllGroups.UseVisualStyleBackColor = true;
            chkAllGroups.Click += chkAllGroups_Click;
            // 
            // panelTop
            //
            panelTop.Controls.Add(chkShowLegend);
            panelTop.Controls.Add(chkShowLabels);
            panelTop.Controls.Add(chkVisible);
            panelTop.Controls.Add(txtName);
            panelTop.Controls.Add(label1);
            panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            panelTop.Location = new System.Drawing.Point(0, 0);
            panelTop.Name = "panelTop";
            panelTop.Size = new System.Drawing.Size(878, 44);
            panelTop.TabIndex = 2;
            // 
            // chkShowLegend
            //
            chkShowLegend.AutoSize = true;
            chkShowLegend.Checked = true;
            chkShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            chkShowLegend.Location = new System.Drawing.Point(561, 15);
            chkShowLegend.Name = "chkShowLegend";
            chkShowLegend.Size = new System.Drawing.Size(110, 19);
            chkShowLegend.TabIndex = 4;
            chkShowLegend.Text = "Show in Legend";
            chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // chkShowLabels
            //
            chkShowLabels.AutoSize = true;
            chkShowLabels.Checked = true;
            chkShowLabels.CheckState = System.Windows.Forms.CheckState.Checked;
            chkShowLabels.Location = new System.Drawing.Point(452, 15);
            chkShowLabels.Name = "chkShowLabels";
            chkShowLabels.Size = new System.Drawing.Size(91, 19);
            chkShowLabels.TabIndex = 3;
            chkShowLabels.Text = "Show Labels";
            chkShowLabels.UseVisualStyleBackColor = true;
            // 
            // chkVisible
            //
            chkVisible.AutoSize = true;
            chkVisible.Checked = true;
            chkVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            chkVisible.Location = new System.Drawing.Point(374, 15);
            chkVisible.Name = "chkVisible";
            chkVisible.Size = new System.Drawing.Size(60, 19);
            chkVisible.TabIndex = 2;
            chkVisible.Text = "Visible";
            chkVisible.UseVisualStyleBackColor = true;
            // 
            // txtName
            //
            txtName.Location = new System.Drawing.Point(101, 12);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(249, 23);
            txtName.TabIndex = 1;
            // 
            // label1
            //
            label1.Location = new System.Drawing.Point(8, 12);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(87, 23);
            label1.TabIndex = 0;
            label1.Text = "Layer Name:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelBottom
            //
            panelBottom.Controls.Add(btnCancel);
            panelBottom.Controls.Add(btnOK);
            panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            panelBottom.Location = new System.Drawing.Point(0, 556);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new System.Drawing.Size(878, 46);
            panelBottom.TabIndex = 3;
            // 
            // btnCancel
            //
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(778, 8);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            //
            btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(684, 8);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 0;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // frmBoundaryOptions
            //
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(878, 602);
            Controls.Add(panelRight);
            Controls.Add(grpGroups);
            Controls.Add(panelBottom);
            Controls.Add(panelTop);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(760, 560);
            Name = "frmBoundaryOptions";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Boundary Layer Properties";
            panelRight.ResumeLayout(false);
            tabGroup.ResumeLayout(false);
            tabSymbol.ResumeLayout(false);
            tabSymbol.PerformLayout();
            grpSymbol.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)numSymbolWidth).EndInit();
            ((System.ComponentModel.ISupportInitialize)numSymbolScale).EndInit();
            tabText.ResumeLayout(false);
            tabText.PerformLayout();
            grpSample.ResumeLayout(false);
            grpSample.PerformLayout();
            grpAlignment.ResumeLayout(false);
            grpBoxColor.ResumeLayout(false);
            grpTextColor.ResumeLayout(false);
            tabPlacement.ResumeLayout(false);
            tabPlacement.PerformLayout();
            grpPosition.ResumeLayout(false);
            grpPosition.PerformLayout();
            grpOffset.ResumeLayout(false);
            grpOffset.PerformLayout();
            grpGroups.ResumeLayout(false);
            mnuGroups.ResumeLayout(false);
            panelToggles.ResumeLayout(false);
            panelToggles.PerformLayout();
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.TabControl tabGroup;
        private System.Windows.Forms.TabPage tabSymbol;
        private System.Windows.Forms.CheckBox chkShowSymbol;
        private System.Windows.Forms.GroupBox grpSymbol;
        private System.Windows.Forms.Label lblSymbolColor;
        private Common.Graphics.Controls.ColorBox cbxSymbolColor;
        private System.Windows.Forms.Label lblSymbolWidth;
        private System.Windows.Forms.NumericUpDown numSymbolWidth;
        private System.Windows.Forms.Label lblSymbolScale;
        private System.Windows.Forms.NumericUpDown numSymbolScale;
        private System.Windows.Forms.Label lblSymbolDash;
        private System.Windows.Forms.ComboBox cbxSymbolDash;
        private System.Windows.Forms.Button btnSymbolInherit;
        private System.Windows.Forms.Label lblSymbolHint;
        private System.Windows.Forms.TabPage tabText;
        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.CheckBox chkShowText;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.Label lblFontName;
        private System.Windows.Forms.GroupBox grpTextColor;
        private System.Windows.Forms.Label lblTextColor;
        private Common.Graphics.Controls.ColorBox cbxTextColor;
        private System.Windows.Forms.Label lblTextOutline;
        private Common.Graphics.Controls.ColorBox cbxTextOutline;
        private System.Windows.Forms.GroupBox grpBoxColor;
        private System.Windows.Forms.Label lblBoxFill;
        private Common.Graphics.Controls.ColorBox cbxBoxFill;
        private System.Windows.Forms.Label lblBoxOutline;
        private Common.Graphics.Controls.ColorBox cbxBoxOutline;
        private System.Windows.Forms.GroupBox grpAlignment;
        private System.Windows.Forms.Label lblHAlign;
        private System.Windows.Forms.ComboBox cbxHAlign;
        private System.Windows.Forms.Label lblVAlign;
        private System.Windows.Forms.ComboBox cbxVAlign;
        private System.Windows.Forms.GroupBox grpSample;
        private System.Windows.Forms.Label lblSampleText;
        private System.Windows.Forms.TabPage tabPlacement;
        private System.Windows.Forms.CheckBox chkManualPlacement;
        private System.Windows.Forms.Label lblManualHint;
        private System.Windows.Forms.GroupBox grpOffset;
        private System.Windows.Forms.Label lblOffsetHint;
        private System.Windows.Forms.Label lblOffsetX;
        private System.Windows.Forms.TextBox txtOffsetX;
        private System.Windows.Forms.Label lblOffsetY;
        private System.Windows.Forms.TextBox txtOffsetY;
        private System.Windows.Forms.Label lblAngle;
        private System.Windows.Forms.TextBox txtAngle;
        private System.Windows.Forms.GroupBox grpPosition;
        private System.Windows.Forms.CheckBox chkOverridePosition;
        private System.Windows.Forms.Label lblPosX;
        private System.Windows.Forms.TextBox txtPosX;
        private System.Windows.Forms.Label lblPosY;
        private System.Windows.Forms.TextBox txtPosY;
        private System.Windows.Forms.Label lblPosZ;
        private System.Windows.Forms.TextBox txtPosZ;
        private System.Windows.Forms.GroupBox grpGroups;
        private System.Windows.Forms.ListView lstGroups;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colCells;
        private System.Windows.Forms.ColumnHeader colSymbol;
        private System.Windows.Forms.ColumnHeader colText;
        private System.Windows.Forms.Panel panelToggles;
        private System.Windows.Forms.CheckBox chkAllGroups;
        private System.Windows.Forms.FlowLayoutPanel flowTypes;
        private System.Windows.Forms.ContextMenuStrip mnuGroups;
        private System.Windows.Forms.ToolStripMenuItem mnuShowAll;
        private System.Windows.Forms.ToolStripMenuItem mnuHideAll;
        private System.Windows.Forms.ToolStripSeparator mnuSep1;
        private System.Windows.Forms.ToolStripMenuItem mnuShowSelected;
        private System.Windows.Forms.ToolStripMenuItem mnuHideSelected;
        private System.Windows.Forms.ToolStripSeparator mnuSep2;
        private System.Windows.Forms.ToolStripMenuItem mnuSelectAll;
        private System.Windows.Forms.ToolStripMenuItem mnuSelectNone;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.CheckBox chkShowLabels;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
