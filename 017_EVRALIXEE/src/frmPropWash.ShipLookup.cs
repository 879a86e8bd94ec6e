/*
 * Supports the propwash form's ship list: selecting ships by up to three numeric criteria plus a
 * vessel type, writing one typed value into a chosen field of every selected ship, and showing the
 * resolved vessel group for the ship being edited. The select, assign and fill handlers share the
 * numbering 1 to 24 for ship fields, with 1 as MMSI and 17 as max rps entered in rpm. The fill and
 * update handlers send the selected ShipInfo objects on to the fill dialog or to UpdateShipsAsync.
 * OpenShipCollection, CreateHttpClient and FindStoredShipAsync are the helpers for reaching the
 * ship database and the web.
 */
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Net.Http;
using System.Threading.Tasks;
using System.Reflection;
namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {
        /// <summary>
        /// Each criterion row whose combo is at index 0 is skipped, and each active row filters the
        /// result of the row before it, so the rows combine as AND. Text that fails to parse leaves
        /// its criterion at 0.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs ex)
        {
            int int_index;
            int iCriterion1 = cbxCriteria1.SelectedIndex;
            int iCriterion2 = cbxCriteria2.SelectedIndex;
            int iCriterion3 = cbxCriteria3.SelectedIndex;
            int iOpt1 = cbxOperator1.SelectedIndex;
            int iOpt2 = cbxOperator2.SelectedIndex;
            int iOpt3 = cbxOperator3.SelectedIndex;
            string ssType = cbxVesselType.Text;
            double dCriterion1 = 0;
            double dCriterion2 = 0;
            double dCriterion3 = 0;
            double.TryParse(txtCriteria1.Text, out dCriterion1);
            double.TryParse(txtCriteria2.Text, out dCriterion2);
            double.TryParse(txtCriteria3.Text, out dCriterion3);
            List<ShipInfo> lstships;
            // Stamps each ship with its position in m_ships. SetSelected below uses that Index as
            // the list box position, so it relies on lstShips listing m_ships in the same order.
            for(int i = 0; i < m_ships.Count; i++)
            {
                m_ships[i].Index = i;
            }
            lstships = m_ships;
            if (iCriterion1 != 0)
            {
                lstships = GetShipByCriteria(lstships, iCriterion1, dCriterion1, iOpt1);
            }
            if(iCriterion2 != 0)
            {
                lstships = GetShipByCriteria(lstships, iCriterion2, dCriterion2, iOpt2);
            }
            if(iCriterion3 != 0)
            {
                lstships = GetShipByCriteria(lstships, iCriterion3, dCriterion3, iOpt3);
            }
            // The old selection is cleared first, so only ships that pass every filter end up
            // selected.
            lstShips.ClearSelected();
            if (lstships != null)
            {
                foreach(ShipInfo sh in lstships)
                {
                    // A vessel-type index of 0 or -1 means any type. Otherwise the ship's type
                    // must be shown as the chosen text.
                    if (cbxVesselType.SelectedIndex <= 0 || VesselTypeDisplay.IsShownAs(sh.ShipInfoData.type, ssType))
                    {
                        int_index = sh.Index;
                        lstShips.SetSelected(int_index, true);
                    }
                }  
            }
            lblSelected.Text = lstShips.SelectedItems.Count.ToString();
        }

        /// <summary>
        /// opt is the operator combo index: 0 is =, 1 is &lt;, 2 is &gt;, 3 is &lt;=, 4 is &gt;=,
        /// and 5 is missing. For example, data 3, value 5 and opt 1 gives true. Any other opt
        /// matches nothing.
        /// </summary>
        private bool CheckValue(double data, double value, int opt)
        {
            switch (opt)
            {
                case 0:
                    return data == value ? true : false;
                case 1:
                    return data < value ? true : false;
                case 2:
                    return data > value ? true : false;
                case 3:
                    return data <= value ? true : false;
                case 4:
                    return data >= value ? true : false;
                case 5:
                    // The missing test ignores value and is true only for NaN or the -999 marker.
                    return (double.IsNaN(data) || data == -999) ? true : false;
                default:
                    return false;
            }
        }
        /// <summary>
        /// parIdx is the criteria combo index, using the same field numbering as cbxField + 1 in
        /// btnAssign_Click. Any index outside 1 to 24 returns the input list unchanged.
        /// </summary>
        private List<ShipInfo> GetShipByCriteria(List<ShipInfo> ships, int parIdx, double criterion, int opt)
        {
            // Float fields are compared against the criterion rounded to float, so equality can
            // hold. For example, (double)12.3f is not equal to 12.3, but it is equal to
            // (double)(float)12.3.
            float fCriterion = (float)criterion;
            switch (parIdx)
            {
                case 1:
                    // MMSI is a whole number, so it is compared with the unrounded double
                    // criterion.
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.mmsi, criterion, opt)).ToList();
                case 2:
                    // GetValueOrDefault turns an unset value into 0. An unset field therefore
                    // matches "= 0" and does not match the missing operator.
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.length.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 3:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.beam.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 4:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.hull_depth.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 5:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.max_draft.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 6:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.min_draft.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 7:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.gross_tonnage.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 8:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.deadweight_tonnage.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 9:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.num_props.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 10:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.num_blades.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 11:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.prop_diam.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 12:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.prop_hub_diam.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 13:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.dist_between_props.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 14:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.dist_from_stern.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 15:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.ais_to_stern.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 16:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.prop_offset.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 17:
                    // Max rps is converted to rpm before the test, so the typed criterion is in
                    // rpm. This matches the RpmToRps conversion applied on assign.
                    return ships.Where(sh => CheckValue(RpsToRpm(sh.ShipInfoData.max_rps), fCriterion, opt)).ToList();
                case 18:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.max_power.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 19:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.thrust_coeff.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 20:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.blade_area_ratio.GetValueOrDefault(), fCriterion, opt)).ToList();     
                case 21:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.pitch_ratio.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 22:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.ducted.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 23:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.freq_out.GetValueOrDefault(), fCriterion, opt)).ToList();
                case 24:
                    return ships.Where(sh => CheckValue(sh.ShipInfoData.active_flag.GetValueOrDefault(), fCriterion, opt)).ToList();
                default:
                    return ships;
            }
        }

        /// <summary>
        /// The text must parse as float before anything changes. The selection count is read before
        /// the edit so that the final message can report it.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs ex)
        {
            float value = 0;
            if (!float.TryParse(txtDefaultValue.Text, out value))
            {
                DialogService.Show("Invalid numeric value \"" + txtDefaultValue.Text + "\"!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int count = lstShips.SelectedItems.Count;
            if(count == 0)
            {
                DialogService.Show("No ships are selected. Please select one or more ships to assign the value to.", "Assign Value", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Adds 1 so the field index lines up with the criteria numbering. With no field
            // chosen, SelectedIndex is -1, which gives 0 and falls to the default warning.
            int index = cbxField.SelectedIndex + 1;
            // GetShipInfo runs before the per-ship writes and ShowShipInfo after them, so the
            // assignment takes place between the two.
            GetShipInfo();
            switch (index)
            {
                case (1):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.mmsi = long.TryParse(txtDefaultValue.Text, out long mmsi) ? mmsi : (long)value;
                    break;
                case (2):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.length = value;
                    break;
                case (3):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.beam = value;
                    break;
                case (4):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.hull_depth = value;
                    break;
                case (5):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.max_draft= value;
                    break;
                case (6):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.min_draft = value;
                    break;
                case (7):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.gross_tonnage= value;
                    break;
                case (8):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.deadweight_tonnage = value;
                    break;
                case (9):
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).ShipInfoData.num_props = (int)value;
                        // SetDistBetweenProps takes both the prop count and the diameter from the
                        // record, so it is called again after either one changes.
                        ShipFieldEstimator.SetDistBetweenProps((item as ShipInfo).ShipInfoData);
                    }      
                    break;
                case (10):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.num_blades = (int)value;
                    break;
                case (11):
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).ShipInfoData.prop_diam = value;
                        ShipFieldEstimator.SetDistBetweenProps((item as ShipInfo).ShipInfoData);
                    }
                    break;
                case (12):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.prop_hub_diam = value;
                    break;
                case (13):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.dist_between_props = value;
                    break;
                case (14):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.dist_from_stern = value;
                    break;
                case (15):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.ais_to_stern = value;
                    break;
                case (16):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.prop_offset = value;
                    break;
                case (17):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.max_rps = RpmToRps(value);
                    break;
                case (18):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.max_power = value;
                    break;
                case (19):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.thrust_coeff = value;
                    break;
                case (20):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.blade_area_ratio = value;
                    break;
                case (21):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.pitch_ratio = value;
                    break;
                case (22):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.ducted = value;
                    break;
                case (23):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.freq_out = value;
                    break;
                case (24):
                    foreach (var item in lstShips.SelectedItems)
                        (item as ShipInfo).ShipInfoData.active_flag = (int)value;
                    break;
                default:
                    // This returns before ShowShipInfo and the success message, so no field is
                    // written.
                    DialogService.Show("Please select a field to assign.", "Assign Value", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
            }
            ShowShipInfo();
            DialogService.Show($"Assigned {value} to \"{cbxField.Text}\" for {count} selected ship(s).", "Assign Value", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void txtType_TextChanged(object sender, EventArgs e)
        {
            ShowVesselGroup();
        }

        private string EditedType()
        {
            // ?? "" ensures the resolver never gets null from here, including when no ship is
            // being edited.
            return VesselTypeDisplay.Edited(m_ship?.ShipInfoData.type, txtType.Text) ?? "";
        }

        private void ShowVesselGroup()
        {
            // A length that fails to parse is passed as null rather than 0, so the resolver can
            // tell "unknown" apart from zero.
            float? length =
                float.TryParse(txtLOA.Text, out float value) ? value : (float?)null;

            VesselGroupResolution resolution = VesselGroupResolver.Resolve(EditedType(), length);

            PropwashVesselGroup? selected = m_ship == null
                ? null
                : VesselGroupResolver.SelectedGroup(m_ship.ShipInfoData);
            // A group chosen earlier for the ship takes precedence over the group inferred from
            // type and length, but only when the two differ.
            if (selected != null && selected != resolution.Group)
            {
                resolution = VesselGroupResolver.Override(resolution, selected.Value);
            }

            string text = VesselGroupDefaults.Get(resolution.Group).Name;
            // " (selected)" and " (assumed)" are exclusive, and the override label wins. ", no
            // propulsion" is added in either case.
            if (resolution.IsOverride)
            {
                text += " (selected)";
            }
            else if (resolution.IsCargoSubtypeUnknown)
            {
                text += " (assumed)";
            }
            if (resolution.IsNonPropelled)
            {
                text += ", no propulsion";
            }
            txtVesselGroup.Text = text;

            // The tooltip explains where the group came from, followed by the cargo-subtype hint
            // and any warning from the resolver, each on its own line.
            string source = resolution.IsOverride
                ? "White Paper vessel group, selected in Fill Missing Fields; the vessel type is kept as ship data."
                : $"White Paper vessel group, decided by {resolution.Reason}.";
            if (resolution.IsCargoSubtypeUnknown)
            {
                source +=
                    "\nThe AIS type cannot tell bulk / container / general cargo / Ro-Ro apart; "
                    + "choose the subtype in the Fill Missing Fields preview.";
            }
            if (resolution.Warning != null)
            {
                source += "\n" + resolution.Warning;
            }
            toolTip1.SetToolTip(txtVesselGroup, source);
        }

        private void btnFillMissing_Click(object sender, EventArgs e)
        {
            // The radio button picks between recalculating values and filling only the missing
            // ones.
            FillMissingFields(lstShips, rdbFillRecalculate.Checked ? ShipFillMode.Recalculate : ShipFillMode.FillMissing);
        }

        private void fillMissingFieldsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The context menu acts on the list box that opened it and always fills missing values
            // only.
            FillMissingFields(ShipListFor(sender), ShipFillMode.FillMissing);
        }

        private void FillMissingFields(ListBox source, ShipFillMode mode)
        {
            // GetShipInfo runs before the ships are gathered for the dialog. The display is
            // refreshed only when the dialog was confirmed.
            GetShipInfo();
            List<ShipInfo> selected = SelectedShips(source);
            if (selected.Count == 0)
            {
                DialogService.Show("No ships are selected. Please select one or more ships to fill.", "Fill Missing Fields", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (ShowFillMissingDialog(selected, mode))
            {
                ShowShipInfo();
            }
        }

        private bool ShowFillMissingDialog(List<ShipInfo> ships, ShipFillMode mode)
        {
            // The applied counts are read before the using block disposes the dialog. Any result
            // other than OK returns false, so nothing is refreshed and no message is shown.
            using (var frm = new frmPropWashFillMissing(ships, mode))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                DialogService.Show(
                    $"Filled {frm.AppliedFieldCount} value(s) in {frm.AppliedShipCount} ship(s).",
                    "Fill Missing Fields",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
                return true;
            }
        }

        /// <summary>
        /// async void is used because this is a UI event handler. Awaiting keeps the update running
        /// without blocking the form.
        /// </summary>
        private async void btnDownload_Click(object sender, EventArgs e)
        {
            await UpdateShipsAsync(m_ships);
        }

        private async void btnUpdateSelected_Click(object sender, EventArgs e)
        {
            // An empty selection returns silently here, unlike the fill path, which warns.
            List<ShipInfo> selected = SelectedShips(lstShips);
            if (selected.Count == 0)
            {
                return;
            }
            await UpdateShipsAsync(selected);
        }

        /// <summary>
        /// Adds one entry per source, for example labels Length and Beam from source S become
        /// "Length, Beam from S". An empty list adds nothing.
        /// </summary>
        private static void RecordFilled(List<string> filledBy, IReadOnlyList<ShipParticular> filled, string source)
        {
            if (filled.Count == 0)
            {
                return;
            }
            filledBy.Add($"{string.Join(", ", filled.Select(p => p.Label))} from {source}");
        }

        /// <summary>
        /// Builds a new client on each call using the stable API V1. Server selection gives up
        /// after 10 seconds, and the call returns the ships collection in the propwash database.
        /// </summary>
        internal static IMongoCollection<BsonDocument> OpenShipCollection()
        {
            var settings = MongoClientSettings.FromConnectionString(MongoDBURL);
            settings.ServerApi = new ServerApi(ServerApiVersion.V1);
            settings.ServerSelectionTimeout = TimeSpan.FromSeconds(10);
            var client = new MongoClient(settings);
            return client.GetDatabase("propwash").GetCollection<BsonDocument>("ships");
        }

        private static HttpClient CreateHttpClient()
        {
            // This setting is process-wide and affects every connection made through
            // ServicePointManager after this call, not just this client.
            System.Net.ServicePointManager.SecurityProtocol =
                System.Net.SecurityProtocolType.Tls |
                System.Net.SecurityProtocolType.Tls11 |
                System.Net.SecurityProtocolType.Tls12 |
                System.Net.SecurityProtocolType.Tls13;

            // Requests time out after 10 seconds. The user agent is "Browser/" followed by this
            // assembly's version.
            var httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            var productValue = new System.Net.Http.Headers.ProductHeaderValue("Browser", Assembly.GetExecutingAssembly().GetName().Version.ToString());
            httpClient.DefaultRequestHeaders.UserAgent.Add(new System.Net.Http.Headers.ProductInfoHeaderValue(productValue));
            return httpClient;
        }

        /// <summary>
        /// Looks up by MMSI only when it is positive, and otherwise or on a miss by IMO. Returns
        /// null when neither finds a document.
        /// </summary>
        private static async Task<BsonDocument> FindStoredShipAsync(IMongoCollection<BsonDocument> collection, ShipInfoData data)
        {
            BsonDocument doc = null;
            if (data.mmsi > 0)
            {
                doc = await collection.Find(Builders<BsonDocument>.Filter.Eq("MMSI", data.mmsi)).FirstOrDefaultAsync();
            }
            if (doc == null && ShipParticulars.Imo.ValueOf(data) is string imoText)
            {
                // IMO is matched as either a string or an int, so stored documents of either form
                // are found. int.Parse throws on text that is not a whole number within int range,
                // so this lookup expects ValueOf to return such text. The MMSI > 0 filter skips
                // stored records that have no usable MMSI.
                doc = await collection.Find(
                    Builders<BsonDocument>.Filter.In("IMO", new BsonValue[] { imoText, int.Parse(imoText, System.Globalization.CultureInfo.InvariantCulture) })
                    & Builders<BsonDocument>.Filter.Gt("MMSI", 0)
                ).FirstOrDefaultAsync();
            }
            return doc;
        }
    }
}
