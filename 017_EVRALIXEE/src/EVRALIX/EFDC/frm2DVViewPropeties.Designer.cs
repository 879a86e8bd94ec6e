namespace EVRALIX.EFDC
{
    partial class frm2DVViewPropeties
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.chkInterpolate = new System.Windows.Forms.CheckBox();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.chkShowContour = new System.Windows.Forms.CheckBox();
            this.chkShowgrid = new System.Windows.Forms.CheckBox();
            this.lblThicknessFactor = new System.Windows.Forms.Label();
            this.txtThickess_Factor = new System.Windows.Forms.TextBox();
            this.nudSedLayer = new System.Windows.Forms.NumericUpDown();
            this.lblViewLayer = new System.Windows.Forms.Label();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.nudDec = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxDisplayUnits = new System.Windows.Forms.ComboBox();
            this.lblDisplayUnits = new System.Windows.Forms.Label();
            this.grpVectorColorAndLineSetting = new System.Windows.Forms.GroupBox();
            this.colorBox = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.rdbOneColor = new System.Windows.Forms.RadioButton();
            this.rdbColorRamp = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.cbxColorRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            this.grpGeneralInformation = new System.Windows.Forms.GroupBox();
            this.gridlineSettings = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.grpColorRamp = new System.Windows.Forms.GroupBox();
            this.chkAutoScaleView = new System.Windows.Forms.CheckBox();
            this.bntFormatOpt = new System.Windows.Forms.Button();
            this.lblUnder = new System.Windows.Forms.Label();
            this.cbxUnder = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.lblOver = new System.Windows.Forms.Label();
            this.cbxOver = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.grpBedOpts = new System.Windows.Forms.GroupBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpContour = new System.Windows.Forms.GroupBox();
            this.btnContourExport = new System.Windows.Forms.Button();
            this.btnContourSettings = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpMacSymb = new System.Windows.Forms.GroupBox();
            this.btnLeavesStyle = new System.Windows.Forms.Button();
            this.btnStemStyle = new System.Windows.Forms.Button();
            this.chkShowMacSymb = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudSedLayer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDec)).BeginInit();
            this.grpVectorColorAndLineSetting.SuspendLayout();
            this.grpGeneralInformation.SuspendLayout();
            this.grpColorRamp.SuspendLayout();
            this.grpBedOpts.SuspendLayout();
            this.grpContour.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grpMacSymb.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 21);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(68, 18);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(318, 23);
            this.txtName.TabIndex = 2;
            // 
            // chkVisible
            // 
            this.chkVisible.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkVisible.Location = new System.Drawing.Point(7, 47);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkVisible.Size = new System.Drawing.Size(78, 20);
            this.chkVisible.TabIndex = 3;
            this.chkVisible.Text = "Visible:";
            this.chkVisible.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // chkInterpolate
            // 
            this.chkInterpolate.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkInterpolate.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkInterpolate.Location = new System.Drawing.Point(225, 19);
            this.chkInterpolate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkInterpolate.Name = "chkInterpolate";
            this.chkInterpolate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkInterpolate.Size = new System.Drawing.Size(160, 20);
            this.chkInterpolate.TabIndex = 2;
            this.chkInterpolate.Text = "Smooth Data:";
            this.chkInterpolate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkInterpolate, "Ths option turns on/off the cell/layer block values to a smoothed profile.");
            this.chkInterpolate.UseVisualStyleBackColor = true;
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoRange.Location = new System.Drawing.Point(29, 52);
            this.chkAutoRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkAutoRange.Size = new System.Drawing.Size(163, 20);
            this.chkAutoRange.TabIndex = 1;
            this.chkAutoRange.Text = "Automatic Range:";
            this.chkAutoRange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(111, 78);
            this.txtMinVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(81, 23);
            this.txtMinVal.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 78);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "Minimum Value:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(303, 78);
            this.txtMaxVal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(82, 23);
            this.txtMaxVal.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(187, 78);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "Maximum Value:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowLegend.Location = new System.Drawing.Point(224, 47);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowLegend.Size = new System.Drawing.Size(162, 20);
            this.chkShowLegend.TabIndex = 4;
            this.chkShowLegend.Text = "Show in Legend:";
            this.chkShowLegend.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(201, 10);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(314, 10);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(258, 17);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkReverse.Size = new System.Drawing.Size(105, 23);
            this.chkReverse.TabIndex = 2;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // chkShowContour
            // 
            this.chkShowContour.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowContour.Location = new System.Drawing.Point(44, 22);
            this.chkShowContour.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowContour.Name = "chkShowContour";
            this.chkShowContour.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowContour.Size = new System.Drawing.Size(126, 20);
            this.chkShowContour.TabIndex = 3;
            this.chkShowContour.Text = "Show Contour:";
            this.chkShowContour.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowContour.UseVisualStyleBackColor = true;
            this.chkShowContour.CheckedChanged += new System.EventHandler(this.chkShowContour_CheckedChanged);
            // 
            // chkShowgrid
            // 
            this.chkShowgrid.AutoSize = true;
            this.chkShowgrid.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowgrid.Checked = true;
            this.chkShowgrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowgrid.Location = new System.Drawing.Point(130, 47);
            this.chkShowgrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowgrid.Name = "chkShowgrid";
            this.chkShowgrid.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowgrid.Size = new System.Drawing.Size(83, 19);
            this.chkShowgrid.TabIndex = 5;
            this.chkShowgrid.Text = "Show Grid:";
            this.chkShowgrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowgrid.UseVisualStyleBackColor = true;
            this.chkShowgrid.CheckedChanged += new System.EventHandler(this.chkShowgrid_CheckedChanged);
            // 
            // lblThicknessFactor
            // 
            this.lblThicknessFactor.Location = new System.Drawing.Point(180, 18);
            this.lblThicknessFactor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblThicknessFactor.Name = "lblThicknessFactor";
            this.lblThicknessFactor.Size = new System.Drawing.Size(121, 23);
            this.lblThicknessFactor.TabIndex = 3;
            this.lblThicknessFactor.Text = "Thickness Factor:";
            this.lblThicknessFactor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtThickess_Factor
            // 
            this.txtThickess_Factor.Location = new System.Drawing.Point(303, 21);
            this.txtThickess_Factor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtThickess_Factor.Name = "txtThickess_Factor";
            this.txtThickess_Factor.Size = new System.Drawing.Size(82, 23);
            this.txtThickess_Factor.TabIndex = 4;
            this.txtThickess_Factor.Text = "1";
            this.txtThickess_Factor.TextChanged += new System.EventHandler(this.txtThickess_Factor_TextChanged);
            // 
            // nudSedLayer
            // 
            this.nudSedLayer.Location = new System.Drawing.Point(120, 21);
            this.nudSedLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudSedLayer.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSedLayer.Name = "nudSedLayer";
            this.nudSedLayer.Size = new System.Drawing.Size(50, 23);
            this.nudSedLayer.TabIndex = 2;
            this.nudSedLayer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblViewLayer
            // 
            this.lblViewLayer.Location = new System.Drawing.Point(7, 18);
            this.lblViewLayer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblViewLayer.Name = "lblViewLayer";
            this.lblViewLayer.Size = new System.Drawing.Size(111, 23);
            this.lblViewLayer.TabIndex = 1;
            this.lblViewLayer.Text = "# View Layers:";
            this.lblViewLayer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(221, 139);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(71, 23);
            this.txtFormat.TabIndex = 11;
            this.toolTip1.SetToolTip(this.txtFormat, "Format for displaying min./max. values in the legend. Double click to change the" +
        " format");
            this.txtFormat.DoubleClick += new System.EventHandler(this.txtPrecision_DoubleClick);
            // 
            // nudDec
            // 
            this.nudDec.Location = new System.Drawing.Point(300, 138);
            this.nudDec.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudDec.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.nudDec.Name = "nudDec";
            this.nudDec.Size = new System.Drawing.Size(44, 23);
            this.nudDec.TabIndex = 12;
            this.toolTip1.SetToolTip(this.nudDec, "Adjust the number of decimal digits in the legend format");
            this.nudDec.ValueChanged += new System.EventHandler(this.nudDec_ValueChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(96, 139);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(121, 23);
            this.label5.TabIndex = 10;
            this.label5.Text = "Legend Format:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDisplayUnits
            // 
            this.cbxDisplayUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDisplayUnits.FormattingEnabled = true;
            this.cbxDisplayUnits.Location = new System.Drawing.Point(202, 168);
            this.cbxDisplayUnits.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDisplayUnits.Name = "cbxDisplayUnits";
            this.cbxDisplayUnits.Size = new System.Drawing.Size(183, 23);
            this.cbxDisplayUnits.TabIndex = 21;
            // 
            // lblDisplayUnits
            // 
            this.lblDisplayUnits.Location = new System.Drawing.Point(87, 168);
            this.lblDisplayUnits.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDisplayUnits.Name = "lblDisplayUnits";
            this.lblDisplayUnits.Size = new System.Drawing.Size(114, 23);
            this.lblDisplayUnits.TabIndex = 20;
            this.lblDisplayUnits.Text = "Display Units:";
            this.lblDisplayUnits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpVectorColorAndLineSetting
            // 
            this.grpVectorColorAndLineSetting.Controls.Add(this.colorBox);
            this.grpVectorColorAndLineSetting.Controls.Add(this.rdbOneColor);
            this.grpVectorColorAndLineSetting.Controls.Add(this.rdbColorRamp);
            this.grpVectorColorAndLineSetting.Controls.Add(this.label7);
            this.grpVectorColorAndLineSetting.Controls.Add(this.cbxColorRamp);
            this.grpVectorColorAndLineSetting.Controls.Add(this.chkReverse);
            this.grpVectorColorAndLineSetting.Location = new System.Drawing.Point(10, 203);
            this.grpVectorColorAndLineSetting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVectorColorAndLineSetting.Name = "grpVectorColorAndLineSetting";
            this.grpVectorColorAndLineSetting.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVectorColorAndLineSetting.Size = new System.Drawing.Size(376, 83);
            this.grpVectorColorAndLineSetting.TabIndex = 12;
            this.grpVectorColorAndLineSetting.TabStop = false;
            this.grpVectorColorAndLineSetting.Text = "Color Options";
            // 
            // colorBox
            // 
            this.colorBox.AnchorSize = new System.Drawing.Size(91, 24);
            this.colorBox.BackColor = System.Drawing.Color.White;
            this.colorBox.Color = System.Drawing.Color.Transparent;
            this.colorBox.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorBox.Location = new System.Drawing.Point(110, 47);
            this.colorBox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.colorBox.Name = "colorBox";
            this.colorBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 3);
            this.colorBox.Size = new System.Drawing.Size(91, 24);
            this.colorBox.TabIndex = 4;
            this.colorBox.Visible = false;
            // 
            // rdbOneColor
            // 
            this.rdbOneColor.AutoSize = true;
            this.rdbOneColor.Location = new System.Drawing.Point(144, 20);
            this.rdbOneColor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbOneColor.Name = "rdbOneColor";
            this.rdbOneColor.Size = new System.Drawing.Size(89, 19);
            this.rdbOneColor.TabIndex = 1;
            this.rdbOneColor.Tag = "1";
            this.rdbOneColor.Text = "Single Color";
            this.rdbOneColor.UseVisualStyleBackColor = true;
            this.rdbOneColor.Visible = false;
            this.rdbOneColor.CheckedChanged += new System.EventHandler(this.rdbOneColor_CheckedChanged);
            // 
            // rdbColorRamp
            // 
            this.rdbColorRamp.AutoSize = true;
            this.rdbColorRamp.Checked = true;
            this.rdbColorRamp.Location = new System.Drawing.Point(13, 20);
            this.rdbColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbColorRamp.Name = "rdbColorRamp";
            this.rdbColorRamp.Size = new System.Drawing.Size(88, 19);
            this.rdbColorRamp.TabIndex = 0;
            this.rdbColorRamp.TabStop = true;
            this.rdbColorRamp.Tag = "2";
            this.rdbColorRamp.Text = "Color Ramp";
            this.rdbColorRamp.UseVisualStyleBackColor = true;
            this.rdbColorRamp.Visible = false;
            this.rdbColorRamp.CheckedChanged += new System.EventHandler(this.rdbOneColor_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(7, 48);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 23);
            this.label7.TabIndex = 3;
            this.label7.Text = "Color Ramp:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(110, 47);
            this.cbxColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(252, 24);
            this.cbxColorRamp.TabIndex = 5;
            // 
            // grpGeneralInformation
            // 
            this.grpGeneralInformation.Controls.Add(this.gridlineSettings);
            this.grpGeneralInformation.Controls.Add(this.txtName);
            this.grpGeneralInformation.Controls.Add(this.chkShowgrid);
            this.grpGeneralInformation.Controls.Add(this.label1);
            this.grpGeneralInformation.Controls.Add(this.chkVisible);
            this.grpGeneralInformation.Controls.Add(this.chkShowLegend);
            this.grpGeneralInformation.Location = new System.Drawing.Point(14, 14);
            this.grpGeneralInformation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Name = "grpGeneralInformation";
            this.grpGeneralInformation.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGeneralInformation.Size = new System.Drawing.Size(394, 165);
            this.grpGeneralInformation.TabIndex = 1;
            this.grpGeneralInformation.TabStop = false;
            this.grpGeneralInformation.Text = "General Information";
            // 
            // gridlineSettings
            // 
            this.gridlineSettings.Caption = "Grid Line Options";
            this.gridlineSettings.Location = new System.Drawing.Point(29, 75);
            this.gridlineSettings.Margin = new System.Windows.Forms.Padding(5);
            this.gridlineSettings.Name = "gridlineSettings";
            this.gridlineSettings.SelectedIndex = -1;
            this.gridlineSettings.Size = new System.Drawing.Size(356, 82);
            this.gridlineSettings.TabIndex = 3;
            // 
            // grpColorRamp
            // 
            this.grpColorRamp.Controls.Add(this.chkAutoScaleView);
            this.grpColorRamp.Controls.Add(this.chkInterpolate);
            this.grpColorRamp.Controls.Add(this.chkAutoRange);
            this.grpColorRamp.Controls.Add(this.grpVectorColorAndLineSetting);
            this.grpColorRamp.Controls.Add(this.bntFormatOpt);
            this.grpColorRamp.Controls.Add(this.nudDec);
            this.grpColorRamp.Controls.Add(this.txtFormat);
            this.grpColorRamp.Controls.Add(this.label3);
            this.grpColorRamp.Controls.Add(this.label5);
            this.grpColorRamp.Controls.Add(this.txtMinVal);
            this.grpColorRamp.Controls.Add(this.label4);
            this.grpColorRamp.Controls.Add(this.txtMaxVal);
            this.grpColorRamp.Controls.Add(this.lblUnder);
            this.grpColorRamp.Controls.Add(this.cbxUnder);
            this.grpColorRamp.Controls.Add(this.lblOver);
            this.grpColorRamp.Controls.Add(this.cbxOver);
            this.grpColorRamp.Controls.Add(this.lblDisplayUnits);
            this.grpColorRamp.Controls.Add(this.cbxDisplayUnits);
            this.grpColorRamp.Location = new System.Drawing.Point(14, 186);
            this.grpColorRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Name = "grpColorRamp";
            this.grpColorRamp.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpColorRamp.Size = new System.Drawing.Size(394, 299);
            this.grpColorRamp.TabIndex = 2;
            this.grpColorRamp.TabStop = false;
            this.grpColorRamp.Text = "Color Ramp Settings";
            // 
            // chkAutoScaleView
            // 
            this.chkAutoScaleView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAutoScaleView.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoScaleView.Location = new System.Drawing.Point(222, 52);
            this.chkAutoScaleView.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAutoScaleView.Name = "chkAutoScaleView";
            this.chkAutoScaleView.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkAutoScaleView.Size = new System.Drawing.Size(163, 20);
            this.chkAutoScaleView.TabIndex = 13;
            this.chkAutoScaleView.Text = "Auto-Scale with View:";
            this.chkAutoScaleView.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoScaleView.UseVisualStyleBackColor = true;
            // 
            // bntFormatOpt
            // 
            this.bntFormatOpt.Location = new System.Drawing.Point(352, 137);
            this.bntFormatOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.bntFormatOpt.Name = "bntFormatOpt";
            this.bntFormatOpt.Size = new System.Drawing.Size(35, 25);
            this.bntFormatOpt.TabIndex = 4;
            this.bntFormatOpt.Text = "...";
            this.toolTip1.SetToolTip(this.bntFormatOpt, "Number format options");
            this.bntFormatOpt.UseVisualStyleBackColor = true;
            this.bntFormatOpt.Click += new System.EventHandler(this.txtPrecision_DoubleClick);
            // 
            // lblUnder
            // 
            this.lblUnder.Location = new System.Drawing.Point(16, 108);
            this.lblUnder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUnder.Name = "lblUnder";
            this.lblUnder.Size = new System.Drawing.Size(100, 23);
            this.lblUnder.TabIndex = 18;
            this.lblUnder.Text = "Under Range:";
            this.lblUnder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxUnder
            // 
            this.cbxUnder.AnchorSize = new System.Drawing.Size(81, 24);
            this.cbxUnder.BackColor = System.Drawing.Color.White;
            this.cbxUnder.Color = System.Drawing.Color.White;
            this.cbxUnder.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxUnder.Location = new System.Drawing.Point(120, 108);
            this.cbxUnder.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxUnder.Name = "cbxUnder";
            this.cbxUnder.Size = new System.Drawing.Size(81, 24);
            this.cbxUnder.TabIndex = 19;
            this.toolTip1.SetToolTip(this.cbxUnder, "Color for values below the specified Minimum");
            // 
            // lblOver
            // 
            this.lblOver.Location = new System.Drawing.Point(206, 108);
            this.lblOver.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOver.Name = "lblOver";
            this.lblOver.Size = new System.Drawing.Size(94, 23);
            this.lblOver.TabIndex = 20;
            this.lblOver.Text = "Over Range:";
            this.lblOver.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxOver
            // 
            this.cbxOver.AnchorSize = new System.Drawing.Size(82, 24);
            this.cbxOver.BackColor = System.Drawing.Color.White;
            this.cbxOver.Color = System.Drawing.Color.White;
            this.cbxOver.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.cbxOver.Location = new System.Drawing.Point(303, 108);
            this.cbxOver.Margin = new System.Windows.Forms.Padding(2, 2, 2, 5);
            this.cbxOver.Name = "cbxOver";
            this.cbxOver.Size = new System.Drawing.Size(82, 24);
            this.cbxOver.TabIndex = 21;
            this.toolTip1.SetToolTip(this.cbxOver, "Color for values above the specified Maximum");
            // 
            // grpBedOpts
            // 
            this.grpBedOpts.Controls.Add(this.lblThicknessFactor);
            this.grpBedOpts.Controls.Add(this.lblViewLayer);
            this.grpBedOpts.Controls.Add(this.txtThickess_Factor);
            this.grpBedOpts.Controls.Add(this.nudSedLayer);
            this.grpBedOpts.Location = new System.Drawing.Point(14, 552);
            this.grpBedOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBedOpts.Name = "grpBedOpts";
            this.grpBedOpts.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBedOpts.Size = new System.Drawing.Size(394, 52);
            this.grpBedOpts.TabIndex = 3;
            this.grpBedOpts.TabStop = false;
            this.grpBedOpts.Text = "View Options";
            // 
            // grpContour
            // 
            this.grpContour.Controls.Add(this.btnContourExport);
            this.grpContour.Controls.Add(this.btnContourSettings);
            this.grpContour.Controls.Add(this.chkShowContour);
            this.grpContour.Location = new System.Drawing.Point(14, 491);
            this.grpContour.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpContour.Name = "grpContour";
            this.grpContour.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpContour.Size = new System.Drawing.Size(394, 54);
            this.grpContour.TabIndex = 6;
            this.grpContour.TabStop = false;
            this.grpContour.Text = "Contour Options";
            // 
            // btnContourExport
            // 
            this.btnContourExport.Location = new System.Drawing.Point(286, 17);
            this.btnContourExport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnContourExport.Name = "btnContourExport";
            this.btnContourExport.Size = new System.Drawing.Size(88, 27);
            this.btnContourExport.TabIndex = 4;
            this.btnContourExport.Text = "Export";
            this.btnContourExport.UseVisualStyleBackColor = true;
            this.btnContourExport.Click += new System.EventHandler(this.btnExportContour_Click);
            // 
            // btnContourSettings
            // 
            this.btnContourSettings.Location = new System.Drawing.Point(183, 17);
            this.btnContourSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnContourSettings.Name = "btnContourSettings";
            this.btnContourSettings.Size = new System.Drawing.Size(88, 27);
            this.btnContourSettings.TabIndex = 1;
            this.btnContourSettings.Text = "Settings";
            this.btnContourSettings.UseVisualStyleBackColor = true;
            this.btnContourSettings.Click += new System.EventHandler(this.btnContourSettings_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 680);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(425, 48);
            this.panel1.TabIndex = 7;
            // 
            // grpMacSymb
            // 
            this.grpMacSymb.Controls.Add(this.btnLeavesStyle);
            this.grpMacSymb.Controls.Add(this.btnStemStyle);
            this.grpMacSymb.Controls.Add(this.chkShowMacSymb);
            this.grpMacSymb.Location = new System.Drawing.Point(14, 611);
            this.grpMacSymb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpMacSymb.Name = "grpMacSymb";
            this.grpMacSymb.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpMacSymb.Size = new System.Drawing.Size(394, 60);
            this.grpMacSymb.TabIndex = 8;
            this.grpMacSymb.TabStop = false;
            this.grpMacSymb.Text = "Macrophyte Symbol Options";
            // 
            // btnLeavesStyle
            // 
            this.btnLeavesStyle.Location = new System.Drawing.Point(268, 22);
            this.btnLeavesStyle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLeavesStyle.Name = "btnLeavesStyle";
            this.btnLeavesStyle.Size = new System.Drawing.Size(105, 27);
            this.btnLeavesStyle.TabIndex = 1;
            this.btnLeavesStyle.Text = "Leaves Style";
            this.btnLeavesStyle.UseVisualStyleBackColor = true;
            this.btnLeavesStyle.Click += new System.EventHandler(this.btnLeavesStyle_Click);
            // 
            // btnStemStyle
            // 
            this.btnStemStyle.Location = new System.Drawing.Point(124, 22);
            this.btnStemStyle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnStemStyle.Name = "btnStemStyle";
            this.btnStemStyle.Size = new System.Drawing.Size(88, 27);
            this.btnStemStyle.TabIndex = 1;
            this.btnStemStyle.Text = "Stem Style";
            this.btnStemStyle.UseVisualStyleBackColor = true;
            this.btnStemStyle.Click += new System.EventHandler(this.btnStemStyle_Click);
            // 
            // chkShowMacSymb
            // 
            this.chkShowMacSymb.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowMacSymb.Checked = true;
            this.chkShowMacSymb.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowMacSymb.Location = new System.Drawing.Point(20, 24);
            this.chkShowMacSymb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowMacSymb.Name = "chkShowMacSymb";
            this.chkShowMacSymb.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkShowMacSymb.Size = new System.Drawing.Size(78, 20);
            this.chkShowMacSymb.TabIndex = 3;
            this.chkShowMacSymb.Text = "Visible:";
            this.chkShowMacSymb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkShowMacSymb.UseVisualStyleBackColor = true;
            this.chkShowMacSymb.CheckedChanged += new System.EventHandler(this.chkShowMacSymb_CheckedChanged);
            // 
            // frm2DVViewPropeties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 728);
            this.Controls.Add(this.grpMacSymb);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grpContour);
            this.Controls.Add(this.grpColorRamp);
            this.Controls.Add(this.grpBedOpts);
            this.Controls.Add(this.grpGeneralInformation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm2DVViewPropeties";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "2DV View Properties";
            this.Load += new System.EventHandler(this.frm_SurfaceProperties_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudSedLayer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDec)).EndInit();
            this.grpVectorColorAndLineSetting.ResumeLayout(false);
            this.grpVectorColorAndLineSetting.PerformLayout();
            this.grpGeneralInformation.ResumeLayout(false);
            this.grpGeneralInformation.PerformLayout();
            this.grpColorRamp.ResumeLayout(false);
            this.grpColorRamp.PerformLayout();
            this.grpBedOpts.ResumeLayout(false);
            this.grpBedOpts.PerformLayout();
            this.grpContour.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.grpMacSymb.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.CheckBox chkInterpolate;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkShowLegend;        
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkReverse;
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private System.Windows.Forms.CheckBox chkShowContour;
        private System.Windows.Forms.CheckBox chkShowgrid;        
        private System.Windows.Forms.Label lblThicknessFactor;
        private System.Windows.Forms.TextBox txtThickess_Factor;
        private System.Windows.Forms.NumericUpDown nudSedLayer;
        private System.Windows.Forms.Label lblViewLayer;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.NumericUpDown nudDec;
        private System.Windows.Forms.ComboBox cbxDisplayUnits;
        private System.Windows.Forms.Label lblDisplayUnits;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox grpVectorColorAndLineSetting;
        private System.Windows.Forms.RadioButton rdbOneColor;
        private System.Windows.Forms.RadioButton rdbColorRamp;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grpGeneralInformation;
        private System.Windows.Forms.GroupBox grpColorRamp;
        private System.Windows.Forms.GroupBox grpBedOpts;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorBox;
        private EVRALIX.Common.Graphics.Controls.LineSettings gridlineSettings;
        private System.Windows.Forms.Button bntFormatOpt;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox grpContour;
        private System.Windows.Forms.Button btnContourSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkAutoScaleView;
        private System.Windows.Forms.GroupBox grpMacSymb;
        private System.Windows.Forms.CheckBox chkShowMacSymb;
        private System.Windows.Forms.Button btnLeavesStyle;
        private System.Windows.Forms.Button btnStemStyle;
        private System.Windows.Forms.Button btnContourExport;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxUnder;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxOver;
        private System.Windows.Forms.Label lblUnder;
        private System.Windows.Forms.Label lblOver;
    }
}
