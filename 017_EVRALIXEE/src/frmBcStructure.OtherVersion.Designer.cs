using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using System.ComponentModel;

namespace EVRALIX.EE
{
    public partial class frmBcStructure : frmBase
    {
        /// <summary>
        /// This method is called by the Form to do initialization of form controls.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panel2 = new System.Windows.Forms.Panel();
            btnUpdateAllCells = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            cbxTimeControlOption = new System.Windows.Forms.ComboBox();
            btnAllTimeControl = new System.Windows.Forms.Button();
            groupBox6 = new System.Windows.Forms.GroupBox();
            btnLocations = new System.Windows.Forms.Button();
            btnAllTimeCTLRules = new System.Windows.Forms.Button();
            cbxTimeControlRules = new System.Windows.Forms.ComboBox();
            btnInitTimeCTL = new System.Windows.Forms.Button();
            btnEditRule = new System.Windows.Forms.Button();
            lblTableCaption = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            lblMinimumNumberTimeStep = new System.Windows.Forms.Label();
            groupBox4 = new System.Windows.Forms.GroupBox();
            txtDsWSEL = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            txtDsRow = new System.Windows.Forms.TextBox();
            txtDsIdx = new System.Windows.Forms.TextBox();
            label17 = new System.Windows.Forms.Label();
            txtHQCTLD = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            txtDsCol = new System.Windows.Forms.TextBox();
            label19 = new System.Windows.Forms.Label();
            label20 = new System.Windows.Forms.Label();
            txtDsDepth = new System.Windows.Forms.TextBox();
            txtDsBottom = new System.Windows.Forms.TextBox();
            label21 = new System.Windows.Forms.Label();
            lblLowChordElevation = new System.Windows.Forms.Label();
            txtMinimumNumberTimeStep = new System.Windows.Forms.TextBox();
            txtLowChordElevation = new System.Windows.Forms.TextBox();
            txtCellCount = new System.Windows.Forms.TextBox();
            btnLowChordEAll = new System.Windows.Forms.Button();
            label13 = new System.Windows.Forms.Label();
            btnCellRemoveAll = new System.Windows.Forms.Button();
            grpRatingTable = new System.Windows.Forms.GroupBox();
            txtAccel = new System.Windows.Forms.TextBox();
            txtHCTLDA = new System.Windows.Forms.TextBox();
            lblAccel = new System.Windows.Forms.Label();
            txtHCTLUA = new System.Windows.Forms.TextBox();
            lblHCTLDA = new System.Windows.Forms.Label();
            lblHCTLUA = new System.Windows.Forms.Label();
            cbxTable = new System.Windows.Forms.ComboBox();
            btnApplyAll = new System.Windows.Forms.Button();
            btnRatingTableEdit = new System.Windows.Forms.Button();
            lblEquation = new System.Windows.Forms.Label();
            btnCellRemove = new System.Windows.Forms.Button();
            btnCellAdd = new System.Windows.Forms.Button();
            hsbCell = new System.Windows.Forms.HScrollBar();
            txtCellNum = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            btnSet = new System.Windows.Forms.Button();
            txtQCTLMU = new System.Windows.Forms.TextBox();
            label25 = new System.Windows.Forms.Label();
            txtUsWSEL = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            txtHQCTLU = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            txtUsIdx = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            txtUsRow = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            txtUsCol = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            txtUsDepth = new System.Windows.Forms.TextBox();
            txtUsBottom = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            btnOK = new System.Windows.Forms.Button();
            groupBoxHLE = new System.Windows.Forms.GroupBox();
            lblHeadLookupEquation2 = new System.Windows.Forms.Label();
            lblHeadLookupEquation1 = new System.Windows.Forms.Label();
            cbxFlowMultiplier = new System.Windows.Forms.ComboBox();
            label23 = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            grpNavLockFlows = new System.Windows.Forms.GroupBox();
            txtFilling = new System.Windows.Forms.TextBox();
            label22 = new System.Windows.Forms.Label();
            txtTransit = new System.Windows.Forms.TextBox();
            label14 = new System.Windows.Forms.Label();
            groupBox5 = new System.Windows.Forms.GroupBox();
            txtGroupCount = new System.Windows.Forms.TextBox();
            txtTableCount = new System.Windows.Forms.TextBox();
            label11 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            chkStd_Masks = new System.Windows.Forms.CheckBox();
            label12 = new System.Windows.Forms.Label();
            cbxFlowControlType = new System.Windows.Forms.ComboBox();
            txtGroupName = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            errorProviderBcStructure = new System.Windows.Forms.ErrorProvider(components);
            toolTipBCStructure = new System.Windows.Forms.ToolTip(components);
            panel2.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox6.SuspendLayout();
            groupBox4.SuspendLayout();
            grpRatingTable.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBoxHLE.SuspendLayout();
            panel1.SuspendLayout();
            grpNavLockFlows.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProviderBcStructure).BeginInit();
            SuspendLayout();
            // 
            // panel2
            // 
            panel2.Controls.Add(btnUpdateAllCells);
            panel2.Controls.Add(btnCancel);
            panel2.Controls.Add(groupBox1);
            panel2.Controls.Add(btnOK);
            panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(0, 158);
            panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(1073, 461);
            panel2.TabIndex = 2;
            // 
            // btnUpdateAllCells
            // 
            btnUpdateAllCells.Location = new System.Drawing.Point(694, 422);
            btnUpdateAllCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnUpdateAllCells.Name = "btnUpdateAllCells";
            btnUpdateAllCells.Size = new System.Drawing.Size(88, 27);
            btnUpdateAllCells.TabIndex = 39;
            btnUpdateAllCells.Text = "Update All";
            toolTipBCStructure.SetToolTip(btnUpdateAllCells, "Update current setting for all cells  in current group.");
            btnUpdateAllCells.UseVisualStyleBackColor = true;
            btnUpdateAllCells.Visible = false;
            btnUpdateAllCells.Click += new System.EventHandler(btnUpdateAllCells_Click);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(968, 422);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 37;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cbxTimeControlOption);
            groupBox1.Controls.Add(btnAllTimeControl);
            groupBox1.Controls.Add(groupBox6);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(lblMinimumNumberTimeStep);
            groupBox1.Controls.Add(groupBox4);
            groupBox1.Controls.Add(lblLowChordElevation);
            groupBox1.Controls.Add(txtMinimumNumberTimeStep);
            groupBox1.Controls.Add(txtLowChordElevation);
            groupBox1.Controls.Add(txtCellCount);
            groupBox1.Controls.Add(btnLowChordEAll);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(btnCellRemoveAll);
            groupBox1.Controls.Add(grpRatingTable);
            groupBox1.Controls.Add(btnCellRemove);
            groupBox1.Controls.Add(btnCellAdd);
            groupBox1.Controls.Add(hsbCell);
            groupBox1.Controls.Add(txtCellNum);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(groupBox3);
            groupBox1.Location = new System.Drawing.Point(4, 0);
            groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Size = new System.Drawing.Size(1062, 413);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Current Boundary Cell";
            // 
            // cbxTimeControlOption
            // 
            cbxTimeControlOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxTimeControlOption.Font = new System.Drawing.Font("Segoe UI", 9F);
            cbxTimeControlOption.FormattingEnabled = true;
            cbxTimeControlOption.Items.AddRange(new object[] { "Culvert", "Orifice", "Sluice Gate", "Sharp Crested Weir", "Broad Crested Weir" });
            cbxTimeControlOption.Location = new System.Drawing.Point(666, 21);
            cbxTimeControlOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxTimeControlOption.Name = "cbxTimeControlOption";
            cbxTimeControlOption.Size = new System.Drawing.Size(313, 23);
            cbxTimeControlOption.TabIndex = 6;
            cbxTimeControlOption.SelectedIndexChanged += new System.EventHandler(cbxTimeControl_SelectedIndexChanged);
            // 
            // btnAllTimeControl
            // 
            btnAllTimeControl.Location = new System.Drawing.Point(988, 20);
            btnAllTimeControl.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnAllTimeControl.Name = "btnAllTimeControl";
            btnAllTimeControl.Size = new System.Drawing.Size(51, 24);
            btnAllTimeControl.TabIndex = 4;
            btnAllTimeControl.Text = "All";
            toolTipBCStructure.SetToolTip(btnAllTimeControl, "Assign current cell time control to all other cells");
            btnAllTimeControl.UseVisualStyleBackColor = true;
            btnAllTimeControl.Click += new System.EventHandler(btnAllTimeControl_Click);
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(btnLocations);
            groupBox6.Controls.Add(btnAllTimeCTLRules);
            groupBox6.Controls.Add(cbxTimeControlRules);
            groupBox6.Controls.Add(btnInitTimeCTL);
            groupBox6.Controls.Add(btnEditRule);
            groupBox6.Controls.Add(lblTableCaption);
            groupBox6.Location = new System.Drawing.Point(553, 61);
            groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox6.Size = new System.Drawing.Size(486, 88);
            groupBox6.TabIndex = 29;
            groupBox6.TabStop = false;
            groupBox6.Text = "Time-Variable Hydraulic Structure Control";
            // 
            // btnLocations
            // 
            btnLocations.Location = new System.Drawing.Point(237, 52);
            btnLocations.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnLocations.Name = "btnLocations";
            btnLocations.Size = new System.Drawing.Size(115, 27);
            btnLocations.TabIndex = 5;
            btnLocations.Text = "Control Locations";
            btnLocations.UseVisualStyleBackColor = true;
            btnLocations.Visible = false;
            btnLocations.Click += new System.EventHandler(BtnEditLocation_Click);
            // 
            // btnAllTimeCTLRules
            // 
            btnAllTimeCTLRules.Location = new System.Drawing.Point(418, 21);
            btnAllTimeCTLRules.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnAllTimeCTLRules.Name = "btnAllTimeCTLRules";
            btnAllTimeCTLRules.Size = new System.Drawing.Size(51, 24);
            btnAllTimeCTLRules.TabIndex = 4;
            btnAllTimeCTLRules.Text = "All";
            toolTipBCStructure.SetToolTip(btnAllTimeCTLRules, "Assign current cell control rule settings to all other cells");
            btnAllTimeCTLRules.UseVisualStyleBackColor = true;
            btnAllTimeCTLRules.Click += new System.EventHandler(btnAllTimeCTL_Click);
            // 
            // cbxTimeControlRules
            // 
            cbxTimeControlRules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxTimeControlRules.Font = new System.Drawing.Font("Segoe UI", 9F);
            cbxTimeControlRules.FormattingEnabled = true;
            cbxTimeControlRules.Location = new System.Drawing.Point(133, 22);
            cbxTimeControlRules.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxTimeControlRules.Name = "cbxTimeControlRules";
            cbxTimeControlRules.Size = new System.Drawing.Size(219, 23);
            cbxTimeControlRules.TabIndex = 1;
            cbxTimeControlRules.SelectedIndexChanged += new System.EventHandler(cbxTimeCTL_SelectedIndexChanged);
            // 
            // btnInitTimeCTL
            // 
            btnInitTimeCTL.Location = new System.Drawing.Point(362, 52);
            btnInitTimeCTL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnInitTimeCTL.Name = "btnInitTimeCTL";
            btnInitTimeCTL.Size = new System.Drawing.Size(107, 27);
            btnInitTimeCTL.TabIndex = 6;
            btnInitTimeCTL.Text = "Initial Conditions";
            btnInitTimeCTL.UseVisualStyleBackColor = true;
            btnInitTimeCTL.Click += new System.EventHandler(btnInitTimeCTL_Click);
            // 
            // btnEditRule
            // 
            btnEditRule.Location = new System.Drawing.Point(362, 21);
            btnEditRule.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnEditRule.Name = "btnEditRule";
            btnEditRule.Size = new System.Drawing.Size(51, 24);
            btnEditRule.TabIndex = 2;
            btnEditRule.Text = "Edit";
            btnEditRule.UseVisualStyleBackColor = true;
            btnEditRule.Click += new System.EventHandler(btnEditRule_Click);
            // 
            // lblTableCaption
            // 
            lblTableCaption.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblTableCaption.Location = new System.Drawing.Point(8, 21);
            lblTableCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblTableCaption.Name = "lblTableCaption";
            lblTableCaption.Size = new System.Drawing.Size(122, 18);
            lblTableCaption.TabIndex = 0;
            lblTableCaption.Text = "Control Rules:";
            lblTableCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label4.Location = new System.Drawing.Point(547, 21);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(118, 23);
            label4.TabIndex = 5;
            label4.Text = "Time Control:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMinimumNumberTimeStep
            // 
            lblMinimumNumberTimeStep.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblMinimumNumberTimeStep.Location = new System.Drawing.Point(567, 359);
            lblMinimumNumberTimeStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblMinimumNumberTimeStep.Name = "lblMinimumNumberTimeStep";
            lblMinimumNumberTimeStep.Size = new System.Drawing.Size(324, 18);
            lblMinimumNumberTimeStep.TabIndex = 34;
            lblMinimumNumberTimeStep.Text = "Minimum Number of Timesteps Above Low Chord:";
            lblMinimumNumberTimeStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(txtDsWSEL);
            groupBox4.Controls.Add(label16);
            groupBox4.Controls.Add(txtDsRow);
            groupBox4.Controls.Add(txtDsIdx);
            groupBox4.Controls.Add(label17);
            groupBox4.Controls.Add(txtHQCTLD);
            groupBox4.Controls.Add(label24);
            groupBox4.Controls.Add(label18);
            groupBox4.Controls.Add(txtDsCol);
            groupBox4.Controls.Add(label19);
            groupBox4.Controls.Add(label20);
            groupBox4.Controls.Add(txtDsDepth);
            groupBox4.Controls.Add(txtDsBottom);
            groupBox4.Controls.Add(label21);
            groupBox4.Location = new System.Drawing.Point(277, 105);
            groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox4.Size = new System.Drawing.Size(254, 235);
            groupBox4.TabIndex = 16;
            groupBox4.TabStop = false;
            groupBox4.Text = "Downstream Cell";
            // 
            // txtDsWSEL
            // 
            txtDsWSEL.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtDsWSEL.Location = new System.Drawing.Point(171, 172);
            txtDsWSEL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDsWSEL.Name = "txtDsWSEL";
            txtDsWSEL.ReadOnly = true;
            txtDsWSEL.Size = new System.Drawing.Size(73, 23);
            txtDsWSEL.TabIndex = 11;
            txtDsWSEL.TabStop = false;
            // 
            // label16
            // 
            label16.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label16.Location = new System.Drawing.Point(126, 21);
            label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(41, 18);
            label16.TabIndex = 0;
            label16.Text = "L:";
            label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsRow
            // 
            txtDsRow.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtDsRow.Location = new System.Drawing.Point(171, 82);
            txtDsRow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDsRow.Name = "txtDsRow";
            txtDsRow.Size = new System.Drawing.Size(73, 23);
            txtDsRow.TabIndex = 5;
            toolTipBCStructure.SetToolTip(txtDsRow, "Please hit enter to update data");
            txtDsRow.KeyDown += new System.Windows.Forms.KeyEventHandler(txtDsRow_KeyDown);
            txtDsRow.Leave += new System.EventHandler(txtDsRow_Leave);
            // 
            // txtDsIdx
            // 
            txtDsIdx.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtDsIdx.Location = new System.Drawing.Point(171, 22);
            txtDsIdx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDsIdx.Name = "txtDsIdx";
            txtDsIdx.Size = new System.Drawing.Size(73, 23);
            txtDsIdx.TabIndex = 1;
            toolTipBCStructure.SetToolTip(txtDsIdx, "Please hit enter to update data");
            txtDsIdx.KeyDown += new System.Windows.Forms.KeyEventHandler(txtDsIdx_KeyDown);
            txtDsIdx.Leave += new System.EventHandler(txtDsIdx_Leave);
            // 
            // label17
            // 
            label17.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label17.Location = new System.Drawing.Point(131, 51);
            label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(36, 18);
            label17.TabIndex = 2;
            label17.Text = "I:";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHQCTLD
            // 
            txtHQCTLD.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtHQCTLD.Location = new System.Drawing.Point(171, 202);
            txtHQCTLD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtHQCTLD.Name = "txtHQCTLD";
            txtHQCTLD.Size = new System.Drawing.Size(73, 23);
            txtHQCTLD.TabIndex = 13;
            txtHQCTLD.Text = "0";
            txtHQCTLD.KeyDown += new System.Windows.Forms.KeyEventHandler(txtHQCTLD_KeyDown);
            // 
            // label24
            // 
            label24.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label24.Location = new System.Drawing.Point(8, 204);
            label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(159, 18);
            label24.TabIndex = 12;
            label24.Text = "Head Offset HQCTLD (m):";
            label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            label18.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label18.Location = new System.Drawing.Point(126, 81);
            label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(41, 18);
            label18.TabIndex = 4;
            label18.Text = "J:";
            label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsCol
            // 
            txtDsCol.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtDsCol.Location = new System.Drawing.Point(171, 52);
            txtDsCol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDsCol.Name = "txtDsCol";
            txtDsCol.Size = new System.Drawing.Size(73, 23);
            txtDsCol.TabIndex = 3;
            toolTipBCStructure.SetToolTip(txtDsCol, "Please hit enter to update data");
            txtDsCol.KeyDown += new System.Windows.Forms.KeyEventHandler(txtDsCol_KeyDown);
            txtDsCol.Leave += new System.EventHandler(txtDsCol_Leave);
            // 
            // label19
            // 
            label19.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label19.Location = new System.Drawing.Point(41, 174);
            label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(126, 18);
            label19.TabIndex = 10;
            label19.Text = "Initial WSEL (m):";
            label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            label20.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label20.Location = new System.Drawing.Point(41, 144);
            label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(126, 18);
            label20.TabIndex = 8;
            label20.Text = "Depth (m):";
            label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsDepth
            // 
            txtDsDepth.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtDsDepth.Location = new System.Drawing.Point(171, 142);
            txtDsDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDsDepth.Name = "txtDsDepth";
            txtDsDepth.ReadOnly = true;
            txtDsDepth.Size = new System.Drawing.Size(73, 23);
            txtDsDepth.TabIndex = 9;
            txtDsDepth.TabStop = false;
            // 
            // txtDsBottom
            // 
            txtDsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtDsBottom.Location = new System.Drawing.Point(171, 112);
            txtDsBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDsBottom.Name = "txtDsBottom";
            txtDsBottom.ReadOnly = true;
            txtDsBottom.Size = new System.Drawing.Size(73, 23);
            txtDsBottom.TabIndex = 7;
            txtDsBottom.TabStop = false;
            // 
            // label21
            // 
            label21.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label21.Location = new System.Drawing.Point(23, 114);
            label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(144, 18);
            label21.TabIndex = 6;
            label21.Text = "Bottom Elevation (m):";
            label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLowChordElevation
            // 
            lblLowChordElevation.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblLowChordElevation.Location = new System.Drawing.Point(703, 327);
            lblLowChordElevation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblLowChordElevation.Name = "lblLowChordElevation";
            lblLowChordElevation.Size = new System.Drawing.Size(189, 18);
            lblLowChordElevation.TabIndex = 31;
            lblLowChordElevation.Text = "Low Chord Elevation (m):";
            lblLowChordElevation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinimumNumberTimeStep
            // 
            txtMinimumNumberTimeStep.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtMinimumNumberTimeStep.Location = new System.Drawing.Point(893, 359);
            txtMinimumNumberTimeStep.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtMinimumNumberTimeStep.Name = "txtMinimumNumberTimeStep";
            txtMinimumNumberTimeStep.Size = new System.Drawing.Size(73, 23);
            txtMinimumNumberTimeStep.TabIndex = 35;
            txtMinimumNumberTimeStep.Text = "0";
            toolTipBCStructure.SetToolTip(txtMinimumNumberTimeStep, "Once the Low Chord is reached, this is the minimum number of time steps to keep active.  Ctrl-A to set all cells.");
            // 
            // txtLowChordElevation
            // 
            txtLowChordElevation.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtLowChordElevation.Location = new System.Drawing.Point(893, 327);
            txtLowChordElevation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtLowChordElevation.Name = "txtLowChordElevation";
            txtLowChordElevation.Size = new System.Drawing.Size(73, 23);
            txtLowChordElevation.TabIndex = 32;
            txtLowChordElevation.Text = "0";
            toolTipBCStructure.SetToolTip(txtLowChordElevation, "The elevation above which the rating curve is activated.  Ctrl-A to set all cells.");
            txtLowChordElevation.KeyDown += new System.Windows.Forms.KeyEventHandler(txtLowChordElevation_KeyDown);
            // 
            // txtCellCount
            // 
            txtCellCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtCellCount.Location = new System.Drawing.Point(139, 21);
            txtCellCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCellCount.Name = "txtCellCount";
            txtCellCount.ReadOnly = true;
            txtCellCount.Size = new System.Drawing.Size(66, 23);
            txtCellCount.TabIndex = 3;
            // 
            // btnLowChordEAll
            // 
            btnLowChordEAll.Location = new System.Drawing.Point(975, 326);
            btnLowChordEAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnLowChordEAll.Name = "btnLowChordEAll";
            btnLowChordEAll.Size = new System.Drawing.Size(51, 24);
            btnLowChordEAll.TabIndex = 33;
            btnLowChordEAll.Text = "All";
            toolTipBCStructure.SetToolTip(btnLowChordEAll, "Apply the current low chord elevations and steps for all cells in current group.");
            btnLowChordEAll.UseVisualStyleBackColor = true;
            btnLowChordEAll.Click += new System.EventHandler(btnLowChordEAll_Click);
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(4, 21);
            label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(134, 23);
            label13.TabIndex = 2;
            label13.Text = "Number of Cells:";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCellRemoveAll
            // 
            btnCellRemoveAll.Location = new System.Drawing.Point(388, 19);
            btnCellRemoveAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCellRemoveAll.Name = "btnCellRemoveAll";
            btnCellRemoveAll.Size = new System.Drawing.Size(82, 27);
            btnCellRemoveAll.TabIndex = 6;
            btnCellRemoveAll.Text = "Remove All";
            toolTipBCStructure.SetToolTip(btnCellRemoveAll, "Remove all the cells but keep the group");
            btnCellRemoveAll.UseVisualStyleBackColor = true;
            btnCellRemoveAll.Click += new System.EventHandler(btnCellRemoveAll_Click);
            // 
            // grpRatingTable
            // 
            grpRatingTable.Controls.Add(txtAccel);
            grpRatingTable.Controls.Add(txtHCTLDA);
            grpRatingTable.Controls.Add(lblAccel);
            grpRatingTable.Controls.Add(txtHCTLUA);
            grpRatingTable.Controls.Add(lblHCTLDA);
            grpRatingTable.Controls.Add(lblHCTLUA);
            grpRatingTable.Controls.Add(cbxTable);
            grpRatingTable.Controls.Add(btnApplyAll);
            grpRatingTable.Controls.Add(btnRatingTableEdit);
            grpRatingTable.Controls.Add(lblEquation);
            grpRatingTable.Location = new System.Drawing.Point(553, 156);
            grpRatingTable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpRatingTable.Name = "grpRatingTable";
            grpRatingTable.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpRatingTable.Size = new System.Drawing.Size(486, 157);
            grpRatingTable.TabIndex = 30;
            grpRatingTable.TabStop = false;
            grpRatingTable.Text = "Rating Table/Flow Lookup Table";
            // 
            // txtAccel
            // 
            txtAccel.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtAccel.Location = new System.Drawing.Point(252, 121);
            txtAccel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtAccel.Name = "txtAccel";
            txtAccel.Size = new System.Drawing.Size(73, 23);
            txtAccel.TabIndex = 10;
            toolTipBCStructure.SetToolTip(txtAccel, "Acceleration multiplier, AQCTL*QCTL*QCTL.  See code for more information.");
            txtAccel.KeyDown += new System.Windows.Forms.KeyEventHandler(txtAccelerationParam_KeyDown);
            // 
            // txtHCTLDA
            // 
            txtHCTLDA.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtHCTLDA.Location = new System.Drawing.Point(252, 91);
            txtHCTLDA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtHCTLDA.Name = "txtHCTLDA";
            txtHCTLDA.Size = new System.Drawing.Size(73, 23);
            txtHCTLDA.TabIndex = 5;
            txtHCTLDA.Text = "0";
            toolTipBCStructure.SetToolTip(txtHCTLDA, "Multiplier associated with the current rating table. HCTLUA");
            txtHCTLDA.Enter += new System.EventHandler(txtMultiplier_Enter);
            txtHCTLDA.KeyDown += new System.Windows.Forms.KeyEventHandler(txtMultiplier_KeyDown);
            txtHCTLDA.Leave += new System.EventHandler(txtMultiplier_Leave);
            // 
            // lblAccel
            // 
            lblAccel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblAccel.Location = new System.Drawing.Point(85, 123);
            lblAccel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblAccel.Name = "lblAccel";
            lblAccel.Size = new System.Drawing.Size(164, 18);
            lblAccel.TabIndex = 9;
            lblAccel.Text = "Acceleration Factor:";
            lblAccel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHCTLUA
            // 
            txtHCTLUA.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtHCTLUA.Location = new System.Drawing.Point(251, 60);
            txtHCTLUA.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtHCTLUA.Name = "txtHCTLUA";
            txtHCTLUA.Size = new System.Drawing.Size(73, 23);
            txtHCTLUA.TabIndex = 8;
            txtHCTLUA.Text = "0";
            toolTipBCStructure.SetToolTip(txtHCTLUA, "Upstream head adjustemt to account for water surface elevation to lookup table heads.");
            txtHCTLUA.KeyDown += new System.Windows.Forms.KeyEventHandler(txtHCTLUA_KeyDown);
            // 
            // lblHCTLDA
            // 
            lblHCTLDA.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblHCTLDA.Location = new System.Drawing.Point(11, 93);
            lblHCTLDA.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblHCTLDA.Name = "lblHCTLDA";
            lblHCTLDA.Size = new System.Drawing.Size(238, 18);
            lblHCTLDA.TabIndex = 4;
            lblHCTLDA.Text = "Downstream Head Offset HCTLDA (m):";
            lblHCTLDA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHCTLUA
            // 
            lblHCTLUA.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblHCTLUA.Location = new System.Drawing.Point(11, 62);
            lblHCTLUA.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblHCTLUA.Name = "lblHCTLUA";
            lblHCTLUA.Size = new System.Drawing.Size(238, 18);
            lblHCTLUA.TabIndex = 7;
            lblHCTLUA.Text = "Upstream Head Offset HCTLUA (m):";
            lblHCTLUA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTable
            // 
            cbxTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxTable.Font = new System.Drawing.Font("Segoe UI", 9F);
            cbxTable.FormattingEnabled = true;
            cbxTable.Location = new System.Drawing.Point(99, 24);
            cbxTable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxTable.Name = "cbxTable";
            cbxTable.Size = new System.Drawing.Size(226, 23);
            cbxTable.TabIndex = 1;
            cbxTable.SelectedIndexChanged += new System.EventHandler(cbxSeries_SelectedIndexChanged);
            // 
            // btnApplyAll
            // 
            btnApplyAll.Location = new System.Drawing.Point(397, 22);
            btnApplyAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnApplyAll.Name = "btnApplyAll";
            btnApplyAll.Size = new System.Drawing.Size(81, 24);
            btnApplyAll.TabIndex = 3;
            btnApplyAll.Text = "Apply All";
            toolTipBCStructure.SetToolTip(btnApplyAll, "Apply the current Head Table for all cells in current group.");
            btnApplyAll.UseVisualStyleBackColor = true;
            btnApplyAll.Click += new System.EventHandler(btnApplyAll_Click);
            // 
            // btnRatingTableEdit
            // 
            btnRatingTableEdit.Location = new System.Drawing.Point(334, 23);
            btnRatingTableEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnRatingTableEdit.Name = "btnRatingTableEdit";
            btnRatingTableEdit.Size = new System.Drawing.Size(51, 24);
            btnRatingTableEdit.TabIndex = 2;
            btnRatingTableEdit.Text = "Edit";
            toolTipBCStructure.SetToolTip(btnRatingTableEdit, "Edit/View the flow time series tables.");
            btnRatingTableEdit.UseVisualStyleBackColor = true;
            btnRatingTableEdit.Click += new System.EventHandler(btnRatingTableEdit_Click);
            // 
            // lblEquation
            // 
            lblEquation.Anchor = System.Windows.Forms.AnchorStyles.Right;
            lblEquation.Location = new System.Drawing.Point(9, 24);
            lblEquation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblEquation.Name = "lblEquation";
            lblEquation.Size = new System.Drawing.Size(88, 23);
            lblEquation.TabIndex = 0;
            lblEquation.Text = "Equation:";
            lblEquation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCellRemove
            // 
            btnCellRemove.Location = new System.Drawing.Point(300, 19);
            btnCellRemove.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCellRemove.Name = "btnCellRemove";
            btnCellRemove.Size = new System.Drawing.Size(82, 27);
            btnCellRemove.TabIndex = 5;
            btnCellRemove.Text = "Remove";
            toolTipBCStructure.SetToolTip(btnCellRemove, "Delete the current cell from the group");
            btnCellRemove.UseVisualStyleBackColor = true;
            btnCellRemove.Click += new System.EventHandler(btnCellRemove_Click);
            // 
            // btnCellAdd
            // 
            btnCellAdd.Location = new System.Drawing.Point(212, 19);
            btnCellAdd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCellAdd.Name = "btnCellAdd";
            btnCellAdd.Size = new System.Drawing.Size(82, 27);
            btnCellAdd.TabIndex = 4;
            btnCellAdd.Text = "Add";
            toolTipBCStructure.SetToolTip(btnCellAdd, "Add a new cell to the current group");
            btnCellAdd.UseVisualStyleBackColor = true;
            btnCellAdd.Click += new System.EventHandler(btnCellAdd_Click);
            // 
            // hsbCell
            // 
            hsbCell.LargeChange = 1;
            hsbCell.Location = new System.Drawing.Point(212, 62);
            hsbCell.Name = "hsbCell";
            hsbCell.Size = new System.Drawing.Size(309, 23);
            hsbCell.TabIndex = 9;
            hsbCell.Scroll += new System.Windows.Forms.ScrollEventHandler(hsbCell_Scroll);
            hsbCell.ValueChanged += new System.EventHandler(hsbCell_ValueChanged);
            // 
            // txtCellNum
            // 
            txtCellNum.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtCellNum.Location = new System.Drawing.Point(139, 61);
            txtCellNum.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCellNum.Name = "txtCellNum";
            txtCellNum.Size = new System.Drawing.Size(66, 23);
            txtCellNum.TabIndex = 8;
            txtCellNum.KeyDown += new System.Windows.Forms.KeyEventHandler(txtCellNum_KeyDown);
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(7, 61);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(131, 23);
            label1.TabIndex = 7;
            label1.Text = "Current Cell:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(btnSet);
            groupBox3.Controls.Add(txtQCTLMU);
            groupBox3.Controls.Add(label25);
            groupBox3.Controls.Add(txtUsWSEL);
            groupBox3.Controls.Add(label2);
            groupBox3.Controls.Add(txtHQCTLU);
            groupBox3.Controls.Add(label15);
            groupBox3.Controls.Add(txtUsIdx);
            groupBox3.Controls.Add(label6);
            groupBox3.Controls.Add(txtUsRow);
            groupBox3.Controls.Add(label7);
            groupBox3.Controls.Add(txtUsCol);
            groupBox3.Controls.Add(label10);
            groupBox3.Controls.Add(label9);
            groupBox3.Controls.Add(txtUsDepth);
            groupBox3.Controls.Add(txtUsBottom);
            groupBox3.Controls.Add(label8);
            groupBox3.Location = new System.Drawing.Point(10, 105);
            groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox3.Size = new System.Drawing.Size(254, 289);
            groupBox3.TabIndex = 15;
            groupBox3.TabStop = false;
            groupBox3.Text = "Upstream (Outflow) Cell";
            // 
            // btnSet
            // 
            btnSet.Location = new System.Drawing.Point(56, 256);
            btnSet.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnSet.Name = "btnSet";
            btnSet.Size = new System.Drawing.Size(190, 24);
            btnSet.TabIndex = 18;
            btnSet.Text = "Set Flow Splits";
            btnSet.UseVisualStyleBackColor = true;
            btnSet.Click += new System.EventHandler(btnSet_Click);
            // 
            // txtQCTLMU
            // 
            txtQCTLMU.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtQCTLMU.Location = new System.Drawing.Point(173, 227);
            txtQCTLMU.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtQCTLMU.Name = "txtQCTLMU";
            txtQCTLMU.Size = new System.Drawing.Size(73, 23);
            txtQCTLMU.TabIndex = 17;
            txtQCTLMU.Text = "0";
            // 
            // label25
            // 
            label25.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label25.Location = new System.Drawing.Point(7, 227);
            label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(164, 18);
            label25.TabIndex = 16;
            label25.Text = "Flow Split (QCTLMU):";
            label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsWSEL
            // 
            txtUsWSEL.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtUsWSEL.Location = new System.Drawing.Point(173, 167);
            txtUsWSEL.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtUsWSEL.Name = "txtUsWSEL";
            txtUsWSEL.ReadOnly = true;
            txtUsWSEL.Size = new System.Drawing.Size(73, 23);
            txtUsWSEL.TabIndex = 13;
            txtUsWSEL.TabStop = false;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label2.Location = new System.Drawing.Point(133, 19);
            label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(37, 18);
            label2.TabIndex = 0;
            label2.Text = "L:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHQCTLU
            // 
            txtHQCTLU.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtHQCTLU.Location = new System.Drawing.Point(173, 197);
            txtHQCTLU.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtHQCTLU.Name = "txtHQCTLU";
            txtHQCTLU.Size = new System.Drawing.Size(73, 23);
            txtHQCTLU.TabIndex = 15;
            txtHQCTLU.Text = "0";
            txtHQCTLU.KeyDown += new System.Windows.Forms.KeyEventHandler(txtHQCTLU_KeyDown);
            // 
            // label15
            // 
            label15.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label15.Location = new System.Drawing.Point(7, 199);
            label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(164, 18);
            label15.TabIndex = 14;
            label15.Text = "Head Offset HQCTLU (m):";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsIdx
            // 
            txtUsIdx.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtUsIdx.Location = new System.Drawing.Point(173, 17);
            txtUsIdx.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtUsIdx.Name = "txtUsIdx";
            txtUsIdx.Size = new System.Drawing.Size(73, 23);
            txtUsIdx.TabIndex = 1;
            toolTipBCStructure.SetToolTip(txtUsIdx, "Please hit enter to update data");
            txtUsIdx.KeyDown += new System.Windows.Forms.KeyEventHandler(txtUsIdx_KeyDown);
            txtUsIdx.Leave += new System.EventHandler(txtUsIdx_Leave);
            // 
            // label6
            // 
            label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label6.Location = new System.Drawing.Point(136, 49);
            label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(35, 18);
            label6.TabIndex = 2;
            label6.Text = "I:";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsRow
            // 
            txtUsRow.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtUsRow.Location = new System.Drawing.Point(173, 77);
            txtUsRow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtUsRow.Name = "txtUsRow";
            txtUsRow.Size = new System.Drawing.Size(73, 23);
            txtUsRow.TabIndex = 5;
            toolTipBCStructure.SetToolTip(txtUsRow, "Please hit enter to update data");
            txtUsRow.KeyDown += new System.Windows.Forms.KeyEventHandler(txtUsRow_KeyDown);
            txtUsRow.Leave += new System.EventHandler(txtUsRow_Leave);
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label7.Location = new System.Drawing.Point(129, 79);
            label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(42, 18);
            label7.TabIndex = 4;
            label7.Text = "J:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsCol
            // 
            txtUsCol.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtUsCol.Location = new System.Drawing.Point(173, 47);
            txtUsCol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtUsCol.Name = "txtUsCol";
            txtUsCol.Size = new System.Drawing.Size(73, 23);
            txtUsCol.TabIndex = 3;
            toolTipBCStructure.SetToolTip(txtUsCol, "Please hit enter to update data");
            txtUsCol.KeyDown += new System.Windows.Forms.KeyEventHandler(txtUsCol_KeyDown);
            txtUsCol.Leave += new System.EventHandler(txtUsCol_Leave);
            // 
            // label10
            // 
            label10.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label10.Location = new System.Drawing.Point(21, 169);
            label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(150, 18);
            label10.TabIndex = 12;
            label10.Text = "Initial WSEL (m):";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            label9.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label9.Location = new System.Drawing.Point(21, 139);
            label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(150, 18);
            label9.TabIndex = 9;
            label9.Text = "Depth (m):";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsDepth
            // 
            txtUsDepth.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtUsDepth.Location = new System.Drawing.Point(173, 137);
            txtUsDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtUsDepth.Name = "txtUsDepth";
            txtUsDepth.ReadOnly = true;
            txtUsDepth.Size = new System.Drawing.Size(73, 23);
            txtUsDepth.TabIndex = 10;
            txtUsDepth.TabStop = false;
            // 
            // txtUsBottom
            // 
            txtUsBottom.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtUsBottom.Location = new System.Drawing.Point(173, 107);
            txtUsBottom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtUsBottom.Name = "txtUsBottom";
            txtUsBottom.ReadOnly = true;
            txtUsBottom.Size = new System.Drawing.Size(73, 23);
            txtUsBottom.TabIndex = 8;
            txtUsBottom.TabStop = false;
            // 
            // label8
            // 
            label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label8.Location = new System.Drawing.Point(21, 109);
            label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(150, 18);
            label8.TabIndex = 7;
            label8.Text = "Bottom Elevation (m):";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(864, 422);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 36;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // groupBoxHLE
            // 
            groupBoxHLE.Controls.Add(lblHeadLookupEquation2);
            groupBoxHLE.Controls.Add(lblHeadLookupEquation1);
            groupBoxHLE.Location = new System.Drawing.Point(594, 68);
            groupBoxHLE.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBoxHLE.Name = "groupBoxHLE";
            groupBoxHLE.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBoxHLE.Size = new System.Drawing.Size(471, 76);
            groupBoxHLE.TabIndex = 4;
            groupBoxHLE.TabStop = false;
            groupBoxHLE.Text = "Head Lookup Equation(s)";
            // 
            // lblHeadLookupEquation2
            // 
            lblHeadLookupEquation2.AutoSize = true;
            lblHeadLookupEquation2.Location = new System.Drawing.Point(19, 50);
            lblHeadLookupEquation2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblHeadLookupEquation2.Name = "lblHeadLookupEquation2";
            lblHeadLookupEquation2.Size = new System.Drawing.Size(141, 15);
            lblHeadLookupEquation2.TabIndex = 6;
            lblHeadLookupEquation2.Text = "lblHeadLookupEquation2";
            // 
            // lblHeadLookupEquation1
            // 
            lblHeadLookupEquation1.AutoSize = true;
            lblHeadLookupEquation1.Location = new System.Drawing.Point(19, 23);
            lblHeadLookupEquation1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblHeadLookupEquation1.Name = "lblHeadLookupEquation1";
            lblHeadLookupEquation1.Size = new System.Drawing.Size(141, 15);
            lblHeadLookupEquation1.TabIndex = 5;
            lblHeadLookupEquation1.Text = "lblHeadLookupEquation1";
            // 
            // cbxFlowMultiplier
            // 
            cbxFlowMultiplier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxFlowMultiplier.Font = new System.Drawing.Font("Segoe UI", 9F);
            cbxFlowMultiplier.FormattingEnabled = true;
            cbxFlowMultiplier.Items.AddRange(new object[] { "Q = q(h) [L³/T]", "Q = DY * q(h) [L²/T]", "Q = DX * q(h) [L²/T]", "Q = (DX + DY) * q(h) [L²/T]", "Q = (DX * DY) * q(h) [L/T]" });
            cbxFlowMultiplier.Location = new System.Drawing.Point(144, 83);
            cbxFlowMultiplier.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxFlowMultiplier.Name = "cbxFlowMultiplier";
            cbxFlowMultiplier.Size = new System.Drawing.Size(411, 23);
            cbxFlowMultiplier.TabIndex = 8;
            // 
            // label23
            // 
            label23.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label23.Location = new System.Drawing.Point(17, 83);
            label23.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(126, 18);
            label23.TabIndex = 7;
            label23.Text = "Flow Multiplier:";
            label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            panel1.Controls.Add(grpNavLockFlows);
            panel1.Controls.Add(groupBox5);
            panel1.Controls.Add(groupBox2);
            panel1.Controls.Add(groupBoxHLE);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1073, 158);
            panel1.TabIndex = 0;
            // 
            // grpNavLockFlows
            // 
            grpNavLockFlows.Controls.Add(txtFilling);
            grpNavLockFlows.Controls.Add(label22);
            grpNavLockFlows.Controls.Add(txtTransit);
            grpNavLockFlows.Controls.Add(label14);
            grpNavLockFlows.Location = new System.Drawing.Point(594, 61);
            grpNavLockFlows.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpNavLockFlows.Name = "grpNavLockFlows";
            grpNavLockFlows.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpNavLockFlows.Size = new System.Drawing.Size(471, 77);
            grpNavLockFlows.TabIndex = 39;
            grpNavLockFlows.TabStop = false;
            grpNavLockFlows.Text = "Navigation Lock Filling/Draining Options";
            // 
            // txtFilling
            // 
            txtFilling.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtFilling.Location = new System.Drawing.Point(413, 50);
            txtFilling.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtFilling.Name = "txtFilling";
            txtFilling.Size = new System.Drawing.Size(33, 23);
            txtFilling.TabIndex = 8;
            txtFilling.Text = "1";
            toolTipBCStructure.SetToolTip(txtFilling, "Typical time to fill or drain the lock between pools.");
            // 
            // label22
            // 
            label22.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label22.Location = new System.Drawing.Point(4, 52);
            label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(410, 18);
            label22.TabIndex = 7;
            label22.Text = "Withdrawal/Return Group Number to Use for Filling/Emptying Lock:";
            label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTransit
            // 
            txtTransit.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtTransit.Location = new System.Drawing.Point(373, 20);
            txtTransit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtTransit.Name = "txtTransit";
            txtTransit.Size = new System.Drawing.Size(73, 23);
            txtTransit.TabIndex = 6;
            txtTransit.Text = "1";
            toolTipBCStructure.SetToolTip(txtTransit, "Typical time to fill or drain the lock between pools.");
            // 
            // label14
            // 
            label14.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label14.Location = new System.Drawing.Point(176, 22);
            label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(197, 18);
            label14.TabIndex = 2;
            label14.Text = "Time to Fill/Drain the Lock (s):";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(txtGroupCount);
            groupBox5.Controls.Add(txtTableCount);
            groupBox5.Controls.Add(label11);
            groupBox5.Controls.Add(label5);
            groupBox5.Location = new System.Drawing.Point(594, 3);
            groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox5.Size = new System.Drawing.Size(471, 51);
            groupBox5.TabIndex = 2;
            groupBox5.TabStop = false;
            groupBox5.Text = "General Information";
            // 
            // txtGroupCount
            // 
            txtGroupCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtGroupCount.Location = new System.Drawing.Point(158, 18);
            txtGroupCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtGroupCount.Name = "txtGroupCount";
            txtGroupCount.ReadOnly = true;
            txtGroupCount.Size = new System.Drawing.Size(50, 23);
            txtGroupCount.TabIndex = 2;
            txtGroupCount.TabStop = false;
            // 
            // txtTableCount
            // 
            txtTableCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtTableCount.Location = new System.Drawing.Point(423, 18);
            txtTableCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtTableCount.Name = "txtTableCount";
            txtTableCount.ReadOnly = true;
            txtTableCount.Size = new System.Drawing.Size(40, 23);
            txtTableCount.TabIndex = 4;
            txtTableCount.TabStop = false;
            // 
            // label11
            // 
            label11.Location = new System.Drawing.Point(7, 20);
            label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(147, 18);
            label11.TabIndex = 1;
            label11.Text = "Number of Groups:";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(225, 20);
            label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(186, 18);
            label5.TabIndex = 3;
            label5.Text = "Number of Rating Tables:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(chkStd_Masks);
            groupBox2.Controls.Add(cbxFlowMultiplier);
            groupBox2.Controls.Add(label12);
            groupBox2.Controls.Add(cbxFlowControlType);
            groupBox2.Controls.Add(label23);
            groupBox2.Controls.Add(txtGroupName);
            groupBox2.Controls.Add(label3);
            groupBox2.Location = new System.Drawing.Point(4, 3);
            groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Size = new System.Drawing.Size(578, 141);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Boundary Group Conditions";
            // 
            // chkStd_Masks
            // 
            chkStd_Masks.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkStd_Masks.Checked = true;
            chkStd_Masks.CheckState = System.Windows.Forms.CheckState.Checked;
            chkStd_Masks.Location = new System.Drawing.Point(106, 112);
            chkStd_Masks.Margin = new System.Windows.Forms.Padding(2);
            chkStd_Masks.Name = "chkStd_Masks";
            chkStd_Masks.Size = new System.Drawing.Size(449, 21);
            chkStd_Masks.TabIndex = 9;
            chkStd_Masks.Text = "Use Default Masks to Control U/D Flow";
            chkStd_Masks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            toolTipBCStructure.SetToolTip(chkStd_Masks, "If not checked, user must manually assign masks to control flow distribution.");
            chkStd_Masks.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            label12.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label12.Location = new System.Drawing.Point(13, 52);
            label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(130, 18);
            label12.TabIndex = 3;
            label12.Text = "Flow Control Type:";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFlowControlType
            // 
            cbxFlowControlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxFlowControlType.Font = new System.Drawing.Font("Segoe UI", 9F);
            cbxFlowControlType.FormattingEnabled = true;
            cbxFlowControlType.Items.AddRange(new object[] { "Flow derived from Upstream Depth", "Flow derived from Upstream and Downstream  Elevation Difference", "Flow derived from Elev. Dif. with Flow Accelerations", "Flow derived from Upstream and Downstream Elevations", "Flow derived from Upstream Depth with Low Chord", "Flow derived from Elevation Difference with Low Chord" });
            cbxFlowControlType.Location = new System.Drawing.Point(144, 52);
            cbxFlowControlType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxFlowControlType.Name = "cbxFlowControlType";
            cbxFlowControlType.Size = new System.Drawing.Size(411, 23);
            cbxFlowControlType.TabIndex = 4;
            cbxFlowControlType.SelectedIndexChanged += new System.EventHandler(cbxFlowControlType_SelectedIndexChanged);
            cbxFlowControlType.Leave += new System.EventHandler(cbxFlowControlType_Leave);
            // 
            // txtGroupName
            // 
            txtGroupName.Font = new System.Drawing.Font("Segoe UI", 9F);
            txtGroupName.Location = new System.Drawing.Point(144, 23);
            txtGroupName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtGroupName.Name = "txtGroupName";
            txtGroupName.Size = new System.Drawing.Size(411, 23);
            txtGroupName.TabIndex = 2;
            txtGroupName.TextChanged += new System.EventHandler(txtGroupName_TextChanged);
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            label3.Location = new System.Drawing.Point(10, 23);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(133, 18);
            label3.TabIndex = 1;
            label3.Text = "Group Name:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // errorProviderBcStructure
            // 
            errorProviderBcStructure.ContainerControl = this;
            // 
            // frmBcStructure
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1073, 619);
            Controls.Add(panel2);
            Controls.Add(panel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            HelpButton = true;
            Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmBcStructure";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Tag = "240320748";
            Text = "Hydraulic Structure Boundary Conditions";
            HelpButtonClicked += new CancelEventHandler(frmBcStructure_HelpButtonClicked);
            HelpRequested += new HelpEventHandler(frmBcStructure_HelpRequested);
            panel2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox6.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            grpRatingTable.ResumeLayout(false);
            grpRatingTable.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBoxHLE.ResumeLayout(false);
            groupBoxHLE.PerformLayout();
            panel1.ResumeLayout(false);
            grpNavLockFlows.ResumeLayout(false);
            grpNavLockFlows.PerformLayout();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProviderBcStructure).EndInit();
            ResumeLayout(false);
        }
    }
}
