namespace EVRALIX.EE
{
    partial class frmNutrients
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
            this.btnTemperature = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnNutrients_ModifyParameters = new System.Windows.Forms.Button();
            this.rdNutrients_Conhensive = new System.Windows.Forms.RadioButton();
            this.rdNutrients_Total = new System.Windows.Forms.RadioButton();
            this.rdNutrients_None = new System.Windows.Forms.RadioButton();
            this.btnNutrients_COD = new System.Windows.Forms.Button();
            this.btnNutrients_Phosphorus = new System.Windows.Forms.Button();
            this.btnNutrients_Nitrogen = new System.Windows.Forms.Button();
            this.btnNutrients_Carbon = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnSettlingVelocity = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTemperature
            // 
            this.btnTemperature.Location = new System.Drawing.Point(19, 20);
            this.btnTemperature.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnTemperature.Name = "btnTemperature";
            this.btnTemperature.Size = new System.Drawing.Size(236, 27);
            this.btnTemperature.TabIndex = 54;
            this.btnTemperature.Text = "Temperature Effects";
            this.btnTemperature.UseVisualStyleBackColor = true;
            this.btnTemperature.Click += new System.EventHandler(this.btnTemperature_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btnNutrients_ModifyParameters);
            this.groupBox3.Controls.Add(this.rdNutrients_Conhensive);
            this.groupBox3.Controls.Add(this.rdNutrients_Total);
            this.groupBox3.Controls.Add(this.rdNutrients_None);
            this.groupBox3.Location = new System.Drawing.Point(280, 17);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(257, 153);
            this.groupBox3.TabIndex = 53;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Sorption Options";
            // 
            // btnNutrients_ModifyParameters
            // 
            this.btnNutrients_ModifyParameters.Enabled = false;
            this.btnNutrients_ModifyParameters.Location = new System.Drawing.Point(21, 108);
            this.btnNutrients_ModifyParameters.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_ModifyParameters.Name = "btnNutrients_ModifyParameters";
            this.btnNutrients_ModifyParameters.Size = new System.Drawing.Size(175, 27);
            this.btnNutrients_ModifyParameters.TabIndex = 42;
            this.btnNutrients_ModifyParameters.Text = "Modify Parameters";
            this.btnNutrients_ModifyParameters.UseVisualStyleBackColor = true;
            this.btnNutrients_ModifyParameters.Click += new System.EventHandler(this.btnNutrients_ModifyParameters_Click);
            // 
            // rdNutrients_Conhensive
            // 
            this.rdNutrients_Conhensive.AutoSize = true;
            this.rdNutrients_Conhensive.Location = new System.Drawing.Point(21, 82);
            this.rdNutrients_Conhensive.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdNutrients_Conhensive.Name = "rdNutrients_Conhensive";
            this.rdNutrients_Conhensive.Size = new System.Drawing.Size(160, 19);
            this.rdNutrients_Conhensive.TabIndex = 2;
            this.rdNutrients_Conhensive.Text = "Cohesive Sediment Based";
            this.rdNutrients_Conhensive.UseVisualStyleBackColor = true;
            this.rdNutrients_Conhensive.CheckedChanged += new System.EventHandler(this.rdNutrients_Conhensive_CheckedChanged);
            // 
            // rdNutrients_Total
            // 
            this.rdNutrients_Total.AutoSize = true;
            this.rdNutrients_Total.Location = new System.Drawing.Point(21, 55);
            this.rdNutrients_Total.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdNutrients_Total.Name = "rdNutrients_Total";
            this.rdNutrients_Total.Size = new System.Drawing.Size(188, 19);
            this.rdNutrients_Total.TabIndex = 1;
            this.rdNutrients_Total.Text = "Total Active Metal (TAM) Based";
            this.rdNutrients_Total.UseVisualStyleBackColor = true;
            this.rdNutrients_Total.CheckedChanged += new System.EventHandler(this.rdNutrients_Total_CheckedChanged);
            // 
            // rdNutrients_None
            // 
            this.rdNutrients_None.AutoSize = true;
            this.rdNutrients_None.Checked = true;
            this.rdNutrients_None.Location = new System.Drawing.Point(21, 29);
            this.rdNutrients_None.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdNutrients_None.Name = "rdNutrients_None";
            this.rdNutrients_None.Size = new System.Drawing.Size(54, 19);
            this.rdNutrients_None.TabIndex = 0;
            this.rdNutrients_None.TabStop = true;
            this.rdNutrients_None.Text = "None";
            this.rdNutrients_None.UseVisualStyleBackColor = true;
            this.rdNutrients_None.CheckedChanged += new System.EventHandler(this.rdNutrients_None_CheckedChanged);
            // 
            // btnNutrients_COD
            // 
            this.btnNutrients_COD.Location = new System.Drawing.Point(147, 118);
            this.btnNutrients_COD.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_COD.Name = "btnNutrients_COD";
            this.btnNutrients_COD.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_COD.TabIndex = 52;
            this.btnNutrients_COD.Text = "COD && DO";
            this.btnNutrients_COD.UseVisualStyleBackColor = true;
            this.btnNutrients_COD.Click += new System.EventHandler(this.btnNutrients_COD_Click);
            // 
            // btnNutrients_Phosphorus
            // 
            this.btnNutrients_Phosphorus.Location = new System.Drawing.Point(19, 118);
            this.btnNutrients_Phosphorus.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_Phosphorus.Name = "btnNutrients_Phosphorus";
            this.btnNutrients_Phosphorus.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_Phosphorus.TabIndex = 51;
            this.btnNutrients_Phosphorus.Text = "Phosphorus";
            this.btnNutrients_Phosphorus.UseVisualStyleBackColor = true;
            this.btnNutrients_Phosphorus.Click += new System.EventHandler(this.btnNutrients_Phosphorus_Click);
            // 
            // btnNutrients_Nitrogen
            // 
            this.btnNutrients_Nitrogen.Location = new System.Drawing.Point(147, 86);
            this.btnNutrients_Nitrogen.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_Nitrogen.Name = "btnNutrients_Nitrogen";
            this.btnNutrients_Nitrogen.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_Nitrogen.TabIndex = 50;
            this.btnNutrients_Nitrogen.Text = "Nitrogen";
            this.btnNutrients_Nitrogen.UseVisualStyleBackColor = true;
            this.btnNutrients_Nitrogen.Click += new System.EventHandler(this.btnNutrients_Nitrogen_Click);
            // 
            // btnNutrients_Carbon
            // 
            this.btnNutrients_Carbon.Location = new System.Drawing.Point(19, 85);
            this.btnNutrients_Carbon.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNutrients_Carbon.Name = "btnNutrients_Carbon";
            this.btnNutrients_Carbon.Size = new System.Drawing.Size(107, 27);
            this.btnNutrients_Carbon.TabIndex = 49;
            this.btnNutrients_Carbon.Text = "Carbon";
            this.btnNutrients_Carbon.UseVisualStyleBackColor = true;
            this.btnNutrients_Carbon.Click += new System.EventHandler(this.btnNutrients_Carbon_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(449, 180);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 48;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(340, 180);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 47;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnSettlingVelocity
            // 
            this.btnSettlingVelocity.Location = new System.Drawing.Point(19, 53);
            this.btnSettlingVelocity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSettlingVelocity.Name = "btnSettlingVelocity";
            this.btnSettlingVelocity.Size = new System.Drawing.Size(236, 27);
            this.btnSettlingVelocity.TabIndex = 55;
            this.btnSettlingVelocity.Text = "Settling Velocity OM";
            this.btnSettlingVelocity.UseVisualStyleBackColor = true;
            this.btnSettlingVelocity.Click += new System.EventHandler(this.btnSettlingVelocity_Click);
            // 
            // frmNutrients
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(547, 222);
            this.Controls.Add(this.btnSettlingVelocity);
            this.Controls.Add(this.btnTemperature);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnNutrients_COD);
            this.Controls.Add(this.btnNutrients_Phosphorus);
            this.Controls.Add(this.btnNutrients_Nitrogen);
            this.Controls.Add(this.btnNutrients_Carbon);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNutrients";
            this.Text = "WQ Nutrients";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnTemperature;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnNutrients_ModifyParameters;
        private System.Windows.Forms.RadioButton rdNutrients_Conhensive;
        private System.Windows.Forms.RadioButton rdNutrients_Total;
        private System.Windows.Forms.RadioButton rdNutrients_None;
        private System.Windows.Forms.Button btnNutrients_COD;
        private System.Windows.Forms.Button btnNutrients_Phosphorus;
        private System.Windows.Forms.Button btnNutrients_Nitrogen;
        private System.Windows.Forms.Button btnNutrients_Carbon;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnSettlingVelocity;
    }
}
