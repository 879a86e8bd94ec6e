using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
partial class frmTaylorSettings
{
    private IContainer components;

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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(frmTaylorSettings));
        this.btnStdev = new Button();
        this.btnCorrel = new Button();
        this.btnCRMSD = new Button();
        this.btnAxis = new Button();
        this.groupBox1 = new GroupBox();
        this.groupBox2 = new GroupBox();
        this.txtLegend = new Button();
        this.btnCC = new Button();
        this.btnTitle = new Button();
        this.btnNumber = new Button();
        this.label1 = new Label();
        this.txtStdev = new TextBox();
        this.label2 = new Label();
        this.txtCRMSD = new TextBox();
        this.btnCancel = new Button();
        this.btnOK = new Button();
        this.chkLabels = new CheckBox();
        this.chkLegend = new CheckBox();
        this.label3 = new Label();
        this.txtStdTitle = new TextBox();
        this.label4 = new Label();
        this.txtCorrelTitle = new TextBox();
        this.groupBox1.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.SuspendLayout();
        
        this.btnStdev.Location = new Point(16, 73);
        this.btnStdev.Margin = new Padding(2);
        this.btnStdev.Name = "btnStdev";
        this.btnStdev.Size = new Size(158, 25);
        this.btnStdev.TabIndex = 0;
        this.btnStdev.Tag = "1";
        this.btnStdev.Text = "Stdev Grid Lines";
        this.btnStdev.UseVisualStyleBackColor = true;
        this.btnStdev.Click += new EventHandler(this.btnPen_Click);
        
        this.btnCorrel.Location = new Point(16, 115);
        this.btnCorrel.Margin = new Padding(2);
        this.btnCorrel.Name = "btnCorrel";
        this.btnCorrel.Size = new Size(158, 25);
        this.btnCorrel.TabIndex = 0;
        this.btnCorrel.Tag = "2";
        this.btnCorrel.Text = "Correlation Grid Lines";
        this.btnCorrel.UseVisualStyleBackColor = true;
        this.btnCorrel.Click += new EventHandler(this.btnPen_Click);
        
        this.btnCRMSD.Location = new Point(16, 160);
        this.btnCRMSD.Margin = new Padding(2);
        this.btnCRMSD.Name = "btnCRMSD";
        this.btnCRMSD.Size = new Size(158, 25);
        this.btnCRMSD.TabIndex = 0;
        this.btnCRMSD.Tag = "3";
        this.btnCRMSD.Text = "CRMSD Grid Lines";
        this.btnCRMSD.UseVisualStyleBackColor = true;
        this.btnCRMSD.Click += new EventHandler(this.btnPen_Click);
        
        this.btnAxis.Location = new Point(16, 29);
        this.btnAxis.Margin = new Padding(2);
        this.btnAxis.Name = "btnAxis";
        this.btnAxis.Size = new Size(158, 25);
        this.btnAxis.TabIndex = 0;
        this.btnAxis.Tag = "0";
        this.btnAxis.Text = "Axis Lines";
        this.btnAxis.UseVisualStyleBackColor = true;
        this.btnAxis.Click += new EventHandler(this.btnPen_Click);
        
        this.groupBox1.Controls.Add(this.btnAxis);
        this.groupBox1.Controls.Add(this.btnStdev);
        this.groupBox1.Controls.Add(this.btnCRMSD);
        this.groupBox1.Controls.Add(this.btnCorrel);
        this.groupBox1.Location = new Point(12, 148);
        this.groupBox1.Margin = new Padding(2);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Padding = new Padding(2);
        this.groupBox1.Size = new Size(192, 204);
        this.groupBox1.TabIndex = 1;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Line Styles";
        
        this.groupBox2.Controls.Add(this.txtLegend);
        this.groupBox2.Controls.Add(this.btnCC);
        this.groupBox2.Controls.Add(this.btnTitle);
        this.groupBox2.Controls.Add(this.btnNumber);
        this.groupBox2.Location = new Point(210, 148);
        this.groupBox2.Margin = new Padding(2);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.Padding = new Padding(2);
        this.groupBox2.Size = new Size(192, 204);
        this.groupBox2.TabIndex = 1;
        this.groupBox2.TabStop = false;
        this.groupBox2.Text = "Font Styles";
        
        this.txtLegend.Location = new Point(19, 160);
        this.txtLegend.Margin = new Padding(2);
        this.txtLegend.Name = "txtLegend";
        this.txtLegend.Size = new Size(158, 25);
        this.txtLegend.TabIndex = 0;
        this.txtLegend.Tag = "3";
        this.txtLegend.Text = "Legend Font";
        this.txtLegend.UseVisualStyleBackColor = true;
        this.txtLegend.Click += new EventHandler(this.btnFont_Click);
        
        this.btnCC.Location = new Point(19, 112);
        this.btnCC.Margin = new Padding(2);
        this.btnCC.Name = "btnCC";
        this.btnCC.Size = new Size(158, 25);
        this.btnCC.TabIndex = 0;
        this.btnCC.Tag = "2";
        this.btnCC.Text = "Correlation Font";
        this.btnCC.UseVisualStyleBackColor = true;
        this.btnCC.Click += new EventHandler(this.btnFont_Click);
        
        this.btnTitle.Location = new Point(19, 68);
        this.btnTitle.Margin = new Padding(2);
        this.btnTitle.Name = "btnTitle";
        this.btnTitle.Size = new Size(158, 25);
        this.btnTitle.TabIndex = 0;
        this.btnTitle.Tag = "1";
        this.btnTitle.Text = "Axis Title Font";
        this.btnTitle.UseVisualStyleBackColor = true;
        this.btnTitle.Click += new EventHandler(this.btnFont_Click);
        
        this.btnNumber.Location = new Point(19, 25);
        this.btnNumber.Margin = new Padding(2);
        this.btnNumber.Name = "btnNumber";
        this.btnNumber.Size = new Size(158, 25);
        this.btnNumber.TabIndex = 0;
        this.btnNumber.Tag = "0";
        this.btnNumber.Text = "Number Font";
        this.btnNumber.UseVisualStyleBackColor = true;
        this.btnNumber.Click += new EventHandler(this.btnFont_Click);
        
        this.label1.AutoSize = true;
        this.label1.Location = new Point(24, 27);
        this.label1.Margin = new Padding(2, 0, 2, 0);
        this.label1.Name = "label1";
        this.label1.Size = new Size(84, 15);
        this.label1.TabIndex = 2;
        this.label1.Text = "Stdev. Interval:";
        
        this.txtStdev.Location = new Point(117, 23);
        this.txtStdev.Margin = new Padding(2);
        this.txtStdev.Name = "txtStdev";
        this.txtStdev.Size = new Size(88, 23);
        this.txtStdev.TabIndex = 3;
        
        this.label2.AutoSize = true;
        this.label2.Location = new Point(16, 54);
        this.label2.Margin = new Padding(2, 0, 2, 0);
        this.label2.Name = "label2";
        this.label2.Size = new Size(92, 15);
        this.label2.TabIndex = 2;
        this.label2.Text = "CRMSD Interval:";
        
        this.txtCRMSD.Location = new Point(117, 50);
        this.txtCRMSD.Margin = new Padding(2);
        this.txtCRMSD.Name = "txtCRMSD";
        this.txtCRMSD.Size = new Size(88, 23);
        this.txtCRMSD.TabIndex = 3;
        
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.btnCancel.Location = new Point(317, 367);
        this.btnCancel.Margin = new Padding(2);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new Size(70, 25);
        this.btnCancel.TabIndex = 4;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        
        this.btnOK.DialogResult = DialogResult.OK;
        this.btnOK.Location = new Point(210, 367);
        this.btnOK.Margin = new Padding(2);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new Size(70, 25);
        this.btnOK.TabIndex = 5;
        this.btnOK.Text = "OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new EventHandler(this.btnOK_Click);
        
        this.chkLabels.AutoSize = true;
        this.chkLabels.Location = new Point(292, 25);
        this.chkLabels.Margin = new Padding(2);
        this.chkLabels.Name = "chkLabels";
        this.chkLabels.Size = new Size(91, 19);
        this.chkLabels.TabIndex = 6;
        this.chkLabels.Text = "Show Labels";
        this.chkLabels.UseVisualStyleBackColor = true;
        
        this.chkLegend.AutoSize = true;
        this.chkLegend.Location = new Point(292, 52);
        this.chkLegend.Margin = new Padding(2);
        this.chkLegend.Name = "chkLegend";
        this.chkLegend.Size = new Size(97, 19);
        this.chkLegend.TabIndex = 6;
        this.chkLegend.Text = "Show Legend";
        this.chkLegend.UseVisualStyleBackColor = true;
        
        this.label3.AutoSize = true;
        this.label3.Location = new Point(40, 80);
        this.label3.Margin = new Padding(2, 0, 2, 0);
        this.label3.Name = "label3";
        this.label3.Size = new Size(68, 15);
        this.label3.TabIndex = 2;
        this.label3.Text = "Stdev. Title:";
        
        this.txtStdTitle.Location = new Point(117, 76);
        this.txtStdTitle.Margin = new Padding(2);
        this.txtStdTitle.Name = "txtStdTitle";
        this.txtStdTitle.Size = new Size(275, 23);
        this.txtStdTitle.TabIndex = 3;
        
        this.label4.AutoSize = true;
        this.label4.Location = new Point(37, 107);
        this.label4.Margin = new Padding(2, 0, 2, 0);
        this.label4.Name = "label4";
        this.label4.Size = new Size(71, 15);
        this.label4.TabIndex = 2;
        this.label4.Text = "Correl. Title:";
        
        this.txtCorrelTitle.Location = new Point(117, 103);
        this.txtCorrelTitle.Margin = new Padding(2);
        this.txtCorrelTitle.Name = "txtCorrelTitle";
        this.txtCorrelTitle.Size = new Size(275, 23);
        this.txtCorrelTitle.TabIndex = 3;
        
        this.AutoScaleDimensions = new SizeF(7F, 15F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(415, 408);
        this.Controls.Add(this.chkLegend);
        this.Controls.Add(this.chkLabels);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.txtCorrelTitle);
        this.Controls.Add(this.txtCRMSD);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.txtStdTitle);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.txtStdev);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.groupBox1);
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.Margin = new Padding(2);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmTaylorSettings";
        this.Text = "Taylor Diagram Settings";
        this.groupBox1.ResumeLayout(false);
        this.groupBox2.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private System.Windows.Forms.Button btnStdev;
    private System.Windows.Forms.Button btnCorrel;
    private System.Windows.Forms.Button btnCRMSD;
    private System.Windows.Forms.Button btnAxis;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Button btnCC;
    private System.Windows.Forms.Button btnTitle;
    private System.Windows.Forms.Button btnNumber;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtStdev;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtCRMSD;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button txtLegend;
    private System.Windows.Forms.CheckBox chkLabels;
    private System.Windows.Forms.CheckBox chkLegend;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox txtStdTitle;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txtCorrelTitle;
}
}
