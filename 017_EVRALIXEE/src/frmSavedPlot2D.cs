/*
 * Shows a fixed-size dialog with a plot-count box and two buttons in a group box, and keeps a
 * model reference passed in through SetControls.
 */
using EVRALIX.Common;
using EVRALIX.EFDC;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class frmSavedPlot2D : frmBase
    {
        private EVRALIX.EFDC.Model m_model;
        private IContainer components;
        private GroupBox groupBox1;
        private Button button2;
        private Button button1;
        private TextBox textBox1;
        private Label label3;

        public frmSavedPlot2D()
        {
            InitializeComponent();
            // Replaces the designer icon with the icon associated with the running executable.
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        public void SetControls(Model model)
        {
            // A null model is ignored, so any model set earlier stays in place.
            if (model == null)
                return;

            m_model = model;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without a model set through SetControls, the click handler returns at once.
            if (m_model == null)
                return;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            groupBox1 = new System.Windows.Forms.GroupBox();
            button2 = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            textBox1 = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // groupBox1
            groupBox1.Controls.Add(button2);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(textBox1);
            groupBox1.Controls.Add(label3);
            groupBox1.Location = new System.Drawing.Point(16, 15);
            groupBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            groupBox1.Size = new System.Drawing.Size(248, 142);
            groupBox1.TabIndex = 28;
            groupBox1.TabStop = false;
            groupBox1.Text = "Plan View Plots";
            // button2
            button2.Location = new System.Drawing.Point(12, 91);
            button2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(221, 28);
            button2.TabIndex = 7;
            button2.Text = "Generate Plots";
            button2.UseVisualStyleBackColor = true;
            // button1
            button1.Location = new System.Drawing.Point(12, 55);
            button1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(221, 28);
            button1.TabIndex = 6;
            button1.Text = "Define/Edit";
            button1.UseVisualStyleBackColor = true;
            // textBox1
            textBox1.Location = new System.Drawing.Point(97, 23);
            textBox1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(135, 22);
            textBox1.TabIndex = 5;
            // label3
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(20, 25);
            label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(71, 17);
            label3.TabIndex = 3;
            label3.Text = "# of Plots:";
            // frmSavedPlot2D
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(289, 172);
            Controls.Add(groupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSavedPlot2D";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Plan View Plots";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
