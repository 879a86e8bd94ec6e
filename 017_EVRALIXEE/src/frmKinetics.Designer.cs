namespace EVRALIX.EE
{
    partial class frmKinetics
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.chkKineticZone = new System.Windows.Forms.CheckBox();
            this.btnDefineZone = new System.Windows.Forms.Button();
            this.btnKineticZoneModify = new System.Windows.Forms.Button();
            this.txtKineticNumZones = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.txtFracSR = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtDailyAvg = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cboSource = new System.Windows.Forms.ComboBox();
            this.btnModifyData = new System.Windows.Forms.Button();
            this.btnLightExtinction = new System.Windows.Forms.Button();
            this.btnFecalColiformDecay = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cboKineticOption = new System.Windows.Forms.ComboBox();
            this.txtKineticOption_TimeStep = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnKineticOption_Param = new System.Windows.Forms.Button();
            this.txtKineticOption_Simulate = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.errorProviderWQ = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox12.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWQ)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.groupBox16);
            this.groupBox12.Controls.Add(this.groupBox13);
            this.groupBox12.Location = new System.Drawing.Point(14, 151);
            this.groupBox12.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox12.Size = new System.Drawing.Size(685, 262);
            this.groupBox12.TabIndex = 6;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Water Column Kinetics ";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.chkKineticZone);
            this.groupBox16.Controls.Add(this.btnDefineZone);
            this.groupBox16.Controls.Add(this.btnKineticZoneModify);
            this.groupBox16.Controls.Add(this.txtKineticNumZones);
            this.groupBox16.Controls.Add(this.label8);
            this.groupBox16.Location = new System.Drawing.Point(10, 22);
            this.groupBox16.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox16.Size = new System.Drawing.Size(664, 99);
            this.groupBox16.TabIndex = 44;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "Zone Settings";
            // 
            // chkKineticZone
            // 
            this.chkKineticZone.Location = new System.Drawing.Point(107, 22);
            this.chkKineticZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkKineticZone.Name = "chkKineticZone";
            this.chkKineticZone.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkKineticZone.Size = new System.Drawing.Size(261, 29);
            this.chkKineticZone.TabIndex = 0;
            this.chkKineticZone.Text = "Use Zones for Kinetics";
            this.chkKineticZone.UseVisualStyleBackColor = true;
            this.chkKineticZone.CheckedChanged += new System.EventHandler(this.chkKineticZone_CheckedChanged);
            // 
            // btnDefineZone
            // 
            this.btnDefineZone.Location = new System.Drawing.Point(550, 22);
            this.btnDefineZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDefineZone.Name = "btnDefineZone";
            this.btnDefineZone.Size = new System.Drawing.Size(91, 27);
            this.btnDefineZone.TabIndex = 10;
            this.btnDefineZone.Text = "Define Zones";
            this.btnDefineZone.UseVisualStyleBackColor = true;
            this.btnDefineZone.Click += new System.EventHandler(this.btnDefineZone_Click);
            // 
            // btnKineticZoneModify
            // 
            this.btnKineticZoneModify.Location = new System.Drawing.Point(438, 55);
            this.btnKineticZoneModify.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnKineticZoneModify.Name = "btnKineticZoneModify";
            this.btnKineticZoneModify.Size = new System.Drawing.Size(203, 27);
            this.btnKineticZoneModify.TabIndex = 1;
            this.btnKineticZoneModify.Text = "Modify Kinetic Parameters";
            this.btnKineticZoneModify.UseVisualStyleBackColor = true;
            this.btnKineticZoneModify.Click += new System.EventHandler(this.btnKineticZoneModify_Click);
            // 
            // txtKineticNumZones
            // 
            this.txtKineticNumZones.Location = new System.Drawing.Point(509, 24);
            this.txtKineticNumZones.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtKineticNumZones.Name = "txtKineticNumZones";
            this.txtKineticNumZones.ReadOnly = true;
            this.txtKineticNumZones.Size = new System.Drawing.Size(34, 23);
            this.txtKineticNumZones.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(376, 24);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(133, 23);
            this.label8.TabIndex = 2;
            this.label8.Text = "Number of Zones:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.txtFracSR);
            this.groupBox13.Controls.Add(this.label14);
            this.groupBox13.Controls.Add(this.txtDailyAvg);
            this.groupBox13.Controls.Add(this.label15);
            this.groupBox13.Controls.Add(this.label13);
            this.groupBox13.Controls.Add(this.cboSource);
            this.groupBox13.Controls.Add(this.btnModifyData);
            this.groupBox13.Location = new System.Drawing.Point(10, 128);
            this.groupBox13.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox13.Size = new System.Drawing.Size(664, 126);
            this.groupBox13.TabIndex = 60;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Solar Radiation Option for Photosynthesis";
            // 
            // txtFracSR
            // 
            this.txtFracSR.Location = new System.Drawing.Point(321, 83);
            this.txtFracSR.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFracSR.Name = "txtFracSR";
            this.txtFracSR.Size = new System.Drawing.Size(70, 23);
            this.txtFracSR.TabIndex = 4;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 83);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(307, 23);
            this.label14.TabIndex = 0;
            this.label14.Text = "Fraction of solar radiation used (PAR):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDailyAvg
            // 
            this.txtDailyAvg.Location = new System.Drawing.Point(321, 54);
            this.txtDailyAvg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDailyAvg.Name = "txtDailyAvg";
            this.txtDailyAvg.Size = new System.Drawing.Size(70, 23);
            this.txtDailyAvg.TabIndex = 3;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(84, 54);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(234, 23);
            this.label15.TabIndex = 0;
            this.label15.Text = "Daily average (Langley/day):";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(37, 22);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(75, 23);
            this.label13.TabIndex = 0;
            this.label13.Text = "Source:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSource
            // 
            this.cboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSource.FormattingEnabled = true;
            this.cboSource.Items.AddRange(new object[] {
            "Constant",
            "Read Daily Avg (SUNDAY.INP)",
            "Use Solar Rad. in ASER.INP",
            "Compute Daily Avg From ASER.INP"});
            this.cboSource.Location = new System.Drawing.Point(114, 22);
            this.cboSource.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboSource.Name = "cboSource";
            this.cboSource.Size = new System.Drawing.Size(277, 23);
            this.cboSource.TabIndex = 1;
            this.cboSource.SelectedIndexChanged += new System.EventHandler(this.cboSource_SelectedIndexChanged);
            // 
            // btnModifyData
            // 
            this.btnModifyData.Location = new System.Drawing.Point(550, 20);
            this.btnModifyData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnModifyData.Name = "btnModifyData";
            this.btnModifyData.Size = new System.Drawing.Size(91, 27);
            this.btnModifyData.TabIndex = 2;
            this.btnModifyData.Text = "Modify";
            this.btnModifyData.UseVisualStyleBackColor = true;
            this.btnModifyData.Click += new System.EventHandler(this.btnModifyData_Click);
            // 
            // btnLightExtinction
            // 
            this.btnLightExtinction.Location = new System.Drawing.Point(464, 72);
            this.btnLightExtinction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLightExtinction.Name = "btnLightExtinction";
            this.btnLightExtinction.Size = new System.Drawing.Size(201, 27);
            this.btnLightExtinction.TabIndex = 45;
            this.btnLightExtinction.Text = "Light Extinction";
            this.btnLightExtinction.UseVisualStyleBackColor = true;
            this.btnLightExtinction.Click += new System.EventHandler(this.btnLightExtinctionOpt_Click);
            // 
            // btnFecalColiformDecay
            // 
            this.btnFecalColiformDecay.Location = new System.Drawing.Point(464, 33);
            this.btnFecalColiformDecay.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnFecalColiformDecay.Name = "btnFecalColiformDecay";
            this.btnFecalColiformDecay.Size = new System.Drawing.Size(201, 27);
            this.btnFecalColiformDecay.TabIndex = 13;
            this.btnFecalColiformDecay.Text = "Fecal Coliform Decay";
            this.btnFecalColiformDecay.UseVisualStyleBackColor = true;
            this.btnFecalColiformDecay.Click += new System.EventHandler(this.btnFecalColiformDecay_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.cboKineticOption);
            this.groupBox1.Controls.Add(this.txtKineticOption_TimeStep);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.btnKineticOption_Param);
            this.groupBox1.Controls.Add(this.txtKineticOption_Simulate);
            this.groupBox1.Location = new System.Drawing.Point(14, 14);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(402, 126);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Global Kinetics Options";
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(5, 23);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(66, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Options:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboKineticOption
            // 
            this.cboKineticOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboKineticOption.FormattingEnabled = true;
            this.cboKineticOption.Location = new System.Drawing.Point(74, 23);
            this.cboKineticOption.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboKineticOption.Name = "cboKineticOption";
            this.cboKineticOption.Size = new System.Drawing.Size(308, 23);
            this.cboKineticOption.TabIndex = 1;
            // 
            // txtKineticOption_TimeStep
            // 
            this.txtKineticOption_TimeStep.Location = new System.Drawing.Point(318, 90);
            this.txtKineticOption_TimeStep.Margin = new System.Windows.Forms.Padding(2);
            this.txtKineticOption_TimeStep.Name = "txtKineticOption_TimeStep";
            this.txtKineticOption_TimeStep.Size = new System.Drawing.Size(63, 23);
            this.txtKineticOption_TimeStep.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(98, 90);
            this.label1.Margin = new System.Windows.Forms.Padding(2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(219, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kinetic Update Time Step(s):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(219, 60);
            this.label3.Margin = new System.Windows.Forms.Padding(2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "# Simulated:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnKineticOption_Param
            // 
            this.btnKineticOption_Param.Location = new System.Drawing.Point(74, 54);
            this.btnKineticOption_Param.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnKineticOption_Param.Name = "btnKineticOption_Param";
            this.btnKineticOption_Param.Size = new System.Drawing.Size(90, 27);
            this.btnKineticOption_Param.TabIndex = 2;
            this.btnKineticOption_Param.Text = "Params";
            this.btnKineticOption_Param.UseVisualStyleBackColor = true;
            this.btnKineticOption_Param.Click += new System.EventHandler(this.btnKineticOption_Param_Click);
            // 
            // txtKineticOption_Simulate
            // 
            this.txtKineticOption_Simulate.Location = new System.Drawing.Point(318, 60);
            this.txtKineticOption_Simulate.Margin = new System.Windows.Forms.Padding(2);
            this.txtKineticOption_Simulate.Name = "txtKineticOption_Simulate";
            this.txtKineticOption_Simulate.ReadOnly = true;
            this.txtKineticOption_Simulate.Size = new System.Drawing.Size(63, 23);
            this.txtKineticOption_Simulate.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(608, 421);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(91, 27);
            this.btnCancel.TabIndex = 39;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.Location = new System.Drawing.Point(498, 421);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(91, 27);
            this.btnOK.TabIndex = 38;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // errorProviderWQ
            // 
            this.errorProviderWQ.ContainerControl = this;
            // 
            // frmKinetics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(713, 460);
            this.Controls.Add(this.btnLightExtinction);
            this.Controls.Add(this.btnFecalColiformDecay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox12);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKinetics";
            this.Text = "Water Quality Kinetics";
            this.Load += new System.EventHandler(this.frmKinetics_Load);
            this.groupBox12.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderWQ)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.Button btnLightExtinction;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.CheckBox chkKineticZone;
        private System.Windows.Forms.Button btnDefineZone;
        private System.Windows.Forms.Button btnKineticZoneModify;
        private System.Windows.Forms.TextBox txtKineticNumZones;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnFecalColiformDecay;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cboKineticOption;
        private System.Windows.Forms.TextBox txtKineticOption_TimeStep;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnKineticOption_Param;
        private System.Windows.Forms.TextBox txtKineticOption_Simulate;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ErrorProvider errorProviderWQ;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.TextBox txtFracSR;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtDailyAvg;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cboSource;
        private System.Windows.Forms.Button btnModifyData;
    }
}
