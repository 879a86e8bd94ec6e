namespace EVRALIX.EE
{
    partial class frmDecomp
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
            this.label2 = new System.Windows.Forms.Label();
            this.txtMaxOMP = new System.Windows.Forms.TextBox();
            this.nudDomains = new System.Windows.Forms.NumericUpDown();
            this.btnLORP = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.nudNY = new System.Windows.Forms.NumericUpDown();
            this.nudNX = new System.Windows.Forms.NumericUpDown();
            this.lblNY = new System.Windows.Forms.Label();
            this.txtSubJ = new System.Windows.Forms.TextBox();
            this.txtSubI = new System.Windows.Forms.TextBox();
            this.lblNX = new System.Windows.Forms.Label();
            this.cbxDecomp = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudDomains)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNX)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(18, 14);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(165, 20);
            this.label2.TabIndex = 8;
            this.label2.Text = "Available CPU Cores:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMaxOMP
            // 
            this.txtMaxOMP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtMaxOMP.Location = new System.Drawing.Point(189, 12);
            this.txtMaxOMP.Margin = new System.Windows.Forms.Padding(4);
            this.txtMaxOMP.Name = "txtMaxOMP";
            this.txtMaxOMP.ReadOnly = true;
            this.txtMaxOMP.Size = new System.Drawing.Size(56, 20);
            this.txtMaxOMP.TabIndex = 9;
            // 
            // nudDomains
            // 
            this.nudDomains.Location = new System.Drawing.Point(189, 39);
            this.nudDomains.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.nudDomains.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudDomains.Name = "nudDomains";
            this.nudDomains.Size = new System.Drawing.Size(55, 23);
            this.nudDomains.TabIndex = 40;
            this.nudDomains.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnLORP
            // 
            this.btnLORP.Location = new System.Drawing.Point(249, 38);
            this.btnLORP.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnLORP.Name = "btnLORP";
            this.btnLORP.Size = new System.Drawing.Size(262, 26);
            this.btnLORP.TabIndex = 39;
            this.btnLORP.Text = "Run Automatic Domain Decomposition";
            this.btnLORP.UseVisualStyleBackColor = true;
            this.btnLORP.Click += new System.EventHandler(this.btnLORP_Click);
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(14, 40);
            this.label26.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(169, 21);
            this.label26.TabIndex = 38;
            this.label26.Text = "Total # Subdomains:";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudNY
            // 
            this.nudNY.Location = new System.Drawing.Point(189, 137);
            this.nudNY.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.nudNY.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudNY.Name = "nudNY";
            this.nudNY.Size = new System.Drawing.Size(55, 23);
            this.nudNY.TabIndex = 45;
            this.nudNY.Tag = "2";
            this.nudNY.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nudNX
            // 
            this.nudNX.Location = new System.Drawing.Point(189, 107);
            this.nudNX.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.nudNX.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudNX.Name = "nudNX";
            this.nudNX.Size = new System.Drawing.Size(55, 23);
            this.nudNX.TabIndex = 46;
            this.nudNX.Tag = "1";
            this.nudNX.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblNY
            // 
            this.lblNY.Location = new System.Drawing.Point(12, 137);
            this.lblNY.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNY.Name = "lblNY";
            this.lblNY.Size = new System.Drawing.Size(174, 20);
            this.lblNY.TabIndex = 41;
            this.lblNY.Text = "# Subdomains in J Direction:";
            this.lblNY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSubJ
            // 
            this.txtSubJ.Location = new System.Drawing.Point(250, 137);
            this.txtSubJ.Margin = new System.Windows.Forms.Padding(4);
            this.txtSubJ.Name = "txtSubJ";
            this.txtSubJ.Size = new System.Drawing.Size(263, 23);
            this.txtSubJ.TabIndex = 43;
            // 
            // txtSubI
            // 
            this.txtSubI.Location = new System.Drawing.Point(250, 107);
            this.txtSubI.Margin = new System.Windows.Forms.Padding(4);
            this.txtSubI.Name = "txtSubI";
            this.txtSubI.Size = new System.Drawing.Size(263, 23);
            this.txtSubI.TabIndex = 44;
            // 
            // lblNX
            // 
            this.lblNX.Location = new System.Drawing.Point(14, 107);
            this.lblNX.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblNX.Name = "lblNX";
            this.lblNX.Size = new System.Drawing.Size(172, 20);
            this.lblNX.TabIndex = 42;
            this.lblNX.Text = "# Subdomains in I Direction:";
            this.lblNX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDecomp
            // 
            this.cbxDecomp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDecomp.Enabled = false;
            this.cbxDecomp.FormattingEnabled = true;
            this.cbxDecomp.Location = new System.Drawing.Point(250, 77);
            this.cbxDecomp.Margin = new System.Windows.Forms.Padding(4);
            this.cbxDecomp.Name = "cbxDecomp";
            this.cbxDecomp.Size = new System.Drawing.Size(263, 23);
            this.cbxDecomp.TabIndex = 47;
            this.cbxDecomp.SelectedIndexChanged += new System.EventHandler(this.cbxDecomp_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(21, 78);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(228, 21);
            this.label10.TabIndex = 48;
            this.label10.Text = "Domain Decomposition Option:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(407, 176);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(105, 26);
            this.btnClose.TabIndex = 100;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnApply
            // 
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnApply.Location = new System.Drawing.Point(249, 176);
            this.btnApply.Margin = new System.Windows.Forms.Padding(4);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(105, 26);
            this.btnApply.TabIndex = 100;
            this.btnApply.Text = "&Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // frmDecomp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 220);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.cbxDecomp);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.nudNY);
            this.Controls.Add(this.nudNX);
            this.Controls.Add(this.lblNY);
            this.Controls.Add(this.txtSubJ);
            this.Controls.Add(this.txtSubI);
            this.Controls.Add(this.lblNX);
            this.Controls.Add(this.nudDomains);
            this.Controls.Add(this.btnLORP);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtMaxOMP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDecomp";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MPI Domain Decomposition";
            ((System.ComponentModel.ISupportInitialize)(this.nudDomains)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNX)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMaxOMP;
        private System.Windows.Forms.NumericUpDown nudDomains;
        private System.Windows.Forms.Button btnLORP;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.NumericUpDown nudNY;
        private System.Windows.Forms.NumericUpDown nudNX;
        private System.Windows.Forms.Label lblNY;
        private System.Windows.Forms.TextBox txtSubJ;
        private System.Windows.Forms.TextBox txtSubI;
        private System.Windows.Forms.Label lblNX;
        private System.Windows.Forms.ComboBox cbxDecomp;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnApply;
    }
}
