namespace EVRALIX.EE
{
    partial class frmHydStr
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHydStr));
            groupBox1 = new System.Windows.Forms.GroupBox();
            lblUSElevEP = new System.Windows.Forms.Label();
            pctStr = new System.Windows.Forms.PictureBox();
            txtManning = new System.Windows.Forms.TextBox();
            lblManning = new System.Windows.Forms.Label();
            txtLength = new System.Windows.Forms.TextBox();
            lblLength = new System.Windows.Forms.Label();
            txtDSElev = new System.Windows.Forms.TextBox();
            lblDSElev = new System.Windows.Forms.Label();
            txtCd4 = new System.Windows.Forms.TextBox();
            lblCd4 = new System.Windows.Forms.Label();
            txtCd3 = new System.Windows.Forms.TextBox();
            lblCd3 = new System.Windows.Forms.Label();
            txtUSElev = new System.Windows.Forms.TextBox();
            txtCd2 = new System.Windows.Forms.TextBox();
            lblCd2 = new System.Windows.Forms.Label();
            txtCd1 = new System.Windows.Forms.TextBox();
            lblUSElev = new System.Windows.Forms.Label();
            lblCd1 = new System.Windows.Forms.Label();
            imageList1 = new System.Windows.Forms.ImageList(components);
            imageList2 = new System.Windows.Forms.ImageList(components);
            groupBox2 = new System.Windows.Forms.GroupBox();
            cbxXsShape = new System.Windows.Forms.ComboBox();
            txtAngle = new System.Windows.Forms.TextBox();
            pctShape = new System.Windows.Forms.PictureBox();
            lblAngle = new System.Windows.Forms.Label();
            txtWidth = new System.Windows.Forms.TextBox();
            lblWidth = new System.Windows.Forms.Label();
            txtHeight = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            lblHeight = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            chkReverse = new System.Windows.Forms.CheckBox();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            btnNew = new System.Windows.Forms.Button();
            btnDelete = new System.Windows.Forms.Button();
            label14 = new System.Windows.Forms.Label();
            cbxStrType = new System.Windows.Forms.ComboBox();
            lblHint = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            cbxDataSeries = new System.Windows.Forms.ComboBox();

            errorProviderEquation = new System.Windows.Forms.ErrorProvider(components);
            toolTipEquation = new System.Windows.Forms.ToolTip(components);
            errorProvider1 = new System.Windows.Forms.ErrorProvider(components);
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pctStr).BeginInit();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pctShape).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProviderEquation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(lblUSElevEP);
            groupBox1.Controls.Add(pctStr);
            groupBox1.Controls.Add(txtManning);
            groupBox1.Controls.Add(lblManning);
            groupBox1.Controls.Add(txtLength);
            groupBox1.Controls.Add(lblLength);
            groupBox1.Controls.Add(txtDSElev);
            groupBox1.Controls.Add(lblDSElev);
            groupBox1.Controls.Add(txtCd4);
            groupBox1.Controls.Add(lblCd4);
            groupBox1.Controls.Add(txtCd3);
            groupBox1.Controls.Add(lblCd3);
            groupBox1.Controls.Add(txtUSElev);
            groupBox1.Controls.Add(txtCd2);
            groupBox1.Controls.Add(lblCd2);
            groupBox1.Controls.Add(txtCd1);
            groupBox1.Controls.Add(lblUSElev);
            groupBox1.Controls.Add(lblCd1);
            groupBox1.Location = new System.Drawing.Point(16, 98);
            groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox1.Size = new System.Drawing.Size(533, 318);
            groupBox1.TabIndex = 11;
            groupBox1.TabStop = false;
            groupBox1.Text = "Structure Parameters";
            // 
            // lblUSElevEP
            // 
            lblUSElevEP.AutoSize = true;
            lblUSElevEP.Location = new System.Drawing.Point(208, 22);
            lblUSElevEP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblUSElevEP.Name = "lblUSElevEP";
            lblUSElevEP.Size = new System.Drawing.Size(0, 15);
            lblUSElevEP.TabIndex = 18;
            // 
            // pctStr
            // 
            pctStr.Location = new System.Drawing.Point(115, 142);
            pctStr.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            pctStr.Name = "pctStr";
            pctStr.Size = new System.Drawing.Size(299, 155);
            pctStr.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            pctStr.TabIndex = 1;
            pctStr.TabStop = false;
            // 
            // txtManning
            // 
            txtManning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtManning.Location = new System.Drawing.Point(119, 111);
            txtManning.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtManning.Name = "txtManning";
            txtManning.Size = new System.Drawing.Size(81, 20);
            txtManning.TabIndex = 15;
            txtManning.Text = "0";
            toolTipEquation.SetToolTip(txtManning, "Mannings Roughness factor (m)");
            // 
            // lblManning
            // 
            lblManning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblManning.Location = new System.Drawing.Point(4, 111);
            lblManning.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblManning.Name = "lblManning";
            lblManning.Size = new System.Drawing.Size(111, 23);
            lblManning.TabIndex = 14;
            lblManning.Text = "Manning's n:";
            lblManning.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtLength
            // 
            txtLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtLength.Location = new System.Drawing.Point(119, 82);
            txtLength.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtLength.Name = "txtLength";
            txtLength.Size = new System.Drawing.Size(81, 20);
            txtLength.TabIndex = 11;
            txtLength.Text = "0";
            toolTipEquation.SetToolTip(txtLength, "Length of Culvert");
            // 
            // lblLength
            // 
            lblLength.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblLength.Location = new System.Drawing.Point(-4, 82);
            lblLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblLength.Name = "lblLength";
            lblLength.Size = new System.Drawing.Size(118, 23);
            lblLength.TabIndex = 10;
            lblLength.Text = "Length (m):";
            lblLength.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDSElev
            // 
            txtDSElev.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtDSElev.Location = new System.Drawing.Point(119, 53);
            txtDSElev.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtDSElev.Name = "txtDSElev";
            txtDSElev.Size = new System.Drawing.Size(81, 20);
            txtDSElev.TabIndex = 7;
            txtDSElev.Text = "0";
            toolTipEquation.SetToolTip(txtDSElev, "DownStream Elevation (m)");
            // 
            // lblDSElev
            // 
            lblDSElev.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblDSElev.Location = new System.Drawing.Point(0, 53);
            lblDSElev.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblDSElev.Name = "lblDSElev";
            lblDSElev.Size = new System.Drawing.Size(114, 23);
            lblDSElev.TabIndex = 6;
            lblDSElev.Text = "DS Elev (m):";
            lblDSElev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCd4
            // 
            txtCd4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtCd4.Location = new System.Drawing.Point(429, 111);
            txtCd4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCd4.Name = "txtCd4";
            txtCd4.Size = new System.Drawing.Size(81, 20);
            txtCd4.TabIndex = 17;
            txtCd4.Text = "0";
            toolTipEquation.SetToolTip(txtCd4, "Upstream Coefficient");
            // 
            // lblCd4
            // 
            lblCd4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblCd4.Location = new System.Drawing.Point(252, 111);
            lblCd4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCd4.Name = "lblCd4";
            lblCd4.Size = new System.Drawing.Size(173, 23);
            lblCd4.TabIndex = 16;
            lblCd4.Text = "Submerged Discharge Coeff:";
            lblCd4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCd3
            // 
            txtCd3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtCd3.Location = new System.Drawing.Point(429, 82);
            txtCd3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCd3.Name = "txtCd3";
            txtCd3.Size = new System.Drawing.Size(81, 20);
            txtCd3.TabIndex = 13;
            txtCd3.Text = "0";
            toolTipEquation.SetToolTip(txtCd3, "Upstream Coefficient");
            // 
            // lblCd3
            // 
            lblCd3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblCd3.Location = new System.Drawing.Point(323, 82);
            lblCd3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCd3.Name = "lblCd3";
            lblCd3.Size = new System.Drawing.Size(102, 23);
            lblCd3.TabIndex = 12;
            lblCd3.Text = "Free Flow Coeff:";
            lblCd3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUSElev
            // 
            txtUSElev.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtUSElev.Location = new System.Drawing.Point(119, 22);
            txtUSElev.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtUSElev.Name = "txtUSElev";
            txtUSElev.Size = new System.Drawing.Size(81, 20);
            txtUSElev.TabIndex = 5;
            txtUSElev.Text = "0";
            // 
            // txtCd2
            // 
            txtCd2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtCd2.Location = new System.Drawing.Point(429, 23);
            txtCd2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCd2.Name = "txtCd2";
            txtCd2.Size = new System.Drawing.Size(81, 20);
            txtCd2.TabIndex = 5;
            txtCd2.Text = "0";
            toolTipEquation.SetToolTip(txtCd2, "Upstream Coefficient");
            // 
            // lblCd2
            // 
            lblCd2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblCd2.Location = new System.Drawing.Point(255, 23);
            lblCd2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCd2.Name = "lblCd2";
            lblCd2.Size = new System.Drawing.Size(169, 23);
            lblCd2.TabIndex = 4;
            lblCd2.Text = "Sub-critical Discharge Coeff:";
            lblCd2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCd1
            // 
            txtCd1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtCd1.Location = new System.Drawing.Point(429, 53);
            txtCd1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtCd1.Name = "txtCd1";
            txtCd1.Size = new System.Drawing.Size(81, 20);
            txtCd1.TabIndex = 9;
            txtCd1.Text = "0";
            toolTipEquation.SetToolTip(txtCd1, "Upstream Coefficient");
            // 
            // lblUSElev
            // 
            lblUSElev.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblUSElev.Location = new System.Drawing.Point(7, 23);
            lblUSElev.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblUSElev.Name = "lblUSElev";
            lblUSElev.Size = new System.Drawing.Size(107, 23);
            lblUSElev.TabIndex = 2;
            lblUSElev.Text = "US Elev (m):";
            lblUSElev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCd1
            // 
            lblCd1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblCd1.Location = new System.Drawing.Point(248, 53);
            lblCd1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblCd1.Name = "lblCd1";
            lblCd1.Size = new System.Drawing.Size(176, 23);
            lblCd1.TabIndex = 8;
            lblCd1.Text = "Super-critical Discharge Coeff:";
            lblCd1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // imageList1
            // 
            imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "culvert.png");
            imageList1.Images.SetKeyName(1, "orifice.png");
            imageList1.Images.SetKeyName(2, "sluice_gate.png");
            imageList1.Images.SetKeyName(3, "weir_sharp.png");
            imageList1.Images.SetKeyName(4, "weir_broad.png");
            // 
            // imageList2
            // 
            imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            imageList2.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList2.ImageStream");
            imageList2.TransparentColor = System.Drawing.Color.Transparent;
            imageList2.Images.SetKeyName(0, "Circle.png");
            imageList2.Images.SetKeyName(1, "Semi-circle.png");
            imageList2.Images.SetKeyName(2, "Ellipse.png");
            imageList2.Images.SetKeyName(3, "Semi-Ellipse.png");
            imageList2.Images.SetKeyName(4, "Rectangle.png");
            imageList2.Images.SetKeyName(5, "V-Notch.png");
            imageList2.Images.SetKeyName(6, "Trapezoid.png");
            imageList2.Images.SetKeyName(7, "Parabola.png");
            imageList2.Images.SetKeyName(8, "box.png");
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(cbxXsShape);
            groupBox2.Controls.Add(txtAngle);
            groupBox2.Controls.Add(pctShape);
            groupBox2.Controls.Add(lblAngle);
            groupBox2.Controls.Add(txtWidth);
            groupBox2.Controls.Add(lblWidth);
            groupBox2.Controls.Add(txtHeight);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(lblHeight);
            groupBox2.Location = new System.Drawing.Point(556, 98);
            groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            groupBox2.Size = new System.Drawing.Size(264, 318);
            groupBox2.TabIndex = 12;
            groupBox2.TabStop = false;
            groupBox2.Text = "Cross-Section";
            // 
            // cbxXsShape
            // 
            cbxXsShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxXsShape.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            cbxXsShape.FormattingEnabled = true;
            cbxXsShape.Location = new System.Drawing.Point(122, 23);
            cbxXsShape.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxXsShape.Name = "cbxXsShape";
            cbxXsShape.Size = new System.Drawing.Size(112, 21);
            cbxXsShape.TabIndex = 1;
            cbxXsShape.SelectedIndexChanged += cbxXsShape_SelectedIndexChanged;
            // 
            // txtAngle
            // 
            txtAngle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtAngle.Location = new System.Drawing.Point(122, 111);
            txtAngle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtAngle.Name = "txtAngle";
            txtAngle.Size = new System.Drawing.Size(112, 20);
            txtAngle.TabIndex = 8;
            txtAngle.Text = "0";
            toolTipEquation.SetToolTip(txtAngle, "V Notch angle (deg)");
            // 
            // pctShape
            // 
            pctShape.Location = new System.Drawing.Point(59, 142);
            pctShape.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            pctShape.Name = "pctShape";
            pctShape.Size = new System.Drawing.Size(149, 155);
            pctShape.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            pctShape.TabIndex = 1;
            pctShape.TabStop = false;
            // 
            // lblAngle
            // 
            lblAngle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblAngle.Location = new System.Drawing.Point(7, 111);
            lblAngle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblAngle.Name = "lblAngle";
            lblAngle.Size = new System.Drawing.Size(114, 23);
            lblAngle.TabIndex = 7;
            lblAngle.Text = "Angle (°):";
            lblAngle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtWidth
            // 
            txtWidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtWidth.Location = new System.Drawing.Point(122, 53);
            txtWidth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtWidth.Name = "txtWidth";
            txtWidth.Size = new System.Drawing.Size(112, 20);
            txtWidth.TabIndex = 4;
            txtWidth.Text = "0";
            toolTipEquation.SetToolTip(txtWidth, "Diameter (circle) or width (ellipse and rectange) (m)");
            // 
            // lblWidth
            // 
            lblWidth.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblWidth.Location = new System.Drawing.Point(7, 53);
            lblWidth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblWidth.Name = "lblWidth";
            lblWidth.Size = new System.Drawing.Size(114, 23);
            lblWidth.TabIndex = 3;
            lblWidth.Text = "Width (m):";
            lblWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHeight
            // 
            txtHeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtHeight.Location = new System.Drawing.Point(122, 82);
            txtHeight.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtHeight.Name = "txtHeight";
            txtHeight.Size = new System.Drawing.Size(112, 20);
            txtHeight.TabIndex = 6;
            txtHeight.Text = "0";
            toolTipEquation.SetToolTip(txtHeight, "Height of hydraulic structure (m)");
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(19, 23);
            label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(103, 23);
            label4.TabIndex = 0;
            label4.Text = "Shape:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHeight
            // 
            lblHeight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblHeight.Location = new System.Drawing.Point(10, 82);
            lblHeight.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblHeight.Name = "lblHeight";
            lblHeight.Size = new System.Drawing.Size(111, 23);
            lblHeight.TabIndex = 5;
            lblHeight.Text = "Height (m):";
            lblHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(21, 35);
            label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(105, 23);
            label13.TabIndex = 2;
            label13.Text = "Name:";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            txtName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            txtName.Location = new System.Drawing.Point(130, 35);
            txtName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(191, 20);
            txtName.TabIndex = 3;
            txtName.TextChanged += txtName_TextChanged;
            // 
            // chkReverse
            // 
            chkReverse.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkReverse.Location = new System.Drawing.Point(616, 65);
            chkReverse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            chkReverse.Name = "chkReverse";
            chkReverse.Size = new System.Drawing.Size(201, 23);
            chkReverse.TabIndex = 10;
            chkReverse.Text = "Bi-Directional Flow";
            chkReverse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            chkReverse.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(733, 4);
            btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(88, 27);
            btnOK.TabIndex = 8;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(733, 32);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(88, 27);
            btnCancel.TabIndex = 9;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnNew
            // 
            btnNew.Location = new System.Drawing.Point(364, 32);
            btnNew.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(88, 27);
            btnNew.TabIndex = 4;
            btnNew.Text = "Add New";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += btnNew_Click;
            // 
            // btnDelete
            // 
            btnDelete.Location = new System.Drawing.Point(460, 32);
            btnDelete.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(88, 27);
            btnDelete.TabIndex = 5;
            btnDelete.Text = "Delete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(6, 65);
            label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(120, 23);
            label14.TabIndex = 6;
            label14.Text = "Structure Type:";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxStrType
            // 
            cbxStrType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxStrType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            cbxStrType.FormattingEnabled = true;
            cbxStrType.Items.AddRange(new object[] { "Culvert", "Orifice", "Sluice Gate", "Sharp Crested Weir", "Broad Crested Weir" });
            cbxStrType.Location = new System.Drawing.Point(130, 65);
            cbxStrType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxStrType.Name = "cbxStrType";
            cbxStrType.Size = new System.Drawing.Size(417, 21);
            cbxStrType.TabIndex = 7;
            cbxStrType.SelectedIndexChanged += cbxStrType_SelectedIndexChanged;
            // 
            // lblHint
            // 
            lblHint.AutoSize = true;
            lblHint.Location = new System.Drawing.Point(6, 430);
            lblHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            lblHint.Name = "lblHint";
            lblHint.Size = new System.Drawing.Size(30, 15);
            lblHint.TabIndex = 99;
            lblHint.Text = "Hint";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(2, 6);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(124, 23);
            label1.TabIndex = 0;
            label1.Text = "Select Equation:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxDataSeries
            // 
            cbxDataSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbxDataSeries.Font = new System.Drawing.Font("Arial", 8.25F);
            cbxDataSeries.FormattingEnabled = true;
            cbxDataSeries.Location = new System.Drawing.Point(130, 6);
            cbxDataSeries.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbxDataSeries.Name = "cbxDataSeries";
            cbxDataSeries.Size = new System.Drawing.Size(191, 22);
            cbxDataSeries.TabIndex = 1;
            cbxDataSeries.SelectedIndexChanged += cbxDataSeries_SelectedIndexChanged;
            // 
            // errorProviderEquation
            // 
            errorProviderEquation.ContainerControl = this;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // frmHydStr
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(841, 473);
            Controls.Add(cbxDataSeries);
            Controls.Add(lblHint);
            Controls.Add(cbxStrType);
            Controls.Add(btnDelete);
            Controls.Add(btnNew);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(chkReverse);
            Controls.Add(groupBox2);
            Controls.Add(label14);
            Controls.Add(groupBox1);
            Controls.Add(label1);
            Controls.Add(label13);
            Controls.Add(txtName);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            HelpButton = true;
            Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmHydStr";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Tag = "240320734";
            Text = "Hydraulic Structure";
            HelpButtonClicked += frmHydStr_HelpButtonClicked;
            Load += frm_HydStr_Load;
            HelpRequested += frmHydStr_HelpRequested;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pctStr).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pctShape).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProviderEquation).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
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
