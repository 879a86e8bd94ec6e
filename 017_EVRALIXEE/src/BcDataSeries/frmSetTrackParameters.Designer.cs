namespace EVRALIX.EE.BcDataSeries
{
    partial class frmSetTrackParameters
    {        
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cbxOperator1;
        private System.Windows.Forms.ComboBox cbxCriteria1;
        private System.Windows.Forms.TextBox txtCriteria1;
        private System.Windows.Forms.CheckBox chkOverwrite_CHS;
        private System.Windows.Forms.CheckBox chkShipExtra;
        private System.Windows.Forms.Button btnTrackFill;
        private System.Windows.Forms.ComboBox cbxFill;
        private System.Windows.Forms.RadioButton rdbShipDefault;
        private System.Windows.Forms.RadioButton rdbShipInterp;
        private System.Windows.Forms.RadioButton rdbShipHeading;
        private System.Windows.Forms.TextBox txtDefault;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox chkProcessAll;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbAllTracks;        
        private System.Windows.Forms.RadioButton rdbInsidePolygon;
        private System.Windows.Forms.RadioButton rdbOutsidePolygon;
        private System.Windows.Forms.RadioButton rdbSpecificTrack;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnPolyFile;
        private System.Windows.Forms.Label lblPolygonFile;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.ComboBox cbxShips;
        private System.Windows.Forms.NumericUpDown nudTrack;
        private System.Windows.Forms.TextBox txtShipTracks;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.RadioButton rdbDontUsePolygon;
        private System.Windows.Forms.RadioButton rdbShipSpeed;
        private System.Windows.Forms.RadioButton rdbSpecificShip;
        private System.Windows.Forms.TextBox txtFindShipByName;
        private System.Windows.Forms.Button btnSearchShip;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rdbShipCourse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCriteria2;
        private System.Windows.Forms.ComboBox cbxCriteria2;
        private System.Windows.Forms.ComboBox cbxOperator2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTip1;        
        private System.Windows.Forms.CheckBox chkUseExistingCourse;
        private System.Windows.Forms.TextBox txtCriteria3;
        private System.Windows.Forms.ComboBox cbxCriteria3;
        private System.Windows.Forms.ComboBox cbxOperator3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbxVesselType;
        private System.Windows.Forms.Button btnModifyTracks;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox grbParameters;
        private System.Windows.Forms.GroupBox grbPolygons;
        private System.Windows.Forms.GroupBox grbShips;
        private System.Windows.Forms.GroupBox grbFilters;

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
            this.components = new System.ComponentModel.Container();
            this.txtCriteria3 = new System.Windows.Forms.TextBox();
            this.cbxCriteria3 = new System.Windows.Forms.ComboBox();
            this.cbxOperator3 = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCriteria2 = new System.Windows.Forms.TextBox();
            this.txtCriteria1 = new System.Windows.Forms.TextBox();
            this.cbxCriteria2 = new System.Windows.Forms.ComboBox();
            this.cbxOperator2 = new System.Windows.Forms.ComboBox();
            this.cbxCriteria1 = new System.Windows.Forms.ComboBox();
            this.cbxOperator1 = new System.Windows.Forms.ComboBox();
            this.grbPolygons = new System.Windows.Forms.GroupBox();
            this.rdbDontUsePolygon = new System.Windows.Forms.RadioButton();
            this.btnPolyFile = new System.Windows.Forms.Button();
            this.lblPolygonFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.rdbInsidePolygon = new System.Windows.Forms.RadioButton();
            this.rdbOutsidePolygon = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.grbShips = new System.Windows.Forms.GroupBox();
            this.txtFindShipByName = new System.Windows.Forms.TextBox();
            this.btnSearchShip = new System.Windows.Forms.Button();
            this.cbxVesselType = new System.Windows.Forms.ComboBox();
            this.cbxShips = new System.Windows.Forms.ComboBox();
            this.nudTrack = new System.Windows.Forms.NumericUpDown();
            this.txtShipTracks = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.rdbSpecificShip = new System.Windows.Forms.RadioButton();
            this.rdbSpecificTrack = new System.Windows.Forms.RadioButton();
            this.rdbAllTracks = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.chkProcessAll = new System.Windows.Forms.CheckBox();
            this.btnTrackFill = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnModifyTracks = new System.Windows.Forms.Button();
            this.grbFilters = new System.Windows.Forms.GroupBox();
            this.grbParameters = new System.Windows.Forms.GroupBox();
            this.chkOverwrite_CHS = new System.Windows.Forms.CheckBox();
            this.rdbShipInterp = new System.Windows.Forms.RadioButton();
            this.rdbShipHeading = new System.Windows.Forms.RadioButton();
            this.rdbShipCourse = new System.Windows.Forms.RadioButton();
            this.rdbShipDefault = new System.Windows.Forms.RadioButton();
            this.chkShipExtra = new System.Windows.Forms.CheckBox();
            this.rdbShipSpeed = new System.Windows.Forms.RadioButton();
            this.chkUseExistingCourse = new System.Windows.Forms.CheckBox();
            this.cbxFill = new System.Windows.Forms.ComboBox();
            this.txtDefault = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.grbPolygons.SuspendLayout();
            this.grbShips.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).BeginInit();
            this.grbFilters.SuspendLayout();
            this.grbParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtCriteria3
            // 
            this.txtCriteria3.Enabled = false;
            this.txtCriteria3.Location = new System.Drawing.Point(455, 84);
            this.txtCriteria3.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria3.Name = "txtCriteria3";
            this.txtCriteria3.Size = new System.Drawing.Size(76, 23);
            this.txtCriteria3.TabIndex = 25;
            this.txtCriteria3.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria3, "Threshold, in the units shown in the criterion name");
            // 
            // cbxCriteria3
            // 
            this.cbxCriteria3.Enabled = false;
            this.cbxCriteria3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxCriteria3.FormattingEnabled = true;
            this.cbxCriteria3.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%/min)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria3.Location = new System.Drawing.Point(117, 85);
            this.cbxCriteria3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria3.Name = "cbxCriteria3";
            this.cbxCriteria3.Size = new System.Drawing.Size(235, 21);
            this.cbxCriteria3.TabIndex = 23;
            this.toolTip1.SetToolTip(this.cbxCriteria3, "Track point attribute to test. \"No Criteria\" ignores this row. Difference and rat" +
        "e attributes compare each point with the previous point");
            // 
            // cbxOperator3
            // 
            this.cbxOperator3.Enabled = false;
            this.cbxOperator3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxOperator3.FormattingEnabled = true;
            this.cbxOperator3.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator3.Location = new System.Drawing.Point(358, 85);
            this.cbxOperator3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator3.Name = "cbxOperator3";
            this.cbxOperator3.Size = new System.Drawing.Size(92, 21);
            this.cbxOperator3.TabIndex = 24;
            this.toolTip1.SetToolTip(this.cbxOperator3, "Comparison. \"Missing\" matches values that are NaN or -999");
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(68, 85);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 23);
            this.label5.TabIndex = 32;
            this.label5.Text = "And";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCriteria2
            // 
            this.txtCriteria2.Enabled = false;
            this.txtCriteria2.Location = new System.Drawing.Point(455, 53);
            this.txtCriteria2.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria2.Name = "txtCriteria2";
            this.txtCriteria2.Size = new System.Drawing.Size(76, 23);
            this.txtCriteria2.TabIndex = 22;
            this.txtCriteria2.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria2, "Threshold, in the units shown in the criterion name");
            // 
            // txtCriteria1
            // 
            this.txtCriteria1.Enabled = false;
            this.txtCriteria1.Location = new System.Drawing.Point(455, 23);
            this.txtCriteria1.Margin = new System.Windows.Forms.Padding(2);
            this.txtCriteria1.Name = "txtCriteria1";
            this.txtCriteria1.Size = new System.Drawing.Size(76, 23);
            this.txtCriteria1.TabIndex = 19;
            this.txtCriteria1.Text = "0";
            this.toolTip1.SetToolTip(this.txtCriteria1, "Threshold, in the units shown in the criterion name");
            // 
            // cbxCriteria2
            // 
            this.cbxCriteria2.Enabled = false;
            this.cbxCriteria2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxCriteria2.FormattingEnabled = true;
            this.cbxCriteria2.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%/min)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria2.Location = new System.Drawing.Point(117, 54);
            this.cbxCriteria2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria2.Name = "cbxCriteria2";
            this.cbxCriteria2.Size = new System.Drawing.Size(235, 21);
            this.cbxCriteria2.TabIndex = 20;
            this.toolTip1.SetToolTip(this.cbxCriteria2, "Track point attribute to test. \"No Criteria\" ignores this row. Difference and rat" +
        "e attributes compare each point with the previous point");
            // 
            // cbxOperator2
            // 
            this.cbxOperator2.Enabled = false;
            this.cbxOperator2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxOperator2.FormattingEnabled = true;
            this.cbxOperator2.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator2.Location = new System.Drawing.Point(358, 54);
            this.cbxOperator2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator2.Name = "cbxOperator2";
            this.cbxOperator2.Size = new System.Drawing.Size(92, 21);
            this.cbxOperator2.TabIndex = 21;
            this.toolTip1.SetToolTip(this.cbxOperator2, "Comparison. \"Missing\" matches values that are NaN or -999");
            // 
            // cbxCriteria1
            // 
            this.cbxCriteria1.Enabled = false;
            this.cbxCriteria1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxCriteria1.FormattingEnabled = true;
            this.cbxCriteria1.Items.AddRange(new object[] {
            "No Criteria",
            "Speed (m/s)",
            "Absolute Speed Difference (m/s)",
            "Relative Speed Difference (%/min)",
            "Draft (m)",
            "Heading (deg.)",
            "Heading Difference (deg.)",
            "Course (deg.)",
            "Course Difference (deg.)",
            "Output Frequency (min.)",
            "Applied Power Factor (fraction)",
            "Acceleration (m/s^2)"});
            this.cbxCriteria1.Location = new System.Drawing.Point(117, 24);
            this.cbxCriteria1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxCriteria1.Name = "cbxCriteria1";
            this.cbxCriteria1.Size = new System.Drawing.Size(235, 21);
            this.cbxCriteria1.TabIndex = 20;
            this.toolTip1.SetToolTip(this.cbxCriteria1, "Track point attribute to test. \"No Criteria\" ignores this row. Difference and rat" +
        "e attributes compare each point with the previous point");
            // 
            // cbxOperator1
            // 
            this.cbxOperator1.Enabled = false;
            this.cbxOperator1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxOperator1.FormattingEnabled = true;
            this.cbxOperator1.Items.AddRange(new object[] {
            "=",
            "<",
            ">",
            "≤",
            "≥",
            "Missing"});
            this.cbxOperator1.Location = new System.Drawing.Point(358, 24);
            this.cbxOperator1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOperator1.Name = "cbxOperator1";
            this.cbxOperator1.Size = new System.Drawing.Size(92, 21);
            this.cbxOperator1.TabIndex = 21;
            this.toolTip1.SetToolTip(this.cbxOperator1, "Comparison. \"Missing\" matches values that are NaN or -999");
            // 
            // grbPolygons
            // 
            this.grbPolygons.Controls.Add(this.rdbDontUsePolygon);
            this.grbPolygons.Controls.Add(this.btnPolyFile);
            this.grbPolygons.Controls.Add(this.lblPolygonFile);
            this.grbPolygons.Controls.Add(this.txtFile);
            this.grbPolygons.Controls.Add(this.rdbInsidePolygon);
            this.grbPolygons.Controls.Add(this.rdbOutsidePolygon);
            this.grbPolygons.Location = new System.Drawing.Point(15, 251);
            this.grbPolygons.Margin = new System.Windows.Forms.Padding(2);
            this.grbPolygons.Name = "grbPolygons";
            this.grbPolygons.Padding = new System.Windows.Forms.Padding(2);
            this.grbPolygons.Size = new System.Drawing.Size(578, 92);
            this.grbPolygons.TabIndex = 24;
            this.grbPolygons.TabStop = false;
            this.grbPolygons.Text = "Select by Polygon";
            // 
            // rdbDontUsePolygon
            // 
            this.rdbDontUsePolygon.AutoSize = true;
            this.rdbDontUsePolygon.Checked = true;
            this.rdbDontUsePolygon.Location = new System.Drawing.Point(18, 27);
            this.rdbDontUsePolygon.Margin = new System.Windows.Forms.Padding(2);
            this.rdbDontUsePolygon.Name = "rdbDontUsePolygon";
            this.rdbDontUsePolygon.Size = new System.Drawing.Size(122, 19);
            this.rdbDontUsePolygon.TabIndex = 33;
            this.rdbDontUsePolygon.TabStop = true;
            this.rdbDontUsePolygon.Text = "Don\'t use Polygon";
            this.toolTip1.SetToolTip(this.rdbDontUsePolygon, "Select track points by the criteria above only");
            this.rdbDontUsePolygon.UseVisualStyleBackColor = true;
            this.rdbDontUsePolygon.CheckedChanged += new System.EventHandler(this.rdbDontUsePolygon_CheckedChanged);
            // 
            // btnPolyFile
            // 
            this.btnPolyFile.Location = new System.Drawing.Point(528, 53);
            this.btnPolyFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnPolyFile.Name = "btnPolyFile";
            this.btnPolyFile.Size = new System.Drawing.Size(34, 25);
            this.btnPolyFile.TabIndex = 37;
            this.btnPolyFile.Text = "...";
            this.toolTip1.SetToolTip(this.btnPolyFile, "Browse for the polygon file used by the selection");
            this.btnPolyFile.UseVisualStyleBackColor = true;
            this.btnPolyFile.Click += new System.EventHandler(this.btnPolyFile_Click);
            // 
            // lblPolygonFile
            // 
            this.lblPolygonFile.Location = new System.Drawing.Point(9, 53);
            this.lblPolygonFile.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPolygonFile.Name = "lblPolygonFile";
            this.lblPolygonFile.Size = new System.Drawing.Size(79, 23);
            this.lblPolygonFile.TabIndex = 27;
            this.lblPolygonFile.Text = "Polygon File:";
            this.lblPolygonFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(94, 54);
            this.txtFile.Margin = new System.Windows.Forms.Padding(2);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(429, 23);
            this.txtFile.TabIndex = 36;
            this.toolTip1.SetToolTip(this.txtFile, "Polygon file used to select track points");
            // 
            // rdbInsidePolygon
            // 
            this.rdbInsidePolygon.AutoSize = true;
            this.rdbInsidePolygon.Location = new System.Drawing.Point(191, 27);
            this.rdbInsidePolygon.Margin = new System.Windows.Forms.Padding(2);
            this.rdbInsidePolygon.Name = "rdbInsidePolygon";
            this.rdbInsidePolygon.Size = new System.Drawing.Size(139, 19);
            this.rdbInsidePolygon.TabIndex = 34;
            this.rdbInsidePolygon.Text = "Points Inside Polygon";
            this.toolTip1.SetToolTip(this.rdbInsidePolygon, "Also require the point to lie inside the polygon(s)");
            this.rdbInsidePolygon.UseVisualStyleBackColor = true;
            this.rdbInsidePolygon.CheckedChanged += new System.EventHandler(this.rdbInsidePolygon_CheckedChanged);
            // 
            // rdbOutsidePolygon
            // 
            this.rdbOutsidePolygon.AutoSize = true;
            this.rdbOutsidePolygon.Location = new System.Drawing.Point(390, 27);
            this.rdbOutsidePolygon.Margin = new System.Windows.Forms.Padding(2);
            this.rdbOutsidePolygon.Name = "rdbOutsidePolygon";
            this.rdbOutsidePolygon.Size = new System.Drawing.Size(149, 19);
            this.rdbOutsidePolygon.TabIndex = 35;
            this.rdbOutsidePolygon.Text = "Points Outside Polygon";
            this.toolTip1.SetToolTip(this.rdbOutsidePolygon, "Also require the point to lie outside every polygon");
            this.rdbOutsidePolygon.UseVisualStyleBackColor = true;
            this.rdbOutsidePolygon.CheckedChanged += new System.EventHandler(this.rdbOutsidePolygon_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(64, 54);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 23);
            this.label4.TabIndex = 28;
            this.label4.Text = "And";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbShips
            // 
            this.grbShips.Controls.Add(this.txtFindShipByName);
            this.grbShips.Controls.Add(this.btnSearchShip);
            this.grbShips.Controls.Add(this.cbxVesselType);
            this.grbShips.Controls.Add(this.cbxShips);
            this.grbShips.Controls.Add(this.nudTrack);
            this.grbShips.Controls.Add(this.txtShipTracks);
            this.grbShips.Controls.Add(this.label1);
            this.grbShips.Controls.Add(this.label6);
            this.grbShips.Controls.Add(this.label50);
            this.grbShips.Controls.Add(this.label2);
            this.grbShips.Controls.Add(this.label58);
            this.grbShips.Controls.Add(this.rdbSpecificShip);
            this.grbShips.Controls.Add(this.rdbSpecificTrack);
            this.grbShips.Controls.Add(this.rdbAllTracks);
            this.grbShips.Location = new System.Drawing.Point(15, 118);
            this.grbShips.Margin = new System.Windows.Forms.Padding(2);
            this.grbShips.Name = "grbShips";
            this.grbShips.Padding = new System.Windows.Forms.Padding(2);
            this.grbShips.Size = new System.Drawing.Size(578, 129);
            this.grbShips.TabIndex = 23;
            this.grbShips.TabStop = false;
            this.grbShips.Text = "Select by Ship Tracks";
            // 
            // txtFindShipByName
            // 
            this.txtFindShipByName.Location = new System.Drawing.Point(264, 132);
            this.txtFindShipByName.Margin = new System.Windows.Forms.Padding(2);
            this.txtFindShipByName.Name = "txtFindShipByName";
            this.txtFindShipByName.Size = new System.Drawing.Size(160, 23);
            this.txtFindShipByName.TabIndex = 24;
            this.toolTip1.SetToolTip(this.txtFindShipByName, "Part of a ship name to find. Press Enter to search");
            this.txtFindShipByName.Visible = false;
            this.txtFindShipByName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFindShipByName_KeyDown);
            // 
            // btnSearchShip
            // 
            this.btnSearchShip.Location = new System.Drawing.Point(426, 129);
            this.btnSearchShip.Margin = new System.Windows.Forms.Padding(2);
            this.btnSearchShip.Name = "btnSearchShip";
            this.btnSearchShip.Size = new System.Drawing.Size(28, 25);
            this.btnSearchShip.TabIndex = 23;
            this.toolTip1.SetToolTip(this.btnSearchShip, "Select the last ship whose name contains the search text (not case sensitive)");
            this.btnSearchShip.UseVisualStyleBackColor = true;
            this.btnSearchShip.Visible = false;
            this.btnSearchShip.Click += new System.EventHandler(this.btnSearchShip_Click);
            // 
            // cbxVesselType
            // 
            this.cbxVesselType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVesselType.FormattingEnabled = true;
            this.cbxVesselType.ItemHeight = 15;
            this.cbxVesselType.Location = new System.Drawing.Point(320, 25);
            this.cbxVesselType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxVesselType.Name = "cbxVesselType";
            this.cbxVesselType.Size = new System.Drawing.Size(196, 23);
            this.cbxVesselType.TabIndex = 33;
            this.toolTip1.SetToolTip(this.cbxVesselType, "Process only ships of this vessel type. \"All\" processes every ship");
            // 
            // cbxShips
            // 
            this.cbxShips.FormattingEnabled = true;
            this.cbxShips.Location = new System.Drawing.Point(320, 57);
            this.cbxShips.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxShips.Name = "cbxShips";
            this.cbxShips.Size = new System.Drawing.Size(196, 23);
            this.cbxShips.TabIndex = 30;
            this.toolTip1.SetToolTip(this.cbxShips, "Ship to process");
            this.cbxShips.SelectedIndexChanged += new System.EventHandler(this.cbxShips_SelectedIndexChanged);
            // 
            // nudTrack
            // 
            this.nudTrack.Location = new System.Drawing.Point(248, 90);
            this.nudTrack.Margin = new System.Windows.Forms.Padding(2);
            this.nudTrack.Name = "nudTrack";
            this.nudTrack.Size = new System.Drawing.Size(71, 23);
            this.nudTrack.TabIndex = 31;
            this.toolTip1.SetToolTip(this.nudTrack, "Track number of the selected ship to process");
            // 
            // txtShipTracks
            // 
            this.txtShipTracks.Location = new System.Drawing.Point(440, 90);
            this.txtShipTracks.Margin = new System.Windows.Forms.Padding(2);
            this.txtShipTracks.Name = "txtShipTracks";
            this.txtShipTracks.ReadOnly = true;
            this.txtShipTracks.Size = new System.Drawing.Size(76, 23);
            this.txtShipTracks.TabIndex = 32;
            this.txtShipTracks.Text = "0";
            this.toolTip1.SetToolTip(this.txtShipTracks, "Number of tracks of the selected ship");
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(270, 57);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 23);
            this.label1.TabIndex = 29;
            this.label1.Text = "Ship:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(188, 25);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(126, 23);
            this.label6.TabIndex = 28;
            this.label6.Text = "Vessel Type:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label50
            // 
            this.label50.Location = new System.Drawing.Point(196, 90);
            this.label50.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(49, 23);
            this.label50.TabIndex = 30;
            this.label50.Text = "Track:";
            this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(132, 132);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(126, 23);
            this.label2.TabIndex = 28;
            this.label2.Text = "Search Ship Name:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Visible = false;
            // 
            // label58
            // 
            this.label58.Location = new System.Drawing.Point(373, 90);
            this.label58.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(62, 23);
            this.label58.TabIndex = 28;
            this.label58.Text = "# Tracks:";
            this.label58.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbSpecificShip
            // 
            this.rdbSpecificShip.AutoSize = true;
            this.rdbSpecificShip.Location = new System.Drawing.Point(53, 59);
            this.rdbSpecificShip.Margin = new System.Windows.Forms.Padding(2);
            this.rdbSpecificShip.Name = "rdbSpecificShip";
            this.rdbSpecificShip.Size = new System.Drawing.Size(92, 19);
            this.rdbSpecificShip.TabIndex = 27;
            this.rdbSpecificShip.Text = "Specific Ship";
            this.toolTip1.SetToolTip(this.rdbSpecificShip, "Process every track of the selected ship");
            this.rdbSpecificShip.UseVisualStyleBackColor = true;
            this.rdbSpecificShip.CheckedChanged += new System.EventHandler(this.rdbSpecificShip_CheckedChanged);
            // 
            // rdbSpecificTrack
            // 
            this.rdbSpecificTrack.AutoSize = true;
            this.rdbSpecificTrack.Location = new System.Drawing.Point(53, 94);
            this.rdbSpecificTrack.Margin = new System.Windows.Forms.Padding(2);
            this.rdbSpecificTrack.Name = "rdbSpecificTrack";
            this.rdbSpecificTrack.Size = new System.Drawing.Size(96, 19);
            this.rdbSpecificTrack.TabIndex = 28;
            this.rdbSpecificTrack.Text = "Specific Track";
            this.toolTip1.SetToolTip(this.rdbSpecificTrack, "Process only the selected track of the selected ship");
            this.rdbSpecificTrack.UseVisualStyleBackColor = true;
            this.rdbSpecificTrack.CheckedChanged += new System.EventHandler(this.rdbSpecificTrack_CheckedChanged);
            // 
            // rdbAllTracks
            // 
            this.rdbAllTracks.AutoSize = true;
            this.rdbAllTracks.Checked = true;
            this.rdbAllTracks.Location = new System.Drawing.Point(53, 27);
            this.rdbAllTracks.Margin = new System.Windows.Forms.Padding(2);
            this.rdbAllTracks.Name = "rdbAllTracks";
            this.rdbAllTracks.Size = new System.Drawing.Size(100, 19);
            this.rdbAllTracks.TabIndex = 26;
            this.rdbAllTracks.TabStop = true;
            this.rdbAllTracks.Text = "All Ship Tracks";
            this.toolTip1.SetToolTip(this.rdbAllTracks, "Process every track of every ship of the selected vessel type");
            this.rdbAllTracks.UseVisualStyleBackColor = true;
            this.rdbAllTracks.CheckedChanged += new System.EventHandler(this.rdbAllTracks_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(41, 23);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 23);
            this.label3.TabIndex = 28;
            this.label3.Text = "Select If";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkProcessAll
            // 
            this.chkProcessAll.AutoSize = true;
            this.chkProcessAll.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkProcessAll.Location = new System.Drawing.Point(481, 1402);
            this.chkProcessAll.Margin = new System.Windows.Forms.Padding(2);
            this.chkProcessAll.Name = "chkProcessAll";
            this.chkProcessAll.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkProcessAll.Size = new System.Drawing.Size(118, 19);
            this.chkProcessAll.TabIndex = 23;
            this.chkProcessAll.Text = "Process All Tracks";
            this.chkProcessAll.UseVisualStyleBackColor = true;
            // 
            // btnTrackFill
            // 
            this.btnTrackFill.Location = new System.Drawing.Point(14, 540);
            this.btnTrackFill.Margin = new System.Windows.Forms.Padding(2);
            this.btnTrackFill.Name = "btnTrackFill";
            this.btnTrackFill.Size = new System.Drawing.Size(242, 25);
            this.btnTrackFill.TabIndex = 38;
            this.btnTrackFill.Text = "Set/Fill Track Parameter";
            this.toolTip1.SetToolTip(this.btnTrackFill, "Set or compute the selected parameter for the track points that pass the filters");
            this.btnTrackFill.UseVisualStyleBackColor = true;
            this.btnTrackFill.Click += new System.EventHandler(this.btnTrackFill_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(509, 540);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(110, 25);
            this.btnClose.TabIndex = 40;
            this.btnClose.Text = "Close";
            this.toolTip1.SetToolTip(this.btnClose, "Close this window. Changes already applied to the tracks are kept");
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnModifyTracks
            // 
            this.btnModifyTracks.Location = new System.Drawing.Point(277, 540);
            this.btnModifyTracks.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnModifyTracks.Name = "btnModifyTracks";
            this.btnModifyTracks.Size = new System.Drawing.Size(110, 25);
            this.btnModifyTracks.TabIndex = 23;
            this.btnModifyTracks.Text = "Shift Track Time";
            this.toolTip1.SetToolTip(this.btnModifyTracks, "Shift the time of every track point of all ships by the entered number of hours. " +
        "The filters are not applied");
            this.btnModifyTracks.UseVisualStyleBackColor = true;
            this.btnModifyTracks.Click += new System.EventHandler(this.btnModifyTracks_Click);
            // 
            // grbFilters
            // 
            this.grbFilters.Controls.Add(this.grbShips);
            this.grbFilters.Controls.Add(this.txtCriteria3);
            this.grbFilters.Controls.Add(this.grbPolygons);
            this.grbFilters.Controls.Add(this.cbxCriteria1);
            this.grbFilters.Controls.Add(this.cbxCriteria3);
            this.grbFilters.Controls.Add(this.label3);
            this.grbFilters.Controls.Add(this.label4);
            this.grbFilters.Controls.Add(this.cbxOperator3);
            this.grbFilters.Controls.Add(this.cbxOperator1);
            this.grbFilters.Controls.Add(this.label5);
            this.grbFilters.Controls.Add(this.cbxOperator2);
            this.grbFilters.Controls.Add(this.cbxCriteria2);
            this.grbFilters.Controls.Add(this.txtCriteria2);
            this.grbFilters.Controls.Add(this.txtCriteria1);
            this.grbFilters.Location = new System.Drawing.Point(14, 165);
            this.grbFilters.Margin = new System.Windows.Forms.Padding(2);
            this.grbFilters.Name = "grbFilters";
            this.grbFilters.Padding = new System.Windows.Forms.Padding(2);
            this.grbFilters.Size = new System.Drawing.Size(605, 359);
            this.grbFilters.TabIndex = 33;
            this.grbFilters.TabStop = false;
            this.grbFilters.Text = "Track Point Filters";
            // 
            // grbParameters
            // 
            this.grbParameters.Controls.Add(this.chkOverwrite_CHS);
            this.grbParameters.Controls.Add(this.rdbShipInterp);
            this.grbParameters.Controls.Add(this.rdbShipHeading);
            this.grbParameters.Controls.Add(this.rdbShipCourse);
            this.grbParameters.Controls.Add(this.rdbShipDefault);
            this.grbParameters.Controls.Add(this.chkShipExtra);
            this.grbParameters.Controls.Add(this.rdbShipSpeed);
            this.grbParameters.Controls.Add(this.chkUseExistingCourse);
            this.grbParameters.Controls.Add(this.cbxFill);
            this.grbParameters.Controls.Add(this.txtDefault);
            this.grbParameters.Controls.Add(this.label49);
            this.grbParameters.Location = new System.Drawing.Point(14, 13);
            this.grbParameters.Margin = new System.Windows.Forms.Padding(2);
            this.grbParameters.Name = "grbParameters";
            this.grbParameters.Padding = new System.Windows.Forms.Padding(2);
            this.grbParameters.Size = new System.Drawing.Size(605, 139);
            this.grbParameters.TabIndex = 42;
            this.grbParameters.TabStop = false;
            this.grbParameters.Text = "Parameter to Fill or Modify";
            // 
            // chkOverwrite_CHS
            // 
            this.chkOverwrite_CHS.AutoSize = true;
            this.chkOverwrite_CHS.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkOverwrite_CHS.Location = new System.Drawing.Point(426, 27);
            this.chkOverwrite_CHS.Margin = new System.Windows.Forms.Padding(2);
            this.chkOverwrite_CHS.Name = "chkOverwrite_CHS";
            this.chkOverwrite_CHS.Size = new System.Drawing.Size(157, 19);
            this.chkOverwrite_CHS.TabIndex = 52;
            this.chkOverwrite_CHS.Text = "Overwrite Existing Values";
            this.toolTip1.SetToolTip(this.chkOverwrite_CHS, "Replace existing values too. If unchecked, only missing values (NaN or -999) are " +
        "filled");
            this.chkOverwrite_CHS.UseVisualStyleBackColor = true;
            // 
            // rdbShipInterp
            // 
            this.rdbShipInterp.AutoSize = true;
            this.rdbShipInterp.Location = new System.Drawing.Point(430, 76);
            this.rdbShipInterp.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipInterp.Name = "rdbShipInterp";
            this.rdbShipInterp.Size = new System.Drawing.Size(153, 19);
            this.rdbShipInterp.TabIndex = 42;
            this.rdbShipInterp.Text = "Interpolate Missing Data";
            this.toolTip1.SetToolTip(this.rdbShipInterp, "Interpolate invalid track points from the valid points around them. The filters a" +
        "re not applied");
            this.rdbShipInterp.UseVisualStyleBackColor = true;
            this.rdbShipInterp.Visible = false;
            this.rdbShipInterp.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // rdbShipHeading
            // 
            this.rdbShipHeading.AutoSize = true;
            this.rdbShipHeading.Location = new System.Drawing.Point(18, 77);
            this.rdbShipHeading.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipHeading.Name = "rdbShipHeading";
            this.rdbShipHeading.Size = new System.Drawing.Size(123, 19);
            this.rdbShipHeading.TabIndex = 45;
            this.rdbShipHeading.Text = "Compute Heading";
            this.toolTip1.SetToolTip(this.rdbShipHeading, "Compute heading (deg.) from the direction to the next track point; the last point" +
        " uses the previous one. Tracks with fewer than 2 points are skipped");
            this.rdbShipHeading.UseVisualStyleBackColor = true;
            this.rdbShipHeading.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // rdbShipCourse
            // 
            this.rdbShipCourse.AutoSize = true;
            this.rdbShipCourse.Location = new System.Drawing.Point(18, 51);
            this.rdbShipCourse.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipCourse.Name = "rdbShipCourse";
            this.rdbShipCourse.Size = new System.Drawing.Size(115, 19);
            this.rdbShipCourse.TabIndex = 44;
            this.rdbShipCourse.Text = "Compute Course";
            this.toolTip1.SetToolTip(this.rdbShipCourse, "Compute course (deg.) from the direction to the next track point; the last point " +
        "uses the previous one. Tracks with fewer than 2 points are skipped");
            this.rdbShipCourse.UseVisualStyleBackColor = true;
            this.rdbShipCourse.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // rdbShipDefault
            // 
            this.rdbShipDefault.AutoSize = true;
            this.rdbShipDefault.Location = new System.Drawing.Point(18, 101);
            this.rdbShipDefault.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipDefault.Name = "rdbShipDefault";
            this.rdbShipDefault.Size = new System.Drawing.Size(72, 19);
            this.rdbShipDefault.TabIndex = 46;
            this.rdbShipDefault.Text = "Set Value";
            this.toolTip1.SetToolTip(this.rdbShipDefault, "Set the parameter selected on the right to the entered value");
            this.rdbShipDefault.UseVisualStyleBackColor = true;
            this.rdbShipDefault.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // chkShipExtra
            // 
            this.chkShipExtra.AutoSize = true;
            this.chkShipExtra.Checked = true;
            this.chkShipExtra.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShipExtra.Enabled = false;
            this.chkShipExtra.Location = new System.Drawing.Point(256, 27);
            this.chkShipExtra.Margin = new System.Windows.Forms.Padding(2);
            this.chkShipExtra.Name = "chkShipExtra";
            this.chkShipExtra.Size = new System.Drawing.Size(96, 19);
            this.chkShipExtra.TabIndex = 50;
            this.chkShipExtra.Text = "Extrapolation";
            this.toolTip1.SetToolTip(this.chkShipExtra, "Also fill invalid points before the first and after the last valid point");
            this.chkShipExtra.UseVisualStyleBackColor = true;
            this.chkShipExtra.Visible = false;
            // 
            // rdbShipSpeed
            // 
            this.rdbShipSpeed.AutoSize = true;
            this.rdbShipSpeed.Checked = true;
            this.rdbShipSpeed.Location = new System.Drawing.Point(18, 27);
            this.rdbShipSpeed.Margin = new System.Windows.Forms.Padding(2);
            this.rdbShipSpeed.Name = "rdbShipSpeed";
            this.rdbShipSpeed.Size = new System.Drawing.Size(110, 19);
            this.rdbShipSpeed.TabIndex = 43;
            this.rdbShipSpeed.TabStop = true;
            this.rdbShipSpeed.Text = "Compute Speed";
            this.toolTip1.SetToolTip(this.rdbShipSpeed, "Compute speed (m/s) from the distance and time to the next track point; the last " +
        "point uses the previous one. Tracks with fewer than 2 points are skipped");
            this.rdbShipSpeed.UseVisualStyleBackColor = true;
            this.rdbShipSpeed.CheckedChanged += new System.EventHandler(this.rdbShipInterp_CheckedChanged);
            // 
            // chkUseExistingCourse
            // 
            this.chkUseExistingCourse.AutoSize = true;
            this.chkUseExistingCourse.Location = new System.Drawing.Point(256, 76);
            this.chkUseExistingCourse.Margin = new System.Windows.Forms.Padding(2);
            this.chkUseExistingCourse.Name = "chkUseExistingCourse";
            this.chkUseExistingCourse.Size = new System.Drawing.Size(112, 19);
            this.chkUseExistingCourse.TabIndex = 51;
            this.chkUseExistingCourse.Text = "Use Course Data";
            this.toolTip1.SetToolTip(this.chkUseExistingCourse, "Copy each point\'s course into its heading instead of computing it from the track" +
        "");
            this.chkUseExistingCourse.UseVisualStyleBackColor = true;
            this.chkUseExistingCourse.Visible = false;
            // 
            // cbxFill
            // 
            this.cbxFill.Enabled = false;
            this.cbxFill.FormattingEnabled = true;
            this.cbxFill.Items.AddRange(new object[] {
            "Speed (m/s)",
            "Course (degrees)",
            "Heading (degrees)",
            "Draft (meters)",
            "Output Frequency (minutes)",
            "Applied Power Factor (fraction)"});
            this.cbxFill.Location = new System.Drawing.Point(256, 101);
            this.cbxFill.Margin = new System.Windows.Forms.Padding(2);
            this.cbxFill.Name = "cbxFill";
            this.cbxFill.Size = new System.Drawing.Size(256, 23);
            this.cbxFill.TabIndex = 48;
            this.toolTip1.SetToolTip(this.cbxFill, "Parameter to set");
            // 
            // txtDefault
            // 
            this.txtDefault.Enabled = false;
            this.txtDefault.Location = new System.Drawing.Point(98, 101);
            this.txtDefault.Margin = new System.Windows.Forms.Padding(2);
            this.txtDefault.Name = "txtDefault";
            this.txtDefault.Size = new System.Drawing.Size(125, 23);
            this.txtDefault.TabIndex = 47;
            this.txtDefault.Text = "0";
            this.toolTip1.SetToolTip(this.txtDefault, "Value to assign, in the units of the parameter selected on the right");
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(227, 103);
            this.label49.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(22, 15);
            this.label49.TabIndex = 49;
            this.label49.Text = "for";
            // 
            // frmSetTrackParameters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(628, 578);
            this.Controls.Add(this.grbParameters);
            this.Controls.Add(this.grbFilters);
            this.Controls.Add(this.btnModifyTracks);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnTrackFill);
            this.Controls.Add(this.chkProcessAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.Name = "frmSetTrackParameters";
            this.Text = "Track Parameter Assignment Tool";
            this.Load += new System.EventHandler(this.frmProcessPropWashTracks_Load);
            this.grbPolygons.ResumeLayout(false);
            this.grbPolygons.PerformLayout();
            this.grbShips.ResumeLayout(false);
            this.grbShips.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTrack)).EndInit();
            this.grbFilters.ResumeLayout(false);
            this.grbFilters.PerformLayout();
            this.grbParameters.ResumeLayout(false);
            this.grbParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
#endregion
    }
}
