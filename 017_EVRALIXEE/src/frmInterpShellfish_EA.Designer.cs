namespace EVRALIX.EE {
    partial class frmInterpShellfish_EA {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnMore = new System.Windows.Forms.Button();
            this.rdbMin = new System.Windows.Forms.RadioButton();
            this.rdbMax = new System.Windows.Forms.RadioButton();
            this.rdbReplace = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdbProfile = new System.Windows.Forms.RadioButton();
            this.txtLevel = new System.Windows.Forms.TextBox();
            this.rdbXYZ = new System.Windows.Forms.RadioButton();
            this.rdbConst = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.rdbMesh = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.rdbOneLayer = new System.Windows.Forms.RadioButton();
            this.rdbAllLayer = new System.Windows.Forms.RadioButton();
            this.btnInterp = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDelLine = new System.Windows.Forms.Button();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lstPoint = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDelPoint = new System.Windows.Forms.Button();
            this.btnAddPoint = new System.Windows.Forms.Button();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnMore);
            this.groupBox4.Controls.Add(this.rdbMin);
            this.groupBox4.Controls.Add(this.rdbMax);
            this.groupBox4.Controls.Add(this.rdbReplace);
            this.groupBox4.Location = new System.Drawing.Point(268, 92);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(304, 102);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Interpolation Options";
            // 
            // btnMore
            // 
            this.btnMore.Location = new System.Drawing.Point(220, 19);
            this.btnMore.Margin = new System.Windows.Forms.Padding(2);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(68, 25);
            this.btnMore.TabIndex = 4;
            this.btnMore.Text = "More ...";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // rdbMin
            // 
            this.rdbMin.AutoSize = true;
            this.rdbMin.Location = new System.Drawing.Point(12, 75);
            this.rdbMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMin.Name = "rdbMin";
            this.rdbMin.Size = new System.Drawing.Size(109, 19);
            this.rdbMin.TabIndex = 3;
            this.rdbMin.Tag = "2";
            this.rdbMin.Text = "Minimum value";
            this.rdbMin.UseVisualStyleBackColor = true;
            this.rdbMin.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // rdbMax
            // 
            this.rdbMax.AutoSize = true;
            this.rdbMax.Location = new System.Drawing.Point(12, 48);
            this.rdbMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMax.Name = "rdbMax";
            this.rdbMax.Size = new System.Drawing.Size(110, 19);
            this.rdbMax.TabIndex = 2;
            this.rdbMax.Tag = "1";
            this.rdbMax.Text = "Maximum value";
            this.rdbMax.UseVisualStyleBackColor = true;
            this.rdbMax.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // rdbReplace
            // 
            this.rdbReplace.AutoSize = true;
            this.rdbReplace.Checked = true;
            this.rdbReplace.Location = new System.Drawing.Point(12, 22);
            this.rdbReplace.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbReplace.Name = "rdbReplace";
            this.rdbReplace.Size = new System.Drawing.Size(94, 19);
            this.rdbReplace.TabIndex = 1;
            this.rdbReplace.TabStop = true;
            this.rdbReplace.Tag = "0";
            this.rdbReplace.Text = "Replacement";
            this.rdbReplace.UseVisualStyleBackColor = true;
            this.rdbReplace.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdbProfile);
            this.groupBox3.Controls.Add(this.txtLevel);
            this.groupBox3.Controls.Add(this.rdbXYZ);
            this.groupBox3.Controls.Add(this.rdbConst);
            this.groupBox3.Location = new System.Drawing.Point(4, 92);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(240, 102);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Values to Set";
            // 
            // rdbProfile
            // 
            this.rdbProfile.AutoSize = true;
            this.rdbProfile.Location = new System.Drawing.Point(12, 75);
            this.rdbProfile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbProfile.Name = "rdbProfile";
            this.rdbProfile.Size = new System.Drawing.Size(117, 19);
            this.rdbProfile.TabIndex = 3;
            this.rdbProfile.Tag = "2";
            this.rdbProfile.Text = "From Profile Data";
            this.rdbProfile.UseVisualStyleBackColor = true;
            this.rdbProfile.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // txtLevel
            // 
            this.txtLevel.Location = new System.Drawing.Point(152, 20);
            this.txtLevel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLevel.Name = "txtLevel";
            this.txtLevel.Size = new System.Drawing.Size(81, 23);
            this.txtLevel.TabIndex = 4;
            this.txtLevel.Text = "0";
            this.txtLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // rdbXYZ
            // 
            this.rdbXYZ.AutoSize = true;
            this.rdbXYZ.Location = new System.Drawing.Point(12, 48);
            this.rdbXYZ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbXYZ.Name = "rdbXYZ";
            this.rdbXYZ.Size = new System.Drawing.Size(151, 19);
            this.rdbXYZ.TabIndex = 2;
            this.rdbXYZ.Tag = "1";
            this.rdbXYZ.Text = "From Scatter (XYZ) Data";
            this.rdbXYZ.UseVisualStyleBackColor = true;
            this.rdbXYZ.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // rdbConst
            // 
            this.rdbConst.AutoSize = true;
            this.rdbConst.Checked = true;
            this.rdbConst.Location = new System.Drawing.Point(12, 22);
            this.rdbConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbConst.Name = "rdbConst";
            this.rdbConst.Size = new System.Drawing.Size(73, 19);
            this.rdbConst.TabIndex = 1;
            this.rdbConst.TabStop = true;
            this.rdbConst.Tag = "0";
            this.rdbConst.Text = "Constant";
            this.rdbConst.UseVisualStyleBackColor = true;
            this.rdbConst.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbRegions);
            this.groupBox2.Controls.Add(this.rdbMesh);
            this.groupBox2.Location = new System.Drawing.Point(4, 6);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(240, 80);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            this.rdbRegions.AutoSize = true;
            this.rdbRegions.Location = new System.Drawing.Point(12, 48);
            this.rdbRegions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Size = new System.Drawing.Size(186, 19);
            this.rdbRegions.TabIndex = 2;
            this.rdbRegions.Tag = "1";
            this.rdbRegions.Text = "Only grid cells inside polygons";
            this.rdbRegions.UseVisualStyleBackColor = true;
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // rdbMesh
            // 
            this.rdbMesh.AutoSize = true;
            this.rdbMesh.Checked = true;
            this.rdbMesh.Location = new System.Drawing.Point(12, 22);
            this.rdbMesh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMesh.Name = "rdbMesh";
            this.rdbMesh.Size = new System.Drawing.Size(89, 19);
            this.rdbMesh.TabIndex = 1;
            this.rdbMesh.TabStop = true;
            this.rdbMesh.Tag = "0";
            this.rdbMesh.Text = "All grid cells";
            this.rdbMesh.UseVisualStyleBackColor = true;
            this.rdbMesh.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudLayer);
            this.groupBox1.Controls.Add(this.rdbOneLayer);
            this.groupBox1.Controls.Add(this.rdbAllLayer);
            this.groupBox1.Location = new System.Drawing.Point(268, 6);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(304, 80);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Layer Options";
            // 
            // nudLayer
            // 
            this.nudLayer.Location = new System.Drawing.Point(218, 46);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLayer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(70, 23);
            this.nudLayer.TabIndex = 3;
            this.nudLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // rdbOneLayer
            // 
            this.rdbOneLayer.AutoSize = true;
            this.rdbOneLayer.Location = new System.Drawing.Point(12, 48);
            this.rdbOneLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbOneLayer.Name = "rdbOneLayer";
            this.rdbOneLayer.Size = new System.Drawing.Size(131, 19);
            this.rdbOneLayer.TabIndex = 2;
            this.rdbOneLayer.Tag = "0";
            this.rdbOneLayer.Text = "For A Specific Layer:";
            this.rdbOneLayer.UseVisualStyleBackColor = true;
            this.rdbOneLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // rdbAllLayer
            // 
            this.rdbAllLayer.AutoSize = true;
            this.rdbAllLayer.Checked = true;
            this.rdbAllLayer.Location = new System.Drawing.Point(12, 22);
            this.rdbAllLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAllLayer.Name = "rdbAllLayer";
            this.rdbAllLayer.Size = new System.Drawing.Size(95, 19);
            this.rdbAllLayer.TabIndex = 1;
            this.rdbAllLayer.TabStop = true;
            this.rdbAllLayer.Tag = "0";
            this.rdbAllLayer.Text = "For All Layers";
            this.rdbAllLayer.UseVisualStyleBackColor = true;
            this.rdbAllLayer.CheckedChanged += new System.EventHandler(this.rdbAllLayer_CheckedChanged);
            // 
            // btnInterp
            // 
            this.btnInterp.Location = new System.Drawing.Point(134, 3);
            this.btnInterp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInterp.Name = "btnInterp";
            this.btnInterp.Size = new System.Drawing.Size(88, 27);
            this.btnInterp.TabIndex = 44;
            this.btnInterp.Text = "Apply";
            this.btnInterp.UseVisualStyleBackColor = true;
            this.btnInterp.Click += new System.EventHandler(this.btnInterp_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lstLine);
            this.groupBox5.Controls.Add(this.panel1);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox5.Enabled = false;
            this.groupBox5.Location = new System.Drawing.Point(0, 203);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(587, 128);
            this.groupBox5.TabIndex = 33;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Polygon files";
            // 
            // lstLine
            // 
            this.lstLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLine.FormattingEnabled = true;
            this.lstLine.ItemHeight = 15;
            this.lstLine.Location = new System.Drawing.Point(4, 19);
            this.lstLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstLine.Name = "lstLine";
            this.lstLine.Size = new System.Drawing.Size(579, 73);
            this.lstLine.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDelLine);
            this.panel1.Controls.Add(this.btnAddLine);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 92);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(579, 33);
            this.panel1.TabIndex = 7;
            // 
            // btnDelLine
            // 
            this.btnDelLine.Location = new System.Drawing.Point(118, 3);
            this.btnDelLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelLine.Name = "btnDelLine";
            this.btnDelLine.Size = new System.Drawing.Size(88, 27);
            this.btnDelLine.TabIndex = 8;
            this.btnDelLine.Text = "Remove file";
            this.btnDelLine.UseVisualStyleBackColor = true;
            this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Location = new System.Drawing.Point(8, 3);
            this.btnAddLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(88, 27);
            this.btnAddLine.TabIndex = 7;
            this.btnAddLine.Text = "Add file";
            this.btnAddLine.UseVisualStyleBackColor = true;
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(363, 3);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(88, 27);
            this.btnClose.TabIndex = 46;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(253, 3);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 27);
            this.btnSave.TabIndex = 45;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.groupBox3);
            this.panel3.Controls.Add(this.groupBox4);
            this.panel3.Controls.Add(this.groupBox1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(587, 203);
            this.panel3.TabIndex = 32;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnClose);
            this.panel6.Controls.Add(this.btnInterp);
            this.panel6.Controls.Add(this.btnSave);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 532);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(587, 33);
            this.panel6.TabIndex = 52;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.progressBar1);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox7.Location = new System.Drawing.Point(0, 489);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(587, 43);
            this.groupBox7.TabIndex = 49;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Progress";
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(4, 19);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(579, 21);
            this.progressBar1.TabIndex = 0;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lstPoint);
            this.groupBox6.Controls.Add(this.panel2);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Enabled = false;
            this.groupBox6.Location = new System.Drawing.Point(0, 331);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(587, 158);
            this.groupBox6.TabIndex = 34;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Data files";
            // 
            // lstPoint
            // 
            this.lstPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPoint.FormattingEnabled = true;
            this.lstPoint.ItemHeight = 15;
            this.lstPoint.Location = new System.Drawing.Point(4, 19);
            this.lstPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstPoint.Name = "lstPoint";
            this.lstPoint.Size = new System.Drawing.Size(579, 103);
            this.lstPoint.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDelPoint);
            this.panel2.Controls.Add(this.btnAddPoint);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 122);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(579, 33);
            this.panel2.TabIndex = 9;
            // 
            // btnDelPoint
            // 
            this.btnDelPoint.Location = new System.Drawing.Point(118, 3);
            this.btnDelPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelPoint.Name = "btnDelPoint";
            this.btnDelPoint.Size = new System.Drawing.Size(88, 27);
            this.btnDelPoint.TabIndex = 10;
            this.btnDelPoint.Text = "Remove file";
            this.btnDelPoint.UseVisualStyleBackColor = true;
            this.btnDelPoint.Click += new System.EventHandler(this.btnDelPoint_Click);
            // 
            // btnAddPoint
            // 
            this.btnAddPoint.Location = new System.Drawing.Point(8, 3);
            this.btnAddPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddPoint.Name = "btnAddPoint";
            this.btnAddPoint.Size = new System.Drawing.Size(88, 27);
            this.btnAddPoint.TabIndex = 9;
            this.btnAddPoint.Text = "Add file";
            this.btnAddPoint.UseVisualStyleBackColor = true;
            this.btnAddPoint.Click += new System.EventHandler(this.btnAddPoint_Click);
            // 
            // frmInterpShellfish_EA
            // 
            this.AcceptButton = this.btnInterp;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(587, 565);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInterpShellfish_EA";
            this.Text = "Interpolate Layered Data";
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton rdbMin;
        private System.Windows.Forms.RadioButton rdbMax;
        private System.Windows.Forms.RadioButton rdbReplace;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtLevel;
        private System.Windows.Forms.RadioButton rdbXYZ;
        private System.Windows.Forms.RadioButton rdbConst;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.RadioButton rdbOneLayer;
        private System.Windows.Forms.RadioButton rdbAllLayer;
        private System.Windows.Forms.Button btnInterp;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.RadioButton rdbProfile;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ListBox lstPoint;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDelPoint;
        private System.Windows.Forms.Button btnAddPoint;
    }
}
