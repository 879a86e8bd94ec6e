namespace EVRALIX.EFDC
{
    partial class frmStreamletOptions
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkStreamOn = new System.Windows.Forms.CheckBox();
            this.chkShowStatic = new System.Windows.Forms.CheckBox();
            this.grpMotion = new System.Windows.Forms.GroupBox();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.txtSpeed = new System.Windows.Forms.TextBox();
            this.lblExponent = new System.Windows.Forms.Label();
            this.nudExponent = new System.Windows.Forms.NumericUpDown();
            this.lblLife = new System.Windows.Forms.Label();
            this.nudLife = new System.Windows.Forms.NumericUpDown();
            this.lblHold = new System.Windows.Forms.Label();
            this.nudHold = new System.Windows.Forms.NumericUpDown();
            this.grpAppearance = new System.Windows.Forms.GroupBox();
            this.lblDensity = new System.Windows.Forms.Label();
            this.nudDensity = new System.Windows.Forms.NumericUpDown();
            this.lblDensityRatio = new System.Windows.Forms.Label();
            this.nudDensityRatio = new System.Windows.Forms.NumericUpDown();
            this.lblTrail = new System.Windows.Forms.Label();
            this.nudTrail = new System.Windows.Forms.NumericUpDown();
            this.lblWidth = new System.Windows.Forms.Label();
            this.nudWidth = new System.Windows.Forms.NumericUpDown();
            this.lblColor = new System.Windows.Forms.Label();
            this.chkUseLayerColor = new System.Windows.Forms.CheckBox();
            this.btnColor = new System.Windows.Forms.Button();
            this.lblColorBy = new System.Windows.Forms.Label();
            this.cboColorBy = new System.Windows.Forms.ComboBox();
            this.btnColorRampSettings = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpMotion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudExponent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLife)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHold)).BeginInit();
            this.grpAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensityRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // chkStreamOn
            // 
            this.chkStreamOn.AutoSize = true;
            this.chkStreamOn.Location = new System.Drawing.Point(18, 16);
            this.chkStreamOn.Name = "chkStreamOn";
            this.chkStreamOn.Size = new System.Drawing.Size(113, 19);
            this.chkStreamOn.TabIndex = 0;
            this.chkStreamOn.Text = "Show Streamlets";
            this.chkStreamOn.UseVisualStyleBackColor = true;
            this.chkStreamOn.CheckedChanged += new System.EventHandler(this.chkStreamOn_CheckedChanged);
            // 
            // chkShowStatic
            // 
            this.chkShowStatic.AutoSize = true;
            this.chkShowStatic.Location = new System.Drawing.Point(38, 44);
            this.chkShowStatic.Name = "chkShowStatic";
            this.chkShowStatic.Size = new System.Drawing.Size(154, 19);
            this.chkShowStatic.TabIndex = 1;
            this.chkShowStatic.Text = "Also Show Static Vectors";
            this.chkShowStatic.UseVisualStyleBackColor = true;
            // 
            // grpMotion
            // 
            this.grpMotion.Controls.Add(this.lblSpeed);
            this.grpMotion.Controls.Add(this.txtSpeed);
            this.grpMotion.Controls.Add(this.lblExponent);
            this.grpMotion.Controls.Add(this.nudExponent);
            this.grpMotion.Controls.Add(this.lblLife);
            this.grpMotion.Controls.Add(this.nudLife);
            this.grpMotion.Controls.Add(this.lblHold);
            this.grpMotion.Controls.Add(this.nudHold);
            this.grpMotion.Location = new System.Drawing.Point(18, 74);
            this.grpMotion.Name = "grpMotion";
            this.grpMotion.Size = new System.Drawing.Size(350, 170);
            this.grpMotion.TabIndex = 2;
            this.grpMotion.TabStop = false;
            this.grpMotion.Text = "Motion";
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoEllipsis = true;
            this.lblSpeed.Location = new System.Drawing.Point(18, 22);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Size = new System.Drawing.Size(160, 27);
            this.lblSpeed.TabIndex = 2;
            this.lblSpeed.Text = "Speed Multiplier:";
            this.lblSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtSpeed
            // 
            this.txtSpeed.Location = new System.Drawing.Point(186, 26);
            this.txtSpeed.Name = "txtSpeed";
            this.txtSpeed.Size = new System.Drawing.Size(148, 23);
            this.txtSpeed.TabIndex = 3;
            // 
            // lblExponent
            // 
            this.lblExponent.AutoEllipsis = true;
            this.lblExponent.Location = new System.Drawing.Point(18, 56);
            this.lblExponent.Name = "lblExponent";
            this.lblExponent.Size = new System.Drawing.Size(160, 27);
            this.lblExponent.TabIndex = 4;
            this.lblExponent.Text = "Speed Compression:";
            this.lblExponent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudExponent
            // 
            this.nudExponent.DecimalPlaces = 2;
            this.nudExponent.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.nudExponent.Location = new System.Drawing.Point(186, 60);
            this.nudExponent.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudExponent.Minimum = new decimal(new int[] { 2, 0, 0, 65536 });
            this.nudExponent.Name = "nudExponent";
            this.nudExponent.Size = new System.Drawing.Size(148, 23);
            this.nudExponent.TabIndex = 5;
            this.nudExponent.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblLife
            // 
            this.lblLife.AutoEllipsis = true;
            this.lblLife.Location = new System.Drawing.Point(18, 90);
            this.lblLife.Name = "lblLife";
            this.lblLife.Size = new System.Drawing.Size(160, 27);
            this.lblLife.TabIndex = 6;
            this.lblLife.Text = "Particle Life (s):";
            this.lblLife.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudLife
            // 
            this.nudLife.DecimalPlaces = 1;
            this.nudLife.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudLife.Location = new System.Drawing.Point(186, 94);
            this.nudLife.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.nudLife.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudLife.Name = "nudLife";
            this.nudLife.Size = new System.Drawing.Size(148, 23);
            this.nudLife.TabIndex = 7;
            this.nudLife.Value = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // lblHold
            // 
            this.lblHold.AutoEllipsis = true;
            this.lblHold.Location = new System.Drawing.Point(18, 124);
            this.lblHold.Name = "lblHold";
            this.lblHold.Size = new System.Drawing.Size(160, 27);
            this.lblHold.TabIndex = 8;
            this.lblHold.Text = "Hold Each Snapshot (s):";
            this.lblHold.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudHold
            // 
            this.nudHold.DecimalPlaces = 1;
            this.nudHold.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudHold.Location = new System.Drawing.Point(186, 128);
            this.nudHold.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.nudHold.Name = "nudHold";
            this.nudHold.Size = new System.Drawing.Size(148, 23);
            this.nudHold.TabIndex = 9;
            this.nudHold.Value = new decimal(new int[] { 15, 0, 0, 65536 });
            // 
            // grpAppearance
            // 
            this.grpAppearance.Controls.Add(this.lblDensity);
            this.grpAppearance.Controls.Add(this.nudDensity);
            this.grpAppearance.Controls.Add(this.lblDensityRatio);
            this.grpAppearance.Controls.Add(this.nudDensityRatio);
            this.grpAppearance.Controls.Add(this.lblTrail);
            this.grpAppearance.Controls.Add(this.nudTrail);
            this.grpAppearance.Controls.Add(this.lblWidth);
            this.grpAppearance.Controls.Add(this.nudWidth);
            this.grpAppearance.Controls.Add(this.lblColor);
            this.grpAppearance.Controls.Add(this.chkUseLayerColor);
            this.grpAppearance.Controls.Add(this.btnColor);
            this.grpAppearance.Controls.Add(this.lblColorBy);
            this.grpAppearance.Controls.Add(this.cboColorBy);
            this.grpAppearance.Controls.Add(this.btnColorRampSettings);
            this.grpAppearance.Location = new System.Drawing.Point(18, 254);
            this.grpAppearance.Name = "grpAppearance";
            this.grpAppearance.Size = new System.Drawing.Size(350, 312);
            this.grpAppearance.TabIndex = 3;
            this.grpAppearance.TabStop = false;
            this.grpAppearance.Text = "Appearance";
            // 
            // lblDensity
            // 
            this.lblDensity.AutoEllipsis = true;
            this.lblDensity.Location = new System.Drawing.Point(18, 22);
            this.lblDensity.Name = "lblDensity";
            this.lblDensity.Size = new System.Drawing.Size(160, 27);
            this.lblDensity.TabIndex = 0;
            this.lblDensity.Text = "Density:";
            this.lblDensity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudDensity
            // 
            this.nudDensity.Increment = new decimal(new int[] { 25, 0, 0, 0 });
            this.nudDensity.Location = new System.Drawing.Point(186, 26);
            this.nudDensity.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.nudDensity.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDensity.Name = "nudDensity";
            this.nudDensity.Size = new System.Drawing.Size(148, 23);
            this.nudDensity.TabIndex = 1;
            this.nudDensity.Value = new decimal(new int[] { 250, 0, 0, 0 });
            // 
            // lblDensityRatio
            // 
            this.lblDensityRatio.AutoEllipsis = true;
            this.lblDensityRatio.Location = new System.Drawing.Point(18, 56);
            this.lblDensityRatio.Name = "lblDensityRatio";
            this.lblDensityRatio.Size = new System.Drawing.Size(160, 27);
            this.lblDensityRatio.TabIndex = 2;
            this.lblDensityRatio.Text = "Slow Water Density:";
            this.lblDensityRatio.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudDensityRatio
            // 
            this.nudDensityRatio.DecimalPlaces = 1;
            this.nudDensityRatio.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudDensityRatio.Location = new System.Drawing.Point(186, 60);
            this.nudDensityRatio.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.nudDensityRatio.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDensityRatio.Name = "nudDensityRatio";
            this.nudDensityRatio.Size = new System.Drawing.Size(148, 23);
            this.nudDensityRatio.TabIndex = 3;
            this.nudDensityRatio.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblTrail
            // 
            this.lblTrail.AutoEllipsis = true;
            this.lblTrail.Location = new System.Drawing.Point(18, 90);
            this.lblTrail.Name = "lblTrail";
            this.lblTrail.Size = new System.Drawing.Size(160, 27);
            this.lblTrail.TabIndex = 4;
            this.lblTrail.Text = "Trail Length (frames):";
            this.lblTrail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudTrail
            // 
            this.nudTrail.Location = new System.Drawing.Point(186, 94);
            this.nudTrail.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.nudTrail.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudTrail.Name = "nudTrail";
            this.nudTrail.Size = new System.Drawing.Size(148, 23);
            this.nudTrail.TabIndex = 5;
            this.nudTrail.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // lblWidth
            // 
            this.lblWidth.AutoEllipsis = true;
            this.lblWidth.Location = new System.Drawing.Point(18, 124);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(160, 27);
            this.lblWidth.TabIndex = 6;
            this.lblWidth.Text = "Trail Width (px):";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudWidth
            // 
            this.nudWidth.DecimalPlaces = 1;
            this.nudWidth.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.nudWidth.Location = new System.Drawing.Point(186, 128);
            this.nudWidth.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nudWidth.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Size = new System.Drawing.Size(148, 23);
            this.nudWidth.TabIndex = 7;
            this.nudWidth.Value = new decimal(new int[] { 15, 0, 0, 65536 });
            // 
            // lblColor
            // 
            this.lblColor.AutoEllipsis = true;
            this.lblColor.Location = new System.Drawing.Point(18, 163);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(160, 27);
            this.lblColor.TabIndex = 8;
            this.lblColor.Text = "Trail Color:";
            this.lblColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkUseLayerColor
            // 
            this.chkUseLayerColor.AutoSize = true;
            this.chkUseLayerColor.Location = new System.Drawing.Point(186, 196);
            this.chkUseLayerColor.Name = "chkUseLayerColor";
            this.chkUseLayerColor.Size = new System.Drawing.Size(113, 19);
            this.chkUseLayerColor.TabIndex = 10;
            this.chkUseLayerColor.Text = "Use Vector Color";
            this.chkUseLayerColor.UseVisualStyleBackColor = true;
            this.chkUseLayerColor.CheckedChanged += new System.EventHandler(this.chkUseLayerColor_CheckedChanged);
            // 
            // btnColor
            // 
            this.btnColor.Location = new System.Drawing.Point(186, 162);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(130, 28);
            this.btnColor.TabIndex = 9;
            this.btnColor.UseVisualStyleBackColor = false;
            this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // lblColorBy
            // 
            this.lblColorBy.AutoEllipsis = true;
            this.lblColorBy.Location = new System.Drawing.Point(18, 232);
            this.lblColorBy.Name = "lblColorBy";
            this.lblColorBy.Size = new System.Drawing.Size(160, 27);
            this.lblColorBy.TabIndex = 11;
            this.lblColorBy.Text = "Color By:";
            this.lblColorBy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboColorBy
            // 
            this.cboColorBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboColorBy.DropDownWidth = 220;
            this.cboColorBy.Location = new System.Drawing.Point(186, 235);
            this.cboColorBy.Name = "cboColorBy";
            this.cboColorBy.Size = new System.Drawing.Size(148, 23);
            this.cboColorBy.TabIndex = 12;
            this.cboColorBy.SelectedIndexChanged += new System.EventHandler(this.cboColorBy_SelectedIndexChanged);
            // 
            // btnColorRampSettings
            // 
            this.btnColorRampSettings.Location = new System.Drawing.Point(186, 265);
            this.btnColorRampSettings.Name = "btnColorRampSettings";
            this.btnColorRampSettings.Size = new System.Drawing.Size(148, 28);
            this.btnColorRampSettings.TabIndex = 13;
            this.btnColorRampSettings.Text = "Ramp Settings...";
            this.btnColorRampSettings.UseVisualStyleBackColor = true;
            this.btnColorRampSettings.Click += new System.EventHandler(this.btnColorRampSettings_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(18, 580);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(110, 32);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(138, 580);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 32);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(258, 580);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(110, 32);
            this.btnApply.TabIndex = 6;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // frmStreamletOptions
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 622);
            this.Controls.Add(this.chkStreamOn);
            this.Controls.Add(this.chkShowStatic);
            this.Controls.Add(this.grpMotion);
            this.Controls.Add(this.grpAppearance);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStreamletOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Streamlets";
            this.grpMotion.ResumeLayout(false);
            this.grpMotion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudExponent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLife)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHold)).EndInit();
            this.grpAppearance.ResumeLayout(false);
            this.grpAppearance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDensityRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkStreamOn;
        private System.Windows.Forms.CheckBox chkShowStatic;
        private System.Windows.Forms.GroupBox grpMotion;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.TextBox txtSpeed;
        private System.Windows.Forms.Label lblExponent;
        private System.Windows.Forms.NumericUpDown nudExponent;
        private System.Windows.Forms.Label lblLife;
        private System.Windows.Forms.NumericUpDown nudLife;
        private System.Windows.Forms.Label lblHold;
        private System.Windows.Forms.NumericUpDown nudHold;
        private System.Windows.Forms.GroupBox grpAppearance;
        private System.Windows.Forms.Label lblDensity;
        private System.Windows.Forms.Label lblDensityRatio;
        private System.Windows.Forms.NumericUpDown nudDensityRatio;
        private System.Windows.Forms.NumericUpDown nudDensity;
        private System.Windows.Forms.Label lblTrail;
        private System.Windows.Forms.NumericUpDown nudTrail;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.NumericUpDown nudWidth;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.CheckBox chkUseLayerColor;
        private System.Windows.Forms.Button btnColor;
        private System.Windows.Forms.Label lblColorBy;
        private System.Windows.Forms.ComboBox cboColorBy;
        private System.Windows.Forms.Button btnColorRampSettings;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
