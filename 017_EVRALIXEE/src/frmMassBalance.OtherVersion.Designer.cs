namespace EVRALIX.EE
{
    partial class frmMassBalance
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMassBalance));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxUnitOpts = new System.Windows.Forms.ComboBox();
            this.lblUnitOpts = new System.Windows.Forms.Label();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.nudClass = new System.Windows.Forms.NumericUpDown();
            this.cbxParam = new System.Windows.Forms.ComboBox();
            this.txtTimeEnd = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTimeBegin = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtWQN = new System.Windows.Forms.TextBox();
            this.txtBedN = new System.Windows.Forms.TextBox();
            this.txtVelN = new System.Windows.Forms.TextBox();
            this.txtWCN = new System.Windows.Forms.TextBox();
            this.txtWSN = new System.Windows.Forms.TextBox();
            this.txtWQ2 = new System.Windows.Forms.TextBox();
            this.txtBed2 = new System.Windows.Forms.TextBox();
            this.txtVel2 = new System.Windows.Forms.TextBox();
            this.txtWC2 = new System.Windows.Forms.TextBox();
            this.txtWS2 = new System.Windows.Forms.TextBox();
            this.txtWQ1 = new System.Windows.Forms.TextBox();
            this.txtBed1 = new System.Windows.Forms.TextBox();
            this.txtVel1 = new System.Windows.Forms.TextBox();
            this.txtWC1 = new System.Windows.Forms.TextBox();
            this.txtWS1 = new System.Windows.Forms.TextBox();
            this.chkPlotTS = new System.Windows.Forms.CheckBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudClass)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxUnitOpts);
            this.groupBox1.Controls.Add(this.lblUnitOpts);
            this.groupBox1.Controls.Add(this.cbxClass);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.nudClass);
            this.groupBox1.Controls.Add(this.cbxParam);
            this.groupBox1.Controls.Add(this.txtTimeEnd);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtTimeBegin);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 195);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(520, 156);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Water Balance Computation";
            // 
            // cbxUnitOpts
            // 
            this.cbxUnitOpts.FormattingEnabled = true;
            this.cbxUnitOpts.Items.AddRange(new object[] {
            "Metric Tones (MT)",
            "Kilograms (kg)",
            "Grams (g)"});
            this.cbxUnitOpts.Location = new System.Drawing.Point(175, 116);
            this.cbxUnitOpts.Margin = new System.Windows.Forms.Padding(2);
            this.cbxUnitOpts.Name = "cbxUnitOpts";
            this.cbxUnitOpts.Size = new System.Drawing.Size(128, 23);
            this.cbxUnitOpts.TabIndex = 17;
            this.cbxUnitOpts.SelectedIndexChanged += new System.EventHandler(this.cbxUnitOpts_SelectedIndexChanged);
            // 
            // lblUnitOpts
            // 
            this.lblUnitOpts.Location = new System.Drawing.Point(30, 116);
            this.lblUnitOpts.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblUnitOpts.Name = "lblUnitOpts";
            this.lblUnitOpts.Size = new System.Drawing.Size(140, 23);
            this.lblUnitOpts.TabIndex = 16;
            this.lblUnitOpts.Text = "Unit Options:";
            this.lblUnitOpts.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxClass
            // 
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(292, 83);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(2);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(220, 23);
            this.cbxClass.TabIndex = 13;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(229, 83);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(59, 23);
            this.label13.TabIndex = 12;
            this.label13.Text = "label13";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudClass
            // 
            this.nudClass.Location = new System.Drawing.Point(175, 84);
            this.nudClass.Margin = new System.Windows.Forms.Padding(2);
            this.nudClass.Name = "nudClass";
            this.nudClass.Size = new System.Drawing.Size(49, 23);
            this.nudClass.TabIndex = 11;
            this.nudClass.ValueChanged += new System.EventHandler(this.nudClass_ValueChanged);
            // 
            // cbxParam
            // 
            this.cbxParam.FormattingEnabled = true;
            this.cbxParam.Items.AddRange(new object[] {
            "Water",
            "Salinity",
            "Temperature",
            "Dye",
            "Total Sediments",
            "Cohesive Sediments",
            "Non-cohesive Sediments",
            "Chemical Fate and Transport",
            "Water Quality"});
            this.cbxParam.Location = new System.Drawing.Point(175, 53);
            this.cbxParam.Margin = new System.Windows.Forms.Padding(2);
            this.cbxParam.Name = "cbxParam";
            this.cbxParam.Size = new System.Drawing.Size(338, 23);
            this.cbxParam.TabIndex = 10;
            this.cbxParam.SelectedIndexChanged += new System.EventHandler(this.cbxParam_SelectedIndexChanged);
            // 
            // txtTimeEnd
            // 
            this.txtTimeEnd.Location = new System.Drawing.Point(425, 24);
            this.txtTimeEnd.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTimeEnd.Name = "txtTimeEnd";
            this.txtTimeEnd.Size = new System.Drawing.Size(88, 23);
            this.txtTimeEnd.TabIndex = 7;
            this.txtTimeEnd.Text = "0";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(81, 84);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 23);
            this.label4.TabIndex = 4;
            this.label4.Text = "Class:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(48, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Constituent:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(271, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(147, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "End Time (days):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTimeBegin
            // 
            this.txtTimeBegin.Location = new System.Drawing.Point(175, 24);
            this.txtTimeBegin.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTimeBegin.Name = "txtTimeBegin";
            this.txtTimeBegin.Size = new System.Drawing.Size(88, 23);
            this.txtTimeBegin.TabIndex = 3;
            this.txtTimeBegin.Text = "0";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(161, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "Begin Time (days):";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(339, 360);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 26);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "Compute";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(444, 360);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 26);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.txtWQN);
            this.groupBox2.Controls.Add(this.txtBedN);
            this.groupBox2.Controls.Add(this.txtVelN);
            this.groupBox2.Controls.Add(this.txtWCN);
            this.groupBox2.Controls.Add(this.txtWSN);
            this.groupBox2.Controls.Add(this.txtWQ2);
            this.groupBox2.Controls.Add(this.txtBed2);
            this.groupBox2.Controls.Add(this.txtVel2);
            this.groupBox2.Controls.Add(this.txtWC2);
            this.groupBox2.Controls.Add(this.txtWS2);
            this.groupBox2.Controls.Add(this.txtWQ1);
            this.groupBox2.Controls.Add(this.txtBed1);
            this.groupBox2.Controls.Add(this.txtVel1);
            this.groupBox2.Controls.Add(this.txtWC1);
            this.groupBox2.Controls.Add(this.txtWS1);
            this.groupBox2.Location = new System.Drawing.Point(12, 11);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(520, 178);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Model Results";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(409, 16);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 15);
            this.label8.TabIndex = 0;
            this.label8.Text = "# Times";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(313, 16);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 15);
            this.label7.TabIndex = 0;
            this.label7.Text = "To";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(204, 16);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 15);
            this.label6.TabIndex = 0;
            this.label6.Text = "From";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(8, 148);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(165, 23);
            this.label12.TabIndex = 0;
            this.label12.Text = "Water Quality:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 122);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(165, 23);
            this.label11.TabIndex = 0;
            this.label11.Text = "Sediment Bed:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(8, 92);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(165, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Velocities:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 64);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(165, 23);
            this.label9.TabIndex = 0;
            this.label9.Text = "Water Column:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 36);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(165, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Water Surface:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtWQN
            // 
            this.txtWQN.Location = new System.Drawing.Point(387, 148);
            this.txtWQN.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWQN.Name = "txtWQN";
            this.txtWQN.ReadOnly = true;
            this.txtWQN.Size = new System.Drawing.Size(88, 23);
            this.txtWQN.TabIndex = 3;
            this.txtWQN.Text = "0";
            // 
            // txtBedN
            // 
            this.txtBedN.Location = new System.Drawing.Point(387, 122);
            this.txtBedN.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtBedN.Name = "txtBedN";
            this.txtBedN.ReadOnly = true;
            this.txtBedN.Size = new System.Drawing.Size(88, 23);
            this.txtBedN.TabIndex = 3;
            this.txtBedN.Text = "0";
            // 
            // txtVelN
            // 
            this.txtVelN.Location = new System.Drawing.Point(387, 92);
            this.txtVelN.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtVelN.Name = "txtVelN";
            this.txtVelN.ReadOnly = true;
            this.txtVelN.Size = new System.Drawing.Size(88, 23);
            this.txtVelN.TabIndex = 3;
            this.txtVelN.Text = "0";
            // 
            // txtWCN
            // 
            this.txtWCN.Location = new System.Drawing.Point(387, 62);
            this.txtWCN.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWCN.Name = "txtWCN";
            this.txtWCN.ReadOnly = true;
            this.txtWCN.Size = new System.Drawing.Size(88, 23);
            this.txtWCN.TabIndex = 3;
            this.txtWCN.Text = "0";
            // 
            // txtWSN
            // 
            this.txtWSN.Location = new System.Drawing.Point(387, 36);
            this.txtWSN.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWSN.Name = "txtWSN";
            this.txtWSN.ReadOnly = true;
            this.txtWSN.Size = new System.Drawing.Size(88, 23);
            this.txtWSN.TabIndex = 3;
            this.txtWSN.Text = "0";
            // 
            // txtWQ2
            // 
            this.txtWQ2.Location = new System.Drawing.Point(282, 148);
            this.txtWQ2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWQ2.Name = "txtWQ2";
            this.txtWQ2.ReadOnly = true;
            this.txtWQ2.Size = new System.Drawing.Size(88, 23);
            this.txtWQ2.TabIndex = 3;
            this.txtWQ2.Text = "0";
            // 
            // txtBed2
            // 
            this.txtBed2.Location = new System.Drawing.Point(282, 122);
            this.txtBed2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtBed2.Name = "txtBed2";
            this.txtBed2.ReadOnly = true;
            this.txtBed2.Size = new System.Drawing.Size(88, 23);
            this.txtBed2.TabIndex = 3;
            this.txtBed2.Text = "0";
            // 
            // txtVel2
            // 
            this.txtVel2.Location = new System.Drawing.Point(282, 92);
            this.txtVel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtVel2.Name = "txtVel2";
            this.txtVel2.ReadOnly = true;
            this.txtVel2.Size = new System.Drawing.Size(88, 23);
            this.txtVel2.TabIndex = 3;
            this.txtVel2.Text = "0";
            // 
            // txtWC2
            // 
            this.txtWC2.Location = new System.Drawing.Point(282, 64);
            this.txtWC2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWC2.Name = "txtWC2";
            this.txtWC2.ReadOnly = true;
            this.txtWC2.Size = new System.Drawing.Size(88, 23);
            this.txtWC2.TabIndex = 3;
            this.txtWC2.Text = "0";
            // 
            // txtWS2
            // 
            this.txtWS2.Location = new System.Drawing.Point(282, 36);
            this.txtWS2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWS2.Name = "txtWS2";
            this.txtWS2.ReadOnly = true;
            this.txtWS2.Size = new System.Drawing.Size(88, 23);
            this.txtWS2.TabIndex = 3;
            this.txtWS2.Text = "0";
            // 
            // txtWQ1
            // 
            this.txtWQ1.Location = new System.Drawing.Point(175, 148);
            this.txtWQ1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWQ1.Name = "txtWQ1";
            this.txtWQ1.ReadOnly = true;
            this.txtWQ1.Size = new System.Drawing.Size(88, 23);
            this.txtWQ1.TabIndex = 3;
            this.txtWQ1.Text = "0";
            // 
            // txtBed1
            // 
            this.txtBed1.Location = new System.Drawing.Point(175, 122);
            this.txtBed1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtBed1.Name = "txtBed1";
            this.txtBed1.ReadOnly = true;
            this.txtBed1.Size = new System.Drawing.Size(88, 23);
            this.txtBed1.TabIndex = 3;
            this.txtBed1.Text = "0";
            // 
            // txtVel1
            // 
            this.txtVel1.Location = new System.Drawing.Point(175, 92);
            this.txtVel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtVel1.Name = "txtVel1";
            this.txtVel1.ReadOnly = true;
            this.txtVel1.Size = new System.Drawing.Size(88, 23);
            this.txtVel1.TabIndex = 3;
            this.txtVel1.Text = "0";
            // 
            // txtWC1
            // 
            this.txtWC1.Location = new System.Drawing.Point(175, 64);
            this.txtWC1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWC1.Name = "txtWC1";
            this.txtWC1.ReadOnly = true;
            this.txtWC1.Size = new System.Drawing.Size(88, 23);
            this.txtWC1.TabIndex = 3;
            this.txtWC1.Text = "0";
            // 
            // txtWS1
            // 
            this.txtWS1.Location = new System.Drawing.Point(175, 36);
            this.txtWS1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtWS1.Name = "txtWS1";
            this.txtWS1.ReadOnly = true;
            this.txtWS1.Size = new System.Drawing.Size(88, 23);
            this.txtWS1.TabIndex = 3;
            this.txtWS1.Text = "0";
            // 
            // chkPlotTS
            // 
            this.chkPlotTS.AutoSize = true;
            this.chkPlotTS.Checked = true;
            this.chkPlotTS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPlotTS.Location = new System.Drawing.Point(12, 364);
            this.chkPlotTS.Margin = new System.Windows.Forms.Padding(2);
            this.chkPlotTS.Name = "chkPlotTS";
            this.chkPlotTS.Size = new System.Drawing.Size(142, 19);
            this.chkPlotTS.TabIndex = 13;
            this.chkPlotTS.Text = "Show Time Series Plot";
            this.chkPlotTS.UseVisualStyleBackColor = true;
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 5);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(2, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(544, 30);
            this.statusStrip.TabIndex = 58;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(42, 25);
            this.toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(272, 25);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 24);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusStrip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 393);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(544, 35);
            this.panel1.TabIndex = 59;
            // 
            // frmMassBalance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 428);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.chkPlotTS);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMassBalance";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mass Balance";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMassBalance_FormClosing);
            this.Load += new System.EventHandler(this.frmMassBalance_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudClass)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTimeEnd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTimeBegin;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtWQN;
        private System.Windows.Forms.TextBox txtBedN;
        private System.Windows.Forms.TextBox txtVelN;
        private System.Windows.Forms.TextBox txtWCN;
        private System.Windows.Forms.TextBox txtWSN;
        private System.Windows.Forms.TextBox txtWQ2;
        private System.Windows.Forms.TextBox txtBed2;
        private System.Windows.Forms.TextBox txtVel2;
        private System.Windows.Forms.TextBox txtWC2;
        private System.Windows.Forms.TextBox txtWS2;
        private System.Windows.Forms.TextBox txtWQ1;
        private System.Windows.Forms.TextBox txtBed1;
        private System.Windows.Forms.TextBox txtVel1;
        private System.Windows.Forms.TextBox txtWC1;
        private System.Windows.Forms.TextBox txtWS1;
        private System.Windows.Forms.ComboBox cbxParam;
        private System.Windows.Forms.NumericUpDown nudClass;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox chkPlotTS;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ComboBox cbxUnitOpts;
        private System.Windows.Forms.Label lblUnitOpts;
        private System.Windows.Forms.Panel panel1;
    }
}
