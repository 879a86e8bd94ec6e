namespace EVRALIX.EE
{
    partial class frmViewOpt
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
            this.lblModels = new System.Windows.Forms.Label();
            this.cbxGroups = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxParameters = new EVRALIX.ColumnCombobox();
            this.lblParameter = new System.Windows.Forms.Label();
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.btnLast = new System.Windows.Forms.Button();
            this.btnFirst = new System.Windows.Forms.Button();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.chkFixedTime = new System.Windows.Forms.CheckBox();
            this.scrollbarTime = new EVRALIX.Controls.FlatScrollBar();
            this.btnApply = new System.Windows.Forms.Button();
            this.grpWeighting = new System.Windows.Forms.GroupBox();
            this.cbxWeightingTime = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbxWeightingStation = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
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
            this.grpWaterLevel = new System.Windows.Forms.GroupBox();
            this.lblWaterLevel = new System.Windows.Forms.Label();
            this.grpFluxTime = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.txtFluxTime = new System.Windows.Forms.TextBox();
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
            this.ucParamOpts = new EVRALIX.ucParameterOptions();
            this.grpTime.SuspendLayout();
            this.grpWeighting.SuspendLayout();
            this.grpCellIndices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipJ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipI)).BeginInit();
            this.grpWaterLevel.SuspendLayout();
            this.grpFluxTime.SuspendLayout();
            this.grpLPTTime.SuspendLayout();
            this.grpGroup.SuspendLayout();
            this.grpPropWashShipCount.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblModels
            // 
            this.lblModels.Location = new System.Drawing.Point(7, 40);
            this.lblModels.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblModels.Name = "lblModels";
            this.lblModels.Size = new System.Drawing.Size(107, 23);
            this.lblModels.TabIndex = 3;
            this.lblModels.Text = "Base Model:";
            this.lblModels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxGroups
            // 
            this.cbxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new System.Drawing.Point(118, 130);
            this.cbxGroups.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(321, 23);
            this.cbxGroups.TabIndex = 5;
            this.cbxGroups.SelectedIndexChanged += new System.EventHandler(this.cbxGroups_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 130);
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
            this.cbxParameters.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxParameters.FormattingEnabled = true;
            this.cbxParameters.Location = new System.Drawing.Point(118, 162);
            this.cbxParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxParameters.Name = "cbxParameters";
            this.cbxParameters.Size = new System.Drawing.Size(321, 23);
            this.cbxParameters.TabIndex = 7;
            this.cbxParameters.Value = null;
            this.cbxParameters.SelectedIndexChanged += new System.EventHandler(this.cbxParameters_SelectedIndexChanged);
            // 
            // lblParameter
            // 
            this.lblParameter.Location = new System.Drawing.Point(17, 162);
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
            this.grpTime.Size = new System.Drawing.Size(450, 57);
            this.grpTime.TabIndex = 4;
            this.grpTime.TabStop = false;
            this.grpTime.Text = "Time Setting";
            // 
            // btnLast
            // 
            this.btnLast.Location = new System.Drawing.Point(348, 24);
            this.btnLast.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(20, 20);
            this.btnLast.TabIndex = 28;
            this.btnLast.UseVisualStyleBackColor = true;
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnFirst
            // 
            this.btnFirst.Location = new System.Drawing.Point(118, 25);
            this.btnFirst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new System.Drawing.Size(20, 20);
            this.btnFirst.TabIndex = 2;
            this.btnFirst.UseVisualStyleBackColor = true;
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(17, 23);
            this.txtTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(80, 23);
            this.txtTime.TabIndex = 1;
            this.txtTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTime_KeyDown);
            this.txtTime.Leave += new System.EventHandler(this.txtTime_Leave);
            // 
            // chkFixedTime
            // 
            this.chkFixedTime.AutoSize = true;
            this.chkFixedTime.Location = new System.Drawing.Point(376, 26);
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
            this.scrollbarTime.Location = new System.Drawing.Point(118, 26);
            this.scrollbarTime.Name = "scrollbarTime";
            this.scrollbarTime.Size = new System.Drawing.Size(226, 11);
            this.scrollbarTime.TabIndex = 7;
            this.scrollbarTime.ValueChanged += new System.EventHandler(this.scrollbarTime_ValueChanged);
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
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
            this.grpWeighting.Location = new System.Drawing.Point(16, 494);
            this.grpWeighting.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWeighting.Name = "grpWeighting";
            this.grpWeighting.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWeighting.Size = new System.Drawing.Size(450, 85);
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
            this.cbxWeightingTime.Location = new System.Drawing.Point(118, 50);
            this.cbxWeightingTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWeightingTime.Name = "cbxWeightingTime";
            this.cbxWeightingTime.Size = new System.Drawing.Size(195, 23);
            this.cbxWeightingTime.TabIndex = 16;
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label12.Location = new System.Drawing.Point(0, 50);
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
            this.cbxWeightingStation.Location = new System.Drawing.Point(118, 20);
            this.cbxWeightingStation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWeightingStation.Name = "cbxWeightingStation";
            this.cbxWeightingStation.Size = new System.Drawing.Size(195, 23);
            this.cbxWeightingStation.TabIndex = 14;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label5.Location = new System.Drawing.Point(-4, 20);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(118, 23);
            this.label5.TabIndex = 13;
            this.label5.Text = "Station:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(280, 357);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(114, 27);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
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
            this.grpCellIndices.Location = new System.Drawing.Point(480, 333);
            this.grpCellIndices.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCellIndices.Name = "grpCellIndices";
            this.grpCellIndices.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCellIndices.Size = new System.Drawing.Size(450, 105);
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
            this.label4.Location = new System.Drawing.Point(263, 72);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "J Skip:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numSkipI
            // 
            this.numSkipI.Location = new System.Drawing.Point(134, 72);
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
            this.label1.Location = new System.Drawing.Point(36, 72);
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
            // grpWaterLevel
            // 
            this.grpWaterLevel.Controls.Add(this.lblWaterLevel);
            this.grpWaterLevel.Location = new System.Drawing.Point(480, 104);
            this.grpWaterLevel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWaterLevel.Name = "grpWaterLevel";
            this.grpWaterLevel.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWaterLevel.Size = new System.Drawing.Size(450, 53);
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
            // grpFluxTime
            // 
            this.grpFluxTime.Controls.Add(this.label13);
            this.grpFluxTime.Controls.Add(this.txtFluxTime);
            this.grpFluxTime.Location = new System.Drawing.Point(14, 417);
            this.grpFluxTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFluxTime.Name = "grpFluxTime";
            this.grpFluxTime.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFluxTime.Size = new System.Drawing.Size(450, 57);
            this.grpFluxTime.TabIndex = 11;
            this.grpFluxTime.TabStop = false;
            this.grpFluxTime.Text = "Flux Time";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(0, 19);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(114, 23);
            this.label13.TabIndex = 16;
            this.label13.Text = "Time (days):";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFluxTime
            // 
            this.txtFluxTime.Location = new System.Drawing.Point(118, 19);
            this.txtFluxTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFluxTime.Name = "txtFluxTime";
            this.txtFluxTime.Size = new System.Drawing.Size(142, 23);
            this.txtFluxTime.TabIndex = 17;
            this.txtFluxTime.Text = "0";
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
            this.grpLPTTime.Location = new System.Drawing.Point(480, 180);
            this.grpLPTTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTTime.Name = "grpLPTTime";
            this.grpLPTTime.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLPTTime.Size = new System.Drawing.Size(450, 132);
            this.grpLPTTime.TabIndex = 14;
            this.grpLPTTime.TabStop = false;
            this.grpLPTTime.Tag = "2";
            this.grpLPTTime.Text = "Display Option";
            // 
            // rdbTimeCurrentPos
            // 
            this.rdbTimeCurrentPos.AutoSize = true;
            this.rdbTimeCurrentPos.Checked = true;
            this.rdbTimeCurrentPos.Location = new System.Drawing.Point(234, 21);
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
            this.txtTimeLength.Location = new System.Drawing.Point(346, 70);
            this.txtTimeLength.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeLength.Name = "txtTimeLength";
            this.txtTimeLength.Size = new System.Drawing.Size(61, 23);
            this.txtTimeLength.TabIndex = 5;
            this.txtTimeLength.Text = "0";
            // 
            // lblTimeLength
            // 
            this.lblTimeLength.Enabled = false;
            this.lblTimeLength.Location = new System.Drawing.Point(224, 72);
            this.lblTimeLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTimeLength.Name = "lblTimeLength";
            this.lblTimeLength.Size = new System.Drawing.Size(114, 23);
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
            this.grpGroup.Size = new System.Drawing.Size(450, 200);
            this.grpGroup.TabIndex = 1;
            this.grpGroup.TabStop = false;
            // 
            // cbxCompareOptions
            // 
            this.cbxCompareOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCompareOptions.FormattingEnabled = true;
            this.cbxCompareOptions.Location = new System.Drawing.Point(118, 99);
            this.cbxCompareOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCompareOptions.Name = "cbxCompareOptions";
            this.cbxCompareOptions.Size = new System.Drawing.Size(321, 23);
            this.cbxCompareOptions.TabIndex = 10;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(-4, 99);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(118, 23);
            this.label17.TabIndex = 1;
            this.label17.Text = "Compare Options:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(7, 69);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(107, 23);
            this.label6.TabIndex = 9;
            this.label6.Text = "Compare Model:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSameGrid
            // 
            this.chkSameGrid.AutoSize = true;
            this.chkSameGrid.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSameGrid.Location = new System.Drawing.Point(287, 13);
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
            this.txtModel.Location = new System.Drawing.Point(118, 40);
            this.txtModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(321, 23);
            this.txtModel.TabIndex = 4;
            // 
            // chkCompareModel
            // 
            this.chkCompareModel.AutoSize = true;
            this.chkCompareModel.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkCompareModel.Location = new System.Drawing.Point(118, 13);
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
            this.cbxCompareModel.Location = new System.Drawing.Point(118, 69);
            this.cbxCompareModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCompareModel.Name = "cbxCompareModel";
            this.cbxCompareModel.Size = new System.Drawing.Size(321, 23);
            this.cbxCompareModel.TabIndex = 2;
            this.cbxCompareModel.SelectedIndexChanged += new System.EventHandler(this.cbxCompareModel_SelectedIndexChanged);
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
            this.grpPropWashShipCount.Location = new System.Drawing.Point(480, 457);
            this.grpPropWashShipCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPropWashShipCount.Name = "grpPropWashShipCount";
            this.grpPropWashShipCount.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPropWashShipCount.Size = new System.Drawing.Size(450, 121);
            this.grpPropWashShipCount.TabIndex = 17;
            this.grpPropWashShipCount.TabStop = false;
            this.grpPropWashShipCount.Text = "Ship Count Options";
            // 
            // txtCriteria3
            // 
            this.txtCriteria3.Location = new System.Drawing.Point(395, 83);
            this.txtCriteria3.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria3.Name = "txtCriteria3";
            this.txtCriteria3.Size = new System.Drawing.Size(40, 23);
            this.txtCriteria3.TabIndex = 37;
            this.txtCriteria3.Text = "0";
            // 
            // cbxCriteria3
            // 
            this.cbxCriteria3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCriteria3.FormattingEnabled = true;
            this.cbxCriteria3.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%/min)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria3.Location = new System.Drawing.Point(118, 84);
            this.cbxCriteria3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria3.Name = "cbxCriteria3";
            this.cbxCriteria3.Size = new System.Drawing.Size(222, 21);
            this.cbxCriteria3.TabIndex = 38;
            // 
            // cbxOperator3
            // 
            this.cbxOperator3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxOperator3.FormattingEnabled = true;
            this.cbxOperator3.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥"});
            this.cbxOperator3.Location = new System.Drawing.Point(348, 84);
            this.cbxOperator3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator3.Name = "cbxOperator3";
            this.cbxOperator3.Size = new System.Drawing.Size(40, 21);
            this.cbxOperator3.TabIndex = 39;
            // 
            // label16
            // 
            this.label16.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label16.Location = new System.Drawing.Point(1, 83);
            this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(113, 23);
            this.label16.TabIndex = 40;
            this.label16.Text = "And";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCriteria2
            // 
            this.txtCriteria2.Location = new System.Drawing.Point(395, 52);
            this.txtCriteria2.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria2.Name = "txtCriteria2";
            this.txtCriteria2.Size = new System.Drawing.Size(40, 23);
            this.txtCriteria2.TabIndex = 33;
            this.txtCriteria2.Text = "0";
            // 
            // cbxCriteria2
            // 
            this.cbxCriteria2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCriteria2.FormattingEnabled = true;
            this.cbxCriteria2.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%/min)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria2.Location = new System.Drawing.Point(118, 53);
            this.cbxCriteria2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria2.Name = "cbxCriteria2";
            this.cbxCriteria2.Size = new System.Drawing.Size(222, 21);
            this.cbxCriteria2.TabIndex = 34;
            // 
            // cbxOperator2
            // 
            this.cbxOperator2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxOperator2.FormattingEnabled = true;
            this.cbxOperator2.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥"});
            this.cbxOperator2.Location = new System.Drawing.Point(348, 53);
            this.cbxOperator2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator2.Name = "cbxOperator2";
            this.cbxOperator2.Size = new System.Drawing.Size(40, 21);
            this.cbxOperator2.TabIndex = 35;
            // 
            // label15
            // 
            this.label15.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label15.Location = new System.Drawing.Point(1, 52);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(113, 23);
            this.label15.TabIndex = 36;
            this.label15.Text = "And";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCriteria1
            // 
            this.txtCriteria1.Location = new System.Drawing.Point(395, 21);
            this.txtCriteria1.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria1.Name = "txtCriteria1";
            this.txtCriteria1.Size = new System.Drawing.Size(40, 23);
            this.txtCriteria1.TabIndex = 29;
            this.txtCriteria1.Text = "0";
            // 
            // cbxCriteria1
            // 
            this.cbxCriteria1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCriteria1.FormattingEnabled = true;
            this.cbxCriteria1.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%/min)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria1.Location = new System.Drawing.Point(118, 22);
            this.cbxCriteria1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria1.Name = "cbxCriteria1";
            this.cbxCriteria1.Size = new System.Drawing.Size(222, 21);
            this.cbxCriteria1.TabIndex = 30;
            // 
            // cbxOperator1
            // 
            this.cbxOperator1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxOperator1.FormattingEnabled = true;
            this.cbxOperator1.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥"});
            this.cbxOperator1.Location = new System.Drawing.Point(348, 22);
            this.cbxOperator1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator1.Name = "cbxOperator1";
            this.cbxOperator1.Size = new System.Drawing.Size(40, 21);
            this.cbxOperator1.TabIndex = 31;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(1, 21);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 23);
            this.label7.TabIndex = 32;
            this.label7.Text = "Using Criteria:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucParamOpts
            // 
            this.ucParamOpts.IsLayerVisible = true;
            this.ucParamOpts.IsVPPlot = false;
            this.ucParamOpts.Location = new System.Drawing.Point(0, 0);
            this.ucParamOpts.Model = null;
            this.ucParamOpts.Name = "ucParamOpts";
            this.ucParamOpts.Size = new System.Drawing.Size(450, 10);
            this.ucParamOpts.TabIndex = 18;
            // 
            // frmViewOpt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(957, 610);
            this.Controls.Add(this.grpPropWashShipCount);
            this.Controls.Add(this.grpGroup);
            this.Controls.Add(this.grpLPTTime);
            this.Controls.Add(this.grpFluxTime);
            this.Controls.Add(this.grpCellIndices);
            this.Controls.Add(this.grpWaterLevel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpWeighting);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.grpTime);
            this.Controls.Add(this.ucParamOpts);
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
            this.grpWeighting.ResumeLayout(false);
            this.grpCellIndices.ResumeLayout(false);
            this.grpCellIndices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipJ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkipI)).EndInit();
            this.grpWaterLevel.ResumeLayout(false);
            this.grpWaterLevel.PerformLayout();
            this.grpFluxTime.ResumeLayout(false);
            this.grpFluxTime.PerformLayout();
            this.grpLPTTime.ResumeLayout(false);
            this.grpLPTTime.PerformLayout();
            this.grpGroup.ResumeLayout(false);
            this.grpGroup.PerformLayout();
            this.grpPropWashShipCount.ResumeLayout(false);
            this.grpPropWashShipCount.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblModels;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label label2;
        private EVRALIX.ColumnCombobox cbxParameters;
        private System.Windows.Forms.Label lblParameter;
        private System.Windows.Forms.GroupBox grpTime;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.CheckBox chkFixedTime;
        private EVRALIX.Controls.FlatScrollBar scrollbarTime;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.GroupBox grpWeighting;
        private System.Windows.Forms.ComboBox cbxWeightingTime;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxWeightingStation;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpCellIndices;
        private System.Windows.Forms.NumericUpDown numSkipJ;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numSkipI;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkShowS;
        private System.Windows.Forms.CheckBox chkShowE;
        private System.Windows.Forms.RadioButton rdCell_L;
        private System.Windows.Forms.RadioButton rdCell_IJ;
        private System.Windows.Forms.RadioButton rdCell_None;
        private System.Windows.Forms.GroupBox grpWaterLevel;
        private System.Windows.Forms.Label lblWaterLevel;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.GroupBox grpFluxTime;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtFluxTime;
        private System.Windows.Forms.GroupBox grpLPTTime;
        private System.Windows.Forms.RadioButton rdbTimeCurrentPos;
        private System.Windows.Forms.RadioButton rdbTimeRecent;
        private System.Windows.Forms.RadioButton rdbTimeTrack;
        private System.Windows.Forms.RadioButton rdbTimeEntireTracktoCurrent;
        private System.Windows.Forms.TextBox txtTimeLength;
        private System.Windows.Forms.Label lblTimeLength;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.CheckBox chkCompareModel;
        private System.Windows.Forms.ComboBox cbxCompareModel;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox chkSameGrid;
        private System.Windows.Forms.GroupBox grpPropWashShipCount;
        private System.Windows.Forms.TextBox txtCriteria1;
        private System.Windows.Forms.ComboBox cbxCriteria1;
        private System.Windows.Forms.ComboBox cbxOperator1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtCriteria2;
        private System.Windows.Forms.ComboBox cbxCriteria2;
        private System.Windows.Forms.ComboBox cbxOperator2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtCriteria3;
        private System.Windows.Forms.ComboBox cbxCriteria3;
        private System.Windows.Forms.ComboBox cbxOperator3;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.ComboBox cbxCompareOptions;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkTimeCurrentPos;
        private EVRALIX.ucParameterOptions ucParamOpts;
    }
}
