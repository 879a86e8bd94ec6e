namespace EVRALIX
{
    partial class ucChartAxisSettings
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
            grbAxisScaling = new System.Windows.Forms.GroupBox();
            txtAxisOrigin = new System.Windows.Forms.TextBox();
            labelOrigin = new System.Windows.Forms.Label();
            btnNumberFormat = new System.Windows.Forms.Button();
            btnUnitConvert = new System.Windows.Forms.Button();
            dtpDateMax = new System.Windows.Forms.DateTimePicker();
            dtpDateMin = new System.Windows.Forms.DateTimePicker();
            txtFormat = new System.Windows.Forms.TextBox();
            btnLabelFont = new System.Windows.Forms.Button();
            label13 = new System.Windows.Forms.Label();
            chkLabelAuto = new System.Windows.Forms.CheckBox();
            chkAxisMinor = new System.Windows.Forms.CheckBox();
            chkAxisMajor = new System.Windows.Forms.CheckBox();
            txtAxisMinor = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            txtAxisMajor = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            txtAxisMax = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            txtAxisMin = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            cbxAxisType = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            lineTick = new Common.Graphics.Controls.LineControl();
            lineMinor = new Common.Graphics.Controls.LineControl();
            lineMajor = new Common.Graphics.Controls.LineControl();
            lineAxis = new Common.Graphics.Controls.LineControl();
            label10 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            chkAxisVisible = new System.Windows.Forms.CheckBox();
            chkAxisReverse = new System.Windows.Forms.CheckBox();
            chkAxisAuto = new System.Windows.Forms.CheckBox();
            btnTitleOption = new System.Windows.Forms.Button();
            txtAxisTitle = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            chkZoomEffect = new System.Windows.Forms.CheckBox();
            grbMinor = new System.Windows.Forms.GroupBox();
            chkMinorY = new System.Windows.Forms.CheckBox();
            chkMinorW = new System.Windows.Forms.CheckBox();
            chkMinorM = new System.Windows.Forms.CheckBox();
            chkMinorD = new System.Windows.Forms.CheckBox();
            chkMinorH = new System.Windows.Forms.CheckBox();
            chkMinorSecond = new System.Windows.Forms.CheckBox();
            chkMinorMin = new System.Windows.Forms.CheckBox();
            grbMajor = new System.Windows.Forms.GroupBox();
            txtDateFormat = new System.Windows.Forms.TextBox();
            label14 = new System.Windows.Forms.Label();
            rdbMajorY = new System.Windows.Forms.RadioButton();
            rdbMajorM = new System.Windows.Forms.RadioButton();
            rdbMajorW = new System.Windows.Forms.RadioButton();
            rdbMajorD = new System.Windows.Forms.RadioButton();
            rdbMajorMin = new System.Windows.Forms.RadioButton();
            chkAutoFormat = new System.Windows.Forms.CheckBox();
            rdbMajorH = new System.Windows.Forms.RadioButton();
            cboFormatList = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            chkPosTickLabels = new System.Windows.Forms.CheckBox();
            txtFreq = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            btnSetTicks = new System.Windows.Forms.Button();
            errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            chkShowMajorGridLine = new System.Windows.Forms.CheckBox();
            chkShowMinorGridLine = new System.Windows.Forms.CheckBox();
            grpGridLineOpt = new System.Windows.Forms.GroupBox();
            grpFormatting = new System.Windows.Forms.GroupBox();
            chkShowTickOut = new System.Windows.Forms.CheckBox();

            grbAxisScaling.SuspendLayout();
            grbMinor.SuspendLayout();
            grbMajor.SuspendLayout();

            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();

            grpGridLineOpt.SuspendLayout();
            grpFormatting.SuspendLayout();
            SuspendLayout();
            // 
            // grbAxisScaling
            // 
            grbAxisScaling.Controls.Add(txtAxisOrigin);
            grbAxisScaling.Controls.Add(labelOrigin);
            grbAxisScaling.Controls.Add(btnNumberFormat);
            grbAxisScaling.Controls.Add(btnUnitConvert);
            grbAxisScaling.Controls.Add(dtpDateMax);
            grbAxisScaling.Controls.Add(dtpDateMin);
            grbAxisScaling.Controls.Add(txtFormat);
            grbAxisScaling.Controls.Add(btnLabelFont);
            grbAxisScaling.Controls.Add(label13);
            grbAxisScaling.Controls.Add(chkLabelAuto);
            grbAxisScaling.Controls.Add(chkAxisMinor);
            grbAxisScaling.Controls.Add(chkAxisMajor);
            grbAxisScaling.Controls.Add(txtAxisMinor);
            grbAxisScaling.Controls.Add(label8);
            grbAxisScaling.Controls.Add(txtAxisMajor);
            grbAxisScaling.Controls.Add(label9);
            grbAxisScaling.Controls.Add(txtAxisMax);
            grbAxisScaling.Controls.Add(label7);
            grbAxisScaling.Controls.Add(txtAxisMin);
            grbAxisScaling.Controls.Add(label6);
            grbAxisScaling.Controls.Add(cbxAxisType);
            grbAxisScaling.Controls.Add(label5);
            grbAxisScaling.Location = new System.Drawing.Point(14, 70);
            grbAxisScaling.Margin = new System.Windows.Forms.Padding(4);
            grbAxisScaling.Name = "grbAxisScaling";
            grbAxisScaling.Padding = new System.Windows.Forms.Padding(4);
            grbAxisScaling.Size = new System.Drawing.Size(415, 194);
            grbAxisScaling.TabIndex = 12;
            grbAxisScaling.TabStop = false;
            grbAxisScaling.Text = "Axis Scaling";
            // 
            // txtAxisOrigin
            // 
            txtAxisOrigin.Location = new System.Drawing.Point(70, 112);
            txtAxisOrigin.Margin = new System.Windows.Forms.Padding(4);
            txtAxisOrigin.Name = "txtAxisOrigin";
            txtAxisOrigin.Size = new System.Drawing.Size(90, 23);
            txtAxisOrigin.TabIndex = 36;
            // 
            // labelOrigin
            // 
            labelOrigin.Location = new System.Drawing.Point(4, 114);
            labelOrigin.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelOrigin.Name = "labelOrigin";
            labelOrigin.Size = new System.Drawing.Size(64, 19);
            labelOrigin.TabIndex = 35;
            labelOrigin.Text = "Origin:";
            labelOrigin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnNumberFormat
            // 
            btnNumberFormat.Location = new System.Drawing.Point(138, 142);
            btnNumberFormat.Margin = new System.Windows.Forms.Padding(4);
            btnNumberFormat.Name = "btnNumberFormat";
            btnNumberFormat.Size = new System.Drawing.Size(29, 26);
            btnNumberFormat.TabIndex = 24;
            btnNumberFormat.Text = "...";
            toolTip1.SetToolTip(btnNumberFormat, "Number format Options");
            btnNumberFormat.UseVisualStyleBackColor = true;
            btnNumberFormat.Click += txtFormat_DoubleClick;
            // 
            // btnUnitConvert
            // 
            btnUnitConvert.Location = new System.Drawing.Point(316, 142);
            btnUnitConvert.Margin = new System.Windows.Forms.Padding(4);
            btnUnitConvert.Name = "btnUnitConvert";
            btnUnitConvert.Size = new System.Drawing.Size(92, 26);
            btnUnitConvert.TabIndex = 27;
            btnUnitConvert.Text = "Display Units";
            btnUnitConvert.UseVisualStyleBackColor = true;
            btnUnitConvert.Click += btnUnitConvert_Click;
            // 
            // dtpDateMax
            // 
            dtpDateMax.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            dtpDateMax.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dtpDateMax.Location = new System.Drawing.Point(70, 81);
            dtpDateMax.Margin = new System.Windows.Forms.Padding(4);
            dtpDateMax.Name = "dtpDateMax";
            dtpDateMax.Size = new System.Drawing.Size(180, 23);
            dtpDateMax.TabIndex = 29;
            toolTip1.SetToolTip(dtpDateMax, "The date and time the axis ends at");
            // 
            // dtpDateMin
            // 
            dtpDateMin.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            dtpDateMin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dtpDateMin.Location = new System.Drawing.Point(70, 51);
            dtpDateMin.Margin = new System.Windows.Forms.Padding(4);
            dtpDateMin.Name = "dtpDateMin";
            dtpDateMin.Size = new System.Drawing.Size(180, 23);
            dtpDateMin.TabIndex = 28;
            toolTip1.SetToolTip(dtpDateMin, "The date and time the axis starts at");
            // 
            // txtFormat
            // 
            txtFormat.Anchor = System.Windows.Forms.AnchorStyles.Left;
            txtFormat.Location = new System.Drawing.Point(70, 144);
            txtFormat.Margin = new System.Windows.Forms.Padding(0);
            txtFormat.Name = "txtFormat";
            txtFormat.ReadOnly = true;
            txtFormat.Size = new System.Drawing.Size(62, 23);
            txtFormat.TabIndex = 30;
            txtFormat.DoubleClick += txtFormat_DoubleClick;
            txtFormat.KeyDown += txtFormat_KeyDown;
            txtFormat.Leave += txtFormat_Leave;
            // 
            // btnLabelFont
            // 
            btnLabelFont.Location = new System.Drawing.Point(256, 142);
            btnLabelFont.Margin = new System.Windows.Forms.Padding(4);
            btnLabelFont.Name = "btnLabelFont";
            btnLabelFont.Size = new System.Drawing.Size(58, 26);
            btnLabelFont.TabIndex = 26;
            btnLabelFont.Text = "Font";
            btnLabelFont.UseVisualStyleBackColor = true;
            btnLabelFont.Click += btnLabelFont_Click;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(4, 146);
            label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(64, 19);
            label13.TabIndex = 28;
            label13.Text = "Format:";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkLabelAuto
            // 
            chkLabelAuto.AutoSize = true;
            chkLabelAuto.Location = new System.Drawing.Point(174, 146);
            chkLabelAuto.Margin = new System.Windows.Forms.Padding(4);
            chkLabelAuto.Name = "chkLabelAuto";
            chkLabelAuto.Size = new System.Drawing.Size(52, 19);
            chkLabelAuto.TabIndex = 25;
            chkLabelAuto.Text = "Auto";
            chkLabelAuto.UseVisualStyleBackColor = true;
            chkLabelAuto.CheckedChanged += chkLabelAuto_CheckedChanged;
            // 
            // chkAxisMinor
            // 
            chkAxisMinor.AutoSize = true;
            chkAxisMinor.Location = new System.Drawing.Point(329, 83);
            chkAxisMinor.Margin = new System.Windows.Forms.Padding(4);
            chkAxisMinor.Name = "chkAxisMinor";
            chkAxisMinor.Size = new System.Drawing.Size(52, 19);
            chkAxisMinor.TabIndex = 22;
            chkAxisMinor.Text = "Auto";
            chkAxisMinor.UseVisualStyleBackColor = true;
            chkAxisMinor.CheckedChanged += chkAxisMinor_CheckedChanged;
            // 
            // chkAxisMajor
            // 
            chkAxisMajor.AutoSize = true;
            chkAxisMajor.Location = new System.Drawing.Point(329, 53);
            chkAxisMajor.Margin = new System.Windows.Forms.Padding(4);
            chkAxisMajor.Name = "chkAxisMajor";
            chkAxisMajor.Size = new System.Drawing.Size(52, 19);
            chkAxisMajor.TabIndex = 21;
            chkAxisMajor.Text = "Auto";
            chkAxisMajor.UseVisualStyleBackColor = true;
            chkAxisMajor.CheckedChanged += chkAxisMajor_CheckedChanged;
            // 
            // txtAxisMinor
            // 
            txtAxisMinor.Location = new System.Drawing.Point(231, 81);
            txtAxisMinor.Margin = new System.Windows.Forms.Padding(4);
            txtAxisMinor.Name = "txtAxisMinor";
            txtAxisMinor.Size = new System.Drawing.Size(90, 23);
            txtAxisMinor.TabIndex = 20;
            txtAxisMinor.TextChanged += txtAxisMinor_TextChanged;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(168, 83);
            label8.Margin = new System.Windows.Forms.Padding(0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(62, 19);
            label8.TabIndex = 16;
            label8.Text = "Minor:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxisMajor
            // 
            txtAxisMajor.Location = new System.Drawing.Point(231, 51);
            txtAxisMajor.Margin = new System.Windows.Forms.Padding(4);
            txtAxisMajor.Name = "txtAxisMajor";
            txtAxisMajor.Size = new System.Drawing.Size(90, 23);
            txtAxisMajor.TabIndex = 19;
            txtAxisMajor.TextChanged += txtAxisMajor_TextChanged;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(168, 53);
            label9.Margin = new System.Windows.Forms.Padding(0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(62, 19);
            label9.TabIndex = 14;
            label9.Text = "Major:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxisMax
            // 
            txtAxisMax.Location = new System.Drawing.Point(70, 81);
            txtAxisMax.Margin = new System.Windows.Forms.Padding(4);
            txtAxisMax.Name = "txtAxisMax";
            txtAxisMax.Size = new System.Drawing.Size(90, 23);
            txtAxisMax.TabIndex = 18;
            txtAxisMax.TextChanged += txtAxisMax_TextChanged;
            txtAxisMax.KeyDown += txtAxisBound_KeyDown;
            txtAxisMax.Leave += txtAxisBound_Leave;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(4, 83);
            label7.Margin = new System.Windows.Forms.Padding(0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(64, 19);
            label7.TabIndex = 12;
            label7.Text = "Max:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxisMin
            // 
            txtAxisMin.Location = new System.Drawing.Point(70, 51);
            txtAxisMin.Margin = new System.Windows.Forms.Padding(4);
            txtAxisMin.Name = "txtAxisMin";
            txtAxisMin.Size = new System.Drawing.Size(90, 23);
            txtAxisMin.TabIndex = 17;
            txtAxisMin.TextChanged += txtAxisMin_TextChanged;
            txtAxisMin.KeyDown += txtAxisBound_KeyDown;
            txtAxisMin.Leave += txtAxisBound_Leave;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(4, 53);
            label6.Margin = new System.Windows.Forms.Padding(0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(64, 19);
            label6.TabIndex = 10;
            label6.Text = "Min:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxAxisType
            // 
            cbxAxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxAxisType.FormattingEnabled = true;
            cbxAxisType.Items.AddRange(new object[] { "Linear", "Logarithmic", "Date Time" });
            cbxAxisType.Location = new System.Drawing.Point(70, 22);
            cbxAxisType.Margin = new System.Windows.Forms.Padding(4);
            cbxAxisType.Name = "cbxAxisType";
            cbxAxisType.Size = new System.Drawing.Size(159, 23);
            cbxAxisType.TabIndex = 16;
            cbxAxisType.SelectedIndexChanged += cbxAxisType_SelectedIndexChanged;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(4, 24);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(64, 19);
            label5.TabIndex = 9;
            label5.Text = "Type:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lineTick
            // 
            lineTick.BackColor = System.Drawing.SystemColors.Window;
            lineTick.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            lineTick.ColorRampMode = false;
            lineTick.Location = new System.Drawing.Point(144, 51);
            lineTick.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            lineTick.Name = "lineTick";
            lineTick.Size = new System.Drawing.Size(90, 23);
            lineTick.TabIndex = 32;
            // 
            // lineMinor
            // 
            lineMinor.BackColor = System.Drawing.SystemColors.Window;
            lineMinor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            lineMinor.ColorRampMode = false;
            lineMinor.Location = new System.Drawing.Point(132, 49);
            lineMinor.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            lineMinor.Name = "lineMinor";
            lineMinor.Size = new System.Drawing.Size(90, 23);
            lineMinor.TabIndex = 35;
            // 
            // lineMajor
            // 
            lineMajor.BackColor = System.Drawing.SystemColors.Window;
            lineMajor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            lineMajor.ColorRampMode = false;
            lineMajor.Location = new System.Drawing.Point(132, 22);
            lineMajor.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            lineMajor.Name = "lineMajor";
            lineMajor.Size = new System.Drawing.Size(90, 23);
            lineMajor.TabIndex = 34;
            // 
            // lineAxis
            // 
            lineAxis.BackColor = System.Drawing.SystemColors.Window;
            lineAxis.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            lineAxis.ColorRampMode = false;
            lineAxis.Location = new System.Drawing.Point(144, 22);
            lineAxis.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            lineAxis.Name = "lineAxis";
            lineAxis.Size = new System.Drawing.Size(90, 23);
            lineAxis.TabIndex = 31;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(70, 51);
            label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(72, 23);
            label10.TabIndex = 20;
            label10.Text = "Tick Marks:";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(70, 22);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(72, 23);
            label4.TabIndex = 6;
            label4.Text = "Axis Line:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAxisVisible
            // 
            chkAxisVisible.Location = new System.Drawing.Point(111, 44);
            chkAxisVisible.Margin = new System.Windows.Forms.Padding(4);
            chkAxisVisible.Name = "chkAxisVisible";
            chkAxisVisible.Size = new System.Drawing.Size(93, 20);
            chkAxisVisible.TabIndex = 12;
            chkAxisVisible.Text = "Visible";
            chkAxisVisible.UseVisualStyleBackColor = true;
            // 
            // chkAxisReverse
            // 
            chkAxisReverse.Location = new System.Drawing.Point(457, 44);
            chkAxisReverse.Margin = new System.Windows.Forms.Padding(4);
            chkAxisReverse.Name = "chkAxisReverse";
            chkAxisReverse.Size = new System.Drawing.Size(105, 20);
            chkAxisReverse.TabIndex = 15;
            chkAxisReverse.Text = "Reverse";
            chkAxisReverse.UseVisualStyleBackColor = true;
            // 
            // chkAxisAuto
            // 
            chkAxisAuto.Location = new System.Drawing.Point(209, 44);
            chkAxisAuto.Margin = new System.Windows.Forms.Padding(4);
            chkAxisAuto.Name = "chkAxisAuto";
            chkAxisAuto.Size = new System.Drawing.Size(119, 20);
            chkAxisAuto.TabIndex = 13;
            chkAxisAuto.Text = "Auto Scale";
            chkAxisAuto.UseVisualStyleBackColor = true;
            chkAxisAuto.CheckedChanged += chkAxisAuto_CheckedChanged;
            // 
            // btnTitleOption
            // 
            btnTitleOption.Location = new System.Drawing.Point(588, 14);
            btnTitleOption.Margin = new System.Windows.Forms.Padding(4);
            btnTitleOption.Name = "btnTitleOption";
            btnTitleOption.Size = new System.Drawing.Size(82, 26);
            btnTitleOption.TabIndex = 11;
            btnTitleOption.Text = "Options";
            btnTitleOption.UseVisualStyleBackColor = true;
            btnTitleOption.Click += btnTitleOption_Click;
            // 
            // txtAxisTitle
            // 
            txtAxisTitle.Location = new System.Drawing.Point(112, 16);
            txtAxisTitle.Margin = new System.Windows.Forms.Padding(4);
            txtAxisTitle.Name = "txtAxisTitle";
            txtAxisTitle.Size = new System.Drawing.Size(468, 23);
            txtAxisTitle.TabIndex = 10;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(14, 16);
            label3.Margin = new System.Windows.Forms.Padding(4);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(94, 23);
            label3.TabIndex = 9;
            label3.Text = "Axis Title:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkZoomEffect
            // 
            chkZoomEffect.Location = new System.Drawing.Point(336, 44);
            chkZoomEffect.Margin = new System.Windows.Forms.Padding(4);
            chkZoomEffect.Name = "chkZoomEffect";
            chkZoomEffect.Size = new System.Drawing.Size(113, 20);
            chkZoomEffect.TabIndex = 14;
            chkZoomEffect.Text = "Zoomable";
            chkZoomEffect.UseVisualStyleBackColor = true;
            // 
            // grbMinor
            // 
            grbMinor.Controls.Add(chkMinorY);
            grbMinor.Controls.Add(chkMinorW);
            grbMinor.Controls.Add(chkMinorM);
            grbMinor.Controls.Add(chkMinorD);
            grbMinor.Controls.Add(chkMinorH);
            grbMinor.Controls.Add(chkMinorSecond);
            grbMinor.Controls.Add(chkMinorMin);
            grbMinor.Location = new System.Drawing.Point(392, 277);
            grbMinor.Margin = new System.Windows.Forms.Padding(4);
            grbMinor.Name = "grbMinor";
            grbMinor.Padding = new System.Windows.Forms.Padding(4);
            grbMinor.Size = new System.Drawing.Size(311, 127);
            grbMinor.TabIndex = 43;
            grbMinor.TabStop = false;
            grbMinor.Text = "Minor Ticks";
            // 
            // chkMinorY
            // 
            chkMinorY.AutoSize = true;
            chkMinorY.Location = new System.Drawing.Point(142, 71);
            chkMinorY.Margin = new System.Windows.Forms.Padding(4);
            chkMinorY.Name = "chkMinorY";
            chkMinorY.Size = new System.Drawing.Size(117, 19);
            chkMinorY.TabIndex = 54;
            chkMinorY.Text = "At Year Boundary";
            chkMinorY.UseVisualStyleBackColor = true;
            // 
            // chkMinorW
            // 
            chkMinorW.AutoSize = true;
            chkMinorW.Location = new System.Drawing.Point(142, 20);
            chkMinorW.Margin = new System.Windows.Forms.Padding(4);
            chkMinorW.Name = "chkMinorW";
            chkMinorW.Size = new System.Drawing.Size(86, 19);
            chkMinorW.TabIndex = 52;
            chkMinorW.Text = "Every Week";
            chkMinorW.UseVisualStyleBackColor = true;
            // 
            // chkMinorM
            // 
            chkMinorM.AutoSize = true;
            chkMinorM.Location = new System.Drawing.Point(142, 45);
            chkMinorM.Margin = new System.Windows.Forms.Padding(4);
            chkMinorM.Name = "chkMinorM";
            chkMinorM.Size = new System.Drawing.Size(131, 19);
            chkMinorM.TabIndex = 53;
            chkMinorM.Text = "At Month Boundary";
            chkMinorM.UseVisualStyleBackColor = true;
            // 
            // chkMinorD
            // 
            chkMinorD.AutoSize = true;
            chkMinorD.Location = new System.Drawing.Point(10, 98);
            chkMinorD.Margin = new System.Windows.Forms.Padding(4);
            chkMinorD.Name = "chkMinorD";
            chkMinorD.Size = new System.Drawing.Size(77, 19);
            chkMinorD.TabIndex = 51;
            chkMinorD.Text = "Every Day";
            chkMinorD.UseVisualStyleBackColor = true;
            // 
            // chkMinorH
            // 
            chkMinorH.AutoSize = true;
            chkMinorH.Location = new System.Drawing.Point(10, 71);
            chkMinorH.Margin = new System.Windows.Forms.Padding(4);
            chkMinorH.Name = "chkMinorH";
            chkMinorH.Size = new System.Drawing.Size(84, 19);
            chkMinorH.TabIndex = 50;
            chkMinorH.Text = "Every Hour";
            chkMinorH.UseVisualStyleBackColor = true;
            // 
            // chkMinorSecond
            // 
            chkMinorSecond.AutoSize = true;
            chkMinorSecond.Location = new System.Drawing.Point(10, 20);
            chkMinorSecond.Margin = new System.Windows.Forms.Padding(4);
            chkMinorSecond.Name = "chkMinorSecond";
            chkMinorSecond.Size = new System.Drawing.Size(96, 19);
            chkMinorSecond.TabIndex = 48;
            chkMinorSecond.Text = "Every Second";
            chkMinorSecond.UseVisualStyleBackColor = true;
            // 
            // chkMinorMin
            // 
            chkMinorMin.AutoSize = true;
            chkMinorMin.Location = new System.Drawing.Point(10, 45);
            chkMinorMin.Margin = new System.Windows.Forms.Padding(4);
            chkMinorMin.Name = "chkMinorMin";
            chkMinorMin.Size = new System.Drawing.Size(95, 19);
            chkMinorMin.TabIndex = 49;
            chkMinorMin.Text = "Every Minute";
            chkMinorMin.UseVisualStyleBackColor = true;
            // 
            // grbMajor
            // 
            grbMajor.Controls.Add(txtDateFormat);
            grbMajor.Controls.Add(label14);
            grbMajor.Controls.Add(rdbMajorY);
            grbMajor.Controls.Add(rdbMajorM);
            grbMajor.Controls.Add(rdbMajorW);
            grbMajor.Controls.Add(rdbMajorD);
            grbMajor.Controls.Add(rdbMajorMin);
            grbMajor.Controls.Add(chkAutoFormat);
            grbMajor.Controls.Add(rdbMajorH);
            grbMajor.Controls.Add(cboFormatList);
            grbMajor.Controls.Add(label2);
            grbMajor.Controls.Add(chkPosTickLabels);
            grbMajor.Controls.Add(txtFreq);
            grbMajor.Controls.Add(label1);
            grbMajor.Location = new System.Drawing.Point(15, 277);
            grbMajor.Margin = new System.Windows.Forms.Padding(4);
            grbMajor.Name = "grbMajor";
            grbMajor.Padding = new System.Windows.Forms.Padding(4);
            grbMajor.Size = new System.Drawing.Size(370, 160);
            grbMajor.TabIndex = 42;
            grbMajor.TabStop = false;
            grbMajor.Text = "Major Ticks";
            // 
            // txtDateFormat
            // 
            txtDateFormat.Enabled = false;
            txtDateFormat.Location = new System.Drawing.Point(97, 49);
            txtDateFormat.Margin = new System.Windows.Forms.Padding(4);
            txtDateFormat.Name = "txtDateFormat";
            txtDateFormat.Size = new System.Drawing.Size(194, 23);
            txtDateFormat.TabIndex = 39;
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(6, 20);
            label14.Margin = new System.Windows.Forms.Padding(0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(88, 19);
            label14.TabIndex = 34;
            label14.Text = "Pre-defined:";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbMajorY
            // 
            rdbMajorY.AutoSize = true;
            rdbMajorY.Location = new System.Drawing.Point(219, 133);
            rdbMajorY.Margin = new System.Windows.Forms.Padding(4);
            rdbMajorY.Name = "rdbMajorY";
            rdbMajorY.Size = new System.Drawing.Size(47, 19);
            rdbMajorY.TabIndex = 47;
            rdbMajorY.TabStop = true;
            rdbMajorY.Text = "Year";
            rdbMajorY.UseVisualStyleBackColor = true;
            // 
            // rdbMajorM
            // 
            rdbMajorM.AutoSize = true;
            rdbMajorM.Location = new System.Drawing.Point(219, 112);
            rdbMajorM.Margin = new System.Windows.Forms.Padding(4);
            rdbMajorM.Name = "rdbMajorM";
            rdbMajorM.Size = new System.Drawing.Size(61, 19);
            rdbMajorM.TabIndex = 46;
            rdbMajorM.TabStop = true;
            rdbMajorM.Text = "Month";
            rdbMajorM.UseVisualStyleBackColor = true;
            // 
            // rdbMajorW
            // 
            rdbMajorW.AutoSize = true;
            rdbMajorW.Location = new System.Drawing.Point(117, 133);
            rdbMajorW.Margin = new System.Windows.Forms.Padding(4);
            rdbMajorW.Name = "rdbMajorW";
            rdbMajorW.Size = new System.Drawing.Size(54, 19);
            rdbMajorW.TabIndex = 45;
            rdbMajorW.TabStop = true;
            rdbMajorW.Text = "Week";
            rdbMajorW.UseVisualStyleBackColor = true;
            // 
            // rdbMajorD
            // 
            rdbMajorD.AutoSize = true;
            rdbMajorD.Location = new System.Drawing.Point(117, 112);
            rdbMajorD.Margin = new System.Windows.Forms.Padding(4);
            rdbMajorD.Name = "rdbMajorD";
            rdbMajorD.Size = new System.Drawing.Size(45, 19);
            rdbMajorD.TabIndex = 44;
            rdbMajorD.TabStop = true;
            rdbMajorD.Text = "Day";
            rdbMajorD.UseVisualStyleBackColor = true;
            // 
            // rdbMajorMin
            // 
            rdbMajorMin.AutoSize = true;
            rdbMajorMin.Location = new System.Drawing.Point(27, 112);
            rdbMajorMin.Margin = new System.Windows.Forms.Padding(4);
            rdbMajorMin.Name = "rdbMajorMin";
            rdbMajorMin.Size = new System.Drawing.Size(63, 19);
            rdbMajorMin.TabIndex = 42;
            rdbMajorMin.TabStop = true;
            rdbMajorMin.Text = "Minute";
            rdbMajorMin.UseVisualStyleBackColor = true;
            // 
            // chkAutoFormat
            // 
            chkAutoFormat.AutoSize = true;
            chkAutoFormat.Location = new System.Drawing.Point(299, 20);
            chkAutoFormat.Margin = new System.Windows.Forms.Padding(4);
            chkAutoFormat.Name = "chkAutoFormat";
            chkAutoFormat.Size = new System.Drawing.Size(52, 19);
            chkAutoFormat.TabIndex = 38;
            chkAutoFormat.Text = "Auto";
            toolTip1.SetToolTip(chkAutoFormat, "Auto Setting Format");
            chkAutoFormat.UseVisualStyleBackColor = true;
            chkAutoFormat.CheckedChanged += chkAutoFormat_CheckedChanged;
            // 
            // rdbMajorH
            // 
            rdbMajorH.AutoSize = true;
            rdbMajorH.Location = new System.Drawing.Point(27, 133);
            rdbMajorH.Margin = new System.Windows.Forms.Padding(4);
            rdbMajorH.Name = "rdbMajorH";
            rdbMajorH.Size = new System.Drawing.Size(52, 19);
            rdbMajorH.TabIndex = 43;
            rdbMajorH.TabStop = true;
            rdbMajorH.Text = "Hour";
            rdbMajorH.UseVisualStyleBackColor = true;
            // 
            // cboFormatList
            // 
            cboFormatList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboFormatList.FormattingEnabled = true;
            cboFormatList.Items.AddRange(new object[] { "yyyy-mm-dd", "yyyy-mm-dd hh", "yyyy-mm-dd hh:mm", "d-mmm-yy", "d-mmm-yy hh", "d-mmm-yy hh:mm", "d-mmm-yyyy", "d-mmm-yyyy hh", "d-mmm-yyyy hh:mm" });
            cboFormatList.Location = new System.Drawing.Point(97, 18);
            cboFormatList.Margin = new System.Windows.Forms.Padding(4);
            cboFormatList.Name = "cboFormatList";
            cboFormatList.Size = new System.Drawing.Size(194, 23);
            cboFormatList.TabIndex = 37;
            cboFormatList.SelectedIndexChanged += cboFormatList_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(6, 82);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(88, 19);
            label2.TabIndex = 9;
            label2.Text = "Label Every:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkPosTickLabels
            // 
            chkPosTickLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            chkPosTickLabels.AutoSize = true;
            chkPosTickLabels.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkPosTickLabels.Location = new System.Drawing.Point(168, 82);
            chkPosTickLabels.Margin = new System.Windows.Forms.Padding(4);
            chkPosTickLabels.Name = "chkPosTickLabels";
            chkPosTickLabels.Size = new System.Drawing.Size(111, 19);
            chkPosTickLabels.TabIndex = 41;
            chkPosTickLabels.Text = "Label at the Tick";
            chkPosTickLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkPosTickLabels.UseVisualStyleBackColor = true;
            // 
            // txtFreq
            // 
            txtFreq.Location = new System.Drawing.Point(97, 80);
            txtFreq.Margin = new System.Windows.Forms.Padding(4);
            txtFreq.Name = "txtFreq";
            txtFreq.Size = new System.Drawing.Size(50, 23);
            txtFreq.TabIndex = 40;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(7, 51);
            label1.Margin = new System.Windows.Forms.Padding(0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(86, 19);
            label1.TabIndex = 9;
            label1.Text = "Format:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSetTicks
            // 
            btnSetTicks.Location = new System.Drawing.Point(392, 410);
            btnSetTicks.Margin = new System.Windows.Forms.Padding(4);
            btnSetTicks.Name = "btnSetTicks";
            btnSetTicks.Size = new System.Drawing.Size(82, 26);
            btnSetTicks.TabIndex = 55;
            btnSetTicks.Text = "&Set Ticks Based on Min/Max";
            toolTip1.SetToolTip(btnSetTicks, "Set Ticks Based on Min/Max");
            btnSetTicks.UseVisualStyleBackColor = true;
            btnSetTicks.Click += btnSetTicks_Click;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // chkShowMajorGridLine
            // 
            chkShowMajorGridLine.Location = new System.Drawing.Point(9, 22);
            chkShowMajorGridLine.Margin = new System.Windows.Forms.Padding(4);
            chkShowMajorGridLine.Name = "chkShowMajorGridLine";
            chkShowMajorGridLine.Size = new System.Drawing.Size(123, 23);
            chkShowMajorGridLine.TabIndex = 33;
            chkShowMajorGridLine.Text = "Major Grid Line:";
            chkShowMajorGridLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            toolTip1.SetToolTip(chkShowMajorGridLine, "Show/Hide the major grid lines of this axis. The chart-wide Show Grid Lines box, on the General tab of Chart Options, has to be ticked as well.");
            chkShowMajorGridLine.UseVisualStyleBackColor = true;
            // 
            // chkShowMinorGridLine
            // 
            chkShowMinorGridLine.Location = new System.Drawing.Point(9, 49);
            chkShowMinorGridLine.Margin = new System.Windows.Forms.Padding(4);
            chkShowMinorGridLine.Name = "chkShowMinorGridLine";
            chkShowMinorGridLine.Size = new System.Drawing.Size(121, 23);
            chkShowMinorGridLine.TabIndex = 38;
            chkShowMinorGridLine.Text = "Minor Grid Line:";
            chkShowMinorGridLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            toolTip1.SetToolTip(chkShowMinorGridLine, "Show/Hide the minor grid lines of this axis. The chart-wide Show Grid Lines box, on the General tab of Chart Options, has to be ticked as well.");
            chkShowMinorGridLine.UseVisualStyleBackColor = true;
            // 
            // grpGridLineOpt
            // 
            grpGridLineOpt.Controls.Add(chkShowMajorGridLine);
            grpGridLineOpt.Controls.Add(chkShowMinorGridLine);
            grpGridLineOpt.Controls.Add(lineMajor);
            grpGridLineOpt.Controls.Add(lineMinor);
            grpGridLineOpt.Location = new System.Drawing.Point(8, 104);
            grpGridLineOpt.Margin = new System.Windows.Forms.Padding(4);
            grpGridLineOpt.Name = "grpGridLineOpt";
            grpGridLineOpt.Padding = new System.Windows.Forms.Padding(4);
            grpGridLineOpt.Size = new System.Drawing.Size(245, 81);
            grpGridLineOpt.TabIndex = 44;
            grpGridLineOpt.TabStop = false;
            grpGridLineOpt.Text = "Grid Lines (This Axis)";
            // 
            // grpFormatting
            // 
            grpFormatting.Controls.Add(chkShowTickOut);
            grpFormatting.Controls.Add(grpGridLineOpt);
            grpFormatting.Controls.Add(label4);
            grpFormatting.Controls.Add(lineAxis);
            grpFormatting.Controls.Add(lineTick);
            grpFormatting.Controls.Add(label10);
            grpFormatting.Location = new System.Drawing.Point(436, 70);
            grpFormatting.Margin = new System.Windows.Forms.Padding(4);
            grpFormatting.Name = "grpFormatting";
            grpFormatting.Padding = new System.Windows.Forms.Padding(4);
            grpFormatting.Size = new System.Drawing.Size(267, 194);
            grpFormatting.TabIndex = 44;
            grpFormatting.TabStop = false;
            grpFormatting.Text = "Axis Line Formats";
            // 
            // chkShowTickOut
            // 
            chkShowTickOut.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkShowTickOut.Location = new System.Drawing.Point(113, 83);
            chkShowTickOut.Margin = new System.Windows.Forms.Padding(4);
            chkShowTickOut.Name = "chkShowTickOut";
            chkShowTickOut.Size = new System.Drawing.Size(121, 19);
            chkShowTickOut.TabIndex = 46;
            chkShowTickOut.Text = "Ticks Outside";
            chkShowTickOut.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkShowTickOut.UseVisualStyleBackColor = true;
            // 
            // ucChartAxisSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(grpFormatting);
            Controls.Add(grbMinor);
            Controls.Add(grbMajor);
            Controls.Add(btnSetTicks);
            Controls.Add(grbAxisScaling);
            Controls.Add(btnTitleOption);
            Controls.Add(txtAxisTitle);
            Controls.Add(chkAxisVisible);
            Controls.Add(label3);
            Controls.Add(chkZoomEffect);
            Controls.Add(chkAxisAuto);
            Controls.Add(chkAxisReverse);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "ucChartAxisSettings";
            Size = new System.Drawing.Size(714, 449);

            grbAxisScaling.ResumeLayout(false);
            grbAxisScaling.PerformLayout();
            grbMinor.ResumeLayout(false);
            grbMinor.PerformLayout();
            grbMajor.ResumeLayout(false);
            grbMajor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            grpGridLineOpt.ResumeLayout(false);
            grpFormatting.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }

		private System.Windows.Forms.GroupBox grbAxisScaling;
		private System.Windows.Forms.TextBox txtFormat;
		private System.Windows.Forms.Button btnLabelFont;
		private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox chkAxisVisible;
        private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox chkAxisMinor;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox chkAxisMajor;
		private System.Windows.Forms.TextBox txtAxisMinor;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox txtAxisMajor;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtAxisMax;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox txtAxisMin;
		private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtAxisOrigin;
        private System.Windows.Forms.Label labelOrigin;
		private System.Windows.Forms.CheckBox chkAxisReverse;
		private System.Windows.Forms.CheckBox chkAxisAuto;
		private System.Windows.Forms.ComboBox cbxAxisType;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btnTitleOption;
		private System.Windows.Forms.TextBox txtAxisTitle;
		private System.Windows.Forms.Label label3;
        private Common.Graphics.Controls.LineControl lineAxis;
        private Common.Graphics.Controls.LineControl lineTick;
        private Common.Graphics.Controls.LineControl lineMinor;
        private Common.Graphics.Controls.LineControl lineMajor;
        private System.Windows.Forms.CheckBox chkZoomEffect;
        private System.Windows.Forms.GroupBox grbMinor;
        private System.Windows.Forms.CheckBox chkMinorY;
        private System.Windows.Forms.CheckBox chkMinorW;
        private System.Windows.Forms.CheckBox chkMinorM;
        private System.Windows.Forms.CheckBox chkMinorD;
        private System.Windows.Forms.CheckBox chkMinorH;
        private System.Windows.Forms.CheckBox chkMinorMin;
        private System.Windows.Forms.GroupBox grbMajor;
        private System.Windows.Forms.RadioButton rdbMajorY;
        private System.Windows.Forms.RadioButton rdbMajorM;
        private System.Windows.Forms.RadioButton rdbMajorW;
        private System.Windows.Forms.RadioButton rdbMajorD;
        private System.Windows.Forms.RadioButton rdbMajorH;
        private System.Windows.Forms.ComboBox cboFormatList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkPosTickLabels;
        private System.Windows.Forms.TextBox txtFreq;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSetTicks;
        private System.Windows.Forms.DateTimePicker dtpDateMax;
        private System.Windows.Forms.DateTimePicker dtpDateMin;
        private System.Windows.Forms.Button btnUnitConvert;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkShowMajorGridLine;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtDateFormat;
        private System.Windows.Forms.GroupBox grpGridLineOpt;
        private System.Windows.Forms.CheckBox chkShowMinorGridLine;
        private System.Windows.Forms.CheckBox chkLabelAuto;
        private System.Windows.Forms.CheckBox chkMinorSecond;
        private System.Windows.Forms.RadioButton rdbMajorMin;
        private System.Windows.Forms.GroupBox grpFormatting;
        private System.Windows.Forms.Button btnNumberFormat;
        private System.Windows.Forms.CheckBox chkAutoFormat;
        private System.Windows.Forms.CheckBox chkShowTickOut;
        #endregion
    }
}
