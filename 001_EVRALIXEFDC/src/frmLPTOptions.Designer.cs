namespace EVRALIX.EFDC
{
    partial class frmLPTOptions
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grpParticleGroupOptions = new System.Windows.Forms.GroupBox();
            this.chkShowGrp = new System.Windows.Forms.CheckBox();
            this.btnDown = new System.Windows.Forms.Button();
            this.chkOpenGLPoint = new System.Windows.Forms.CheckBox();
            this.grpSymbolSettings = new System.Windows.Forms.GroupBox();
            this.rdbPixels = new System.Windows.Forms.RadioButton();
            this.rdbMeters = new System.Windows.Forms.RadioButton();
            this.btnSameColor = new System.Windows.Forms.Button();
            this.btnRanColor = new System.Windows.Forms.Button();
            this.colorboxOutline = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.nudOutline = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.colorboxFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxType = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.nudSize = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.btnUp = new System.Windows.Forms.Button();
            this.lbxGroups = new System.Windows.Forms.ListBox();
            this.grpTrackOptions = new System.Windows.Forms.GroupBox();
            this.chkOpacity = new System.Windows.Forms.CheckBox();
            this.grpLineSettings = new System.Windows.Forms.GroupBox();
            this.colorbxLineColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.cbxLineStyle = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.nudLineWidth = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.rdbSymbol = new System.Windows.Forms.RadioButton();
            this.rdbLine = new System.Windows.Forms.RadioButton();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.rdbExitPos = new System.Windows.Forms.RadioButton();
            this.rdbCurPos = new System.Windows.Forms.RadioButton();
            this.rdbInitPos = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxColorBy = new System.Windows.Forms.ComboBox();
            this.tabLPT = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grpBackgroundDomain = new System.Windows.Forms.GroupBox();
            this.outlineSettings = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.colorboxBGColor = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label14 = new System.Windows.Forms.Label();
            this.chkShowOutLine = new System.Windows.Forms.CheckBox();
            this.chkShowIP = new System.Windows.Forms.CheckBox();
            this.grpColorRamp = new System.Windows.Forms.GroupBox();
            this.btnOptFormat = new System.Windows.Forms.Button();
            this.chkClipRanges = new System.Windows.Forms.CheckBox();
            this.chkAutoScaleView = new System.Windows.Forms.CheckBox();
            this.trackBarOpacity = new System.Windows.Forms.TrackBar();
            this.colorbxOver = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.colorbxUnder = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtPrecision = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtOverlap = new System.Windows.Forms.TextBox();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.rdbTimeRelease = new System.Windows.Forms.RadioButton();
            this.chkShowExit = new System.Windows.Forms.CheckBox();
            this.rdbTimeGlobal = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.grpGeneralInfomation = new System.Windows.Forms.GroupBox();
            this.chkShowGrid = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpParticleGroupOptions.SuspendLayout();
            this.grpSymbolSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutline)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            this.grpTrackOptions.SuspendLayout();
            this.grpLineSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).BeginInit();
            this.tabLPT.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpBackgroundDomain.SuspendLayout();
            this.grpColorRamp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.grpGeneralInfomation.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(569, 530);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 31;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(458, 530);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 30;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Checked = true;
            this.chkShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLegend.Location = new System.Drawing.Point(303, 52);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(170, 20);
            this.chkShowLegend.TabIndex = 27;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // chkVisible
            // 
            this.chkVisible.Checked = true;
            this.chkVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVisible.Location = new System.Drawing.Point(55, 50);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(117, 20);
            this.chkVisible.TabIndex = 26;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // txtName
            // 
            this.txtName.Enabled = false;
            this.txtName.Location = new System.Drawing.Point(156, 22);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(317, 23);
            this.txtName.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(21, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 24;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpParticleGroupOptions
            // 
            this.grpParticleGroupOptions.Controls.Add(this.chkShowGrp);
            this.grpParticleGroupOptions.Controls.Add(this.btnDown);
            this.grpParticleGroupOptions.Controls.Add(this.chkOpenGLPoint);
            this.grpParticleGroupOptions.Controls.Add(this.grpSymbolSettings);
            this.grpParticleGroupOptions.Controls.Add(this.btnUp);
            this.grpParticleGroupOptions.Controls.Add(this.lbxGroups);
            this.grpParticleGroupOptions.Controls.Add(this.grpTrackOptions);
            this.grpParticleGroupOptions.Controls.Add(this.txtGroupName);
            this.grpParticleGroupOptions.Controls.Add(this.rdbExitPos);
            this.grpParticleGroupOptions.Controls.Add(this.rdbCurPos);
            this.grpParticleGroupOptions.Controls.Add(this.rdbInitPos);
            this.grpParticleGroupOptions.Controls.Add(this.label2);
            this.grpParticleGroupOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpParticleGroupOptions.Location = new System.Drawing.Point(4, 3);
            this.grpParticleGroupOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpParticleGroupOptions.Name = "grpParticleGroupOptions";
            this.grpParticleGroupOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpParticleGroupOptions.Size = new System.Drawing.Size(635, 393);
            this.grpParticleGroupOptions.TabIndex = 34;
            this.grpParticleGroupOptions.TabStop = false;
            this.grpParticleGroupOptions.Text = "Particle Group Options";
            // 
            // chkShowGrp
            // 
            this.chkShowGrp.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowGrp.Checked = true;
            this.chkShowGrp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowGrp.Location = new System.Drawing.Point(204, 47);
            this.chkShowGrp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowGrp.Name = "chkShowGrp";
            this.chkShowGrp.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowGrp.Size = new System.Drawing.Size(117, 20);
            this.chkShowGrp.TabIndex = 74;
            this.chkShowGrp.Text = "Visible";
            this.chkShowGrp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowGrp.UseVisualStyleBackColor = true;
            this.chkShowGrp.CheckedChanged += new System.EventHandler(this.chkShowGrp_CheckedChanged);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown.Location = new System.Drawing.Point(198, 125);
            this.btnDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(34, 27);
            this.btnDown.TabIndex = 73;
            this.btnDown.Text = "&Dn";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // chkOpenGLPoint
            // 
            this.chkOpenGLPoint.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkOpenGLPoint.Location = new System.Drawing.Point(438, 45);
            this.chkOpenGLPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkOpenGLPoint.Name = "chkOpenGLPoint";
            this.chkOpenGLPoint.Size = new System.Drawing.Size(170, 23);
            this.chkOpenGLPoint.TabIndex = 69;
            this.chkOpenGLPoint.Text = "Simple Symbol";
            this.chkOpenGLPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkOpenGLPoint, "Select for large numbers of particles to use the simple OpenGL Point drawing (no outline and style)");
            this.chkOpenGLPoint.UseVisualStyleBackColor = true;
            this.chkOpenGLPoint.CheckedChanged += new System.EventHandler(this.chkOpenGLPoint_CheckedChanged);
            // 
            // grpSymbolSettings
            // 
            this.grpSymbolSettings.Controls.Add(this.rdbPixels);
            this.grpSymbolSettings.Controls.Add(this.rdbMeters);
            this.grpSymbolSettings.Controls.Add(this.btnSameColor);
            this.grpSymbolSettings.Controls.Add(this.btnRanColor);
            this.grpSymbolSettings.Controls.Add(this.colorboxOutline);
            this.grpSymbolSettings.Controls.Add(this.nudOutline);
            this.grpSymbolSettings.Controls.Add(this.label13);
            this.grpSymbolSettings.Controls.Add(this.colorboxFill);
            this.grpSymbolSettings.Controls.Add(this.cbxType);
            this.grpSymbolSettings.Controls.Add(this.label15);
            this.grpSymbolSettings.Controls.Add(this.nudSize);
            this.grpSymbolSettings.Controls.Add(this.label16);
            this.grpSymbolSettings.Controls.Add(this.label17);
            this.grpSymbolSettings.Controls.Add(this.label18);
            this.grpSymbolSettings.Location = new System.Drawing.Point(239, 73);
            this.grpSymbolSettings.Margin = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.grpSymbolSettings.Name = "grpSymbolSettings";
            this.grpSymbolSettings.Padding = new System.Windows.Forms.Padding(0, 0, 2, 2);
            this.grpSymbolSettings.Size = new System.Drawing.Size(369, 138);
            this.grpSymbolSettings.TabIndex = 71;
            this.grpSymbolSettings.TabStop = false;
            this.grpSymbolSettings.Text = "Symbol Settings";
            // 
            // rdbPixels
            // 
            this.rdbPixels.AutoSize = true;
            this.rdbPixels.Checked = true;
            this.rdbPixels.Location = new System.Drawing.Point(182, 52);
            this.rdbPixels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbPixels.Name = "rdbPixels";
            this.rdbPixels.Size = new System.Drawing.Size(55, 19);
            this.rdbPixels.TabIndex = 67;
            this.rdbPixels.TabStop = true;
            this.rdbPixels.Text = "Pixels";
            this.rdbPixels.UseVisualStyleBackColor = true;
            this.rdbPixels.CheckedChanged += new System.EventHandler(this.rdbPixels_CheckedChanged);
            // 
            // rdbMeters
            // 
            this.rdbMeters.AutoSize = true;
            this.rdbMeters.Location = new System.Drawing.Point(258, 52);
            this.rdbMeters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMeters.Name = "rdbMeters";
            this.rdbMeters.Size = new System.Drawing.Size(61, 19);
            this.rdbMeters.TabIndex = 68;
            this.rdbMeters.Text = "Meters";
            this.rdbMeters.UseVisualStyleBackColor = true;
            this.rdbMeters.CheckedChanged += new System.EventHandler(this.rdbMeters_CheckedChanged);
            // 
            // btnSameColor
            // 
            this.btnSameColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSameColor.Location = new System.Drawing.Point(190, 76);
            this.btnSameColor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSameColor.Name = "btnSameColor";
            this.btnSameColor.Size = new System.Drawing.Size(69, 24);
            this.btnSameColor.TabIndex = 30;
            this.btnSameColor.Text = "Same";
            this.toolTip1.SetToolTip(this.btnSameColor, "Set Same Fill Color");
            this.btnSameColor.UseVisualStyleBackColor = true;
            this.btnSameColor.Click += new System.EventHandler(this.btnSameColor_Click);
            // 
            // btnRanColor
            // 
            this.btnRanColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRanColor.Location = new System.Drawing.Point(278, 76);
            this.btnRanColor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnRanColor.Name = "btnRanColor";
            this.btnRanColor.Size = new System.Drawing.Size(86, 24);
            this.btnRanColor.TabIndex = 30;
            this.btnRanColor.Text = "Set Color";
            this.toolTip1.SetToolTip(this.btnRanColor, "Set Fill Color for Selected Groups as Default");
            this.btnRanColor.UseVisualStyleBackColor = true;
            this.btnRanColor.Visible = false;
            this.btnRanColor.Click += new System.EventHandler(this.btnRanColor_Click);
            // 
            // colorboxOutline
            // 
            this.colorboxOutline.AnchorSize = new System.Drawing.Size(63, 24);
            this.colorboxOutline.BackColor = System.Drawing.Color.White;
            this.colorboxOutline.Color = System.Drawing.Color.White;
            this.colorboxOutline.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorboxOutline.Location = new System.Drawing.Point(108, 106);
            this.colorboxOutline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.colorboxOutline.Name = "colorboxOutline";
            this.colorboxOutline.Size = new System.Drawing.Size(63, 24);
            this.colorboxOutline.TabIndex = 0;
            this.colorboxOutline.ColorChanged += new System.EventHandler(this.colorboxOutline_ColorChanged);
            this.colorboxOutline.Load += new System.EventHandler(this.colorboxOutline_Load);
            this.colorboxOutline.Click += new System.EventHandler(this.colorboxOutline_Click);
            // 
            // nudOutline
            // 
            this.nudOutline.DecimalPlaces = 1;
            this.nudOutline.Location = new System.Drawing.Point(309, 105);
            this.nudOutline.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudOutline.Name = "nudOutline";
            this.nudOutline.Size = new System.Drawing.Size(55, 23);
            this.nudOutline.TabIndex = 63;
            this.nudOutline.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudOutline.ValueChanged += new System.EventHandler(this.nudOutline_ValueChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(172, 106);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(135, 23);
            this.label13.TabIndex = 60;
            this.label13.Text = "Outline Thickness:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // colorboxFill
            // 
            this.colorboxFill.AnchorSize = new System.Drawing.Size(63, 24);
            this.colorboxFill.BackColor = System.Drawing.Color.White;
            this.colorboxFill.Color = System.Drawing.Color.White;
            this.colorboxFill.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorboxFill.Location = new System.Drawing.Point(108, 76);
            this.colorboxFill.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.colorboxFill.Name = "colorboxFill";
            this.colorboxFill.Size = new System.Drawing.Size(63, 24);
            this.colorboxFill.TabIndex = 0;
            this.colorboxFill.ColorChanged += new System.EventHandler(this.colorboxFill_ColorChanged);
            this.colorboxFill.Load += new System.EventHandler(this.colorboxFill_Load);
            this.colorboxFill.Click += new System.EventHandler(this.colorboxFill_Click);
            // 
            // cbxType
            // 
            this.cbxType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxType.FormattingEnabled = true;
            this.cbxType.Location = new System.Drawing.Point(108, 18);
            this.cbxType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxType.Name = "cbxType";
            this.cbxType.Size = new System.Drawing.Size(245, 24);
            this.cbxType.TabIndex = 58;
            this.cbxType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboType_DrawItem);
            this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(28, 17);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 23);
            this.label15.TabIndex = 59;
            this.label15.Text = "Style:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudSize
            // 
            this.nudSize.DecimalPlaces = 1;
            this.nudSize.Location = new System.Drawing.Point(108, 50);
            this.nudSize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new System.Drawing.Size(63, 23);
            this.nudSize.TabIndex = 63;
            this.nudSize.Value = new decimal(new int[] { 9, 0, 0, 0 });
            this.nudSize.ValueChanged += new System.EventHandler(this.nudSize_ValueChanged);
            this.nudSize.Leave += new System.EventHandler(this.nudSize_Leave);
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(38, 48);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(70, 23);
            this.label16.TabIndex = 60;
            this.label16.Text = "Size:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(7, 75);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(100, 23);
            this.label17.TabIndex = 61;
            this.label17.Text = "Fill Color:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(4, 105);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(103, 23);
            this.label18.TabIndex = 61;
            this.label18.Text = "Outline Color:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnUp
            // 
            this.btnUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUp.Location = new System.Drawing.Point(198, 76);
            this.btnUp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(34, 27);
            this.btnUp.TabIndex = 72;
            this.btnUp.Text = "&Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // lbxGroups
            // 
            this.lbxGroups.FormattingEnabled = true;
            this.lbxGroups.HorizontalScrollbar = true;
            this.lbxGroups.ItemHeight = 15;
            this.lbxGroups.Location = new System.Drawing.Point(7, 52);
            this.lbxGroups.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lbxGroups.Name = "lbxGroups";
            this.lbxGroups.ScrollAlwaysVisible = true;
            this.lbxGroups.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxGroups.Size = new System.Drawing.Size(182, 304);
            this.lbxGroups.TabIndex = 46;
            this.lbxGroups.SelectedIndexChanged += new System.EventHandler(this.lbxGroups_SelectedIndexChanged);
            // 
            // grpTrackOptions
            // 
            this.grpTrackOptions.Controls.Add(this.chkOpacity);
            this.grpTrackOptions.Controls.Add(this.grpLineSettings);
            this.grpTrackOptions.Controls.Add(this.rdbSymbol);
            this.grpTrackOptions.Controls.Add(this.rdbLine);
            this.grpTrackOptions.Location = new System.Drawing.Point(239, 217);
            this.grpTrackOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpTrackOptions.Name = "grpTrackOptions";
            this.grpTrackOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpTrackOptions.Size = new System.Drawing.Size(369, 137);
            this.grpTrackOptions.TabIndex = 44;
            this.grpTrackOptions.TabStop = false;
            this.grpTrackOptions.Text = "Track Options";
            // 
            // chkOpacity
            // 
            this.chkOpacity.Location = new System.Drawing.Point(244, 23);
            this.chkOpacity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkOpacity.Name = "chkOpacity";
            this.chkOpacity.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkOpacity.Size = new System.Drawing.Size(117, 20);
            this.chkOpacity.TabIndex = 75;
            this.chkOpacity.Text = "Opacity";
            this.toolTip1.SetToolTip(this.chkOpacity, "Decrease Opacity by Time");
            this.chkOpacity.UseVisualStyleBackColor = true;
            // 
            // grpLineSettings
            // 
            this.grpLineSettings.Controls.Add(this.colorbxLineColor);
            this.grpLineSettings.Controls.Add(this.cbxLineStyle);
            this.grpLineSettings.Controls.Add(this.label5);
            this.grpLineSettings.Controls.Add(this.nudLineWidth);
            this.grpLineSettings.Controls.Add(this.label9);
            this.grpLineSettings.Controls.Add(this.label10);
            this.grpLineSettings.Location = new System.Drawing.Point(10, 47);
            this.grpLineSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLineSettings.Name = "grpLineSettings";
            this.grpLineSettings.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLineSettings.Size = new System.Drawing.Size(329, 83);
            this.grpLineSettings.TabIndex = 56;
            this.grpLineSettings.TabStop = false;
            this.grpLineSettings.Text = "Line Settings";
            // 
            // colorbxLineColor
            // 
            this.colorbxLineColor.AnchorSize = new System.Drawing.Size(82, 24);
            this.colorbxLineColor.BackColor = System.Drawing.Color.White;
            this.colorbxLineColor.Color = System.Drawing.Color.White;
            this.colorbxLineColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorbxLineColor.Location = new System.Drawing.Point(74, 50);
            this.colorbxLineColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
            this.colorbxLineColor.Name = "colorbxLineColor";
            this.colorbxLineColor.Size = new System.Drawing.Size(82, 24);
            this.colorbxLineColor.TabIndex = 10;
            this.colorbxLineColor.Load += new System.EventHandler(this.colorbxLineColor_Load);
            // 
            // cbxLineStyle
            // 
            this.cbxLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLineStyle.FormattingEnabled = true;
            this.cbxLineStyle.Location = new System.Drawing.Point(74, 22);
            this.cbxLineStyle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxLineStyle.Name = "cbxLineStyle";
            this.cbxLineStyle.Size = new System.Drawing.Size(241, 24);
            this.cbxLineStyle.TabIndex = 9;
            this.cbxLineStyle.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxLineStyle_DrawItem);
            this.cbxLineStyle.SelectedIndexChanged += new System.EventHandler(this.cbxLineStyle_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(9, 22);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 23);
            this.label5.TabIndex = 8;
            this.label5.Text = "Style:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudLineWidth
            // 
            this.nudLineWidth.DecimalPlaces = 2;
            this.nudLineWidth.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudLineWidth.Location = new System.Drawing.Point(243, 51);
            this.nudLineWidth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLineWidth.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudLineWidth.Name = "nudLineWidth";
            this.nudLineWidth.Size = new System.Drawing.Size(72, 23);
            this.nudLineWidth.TabIndex = 7;
            this.nudLineWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLineWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLineWidth.ValueChanged += new System.EventHandler(this.nudLineWidth_ValueChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(178, 51);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 23);
            this.label9.TabIndex = 5;
            this.label9.Text = "Width:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(13, 50);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(57, 23);
            this.label10.TabIndex = 3;
            this.label10.Text = "Color:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbSymbol
            // 
            this.rdbSymbol.AutoSize = true;
            this.rdbSymbol.Location = new System.Drawing.Point(142, 21);
            this.rdbSymbol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbSymbol.Name = "rdbSymbol";
            this.rdbSymbol.Size = new System.Drawing.Size(87, 19);
            this.rdbSymbol.TabIndex = 0;
            this.rdbSymbol.Text = "Use Symbol";
            this.rdbSymbol.UseVisualStyleBackColor = true;
            this.rdbSymbol.CheckedChanged += new System.EventHandler(this.rdbCurPos_CheckedChanged);
            // 
            // rdbLine
            // 
            this.rdbLine.AutoSize = true;
            this.rdbLine.Checked = true;
            this.rdbLine.Location = new System.Drawing.Point(20, 22);
            this.rdbLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbLine.Name = "rdbLine";
            this.rdbLine.Size = new System.Drawing.Size(69, 19);
            this.rdbLine.TabIndex = 0;
            this.rdbLine.TabStop = true;
            this.rdbLine.Text = "Use Line";
            this.rdbLine.UseVisualStyleBackColor = true;
            this.rdbLine.CheckedChanged += new System.EventHandler(this.rdbInitPos_CheckedChanged);
            // 
            // txtGroupName
            // 
            this.txtGroupName.Location = new System.Drawing.Point(65, 21);
            this.txtGroupName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(124, 23);
            this.txtGroupName.TabIndex = 8;
            this.txtGroupName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxGroupName_KeyDown);
            this.txtGroupName.Leave += new System.EventHandler(this.txtGroupName_Leave);
            // 
            // rdbExitPos
            // 
            this.rdbExitPos.AutoSize = true;
            this.rdbExitPos.Location = new System.Drawing.Point(491, 20);
            this.rdbExitPos.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbExitPos.Name = "rdbExitPos";
            this.rdbExitPos.Size = new System.Drawing.Size(103, 19);
            this.rdbExitPos.TabIndex = 0;
            this.rdbExitPos.Text = "Exited Position";
            this.rdbExitPos.UseVisualStyleBackColor = true;
            this.rdbExitPos.CheckedChanged += new System.EventHandler(this.rdbExitPos_CheckedChanged);
            // 
            // rdbCurPos
            // 
            this.rdbCurPos.AutoSize = true;
            this.rdbCurPos.Checked = true;
            this.rdbCurPos.Location = new System.Drawing.Point(343, 20);
            this.rdbCurPos.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbCurPos.Name = "rdbCurPos";
            this.rdbCurPos.Size = new System.Drawing.Size(111, 19);
            this.rdbCurPos.TabIndex = 0;
            this.rdbCurPos.TabStop = true;
            this.rdbCurPos.Text = "Current Position";
            this.rdbCurPos.UseVisualStyleBackColor = true;
            this.rdbCurPos.CheckedChanged += new System.EventHandler(this.rdbCurPos_CheckedChanged);
            // 
            // rdbInitPos
            // 
            this.rdbInitPos.AutoSize = true;
            this.rdbInitPos.Location = new System.Drawing.Point(204, 21);
            this.rdbInitPos.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbInitPos.Name = "rdbInitPos";
            this.rdbInitPos.Size = new System.Drawing.Size(100, 19);
            this.rdbInitPos.TabIndex = 0;
            this.rdbInitPos.Text = "Initial Position";
            this.rdbInitPos.UseVisualStyleBackColor = true;
            this.rdbInitPos.CheckedChanged += new System.EventHandler(this.rdbInitPos_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 20);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 23);
            this.label2.TabIndex = 24;
            this.label2.Text = "Group:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxColorBy
            // 
            this.cbxColorBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorBy.FormattingEnabled = true;
            this.cbxColorBy.Items.AddRange(new object[] {
            "None",
            "Elevation",
            "Depth",
            "Layer",
            "Time",
            "Group"});
            this.cbxColorBy.Location = new System.Drawing.Point(99, 44);
            this.cbxColorBy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxColorBy.Name = "cbxColorBy";
            this.cbxColorBy.Size = new System.Drawing.Size(190, 23);
            this.cbxColorBy.TabIndex = 46;
            this.cbxColorBy.SelectedIndexChanged += new System.EventHandler(this.cbxColorBy_SelectedIndexChanged);
            // 
            // tabLPT
            // 
            this.tabLPT.Controls.Add(this.tabPage1);
            this.tabLPT.Controls.Add(this.tabPage2);
            this.tabLPT.Location = new System.Drawing.Point(14, 95);
            this.tabLPT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabLPT.Name = "tabLPT";
            this.tabLPT.SelectedIndex = 0;
            this.tabLPT.Size = new System.Drawing.Size(651, 427);
            this.tabLPT.TabIndex = 49;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.grpBackgroundDomain);
            this.tabPage1.Controls.Add(this.chkShowIP);
            this.tabPage1.Controls.Add(this.grpColorRamp);
            this.tabPage1.Controls.Add(this.cbxColorBy);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.rdbTimeRelease);
            this.tabPage1.Controls.Add(this.chkShowExit);
            this.tabPage1.Controls.Add(this.rdbTimeGlobal);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage1.Size = new System.Drawing.Size(643, 399);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General Options";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // grpBackgroundDomain
            // 
            this.grpBackgroundDomain.Controls.Add(this.outlineSettings);
            this.grpBackgroundDomain.Controls.Add(this.colorboxBGColor);
            this.grpBackgroundDomain.Controls.Add(this.label14);
            this.grpBackgroundDomain.Controls.Add(this.chkShowOutLine);
            this.grpBackgroundDomain.Location = new System.Drawing.Point(4, 263);
            this.grpBackgroundDomain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBackgroundDomain.Name = "grpBackgroundDomain";
            this.grpBackgroundDomain.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBackgroundDomain.Size = new System.Drawing.Size(586, 118);
            this.grpBackgroundDomain.TabIndex = 59;
            this.grpBackgroundDomain.TabStop = false;
            this.grpBackgroundDomain.Text = "BackGround Domain";
            // 
            // outlineSettings
            // 
            this.outlineSettings.Caption = "OutLine Options";
            this.outlineSettings.Location = new System.Drawing.Point(260, 21);
            this.outlineSettings.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.outlineSettings.Name = "outlineSettings";
            this.outlineSettings.SelectedIndex = -1;
            this.outlineSettings.Size = new System.Drawing.Size(317, 88);
            this.outlineSettings.TabIndex = 59;
            this.outlineSettings.SizeChanged += new System.EventHandler(this.outlineSettings_SizeChanged);
            this.outlineSettings.StyleChanged += new System.EventHandler(this.outlineSettings_StyleChanged);
            this.outlineSettings.SystemColorsChanged += new System.EventHandler(this.outlineSettings_SystemColorsChanged);
            // 
            // colorboxBGColor
            // 
            this.colorboxBGColor.AnchorSize = new System.Drawing.Size(68, 24);
            this.colorboxBGColor.BackColor = System.Drawing.Color.White;
            this.colorboxBGColor.Color = System.Drawing.Color.White;
            this.colorboxBGColor.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorboxBGColor.Location = new System.Drawing.Point(170, 47);
            this.colorboxBGColor.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorboxBGColor.Name = "colorboxBGColor";
            this.colorboxBGColor.Size = new System.Drawing.Size(68, 24);
            this.colorboxBGColor.TabIndex = 58;
            this.colorboxBGColor.Load += new System.EventHandler(this.colorboxBGColor_Load);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(16, 48);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(148, 23);
            this.label14.TabIndex = 56;
            this.label14.Text = "Background Color:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowOutLine
            // 
            this.chkShowOutLine.AutoSize = true;
            this.chkShowOutLine.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowOutLine.Location = new System.Drawing.Point(134, 22);
            this.chkShowOutLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowOutLine.Name = "chkShowOutLine";
            this.chkShowOutLine.Size = new System.Drawing.Size(97, 19);
            this.chkShowOutLine.TabIndex = 57;
            this.chkShowOutLine.Text = "Show Outline";
            this.chkShowOutLine.UseVisualStyleBackColor = true;
            this.chkShowOutLine.CheckedChanged += new System.EventHandler(this.chkShowOutLine_CheckedChanged);
            // 
            // chkShowIP
            // 
            this.chkShowIP.AutoSize = true;
            this.chkShowIP.Checked = true;
            this.chkShowIP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowIP.Location = new System.Drawing.Point(27, 9);
            this.chkShowIP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowIP.Name = "chkShowIP";
            this.chkShowIP.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowIP.Size = new System.Drawing.Size(138, 19);
            this.chkShowIP.TabIndex = 29;
            this.chkShowIP.Text = "Show Initial Positions";
            this.chkShowIP.UseVisualStyleBackColor = true;
            // 
            // grpColorRamp
            // 
            this.grpColorRamp.Controls.Add(this.btnOptFormat);
            this.grpColorRamp.Controls.Add(this.chkClipRanges);
            this.grpColorRamp.Controls.Add(this.chkAutoScaleView);
            this.grpColorRamp.Controls.Add(this.trackBarOpacity);
            this.grpColorRamp.Controls.Add(this.colorbxOver);
            this.grpColorRamp.Controls.Add(this.colorbxUnder);
            this.grpColorRamp.Controls.Add(this.label11);
            this.grpColorRamp.Controls.Add(this.label19);
            this.grpColorRamp.Controls.Add(this.label20);
            this.grpColorRamp.Controls.Add(this.txtPrecision);
            this.grpColorRamp.Controls.Add(this.label4);
            this.grpColorRamp.Controls.Add(this.txtMinVal);
            this.grpColorRamp.Controls.Add(this.cbxColorRamp);
            this.grpColorRamp.Controls.Add(this.label6);
            this.grpColorRamp.Controls.Add(this.label7);
            this.grpColorRamp.Controls.Add(this.chkAutoRange);
            this.grpColorRamp.Controls.Add(this.label8);
            this.grpColorRamp.Controls.Add(this.chkReverse);
            this.grpColorRamp.Controls.Add(this.label12);
            this.grpColorRamp.Controls.Add(this.txtOverlap);
            this.grpColorRamp.Controls.Add(this.txtMaxVal);
            this.grpColorRamp.Location = new System.Drawing.Point(4, 75);
            this.grpColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Name = "grpColorRamp";
            this.grpColorRamp.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Size = new System.Drawing.Size(586, 181);
            this.grpColorRamp.TabIndex = 48;
            this.grpColorRamp.TabStop = false;
            this.grpColorRamp.Text = "Color Fill Settings";
            // 
            // btnOptFormat
            // 
            this.btnOptFormat.Location = new System.Drawing.Point(410, 118);
            this.btnOptFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOptFormat.Name = "btnOptFormat";
            this.btnOptFormat.Size = new System.Drawing.Size(29, 25);
            this.btnOptFormat.TabIndex = 27;
            this.btnOptFormat.Text = "...";
            this.toolTip1.SetToolTip(this.btnOptFormat, "Number format options");
            this.btnOptFormat.UseVisualStyleBackColor = true;
            this.btnOptFormat.Click += new System.EventHandler(this.btnOptFormat_Click);
            // 
            // chkClipRanges
            // 
            this.chkClipRanges.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkClipRanges.Location = new System.Drawing.Point(168, 87);
            this.chkClipRanges.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkClipRanges.Name = "chkClipRanges";
            this.chkClipRanges.Size = new System.Drawing.Size(162, 20);
            this.chkClipRanges.TabIndex = 26;
            this.chkClipRanges.Text = "Clip Range";
            this.chkClipRanges.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkClipRanges, "Clip data outside the Min/Max values");
            this.chkClipRanges.UseVisualStyleBackColor = true;
            // 
            // chkAutoScaleView
            // 
            this.chkAutoScaleView.Location = new System.Drawing.Point(148, 61);
            this.chkAutoScaleView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoScaleView.Name = "chkAutoScaleView";
            this.chkAutoScaleView.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoScaleView.Size = new System.Drawing.Size(182, 20);
            this.chkAutoScaleView.TabIndex = 25;
            this.chkAutoScaleView.Text = "Auto-Scale with View";
            this.chkAutoScaleView.UseVisualStyleBackColor = true;
            this.chkAutoScaleView.CheckedChanged += new System.EventHandler(this.chkAutoScaleView_CheckedChanged);
            // 
            // trackBarOpacity
            // 
            this.trackBarOpacity.AutoSize = false;
            this.trackBarOpacity.Location = new System.Drawing.Point(472, 23);
            this.trackBarOpacity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.trackBarOpacity.Maximum = 255;
            this.trackBarOpacity.Name = "trackBarOpacity";
            this.trackBarOpacity.Size = new System.Drawing.Size(80, 27);
            this.trackBarOpacity.TabIndex = 24;
            this.trackBarOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // colorbxOver
            // 
            this.colorbxOver.AnchorSize = new System.Drawing.Size(82, 24);
            this.colorbxOver.BackColor = System.Drawing.Color.White;
            this.colorbxOver.Color = System.Drawing.Color.White;
            this.colorbxOver.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorbxOver.Location = new System.Drawing.Point(472, 87);
            this.colorbxOver.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorbxOver.Name = "colorbxOver";
            this.colorbxOver.Size = new System.Drawing.Size(82, 24);
            this.colorbxOver.TabIndex = 22;
            // 
            // colorbxUnder
            // 
            this.colorbxUnder.AnchorSize = new System.Drawing.Size(82, 24);
            this.colorbxUnder.BackColor = System.Drawing.Color.White;
            this.colorbxUnder.Color = System.Drawing.Color.White;
            this.colorbxUnder.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorbxUnder.Location = new System.Drawing.Point(472, 55);
            this.colorbxUnder.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorbxUnder.Name = "colorbxUnder";
            this.colorbxUnder.Size = new System.Drawing.Size(82, 24);
            this.colorbxUnder.TabIndex = 20;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(391, 25);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(76, 23);
            this.label11.TabIndex = 23;
            this.label11.Text = "Opacity:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(360, 88);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(110, 23);
            this.label19.TabIndex = 21;
            this.label19.Text = "Over Range:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(337, 57);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(133, 23);
            this.label20.TabIndex = 19;
            this.label20.Text = "Under Range Color:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPrecision
            // 
            this.txtPrecision.Location = new System.Drawing.Point(322, 121);
            this.txtPrecision.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtPrecision.Name = "txtPrecision";
            this.txtPrecision.ReadOnly = true;
            this.txtPrecision.Size = new System.Drawing.Size(82, 23);
            this.txtPrecision.TabIndex = 18;
            this.txtPrecision.DoubleClick += new System.EventHandler(this.btnOptFormat_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(208, 119);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(107, 23);
            this.label4.TabIndex = 17;
            this.label4.Text = "Legend Precision:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(96, 121);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(82, 23);
            this.txtMinVal.TabIndex = 8;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(96, 25);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(192, 24);
            this.cbxColorRamp.TabIndex = 16;
            this.cbxColorRamp.SelectedIndexChanged += new System.EventHandler(this.cbxColorRamp_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(215, 150);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.TabIndex = 9;
            this.label6.Text = "Cell Overlap:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label6.Visible = false;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 150);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(90, 23);
            this.label7.TabIndex = 9;
            this.label7.Text = "Max. Value:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.Location = new System.Drawing.Point(4, 62);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoRange.Size = new System.Drawing.Size(136, 20);
            this.chkAutoRange.TabIndex = 6;
            this.chkAutoRange.Text = "Automatic Range";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(4, 119);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(90, 23);
            this.label8.TabIndex = 7;
            this.label8.Text = "Min. Value:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(295, 29);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkReverse.Size = new System.Drawing.Size(89, 20);
            this.chkReverse.TabIndex = 15;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(4, 24);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(92, 23);
            this.label12.TabIndex = 5;
            this.label12.Text = "Color Ramp:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOverlap
            // 
            this.txtOverlap.Location = new System.Drawing.Point(322, 151);
            this.txtOverlap.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtOverlap.Name = "txtOverlap";
            this.txtOverlap.Size = new System.Drawing.Size(82, 23);
            this.txtOverlap.TabIndex = 10;
            this.txtOverlap.Visible = false;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(96, 151);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(82, 23);
            this.txtMaxVal.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.Location = new System.Drawing.Point(9, 45);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 23);
            this.label3.TabIndex = 47;
            this.label3.Text = "Colored By:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbTimeRelease
            // 
            this.rdbTimeRelease.AutoSize = true;
            this.rdbTimeRelease.Location = new System.Drawing.Point(303, 45);
            this.rdbTimeRelease.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeRelease.Name = "rdbTimeRelease";
            this.rdbTimeRelease.Size = new System.Drawing.Size(93, 19);
            this.rdbTimeRelease.TabIndex = 0;
            this.rdbTimeRelease.Text = "Release Time";
            this.rdbTimeRelease.UseVisualStyleBackColor = true;
            this.rdbTimeRelease.Visible = false;
            this.rdbTimeRelease.CheckedChanged += new System.EventHandler(this.rdbCurPos_CheckedChanged);
            // 
            // chkShowExit
            // 
            this.chkShowExit.AutoSize = true;
            this.chkShowExit.Checked = true;
            this.chkShowExit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowExit.Location = new System.Drawing.Point(218, 9);
            this.chkShowExit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowExit.Name = "chkShowExit";
            this.chkShowExit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowExit.Size = new System.Drawing.Size(134, 19);
            this.chkShowExit.TabIndex = 28;
            this.chkShowExit.Text = "Show Final Positions";
            this.chkShowExit.UseVisualStyleBackColor = true;
            // 
            // rdbTimeGlobal
            // 
            this.rdbTimeGlobal.AutoSize = true;
            this.rdbTimeGlobal.Checked = true;
            this.rdbTimeGlobal.Location = new System.Drawing.Point(420, 45);
            this.rdbTimeGlobal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeGlobal.Name = "rdbTimeGlobal";
            this.rdbTimeGlobal.Size = new System.Drawing.Size(124, 19);
            this.rdbTimeGlobal.TabIndex = 0;
            this.rdbTimeGlobal.TabStop = true;
            this.rdbTimeGlobal.Text = "Time Since Release";
            this.rdbTimeGlobal.UseVisualStyleBackColor = true;
            this.rdbTimeGlobal.Visible = false;
            this.rdbTimeGlobal.CheckedChanged += new System.EventHandler(this.rdbInitPos_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grpParticleGroupOptions);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(643, 399);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Particle Group Options";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // grpGeneralInfomation
            // 
            this.grpGeneralInfomation.Controls.Add(this.txtName);
            this.grpGeneralInfomation.Controls.Add(this.label1);
            this.grpGeneralInfomation.Controls.Add(this.chkShowGrid);
            this.grpGeneralInfomation.Controls.Add(this.chkVisible);
            this.grpGeneralInfomation.Controls.Add(this.chkShowLegend);
            this.grpGeneralInfomation.Location = new System.Drawing.Point(14, 8);
            this.grpGeneralInfomation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInfomation.Name = "grpGeneralInfomation";
            this.grpGeneralInfomation.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInfomation.Size = new System.Drawing.Size(646, 80);
            this.grpGeneralInfomation.TabIndex = 50;
            this.grpGeneralInfomation.TabStop = false;
            this.grpGeneralInfomation.Text = "General Information";
            // 
            // chkShowGrid
            // 
            this.chkShowGrid.Checked = true;
            this.chkShowGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowGrid.Location = new System.Drawing.Point(176, 52);
            this.chkShowGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowGrid.Name = "chkShowGrid";
            this.chkShowGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowGrid.Size = new System.Drawing.Size(120, 20);
            this.chkShowGrid.TabIndex = 26;
            this.chkShowGrid.Text = "Show Grid";
            this.chkShowGrid.UseVisualStyleBackColor = true;
            // 
            // frmLPTOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(666, 564);
            this.Controls.Add(this.grpGeneralInfomation);
            this.Controls.Add(this.tabLPT);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLPTOptions";
            this.Text = "LPT Properties";
            this.Load += new System.EventHandler(this.frmLPTOptions_Load);
            this.grpParticleGroupOptions.ResumeLayout(false);
            this.grpParticleGroupOptions.PerformLayout();
            this.grpSymbolSettings.ResumeLayout(false);
            this.grpSymbolSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutline)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            this.grpTrackOptions.ResumeLayout(false);
            this.grpTrackOptions.PerformLayout();
            this.grpLineSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLineWidth)).EndInit();
            this.tabLPT.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.grpBackgroundDomain.ResumeLayout(false);
            this.grpBackgroundDomain.PerformLayout();
            this.grpColorRamp.ResumeLayout(false);
            this.grpColorRamp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.grpGeneralInfomation.ResumeLayout(false);
            this.grpGeneralInfomation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpParticleGroupOptions;
        private System.Windows.Forms.RadioButton rdbCurPos;
        private System.Windows.Forms.RadioButton rdbInitPos;
        private System.Windows.Forms.ListBox lbxGroups;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpTrackOptions;
        private System.Windows.Forms.ComboBox cbxColorBy;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.RadioButton rdbSymbol;
        private System.Windows.Forms.RadioButton rdbLine;
        private System.Windows.Forms.TabControl tabLPT;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorboxBGColor;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkShowIP;
        private System.Windows.Forms.GroupBox grpColorRamp;
        private System.Windows.Forms.TextBox txtPrecision;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtMinVal;
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox chkReverse;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtOverlap;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rdbTimeRelease;
        private System.Windows.Forms.CheckBox chkShowExit;
        private System.Windows.Forms.RadioButton rdbTimeGlobal;
        private System.Windows.Forms.CheckBox chkShowOutLine;
        private System.Windows.Forms.GroupBox grpGeneralInfomation;
        private System.Windows.Forms.GroupBox grpBackgroundDomain;
        private EVRALIX.Common.Graphics.Controls.LineSettings outlineSettings;
        private System.Windows.Forms.GroupBox grpLineSettings;
        private System.Windows.Forms.ComboBox cbxLineStyle;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown nudLineWidth;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox grpSymbolSettings;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorboxOutline;
        private System.Windows.Forms.NumericUpDown nudOutline;
        private System.Windows.Forms.Label label13;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorboxFill;
        private System.Windows.Forms.ComboBox cbxType;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown nudSize;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox chkOpenGLPoint;
        private System.Windows.Forms.RadioButton rdbPixels;
        private System.Windows.Forms.RadioButton rdbMeters;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorbxLineColor;
        private System.Windows.Forms.Button btnSameColor;
        private System.Windows.Forms.Button btnRanColor;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.RadioButton rdbExitPos;
        private System.Windows.Forms.TrackBar trackBarOpacity;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorbxOver;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorbxUnder;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.CheckBox chkAutoScaleView;
        private System.Windows.Forms.CheckBox chkClipRanges;
        private System.Windows.Forms.CheckBox chkShowGrid;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnOptFormat;
        private System.Windows.Forms.CheckBox chkShowGrp;
        private System.Windows.Forms.CheckBox chkOpacity;
    }
}
