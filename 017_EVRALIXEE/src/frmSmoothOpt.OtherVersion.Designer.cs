namespace EVRALIX.EE
{
    partial class frmSmoothOpt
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
            this.cbxParameter = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grpClass = new System.Windows.Forms.GroupBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.rdbOneClass = new System.Windows.Forms.RadioButton();
            this.rdbAllClasses = new System.Windows.Forms.RadioButton();
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.rdbBottomLayer = new System.Windows.Forms.RadioButton();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.rdbOneLayer = new System.Windows.Forms.RadioButton();
            this.rdbAllLayers = new System.Windows.Forms.RadioButton();
            this.txtWeight = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAssign = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxGroups = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nudPasses = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grpClass.SuspendLayout();
            this.grpLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPasses)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxParameter
            // 
            this.cbxParameter.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxParameter.FormattingEnabled = true;
            this.cbxParameter.Location = new System.Drawing.Point(162, 42);
            this.cbxParameter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxParameter.Name = "cbxParameter";
            this.cbxParameter.Size = new System.Drawing.Size(468, 23);
            this.cbxParameter.TabIndex = 2;
            this.cbxParameter.SelectedIndexChanged += new System.EventHandler(this.cbxParameter_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(11, 42);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Parameter to Modify:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpClass
            // 
            this.grpClass.Controls.Add(this.cbxClass);
            this.grpClass.Controls.Add(this.rdbOneClass);
            this.grpClass.Controls.Add(this.rdbAllClasses);
            this.grpClass.Enabled = false;
            this.grpClass.Location = new System.Drawing.Point(16, 80);
            this.grpClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Name = "grpClass";
            this.grpClass.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpClass.Size = new System.Drawing.Size(370, 81);
            this.grpClass.TabIndex = 3;
            this.grpClass.TabStop = false;
            this.grpClass.Text = "Class to Modify";
            // 
            // cbxClass
            // 
            this.cbxClass.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(146, 47);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(216, 23);
            this.cbxClass.TabIndex = 3;
            // 
            // rdbOneClass
            // 
            this.rdbOneClass.AutoSize = true;
            this.rdbOneClass.Location = new System.Drawing.Point(12, 47);
            this.rdbOneClass.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbOneClass.Name = "rdbOneClass";
            this.rdbOneClass.Size = new System.Drawing.Size(99, 19);
            this.rdbOneClass.TabIndex = 2;
            this.rdbOneClass.Text = "Specific Class:";
            this.rdbOneClass.UseVisualStyleBackColor = true;
            // 
            // rdbAllClasses
            // 
            this.rdbAllClasses.AutoSize = true;
            this.rdbAllClasses.Checked = true;
            this.rdbAllClasses.Location = new System.Drawing.Point(12, 22);
            this.rdbAllClasses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAllClasses.Name = "rdbAllClasses";
            this.rdbAllClasses.Size = new System.Drawing.Size(80, 19);
            this.rdbAllClasses.TabIndex = 1;
            this.rdbAllClasses.TabStop = true;
            this.rdbAllClasses.Text = "All Classes";
            this.rdbAllClasses.UseVisualStyleBackColor = true;
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.rdbBottomLayer);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.rdbOneLayer);
            this.grpLayer.Controls.Add(this.rdbAllLayers);
            this.grpLayer.Enabled = false;
            this.grpLayer.Location = new System.Drawing.Point(407, 80);
            this.grpLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Size = new System.Drawing.Size(222, 81);
            this.grpLayer.TabIndex = 4;
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer to Modify";
            // 
            // rdbBottomLayer
            // 
            this.rdbBottomLayer.Location = new System.Drawing.Point(117, 20);
            this.rdbBottomLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBottomLayer.Name = "rdbBottomLayer";
            this.rdbBottomLayer.Size = new System.Drawing.Size(105, 23);
            this.rdbBottomLayer.TabIndex = 7;
            this.rdbBottomLayer.Tag = "0";
            this.rdbBottomLayer.Text = "Bottom Layer";
            this.rdbBottomLayer.UseVisualStyleBackColor = true;
            this.rdbBottomLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // nudLayer
            // 
            this.nudLayer.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.nudLayer.Location = new System.Drawing.Point(150, 46);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(64, 23);
            this.nudLayer.TabIndex = 6;
            this.nudLayer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // rdbOneLayer
            // 
            this.rdbOneLayer.AutoSize = true;
            this.rdbOneLayer.Location = new System.Drawing.Point(20, 47);
            this.rdbOneLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbOneLayer.Name = "rdbOneLayer";
            this.rdbOneLayer.Size = new System.Drawing.Size(100, 19);
            this.rdbOneLayer.TabIndex = 5;
            this.rdbOneLayer.Text = "Specific Layer:";
            this.rdbOneLayer.UseVisualStyleBackColor = true;
            this.rdbOneLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // rdbAllLayers
            // 
            this.rdbAllLayers.AutoSize = true;
            this.rdbAllLayers.Checked = true;
            this.rdbAllLayers.Location = new System.Drawing.Point(20, 22);
            this.rdbAllLayers.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAllLayers.Name = "rdbAllLayers";
            this.rdbAllLayers.Size = new System.Drawing.Size(75, 19);
            this.rdbAllLayers.TabIndex = 4;
            this.rdbAllLayers.TabStop = true;
            this.rdbAllLayers.Text = "All Layers";
            this.rdbAllLayers.UseVisualStyleBackColor = true;
            this.rdbAllLayers.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // txtWeight
            // 
            this.txtWeight.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtWeight.Location = new System.Drawing.Point(148, 25);
            this.txtWeight.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWeight.Name = "txtWeight";
            this.txtWeight.Size = new System.Drawing.Size(90, 23);
            this.txtWeight.TabIndex = 6;
            this.txtWeight.Text = "0.05";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(22, 25);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(119, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Smoothing Factor:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(514, 241);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(114, 27);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(380, 241);
            this.btnAssign.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(114, 27);
            this.btnAssign.TabIndex = 11;
            this.btnAssign.Text = "Assign";
            this.btnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 10);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(139, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Primary Group:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxGroups
            // 
            this.cbxGroups.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new System.Drawing.Point(162, 10);
            this.cbxGroups.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(468, 23);
            this.cbxGroups.TabIndex = 2;
            this.cbxGroups.SelectedIndexChanged += new System.EventHandler(this.cbxGroups_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(255, 25);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 23);
            this.label4.TabIndex = 13;
            this.label4.Text = "Number of Passes:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudPasses
            // 
            this.nudPasses.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.nudPasses.Location = new System.Drawing.Point(382, 25);
            this.nudPasses.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudPasses.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPasses.Name = "nudPasses";
            this.nudPasses.Size = new System.Drawing.Size(64, 23);
            this.nudPasses.TabIndex = 15;
            this.nudPasses.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudPasses.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudPasses);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtWeight);
            this.groupBox1.Location = new System.Drawing.Point(14, 167);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(615, 63);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Smooth Options";
            // 
            // frmSmoothOpt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 277);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cbxGroups);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbxParameter);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAssign);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpLayer);
            this.Controls.Add(this.grpClass);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSmoothOpt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Smooth Data";
            this.Load += new System.EventHandler(this.frm_frmSmoothOpt_Load);
            this.grpClass.ResumeLayout(false);
            this.grpClass.PerformLayout();
            this.grpLayer.ResumeLayout(false);
            this.grpLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPasses)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox cbxParameter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpClass;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.RadioButton rdbOneClass;
        private System.Windows.Forms.RadioButton rdbAllClasses;
        private System.Windows.Forms.GroupBox grpLayer;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.RadioButton rdbOneLayer;
        private System.Windows.Forms.RadioButton rdbAllLayers;
        private System.Windows.Forms.TextBox txtWeight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnAssign;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbxGroups;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown nudPasses;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbBottomLayer;
    }
}
