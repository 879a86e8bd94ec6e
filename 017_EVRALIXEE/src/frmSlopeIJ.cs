/*
 * Sets every cell in a selection from a start value and two per-cell slopes, measured from the
 * first selected cell. The constructor finds that first cell, fills in its current value as the
 * default start value and enables OK only when the layer can be edited. On OK the three boxes are
 * parsed and each selected cell gets its new value, which is also passed to the model's matching
 * parameter. Results then holds how many cells were written.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EE
{
    /// <summary>
    /// Sets the selected cells of an editable surface layer along two slopes: a cell gets the
    /// start value plus the I slope times its I distance and the J slope times its J distance
    /// from the first selected cell.
    /// </summary>
    public class frmSlopeIJ : frmBase
    {
        #region Private Fields

        private readonly EE_Surface m_layer;
        private readonly EE_Selection m_cells;
        /// <summary>
        /// Origin of the slopes; null when the selection holds no Cell.
        /// </summary>
        private readonly Cell m_first;
        private int m_result;

        #endregion


        #region Public Properties

        /// <summary>
        /// Number of cells set on the last OK.
        /// </summary>
        public int Results => m_result;

        #endregion


        #region Designer code

        private Button btnOK;
        private Button btnCancel;
        private Label lblValue;
        private Label lblSlopeI;
        private Label lblSlopeJ;
        private TextBox txtValue;
        private TextBox txtSlopeI;
        private TextBox txtSlopeJ;

        #endregion


        public frmSlopeIJ(Form parent, EE_Selection cells, EE_Surface layer)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            m_layer = layer;
            m_cells = cells;

            if (cells != null)
            {
                foreach (object o in cells.Objects)
                {
                    // Only the first Cell is kept; any other objects before it are passed over.
                    if (o is Cell c) { m_first = c; break; }
                }
            }

            // The start value defaults to the first selected cell's current value.
            if (m_first != null && m_layer?.Data != null)
                txtValue.Text = m_layer.Data[m_first.ID - 1].ToString();
            lblValue.Text = m_first == null ? "Start value" : string.Format("Value at I={0}, J={1}", m_first.Col, m_first.Row);

            // btnOK_Click uses m_layer and m_first without null checks, so it relies on OK staying
            // disabled here when either is missing.
            btnOK.Enabled = (m_layer != null && m_layer.IsEditable && m_first != null);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A box that fails to parse leaves the dialog open.
            if (!float.TryParse(txtValue.Text, out float value) || !float.TryParse(txtSlopeI.Text, out float slopeI) ||
                !float.TryParse(txtSlopeJ.Text, out float slopeJ))
            {
                // Without this, btnOK's DialogResult.OK would close the dialog.
                DialogResult = DialogResult.None;
                return;
            }

            Parameter parameter = m_layer.Model.GetParameter(m_layer.Parameter.ID);
            // Reset so that a repeated OK counts only the current pass.
            m_result = 0;
            foreach (object o in m_cells.Objects)
            {
                // Objects that are not cells are skipped and not counted.
                if (!(o is Cell cell)) continue;
                // Cell IDs start at 1, while layer indices start at 0.
                int k = cell.ID - 1;
                m_layer[k] = value + slopeI * (cell.Col - m_first.Col) + slopeJ * (cell.Row - m_first.Row);
                // Update IC tables if affected
                parameter?.UpdateCellIC(m_layer[k], m_layer.ClassOption, k, m_layer.LayerOption);
                m_result++;
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            btnOK = new Button();
            btnCancel = new Button();
            lblValue = new Label();
            lblSlopeI = new Label();
            lblSlopeJ = new Label();
            txtValue = new TextBox();
            txtSlopeI = new TextBox();
            txtSlopeJ = new TextBox();
            SuspendLayout();
            // 
            // lblValue
            // 
            lblValue.AutoSize = true;
            lblValue.Location = new System.Drawing.Point(12, 15);
            lblValue.Name = "lblValue";
            lblValue.Text = "Start value";
            // 
            // txtValue
            // 
            txtValue.Location = new System.Drawing.Point(170, 12);
            txtValue.Name = "txtValue";
            txtValue.Size = new System.Drawing.Size(100, 20);
            txtValue.TabIndex = 1;
            txtValue.Text = "0";
            // 
            // lblSlopeI
            // 
            lblSlopeI.AutoSize = true;
            lblSlopeI.Location = new System.Drawing.Point(12, 41);
            lblSlopeI.Name = "lblSlopeI";
            lblSlopeI.Text = "Change per cell in I";
            // 
            // txtSlopeI
            // 
            txtSlopeI.Location = new System.Drawing.Point(170, 38);
            txtSlopeI.Name = "txtSlopeI";
            txtSlopeI.Size = new System.Drawing.Size(100, 20);
            txtSlopeI.TabIndex = 2;
            txtSlopeI.Text = "0";
            // 
            // lblSlopeJ
            // 
            lblSlopeJ.AutoSize = true;
            lblSlopeJ.Location = new System.Drawing.Point(12, 67);
            lblSlopeJ.Name = "lblSlopeJ";
            lblSlopeJ.Text = "Change per cell in J";
            // 
            // txtSlopeJ
            // 
            txtSlopeJ.Location = new System.Drawing.Point(170, 64);
            txtSlopeJ.Name = "txtSlopeJ";
            txtSlopeJ.Size = new System.Drawing.Size(100, 20);
            txtSlopeJ.TabIndex = 3;
            txtSlopeJ.Text = "0";
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(56, 98);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 4;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(160, 98);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 5;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmSlopeIJ
            // 
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(284, 133);
            Controls.Add(lblValue);
            Controls.Add(txtValue);
            Controls.Add(lblSlopeI);
            Controls.Add(txtSlopeI);
            Controls.Add(lblSlopeJ);
            Controls.Add(txtSlopeJ);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSlopeIJ";
            Text = "Set I/J Slopes";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
