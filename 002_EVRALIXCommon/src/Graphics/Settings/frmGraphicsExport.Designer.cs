namespace EVRALIX.Common.Graphics.Settings
{
    partial class frmGraphicsExport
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

        private void InitializeComponent()
        {
            this.label12 = new System.Windows.Forms.Label();
            this.cbxFileType = new System.Windows.Forms.ComboBox();
            this.chkSaveLayout = new System.Windows.Forms.CheckBox();
            this.chkSaveData = new System.Windows.Forms.CheckBox();
            this.grpFile = new System.Windows.Forms.GroupBox();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpGLControlSize = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numX = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.numY = new System.Windows.Forms.NumericUpDown();
            this.txtScreenResolution = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cboDPI = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chkRatio = new System.Windows.Forms.CheckBox();
            this.numX2 = new System.Windows.Forms.TextBox();
            this.numY2 = new System.Windows.Forms.TextBox();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.grpFile.SuspendLayout();
            this.grpGLControlSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
            this.grpSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(10, 27);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(78, 19);
            this.label12.TabIndex = 33;
            this.label12.Text = "File Type:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFileType
            // 
            this.cbxFileType.FormattingEnabled = true;
            this.cbxFileType.Items.AddRange(new object[] {
            ".emf",
            ".png",
            ".jpg",
            ".tif",
            ".gif",
            ".bmp"});
            this.cbxFileType.Location = new System.Drawing.Point(93, 25);
            this.cbxFileType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxFileType.Name = "cbxFileType";
            this.cbxFileType.Size = new System.Drawing.Size(83, 23);
            this.cbxFileType.TabIndex = 32;
            this.cbxFileType.SelectedIndexChanged += new System.EventHandler(this.cbxFileType_SelectedIndexChanged);
            // 
            // chkSaveLayout
            // 
            this.chkSaveLayout.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSaveLayout.Location = new System.Drawing.Point(842, 77);
            this.chkSaveLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSaveLayout.Name = "chkSaveLayout";
            this.chkSaveLayout.Size = new System.Drawing.Size(124, 21);
            this.chkSaveLayout.TabIndex = 34;
            this.chkSaveLayout.Text = "Save the Layout";
            this.chkSaveLayout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSaveLayout.UseVisualStyleBackColor = true;
            // 
            // chkSaveData
            // 
            this.chkSaveData.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSaveData.Location = new System.Drawing.Point(712, 77);
            this.chkSaveData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSaveData.Name = "chkSaveData";
            this.chkSaveData.Size = new System.Drawing.Size(124, 21);
            this.chkSaveData.TabIndex = 35;
            this.chkSaveData.Text = "Save the Data";
            this.chkSaveData.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkSaveData.UseVisualStyleBackColor = true;
            // 
            // grpFile
            // 
            this.grpFile.Controls.Add(this.btnSelectFile);
            this.grpFile.Controls.Add(this.txtFileName);
            this.grpFile.Controls.Add(this.label3);
            this.grpFile.Location = new System.Drawing.Point(14, 14);
            this.grpFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFile.Name = "grpFile";
            this.grpFile.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpFile.Size = new System.Drawing.Size(952, 57);
            this.grpFile.TabIndex = 6;
            this.grpFile.TabStop = false;
            this.grpFile.Text = "Export Options";
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(873, 22);
            this.btnSelectFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(72, 23);
            this.btnSelectFile.TabIndex = 3;
            this.btnSelectFile.Text = "Browse...";
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(110, 22);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(755, 23);
            this.txtFileName.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 24);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(94, 18);
            this.label3.TabIndex = 1;
            this.label3.Text = "Export to File:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(878, 263);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(784, 263);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpGLControlSize
            // 
            this.grpGLControlSize.Controls.Add(this.grpSettings);
            this.grpGLControlSize.Controls.Add(this.label12);
            this.grpGLControlSize.Controls.Add(this.cbxFileType);
            this.grpGLControlSize.Location = new System.Drawing.Point(14, 98);
            this.grpGLControlSize.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGLControlSize.Name = "grpGLControlSize";
            this.grpGLControlSize.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpGLControlSize.Size = new System.Drawing.Size(952, 152);
            this.grpGLControlSize.TabIndex = 7;
            this.grpGLControlSize.TabStop = false;
            this.grpGLControlSize.Text = "Image Options";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(312, 82);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(141, 19);
            this.label5.TabIndex = 13;
            this.label5.Text = "Image Height (inch):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numX
            // 
            this.numX.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numX.Location = new System.Drawing.Point(184, 51);
            this.numX.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numX.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numX.Name = "numX";
            this.numX.Size = new System.Drawing.Size(82, 23);
            this.numX.TabIndex = 17;
            this.numX.ValueChanged += new System.EventHandler(this.numX_ValueChanged);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(30, 82);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(147, 19);
            this.label11.TabIndex = 11;
            this.label11.Text = "Image Width (inch):";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(13, 23);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(163, 19);
            this.label9.TabIndex = 6;
            this.label9.Text = "Screen Resolution (pixels):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numY
            // 
            this.numY.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numY.Location = new System.Drawing.Point(461, 51);
            this.numY.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numY.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numY.Name = "numY";
            this.numY.Size = new System.Drawing.Size(82, 23);
            this.numY.TabIndex = 18;
            this.numY.ValueChanged += new System.EventHandler(this.numY_ValueChanged);
            // 
            // txtScreenResolution
            // 
            this.txtScreenResolution.Enabled = false;
            this.txtScreenResolution.Location = new System.Drawing.Point(184, 21);
            this.txtScreenResolution.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtScreenResolution.Name = "txtScreenResolution";
            this.txtScreenResolution.Size = new System.Drawing.Size(81, 23);
            this.txtScreenResolution.TabIndex = 7;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(312, 53);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(141, 19);
            this.label6.TabIndex = 3;
            this.label6.Text = "Image Height (pixels):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(30, 53);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(147, 19);
            this.label8.TabIndex = 1;
            this.label8.Text = "Image Width (pixels):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboDPI
            // 
            this.cboDPI.FormattingEnabled = true;
            this.cboDPI.Items.AddRange(new object[] {
            "96",
            "120",
            "150",
            "200",
            "300",
            "600",
            "1200"});
            this.cboDPI.Location = new System.Drawing.Point(461, 21);
            this.cboDPI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cboDPI.Name = "cboDPI";
            this.cboDPI.Size = new System.Drawing.Size(81, 23);
            this.cboDPI.TabIndex = 37;
            this.cboDPI.Text = "96";
            this.cboDPI.SelectedIndexChanged += new System.EventHandler(this.cboDPI_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(337, 23);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(117, 19);
            this.label10.TabIndex = 10;
            this.label10.Text = "Pixel per inch:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkRatio
            // 
            this.chkRatio.AutoSize = true;
            this.chkRatio.Checked = true;
            this.chkRatio.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRatio.Location = new System.Drawing.Point(584, 23);
            this.chkRatio.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkRatio.Name = "chkRatio";
            this.chkRatio.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkRatio.Size = new System.Drawing.Size(120, 19);
            this.chkRatio.TabIndex = 36;
            this.chkRatio.Text = "Lock Aspect Ratio";
            this.chkRatio.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkRatio.UseVisualStyleBackColor = true;
            // 
            // numX2
            // 
            this.numX2.Location = new System.Drawing.Point(182, 80);
            this.numX2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numX2.Name = "numX2";
            this.numX2.Size = new System.Drawing.Size(81, 23);
            this.numX2.TabIndex = 38;
            // 
            // numY2
            // 
            this.numY2.Location = new System.Drawing.Point(461, 80);
            this.numY2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.numY2.Name = "numY2";
            this.numY2.Size = new System.Drawing.Size(81, 23);
            this.numY2.TabIndex = 39;
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.numY2);
            this.grpSettings.Controls.Add(this.numX2);
            this.grpSettings.Controls.Add(this.chkRatio);
            this.grpSettings.Controls.Add(this.label10);
            this.grpSettings.Controls.Add(this.cboDPI);
            this.grpSettings.Controls.Add(this.label8);
            this.grpSettings.Controls.Add(this.label6);
            this.grpSettings.Controls.Add(this.txtScreenResolution);
            this.grpSettings.Controls.Add(this.numY);
            this.grpSettings.Controls.Add(this.label9);
            this.grpSettings.Controls.Add(this.label11);
            this.grpSettings.Controls.Add(this.numX);
            this.grpSettings.Controls.Add(this.label5);
            this.grpSettings.Location = new System.Drawing.Point(195, 25);
            this.grpSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpSettings.Size = new System.Drawing.Size(734, 113);
            this.grpSettings.TabIndex = 9;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "Bitmap Settings";
            // 
            // frmGraphicsExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(980, 301);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.chkSaveLayout);
            this.Controls.Add(this.chkSaveData);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpGLControlSize);
            this.Controls.Add(this.grpFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGraphicsExport";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Graphic to File";
            this.Load += new System.EventHandler(this.frmBitmapExport_Load);
            this.grpFile.ResumeLayout(false);
            this.grpFile.PerformLayout();
            this.grpGLControlSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox chkSaveLayout;
        private System.Windows.Forms.CheckBox chkSaveData;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxFileType;
        private System.Windows.Forms.GroupBox grpFile;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpGLControlSize;
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.TextBox numY2;
        private System.Windows.Forms.TextBox numX2;
        private System.Windows.Forms.CheckBox chkRatio;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cboDPI;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtScreenResolution;
        private System.Windows.Forms.NumericUpDown numY;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numX;
        private System.Windows.Forms.Label label5;
    }
}
