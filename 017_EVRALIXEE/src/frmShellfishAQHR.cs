using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Edits the harvest rates (AQHR) of one shellfish farm cell, the one at grid cell L: a row per
    /// harvest (its mid day), a column per species. OK writes the rates back into the cell; a rate
    /// that does not parse keeps the value the cell held.
    /// </summary>
    public class frmShellfishAQHR : frmBase
    {
        private readonly DataGridView dgvRates = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };

        public frmShellfishAQHR(Form parent, Model model, int L)
        {
            ShellfishModule module = model.SFLModule;
            ShellfishCell cell = module.Cells.FirstOrDefault(c => c.address.L == L);
            int nc = module.Classes.Count, nh = module.NHR;
            Owner = parent;
            Text = "Harvest Rates of Cell L = " + L;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ClientSize = new System.Drawing.Size(120 + 90 * nc, 120 + 22 * nh);

            cell?.Resize(nc, nh);
            dgvRates.Columns.Add("Harvest", "Harvest Day");
            dgvRates.Columns[0].ReadOnly = true;
            for (int j = 0; j < nc; j++)
                dgvRates.Columns.Add("Species" + j, module.Classes[j].Name);
            for (int i = 0; i < nh && cell != null; i++)
            {
                var row = new object[nc + 1];
                row[0] = module.Harvest?.mid_days != null && i < module.Harvest.mid_days.Length ? module.Harvest.mid_days[i] : (object)(i + 1);
                for (int j = 0; j < nc; j++)
                    row[j + 1] = cell.harvest_rates[j][i];
                dgvRates.Rows.Add(row);
            }

            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(dgvRates);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) =>
            {
                for (int i = 0; i < dgvRates.Rows.Count; i++)
                    for (int j = 0; j < nc; j++)
                        cell.harvest_rates[j][i] = Utilities.ParseFlt(Convert.ToString(dgvRates.Rows[i].Cells[j + 1].Value), cell.harvest_rates[j][i]);
            };
        }
    }
}
