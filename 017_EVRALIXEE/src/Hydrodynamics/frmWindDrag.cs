/*
 * Shows a dialog where the user picks one of several published wind drag formulations and sees its
 * wind speed bounds and drag coefficients as read-only text. The constructor binds the combo box
 * to the names in the formula table. Choosing an entry runs the selection handler, which stores
 * the matching four-number array in m_values and writes it into the text boxes. After the dialog
 * closes, a caller reads the chosen array through Values, which stays null if no entry was ever
 * selected.
 */
using System;
using System.Windows.Forms;


namespace EVRALIX.EE.Hydrodynamics
{
    public class frmWindDrag : frmBase
    {
        /// <summary>
        /// Holds the table's own array for the last selected formula, not a copy, so changes made
        /// through Values also alter that entry in this form's table.
        /// </summary>
        private double[] m_values;
        public double[] Values
        {
            get { return m_values; }
        }


        /// <summary>
        /// Each array holds, in order, the lower and upper wind speed in m/s and the drag
        /// coefficients at those two speeds, filling txtW1, txtW2, txtC1 and txtC2.
        /// </summary>
        System.Collections.Generic.Dictionary<string, double[]> m_formulae =
            new System.Collections.Generic.Dictionary<string, double[]>
            {
                { "Francis (1951)",                new double[] {1, 25, 0.0013, 0.0013}},
                { "Sheppard (1958)",               new double[] {1, 20, 0.000914, 0.00308}},
                { "Wilson (1960)",                 new double[] {2.8, 20, 0.0011, 0.0026}},
                { "Deacon and Webb (1962)",        new double[] {1, 14, 0.00107, 0.00198}},
                { "Heaps (1965)",                  new double[] {5, 19.22, 0.000565, 0.002513}},
                { "Garrat (1971)",                 new double[] {0, 20, 0.00075, 0.00745}},
                { "Smith and Banke (1975)",        new double[] {6, 21, 0.00106, 0.002185}},
                { "Garrat (1977)",                 new double[] {4, 21, 0.001018, 0.002157}},
                { "Smith (1980)",                  new double[] {6, 22, 0.000988, 0.001996}},
                { "Large and Pond (1981)",         new double[] {10, 26, 0.00114, 0.00218}},
                { "Wu (1982)",                     new double[] {1, 52, 0.000865, 0.00418}},
                { "Anderson (1993)",               new double[] {4.5, 21, 0.0008095, 0.001981}},
                { "Yelland and Taylor (1996)",     new double[] {6, 26, 0.00102, 0.00242}},
                { "Yelland et al. (1997)",         new double[] {6, 26, 0.000926, 0.002346}},
                { "Rijswaterstaat",                new double[] {15, 20, 0.0017, 0.0025}}
            };

        public frmWindDrag()
        {
            this.InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            // Binding to Keys lists the formulae in the dictionary's enumeration order, and the
            // selection handler looks the chosen name back up in the same table.
            this.cbxDragForm.DataSource = new BindingSource(m_formulae.Keys, null);
        }

