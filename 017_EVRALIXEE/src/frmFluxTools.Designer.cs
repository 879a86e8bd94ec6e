namespace EVRALIX.EE
{
    partial class frmFluxTools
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
            this.grpFluxOpts = new System.Windows.Forms.GroupBox();
            this.cbxToxOpt = new System.Windows.Forms.ComboBox();
            this.lblToxOpt = new System.Windows.Forms.Label();
            this.chkSedBedClassTotal = new System.Windows.Forms.CheckBox();
            this.cbxSedBedClass = new System.Windows.Forms.ComboBox();
            this.lblSedClass = new System.Windows.Forms.Label();
            this.chkTotal = new System.Windows.Forms.CheckBox();
            this.rdFluxOpt0 = new System.Windows.Forms.RadioButton();
            this.rdFluxOpt2 = new System.Windows.Forms.RadioButton();
            this.rdFluxOpt1 = new System.Windows.Forms.RadioButton();
            this.rdFluxOpt3 = new System.Windows.Forms.RadioButton();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxConstituent = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnReturn = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtTransect = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbTime = new System.Windows.Forms.RadioButton();
            this.rdbRange = new System.Windows.Forms.RadioButton();
            this.rdbSeries = new System.Windows.Forms.RadioButton();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtFrom = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus_Text = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.btnReport = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpFluxOpts.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFluxOpts
            // 
            this.grpFluxOpts.Controls.Add(this.cbxToxOpt);
            this.grpFluxOpts.Controls.Add(this.lblToxOpt);
            this.grpFluxOpts.Controls.Add(this.chkSedBedClassTotal);
            this.grpFluxOpts.Controls.Add(this.cbxSedBedClass);
            this.grpFluxOpts.Controls.Add(this.lblSedClass);
            this.grpFluxOpts.Controls.Add(this.chkTotal);
            this.grpFluxOpts.Controls.Add(this.rdFluxOpt0);
            this.grpFluxOpts.Controls.Add(this.rdFluxOpt2);
            this.grpFluxOpts.Controls.Add(this.rdFluxOpt1);
            this.grpFluxOpts.Controls.Add(this.rdFluxOpt3);
            this.grpFluxOpts.Controls.Add(this.cbxClass);
            this.grpFluxOpts.Controls.Add(this.label5);
            this.grpFluxOpts.Controls.Add(this.cbxConstituent);
            this.grpFluxOpts.Controls.Add(this.label1);
            this.grpFluxOpts.Location = new System.Drawing.Point(10, 45);
            this.grpFluxOpts.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFluxOpts.Name = "grpFluxOpts";
            this.grpFluxOpts.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFluxOpts.Size = new System.Drawing.Size(700, 158);
            this.grpFluxOpts.TabIndex = 4;
            this.grpFluxOpts.TabStop = false;
            this.grpFluxOpts.Text = "Flux Options";
            // 
            // cbxToxOpt
            // 
            this.cbxToxOpt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxToxOpt.FormattingEnabled = true;
            this.cbxToxOpt.Items.AddRange(new object[] {
            "Total",
            "Dissolved",
            "DOC Complexed",
            "POC Bound",
            "DOC",
            "POC",
            "FOC (Fraction of Organic Carbon)",
            "Dissolved + DOC Complexed"});
            this.cbxToxOpt.Location = new System.Drawing.Point(119, 85);
            this.cbxToxOpt.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxToxOpt.Name = "cbxToxOpt";
            this.cbxToxOpt.Size = new System.Drawing.Size(205, 23);
            this.cbxToxOpt.TabIndex = 12;
            this.cbxToxOpt.SelectedIndexChanged += new System.EventHandler(this.cbxToxOpt_SelectedIndexChanged);
            // 
            // lblToxOpt
            // 
            this.lblToxOpt.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblToxOpt.Location = new System.Drawing.Point(-2, 85);
            this.lblToxOpt.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblToxOpt.Name = "lblToxOpt";
            this.lblToxOpt.Size = new System.Drawing.Size(118, 23);
            this.lblToxOpt.TabIndex = 11;
            this.lblToxOpt.Text = "Options:";
            this.lblToxOpt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSedBedClassTotal
            // 
            this.chkSedBedClassTotal.AutoSize = true;
            this.chkSedBedClassTotal.Location = new System.Drawing.Point(337, 119);
            this.chkSedBedClassTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSedBedClassTotal.Name = "chkSedBedClassTotal";
            this.chkSedBedClassTotal.Size = new System.Drawing.Size(51, 19);
            this.chkSedBedClassTotal.TabIndex = 10;
            this.chkSedBedClassTotal.Text = "Total";
            this.chkSedBedClassTotal.UseVisualStyleBackColor = true;
            this.chkSedBedClassTotal.CheckedChanged += new System.EventHandler(this.chkSedBedClassTotal_CheckedChanged);
            // 
            // cbxSedBedClass
            // 
            this.cbxSedBedClass.Enabled = false;
            this.cbxSedBedClass.FormattingEnabled = true;
            this.cbxSedBedClass.Location = new System.Drawing.Point(119, 117);
            this.cbxSedBedClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxSedBedClass.Name = "cbxSedBedClass";
            this.cbxSedBedClass.Size = new System.Drawing.Size(205, 23);
            this.cbxSedBedClass.TabIndex = 9;
            this.toolTip1.SetToolTip(this.cbxSedBedClass, "Sediment Bed Class");
            // 
            // lblSedClass
            // 
            this.lblSedClass.Location = new System.Drawing.Point(5, 115);
            this.lblSedClass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSedClass.Name = "lblSedClass";
            this.lblSedClass.Size = new System.Drawing.Size(111, 23);
            this.lblSedClass.TabIndex = 8;
            this.lblSedClass.Text = "Sediment Class:";
            this.lblSedClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTotal
            // 
            this.chkTotal.AutoSize = true;
            this.chkTotal.Location = new System.Drawing.Point(337, 57);
            this.chkTotal.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTotal.Name = "chkTotal";
            this.chkTotal.Size = new System.Drawing.Size(51, 19);
            this.chkTotal.TabIndex = 7;
            this.chkTotal.Text = "Total";
            this.chkTotal.UseVisualStyleBackColor = true;
            this.chkTotal.CheckedChanged += new System.EventHandler(this.chkTotal_CheckedChanged);
            // 
            // rdFluxOpt0
            // 
            this.rdFluxOpt0.AutoSize = true;
            this.rdFluxOpt0.Location = new System.Drawing.Point(523, 55);
            this.rdFluxOpt0.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdFluxOpt0.Name = "rdFluxOpt0";
            this.rdFluxOpt0.Size = new System.Drawing.Size(78, 19);
            this.rdFluxOpt0.TabIndex = 6;
            this.rdFluxOpt0.Text = "Total Flow";
            this.rdFluxOpt0.UseVisualStyleBackColor = true;
            // 
            // rdFluxOpt2
            // 
            this.rdFluxOpt2.AutoSize = true;
            this.rdFluxOpt2.Location = new System.Drawing.Point(523, 121);
            this.rdFluxOpt2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdFluxOpt2.Name = "rdFluxOpt2";
            this.rdFluxOpt2.Size = new System.Drawing.Size(80, 19);
            this.rdFluxOpt2.TabIndex = 6;
            this.rdFluxOpt2.Text = "J Direction";
            this.rdFluxOpt2.UseVisualStyleBackColor = true;
            // 
            // rdFluxOpt1
            // 
            this.rdFluxOpt1.AutoSize = true;
            this.rdFluxOpt1.Location = new System.Drawing.Point(523, 90);
            this.rdFluxOpt1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdFluxOpt1.Name = "rdFluxOpt1";
            this.rdFluxOpt1.Size = new System.Drawing.Size(79, 19);
            this.rdFluxOpt1.TabIndex = 6;
            this.rdFluxOpt1.Text = "I Direction";
            this.rdFluxOpt1.UseVisualStyleBackColor = true;
            // 
            // rdFluxOpt3
            // 
            this.rdFluxOpt3.AutoSize = true;
            this.rdFluxOpt3.Checked = true;
            this.rdFluxOpt3.Location = new System.Drawing.Point(523, 22);
            this.rdFluxOpt3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdFluxOpt3.Name = "rdFluxOpt3";
            this.rdFluxOpt3.Size = new System.Drawing.Size(106, 19);
            this.rdFluxOpt3.TabIndex = 6;
            this.rdFluxOpt3.TabStop = true;
            this.rdFluxOpt3.Text = "Dominant Flow";
            this.rdFluxOpt3.UseVisualStyleBackColor = true;
            // 
            // cbxClass
            // 
            this.cbxClass.Enabled = false;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(119, 54);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(205, 23);
            this.cbxClass.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(32, 53);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(84, 23);
            this.label5.TabIndex = 3;
            this.label5.Text = "Class:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxConstituent
            // 
            this.cbxConstituent.FormattingEnabled = true;
            this.cbxConstituent.Location = new System.Drawing.Point(119, 24);
            this.cbxConstituent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxConstituent.Name = "cbxConstituent";
            this.cbxConstituent.Size = new System.Drawing.Size(205, 23);
            this.cbxConstituent.TabIndex = 2;
            this.cbxConstituent.SelectedIndexChanged += new System.EventHandler(this.cbxConstituent_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 24);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Constituent:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnReturn
            // 
            this.btnReturn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReturn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnReturn.Location = new System.Drawing.Point(623, 285);
            this.btnReturn.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(88, 27);
            this.btnReturn.TabIndex = 8;
            this.btnReturn.Text = "Close";
            this.btnReturn.UseVisualStyleBackColor = true;
            this.btnReturn.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(519, 285);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(77, 27);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "Plot";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtTransect
            // 
            this.txtTransect.Location = new System.Drawing.Point(102, 14);
            this.txtTransect.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTransect.Name = "txtTransect";
            this.txtTransect.Size = new System.Drawing.Size(503, 23);
            this.txtTransect.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(28, 14);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Transect:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(623, 13);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(88, 27);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbTime);
            this.groupBox2.Controls.Add(this.rdbRange);
            this.groupBox2.Controls.Add(this.rdbSeries);
            this.groupBox2.Controls.Add(this.txtTo);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtFrom);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(0, 224);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(393, 89);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Time Series Options";
            // 
            // rdbTime
            // 
            this.rdbTime.AutoSize = true;
            this.rdbTime.Location = new System.Drawing.Point(278, 26);
            this.rdbTime.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbTime.Name = "rdbTime";
            this.rdbTime.Size = new System.Drawing.Size(74, 19);
            this.rdbTime.TabIndex = 3;
            this.rdbTime.Text = "Snapshot";
            this.rdbTime.UseVisualStyleBackColor = true;
            this.rdbTime.Visible = false;
            this.rdbTime.CheckedChanged += new System.EventHandler(this.rdbSeries_CheckedChanged);
            // 
            // rdbRange
            // 
            this.rdbRange.AutoSize = true;
            this.rdbRange.Location = new System.Drawing.Point(144, 26);
            this.rdbRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRange.Name = "rdbRange";
            this.rdbRange.Size = new System.Drawing.Size(87, 19);
            this.rdbRange.TabIndex = 2;
            this.rdbRange.Text = "Time Range";
            this.rdbRange.UseVisualStyleBackColor = true;
            this.rdbRange.CheckedChanged += new System.EventHandler(this.rdbSeries_CheckedChanged);
            // 
            // rdbSeries
            // 
            this.rdbSeries.AutoSize = true;
            this.rdbSeries.Checked = true;
            this.rdbSeries.Location = new System.Drawing.Point(16, 26);
            this.rdbSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbSeries.Name = "rdbSeries";
            this.rdbSeries.Size = new System.Drawing.Size(88, 19);
            this.rdbSeries.TabIndex = 1;
            this.rdbSeries.TabStop = true;
            this.rdbSeries.Text = "Entire Series";
            this.rdbSeries.UseVisualStyleBackColor = true;
            this.rdbSeries.CheckedChanged += new System.EventHandler(this.rdbSeries_CheckedChanged);
            // 
            // txtTo
            // 
            this.txtTo.Enabled = false;
            this.txtTo.Location = new System.Drawing.Point(264, 52);
            this.txtTo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTo.Name = "txtTo";
            this.txtTo.Size = new System.Drawing.Size(104, 23);
            this.txtTo.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(215, 52);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 23);
            this.label4.TabIndex = 6;
            this.label4.Text = "To:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFrom
            // 
            this.txtFrom.Enabled = false;
            this.txtFrom.Location = new System.Drawing.Point(98, 52);
            this.txtFrom.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFrom.Name = "txtFrom";
            this.txtFrom.Size = new System.Drawing.Size(103, 23);
            this.txtFrom.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 52);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Time From:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblStatus_Text,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 6);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(722, 24);
            this.statusStrip.TabIndex = 58;
            this.statusStrip.Text = "StatusStrip";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(42, 19);
            this.lblStatus.Text = "Status:";
            // 
            // lblStatus_Text
            // 
            this.lblStatus_Text.Name = "lblStatus_Text";
            this.lblStatus_Text.Size = new System.Drawing.Size(451, 19);
            this.lblStatus_Text.Spring = true;
            this.lblStatus_Text.Text = " ";
            this.lblStatus_Text.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 18);
            // 
            // btnReport
            // 
            this.btnReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReport.Location = new System.Drawing.Point(425, 285);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(77, 27);
            this.btnReport.TabIndex = 7;
            this.btnReport.Text = "Report";
            this.toolTip1.SetToolTip(this.btnReport, "Uses the date specified in the \"Time From\" field.");
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusStrip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 319);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(722, 30);
            this.panel1.TabIndex = 59;
            // 
            // frmFluxTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(722, 349);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnReturn);
            this.Controls.Add(this.btnReport);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.grpFluxOpts);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtTransect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFluxTools";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "245727433";
            this.Text = "Flux Extraction";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmFluxTools_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmFluxTools_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmFluxTools_HelpRequested);
            this.grpFluxOpts.ResumeLayout(false);
            this.grpFluxOpts.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpFluxOpts;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTransect;
        private System.Windows.Forms.Button btnReturn;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxConstituent;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbTime;
        private System.Windows.Forms.RadioButton rdbRange;
        private System.Windows.Forms.RadioButton rdbSeries;
        private System.Windows.Forms.TextBox txtTo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton rdFluxOpt0;
        private System.Windows.Forms.RadioButton rdFluxOpt2;
        private System.Windows.Forms.RadioButton rdFluxOpt1;
        private System.Windows.Forms.RadioButton rdFluxOpt3;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus_Text;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.CheckBox chkTotal;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkSedBedClassTotal;
        private System.Windows.Forms.ComboBox cbxSedBedClass;
        private System.Windows.Forms.Label lblSedClass;
        private System.Windows.Forms.ComboBox cbxToxOpt;
        private System.Windows.Forms.Label lblToxOpt;
        private System.Windows.Forms.Panel panel1;
    }
}
