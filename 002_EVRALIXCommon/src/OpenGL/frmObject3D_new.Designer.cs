namespace EVRALIX.Common.OpenGL
{
    partial class frmObject3D_new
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDuplicate = new System.Windows.Forms.Button();
            this.txtTime = new System.Windows.Forms.TextBox();
            this.lblTimeControl = new System.Windows.Forms.Label();
            this.chkUseTime = new System.Windows.Forms.CheckBox();
            this.lblColor = new System.Windows.Forms.Label();
            this.chkColor = new System.Windows.Forms.CheckBox();
            this.colorBox1 = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.btnPath = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.groupRotation = new System.Windows.Forms.GroupBox();
            this.txtRotX = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtRotZ = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtRotY = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupPosition = new System.Windows.Forms.GroupBox();
            this.txtPosX = new System.Windows.Forms.TextBox();
            this.lblAmbient = new System.Windows.Forms.Label();
            this.txtPosZ = new System.Windows.Forms.TextBox();
            this.lblSpecular = new System.Windows.Forms.Label();
            this.txtPosY = new System.Windows.Forms.TextBox();
            this.lblDiffuse = new System.Windows.Forms.Label();
            this.groupScale = new System.Windows.Forms.GroupBox();
            this.txtScaleX = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtScaleZ = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtScaleY = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.chkLegend = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.grpObjects = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lstObjects = new System.Windows.Forms.ListBox();
            this.panel1.SuspendLayout();
            this.groupRotation.SuspendLayout();
            this.groupPosition.SuspendLayout();
            this.groupScale.SuspendLayout();
            this.grpObjects.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDuplicate);
            this.panel1.Controls.Add(this.txtTime);
            this.panel1.Controls.Add(this.lblTimeControl);
            this.panel1.Controls.Add(this.chkUseTime);
            this.panel1.Controls.Add(this.lblColor);
            this.panel1.Controls.Add(this.chkColor);
            this.panel1.Controls.Add(this.colorBox1);
            this.panel1.Controls.Add(this.btnPath);
            this.panel1.Controls.Add(this.txtPath);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.groupRotation);
            this.panel1.Controls.Add(this.groupPosition);
            this.panel1.Controls.Add(this.groupScale);
            this.panel1.Controls.Add(this.chkLegend);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(245, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(404, 448);
            this.panel1.TabIndex = 2;
            // 
            // btnDuplicate
            // 
            this.btnDuplicate.Location = new System.Drawing.Point(15, 412);
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.Size = new System.Drawing.Size(136, 23);
            this.btnDuplicate.TabIndex = 30;
            this.btnDuplicate.Text = "Duplicate this Object";
            this.btnDuplicate.UseVisualStyleBackColor = true;
            this.btnDuplicate.Visible = false;
            this.btnDuplicate.Click += new System.EventHandler(this.btnDuplicate_Click);
            // 
            // txtTime
            // 
            this.txtTime.Location = new System.Drawing.Point(305, 237);
            this.txtTime.Name = "txtTime";
            this.txtTime.Size = new System.Drawing.Size(75, 20);
            this.txtTime.TabIndex = 29;
            // 
            // lblTimeControl
            // 
            this.lblTimeControl.Location = new System.Drawing.Point(218, 237);
            this.lblTimeControl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTimeControl.Name = "lblTimeControl";
            this.lblTimeControl.Size = new System.Drawing.Size(82, 20);
            this.lblTimeControl.TabIndex = 28;
            this.lblTimeControl.Text = "Time Control:";
            this.lblTimeControl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkUseTime
            // 
            this.chkUseTime.Location = new System.Drawing.Point(46, 237);
            this.chkUseTime.Margin = new System.Windows.Forms.Padding(2);
            this.chkUseTime.Name = "chkUseTime";
            this.chkUseTime.Size = new System.Drawing.Size(139, 20);
            this.chkUseTime.TabIndex = 27;
            this.chkUseTime.Text = "Time Varies Object";
            this.chkUseTime.UseVisualStyleBackColor = true;
            // 
            // lblColor
            // 
            this.lblColor.Location = new System.Drawing.Point(215, 209);
            this.lblColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(85, 20);
            this.lblColor.TabIndex = 26;
            this.lblColor.Text = "Object Color:";
            this.lblColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblColor.Click += new System.EventHandler(this.lblColor_Click);
            // 
            // chkColor
            // 
            this.chkColor.Location = new System.Drawing.Point(46, 213);
            this.chkColor.Margin = new System.Windows.Forms.Padding(2);
            this.chkColor.Name = "chkColor";
            this.chkColor.Size = new System.Drawing.Size(146, 20);
            this.chkColor.TabIndex = 25;
            this.chkColor.Text = "Change Object Color";
            this.chkColor.UseVisualStyleBackColor = true;
            // 
            // colorBox1
            // 
            this.colorBox1.AnchorSize = new System.Drawing.Size(75, 22);
            this.colorBox1.BackColor = System.Drawing.Color.White;
            this.colorBox1.Color = System.Drawing.Color.White;
            this.colorBox1.DockSide = EVRALIX.Common.Graphics.Controls.DropDownControl.DockSideStyle.Left;
            this.colorBox1.Location = new System.Drawing.Point(305, 208);
            this.colorBox1.Name = "colorBox1";
            this.colorBox1.Size = new System.Drawing.Size(75, 22);
            this.colorBox1.TabIndex = 24;
            // 
            // btnPath
            // 
            this.btnPath.Location = new System.Drawing.Point(346, 44);
            this.btnPath.Name = "btnPath";
            this.btnPath.Size = new System.Drawing.Size(25, 23);
            this.btnPath.TabIndex = 23;
            this.btnPath.Text = "...";
            this.btnPath.UseVisualStyleBackColor = true;
            this.btnPath.Click += new System.EventHandler(this.btnPath_Click);
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(91, 45);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(250, 20);
            this.txtPath.TabIndex = 22;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(6, 45);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(83, 20);
            this.label10.TabIndex = 21;
            this.label10.Text = "File path:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label10.Click += new System.EventHandler(this.label10_Click);
            // 
            // groupRotation
            // 
            this.groupRotation.Controls.Add(this.txtRotX);
            this.groupRotation.Controls.Add(this.label4);
            this.groupRotation.Controls.Add(this.txtRotZ);
            this.groupRotation.Controls.Add(this.label5);
            this.groupRotation.Controls.Add(this.txtRotY);
            this.groupRotation.Controls.Add(this.label1);
            this.groupRotation.Location = new System.Drawing.Point(273, 106);
            this.groupRotation.Margin = new System.Windows.Forms.Padding(2);
            this.groupRotation.Name = "groupRotation";
            this.groupRotation.Padding = new System.Windows.Forms.Padding(2);
            this.groupRotation.Size = new System.Drawing.Size(116, 87);
            this.groupRotation.TabIndex = 20;
            this.groupRotation.TabStop = false;
            this.groupRotation.Text = "Rotation";
            // 
            // txtRotX
            // 
            this.txtRotX.Location = new System.Drawing.Point(32, 17);
            this.txtRotX.Margin = new System.Windows.Forms.Padding(2);
            this.txtRotX.Name = "txtRotX";
            this.txtRotX.Size = new System.Drawing.Size(76, 20);
            this.txtRotX.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 17);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 20);
            this.label4.TabIndex = 1;
            this.label4.Text = "X:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // txtRotZ
            // 
            this.txtRotZ.Location = new System.Drawing.Point(32, 63);
            this.txtRotZ.Margin = new System.Windows.Forms.Padding(2);
            this.txtRotZ.Name = "txtRotZ";
            this.txtRotZ.Size = new System.Drawing.Size(76, 20);
            this.txtRotZ.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 63);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 20);
            this.label5.TabIndex = 5;
            this.label5.Text = "Z:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label5.Click += new System.EventHandler(this.label5_Click);
            // 
            // txtRotY
            // 
            this.txtRotY.Location = new System.Drawing.Point(32, 40);
            this.txtRotY.Margin = new System.Windows.Forms.Padding(2);
            this.txtRotY.Name = "txtRotY";
            this.txtRotY.Size = new System.Drawing.Size(76, 20);
            this.txtRotY.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 40);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "Y:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // groupPosition
            // 
            this.groupPosition.Controls.Add(this.txtPosX);
            this.groupPosition.Controls.Add(this.lblAmbient);
            this.groupPosition.Controls.Add(this.txtPosZ);
            this.groupPosition.Controls.Add(this.lblSpecular);
            this.groupPosition.Controls.Add(this.txtPosY);
            this.groupPosition.Controls.Add(this.lblDiffuse);
            this.groupPosition.Location = new System.Drawing.Point(15, 106);
            this.groupPosition.Margin = new System.Windows.Forms.Padding(2);
            this.groupPosition.Name = "groupPosition";
            this.groupPosition.Padding = new System.Windows.Forms.Padding(2);
            this.groupPosition.Size = new System.Drawing.Size(123, 87);
            this.groupPosition.TabIndex = 7;
            this.groupPosition.TabStop = false;
            this.groupPosition.Text = "Position";
            // 
            // txtPosX
            // 
            this.txtPosX.Location = new System.Drawing.Point(40, 17);
            this.txtPosX.Margin = new System.Windows.Forms.Padding(2);
            this.txtPosX.Name = "txtPosX";
            this.txtPosX.Size = new System.Drawing.Size(76, 20);
            this.txtPosX.TabIndex = 2;
            // 
            // lblAmbient
            // 
            this.lblAmbient.Location = new System.Drawing.Point(8, 17);
            this.lblAmbient.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblAmbient.Name = "lblAmbient";
            this.lblAmbient.Size = new System.Drawing.Size(32, 20);
            this.lblAmbient.TabIndex = 1;
            this.lblAmbient.Text = "X:";
            this.lblAmbient.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblAmbient.Click += new System.EventHandler(this.lblAmbient_Click);
            // 
            // txtPosZ
            // 
            this.txtPosZ.Location = new System.Drawing.Point(40, 63);
            this.txtPosZ.Margin = new System.Windows.Forms.Padding(2);
            this.txtPosZ.Name = "txtPosZ";
            this.txtPosZ.Size = new System.Drawing.Size(76, 20);
            this.txtPosZ.TabIndex = 6;
            // 
            // lblSpecular
            // 
            this.lblSpecular.Location = new System.Drawing.Point(8, 63);
            this.lblSpecular.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSpecular.Name = "lblSpecular";
            this.lblSpecular.Size = new System.Drawing.Size(32, 20);
            this.lblSpecular.TabIndex = 5;
            this.lblSpecular.Text = "Z:";
            this.lblSpecular.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblSpecular.Click += new System.EventHandler(this.lblSpecular_Click);
            // 
            // txtPosY
            // 
            this.txtPosY.Location = new System.Drawing.Point(40, 40);
            this.txtPosY.Margin = new System.Windows.Forms.Padding(2);
            this.txtPosY.Name = "txtPosY";
            this.txtPosY.Size = new System.Drawing.Size(76, 20);
            this.txtPosY.TabIndex = 4;
            // 
            // lblDiffuse
            // 
            this.lblDiffuse.Location = new System.Drawing.Point(8, 40);
            this.lblDiffuse.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDiffuse.Name = "lblDiffuse";
            this.lblDiffuse.Size = new System.Drawing.Size(32, 20);
            this.lblDiffuse.TabIndex = 3;
            this.lblDiffuse.Text = "Y:";
            this.lblDiffuse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDiffuse.Click += new System.EventHandler(this.lblDiffuse_Click);
            // 
            // groupScale
            // 
            this.groupScale.Controls.Add(this.txtScaleX);
            this.groupScale.Controls.Add(this.label2);
            this.groupScale.Controls.Add(this.txtScaleZ);
            this.groupScale.Controls.Add(this.label8);
            this.groupScale.Controls.Add(this.txtScaleY);
            this.groupScale.Controls.Add(this.label9);
            this.groupScale.Location = new System.Drawing.Point(142, 106);
            this.groupScale.Margin = new System.Windows.Forms.Padding(2);
            this.groupScale.Name = "groupScale";
            this.groupScale.Padding = new System.Windows.Forms.Padding(2);
            this.groupScale.Size = new System.Drawing.Size(126, 87);
            this.groupScale.TabIndex = 19;
            this.groupScale.TabStop = false;
            this.groupScale.Text = "Scale";
            // 
            // txtScaleX
            // 
            this.txtScaleX.Location = new System.Drawing.Point(43, 17);
            this.txtScaleX.Margin = new System.Windows.Forms.Padding(2);
            this.txtScaleX.Name = "txtScaleX";
            this.txtScaleX.Size = new System.Drawing.Size(76, 20);
            this.txtScaleX.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 17);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "X:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // txtScaleZ
            // 
            this.txtScaleZ.Location = new System.Drawing.Point(43, 63);
            this.txtScaleZ.Margin = new System.Windows.Forms.Padding(2);
            this.txtScaleZ.Name = "txtScaleZ";
            this.txtScaleZ.Size = new System.Drawing.Size(76, 20);
            this.txtScaleZ.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 63);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(32, 20);
            this.label8.TabIndex = 5;
            this.label8.Text = "Z:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label8.Click += new System.EventHandler(this.label8_Click);
            // 
            // txtScaleY
            // 
            this.txtScaleY.Location = new System.Drawing.Point(43, 40);
            this.txtScaleY.Margin = new System.Windows.Forms.Padding(2);
            this.txtScaleY.Name = "txtScaleY";
            this.txtScaleY.Size = new System.Drawing.Size(76, 20);
            this.txtScaleY.TabIndex = 4;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 40);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(32, 20);
            this.label9.TabIndex = 3;
            this.label9.Text = "Y:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label9.Click += new System.EventHandler(this.label9_Click);
            // 
            // chkLegend
            // 
            this.chkLegend.Location = new System.Drawing.Point(46, 76);
            this.chkLegend.Margin = new System.Windows.Forms.Padding(2);
            this.chkLegend.Name = "chkLegend";
            this.chkLegend.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkLegend.Size = new System.Drawing.Size(208, 20);
            this.chkLegend.TabIndex = 18;
            this.chkLegend.Text = "Show in Legend";
            this.chkLegend.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(296, 412);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click_1);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(210, 412);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 16;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(91, 15);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(250, 20);
            this.txtName.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(21, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 20);
            this.label3.TabIndex = 1;
            this.label3.Text = "Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // grpObjects
            // 
            this.grpObjects.Controls.Add(this.btnDelete);
            this.grpObjects.Controls.Add(this.btnAdd);
            this.grpObjects.Controls.Add(this.lstObjects);
            this.grpObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpObjects.Location = new System.Drawing.Point(0, 0);
            this.grpObjects.Name = "grpObjects";
            this.grpObjects.Size = new System.Drawing.Size(245, 448);
            this.grpObjects.TabIndex = 1;
            this.grpObjects.TabStop = false;
            this.grpObjects.Text = "Objects";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(84, 412);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(59, 23);
            this.btnDelete.TabIndex = 17;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(18, 412);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(51, 23);
            this.btnAdd.TabIndex = 16;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Visible = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lstObjects
            // 
            this.lstObjects.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstObjects.FormattingEnabled = true;
            this.lstObjects.Location = new System.Drawing.Point(3, 16);
            this.lstObjects.Name = "lstObjects";
            this.lstObjects.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstObjects.Size = new System.Drawing.Size(239, 381);
            this.lstObjects.TabIndex = 5;
            this.lstObjects.SelectedIndexChanged += new System.EventHandler(this.lstLabels_SelectedIndexChanged);
            // 
            // frmObject3D_new
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(649, 448);
            this.Controls.Add(this.grpObjects);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmObject3D_new";
            this.Text = "3D Object Layer Properties";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupRotation.ResumeLayout(false);
            this.groupRotation.PerformLayout();
            this.groupPosition.ResumeLayout(false);
            this.groupPosition.PerformLayout();
            this.groupScale.ResumeLayout(false);
            this.groupScale.PerformLayout();
            this.grpObjects.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox grpObjects;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ListBox lstObjects;
        private System.Windows.Forms.CheckBox chkLegend;
        private System.Windows.Forms.GroupBox groupScale;
        private System.Windows.Forms.TextBox txtScaleX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtScaleZ;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtScaleY;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupPosition;
        private System.Windows.Forms.TextBox txtPosX;
        private System.Windows.Forms.Label lblAmbient;
        private System.Windows.Forms.TextBox txtPosZ;
        private System.Windows.Forms.Label lblSpecular;
        private System.Windows.Forms.TextBox txtPosY;
        private System.Windows.Forms.Label lblDiffuse;
        private System.Windows.Forms.GroupBox groupRotation;
        private System.Windows.Forms.TextBox txtRotX;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtRotZ;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtRotY;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnPath;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.CheckBox chkUseTime;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.CheckBox chkColor;
        private EVRALIX.Common.Graphics.Controls.ColorBox colorBox1;
        private System.Windows.Forms.TextBox txtTime;
        private System.Windows.Forms.Label lblTimeControl;
        private System.Windows.Forms.Button btnDuplicate;

    }
}
