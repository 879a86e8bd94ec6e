/*
 * Creates and lays out the dialog's controls and connects their events to the code-behind
 * handlers. The layout has a four-option module group at the top, a constant-coefficient group,
 * the EFDC original group with maximum and spatial options, and the GOTM panel with preset,
 * custom-method and parameter buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    partial class frmHydroVerticalTurb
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
            // components holds the tooltip; it is disposed only on explicit disposal, while
            // base.Dispose runs in both cases.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHydroVerticalTurb));
            this.pnlOK = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbxstab_method = new System.Windows.Forms.ComboBox();
            this.cbxlen_scale_method = new System.Windows.Forms.ComboBox();
            this.txtEFDCABO = new System.Windows.Forms.TextBox();
            this.txtEFDCAVO = new System.Windows.Forms.TextBox();
            this.chkISAVBMN = new System.Windows.Forms.CheckBox();
            this.txtABMX = new System.Windows.Forms.TextBox();
            this.txtAVMX = new System.Windows.Forms.TextBox();
            this.chkSpatial = new System.Windows.Forms.CheckBox();
            this.btnAssign = new System.Windows.Forms.Button();
            this.lblAdvanced = new System.Windows.Forms.Label();
            this.grpVertical = new System.Windows.Forms.GroupBox();
            this.cbxISFAVB = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbxCoefficient = new System.Windows.Forms.ComboBox();
            this.txtAverageValue = new System.Windows.Forms.TextBox();
            this.lblAverageValue = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.lblNoteKC = new System.Windows.Forms.Label();
            this.btnAdvancedOpts = new System.Windows.Forms.Button();
            this.grpConstVertical = new System.Windows.Forms.GroupBox();
            this.txtABO = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.txtAVO = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.pnlGeneralOcean = new System.Windows.Forms.Panel();
            this.lblAVBO = new System.Windows.Forms.Label();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.chkCustomMod = new System.Windows.Forms.CheckBox();
            this.cbxClosureModel = new System.Windows.Forms.ComboBox();
            this.label71 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.btnAdvGOTMOpts = new System.Windows.Forms.Button();
            this.grpCustomTurb = new System.Windows.Forms.GroupBox();
            this.label76 = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.cbxTKEEq = new System.Windows.Forms.ComboBox();
            this.label74 = new System.Windows.Forms.Label();
            this.cbxTurbClosure = new System.Windows.Forms.ComboBox();
            this.label73 = new System.Windows.Forms.Label();
            this.grpCustomPar = new System.Windows.Forms.GroupBox();
            this.btnSecondOrderModel = new System.Windows.Forms.Button();
            this.btnModelParameters = new System.Windows.Forms.Button();
            this.btnTurbParams = new System.Windows.Forms.Button();
            this.btnGOTM_BC = new System.Windows.Forms.Button();
            this.btnAVBOEdit = new System.Windows.Forms.Button();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.rbnGeneral = new System.Windows.Forms.RadioButton();
            this.rbnEFDC_Org = new System.Windows.Forms.RadioButton();
            this.rbnConstant = new System.Windows.Forms.RadioButton();
            this.rbnDisable = new System.Windows.Forms.RadioButton();
            this.pnlOK.SuspendLayout();
            this.grpVertical.SuspendLayout();
            this.grpConstVertical.SuspendLayout();
            this.pnlGeneralOcean.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.grpCustomTurb.SuspendLayout();
            this.grpCustomPar.SuspendLayout();
            this.grpOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOK
            // 
            this.pnlOK.Controls.Add(this.btnCancel);
            this.pnlOK.Controls.Add(this.btnOK);
            this.pnlOK.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlOK.Location = new System.Drawing.Point(0, 445);
            this.pnlOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlOK.Name = "pnlOK";
            this.pnlOK.Size = new System.Drawing.Size(1455, 51);
            this.pnlOK.TabIndex = 94;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(597, 10);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 91;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(477, 10);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 90;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbxstab_method
            // 
            this.cbxstab_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxstab_method.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxstab_method.FormattingEnabled = true;
            this.cbxstab_method.Items.AddRange(new object[] {
            "Constant",
            "Munk and Anderson (1954)",
            "Schumann and Gerz (1995)",
            "Eifler and Schrimpf (1992)"});
            this.cbxstab_method.Location = new System.Drawing.Point(295, 119);
            this.cbxstab_method.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxstab_method.Name = "cbxstab_method";
            this.cbxstab_method.Size = new System.Drawing.Size(214, 23);
            this.cbxstab_method.TabIndex = 19;
            this.toolTip1.SetToolTip(this.cbxstab_method, "Stability functions");
            // 
            // cbxlen_scale_method
            // 
            this.cbxlen_scale_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxlen_scale_method.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxlen_scale_method.FormattingEnabled = true;
            this.cbxlen_scale_method.Items.AddRange(new object[] {
            "Parabolic",
            "Triangular",
            "Xing and Davies (1995)",
            "Robert and Ouellet (1987)",
            "Blackadar (two boundaries) (1962)",
            "Bougeault and Andre (1986)",
            "Eifler and Schrimpf (ISPRAMIX) (1992)",
            "Dynamic dissipation rate equation",
            "Dynamic Mellor-Yamada q^2 l-equation",
            "Generic length scale (GLS)"});
            this.cbxlen_scale_method.Location = new System.Drawing.Point(216, 85);
            this.cbxlen_scale_method.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxlen_scale_method.Name = "cbxlen_scale_method";
            this.cbxlen_scale_method.Size = new System.Drawing.Size(293, 23);
            this.cbxlen_scale_method.TabIndex = 19;
            this.toolTip1.SetToolTip(this.cbxlen_scale_method, "Dissipative length scale");
            this.cbxlen_scale_method.SelectedIndexChanged += new System.EventHandler(this.cbxlen_scale_method_SelectedIndexChanged);
            // 
            // txtEFDCABO
            // 
            this.txtEFDCABO.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtEFDCABO.Location = new System.Drawing.Point(354, 58);
            this.txtEFDCABO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEFDCABO.Name = "txtEFDCABO";
            this.txtEFDCABO.Size = new System.Drawing.Size(100, 23);
            this.txtEFDCABO.TabIndex = 10;
            this.txtEFDCABO.Text = "0.25";
            this.txtEFDCABO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtEFDCABO, "ABO: Background/Constant");
            // 
            // txtEFDCAVO
            // 
            this.txtEFDCAVO.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtEFDCAVO.Location = new System.Drawing.Point(354, 25);
            this.txtEFDCAVO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEFDCAVO.Name = "txtEFDCAVO";
            this.txtEFDCAVO.Size = new System.Drawing.Size(100, 23);
            this.txtEFDCAVO.TabIndex = 8;
            this.txtEFDCAVO.Text = "1.0";
            this.txtEFDCAVO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtEFDCAVO, "AVO: Background/Constant");
            // 
            // chkISAVBMN
            // 
            this.chkISAVBMN.AutoSize = true;
            this.chkISAVBMN.Location = new System.Drawing.Point(470, 168);
            this.chkISAVBMN.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkISAVBMN.Name = "chkISAVBMN";
            this.chkISAVBMN.Size = new System.Drawing.Size(107, 19);
            this.chkISAVBMN.TabIndex = 30;
            this.chkISAVBMN.Text = "Use Maximums";
            this.toolTip1.SetToolTip(this.chkISAVBMN, "Apply maximum value limit for vertical eddy viscosity and diffusivity");
            this.chkISAVBMN.UseVisualStyleBackColor = true;
            this.chkISAVBMN.CheckedChanged += new System.EventHandler(this.chkISAVBMN_CheckedChanged);
            // 
            // txtABMX
            // 
            this.txtABMX.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtABMX.Location = new System.Drawing.Point(354, 180);
            this.txtABMX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtABMX.Name = "txtABMX";
            this.txtABMX.Size = new System.Drawing.Size(100, 23);
            this.txtABMX.TabIndex = 29;
            this.txtABMX.Text = "1.0e-8";
            this.txtABMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtABMX, "ABMX, Only used if MAX option selected");
            // 
            // txtAVMX
            // 
            this.txtAVMX.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAVMX.Location = new System.Drawing.Point(354, 150);
            this.txtAVMX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAVMX.Name = "txtAVMX";
            this.txtAVMX.Size = new System.Drawing.Size(100, 23);
            this.txtAVMX.TabIndex = 27;
            this.txtAVMX.Text = "1.0e-6";
            this.txtAVMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtAVMX, "AVMX, Only used if MAX option selected");
            // 
            // chkSpatial
            // 
            this.chkSpatial.AutoSize = true;
            this.chkSpatial.Location = new System.Drawing.Point(470, 43);
            this.chkSpatial.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSpatial.Name = "chkSpatial";
            this.chkSpatial.Size = new System.Drawing.Size(95, 19);
            this.chkSpatial.TabIndex = 18;
            this.chkSpatial.Text = "Spatially Vary";
            this.toolTip1.SetToolTip(this.chkSpatial, "Allow each cell to have a different ABO.");
            this.chkSpatial.UseVisualStyleBackColor = true;
            this.chkSpatial.CheckedChanged += new System.EventHandler(this.chkSpatial_CheckedChanged);
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(470, 85);
            this.btnAssign.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(88, 27);
            this.btnAssign.TabIndex = 24;
            this.btnAssign.Text = "Assign";
            this.toolTip1.SetToolTip(this.btnAssign, "Assign spatially varying ABO.");
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Visible = false;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // lblAdvanced
            // 
            this.lblAdvanced.Location = new System.Drawing.Point(154, 384);
            this.lblAdvanced.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAdvanced.Name = "lblAdvanced";
            this.lblAdvanced.Size = new System.Drawing.Size(316, 23);
            this.lblAdvanced.TabIndex = 97;
            this.lblAdvanced.Text = "Advanced Turbulence Options:";
            this.lblAdvanced.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpVertical
            // 
            this.grpVertical.Controls.Add(this.cbxISFAVB);
            this.grpVertical.Controls.Add(this.label14);
            this.grpVertical.Controls.Add(this.chkISAVBMN);
            this.grpVertical.Controls.Add(this.cbxCoefficient);
            this.grpVertical.Controls.Add(this.txtABMX);
            this.grpVertical.Controls.Add(this.txtAverageValue);
            this.grpVertical.Controls.Add(this.lblAverageValue);
            this.grpVertical.Controls.Add(this.label29);
            this.grpVertical.Controls.Add(this.label8);
            this.grpVertical.Controls.Add(this.txtEFDCABO);
            this.grpVertical.Controls.Add(this.txtAVMX);
            this.grpVertical.Controls.Add(this.label9);
            this.grpVertical.Controls.Add(this.label53);
            this.grpVertical.Controls.Add(this.txtEFDCAVO);
            this.grpVertical.Controls.Add(this.label54);
            this.grpVertical.Controls.Add(this.btnAssign);
            this.grpVertical.Controls.Add(this.chkSpatial);
            this.grpVertical.Location = new System.Drawing.Point(14, 202);
            this.grpVertical.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVertical.Name = "grpVertical";
            this.grpVertical.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVertical.Size = new System.Drawing.Size(707, 247);
            this.grpVertical.TabIndex = 98;
            this.grpVertical.TabStop = false;
            this.grpVertical.Text = "Vertical Eddy Viscosity and Diffusivity";
            // 
            // cbxISFAVB
            // 
            this.cbxISFAVB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxISFAVB.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxISFAVB.FormattingEnabled = true;
            this.cbxISFAVB.Items.AddRange(new object[] {
            "No Filter",
            "Average: T = ([t-1] + t)/2",
            "Square root: T = √([t-1] * t)"});
            this.cbxISFAVB.Location = new System.Drawing.Point(354, 215);
            this.cbxISFAVB.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxISFAVB.Name = "cbxISFAVB";
            this.cbxISFAVB.Size = new System.Drawing.Size(279, 23);
            this.cbxISFAVB.TabIndex = 107;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(112, 213);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(234, 23);
            this.label14.TabIndex = 106;
            this.label14.Text = "Eddy Viscosity Time Advance Filter:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCoefficient
            // 
            this.cbxCoefficient.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxCoefficient.FormattingEnabled = true;
            this.cbxCoefficient.Items.AddRange(new object[] {
            "AVO",
            "AVB"});
            this.cbxCoefficient.Location = new System.Drawing.Point(354, 87);
            this.cbxCoefficient.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCoefficient.Name = "cbxCoefficient";
            this.cbxCoefficient.Size = new System.Drawing.Size(100, 23);
            this.cbxCoefficient.TabIndex = 105;
            this.cbxCoefficient.Visible = false;
            this.cbxCoefficient.SelectedIndexChanged += new System.EventHandler(this.cbxCoefficient_SelectedIndexChanged);
            // 
            // txtAverageValue
            // 
            this.txtAverageValue.Enabled = false;
            this.txtAverageValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAverageValue.Location = new System.Drawing.Point(354, 118);
            this.txtAverageValue.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAverageValue.Name = "txtAverageValue";
            this.txtAverageValue.Size = new System.Drawing.Size(100, 23);
            this.txtAverageValue.TabIndex = 103;
            this.txtAverageValue.Text = "0";
            this.txtAverageValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtAverageValue.Visible = false;
            // 
            // lblAverageValue
            // 
            this.lblAverageValue.Location = new System.Drawing.Point(153, 117);
            this.lblAverageValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAverageValue.Name = "lblAverageValue";
            this.lblAverageValue.Size = new System.Drawing.Size(194, 23);
            this.lblAverageValue.TabIndex = 102;
            this.lblAverageValue.Text = "Average Value (m²/s):";
            this.lblAverageValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblAverageValue.Visible = false;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(225, 87);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(121, 23);
            this.label29.TabIndex = 104;
            this.label29.Text = "Coefficient:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label29.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(29, 180);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(317, 23);
            this.label8.TabIndex = 28;
            this.label8.Text = "Max. Eddy Diffusivity (ABMX, m²/s):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(26, 150);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(321, 23);
            this.label9.TabIndex = 26;
            this.label9.Text = "Max. Kinematic Eddy Viscosity (AVMX, m²/s):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(37, 57);
            this.label53.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(309, 23);
            this.label53.TabIndex = 9;
            this.label53.Text = "Background Eddy Diffusivity (ABO, m²/s):";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(54, 24);
            this.label54.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(293, 23);
            this.label54.TabIndex = 7;
            this.label54.Text = "Background Eddy Viscosity (AVO, m²/s):";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNoteKC
            // 
            this.lblNoteKC.Location = new System.Drawing.Point(852, 18);
            this.lblNoteKC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNoteKC.Name = "lblNoteKC";
            this.lblNoteKC.Size = new System.Drawing.Size(453, 37);
            this.lblNoteKC.TabIndex = 96;
            this.lblNoteKC.Text = "Note: The turbulence closure is only available if the number of layers KC > 1";
            // 
            // btnAdvancedOpts
            // 
            this.btnAdvancedOpts.Location = new System.Drawing.Point(477, 384);
            this.btnAdvancedOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAdvancedOpts.Name = "btnAdvancedOpts";
            this.btnAdvancedOpts.Size = new System.Drawing.Size(88, 27);
            this.btnAdvancedOpts.TabIndex = 101;
            this.btnAdvancedOpts.Text = "&Edit";
            this.btnAdvancedOpts.UseVisualStyleBackColor = true;
            this.btnAdvancedOpts.Click += new System.EventHandler(this.btnAdvancedOpts_Click);
            // 
            // grpConstVertical
            // 
            this.grpConstVertical.Controls.Add(this.txtABO);
            this.grpConstVertical.Controls.Add(this.label44);
            this.grpConstVertical.Controls.Add(this.txtAVO);
            this.grpConstVertical.Controls.Add(this.label45);
            this.grpConstVertical.Location = new System.Drawing.Point(14, 108);
            this.grpConstVertical.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpConstVertical.Name = "grpConstVertical";
            this.grpConstVertical.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpConstVertical.Size = new System.Drawing.Size(707, 88);
            this.grpConstVertical.TabIndex = 99;
            this.grpConstVertical.TabStop = false;
            this.grpConstVertical.Text = "Constant Vertical Eddy Viscosity and Diffusivity";
            // 
            // txtABO
            // 
            this.txtABO.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtABO.Location = new System.Drawing.Point(565, 52);
            this.txtABO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtABO.Name = "txtABO";
            this.txtABO.Size = new System.Drawing.Size(116, 23);
            this.txtABO.TabIndex = 27;
            this.txtABO.Text = "1.0e-8";
            this.txtABO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label44
            // 
            this.label44.Location = new System.Drawing.Point(245, 52);
            this.label44.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(316, 23);
            this.label44.TabIndex = 26;
            this.label44.Text = "Eddy Diffusivity (m²/s):";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAVO
            // 
            this.txtAVO.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtAVO.Location = new System.Drawing.Point(565, 22);
            this.txtAVO.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAVO.Name = "txtAVO";
            this.txtAVO.Size = new System.Drawing.Size(116, 23);
            this.txtAVO.TabIndex = 25;
            this.txtAVO.Text = "1.0e-6";
            this.txtAVO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(251, 22);
            this.label45.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(310, 23);
            this.label45.TabIndex = 24;
            this.label45.Text = "Eddy Viscosity (m²/s):";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlGeneralOcean
            // 
            this.pnlGeneralOcean.Controls.Add(this.lblAVBO);
            this.pnlGeneralOcean.Controls.Add(this.groupBox21);
            this.pnlGeneralOcean.Controls.Add(this.grpCustomTurb);
            this.pnlGeneralOcean.Controls.Add(this.grpCustomPar);
            this.pnlGeneralOcean.Controls.Add(this.btnAVBOEdit);
            this.pnlGeneralOcean.Location = new System.Drawing.Point(728, 108);
            this.pnlGeneralOcean.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlGeneralOcean.Name = "pnlGeneralOcean";
            this.pnlGeneralOcean.Size = new System.Drawing.Size(718, 340);
            this.pnlGeneralOcean.TabIndex = 102;
            // 
            // lblAVBO
            // 
            this.lblAVBO.Location = new System.Drawing.Point(211, 305);
            this.lblAVBO.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAVBO.Name = "lblAVBO";
            this.lblAVBO.Size = new System.Drawing.Size(316, 23);
            this.lblAVBO.TabIndex = 97;
            this.lblAVBO.Text = "Vertical Eddy Viscosity and Diffusivity:";
            this.lblAVBO.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.chkCustomMod);
            this.groupBox21.Controls.Add(this.cbxClosureModel);
            this.groupBox21.Controls.Add(this.label71);
            this.groupBox21.Controls.Add(this.label72);
            this.groupBox21.Controls.Add(this.btnAdvGOTMOpts);
            this.groupBox21.Location = new System.Drawing.Point(0, 0);
            this.groupBox21.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox21.Size = new System.Drawing.Size(707, 136);
            this.groupBox21.TabIndex = 26;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "GOTM Presets and Customization";
            // 
            // chkCustomMod
            // 
            this.chkCustomMod.AutoSize = true;
            this.chkCustomMod.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkCustomMod.Location = new System.Drawing.Point(346, 108);
            this.chkCustomMod.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkCustomMod.Name = "chkCustomMod";
            this.chkCustomMod.Size = new System.Drawing.Size(156, 19);
            this.chkCustomMod.TabIndex = 89;
            this.chkCustomMod.Text = "Customize GOTM model";
            this.chkCustomMod.UseVisualStyleBackColor = true;
            this.chkCustomMod.CheckedChanged += new System.EventHandler(this.chkCustomMod_CheckedChanged);
            // 
            // cbxClosureModel
            // 
            this.cbxClosureModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClosureModel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxClosureModel.FormattingEnabled = true;
            this.cbxClosureModel.Items.AddRange(new object[] {
            "Mellor-Yamada",
            "k-epsilon",
            "k-omega",
            "Generic"});
            this.cbxClosureModel.Location = new System.Drawing.Point(295, 74);
            this.cbxClosureModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClosureModel.Name = "cbxClosureModel";
            this.cbxClosureModel.Size = new System.Drawing.Size(214, 23);
            this.cbxClosureModel.TabIndex = 19;
            this.cbxClosureModel.SelectedIndexChanged += new System.EventHandler(this.cbxClosureModel_SelectedIndexChanged);
            // 
            // label71
            // 
            this.label71.Location = new System.Drawing.Point(117, 74);
            this.label71.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(172, 23);
            this.label71.TabIndex = 18;
            this.label71.Text = "Closure Model Presets:";
            this.label71.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label72
            // 
            this.label72.Location = new System.Drawing.Point(7, 18);
            this.label72.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(693, 53);
            this.label72.TabIndex = 7;
            this.label72.Text = resources.GetString("label72.Text");
            // 
            // btnAdvGOTMOpts
            // 
            this.btnAdvGOTMOpts.Location = new System.Drawing.Point(534, 72);
            this.btnAdvGOTMOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAdvGOTMOpts.Name = "btnAdvGOTMOpts";
            this.btnAdvGOTMOpts.Size = new System.Drawing.Size(163, 27);
            this.btnAdvGOTMOpts.TabIndex = 87;
            this.btnAdvGOTMOpts.Text = "Advanced Computation";
            this.btnAdvGOTMOpts.UseVisualStyleBackColor = true;
            this.btnAdvGOTMOpts.Click += new System.EventHandler(this.btnAdvGOTMOpts_Click);
            // 
            // grpCustomTurb
            // 
            this.grpCustomTurb.Controls.Add(this.cbxstab_method);
            this.grpCustomTurb.Controls.Add(this.label76);
            this.grpCustomTurb.Controls.Add(this.cbxlen_scale_method);
            this.grpCustomTurb.Controls.Add(this.label75);
            this.grpCustomTurb.Controls.Add(this.cbxTKEEq);
            this.grpCustomTurb.Controls.Add(this.label74);
            this.grpCustomTurb.Controls.Add(this.cbxTurbClosure);
            this.grpCustomTurb.Controls.Add(this.label73);
            this.grpCustomTurb.Location = new System.Drawing.Point(0, 141);
            this.grpCustomTurb.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCustomTurb.Name = "grpCustomTurb";
            this.grpCustomTurb.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCustomTurb.Size = new System.Drawing.Size(517, 156);
            this.grpCustomTurb.TabIndex = 26;
            this.grpCustomTurb.TabStop = false;
            this.grpCustomTurb.Text = "GOTM Turbulence Options ";
            // 
            // label76
            // 
            this.label76.Location = new System.Drawing.Point(124, 119);
            this.label76.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label76.Name = "label76";
            this.label76.Size = new System.Drawing.Size(164, 23);
            this.label76.TabIndex = 18;
            this.label76.Text = "Stability Method:";
            this.label76.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label75
            // 
            this.label75.Location = new System.Drawing.Point(44, 85);
            this.label75.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(164, 23);
            this.label75.TabIndex = 18;
            this.label75.Text = "Length Scale Method:";
            this.label75.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTKEEq
            // 
            this.cbxTKEEq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTKEEq.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxTKEEq.FormattingEnabled = true;
            this.cbxTKEEq.Items.AddRange(new object[] {
            "Algebraic Length Scale Equation",
            "Differential Equation for TKE (k-epsilon style)",
            "Differential Equation for q^2/2 (Mellor-Yamada style)"});
            this.cbxTKEEq.Location = new System.Drawing.Point(127, 52);
            this.cbxTKEEq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxTKEEq.Name = "cbxTKEEq";
            this.cbxTKEEq.Size = new System.Drawing.Size(382, 23);
            this.cbxTKEEq.TabIndex = 19;
            // 
            // label74
            // 
            this.label74.Location = new System.Drawing.Point(7, 52);
            this.label74.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(113, 23);
            this.label74.TabIndex = 18;
            this.label74.Text = "TKE Equation:";
            this.label74.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxTurbClosure
            // 
            this.cbxTurbClosure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTurbClosure.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxTurbClosure.FormattingEnabled = true;
            this.cbxTurbClosure.Items.AddRange(new object[] {
            "First-Order",
            "Second-Order"});
            this.cbxTurbClosure.Location = new System.Drawing.Point(295, 18);
            this.cbxTurbClosure.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxTurbClosure.Name = "cbxTurbClosure";
            this.cbxTurbClosure.Size = new System.Drawing.Size(214, 23);
            this.cbxTurbClosure.TabIndex = 19;
            this.cbxTurbClosure.SelectedIndexChanged += new System.EventHandler(this.cbxTurbClosure_SelectedIndexChanged);
            // 
            // label73
            // 
            this.label73.Location = new System.Drawing.Point(120, 18);
            this.label73.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(168, 23);
            this.label73.TabIndex = 18;
            this.label73.Text = "Turbulence Closure:";
            this.label73.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpCustomPar
            // 
            this.grpCustomPar.Controls.Add(this.btnSecondOrderModel);
            this.grpCustomPar.Controls.Add(this.btnModelParameters);
            this.grpCustomPar.Controls.Add(this.btnTurbParams);
            this.grpCustomPar.Controls.Add(this.btnGOTM_BC);
            this.grpCustomPar.Location = new System.Drawing.Point(524, 141);
            this.grpCustomPar.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCustomPar.Name = "grpCustomPar";
            this.grpCustomPar.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpCustomPar.Size = new System.Drawing.Size(183, 156);
            this.grpCustomPar.TabIndex = 26;
            this.grpCustomPar.TabStop = false;
            this.grpCustomPar.Text = "GOTM Module Parameters";
            // 
            // btnSecondOrderModel
            // 
            this.btnSecondOrderModel.Location = new System.Drawing.Point(10, 118);
            this.btnSecondOrderModel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSecondOrderModel.Name = "btnSecondOrderModel";
            this.btnSecondOrderModel.Size = new System.Drawing.Size(163, 27);
            this.btnSecondOrderModel.TabIndex = 87;
            this.btnSecondOrderModel.Text = "Second-Order Model";
            this.btnSecondOrderModel.UseVisualStyleBackColor = true;
            this.btnSecondOrderModel.Click += new System.EventHandler(this.btnSecondOrderModel_Click);
            // 
            // btnModelParameters
            // 
            this.btnModelParameters.Location = new System.Drawing.Point(10, 84);
            this.btnModelParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnModelParameters.Name = "btnModelParameters";
            this.btnModelParameters.Size = new System.Drawing.Size(163, 27);
            this.btnModelParameters.TabIndex = 87;
            this.btnModelParameters.Text = "Model Parameters";
            this.btnModelParameters.UseVisualStyleBackColor = true;
            this.btnModelParameters.Click += new System.EventHandler(this.btnModelOptions_Click);
            // 
            // btnTurbParams
            // 
            this.btnTurbParams.Location = new System.Drawing.Point(10, 51);
            this.btnTurbParams.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnTurbParams.Name = "btnTurbParams";
            this.btnTurbParams.Size = new System.Drawing.Size(163, 27);
            this.btnTurbParams.TabIndex = 87;
            this.btnTurbParams.Text = "Turbulence Parameters";
            this.btnTurbParams.UseVisualStyleBackColor = true;
            this.btnTurbParams.Click += new System.EventHandler(this.btnTurbParams_Click);
            // 
            // btnGOTM_BC
            // 
            this.btnGOTM_BC.Location = new System.Drawing.Point(10, 17);
            this.btnGOTM_BC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnGOTM_BC.Name = "btnGOTM_BC";
            this.btnGOTM_BC.Size = new System.Drawing.Size(163, 27);
            this.btnGOTM_BC.TabIndex = 87;
            this.btnGOTM_BC.Text = "&Boundary Condition";
            this.btnGOTM_BC.UseVisualStyleBackColor = true;
            this.btnGOTM_BC.Click += new System.EventHandler(this.btnGOTM_BC_Click);
            // 
            // btnAVBOEdit
            // 
            this.btnAVBOEdit.Location = new System.Drawing.Point(534, 303);
            this.btnAVBOEdit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAVBOEdit.Name = "btnAVBOEdit";
            this.btnAVBOEdit.Size = new System.Drawing.Size(163, 27);
            this.btnAVBOEdit.TabIndex = 101;
            this.btnAVBOEdit.Text = "&Edit";
            this.btnAVBOEdit.UseVisualStyleBackColor = true;
            this.btnAVBOEdit.Click += new System.EventHandler(this.btnAVBOEdit_Click);
            // 
            // grpOptions
            // 
            this.grpOptions.Controls.Add(this.rbnGeneral);
            this.grpOptions.Controls.Add(this.rbnEFDC_Org);
            this.grpOptions.Controls.Add(this.rbnConstant);
            this.grpOptions.Controls.Add(this.rbnDisable);
            this.grpOptions.Location = new System.Drawing.Point(14, 14);
            this.grpOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpOptions.Size = new System.Drawing.Size(707, 88);
            this.grpOptions.TabIndex = 100;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "Turbulence Module Selection";
            // 
            // rbnGeneral
            // 
            this.rbnGeneral.AutoSize = true;
            this.rbnGeneral.Location = new System.Drawing.Point(411, 48);
            this.rbnGeneral.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnGeneral.Name = "rbnGeneral";
            this.rbnGeneral.Size = new System.Drawing.Size(210, 19);
            this.rbnGeneral.TabIndex = 0;
            this.rbnGeneral.Text = "General Ocean Turbulence (GOTM)";
            this.rbnGeneral.UseVisualStyleBackColor = true;
            this.rbnGeneral.CheckedChanged += new System.EventHandler(this.rbnGeneral_CheckedChanged);
            // 
            // rbnEFDC_Org
            // 
            this.rbnEFDC_Org.AutoSize = true;
            this.rbnEFDC_Org.Location = new System.Drawing.Point(411, 22);
            this.rbnEFDC_Org.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnEFDC_Org.Name = "rbnEFDC_Org";
            this.rbnEFDC_Org.Size = new System.Drawing.Size(198, 19);
            this.rbnEFDC_Org.TabIndex = 0;
            this.rbnEFDC_Org.Text = "EFDC+ Original (Mellor-Yamada)";
            this.rbnEFDC_Org.UseVisualStyleBackColor = true;
            this.rbnEFDC_Org.CheckedChanged += new System.EventHandler(this.rbnEFDC_Org_CheckedChanged);
            // 
            // rbnConstant
            // 
            this.rbnConstant.AutoSize = true;
            this.rbnConstant.Location = new System.Drawing.Point(28, 48);
            this.rbnConstant.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnConstant.Name = "rbnConstant";
            this.rbnConstant.Size = new System.Drawing.Size(209, 19);
            this.rbnConstant.TabIndex = 0;
            this.rbnConstant.Text = "Constant Eddy Viscosity/Diffusivity";
            this.rbnConstant.UseVisualStyleBackColor = true;
            this.rbnConstant.CheckedChanged += new System.EventHandler(this.rbnConstant_CheckedChanged);
            // 
            // rbnDisable
            // 
            this.rbnDisable.AutoSize = true;
            this.rbnDisable.Location = new System.Drawing.Point(28, 22);
            this.rbnDisable.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnDisable.Name = "rbnDisable";
            this.rbnDisable.Size = new System.Drawing.Size(193, 19);
            this.rbnDisable.TabIndex = 0;
            this.rbnDisable.Text = "Disable (Depth-Integrated Only)";
            this.rbnDisable.UseVisualStyleBackColor = true;
            this.rbnDisable.CheckedChanged += new System.EventHandler(this.rbnDisable_CheckedChanged);
            // 
            // frmHydroVerticalTurb
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ClientSize = new System.Drawing.Size(1455, 496);
            this.Controls.Add(this.lblAdvanced);
            this.Controls.Add(this.grpVertical);
            this.Controls.Add(this.lblNoteKC);
            this.Controls.Add(this.btnAdvancedOpts);
            this.Controls.Add(this.grpConstVertical);
            this.Controls.Add(this.pnlGeneralOcean);
            this.Controls.Add(this.grpOptions);
            this.Controls.Add(this.pnlOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.Name = "frmHydroVerticalTurb";
            this.Tag = "240288479";
            this.Text = "Vertical Turbulence Mixing";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmHydroTurb_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmHydroTurb_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmHydroTurb_HelpRequested);
            this.pnlOK.ResumeLayout(false);
            this.grpVertical.ResumeLayout(false);
            this.grpVertical.PerformLayout();
            this.grpConstVertical.ResumeLayout(false);
            this.grpConstVertical.PerformLayout();
            this.pnlGeneralOcean.ResumeLayout(false);
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.grpCustomTurb.ResumeLayout(false);
            this.grpCustomPar.ResumeLayout(false);
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Docked at the bottom; OK and Cancel close the form through their DialogResult values.
        /// </summary>
        private Panel pnlOK;
        private Button btnCancel;
        private Button btnOK;
        private ToolTip toolTip1;
        private Label lblAdvanced;
        private GroupBox grpVertical;
        private TextBox txtEFDCABO;
        private Label label53;
        private TextBox txtEFDCAVO;
        private Label label54;
        private Label lblNoteKC;
        private Button btnAdvancedOpts;
        private GroupBox grpConstVertical;
        private TextBox txtABO;
        private Label label44;
        private TextBox txtAVO;
        private Label label45;
        /// <summary>
        /// Placed at x 728, to the right of the other groups. SetControls narrows the form, and the
        /// rbnGeneral handler moves this panel to x 14.
        /// </summary>
        private Panel pnlGeneralOcean;
        private GroupBox groupBox21;
        private CheckBox chkCustomMod;
        private ComboBox cbxClosureModel;
        private Label label71;
        private Label label72;
        private Button btnAdvGOTMOpts;
        private GroupBox grpCustomTurb;
        private ComboBox cbxstab_method;
        private Label label76;
        private ComboBox cbxlen_scale_method;
        private Label label75;
        private ComboBox cbxTKEEq;
        private Label label74;
        private ComboBox cbxTurbClosure;
        private Label label73;
        private GroupBox grpCustomPar;
        private Button btnSecondOrderModel;
        private Button btnModelParameters;
        private Button btnTurbParams;
        private Button btnGOTM_BC;
        private GroupBox grpOptions;
        private RadioButton rbnGeneral;
        private RadioButton rbnEFDC_Org;
        private RadioButton rbnConstant;
        private RadioButton rbnDisable;
        private CheckBox chkISAVBMN;
        private TextBox txtABMX;
        private Label label8;
        private TextBox txtAVMX;
        private Label label9;
        private TextBox txtAverageValue;
        private Label lblAverageValue;
        private CheckBox chkSpatial;
        private Button btnAssign;
        /// <summary>
        /// Lists AVO and AVB; btnAssign_Click maps index 1 to MapABO.
        /// </summary>
        private ComboBox cbxCoefficient;
        private Label label29;
        private ComboBox cbxISFAVB;
        private Label label14;
        private Label lblAVBO;
        private Button btnAVBOEdit;
    }
}
