namespace EVRALIX.EE
{
    partial class frmModules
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
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkZooplankton = new System.Windows.Forms.CheckBox();
            this.cbxSediment = new System.Windows.Forms.ComboBox();
            this.chkSediment = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rbnIsEFDCGVC = new System.Windows.Forms.RadioButton();
            this.rbnIsEFDCPlus = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnEFDC_Options = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbxOptions3 = new System.Windows.Forms.ComboBox();
            this.cbxOptions2 = new System.Windows.Forms.ComboBox();
            this.cbxOptions1 = new System.Windows.Forms.ComboBox();
            this.chkLPT = new System.Windows.Forms.CheckBox();
            this.chkPropWash = new System.Windows.Forms.CheckBox();
            this.chkMHK = new System.Windows.Forms.CheckBox();
            this.chkShellfishFarm = new System.Windows.Forms.CheckBox();
            this.chkWaves = new System.Windows.Forms.CheckBox();
            this.chkWaterQuality = new System.Windows.Forms.CheckBox();
            this.chkToxics = new System.Windows.Forms.CheckBox();
            this.chkDye = new System.Windows.Forms.CheckBox();
            this.chkTemperature = new System.Windows.Forms.CheckBox();
            this.chkSalinity = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(373, 374);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(493, 374);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkZooplankton);
            this.groupBox1.Controls.Add(this.cbxSediment);
            this.groupBox1.Controls.Add(this.chkSediment);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.chkLPT);
            this.groupBox1.Controls.Add(this.chkPropWash);
            this.groupBox1.Controls.Add(this.chkMHK);
            this.groupBox1.Controls.Add(this.chkShellfishFarm);
            this.groupBox1.Controls.Add(this.chkWaves);
            this.groupBox1.Controls.Add(this.chkWaterQuality);
            this.groupBox1.Controls.Add(this.chkToxics);
            this.groupBox1.Controls.Add(this.chkDye);
            this.groupBox1.Controls.Add(this.chkTemperature);
            this.groupBox1.Controls.Add(this.chkSalinity);
            this.groupBox1.Location = new System.Drawing.Point(14, 14);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(596, 353);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Active Modules";
            // 
            // chkZooplankton
            // 
            this.chkZooplankton.AutoSize = true;
            this.chkZooplankton.Enabled = false;
            this.chkZooplankton.Location = new System.Drawing.Point(14, 313);
            this.chkZooplankton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkZooplankton.Name = "chkZooplankton";
            this.chkZooplankton.Size = new System.Drawing.Size(94, 19);
            this.chkZooplankton.TabIndex = 23;
            this.chkZooplankton.Text = "Zooplankton";
            this.chkZooplankton.UseVisualStyleBackColor = true;
            // 
            // cbxSediment
            // 
            this.cbxSediment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSediment.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.cbxSediment.FormattingEnabled = true;
            this.cbxSediment.Items.AddRange(new object[] {
            "EFDC",
            "SEDZLJ"});
            this.cbxSediment.Location = new System.Drawing.Point(190, 101);
            this.cbxSediment.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxSediment.Name = "cbxSediment";
            this.cbxSediment.Size = new System.Drawing.Size(88, 23);
            this.cbxSediment.TabIndex = 22;
            this.cbxSediment.SelectedIndexChanged += new System.EventHandler(this.cbxSediment_SelectedIndexChanged);
            // 
            // chkSediment
            // 
            this.chkSediment.AutoSize = true;
            this.chkSediment.Enabled = false;
            this.chkSediment.Location = new System.Drawing.Point(14, 102);
            this.chkSediment.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSediment.Name = "chkSediment";
            this.chkSediment.Size = new System.Drawing.Size(128, 19);
            this.chkSediment.TabIndex = 21;
            this.chkSediment.Text = "Sediment Transport";
            this.chkSediment.UseVisualStyleBackColor = true;
            this.chkSediment.CheckedChanged += new System.EventHandler(this.chkSediment_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.rbnIsEFDCGVC);
            this.groupBox4.Controls.Add(this.rbnIsEFDCPlus);
            this.groupBox4.Location = new System.Drawing.Point(286, 22);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(298, 134);
            this.groupBox4.TabIndex = 12;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Model Selection";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(13, 73);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(278, 53);
            this.label1.TabIndex = 14;
            this.label1.Text = "Please carefully review model layering options and boundary conditions when changing this option";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbnIsEFDCGVC
            // 
            this.rbnIsEFDCGVC.AutoSize = true;
            this.rbnIsEFDCGVC.Location = new System.Drawing.Point(13, 48);
            this.rbnIsEFDCGVC.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnIsEFDCGVC.Name = "rbnIsEFDCGVC";
            this.rbnIsEFDCGVC.Size = new System.Drawing.Size(130, 19);
            this.rbnIsEFDCGVC.TabIndex = 13;
            this.rbnIsEFDCGVC.TabStop = true;
            this.rbnIsEFDCGVC.Text = "Use EPA GVC Model";
            this.rbnIsEFDCGVC.UseVisualStyleBackColor = true;
            this.rbnIsEFDCGVC.CheckedChanged += new System.EventHandler(this.rbnIsEFDCGVC_CheckedChanged);
            this.rbnIsEFDCGVC.Click += new System.EventHandler(this.rbnIsEFDCGVC_Click);
            // 
            // rbnIsEFDCPlus
            // 
            this.rbnIsEFDCPlus.AutoSize = true;
            this.rbnIsEFDCPlus.Location = new System.Drawing.Point(13, 22);
            this.rbnIsEFDCPlus.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbnIsEFDCPlus.Name = "rbnIsEFDCPlus";
            this.rbnIsEFDCPlus.Size = new System.Drawing.Size(120, 19);
            this.rbnIsEFDCPlus.TabIndex = 12;
            this.rbnIsEFDCPlus.TabStop = true;
            this.rbnIsEFDCPlus.Text = "Use EFDC+ Model";
            this.rbnIsEFDCPlus.UseVisualStyleBackColor = true;
            this.rbnIsEFDCPlus.Click += new System.EventHandler(this.rbnIsEFDCPlus_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnEFDC_Options);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Location = new System.Drawing.Point(286, 163);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(298, 178);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Sub-Model Computational Options";
            // 
            // btnEFDC_Options
            // 
            this.btnEFDC_Options.Location = new System.Drawing.Point(196, 144);
            this.btnEFDC_Options.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnEFDC_Options.Name = "btnEFDC_Options";
            this.btnEFDC_Options.Size = new System.Drawing.Size(88, 27);
            this.btnEFDC_Options.TabIndex = 17;
            this.btnEFDC_Options.Text = "Details";
            this.btnEFDC_Options.UseVisualStyleBackColor = true;
            this.btnEFDC_Options.Click += new System.EventHandler(this.btnEFDC_Options_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbxOptions3);
            this.groupBox3.Controls.Add(this.cbxOptions2);
            this.groupBox3.Controls.Add(this.cbxOptions1);
            this.groupBox3.Location = new System.Drawing.Point(7, 22);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(284, 115);
            this.groupBox3.TabIndex = 16;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Global Transport Options";
            // 
            // cbxOptions3
            // 
            this.cbxOptions3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOptions3.FormattingEnabled = true;
            this.cbxOptions3.Items.AddRange(new object[] {
            "No Flux Limitor",
            "Flux Limitation"});
            this.cbxOptions3.Location = new System.Drawing.Point(7, 84);
            this.cbxOptions3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOptions3.Name = "cbxOptions3";
            this.cbxOptions3.Size = new System.Drawing.Size(269, 23);
            this.cbxOptions3.TabIndex = 16;
            // 
            // cbxOptions2
            // 
            this.cbxOptions2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOptions2.FormattingEnabled = true;
            this.cbxOptions2.Items.AddRange(new object[] {
            "No Anti-Diffusion",
            "Anti-Diffusion Correction",
            "Experimental Diffusion Correction"});
            this.cbxOptions2.Location = new System.Drawing.Point(7, 53);
            this.cbxOptions2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOptions2.Name = "cbxOptions2";
            this.cbxOptions2.Size = new System.Drawing.Size(269, 23);
            this.cbxOptions2.TabIndex = 15;
            this.cbxOptions2.SelectedIndexChanged += new System.EventHandler(this.cbxOptions2_SelectedIndexChanged);
            // 
            // cbxOptions1
            // 
            this.cbxOptions1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOptions1.FormattingEnabled = true;
            this.cbxOptions1.Items.AddRange(new object[] {
            "Upwind Difference",
            "Ultimate-Quickest"});
            this.cbxOptions1.Location = new System.Drawing.Point(7, 22);
            this.cbxOptions1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOptions1.Name = "cbxOptions1";
            this.cbxOptions1.Size = new System.Drawing.Size(269, 23);
            this.cbxOptions1.TabIndex = 14;
            this.cbxOptions1.SelectedIndexChanged += new System.EventHandler(this.cbxOptions1_SelectedIndexChanged);
            // 
            // chkLPT
            // 
            this.chkLPT.AutoSize = true;
            this.chkLPT.Location = new System.Drawing.Point(14, 209);
            this.chkLPT.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkLPT.Name = "chkLPT";
            this.chkLPT.Size = new System.Drawing.Size(174, 19);
            this.chkLPT.TabIndex = 11;
            this.chkLPT.Text = "Lagrangian Particle Tracking";
            this.chkLPT.UseVisualStyleBackColor = true;
            this.chkLPT.CheckedChanged += new System.EventHandler(this.chkLPT_CheckedChanged);
            // 
            // chkPropWash
            // 
            this.chkPropWash.AutoSize = true;
            this.chkPropWash.Location = new System.Drawing.Point(14, 237);
            this.chkPropWash.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkPropWash.Name = "chkPropWash";
            this.chkPropWash.Size = new System.Drawing.Size(105, 19);
            this.chkPropWash.TabIndex = 9;
            this.chkPropWash.Text = "Propeller Wash";
            this.chkPropWash.UseVisualStyleBackColor = true;
            this.chkPropWash.CheckedChanged += new System.EventHandler(this.chkShellfish_CheckedChanged);
            // 
            // chkMHK
            // 
            this.chkMHK.AutoSize = true;
            this.chkMHK.Location = new System.Drawing.Point(14, 263);
            this.chkMHK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMHK.Name = "chkMHK";
            this.chkMHK.Size = new System.Drawing.Size(177, 19);
            this.chkMHK.TabIndex = 9;
            this.chkMHK.Text = "Marine Hydrokinetic Devices";
            this.chkMHK.UseVisualStyleBackColor = true;
            this.chkMHK.CheckedChanged += new System.EventHandler(this.chkShellfish_CheckedChanged);
            // 
            // chkShellfishFarm
            // 
            this.chkShellfishFarm.AutoSize = true;
            this.chkShellfishFarm.Enabled = false;
            this.chkShellfishFarm.Location = new System.Drawing.Point(14, 290);
            this.chkShellfishFarm.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkShellfishFarm.Name = "chkShellfishFarm";
            this.chkShellfishFarm.Size = new System.Drawing.Size(100, 19);
            this.chkShellfishFarm.TabIndex = 9;
            this.chkShellfishFarm.Text = "Shellfish Farm";
            this.chkShellfishFarm.UseVisualStyleBackColor = true;
            this.chkShellfishFarm.CheckedChanged += new System.EventHandler(this.chkShellfish_CheckedChanged);
            // 
            // chkWaves
            // 
            this.chkWaves.AutoSize = true;
            this.chkWaves.Location = new System.Drawing.Point(14, 183);
            this.chkWaves.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWaves.Name = "chkWaves";
            this.chkWaves.Size = new System.Drawing.Size(60, 19);
            this.chkWaves.TabIndex = 10;
            this.chkWaves.Text = "Waves";
            this.chkWaves.UseVisualStyleBackColor = true;
            this.chkWaves.CheckedChanged += new System.EventHandler(this.chkWaves_CheckedChanged);
            // 
            // chkWaterQuality
            // 
            this.chkWaterQuality.AutoSize = true;
            this.chkWaterQuality.Enabled = false;
            this.chkWaterQuality.Location = new System.Drawing.Point(14, 157);
            this.chkWaterQuality.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWaterQuality.Name = "chkWaterQuality";
            this.chkWaterQuality.Size = new System.Drawing.Size(98, 19);
            this.chkWaterQuality.TabIndex = 7;
            this.chkWaterQuality.Text = "Water Quality";
            this.chkWaterQuality.UseVisualStyleBackColor = true;
            this.chkWaterQuality.CheckedChanged += new System.EventHandler(this.chkWaterQuality_CheckedChanged);
            // 
            // chkToxics
            // 
            this.chkToxics.AutoSize = true;
            this.chkToxics.Enabled = false;
            this.chkToxics.Location = new System.Drawing.Point(14, 129);
            this.chkToxics.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkToxics.Name = "chkToxics";
            this.chkToxics.Size = new System.Drawing.Size(176, 19);
            this.chkToxics.TabIndex = 6;
            this.chkToxics.Text = "Chemical Fate and Transport";
            this.chkToxics.UseVisualStyleBackColor = true;
            this.chkToxics.CheckedChanged += new System.EventHandler(this.chkToxics_CheckedChanged);
            // 
            // chkDye
            // 
            this.chkDye.AutoSize = true;
            this.chkDye.Location = new System.Drawing.Point(14, 75);
            this.chkDye.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkDye.Name = "chkDye";
            this.chkDye.Size = new System.Drawing.Size(46, 19);
            this.chkDye.TabIndex = 2;
            this.chkDye.Text = "Dye";
            this.chkDye.UseVisualStyleBackColor = true;
            this.chkDye.CheckedChanged += new System.EventHandler(this.chkDye_CheckedChanged);
            // 
            // chkTemperature
            // 
            this.chkTemperature.AutoSize = true;
            this.chkTemperature.Location = new System.Drawing.Point(14, 48);
            this.chkTemperature.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkTemperature.Name = "chkTemperature";
            this.chkTemperature.Size = new System.Drawing.Size(92, 19);
            this.chkTemperature.TabIndex = 1;
            this.chkTemperature.Text = "Temperature";
            this.chkTemperature.UseVisualStyleBackColor = true;
            this.chkTemperature.CheckedChanged += new System.EventHandler(this.chkTemperature_CheckedChanged);
            // 
            // chkSalinity
            // 
            this.chkSalinity.AutoSize = true;
            this.chkSalinity.Location = new System.Drawing.Point(14, 22);
            this.chkSalinity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkSalinity.Name = "chkSalinity";
            this.chkSalinity.Size = new System.Drawing.Size(64, 19);
            this.chkSalinity.TabIndex = 0;
            this.chkSalinity.Text = "Salinity";
            this.chkSalinity.UseVisualStyleBackColor = true;
            this.chkSalinity.CheckedChanged += new System.EventHandler(this.chkSalinity_CheckedChanged);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, -1);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new System.Drawing.Size(621, 24);
            this.statusStrip1.TabIndex = 20;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(448, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.AutoSize = false;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(158, 18);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusStrip1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 420);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(621, 23);
            this.panel1.TabIndex = 21;
            // 
            // frmModules
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(621, 443);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmModules";
            this.Tag = "240418923";
            this.Text = "EFDC+ Modules";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmModules_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frmModules_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmModules_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkLPT;
        private System.Windows.Forms.CheckBox chkWaves;
        private System.Windows.Forms.CheckBox chkWaterQuality;
        private System.Windows.Forms.CheckBox chkToxics;
        private System.Windows.Forms.CheckBox chkShellfishFarm;
        private System.Windows.Forms.CheckBox chkDye;
        private System.Windows.Forms.CheckBox chkTemperature;
        private System.Windows.Forms.CheckBox chkSalinity;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnEFDC_Options;
        private System.Windows.Forms.ComboBox cbxOptions3;
        private System.Windows.Forms.ComboBox cbxOptions2;
        private System.Windows.Forms.ComboBox cbxOptions1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton rbnIsEFDCGVC;
        private System.Windows.Forms.RadioButton rbnIsEFDCPlus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.CheckBox chkMHK;
        private System.Windows.Forms.CheckBox chkPropWash;
        private System.Windows.Forms.ComboBox cbxSediment;
        private System.Windows.Forms.CheckBox chkSediment;
        private System.Windows.Forms.CheckBox chkZooplankton;
        private System.Windows.Forms.Panel panel1;
    }
}
