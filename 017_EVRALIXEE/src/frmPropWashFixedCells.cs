/*
 * Builds a two-column grid from the ship's fixed_cells and fixed_frac arrays in the constructor,
 * and writes the edited rows back in the OK click handler. That handler uses the ship captured
 * from the constructor. It first calls NewFixedCells with the row count so the arrays exist at the
 * new size, then fills them row by row.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Edits a ship's fixed cells: a row per cell, its cell index L and the fraction of the
    /// propwash it takes. OK writes them into the ship (num_fixed_cells, fixed_cells, fixed_frac).
    /// </summary>
    public class frmPropWashFixedCells : frmBase
    {
        private readonly DataGridView dgvCells = new DataGridView { Dock = DockStyle.Fill };

        public frmPropWashFixedCells(ShipInfo ship)
        {
            Text = "Fixed Cells";
            ClientSize = new System.Drawing.Size(300, 260);
            dgvCells.Columns.Add("L", "Cell (L)");
            dgvCells.Columns.Add("Frac", "Fraction");
            var data = ship?.ShipInfoData;
            // Rows follow fixed_cells; a missing or shorter fixed_frac shows 0, so three cells
            // with two fractions give 0 in the third row.
            for (int i = 0; data?.fixed_cells != null && i < data.fixed_cells.Length; i++)
                dgvCells.Rows.Add(data.fixed_cells[i], data.fixed_frac != null && i < data.fixed_frac.Length ? data.fixed_frac[i] : 0f);

            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(dgvCells);
            Controls.Add(pnlButtons);
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                if (ship == null) return;
                // With the placeholder row on, three filled rows make Rows.Count 4 and n 3.
                int n = dgvCells.Rows.Count - (dgvCells.AllowUserToAddRows ? 1 : 0);
                ship.NewFixedCells(n);
                for (int i = 0; i < n; i++)
                {
                    // Convert.ToString turns an empty cell's null into an empty string before
                    // parsing.
                    ship.ShipInfoData.fixed_cells[i] = Utilities.ParseInt(Convert.ToString(dgvCells.Rows[i].Cells[0].Value), 0);
                    ship.ShipInfoData.fixed_frac[i] = Utilities.ParseFlt(Convert.ToString(dgvCells.Rows[i].Cells[1].Value), 0f);
                }
            };
        }
    }
}
