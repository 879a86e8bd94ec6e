namespace EVRALIX.EFDC
{
    partial class frmGridCoordSys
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
            btnClose = new System.Windows.Forms.Button();
            btnConvert = new System.Windows.Forms.Button();
            grpCoordinateTo = new System.Windows.Forms.GroupBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            rdbMeterOut = new System.Windows.Forms.RadioButton();
            rdbFootOut = new System.Windows.Forms.RadioButton();
            txtLatOut = new System.Windows.Forms.TextBox();
            txtLonOut = new System.Windows.Forms.TextBox();
            txtScaleOut = new System.Windows.Forms.TextBox();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            txtMeridianOut = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            cbxCoordSysOut = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            grpCoordinateFrom = new System.Windows.Forms.GroupBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            rdbMeterIn = new System.Windows.Forms.RadioButton();
            rdbFootIn = new System.Windows.Forms.RadioButton();
            txtLatIn = new System.Windows.Forms.TextBox();
            txtLonIn = new System.Windows.Forms.TextBox();
            txtScaleIn = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            txtMeridianIn = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            cbxCoordSysIn = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            grpCoordinateTo.SuspendLayout();
            groupBox2.SuspendLayout();
            grpCoordinateFrom.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btnClose
            // 
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            btnClose.Location = new System.Drawing.Point(255, 392);
            btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(87, 26);
            btnClose.TabIndex = 7;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // btnConvert
            // 
            btnConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            btnConvert.Location = new System.Drawing.Point(107, 392);
            btnConvert.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnConvert.Name = "btnConvert";
            btnConvert.Size = new System.Drawing.Size(87, 26);
            btnConvert.TabIndex = 6;
            btnConvert.Text = "Convert";
            btnConvert.UseVisualStyleBackColor = true;
            btnConvert.Click += btnConvert_Click;
            // 
            // grpCoordinateTo
            // 
            grpCoordinateTo.Controls.Add(groupBox2);
            grpCoordinateTo.Controls.Add(txtLatOut);
            grpCoordinateTo.Controls.Add(txtLonOut);
            grpCoordinateTo.Controls.Add(txtScaleOut);
            grpCoordinateTo.Controls.Add(label12);
            grpCoordinateTo.Controls.Add(label13);
            grpCoordinateTo.Controls.Add(label14);
            grpCoordinateTo.Controls.Add(txtMeridianOut);
            grpCoordinateTo.Controls.Add(label15);
            grpCoordinateTo.Controls.Add(cbxCoordSysOut);
            grpCoordinateTo.Controls.Add(label2);
            grpCoordinateTo.Location = new System.Drawing.Point(12, 196);
            grpCoordinateTo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpCoordinateTo.Name = "grpCoordinateTo";
            grpCoordinateTo.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpCoordinateTo.Size = new System.Drawing.Size(381, 178);
            grpCoordinateTo.TabIndex = 5;
            grpCoordinateTo.TabStop = false;
            grpCoordinateTo.Text = "Convert to Coordinate System";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rdbMeterOut);
            groupBox2.Controls.Add(rdbFootOut);
            groupBox2.Location = new System.Drawing.Point(260, 56);
            groupBox2.Margin = new System.Windows.Forms.Padding(2);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding(2);
            groupBox2.Size = new System.Drawing.Size(110, 77);
            groupBox2.TabIndex = 8;
            groupBox2.TabStop = false;
            groupBox2.Text = "Units";
            // 
            // rdbMeterOut
            // 
            rdbMeterOut.AutoSize = true;
            rdbMeterOut.Checked = true;
            rdbMeterOut.Location = new System.Drawing.Point(19, 21);
            rdbMeterOut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            rdbMeterOut.Name = "rdbMeterOut";
            rdbMeterOut.Size = new System.Drawing.Size(56, 19);
            rdbMeterOut.TabIndex = 8;
            rdbMeterOut.TabStop = true;
            rdbMeterOut.Tag = "1";
            rdbMeterOut.Text = "Meter";
            rdbMeterOut.UseVisualStyleBackColor = true;
            // 
            // rdbFootOut
            // 
            rdbFootOut.AutoSize = true;
            rdbFootOut.Location = new System.Drawing.Point(19, 47);
            rdbFootOut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            rdbFootOut.Name = "rdbFootOut";
            rdbFootOut.Size = new System.Drawing.Size(49, 19);
            rdbFootOut.TabIndex = 9;
            rdbFootOut.Tag = "2";
            rdbFootOut.Text = "Foot";
            rdbFootOut.UseVisualStyleBackColor = true;
            // 
            // txtLatOut
            // 
            txtLatOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtLatOut.Location = new System.Drawing.Point(154, 112);
            txtLatOut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtLatOut.Name = "txtLatOut";
            txtLatOut.Size = new System.Drawing.Size(82, 23);
            txtLatOut.TabIndex = 35;
            txtLatOut.Text = "0";
            txtLatOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLonOut
            // 
            txtLonOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtLonOut.Location = new System.Drawing.Point(154, 82);
            txtLonOut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtLonOut.Name = "txtLonOut";
            txtLonOut.Size = new System.Drawing.Size(82, 23);
            txtLonOut.TabIndex = 34;
            txtLonOut.Text = "500000";
            txtLonOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtScaleOut
            // 
            txtScaleOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtScaleOut.Location = new System.Drawing.Point(154, 143);
            txtScaleOut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtScaleOut.Name = "txtScaleOut";
            txtScaleOut.Size = new System.Drawing.Size(82, 23);
            txtScaleOut.TabIndex = 33;
            txtScaleOut.Text = "0.9996";
            txtScaleOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label12
            // 
            label12.Location = new System.Drawing.Point(30, 142);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(119, 23);
            label12.TabIndex = 32;
            label12.Text = "Scale Factor:";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(21, 110);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(128, 23);
            label13.TabIndex = 30;
            label13.Text = "False Northing:";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(26, 80);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(123, 23);
            label14.TabIndex = 28;
            label14.Text = "False Easting:";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMeridianOut
            // 
            txtMeridianOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtMeridianOut.Location = new System.Drawing.Point(154, 53);
            txtMeridianOut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtMeridianOut.Name = "txtMeridianOut";
            txtMeridianOut.Size = new System.Drawing.Size(82, 23);
            txtMeridianOut.TabIndex = 27;
            txtMeridianOut.Text = "105";
            txtMeridianOut.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(12, 52);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(138, 23);
            label15.TabIndex = 26;
            label15.Text = "Central Meridian:";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCoordSysOut
            // 
            cbxCoordSysOut.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxCoordSysOut.FormattingEnabled = true;
            cbxCoordSysOut.Location = new System.Drawing.Point(154, 22);
            cbxCoordSysOut.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            cbxCoordSysOut.Name = "cbxCoordSysOut";
            cbxCoordSysOut.Size = new System.Drawing.Size(220, 23);
            cbxCoordSysOut.TabIndex = 3;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(61, 22);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(89, 23);
            label2.TabIndex = 2;
            label2.Text = "System:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpCoordinateFrom
            // 
            grpCoordinateFrom.Controls.Add(groupBox1);
            grpCoordinateFrom.Controls.Add(txtLatIn);
            grpCoordinateFrom.Controls.Add(txtLonIn);
            grpCoordinateFrom.Controls.Add(txtScaleIn);
            grpCoordinateFrom.Controls.Add(label10);
            grpCoordinateFrom.Controls.Add(label8);
            grpCoordinateFrom.Controls.Add(label9);
            grpCoordinateFrom.Controls.Add(txtMeridianIn);
            grpCoordinateFrom.Controls.Add(label7);
            grpCoordinateFrom.Controls.Add(cbxCoordSysIn);
            grpCoordinateFrom.Controls.Add(label1);
            grpCoordinateFrom.Location = new System.Drawing.Point(12, 13);
            grpCoordinateFrom.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpCoordinateFrom.Name = "grpCoordinateFrom";
            grpCoordinateFrom.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            grpCoordinateFrom.Size = new System.Drawing.Size(381, 176);
            grpCoordinateFrom.TabIndex = 4;
            grpCoordinateFrom.TabStop = false;
            grpCoordinateFrom.Text = "Convert from Coordinate System";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rdbMeterIn);
            groupBox1.Controls.Add(rdbFootIn);
            groupBox1.Location = new System.Drawing.Point(260, 53);
            groupBox1.Margin = new System.Windows.Forms.Padding(2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(2);
            groupBox1.Size = new System.Drawing.Size(110, 84);
            groupBox1.TabIndex = 8;
            groupBox1.TabStop = false;
            groupBox1.Text = "Units";
            // 
            // rdbMeterIn
            // 
            rdbMeterIn.AutoSize = true;
            rdbMeterIn.Checked = true;
            rdbMeterIn.Location = new System.Drawing.Point(16, 21);
            rdbMeterIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            rdbMeterIn.Name = "rdbMeterIn";
            rdbMeterIn.Size = new System.Drawing.Size(56, 19);
            rdbMeterIn.TabIndex = 4;
            rdbMeterIn.TabStop = true;
            rdbMeterIn.Tag = "1";
            rdbMeterIn.Text = "Meter";
            rdbMeterIn.UseVisualStyleBackColor = true;
            // 
            // rdbFootIn
            // 
            rdbFootIn.AutoSize = true;
            rdbFootIn.Location = new System.Drawing.Point(16, 47);
            rdbFootIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            rdbFootIn.Name = "rdbFootIn";
            rdbFootIn.Size = new System.Drawing.Size(49, 19);
            rdbFootIn.TabIndex = 5;
            rdbFootIn.Tag = "2";
            rdbFootIn.Text = "Foot";
            rdbFootIn.UseVisualStyleBackColor = true;
            // 
            // txtLatIn
            // 
            txtLatIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtLatIn.Location = new System.Drawing.Point(154, 112);
            txtLatIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtLatIn.Name = "txtLatIn";
            txtLatIn.Size = new System.Drawing.Size(82, 23);
            txtLatIn.TabIndex = 34;
            txtLatIn.Text = "0";
            txtLatIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLonIn
            // 
            txtLonIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtLonIn.Location = new System.Drawing.Point(154, 82);
            txtLonIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtLonIn.Name = "txtLonIn";
            txtLonIn.Size = new System.Drawing.Size(82, 23);
            txtLonIn.TabIndex = 34;
            txtLonIn.Text = "500000";
            txtLonIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtScaleIn
            // 
            txtScaleIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtScaleIn.Location = new System.Drawing.Point(154, 142);
            txtScaleIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtScaleIn.Name = "txtScaleIn";
            txtScaleIn.Size = new System.Drawing.Size(82, 23);
            txtScaleIn.TabIndex = 19;
            txtScaleIn.Text = "0.9996";
            txtScaleIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(30, 140);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(119, 23);
            label10.TabIndex = 18;
            label10.Text = "Scale Factor:";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(21, 110);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(128, 23);
            label8.TabIndex = 16;
            label8.Text = "False Northing:";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(26, 80);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(123, 23);
            label9.TabIndex = 14;
            label9.Text = "False Easting:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMeridianIn
            // 
            txtMeridianIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            txtMeridianIn.Location = new System.Drawing.Point(154, 53);
            txtMeridianIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtMeridianIn.Name = "txtMeridianIn";
            txtMeridianIn.Size = new System.Drawing.Size(82, 23);
            txtMeridianIn.TabIndex = 13;
            txtMeridianIn.Text = "105";
            txtMeridianIn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(12, 52);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(138, 23);
            label7.TabIndex = 12;
            label7.Text = "Central Meridian:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCoordSysIn
            // 
            cbxCoordSysIn.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            cbxCoordSysIn.FormattingEnabled = true;
            cbxCoordSysIn.Location = new System.Drawing.Point(154, 22);
            cbxCoordSysIn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            cbxCoordSysIn.Name = "cbxCoordSysIn";
            cbxCoordSysIn.Size = new System.Drawing.Size(220, 23);
            cbxCoordSysIn.TabIndex = 1;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(61, 20);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(89, 23);
            label1.TabIndex = 0;
            label1.Text = "System:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmGridCoordSys
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(408, 439);
            Controls.Add(btnClose);
            Controls.Add(btnConvert);
            Controls.Add(grpCoordinateTo);
            Controls.Add(grpCoordinateFrom);
            Margin = new System.Windows.Forms.Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmGridCoordSys";
            Text = "Convert Grid Coordinates";
            grpCoordinateTo.ResumeLayout(false);
            grpCoordinateTo.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            grpCoordinateFrom.ResumeLayout(false);
            grpCoordinateFrom.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.GroupBox grpCoordinateTo;
        private System.Windows.Forms.TextBox txtLatOut;
        private System.Windows.Forms.TextBox txtLonOut;
        private System.Windows.Forms.TextBox txtScaleOut;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtMeridianOut;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.RadioButton rdbFootOut;
        private System.Windows.Forms.RadioButton rdbMeterOut;
        private System.Windows.Forms.ComboBox cbxCoordSysOut;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpCoordinateFrom;
        private System.Windows.Forms.TextBox txtLatIn;
        private System.Windows.Forms.TextBox txtLonIn;
        private System.Windows.Forms.TextBox txtScaleIn;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtMeridianIn;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton rdbFootIn;
        private System.Windows.Forms.RadioButton rdbMeterIn;
        private System.Windows.Forms.ComboBox cbxCoordSysIn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
