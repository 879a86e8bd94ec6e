namespace EVRALIX.EE
{
    partial class frmVerticalTurbulence_OrigMY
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
            this.pnlOK = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpVertical = new System.Windows.Forms.GroupBox();
            this.chkISAVBMN = new System.Windows.Forms.CheckBox();
            this.cbxCoefficient = new System.Windows.Forms.ComboBox();
            this.txtABMX = new System.Windows.Forms.TextBox();
            this.txtAverageValue = new System.Windows.Forms.TextBox();
            this.lblAverageValue = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtEFDCABO = new System.Windows.Forms.TextBox();
            this.txtAVMX = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.txtEFDCAVO = new System.Windows.Forms.TextBox();
            this.label54 = new System.Windows.Forms.Label();
            this.btnAssign = new System.Windows.Forms.Button();
            this.chkSpatial = new System.Windows.Forms.CheckBox();
            this.pnlOK.SuspendLayout();
            this.grpVertical.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOK
            // 
            this.pnlOK.Controls.Add(this.btnCancel);
            this.pnlOK.Controls.Add(this.btnOK);
            this.pnlOK.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlOK.Location = new System.Drawing.Point(0, 205);
            this.pnlOK.Name = "pnlOK";
            this.pnlOK.Size = new System.Drawing.Size(585, 44);
            this.pnlOK.TabIndex = 96;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(487, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 91;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(403, 9);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 90;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpVertical
            // 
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
            this.grpVertical.Location = new System.Drawing.Point(12, 12);
            this.grpVertical.Name = "grpVertical";
            this.grpVertical.Size = new System.Drawing.Size(562, 187);
            this.grpVertical.TabIndex = 99;
            this.grpVertical.TabStop = false;
            this.grpVertical.Text = "Vertical Eddy Viscosity and Diffusivity";
            // 
            // chkISAVBMN
            // 
            this.chkISAVBMN.AutoSize = true;
            this.chkISAVBMN.Location = new System.Drawing.Point(403, 146);
            this.chkISAVBMN.Name = "chkISAVBMN";
            this.chkISAVBMN.Size = new System.Drawing.Size(97, 17);
            this.chkISAVBMN.TabIndex = 30;
            this.chkISAVBMN.Text = "Use Maximums";
            this.chkISAVBMN.UseVisualStyleBackColor = true;
            this.chkISAVBMN.CheckedChanged += new System.EventHandler(this.chkISAVBMN_CheckedChanged);
            // 
            // cbxCoefficient
            // 
            this.cbxCoefficient.FormattingEnabled = true;
            this.cbxCoefficient.Items.AddRange(new object[] {
            "AVO",
            "AVB"});
            this.cbxCoefficient.Location = new System.Drawing.Point(303, 76);
            this.cbxCoefficient.Name = "cbxCoefficient";
            this.cbxCoefficient.Size = new System.Drawing.Size(86, 21);
            this.cbxCoefficient.TabIndex = 105;
            this.cbxCoefficient.Visible = false;
            // 
            // txtABMX
            // 
            this.txtABMX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtABMX.Location = new System.Drawing.Point(303, 156);
            this.txtABMX.Name = "txtABMX";
            this.txtABMX.Size = new System.Drawing.Size(86, 20);
            this.txtABMX.TabIndex = 29;
            this.txtABMX.Text = "1.0e-8";
            this.txtABMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtAverageValue
            // 
            this.txtAverageValue.Enabled = false;
            this.txtAverageValue.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAverageValue.Location = new System.Drawing.Point(303, 104);
            this.txtAverageValue.Name = "txtAverageValue";
            this.txtAverageValue.Size = new System.Drawing.Size(86, 20);
            this.txtAverageValue.TabIndex = 103;
            this.txtAverageValue.Text = "0";
            this.txtAverageValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtAverageValue.Visible = false;
            // 
            // lblAverageValue
            // 
            this.lblAverageValue.Location = new System.Drawing.Point(131, 103);
            this.lblAverageValue.Name = "lblAverageValue";
            this.lblAverageValue.Size = new System.Drawing.Size(166, 20);
            this.lblAverageValue.TabIndex = 102;
            this.lblAverageValue.Text = "Average Value (m²/s):";
            this.lblAverageValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAverageValue.Visible = false;
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(193, 75);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(104, 20);
            this.label29.TabIndex = 104;
            this.label29.Text = "Coefficient:";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label29.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(25, 156);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(272, 20);
            this.label8.TabIndex = 28;
            this.label8.Text = "Max. Eddy Diffusivity (ABMX, m²/s):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtEFDCABO
            // 
            this.txtEFDCABO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEFDCABO.Location = new System.Drawing.Point(303, 50);
            this.txtEFDCABO.Name = "txtEFDCABO";
            this.txtEFDCABO.Size = new System.Drawing.Size(86, 20);
            this.txtEFDCABO.TabIndex = 10;
            this.txtEFDCABO.Text = "0.25";
            this.txtEFDCABO.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtAVMX
            // 
            this.txtAVMX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAVMX.Location = new System.Drawing.Point(303, 130);
            this.txtAVMX.Name = "txtAVMX";
            this.txtAVMX.Size = new System.Drawing.Size(86, 20);
            this.txtAVMX.TabIndex = 27;
            this.txtAVMX.Text = "1.0e-6";
            this.txtAVMX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(22, 130);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(275, 20);
            this.label9.TabIndex = 26;
            this.label9.Text = "Max. Kinematic Eddy Viscosity (AVMX, m²/s):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label53
            // 
            this.label53.Location = new System.Drawing.Point(32, 49);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(265, 20);
            this.label53.TabIndex = 9;
            this.label53.Text = "Background Eddy Diffusivity (ABO, m²/s):";
            this.label53.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtEFDCAVO
            // 
            this.txtEFDCAVO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEFDCAVO.Location = new System.Drawing.Point(303, 22);
            this.txtEFDCAVO.Name = "txtEFDCAVO";
            this.txtEFDCAVO.Size = new System.Drawing.Size(86, 20);
            this.txtEFDCAVO.TabIndex = 8;
            this.txtEFDCAVO.Text = "1.0";
            this.txtEFDCAVO.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label54
            // 
            this.label54.Location = new System.Drawing.Point(46, 21);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(251, 20);
            this.label54.TabIndex = 7;
            this.label54.Text = "Background Eddy Viscosity (AVO, m²/s):";
            this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(403, 75);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(75, 23);
            this.btnAssign.TabIndex = 24;
            this.btnAssign.Text = "Assign";
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Visible = false;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // chkSpatial
            // 
            this.chkSpatial.AutoSize = true;
            this.chkSpatial.Location = new System.Drawing.Point(403, 37);
            this.chkSpatial.Name = "chkSpatial";
            this.chkSpatial.Size = new System.Drawing.Size(89, 17);
            this.chkSpatial.TabIndex = 18;
            this.chkSpatial.Text = "Spatially Vary";
            this.chkSpatial.UseVisualStyleBackColor = true;
            this.chkSpatial.CheckedChanged += new System.EventHandler(this.chkSpatial_CheckedChanged);
            // 
            // frmVerticalTurbulence_OrigMY
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(585, 249);
            this.Controls.Add(this.grpVertical);
            this.Controls.Add(this.pnlOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmHydroTurbAVBO";
            this.Text = "Vertical Eddy Viscosity and Diffusivity";
            this.Load += new System.EventHandler(this.frmHydroTurbAVBO_Load);
            this.pnlOK.ResumeLayout(false);
            this.grpVertical.ResumeLayout(false);
            this.grpVertical.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpVertical;
        private System.Windows.Forms.CheckBox chkISAVBMN;
        private System.Windows.Forms.ComboBox cbxCoefficient;
        private System.Windows.Forms.TextBox txtABMX;
        private System.Windows.Forms.TextBox txtAverageValue;
        private System.Windows.Forms.Label lblAverageValue;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtEFDCABO;
        private System.Windows.Forms.TextBox txtAVMX;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox txtEFDCAVO;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Button btnAssign;
        private System.Windows.Forms.CheckBox chkSpatial;
    }
}
