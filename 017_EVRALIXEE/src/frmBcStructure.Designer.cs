using System;

namespace EVRALIX.EE
{
	public partial class frmBcStructure : frmBase
	{
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnUpdateAllCells = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblMinimumNumberTimeStep = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtDsWSEL = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtDsRow = new System.Windows.Forms.TextBox();
            this.txtDsIdx = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtHQCTLD = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtDsCol = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtDsDepth = new System.Windows.Forms.TextBox();
            this.txtDsBottom = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.lblLowChordElevation = new System.Windows.Forms.Label();
            this.txtMinimumNumberTimeStep = new System.Windows.Forms.TextBox();
            this.txtLowChordElevation = new System.Windows.Forms.TextBox();
            this.txtCellCount = new System.Windows.Forms.TextBox();
            this.btnLowChordEAll = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.btnCellRemoveAll = new System.Windows.Forms.Button();
            this.btnCellRemove = new System.Windows.Forms.Button();
            this.btnCellAdd = new System.Windows.Forms.Button();
            this.hsbCell = new EVRALIX.Controls.FlatScrollBar();
            this.txtCellNum = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnSet = new System.Windows.Forms.Button();
            this.txtQCTLMU = new System.Windows.Forms.TextBox();
            this.lblQCTLMU = new System.Windows.Forms.Label();
            this.txtUsWSEL = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtHQCTLU = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtUsIdx = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtUsRow = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtUsCol = new System.Windows.Forms.TextBox();
            this.txtUsDepth = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.txtUsBottom = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbxTimeControlOption = new System.Windows.Forms.ComboBox();
            this.btnAllTimeControl = new System.Windows.Forms.Button();
            this.btnLocations = new System.Windows.Forms.Button();
            this.btnAllTimeCTLRules = new System.Windows.Forms.Button();
            this.cbxTimeControlRules = new System.Windows.Forms.ComboBox();
            this.btnInitTimeCTL = new System.Windows.Forms.Button();
            this.btnEditRule = new System.Windows.Forms.Button();
            this.lblTableCaption = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.grpRatingTable = new System.Windows.Forms.GroupBox();
            this.txtAccel = new System.Windows.Forms.TextBox();
            this.txtHCTLDA = new System.Windows.Forms.TextBox();
            this.lblAccel = new System.Windows.Forms.Label();
            this.txtHCTLUA = new System.Windows.Forms.TextBox();
            this.lblHCTLDA = new System.Windows.Forms.Label();
            this.lblHCTLUA = new System.Windows.Forms.Label();
            this.cbxTable = new System.Windows.Forms.ComboBox();
            this.btnApplyAll = new System.Windows.Forms.Button();
            this.btnRatingTableEdit = new System.Windows.Forms.Button();
            this.lblEquation = new System.Windows.Forms.Label();
            this.groupBoxHLE = new System.Windows.Forms.GroupBox();
            this.lblHeadLookupEquation2 = new System.Windows.Forms.Label();
            this.lblHeadLookupEquation1 = new System.Windows.Forms.Label();
            this.cbxFlowMultiplier = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.grpNavLockFlows = new System.Windows.Forms.GroupBox();
            this.btnCreateHFSnapshots = new System.Windows.Forms.Button();
            this.chkDynamicFlows = new System.Windows.Forms.CheckBox();
            this.cbxDynFlowWRGrp = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtTransit = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.chkStd_Masks = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtGroupCount = new System.Windows.Forms.TextBox();
            this.txtTableCount = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cbxFlowControlType = new System.Windows.Forms.ComboBox();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.errorProviderBcStructure = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTipBCStructure = new System.Windows.Forms.ToolTip(this.components);
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.grpRatingTable.SuspendLayout();
            this.groupBoxHLE.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.grpNavLockFlows.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBcStructure)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnUpdateAllCells);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Location = new System.Drawing.Point(0, 331);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1091, 371);
            this.panel2.TabIndex = 2;
            // 
            // btnUpdateAllCells
            // 
            this.btnUpdateAllCells.Location = new System.Drawing.Point(579, 330);
            this.btnUpdateAllCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnUpdateAllCells.Name = "btnUpdateAllCells";
            this.btnUpdateAllCells.Size = new System.Drawing.Size(88, 27);
            this.btnUpdateAllCells.TabIndex = 39;
            this.btnUpdateAllCells.Text = "Update All";
            this.toolTipBCStructure.SetToolTip(this.btnUpdateAllCells, "Update current setting for all cells  in current group.");
            this.btnUpdateAllCells.UseVisualStyleBackColor = true;
            this.btnUpdateAllCells.Visible = false;
            this.btnUpdateAllCells.Click += new System.EventHandler(this.btnUpdateAllCells_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(992, 330);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 37;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblMinimumNumberTimeStep);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.lblLowChordElevation);
            this.groupBox1.Controls.Add(this.txtMinimumNumberTimeStep);
            this.groupBox1.Controls.Add(this.txtLowChordElevation);
            this.groupBox1.Controls.Add(this.txtCellCount);
            this.groupBox1.Controls.Add(this.btnLowChordEAll);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.btnCellRemoveAll);
            this.groupBox1.Controls.Add(this.btnCellRemove);
            this.groupBox1.Controls.Add(this.btnCellAdd);
            this.groupBox1.Controls.Add(this.hsbCell);
            this.groupBox1.Controls.Add(this.txtCellNum);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Location = new System.Drawing.Point(6, 7);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(1074, 315);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Current Boundary Cell";
            // 
            // lblMinimumNumberTimeStep
            // 
            this.lblMinimumNumberTimeStep.Location = new System.Drawing.Point(563, 280);
            this.lblMinimumNumberTimeStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinimumNumberTimeStep.Name = "lblMinimumNumberTimeStep";
            this.lblMinimumNumberTimeStep.Size = new System.Drawing.Size(324, 18);
            this.lblMinimumNumberTimeStep.TabIndex = 34;
            this.lblMinimumNumberTimeStep.Text = "Minimum Number of Timesteps Above Low Chord:";
            this.lblMinimumNumberTimeStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtDsWSEL);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.txtDsRow);
            this.groupBox4.Controls.Add(this.txtDsIdx);
            this.groupBox4.Controls.Add(this.label17);
            this.groupBox4.Controls.Add(this.txtHQCTLD);
            this.groupBox4.Controls.Add(this.label24);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.txtDsCol);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.txtDsDepth);
            this.groupBox4.Controls.Add(this.txtDsBottom);
            this.groupBox4.Controls.Add(this.label21);
            this.groupBox4.Location = new System.Drawing.Point(574, 69);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(488, 173);
            this.groupBox4.TabIndex = 16;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Downstream Cell";
            // 
            // txtDsWSEL
            // 
            this.txtDsWSEL.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsWSEL.Location = new System.Drawing.Point(397, 77);
            this.txtDsWSEL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsWSEL.Name = "txtDsWSEL";
            this.txtDsWSEL.ReadOnly = true;
            this.txtDsWSEL.Size = new System.Drawing.Size(73, 23);
            this.txtDsWSEL.TabIndex = 11;
            this.txtDsWSEL.TabStop = false;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(119, 24);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(41, 18);
            this.label16.TabIndex = 0;
            this.label16.Text = "L:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsRow
            // 
            this.txtDsRow.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsRow.Location = new System.Drawing.Point(164, 77);
            this.txtDsRow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsRow.Name = "txtDsRow";
            this.txtDsRow.Size = new System.Drawing.Size(73, 23);
            this.txtDsRow.TabIndex = 5;
            this.toolTipBCStructure.SetToolTip(this.txtDsRow, "Please hit enter to update data");
            this.txtDsRow.Leave += new System.EventHandler(this.txtDsRow_Leave);
            // 
            // txtDsIdx
            // 
            this.txtDsIdx.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsIdx.Location = new System.Drawing.Point(164, 22);
            this.txtDsIdx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsIdx.Name = "txtDsIdx";
            this.txtDsIdx.Size = new System.Drawing.Size(73, 23);
            this.txtDsIdx.TabIndex = 1;
            this.toolTipBCStructure.SetToolTip(this.txtDsIdx, "Please hit enter to update data");
            this.txtDsIdx.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDsIdx_KeyDown);
            this.txtDsIdx.Leave += new System.EventHandler(this.txtDsIdx_Leave);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(124, 50);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(36, 18);
            this.label17.TabIndex = 2;
            this.label17.Text = "I:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHQCTLD
            // 
            this.txtHQCTLD.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtHQCTLD.Location = new System.Drawing.Point(164, 108);
            this.txtHQCTLD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHQCTLD.Name = "txtHQCTLD";
            this.txtHQCTLD.Size = new System.Drawing.Size(73, 23);
            this.txtHQCTLD.TabIndex = 13;
            this.txtHQCTLD.Text = "0";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(1, 110);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(159, 18);
            this.label24.TabIndex = 12;
            this.label24.Text = "Head Offset HQCTLD (m):";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(119, 79);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(41, 18);
            this.label18.TabIndex = 4;
            this.label18.Text = "J:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsCol
            // 
            this.txtDsCol.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsCol.Location = new System.Drawing.Point(164, 48);
            this.txtDsCol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsCol.Name = "txtDsCol";
            this.txtDsCol.Size = new System.Drawing.Size(73, 23);
            this.txtDsCol.TabIndex = 3;
            this.toolTipBCStructure.SetToolTip(this.txtDsCol, "Please hit enter to update data");
            this.txtDsCol.Leave += new System.EventHandler(this.txtDsCol_Leave);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(267, 79);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(126, 18);
            this.label19.TabIndex = 10;
            this.label19.Text = "Initial WSEL (m):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(267, 50);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(126, 18);
            this.label20.TabIndex = 8;
            this.label20.Text = "Depth (m):";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsDepth
            // 
            this.txtDsDepth.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsDepth.Location = new System.Drawing.Point(397, 48);
            this.txtDsDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsDepth.Name = "txtDsDepth";
            this.txtDsDepth.ReadOnly = true;
            this.txtDsDepth.Size = new System.Drawing.Size(73, 23);
            this.txtDsDepth.TabIndex = 9;
            this.txtDsDepth.TabStop = false;
            // 
            // txtDsBottom
            // 
            this.txtDsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtDsBottom.Location = new System.Drawing.Point(397, 22);
            this.txtDsBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDsBottom.Name = "txtDsBottom";
            this.txtDsBottom.ReadOnly = true;
            this.txtDsBottom.Size = new System.Drawing.Size(73, 23);
            this.txtDsBottom.TabIndex = 7;
            this.txtDsBottom.TabStop = false;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(249, 24);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(144, 18);
            this.label21.TabIndex = 6;
            this.label21.Text = "Bottom Elevation (m):";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLowChordElevation
            // 
            this.lblLowChordElevation.Location = new System.Drawing.Point(699, 248);
            this.lblLowChordElevation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLowChordElevation.Name = "lblLowChordElevation";
            this.lblLowChordElevation.Size = new System.Drawing.Size(189, 18);
            this.lblLowChordElevation.TabIndex = 31;
            this.lblLowChordElevation.Text = "Low Chord Elevation (m):";
            this.lblLowChordElevation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinimumNumberTimeStep
            // 
            this.txtMinimumNumberTimeStep.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtMinimumNumberTimeStep.Location = new System.Drawing.Point(889, 280);
            this.txtMinimumNumberTimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinimumNumberTimeStep.Name = "txtMinimumNumberTimeStep";
            this.txtMinimumNumberTimeStep.Size = new System.Drawing.Size(73, 23);
            this.txtMinimumNumberTimeStep.TabIndex = 35;
            this.txtMinimumNumberTimeStep.Text = "0";
            this.toolTipBCStructure.SetToolTip(this.txtMinimumNumberTimeStep, "Once the Low Chord is reached, this is the minimum number of time steps to keep a" +
        "ctive.  Ctrl-A to set all cells.");
            // 
            // txtLowChordElevation
            // 
            this.txtLowChordElevation.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtLowChordElevation.Location = new System.Drawing.Point(889, 248);
            this.txtLowChordElevation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLowChordElevation.Name = "txtLowChordElevation";
            this.txtLowChordElevation.Size = new System.Drawing.Size(73, 23);
            this.txtLowChordElevation.TabIndex = 32;
            this.txtLowChordElevation.Text = "0";
            this.toolTipBCStructure.SetToolTip(this.txtLowChordElevation, "The elevation above which the rating curve is activated.  Ctrl-A to set all cells" +
        ".");
            // 
            // txtCellCount
            // 
            this.txtCellCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtCellCount.Location = new System.Drawing.Point(139, 21);
            this.txtCellCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellCount.Name = "txtCellCount";
            this.txtCellCount.ReadOnly = true;
            this.txtCellCount.Size = new System.Drawing.Size(66, 23);
            this.txtCellCount.TabIndex = 3;
            // 
            // btnLowChordEAll
            // 
            this.btnLowChordEAll.Location = new System.Drawing.Point(971, 247);
            this.btnLowChordEAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLowChordEAll.Name = "btnLowChordEAll";
            this.btnLowChordEAll.Size = new System.Drawing.Size(51, 24);
            this.btnLowChordEAll.TabIndex = 33;
            this.btnLowChordEAll.Text = "All";
            this.toolTipBCStructure.SetToolTip(this.btnLowChordEAll, "Apply the current low chord elevations and steps for all cells in current group.");
            this.btnLowChordEAll.UseVisualStyleBackColor = true;
            this.btnLowChordEAll.Click += new System.EventHandler(this.btnLowChordEAll_Click);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(4, 21);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(134, 23);
            this.label13.TabIndex = 2;
            this.label13.Text = "Number of Cells:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCellRemoveAll
            // 
            this.btnCellRemoveAll.Location = new System.Drawing.Point(388, 19);
            this.btnCellRemoveAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellRemoveAll.Name = "btnCellRemoveAll";
            this.btnCellRemoveAll.Size = new System.Drawing.Size(82, 27);
            this.btnCellRemoveAll.TabIndex = 6;
            this.btnCellRemoveAll.Text = "Remove All";
            this.toolTipBCStructure.SetToolTip(this.btnCellRemoveAll, "Remove all the cells but keep the group");
            this.btnCellRemoveAll.UseVisualStyleBackColor = true;
            this.btnCellRemoveAll.Click += new System.EventHandler(this.btnCellRemoveAll_Click);
            // 
            // btnCellRemove
            // 
            this.btnCellRemove.Location = new System.Drawing.Point(300, 19);
            this.btnCellRemove.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellRemove.Name = "btnCellRemove";
            this.btnCellRemove.Size = new System.Drawing.Size(82, 27);
            this.btnCellRemove.TabIndex = 5;
            this.btnCellRemove.Text = "Remove";
            this.toolTipBCStructure.SetToolTip(this.btnCellRemove, "Delete the current cell from the group");
            this.btnCellRemove.UseVisualStyleBackColor = true;
            this.btnCellRemove.Click += new System.EventHandler(this.btnCellRemove_Click);
            // 
            // btnCellAdd
            // 
            this.btnCellAdd.Location = new System.Drawing.Point(212, 19);
            this.btnCellAdd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCellAdd.Name = "btnCellAdd";
            this.btnCellAdd.Size = new System.Drawing.Size(82, 27);
            this.btnCellAdd.TabIndex = 4;
            this.btnCellAdd.Text = "Add";
            this.toolTipBCStructure.SetToolTip(this.btnCellAdd, "Add a new cell to the current group");
            this.btnCellAdd.UseVisualStyleBackColor = true;
            this.btnCellAdd.Click += new System.EventHandler(this.btnCellAdd_Click);
            // 
            // hsbCell
            // 
            this.hsbCell.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(113)))), ((int)(((byte)(121)))));
            this.hsbCell.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(192)))), ((int)(((byte)(198)))));
            this.hsbCell.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(251)))), ((int)(((byte)(252)))));
            this.hsbCell.LargeChange = 1;
            this.hsbCell.Location = new System.Drawing.Point(720, 22);
            this.hsbCell.Name = "hsbCell";
            this.hsbCell.Size = new System.Drawing.Size(309, 14);
            this.hsbCell.TabIndex = 9;
            this.hsbCell.ThumbColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(181)))), ((int)(((byte)(196)))));
            this.hsbCell.ThumbHotColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(165)))), ((int)(((byte)(208)))));
            this.hsbCell.ThumbPressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(143)))), ((int)(((byte)(194)))));
            this.hsbCell.TrackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(232)))), ((int)(((byte)(235)))));
            this.hsbCell.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hsbCell_Scroll);
            // 
            // txtCellNum
            // 
            this.txtCellNum.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtCellNum.Location = new System.Drawing.Point(647, 20);
            this.txtCellNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCellNum.Name = "txtCellNum";
            this.txtCellNum.Size = new System.Drawing.Size(66, 23);
            this.txtCellNum.TabIndex = 8;
            this.txtCellNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCellNum_KeyDown);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(557, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 23);
            this.label1.TabIndex = 7;
            this.label1.Text = "Current Cell:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnSet);
            this.groupBox3.Controls.Add(this.txtQCTLMU);
            this.groupBox3.Controls.Add(this.lblQCTLMU);
            this.groupBox3.Controls.Add(this.txtUsWSEL);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.txtHQCTLU);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.txtUsIdx);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtUsRow);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtUsCol);
            this.groupBox3.Controls.Add(this.txtUsDepth);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.txtUsBottom);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Location = new System.Drawing.Point(42, 69);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(515, 173);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Upstream (Outflow) Cell";
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(288, 134);
            this.btnSet.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(190, 24);
            this.btnSet.TabIndex = 18;
            this.btnSet.Text = "Set Flow Splits";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // txtQCTLMU
            // 
            this.txtQCTLMU.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtQCTLMU.Location = new System.Drawing.Point(173, 136);
            this.txtQCTLMU.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtQCTLMU.Name = "txtQCTLMU";
            this.txtQCTLMU.Size = new System.Drawing.Size(73, 23);
            this.txtQCTLMU.TabIndex = 17;
            this.txtQCTLMU.Text = "0";
            // 
            // lblQCTLMU
            // 
            this.lblQCTLMU.Location = new System.Drawing.Point(7, 136);
            this.lblQCTLMU.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblQCTLMU.Name = "lblQCTLMU";
            this.lblQCTLMU.Size = new System.Drawing.Size(164, 18);
            this.lblQCTLMU.TabIndex = 16;
            this.lblQCTLMU.Text = "Flow Split (QCTLMU):";
            this.lblQCTLMU.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsWSEL
            // 
            this.txtUsWSEL.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsWSEL.Location = new System.Drawing.Point(405, 77);
            this.txtUsWSEL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsWSEL.Name = "txtUsWSEL";
            this.txtUsWSEL.ReadOnly = true;
            this.txtUsWSEL.Size = new System.Drawing.Size(73, 23);
            this.txtUsWSEL.TabIndex = 13;
            this.txtUsWSEL.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(134, 24);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 18);
            this.label2.TabIndex = 0;
            this.label2.Text = "L:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHQCTLU
            // 
            this.txtHQCTLU.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtHQCTLU.Location = new System.Drawing.Point(173, 108);
            this.txtHQCTLU.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHQCTLU.Name = "txtHQCTLU";
            this.txtHQCTLU.Size = new System.Drawing.Size(73, 23);
            this.txtHQCTLU.TabIndex = 15;
            this.txtHQCTLU.Text = "0";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(7, 110);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(164, 18);
            this.label15.TabIndex = 14;
            this.label15.Text = "Head Offset HQCTLU (m):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsIdx
            // 
            this.txtUsIdx.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsIdx.Location = new System.Drawing.Point(173, 22);
            this.txtUsIdx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsIdx.Name = "txtUsIdx";
            this.txtUsIdx.Size = new System.Drawing.Size(73, 23);
            this.txtUsIdx.TabIndex = 1;
            this.toolTipBCStructure.SetToolTip(this.txtUsIdx, "Please hit enter to update data");
            this.txtUsIdx.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUsIdx_KeyDown);
            this.txtUsIdx.Leave += new System.EventHandler(this.txtUsIdx_Leave);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(136, 50);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 18);
            this.label6.TabIndex = 2;
            this.label6.Text = "I:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsRow
            // 
            this.txtUsRow.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsRow.Location = new System.Drawing.Point(173, 77);
            this.txtUsRow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsRow.Name = "txtUsRow";
            this.txtUsRow.Size = new System.Drawing.Size(73, 23);
            this.txtUsRow.TabIndex = 5;
            this.toolTipBCStructure.SetToolTip(this.txtUsRow, "Please hit enter to update data");
            this.txtUsRow.Leave += new System.EventHandler(this.txtUsRow_Leave);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(129, 79);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 18);
            this.label7.TabIndex = 4;
            this.label7.Text = "J:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsCol
            // 
            this.txtUsCol.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsCol.Location = new System.Drawing.Point(173, 48);
            this.txtUsCol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsCol.Name = "txtUsCol";
            this.txtUsCol.Size = new System.Drawing.Size(73, 23);
            this.txtUsCol.TabIndex = 3;
            this.toolTipBCStructure.SetToolTip(this.txtUsCol, "Please hit enter to update data");
            this.txtUsCol.Leave += new System.EventHandler(this.txtUsCol_Leave);
            // 
            // txtUsDepth
            // 
            this.txtUsDepth.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsDepth.Location = new System.Drawing.Point(405, 48);
            this.txtUsDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsDepth.Name = "txtUsDepth";
            this.txtUsDepth.ReadOnly = true;
            this.txtUsDepth.Size = new System.Drawing.Size(73, 23);
            this.txtUsDepth.TabIndex = 10;
            this.txtUsDepth.TabStop = false;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(253, 50);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(150, 18);
            this.label9.TabIndex = 9;
            this.label9.Text = "Depth (m):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(253, 79);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(150, 18);
            this.label10.TabIndex = 12;
            this.label10.Text = "Initial WSEL (m):";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsBottom
            // 
            this.txtUsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtUsBottom.Location = new System.Drawing.Point(405, 22);
            this.txtUsBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUsBottom.Name = "txtUsBottom";
            this.txtUsBottom.ReadOnly = true;
            this.txtUsBottom.Size = new System.Drawing.Size(73, 23);
            this.txtUsBottom.TabIndex = 8;
            this.txtUsBottom.TabStop = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(253, 24);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(150, 18);
            this.label8.TabIndex = 7;
            this.label8.Text = "Bottom Elevation (m):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(888, 330);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 36;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbxTimeControlOption
            // 
            this.cbxTimeControlOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTimeControlOption.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxTimeControlOption.FormattingEnabled = true;
            this.cbxTimeControlOption.Items.AddRange(new object[] {
            "Culvert",
            "Orifice",
            "Sluice Gate",
            "Sharp Crested Weir",
            "Broad Crested Weir"});
            this.cbxTimeControlOption.Location = new System.Drawing.Point(124, 24);
            this.cbxTimeControlOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxTimeControlOption.Name = "cbxTimeControlOption";
            this.cbxTimeControlOption.Size = new System.Drawing.Size(294, 23);
            this.cbxTimeControlOption.TabIndex = 6;
            this.cbxTimeControlOption.SelectedIndexChanged += new System.EventHandler(this.cbxTimeControlOption_SelectedIndexChanged);
            // 
            // btnAllTimeControl
            // 
            this.btnAllTimeControl.Location = new System.Drawing.Point(430, 23);
            this.btnAllTimeControl.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAllTimeControl.Name = "btnAllTimeControl";
            this.btnAllTimeControl.Size = new System.Drawing.Size(51, 24);
            this.btnAllTimeControl.TabIndex = 4;
            this.btnAllTimeControl.Text = "All";
            this.toolTipBCStructure.SetToolTip(this.btnAllTimeControl, "Assign current cell time control to all other cells");
            this.btnAllTimeControl.UseVisualStyleBackColor = true;
            this.btnAllTimeControl.Click += new System.EventHandler(this.btnAllTimeControl_Click);
            // 
            // btnLocations
            // 
            this.btnLocations.Location = new System.Drawing.Point(251, 82);
            this.btnLocations.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLocations.Name = "btnLocations";
            this.btnLocations.Size = new System.Drawing.Size(115, 27);
            this.btnLocations.TabIndex = 5;
            this.btnLocations.Text = "Control Locations";
            this.btnLocations.UseVisualStyleBackColor = true;
            this.btnLocations.Visible = false;
            this.btnLocations.Click += new System.EventHandler(this.BtnEditLocation_Click);
            // 
            // btnAllTimeCTLRules
            // 
            this.btnAllTimeCTLRules.Location = new System.Drawing.Point(430, 54);
            this.btnAllTimeCTLRules.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAllTimeCTLRules.Name = "btnAllTimeCTLRules";
            this.btnAllTimeCTLRules.Size = new System.Drawing.Size(51, 24);
            this.btnAllTimeCTLRules.TabIndex = 4;
            this.btnAllTimeCTLRules.Text = "All";
            this.toolTipBCStructure.SetToolTip(this.btnAllTimeCTLRules, "Assign current cell control rule settings to all other cells");
            this.btnAllTimeCTLRules.UseVisualStyleBackColor = true;
            this.btnAllTimeCTLRules.Click += new System.EventHandler(this.btnAllTimeCTL_Click);
            // 
            // cbxTimeControlRules
            // 
            this.cbxTimeControlRules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTimeControlRules.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxTimeControlRules.FormattingEnabled = true;
            this.cbxTimeControlRules.Location = new System.Drawing.Point(124, 55);
            this.cbxTimeControlRules.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxTimeControlRules.Name = "cbxTimeControlRules";
            this.cbxTimeControlRules.Size = new System.Drawing.Size(161, 23);
            this.cbxTimeControlRules.TabIndex = 1;
            this.cbxTimeControlRules.SelectedIndexChanged += new System.EventHandler(this.cbxTimeCTL_SelectedIndexChanged);
            // 
            // btnInitTimeCTL
            // 
            this.btnInitTimeCTL.Location = new System.Drawing.Point(374, 82);
            this.btnInitTimeCTL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInitTimeCTL.Name = "btnInitTimeCTL";
            this.btnInitTimeCTL.Size = new System.Drawing.Size(107, 27);
            this.btnInitTimeCTL.TabIndex = 6;
            this.btnInitTimeCTL.Text = "Initial Conditions";
            this.btnInitTimeCTL.UseVisualStyleBackColor = true;
            this.btnInitTimeCTL.Click += new System.EventHandler(this.btnInitTimeCTL_Click);
            // 
            // btnEditRule
            // 
            this.btnEditRule.Location = new System.Drawing.Point(374, 54);
            this.btnEditRule.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEditRule.Name = "btnEditRule";
            this.btnEditRule.Size = new System.Drawing.Size(51, 24);
            this.btnEditRule.TabIndex = 2;
            this.btnEditRule.Text = "Edit";
            this.btnEditRule.UseVisualStyleBackColor = true;
            this.btnEditRule.Click += new System.EventHandler(this.btnEditRule_Click);
            // 
            // lblTableCaption
            // 
            this.lblTableCaption.Location = new System.Drawing.Point(1, 57);
            this.lblTableCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTableCaption.Name = "lblTableCaption";
            this.lblTableCaption.Size = new System.Drawing.Size(122, 18);
            this.lblTableCaption.TabIndex = 0;
            this.lblTableCaption.Text = "Control Rules:";
            this.lblTableCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 24);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(118, 23);
            this.label4.TabIndex = 5;
            this.label4.Text = "Options:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpRatingTable
            // 
            this.grpRatingTable.Controls.Add(this.txtAccel);
            this.grpRatingTable.Controls.Add(this.txtHCTLDA);
            this.grpRatingTable.Controls.Add(this.lblAccel);
            this.grpRatingTable.Controls.Add(this.txtHCTLUA);
            this.grpRatingTable.Controls.Add(this.lblHCTLDA);
            this.grpRatingTable.Controls.Add(this.lblHCTLUA);
            this.grpRatingTable.Controls.Add(this.cbxTable);
            this.grpRatingTable.Controls.Add(this.btnApplyAll);
            this.grpRatingTable.Controls.Add(this.btnRatingTableEdit);
            this.grpRatingTable.Controls.Add(this.lblEquation);
            this.grpRatingTable.Location = new System.Drawing.Point(17, 161);
            this.grpRatingTable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpRatingTable.Name = "grpRatingTable";
            this.grpRatingTable.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpRatingTable.Size = new System.Drawing.Size(538, 146);
            this.grpRatingTable.TabIndex = 30;
            this.grpRatingTable.TabStop = false;
            this.grpRatingTable.Text = "Flow Computation Methods";
            // 
            // txtAccel
            // 
            this.txtAccel.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtAccel.Location = new System.Drawing.Point(252, 114);
            this.txtAccel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAccel.Name = "txtAccel";
            this.txtAccel.Size = new System.Drawing.Size(73, 23);
            this.txtAccel.TabIndex = 10;
            this.toolTipBCStructure.SetToolTip(this.txtAccel, "Acceleration multiplier, AQCTL*QCTL*QCTL.  See code for more information.");
            // 
            // txtHCTLDA
            // 
            this.txtHCTLDA.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtHCTLDA.Location = new System.Drawing.Point(252, 84);
            this.txtHCTLDA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHCTLDA.Name = "txtHCTLDA";
            this.txtHCTLDA.Size = new System.Drawing.Size(73, 23);
            this.txtHCTLDA.TabIndex = 5;
            this.txtHCTLDA.Text = "0";
            this.toolTipBCStructure.SetToolTip(this.txtHCTLDA, "Multiplier associated with the current rating table. HCTLUA");
            this.txtHCTLDA.Enter += new System.EventHandler(this.txtMultiplier_Enter);
            this.txtHCTLDA.Leave += new System.EventHandler(this.txtMultiplier_Leave);
            // 
            // lblAccel
            // 
            this.lblAccel.Location = new System.Drawing.Point(81, 116);
            this.lblAccel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAccel.Name = "lblAccel";
            this.lblAccel.Size = new System.Drawing.Size(164, 18);
            this.lblAccel.TabIndex = 9;
            this.lblAccel.Text = "Acceleration Factor:";
            this.lblAccel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHCTLUA
            // 
            this.txtHCTLUA.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtHCTLUA.Location = new System.Drawing.Point(251, 55);
            this.txtHCTLUA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHCTLUA.Name = "txtHCTLUA";
            this.txtHCTLUA.Size = new System.Drawing.Size(73, 23);
            this.txtHCTLUA.TabIndex = 8;
            this.txtHCTLUA.Text = "0";
            this.toolTipBCStructure.SetToolTip(this.txtHCTLUA, "Upstream head adjustemt to account for water surface elevation to lookup table he" +
        "ads.");
            // 
            // lblHCTLDA
            // 
            this.lblHCTLDA.Location = new System.Drawing.Point(7, 86);
            this.lblHCTLDA.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHCTLDA.Name = "lblHCTLDA";
            this.lblHCTLDA.Size = new System.Drawing.Size(238, 18);
            this.lblHCTLDA.TabIndex = 4;
            this.lblHCTLDA.Text = "Downstream Head Offset HCTLDA (m):";
            this.lblHCTLDA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHCTLUA
            // 
            this.lblHCTLUA.Location = new System.Drawing.Point(7, 57);
            this.lblHCTLUA.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHCTLUA.Name = "lblHCTLUA";
            this.lblHCTLUA.Size = new System.Drawing.Size(238, 18);
            this.lblHCTLUA.TabIndex = 7;
            this.lblHCTLUA.Text = "Upstream Head Offset HCTLUA (m):";
            this.lblHCTLUA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTable
            // 
            this.cbxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTable.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxTable.FormattingEnabled = true;
            this.cbxTable.Location = new System.Drawing.Point(148, 24);
            this.cbxTable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxTable.Name = "cbxTable";
            this.cbxTable.Size = new System.Drawing.Size(226, 23);
            this.cbxTable.TabIndex = 1;
            this.cbxTable.SelectedIndexChanged += new System.EventHandler(this.cbxSeries_SelectedIndexChanged);
            // 
            // btnApplyAll
            // 
            this.btnApplyAll.Location = new System.Drawing.Point(446, 23);
            this.btnApplyAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnApplyAll.Name = "btnApplyAll";
            this.btnApplyAll.Size = new System.Drawing.Size(81, 24);
            this.btnApplyAll.TabIndex = 3;
            this.btnApplyAll.Text = "Apply All";
            this.toolTipBCStructure.SetToolTip(this.btnApplyAll, "Apply the current Head Table for all cells in current group.");
            this.btnApplyAll.UseVisualStyleBackColor = true;
            this.btnApplyAll.Click += new System.EventHandler(this.btnApplyAll_Click);
            // 
            // btnRatingTableEdit
            // 
            this.btnRatingTableEdit.Location = new System.Drawing.Point(383, 23);
            this.btnRatingTableEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnRatingTableEdit.Name = "btnRatingTableEdit";
            this.btnRatingTableEdit.Size = new System.Drawing.Size(51, 24);
            this.btnRatingTableEdit.TabIndex = 2;
            this.btnRatingTableEdit.Text = "Edit";
            this.toolTipBCStructure.SetToolTip(this.btnRatingTableEdit, "Edit/View the flow time series tables.");
            this.btnRatingTableEdit.UseVisualStyleBackColor = true;
            this.btnRatingTableEdit.Click += new System.EventHandler(this.btnRatingTableEdit_Click);
            // 
            // lblEquation
            // 
            this.lblEquation.Location = new System.Drawing.Point(20, 24);
            this.lblEquation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblEquation.Name = "lblEquation";
            this.lblEquation.Size = new System.Drawing.Size(125, 23);
            this.lblEquation.TabIndex = 0;
            this.lblEquation.Text = "Physical Equation:";
            this.lblEquation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBoxHLE
            // 
            this.groupBoxHLE.Controls.Add(this.lblHeadLookupEquation2);
            this.groupBoxHLE.Controls.Add(this.lblHeadLookupEquation1);
            this.groupBoxHLE.Location = new System.Drawing.Point(571, 75);
            this.groupBoxHLE.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxHLE.Name = "groupBoxHLE";
            this.groupBoxHLE.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBoxHLE.Size = new System.Drawing.Size(471, 76);
            this.groupBoxHLE.TabIndex = 4;
            this.groupBoxHLE.TabStop = false;
            this.groupBoxHLE.Text = "Head Lookup Equation(s)";
            // 
            // lblHeadLookupEquation2
            // 
            this.lblHeadLookupEquation2.AutoSize = true;
            this.lblHeadLookupEquation2.Location = new System.Drawing.Point(19, 50);
            this.lblHeadLookupEquation2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHeadLookupEquation2.Name = "lblHeadLookupEquation2";
            this.lblHeadLookupEquation2.Size = new System.Drawing.Size(141, 15);
            this.lblHeadLookupEquation2.TabIndex = 6;
            this.lblHeadLookupEquation2.Text = "lblHeadLookupEquation2";
            // 
            // lblHeadLookupEquation1
            // 
            this.lblHeadLookupEquation1.AutoSize = true;
            this.lblHeadLookupEquation1.Location = new System.Drawing.Point(19, 23);
            this.lblHeadLookupEquation1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHeadLookupEquation1.Name = "lblHeadLookupEquation1";
            this.lblHeadLookupEquation1.Size = new System.Drawing.Size(141, 15);
            this.lblHeadLookupEquation1.TabIndex = 5;
            this.lblHeadLookupEquation1.Text = "lblHeadLookupEquation1";
            // 
            // cbxFlowMultiplier
            // 
            this.cbxFlowMultiplier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFlowMultiplier.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxFlowMultiplier.FormattingEnabled = true;
            this.cbxFlowMultiplier.Items.AddRange(new object[] {
            "Q = q(h) [L³/T]",
            "Q = DY * q(h) [L²/T]",
            "Q = DX * q(h) [L²/T]",
            "Q = (DX + DY) * q(h) [L²/T]",
            "Q = (DX * DY) * q(h) [L/T]"});
            this.cbxFlowMultiplier.Location = new System.Drawing.Point(144, 82);
            this.cbxFlowMultiplier.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxFlowMultiplier.Name = "cbxFlowMultiplier";
            this.cbxFlowMultiplier.Size = new System.Drawing.Size(411, 23);
            this.cbxFlowMultiplier.TabIndex = 8;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(17, 84);
            this.label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(126, 18);
            this.label23.TabIndex = 7;
            this.label23.Text = "Flow Multiplier:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1086, 321);
            this.panel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.groupBox6);
            this.groupBox2.Controls.Add(this.grpNavLockFlows);
            this.groupBox2.Controls.Add(this.groupBoxHLE);
            this.groupBox2.Controls.Add(this.chkStd_Masks);
            this.groupBox2.Controls.Add(this.groupBox5);
            this.groupBox2.Controls.Add(this.grpRatingTable);
            this.groupBox2.Controls.Add(this.cbxFlowMultiplier);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.cbxFlowControlType);
            this.groupBox2.Controls.Add(this.label23);
            this.groupBox2.Controls.Add(this.txtGroupName);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(4, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(1072, 315);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Boundary Group Conditions";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.btnLocations);
            this.groupBox6.Controls.Add(this.cbxTimeControlOption);
            this.groupBox6.Controls.Add(this.btnEditRule);
            this.groupBox6.Controls.Add(this.lblTableCaption);
            this.groupBox6.Controls.Add(this.btnInitTimeCTL);
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.btnAllTimeCTLRules);
            this.groupBox6.Controls.Add(this.cbxTimeControlRules);
            this.groupBox6.Controls.Add(this.btnAllTimeControl);
            this.groupBox6.Location = new System.Drawing.Point(571, 191);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(489, 116);
            this.groupBox6.TabIndex = 40;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Structure Control Operation";
            // 
            // grpNavLockFlows
            // 
            this.grpNavLockFlows.Controls.Add(this.btnCreateHFSnapshots);
            this.grpNavLockFlows.Controls.Add(this.chkDynamicFlows);
            this.grpNavLockFlows.Controls.Add(this.cbxDynFlowWRGrp);
            this.grpNavLockFlows.Controls.Add(this.label22);
            this.grpNavLockFlows.Controls.Add(this.txtTransit);
            this.grpNavLockFlows.Controls.Add(this.label14);
            this.grpNavLockFlows.Location = new System.Drawing.Point(571, 75);
            this.grpNavLockFlows.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpNavLockFlows.Name = "grpNavLockFlows";
            this.grpNavLockFlows.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpNavLockFlows.Size = new System.Drawing.Size(489, 105);
            this.grpNavLockFlows.TabIndex = 39;
            this.grpNavLockFlows.TabStop = false;
            this.grpNavLockFlows.Text = "Navigation Lock Filling/Draining Options";
            // 
            // btnCreateHFSnapshots
            // 
            this.btnCreateHFSnapshots.Location = new System.Drawing.Point(85, 76);
            this.btnCreateHFSnapshots.Margin = new System.Windows.Forms.Padding(2);
            this.btnCreateHFSnapshots.Name = "btnCreateHFSnapshots";
            this.btnCreateHFSnapshots.Size = new System.Drawing.Size(340, 23);
            this.btnCreateHFSnapshots.TabIndex = 21;
            this.btnCreateHFSnapshots.Text = "Create High Frequency Snapshots from Gate Openings";
            this.toolTipBCStructure.SetToolTip(this.btnCreateHFSnapshots, "Creates a high frequency snapshot period for each gate opening in the group\'s con" +
        "trol time series, padded by the lock fill/drain time.  See the \"Linkages\" tab fo" +
        "r the list.");
            this.btnCreateHFSnapshots.UseVisualStyleBackColor = true;
            this.btnCreateHFSnapshots.Click += new System.EventHandler(this.btnCreateHFSnapshots_Click);
            // 
            // chkDynamicFlows
            // 
            this.chkDynamicFlows.Location = new System.Drawing.Point(24, 21);
            this.chkDynamicFlows.Margin = new System.Windows.Forms.Padding(2);
            this.chkDynamicFlows.Name = "chkDynamicFlows";
            this.chkDynamicFlows.Size = new System.Drawing.Size(160, 21);
            this.chkDynamicFlows.TabIndex = 1;
            this.chkDynamicFlows.Text = "Use Dynamic Flows";
            this.toolTipBCStructure.SetToolTip(this.chkDynamicFlows, "If checked, EFDC+ will compute the fill/drain flows using the fill/drain time for " +
        "the withdrawal/return group specified. If not checked, user must provide inflow/" +
        "outlow separately.");
            this.chkDynamicFlows.UseVisualStyleBackColor = true;
            this.chkDynamicFlows.CheckedChanged += new System.EventHandler(this.chkDynamicFlows_CheckedChanged);
            // 
            // cbxDynFlowWRGrp
            // 
            this.cbxDynFlowWRGrp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDynFlowWRGrp.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxDynFlowWRGrp.FormattingEnabled = true;
            this.cbxDynFlowWRGrp.Location = new System.Drawing.Point(283, 43);
            this.cbxDynFlowWRGrp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDynFlowWRGrp.Name = "cbxDynFlowWRGrp";
            this.cbxDynFlowWRGrp.Size = new System.Drawing.Size(198, 23);
            this.cbxDynFlowWRGrp.TabIndex = 8;
            this.toolTipBCStructure.SetToolTip(this.cbxDynFlowWRGrp, "Withdrawal/Return boundary group whose flows fill and empty the lock.");
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(7, 45);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(270, 18);
            this.label22.TabIndex = 7;
            this.label22.Text = "Withdrawal/Return Group for Filling/Emptying:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTransit
            // 
            this.txtTransit.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtTransit.Location = new System.Drawing.Point(428, 17);
            this.txtTransit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTransit.Name = "txtTransit";
            this.txtTransit.Size = new System.Drawing.Size(53, 23);
            this.txtTransit.TabIndex = 6;
            this.txtTransit.Text = "1";
            this.toolTipBCStructure.SetToolTip(this.txtTransit, "Typical time to fill or drain the lock between pools.");
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(220, 19);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(197, 18);
            this.label14.TabIndex = 2;
            this.label14.Text = "Time to Fill/Drain the Lock (s):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkStd_Masks
            // 
            this.chkStd_Masks.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkStd_Masks.Checked = true;
            this.chkStd_Masks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkStd_Masks.Location = new System.Drawing.Point(106, 115);
            this.chkStd_Masks.Margin = new System.Windows.Forms.Padding(2);
            this.chkStd_Masks.Name = "chkStd_Masks";
            this.chkStd_Masks.Size = new System.Drawing.Size(449, 21);
            this.chkStd_Masks.TabIndex = 9;
            this.chkStd_Masks.Text = "Use Default Masks to Control U/D Flow";
            this.chkStd_Masks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTipBCStructure.SetToolTip(this.chkStd_Masks, "If not checked, user must manually assign masks to control flow distribution.");
            this.chkStd_Masks.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txtGroupCount);
            this.groupBox5.Controls.Add(this.txtTableCount);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Location = new System.Drawing.Point(571, 16);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(489, 51);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "General Information";
            // 
            // txtGroupCount
            // 
            this.txtGroupCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtGroupCount.Location = new System.Drawing.Point(158, 18);
            this.txtGroupCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupCount.Name = "txtGroupCount";
            this.txtGroupCount.ReadOnly = true;
            this.txtGroupCount.Size = new System.Drawing.Size(50, 23);
            this.txtGroupCount.TabIndex = 2;
            this.txtGroupCount.TabStop = false;
            // 
            // txtTableCount
            // 
            this.txtTableCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtTableCount.Location = new System.Drawing.Point(441, 18);
            this.txtTableCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTableCount.Name = "txtTableCount";
            this.txtTableCount.ReadOnly = true;
            this.txtTableCount.Size = new System.Drawing.Size(40, 23);
            this.txtTableCount.TabIndex = 4;
            this.txtTableCount.TabStop = false;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(7, 20);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(147, 18);
            this.label11.TabIndex = 1;
            this.label11.Text = "Number of Groups:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(231, 20);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(186, 18);
            this.label5.TabIndex = 3;
            this.label5.Text = "Number of Rating Tables:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(13, 53);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(130, 18);
            this.label12.TabIndex = 3;
            this.label12.Text = "Flow Control Type:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFlowControlType
            // 
            this.cbxFlowControlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFlowControlType.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxFlowControlType.FormattingEnabled = true;
            this.cbxFlowControlType.Items.AddRange(new object[] {
            "Flow derived from Upstream Depth",
            "Flow derived from Upstream and Downstream  Elevation Difference",
            "Flow derived from Elev. Dif. with Flow Accelerations",
            "Flow derived from Upstream and Downstream Elevations",
            "Flow derived from Upstream Depth with Low Chord",
            "Flow derived from Elevation Difference with Low Chord"});
            this.cbxFlowControlType.Location = new System.Drawing.Point(144, 52);
            this.cbxFlowControlType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxFlowControlType.Name = "cbxFlowControlType";
            this.cbxFlowControlType.Size = new System.Drawing.Size(411, 23);
            this.cbxFlowControlType.TabIndex = 4;
            this.cbxFlowControlType.SelectedIndexChanged += new System.EventHandler(this.cbxFlowControlType_SelectedIndexChanged);
            this.cbxFlowControlType.Leave += new System.EventHandler(this.cbxFlowControlType_Leave);
            // 
            // txtGroupName
            // 
            this.txtGroupName.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.txtGroupName.Location = new System.Drawing.Point(144, 23);
            this.txtGroupName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(411, 23);
            this.txtGroupName.TabIndex = 2;
            this.txtGroupName.TextChanged += new System.EventHandler(this.txtGroupName_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 24);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(133, 18);
            this.label3.TabIndex = 1;
            this.label3.Text = "Group Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // errorProviderBcStructure
            // 
            this.errorProviderBcStructure.ContainerControl = this;
            // 
            // frmBcStructure
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1094, 697);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBcStructure";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "240320748";
            this.Text = "Hydraulic Structure Boundary Conditions";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmBcStructure_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmBcStructure_HelpRequested);
            this.panel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpRatingTable.ResumeLayout(false);
            this.grpRatingTable.PerformLayout();
            this.groupBoxHLE.ResumeLayout(false);
            this.groupBoxHLE.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.grpNavLockFlows.ResumeLayout(false);
            this.grpNavLockFlows.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderBcStructure)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
