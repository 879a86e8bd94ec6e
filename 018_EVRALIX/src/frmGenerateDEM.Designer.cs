namespace EVRALIX
{
    partial class frmGenerateDEM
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGenerateDEM));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnInterp = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lstPoint = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDelPoint = new System.Windows.Forms.Button();
            this.btnAddPoint = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbSurfer = new System.Windows.Forms.RadioButton();
            this.rdbArcGIS = new System.Windows.Forms.RadioButton();
            this.rdbTB2 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbKriging = new System.Windows.Forms.RadioButton();
            this.rdbDelaunay = new System.Windows.Forms.RadioButton();
            this.rdbIDW = new System.Windows.Forms.RadioButton();
            this.grpUniform = new System.Windows.Forms.GroupBox();
            this.cbxIntegrate = new System.Windows.Forms.CheckBox();
            this.btnCalUCellCnt = new System.Windows.Forms.Button();
            this.btnCalUCellSize = new System.Windows.Forms.Button();
            this.btnCalUPtUR = new System.Windows.Forms.Button();
            this.txtNY = new System.Windows.Forms.TextBox();
            this.txtNX = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDY = new System.Windows.Forms.TextBox();
            this.txtDX = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtY2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtX2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtY1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtX1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.groupBox6.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpUniform.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(633, 9);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(112, 35);
            this.btnClose.TabIndex = 46;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnInterp
            // 
            this.btnInterp.Location = new System.Drawing.Point(438, 9);
            this.btnInterp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnInterp.Name = "btnInterp";
            this.btnInterp.Size = new System.Drawing.Size(138, 35);
            this.btnInterp.TabIndex = 44;
            this.btnInterp.Text = "Generate DEM";
            this.btnInterp.UseVisualStyleBackColor = true;
            this.btnInterp.Click += new System.EventHandler(this.btnInterp_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lstPoint);
            this.groupBox6.Controls.Add(this.panel2);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox6.Location = new System.Drawing.Point(0, 0);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox6.Size = new System.Drawing.Size(903, 269);
            this.groupBox6.TabIndex = 39;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Data Files";
            // 
            // lstPoint
            // 
            this.lstPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPoint.FormattingEnabled = true;
            this.lstPoint.ItemHeight = 20;
            this.lstPoint.Location = new System.Drawing.Point(4, 24);
            this.lstPoint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.lstPoint.Name = "lstPoint";
            this.lstPoint.Size = new System.Drawing.Size(895, 191);
            this.lstPoint.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDelPoint);
            this.panel2.Controls.Add(this.btnAddPoint);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 215);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(895, 49);
            this.panel2.TabIndex = 7;
            // 
            // btnDelPoint
            // 
            this.btnDelPoint.Location = new System.Drawing.Point(168, 9);
            this.btnDelPoint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnDelPoint.Name = "btnDelPoint";
            this.btnDelPoint.Size = new System.Drawing.Size(112, 35);
            this.btnDelPoint.TabIndex = 7;
            this.btnDelPoint.Text = "Remove File";
            this.btnDelPoint.UseVisualStyleBackColor = true;
            this.btnDelPoint.Click += new System.EventHandler(this.btnDelPoint_Click);
            // 
            // btnAddPoint
            // 
            this.btnAddPoint.Location = new System.Drawing.Point(10, 9);
            this.btnAddPoint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnAddPoint.Name = "btnAddPoint";
            this.btnAddPoint.Size = new System.Drawing.Size(112, 35);
            this.btnAddPoint.TabIndex = 6;
            this.btnAddPoint.Text = "Add File";
            this.btnAddPoint.UseVisualStyleBackColor = true;
            this.btnAddPoint.Click += new System.EventHandler(this.btnAddPoint_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.groupBox1);
            this.panel3.Controls.Add(this.grpUniform);
            this.panel3.Location = new System.Drawing.Point(0, 269);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(898, 315);
            this.panel3.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbSurfer);
            this.groupBox2.Controls.Add(this.rdbArcGIS);
            this.groupBox2.Controls.Add(this.rdbTB2);
            this.groupBox2.Location = new System.Drawing.Point(502, 154);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(384, 137);
            this.groupBox2.TabIndex = 77;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Output Format";
            // 
            // rdbSurfer
            // 
            this.rdbSurfer.AutoSize = true;
            this.rdbSurfer.Location = new System.Drawing.Point(20, 94);
            this.rdbSurfer.Name = "rdbSurfer";
            this.rdbSurfer.Size = new System.Drawing.Size(159, 24);
            this.rdbSurfer.TabIndex = 0;
            this.rdbSurfer.Text = "Surfer ASCII Grid";
            this.rdbSurfer.UseVisualStyleBackColor = true;
            // 
            // rdbArcGIS
            // 
            this.rdbArcGIS.AutoSize = true;
            this.rdbArcGIS.Location = new System.Drawing.Point(20, 60);
            this.rdbArcGIS.Name = "rdbArcGIS";
            this.rdbArcGIS.Size = new System.Drawing.Size(168, 24);
            this.rdbArcGIS.TabIndex = 0;
            this.rdbArcGIS.Text = "ArcGIS ASCII Grid";
            this.rdbArcGIS.UseVisualStyleBackColor = true;
            // 
            // rdbTB2
            // 
            this.rdbTB2.AutoSize = true;
            this.rdbTB2.Checked = true;
            this.rdbTB2.Location = new System.Drawing.Point(20, 26);
            this.rdbTB2.Name = "rdbTB2";
            this.rdbTB2.Size = new System.Drawing.Size(152, 24);
            this.rdbTB2.TabIndex = 0;
            this.rdbTB2.TabStop = true;
            this.rdbTB2.Text = "TB2 Grid Format";
            this.rdbTB2.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbKriging);
            this.groupBox1.Controls.Add(this.rdbDelaunay);
            this.groupBox1.Controls.Add(this.rdbIDW);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(502, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(384, 138);
            this.groupBox1.TabIndex = 77;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Interpolation Algorithm";
            // 
            // rdbKriging
            // 
            this.rdbKriging.AutoSize = true;
            this.rdbKriging.Location = new System.Drawing.Point(20, 94);
            this.rdbKriging.Name = "rdbKriging";
            this.rdbKriging.Size = new System.Drawing.Size(82, 24);
            this.rdbKriging.TabIndex = 0;
            this.rdbKriging.Text = "Kriging";
            this.rdbKriging.UseVisualStyleBackColor = true;
            // 
            // rdbDelaunay
            // 
            this.rdbDelaunay.AutoSize = true;
            this.rdbDelaunay.Location = new System.Drawing.Point(20, 60);
            this.rdbDelaunay.Name = "rdbDelaunay";
            this.rdbDelaunay.Size = new System.Drawing.Size(196, 24);
            this.rdbDelaunay.TabIndex = 0;
            this.rdbDelaunay.Text = "Delaunay Triangulation";
            this.rdbDelaunay.UseVisualStyleBackColor = true;
            // 
            // rdbIDW
            // 
            this.rdbIDW.AutoSize = true;
            this.rdbIDW.Checked = true;
            this.rdbIDW.Location = new System.Drawing.Point(20, 26);
            this.rdbIDW.Name = "rdbIDW";
            this.rdbIDW.Size = new System.Drawing.Size(274, 24);
            this.rdbIDW.TabIndex = 0;
            this.rdbIDW.TabStop = true;
            this.rdbIDW.Text = "Inverse Distance Weighting (IDW)";
            this.rdbIDW.UseVisualStyleBackColor = true;
            // 
            // grpUniform
            // 
            this.grpUniform.Controls.Add(this.cbxIntegrate);
            this.grpUniform.Controls.Add(this.btnCalUCellCnt);
            this.grpUniform.Controls.Add(this.btnCalUCellSize);
            this.grpUniform.Controls.Add(this.btnCalUPtUR);
            this.grpUniform.Controls.Add(this.txtNY);
            this.grpUniform.Controls.Add(this.txtNX);
            this.grpUniform.Controls.Add(this.label7);
            this.grpUniform.Controls.Add(this.txtDY);
            this.grpUniform.Controls.Add(this.txtDX);
            this.grpUniform.Controls.Add(this.label5);
            this.grpUniform.Controls.Add(this.txtY2);
            this.grpUniform.Controls.Add(this.label4);
            this.grpUniform.Controls.Add(this.txtX2);
            this.grpUniform.Controls.Add(this.label3);
            this.grpUniform.Controls.Add(this.txtY1);
            this.grpUniform.Controls.Add(this.label2);
            this.grpUniform.Controls.Add(this.txtX1);
            this.grpUniform.Controls.Add(this.label1);
            this.grpUniform.Location = new System.Drawing.Point(4, 5);
            this.grpUniform.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpUniform.Name = "grpUniform";
            this.grpUniform.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpUniform.Size = new System.Drawing.Size(490, 288);
            this.grpUniform.TabIndex = 57;
            this.grpUniform.TabStop = false;
            this.grpUniform.Text = "DEM Options";
            // 
            // cbxIntegrate
            // 
            this.cbxIntegrate.AutoSize = true;
            this.cbxIntegrate.Checked = true;
            this.cbxIntegrate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxIntegrate.Location = new System.Drawing.Point(228, 228);
            this.cbxIntegrate.Name = "cbxIntegrate";
            this.cbxIntegrate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxIntegrate.Size = new System.Drawing.Size(202, 24);
            this.cbxIntegrate.TabIndex = 77;
            this.cbxIntegrate.Text = "Sink with Current Model";
            this.cbxIntegrate.UseVisualStyleBackColor = true;
            // 
            // btnCalUCellCnt
            // 
            this.btnCalUCellCnt.Image = global::EVRALIX.Properties.Resources.calculator1;
            this.btnCalUCellCnt.Location = new System.Drawing.Point(442, 172);
            this.btnCalUCellCnt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCalUCellCnt.Name = "btnCalUCellCnt";
            this.btnCalUCellCnt.Size = new System.Drawing.Size(26, 35);
            this.btnCalUCellCnt.TabIndex = 74;
            this.btnCalUCellCnt.UseVisualStyleBackColor = true;
            this.btnCalUCellCnt.Click += new System.EventHandler(this.btnCalCellCnt_Click);
            // 
            // btnCalUCellSize
            // 
            this.btnCalUCellSize.Image = global::EVRALIX.Properties.Resources.calculator1;
            this.btnCalUCellSize.Location = new System.Drawing.Point(442, 132);
            this.btnCalUCellSize.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCalUCellSize.Name = "btnCalUCellSize";
            this.btnCalUCellSize.Size = new System.Drawing.Size(26, 35);
            this.btnCalUCellSize.TabIndex = 70;
            this.btnCalUCellSize.UseVisualStyleBackColor = true;
            this.btnCalUCellSize.Click += new System.EventHandler(this.btnCalCellSize_Click);
            // 
            // btnCalUPtUR
            // 
            this.btnCalUPtUR.Image = global::EVRALIX.Properties.Resources.calculator1;
            this.btnCalUPtUR.Location = new System.Drawing.Point(442, 92);
            this.btnCalUPtUR.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCalUPtUR.Name = "btnCalUPtUR";
            this.btnCalUPtUR.Size = new System.Drawing.Size(26, 35);
            this.btnCalUPtUR.TabIndex = 66;
            this.btnCalUPtUR.UseVisualStyleBackColor = true;
            this.btnCalUPtUR.Click += new System.EventHandler(this.btnCalUR_Click);
            // 
            // txtNY
            // 
            this.txtNY.Location = new System.Drawing.Point(321, 176);
            this.txtNY.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtNY.Name = "txtNY";
            this.txtNY.Size = new System.Drawing.Size(112, 26);
            this.txtNY.TabIndex = 73;
            this.txtNY.Text = "20";
            this.txtNY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtNX
            // 
            this.txtNX.Location = new System.Drawing.Point(198, 176);
            this.txtNX.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtNX.Name = "txtNX";
            this.txtNX.Size = new System.Drawing.Size(112, 26);
            this.txtNX.TabIndex = 72;
            this.txtNX.Text = "20";
            this.txtNX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(21, 174);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(170, 31);
            this.label7.TabIndex = 71;
            this.label7.Text = "Number of Cells:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDY
            // 
            this.txtDY.Location = new System.Drawing.Point(321, 136);
            this.txtDY.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDY.Name = "txtDY";
            this.txtDY.Size = new System.Drawing.Size(112, 26);
            this.txtDY.TabIndex = 69;
            this.txtDY.Text = "250";
            this.txtDY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDX
            // 
            this.txtDX.Location = new System.Drawing.Point(198, 136);
            this.txtDX.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDX.Name = "txtDX";
            this.txtDX.Size = new System.Drawing.Size(112, 26);
            this.txtDX.TabIndex = 68;
            this.txtDX.Text = "250";
            this.txtDX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(21, 134);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(170, 31);
            this.label5.TabIndex = 67;
            this.label5.Text = "Cell Size (m):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtY2
            // 
            this.txtY2.Location = new System.Drawing.Point(321, 96);
            this.txtY2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtY2.Name = "txtY2";
            this.txtY2.Size = new System.Drawing.Size(112, 26);
            this.txtY2.TabIndex = 65;
            this.txtY2.Text = "5000";
            this.txtY2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(338, 29);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 20);
            this.label4.TabIndex = 58;
            this.label4.Text = "Y Direction";
            // 
            // txtX2
            // 
            this.txtX2.Location = new System.Drawing.Point(198, 96);
            this.txtX2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtX2.Name = "txtX2";
            this.txtX2.Size = new System.Drawing.Size(112, 26);
            this.txtX2.TabIndex = 64;
            this.txtX2.Text = "5000";
            this.txtX2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(21, 94);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(170, 31);
            this.label3.TabIndex = 63;
            this.label3.Text = "Upper-Right (m):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtY1
            // 
            this.txtY1.Location = new System.Drawing.Point(321, 52);
            this.txtY1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtY1.Name = "txtY1";
            this.txtY1.Size = new System.Drawing.Size(112, 26);
            this.txtY1.TabIndex = 61;
            this.txtY1.Text = "0";
            this.txtY1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(218, 29);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 20);
            this.label2.TabIndex = 57;
            this.label2.Text = "X Direction";
            // 
            // txtX1
            // 
            this.txtX1.Location = new System.Drawing.Point(198, 52);
            this.txtX1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtX1.Name = "txtX1";
            this.txtX1.Size = new System.Drawing.Size(112, 26);
            this.txtX1.TabIndex = 60;
            this.txtX1.Text = "0";
            this.txtX1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(21, 50);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 31);
            this.label1.TabIndex = 59;
            this.label1.Text = "Lower-Left (m):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnInterp);
            this.panel6.Controls.Add(this.btnClose);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 573);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(903, 62);
            this.panel6.TabIndex = 44;
            // 
            // frmGenerateDEM
            // 
            this.AcceptButton = this.btnInterp;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(903, 635);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGenerateDEM";
            this.Text = "Generate DEM";
            this.groupBox6.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpUniform.ResumeLayout(false);
            this.grpUniform.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnInterp;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ListBox lstPoint;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDelPoint;
        private System.Windows.Forms.Button btnAddPoint;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.GroupBox grpUniform;
        private System.Windows.Forms.Button btnCalUCellCnt;
        private System.Windows.Forms.Button btnCalUCellSize;
        private System.Windows.Forms.Button btnCalUPtUR;
        private System.Windows.Forms.TextBox txtNY;
        private System.Windows.Forms.TextBox txtNX;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtDY;
        private System.Windows.Forms.TextBox txtDX;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtY2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtX2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtY1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtX1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbxIntegrate;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbSurfer;
        private System.Windows.Forms.RadioButton rdbArcGIS;
        private System.Windows.Forms.RadioButton rdbTB2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbKriging;
        private System.Windows.Forms.RadioButton rdbDelaunay;
        private System.Windows.Forms.RadioButton rdbIDW;
    }
}
