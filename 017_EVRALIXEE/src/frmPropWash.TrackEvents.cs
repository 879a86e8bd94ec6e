/*
 * Event handlers for the ship-track side of the prop wash form. Selecting a ship in lstPWShips or
 * changing nudShipTrack refreshes the track statistics boxes. UpdateTrackInfo covers the one
 * selected track and UpdateInfoForAllTrackSelectedShip covers all tracks of m_ship. The fill,
 * process, import and view-table dialogs edit the shared m_ships list, and each handler then
 * rebinds the ship list and recomputes the totals. Other handlers turn track time spans into
 * high-frequency snapshot periods in the model, switch the power-source inputs, and warn on
 * closing when track points hold NaN values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.Windows.Forms;

using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;
using System.Diagnostics;
using EVRALIX.EE.BcDataSeries;
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Data.InputDataModels.Linkages;

namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {
        #region setting streaming data

        /// <summary>
        /// Fills the boxes for the track whose 1-based number is in nudShipTrack. Track counts come
        /// from the m_ships entry at the list index, while the per-point statistics come from
        /// m_ship. Example: points at t = 0.0, 0.05 and 0.125 days at (0,0), (30,40) and (30,100)
        /// give steps of 1.2 h and 1.8 h, so max dT shows 1.80. The distances are 50 and 60, so max
        /// distance shows 60.000.
        /// </summary>
        private void UpdateTrackInfo()
        {
            int selectedIndex = this.lstPWShips.SelectedIndex;
            // With no selection or no ships, the method returns and every box keeps its previous
            // text.
            if (selectedIndex == -1 || m_ship == null || m_ships.Count==0) return;
            //only do this if a parent ship has a selected index
            if (selectedIndex < m_ships.Count && m_ships[selectedIndex].Tracks.Count > 0)
            {
                // Track points
                txtTrackTotal.Text = m_ships[selectedIndex].Tracks.Count.ToString();
                // Maximum is set before Value is read, because NumericUpDown pulls Value down to a
                // lower Maximum. This keeps i - 1 inside the list entry's track range.
                nudShipTrack.Maximum = m_ships[selectedIndex].Tracks.Count;
                nudShipTrack.Minimum = 1;
                if (m_ships[selectedIndex].Tracks.Count > 0)
                {
                    // The spinner is 1-based, so every track access below uses i - 1.
                    int i = (int)nudShipTrack.Value;
                    this.txtTrackPoints.Text = m_ships[selectedIndex].Tracks[i-1].track.Count.ToString(); // Current selected track

                    double maxDT = 0, maxDist = 0, dT, dX, dY, dTDist;
                    if (m_ship.Tracks.Count > 0)
                    {
                        // m_ship may hold fewer tracks than the list entry, so the index is
                        // checked again against m_ship before use.
                        if (i - 1 < m_ship.Tracks.Count)
                        {
                            ShipTrack track = m_ship.Tracks[i - 1];
                            int trackCount = track.track.Count;
                            int trackInvalid = 0, trackMissing = 0;
                            if (trackCount > 0)
                            {
                                for (int j = 0; j < trackCount; ++j)
                                {
                                    // The last point has no successor, so it adds only to the
                                    // invalid and missing counts.
                                    if (j < trackCount - 1)
                                    {
                                        // Multiplying by 24 turns the day difference into hours,
                                        // so max dT is shown in hours.
                                        dT = 24 * (track.track[j + 1].t - track.track[j].t); //t: model time in days from TREF time
                                        dX = track.track[j + 1].x - track.track[j].x;
                                        dY = track.track[j + 1].y - track.track[j].y;
                                        // Straight-line distance between consecutive points, in
                                        // the same units as x and y.
                                        dTDist = Math.Sqrt(dX * dX + dY * dY);
                                        // Both maxima start at 0, so negative steps never
                                        // register. A track with one point reports 0 for both.
                                        if (maxDT < dT)
                                            maxDT = dT;
                                        if (maxDist < dTDist)
                                            maxDist = dTDist;
                                    }
                                    if (track.track[j].IsInvalid())
                                        trackInvalid++;
                                    if (track.track[j].IsMissing())
                                        trackMissing++;
                                }
                                // Begin and end are the first and last stored points, shown in
                                // days with six decimals.
                                this.txtTrkBegin.Text = track.track[0].t.ToString("f6");
                                this.txtTrkEnd.Text = track.track[trackCount - 1].t.ToString("f6");
                            }
                            else
                            {
                                this.txtTrkBegin.Text = "";
                                this.txtTrkEnd.Text = "";
                            }
                            this.txtTrkMaxDT.Text = maxDT.ToString("f2");
                            this.txtTrkMaxDist.Text = maxDist.ToString("f3");
                            this.txtTrkInvalid.Text = trackInvalid.ToString();
                            this.txtTrkMissing.Text = trackMissing.ToString();
                        }
                    }
                    else
                    {
                        // This runs when the list entry has tracks but m_ship has none, so every
                        // per-ship and per-track box is cleared.
                        this.txtTrackTotal.Text = "0";
                        this.txtDateBegin.Text = "0";
                        this.txtAllTracksMaxDT.Text = "0";
                        this.txtAllTracksInvalid.Text = "0";
                        this.txtCurrentShipPointTotal.Text = "";
                        this.txtDateEnd.Text = "";
                        this.txtAllTracksMaxDist.Text = "";
                        this.txtAllTracksMissingPoints.Text = "";
                        this.nudShipTrack.Value = 1;
                        this.txtTrackPoints.Text = "0";
                        this.txtTrkBegin.Text = "";
                        this.txtTrkMaxDT.Text = "";
                        this.txtTrkInvalid.Text = "";
                        this.txtTrkEnd.Text = "";
                        this.txtTrkMaxDist.Text = "";
                        this.txtTrkMissing.Text = "";
                    }// end if there are ships
                }
            }
            else
            {
                // This runs when the index is past the ship list or the ship has no tracks.
                // Setting Maximum to 0 also lowers Minimum to 0 in NumericUpDown, which lets Value
                // be set to 0.
                this.txtTrackTotal.Text = "0";
                this.txtDateBegin.Text = "0";
                this.txtAllTracksMaxDT.Text = "0";
                this.txtAllTracksInvalid.Text = "0";
                this.txtCurrentShipPointTotal.Text = "0";
                this.txtDateEnd.Text = "0";
                this.txtAllTracksMaxDist.Text = "0";
                this.txtAllTracksMissingPoints.Text = "0";

                this.nudShipTrack.Maximum = 0;
                this.nudShipTrack.Value = 0;
                this.txtTrackPoints.Text = "0"; // Current selected track

                this.txtTrkBegin.Text = "0";
                this.txtTrkMaxDT.Text = "0";
                this.txtTrkInvalid.Text = "0";
                this.txtTrkEnd.Text = "0";
                this.txtTrkMaxDist.Text = "0";
                this.txtTrkMissing.Text = "0";
            }//end if there are ships
        }

        #endregion

        #region events
        /// <summary>
        /// The Focused check limits this to changes the user makes. When the selection handler sets
        /// Value in code, this returns early, and that handler calls UpdateTrackInfo itself.
        /// </summary>
        private void nudShipTrack_ValueChanged(object sender, EventArgs e)
        {
            
            if (lstPWShips.SelectedIndex == -1 || !nudShipTrack.Focused)
                return;
            UpdateTrackInfo();
        }

        private void btnFillTracks_Click(object sender, EventArgs e)
        {
            // The fill dialog gets the model and the same m_ships list, so its edits show up here
            // directly.
            frmSetTrackParameters frm = new frmSetTrackParameters(m_model, m_ships);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BindData();
                int i = this.lstPWShips.SelectedIndex;
                // This guards against a -1 or stale selection before m_ships is indexed.
                if (m_ships.Count > 0 && MathHelpers.IsBetween(i, 0, m_ships.Count-1))
                {
                    this.txtTrackTotal.Text = m_ships[i].Tracks.Count.ToString();
                    this.nudShipTrack.Maximum = m_ships[i].Tracks.Count;
                    
                    UpdateTrackInfo();
                    // Per-track figures are refreshed first, then the figures across all tracks of
                    // the ship.
                    UpdateInfoForAllTrackSelectedShip();
                }
            }
        }
        #endregion events

        /// <summary>
        /// Shows the ship count and the sum of all track counts. Example: ships with 2, 0 and 5
        /// tracks give 7 total tracks.
        /// </summary>
        private void BindData()
        {
            //General data
            this.txtTotalShips.Text = m_ships.Count.ToString();

            //Tracks
            int nTotalTracks = 0;
            foreach (ShipInfo info in m_ships)
            {
                nTotalTracks += info.Tracks.Count;
            }
            this.txtTotalTracks.Text = nTotalTracks.ToString();

            DisplayTotalTracksAndPoints();
        }

        private void btnProcessTracks_Click(object sender, EventArgs e)
        {
            GetShipInfo();
            // The current selection is captured before the dialog opens, so BindShipList can
            // restore it after the list is rebuilt.
            List<ShipInfo> lstShipinfo = SelectedShips(this.lstPWShips);
            frmProcessPropWashTracks frm = new frmProcessPropWashTracks(m_model, m_ships);
            Utilities.SetControlCenter(this, frm);
            // The dialog result is not checked, so the list and statistics are refreshed however
            // the dialog closes.
            frm.ShowDialog();
            BindShipList(lstShipinfo);
            BindData();
            UpdateTrackInfo();
            UpdateInfoForAllTrackSelectedShip();
        }

        /// <summary>
        /// Scans the model's ships, not m_ships, and stops at the first point whose x, y or s is
        /// NaN. Answering No cancels the close. When no NaN is found, the form closes without a
        /// prompt.
        /// </summary>
        private void frmPropWash_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Scan track data points for any NaN values and pop up a prompt for confirmation if found (before cancelation).
            if (m_model.PropWash != null && m_model.PropWash.Ships != null)
            {
                foreach (ShipInfo shipinfo in m_model.PropWash.Ships)
                {
                    foreach (ShipTrack track in shipinfo.Tracks)
                    {
                        foreach (ShipTrackPoint trackpoint in track.track)
                        {
                            if (Double.IsNaN(trackpoint.x) || Double.IsNaN(trackpoint.y) || float.IsNaN(trackpoint.s))
                            {
                                DialogResult rst = DialogService.Show("There is some invalid ship track data points.\nYou can click Process Tracks or Fill Tracks buttons to process the invalid data.\nAre you sure you want to close this form?",
                                      this.Text, MessageBoxButtons.YesNo);
                                e.Cancel = rst == DialogResult.No;
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void btnImportShips_Click(object sender, EventArgs e)
        {
            GetShipInfo(); // updates list
            // The selection in lstShips is saved so BindShipList can reselect those ships after
            // the import.
            List<ShipInfo> lstShipinfo = SelectedShips(this.lstShips);
            // Remember which ships were already loaded so that only the newly
            // imported ones are offered for auto estimation after the import.
            HashSet<ShipInfo> before = new HashSet<ShipInfo>(m_ships);
            frmImportPropWashShips frm = new frmImportPropWashShips(m_model, m_ships);
            Utilities.SetControlCenter(this, frm);
            // Nothing is rebound when the import dialog is cancelled.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BindShipList(lstShipinfo);
                this.txtTotalShips.Text = m_ships.Count.ToString();
                DisplayTotalTracksAndPoints();
                OfferFillMissing(before);
            }
        }

        /// <summary>
        /// After an import, offer to fill in any ship/propeller fields the track
        /// files did not provide, using the vessel's class and name.
        /// </summary>
        private void OfferFillMissing(HashSet<ShipInfo> before)
        {
            // Ships in m_ships that were not in the pre-import set count as imported. If nothing
            // new arrived, no prompt appears.
            List<ShipInfo> imported = m_ships.Where(s => !before.Contains(s)).ToList();
            if (imported.Count == 0) return;

            // Only imported ships that frmPropWashFillMissing.HasMissingFields flags are offered.
            // The prompt shows both counts, for example "2 of the 5".
            List<ShipInfo> incomplete = imported.Where(frmPropWashFillMissing.HasMissingFields).ToList();
            if (incomplete.Count == 0) return;

            DialogResult answer = DialogService.Show(
                incomplete.Count + " of the " + imported.Count + " imported ship(s) have missing ship or propeller fields." +
                Environment.NewLine + Environment.NewLine +
                "Review estimates from their vessel group now?",
                "Fill Missing Fields", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (answer != DialogResult.Yes) return;

            // The ship details are redisplayed only when the fill dialog reports that it applied
            // changes.
            if (ShowFillMissingDialog(incomplete, ShipFillMode.IfMissing))
                ShowShipInfo();
        }

        private void btnDeleteTrack_Click(object sender, EventArgs e)
        {
            // The ship index is passed only when exactly one ship is selected; otherwise -1 is
            // passed. The track number is the 1-based spinner value.
            DeleteShipTrack(lstPWShips.SelectedIndices.Count == 1 ? this.lstPWShips.SelectedIndex : -1, (int)nudShipTrack.Value);
        }

        private void lstPWShips_MouseDown(object sender, MouseEventArgs e)
        {
            // Right-clicking opens the context menu at the pointer position inside the list.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                contextMenuStrip1.Show(this.lstPWShips, e.Location);
        }

        private void lstPWShips_SelectedIndexChanged(object sender, EventArgs e)
        {
            // bloading is checked so that list population in code does not run the refresh below.
            if (bloading)
                return;
            UpdateShipSelectionCount(this.lstPWShips, this.lblPWShipSelection);
            int i = this.lstPWShips.SelectedIndex;
            // With no selection, index 0 is used. The counts check below still decides whether
            // anything is shown.
            if (i < 0)
            {
                i = 0;
            }
            // Details are shown only when exactly one ship is selected in both lists, so
            // multi-selection leaves the boxes alone.
            if (i < m_ships.Count && this.lstPWShips.SelectedItems.Count == 1 && this.lstShips.SelectedItems.Count == 1)
            {
                this.txtTrackTotal.Text = m_ships[i].Tracks.Count.ToString();
                this.nudShipTrack.Maximum = m_ships[i].Tracks.Count;
                // Calculate ship track point total
                int iShipTrackTotal = 0;
                // Sums points over all tracks of the ship. Example: tracks with 10 and 4 points
                // give 14.
                foreach (ShipTrack track in m_ships[i].Tracks)
                {
                    iShipTrackTotal += track.track.Count; // Accumulate # of track points for all tracks of the selected ship
                }
                this.txtCurrentShipPointTotal.Text = iShipTrackTotal.ToString(); // Current selected ship's # of track points for all tracks
                if (m_ships[i].Tracks.Count > 0)
                {
                    this.nudShipTrack.Minimum = 1;
                    // The spinner is not focused here, so its ValueChanged handler returns early.
                    // The explicit UpdateTrackInfo call below does the refresh instead.
                    this.nudShipTrack.Value = 1;
                    this.txtTrackPoints.Text = m_ships[i].Tracks[0].track.Count.ToString(); // Selected track

                    // Only a selection the user makes in lstPWShips is copied into lstShips. This
                    // stops the two lists from re-triggering each other.
                    if (lstPWShips.SelectedIndices.Count > 0 && lstPWShips.Focused) //user selected from ship list
                    {
                        lstShips.ClearSelected();
                        foreach (object obj in lstPWShips.SelectedIndices)
                        {
                            // Indices are copied position for position, so the two lists must keep
                            // their ships in the same order.
                            lstShips.SetSelected(int.Parse(obj.ToString()), true);
                        }
                    }
                }

                UpdateInfoForAllTrackSelectedShip();
                UpdateTrackInfo();
            }
            // The track groups are disabled whenever more than one ship is selected, because the
            // fields describe a single ship.
            grpAllTracks.Enabled = lstPWShips.SelectedItems.Count <= 1;
            grpSpecificTracks.Enabled = lstPWShips.SelectedItems.Count <= 1;
        }

        /// <summary>
        /// Updates all track class fields with the selected ship's track
        /// data: min date, max date (model time in days from TREF), max delta time in hours,
        /// maximum distance between track data points, and the number of invalid and missing points.
        /// </summary>
        private void UpdateInfoForAllTrackSelectedShip()
        {
            // minDT holds the earliest point time, not a time step. It starts at double.MaxValue
            // and maxT at double.MinValue, so any real point replaces them.
            double dT, dX, dY, dTDist;
            double maxDist = 0, maxDT = 0, minDT = double.MaxValue, maxT = double.MinValue;

            int allTrkInvalid = 0, allTrkMissing = 0;

            // Returns with the boxes unchanged when no ship is loaded.
            if (m_ship == null || m_ship.Tracks == null)
                return;

            //only if track data exists - not blank or invalid
            for (int i=0; i < m_ship.Tracks.Count; ++i)
            {
                ShipTrack track = m_ship.Tracks[i];
                int trackCount = track.track.Count;
                if (trackCount > 0)
                {
                    for (int j = 0; j < trackCount; ++j)
                    {
                        // As in UpdateTrackInfo, step time and distance use consecutive pairs only
                        // within each track, never across two tracks.
                        if (j < trackCount - 1)
                        {
                            dT = 24 * (track.track[j + 1].t - track.track[j].t); //t: model time in days from TREF time
                            dX = track.track[j + 1].x - track.track[j].x;
                            dY = track.track[j + 1].y - track.track[j].y;
                            dTDist = Math.Sqrt(dX * dX + dY * dY);
                            if (maxDT < dT)
                                maxDT = dT;
                            if (maxDist < dTDist)
                                maxDist = dTDist;
                        }

                        // get max and min datetime and number of invalid and missing points
                        if (track.track[j].t < minDT)
                            minDT = track.track[j].t;

                        if (track.track[j].t > maxT)
                            maxT = track.track[j].t;

                        if (track.track[j].IsInvalid())
                            allTrkInvalid++;

                        if (track.track[j].IsMissing())
                            allTrkMissing++;
                    }
                }//end if tracks with points
            }//end for each track
            // When the spinner maximum is 0 the ship has no tracks, so "0" is shown instead of the
            // unreplaced start values.
            txtDateBegin.Text = nudShipTrack.Maximum > 0 ? minDT.ToString("f6") : "0";
            txtDateEnd.Text = nudShipTrack.Maximum > 0 ? maxT.ToString("f6") : "0"; ;
            txtAllTracksMaxDT.Text = maxDT.ToString("f2");
            txtAllTracksMaxDist.Text = maxDist.ToString("f3");
            txtAllTracksInvalid.Text = allTrkInvalid.ToString();
            txtAllTracksMissingPoints.Text = allTrkMissing.ToString();
        }

        private void btnShipSearch_Click(object sender, EventArgs e)
        {
            // The search text and the selection label are passed to SearchByName, which does the
            // matching.
            SearchByName(this.txtShipFindText.Text, this.lblPWShipSelection);
        }

        private void txtShipFindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SearchByName(this.txtShipFindText.Text, this.lblPWShipSelection);
                // SuppressKeyPress keeps the Enter key from reaching the text box after the search
                // has run.
                e.SuppressKeyPress = true;
            }
        }

        private void btnViewTrackTable_Click(object sender, EventArgs e)
        {
            GetShipInfo();
            List<ShipInfo> lstShipinfo = SelectedShips(this.lstPWShips);
            int i = this.lstPWShips.SelectedIndex;
            // The table dialog receives the list index and the 1-based track number of the current
            // view.
            int j = (int)this.nudShipTrack.Value;
            frmPropWashTracks frm = new frmPropWashTracks(i, j, m_ships, m_model);
            Utilities.SetControlCenter(this, frm);
            // The ship list and statistics are refreshed only when the table dialog returns OK.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BindShipList(lstShipinfo);
                BindData();
                UpdateTrackInfo();
                UpdateInfoForAllTrackSelectedShip();
            }
        }

        private void txtFindText_Enter(object sender, EventArgs e)
        {
            // Clears the placeholder text on focus, but only while it is still the placeholder, so
            // typed text is kept.
            if (txtFindText.Focused && txtFindText.Text.Trim().Equals("Search by Name"))
            {
                txtFindText.Text = ""; //clears base class text from designer
            }
        }

        private void txtShipFindText_Enter(object sender, EventArgs e)
        {
            if (txtShipFindText.Focused && txtShipFindText.Text.Trim().Equals("Search by Name"))
            {
                txtShipFindText.Text = ""; //clears base class text from designer
            }
        }

        private void btnPWAdd_Click(object sender, EventArgs e)
        {
            // Reuses the general add-ship handler, then switches to tab index 1.
            btnAddShip_Click(sender, e);
            this.tabControl1.SelectedIndex = 1; //show propwash tab
        }

        private void btnPWDelete_Click(object sender, EventArgs e)
        {
            btnDeleteShip_Click(sender, e);
            // Same pattern for deletion: the shared handler runs, then tab 1 is shown again.
            this.tabControl1.SelectedIndex = 1;
        }

        private void rdbREV_CheckedChanged(object sender, EventArgs e)
        {
            // Acts only when this button becomes checked, so the unchecking event of the other
            // button does not run the switch twice.
            if (this.rdbREV.Checked)
            {
                set_power_source();
            }
        }

        /// <summary>
        /// Shows the horsepower input or the revolution input to match the checked button, and
        /// unchecks the other button.
        /// </summary>
        private void set_power_source()
        {
            if (this.rdbHP.Checked)
            {
                rdbREV.Checked = false;
                this.txtMaxHorsePower.Visible = true;
                this.lblMaxHorsepower.Visible = true;
                this.txtMaxRevolution.Visible = false;
                this.lblMaxRevolution.Visible = false;
            }
            else if (this.rdbREV.Checked)
            {
                rdbHP.Checked = false;
                this.txtMaxHorsePower.Visible = false;
                this.lblMaxHorsepower.Visible = false;
                this.txtMaxRevolution.Visible = true;
                this.lblMaxRevolution.Visible = true;
            }
        }
        
        private void rdbHP_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdbHP.Checked)
            {
                set_power_source();
            }
        }

        private void chkDiablePW_Mesh_CheckedChanged(object sender, EventArgs e)
        {
            // HF snapshots can be created only while the prop wash mesh is not disabled.
            this.btnCreateHFSnapshots.Enabled = !chkDiablePW_Mesh.Checked;
        }

        private void btnCreateHFSnapshots_Click(object sender, EventArgs e)
        {
            // periods is the model's live list, so periods added below are stored in the model
            // input.
            List<EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod> periods =
                this.m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Periods;
            // activePeriods is a copy taken before the loop, so new tracks are checked only
            // against the periods that already existed. Overlaps among the new periods are handled
            // by the merge afterwards.
            List<EVRALIX.Data.InputDataModels.Linkages.HighFreqPeriod> activePeriods = periods.ToList();
            int created = 0;

            foreach (ShipInfo ship in m_ships)
            {
                float fallbackFrequency = ship.ShipInfoData.freq_out ?? 0f;
                foreach (ShipTrack track in ship.Tracks)
                {
                    // A track needs at least two points to give a time span.
                    if (track.track.Count < 2)
                        continue;

                    // The first point with o > 0 gives the track's frequency; otherwise the ship default is used.
                    float trackFrequency = track.track.FirstOrDefault(p => p.o > 0f)?.o ?? 0f;
                    float frequency = trackFrequency > 0f ? trackFrequency : fallbackFrequency;
                    if (frequency <= 0f)
                        continue;

                    // The span runs from the first stored point to the last, so it relies on the
                    // points being in time order.
                    double startDays = track.track[0].t;
                    double endDays = track.track[track.track.Count - 1].t;
                    // Tracks whose span overlaps an existing period get no new period.
                    if (HighFreqSnapshots.AnyOverlap(activePeriods, startDays, endDays))
                        continue;

                    periods.Add(HighFreqSnapshots.CreatePeriod(startDays, endDays, frequency));
                    created++;
                }
            }

            if (created > 0)
            {
                // The high-frequency domain is switched on only when at least one period was
                // added.
                this.m_model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable = true;
                List<HighFreqPeriod> merged = HighFreqSnapshots.MergeOverlappingPeriods(periods);
                // removed is the drop in count after merging, which can include periods that
                // existed before. Example: 4 periods merging into 3 gives 1.
                int removed = periods.Count - merged.Count;
                periods.Clear();
                // The list is cleared and refilled in place, so the model keeps the same list
                // object.
                periods.AddRange(merged);

                string msg = $"Created {created} high frequency snapshot period(s).";
                if (removed > 0)
                    msg += $"\n{removed} overlapping period(s) were merged.";
                DialogService.Show(msg, "HF Snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // This message also appears when every candidate track was skipped for overlap,
                // not only for a frequency of zero.
                DialogService.Show("No tracks with an output frequency > 0 were found.", "HF Snapshots", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit dispose, then lets
            // the base form release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
