namespace EVRALIX.EFDC
{
    partial class frmVesselDisplayOptions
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
            EVRALIX.Common.Graphics.ColorRamp colorRamp1 = new EVRALIX.Common.Graphics.ColorRamp();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.nudPointSize = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.chkSmooth = new System.Windows.Forms.CheckBox();
            this.btnLableSettings = new System.Windows.Forms.Button();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.btnSymbolSettings = new System.Windows.Forms.Button();
            this.btnNumberFormat = new System.Windows.Forms.Button();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkShowName = new System.Windows.Forms.CheckBox();
            this.chkShowShip = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkInterpolateMesh = new System.Windows.Forms.CheckBox();
            this.fillSettings1 = new EVRALIX.Common.Graphics.Controls.FillSettings();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointSize)).BeginInit();
            this.SuspendLayout();
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(31, 44);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(122, 20);
            this.chkVisible.TabIndex = 12;
            this.chkVisible.Text = "Layer Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(112, 13);
            this.txtName.Margin = new System.Windows.Forms.Padding(2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(296, 23);
            this.txtName.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(1, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(321, 318);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 28);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(226, 318);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 28);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // nudPointSize
            // 
            this.nudPointSize.DecimalPlaces = 2;
            this.nudPointSize.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudPointSize.Location = new System.Drawing.Point(97, 91);
            this.nudPointSize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudPointSize.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudPointSize.Name = "nudPointSize";
            this.nudPointSize.Size = new System.Drawing.Size(93, 23);
            this.nudPointSize.TabIndex = 17;
            this.nudPointSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 90);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 23);
            this.label3.TabIndex = 16;
            this.label3.Text = "Point Size:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSmooth
            // 
            this.chkSmooth.Location = new System.Drawing.Point(215, 90);
            this.chkSmooth.Margin = new System.Windows.Forms.Padding(2);
            this.chkSmooth.Name = "chkSmooth";
            this.chkSmooth.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSmooth.Size = new System.Drawing.Size(194, 20);
            this.chkSmooth.TabIndex = 18;
            this.chkSmooth.Text = "Rounded";
            this.chkSmooth.UseVisualStyleBackColor = true;
            // 
            // btnLableSettings
            // 
            this.btnLableSettings.Location = new System.Drawing.Point(15, 318);
            this.btnLableSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnLableSettings.Name = "btnLableSettings";
            this.btnLableSettings.Size = new System.Drawing.Size(126, 28);
            this.btnLableSettings.TabIndex = 21;
            this.btnLableSettings.Text = "Label Settings";
            this.btnLableSettings.UseVisualStyleBackColor = true;
            this.btnLableSettings.Click += new System.EventHandler(this.btnLableSettings_Click);
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.Location = new System.Drawing.Point(215, 44);
            this.chkShowLegend.Margin = new System.Windows.Forms.Padding(2);
            this.chkShowLegend.Name = "chkShowLegend";
            this.chkShowLegend.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowLegend.Size = new System.Drawing.Size(194, 20);
            this.chkShowLegend.TabIndex = 20;
            this.chkShowLegend.Text = "Show in Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // btnSymbolSettings
            // 
            this.btnSymbolSettings.Location = new System.Drawing.Point(148, 318);
            this.btnSymbolSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSymbolSettings.Name = "btnSymbolSettings";
            this.btnSymbolSettings.Size = new System.Drawing.Size(61, 28);
            this.btnSymbolSettings.TabIndex = 22;
            this.btnSymbolSettings.Text = "Symbol";
            this.btnSymbolSettings.UseVisualStyleBackColor = true;
            this.btnSymbolSettings.Visible = false;
            this.btnSymbolSettings.Click += new System.EventHandler(this.btnSymbolSettings_Click);
            // 
            // btnNumberFormat
            // 
            this.btnNumberFormat.Location = new System.Drawing.Point(195, 272);
            this.btnNumberFormat.Margin = new System.Windows.Forms.Padding(2);
            this.btnNumberFormat.Name = "btnNumberFormat";
            this.btnNumberFormat.Size = new System.Drawing.Size(29, 27);
            this.btnNumberFormat.TabIndex = 26;
            this.btnNumberFormat.Text = "...";
            this.btnNumberFormat.UseVisualStyleBackColor = true;
            this.btnNumberFormat.Click += new System.EventHandler(this.btnNumberFormat_Click);
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(127, 273);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(2);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(62, 23);
            this.txtFormat.TabIndex = 25;
            this.txtFormat.TextChanged += new System.EventHandler(this.txtFormat_TextChanged);
            this.txtFormat.DoubleClick += new System.EventHandler(this.txtFormat_DoubleClick);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(28, 278);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 15);
            this.label5.TabIndex = 24;
            this.label5.Text = "Legend Format:";
            // 
            // chkShowName
            // 
            this.chkShowName.Location = new System.Drawing.Point(215, 67);
            this.chkShowName.Margin = new System.Windows.Forms.Padding(2);
            this.chkShowName.Name = "chkShowName";
            this.chkShowName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowName.Size = new System.Drawing.Size(194, 20);
            this.chkShowName.TabIndex = 27;
            this.chkShowName.Text = "Show Vessel Name";
            this.chkShowName.UseVisualStyleBackColor = true;
            // 
            // chkShowShip
            // 
            this.chkShowShip.Location = new System.Drawing.Point(10, 67);
            this.chkShowShip.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShowShip.Name = "chkShowShip";
            this.chkShowShip.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkShowShip.Size = new System.Drawing.Size(144, 20);
            this.chkShowShip.TabIndex = 28;
            this.chkShowShip.Text = "Show Vessel";
            this.chkShowShip.UseVisualStyleBackColor = true;
            this.chkShowShip.CheckedChanged += new System.EventHandler(this.chkShowShip_CheckedChanged);
            // 
            // chkInterpolateMesh
            // 
            this.chkInterpolateMesh.Location = new System.Drawing.Point(215, 117);
            this.chkInterpolateMesh.Margin = new System.Windows.Forms.Padding(2);
            this.chkInterpolateMesh.Name = "chkInterpolateMesh";
            this.chkInterpolateMesh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkInterpolateMesh.Size = new System.Drawing.Size(194, 20);
            this.chkInterpolateMesh.TabIndex = 46;
            this.chkInterpolateMesh.Text = "Interpolate Mesh";
            this.toolTip1.SetToolTip(this.chkInterpolateMesh, "Will plot the vessel if it is active at the time of the display.");
            this.chkInterpolateMesh.UseVisualStyleBackColor = true;
            // 
            // fillSettings1
            // 
            this.fillSettings1.Caption = "Sub-Grid Mesh Options";
            this.fillSettings1.Color = System.Drawing.Color.Black;
            colorRamp1.ID = 0;
            colorRamp1.IsAuto = false;
            colorRamp1.IsReverse = false;
            colorRamp1.IsVisible = true;
            colorRamp1.MissingColor = System.Drawing.Color.Transparent;
            colorRamp1.Name = "Default";
            colorRamp1.Opacity = ((byte)(255));
            colorRamp1.OverColor = System.Drawing.Color.FromArgb(255, 0, 0);
            colorRamp1.SingleColor = System.Drawing.Color.Gray;
            colorRamp1.Tolerance = 1E-30F;
            colorRamp1.Type = EVRALIX.Common.Graphics.ColorFillStyle.Linear;
            colorRamp1.UnderColor = System.Drawing.Color.FromArgb(0, 0, 255);
            this.fillSettings1.ColorRamp = colorRamp1;
            this.fillSettings1.Location = new System.Drawing.Point(10, 135);
            this.fillSettings1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.fillSettings1.Name = "fillSettings1";
            this.fillSettings1.ShadingStyle = EVRALIX.Common.Graphics.ShadingStyle.ColorRamp;
            this.fillSettings1.Size = new System.Drawing.Size(396, 177);
            this.fillSettings1.TabIndex = 15;
            // 
            // frmVesselDisplayOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(415, 359);
            this.Controls.Add(this.chkInterpolateMesh);
            this.Controls.Add(this.chkShowName);
            this.Controls.Add(this.chkShowShip);
            this.Controls.Add(this.btnNumberFormat);
            this.Controls.Add(this.txtFormat);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnSymbolSettings);
            this.Controls.Add(this.btnLableSettings);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkShowLegend);
            this.Controls.Add(this.chkSmooth);
            this.Controls.Add(this.nudPointSize);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.fillSettings1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVesselDisplayOptions";
            this.Text = "Propeller Wash Vessel Display Options";
            this.Load += new System.EventHandler(this.frmScatterDataOptions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudPointSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private EVRALIX.Common.Graphics.Controls.FillSettings fillSettings1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.NumericUpDown nudPointSize;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkSmooth;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.Button btnLableSettings;
        private System.Windows.Forms.Button btnSymbolSettings;
        private System.Windows.Forms.Button btnNumberFormat;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkShowName;
        private System.Windows.Forms.CheckBox chkShowShip;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox chkInterpolateMesh;
    }
}
