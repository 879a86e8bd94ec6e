using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;
using MongoDB.Bson;
using MongoDB.Driver;

namespace EVRALIX.EE
{
    /// <summary>
    /// Imports ships from the EEMS Ship Information Database (the propwash form's Import Ships): the
    /// MMSI numbers entered are looked up and each ship found that is not in the list yet is added
    /// with the particulars of its record. The list is changed in place.
    /// </summary>
    public class frmImportPropWashShips : frmBase
    {
        private readonly Model m_model;
        private readonly List<ShipInfo> m_ships;
        private readonly TextBox txtMMSI = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        private readonly Label lblStatus = new Label { Dock = DockStyle.Bottom, Height = 20 };

        public frmImportPropWashShips(Model model, List<ShipInfo> ships)
        {
            m_model = model;
            m_ships = ships;
            Text = "Import Ships from the EEMS Ship Information Database";
            ClientSize = new System.Drawing.Size(380, 260);
            var btnOK = new Button { Text = "Import", Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(txtMMSI);
            Controls.Add(new Label { Text = "MMSI numbers of the ships (one a line, or separated by commas):", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(lblStatus);
            Controls.Add(pnlButtons);
            CancelButton = btnCancel;
            btnOK.Click += async (s, e) => await ImportAsync();
        }

        private async Task ImportAsync()
        {
            var numbers = txtMMSI.Text.Split(new[] { ',', ';', ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => long.TryParse(t, out long n) ? n : 0).Where(n => n > 0).Distinct()
                .Where(n => !m_ships.Any(ship => ship.ShipInfoData.mmsi == n)).ToList();
            var notFound = new List<long>();
            int added = 0;
            try
            {
                var collection = frmPropWash.OpenShipCollection();
                foreach (long mmsi in numbers)
                {
                    lblStatus.Text = "Looking up " + mmsi + "...";
                    var record = await collection.Find(Builders<BsonDocument>.Filter.Eq("MMSI", mmsi)).FirstOrDefaultAsync();
                    if (record == null) { notFound.Add(mmsi); continue; }
                    var ship = new ShipInfo(m_model) { ShipInfoData = { mmsi = mmsi } };
                    ShipParticulars.FillMissing(ship.ShipInfoData, ShipParticulars.ReadRecord(record));
                    m_ships.Add(ship);
                    added++;
                }
            }
            catch (Exception ex)
            {
                Common.SystemHelpers.DialogService.Show("The EEMS Ship Information Database could not be read: " + ex.Message, Text);
                lblStatus.Text = "";
                if (added == 0) return;
            }
            if (notFound.Count > 0)
                Common.SystemHelpers.DialogService.Show(notFound.Count + " ship(s) not in the database: " + string.Join(", ", notFound), Text);
            DialogResult = DialogResult.OK;
        }
    }
}
