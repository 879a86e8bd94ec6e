/*
 * Refreshes the particulars of a list of ships from the EEMS Ship Database record, the online
 * sources or both, as chosen in the source box, and then shows a summary dialog. For each ship it
 * fills gaps from the stored record, downloads and merges the online answers, and passes merged
 * values to ContributeAsync for the database. It then estimates the draft and propeller fields
 * still missing and records a ShipUpdateResult. It shares form state with the rest of frmPropWash:
 * m_updatingShips and m_stopUpdateRequested coordinate with stop requests, and bloading mutes the
 * list's selection handling. The finally block re-enables the locked controls, resets the cursor
 * and rebinds the list. From the summary the user can select the checked ships in the list or
 * rerun this method on them with the combined source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Propwash;
using MongoDB.Bson;
using MongoDB.Driver;
using Newtonsoft.Json.Linq;
using Sentry;

namespace EVRALIX.EE
{
    /// <summary>
    /// Lets users select ships from a list and apply parameters to selected ships.
    /// </summary>
    public partial class frmPropWash : frmBase
    {
        /// <summary>
        /// Updates the shown ships' data from the selected source (the ship database, the online sources, or both).
        /// </summary>
        private async Task UpdateShipsAsync(IList<ShipInfo> targets)
        {
            GetShipInfo();

            // Which sources to read: the EEMS Ship Database, the online ones, or both.
            var selectedItem = (ComboboxItem)cbxOnline.SelectedItem;
            // With nothing selected the method returns before any control is locked or any flag is
            // set, so nothing needs restoring.
            if (selectedItem == null) return;
            var selectedSource = selectedItem.Text;
            // The two flags can both be true: any text other than the two single-source names,
            // such as the combined source, sets both, so both sources are read.
            bool useOnline = selectedSource != ShipDatabaseSource;
            bool useDatabase = selectedSource != OnlineSource;
            // Captured before the loop so the finally block can restore the user's selection when
            // it rebinds the list.
            var selectedShips = SelectedShips(lstShips);
            bool shipDatabaseReachable = true;
            IMongoCollection<BsonDocument> shipCollection = null;
            // Opening the collection can fail already, which is the database not being reached.
            try { shipCollection = OpenShipCollection(); }
            catch (Exception ex) { SentrySdk.CaptureException(ex); shipDatabaseReachable = false; }
            // The client is created only when online sources are read, and the null-conditional
            // dispose in the finally block covers the database-only case.
            HttpClient http = useOnline ? CreateHttpClient() : null;
            // These count consecutive failures. A successful download resets its counter to 0, and
            // after three failures in a row that source is skipped for the remaining ships.
            int vesselFinderSkips = 0;
            int vesselTrackerSkips = 0;
            int storedUpdated = 0;                                      // database records that gained missing values
            int storedAdded = 0;                                        // ships added to the database
            int databaseDifferences = 0;                                // ships whose database record differs from an online source
            var results = new List<ShipUpdateResult>();
            Cursor = Cursors.WaitCursor;
            // Keeps the controls that were disabled so the finally block can set exactly those
            // Enabled again.
            var locked = LockShipEditing();
            m_updatingShips = true;                     // blocks concurrent updates
            m_stopUpdateRequested = false;              // clear any earlier stop request
            bool stoppedEarly = false;
            int shipsUpdated = 0;
            pbDownload.Maximum = Math.Max(1, targets.Count);
            pbDownload.Value = 0;
            pbDownload.Visible = true;

            try
            {
                // The stop flag is checked only at the start of each ship, so a stop request takes
                // effect between ships, after the current ship's downloads finish.
                for (int s = 0; s < targets.Count; s++)
                {
                    // The user asked to stop: confirm before breaking off.
                    if (m_stopUpdateRequested)
                    {
                        m_stopUpdateRequested = false;  // reset the flag and ask if they want to stop
                        if (Common.SystemHelpers.DialogService.Show("Do you want to stop updating ship information?", "Update Online Ship Data",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            stoppedEarly = true;
                            break;
                        }
                    }

                    var target = targets[s];
                    var data = target.ShipInfoData;
                    // Step 5 compares against these values to decide whether the distance between
                    // propellers must be estimated again.
                    var pre = (num: data.num_props, prop: data.prop_diam);      // catch any new estimates for propellers
                    lblDownloadStatus.Text = $"Updating ship {s + 1}/{targets.Count}: {data.name} (MMSI {data.mmsi})...";
                    // Refresh repaints the label at once, before the awaited downloads for this
                    // ship begin.
                    lblDownloadStatus.Refresh();
                    var filled = new List<string>();
                    var notes = new List<string>();
                    var found = new List<(string, ShipInfoData)>();
                    var database = "";
                    IReadOnlyList<string> differences = Array.Empty<string>();

                    // 1. The EEMS Ship Database record.
                    BsonDocument storedDocument = null;
                    // After a failed open or lookup the database is not queried again in this run.
                    // With the database as the only source nothing is left to read, so the loop
                    // ends.
                    if (shipDatabaseReachable)
                    {
                        try { storedDocument = await FindStoredShipAsync(shipCollection, data); }
                        catch (Exception ex) { SentrySdk.CaptureException(ex); shipDatabaseReachable = false; if (!useOnline) break; }
                    }
                    else if (!useOnline) break;
                    // A record with an identity conflict is not used to fill values, not compared
                    // and not contributed to, because every later use of stored also requires
                    // conflict to be null.
                    var stored = storedDocument is null ? null : ShipParticulars.ReadRecord(storedDocument);
                    string conflict = stored is null ? null : ShipIdentity.Conflict(data, stored);
                    if (conflict != null) notes.Add($"{ShipDatabaseSource}: record not used or updated, {conflict}; report it to EVRALIX");
                    // This stays empty unless the database is a selected source, and it is passed
                    // to Merge as the particulars already filled from the record.
                    IReadOnlyList<ShipParticular> databaseOnly = Array.Empty<ShipParticular>();   // particulars filled from the database record
                    if (conflict is null && stored != null && useDatabase)
                    {
                        databaseOnly = ShipParticulars.FillMissing(data, stored);
                        RecordFilled(filled, databaseOnly, ShipDatabaseSource);
                    }

                    // 2. The online sources: vesseltracker, tugboat information and VesselFinder.
                    ShipMerge merge = null;
                    if (useOnline)
                    {
                        ShipInfoData vesselTracker = null;
                        ShipInfoData vesselFinder = null;
                        ShipInfoData tugboat = null;
                        bool registered = false;
                        string tugboatKey = null;
                        List<JObject> trackerAnswers = null;
                        string trackerNote = null;

                        if (vesselTrackerSkips < 3)
                        {
                            try
                            {
                                (vesselTracker, trackerNote, trackerAnswers) = await DownloadVesselTrackerAsync(http, data.mmsi, data);
                                vesselTrackerSkips = 0;
                            }
                            catch (Exception) { vesselTrackerSkips++; }
                        }
                        (tugboat, registered, tugboatKey) = await LookUpTugboatAsync(data, vesselTracker, vesselFinder, tugboatKey);

                        // VesselFinder is queried only when VesselFinderPriority returns a value
                        // for this MMSI, the name known so far and the tugboat result. The first
                        // tugboat lookup above ran with vesselFinder still null.
                        if (vesselFinderSkips < 3 &&
                            ShipSourceMerge.VesselFinderPriority(data.mmsi, KnownShipName(data, vesselTracker, vesselFinder, true), tugboat).HasValue)
                        {
                            try
                            {
                                vesselFinder = await DownloadVesselFinderAsync(http, data.mmsi);
                                vesselFinderSkips = 0;
                            }
                            catch (Exception) { vesselFinderSkips++; }
                            // When vesseltracker returned more than one answer, they are read
                            // again with the VesselFinder result as extra input, and the tugboat
                            // lookup is repeated with both results.
                            if (vesselFinder != null && trackerAnswers?.Count > 1)
                                vesselTracker = ShipSourceAnswers.ReadVesselTracker(new JArray(trackerAnswers), data.mmsi, out trackerNote,
                                    data, vesselFinder);
                            if (vesselFinder != null)
                                (tugboat, registered, tugboatKey) = await LookUpTugboatAsync(data, vesselTracker, vesselFinder, tugboatKey);
                        }
                        if (trackerNote != null) notes.Add(trackerNote);

                        // 3. Merge, filling the EEMS Ship Database's gaps.
                        merge = ShipSourceMerge.Merge(data, vesselTracker, vesselFinder, tugboat, registered, databaseOnly);
                        notes.AddRange(merge.Notes);
                        // Filled particulars are grouped by the source that filled them. Replaced
                        // particulars are left out here so they are listed only once, under the
                        // tugboat line below.
                        foreach (var group in merge.FilledBy.Keys.Except(merge.Replaced).GroupBy(p => merge.FilledBy[p]))
                            RecordFilled(filled, group.ToList(), group.Key);
                        RecordFilled(filled, merge.Replaced, "Tugboat Information (registered, replacing the database's)");
                        found = merge.Found;

                        // 4. Differences, and the EEMS Ship Database contribution.
                        if (stored != null && conflict is null)
                        {
                            // A ship adds one to databaseDifferences however many of its
                            // particulars differ.
                            differences = ShipParticulars.Differences(stored, found);
                            if (differences.Count > 0) databaseDifferences++;
                        }
                        // Contributing needs a reachable database, at least one found value and no
                        // identity conflict. A failed contribution goes to Sentry but neither
                        // stops the run nor marks the database unreachable.
                        if (shipDatabaseReachable && found.Count > 0 && conflict is null)
                        {
                            try
                            {
                                var (addedNote, isNew) = await ContributeAsync(shipCollection, storedDocument, stored,
                                    data.mmsi, found, merge.Authority);
                                if (addedNote != null)
                                {
                                    database = addedNote;
                                    // When the note is null, neither counter changes; otherwise
                                    // isNew decides between an added ship and an existing record
                                    // that gained values.
                                    if (isNew) storedAdded++; else storedUpdated++;
                                }
                            }
                            catch (Exception ex) { SentrySdk.CaptureException(ex); }
                        }
                    }

                    // 5. Fill what the sources can't: draft, propeller count, distance between propellers.
                    if (ShipFieldEstimator.SetTugDraftsFromHullDepth(data))
                        filled.Add($"Max. / min. draft from hull depth ÷ {VesselGroupDefaults.Get(PropwashVesselGroup.Tugboat).HullDepthToDraft}");
                    // This runs after all sources, so the tug default of one propeller applies
                    // only when none of them supplied a count.
                    if (!ShipParticulars.NumProps.HasValue(data) &&
                        VesselGroupResolver.Resolve(data.type, data.length).Group == PropwashVesselGroup.Tugboat)
                    {
                        data.num_props = 1;                                 // tugs are single-screw
                        filled.Add("Propellers = 1 (tug, no screw count found)");
                    }
                    // The distance is estimated again only when the count or the diameter changed
                    // during this ship's update, for example when the tug default above sets
                    // num_props to 1.
                    if (data.num_props != pre.num || data.prop_diam != pre.prop)
                        if (ShipFieldEstimator.SetDistBetweenProps(data))
                            filled.Add("Distance between propellers from number of propellers and diameter");

                    // Show the updated ship: unselect, then select it if it is in the list. Suppress the
                    // list's selection handling while the selection isn't actually changing.
                    bloading = true;
                    lstShips.ClearSelected();
                    // IndexOf returns -1 for a target that is not in m_ships, which leaves nothing
                    // selected.
                    int index = m_ships.IndexOf(target);
                    if (index >= 0) lstShips.SelectedIndex = index;
                    bloading = false;

                    // Ships still lacking a key particular need their own online search.
                    var missing = ShipParticulars.MissingKeyParticulars(data);
                    // With no key particular missing, the status is Updated if anything was filled
                    // and Complete if not. Otherwise it is NotInDatabase when only the database
                    // was read, it was reached and it had no record; in every other case it is
                    // StillMissing.
                    var status = missing.Count == 0 ? (filled.Count > 0 ? ShipUpdateStatus.Updated : ShipUpdateStatus.Complete)
                        : !useOnline && shipDatabaseReachable && storedDocument == null ? ShipUpdateStatus.NotInDatabase : ShipUpdateStatus.StillMissing;
                    results.Add(new ShipUpdateResult { Ship = target, Status = status,
                        Filled = string.Join("; ", filled), Missing = missing, Database = database,
                        Notes = string.Join("; ", notes), Differences = string.Join("; ", differences) });
                    // s + 1 never exceeds Maximum, which is at least targets.Count.
                    pbDownload.Value = s + 1;
                    // This counts only finished ships, so after a break the "stopped after"
                    // message reports the ships completed before it.
                    shipsUpdated = s + 1;
                }
            }
            finally
            {
                http?.Dispose();
                // This also runs when the loop breaks or throws, restoring the list with the ships
                // that were selected before the update.
                BindShipList(selectedShips);        // rebind, in case the search view was changed
                pbDownload.Visible = false;
                m_updatingShips = false;
                m_stopUpdateRequested = false;      // reset the flag after the update finishes
                foreach (Control c in locked) c.Enabled = true;
                Cursor = Cursors.Default;
            }

            // Summary
            int updated = results.Count(r => r.Filled.Length > 0);
            int incomplete = results.Count(r => r.NeedsData);
            lblDownloadStatus.Text = stoppedEarly
                ? $"Stopped after {shipsUpdated} of {targets.Count} ships. Updated {updated} ships."
                : $"Updated {updated} of {targets.Count} ships.";
            var notices = new List<string>();
            // A failure at open or during any lookup leaves this false, and the notice's wording
            // depends on whether online sources could still be used.
            if (!shipDatabaseReachable)
                notices.Add(useOnline
                    ? "The EEMS Ship Database could not be reached; only the online sources were used and nothing was added to the database."
                    : "The EEMS Ship Database could not be reached. Check the internet connection and try again.");
            // A counter still at 1 or 2 at the end gives no notice, because that source was never
            // skipped.
            if (vesselFinderSkips >= 3) notices.Add("VesselFinder did not respond, so it was skipped for the remaining ships.");
            if (vesselTrackerSkips >= 3) notices.Add("vesseltracker did not respond, so it was skipped for the remaining ships.");
            if (stoppedEarly) notices.Add($"Update stopped after {shipsUpdated} of {targets.Count} ships.");
            // Any selection other than the two single sources is named as the combined one.
            var sourceName = selectedSource == ShipDatabaseSource ? ShipDatabaseSource
                : selectedSource == OnlineSource ? "Online sources" : "EEMS Ship Database and online sources";
            notices.Add($"{sourceName}: {updated} of {results.Count} ships updated; {incomplete} still lack a key particular (length, beam, or deadweight / gross tonnage / max power)" +
                (useOnline ? "." : " and can be searched online."));
            // These counts can be nonzero only under the same conditions the loop needs to
            // contribute: online sources in use and a reachable database.
            if (useOnline && shipDatabaseReachable)
            {
                notices.Add($"EEMS Ship Database: filled gaps in {storedUpdated} existing record{(storedUpdated == 1 ? "" : "s")}, " +
                    $"added {storedAdded} new ship{(storedAdded == 1 ? "" : "s")}.");
                if (databaseDifferences > 0)
                    notices.Add(
                        $"{databaseDifferences} database record{(databaseDifferences == 1 ? "" : "s")} disagree with an online source " +
                        "(see Differs from Database); report wrong values to EVRALIX.");
            }
            string message = string.Join(Environment.NewLine, notices);
            // Results are empty when the run stops at the first ship, when a database-only run
            // breaks on an unreachable database, or when targets is empty.
            if (results.Count == 0)
            {
                // No ship was processed.
                Common.SystemHelpers.DialogService.Show(message, "Update Ship Data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            ShipUpdateResultAction action;
            List<ShipInfo> checkedShips;
            using (var summaryForm = new frmShipUpdateResult(results, message, canSearchOnline: !useOnline,
                showDatabase: useOnline && shipDatabaseReachable))
            {
                // Any result other than OK ends the method here. The action and the checked ships
                // are copied before the form is disposed.
                if (summaryForm.ShowDialog(this) != DialogResult.OK) return;
                action = summaryForm.Action;
                checkedShips = summaryForm.CheckedShips.ToList();
            }
            if (action == ShipUpdateResultAction.SelectInList)
            {
                BindShipList(checkedShips);
            }
            else if (action == ShipUpdateResultAction.SearchOnline)
            {
                // Switches the source box to the combined source and reruns on the checked ships.
                // The dialog offered an online search only when this run did not read online
                // sources, and the rerun does read them.
                cbxOnline.SelectedItem = cbxOnline.Items.Cast<ComboboxItem>().First(c => c.Text == CombinedSource);
                await UpdateShipsAsync(checkedShips);
            }
        }
    }
}
