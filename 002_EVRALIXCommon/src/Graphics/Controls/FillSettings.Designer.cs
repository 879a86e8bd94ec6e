namespace EVRALIX.Common.Graphics.Controls
{
    partial class FillSettings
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnNumberFormat = new System.Windows.Forms.Button();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.colorBox1 = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.chkReverse = new System.Windows.Forms.CheckBox();
            this.cbxFillColor = new System.Windows.Forms.ComboBox();
            this.chkAutoRange = new System.Windows.Forms.CheckBox();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbxFillStyle = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnNumberFormat);
            this.groupBox2.Controls.Add(this.txtFormat);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.colorBox1);
            this.groupBox2.Controls.Add(this.chkReverse);
            this.groupBox2.Controls.Add(this.cbxFillColor);
            this.groupBox2.Controls.Add(this.chkAutoRange);
            this.groupBox2.Controls.Add(this.txtMaxVal);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.txtMinVal);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.cbxFillStyle);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(397, 168);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Fill Options";
            // 
            // btnNumberFormat
            // 
            this.btnNumberFormat.Location = new System.Drawing.Point(181, 135);
            this.btnNumberFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnNumberFormat.Name = "btnNumberFormat";
            this.btnNumberFormat.Size = new System.Drawing.Size(29, 27);
            this.btnNumberFormat.TabIndex = 26;
            this.btnNumberFormat.Text = "...";
            this.btnNumberFormat.UseVisualStyleBackColor = true;
            this.btnNumberFormat.Click += new System.EventHandler(this.btnNumberFormat_Click);
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(107, 136);
            this.txtFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.ReadOnly = true;
            this.txtFormat.Size = new System.Drawing.Size(66, 23);
            this.txtFormat.TabIndex = 25;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 137);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 23);
            this.label1.TabIndex = 24;
            this.label1.Text = "Legend Format:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // colorBox1
            // 
            this.colorBox1.AnchorSize = new System.Drawing.Size(92, 24);
            this.colorBox1.BackColor = System.Drawing.Color.White;
            this.colorBox1.Color = System.Drawing.Color.White;
            this.colorBox1.DockSide = DropDownControl.DockSideStyle.Left;
            this.colorBox1.Location = new System.Drawing.Point(107, 52);
            this.colorBox1.Margin = new System.Windows.Forms.Padding(2);
            this.colorBox1.Name = "colorBox1";
            this.colorBox1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.colorBox1.Size = new System.Drawing.Size(92, 24);
            this.colorBox1.TabIndex = 21;
            // 
            // chkReverse
            // 
            this.chkReverse.Location = new System.Drawing.Point(250, 80);
            this.chkReverse.Name = "chkReverse";
            this.chkReverse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkReverse.Size = new System.Drawing.Size(141, 23);
            this.chkReverse.TabIndex = 20;
            this.chkReverse.Text = "Reverse";
            this.chkReverse.UseVisualStyleBackColor = true;
            // 
            // cbxFillColor
            // 
            this.cbxFillColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxFillColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFillColor.FormattingEnabled = true;
            this.cbxFillColor.Items.AddRange(new object[] {
            "Transparent",
            "Uniform color",
            "Color shading based on cell values",
            "Color shading based on nodal values"});
            this.cbxFillColor.Location = new System.Drawing.Point(117, 52);
            this.cbxFillColor.Name = "cbxFillColor";
            this.cbxFillColor.Size = new System.Drawing.Size(274, 24);
            this.cbxFillColor.TabIndex = 19;
            this.cbxFillColor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxFillColor_DrawItem);
            // 
            // chkAutoRange
            // 
            this.chkAutoRange.Location = new System.Drawing.Point(37, 80);
            this.chkAutoRange.Name = "chkAutoRange";
            this.chkAutoRange.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkAutoRange.Size = new System.Drawing.Size(216, 23);
            this.chkAutoRange.TabIndex = 18;
            this.chkAutoRange.Text = "Automatic Color Range";
            this.chkAutoRange.UseVisualStyleBackColor = true;
            this.chkAutoRange.CheckedChanged += new System.EventHandler(this.chkAutoRange_CheckedChanged);
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(289, 107);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(102, 23);
            this.txtMaxVal.TabIndex = 17;
            this.txtMaxVal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(209, 107);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 23);
            this.label8.TabIndex = 16;
            this.label8.Text = "Max. Value:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(107, 107);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(102, 23);
            this.txtMinVal.TabIndex = 15;
            this.txtMinVal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(3, 107);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(98, 23);
            this.label7.TabIndex = 14;
            this.label7.Text = "Min. Value:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 53);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 23);
            this.label6.TabIndex = 12;
            this.label6.Text = "Fill Color:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxFillStyle
            // 
            this.cbxFillStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFillStyle.FormattingEnabled = true;
            this.cbxFillStyle.Items.AddRange(new object[] {
            "Transparent",
            "Uniform color",
            "Color shading based on cell values",
            "Color shading based on nodal values"});
            this.cbxFillStyle.Location = new System.Drawing.Point(107, 21);
            this.cbxFillStyle.Name = "cbxFillStyle";
            this.cbxFillStyle.Size = new System.Drawing.Size(284, 23);
            this.cbxFillStyle.TabIndex = 11;
            this.cbxFillStyle.SelectedIndexChanged += new System.EventHandler(this.cbxFillStyle_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(9, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 23);
            this.label5.TabIndex = 10;
            this.label5.Text = "Fill Style:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FillSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Name = "FillSettings";
            this.Size = new System.Drawing.Size(397, 168);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkReverse;
        private System.Windows.Forms.ComboBox cbxFillColor;
        private System.Windows.Forms.CheckBox chkAutoRange;
        private System.Windows.Forms.TextBox txtMaxVal;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtMinVal;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbxFillStyle;
        private System.Windows.Forms.Label label5;
        private ColorBox colorBox1;
        public System.Windows.Forms.Button btnNumberFormat;
        public System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.Label label1;
    }
}
