namespace EVRALIX.Common.Graphics.Controls;

partial class MarkerSettings
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Panel pnlPreview;
    private System.Windows.Forms.NumericUpDown nudSize;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ComboBox cboType;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.NumericUpDown nudOutline;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private ColorBox cbxOutline;
    private ColorBox cbxFill;
    private System.Windows.Forms.RadioButton rdbPixels;
    private System.Windows.Forms.RadioButton rdbMeters;
    private System.Windows.Forms.CheckBox chkOpenGLPoint;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        groupBox1 = new System.Windows.Forms.GroupBox();
        pnlPreview = new System.Windows.Forms.Panel();
        nudSize = new System.Windows.Forms.NumericUpDown();
        label2 = new System.Windows.Forms.Label();
        label3 = new System.Windows.Forms.Label();
        label1 = new System.Windows.Forms.Label();
        cboType = new System.Windows.Forms.ComboBox();
        groupBox2 = new System.Windows.Forms.GroupBox();
        chkOpenGLPoint = new System.Windows.Forms.CheckBox();
        rdbPixels = new System.Windows.Forms.RadioButton();
        rdbMeters = new System.Windows.Forms.RadioButton();
        cbxOutline = new ColorBox();
        cbxFill = new ColorBox();
        nudOutline = new System.Windows.Forms.NumericUpDown();
        label5 = new System.Windows.Forms.Label();
        label4 = new System.Windows.Forms.Label();
        groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)nudSize).BeginInit();
        groupBox2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)nudOutline).BeginInit();
        SuspendLayout();
        // 
        // groupBox1
        // 
        groupBox1.Controls.Add(pnlPreview);
        groupBox1.Dock = System.Windows.Forms.DockStyle.Right;
        groupBox1.Location = new System.Drawing.Point(378, 0);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new System.Drawing.Size(121, 166);
        groupBox1.TabIndex = 65;
        groupBox1.TabStop = false;
        groupBox1.Text = "Preview";
        // 
        // pnlPreview
        // 
        pnlPreview.Dock = System.Windows.Forms.DockStyle.Fill;
        pnlPreview.Location = new System.Drawing.Point(3, 19);
        pnlPreview.Name = "pnlPreview";
        pnlPreview.Size = new System.Drawing.Size(115, 144);
        pnlPreview.TabIndex = 0;
        pnlPreview.Paint += pnlPreview_Paint;
        // 
        // nudSize
        // 
        nudSize.DecimalPlaces = 1;
        nudSize.Location = new System.Drawing.Point(109, 70);
        nudSize.Name = "nudSize";
        nudSize.Size = new System.Drawing.Size(50, 23);
        nudSize.TabIndex = 63;
        nudSize.Value = new decimal(new int[] { 9, 0, 0, 0 });
        nudSize.ValueChanged += nudSize_ValueChanged;
        // 
        // label2
        // 
        label2.Location = new System.Drawing.Point(6, 129);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(100, 23);
        label2.TabIndex = 61;
        label2.Text = "Outline Color:";
        label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        label2.Click += label2_Click;
        // 
        // label3
        // 
        label3.Location = new System.Drawing.Point(28, 39);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(78, 23);
        label3.TabIndex = 59;
        label3.Text = "Style:";
        label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        label3.Click += label3_Click;
        // 
        // label1
        // 
        label1.Location = new System.Drawing.Point(47, 70);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(60, 23);
        label1.TabIndex = 60;
        label1.Text = "Size:";
        label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        label1.Click += label1_Click;
        // 
        // cboType
        // 
        cboType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
        cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        cboType.FormattingEnabled = true;
        cboType.Location = new System.Drawing.Point(109, 39);
        cboType.Name = "cboType";
        cboType.Size = new System.Drawing.Size(237, 24);
        cboType.TabIndex = 58;
        cboType.DrawItem += cboType_DrawItem;
        cboType.SelectedIndexChanged += cboType_SelectedIndexChanged;
        // 
        // groupBox2
        // 
        groupBox2.Controls.Add(chkOpenGLPoint);
        groupBox2.Controls.Add(rdbPixels);
        groupBox2.Controls.Add(rdbMeters);
        groupBox2.Controls.Add(cbxOutline);
        groupBox2.Controls.Add(cbxFill);
        groupBox2.Controls.Add(cboType);
        groupBox2.Controls.Add(label3);
        groupBox2.Controls.Add(nudOutline);
        groupBox2.Controls.Add(nudSize);
        groupBox2.Controls.Add(label5);
        groupBox2.Controls.Add(label1);
        groupBox2.Controls.Add(label4);
        groupBox2.Controls.Add(label2);
        groupBox2.Dock = System.Windows.Forms.DockStyle.Left;
        groupBox2.Location = new System.Drawing.Point(0, 0);
        groupBox2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
        groupBox2.Name = "groupBox2";
        groupBox2.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
        groupBox2.Size = new System.Drawing.Size(369, 166);
        groupBox2.TabIndex = 68;
        groupBox2.TabStop = false;
        groupBox2.Text = "Symbol Settings";
        // 
        // chkOpenGLPoint
        // 
        chkOpenGLPoint.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
        chkOpenGLPoint.Location = new System.Drawing.Point(139, 13);
        chkOpenGLPoint.Name = "chkOpenGLPoint";
        chkOpenGLPoint.Size = new System.Drawing.Size(208, 25);
        chkOpenGLPoint.TabIndex = 66;
        chkOpenGLPoint.Text = "OpenGL Point";
        chkOpenGLPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        chkOpenGLPoint.UseVisualStyleBackColor = true;
        chkOpenGLPoint.CheckedChanged += chkOpenGLPoint_CheckedChanged;
        // 
        // rdbPixels
        // 
        rdbPixels.AutoSize = true;
        rdbPixels.Checked = true;
        rdbPixels.Location = new System.Drawing.Point(182, 70);
        rdbPixels.Name = "rdbPixels";
        rdbPixels.Size = new System.Drawing.Size(55, 19);
        rdbPixels.TabIndex = 64;
        rdbPixels.TabStop = true;
        rdbPixels.Text = "Pixels";
        rdbPixels.UseVisualStyleBackColor = true;
        rdbPixels.CheckedChanged += rdbPixels_CheckedChanged;
        // 
        // rdbMeters
        // 
        rdbMeters.AutoSize = true;
        rdbMeters.Location = new System.Drawing.Point(265, 70);
        rdbMeters.Name = "rdbMeters";
        rdbMeters.Size = new System.Drawing.Size(61, 19);
        rdbMeters.TabIndex = 65;
        rdbMeters.Text = "Meters";
        rdbMeters.UseVisualStyleBackColor = true;
        // 
        // cbxOutline
        // 
        cbxOutline.AnchorSize = new System.Drawing.Size(50, 23);
        cbxOutline.BackColor = System.Drawing.Color.White;
        cbxOutline.Color = System.Drawing.Color.White;
        cbxOutline.DockSide = DropDownControl.DockSideStyle.Left;
        cbxOutline.Location = new System.Drawing.Point(109, 129);
        cbxOutline.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
        cbxOutline.Name = "cbxOutline";
        cbxOutline.Size = new System.Drawing.Size(50, 23);
        cbxOutline.TabIndex = 0;
        cbxOutline.ColorChanged += cbxOutline_ColorChanged;
        cbxOutline.Load += cbxOutline_Load;
        // 
        // cbxFill
        // 
        cbxFill.AnchorSize = new System.Drawing.Size(50, 23);
        cbxFill.BackColor = System.Drawing.Color.White;
        cbxFill.Color = System.Drawing.Color.White;
        cbxFill.DockSide = DropDownControl.DockSideStyle.Left;
        cbxFill.Location = new System.Drawing.Point(109, 100);
        cbxFill.Margin = new System.Windows.Forms.Padding(2, 2, 2, 3);
        cbxFill.Name = "cbxFill";
        cbxFill.Size = new System.Drawing.Size(50, 23);
        cbxFill.TabIndex = 0;
        cbxFill.ColorChanged += cbxFill_ColorChanged;
        cbxFill.Load += cbxFill_Load;
        // 
        // nudOutline
        // 
        nudOutline.DecimalPlaces = 1;
        nudOutline.Location = new System.Drawing.Point(313, 129);
        nudOutline.Name = "nudOutline";
        nudOutline.Size = new System.Drawing.Size(50, 23);
        nudOutline.TabIndex = 63;
        nudOutline.Value = new decimal(new int[] { 1, 0, 0, 0 });
        nudOutline.ValueChanged += nudSize_ValueChanged;
        // 
        // label5
        // 
        label5.Location = new System.Drawing.Point(165, 129);
        label5.Name = "label5";
        label5.Size = new System.Drawing.Size(146, 23);
        label5.TabIndex = 60;
        label5.Text = "Outline Thickness:";
        label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // label4
        // 
        label4.Location = new System.Drawing.Point(28, 100);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(78, 23);
        label4.TabIndex = 61;
        label4.Text = "Fill Color:";
        label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        label4.Click += label4_Click;
        // 
        // MarkerSettings
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(groupBox2);
        Controls.Add(groupBox1);
        Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
        Name = "MarkerSettings";
        Size = new System.Drawing.Size(499, 166);
        groupBox1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)nudSize).EndInit();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)nudOutline).EndInit();
        ResumeLayout(false);
    }
}
