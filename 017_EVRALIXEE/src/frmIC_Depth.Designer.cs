namespace EVRALIX.EE
{
    partial class frmIC_Depth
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtScale = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnFromBCs = new System.Windows.Forms.Button();
            this.btnAssignDepth = new System.Windows.Forms.Button();
            this.txtMinDepth = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnAssignElevation = new System.Windows.Forms.Button();
            this.txtAvgLevel = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(457, 210);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 26);
            this.btnCancel.TabIndex = 36;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(329, 210);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 26);
            this.btnOK.TabIndex = 35;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtOffset);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtScale);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(14, 116);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(530, 86);
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Adjustment (Legacy)";
            // 
            // txtOffset
            // 
            this.txtOffset.Enabled = false;
            this.txtOffset.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtOffset.Location = new System.Drawing.Point(170, 51);
            this.txtOffset.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.Size = new System.Drawing.Size(88, 23);
            this.txtOffset.TabIndex = 6;
            this.txtOffset.Text = "0";
            this.txtOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(14, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(148, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Vertical Offset (m):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtScale
            // 
            this.txtScale.Enabled = false;
            this.txtScale.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtScale.Location = new System.Drawing.Point(170, 21);
            this.txtScale.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtScale.Name = "txtScale";
            this.txtScale.Size = new System.Drawing.Size(88, 23);
            this.txtScale.TabIndex = 4;
            this.txtScale.Text = "1";
            this.txtScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(28, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Scaling Factor:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnFromBCs);
            this.groupBox2.Controls.Add(this.btnAssignDepth);
            this.groupBox2.Controls.Add(this.txtMinDepth);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.btnAssignElevation);
            this.groupBox2.Controls.Add(this.txtAvgLevel);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Location = new System.Drawing.Point(14, 14);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(530, 94);
            this.groupBox2.TabIndex = 33;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Initial Water Surface Elevation";
            // 
            // btnFromBCs
            // 
            this.btnFromBCs.Location = new System.Drawing.Point(422, 52);
            this.btnFromBCs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFromBCs.Name = "btnFromBCs";
            this.btnFromBCs.Size = new System.Drawing.Size(87, 26);
            this.btnFromBCs.TabIndex = 37;
            this.btnFromBCs.Text = "From BC's";
            this.btnFromBCs.UseVisualStyleBackColor = true;
            this.btnFromBCs.Click += new System.EventHandler(this.btnFromBCs_Click);
            // 
            // btnAssignDepth
            // 
            this.btnAssignDepth.Location = new System.Drawing.Point(264, 52);
            this.btnAssignDepth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnAssignDepth.Name = "btnAssignDepth";
            this.btnAssignDepth.Size = new System.Drawing.Size(151, 26);
            this.btnAssignDepth.TabIndex = 7;
            this.btnAssignDepth.Text = "Assign Depth";
            this.btnAssignDepth.UseVisualStyleBackColor = true;
            this.btnAssignDepth.Click += new System.EventHandler(this.btnAssignDepth_Click);
            // 
            // txtMinDepth
            // 
            this.txtMinDepth.Enabled = false;
            this.txtMinDepth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtMinDepth.Location = new System.Drawing.Point(170, 54);
            this.txtMinDepth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMinDepth.Name = "txtMinDepth";
            this.txtMinDepth.Size = new System.Drawing.Size(88, 23);
            this.txtMinDepth.TabIndex = 6;
            this.txtMinDepth.Text = "0.001";
            this.txtMinDepth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtMinDepth, "Minimum depth of inputs depths in meters");
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(154, 23);
            this.label3.TabIndex = 5;
            this.label3.Text = "Minimum Depth (m):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.label3, "Minimum depth of inputs depths in meters");
            // 
            // btnAssignElevation
            // 
            this.btnAssignElevation.Location = new System.Drawing.Point(264, 21);
            this.btnAssignElevation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnAssignElevation.Name = "btnAssignElevation";
            this.btnAssignElevation.Size = new System.Drawing.Size(151, 26);
            this.btnAssignElevation.TabIndex = 3;
            this.btnAssignElevation.Text = "Assign Elevation";
            this.btnAssignElevation.UseVisualStyleBackColor = true;
            this.btnAssignElevation.Click += new System.EventHandler(this.btnAssignElevation_Click);
            // 
            // txtAvgLevel
            // 
            this.txtAvgLevel.Enabled = false;
            this.txtAvgLevel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtAvgLevel.Location = new System.Drawing.Point(170, 23);
            this.txtAvgLevel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtAvgLevel.Name = "txtAvgLevel";
            this.txtAvgLevel.Size = new System.Drawing.Size(88, 23);
            this.txtAvgLevel.TabIndex = 2;
            this.txtAvgLevel.Text = "0";
            this.txtAvgLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(12, 23);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(151, 23);
            this.label22.TabIndex = 1;
            this.label22.Text = "Average Level (m):";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmIC_Depth
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(558, 242);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIC_Depth";
            this.Tag = "240386174";
            this.Text = "Water Depth/Surface Elevation";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmIC_Depth_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmIC_Depth_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtOffset;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtScale;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtMinDepth;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnAssignElevation;
        private System.Windows.Forms.TextBox txtAvgLevel;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Button btnAssignDepth;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnFromBCs;
    }
}
