namespace EVRALIX.Common.ViewLayers.Settings
{
    partial class frmDemOptions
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDemOptions));
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkHillshade = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkRaster = new System.Windows.Forms.CheckBox();
            this.grpColorRamp = new System.Windows.Forms.GroupBox();
            this.btnNumberFormat = new System.Windows.Forms.Button();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.trackBarOpacity = new System.Windows.Forms.TrackBar();
            this.label10 = new System.Windows.Forms.Label();
            this.cbxOver = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxUnder = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.chkSingleColor = new System.Windows.Forms.CheckBox();
            this.grpDEM = new System.Windows.Forms.GroupBox();
            this.listViewInfo = new System.Windows.Forms.ListView();
            this.label5 = new System.Windows.Forms.Label();
            this.txtVScale = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkOverlay = new System.Windows.Forms.CheckBox();
            this.txtOverlay = new System.Windows.Forms.TextBox();
            this.txtSinkOffset = new System.Windows.Forms.TextBox();
            this.txtDatum = new System.Windows.Forms.TextBox();
            this.txtSinkFactor = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.btnOverlay = new System.Windows.Forms.Button();
            this.chkSink = new System.Windows.Forms.CheckBox();
            this.chkFlipY = new System.Windows.Forms.CheckBox();
            this.btnConvert = new System.Windows.Forms.Button();
            this.btnFlipY = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudSkipY = new System.Windows.Forms.NumericUpDown();
            this.nudSkipX = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.rdbHillShade = new System.Windows.Forms.RadioButton();
            this.label14 = new System.Windows.Forms.Label();
            this.rdbCellShade = new System.Windows.Forms.RadioButton();
            this.rdbPoints = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnConvertTo = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtCoordSys = new System.Windows.Forms.TextBox();
            this.grpColorRamp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).BeginInit();
            this.grpDEM.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipX)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(431, 86);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(4);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkReverse.Size = new System.Drawing.Size(124, 25);
            this.chkReverse.TabIndex = 8;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            this.chkReverse.CheckedChanged += new System.EventHandler(this.chkReverse_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(443, 7);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(282, 7);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(381, 43);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowLegend.Size = new System.Drawing.Size(179, 21);
            this.chkShowLegend.TabIndex = 4;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(333, 48);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(4);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(89, 22);
            this.txtMaxVal.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(215, 48);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(111, 25);
            this.label4.TabIndex = 3;
            this.label4.Text = "Max. Value:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(144, 50);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(4);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(61, 22);
            this.txtMinVal.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(56, 48);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 25);
            this.label3.TabIndex = 1;
            this.label3.Text = "Min. Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.Location = new System.Drawing.Point(431, 50);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(4);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkAutoRange.Size = new System.Drawing.Size(124, 25);
            this.chkAutoRange.TabIndex = 5;
            this.chkAutoRange.Text = "Automatic";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 82);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 25);
            this.label2.TabIndex = 6;
            this.label2.Text = "Color Ramp:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkHillshade
            // 
            this.chkHillshade.Enabled = false;
            this.chkHillshade.Location = new System.Drawing.Point(341, 197);
            this.chkHillshade.Margin = new System.Windows.Forms.Padding(4);
            this.chkHillshade.Name = "chkHillshade";
            this.chkHillshade.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkHillshade.Size = new System.Drawing.Size(177, 21);
            this.chkHillshade.TabIndex = 5;
            this.chkHillshade.Text = "Shaded Relief";
            this.chkHillshade.UseVisualStyleBackColor = true;
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(156, 43);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkVisible.Size = new System.Drawing.Size(93, 21);
            this.chkVisible.TabIndex = 3;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(156, 13);
            this.txtName.Margin = new System.Windows.Forms.Padding(4);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(387, 22);
            this.txtName.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(48, 13);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 25);
            this.label1.TabIndex = 1;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkRaster
            // 
            this.chkRaster.Location = new System.Drawing.Point(154, 197);
            this.chkRaster.Margin = new System.Windows.Forms.Padding(4);
            this.chkRaster.Name = "chkRaster";
            this.chkRaster.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRaster.Size = new System.Drawing.Size(180, 21);
            this.chkRaster.TabIndex = 6;
            this.chkRaster.Text = "Show as Raster";
            this.chkRaster.UseVisualStyleBackColor = true;
            // 
            // grpColorRamp
            // 
            this.grpColorRamp.Controls.Add(this.btnNumberFormat);
            this.grpColorRamp.Controls.Add(this.txtFormat);
            this.grpColorRamp.Controls.Add(this.label13);
            this.grpColorRamp.Controls.Add(this.trackBarOpacity);
            this.grpColorRamp.Controls.Add(this.label10);
            this.grpColorRamp.Controls.Add(this.cbxOver);
            this.grpColorRamp.Controls.Add(this.cbxColor);
            this.grpColorRamp.Controls.Add(this.cbxUnder);
            this.grpColorRamp.Controls.Add(this.txtMinVal);
            this.grpColorRamp.Controls.Add(this.label8);
            this.grpColorRamp.Controls.Add(this.label9);
            this.grpColorRamp.Controls.Add(this.cbxColorRamp);
            this.grpColorRamp.Controls.Add(this.label7);
            this.grpColorRamp.Controls.Add(this.txtMaxVal);
            this.grpColorRamp.Controls.Add(this.label2);
            this.grpColorRamp.Controls.Add(this.chkSingleColor);
            this.grpColorRamp.Controls.Add(this.chkAutoRange);
            this.grpColorRamp.Controls.Add(this.label3);
            this.grpColorRamp.Controls.Add(this.chkReverse);
            this.grpColorRamp.Controls.Add(this.label4);
            this.grpColorRamp.Location = new System.Drawing.Point(8, 7);
            this.grpColorRamp.Margin = new System.Windows.Forms.Padding(4);
            this.grpColorRamp.Name = "grpColorRamp";
            this.grpColorRamp.Padding = new System.Windows.Forms.Padding(4);
            this.grpColorRamp.Size = new System.Drawing.Size(539, 182);
            this.grpColorRamp.TabIndex = 2;
            this.grpColorRamp.TabStop = false;
            this.grpColorRamp.Text = "Color Ramp";
            // 
            // btnNumberFormat
            // 
            this.btnNumberFormat.Location = new System.Drawing.Point(231, 146);
            this.btnNumberFormat.Margin = new System.Windows.Forms.Padding(4);
            this.btnNumberFormat.Name = "btnNumberFormat";
            this.btnNumberFormat.Size = new System.Drawing.Size(33, 28);
            this.btnNumberFormat.TabIndex = 26;
            this.btnNumberFormat.Text = "...";
            this.btnNumberFormat.UseVisualStyleBackColor = true;
            this.btnNumberFormat.Click += new System.EventHandler(this.btnNumberFormat_Click);
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(144, 148);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(75, 22);
            this.txtFormat.TabIndex = 25;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(9, 146);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(128, 25);
            this.label13.TabIndex = 24;
            this.label13.Text = "Legend Format:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // trackBarOpacity
            // 
            this.trackBarOpacity.AutoSize = false;
            this.trackBarOpacity.Location = new System.Drawing.Point(329, 15);
            this.trackBarOpacity.Margin = new System.Windows.Forms.Padding(4);
            this.trackBarOpacity.Maximum = 255;
            this.trackBarOpacity.Name = "trackBarOpacity";
            this.trackBarOpacity.Size = new System.Drawing.Size(99, 28);
            this.trackBarOpacity.TabIndex = 20;
            this.trackBarOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(209, 16);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(115, 25);
            this.label10.TabIndex = 19;
            this.label10.Text = "Opacity:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxOver
            // 
            this.cbxOver.AnchorSize = new System.Drawing.Size(76, 26);
            this.cbxOver.BackColor = System.Drawing.Color.White;
            this.cbxOver.Color = System.Drawing.Color.White;
            this.cbxOver.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxOver.Location = new System.Drawing.Point(348, 113);
            this.cbxOver.Margin = new System.Windows.Forms.Padding(3, 2, 3, 5);
            this.cbxOver.Name = "cbxOver";
            this.cbxOver.Size = new System.Drawing.Size(76, 26);
            this.cbxOver.TabIndex = 18;
            // 
            // cbxColor
            // 
            this.cbxColor.AnchorSize = new System.Drawing.Size(64, 26);
            this.cbxColor.BackColor = System.Drawing.Color.White;
            this.cbxColor.Color = System.Drawing.Color.White;
            this.cbxColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxColor.Location = new System.Drawing.Point(144, 48);
            this.cbxColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 5);
            this.cbxColor.Name = "cbxColor";
            this.cbxColor.Size = new System.Drawing.Size(64, 26);
            this.cbxColor.TabIndex = 16;
            // 
            // cbxUnder
            // 
            this.cbxUnder.AnchorSize = new System.Drawing.Size(76, 26);
            this.cbxUnder.BackColor = System.Drawing.Color.White;
            this.cbxUnder.Color = System.Drawing.Color.White;
            this.cbxUnder.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxUnder.Location = new System.Drawing.Point(144, 113);
            this.cbxUnder.Margin = new System.Windows.Forms.Padding(3, 2, 3, 5);
            this.cbxUnder.Name = "cbxUnder";
            this.cbxUnder.Size = new System.Drawing.Size(76, 26);
            this.cbxUnder.TabIndex = 16;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(227, 113);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(120, 25);
            this.label8.TabIndex = 17;
            this.label8.Text = "Over Range:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(13, 48);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(123, 27);
            this.label9.TabIndex = 15;
            this.label9.Text = "Color:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(144, 84);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(4);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(279, 23);
            this.cbxColorRamp.TabIndex = 7;
            this.cbxColorRamp.SelectedIndexChanged += new System.EventHandler(this.cbxColorRamp_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 112);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(129, 25);
            this.label7.TabIndex = 15;
            this.label7.Text = "Under Range:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSingleColor
            // 
            this.chkSingleColor.AutoSize = true;
            this.chkSingleColor.Location = new System.Drawing.Point(8, 23);
            this.chkSingleColor.Margin = new System.Windows.Forms.Padding(4);
            this.chkSingleColor.Name = "chkSingleColor";
            this.chkSingleColor.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkSingleColor.Size = new System.Drawing.Size(106, 21);
            this.chkSingleColor.TabIndex = 5;
            this.chkSingleColor.Text = "Single Color";
            this.chkSingleColor.UseVisualStyleBackColor = true;
            this.chkSingleColor.CheckedChanged += new System.EventHandler(this.chkSingleColor_CheckedChanged);
            // 
            // grpDEM
            // 
            this.grpDEM.Controls.Add(this.listViewInfo);
            this.grpDEM.Location = new System.Drawing.Point(9, 8);
            this.grpDEM.Margin = new System.Windows.Forms.Padding(4);
            this.grpDEM.Name = "grpDEM";
            this.grpDEM.Padding = new System.Windows.Forms.Padding(4);
            this.grpDEM.Size = new System.Drawing.Size(530, 254);
            this.grpDEM.TabIndex = 3;
            this.grpDEM.TabStop = false;
            this.grpDEM.Text = "DEM Info";
            // 
            // listViewInfo
            // 
            this.listViewInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewInfo.HideSelection = false;
            this.listViewInfo.Location = new System.Drawing.Point(4, 19);
            this.listViewInfo.Margin = new System.Windows.Forms.Padding(4);
            this.listViewInfo.Name = "listViewInfo";
            this.listViewInfo.Size = new System.Drawing.Size(522, 231);
            this.listViewInfo.TabIndex = 25;
            this.listViewInfo.UseCompatibleStateImageBehavior = false;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 54);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(183, 25);
            this.label5.TabIndex = 1;
            this.label5.Text = "Vertical Exaggeration:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtVScale
            // 
            this.txtVScale.Location = new System.Drawing.Point(192, 54);
            this.txtVScale.Margin = new System.Windows.Forms.Padding(4);
            this.txtVScale.Name = "txtVScale";
            this.txtVScale.Size = new System.Drawing.Size(93, 22);
            this.txtVScale.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkOverlay);
            this.groupBox2.Controls.Add(this.txtOverlay);
            this.groupBox2.Controls.Add(this.txtSinkOffset);
            this.groupBox2.Controls.Add(this.txtDatum);
            this.groupBox2.Controls.Add(this.txtSinkFactor);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.txtVScale);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.btnOverlay);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.chkSink);
            this.groupBox2.Controls.Add(this.chkFlipY);
            this.groupBox2.Location = new System.Drawing.Point(10, 107);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox2.Size = new System.Drawing.Size(529, 185);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "3D View Options";
            // 
            // chkOverlay
            // 
            this.chkOverlay.AutoSize = true;
            this.chkOverlay.Location = new System.Drawing.Point(13, 130);
            this.chkOverlay.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.chkOverlay.Name = "chkOverlay";
            this.chkOverlay.Size = new System.Drawing.Size(150, 21);
            this.chkOverlay.TabIndex = 8;
            this.chkOverlay.Text = "Use Overlay Image";
            this.chkOverlay.UseVisualStyleBackColor = true;
            this.chkOverlay.CheckedChanged += new System.EventHandler(this.chkOverlay_CheckedChanged);
            // 
            // txtOverlay
            // 
            this.txtOverlay.Enabled = false;
            this.txtOverlay.Location = new System.Drawing.Point(13, 151);
            this.txtOverlay.Margin = new System.Windows.Forms.Padding(4);
            this.txtOverlay.Name = "txtOverlay";
            this.txtOverlay.ReadOnly = true;
            this.txtOverlay.Size = new System.Drawing.Size(498, 22);
            this.txtOverlay.TabIndex = 3;
            // 
            // txtSinkOffset
            // 
            this.txtSinkOffset.Location = new System.Drawing.Point(418, 82);
            this.txtSinkOffset.Margin = new System.Windows.Forms.Padding(4);
            this.txtSinkOffset.Name = "txtSinkOffset";
            this.txtSinkOffset.Size = new System.Drawing.Size(93, 22);
            this.txtSinkOffset.TabIndex = 5;
            // 
            // txtDatum
            // 
            this.txtDatum.Location = new System.Drawing.Point(192, 82);
            this.txtDatum.Margin = new System.Windows.Forms.Padding(4);
            this.txtDatum.Name = "txtDatum";
            this.txtDatum.Size = new System.Drawing.Size(93, 22);
            this.txtDatum.TabIndex = 2;
            this.txtDatum.Text = "3";
            // 
            // txtSinkFactor
            // 
            this.txtSinkFactor.Location = new System.Drawing.Point(418, 53);
            this.txtSinkFactor.Margin = new System.Windows.Forms.Padding(4);
            this.txtSinkFactor.Name = "txtSinkFactor";
            this.txtSinkFactor.Size = new System.Drawing.Size(93, 22);
            this.txtSinkFactor.TabIndex = 4;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(317, 82);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(93, 22);
            this.label12.TabIndex = 1;
            this.label12.Text = "Sink Offset:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 82);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(179, 25);
            this.label6.TabIndex = 1;
            this.label6.Text = "Datum Adjustment:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(317, 53);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(93, 25);
            this.label11.TabIndex = 1;
            this.label11.Text = "Sink Factor:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOverlay
            // 
            this.btnOverlay.Enabled = false;
            this.btnOverlay.Location = new System.Drawing.Point(443, 114);
            this.btnOverlay.Margin = new System.Windows.Forms.Padding(4);
            this.btnOverlay.Name = "btnOverlay";
            this.btnOverlay.Size = new System.Drawing.Size(69, 27);
            this.btnOverlay.TabIndex = 7;
            this.btnOverlay.Text = "Browse";
            this.btnOverlay.UseVisualStyleBackColor = true;
            this.btnOverlay.Click += new System.EventHandler(this.btnOverlay_Click);
            // 
            // chkSink
            // 
            this.chkSink.Location = new System.Drawing.Point(317, 22);
            this.chkSink.Margin = new System.Windows.Forms.Padding(4);
            this.chkSink.Name = "chkSink";
            this.chkSink.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSink.Size = new System.Drawing.Size(195, 23);
            this.chkSink.TabIndex = 8;
            this.chkSink.Text = "Sink with Current Model";
            this.chkSink.UseVisualStyleBackColor = true;
            this.chkSink.CheckedChanged += new System.EventHandler(this.chkSink_CheckedChanged);
            // 
            // chkFlipY
            // 
            this.chkFlipY.Location = new System.Drawing.Point(96, 26);
            this.chkFlipY.Margin = new System.Windows.Forms.Padding(4);
            this.chkFlipY.Name = "chkFlipY";
            this.chkFlipY.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkFlipY.Size = new System.Drawing.Size(192, 21);
            this.chkFlipY.TabIndex = 8;
            this.chkFlipY.Text = "Flip North - South";
            this.chkFlipY.UseVisualStyleBackColor = true;
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(125, 270);
            this.btnConvert.Margin = new System.Windows.Forms.Padding(4);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(120, 28);
            this.btnConvert.TabIndex = 5;
            this.btnConvert.Text = "Convert Height";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // btnFlipY
            // 
            this.btnFlipY.Location = new System.Drawing.Point(269, 270);
            this.btnFlipY.Margin = new System.Windows.Forms.Padding(4);
            this.btnFlipY.Name = "btnFlipY";
            this.btnFlipY.Size = new System.Drawing.Size(120, 28);
            this.btnFlipY.TabIndex = 5;
            this.btnFlipY.Text = "Flip North-South";
            this.btnFlipY.UseVisualStyleBackColor = true;
            this.btnFlipY.Click += new System.EventHandler(this.btnFlipY_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudSkipY);
            this.groupBox1.Controls.Add(this.nudSkipX);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.rdbHillShade);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.rdbCellShade);
            this.groupBox1.Controls.Add(this.rdbPoints);
            this.groupBox1.Location = new System.Drawing.Point(8, 7);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(531, 94);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "View Option";
            // 
            // nudSkipY
            // 
            this.nudSkipY.Location = new System.Drawing.Point(273, 54);
            this.nudSkipY.Margin = new System.Windows.Forms.Padding(4);
            this.nudSkipY.Name = "nudSkipY";
            this.nudSkipY.Size = new System.Drawing.Size(67, 22);
            this.nudSkipY.TabIndex = 1;
            // 
            // nudSkipX
            // 
            this.nudSkipX.Location = new System.Drawing.Point(97, 54);
            this.nudSkipX.Margin = new System.Windows.Forms.Padding(4);
            this.nudSkipX.Name = "nudSkipX";
            this.nudSkipX.Size = new System.Drawing.Size(67, 22);
            this.nudSkipX.TabIndex = 1;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(188, 50);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 28);
            this.label15.TabIndex = 24;
            this.label15.Text = "Skip Y:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbHillShade
            // 
            this.rdbHillShade.AutoSize = true;
            this.rdbHillShade.Enabled = false;
            this.rdbHillShade.Location = new System.Drawing.Point(432, 23);
            this.rdbHillShade.Margin = new System.Windows.Forms.Padding(4);
            this.rdbHillShade.Name = "rdbHillShade";
            this.rdbHillShade.Size = new System.Drawing.Size(93, 21);
            this.rdbHillShade.TabIndex = 0;
            this.rdbHillShade.Tag = "2";
            this.rdbHillShade.Text = "Hill Shade";
            this.rdbHillShade.UseVisualStyleBackColor = true;
            this.rdbHillShade.CheckedChanged += new System.EventHandler(this.rdbPoints_CheckedChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(5, 50);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(80, 28);
            this.label14.TabIndex = 24;
            this.label14.Text = "Skip X:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbCellShade
            // 
            this.rdbCellShade.AutoSize = true;
            this.rdbCellShade.Checked = true;
            this.rdbCellShade.Location = new System.Drawing.Point(273, 23);
            this.rdbCellShade.Margin = new System.Windows.Forms.Padding(4);
            this.rdbCellShade.Name = "rdbCellShade";
            this.rdbCellShade.Size = new System.Drawing.Size(46, 21);
            this.rdbCellShade.TabIndex = 0;
            this.rdbCellShade.TabStop = true;
            this.rdbCellShade.Tag = "1";
            this.rdbCellShade.Text = "Fill";
            this.rdbCellShade.UseVisualStyleBackColor = true;
            this.rdbCellShade.CheckedChanged += new System.EventHandler(this.rdbPoints_CheckedChanged);
            // 
            // rdbPoints
            // 
            this.rdbPoints.AutoSize = true;
            this.rdbPoints.Location = new System.Drawing.Point(97, 23);
            this.rdbPoints.Margin = new System.Windows.Forms.Padding(4);
            this.rdbPoints.Name = "rdbPoints";
            this.rdbPoints.Size = new System.Drawing.Size(68, 21);
            this.rdbPoints.TabIndex = 0;
            this.rdbPoints.Tag = "0";
            this.rdbPoints.Text = "Points";
            this.rdbPoints.UseVisualStyleBackColor = true;
            this.rdbPoints.CheckedChanged += new System.EventHandler(this.rdbPoints_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.chkVisible);
            this.panel1.Controls.Add(this.chkShowLegend);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(559, 76);
            this.panel1.TabIndex = 11;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 415);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(559, 44);
            this.panel2.TabIndex = 11;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 76);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(559, 339);
            this.tabControl1.TabIndex = 12;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grpColorRamp);
            this.tabPage1.Controls.Add(this.chkRaster);
            this.tabPage1.Controls.Add(this.chkHillshade);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(551, 310);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Data Visualization";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(551, 310);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "View Options";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.grpDEM);
            this.tabPage3.Controls.Add(this.btnConvert);
            this.tabPage3.Controls.Add(this.btnFlipY);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(551, 310);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "DEM Info";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnConvertTo);
            this.tabPage4.Controls.Add(this.btnModify);
            this.tabPage4.Controls.Add(this.groupBox4);
            this.tabPage4.Location = new System.Drawing.Point(4, 25);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(551, 310);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Coordinate System";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnConvertTo
            // 
            this.btnConvertTo.Location = new System.Drawing.Point(439, 271);
            this.btnConvertTo.Margin = new System.Windows.Forms.Padding(4);
            this.btnConvertTo.Name = "btnConvertTo";
            this.btnConvertTo.Size = new System.Drawing.Size(100, 28);
            this.btnConvertTo.TabIndex = 14;
            this.btnConvertTo.Text = "Convert";
            this.btnConvertTo.UseVisualStyleBackColor = true;
            this.btnConvertTo.Click += new System.EventHandler(this.btnConvertTo_Click);
            // 
            // btnModify
            // 
            this.btnModify.Location = new System.Drawing.Point(278, 271);
            this.btnModify.Margin = new System.Windows.Forms.Padding(4);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(100, 28);
            this.btnModify.TabIndex = 13;
            this.btnModify.Text = "Define";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new System.EventHandler(this.btnDefine_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtCoordSys);
            this.groupBox4.Location = new System.Drawing.Point(8, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(542, 258);
            this.groupBox4.TabIndex = 12;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Spatial Reference";
            // 
            // txtCoordSys
            // 
            this.txtCoordSys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtCoordSys.Location = new System.Drawing.Point(3, 18);
            this.txtCoordSys.Multiline = true;
            this.txtCoordSys.Name = "txtCoordSys";
            this.txtCoordSys.ReadOnly = true;
            this.txtCoordSys.Size = new System.Drawing.Size(536, 237);
            this.txtCoordSys.TabIndex = 0;
            // 
            // frmDemOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 459);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDemOptions";
            this.ShowIcon = false;
            this.Text = "DEM Layer Properties";
            this.grpColorRamp.ResumeLayout(false);
            this.grpColorRamp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).EndInit();
            this.grpDEM.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSkipX)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.CheckBox chkReverse;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkHillshade;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkRaster;
        private System.Windows.Forms.GroupBox grpColorRamp;
        private System.Windows.Forms.GroupBox grpDEM;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtVScale;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkOverlay;
        private System.Windows.Forms.TextBox txtOverlay;
        private System.Windows.Forms.Button btnOverlay;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxOver;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxUnder;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TrackBar trackBarOpacity;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.CheckBox chkSingleColor;
        private System.Windows.Forms.TextBox txtDatum;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkFlipY;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxColor;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkSink;
        private System.Windows.Forms.TextBox txtSinkOffset;
        private System.Windows.Forms.TextBox txtSinkFactor;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnFlipY;
        private System.Windows.Forms.Button btnNumberFormat;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown nudSkipY;
        private System.Windows.Forms.NumericUpDown nudSkipX;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.RadioButton rdbHillShade;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.RadioButton rdbCellShade;
        private System.Windows.Forms.RadioButton rdbPoints;
        private System.Windows.Forms.ListView listViewInfo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button btnConvertTo;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtCoordSys;
    }
}
