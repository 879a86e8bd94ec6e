/*
 * Writes merged ship particulars into a MongoDB collection and collects them from online sources.
 * It also handles the ship list, search box, track timing and help events of the propwash form.
 * LookUpTugboatAsync merges what is known of a ship and derives a search key from it. It then runs
 * DownloadTugboat on the thread pool, which posts a search to Tugboat Information, reads each
 * candidate page with ReadTugboatPage and lets TugboatSearch choose one. ContributeAsync then
 * updates or upserts the chosen fields together with the sources that supplied each one. The last
 * tug lookup is cached in m_tugboatLookup, and m_updatingShips and m_stopUpdateRequested tie the
 * Esc key and form closing to a running update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;
using System.Windows.Forms;
using System.Xml.Serialization;
using MongoDB.Driver;
using MongoDB.Bson;
using System.Threading.Tasks;
using System.Net.Http;

namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {
        #region methods

        /// <summary>
        /// Writes the contribution into the collection. Returns a line of status text,
        /// or nothing if there was nothing worth writing.
        /// </summary>
        private static async Task<(string Message, bool Added)> ContributeAsync(IMongoCollection<BsonDocument> collection, BsonDocument? stored, ShipInfoData? storedData, long mmsi, List<(string key, ShipInfoData data)> found, (string key, ShipInfoData data)? authority)
        {
            //A database may have more than one record for a registration. Match only the one
            //that really is this ship, or its values and sources would go with the wrong one.
            if (stored is not null && !ShipParticulars.IsRecordOf(stored, mmsi))
            {
                // Dropping both makes the rest of the method take the no-record path, which
                // upserts by MMSI instead of updating this document by its _id.
                stored = null;
                storedData = null;
            }

            // The contribution carries the fields to write, the record their values come from, the
            // source of each field and the full source list.
            var contribution = ShipParticulars.Contribute(storedData, found, authority);
            // Nothing new to write: no database call is made, and the caller gets a null message
            // with Added false.
            if (contribution.Fields.Count == 0) return (null, false);

            //Without a record, accept only one that carries a hull measurement.
            if (stored is null && (mmsi <= 0 || !contribution.HasMeasurement)) return (null, false);

            //Sources, to place the field once more than one supplier reports it.
            var update = Builders<BsonDocument>.Update
                .Set("UpdatedAt", DateTime.UtcNow)
                .AddToSetEach("Sources", contribution.Sources);

            // Each field writes its value and, under FieldSources.<DbKey>, the sources it came
            // from, so a field reported by two suppliers stays traceable.
            foreach (var shipParticular in contribution.Fields)
                update = update.Set(shipParticular.DbKey, shipParticular.DbValueOf(contribution.Record))
                               .Set("FieldSources." + shipParticular.DbKey, contribution.FieldSources[shipParticular]);

            // The status label lists the fields written, for example "Length, Beam" when those two
            // particulars were contributed.
            var label = string.Join(", ", System.Linq.Enumerable.Select(contribution.Fields, shipParticular => shipParticular.Label));

            if (stored is not null)
            {
                // An existing record is updated by its own _id, not by MMSI, so a second record
                // sharing the registration is left alone; Added is false because nothing was
                // inserted.
                await collection.UpdateOneAsync(Builders<BsonDocument>.Filter.Eq("_id", stored["_id"]), update);
                return ("Record updated: " + label, false);
            }

            //Defaults for everything the record does not carry itself, set only on insert.
            foreach (var released in ShipParticulars.ReleasedBuildDefaults)
                if (!System.Linq.Enumerable.Any(contribution.Fields, p => p.DbKey == released.Key))
                    update = update.SetOnInsert(released.Key, released.Value);

            // When a document with this MMSI already exists, it is updated and UpsertedId stays
            // null; only a new insert gets the defaults set above. A default is skipped whenever
            // the same key is Set in this update, because MongoDB rejects Set and SetOnInsert on
            // one path.
            var upsert = await collection.UpdateOneAsync(Builders<BsonDocument>.Filter.Eq("MMSI", mmsi), update,
                new UpdateOptions { IsUpsert = true });

            //UpsertedId, not a count, says a record was actually inserted.
            var added = upsert.UpsertedId != null;
            // Example: an upsert that inserts returns "New record added: Length" with true, and
            // one that matched an existing MMSI returns "Record updated: Length" with false.
            return ((added ? "New record added: " : "Record updated: ") + label, added);
        }

        /// <summary>
        /// The record for a registration, or nothing when VesselFinder does not know it.
        /// </summary>
        private static async Task<ShipInfoData?> DownloadVesselFinderAsync(HttpClient client, long mmsi)
        {
            // Zero or negative registrations are not queried at all.
            if (mmsi <= 0) return null;

            // An HTTP error status makes GetStringAsync throw; an empty body is read as the ship
            // not being known.
            var body = await client.GetStringAsync("https://www.vesselfinder.com/api/pub/click/" + mmsi);
            return string.IsNullOrEmpty(body) ? null : ShipSourceAnswers.ReadVesselFinder(Newtonsoft.Json.Linq.JObject.Parse(body));
        }

        /// <summary>
        /// vesseltracker's answers for a registration: the ship read from them, a note, and the AIS
        /// entries. The program holds no query address for the site, so it gives no answer.
        /// </summary>
        private static Task<(ShipInfoData? data, string? note, List<Newtonsoft.Json.Linq.JObject>? answers)> DownloadVesselTrackerAsync(HttpClient client, long mmsi, ShipInfoData ship)
        {
            // Completes at once with ship, note and answers all null, so callers take the
            // no-answer path.
            return Task.FromResult<(ShipInfoData?, string?, List<Newtonsoft.Json.Linq.JObject>?)>((null, null, null));
        }

        /// <summary>
        /// The ship as it is known so far, to search by: a copy of its particulars with the gaps
        /// filled from vesseltracker's answer and, unless withoutVesselFinder, from VesselFinder's.
        /// </summary>
        private static ShipInfoData KnownShipName(ShipInfoData ship, ShipInfoData? vesselTracker, ShipInfoData? vesselFinder, bool withoutVesselFinder)
        {
            // The copy keeps the caller's ship untouched while the gaps are filled.
            var known = ShipParticulars.CopyOf(ship);
            // vesseltracker is applied before VesselFinder. If FillMissing fills only gaps, a gap
            // both could fill takes vesseltracker's value.
            if (vesselTracker != null) ShipParticulars.FillMissing(known, vesselTracker);
            if (vesselFinder != null && !withoutVesselFinder) ShipParticulars.FillMissing(known, vesselFinder);
            return known;
        }

        /// <summary>
        /// Tugboat Information's page for the ship as it is known so far: the page, whether it
        /// shares a registration with the ship, and the search key. The key just searched is not
        /// searched again: its answer is given again.
        /// </summary>
        private async Task<(ShipInfoData? tugboat, bool registered, string? key)> LookUpTugboatAsync(ShipInfoData ship, ShipInfoData? vesselTracker, ShipInfoData? vesselFinder, string? searchedKey)
        {
            // VesselFinder is always included here, so the key reflects every source available so
            // far.
            var known = KnownShipName(ship, vesselTracker, vesselFinder, false);
            string? key = TugboatSearch.SearchKey(known);
            // No usable key means no search, and the cached lookup is left as it was.
            if (key == null) return (null, false, null);
            // The cache is reused only when the caller says this key was just searched and the
            // cached entry is for the same key; any other key triggers a fresh download.
            if (key == searchedKey && m_tugboatLookup.key == key) return m_tugboatLookup;
            // The download uses blocking WebClient calls, hence Task.Run to keep the UI thread
            // free; the search key DownloadTugboat returns is discarded in favour of the one
            // computed here.
            var (data, _, certain) = await Task.Run(() => DownloadTugboat(known));
            // Stored before returning, so the next call with the same key can reuse it.
            return m_tugboatLookup = (data, certain, key);
        }

        /// <summary>
        /// The last tug page found, whether it shares the ship's registration, and the key it was
        /// searched under.
        /// </summary>
        private (ShipInfoData? tugboat, bool registered, string? key) m_tugboatLookup;

        /// <summary>
        /// Disables every control on the ship tab while the model's list of ships is
        /// refreshed, and returns what went off so it can come back on afterwards.
        /// </summary>
        private List<Control> LockShipEditing()
        {
            // The download status label and progress bar stay enabled so progress remains visible;
            // the track tab, import, OK and Cancel buttons are locked too.
            var locked = tabPageShip.Controls.Cast<Control>()
                .Where(c => c != lblDownloadStatus && c != pbDownload)
                .Concat(new Control[] { tabPageTrack, btnImportTracks, btnOK, btnCancel })
                .Where(c => c.Enabled)
                .ToList();

            // Only controls that were enabled are collected, so turning the returned list back on
            // does not enable anything that was already off.
            foreach (var control in locked)
                control.Enabled = false;

            return locked;
        }
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            //While a ship update is running (the internet lookups), Esc asks for it to
            //stop. There is no worker thread to abort, hence the flag.
            if (m_updatingShips && keyData == System.Windows.Forms.Keys.Escape)
            {
                // The flag is only set here; the update loop has to check it between ships, which
                // is why the current ship finishes first.
                m_stopUpdateRequested = true;
                lblDownloadStatus.Text = "Stop requested. Waiting for the current ship to finish...";
                // Returning true consumes the Esc, so the form's own handling of that key does not
                // run during an update.
                return true;
            }

            // Outside an update, every key, Esc included, goes through normal handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            //closing is refused mid-update; stop the update first, the user
            //can close again once it has stopped.
            if (m_updatingShips && e.CloseReason == CloseReason.UserClosing)
            {
                // Only a close started by the user is refused; closes for other reasons proceed
                // even mid-update.
                e.Cancel = true;
                lblDownloadStatus.Text = "Ship update is running. Press Esc to stop it before closing.";
                return;
            }

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Returns the text after the first occurrence of infoKey with italic tags removed and
        /// trimmed, or "" when the key is absent.
        /// </summary>
        private static string GetTugboatInfo (string infoLine, string infoKey) {
            // Example: for "<span>Year Built</span>: <i>1998</i>" and key "Year Built</span>:",
            // the result is "1998".
            int pos1 = infoLine.IndexOf(infoKey);
            return (pos1 >= 0 ? infoLine.Substring(pos1 + infoKey.Length).Trim()
                              .Replace("<i>", "").Replace("</i>", "").Trim() : "");
        }

        //A failure is reported and gives no answer about the ship.
        private static (ShipInfoData? data, string key, bool certain) DownloadTugboat(ShipInfoData ship)
        {
            try
            {
                // The key is recomputed from the ship given, so this method can run on its own
                // outside LookUpTugboatAsync.
                var key = TugboatSearch.SearchKey(ship);
                if (key is null) return (null, null, false);

                // Every row of the search result is collected; TugboatSearch.Candidates narrows
                // them before any page is downloaded.
                var all = SearchTugboats(key);
                var candidates = TugboatSearch.Candidates(all, ship)
                    .Select(row => ReadTugboatPage(row.Href))
                    //A page that could not be read carries no usable particulars.
                    .Where(page => page is not null)
                    .ToList();

                // The second item returned is Choose's explanation, not the search key. The last
                // item is true only when a page was chosen and it shares a registration with the
                // ship.
                var chosen = TugboatSearch.Choose(ship, candidates, out var because);
                return (chosen, because, chosen is not null && ShipIdentity.SameRegistration(ship, chosen));
            }
            //The site's HTML can change without warning; report the failure.
            catch (Exception exc) { Sentry.SentrySdk.CaptureException(exc); return (null, null, false); }
        }

        /// <summary>
        /// Makes blocking downloads; callers run it off the UI thread through DownloadTugboat.
        /// </summary>
        private static ShipInfoData? ReadTugboatPage(string href)
        {
            // Recent TLS protocol version. Lower versions just fail with security exceptions on modern OSes/ssl libs
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            string html;
            // The setting above is process-wide, so it also applies to every other
            // ServicePointManager-based request in the program.
            using (WebClient client = new WebClient ()) {
                html = client.DownloadString("http://tugboatinformation.com/" + href);
            }

            // Reads one tug page into a new ShipInfoData: power and propellers come from the
            // write-up paragraph, and identifiers and dimensions come from the detail list.
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);

            string id;
            var data = new ShipInfoData();

            //1 complex line describing max power and propeller configuration
            var collection = doc.DocumentNode.SelectNodes("//p[@class='writeup']");
            // Only the first write-up paragraph is read; a page without one simply gives no power
            // or propeller data.
            if (collection != null && collection.Count > 0)
            {
                // Entities are decoded before parsing so the write-up readers see plain
                // characters.
                var writeup = HtmlAgilityPack.HtmlEntity.DeEntitize(collection[0].InnerText);
                TugboatWriteup.ReadMaxPower(writeup, data);
                TugboatWriteup.ReadPropellers(writeup, data);
            }

            //single-value lines
            collection = doc.DocumentNode.SelectNodes ("//div[@class='tugDetailsColumn']/ul/li");
            // SelectNodes returns null when nothing matches, hence the fallback to an empty array.
            IEnumerable<HtmlAgilityPack.HtmlNode> details = collection;
            // Each list item is tested against the labels in turn and the first match wins, so one
            // item sets at most one particular.
            foreach (var node in details ?? Array.Empty<HtmlAgilityPack.HtmlNode>()) {
                var html_line = node.InnerHtml;

                // Only the vessel name is entity-decoded here; the other values are passed as the
                // raw text after the label.
                if ((id = GetTugboatInfo(html_line, "Vessel Name</span>:")).Length > 0) {
                    ShipParticulars.Name.TrySet(data, HtmlAgilityPack.HtmlEntity.DeEntitize(id));
                }
                else if ((id = GetTugboatInfo(html_line, "USCG Doc. No.</span>:")).Length > 0) {
                    ShipParticulars.Uscg.TrySet(data, id);
                }
                else if ((id = GetTugboatInfo(html_line, "IMO Number</span>:")).Length > 0) {
                    ShipParticulars.Imo.TrySet(data, id);
                }
                else if ((id = GetTugboatInfo(html_line, "Call Sign</span>:")).Length > 0) {
                    ShipParticulars.CallSign.TrySet(data, id);
                }
                else if ((id = GetTugboatInfo(html_line, "Year Built</span>:")).Length > 0) {
                    ShipParticulars.YearBuilt.TrySet(data, id);
                }
                else if ((id = GetTugboatInfo(html_line, "Length</span>:")).Length > 0) {
                    // Lengths are multiplied by 0.3048, the feet-to-metre factor, and rounded to
                    // two places: 100 becomes 30.48. If the text does not parse, the branch is
                    // still taken and the item is skipped.
                    if (TryParseTugNumber(id, out float v))
                        ShipParticulars.Length.TrySet(data, Math.Round(0.3048 * v, 2));
                }
                else if ((id = GetTugboatInfo(html_line, "Hull Depth</span>:")).Length > 0) {
                    if (TryParseTugNumber(id, out float v))
                        ShipParticulars.HullDepth.TrySet(data, Math.Round(0.3048 * v, 2));
                }
                else if ((id = GetTugboatInfo(html_line, "Hull Breadth</span>:")).Length > 0) {
                    if (TryParseTugNumber(id, out float v))
                        ShipParticulars.Beam.TrySet(data, Math.Round(0.3048 * v, 2));
                }
                else if ((id = GetTugboatInfo(html_line, "Gross Tonnage</span>:")).Length > 0 &&
                         TryParseTugNumber(id, out float v)) {
                    // Gross tonnage is stored as read, with no unit conversion.
                    ShipParticulars.GrossTonnage.TrySet(data, v);
                }
            }

            //A page with no particulars left is no answer.
            TugboatSearch.CleanPage(data);
            // The emptiness check comes before the type is set, so a page whose only value would
            // be "Tug" still counts as no answer.
            if (!ShipParticulars.All.Any(p => p.HasValue(data))) return null;

            ShipParticulars.Type.TrySet(data, "Tug");

            return data;
        }

        /// <summary>
        /// Reads numbers with invariant culture and NumberStyles.Number, so "1,234.5" gives 1234.5
        /// on any machine, while text with units such as "65 ft" fails.
        /// </summary>
        private static bool TryParseTugNumber(string text, out float value) {
            return float.TryParse(
                text.Trim(),
                System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture,
                out value);
        }

        /// <summary>
        /// Posts the site's search form and turns each table row into a TugboatSearchRow of
        /// first-cell text, second-cell text, link and optional third-cell text.
        /// </summary>
        private static List<TugboatSearchRow> SearchTugboats(string key)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            var data = new System.Collections.Specialized.NameValueCollection {
                { "searchString", key },
                { "submitted", "yes" },
                { "Search", "Search" }
            };

            string html;
            using (var client = new WebClient()) {
                // UploadValues returns raw bytes, which are decoded as UTF-8 before parsing.
                html = System.Text.Encoding.UTF8.GetString(client.UploadValues("http://tugboatinformation.com/search.cfm", "POST", data));
            }

            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);

            var rows = new List<TugboatSearchRow>();

            // A page with no table rows gives an empty list rather than an error.
            IEnumerable<HtmlAgilityPack.HtmlNode> distributionNodes = doc.DocumentNode.SelectNodes("//table//tr");
            foreach (var distNode in distributionNodes ?? Array.Empty<HtmlAgilityPack.HtmlNode>())
            {
                var cols = distNode.SelectNodes("td");
                var link = cols?[0].SelectSingleNode(".//a[@href]");
                // Header and layout rows without at least two cells and a link in the first cell
                // are skipped.
                if (cols != null && cols.Count >= 2 && link != null)
                {
                    rows.Add(new TugboatSearchRow(
                        HtmlAgilityPack.HtmlEntity.DeEntitize(cols[0].InnerText).Trim(),
                        HtmlAgilityPack.HtmlEntity.DeEntitize(cols[1].InnerText).Trim(),
                        link.GetAttributeValue("href", ""),
                        cols.Count > 2 ? HtmlAgilityPack.HtmlEntity.DeEntitize(cols[2].InnerText).Trim() : ""));
                }
            }

            return rows;
        }

        #endregion

        #region events
        private void orderNameByAcessingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's sender decides which list box's selection is kept across the sort.
            SortShipsByName(true, ShipListFor(sender));
        }

        private void orderNameByDescendingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SortShipsByName(false, ShipListFor(sender));
        }

        /// <summary>
        /// Sorting and rebinding reselects the previously selected ships by their new positions.
        /// </summary>
        private void SortShipsByName(bool ascending, ListBox source)
        {
            // Edits in the form are saved into the current ship before the list is reordered, so
            // they are not lost on rebinding.
            GetShipInfo();

            var selected = SelectedShips(source);
            // OrderBy is stable, so ships with equal names keep their relative order; a null name
            // sorts first when ascending.
            m_ships = ascending
                ? m_ships.OrderBy(s => s.ShipInfoData.name).ToList()
                : m_ships.OrderByDescending(s => s.ShipInfoData.name).ToList();
            BindShipList(selected);
        }

        private void txtMMSI_Leave(object sender, EventArgs e)
        {
            if (m_ship != null)
            {
                // TryParse writes 0 on failure, so both blank and non-numeric text produce the
                // error below.
                long.TryParse(this.txtMMSI.Text, out m_ship.ShipInfoData.mmsi);
                if (m_ship.ShipInfoData.mmsi == 0)
                {
                    errorProvider1.SetError(this.txtMMSI, "Unique numeric code, typically the MMSI code is invalid!");                    
                }
                else
                {
                    errorProvider1.SetError(this.txtMMSI, "");                    
                }
            }
        }

        /// <summary>
        /// Returns the number of ships whose display text contains the search text, ignoring case;
        /// the list is rebound to show only those matches.
        /// </summary>
        private int SearchByName(string search, Label status)
        {
            search = search?.Trim();
            // The placeholder text counts as an empty search.
            if (string.IsNullOrEmpty(search) || search == "Search by Name") return 0;

            var matches = Enumerable.Range(0, m_ships.Count)
                .Where(i => m_ships[i].ToString().Contains(search, System.StringComparison.OrdinalIgnoreCase))
                .ToList();

            // With no match, the status label is updated and the current selection is left
            // untouched.
            if (matches.Count == 0)
            {
                status.Text = "No ship name contains \"" + search + "\"";
                return 0;
            }

            //Change the selection while the current one is still intact.
            GetShipInfo();
            // BindShipList receives indexes into m_ships, which the range above produced.
            BindShipList(matches);

            return matches.Count;
        }

        private void SearchShipTab()
        {
            // With one match the user stays where they are; with several, for example three ships
            // containing "tug", the parameter tab is opened.
            if (SearchByName(this.txtFindText.Text, lblShipSelection) > 1)
            {
                tabControl2.SelectedTab = tabPageEditParam;
            }
        }

        private void txtFindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SearchShipTab();
                // Suppressing the key press stops Enter from being passed on as a character or
                // beep after the search has run.
                e.SuppressKeyPress = true;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchShipTab();
        }

        private void SetToolTips()
        {
            // One ToolTip instance serves every control on the form.
            var tt = new ToolTip();
            tt.SetToolTip(this.txtNAE, "Number of axial elements");
            tt.SetToolTip(this.txtNRE, "Number of radial elements per axis");
            tt.SetToolTip(this.txtMeshLength, "Multiplier times prop diameter");
            tt.SetToolTip(this.txtMeshWidth, "Multiplier times prop diameter");
            tt.SetToolTip(this.txtMEZ, "The efflux zone multiplier");
            tt.SetToolTip(this.txtMFEZ1, "The flow establishment zone 1 multiplier");
            tt.SetToolTip(this.txtMFEZ2, "The flow establishment zone 2 multiplier");
            tt.SetToolTip(this.txtIMO, "Vessel IMO code");
            tt.SetToolTip(this.txtUSCG, "Vessel USCG code");
            tt.SetToolTip(this.txtName, "Vessel name");
            tt.SetToolTip(this.txtCallSign, "Vessel Call Sign");
            tt.SetToolTip(this.txtYearBuilt, "Vessel Year Built");
            tt.SetToolTip(this.txtDepth, "Hull depth in meters");
            tt.SetToolTip(this.txtGross, "Gross tonnage, a dimensionless index of the ship's enclosed volume");
            tt.SetToolTip(this.txtDeadweight, "Deadweight tonnage in metric tons");
            tt.SetToolTip(this.txtMaxRevolution, "Maximum revolutions per minute. Required if specifying applied power using %MaxRPM");
            tt.SetToolTip(this.txtMaxHorsePower, "Total installed horsepower. Required if specifying applied power using %MaxHP");
            tt.SetToolTip(this.txtMaxDraught, "Maximum draft in meters");
            tt.SetToolTip(this.txtMinDraught, "Minimum draft in meters");
            tt.SetToolTip(this.txtAIS, "Horizontal distance from AIS antenna to the stern in meters");
            tt.SetToolTip(this.txtDistFromStern, "Horizontal distance from the stern to the propeller in meters");
            tt.SetToolTip(this.txtDistBetweenProps, "The horizontal distance between twin propellers in meters");
            tt.SetToolTip(this.txtPropOffset, "The vertical distance from draft to propeller shaft in meters, can be positive or negative");
            tt.SetToolTip(this.txtNumProps, "Number of propellers");
            // The multi-line text describes the three choices of the online combo box.
            tt.SetToolTip(this.cbxOnline, "EEMS Ship Database: EVRALIX's ship records only." + Environment.NewLine + 
                "Online: VesselFinder, vesseltracker and Tugboat Information only, to check EVRALIX's records against them." + Environment.NewLine +
                "EEMS Ship Database + Online: EVRALIX's records first, then the online sources for what they lack." + Environment.NewLine +
                "Sources only fill particulars a ship lacks. The online modes list where a database record disagrees with a source.");
            
            //ship propwash parameters
            tt.SetToolTip(this.txtNumBlades, "Number of blades per propeller");
            tt.SetToolTip(this.txtDucted, "Flag for propeller ducting, 0-None, 1-Ducted");
            tt.SetToolTip(this.txtThrustCoeff, "The thrust coefficient depending on propeller and applied power");
            tt.SetToolTip(this.txtPropDiam, "The propeller diameter in meters");
            tt.SetToolTip(this.txtPropHubDiam, "The propeller hub diameter in meters");
            tt.SetToolTip(this.txtBladeAreaRatio, "The blade area ratio (dimensionless)");
            tt.SetToolTip(this.txtPitch, "The blade pitch ratio (dimensionless)");
            tt.SetToolTip(this.txtFreqOut, "Frequency of PW_MESH*.dat output file in minutes");
            tt.SetToolTip(this.txtEff_Mag_Factor, "= 0 Neglect Propeller Momentum Effect" + Environment.NewLine +
                "> 0 Add Propeller Momentum to EFDC+ Flow Field");
        }

        #region [events - track input tab]
        private void btnShift_Track_Click(object sender, EventArgs e)
        {
            // The offset is in seconds, and a value that does not parse becomes 0, which leaves
            // the track unchanged.
            string msg = "Enter time offset:\n";
            float timeInSeconds = 0;
            var ret = EVRALIX.Common.SystemHelpers.InputBox.Show(msg, "Track Timing Adjustment", string.Format("{0:F2}", timeInSeconds));
            if (ret.ReturnCode == System.Windows.Forms.DialogResult.OK)
            {
                float.TryParse(ret.Text, out timeInSeconds);

                // nudTrack counts tracks from 1, so 0 gives -1 and nothing is shifted.
                int itrk = (int)this.nudTrack.Value - 1;
                if (itrk > -1)
                {
                    ShipTrack shipTrack = m_ship.Tracks[itrk];
                    // Every point moves by the same amount: an offset of 3600 moves a track from 0
                    // to 7200 so it runs from 3600 to 10800.
                    foreach (ShipTrackPoint pt in shipTrack.track)
                        pt.t += timeInSeconds;
                    // The begin and end boxes are refreshed from the first and last points after
                    // the shift.
                    txtTrackBegin.Text = shipTrack.track[0].t.ToString("f6");
                    txtTrackEnd.Text = shipTrack.track[shipTrack.track.Count - 1].t.ToString("f6");
                }
            }
        }
        #endregion
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControl1.SelectedIndex)
            {
                // On the third tab, the track counter moves to the first track when there is any
                // before the track info is refreshed; with Maximum 0, setting 1 would be out of
                // range.
                case 2:
                    if (nudShipTrack.Maximum > 0) nudShipTrack.Value = 1;
                    UpdateTrackInfo();
                    UpdateInfoForAllTrackSelectedShip();
                    break;
            }
        }
        private void btnFixedCells_Click(object sender, EventArgs e)
        {
            // The dialog works on the current ship object directly.
            new frmPropWashFixedCells(m_ship).ShowDialog();
        }
        #endregion

        private void frmPropWash_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmPropWash_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the request handled stops it from going on to the parent control.
            hlpevent.Handled = true;
        }

        private void btnImportTracks_Click(object sender, EventArgs e)
        {
            // Pending edits are saved and the selection is kept before the import dialog changes
            // the ship list.
            GetShipInfo();
            var selShips = SelectedShips(lstShips);

            // The dialog receives the form's own m_ships list; the list is rebound afterwards and
            // the ship, track and point totals are refreshed.
            var frm = new frmImportPropWashTracks(m_model, m_ships);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
            BindShipList(selShips);
            txtTotalShips.Text = m_ships.Count.ToString();
            DisplayTotalTracksAndPoints();
        }
    }
}
