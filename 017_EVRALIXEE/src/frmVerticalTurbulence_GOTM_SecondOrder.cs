/*
 * Edits the second-order turbulence settings held in the hydrodynamic module's GOTM object: three
 * method choices, one coefficient-set choice, and a twelve-row grid of the cc and ct values. The
 * model constructor binds the grid from the stored arrays and then sets each combo box from its
 * stored 1-based value. Setting the coefficient combo runs its change handler, which rebinds the
 * grid with that set's values, and only the Custom entry makes the value column editable. OK
 * copies the four choices and all twelve grid values back into the GOTM object, while Cancel
 * leaves it as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Summary description for frmHydroTurbGOTMSnd.
    /// </summary>
    public class frmVerticalTurbulence_GOTM_SecondOrder : frmBase
    {
        /// <summary>
        /// Hydro module whose GOTM settings are read and written. It stays null when the
        /// parameterless constructor is used.
        /// </summary>
        HydrodynamicModule m_hyd = null;
        Model m_model = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cbxscnd_coeff;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbxepsb_method;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxkb_method;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxscnd_method;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox grbCoeff;
        private System.Windows.Forms.DataGridView dgvCoeffParams;
        private System.Windows.Forms.DataGridViewTextBoxColumn colID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParams;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIC;

        public frmVerticalTurbulence_GOTM_SecondOrder()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The model must be non-null here, since HydroModule is read before SetControls runs its
        /// null check.
        /// </summary>
        public frmVerticalTurbulence_GOTM_SecondOrder(Model model) : this()
        {
            this.m_model = model;
            this.m_hyd = m_model.HydroModule;

            SetControls(m_model);
        }
        public void SetControls(Model model)
        {
            if (model == null)
                return;

            // The stored values are bound first, so a stored preset then shows its own set.
            this.BindGrid();
            // Stored choices are 1-based and combo indexes are 0-based, so a stored scnd_method of
            // 2 selects "Weak- equilibrium" at index 1.
            this.cbxscnd_method.SelectedIndex = m_hyd.GOTM.scnd_method - 1;
            this.cbxkb_method.SelectedIndex = m_hyd.GOTM.kb_method - 1;
            this.cbxepsb_method.SelectedIndex = m_hyd.GOTM.epsb_method - 1;
            // A new index here raises cbxscnd_coeff_SelectedIndexChanged, which rebinds the grid
            // with the values of the chosen set.
            this.cbxscnd_coeff.SelectedIndex = m_hyd.GOTM.scnd_coeff - 1;
        }
        private void GetCoeffParams(int eq, out float[] cc, out float[] ct)
        {
            // The copies of the stored arrays are what come back for an index the switch has no
            // case for, such as 7 (Custom) or -1. In that case the grid shows the stored values.
            cc = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<float[]>(m_hyd.GOTM.cc);
            ct = Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone<float[]>(m_hyd.GOTM.ct);

            // Case numbers match the order of the cbxscnd_coeff items, and each set fills six cc
            // and six ct values.
            switch (eq)
            {
                case 0: //Gibson and Launder (1978)
                    cc = new float[] { 3.6f, 0.8f, 1.2f, 1.2f, 0.0f, 0.5f };
                    ct = new float[] { 3.0f, 0.3333f, 0.3333f, 0.0f, 0.3333f, 0.8f };
                    break;

                case 1: //Mellor and Yamada (1982)
                    cc = new float[] { 6.0f, 0.32f, 0.0f, 0.0f, 0.0f, 0.0f };
                    ct = new float[] { 3.728f, 0.0f, 0.0f, 0.0f, 0.0f,0.6102f};
                    break;

                case 2: //Kantha and Clayson (1994)
                    cc = new float[] { 6.0f, 0.32f, 0.0f, 0.0f, 0.0f, 0.0f };
                    ct = new float[] { 3.728f, 0.7f,    0.7f, 0.0f, 0.2f,0.6102f };
                    break;

                case 3: //Luyten et al. (1996)
                    cc = new float[] { 3.0f, 0.8f, 2.0f, 1.118f, 0.0f, 0.5f };
                    ct = new float[] { 3.0f, 0.3333f, 0.3333f, 0.0f, 0.3333f, 0.8f };
                    break;

                case 4: //Canuto et al. (2001) (version A)
                    cc = new float[] { 5.0f, 0.8f, 1.968f, 1.136f, 0.0f, 0.4f };
                    ct = new float[] { 5.95f, 0.6f, 1, 0.0f, 0.3333f, 0.72f };
                    break;

                case 5: //Canuto et al. (2001) (version B)
                    cc = new float[] { 5.0f, 0.6938f, 1.9664f, 1.094f, 0.0f, 0.495f };
                    ct = new float[] { 5.60f, 0.6f, 1, 0.0f, 0.3333f, 0.477f };
                    break;

                case 6: //Cheng et al. (2002)
                    cc = new float[] { 5.0f, 0.7983f, 1.9680f, 1.136f, 0.0f, 0.5f };
                    ct = new float[] { 5.520f, 0.2134f, 0.3570f, 0.0f, 0.3333f, 0.820f };
                    break;
            }
        }
        /// <summary>
        /// BindGrid always reads m_hyd.GOTM.cc and ct, so callers that want another set in the grid
        /// must first put those arrays in the model fields.
        /// </summary>
        public void BindGrid()
        {
            this.dgvCoeffParams.Rows.Clear();
            this.dgvCoeffParams.RowHeadersVisible = true;
            this.dgvCoeffParams.ColumnHeadersDefaultCellStyle.BackColor = this.grbCoeff.BackColor;

            this.dgvCoeffParams.ColumnHeadersDefaultCellStyle.Font = new Font(
                dgvCoeffParams.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold);
            this.dgvCoeffParams.Columns[0].DefaultCellStyle.BackColor = this.grbCoeff.BackColor;
            this.dgvCoeffParams.Columns[1].DefaultCellStyle.BackColor = this.grbCoeff.BackColor;

            this.dgvCoeffParams.Columns[0].ReadOnly = true;
            this.dgvCoeffParams.Columns[1].ReadOnly = true;
            this.dgvCoeffParams.Columns[0].HeaderText = "ID";
            this.dgvCoeffParams.Columns[1].HeaderText = "Parameters";
            this.dgvCoeffParams.Columns[2].HeaderText = "Value";

            int count = 0;
            // The rows are laid out as rows 0–5 for cc1–cc6, rows 6–10 for ct1–ct5 and row 11 for
            // ct[5] under the label "ctt", with IDs 1 to 12. GetGrid reads the values back by
            // these same positions.
            for (int i = 0; i < 6; i++)
            {
                count++;
                this.dgvCoeffParams.Rows.Add(new object[] { count, string.Format("cc{0}", i + 1), m_hyd.GOTM.cc[i] });
            }
            for (int i = 0; i < 5; i++)
            {
                count++;
                this.dgvCoeffParams.Rows.Add(new object[] { count, string.Format("ct{0}", i + 1), m_hyd.GOTM.ct[i] });
            }
            count++;
            this.dgvCoeffParams.Rows.Add(new object[] { count, "ctt", m_hyd.GOTM.ct[5] });

            // Editability is set again by the change handler and by Load, depending on whether
            // Custom is selected.
            this.dgvCoeffParams.Columns[2].ReadOnly = false;

            this.dgvCoeffParams.RowHeadersDefaultCellStyle.BackColor = this.grbCoeff.BackColor;
            this.dgvCoeffParams.RowHeadersDefaultCellStyle.Font = new Font(
                dgvCoeffParams.RowHeadersDefaultCellStyle.Font, FontStyle.Bold);
            this.dgvCoeffParams.RowHeadersVisible = false;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // btnOK has DialogResult set to OK, so the form closes once this handler returns.
            // Cancel skips GetControls, so the model's coefficients stay as they were.
            GetControls();
        }
        public void GetControls()
        {
            // Each choice is stored as its index plus one, so "Custom" at index 7 is stored as
            // scnd_coeff 8.
            m_hyd.GOTM.scnd_method = this.cbxscnd_method.SelectedIndex + 1;
            m_hyd.GOTM.kb_method = this.cbxkb_method.SelectedIndex + 1;
            m_hyd.GOTM.epsb_method = this.cbxepsb_method.SelectedIndex + 1;
            m_hyd.GOTM.scnd_coeff = this.cbxscnd_coeff.SelectedIndex + 1;

            GetGrid();
        }
        public void GetGrid()
        {
            // Row i+6 runs over rows 6–11, so the "ctt" row fills ct[5]. Values are written into
            // the stored arrays in place, and each cell text is parsed by Utilities.ParseFlt with
            // 0.0f as its second argument.
            for (int i = 0; i < 6; i++)
            {
                m_hyd.GOTM.cc[i] = Utilities.ParseFlt(this.dgvCoeffParams.Rows[i].Cells[2].Value.ToString(),0.0f);
                m_hyd.GOTM.ct[i] = Utilities.ParseFlt(this.dgvCoeffParams.Rows[i + 6].Cells[2].Value.ToString(), 0.0f);
            }
        }

        private void cbxscnd_coeff_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Picking a set shows its values in the grid only. The model's cc and ct arrays are
            // put back after binding, and they change only when OK is pressed.
            float[] oldCc = m_hyd.GOTM.cc, oldCt = m_hyd.GOTM.ct;
            // The preset arrays are put into the model fields only so that BindGrid shows them. On
            // OK, GetGrid copies these shown values into the restored arrays, so picking Mellor
            // and Yamada and pressing OK stores cc1 = 6.0 and cc2 = 0.32.
            GetCoeffParams(this.cbxscnd_coeff.SelectedIndex, out m_hyd.GOTM.cc, out m_hyd.GOTM.ct);
            this.BindGrid();
            m_hyd.GOTM.cc = oldCc;
            m_hyd.GOTM.ct = oldCt;
            // Index 7 is Custom, the only choice whose values can be edited. Every other set is
            // shown read-only in the group box colour and a bold font.
            this.dgvCoeffParams.Columns[2].ReadOnly = (this.cbxscnd_coeff.SelectedIndex != 7);
            if (this.cbxscnd_coeff.SelectedIndex != 7)
            {
                this.dgvCoeffParams.Columns[2].DefaultCellStyle.BackColor = this.grbCoeff.BackColor;
                this.dgvCoeffParams.Columns[2].DefaultCellStyle.Font = new Font(dgvCoeffParams.Font, FontStyle.Bold);
            }
            else
                this.dgvCoeffParams.Columns[2].DefaultCellStyle.BackColor = Color.White;
        }

        private void frmHydroTurbGOTMSnd_Load(object sender, System.EventArgs e)
        {
            // The height comes from the panel sizes plus fixed 306 and 40 and does not depend on
            // the grid's contents. With the designer sizes this gives 49 + 0 + 113 + 306 + 40 =
            // 508.
            var dh = 306;

            this.Height = this.panel1.Height + this.panel2.Top + this.panel2.Height + dh + 40;

            // The same rule as in the change handler is applied here because that handler does not
            // run when the index never changes. For example, with the parameterless constructor
            // the index stays -1, and the column stays read-only.
            this.dgvCoeffParams.Columns[2].ReadOnly = (this.cbxscnd_coeff.SelectedIndex != 7);
            if (this.cbxscnd_coeff.SelectedIndex != 7)
            {
                this.dgvCoeffParams.Columns[2].DefaultCellStyle.BackColor = this.grbCoeff.BackColor;
                this.dgvCoeffParams.Columns[2].DefaultCellStyle.Font = new Font(dgvCoeffParams.Font, FontStyle.Bold);
            }
            else
                this.dgvCoeffParams.Columns[2].DefaultCellStyle.BackColor = Color.White;
        }

        private void dgvCoeffParams_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handling for the grid is passed to a shared helper along with the grid itself.
            Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvCoeffParams);
        }
        private void dgvCoeffParams_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The cbxscnd_coeff item order must stay in step with the cases in GetCoeffParams and with
        /// index 7 being Custom. btnOK and btnCancel carry the OK and Cancel dialog results that
        /// close the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbxscnd_coeff = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxepsb_method = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxkb_method = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxscnd_method = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.grbCoeff = new System.Windows.Forms.GroupBox();
            this.dgvCoeffParams = new System.Windows.Forms.DataGridView();
            this.colID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParams = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.grbCoeff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoeffParams)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 384);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(492, 49);
            this.panel1.TabIndex = 94;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(405, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 91;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(315, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 90;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cbxscnd_coeff);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.cbxepsb_method);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.cbxkb_method);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.cbxscnd_method);
            this.panel2.Controls.Add(this.label14);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(492, 113);
            this.panel2.TabIndex = 99;
            // 
            // cbxscnd_coeff
            // 
            this.cbxscnd_coeff.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxscnd_coeff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxscnd_coeff.FormattingEnabled = true;
            this.cbxscnd_coeff.Items.AddRange(new object[] {
            "Gibson and Launder (1978)",
            "Mellor and Yamada (1982)",
            "Kantha and Clayson (1994)",
            "Luyten et al. (1996)",
            "Canuto et al. (2001) (version A)",
            "Canuto et al. (2001) (version B)",
            "Cheng et al. (2002)",
            "Custom"});
            this.cbxscnd_coeff.Location = new System.Drawing.Point(258, 87);
            this.cbxscnd_coeff.Name = "cbxscnd_coeff";
            this.cbxscnd_coeff.Size = new System.Drawing.Size(222, 21);
            this.cbxscnd_coeff.TabIndex = 96;
            this.cbxscnd_coeff.SelectedIndexChanged += new System.EventHandler(this.cbxscnd_coeff_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(240, 20);
            this.label3.TabIndex = 95;
            this.label3.Text = "Coefficients of second-order model:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxepsb_method
            // 
            this.cbxepsb_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxepsb_method.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxepsb_method.FormattingEnabled = true;
            this.cbxepsb_method.Items.AddRange(new object[] {
            "Algebraic"});
            this.cbxepsb_method.Location = new System.Drawing.Point(258, 60);
            this.cbxepsb_method.Name = "cbxepsb_method";
            this.cbxepsb_method.Size = new System.Drawing.Size(222, 21);
            this.cbxepsb_method.TabIndex = 96;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(240, 20);
            this.label2.TabIndex = 95;
            this.label2.Text = "Equation for variance destruction method:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxkb_method
            // 
            this.cbxkb_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxkb_method.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxkb_method.FormattingEnabled = true;
            this.cbxkb_method.Items.AddRange(new object[] {
            "Algebraic",
            "Prognostic"});
            this.cbxkb_method.Location = new System.Drawing.Point(258, 33);
            this.cbxkb_method.Name = "cbxkb_method";
            this.cbxkb_method.Size = new System.Drawing.Size(222, 21);
            this.cbxkb_method.TabIndex = 96;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(237, 20);
            this.label1.TabIndex = 95;
            this.label1.Text = "Equation for buoyancy variance:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxscnd_method
            // 
            this.cbxscnd_method.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxscnd_method.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxscnd_method.FormattingEnabled = true;
            this.cbxscnd_method.Items.AddRange(new object[] {
            "Quasi-equilibrium",
            "Weak- equilibrium"});
            this.cbxscnd_method.Location = new System.Drawing.Point(258, 6);
            this.cbxscnd_method.Name = "cbxscnd_method";
            this.cbxscnd_method.Size = new System.Drawing.Size(222, 21);
            this.cbxscnd_method.TabIndex = 96;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(15, 6);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(237, 20);
            this.label14.TabIndex = 95;
            this.label14.Text = "Second-Order method:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grbCoeff
            // 
            this.grbCoeff.Controls.Add(this.dgvCoeffParams);
            this.grbCoeff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbCoeff.Location = new System.Drawing.Point(0, 113);
            this.grbCoeff.Name = "grbCoeff";
            this.grbCoeff.Size = new System.Drawing.Size(492, 271);
            this.grbCoeff.TabIndex = 100;
            this.grbCoeff.TabStop = false;
            this.grbCoeff.Text = "Coefficients of second-order model";
            // 
            // dgvCoeffParams
            // 
            this.dgvCoeffParams.AllowUserToAddRows = false;
            this.dgvCoeffParams.AllowUserToDeleteRows = false;
            this.dgvCoeffParams.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCoeffParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCoeffParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colID,
            this.colParams,
            this.colIC});
            this.dgvCoeffParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCoeffParams.Location = new System.Drawing.Point(3, 16);
            this.dgvCoeffParams.Margin = new System.Windows.Forms.Padding(2);
            this.dgvCoeffParams.Name = "dgvCoeffParams";
            this.dgvCoeffParams.RowHeadersWidth = 51;
            this.dgvCoeffParams.Size = new System.Drawing.Size(486, 252);
            this.dgvCoeffParams.TabIndex = 38;
            this.dgvCoeffParams.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvCoeffParams_RowPostPaint);
            this.dgvCoeffParams.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvCoeffParams_KeyDown);
            // 
            // colID
            // 
            this.colID.HeaderText = "ID";
            this.colID.Name = "colID";
            this.colID.Width = 43;
            // 
            // colParams
            // 
            this.colParams.HeaderText = "Parameters";
            this.colParams.MinimumWidth = 6;
            this.colParams.Name = "colParams";
            this.colParams.Width = 85;
            // 
            // colIC
            // 
            this.colIC.HeaderText = "Values";
            this.colIC.MinimumWidth = 6;
            this.colIC.Name = "colIC";
            this.colIC.Width = 64;
            // 
            // frmVerticalTurbulence_GOTM_SecondOrder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 433);
            this.Controls.Add(this.grbCoeff);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmHydroTurbGOTMSnd";
            this.Text = "Second-Order Model Parameters";
            this.Load += new System.EventHandler(this.frmHydroTurbGOTMSnd_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.grbCoeff.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoeffParams)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
