/*
 * A modal dialog that collects settings for interpolating an initial condition from a point count,
 * plus an optional file path for saving those points. The constructor sets the caption and the
 * read-only point count, then SetControls copies the m_ fields into the controls. On OK,
 * btnOK_Click checks the power text and then GetControls copies the control values back into the
 * fields. After ShowDialog returns, the caller reads the results through the properties. Cancel
 * never calls GetControls, so the fields keep their earlier values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public class frmInterpIC : frmBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox chkInterp;
        private System.Windows.Forms.CheckBox chkSave;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.NumericUpDown nudNeighbors;
        private System.Windows.Forms.TextBox txtPower;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.TextBox txtPoints;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// These are the defaults shown at construction. Setting a property later changes only the
        /// field, not the controls, because SetControls runs only from the constructor.
        /// </summary>
        protected double m_power = 3;
        protected int m_neighbours = 3;
        protected bool m_ic_interp = true;
        protected bool m_data_save = true;
        protected string m_filename = "";

        public double Power
        {
            get
            {
                return m_power;
            }
            set
            {
                m_power = value;
            }
        }

        public int Neighbours
        {
            get
            {
                return m_neighbours;
            }
            set
            {
                m_neighbours = value;
            }
        }

        public bool ToInterp
        {
            get
            {
                return m_ic_interp;
            }
            set
            {
                m_ic_interp = value;
            }
        }

        public bool ToSave
        {
            get
            {
                return m_data_save;
            }
            set
            {
                m_data_save = value;
            }
        }

        public string FileName
        {
            get
            {
                return m_filename;
            }
            set
            {
                m_filename = value;
            }
        }

        public frmInterpIC(string caption, int count)
        {
            InitializeComponent();

            this.Text = caption;
            this.txtPoints.Text = count.ToString();

            // This must come after InitializeComponent, since it writes into the controls that
            // method creates.
            SetControls();
        }

        private void SetControls()
        {
            chkInterp.Checked = m_ic_interp;
            chkSave.Checked = m_data_save;

            this.txtPower.Text = m_power.ToString();
            // NumericUpDown keeps its default 0–100 range here, so a value outside that range
            // throws ArgumentOutOfRangeException.
            this.nudNeighbors.Value = m_neighbours;
        }

        private void GetControls()
        {
            m_ic_interp = chkInterp.Checked;
            m_data_save = chkSave.Checked;

            // With interpolation on, btnOK_Click lets only parseable text through. With it off,
            // unparseable text sets the unused m_power to 0. Parsing and the ToString in SetControls both use the current culture, so the
            // displayed value parses back.
            double.TryParse(this.txtPower.Text, out m_power);
            // The decimal value is cast to int, which drops any fractional part.
            m_neighbours = (int)this.nudNeighbors.Value;
            // The path is read whether or not chkSave is checked, so callers should test ToSave
            // before using FileName.
            m_filename = this.txtFileName.Text;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            double power;
            // The power is validated only when interpolation is on, because the text box is
            // disabled and ignored otherwise. For example, "abc" with the box checked shows the
            // message and keeps the dialog open.
            if (chkInterp.Checked && !double.TryParse(this.txtPower.Text, out power))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Inverse Distance Power must be a number.");
                // btnOK's DialogResult.OK is set on the form before Click runs, so resetting it to
                // None here cancels the close.
                this.DialogResult = DialogResult.None;
                this.txtPower.Focus();
                return;
            }
            GetControls();
        }

        private void chkInterp_CheckedChanged(object sender, System.EventArgs e)
        {
            // This only toggles the inputs. btnOK_Click checks the same flag separately to skip
            // validation.
            this.txtPower.Enabled = chkInterp.Checked;
            this.nudNeighbors.Enabled = chkInterp.Checked;
        }

        private void chkSave_CheckedChanged(object sender, System.EventArgs e)
        {
            this.btnBrowse.Enabled = chkSave.Checked;
            this.txtFileName.Enabled = chkSave.Checked;
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog OPF = new SaveFileDialog();
            OPF.Filter = "Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat|All Files (*.*)|*.*";
            // The path is copied only when the user confirms, so cancelling the save dialog keeps
            // any earlier text.
            if (OPF.ShowDialog() == DialogResult.OK)
            {
                this.txtFileName.Text = OPF.FileName;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInterpIC));
            chkInterp = new CheckBox();
            chkSave = new CheckBox();
            groupBox1 = new GroupBox();
            btnBrowse = new Button();
            nudNeighbors = new NumericUpDown();
            txtFileName = new TextBox();
            txtPoints = new TextBox();
            txtPower = new TextBox();
            label3 = new Label();
            label2 = new Label();
            label1 = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudNeighbors).BeginInit();
            SuspendLayout();
            // 
            // chkInterp
            // 
            chkInterp.AutoSize = true;
            chkInterp.Checked = true;
            chkInterp.CheckState = CheckState.Checked;
            chkInterp.Location = new System.Drawing.Point(14, 61);
            chkInterp.Margin = new Padding(3, 2, 3, 2);
            chkInterp.Name = "chkInterp";
            chkInterp.Size = new System.Drawing.Size(171, 19);
            chkInterp.TabIndex = 0;
            chkInterp.Text = "Interpolate Initial Condition";
            chkInterp.UseVisualStyleBackColor = true;
            chkInterp.CheckedChanged += chkInterp_CheckedChanged;
            // 
            // chkSave
            // 
            chkSave.AutoSize = true;
            chkSave.Checked = true;
            chkSave.CheckState = CheckState.Checked;
            chkSave.Location = new System.Drawing.Point(14, 163);
            chkSave.Margin = new Padding(3, 2, 3, 2);
            chkSave.Name = "chkSave";
            chkSave.Size = new System.Drawing.Size(157, 19);
            chkSave.TabIndex = 0;
            chkSave.Text = "Save Data Points to a File";
            chkSave.UseVisualStyleBackColor = true;
            chkSave.CheckedChanged += chkSave_CheckedChanged;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnBrowse);
            groupBox1.Controls.Add(nudNeighbors);
            groupBox1.Controls.Add(txtFileName);
            groupBox1.Controls.Add(txtPoints);
            groupBox1.Controls.Add(txtPower);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(chkInterp);
            groupBox1.Controls.Add(chkSave);
            groupBox1.Location = new System.Drawing.Point(10, 11);
            groupBox1.Margin = new Padding(3, 2, 3, 2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(3, 2, 3, 2);
            groupBox1.Size = new System.Drawing.Size(361, 227);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Initial Condition Interpolation from Boundary Data Series";
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new System.Drawing.Point(280, 159);
            btnBrowse.Margin = new Padding(3, 2, 3, 2);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(66, 25);
            btnBrowse.TabIndex = 1;
            btnBrowse.Text = "Save To";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // nudNeighbors
            // 
            nudNeighbors.Location = new System.Drawing.Point(283, 112);
            nudNeighbors.Margin = new Padding(3, 2, 3, 2);
            nudNeighbors.Name = "nudNeighbors";
            nudNeighbors.Size = new System.Drawing.Size(63, 23);
            nudNeighbors.TabIndex = 3;
            // 
            // txtFileName
            // 
            txtFileName.Location = new System.Drawing.Point(37, 188);
            txtFileName.Margin = new Padding(3, 2, 3, 2);
            txtFileName.Name = "txtFileName";
            txtFileName.Size = new System.Drawing.Size(309, 23);
            txtFileName.TabIndex = 2;
            // 
            // txtPoints
            // 
            txtPoints.Location = new System.Drawing.Point(283, 29);
            txtPoints.Margin = new Padding(3, 2, 3, 2);
            txtPoints.Name = "txtPoints";
            txtPoints.ReadOnly = true;
            txtPoints.Size = new System.Drawing.Size(63, 23);
            txtPoints.TabIndex = 2;
            // 
            // txtPower
            // 
            txtPower.Location = new System.Drawing.Point(283, 83);
            txtPower.Margin = new Padding(3, 2, 3, 2);
            txtPower.Name = "txtPower";
            txtPower.Size = new System.Drawing.Size(63, 23);
            txtPower.TabIndex = 2;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(48, 29);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(230, 23);
            label3.TabIndex = 1;
            label3.Text = "Number of Data Points:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(48, 112);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(230, 23);
            label2.TabIndex = 1;
            label2.Text = "Number of Neighbors:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(48, 83);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(230, 23);
            label1.TabIndex = 1;
            label1.Text = "Inverse Distance Power:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(204, 249);
            btnOK.Margin = new Padding(3, 2, 3, 2);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(66, 25);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(291, 249);
            btnCancel.Margin = new Padding(3, 2, 3, 2);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(66, 25);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmInterpIC
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(382, 286);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(3, 2, 3, 2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmInterpIC";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "frmInterpIC";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudNeighbors).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