        private void cbxDragForm_SelectedIndexChanged(object sender, EventArgs e)
        {
            string formulaName = (string)this.cbxDragForm.SelectedItem;
            if (m_formulae.ContainsKey(formulaName))
            {
                this.m_values = m_formulae[formulaName];
                // Skips a malformed entry with fewer than four numbers, which leaves the boxes
                // unchanged even though m_values already points at that entry.
                if (m_values == null || m_values.Length < 4)
                {
                    return;
                }

                this.txtW1.Text = m_values[0].ToString("F3");
                this.txtW2.Text = m_values[1].ToString("F3");
                // The exponent format turns 0.0013 into 1.300e-3, while F3 above turns 25 into
                // 25.000.
                this.txtC1.Text = m_values[2].ToString("0.000e-0");
                this.txtC2.Text = m_values[3].ToString("0.000e-0");
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            cbxDragForm = new ComboBox();
            label11 = new Label();
            txtW1 = new TextBox();
            label7 = new Label();
            label8 = new Label();
            txtC2 = new TextBox();
            label10 = new Label();
            txtC1 = new TextBox();
            label9 = new Label();
            txtW2 = new TextBox();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // cbxDragForm
            // 
            cbxDragForm.FormattingEnabled = true;
            cbxDragForm.Items.AddRange(new object[] {
				"Original EFDC+ wind drag formulation",
				"Original EFDC+ with water velocity correction",
				"ECMWF (Hersbach, 2011)",
				"Simplified COARE 3.6 approach",
				"User defined coefficients"});
            cbxDragForm.Location = new System.Drawing.Point(199, 24);
            cbxDragForm.Name = "cbxDragForm";
            cbxDragForm.Size = new System.Drawing.Size(208, 24);
            cbxDragForm.TabIndex = 112;
            this.cbxDragForm.SelectedIndexChanged += new EventHandler(this.cbxDragForm_SelectedIndexChanged);
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(36, 27);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(157, 17);
            label11.TabIndex = 111;
            label11.Text = "Pre-defined Wind Drag:";
            // 
            // txtW1
            // 
            txtW1.Location = new System.Drawing.Point(199, 64);
            txtW1.Name = "txtW1";
            txtW1.ReadOnly = true;
            txtW1.Size = new System.Drawing.Size(100, 22);
            txtW1.TabIndex = 117;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(26, 67);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(167, 17);
            label7.TabIndex = 113;
            label7.Text = "Lower Wind Speed (m/s):";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(25, 95);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(168, 17);
            label8.TabIndex = 114;
            label8.Text = "Upper Wind Speed (m/s):";
            // 
            // txtC2
            // 
            txtC2.Location = new System.Drawing.Point(199, 148);
            txtC2.Name = "txtC2";
            txtC2.ReadOnly = true;
            txtC2.Size = new System.Drawing.Size(100, 22);
            txtC2.TabIndex = 118;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(34, 151);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(159, 17);
            label10.TabIndex = 115;
            label10.Text = "Upper Wind Drag Coeff.";
            // 
            // txtC1
            // 
            txtC1.Location = new System.Drawing.Point(199, 120);
            txtC1.Name = "txtC1";
            txtC1.ReadOnly = true;
            txtC1.Size = new System.Drawing.Size(100, 22);
            txtC1.TabIndex = 119;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(35, 123);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(158, 17);
            label9.TabIndex = 116;
            label9.Text = "Lower Wind Drag Coeff.";
            // 
            // txtW2
            // 
            txtW2.Location = new System.Drawing.Point(199, 92);
            txtW2.Name = "txtW2";
            txtW2.ReadOnly = true;
            txtW2.Size = new System.Drawing.Size(100, 22);
            txtW2.TabIndex = 120;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(154, 201);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(100, 27);
            btnOK.TabIndex = 121;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(307, 201);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 27);
            btnCancel.TabIndex = 122;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmWindDrag
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(440, 246);
            this.Controls.Add(btnOK);
            this.Controls.Add(btnCancel);
            this.Controls.Add(txtW1);
            this.Controls.Add(label7);
            this.Controls.Add(label8);
            this.Controls.Add(txtC2);
            this.Controls.Add(label10);
            this.Controls.Add(txtC1);
            this.Controls.Add(label9);
            this.Controls.Add(txtW2);
            this.Controls.Add(cbxDragForm);
            this.Controls.Add(label11);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWindDrag";
            this.Text = "Pre-defined Wind Drag";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private ComboBox cbxDragForm;
        private Label label11;
        private TextBox txtW1;
        private Label label7;
        private Label label8;
        private TextBox txtC2;
        private Label label10;
        private TextBox txtC1;
        private Label label9;
        private TextBox txtW2;
        private Button btnOK;
        private Button btnCancel;
    }
}
