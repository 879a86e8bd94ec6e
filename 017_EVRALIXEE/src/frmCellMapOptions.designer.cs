using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace EVRALIX.EE
{
    partial class frmCellMapOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox grpCells;
        private System.Windows.Forms.GroupBox grpOverlays;

        private System.Windows.Forms.Button btnLabelFont;

        private System.Windows.Forms.Label lblCellsShow;
        private System.Windows.Forms.Label lblCellsColor;
        private System.Windows.Forms.Label lblCellsWidth;
        private System.Windows.Forms.Label lblOverlaysShow;
        private System.Windows.Forms.Label lblOverlaysColor;
        private System.Windows.Forms.Label lblOverlaysWidth;

        private System.Windows.Forms.Label lblActiveFill;
        private System.Windows.Forms.Label lblInactiveFill;
        private System.Windows.Forms.Label lblSliverFill;
        private System.Windows.Forms.Label lblShowCellFill;
        private System.Windows.Forms.Label lblCellOutline;
        private System.Windows.Forms.Label lblLabels;

        private System.Windows.Forms.Label lblGridLine;
        private System.Windows.Forms.Label lblConnNS;
        private System.Windows.Forms.Label lblConnEW;
        private System.Windows.Forms.Label lblBlock;
        private System.Windows.Forms.Label lblSelBlock;
        private System.Windows.Forms.Label lblSubDomain;
        private System.Windows.Forms.Label lblSubDomainRamp;
        private EVRALIX.Common.Graphics.Controls.ColorRampComboBox cboSubDomainRamp;
        private System.Windows.Forms.Label lblSelSubDomain;
        private System.Windows.Forms.Label lblGrip;
        private System.Windows.Forms.Label lblSelCell;

        private System.Windows.Forms.CheckBox chkCellOutline;
        private System.Windows.Forms.CheckBox chkLabels;
        private System.Windows.Forms.CheckBox chkGridLine;
        private System.Windows.Forms.CheckBox chkConn;
        private System.Windows.Forms.CheckBox chkBlock;
        private System.Windows.Forms.CheckBox chkSubDomain;

        private EVRALIX.Common.Graphics.Controls.ColorBox cbxActiveFill;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxInactiveFill;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxSliverFill;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxShowCellFill;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxCellOutline;

        private EVRALIX.Common.Graphics.Controls.ColorBox cbxGridLine;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxConnNS;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxConnEW;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxBlock;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxSelBlock;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxSubDomain;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxSelSubDomain;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxGrip;
        private EVRALIX.Common.Graphics.Controls.ColorBox cbxSelCell;

        private System.Windows.Forms.NumericUpDown nudCellOutline;
        private System.Windows.Forms.NumericUpDown nudGridLine;
        private System.Windows.Forms.NumericUpDown nudConn;
        private System.Windows.Forms.NumericUpDown nudBlock;
        private System.Windows.Forms.NumericUpDown nudSelBlock;
        private System.Windows.Forms.NumericUpDown nudSubDomain;
        private System.Windows.Forms.NumericUpDown nudSelSubDomain;
        private System.Windows.Forms.NumericUpDown nudGrip;
        private System.Windows.Forms.NumericUpDown nudSelCell;

        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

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

        private void InitializeComponent()
        {
            grpCells = new System.Windows.Forms.GroupBox();
            lblCellsShow = new System.Windows.Forms.Label();
            lblCellsColor = new System.Windows.Forms.Label();
            lblCellsWidth = new System.Windows.Forms.Label();
            lblActiveFill = new System.Windows.Forms.Label();
            cbxActiveFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblInactiveFill = new System.Windows.Forms.Label();
            cbxInactiveFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblSliverFill = new System.Windows.Forms.Label();
            cbxSliverFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblShowCellFill = new System.Windows.Forms.Label();
            cbxShowCellFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblCellOutline = new System.Windows.Forms.Label();
            chkCellOutline = new System.Windows.Forms.CheckBox();
            cbxCellOutline = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudCellOutline = new System.Windows.Forms.NumericUpDown();
            lblLabels = new System.Windows.Forms.Label();
            chkLabels = new System.Windows.Forms.CheckBox();
            btnLabelFont = new System.Windows.Forms.Button();
            grpOverlays = new System.Windows.Forms.GroupBox();
            lblOverlaysShow = new System.Windows.Forms.Label();
            lblOverlaysColor = new System.Windows.Forms.Label();
            lblOverlaysWidth = new System.Windows.Forms.Label();
            lblGridLine = new System.Windows.Forms.Label();
            chkGridLine = new System.Windows.Forms.CheckBox();
            cbxGridLine = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudGridLine = new System.Windows.Forms.NumericUpDown();
            lblConnNS = new System.Windows.Forms.Label();
            chkConn = new System.Windows.Forms.CheckBox();
            cbxConnNS = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudConn = new System.Windows.Forms.NumericUpDown();
            lblConnEW = new System.Windows.Forms.Label();
            cbxConnEW = new EVRALIX.Common.Graphics.Controls.ColorBox();
            lblBlock = new System.Windows.Forms.Label();
            chkBlock = new System.Windows.Forms.CheckBox();
            cbxBlock = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudBlock = new System.Windows.Forms.NumericUpDown();
            lblSelBlock = new System.Windows.Forms.Label();
            cbxSelBlock = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudSelBlock = new System.Windows.Forms.NumericUpDown();
            lblSubDomain = new System.Windows.Forms.Label();
            chkSubDomain = new System.Windows.Forms.CheckBox();
            cbxSubDomain = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudSubDomain = new System.Windows.Forms.NumericUpDown();
            lblSubDomainRamp = new System.Windows.Forms.Label();
            cboSubDomainRamp = new EVRALIX.Common.Graphics.Controls.ColorRampComboBox();
            lblSelSubDomain = new System.Windows.Forms.Label();
            cbxSelSubDomain = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudSelSubDomain = new System.Windows.Forms.NumericUpDown();
            lblGrip = new System.Windows.Forms.Label();
            cbxGrip = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudGrip = new System.Windows.Forms.NumericUpDown();
            lblSelCell = new System.Windows.Forms.Label();
            cbxSelCell = new EVRALIX.Common.Graphics.Controls.ColorBox();
            nudSelCell = new System.Windows.Forms.NumericUpDown();
            btnReset = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            grpCells.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudCellOutline).BeginInit();
            grpOverlays.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudGridLine).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudConn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudBlock).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudSelBlock).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudSubDomain).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudSelSubDomain).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudGrip).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudSelCell).BeginInit();
            SuspendLayout();
            // 
            // grpCells
            // 
            grpCells.Controls.Add(lblCellsShow);
            grpCells.Controls.Add(lblCellsColor);
            grpCells.Controls.Add(lblCellsWidth);
            grpCells.Controls.Add(lblActiveFill);
            grpCells.Controls.Add(cbxActiveFill);
            grpCells.Controls.Add(lblInactiveFill);
            grpCells.Controls.Add(cbxInactiveFill);
            grpCells.Controls.Add(lblSliverFill);
            grpCells.Controls.Add(cbxSliverFill);
            grpCells.Controls.Add(lblShowCellFill);
            grpCells.Controls.Add(cbxShowCellFill);
            grpCells.Controls.Add(lblCellOutline);
            grpCells.Controls.Add(chkCellOutline);
            grpCells.Controls.Add(cbxCellOutline);
            grpCells.Controls.Add(nudCellOutline);
            grpCells.Controls.Add(lblLabels);
            grpCells.Controls.Add(chkLabels);
            grpCells.Controls.Add(btnLabelFont);
            grpCells.Location = new System.Drawing.Point(12, 12);
            grpCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpCells.Name = "grpCells";
            grpCells.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpCells.Size = new System.Drawing.Size(350, 237);
            grpCells.TabIndex = 0;
            grpCells.TabStop = false;
            grpCells.Text = "Grid Cells";
            // 
            // lblCellsShow
            // 
            lblCellsShow.Location = new System.Drawing.Point(135, 23);
            lblCellsShow.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCellsShow.Name = "lblCellsShow";
            lblCellsShow.Size = new System.Drawing.Size(50, 18);
            lblCellsShow.TabIndex = 0;
            lblCellsShow.Text = "Show";
            lblCellsShow.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblCellsColor
            // 
            lblCellsColor.Location = new System.Drawing.Point(182, 23);
            lblCellsColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCellsColor.Name = "lblCellsColor";
            lblCellsColor.Size = new System.Drawing.Size(82, 18);
            lblCellsColor.TabIndex = 0;
            lblCellsColor.Text = "Color";
            lblCellsColor.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblCellsWidth
            // 
            lblCellsWidth.Location = new System.Drawing.Point(271, 23);
            lblCellsWidth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCellsWidth.Name = "lblCellsWidth";
            lblCellsWidth.Size = new System.Drawing.Size(65, 18);
            lblCellsWidth.TabIndex = 0;
            lblCellsWidth.Text = "Width";
            lblCellsWidth.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblActiveFill
            // 
            lblActiveFill.Location = new System.Drawing.Point(7, 46);
            lblActiveFill.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblActiveFill.Name = "lblActiveFill";
            lblActiveFill.Size = new System.Drawing.Size(135, 23);
            lblActiveFill.TabIndex = 0;
            lblActiveFill.Text = "Active Cell Fill:";
            lblActiveFill.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxActiveFill
            // 
            cbxActiveFill.AnchorSize = new System.Drawing.Size(82, 24);
            cbxActiveFill.BackColor = System.Drawing.Color.White;
            cbxActiveFill.Color = System.Drawing.Color.White;
            cbxActiveFill.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxActiveFill.Location = new System.Drawing.Point(182, 46);
            cbxActiveFill.Margin = new System.Windows.Forms.Padding(2);
            cbxActiveFill.Name = "cbxActiveFill";
            cbxActiveFill.Size = new System.Drawing.Size(82, 24);
            cbxActiveFill.TabIndex = 1;
            // 
            // lblInactiveFill
            // 
            lblInactiveFill.Location = new System.Drawing.Point(7, 76);
            lblInactiveFill.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblInactiveFill.Name = "lblInactiveFill";
            lblInactiveFill.Size = new System.Drawing.Size(135, 23);
            lblInactiveFill.TabIndex = 0;
            lblInactiveFill.Text = "Inactive Cell Fill:";
            lblInactiveFill.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxInactiveFill
            // 
            cbxInactiveFill.AnchorSize = new System.Drawing.Size(82, 24);
            cbxInactiveFill.BackColor = System.Drawing.Color.White;
            cbxInactiveFill.Color = System.Drawing.Color.White;
            cbxInactiveFill.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxInactiveFill.Location = new System.Drawing.Point(182, 76);
            cbxInactiveFill.Margin = new System.Windows.Forms.Padding(2);
            cbxInactiveFill.Name = "cbxInactiveFill";
            cbxInactiveFill.Size = new System.Drawing.Size(82, 24);
            cbxInactiveFill.TabIndex = 2;
            // 
            // lblSliverFill
            // 
            lblSliverFill.Location = new System.Drawing.Point(7, 106);
            lblSliverFill.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSliverFill.Name = "lblSliverFill";
            lblSliverFill.Size = new System.Drawing.Size(135, 23);
            lblSliverFill.TabIndex = 0;
            lblSliverFill.Text = "Sliver Cell Fill (code 7):";
            lblSliverFill.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxSliverFill
            // 
            cbxSliverFill.AnchorSize = new System.Drawing.Size(82, 24);
            cbxSliverFill.BackColor = System.Drawing.Color.White;
            cbxSliverFill.Color = System.Drawing.Color.White;
            cbxSliverFill.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxSliverFill.Location = new System.Drawing.Point(182, 106);
            cbxSliverFill.Margin = new System.Windows.Forms.Padding(2);
            cbxSliverFill.Name = "cbxSliverFill";
            cbxSliverFill.Size = new System.Drawing.Size(82, 24);
            cbxSliverFill.TabIndex = 3;
            // 
            // lblShowCellFill
            // 
            lblShowCellFill.Location = new System.Drawing.Point(7, 136);
            lblShowCellFill.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblShowCellFill.Name = "lblShowCellFill";
            lblShowCellFill.Size = new System.Drawing.Size(135, 23);
            lblShowCellFill.TabIndex = 0;
            lblShowCellFill.Text = "ISHOW/JSHOW Cell:";
            lblShowCellFill.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxShowCellFill
            // 
            cbxShowCellFill.AnchorSize = new System.Drawing.Size(82, 24);
            cbxShowCellFill.BackColor = System.Drawing.Color.White;
            cbxShowCellFill.Color = System.Drawing.Color.White;
            cbxShowCellFill.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxShowCellFill.Location = new System.Drawing.Point(182, 136);
            cbxShowCellFill.Margin = new System.Windows.Forms.Padding(2);
            cbxShowCellFill.Name = "cbxShowCellFill";
            cbxShowCellFill.Size = new System.Drawing.Size(82, 24);
            cbxShowCellFill.TabIndex = 4;
            // 
            // lblCellOutline
            // 
            lblCellOutline.Location = new System.Drawing.Point(7, 166);
            lblCellOutline.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCellOutline.Name = "lblCellOutline";
            lblCellOutline.Size = new System.Drawing.Size(135, 23);
            lblCellOutline.TabIndex = 0;
            lblCellOutline.Text = "Cell Outlines:";
            lblCellOutline.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkCellOutline
            // 
            chkCellOutline.AutoSize = true;
            chkCellOutline.Location = new System.Drawing.Point(156, 171);
            chkCellOutline.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkCellOutline.Name = "chkCellOutline";
            chkCellOutline.Size = new System.Drawing.Size(15, 14);
            chkCellOutline.TabIndex = 5;
            chkCellOutline.UseVisualStyleBackColor = true;
            // 
            // cbxCellOutline
            // 
            cbxCellOutline.AnchorSize = new System.Drawing.Size(82, 24);
            cbxCellOutline.BackColor = System.Drawing.Color.White;
            cbxCellOutline.Color = System.Drawing.Color.White;
            cbxCellOutline.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxCellOutline.Location = new System.Drawing.Point(182, 166);
            cbxCellOutline.Margin = new System.Windows.Forms.Padding(2);
            cbxCellOutline.Name = "cbxCellOutline";
            cbxCellOutline.Size = new System.Drawing.Size(82, 24);
            cbxCellOutline.TabIndex = 6;
            // 
            // nudCellOutline
            // 
            nudCellOutline.DecimalPlaces = 1;
            nudCellOutline.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudCellOutline.Location = new System.Drawing.Point(271, 166);
            nudCellOutline.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudCellOutline.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudCellOutline.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudCellOutline.Name = "nudCellOutline";
            nudCellOutline.Size = new System.Drawing.Size(65, 23);
            nudCellOutline.TabIndex = 7;
            nudCellOutline.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblLabels
            // 
            lblLabels.Location = new System.Drawing.Point(7, 196);
            lblLabels.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblLabels.Name = "lblLabels";
            lblLabels.Size = new System.Drawing.Size(135, 23);
            lblLabels.TabIndex = 0;
            lblLabels.Text = "I/J Axis Labels:";
            lblLabels.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkLabels
            // 
            chkLabels.AutoSize = true;
            chkLabels.Location = new System.Drawing.Point(156, 201);
            chkLabels.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkLabels.Name = "chkLabels";
            chkLabels.Size = new System.Drawing.Size(15, 14);
            chkLabels.TabIndex = 8;
            chkLabels.UseVisualStyleBackColor = true;
            // 
            // btnLabelFont
            // 
            btnLabelFont.Location = new System.Drawing.Point(182, 196);
            btnLabelFont.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnLabelFont.Name = "btnLabelFont";
            btnLabelFont.Size = new System.Drawing.Size(154, 25);
            btnLabelFont.TabIndex = 9;
            btnLabelFont.UseVisualStyleBackColor = true;
            btnLabelFont.Click += btnLabelFont_Click;
            // 
            // grpOverlays
            // 
            grpOverlays.Controls.Add(lblOverlaysShow);
            grpOverlays.Controls.Add(lblOverlaysColor);
            grpOverlays.Controls.Add(lblOverlaysWidth);
            grpOverlays.Controls.Add(lblGridLine);
            grpOverlays.Controls.Add(chkGridLine);
            grpOverlays.Controls.Add(cbxGridLine);
            grpOverlays.Controls.Add(nudGridLine);
            grpOverlays.Controls.Add(lblConnNS);
            grpOverlays.Controls.Add(chkConn);
            grpOverlays.Controls.Add(cbxConnNS);
            grpOverlays.Controls.Add(nudConn);
            grpOverlays.Controls.Add(lblConnEW);
            grpOverlays.Controls.Add(cbxConnEW);
            grpOverlays.Controls.Add(lblBlock);
            grpOverlays.Controls.Add(chkBlock);
            grpOverlays.Controls.Add(cbxBlock);
            grpOverlays.Controls.Add(nudBlock);
            grpOverlays.Controls.Add(lblSelBlock);
            grpOverlays.Controls.Add(cbxSelBlock);
            grpOverlays.Controls.Add(nudSelBlock);
            grpOverlays.Controls.Add(lblSubDomain);
            grpOverlays.Controls.Add(chkSubDomain);
            grpOverlays.Controls.Add(cbxSubDomain);
            grpOverlays.Controls.Add(nudSubDomain);
            grpOverlays.Controls.Add(lblSubDomainRamp);
            grpOverlays.Controls.Add(cboSubDomainRamp);
            grpOverlays.Controls.Add(lblSelSubDomain);
            grpOverlays.Controls.Add(cbxSelSubDomain);
            grpOverlays.Controls.Add(nudSelSubDomain);
            grpOverlays.Controls.Add(lblGrip);
            grpOverlays.Controls.Add(cbxGrip);
            grpOverlays.Controls.Add(nudGrip);
            grpOverlays.Controls.Add(lblSelCell);
            grpOverlays.Controls.Add(cbxSelCell);
            grpOverlays.Controls.Add(nudSelCell);
            grpOverlays.Location = new System.Drawing.Point(376, 12);
            grpOverlays.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpOverlays.Name = "grpOverlays";
            grpOverlays.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            grpOverlays.Size = new System.Drawing.Size(350, 355);
            grpOverlays.TabIndex = 1;
            grpOverlays.TabStop = false;
            grpOverlays.Text = "Overlays";
            // 
            // lblOverlaysShow
            // 
            lblOverlaysShow.Location = new System.Drawing.Point(135, 23);
            lblOverlaysShow.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblOverlaysShow.Name = "lblOverlaysShow";
            lblOverlaysShow.Size = new System.Drawing.Size(50, 18);
            lblOverlaysShow.TabIndex = 0;
            lblOverlaysShow.Text = "Show";
            lblOverlaysShow.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblOverlaysColor
            // 
            lblOverlaysColor.Location = new System.Drawing.Point(182, 23);
            lblOverlaysColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblOverlaysColor.Name = "lblOverlaysColor";
            lblOverlaysColor.Size = new System.Drawing.Size(82, 18);
            lblOverlaysColor.TabIndex = 0;
            lblOverlaysColor.Text = "Color";
            lblOverlaysColor.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblOverlaysWidth
            // 
            lblOverlaysWidth.Location = new System.Drawing.Point(271, 23);
            lblOverlaysWidth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblOverlaysWidth.Name = "lblOverlaysWidth";
            lblOverlaysWidth.Size = new System.Drawing.Size(65, 18);
            lblOverlaysWidth.TabIndex = 0;
            lblOverlaysWidth.Text = "Width";
            lblOverlaysWidth.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblGridLine
            // 
            lblGridLine.Location = new System.Drawing.Point(7, 46);
            lblGridLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblGridLine.Name = "lblGridLine";
            lblGridLine.Size = new System.Drawing.Size(135, 23);
            lblGridLine.TabIndex = 0;
            lblGridLine.Text = "Grid Lines:";
            lblGridLine.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkGridLine
            // 
            chkGridLine.AutoSize = true;
            chkGridLine.Location = new System.Drawing.Point(156, 51);
            chkGridLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkGridLine.Name = "chkGridLine";
            chkGridLine.Size = new System.Drawing.Size(15, 14);
            chkGridLine.TabIndex = 10;
            chkGridLine.UseVisualStyleBackColor = true;
            // 
            // cbxGridLine
            // 
            cbxGridLine.AnchorSize = new System.Drawing.Size(82, 24);
            cbxGridLine.BackColor = System.Drawing.Color.White;
            cbxGridLine.Color = System.Drawing.Color.White;
            cbxGridLine.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxGridLine.Location = new System.Drawing.Point(182, 46);
            cbxGridLine.Margin = new System.Windows.Forms.Padding(2);
            cbxGridLine.Name = "cbxGridLine";
            cbxGridLine.Size = new System.Drawing.Size(82, 24);
            cbxGridLine.TabIndex = 11;
            // 
            // nudGridLine
            // 
            nudGridLine.DecimalPlaces = 1;
            nudGridLine.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudGridLine.Location = new System.Drawing.Point(271, 46);
            nudGridLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudGridLine.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudGridLine.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudGridLine.Name = "nudGridLine";
            nudGridLine.Size = new System.Drawing.Size(65, 23);
            nudGridLine.TabIndex = 12;
            nudGridLine.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblConnNS
            // 
            lblConnNS.Location = new System.Drawing.Point(7, 76);
            lblConnNS.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblConnNS.Name = "lblConnNS";
            lblConnNS.Size = new System.Drawing.Size(135, 23);
            lblConnNS.TabIndex = 0;
            lblConnNS.Text = "Cell Connections N-S:";
            lblConnNS.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkConn
            // 
            chkConn.AutoSize = true;
            chkConn.Location = new System.Drawing.Point(156, 81);
            chkConn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkConn.Name = "chkConn";
            chkConn.Size = new System.Drawing.Size(15, 14);
            chkConn.TabIndex = 13;
            chkConn.UseVisualStyleBackColor = true;
            // 
            // cbxConnNS
            // 
            cbxConnNS.AnchorSize = new System.Drawing.Size(82, 24);
            cbxConnNS.BackColor = System.Drawing.Color.White;
            cbxConnNS.Color = System.Drawing.Color.White;
            cbxConnNS.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxConnNS.Location = new System.Drawing.Point(182, 76);
            cbxConnNS.Margin = new System.Windows.Forms.Padding(2);
            cbxConnNS.Name = "cbxConnNS";
            cbxConnNS.Size = new System.Drawing.Size(82, 24);
            cbxConnNS.TabIndex = 14;
            // 
            // nudConn
            // 
            nudConn.DecimalPlaces = 1;
            nudConn.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudConn.Location = new System.Drawing.Point(271, 76);
            nudConn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudConn.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudConn.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudConn.Name = "nudConn";
            nudConn.Size = new System.Drawing.Size(65, 23);
            nudConn.TabIndex = 15;
            nudConn.Value = new decimal(new int[] { 15, 0, 0, 65536 });
            // 
            // lblConnEW
            // 
            lblConnEW.Location = new System.Drawing.Point(7, 106);
            lblConnEW.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblConnEW.Name = "lblConnEW";
            lblConnEW.Size = new System.Drawing.Size(135, 23);
            lblConnEW.TabIndex = 0;
            lblConnEW.Text = "Cell Connections E-W:";
            lblConnEW.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxConnEW
            // 
            cbxConnEW.AnchorSize = new System.Drawing.Size(82, 24);
            cbxConnEW.BackColor = System.Drawing.Color.White;
            cbxConnEW.Color = System.Drawing.Color.White;
            cbxConnEW.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxConnEW.Location = new System.Drawing.Point(182, 106);
            cbxConnEW.Margin = new System.Windows.Forms.Padding(2);
            cbxConnEW.Name = "cbxConnEW";
            cbxConnEW.Size = new System.Drawing.Size(82, 24);
            cbxConnEW.TabIndex = 16;
            // 
            // lblBlock
            // 
            lblBlock.Location = new System.Drawing.Point(7, 136);
            lblBlock.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblBlock.Name = "lblBlock";
            lblBlock.Size = new System.Drawing.Size(135, 23);
            lblBlock.TabIndex = 0;
            lblBlock.Text = "Grid Blocks:";
            lblBlock.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkBlock
            // 
            chkBlock.AutoSize = true;
            chkBlock.Location = new System.Drawing.Point(156, 141);
            chkBlock.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkBlock.Name = "chkBlock";
            chkBlock.Size = new System.Drawing.Size(15, 14);
            chkBlock.TabIndex = 17;
            chkBlock.UseVisualStyleBackColor = true;
            // 
            // cbxBlock
            // 
            cbxBlock.AnchorSize = new System.Drawing.Size(82, 24);
            cbxBlock.BackColor = System.Drawing.Color.White;
            cbxBlock.Color = System.Drawing.Color.White;
            cbxBlock.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxBlock.Location = new System.Drawing.Point(182, 136);
            cbxBlock.Margin = new System.Windows.Forms.Padding(2);
            cbxBlock.Name = "cbxBlock";
            cbxBlock.Size = new System.Drawing.Size(82, 24);
            cbxBlock.TabIndex = 18;
            // 
            // nudBlock
            // 
            nudBlock.DecimalPlaces = 1;
            nudBlock.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudBlock.Location = new System.Drawing.Point(271, 136);
            nudBlock.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudBlock.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudBlock.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudBlock.Name = "nudBlock";
            nudBlock.Size = new System.Drawing.Size(65, 23);
            nudBlock.TabIndex = 19;
            nudBlock.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblSelBlock
            // 
            lblSelBlock.Location = new System.Drawing.Point(7, 166);
            lblSelBlock.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSelBlock.Name = "lblSelBlock";
            lblSelBlock.Size = new System.Drawing.Size(135, 23);
            lblSelBlock.TabIndex = 0;
            lblSelBlock.Text = "Selected Block:";
            lblSelBlock.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxSelBlock
            // 
            cbxSelBlock.AnchorSize = new System.Drawing.Size(82, 24);
            cbxSelBlock.BackColor = System.Drawing.Color.White;
            cbxSelBlock.Color = System.Drawing.Color.White;
            cbxSelBlock.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxSelBlock.Location = new System.Drawing.Point(182, 166);
            cbxSelBlock.Margin = new System.Windows.Forms.Padding(2);
            cbxSelBlock.Name = "cbxSelBlock";
            cbxSelBlock.Size = new System.Drawing.Size(82, 24);
            cbxSelBlock.TabIndex = 20;
            // 
            // nudSelBlock
            // 
            nudSelBlock.DecimalPlaces = 1;
            nudSelBlock.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSelBlock.Location = new System.Drawing.Point(271, 166);
            nudSelBlock.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudSelBlock.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudSelBlock.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSelBlock.Name = "nudSelBlock";
            nudSelBlock.Size = new System.Drawing.Size(65, 23);
            nudSelBlock.TabIndex = 21;
            nudSelBlock.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lblSubDomain
            // 
            lblSubDomain.Location = new System.Drawing.Point(7, 196);
            lblSubDomain.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSubDomain.Name = "lblSubDomain";
            lblSubDomain.Size = new System.Drawing.Size(135, 23);
            lblSubDomain.TabIndex = 0;
            lblSubDomain.Text = "MPI Sub-Domains:";
            lblSubDomain.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkSubDomain
            // 
            chkSubDomain.AutoSize = true;
            chkSubDomain.Location = new System.Drawing.Point(156, 201);
            chkSubDomain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkSubDomain.Name = "chkSubDomain";
            chkSubDomain.Size = new System.Drawing.Size(15, 14);
            chkSubDomain.TabIndex = 22;
            chkSubDomain.UseVisualStyleBackColor = true;
            // 
            // cbxSubDomain
            // 
            cbxSubDomain.AnchorSize = new System.Drawing.Size(82, 24);
            cbxSubDomain.BackColor = System.Drawing.Color.White;
            cbxSubDomain.Color = System.Drawing.Color.White;
            cbxSubDomain.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxSubDomain.Location = new System.Drawing.Point(182, 196);
            cbxSubDomain.Margin = new System.Windows.Forms.Padding(2);
            cbxSubDomain.Name = "cbxSubDomain";
            cbxSubDomain.Size = new System.Drawing.Size(82, 24);
            cbxSubDomain.TabIndex = 23;
            // 
            // nudSubDomain
            // 
            nudSubDomain.DecimalPlaces = 1;
            nudSubDomain.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSubDomain.Location = new System.Drawing.Point(271, 196);
            nudSubDomain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudSubDomain.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudSubDomain.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSubDomain.Name = "nudSubDomain";
            nudSubDomain.Size = new System.Drawing.Size(65, 23);
            nudSubDomain.TabIndex = 24;
            nudSubDomain.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lblSubDomainRamp
            // 
            lblSubDomainRamp.Location = new System.Drawing.Point(7, 226);
            lblSubDomainRamp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSubDomainRamp.Name = "lblSubDomainRamp";
            lblSubDomainRamp.Size = new System.Drawing.Size(135, 23);
            lblSubDomainRamp.TabIndex = 0;
            lblSubDomainRamp.Text = "Sub-Domain Palette:";
            lblSubDomainRamp.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cboSubDomainRamp
            // 
            cboSubDomainRamp.ColorPalette = null;
            cboSubDomainRamp.ColorRamp = null;
            cboSubDomainRamp.DrawMode = DrawMode.OwnerDrawFixed;
            cboSubDomainRamp.DropDownStyle = ComboBoxStyle.DropDownList;
            cboSubDomainRamp.FormattingEnabled = true;
            cboSubDomainRamp.Location = new System.Drawing.Point(182, 226);
            cboSubDomainRamp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cboSubDomainRamp.Name = "cboSubDomainRamp";
            cboSubDomainRamp.Size = new System.Drawing.Size(154, 24);
            cboSubDomainRamp.TabIndex = 25;
            // 
            // lblSelSubDomain
            // 
            lblSelSubDomain.Location = new System.Drawing.Point(7, 256);
            lblSelSubDomain.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSelSubDomain.Name = "lblSelSubDomain";
            lblSelSubDomain.Size = new System.Drawing.Size(135, 23);
            lblSelSubDomain.TabIndex = 0;
            lblSelSubDomain.Text = "Selected Sub-Domain:";
            lblSelSubDomain.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxSelSubDomain
            // 
            cbxSelSubDomain.AnchorSize = new System.Drawing.Size(82, 24);
            cbxSelSubDomain.BackColor = System.Drawing.Color.White;
            cbxSelSubDomain.Color = System.Drawing.Color.White;
            cbxSelSubDomain.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxSelSubDomain.Location = new System.Drawing.Point(182, 256);
            cbxSelSubDomain.Margin = new System.Windows.Forms.Padding(2);
            cbxSelSubDomain.Name = "cbxSelSubDomain";
            cbxSelSubDomain.Size = new System.Drawing.Size(82, 24);
            cbxSelSubDomain.TabIndex = 26;
            // 
            // nudSelSubDomain
            // 
            nudSelSubDomain.DecimalPlaces = 1;
            nudSelSubDomain.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSelSubDomain.Location = new System.Drawing.Point(271, 256);
            nudSelSubDomain.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudSelSubDomain.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudSelSubDomain.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSelSubDomain.Name = "nudSelSubDomain";
            nudSelSubDomain.Size = new System.Drawing.Size(65, 23);
            nudSelSubDomain.TabIndex = 27;
            nudSelSubDomain.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lblGrip
            // 
            lblGrip.Location = new System.Drawing.Point(7, 286);
            lblGrip.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblGrip.Name = "lblGrip";
            lblGrip.Size = new System.Drawing.Size(135, 23);
            lblGrip.TabIndex = 0;
            lblGrip.Text = "Sub-Domain Handles:";
            lblGrip.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxGrip
            // 
            cbxGrip.AnchorSize = new System.Drawing.Size(82, 24);
            cbxGrip.BackColor = System.Drawing.Color.White;
            cbxGrip.Color = System.Drawing.Color.White;
            cbxGrip.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxGrip.Location = new System.Drawing.Point(182, 286);
            cbxGrip.Margin = new System.Windows.Forms.Padding(2);
            cbxGrip.Name = "cbxGrip";
            cbxGrip.Size = new System.Drawing.Size(82, 24);
            cbxGrip.TabIndex = 28;
            // 
            // nudGrip
            // 
            nudGrip.Location = new System.Drawing.Point(271, 286);
            nudGrip.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudGrip.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            nudGrip.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            nudGrip.Name = "nudGrip";
            nudGrip.Size = new System.Drawing.Size(65, 23);
            nudGrip.TabIndex = 29;
            nudGrip.Value = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // lblSelCell
            // 
            lblSelCell.Location = new System.Drawing.Point(7, 316);
            lblSelCell.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblSelCell.Name = "lblSelCell";
            lblSelCell.Size = new System.Drawing.Size(135, 23);
            lblSelCell.TabIndex = 0;
            lblSelCell.Text = "Selected Cell:";
            lblSelCell.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxSelCell
            // 
            cbxSelCell.AnchorSize = new System.Drawing.Size(82, 24);
            cbxSelCell.BackColor = System.Drawing.Color.White;
            cbxSelCell.Color = System.Drawing.Color.White;
            cbxSelCell.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Auto;
            cbxSelCell.Location = new System.Drawing.Point(182, 316);
            cbxSelCell.Margin = new System.Windows.Forms.Padding(2);
            cbxSelCell.Name = "cbxSelCell";
            cbxSelCell.Size = new System.Drawing.Size(82, 24);
            cbxSelCell.TabIndex = 30;
            // 
            // nudSelCell
            // 
            nudSelCell.DecimalPlaces = 1;
            nudSelCell.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSelCell.Location = new System.Drawing.Point(271, 316);
            nudSelCell.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            nudSelCell.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            nudSelCell.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            nudSelCell.Name = "nudSelCell";
            nudSelCell.Size = new System.Drawing.Size(65, 23);
            nudSelCell.TabIndex = 31;
            nudSelCell.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // btnReset
            // 
            btnReset.Location = new System.Drawing.Point(12, 378);
            btnReset.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnReset.Name = "btnReset";
            btnReset.Size = new System.Drawing.Size(128, 30);
            btnReset.TabIndex = 95;
            btnReset.Text = "Restore Defaults";
            btnReset.UseVisualStyleBackColor = true;
            btnReset.Click += btnReset_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(632, 378);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(93, 30);
            btnCancel.TabIndex = 97;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(530, 378);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(93, 30);
            btnOK.TabIndex = 96;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // frmCellMapOptions
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(737, 420);
            Controls.Add(grpCells);
            Controls.Add(grpOverlays);
            Controls.Add(btnReset);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmCellMapOptions";
            Padding = new System.Windows.Forms.Padding(5);
            Text = "Cell Map Options";
            grpCells.ResumeLayout(false);
            grpCells.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudCellOutline).EndInit();
            grpOverlays.ResumeLayout(false);
            grpOverlays.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudGridLine).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudConn).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudBlock).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudSelBlock).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudSubDomain).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudSelSubDomain).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudGrip).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudSelCell).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
