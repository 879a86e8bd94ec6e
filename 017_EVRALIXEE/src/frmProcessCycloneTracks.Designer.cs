namespace EVRALIX.EE
{
    partial class frmProcessCycloneTracks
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProcessCycloneTracks));
            this.cbxTracks = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkProcessAll = new System.Windows.Forms.CheckBox();
            this.btnProcess = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtHollandB = new System.Windows.Forms.TextBox();
            this.rdbHollandB = new System.Windows.Forms.RadioButton();
            this.cbxHollandB = new System.Windows.Forms.ComboBox();
            this.cbxRmw = new System.Windows.Forms.ComboBox();
            this.cbxPc = new System.Windows.Forms.ComboBox();
            this.cbxVmax = new System.Windows.Forms.ComboBox();
            this.rdbRmw = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rdbPc = new System.Windows.Forms.RadioButton();
            this.rdbVmax = new System.Windows.Forms.RadioButton();
            this.rdbMoving = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbAll = new System.Windows.Forms.RadioButton();
            this.rdbMissing = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxTracks
            // 
            this.cbxTracks.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTracks.FormattingEnabled = true;
            this.cbxTracks.Items.AddRange(new object[] {
            "NOAA Best Track Data",
            "JTWC Best Track Data",
            "RSMC Best Track Data"});
            this.cbxTracks.Location = new System.Drawing.Point(121, 48);
            this.cbxTracks.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxTracks.Name = "cbxTracks";
            this.cbxTracks.Size = new System.Drawing.Size(343, 28);
            this.cbxTracks.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "Track Name:";
            // 
            // chkProcessAll
            // 
            this.chkProcessAll.AutoSize = true;
            this.chkProcessAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkProcessAll.Location = new System.Drawing.Point(121, 14);
            this.chkProcessAll.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkProcessAll.Name = "chkProcessAll";
            this.chkProcessAll.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkProcessAll.Size = new System.Drawing.Size(164, 24);
            this.chkProcessAll.TabIndex = 0;
            this.chkProcessAll.Text = "Process All Tracks";
            this.chkProcessAll.UseVisualStyleBackColor = true;
            this.chkProcessAll.CheckedChanged += new System.EventHandler(this.chkProcessAll_CheckedChanged);
            // 
            // btnProcess
            // 
            this.btnProcess.Location = new System.Drawing.Point(43, 625);
            this.btnProcess.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnProcess.Name = "btnProcess";
            this.btnProcess.Size = new System.Drawing.Size(84, 34);
            this.btnProcess.TabIndex = 14;
            this.btnProcess.Text = "Process";
            this.btnProcess.UseVisualStyleBackColor = true;
            this.btnProcess.Click += new System.EventHandler(this.btnProcess_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(380, 625);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(84, 34);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtHollandB);
            this.groupBox1.Controls.Add(this.rdbHollandB);
            this.groupBox1.Controls.Add(this.cbxHollandB);
            this.groupBox1.Controls.Add(this.cbxRmw);
            this.groupBox1.Controls.Add(this.cbxPc);
            this.groupBox1.Controls.Add(this.cbxVmax);
            this.groupBox1.Controls.Add(this.rdbRmw);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rdbPc);
            this.groupBox1.Controls.Add(this.rdbVmax);
            this.groupBox1.Controls.Add(this.rdbMoving);
            this.groupBox1.Location = new System.Drawing.Point(18, 85);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(447, 440);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Actions";
            // 
            // txtHollandB
            // 
            this.txtHollandB.Location = new System.Drawing.Point(310, 402);
            this.txtHollandB.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtHollandB.Name = "txtHollandB";
            this.txtHollandB.Size = new System.Drawing.Size(112, 26);
            this.txtHollandB.TabIndex = 6;
            this.txtHollandB.Text = "2.5";
            // 
            // rdbHollandB
            // 
            this.rdbHollandB.AutoSize = true;
            this.rdbHollandB.Location = new System.Drawing.Point(20, 331);
            this.rdbHollandB.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbHollandB.Name = "rdbHollandB";
            this.rdbHollandB.Size = new System.Drawing.Size(298, 24);
            this.rdbHollandB.TabIndex = 5;
            this.rdbHollandB.Text = "Fill Holland\'s shape parameter B with:";
            this.rdbHollandB.UseVisualStyleBackColor = true;
            // 
            // cbxHollandB
            // 
            this.cbxHollandB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxHollandB.FormattingEnabled = true;
            this.cbxHollandB.Items.AddRange(new object[] {
            "Constant value",
            "Willoughby & Rahn (2004)",
            "Young (1999)",
            "Holland (1980), emperical",
            "Holland (1980), theoretical"});
            this.cbxHollandB.Location = new System.Drawing.Point(43, 365);
            this.cbxHollandB.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxHollandB.Name = "cbxHollandB";
            this.cbxHollandB.Size = new System.Drawing.Size(380, 28);
            this.cbxHollandB.TabIndex = 1;
            this.cbxHollandB.SelectedIndexChanged += new System.EventHandler(this.cbxHollandB_SelectedIndexChanged);
            // 
            // cbxRmw
            // 
            this.cbxRmw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRmw.FormattingEnabled = true;
            this.cbxRmw.Items.AddRange(new object[] {
            "Takagi et al. (2012)",
            "Knaff and Zehr (2007)",
            "Willoughby et al. (2006)",
            "Kawai et al. (2005)",
            "Willoughby and Rahn (2004)",
            "Banton et al. (2002)",
            "Graham and Nunn (1959)"});
            this.cbxRmw.Location = new System.Drawing.Point(43, 282);
            this.cbxRmw.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxRmw.Name = "cbxRmw";
            this.cbxRmw.Size = new System.Drawing.Size(380, 28);
            this.cbxRmw.TabIndex = 1;
            // 
            // cbxPc
            // 
            this.cbxPc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPc.FormattingEnabled = true;
            this.cbxPc.Items.AddRange(new object[] {
            "Takagi et al. (2012)",
            "Kawai et al. (2005)",
            "Banton et al. (2002",
            "Dvorak (1984)",
            "Holland (1980)",
            "Atkinson and Holiday (1977)",
            "Fujita (1971)",
            "Kraft  (1961)",
            "Graham and Nunn (1959)",
            "Lam (2018)"});
            this.cbxPc.Location = new System.Drawing.Point(43, 116);
            this.cbxPc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxPc.Name = "cbxPc";
            this.cbxPc.Size = new System.Drawing.Size(380, 28);
            this.cbxPc.TabIndex = 1;
            // 
            // cbxVmax
            // 
            this.cbxVmax.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVmax.FormattingEnabled = true;
            this.cbxVmax.Items.AddRange(new object[] {
            "Dvorak (1984)",
            "Holland (1980)",
            "Atkinson and Holiday (1977)",
            "Fujita (1971)",
            "Kraft (1961)",
            "Graham and Nunn (1959)"});
            this.cbxVmax.Location = new System.Drawing.Point(43, 199);
            this.cbxVmax.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbxVmax.Name = "cbxVmax";
            this.cbxVmax.Size = new System.Drawing.Size(380, 28);
            this.cbxVmax.TabIndex = 1;
            // 
            // rdbRmw
            // 
            this.rdbRmw.AutoSize = true;
            this.rdbRmw.Location = new System.Drawing.Point(20, 249);
            this.rdbRmw.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbRmw.Name = "rdbRmw";
            this.rdbRmw.Size = new System.Drawing.Size(238, 24);
            this.rdbRmw.TabIndex = 4;
            this.rdbRmw.Text = "Fill Radius of Max. Wind with:";
            this.rdbRmw.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(213, 406);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 20);
            this.label1.TabIndex = 5;
            this.label1.Text = "Constant B:";
            // 
            // rdbPc
            // 
            this.rdbPc.AutoSize = true;
            this.rdbPc.Location = new System.Drawing.Point(20, 82);
            this.rdbPc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbPc.Name = "rdbPc";
            this.rdbPc.Size = new System.Drawing.Size(211, 24);
            this.rdbPc.TabIndex = 3;
            this.rdbPc.Text = "Fill Central Pressure with:";
            this.rdbPc.UseVisualStyleBackColor = true;
            // 
            // rdbVmax
            // 
            this.rdbVmax.AutoSize = true;
            this.rdbVmax.Location = new System.Drawing.Point(20, 165);
            this.rdbVmax.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbVmax.Name = "rdbVmax";
            this.rdbVmax.Size = new System.Drawing.Size(200, 24);
            this.rdbVmax.TabIndex = 3;
            this.rdbVmax.Text = "Fill Maximum Wind with:";
            this.rdbVmax.UseVisualStyleBackColor = true;
            // 
            // rdbMoving
            // 
            this.rdbMoving.AutoSize = true;
            this.rdbMoving.Checked = true;
            this.rdbMoving.Location = new System.Drawing.Point(20, 38);
            this.rdbMoving.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbMoving.Name = "rdbMoving";
            this.rdbMoving.Size = new System.Drawing.Size(232, 24);
            this.rdbMoving.TabIndex = 2;
            this.rdbMoving.TabStop = true;
            this.rdbMoving.Text = "Compute Translation Speed";
            this.rdbMoving.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbAll);
            this.groupBox2.Controls.Add(this.rdbMissing);
            this.groupBox2.Location = new System.Drawing.Point(18, 536);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(447, 74);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Fill Options";
            // 
            // rdbAll
            // 
            this.rdbAll.AutoSize = true;
            this.rdbAll.Location = new System.Drawing.Point(273, 26);
            this.rdbAll.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbAll.Name = "rdbAll";
            this.rdbAll.Size = new System.Drawing.Size(142, 24);
            this.rdbAll.TabIndex = 13;
            this.rdbAll.Text = "All Track Points";
            this.rdbAll.UseVisualStyleBackColor = true;
            // 
            // rdbMissing
            // 
            this.rdbMissing.AutoSize = true;
            this.rdbMissing.Checked = true;
            this.rdbMissing.Location = new System.Drawing.Point(20, 26);
            this.rdbMissing.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.rdbMissing.Name = "rdbMissing";
            this.rdbMissing.Size = new System.Drawing.Size(209, 24);
            this.rdbMissing.TabIndex = 12;
            this.rdbMissing.TabStop = true;
            this.rdbMissing.Text = "Only Missing Data Points";
            this.rdbMissing.UseVisualStyleBackColor = true;
            // 
            // frmProcessCycloneTracks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(483, 674);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnProcess);
            this.Controls.Add(this.chkProcessAll);
            this.Controls.Add(this.cbxTracks);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.MaximizeBox = false;
            this.Name = "frmProcessCycloneTracks";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Process Cyclone Tracks";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbxTracks;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkProcessAll;
        private System.Windows.Forms.Button btnProcess;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbMoving;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbAll;
        private System.Windows.Forms.RadioButton rdbMissing;
        private System.Windows.Forms.RadioButton rdbHollandB;
        private System.Windows.Forms.RadioButton rdbRmw;
        private System.Windows.Forms.RadioButton rdbVmax;
        private System.Windows.Forms.ComboBox cbxVmax;
        private System.Windows.Forms.ComboBox cbxRmw;
        private System.Windows.Forms.ComboBox cbxHollandB;
        private System.Windows.Forms.TextBox txtHollandB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxPc;
        private System.Windows.Forms.RadioButton rdbPc;
    }
}
