namespace EVRALIX.EE
{
    partial class frmHydStr
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHydStr));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblUSElevEP = new System.Windows.Forms.Label();
            this.pctStr = new System.Windows.Forms.PictureBox();
            this.txtManning = new System.Windows.Forms.TextBox();
            this.lblManning = new System.Windows.Forms.Label();
            this.txtLength = new System.Windows.Forms.TextBox();
            this.lblLength = new System.Windows.Forms.Label();
            this.txtDSElev = new System.Windows.Forms.TextBox();
            this.lblDSElev = new System.Windows.Forms.Label();
            this.txtCd4 = new System.Windows.Forms.TextBox();
            this.lblCd4 = new System.Windows.Forms.Label();
            this.txtCd3 = new System.Windows.Forms.TextBox();
            this.lblCd3 = new System.Windows.Forms.Label();
            this.txtUSElev = new System.Windows.Forms.TextBox();
            this.txtCd2 = new System.Windows.Forms.TextBox();
            this.lblCd2 = new System.Windows.Forms.Label();
            this.txtCd1 = new System.Windows.Forms.TextBox();
            this.lblUSElev = new System.Windows.Forms.Label();
            this.lblCd1 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxXsShape = new System.Windows.Forms.ComboBox();
            this.txtAngle = new System.Windows.Forms.TextBox();
            this.pctShape = new System.Windows.Forms.PictureBox();
            this.lblAngle = new System.Windows.Forms.Label();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.cbxStrType = new System.Windows.Forms.ComboBox();
            this.lblHint = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxDataSeries = new System.Windows.Forms.ComboBox();
            this.errorProviderEquation = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTipEquation = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctStr)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctShape)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderEquation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblUSElevEP);
            this.groupBox1.Controls.Add(this.pctStr);
            this.groupBox1.Controls.Add(this.txtManning);
            this.groupBox1.Controls.Add(this.lblManning);
            this.groupBox1.Controls.Add(this.txtLength);
            this.groupBox1.Controls.Add(this.lblLength);
            this.groupBox1.Controls.Add(this.txtDSElev);
            this.groupBox1.Controls.Add(this.lblDSElev);
            this.groupBox1.Controls.Add(this.txtCd4);
            this.groupBox1.Controls.Add(this.lblCd4);
            this.groupBox1.Controls.Add(this.txtCd3);
            this.groupBox1.Controls.Add(this.lblCd3);
            this.groupBox1.Controls.Add(this.txtUSElev);
            this.groupBox1.Controls.Add(this.txtCd2);
            this.groupBox1.Controls.Add(this.lblCd2);
            this.groupBox1.Controls.Add(this.txtCd1);
            this.groupBox1.Controls.Add(this.lblUSElev);
            this.groupBox1.Controls.Add(this.lblCd1);
            this.groupBox1.Location = new System.Drawing.Point(16, 98);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(533, 318);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Structure Parameters";
            // 
            // lblUSElevEP
            // 
            this.lblUSElevEP.AutoSize = true;
            this.lblUSElevEP.Location = new System.Drawing.Point(208, 22);
            this.lblUSElevEP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUSElevEP.Name = "lblUSElevEP";
            this.lblUSElevEP.Size = new System.Drawing.Size(0, 15);
            this.lblUSElevEP.TabIndex = 18;
            // 
            // pctStr
            // 
            this.pctStr.Location = new System.Drawing.Point(115, 142);
            this.pctStr.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pctStr.Name = "pctStr";
            this.pctStr.Size = new System.Drawing.Size(299, 155);
            this.pctStr.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pctStr.TabIndex = 1;
            this.pctStr.TabStop = false;
            // 
            // txtManning
            // 
            this.txtManning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtManning.Location = new System.Drawing.Point(119, 111);
            this.txtManning.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtManning.Name = "txtManning";
            this.txtManning.Size = new System.Drawing.Size(81, 20);
            this.txtManning.TabIndex = 15;
            this.txtManning.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtManning, "Mannings Roughness factor (m)");
            // 
            // lblManning
            // 
            this.lblManning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblManning.Location = new System.Drawing.Point(4, 111);
            this.lblManning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblManning.Name = "lblManning";
            this.lblManning.Size = new System.Drawing.Size(111, 23);
            this.lblManning.TabIndex = 14;
            this.lblManning.Text = "Manning's n:";
            this.lblManning.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLength
            // 
            this.txtLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtLength.Location = new System.Drawing.Point(119, 82);
            this.txtLength.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLength.Name = "txtLength";
            this.txtLength.Size = new System.Drawing.Size(81, 20);
            this.txtLength.TabIndex = 11;
            this.txtLength.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtLength, "Length of Culvert");
            // 
            // lblLength
            // 
            this.lblLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLength.Location = new System.Drawing.Point(-4, 82);
            this.lblLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLength.Name = "lblLength";
            this.lblLength.Size = new System.Drawing.Size(118, 23);
            this.lblLength.TabIndex = 10;
            this.lblLength.Text = "Length (m):";
            this.lblLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDSElev
            // 
            this.txtDSElev.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtDSElev.Location = new System.Drawing.Point(119, 53);
            this.txtDSElev.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDSElev.Name = "txtDSElev";
            this.txtDSElev.Size = new System.Drawing.Size(81, 20);
            this.txtDSElev.TabIndex = 7;
            this.txtDSElev.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtDSElev, "DownStream Elevation (m)");
            // 
            // lblDSElev
            // 
            this.lblDSElev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDSElev.Location = new System.Drawing.Point(0, 53);
            this.lblDSElev.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDSElev.Name = "lblDSElev";
            this.lblDSElev.Size = new System.Drawing.Size(114, 23);
            this.lblDSElev.TabIndex = 6;
            this.lblDSElev.Text = "DS Elev (m):";
            this.lblDSElev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCd4
            // 
            this.txtCd4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtCd4.Location = new System.Drawing.Point(429, 111);
            this.txtCd4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCd4.Name = "txtCd4";
            this.txtCd4.Size = new System.Drawing.Size(81, 20);
            this.txtCd4.TabIndex = 17;
            this.txtCd4.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtCd4, "Upstream Coefficient");
            // 
            // lblCd4
            // 
            this.lblCd4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCd4.Location = new System.Drawing.Point(252, 111);
            this.lblCd4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCd4.Name = "lblCd4";
            this.lblCd4.Size = new System.Drawing.Size(173, 23);
            this.lblCd4.TabIndex = 16;
            this.lblCd4.Text = "Submerged Discharge Coeff:";
            this.lblCd4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCd3
            // 
            this.txtCd3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtCd3.Location = new System.Drawing.Point(429, 82);
            this.txtCd3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCd3.Name = "txtCd3";
            this.txtCd3.Size = new System.Drawing.Size(81, 20);
            this.txtCd3.TabIndex = 13;
            this.txtCd3.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtCd3, "Upstream Coefficient");
            // 
            // lblCd3
            // 
            this.lblCd3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCd3.Location = new System.Drawing.Point(323, 82);
            this.lblCd3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCd3.Name = "lblCd3";
            this.lblCd3.Size = new System.Drawing.Size(102, 23);
            this.lblCd3.TabIndex = 12;
            this.lblCd3.Text = "Free Flow Coeff:";
            this.lblCd3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUSElev
            // 
            this.txtUSElev.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtUSElev.Location = new System.Drawing.Point(119, 22);
            this.txtUSElev.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtUSElev.Name = "txtUSElev";
            this.txtUSElev.Size = new System.Drawing.Size(81, 20);
            this.txtUSElev.TabIndex = 5;
            this.txtUSElev.Text = "0";
            // 
            // txtCd2
            // 
            this.txtCd2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtCd2.Location = new System.Drawing.Point(429, 23);
            this.txtCd2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCd2.Name = "txtCd2";
            this.txtCd2.Size = new System.Drawing.Size(81, 20);
            this.txtCd2.TabIndex = 5;
            this.txtCd2.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtCd2, "Upstream Coefficient");
            // 
            // lblCd2
            // 
            this.lblCd2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCd2.Location = new System.Drawing.Point(255, 23);
            this.lblCd2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCd2.Name = "lblCd2";
            this.lblCd2.Size = new System.Drawing.Size(169, 23);
            this.lblCd2.TabIndex = 4;
            this.lblCd2.Text = "Sub-critical Discharge Coeff:";
            this.lblCd2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCd1
            // 
            this.txtCd1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtCd1.Location = new System.Drawing.Point(429, 53);
            this.txtCd1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCd1.Name = "txtCd1";
            this.txtCd1.Size = new System.Drawing.Size(81, 20);
            this.txtCd1.TabIndex = 9;
            this.txtCd1.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtCd1, "Upstream Coefficient");
            // 
            // lblUSElev
            // 
            this.lblUSElev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUSElev.Location = new System.Drawing.Point(7, 23);
            this.lblUSElev.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUSElev.Name = "lblUSElev";
            this.lblUSElev.Size = new System.Drawing.Size(107, 23);
            this.lblUSElev.TabIndex = 2;
            this.lblUSElev.Text = "US Elev (m):";
            this.lblUSElev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCd1
            // 
            this.lblCd1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCd1.Location = new System.Drawing.Point(248, 53);
            this.lblCd1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCd1.Name = "lblCd1";
            this.lblCd1.Size = new System.Drawing.Size(176, 23);
            this.lblCd1.TabIndex = 8;
            this.lblCd1.Text = "Super-critical Discharge Coeff:";
            this.lblCd1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "culvert.png");
            this.imageList1.Images.SetKeyName(1, "orifice.png");
            this.imageList1.Images.SetKeyName(2, "sluice_gate.png");
            this.imageList1.Images.SetKeyName(3, "weir_sharp.png");
            this.imageList1.Images.SetKeyName(4, "weir_broad.png");
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "Circle.png");
            this.imageList2.Images.SetKeyName(1, "Semi-circle.png");
            this.imageList2.Images.SetKeyName(2, "Ellipse.png");
            this.imageList2.Images.SetKeyName(3, "Semi-Ellipse.png");
            this.imageList2.Images.SetKeyName(4, "Rectangle.png");
            this.imageList2.Images.SetKeyName(5, "V-Notch.png");
            this.imageList2.Images.SetKeyName(6, "Trapezoid.png");
            this.imageList2.Images.SetKeyName(7, "Parabola.png");
            this.imageList2.Images.SetKeyName(8, "box.png");
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxXsShape);
            this.groupBox2.Controls.Add(this.txtAngle);
            this.groupBox2.Controls.Add(this.pctShape);
            this.groupBox2.Controls.Add(this.lblAngle);
            this.groupBox2.Controls.Add(this.txtWidth);
            this.groupBox2.Controls.Add(this.lblWidth);
            this.groupBox2.Controls.Add(this.txtHeight);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.lblHeight);
            this.groupBox2.Location = new System.Drawing.Point(556, 98);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(264, 318);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Cross-Section";
            // 
            // cbxXsShape
            // 
            this.cbxXsShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxXsShape.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxXsShape.FormattingEnabled = true;
            this.cbxXsShape.Location = new System.Drawing.Point(122, 23);
            this.cbxXsShape.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxXsShape.Name = "cbxXsShape";
            this.cbxXsShape.Size = new System.Drawing.Size(112, 21);
            this.cbxXsShape.TabIndex = 1;
            this.cbxXsShape.SelectedIndexChanged += new System.EventHandler(this.cbxXsShape_SelectedIndexChanged);
            // 
            // txtAngle
            // 
            this.txtAngle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtAngle.Location = new System.Drawing.Point(122, 111);
            this.txtAngle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.Size = new System.Drawing.Size(112, 20);
            this.txtAngle.TabIndex = 8;
            this.txtAngle.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtAngle, "V Notch angle (deg)");
            // 
            // pctShape
            // 
            this.pctShape.Location = new System.Drawing.Point(59, 142);
            this.pctShape.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pctShape.Name = "pctShape";
            this.pctShape.Size = new System.Drawing.Size(149, 155);
            this.pctShape.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pctShape.TabIndex = 1;
            this.pctShape.TabStop = false;
            // 
            // lblAngle
            // 
            this.lblAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAngle.Location = new System.Drawing.Point(7, 111);
            this.lblAngle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblAngle.Name = "lblAngle";
            this.lblAngle.Size = new System.Drawing.Size(114, 23);
            this.lblAngle.TabIndex = 7;
            this.lblAngle.Text = "Angle (°):";
            this.lblAngle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtWidth
            // 
            this.txtWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtWidth.Location = new System.Drawing.Point(122, 53);
            this.txtWidth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(112, 20);
            this.txtWidth.TabIndex = 4;
            this.txtWidth.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtWidth, "Diameter (circle) or width (ellipse and rectange) (m)");
            // 
            // lblWidth
            // 
            this.lblWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWidth.Location = new System.Drawing.Point(7, 53);
            this.lblWidth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(114, 23);
            this.lblWidth.TabIndex = 3;
            this.lblWidth.Text = "Width (m):";
            this.lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHeight
            // 
            this.txtHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtHeight.Location = new System.Drawing.Point(122, 82);
            this.txtHeight.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(112, 20);
            this.txtHeight.TabIndex = 6;
            this.txtHeight.Text = "0";
            this.toolTipEquation.SetToolTip(this.txtHeight, "Height of hydraulic structure (m)");
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(19, 23);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(103, 23);
            this.label4.TabIndex = 0;
            this.label4.Text = "Shape:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHeight
            // 
            this.lblHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHeight.Location = new System.Drawing.Point(10, 82);
            this.lblHeight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(111, 23);
            this.lblHeight.TabIndex = 5;
            this.lblHeight.Text = "Height (m):";
            this.lblHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(21, 35);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(105, 23);
            this.label13.TabIndex = 2;
            this.label13.Text = "Name:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtName.Location = new System.Drawing.Point(130, 35);
            this.txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(191, 20);
            this.txtName.TabIndex = 3;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // chkReverse
            // 
            this.chkReverse.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkReverse.Location = new System.Drawing.Point(616, 65);
            this.chkReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.Size = new System.Drawing.Size(201, 23);
            this.chkReverse.TabIndex = 10;
            this.chkReverse.Text = "Bi-Directional Flow";
            this.chkReverse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(733, 4);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(733, 32);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(364, 32);
            this.btnNew.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(88, 27);
            this.btnNew.TabIndex = 4;
            this.btnNew.Text = "Add New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(460, 32);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(88, 27);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(6, 65);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(120, 23);
            this.label14.TabIndex = 6;
            this.label14.Text = "Structure Type:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxStrType
            // 
            this.cbxStrType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxStrType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cbxStrType.FormattingEnabled = true;
            this.cbxStrType.Items.AddRange(new object[] {
            "Culvert",
            "Orifice",
            "Sluice Gate",
            "Sharp Crested Weir",
            "Broad Crested Weir"});
            this.cbxStrType.Location = new System.Drawing.Point(130, 65);
            this.cbxStrType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxStrType.Name = "cbxStrType";
            this.cbxStrType.Size = new System.Drawing.Size(417, 21);
            this.cbxStrType.TabIndex = 7;
            this.cbxStrType.SelectedIndexChanged += new System.EventHandler(this.cbxStrType_SelectedIndexChanged);
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.Location = new System.Drawing.Point(6, 430);
            this.lblHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(30, 15);
            this.lblHint.TabIndex = 99;
            this.lblHint.Text = "Hint";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Equation:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDataSeries
            // 
            this.cbxDataSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDataSeries.Font = new System.Drawing.Font("Arial", 8.25F);
            this.cbxDataSeries.FormattingEnabled = true;
            this.cbxDataSeries.Location = new System.Drawing.Point(130, 6);
            this.cbxDataSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxDataSeries.Name = "cbxDataSeries";
            this.cbxDataSeries.Size = new System.Drawing.Size(191, 22);
            this.cbxDataSeries.TabIndex = 1;
            this.cbxDataSeries.SelectedIndexChanged += new System.EventHandler(this.cbxDataSeries_SelectedIndexChanged);
            // 
            // errorProviderEquation
            // 
            this.errorProviderEquation.ContainerControl = this;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // frmHydStr
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(841, 473);
            this.Controls.Add(this.cbxDataSeries);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.cbxStrType);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkReverse);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.txtName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHydStr";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "240320734";
            this.Text = "Hydraulic Structure";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmHydStr_HelpButtonClicked);
            this.Load += new System.EventHandler(this.frm_HydStr_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmHydStr_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctStr)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctShape)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderEquation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pctStr;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox pctShape;
        private System.Windows.Forms.ComboBox cbxXsShape;
        private System.Windows.Forms.TextBox txtAngle;
        private System.Windows.Forms.Label lblAngle;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.TextBox txtManning;
        private System.Windows.Forms.Label lblManning;
        private System.Windows.Forms.TextBox txtLength;
        private System.Windows.Forms.Label lblLength;
        private System.Windows.Forms.TextBox txtDSElev;
        private System.Windows.Forms.Label lblDSElev;
        private System.Windows.Forms.TextBox txtCd4;
        private System.Windows.Forms.Label lblCd4;
        private System.Windows.Forms.TextBox txtCd3;
        private System.Windows.Forms.Label lblCd3;
        private System.Windows.Forms.TextBox txtCd2;
        private System.Windows.Forms.Label lblCd2;
        private System.Windows.Forms.TextBox txtCd1;
        private System.Windows.Forms.Label lblCd1;
        private System.Windows.Forms.Label lblUSElev;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.CheckBox chkReverse;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbxStrType;
        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxDataSeries;
        private System.Windows.Forms.ErrorProvider errorProviderEquation;
        private System.Windows.Forms.ToolTip toolTipEquation;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TextBox txtUSElev;
        private System.Windows.Forms.Label lblUSElevEP;
    }
}
