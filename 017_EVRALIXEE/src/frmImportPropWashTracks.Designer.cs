namespace EVRALIX.EE
{
    partial class frmImportPropWashTracks
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.nudIMO = new System.Windows.Forms.NumericUpDown();
            this.nudType = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.nudMMSI = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.nudName = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grpCoordSys = new System.Windows.Forms.GroupBox();
            this.rdbGeo = new System.Windows.Forms.RadioButton();
            this.rdbUTM = new System.Windows.Forms.RadioButton();
            this.nudDraft = new System.Windows.Forms.NumericUpDown();
            this.nudLength = new System.Windows.Forms.NumericUpDown();
            this.nudWidth = new System.Windows.Forms.NumericUpDown();
            this.nudHullDepth = new System.Windows.Forms.NumericUpDown();
            this.lblLength = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblHullDepth = new System.Windows.Forms.Label();
            this.nudHeading = new System.Windows.Forms.NumericUpDown();
            this.nudCourse = new System.Windows.Forms.NumericUpDown();
            this.nudSpeed = new System.Windows.Forms.NumericUpDown();
            this.nudStatus = new System.Windows.Forms.NumericUpDown();
            this.nudY = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudX = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.nudTime = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtDraftCnv = new System.Windows.Forms.TextBox();
            this.txtSpeedCnv = new System.Windows.Forms.TextBox();
            this.txtTimeShift = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDateFmt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBaseDate = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.nudHeaders = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblImportStatus = new System.Windows.Forms.Label();
            this.pbImport = new System.Windows.Forms.ProgressBar();
            this.chkClearTrack = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvPreview = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIMO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMMSI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudName)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.grpCoordSys.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDraft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHullDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCourse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaders)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).BeginInit();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.txtFileName);
            this.panel1.Controls.Add(this.btnBrowse);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.txtBaseDate);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.nudHeaders);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(788, 469);
            this.panel1.TabIndex = 0;
            //
            // groupBox3
            //
            this.groupBox3.Controls.Add(this.nudIMO);
            this.groupBox3.Controls.Add(this.nudType);
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.nudMMSI);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.nudName);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Location = new System.Drawing.Point(13, 73);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(769, 76);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Ship Information";
            //
            // nudIMO
            //
            this.nudIMO.Location = new System.Drawing.Point(482, 43);
            this.nudIMO.Margin = new System.Windows.Forms.Padding(2);
            this.nudIMO.Name = "nudIMO";
            this.nudIMO.Size = new System.Drawing.Size(61, 23);
            this.nudIMO.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudIMO, "1-based column holding the IMO number (0 = not used)");
            //
            // nudType
            //
            this.nudType.Location = new System.Drawing.Point(189, 43);
            this.nudType.Margin = new System.Windows.Forms.Padding(2);
            this.nudType.Name = "nudType";
            this.nudType.Size = new System.Drawing.Size(61, 23);
            this.nudType.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudType, "1-based column holding the numeric AIS vessel type code, converted to a category such as Cargo or Tanker (0 = not used)");
            //
            // label20
            //
            this.label20.Location = new System.Drawing.Point(271, 43);
            this.label20.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(206, 23);
            this.label20.TabIndex = 0;
            this.label20.Text = "Column # for IMO:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label18
            //
            this.label18.Location = new System.Drawing.Point(27, 43);
            this.label18.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(155, 23);
            this.label18.TabIndex = 0;
            this.label18.Text = "Column # for Type:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudMMSI
            //
            this.nudMMSI.Location = new System.Drawing.Point(482, 17);
            this.nudMMSI.Margin = new System.Windows.Forms.Padding(2);
            this.nudMMSI.Name = "nudMMSI";
            this.nudMMSI.Size = new System.Drawing.Size(61, 23);
            this.nudMMSI.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudMMSI, "1-based column holding the MMSI that identifies each ship. Required");
            //
            // label19
            //
            this.label19.Location = new System.Drawing.Point(287, 17);
            this.label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(190, 23);
            this.label19.TabIndex = 0;
            this.label19.Text = "Column # for MMSI:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudName
            //
            this.nudName.Location = new System.Drawing.Point(189, 17);
            this.nudName.Margin = new System.Windows.Forms.Padding(2);
            this.nudName.Name = "nudName";
            this.nudName.Size = new System.Drawing.Size(61, 23);
            this.nudName.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudName, "1-based column holding the ship name (0 = not used)");
            //
            // label17
            //
            this.label17.Location = new System.Drawing.Point(30, 17);
            this.label17.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(152, 23);
            this.label17.TabIndex = 0;
            this.label17.Text = "Column # for Name:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtFileName
            //
            this.txtFileName.Location = new System.Drawing.Point(90, 20);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(2);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(608, 23);
            this.txtFileName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtFileName, "AIS track file selected with Browse");
            //
            // btnBrowse
            //
            this.btnBrowse.Location = new System.Drawing.Point(702, 19);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(65, 25);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse";
            this.toolTip1.SetToolTip(this.btnBrowse, "Select a CSV/TXT AIS track file (comma, semicolon or tab delimited) and preview it. Column numbers are guessed from the header row");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(14, 20);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "File Name:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.grpCoordSys);
            this.groupBox1.Controls.Add(this.nudDraft);
            this.groupBox1.Controls.Add(this.nudLength);
            this.groupBox1.Controls.Add(this.nudWidth);
            this.groupBox1.Controls.Add(this.nudHullDepth);
            this.groupBox1.Controls.Add(this.nudHeading);
            this.groupBox1.Controls.Add(this.nudCourse);
            this.groupBox1.Controls.Add(this.nudSpeed);
            this.groupBox1.Controls.Add(this.nudStatus);
            this.groupBox1.Controls.Add(this.nudY);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.lblLength);
            this.groupBox1.Controls.Add(this.lblWidth);
            this.groupBox1.Controls.Add(this.lblHullDepth);
            this.groupBox1.Controls.Add(this.nudX);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.nudTime);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtDraftCnv);
            this.groupBox1.Controls.Add(this.txtSpeedCnv);
            this.groupBox1.Controls.Add(this.txtTimeShift);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtDateFmt);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(10, 153);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(772, 310);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Field Settings for Importing Track Data";
            //
            // grpCoordSys
            //
            this.grpCoordSys.Controls.Add(this.rdbGeo);
            this.grpCoordSys.Controls.Add(this.rdbUTM);
            this.grpCoordSys.Location = new System.Drawing.Point(255, 42);
            this.grpCoordSys.Margin = new System.Windows.Forms.Padding(2);
            this.grpCoordSys.Name = "grpCoordSys";
            this.grpCoordSys.Padding = new System.Windows.Forms.Padding(2);
            this.grpCoordSys.Size = new System.Drawing.Size(502, 54);
            this.grpCoordSys.TabIndex = 5;
            this.grpCoordSys.TabStop = false;
            this.grpCoordSys.Text = "Input Horizontal Coordinate System ";
            //
            // rdbGeo
            //
            this.rdbGeo.AutoSize = true;
            this.rdbGeo.Location = new System.Drawing.Point(10, 22);
            this.rdbGeo.Margin = new System.Windows.Forms.Padding(2);
            this.rdbGeo.Name = "rdbGeo";
            this.rdbGeo.Size = new System.Drawing.Size(226, 19);
            this.rdbGeo.TabIndex = 0;
            this.rdbGeo.TabStop = true;
            this.rdbGeo.Text = "Decimal Degrees (Longitude/Latitude)";
            this.toolTip1.SetToolTip(this.rdbGeo, "X/Y columns are longitude/latitude in decimal degrees and are projected to model coordinates");
            this.rdbGeo.UseVisualStyleBackColor = true;
            this.rdbGeo.CheckedChanged += new System.EventHandler(this.rdbGeo_CheckedChanged);
            //
            // rdbUTM
            //
            this.rdbUTM.AutoSize = true;
            this.rdbUTM.Location = new System.Drawing.Point(270, 22);
            this.rdbUTM.Margin = new System.Windows.Forms.Padding(2);
            this.rdbUTM.Name = "rdbUTM";
            this.rdbUTM.Size = new System.Drawing.Size(195, 19);
            this.rdbUTM.TabIndex = 0;
            this.rdbUTM.TabStop = true;
            this.rdbUTM.Text = "Meters (No Conversion Needed)";
            this.toolTip1.SetToolTip(this.rdbUTM, "X/Y columns are already in the model coordinate system (meters) and are used as-is");
            this.rdbUTM.UseVisualStyleBackColor = true;
            this.rdbUTM.CheckedChanged += new System.EventHandler(this.rdbUTM_CheckedChanged);
            //
            // nudLength
            //
            this.nudLength.Location = new System.Drawing.Point(189, 203);
            this.nudLength.Margin = new System.Windows.Forms.Padding(2);
            this.nudLength.Name = "nudLength";
            this.nudLength.Size = new System.Drawing.Size(61, 23);
            this.nudLength.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudLength, "1-based column holding the ship length. Zero or negative values leave the length unknown (0 = not used)");
            //
            // lblLength
            //
            this.lblLength.Location = new System.Drawing.Point(5, 203);
            this.lblLength.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLength.Name = "lblLength";
            this.lblLength.Size = new System.Drawing.Size(177, 23);
            this.lblLength.TabIndex = 0;
            this.lblLength.Text = "Column # for Length:";
            this.lblLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudWidth
            //
            this.nudWidth.Location = new System.Drawing.Point(189, 228);
            this.nudWidth.Margin = new System.Windows.Forms.Padding(2);
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Size = new System.Drawing.Size(61, 23);
            this.nudWidth.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudWidth, "1-based column holding the ship width/beam. Zero or negative values leave the width unknown (0 = not used)");
            //
            // lblWidth
            //
            this.lblWidth.Location = new System.Drawing.Point(5, 228);
            this.lblWidth.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(177, 23);
            this.lblWidth.TabIndex = 0;
            this.lblWidth.Text = "Column # for Width:";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudHullDepth
            //
            this.nudHullDepth.Location = new System.Drawing.Point(189, 254);
            this.nudHullDepth.Margin = new System.Windows.Forms.Padding(2);
            this.nudHullDepth.Name = "nudHullDepth";
            this.nudHullDepth.Size = new System.Drawing.Size(61, 23);
            this.nudHullDepth.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudHullDepth, "1-based column holding the moulded hull depth. Zero or negative values leave the hull depth unknown (0 = not used)");
            //
            // lblHullDepth
            //
            this.lblHullDepth.Location = new System.Drawing.Point(5, 254);
            this.lblHullDepth.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblHullDepth.Name = "lblHullDepth";
            this.lblHullDepth.Size = new System.Drawing.Size(177, 23);
            this.lblHullDepth.TabIndex = 0;
            this.lblHullDepth.Text = "Column # for Hull Depth:";
            this.lblHullDepth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudDraft
            //
            this.nudDraft.Location = new System.Drawing.Point(189, 280);
            this.nudDraft.Margin = new System.Windows.Forms.Padding(2);
            this.nudDraft.Name = "nudDraft";
            this.nudDraft.Size = new System.Drawing.Size(61, 23);
            this.nudDraft.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudDraft, "1-based column holding the draft (0 = not used)");
            //
            // nudHeading
            //
            this.nudHeading.Location = new System.Drawing.Point(189, 178);
            this.nudHeading.Margin = new System.Windows.Forms.Padding(2);
            this.nudHeading.Name = "nudHeading";
            this.nudHeading.Size = new System.Drawing.Size(61, 23);
            this.nudHeading.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudHeading, "1-based column holding the heading in degrees (0 = not used)");
            //
            // nudCourse
            //
            this.nudCourse.Location = new System.Drawing.Point(189, 151);
            this.nudCourse.Margin = new System.Windows.Forms.Padding(2);
            this.nudCourse.Name = "nudCourse";
            this.nudCourse.Size = new System.Drawing.Size(61, 23);
            this.nudCourse.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudCourse, "1-based column holding the course over ground in degrees (0 = not used)");
            //
            // nudSpeed
            //
            this.nudSpeed.Location = new System.Drawing.Point(189, 125);
            this.nudSpeed.Margin = new System.Windows.Forms.Padding(2);
            this.nudSpeed.Name = "nudSpeed";
            this.nudSpeed.Size = new System.Drawing.Size(61, 23);
            this.nudSpeed.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudSpeed, "1-based column holding the speed over ground (0 = not used)");
            //
            // nudStatus
            //
            this.nudStatus.Location = new System.Drawing.Point(189, 98);
            this.nudStatus.Margin = new System.Windows.Forms.Padding(2);
            this.nudStatus.Name = "nudStatus";
            this.nudStatus.Size = new System.Drawing.Size(61, 23);
            this.nudStatus.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudStatus, "1-based column holding the integer AIS navigational status (0 = not used)");
            //
            // nudY
            //
            this.nudY.Location = new System.Drawing.Point(189, 73);
            this.nudY.Margin = new System.Windows.Forms.Padding(2);
            this.nudY.Name = "nudY";
            this.nudY.Size = new System.Drawing.Size(61, 23);
            this.nudY.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudY, "1-based column holding the Y coordinate or latitude. Required");
            //
            // label10
            //
            this.label10.Location = new System.Drawing.Point(5, 280);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(177, 23);
            this.label10.TabIndex = 0;
            this.label10.Text = "Column # for Draft:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudX
            //
            this.nudX.Location = new System.Drawing.Point(189, 46);
            this.nudX.Margin = new System.Windows.Forms.Padding(2);
            this.nudX.Name = "nudX";
            this.nudX.Size = new System.Drawing.Size(61, 23);
            this.nudX.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudX, "1-based column holding the X coordinate or longitude. Required");
            //
            // label9
            //
            this.label9.Location = new System.Drawing.Point(8, 178);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(174, 24);
            this.label9.TabIndex = 0;
            this.label9.Text = "Column # for Heading:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudTime
            //
            this.nudTime.Location = new System.Drawing.Point(189, 20);
            this.nudTime.Margin = new System.Windows.Forms.Padding(2);
            this.nudTime.Name = "nudTime";
            this.nudTime.Size = new System.Drawing.Size(61, 23);
            this.nudTime.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudTime, "1-based column holding the date/time of each track point. Required");
            //
            // label8
            //
            this.label8.Location = new System.Drawing.Point(5, 151);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(177, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "Column # for Course:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label13
            //
            this.label13.Location = new System.Drawing.Point(264, 278);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(425, 23);
            this.label13.TabIndex = 0;
            this.label13.Text = "Multiplier to Convert Draft Column to Meters:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label12
            //
            this.label12.Location = new System.Drawing.Point(260, 123);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(428, 23);
            this.label12.TabIndex = 0;
            this.label12.Text = "Multiplier to Convert Speed Column to Meters per Second:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label4
            //
            this.label4.Location = new System.Drawing.Point(554, 17);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(134, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "Time Shift (hours):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label7
            //
            this.label7.Location = new System.Drawing.Point(8, 125);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(174, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "Column # for Speed:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label21
            //
            this.label21.Location = new System.Drawing.Point(5, 98);
            this.label21.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(177, 23);
            this.label21.TabIndex = 0;
            this.label21.Text = "Column # for Status:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(238, 18);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Date Time Format:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label6
            //
            this.label6.Location = new System.Drawing.Point(13, 73);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(169, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "Column # for Y Coordinate:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtDraftCnv
            //
            this.txtDraftCnv.Location = new System.Drawing.Point(696, 278);
            this.txtDraftCnv.Margin = new System.Windows.Forms.Padding(2);
            this.txtDraftCnv.Name = "txtDraftCnv";
            this.txtDraftCnv.Size = new System.Drawing.Size(62, 23);
            this.txtDraftCnv.TabIndex = 1;
            this.txtDraftCnv.Text = "1";
            this.toolTip1.SetToolTip(this.txtDraftCnv, "Factor applied to the Draft column to get meters, e.g. 0.3048 for feet. Set automatically when the header mentions _FT or FEET");
            //
            // txtSpeedCnv
            //
            this.txtSpeedCnv.Location = new System.Drawing.Point(698, 123);
            this.txtSpeedCnv.Margin = new System.Windows.Forms.Padding(2);
            this.txtSpeedCnv.Name = "txtSpeedCnv";
            this.txtSpeedCnv.Size = new System.Drawing.Size(62, 23);
            this.txtSpeedCnv.TabIndex = 1;
            this.txtSpeedCnv.Text = "1";
            this.toolTip1.SetToolTip(this.txtSpeedCnv, "Factor applied to the Speed column to get m/s, e.g. 0.514444 for knots. Set automatically when the header mentions KNOT or X10");
            //
            // txtTimeShift
            //
            this.txtTimeShift.Location = new System.Drawing.Point(696, 17);
            this.txtTimeShift.Margin = new System.Windows.Forms.Padding(2);
            this.txtTimeShift.Name = "txtTimeShift";
            this.txtTimeShift.Size = new System.Drawing.Size(62, 23);
            this.txtTimeShift.TabIndex = 1;
            this.txtTimeShift.Text = "0";
            this.toolTip1.SetToolTip(this.txtTimeShift, "Hours added to every time in the file before it is converted to model time, e.g. a UTC-to-local offset");
            //
            // label5
            //
            this.label5.Location = new System.Drawing.Point(8, 46);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(174, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "Column # for X Coordinate:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtDateFmt
            //
            this.txtDateFmt.Location = new System.Drawing.Point(372, 18);
            this.txtDateFmt.Margin = new System.Windows.Forms.Padding(2);
            this.txtDateFmt.Name = "txtDateFmt";
            this.txtDateFmt.Size = new System.Drawing.Size(173, 23);
            this.txtDateFmt.TabIndex = 1;
            this.txtDateFmt.Text = "yyyy-MM-dd HH:mm:ss";
            this.toolTip1.SetToolTip(this.txtDateFmt, "Date/time format of the Time column, e.g. yyyy-MM-dd HH:mm:ss. Times that do not match it are parsed automatically");
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(8, 20);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(174, 23);
            this.label3.TabIndex = 0;
            this.label3.Text = "Column # for Time:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtBaseDate
            //
            this.txtBaseDate.Location = new System.Drawing.Point(90, 46);
            this.txtBaseDate.Margin = new System.Windows.Forms.Padding(2);
            this.txtBaseDate.Name = "txtBaseDate";
            this.txtBaseDate.Size = new System.Drawing.Size(156, 23);
            this.txtBaseDate.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtBaseDate, "Track times are stored as days since this date. Importing also sets the model base date to this value");
            //
            // label15
            //
            this.label15.Location = new System.Drawing.Point(15, 46);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(70, 23);
            this.label15.TabIndex = 0;
            this.label15.Text = "Base Date:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // nudHeaders
            //
            this.nudHeaders.Location = new System.Drawing.Point(495, 47);
            this.nudHeaders.Margin = new System.Windows.Forms.Padding(2);
            this.nudHeaders.Name = "nudHeaders";
            this.nudHeaders.Size = new System.Drawing.Size(61, 23);
            this.nudHeaders.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudHeaders, "Number of lines skipped before the data starts. Also sets how many rows the preview shows (this value plus 10)");
            //
            // label16
            //
            this.label16.Location = new System.Drawing.Point(323, 47);
            this.label16.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(167, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "# of Header Rows to Skip:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // panel2
            //
            this.panel2.Controls.Add(this.lblImportStatus);
            this.panel2.Controls.Add(this.pbImport);
            this.panel2.Controls.Add(this.chkClearTrack);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 664);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(788, 37);
            this.panel2.TabIndex = 0;
            //
            // lblImportStatus
            //
            this.lblImportStatus.AutoEllipsis = true;
            this.lblImportStatus.Location = new System.Drawing.Point(8, 2);
            this.lblImportStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblImportStatus.Name = "lblImportStatus";
            this.lblImportStatus.Size = new System.Drawing.Size(313, 15);
            this.lblImportStatus.TabIndex = 4;
            //
            // pbImport
            //
            this.pbImport.Location = new System.Drawing.Point(8, 19);
            this.pbImport.Margin = new System.Windows.Forms.Padding(2);
            this.pbImport.Name = "pbImport";
            this.pbImport.Size = new System.Drawing.Size(313, 14);
            this.pbImport.TabIndex = 5;
            this.pbImport.Visible = false;
            //
            // chkClearTrack
            //
            this.chkClearTrack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkClearTrack.AutoSize = true;
            this.chkClearTrack.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkClearTrack.Location = new System.Drawing.Point(329, 10);
            this.chkClearTrack.Margin = new System.Windows.Forms.Padding(0);
            this.chkClearTrack.Name = "chkClearTrack";
            this.chkClearTrack.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkClearTrack.Size = new System.Drawing.Size(273, 19);
            this.chkClearTrack.TabIndex = 3;
            this.chkClearTrack.Text = "Clear Existing Ship Track Data Before Importing";
            this.toolTip1.SetToolTip(this.chkClearTrack, "Remove all existing ships and tracks before importing. Otherwise points are appended to the last track of ships with a matching MMSI");
            this.chkClearTrack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkClearTrack.UseVisualStyleBackColor = true;
            //
            // panel4
            //
            this.panel4.Controls.Add(this.btnOK);
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(545, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(243, 37);
            this.panel4.TabIndex = 2;
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(80, 6);
            this.btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Import";
            this.toolTip1.SetToolTip(this.btnOK, "Import the ship tracks from the file using the column settings above");
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(166, 6);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.btnCancel, "Close without importing");
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // panel3
            //
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(4, 396);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.panel3.Size = new System.Drawing.Size(788, 268);
            this.panel3.TabIndex = 0;
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.dgvPreview);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(10, 0);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(768, 268);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "File Preview";
            //
            // dgvPreview
            //
            this.dgvPreview.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgvPreview.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPreview.Location = new System.Drawing.Point(2, 18);
            this.dgvPreview.Margin = new System.Windows.Forms.Padding(2);
            this.dgvPreview.Name = "dgvPreview";
            this.dgvPreview.RowHeadersWidth = 51;
            this.dgvPreview.RowTemplate.Height = 24;
            this.dgvPreview.Size = new System.Drawing.Size(764, 248);
            this.dgvPreview.TabIndex = 0;
            this.toolTip1.SetToolTip(this.dgvPreview, "First rows of the file. Column numbers here match the Column # fields above");
            this.dgvPreview.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvPreview_RowPostPaint);
            //
            // frmImportPropWashTracks
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(796, 782);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmImportPropWashTracks";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import AIS Ship Tracking Data";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudIMO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMMSI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudName)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpCoordSys.ResumeLayout(false);
            this.grpCoordSys.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDraft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHullDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCourse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaders)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPreview)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox grpCoordSys;
        private System.Windows.Forms.RadioButton rdbUTM;
        private System.Windows.Forms.RadioButton rdbGeo;
        private System.Windows.Forms.NumericUpDown nudDraft;
        private System.Windows.Forms.NumericUpDown nudLength;
        private System.Windows.Forms.NumericUpDown nudWidth;
        private System.Windows.Forms.Label lblLength;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.NumericUpDown nudHullDepth;
        private System.Windows.Forms.Label lblHullDepth;
        private System.Windows.Forms.NumericUpDown nudHeading;
        private System.Windows.Forms.NumericUpDown nudCourse;
        private System.Windows.Forms.NumericUpDown nudSpeed;
        private System.Windows.Forms.NumericUpDown nudY;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown nudX;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nudTime;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtSpeedCnv;
        private System.Windows.Forms.TextBox txtTimeShift;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtDateFmt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblImportStatus;
        private System.Windows.Forms.ProgressBar pbImport;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtDraftCnv;
        private System.Windows.Forms.TextBox txtBaseDate;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown nudHeaders;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkClearTrack;
        private System.Windows.Forms.DataGridView dgvPreview;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown nudType;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown nudName;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown nudIMO;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nudMMSI;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown nudStatus;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
