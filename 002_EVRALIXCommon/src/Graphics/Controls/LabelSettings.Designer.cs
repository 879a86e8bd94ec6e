namespace EVRALIX.Common.Graphics.Controls
{
    partial class LabelSettings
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
            this.optAlign = new AlignmentOptions();
            this.cbxText = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxFill = new EVRALIX.Common.Graphics.Controls.ColorBox();
            this.optOutline = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.btnFont = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // optAlign
            // 
            this.optAlign.Caption = "Alignment";
            this.optAlign.Horizontal = System.Windows.Forms.HorizontalAlignment.Left;
            this.optAlign.Location = new System.Drawing.Point(23, 101);
            this.optAlign.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.optAlign.Name = "optAlign";
            this.optAlign.Size = new System.Drawing.Size(315, 285);
            this.optAlign.TabIndex = 0;
            this.optAlign.Value = 0;
            this.optAlign.Vertical = System.Windows.Forms.VisualStyles.VerticalAlignment.Top;
            // 
            // cbxText
            // 
            this.cbxText.AnchorSize = new System.Drawing.Size(162, 51);
            this.cbxText.BackColor = System.Drawing.Color.White;
            this.cbxText.Color = System.Drawing.Color.White;
            this.cbxText.DockSide = DropDownControl.DockSideStyle.Left;
            this.cbxText.Location = new System.Drawing.Point(706, 42);
            this.cbxText.Margin = new System.Windows.Forms.Padding(4, 5, 4, 8);
            this.cbxText.Name = "cbxText";
            this.cbxText.Padding = new System.Windows.Forms.Padding(0, 0, 4, 5);
            this.cbxText.Size = new System.Drawing.Size(162, 51);
            this.cbxText.TabIndex = 1;
            this.cbxText.ColorChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(462, 42);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(237, 51);
            this.label1.TabIndex = 2;
            this.label1.Text = "Text Color:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(381, 115);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(316, 51);
            this.label2.TabIndex = 2;
            this.label2.Text = "Background Color:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxFill
            // 
            this.cbxFill.AnchorSize = new System.Drawing.Size(162, 51);
            this.cbxFill.BackColor = System.Drawing.Color.White;
            this.cbxFill.Color = System.Drawing.Color.White;
            this.cbxFill.DockSide = DropDownControl.DockSideStyle.Left;
            this.cbxFill.Location = new System.Drawing.Point(706, 115);
            this.cbxFill.Margin = new System.Windows.Forms.Padding(4, 5, 4, 8);
            this.cbxFill.Name = "cbxFill";
            this.cbxFill.Padding = new System.Windows.Forms.Padding(0, 0, 4, 5);
            this.cbxFill.Size = new System.Drawing.Size(162, 51);
            this.cbxFill.TabIndex = 1;
            this.cbxFill.ColorChanged += new System.EventHandler(this.OnSettingChanged);
            // 
            // optOutline
            // 
            this.optOutline.Caption = "Outline Settings";
            this.optOutline.Location = new System.Drawing.Point(351, 195);
            this.optOutline.Margin = new System.Windows.Forms.Padding(9, 10, 9, 10);
            this.optOutline.Name = "optOutline";
            this.optOutline.SelectedIndex = -1;
            this.optOutline.Size = new System.Drawing.Size(555, 178);
            this.optOutline.TabIndex = 3;
            // 
            // btnFont
            // 
            this.btnFont.Location = new System.Drawing.Point(23, 42);
            this.btnFont.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(121, 54);
            this.btnFont.TabIndex = 4;
            this.btnFont.Text = "Font";
            this.btnFont.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnFont);
            this.groupBox1.Controls.Add(this.optAlign);
            this.groupBox1.Controls.Add(this.optOutline);
            this.groupBox1.Controls.Add(this.cbxText);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbxFill);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(906, 403);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Label Settings";
            // 
            // LabelSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "LabelSettings";
            this.Size = new System.Drawing.Size(906, 403);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private AlignmentOptions optAlign;
        private ColorBox cbxText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private ColorBox cbxFill;
        private LineSettings optOutline;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
