using System.ComponentModel;
using System.Resources;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System;

namespace EVRALIX.EE
{
    partial class frmViewOpt:frmBase 
    {
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewOpt));
            this.lblModels = new System.Windows.Forms.Label();
            this.cbxGroups = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxParameters = new EVRALIX.WQCombo();
            this.lblParameter = new System.Windows.Forms.Label();
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.btnLast = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnFirst = new System.Windows.Forms.Button();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.chkFixedTime = new System.Windows.Forms.CheckBox();
            this.scrollbarTime = new System.Windows.Forms.HScrollBar();
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.txtFixedDepth = new System.Windows.Forms.TextBox();
            this.cbxLayerOpt = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chkFixedLayer = new System.Windows.Forms.CheckBox();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.lblLayer = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.grpWeighting = new System.Windows.Forms.GroupBox();
            this.cbxWeightingTime = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbxWeightingStation = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpWaterByDepth = new System.Windows.Forms.GroupBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.grpCellIndices = new System.Windows.Forms.GroupBox();
            this.numSkipJ = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numSkipI = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chkShowS = new System.Windows.Forms.CheckBox();
            this.chkShowE = new System.Windows.Forms.CheckBox();
            this.rdCell_L = new System.Windows.Forms.RadioButton();
            this.rdCell_IJ = new System.Windows.Forms.RadioButton();
            this.rdCell_None = new System.Windows.Forms.RadioButton();
            this.grpBCOptions = new System.Windows.Forms.GroupBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.grpWaterLevel = new System.Windows.Forms.GroupBox();
            this.lblWaterLevel = new System.Windows.Forms.Label();
            this.grpClass = new System.Windows.Forms.GroupBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.cbxToxOpt = new System.Windows.Forms.ComboBox();
            this.lblToxOpt = new System.Windows.Forms.Label();
            this.lblSed_Class = new System.Windows.Forms.Label();
            this.chkTotalClasses = new System.Windows.Forms.CheckBox();
            this.groupDiagenesis = new System.Windows.Forms.GroupBox();
            this.cbxDiagenesis = new System.Windows.Forms.ComboBox();
            this.lblDiagenesis = new System.Windows.Forms.Label();
            this.grpFluxTime = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtFluxTime = new System.Windows.Forms.TextBox();
            this.grpIceOption = new System.Windows.Forms.GroupBox();
            this.chkIncludeIce = new System.Windows.Forms.CheckBox();
            this.grpLPTTime = new System.Windows.Forms.GroupBox();
            this.rdbTimeCurrentPos = new System.Windows.Forms.RadioButton();
            this.rdbTimeRecent = new System.Windows.Forms.RadioButton();
            this.rdbTimeTrack = new System.Windows.Forms.RadioButton();
            this.rdbTimeEntireTracktoCurrent = new System.Windows.Forms.RadioButton();
            this.chkTimeCurrentPos = new System.Windows.Forms.CheckBox();
            this.txtTimeLength = new System.Windows.Forms.TextBox();
            this.lblTimeLength = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.grpGroup = new System.Windows.Forms.GroupBox();
            this.cbxCompareOptions = new System.Windows.Forms.ComboBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chkSameGrid = new System.Windows.Forms.CheckBox();
            this.txtModel = new System.Windows.Forms.TextBox();
            this.chkCompareModel = new System.Windows.Forms.CheckBox();
            this.cbxCompareModel = new System.Windows.Forms.ComboBox();
            this.grpDO = new System.Windows.Forms.GroupBox();
            this.rdAnoxicVolume = new System.Windows.Forms.RadioButton();
            this.rdStaturation = new System.Windows.Forms.RadioButton();
            this.rdConcentration = new System.Windows.Forms.RadioButton();
            this.txtDOCutoff = new System.Windows.Forms.TextBox();
            this.lblDOCutoff = new System.Windows.Forms.Label();
            this.grpIrrad = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtIrradianceDepth = new System.Windows.Forms.TextBox();
            this.grpBioOptions = new System.Windows.Forms.GroupBox();
            this.cbxAlgClass = new System.Windows.Forms.ComboBox();
            this.cbxWQUnitOpt = new System.Windows.Forms.ComboBox();
            this.lblWQUnitOpt = new System.Windows.Forms.Label();
            this.chkTolPhyto = new System.Windows.Forms.CheckBox();
            this.chkTolAttached = new System.Windows.Forms.CheckBox();
            this.lblAlgClass = new System.Windows.Forms.Label();
            this.grpPropWashShipCount = new System.Windows.Forms.GroupBox();
            this.txtCriteria3 = new System.Windows.Forms.TextBox();
            this.cbxCriteria3 = new System.Windows.Forms.ComboBox();
            this.cbxOperator3 = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtCriteria2 = new System.Windows.Forms.TextBox();
            this.cbxCriteria2 = new System.Windows.Forms.ComboBox();
            this.cbxOperator2 = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtCriteria1 = new System.Windows.Forms.TextBox();
            this.cbxCriteria1 = new System.Windows.Forms.ComboBox();
            this.cbxOperator1 = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.grpTime.SuspendLayout();
            this.grpLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.grpWeighting.SuspendLayout();
            this.grpWaterByDepth.SuspendLayout();
            this.grpCellIndices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipJ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipI)).BeginInit();
            this.grpBCOptions.SuspendLayout();
            this.grpWaterLevel.SuspendLayout();
            this.grpClass.SuspendLayout();
            this.groupDiagenesis.SuspendLayout();
            this.grpFluxTime.SuspendLayout();
            this.grpIceOption.SuspendLayout();
            this.grpLPTTime.SuspendLayout();
            this.grpGroup.SuspendLayout();
            this.grpDO.SuspendLayout();
            this.grpIrrad.SuspendLayout();
            this.grpBioOptions.SuspendLayout();
            this.grpPropWashShipCount.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblModels
            // 
            this.lblModels.Location = new System.Drawing.Point(18, 37);
            this.lblModels.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblModels.Name = "lblModels";
            this.lblModels.Size = new System.Drawing.Size(106, 23);
            this.lblModels.TabIndex = 3;
            this.lblModels.Text = "Base Model:";
            this.lblModels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxGroups
            // 
            this.cbxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new System.Drawing.Point(134, 130);
            this.cbxGroups.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(355, 23);
            this.cbxGroups.TabIndex = 5;
            this.cbxGroups.SelectedIndexChanged += new System.EventHandler(this.cbxGroups_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 130);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Primary Group:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxParameters
            // 
            this.cbxParameters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxParameters.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxParameters.FormattingEnabled = true;
            this.cbxParameters.Location = new System.Drawing.Point(134, 162);
            this.cbxParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxParameters.Name = "cbxParameters";
            this.cbxParameters.Size = new System.Drawing.Size(355, 23);
            this.cbxParameters.TabIndex = 7;
            this.cbxParameters.SelectedIndexChanged += new System.EventHandler(this.cbxParameters_SelectedIndexChanged);
            // 
            // lblParameter
            // 
            this.lblParameter.Location = new System.Drawing.Point(27, 162);
            this.lblParameter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblParameter.Name = "lblParameter";
            this.lblParameter.Size = new System.Drawing.Size(97, 23);
            this.lblParameter.TabIndex = 6;
            this.lblParameter.Text = "Parameter:";
            this.lblParameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpTime
            // 
            this.grpTime.Controls.Add(this.btnLast);
            this.grpTime.Controls.Add(this.btnFirst);
            this.grpTime.Controls.Add(this.txtTime);
            this.grpTime.Controls.Add(this.chkFixedTime);
            this.grpTime.Controls.Add(this.scrollbarTime);
            this.grpTime.Location = new System.Drawing.Point(14, 205);
            this.grpTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpTime.Name = "grpTime";
            this.grpTime.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpTime.Size = new System.Drawing.Size(500, 57);
            this.grpTime.TabIndex = 4;
            this.grpTime.TabStop = false;
            this.grpTime.Text = "Time Setting";
            // 
            // btnLast
            // 
            this.btnLast.ImageIndex = 5;
            this.btnLast.ImageList = this.imageList1;
            this.btnLast.Location = new System.Drawing.Point(364, 24);
            this.btnLast.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(20, 20);
            this.btnLast.TabIndex = 28;
            this.btnLast.UseVisualStyleBackColor = true;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "btn_play.png");
            this.imageList1.Images.SetKeyName(1, "btn_pause.png");
            this.imageList1.Images.SetKeyName(2, "btn_record.png");
            this.imageList1.Images.SetKeyName(3, "btn_stop.png");
            this.imageList1.Images.SetKeyName(4, "btn_first.png");
            this.imageList1.Images.SetKeyName(5, "btn_last.png");
            // 
            // btnFirst
            // 
            this.btnFirst.ImageIndex = 4;
            this.btnFirst.ImageList = this.imageList1;
            this.btnFirst.Location = new System.Drawing.Point(134, 25);
            this.btnFirst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(20, 20);
            this.btnFirst.TabIndex = 2;
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(7, 23);
            this.txtTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(119, 23);
            this.txtTime.TabIndex = 1;
            this.txtTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTime_KeyDown);
            // 
            // chkFixedTime
            // 
            this.chkFixedTime.AutoSize = true;
            this.chkFixedTime.Location = new System.Drawing.Point(392, 25);
            this.chkFixedTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkFixedTime.Name = "chkFixedTime";
            this.chkFixedTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkFixedTime.Size = new System.Drawing.Size(54, 19);
            this.chkFixedTime.TabIndex = 30;
            this.chkFixedTime.Text = "Fixed";
            this.chkFixedTime.UseVisualStyleBackColor = true;
            this.chkFixedTime.CheckedChanged += new System.EventHandler(this.chkFixedTime_CheckedChanged);
            // 
            // scrollbarTime
            // 
            this.scrollbarTime.Location = new System.Drawing.Point(134, 25);
            this.scrollbarTime.Name = "scrollbarTime";
            this.scrollbarTime.Size = new System.Drawing.Size(226, 17);
            this.scrollbarTime.TabIndex = 7;
            this.scrollbarTime.ValueChanged += new System.EventHandler(this.scrollbarTime_ValueChanged);
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.txtFixedDepth);
            this.grpLayer.Controls.Add(this.cbxLayerOpt);
            this.grpLayer.Controls.Add(this.label10);
            this.grpLayer.Controls.Add(this.chkFixedLayer);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.lblLayer);
            this.grpLayer.Location = new System.Drawing.Point(14, 271);
            this.grpLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Size = new System.Drawing.Size(500, 78);
            this.grpLayer.TabIndex = 8;
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer Settings";
            // 
            // txtFixedDepth
            // 
            this.txtFixedDepth.Location = new System.Drawing.Point(134, 45);
            this.txtFixedDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFixedDepth.Name = "txtFixedDepth";
            this.txtFixedDepth.Size = new System.Drawing.Size(75, 23);
            this.txtFixedDepth.TabIndex = 4;
            this.txtFixedDepth.Text = "1";
            // 
            // cbxLayerOpt
            // 
            this.cbxLayerOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLayerOpt.FormattingEnabled = true;
            this.cbxLayerOpt.Items.AddRange(new object[] {
            "By Layer",
            "Depth Avg.",
            "Fixed Depth",
            "Fixed Elevation"});
            this.cbxLayerOpt.Location = new System.Drawing.Point(134, 19);
            this.cbxLayerOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxLayerOpt.Name = "cbxLayerOpt";
            this.cbxLayerOpt.Size = new System.Drawing.Size(245, 23);
            this.cbxLayerOpt.TabIndex = 1;
            this.cbxLayerOpt.SelectedIndexChanged += new System.EventHandler(this.cbxLayerOpt_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(12, 19);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(108, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Options:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkFixedLayer
            // 
            this.chkFixedLayer.AutoSize = true;
            this.chkFixedLayer.Location = new System.Drawing.Point(392, 21);
            this.chkFixedLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkFixedLayer.Name = "chkFixedLayer";
            this.chkFixedLayer.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkFixedLayer.Size = new System.Drawing.Size(54, 19);
            this.chkFixedLayer.TabIndex = 2;
            this.chkFixedLayer.Text = "Fixed";
            this.chkFixedLayer.UseVisualStyleBackColor = true;
            this.chkFixedLayer.Visible = false;
            // 
            // nudLayer
            // 
            this.nudLayer.Location = new System.Drawing.Point(134, 47);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLayer.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudLayer.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(55, 23);
            this.nudLayer.TabIndex = 8;
            this.nudLayer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLayer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblLayer
            // 
            this.lblLayer.Location = new System.Drawing.Point(6, 45);
            this.lblLayer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLayer.Name = "lblLayer";
            this.lblLayer.Size = new System.Drawing.Size(118, 23);
            this.lblLayer.TabIndex = 3;
            this.lblLayer.Text = "Layer:";
            this.lblLayer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = DialogResult.OK;
            this.btnApply.Location = new System.Drawing.Point(145, 357);
            this.btnApply.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(114, 27);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // grpWeighting
            // 
            this.grpWeighting.Controls.Add(this.cbxWeightingTime);
            this.grpWeighting.Controls.Add(this.label12);
            this.grpWeighting.Controls.Add(this.cbxWeightingStation);
            this.grpWeighting.Controls.Add(this.label5);
            this.grpWeighting.Location = new System.Drawing.Point(533, 14);
            this.grpWeighting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWeighting.Name = "grpWeighting";
            this.grpWeighting.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWeighting.Size = new System.Drawing.Size(500, 85);
            this.grpWeighting.TabIndex = 2;
            this.grpWeighting.TabStop = false;
            this.grpWeighting.Text = "Weighting Options";
            // 
            // cbxWeightingTime
            // 
            this.cbxWeightingTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWeightingTime.FormattingEnabled = true;
            this.cbxWeightingTime.Items.AddRange(new object[] {
            "By Layer",
            "Depth Avg",
            "Fixed Depth",
            "Fixed Elevation"});
            this.cbxWeightingTime.Location = new System.Drawing.Point(134, 50);
            this.cbxWeightingTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWeightingTime.Name = "cbxWeightingTime";
            this.cbxWeightingTime.Size = new System.Drawing.Size(195, 23);
            this.cbxWeightingTime.TabIndex = 16;
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label12.Location = new System.Drawing.Point(16, 50);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(114, 23);
            this.label12.TabIndex = 15;
            this.label12.Text = "Time:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxWeightingStation
            // 
            this.cbxWeightingStation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWeightingStation.FormattingEnabled = true;
            this.cbxWeightingStation.Items.AddRange(new object[] {
            "By Layer",
            "Depth Avg",
            "Fixed Depth",
            "Fixed Elevation"});
            this.cbxWeightingStation.Location = new System.Drawing.Point(134, 20);
            this.cbxWeightingStation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWeightingStation.Name = "cbxWeightingStation";
            this.cbxWeightingStation.Size = new System.Drawing.Size(195, 23);
            this.cbxWeightingStation.TabIndex = 14;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label5.Location = new System.Drawing.Point(12, 20);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(118, 23);
            this.label5.TabIndex = 13;
            this.label5.Text = "Station:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(280, 357);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(114, 27);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpWaterByDepth
            // 
            this.grpWaterByDepth.Controls.Add(this.textBox4);
            this.grpWaterByDepth.Controls.Add(this.label11);
            this.grpWaterByDepth.Controls.Add(this.checkBox5);
            this.grpWaterByDepth.Location = new System.Drawing.Point(1035, 132);
            this.grpWaterByDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWaterByDepth.Name = "grpWaterByDepth";
            this.grpWaterByDepth.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWaterByDepth.Size = new System.Drawing.Size(500, 51);
            this.grpWaterByDepth.TabIndex = 7;
            this.grpWaterByDepth.TabStop = false;
            this.grpWaterByDepth.Text = "Horizontal Slice";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(260, 20);
            this.textBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(75, 23);
            this.textBox4.TabIndex = 2;
            this.textBox4.Text = "1";
            // 
            // label11
            // 
            this.label11.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label11.Location = new System.Drawing.Point(197, 20);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(61, 23);
            this.label11.TabIndex = 1;
            this.label11.Text = "Depth:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBox5
            // 
            this.checkBox5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(115, 22);
            this.checkBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox5.Size = new System.Drawing.Size(74, 19);
            this.checkBox5.TabIndex = 0;
            this.checkBox5.Text = "Elevation";
            this.checkBox5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBox5.UseVisualStyleBackColor = true;
            // 
            // grpCellIndices
            // 
            this.grpCellIndices.Controls.Add(this.numSkipJ);
            this.grpCellIndices.Controls.Add(this.label4);
            this.grpCellIndices.Controls.Add(this.numSkipI);
            this.grpCellIndices.Controls.Add(this.label1);
            this.grpCellIndices.Controls.Add(this.chkShowS);
            this.grpCellIndices.Controls.Add(this.chkShowE);
            this.grpCellIndices.Controls.Add(this.rdCell_L);
            this.grpCellIndices.Controls.Add(this.rdCell_IJ);
            this.grpCellIndices.Controls.Add(this.rdCell_None);
            this.grpCellIndices.Location = new System.Drawing.Point(1038, 400);
            this.grpCellIndices.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCellIndices.Name = "grpCellIndices";
            this.grpCellIndices.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCellIndices.Size = new System.Drawing.Size(500, 105);
            this.grpCellIndices.TabIndex = 5;
            this.grpCellIndices.TabStop = false;
            this.grpCellIndices.Text = "Cell Indices Options";
            // 
            // numSkipJ
            // 
            this.numSkipJ.Location = new System.Drawing.Point(331, 74);
            this.numSkipJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numSkipJ.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numSkipJ.Name = "numSkipJ";
            this.numSkipJ.Size = new System.Drawing.Size(55, 23);
            this.numSkipJ.TabIndex = 9;
            this.numSkipJ.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label4.Location = new System.Drawing.Point(260, 74);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "J Skip:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSkipI
            // 
            this.numSkipI.Location = new System.Drawing.Point(175, 74);
            this.numSkipI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numSkipI.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numSkipI.Name = "numSkipI";
            this.numSkipI.Size = new System.Drawing.Size(55, 23);
            this.numSkipI.TabIndex = 7;
            this.numSkipI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.Location = new System.Drawing.Point(70, 74);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 23);
            this.label1.TabIndex = 6;
            this.label1.Text = "I Skip:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkShowS
            // 
            this.chkShowS.AutoSize = true;
            this.chkShowS.Location = new System.Drawing.Point(288, 47);
            this.chkShowS.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowS.Name = "chkShowS";
            this.chkShowS.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowS.Size = new System.Drawing.Size(89, 19);
            this.chkShowS.TabIndex = 5;
            this.chkShowS.Text = "Show South";
            this.chkShowS.UseVisualStyleBackColor = true;
            // 
            // chkShowE
            // 
            this.chkShowE.AutoSize = true;
            this.chkShowE.Location = new System.Drawing.Point(134, 47);
            this.chkShowE.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowE.Name = "chkShowE";
            this.chkShowE.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowE.Size = new System.Drawing.Size(79, 19);
            this.chkShowE.TabIndex = 4;
            this.chkShowE.Text = "Show East";
            this.chkShowE.UseVisualStyleBackColor = true;
            // 
            // rdCell_L
            // 
            this.rdCell_L.AutoSize = true;
            this.rdCell_L.Checked = true;
            this.rdCell_L.Location = new System.Drawing.Point(288, 20);
            this.rdCell_L.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdCell_L.Name = "rdCell_L";
            this.rdCell_L.Size = new System.Drawing.Size(71, 19);
            this.rdCell_L.TabIndex = 3;
            this.rdCell_L.TabStop = true;
            this.rdCell_L.Text = "Show L\'s";
            this.rdCell_L.UseVisualStyleBackColor = true;
            // 
            // rdCell_IJ
            // 
            this.rdCell_IJ.AutoSize = true;
            this.rdCell_IJ.Location = new System.Drawing.Point(134, 20);
            this.rdCell_IJ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdCell_IJ.Name = "rdCell_IJ";
            this.rdCell_IJ.Size = new System.Drawing.Size(88, 19);
            this.rdCell_IJ.TabIndex = 1;
            this.rdCell_IJ.Text = "Show I && J\'s";
            this.rdCell_IJ.UseVisualStyleBackColor = true;
            // 
            // rdCell_None
            // 
            this.rdCell_None.AutoSize = true;
            this.rdCell_None.Location = new System.Drawing.Point(33, 20);
            this.rdCell_None.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdCell_None.Name = "rdCell_None";
            this.rdCell_None.Size = new System.Drawing.Size(77, 19);
            this.rdCell_None.TabIndex = 0;
            this.rdCell_None.Text = "No Labels";
            this.rdCell_None.UseVisualStyleBackColor = true;
            // 
            // grpBCOptions
            // 
            this.grpBCOptions.Controls.Add(this.textBox2);
            this.grpBCOptions.Controls.Add(this.textBox1);
            this.grpBCOptions.Controls.Add(this.label9);
            this.grpBCOptions.Controls.Add(this.label8);
            this.grpBCOptions.Controls.Add(this.checkBox7);
            this.grpBCOptions.Location = new System.Drawing.Point(1035, 74);
            this.grpBCOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBCOptions.Name = "grpBCOptions";
            this.grpBCOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBCOptions.Size = new System.Drawing.Size(500, 51);
            this.grpBCOptions.TabIndex = 6;
            this.grpBCOptions.TabStop = false;
            this.grpBCOptions.Text = "BC\'s Options";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(260, 19);
            this.textBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(75, 23);
            this.textBox2.TabIndex = 3;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(114, 19);
            this.textBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(75, 23);
            this.textBox1.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label9.Location = new System.Drawing.Point(191, 19);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(67, 23);
            this.label9.TabIndex = 2;
            this.label9.Text = "Maximum:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label8.Location = new System.Drawing.Point(29, 19);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "Minimum:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBox7
            // 
            this.checkBox7.AutoSize = true;
            this.checkBox7.Location = new System.Drawing.Point(346, 21);
            this.checkBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.checkBox7.Size = new System.Drawing.Size(83, 19);
            this.checkBox7.TabIndex = 4;
            this.checkBox7.Text = "Label  BC\'s";
            this.checkBox7.UseVisualStyleBackColor = true;
            // 
            // grpWaterLevel
            // 
            this.grpWaterLevel.Controls.Add(this.lblWaterLevel);
            this.grpWaterLevel.Location = new System.Drawing.Point(1035, 14);
            this.grpWaterLevel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWaterLevel.Name = "grpWaterLevel";
            this.grpWaterLevel.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWaterLevel.Size = new System.Drawing.Size(500, 53);
            this.grpWaterLevel.TabIndex = 3;
            this.grpWaterLevel.TabStop = false;
            this.grpWaterLevel.Text = "Water Level";
            // 
            // lblWaterLevel
            // 
            this.lblWaterLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWaterLevel.AutoSize = true;
            this.lblWaterLevel.Location = new System.Drawing.Point(19, 21);
            this.lblWaterLevel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWaterLevel.Name = "lblWaterLevel";
            this.lblWaterLevel.Size = new System.Drawing.Size(78, 15);
            this.lblWaterLevel.TabIndex = 3;
            this.lblWaterLevel.Text = "lblWaterLevel";
            // 
            // grpClass
            // 
            this.grpClass.Controls.Add(this.cbxClass);
            this.grpClass.Controls.Add(this.cbxToxOpt);
            this.grpClass.Controls.Add(this.lblToxOpt);
            this.grpClass.Controls.Add(this.lblSed_Class);
            this.grpClass.Controls.Add(this.chkTotalClasses);
            this.grpClass.Location = new System.Drawing.Point(1038, 187);
            this.grpClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Name = "grpClass";
            this.grpClass.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Size = new System.Drawing.Size(500, 78);
            this.grpClass.TabIndex = 13;
            this.grpClass.TabStop = false;
            this.grpClass.Text = "Class Settings";
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.Enabled = false;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(134, 18);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(198, 23);
            this.cbxClass.TabIndex = 1;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // cbxToxOpt
            // 
            this.cbxToxOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxToxOpt.FormattingEnabled = true;
            this.cbxToxOpt.Items.AddRange(new object[] {
            "Total",
            "Dissolved",
            "DOC Complexed",
            "POC/SED Bound",
            "DOC",
            "POC",
            "FOC (Fraction of Organic Carbon)",
            "Dissolved + DOC Complexed"});
            this.cbxToxOpt.Location = new System.Drawing.Point(134, 47);
            this.cbxToxOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxToxOpt.Name = "cbxToxOpt";
            this.cbxToxOpt.Size = new System.Drawing.Size(198, 23);
            this.cbxToxOpt.TabIndex = 4;
            // 
            // lblToxOpt
            // 
            this.lblToxOpt.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblToxOpt.Location = new System.Drawing.Point(8, 47);
            this.lblToxOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblToxOpt.Name = "lblToxOpt";
            this.lblToxOpt.Size = new System.Drawing.Size(112, 23);
            this.lblToxOpt.TabIndex = 3;
            this.lblToxOpt.Text = "Options:";
            this.lblToxOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSed_Class
            // 
            this.lblSed_Class.Location = new System.Drawing.Point(3, 18);
            this.lblSed_Class.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSed_Class.Name = "lblSed_Class";
            this.lblSed_Class.Size = new System.Drawing.Size(117, 23);
            this.lblSed_Class.TabIndex = 0;
            this.lblSed_Class.Text = "Class:";
            this.lblSed_Class.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTotalClasses
            // 
            this.chkTotalClasses.AutoSize = true;
            this.chkTotalClasses.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTotalClasses.Location = new System.Drawing.Point(343, 20);
            this.chkTotalClasses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTotalClasses.Name = "chkTotalClasses";
            this.chkTotalClasses.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTotalClasses.Size = new System.Drawing.Size(51, 19);
            this.chkTotalClasses.TabIndex = 2;
            this.chkTotalClasses.Text = "Total";
            this.chkTotalClasses.UseVisualStyleBackColor = true;
            this.chkTotalClasses.CheckedChanged += new System.EventHandler(this.chkTotalClasses_CheckedChanged);
            // 
            // groupDiagenesis
            // 
            this.groupDiagenesis.Controls.Add(this.cbxDiagenesis);
            this.groupDiagenesis.Controls.Add(this.lblDiagenesis);
            this.groupDiagenesis.Location = new System.Drawing.Point(1038, 265);
            this.groupDiagenesis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupDiagenesis.Name = "groupDiagenesis";
            this.groupDiagenesis.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupDiagenesis.Size = new System.Drawing.Size(500, 65);
            this.groupDiagenesis.TabIndex = 15;
            this.groupDiagenesis.TabStop = false;
            this.groupDiagenesis.Text = "Sediment Diagenesis";
            // 
            // cbxDiagenesis
            // 
            this.cbxDiagenesis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDiagenesis.FormattingEnabled = true;
            this.cbxDiagenesis.Items.AddRange(new object[] {
            "Total",
            "G-Class 1",
            "G-Class 2",
            "G-Class 3"});
            this.cbxDiagenesis.Location = new System.Drawing.Point(134, 25);
            this.cbxDiagenesis.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDiagenesis.Name = "cbxDiagenesis";
            this.cbxDiagenesis.Size = new System.Drawing.Size(198, 23);
            this.cbxDiagenesis.TabIndex = 2;
            // 
            // lblDiagenesis
            // 
            this.lblDiagenesis.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDiagenesis.Location = new System.Drawing.Point(8, 25);
            this.lblDiagenesis.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDiagenesis.Name = "lblDiagenesis";
            this.lblDiagenesis.Size = new System.Drawing.Size(112, 23);
            this.lblDiagenesis.TabIndex = 1;
            this.lblDiagenesis.Text = "Class:";
            this.lblDiagenesis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpFluxTime
            // 
            this.grpFluxTime.Controls.Add(this.label13);
            this.grpFluxTime.Controls.Add(this.txtFluxTime);
            this.grpFluxTime.Location = new System.Drawing.Point(14, 417);
            this.grpFluxTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFluxTime.Name = "grpFluxTime";
            this.grpFluxTime.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFluxTime.Size = new System.Drawing.Size(500, 57);
            this.grpFluxTime.TabIndex = 11;
            this.grpFluxTime.TabStop = false;
            this.grpFluxTime.Text = "Flux Time";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(10, 19);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(114, 23);
            this.label13.TabIndex = 16;
            this.label13.Text = "Time (days):";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFluxTime
            // 
            this.txtFluxTime.Location = new System.Drawing.Point(134, 19);
            this.txtFluxTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFluxTime.Name = "txtFluxTime";
            this.txtFluxTime.Size = new System.Drawing.Size(142, 23);
            this.txtFluxTime.TabIndex = 17;
            this.txtFluxTime.Text = "0";
            // 
            // grpIceOption
            // 
            this.grpIceOption.Controls.Add(this.chkIncludeIce);
            this.grpIceOption.Location = new System.Drawing.Point(533, 461);
            this.grpIceOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Name = "grpIceOption";
            this.grpIceOption.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIceOption.Size = new System.Drawing.Size(500, 44);
            this.grpIceOption.TabIndex = 18;
            this.grpIceOption.TabStop = false;
            this.grpIceOption.Text = "Ice Options";
            // 
            // chkIncludeIce
            // 
            this.chkIncludeIce.AutoSize = true;
            this.chkIncludeIce.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkIncludeIce.Location = new System.Drawing.Point(20, 19);
            this.chkIncludeIce.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkIncludeIce.Name = "chkIncludeIce";
            this.chkIncludeIce.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkIncludeIce.Size = new System.Drawing.Size(195, 19);
            this.chkIncludeIce.TabIndex = 11;
            this.chkIncludeIce.Text = "Include Equivalent Ice Thickness";
            this.chkIncludeIce.UseVisualStyleBackColor = true;
            // 
            // grpLPTTime
            // 
            this.grpLPTTime.Controls.Add(this.rdbTimeCurrentPos);
            this.grpLPTTime.Controls.Add(this.rdbTimeRecent);
            this.grpLPTTime.Controls.Add(this.rdbTimeTrack);
            this.grpLPTTime.Controls.Add(this.rdbTimeEntireTracktoCurrent);
            this.grpLPTTime.Controls.Add(this.chkTimeCurrentPos);
            this.grpLPTTime.Controls.Add(this.txtTimeLength);
            this.grpLPTTime.Controls.Add(this.lblTimeLength);
            this.grpLPTTime.Location = new System.Drawing.Point(533, 308);
            this.grpLPTTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTTime.Name = "grpLPTTime";
            this.grpLPTTime.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTTime.Size = new System.Drawing.Size(500, 132);
            this.grpLPTTime.TabIndex = 14;
            this.grpLPTTime.TabStop = false;
            this.grpLPTTime.Tag = "2";
            this.grpLPTTime.Text = "Display Option";
            // 
            // rdbTimeCurrentPos
            // 
            this.rdbTimeCurrentPos.AutoSize = true;
            this.rdbTimeCurrentPos.Checked = true;
            this.rdbTimeCurrentPos.Location = new System.Drawing.Point(255, 22);
            this.rdbTimeCurrentPos.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeCurrentPos.Name = "rdbTimeCurrentPos";
            this.rdbTimeCurrentPos.Size = new System.Drawing.Size(195, 19);
            this.rdbTimeCurrentPos.TabIndex = 6;
            this.rdbTimeCurrentPos.TabStop = true;
            this.rdbTimeCurrentPos.Tag = "3";
            this.rdbTimeCurrentPos.Text = "Current Position of Particle Only";
            this.rdbTimeCurrentPos.UseVisualStyleBackColor = true;
            this.rdbTimeCurrentPos.Visible = false;
            // 
            // rdbTimeRecent
            // 
            this.rdbTimeRecent.AutoSize = true;
            this.rdbTimeRecent.Location = new System.Drawing.Point(20, 74);
            this.rdbTimeRecent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeRecent.Name = "rdbTimeRecent";
            this.rdbTimeRecent.Size = new System.Drawing.Size(183, 19);
            this.rdbTimeRecent.TabIndex = 4;
            this.rdbTimeRecent.Tag = "2";
            this.rdbTimeRecent.Text = "Recent Tracks To Current Time";
            this.rdbTimeRecent.UseVisualStyleBackColor = true;
            this.rdbTimeRecent.CheckedChanged += new System.EventHandler(this.rdbTimeRecent_CheckedChanged);
            // 
            // rdbTimeTrack
            // 
            this.rdbTimeTrack.AutoSize = true;
            this.rdbTimeTrack.Location = new System.Drawing.Point(20, 100);
            this.rdbTimeTrack.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeTrack.Name = "rdbTimeTrack";
            this.rdbTimeTrack.Size = new System.Drawing.Size(186, 19);
            this.rdbTimeTrack.TabIndex = 3;
            this.rdbTimeTrack.Tag = "1";
            this.rdbTimeTrack.Text = "Full Tracks of Entire Simulation";
            this.rdbTimeTrack.UseVisualStyleBackColor = true;
            // 
            // rdbTimeEntireTracktoCurrent
            // 
            this.rdbTimeEntireTracktoCurrent.AutoSize = true;
            this.rdbTimeEntireTracktoCurrent.Location = new System.Drawing.Point(20, 48);
            this.rdbTimeEntireTracktoCurrent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTimeEntireTracktoCurrent.Name = "rdbTimeEntireTracktoCurrent";
            this.rdbTimeEntireTracktoCurrent.Size = new System.Drawing.Size(165, 19);
            this.rdbTimeEntireTracktoCurrent.TabIndex = 2;
            this.rdbTimeEntireTracktoCurrent.Tag = "0";
            this.rdbTimeEntireTracktoCurrent.Text = "Full Tracks to Current Time";
            this.rdbTimeEntireTracktoCurrent.UseVisualStyleBackColor = true;
            // 
            // chkTimeCurrentPos
            // 
            this.chkTimeCurrentPos.AutoSize = true;
            this.chkTimeCurrentPos.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTimeCurrentPos.Checked = true;
            this.chkTimeCurrentPos.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTimeCurrentPos.Location = new System.Drawing.Point(20, 22);
            this.chkTimeCurrentPos.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTimeCurrentPos.Name = "chkTimeCurrentPos";
            this.chkTimeCurrentPos.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTimeCurrentPos.Size = new System.Drawing.Size(139, 19);
            this.chkTimeCurrentPos.TabIndex = 1;
            this.chkTimeCurrentPos.Text = "Particle Position Only";
            this.chkTimeCurrentPos.UseVisualStyleBackColor = true;
            this.chkTimeCurrentPos.CheckedChanged += new System.EventHandler(this.chkTimeCurrentPos_CheckedChanged);
            // 
            // txtTimeLength
            // 
            this.txtTimeLength.Enabled = false;
            this.txtTimeLength.Location = new System.Drawing.Point(396, 72);
            this.txtTimeLength.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeLength.Name = "txtTimeLength";
            this.txtTimeLength.Size = new System.Drawing.Size(61, 23);
            this.txtTimeLength.TabIndex = 5;
            this.txtTimeLength.Text = "0";
            // 
            // lblTimeLength
            // 
            this.lblTimeLength.Enabled = false;
            this.lblTimeLength.Location = new System.Drawing.Point(245, 72);
            this.lblTimeLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTimeLength.Name = "lblTimeLength";
            this.lblTimeLength.Size = new System.Drawing.Size(144, 23);
            this.lblTimeLength.TabIndex = 4;
            this.lblTimeLength.Text = "Duration (hour):";
            this.lblTimeLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // grpGroup
            // 
            this.grpGroup.Controls.Add(this.cbxCompareOptions);
            this.grpGroup.Controls.Add(this.label17);
            this.grpGroup.Controls.Add(this.label6);
            this.grpGroup.Controls.Add(this.chkSameGrid);
            this.grpGroup.Controls.Add(this.txtModel);
            this.grpGroup.Controls.Add(this.chkCompareModel);
            this.grpGroup.Controls.Add(this.cbxCompareModel);
            this.grpGroup.Controls.Add(this.lblModels);
            this.grpGroup.Controls.Add(this.label2);
            this.grpGroup.Controls.Add(this.cbxGroups);
            this.grpGroup.Controls.Add(this.lblParameter);
            this.grpGroup.Controls.Add(this.cbxParameters);
            this.grpGroup.Location = new System.Drawing.Point(14, 2);
            this.grpGroup.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGroup.Name = "grpGroup";
            this.grpGroup.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGroup.Size = new System.Drawing.Size(500, 200);
            this.grpGroup.TabIndex = 1;
            this.grpGroup.TabStop = false;
            // 
            // cbxCompareOptions
            // 
            this.cbxCompareOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCompareOptions.FormattingEnabled = true;
            this.cbxCompareOptions.Location = new System.Drawing.Point(134, 99);
            this.cbxCompareOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCompareOptions.Name = "cbxCompareOptions";
            this.cbxCompareOptions.Size = new System.Drawing.Size(355, 23);
            this.cbxCompareOptions.TabIndex = 10;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(6, 99);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(118, 23);
            this.label17.TabIndex = 1;
            this.label17.Text = "Compare Options:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 69);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(118, 23);
            this.label6.TabIndex = 9;
            this.label6.Text = "Compare Model:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSameGrid
            // 
            this.chkSameGrid.AutoSize = true;
            this.chkSameGrid.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSameGrid.Location = new System.Drawing.Point(364, 12);
            this.chkSameGrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSameGrid.Name = "chkSameGrid";
            this.chkSameGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSameGrid.Size = new System.Drawing.Size(80, 19);
            this.chkSameGrid.TabIndex = 8;
            this.chkSameGrid.Text = "Same Grid";
            this.chkSameGrid.UseVisualStyleBackColor = true;
            // 
            // txtModel
            // 
            this.txtModel.BackColor = System.Drawing.SystemColors.Menu;
            this.txtModel.Enabled = false;
            this.txtModel.Location = new System.Drawing.Point(134, 37);
            this.txtModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(355, 23);
            this.txtModel.TabIndex = 4;
            // 
            // chkCompareModel
            // 
            this.chkCompareModel.AutoSize = true;
            this.chkCompareModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkCompareModel.Location = new System.Drawing.Point(134, 12);
            this.chkCompareModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCompareModel.Name = "chkCompareModel";
            this.chkCompareModel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkCompareModel.Size = new System.Drawing.Size(115, 19);
            this.chkCompareModel.TabIndex = 1;
            this.chkCompareModel.Text = ":Compare Model";
            this.chkCompareModel.UseVisualStyleBackColor = true;
            this.chkCompareModel.CheckedChanged += new System.EventHandler(this.chkCompareModel_CheckedChanged);
            // 
            // cbxCompareModel
            // 
            this.cbxCompareModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCompareModel.FormattingEnabled = true;
            this.cbxCompareModel.Location = new System.Drawing.Point(134, 69);
            this.cbxCompareModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCompareModel.Name = "cbxCompareModel";
            this.cbxCompareModel.Size = new System.Drawing.Size(355, 23);
            this.cbxCompareModel.TabIndex = 2;
            this.cbxCompareModel.SelectedIndexChanged += new System.EventHandler(this.cbxCompareModel_SelectedIndexChanged);
            // 
            // grpDO
            // 
            this.grpDO.Controls.Add(this.rdAnoxicVolume);
            this.grpDO.Controls.Add(this.rdStaturation);
            this.grpDO.Controls.Add(this.rdConcentration);
            this.grpDO.Controls.Add(this.txtDOCutoff);
            this.grpDO.Controls.Add(this.lblDOCutoff);
            this.grpDO.Location = new System.Drawing.Point(533, 230);
            this.grpDO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpDO.Name = "grpDO";
            this.grpDO.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpDO.Size = new System.Drawing.Size(500, 78);
            this.grpDO.TabIndex = 12;
            this.grpDO.TabStop = false;
            this.grpDO.Tag = "2";
            this.grpDO.Text = "Dissolved Oxygen Derived Parameters";
            // 
            // rdAnoxicVolume
            // 
            this.rdAnoxicVolume.AutoSize = true;
            this.rdAnoxicVolume.Location = new System.Drawing.Point(64, 50);
            this.rdAnoxicVolume.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdAnoxicVolume.Name = "rdAnoxicVolume";
            this.rdAnoxicVolume.Size = new System.Drawing.Size(105, 19);
            this.rdAnoxicVolume.TabIndex = 3;
            this.rdAnoxicVolume.Tag = "2";
            this.rdAnoxicVolume.Text = "Anoxic Volume";
            this.rdAnoxicVolume.UseVisualStyleBackColor = true;
            this.rdAnoxicVolume.CheckedChanged += new System.EventHandler(this.rdAnoxicVolume_CheckedChanged);
            // 
            // rdStaturation
            // 
            this.rdStaturation.AutoSize = true;
            this.rdStaturation.Location = new System.Drawing.Point(234, 22);
            this.rdStaturation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdStaturation.Name = "rdStaturation";
            this.rdStaturation.Size = new System.Drawing.Size(92, 19);
            this.rdStaturation.TabIndex = 2;
            this.rdStaturation.Tag = "1";
            this.rdStaturation.Text = "% Saturation";
            this.rdStaturation.UseVisualStyleBackColor = true;
            this.rdStaturation.CheckedChanged += new System.EventHandler(this.rdStaturation_CheckedChanged);
            // 
            // rdConcentration
            // 
            this.rdConcentration.AutoSize = true;
            this.rdConcentration.Checked = true;
            this.rdConcentration.Location = new System.Drawing.Point(64, 22);
            this.rdConcentration.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdConcentration.Name = "rdConcentration";
            this.rdConcentration.Size = new System.Drawing.Size(101, 19);
            this.rdConcentration.TabIndex = 1;
            this.rdConcentration.TabStop = true;
            this.rdConcentration.Tag = "0";
            this.rdConcentration.Text = "Concentration";
            this.rdConcentration.UseVisualStyleBackColor = true;
            this.rdConcentration.CheckedChanged += new System.EventHandler(this.rdConcentration_CheckedChanged);
            // 
            // txtDOCutoff
            // 
            this.txtDOCutoff.Location = new System.Drawing.Point(299, 48);
            this.txtDOCutoff.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDOCutoff.Name = "txtDOCutoff";
            this.txtDOCutoff.Size = new System.Drawing.Size(46, 23);
            this.txtDOCutoff.TabIndex = 5;
            this.txtDOCutoff.Text = "2";
            this.txtDOCutoff.Visible = false;
            // 
            // lblDOCutoff
            // 
            this.lblDOCutoff.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDOCutoff.Location = new System.Drawing.Point(189, 48);
            this.lblDOCutoff.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDOCutoff.Name = "lblDOCutoff";
            this.lblDOCutoff.Size = new System.Drawing.Size(102, 23);
            this.lblDOCutoff.TabIndex = 4;
            this.lblDOCutoff.Text = "DO Cutoff:";
            this.lblDOCutoff.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDOCutoff.Visible = false;
            // 
            // grpIrrad
            // 
            this.grpIrrad.Controls.Add(this.label3);
            this.grpIrrad.Controls.Add(this.txtIrradianceDepth);
            this.grpIrrad.Location = new System.Drawing.Point(1038, 337);
            this.grpIrrad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIrrad.Name = "grpIrrad";
            this.grpIrrad.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpIrrad.Size = new System.Drawing.Size(500, 57);
            this.grpIrrad.TabIndex = 16;
            this.grpIrrad.TabStop = false;
            this.grpIrrad.Text = "Irradiance";
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label3.Location = new System.Drawing.Point(16, 21);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Depth (m):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtIrradianceDepth
            // 
            this.txtIrradianceDepth.Location = new System.Drawing.Point(134, 21);
            this.txtIrradianceDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtIrradianceDepth.Name = "txtIrradianceDepth";
            this.txtIrradianceDepth.Size = new System.Drawing.Size(75, 23);
            this.txtIrradianceDepth.TabIndex = 2;
            this.txtIrradianceDepth.Text = "2";
            // 
            // grpBioOptions
            // 
            this.grpBioOptions.Controls.Add(this.cbxAlgClass);
            this.grpBioOptions.Controls.Add(this.cbxWQUnitOpt);
            this.grpBioOptions.Controls.Add(this.lblWQUnitOpt);
            this.grpBioOptions.Controls.Add(this.chkTolPhyto);
            this.grpBioOptions.Controls.Add(this.chkTolAttached);
            this.grpBioOptions.Controls.Add(this.lblAlgClass);
            this.grpBioOptions.Location = new System.Drawing.Point(533, 105);
            this.grpBioOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBioOptions.Name = "grpBioOptions";
            this.grpBioOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpBioOptions.Size = new System.Drawing.Size(500, 118);
            this.grpBioOptions.TabIndex = 12;
            this.grpBioOptions.TabStop = false;
            this.grpBioOptions.Tag = "2";
            this.grpBioOptions.Text = "Biota Options";
            // 
            // cbxAlgClass
            // 
            this.cbxAlgClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAlgClass.Enabled = false;
            this.cbxAlgClass.FormattingEnabled = true;
            this.cbxAlgClass.Location = new System.Drawing.Point(134, 18);
            this.cbxAlgClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxAlgClass.Name = "cbxAlgClass";
            this.cbxAlgClass.Size = new System.Drawing.Size(255, 23);
            this.cbxAlgClass.TabIndex = 6;
            this.cbxAlgClass.SelectedIndexChanged += new System.EventHandler(this.cbxAlgClass_SelectedIndexChanged);
            // 
            // cbxWQUnitOpt
            // 
            this.cbxWQUnitOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWQUnitOpt.FormattingEnabled = true;
            this.cbxWQUnitOpt.Items.AddRange(new object[] {
            "Total",
            "Dissolved",
            "DOC Complexed",
            "POC/SED Bound",
            "DOC",
            "POC",
            "FOC (Fraction of Organic Carbon)",
            "Dissolved + DOC Complexed"});
            this.cbxWQUnitOpt.Location = new System.Drawing.Point(134, 77);
            this.cbxWQUnitOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWQUnitOpt.Name = "cbxWQUnitOpt";
            this.cbxWQUnitOpt.Size = new System.Drawing.Size(255, 23);
            this.cbxWQUnitOpt.TabIndex = 10;
            // 
            // lblWQUnitOpt
            // 
            this.lblWQUnitOpt.Location = new System.Drawing.Point(16, 77);
            this.lblWQUnitOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWQUnitOpt.Name = "lblWQUnitOpt";
            this.lblWQUnitOpt.Size = new System.Drawing.Size(114, 23);
            this.lblWQUnitOpt.TabIndex = 9;
            this.lblWQUnitOpt.Text = "Unit Options:";
            this.lblWQUnitOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTolPhyto
            // 
            this.chkTolPhyto.AutoSize = true;
            this.chkTolPhyto.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolPhyto.Location = new System.Drawing.Point(133, 53);
            this.chkTolPhyto.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTolPhyto.Name = "chkTolPhyto";
            this.chkTolPhyto.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolPhyto.Size = new System.Drawing.Size(132, 19);
            this.chkTolPhyto.TabIndex = 2;
            this.chkTolPhyto.Text = "Total Phytoplankton";
            this.chkTolPhyto.UseVisualStyleBackColor = true;
            this.chkTolPhyto.CheckedChanged += new System.EventHandler(this.chkTolPhyto_CheckedChanged);
            // 
            // chkTolAttached
            // 
            this.chkTolAttached.AutoSize = true;
            this.chkTolAttached.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTolAttached.Location = new System.Drawing.Point(299, 53);
            this.chkTolAttached.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTolAttached.Name = "chkTolAttached";
            this.chkTolAttached.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkTolAttached.Size = new System.Drawing.Size(102, 19);
            this.chkTolAttached.TabIndex = 2;
            this.chkTolAttached.Text = "Total Attached";
            this.chkTolAttached.UseVisualStyleBackColor = true;
            this.chkTolAttached.CheckedChanged += new System.EventHandler(this.chkTolAttached_CheckedChanged);
            // 
            // lblAlgClass
            // 
            this.lblAlgClass.Location = new System.Drawing.Point(16, 18);
            this.lblAlgClass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAlgClass.Name = "lblAlgClass";
            this.lblAlgClass.Size = new System.Drawing.Size(114, 23);
            this.lblAlgClass.TabIndex = 5;
            this.lblAlgClass.Text = "Class:";
            this.lblAlgClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpPropWashShipCount
            // 
            this.grpPropWashShipCount.Controls.Add(this.txtCriteria3);
            this.grpPropWashShipCount.Controls.Add(this.cbxCriteria3);
            this.grpPropWashShipCount.Controls.Add(this.cbxOperator3);
            this.grpPropWashShipCount.Controls.Add(this.label16);
            this.grpPropWashShipCount.Controls.Add(this.txtCriteria2);
            this.grpPropWashShipCount.Controls.Add(this.cbxCriteria2);
            this.grpPropWashShipCount.Controls.Add(this.cbxOperator2);
            this.grpPropWashShipCount.Controls.Add(this.label15);
            this.grpPropWashShipCount.Controls.Add(this.txtCriteria1);
            this.grpPropWashShipCount.Controls.Add(this.cbxCriteria1);
            this.grpPropWashShipCount.Controls.Add(this.cbxOperator1);
            this.grpPropWashShipCount.Controls.Add(this.label7);
            this.grpPropWashShipCount.Location = new System.Drawing.Point(14, 480);
            this.grpPropWashShipCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPropWashShipCount.Name = "grpPropWashShipCount";
            this.grpPropWashShipCount.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPropWashShipCount.Size = new System.Drawing.Size(500, 121);
            this.grpPropWashShipCount.TabIndex = 17;
            this.grpPropWashShipCount.TabStop = false;
            this.grpPropWashShipCount.Text = "Ship Count Options";
            // 
            // txtCriteria3
            // 
            this.txtCriteria3.Location = new System.Drawing.Point(407, 83);
            this.txtCriteria3.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria3.Name = "txtCriteria3";
            this.txtCriteria3.Size = new System.Drawing.Size(40, 23);
            this.txtCriteria3.TabIndex = 37;
            this.txtCriteria3.Text = "0";
            // 
            // cbxCriteria3
            // 
            this.cbxCriteria3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxCriteria3.FormattingEnabled = true;
            this.cbxCriteria3.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria3.Location = new System.Drawing.Point(131, 84);
            this.cbxCriteria3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria3.Name = "cbxCriteria3";
            this.cbxCriteria3.Size = new System.Drawing.Size(222, 21);
            this.cbxCriteria3.TabIndex = 38;
            // 
            // cbxOperator3
            // 
            this.cbxOperator3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxOperator3.FormattingEnabled = true;
            this.cbxOperator3.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥"});
            this.cbxOperator3.Location = new System.Drawing.Point(360, 84);
            this.cbxOperator3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator3.Name = "cbxOperator3";
            this.cbxOperator3.Size = new System.Drawing.Size(40, 21);
            this.cbxOperator3.TabIndex = 39;
            // 
            // label16
            // 
            this.label16.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label16.Location = new System.Drawing.Point(11, 83);
            this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(113, 23);
            this.label16.TabIndex = 40;
            this.label16.Text = "And";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCriteria2
            // 
            this.txtCriteria2.Location = new System.Drawing.Point(407, 52);
            this.txtCriteria2.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria2.Name = "txtCriteria2";
            this.txtCriteria2.Size = new System.Drawing.Size(40, 23);
            this.txtCriteria2.TabIndex = 33;
            this.txtCriteria2.Text = "0";
            // 
            // cbxCriteria2
            // 
            this.cbxCriteria2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxCriteria2.FormattingEnabled = true;
            this.cbxCriteria2.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria2.Location = new System.Drawing.Point(131, 53);
            this.cbxCriteria2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria2.Name = "cbxCriteria2";
            this.cbxCriteria2.Size = new System.Drawing.Size(222, 21);
            this.cbxCriteria2.TabIndex = 34;
            // 
            // cbxOperator2
            // 
            this.cbxOperator2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxOperator2.FormattingEnabled = true;
            this.cbxOperator2.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥"});
            this.cbxOperator2.Location = new System.Drawing.Point(360, 53);
            this.cbxOperator2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator2.Name = "cbxOperator2";
            this.cbxOperator2.Size = new System.Drawing.Size(40, 21);
            this.cbxOperator2.TabIndex = 35;
            // 
            // label15
            // 
            this.label15.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label15.Location = new System.Drawing.Point(11, 52);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(113, 23);
            this.label15.TabIndex = 36;
            this.label15.Text = "And";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCriteria1
            // 
            this.txtCriteria1.Location = new System.Drawing.Point(407, 21);
            this.txtCriteria1.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria1.Name = "txtCriteria1";
            this.txtCriteria1.Size = new System.Drawing.Size(40, 23);
            this.txtCriteria1.TabIndex = 29;
            this.txtCriteria1.Text = "0";
            // 
            // cbxCriteria1
            // 
            this.cbxCriteria1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxCriteria1.FormattingEnabled = true;
            this.cbxCriteria1.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria1.Location = new System.Drawing.Point(131, 22);
            this.cbxCriteria1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria1.Name = "cbxCriteria1";
            this.cbxCriteria1.Size = new System.Drawing.Size(222, 21);
            this.cbxCriteria1.TabIndex = 30;
            // 
            // cbxOperator1
            // 
            this.cbxOperator1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxOperator1.FormattingEnabled = true;
            this.cbxOperator1.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥"});
            this.cbxOperator1.Location = new System.Drawing.Point(360, 22);
            this.cbxOperator1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator1.Name = "cbxOperator1";
            this.cbxOperator1.Size = new System.Drawing.Size(40, 21);
            this.cbxOperator1.TabIndex = 31;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(11, 21);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 23);
            this.label7.TabIndex = 32;
            this.label7.Text = "Using Criteria:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmViewOpt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1547, 610);
            this.Controls.Add(this.grpIceOption);
            this.Controls.Add(this.grpPropWashShipCount);
            this.Controls.Add(this.grpIrrad);
            this.Controls.Add(this.grpBioOptions);
            this.Controls.Add(this.grpDO);
            this.Controls.Add(this.grpClass);
            this.Controls.Add(this.grpGroup);
            this.Controls.Add(this.grpLPTTime);
            this.Controls.Add(this.grpFluxTime);
            this.Controls.Add(this.groupDiagenesis);
            this.Controls.Add(this.grpWaterByDepth);
            this.Controls.Add(this.grpCellIndices);
            this.Controls.Add(this.grpBCOptions);
            this.Controls.Add(this.grpWaterLevel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpWeighting);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.grpLayer);
            this.Controls.Add(this.grpTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmViewOpt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "240713789";
            this.Text = "View Options";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmViewOpt_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_ViewOpt_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmViewOpt_HelpRequested);
            this.grpTime.ResumeLayout(false);
            this.grpTime.PerformLayout();
            this.grpLayer.ResumeLayout(false);
            this.grpLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.grpWeighting.ResumeLayout(false);
            this.grpWaterByDepth.ResumeLayout(false);
            this.grpWaterByDepth.PerformLayout();
            this.grpCellIndices.ResumeLayout(false);
            this.grpCellIndices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipJ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipI)).EndInit();
            this.grpBCOptions.ResumeLayout(false);
            this.grpBCOptions.PerformLayout();
            this.grpWaterLevel.ResumeLayout(false);
            this.grpWaterLevel.PerformLayout();
            this.grpClass.ResumeLayout(false);
            this.grpClass.PerformLayout();
            this.groupDiagenesis.ResumeLayout(false);
            this.grpFluxTime.ResumeLayout(false);
            this.grpFluxTime.PerformLayout();
            this.grpIceOption.ResumeLayout(false);
            this.grpIceOption.PerformLayout();
            this.grpLPTTime.ResumeLayout(false);
            this.grpLPTTime.PerformLayout();
            this.grpGroup.ResumeLayout(false);
            this.grpGroup.PerformLayout();
            this.grpDO.ResumeLayout(false);
            this.grpDO.PerformLayout();
            this.grpIrrad.ResumeLayout(false);
            this.grpIrrad.PerformLayout();
            this.grpBioOptions.ResumeLayout(false);
            this.grpBioOptions.PerformLayout();
            this.grpPropWashShipCount.ResumeLayout(false);
            this.grpPropWashShipCount.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
