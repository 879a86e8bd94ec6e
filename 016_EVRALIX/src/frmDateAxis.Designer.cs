namespace EVRALIX
{
    partial class frmDateAxis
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EVRALIX.frmDateAxis));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dtpDateMax = new System.Windows.Forms.DateTimePicker();
            this.dtpDateMin = new System.Windows.Forms.DateTimePicker();
            this.chkShowTickOut = new System.Windows.Forms.CheckBox();
            this.txtDateMax = new System.Windows.Forms.TextBox();
            this.txtDateMin = new System.Windows.Forms.TextBox();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.btnLabelFont = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbxAxisType = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkShowGridLine = new System.Windows.Forms.CheckBox();
            this.lineTick = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.lineMinor = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.lineMajor = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.lineAxis = new EVRALIX.Common.Graphics.Controls.LineControl();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAxisTitle = new System.Windows.Forms.TextBox();
            this.btnTitleOptions = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.chkAxisAuto = new System.Windows.Forms.CheckBox();
            this.chkAxisReverse = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkZoomEffect = new System.Windows.Forms.CheckBox();
            this.chkAxisVisible = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbMajorY = new System.Windows.Forms.RadioButton();
            this.rdbMajorM = new System.Windows.Forms.RadioButton();
            this.rdbMajorW = new System.Windows.Forms.RadioButton();
            this.rdbMajorD = new System.Windows.Forms.RadioButton();
            this.rdbMajorMin = new System.Windows.Forms.RadioButton();
            this.rdbMajorH = new System.Windows.Forms.RadioButton();
            this.cboFormatList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkPosTickLabels = new System.Windows.Forms.CheckBox();
            this.txtFreq = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkMinorY = new System.Windows.Forms.CheckBox();
            this.chkMinorW = new System.Windows.Forms.CheckBox();
            this.chkMinorM = new System.Windows.Forms.CheckBox();
            this.chkMinorD = new System.Windows.Forms.CheckBox();
            this.chkMinorH = new System.Windows.Forms.CheckBox();
            this.chkMinorSecond = new System.Windows.Forms.CheckBox();
            this.chkMinorMin = new System.Windows.Forms.CheckBox();
            this.btnSetTicks = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dtpDateMax);
            this.groupBox2.Controls.Add(this.dtpDateMin);
            this.groupBox2.Controls.Add(this.chkShowTickOut);
            this.groupBox2.Controls.Add(this.txtDateMax);
            this.groupBox2.Controls.Add(this.txtDateMin);
            this.groupBox2.Controls.Add(this.txtFormat);
            this.groupBox2.Controls.Add(this.btnLabelFont);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.cbxAxisType);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(14, 72);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(343, 180);
            this.groupBox2.TabIndex = 36;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = ".";
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // dtpDateMax
            // 
            this.dtpDateMax.Location = new System.Drawing.Point(260, 85);
            this.dtpDateMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dtpDateMax.Name = "dtpDateMax";
            this.dtpDateMax.Size = new System.Drawing.Size(23, 23);
            this.dtpDateMax.TabIndex = 11;
            this.dtpDateMax.ValueChanged += new System.EventHandler(this.dtpDateMax_ValueChanged);
            // 
            // dtpDateMin
            // 
            this.dtpDateMin.Location = new System.Drawing.Point(260, 55);
            this.dtpDateMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dtpDateMin.Name = "dtpDateMin";
            this.dtpDateMin.Size = new System.Drawing.Size(23, 23);
            this.dtpDateMin.TabIndex = 10;
            this.dtpDateMin.ValueChanged += new System.EventHandler(this.dtpDateMin_ValueChanged);
            // 
            // chkShowTickOut
            // 
            this.chkShowTickOut.AutoSize = true;
            this.chkShowTickOut.Location = new System.Drawing.Point(247, 145);
            this.chkShowTickOut.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowTickOut.Name = "chkShowTickOut";
            this.chkShowTickOut.Size = new System.Drawing.Size(103, 19);
            this.chkShowTickOut.TabIndex = 14;
            this.chkShowTickOut.Text = "Ticks Outside";
            this.chkShowTickOut.UseVisualStyleBackColor = true;
            // 
            // txtDateMax
            // 
            this.txtDateMax.Location = new System.Drawing.Point(70, 85);
            this.txtDateMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateMax.Name = "txtDateMax";
            this.txtDateMax.Size = new System.Drawing.Size(182, 23);
            this.txtDateMax.TabIndex = 9;
            // 
            // txtDateMin
            // 
            this.txtDateMin.Location = new System.Drawing.Point(70, 55);
            this.txtDateMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDateMin.Name = "txtDateMin";
            this.txtDateMin.Size = new System.Drawing.Size(182, 23);
            this.txtDateMin.TabIndex = 8;
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(70, 115);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.Size = new System.Drawing.Size(182, 23);
            this.txtFormat.TabIndex = 12;
            // 
            // btnLabelFont
            // 
            this.btnLabelFont.Location = new System.Drawing.Point(273, 113);
            this.btnLabelFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLabelFont.Name = "btnLabelFont";
            this.btnLabelFont.Size = new System.Drawing.Size(63, 27);
            this.btnLabelFont.TabIndex = 13;
            this.btnLabelFont.Text = "Font";
            this.btnLabelFont.UseVisualStyleBackColor = true;
            this.btnLabelFont.Click += new System.EventHandler(this.btnLabelFont_Click);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 113);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 23);
            this.label13.TabIndex = 28;
            this.label13.Text = "Format:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(20, 83);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(46, 23);
            this.label7.TabIndex = 12;
            this.label7.Text = "Max:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(24, 53);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 23);
            this.label6.TabIndex = 10;
            this.label6.Text = "Min:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxAxisType
            // 
            this.cbxAxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAxisType.FormattingEnabled = true;
            this.cbxAxisType.Items.AddRange(new object[] {
            "Linear",
            "Logarithmic",
            "Date Time"});
            this.cbxAxisType.Location = new System.Drawing.Point(70, 25);
            this.cbxAxisType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxAxisType.Name = "cbxAxisType";
            this.cbxAxisType.Size = new System.Drawing.Size(214, 23);
            this.cbxAxisType.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 23);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 23);
            this.label5.TabIndex = 9;
            this.label5.Text = "Type:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowGridLine
            // 
            this.chkShowGridLine.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowGridLine.Location = new System.Drawing.Point(161, 15);
            this.chkShowGridLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowGridLine.Name = "chkShowGridLine";
            this.chkShowGridLine.Size = new System.Drawing.Size(91, 23);
            this.chkShowGridLine.TabIndex = 17;
            this.chkShowGridLine.Text = "Show";
            this.chkShowGridLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowGridLine.UseVisualStyleBackColor = true;
            // 
            // lineTick
            // 
            this.lineTick.BackColor = System.Drawing.SystemColors.Window;
            this.lineTick.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineTick.Location = new System.Drawing.Point(168, 46);
            this.lineTick.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.lineTick.Name = "lineTick";
            this.lineTick.Size = new System.Drawing.Size(88, 22);
            this.lineTick.TabIndex = 16;
            // 
            // lineMinor
            // 
            this.lineMinor.BackColor = System.Drawing.SystemColors.Window;
            this.lineMinor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineMinor.Location = new System.Drawing.Point(161, 72);
            this.lineMinor.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.lineMinor.Name = "lineMinor";
            this.lineMinor.Size = new System.Drawing.Size(90, 22);
            this.lineMinor.TabIndex = 19;
            // 
            // lineMajor
            // 
            this.lineMajor.BackColor = System.Drawing.SystemColors.Window;
            this.lineMajor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineMajor.Location = new System.Drawing.Point(161, 42);
            this.lineMajor.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.lineMajor.Name = "lineMajor";
            this.lineMajor.Size = new System.Drawing.Size(90, 22);
            this.lineMajor.TabIndex = 18;
            // 
            // lineAxis
            // 
            this.lineAxis.BackColor = System.Drawing.SystemColors.Window;
            this.lineAxis.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lineAxis.Location = new System.Drawing.Point(168, 17);
            this.lineAxis.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.lineAxis.Name = "lineAxis";
            this.lineAxis.Size = new System.Drawing.Size(88, 22);
            this.lineAxis.TabIndex = 15;
            this.lineAxis.Load += new System.EventHandler(this.lineAxis_Load);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 71);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(142, 23);
            this.label12.TabIndex = 24;
            this.label12.Text = "Minor Grid Line:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 41);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(146, 23);
            this.label11.TabIndex = 22;
            this.label11.Text = "Major Grid Line:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(20, 45);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(141, 23);
            this.label10.TabIndex = 20;
            this.label10.Text = "Tick Line:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(20, 16);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(141, 23);
            this.label4.TabIndex = 6;
            this.label4.Text = "Axis Line:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAxisTitle
            // 
            this.txtAxisTitle.Location = new System.Drawing.Point(105, 14);
            this.txtAxisTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAxisTitle.Name = "txtAxisTitle";
            this.txtAxisTitle.Size = new System.Drawing.Size(416, 23);
            this.txtAxisTitle.TabIndex = 1;
            // 
            // btnTitleOptions
            // 
            this.btnTitleOptions.Location = new System.Drawing.Point(532, 12);
            this.btnTitleOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnTitleOptions.Name = "btnTitleOptions";
            this.btnTitleOptions.Size = new System.Drawing.Size(88, 27);
            this.btnTitleOptions.TabIndex = 2;
            this.btnTitleOptions.Text = "Options";
            this.btnTitleOptions.UseVisualStyleBackColor = true;
            this.btnTitleOptions.Click += new System.EventHandler(this.btnTitleOptions_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 11);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 23);
            this.label3.TabIndex = 32;
            this.label3.Text = "Axis Title:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkAxisAuto
            // 
            this.chkAxisAuto.Location = new System.Drawing.Point(197, 45);
            this.chkAxisAuto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisAuto.Name = "chkAxisAuto";
            this.chkAxisAuto.Size = new System.Drawing.Size(108, 20);
            this.chkAxisAuto.TabIndex = 4;
            this.chkAxisAuto.Text = "Auto Scale";
            this.chkAxisAuto.UseVisualStyleBackColor = true;
            this.chkAxisAuto.CheckedChanged += new System.EventHandler(this.chkAxisAuto_CheckedChanged);
            // 
            // chkAxisReverse
            // 
            this.chkAxisReverse.Location = new System.Drawing.Point(441, 45);
            this.chkAxisReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisReverse.Name = "chkAxisReverse";
            this.chkAxisReverse.Size = new System.Drawing.Size(94, 20);
            this.chkAxisReverse.TabIndex = 6;
            this.chkAxisReverse.Text = "Reverse";
            this.chkAxisReverse.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(528, 395);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(439, 395);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 27);
            this.btnOK.TabIndex = 37;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkZoomEffect
            // 
            this.chkZoomEffect.Location = new System.Drawing.Point(316, 45);
            this.chkZoomEffect.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkZoomEffect.Name = "chkZoomEffect";
            this.chkZoomEffect.Size = new System.Drawing.Size(115, 20);
            this.chkZoomEffect.TabIndex = 5;
            this.chkZoomEffect.Text = "Zoom Effect";
            this.chkZoomEffect.UseVisualStyleBackColor = true;
            // 
            // chkAxisVisible
            // 
            this.chkAxisVisible.Location = new System.Drawing.Point(105, 45);
            this.chkAxisVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAxisVisible.Name = "chkAxisVisible";
            this.chkAxisVisible.Size = new System.Drawing.Size(83, 20);
            this.chkAxisVisible.TabIndex = 3;
            this.chkAxisVisible.Text = "Visible";
            this.chkAxisVisible.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbMajorY);
            this.groupBox1.Controls.Add(this.rdbMajorM);
            this.groupBox1.Controls.Add(this.rdbMajorW);
            this.groupBox1.Controls.Add(this.rdbMajorD);
            this.groupBox1.Controls.Add(this.rdbMajorMin);
            this.groupBox1.Controls.Add(this.rdbMajorH);
            this.groupBox1.Controls.Add(this.cboFormatList);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.chkPosTickLabels);
            this.groupBox1.Controls.Add(this.txtFreq);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(14, 258);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(317, 163);
            this.groupBox1.TabIndex = 40;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Major Ticks";
            // 
            // rdbMajorY
            // 
            this.rdbMajorY.AutoSize = true;
            this.rdbMajorY.Location = new System.Drawing.Point(229, 129);
            this.rdbMajorY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorY.Name = "rdbMajorY";
            this.rdbMajorY.Size = new System.Drawing.Size(47, 19);
            this.rdbMajorY.TabIndex = 28;
            this.rdbMajorY.TabStop = true;
            this.rdbMajorY.Text = "Year";
            this.rdbMajorY.UseVisualStyleBackColor = true;
            // 
            // rdbMajorM
            // 
            this.rdbMajorM.AutoSize = true;
            this.rdbMajorM.Location = new System.Drawing.Point(229, 106);
            this.rdbMajorM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorM.Name = "rdbMajorM";
            this.rdbMajorM.Size = new System.Drawing.Size(61, 19);
            this.rdbMajorM.TabIndex = 27;
            this.rdbMajorM.TabStop = true;
            this.rdbMajorM.Text = "Month";
            this.rdbMajorM.UseVisualStyleBackColor = true;
            // 
            // rdbMajorW
            // 
            this.rdbMajorW.AutoSize = true;
            this.rdbMajorW.Location = new System.Drawing.Point(125, 127);
            this.rdbMajorW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorW.Name = "rdbMajorW";
            this.rdbMajorW.Size = new System.Drawing.Size(54, 19);
            this.rdbMajorW.TabIndex = 26;
            this.rdbMajorW.TabStop = true;
            this.rdbMajorW.Text = "Week";
            this.rdbMajorW.UseVisualStyleBackColor = true;
            // 
            // rdbMajorD
            // 
            this.rdbMajorD.AutoSize = true;
            this.rdbMajorD.Location = new System.Drawing.Point(125, 106);
            this.rdbMajorD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorD.Name = "rdbMajorD";
            this.rdbMajorD.Size = new System.Drawing.Size(45, 19);
            this.rdbMajorD.TabIndex = 25;
            this.rdbMajorD.TabStop = true;
            this.rdbMajorD.Text = "Day";
            this.rdbMajorD.UseVisualStyleBackColor = true;
            // 
            // rdbMajorMin
            // 
            this.rdbMajorMin.AutoSize = true;
            this.rdbMajorMin.Location = new System.Drawing.Point(12, 106);
            this.rdbMajorMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorMin.Name = "rdbMajorMin";
            this.rdbMajorMin.Size = new System.Drawing.Size(63, 19);
            this.rdbMajorMin.TabIndex = 23;
            this.rdbMajorMin.TabStop = true;
            this.rdbMajorMin.Text = "Minute";
            this.rdbMajorMin.UseVisualStyleBackColor = true;
            // 
            // rdbMajorH
            // 
            this.rdbMajorH.AutoSize = true;
            this.rdbMajorH.Location = new System.Drawing.Point(12, 129);
            this.rdbMajorH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMajorH.Name = "rdbMajorH";
            this.rdbMajorH.Size = new System.Drawing.Size(52, 19);
            this.rdbMajorH.TabIndex = 24;
            this.rdbMajorH.TabStop = true;
            this.rdbMajorH.Text = "Hour";
            this.rdbMajorH.UseVisualStyleBackColor = true;
            // 
            // cboFormatList
            // 
            this.cboFormatList.FormattingEnabled = true;
            this.cboFormatList.Items.AddRange(new object[] {
            "yyyy-mm-dd",
            "yyyy-mm-dd hh",
            "yyyy-mm-dd hh:mm",
            "d-mmm-yy",
            "d-mmm-yy hh",
            "d-mmm-yy hh:mm",
            "d-mmm-yyyy",
            "d-mmm-yyyy hh",
            "d-mmm-yyyy hh:mm"});
            this.cboFormatList.Location = new System.Drawing.Point(100, 23);
            this.cboFormatList.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboFormatList.Name = "cboFormatList";
            this.cboFormatList.Size = new System.Drawing.Size(209, 23);
            this.cboFormatList.TabIndex = 20;
            this.cboFormatList.SelectedIndexChanged += new System.EventHandler(this.cboFormatList_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(42, 50);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(206, 23);
            this.label2.TabIndex = 9;
            this.label2.Text = "Label Every:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkPosTickLabels
            // 
            this.chkPosTickLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkPosTickLabels.Location = new System.Drawing.Point(100, 82);
            this.chkPosTickLabels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkPosTickLabels.Name = "chkPosTickLabels";
            this.chkPosTickLabels.Size = new System.Drawing.Size(149, 20);
            this.chkPosTickLabels.TabIndex = 22;
            this.chkPosTickLabels.Text = "Label at the Tick";
            this.chkPosTickLabels.UseVisualStyleBackColor = true;
            // 
            // txtFreq
            // 
            this.txtFreq.Location = new System.Drawing.Point(255, 53);
            this.txtFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFreq.Name = "txtFreq";
            this.txtFreq.Size = new System.Drawing.Size(54, 23);
            this.txtFreq.TabIndex = 21;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 23);
            this.label1.TabIndex = 9;
            this.label1.Text = "Format:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkMinorY);
            this.groupBox3.Controls.Add(this.chkMinorW);
            this.groupBox3.Controls.Add(this.chkMinorM);
            this.groupBox3.Controls.Add(this.chkMinorD);
            this.groupBox3.Controls.Add(this.chkMinorH);
            this.groupBox3.Controls.Add(this.chkMinorSecond);
            this.groupBox3.Controls.Add(this.chkMinorMin);
            this.groupBox3.Location = new System.Drawing.Point(338, 258);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(318, 129);
            this.groupBox3.TabIndex = 40;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Minor Ticks";
            // 
            // chkMinorY
            // 
            this.chkMinorY.AutoSize = true;
            this.chkMinorY.Location = new System.Drawing.Point(167, 77);
            this.chkMinorY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorY.Name = "chkMinorY";
            this.chkMinorY.Size = new System.Drawing.Size(117, 19);
            this.chkMinorY.TabIndex = 35;
            this.chkMinorY.Text = "At Year Boundary";
            this.chkMinorY.UseVisualStyleBackColor = true;
            // 
            // chkMinorW
            // 
            this.chkMinorW.AutoSize = true;
            this.chkMinorW.Location = new System.Drawing.Point(167, 22);
            this.chkMinorW.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorW.Name = "chkMinorW";
            this.chkMinorW.Size = new System.Drawing.Size(86, 19);
            this.chkMinorW.TabIndex = 33;
            this.chkMinorW.Text = "Every Week";
            this.chkMinorW.UseVisualStyleBackColor = true;
            // 
            // chkMinorM
            // 
            this.chkMinorM.AutoSize = true;
            this.chkMinorM.Location = new System.Drawing.Point(167, 51);
            this.chkMinorM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorM.Name = "chkMinorM";
            this.chkMinorM.Size = new System.Drawing.Size(131, 19);
            this.chkMinorM.TabIndex = 34;
            this.chkMinorM.Text = "At Month Boundary";
            this.chkMinorM.UseVisualStyleBackColor = true;
            // 
            // chkMinorD
            // 
            this.chkMinorD.AutoSize = true;
            this.chkMinorD.Location = new System.Drawing.Point(7, 105);
            this.chkMinorD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorD.Name = "chkMinorD";
            this.chkMinorD.Size = new System.Drawing.Size(77, 19);
            this.chkMinorD.TabIndex = 32;
            this.chkMinorD.Text = "Every Day";
            this.chkMinorD.UseVisualStyleBackColor = true;
            // 
            // chkMinorH
            // 
            this.chkMinorH.AutoSize = true;
            this.chkMinorH.Location = new System.Drawing.Point(7, 78);
            this.chkMinorH.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorH.Name = "chkMinorH";
            this.chkMinorH.Size = new System.Drawing.Size(84, 19);
            this.chkMinorH.TabIndex = 31;
            this.chkMinorH.Text = "Every Hour";
            this.chkMinorH.UseVisualStyleBackColor = true;
            // 
            // chkMinorSecond
            // 
            this.chkMinorSecond.AutoSize = true;
            this.chkMinorSecond.Location = new System.Drawing.Point(7, 23);
            this.chkMinorSecond.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorSecond.Name = "chkMinorSecond";
            this.chkMinorSecond.Size = new System.Drawing.Size(96, 19);
            this.chkMinorSecond.TabIndex = 29;
            this.chkMinorSecond.Text = "Every Second";
            this.chkMinorSecond.UseVisualStyleBackColor = true;
            // 
            // chkMinorMin
            // 
            this.chkMinorMin.AutoSize = true;
            this.chkMinorMin.Location = new System.Drawing.Point(7, 52);
            this.chkMinorMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinorMin.Name = "chkMinorMin";
            this.chkMinorMin.Size = new System.Drawing.Size(95, 19);
            this.chkMinorMin.TabIndex = 30;
            this.chkMinorMin.Text = "Every Minute";
            this.chkMinorMin.UseVisualStyleBackColor = true;
            // 
            // btnSetTicks
            // 
            this.btnSetTicks.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSetTicks.Location = new System.Drawing.Point(338, 395);
            this.btnSetTicks.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSetTicks.Name = "btnSetTicks";
            this.btnSetTicks.Size = new System.Drawing.Size(88, 27);
            this.btnSetTicks.TabIndex = 36;
            this.btnSetTicks.Text = "&Set Ticks Based on Min/Max";
            this.btnSetTicks.UseVisualStyleBackColor = true;
            this.btnSetTicks.Click += new System.EventHandler(this.btnSetTicks_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.groupBox5);
            this.groupBox4.Controls.Add(this.lineAxis);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.lineTick);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Location = new System.Drawing.Point(386, 72);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(271, 180);
            this.groupBox4.TabIndex = 41;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Axis Formatting";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkShowGridLine);
            this.groupBox5.Controls.Add(this.lineMajor);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.lineMinor);
            this.groupBox5.Location = new System.Drawing.Point(7, 72);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(257, 99);
            this.groupBox5.TabIndex = 41;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Grid Line Options";
            // 
            // frmDateAxis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 440);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.txtAxisTitle);
            this.Controls.Add(this.btnTitleOptions);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkAxisAuto);
            this.Controls.Add(this.chkAxisReverse);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSetTicks);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkZoomEffect);
            this.Controls.Add(this.chkAxisVisible);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDateAxis";
            this.Text = "Date Axis Control";
            this.Load += new System.EventHandler(this.frm_ChartAxisDate_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkShowTickOut;
        private EVRALIX.Common.Graphics.Controls.LineControl lineTick;
        private EVRALIX.Common.Graphics.Controls.LineControl lineMinor;
        private EVRALIX.Common.Graphics.Controls.LineControl lineMajor;
        private EVRALIX.Common.Graphics.Controls.LineControl lineAxis;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.Button btnLabelFont;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbxAxisType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtAxisTitle;
        private System.Windows.Forms.Button btnTitleOptions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkAxisAuto;
        private System.Windows.Forms.CheckBox chkAxisReverse;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkZoomEffect;
        private System.Windows.Forms.CheckBox chkAxisVisible;
        private System.Windows.Forms.DateTimePicker dtpDateMin;
        private System.Windows.Forms.DateTimePicker dtpDateMax;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbMajorY;
        private System.Windows.Forms.RadioButton rdbMajorM;
        private System.Windows.Forms.RadioButton rdbMajorW;
        private System.Windows.Forms.RadioButton rdbMajorD;
        private System.Windows.Forms.RadioButton rdbMajorH;
        private System.Windows.Forms.ComboBox cboFormatList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chkPosTickLabels;
        private System.Windows.Forms.TextBox txtFreq;
        private System.Windows.Forms.CheckBox chkMinorMin;
        private System.Windows.Forms.CheckBox chkMinorY;
        private System.Windows.Forms.CheckBox chkMinorW;
        private System.Windows.Forms.CheckBox chkMinorM;
        private System.Windows.Forms.CheckBox chkMinorD;
        private System.Windows.Forms.CheckBox chkMinorH;
        private System.Windows.Forms.Button btnSetTicks;
        private System.Windows.Forms.CheckBox chkShowGridLine;
        private System.Windows.Forms.TextBox txtDateMax;
        private System.Windows.Forms.TextBox txtDateMin;
        private System.Windows.Forms.RadioButton rdbMajorMin;
        private System.Windows.Forms.CheckBox chkMinorSecond;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
    }
}
