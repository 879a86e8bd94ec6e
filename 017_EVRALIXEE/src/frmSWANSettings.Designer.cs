namespace EVRALIX.EE
{
    partial class frmSWANSettings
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
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkNonlinear = new System.Windows.Forms.CheckBox();
            this.chkWhiteCapping = new System.Windows.Forms.CheckBox();
            this.chkAGrow = new System.Windows.Forms.CheckBox();
            this.chkBotFriction = new System.Windows.Forms.CheckBox();
            this.chkQuad = new System.Windows.Forms.CheckBox();
            this.cbxBotFriction = new System.Windows.Forms.ComboBox();
            this.cbxWCAPType = new System.Windows.Forms.ComboBox();
            this.cbxGenType = new System.Windows.Forms.ComboBox();
            this.cbxGenMode = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtCoef2 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtagrow = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtBotDiam = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtBotCoef = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtCoef1 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdbNonStation = new System.Windows.Forms.RadioButton();
            this.rdbStation = new System.Windows.Forms.RadioButton();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.rdb2D = new System.Windows.Forms.RadioButton();
            this.rdb1D = new System.Windows.Forms.RadioButton();
            this.txtHiFreq = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLowFreq = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtnFreq = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtMaxIteraction = new System.Windows.Forms.TextBox();
            this.txtTm01tol = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtRTm01 = new System.Windows.Forms.TextBox();
            this.txtWetP = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtHsTol = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtNorth = new System.Windows.Forms.TextBox();
            this.txtGrav = new System.Windows.Forms.TextBox();
            this.txtMinDepth = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtDensity = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rdbCartesian = new System.Windows.Forms.RadioButton();
            this.rdbNautical = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkNonlinear);
            this.groupBox1.Controls.Add(this.chkWhiteCapping);
            this.groupBox1.Controls.Add(this.chkAGrow);
            this.groupBox1.Controls.Add(this.chkBotFriction);
            this.groupBox1.Controls.Add(this.chkQuad);
            this.groupBox1.Controls.Add(this.cbxBotFriction);
            this.groupBox1.Controls.Add(this.cbxWCAPType);
            this.groupBox1.Controls.Add(this.cbxGenType);
            this.groupBox1.Controls.Add(this.cbxGenMode);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.txtCoef2);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.txtagrow);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.txtBotDiam);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.txtBotCoef);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.txtCoef1);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Location = new System.Drawing.Point(14, 14);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(708, 269);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Options";
            // 
            // chkNonlinear
            // 
            this.chkNonlinear.AutoSize = true;
            this.chkNonlinear.Location = new System.Drawing.Point(281, 21);
            this.chkNonlinear.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkNonlinear.Name = "chkNonlinear";
            this.chkNonlinear.Size = new System.Drawing.Size(166, 19);
            this.chkNonlinear.TabIndex = 11;
            this.chkNonlinear.Tag = "9";
            this.chkNonlinear.Text = "Nonlinear Triad Interaction";
            this.chkNonlinear.UseVisualStyleBackColor = true;
            // 
            // chkWhiteCapping
            // 
            this.chkWhiteCapping.AutoSize = true;
            this.chkWhiteCapping.Location = new System.Drawing.Point(281, 104);
            this.chkWhiteCapping.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkWhiteCapping.Name = "chkWhiteCapping";
            this.chkWhiteCapping.Size = new System.Drawing.Size(100, 19);
            this.chkWhiteCapping.TabIndex = 11;
            this.chkWhiteCapping.Tag = "9";
            this.chkWhiteCapping.Text = "Whitecapping";
            this.chkWhiteCapping.UseVisualStyleBackColor = true;
            this.chkWhiteCapping.CheckedChanged += new System.EventHandler(this.txtWhiteCapping_CheckedChanged);
            // 
            // chkAGrow
            // 
            this.chkAGrow.AutoSize = true;
            this.chkAGrow.Checked = true;
            this.chkAGrow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAGrow.Location = new System.Drawing.Point(281, 48);
            this.chkAGrow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAGrow.Name = "chkAGrow";
            this.chkAGrow.Size = new System.Drawing.Size(96, 19);
            this.chkAGrow.TabIndex = 11;
            this.chkAGrow.Tag = "9";
            this.chkAGrow.Text = "Wind Growth";
            this.chkAGrow.UseVisualStyleBackColor = true;
            this.chkAGrow.CheckedChanged += new System.EventHandler(this.chkAGrow_CheckedChanged);
            // 
            // chkBotFriction
            // 
            this.chkBotFriction.AutoSize = true;
            this.chkBotFriction.Location = new System.Drawing.Point(281, 132);
            this.chkBotFriction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkBotFriction.Name = "chkBotFriction";
            this.chkBotFriction.Size = new System.Drawing.Size(109, 19);
            this.chkBotFriction.TabIndex = 11;
            this.chkBotFriction.Tag = "9";
            this.chkBotFriction.Text = "Bottom Friction";
            this.chkBotFriction.UseVisualStyleBackColor = true;
            this.chkBotFriction.CheckedChanged += new System.EventHandler(this.chkBotFriction_CheckedChanged);
            // 
            // chkQuad
            // 
            this.chkQuad.AutoSize = true;
            this.chkQuad.Checked = true;
            this.chkQuad.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkQuad.Location = new System.Drawing.Point(281, 76);
            this.chkQuad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkQuad.Name = "chkQuad";
            this.chkQuad.Size = new System.Drawing.Size(87, 19);
            this.chkQuad.TabIndex = 11;
            this.chkQuad.Tag = "9";
            this.chkQuad.Text = "Quadruples";
            this.chkQuad.UseVisualStyleBackColor = true;
            // 
            // cbxBotFriction
            // 
            this.cbxBotFriction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxBotFriction.FormattingEnabled = true;
            this.cbxBotFriction.Items.AddRange(new object[] {
            "JONSWAP",
            "Collins",
            "Madsen et al.",
            "Ripples"});
            this.cbxBotFriction.Location = new System.Drawing.Point(417, 130);
            this.cbxBotFriction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxBotFriction.Name = "cbxBotFriction";
            this.cbxBotFriction.Size = new System.Drawing.Size(140, 23);
            this.cbxBotFriction.TabIndex = 8;
            this.cbxBotFriction.SelectedIndexChanged += new System.EventHandler(this.cbxBotFriction_SelectedIndexChanged);
            // 
            // cbxWCAPType
            // 
            this.cbxWCAPType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxWCAPType.FormattingEnabled = true;
            this.cbxWCAPType.Items.AddRange(new object[] {
            "Koman at el.",
            "Van de Westhuysen"});
            this.cbxWCAPType.Location = new System.Drawing.Point(417, 104);
            this.cbxWCAPType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxWCAPType.Name = "cbxWCAPType";
            this.cbxWCAPType.Size = new System.Drawing.Size(140, 23);
            this.cbxWCAPType.TabIndex = 8;
            // 
            // cbxGenType
            // 
            this.cbxGenType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGenType.FormattingEnabled = true;
            this.cbxGenType.Items.AddRange(new object[] {
            "Janssen",
            "Komen",
            "Westhuysen"});
            this.cbxGenType.Location = new System.Drawing.Point(108, 53);
            this.cbxGenType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxGenType.Name = "cbxGenType";
            this.cbxGenType.Size = new System.Drawing.Size(140, 23);
            this.cbxGenType.TabIndex = 8;
            this.cbxGenType.SelectedIndexChanged += new System.EventHandler(this.cbxGenType_SelectedIndexChanged);
            // 
            // cbxGenMode
            // 
            this.cbxGenMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGenMode.Enabled = false;
            this.cbxGenMode.FormattingEnabled = true;
            this.cbxGenMode.Items.AddRange(new object[] {
            "1st-Generation",
            "2nd-Generation",
            "3rd-Generation"});
            this.cbxGenMode.Location = new System.Drawing.Point(108, 22);
            this.cbxGenMode.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxGenMode.Name = "cbxGenMode";
            this.cbxGenMode.Size = new System.Drawing.Size(140, 23);
            this.cbxGenMode.TabIndex = 8;
            this.toolTip1.SetToolTip(this.cbxGenMode, "Generation mode for physics");
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(33, 50);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 23);
            this.label10.TabIndex = 6;
            this.label10.Text = "Type:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCoef2
            // 
            this.txtCoef2.Location = new System.Drawing.Point(108, 114);
            this.txtCoef2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCoef2.Name = "txtCoef2";
            this.txtCoef2.Size = new System.Drawing.Size(62, 23);
            this.txtCoef2.TabIndex = 7;
            this.txtCoef2.Text = "0";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(10, 113);
            this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(94, 23);
            this.label15.TabIndex = 6;
            this.label15.Text = "Coefficient2:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtagrow
            // 
            this.txtagrow.Location = new System.Drawing.Point(495, 48);
            this.txtagrow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtagrow.Name = "txtagrow";
            this.txtagrow.Size = new System.Drawing.Size(62, 23);
            this.txtagrow.TabIndex = 7;
            this.txtagrow.Text = "0";
            this.toolTip1.SetToolTip(this.txtagrow, "he proportionality coefficient");
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(417, 45);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(76, 23);
            this.label18.TabIndex = 6;
            this.label18.Text = "Coefficient:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBotDiam
            // 
            this.txtBotDiam.Location = new System.Drawing.Point(495, 173);
            this.txtBotDiam.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBotDiam.Name = "txtBotDiam";
            this.txtBotDiam.Size = new System.Drawing.Size(62, 23);
            this.txtBotDiam.TabIndex = 7;
            this.txtBotDiam.Text = "0";
            this.toolTip1.SetToolTip(this.txtBotDiam, "The sediment diameter (in m).");
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(405, 173);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(88, 23);
            this.label19.TabIndex = 6;
            this.label19.Text = "Diameter (m):";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtBotCoef
            // 
            this.txtBotCoef.Location = new System.Drawing.Point(639, 130);
            this.txtBotCoef.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtBotCoef.Name = "txtBotCoef";
            this.txtBotCoef.Size = new System.Drawing.Size(62, 23);
            this.txtBotCoef.TabIndex = 7;
            this.txtBotCoef.Text = "0";
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(564, 130);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(73, 23);
            this.label17.TabIndex = 6;
            this.label17.Text = "Coefficient:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCoef1
            // 
            this.txtCoef1.Location = new System.Drawing.Point(108, 84);
            this.txtCoef1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCoef1.Name = "txtCoef1";
            this.txtCoef1.Size = new System.Drawing.Size(62, 23);
            this.txtCoef1.TabIndex = 7;
            this.txtCoef1.Text = "0";
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(7, 83);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(98, 23);
            this.label11.TabIndex = 6;
            this.label11.Text = "Coefficient1:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 21);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(98, 23);
            this.label4.TabIndex = 6;
            this.label4.Text = "Generation:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdbNonStation);
            this.groupBox3.Controls.Add(this.rdbStation);
            this.groupBox3.Controls.Add(this.groupBox6);
            this.groupBox3.Location = new System.Drawing.Point(10, 152);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(260, 110);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Mode Request";
            // 
            // rdbNonStation
            // 
            this.rdbNonStation.AutoSize = true;
            this.rdbNonStation.Location = new System.Drawing.Point(110, 25);
            this.rdbNonStation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbNonStation.Name = "rdbNonStation";
            this.rdbNonStation.Size = new System.Drawing.Size(101, 19);
            this.rdbNonStation.TabIndex = 1;
            this.rdbNonStation.Text = "NonStationary";
            this.rdbNonStation.UseVisualStyleBackColor = true;
            // 
            // rdbStation
            // 
            this.rdbStation.AutoSize = true;
            this.rdbStation.Checked = true;
            this.rdbStation.Location = new System.Drawing.Point(10, 25);
            this.rdbStation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbStation.Name = "rdbStation";
            this.rdbStation.Size = new System.Drawing.Size(78, 19);
            this.rdbStation.TabIndex = 1;
            this.rdbStation.TabStop = true;
            this.rdbStation.Text = "Stationary";
            this.rdbStation.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.rdb2D);
            this.groupBox6.Controls.Add(this.rdb1D);
            this.groupBox6.Location = new System.Drawing.Point(14, 45);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(225, 54);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Dimension";
            // 
            // rdb2D
            // 
            this.rdb2D.AutoSize = true;
            this.rdb2D.Location = new System.Drawing.Point(104, 24);
            this.rdb2D.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdb2D.Name = "rdb2D";
            this.rdb2D.Size = new System.Drawing.Size(81, 19);
            this.rdb2D.TabIndex = 1;
            this.rdb2D.Text = "2D- model";
            this.rdb2D.UseVisualStyleBackColor = true;
            // 
            // rdb1D
            // 
            this.rdb1D.AutoSize = true;
            this.rdb1D.Checked = true;
            this.rdb1D.Location = new System.Drawing.Point(10, 22);
            this.rdb1D.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdb1D.Name = "rdb1D";
            this.rdb1D.Size = new System.Drawing.Size(81, 19);
            this.rdb1D.TabIndex = 1;
            this.rdb1D.TabStop = true;
            this.rdb1D.Text = "1D- model";
            this.rdb1D.UseVisualStyleBackColor = true;
            // 
            // txtHiFreq
            // 
            this.txtHiFreq.Location = new System.Drawing.Point(208, 74);
            this.txtHiFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHiFreq.Name = "txtHiFreq";
            this.txtHiFreq.Size = new System.Drawing.Size(62, 23);
            this.txtHiFreq.TabIndex = 7;
            this.txtHiFreq.Text = "0";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 72);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(191, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "Highest Frequencies (Hz):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLowFreq
            // 
            this.txtLowFreq.Location = new System.Drawing.Point(208, 45);
            this.txtLowFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLowFreq.Name = "txtLowFreq";
            this.txtLowFreq.Size = new System.Drawing.Size(62, 23);
            this.txtLowFreq.TabIndex = 7;
            this.txtLowFreq.Text = "0";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(14, 44);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(189, 23);
            this.label1.TabIndex = 6;
            this.label1.Text = "Lowest Frequencies (Hz):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtnFreq
            // 
            this.txtnFreq.Location = new System.Drawing.Point(208, 16);
            this.txtnFreq.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtnFreq.Name = "txtnFreq";
            this.txtnFreq.Size = new System.Drawing.Size(62, 23);
            this.txtnFreq.TabIndex = 7;
            this.txtnFreq.Text = "0";
            this.toolTip1.SetToolTip(this.txtnFreq, "Number of Frequencies");
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(71, 15);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(132, 23);
            this.label2.TabIndex = 6;
            this.label2.Text = "# Frequencies:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtMaxIteraction);
            this.groupBox2.Controls.Add(this.txtTm01tol);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.txtRTm01);
            this.groupBox2.Controls.Add(this.txtWetP);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.txtHsTol);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Location = new System.Drawing.Point(14, 430);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(708, 113);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Accuracy criteria ( to terminate the iteractive computations)";
            // 
            // txtMaxIteraction
            // 
            this.txtMaxIteraction.Location = new System.Drawing.Point(483, 54);
            this.txtMaxIteraction.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMaxIteraction.Name = "txtMaxIteraction";
            this.txtMaxIteraction.Size = new System.Drawing.Size(62, 23);
            this.txtMaxIteraction.TabIndex = 7;
            this.txtMaxIteraction.Text = "0";
            this.toolTip1.SetToolTip(this.txtMaxIteraction, "Maximum number of Iterations");
            // 
            // txtTm01tol
            // 
            this.txtTm01tol.Location = new System.Drawing.Point(208, 83);
            this.txtTm01tol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTm01tol.Name = "txtTm01tol";
            this.txtTm01tol.Size = new System.Drawing.Size(62, 23);
            this.txtTm01tol.TabIndex = 7;
            this.txtTm01tol.Text = "0";
            this.toolTip1.SetToolTip(this.txtTm01tol, "Relative change of w.r.t. mean value");
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(15, 24);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(188, 23);
            this.label5.TabIndex = 6;
            this.label5.Text = "Relative Hs,Tm01 (%):";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(355, 25);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(127, 23);
            this.label9.TabIndex = 6;
            this.label9.Text = "Wet Point (%):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRTm01
            // 
            this.txtRTm01.Location = new System.Drawing.Point(208, 25);
            this.txtRTm01.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtRTm01.Name = "txtRTm01";
            this.txtRTm01.Size = new System.Drawing.Size(62, 23);
            this.txtRTm01.TabIndex = 7;
            this.txtRTm01.Text = "0";
            this.toolTip1.SetToolTip(this.txtRTm01, "Relative change");
            // 
            // txtWetP
            // 
            this.txtWetP.Location = new System.Drawing.Point(483, 25);
            this.txtWetP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWetP.Name = "txtWetP";
            this.txtWetP.Size = new System.Drawing.Size(62, 23);
            this.txtWetP.TabIndex = 7;
            this.txtWetP.Text = "0";
            this.toolTip1.SetToolTip(this.txtWetP, "Percentage of west grid point");
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(40, 54);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(163, 23);
            this.label6.TabIndex = 6;
            this.label6.Text = "Hs Tolerance (%):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(349, 55);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(133, 23);
            this.label8.TabIndex = 6;
            this.label8.Text = "Max. Iterations:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHsTol
            // 
            this.txtHsTol.Location = new System.Drawing.Point(208, 54);
            this.txtHsTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHsTol.Name = "txtHsTol";
            this.txtHsTol.Size = new System.Drawing.Size(62, 23);
            this.txtHsTol.TabIndex = 7;
            this.txtHsTol.Text = "0";
            this.toolTip1.SetToolTip(this.txtHsTol, "Relative change of w.r.t. mean value");
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(23, 82);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(180, 23);
            this.label7.TabIndex = 6;
            this.label7.Text = "Tm01 Tolerance (%):";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(634, 554);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(495, 554);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtNorth
            // 
            this.txtNorth.Location = new System.Drawing.Point(483, 74);
            this.txtNorth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtNorth.Name = "txtNorth";
            this.txtNorth.Size = new System.Drawing.Size(62, 23);
            this.txtNorth.TabIndex = 7;
            this.txtNorth.Text = "0";
            this.toolTip1.SetToolTip(this.txtNorth, "Direction of North with respect to the x−axis (measured counterclockwise)");
            // 
            // txtGrav
            // 
            this.txtGrav.Location = new System.Drawing.Point(208, 104);
            this.txtGrav.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtGrav.Name = "txtGrav";
            this.txtGrav.Size = new System.Drawing.Size(62, 23);
            this.txtGrav.TabIndex = 7;
            this.txtGrav.Text = "0";
            this.toolTip1.SetToolTip(this.txtGrav, "The gravitational acceleration");
            // 
            // txtMinDepth
            // 
            this.txtMinDepth.Location = new System.Drawing.Point(483, 16);
            this.txtMinDepth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtMinDepth.Name = "txtMinDepth";
            this.txtMinDepth.Size = new System.Drawing.Size(62, 23);
            this.txtMinDepth.TabIndex = 7;
            this.txtMinDepth.Text = "0";
            this.toolTip1.SetToolTip(this.txtMinDepth, "Threshold depth (in m)");
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(483, 104);
            this.textBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(62, 23);
            this.textBox1.TabIndex = 7;
            this.textBox1.Text = "0";
            this.toolTip1.SetToolTip(this.textBox1, "Increase in water level that is constant in space and time can be given with");
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textBox1);
            this.groupBox4.Controls.Add(this.txtNorth);
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.txtGrav);
            this.groupBox4.Controls.Add(this.txtMinDepth);
            this.groupBox4.Controls.Add(this.txtHiFreq);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.txtDensity);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.txtLowFreq);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.groupBox5);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.txtnFreq);
            this.groupBox4.Location = new System.Drawing.Point(14, 290);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(708, 134);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Constants";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(71, 102);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(132, 23);
            this.label12.TabIndex = 6;
            this.label12.Text = "Gravity (m/s²):";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(274, 15);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(208, 23);
            this.label13.TabIndex = 6;
            this.label13.Text = "Minimum Depth (m):";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(274, 44);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(208, 23);
            this.label14.TabIndex = 6;
            this.label14.Text = "Water Density (kg/m³):";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDensity
            // 
            this.txtDensity.Location = new System.Drawing.Point(483, 45);
            this.txtDensity.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDensity.Name = "txtDensity";
            this.txtDensity.Size = new System.Drawing.Size(62, 23);
            this.txtDensity.TabIndex = 7;
            this.txtDensity.Text = "0";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(274, 102);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(208, 23);
            this.label20.TabIndex = 6;
            this.label20.Text = "Water Level (m):";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(274, 72);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(208, 23);
            this.label16.TabIndex = 6;
            this.label16.Text = "North w.r.t x-axis (deg):";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rdbCartesian);
            this.groupBox5.Controls.Add(this.rdbNautical);
            this.groupBox5.Location = new System.Drawing.Point(553, 16);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(118, 78);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Convention";
            // 
            // rdbCartesian
            // 
            this.rdbCartesian.AutoSize = true;
            this.rdbCartesian.Location = new System.Drawing.Point(7, 48);
            this.rdbCartesian.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbCartesian.Name = "rdbCartesian";
            this.rdbCartesian.Size = new System.Drawing.Size(74, 19);
            this.rdbCartesian.TabIndex = 1;
            this.rdbCartesian.Text = "Cartesian";
            this.rdbCartesian.UseVisualStyleBackColor = true;
            // 
            // rdbNautical
            // 
            this.rdbNautical.AutoSize = true;
            this.rdbNautical.Checked = true;
            this.rdbNautical.Location = new System.Drawing.Point(7, 22);
            this.rdbNautical.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbNautical.Name = "rdbNautical";
            this.rdbNautical.Size = new System.Drawing.Size(69, 19);
            this.rdbNautical.TabIndex = 1;
            this.rdbNautical.TabStop = true;
            this.rdbNautical.Text = "Nautical";
            this.rdbNautical.UseVisualStyleBackColor = true;
            // 
            // frmSWANSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(737, 593);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.Name = "frmSWANSettings";
            this.Text = "SWAN Settings";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rdb2D;
        private System.Windows.Forms.RadioButton rdbNonStation;
        private System.Windows.Forms.RadioButton rdb1D;
        private System.Windows.Forms.RadioButton rdbStation;
        private System.Windows.Forms.TextBox txtHiFreq;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtLowFreq;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtnFreq;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxGenMode;
        private System.Windows.Forms.CheckBox chkBotFriction;
        private System.Windows.Forms.CheckBox chkQuad;
        private System.Windows.Forms.CheckBox chkNonlinear;
        private System.Windows.Forms.TextBox txtTm01tol;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtRTm01;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtHsTol;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtMaxIteraction;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtWetP;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbxGenType;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtCoef1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtNorth;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtGrav;
        private System.Windows.Forms.TextBox txtMinDepth;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtDensity;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton rdbCartesian;
        private System.Windows.Forms.RadioButton rdbNautical;
        private System.Windows.Forms.CheckBox chkAGrow;
        private System.Windows.Forms.TextBox txtCoef2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox chkWhiteCapping;
        private System.Windows.Forms.ComboBox cbxWCAPType;
        private System.Windows.Forms.TextBox txtagrow;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtBotCoef;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cbxBotFriction;
        private System.Windows.Forms.TextBox txtBotDiam;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox groupBox6;
    }
}
