/*
 * Handles the ship editor of the propwash form: it copies one ship's data between its ShipInfoData
 * and the form's controls, shows statistics for a chosen track, and lets the list of ships be
 * added to, deleted from, reordered and trimmed of tracks. ShowShipInfo fills the controls from
 * m_ship, and GetShipInfo writes them back. The selection handler commits the outgoing ship with
 * GetShipInfo before it changes m_ship and calls ShowShipInfo again. The add, move and delete
 * handlers also call GetShipInfo before they rebind the list. Numeric fields use -999 as the
 * missing value. OK gathers the values, checks for shared MMSI codes, then hands the whole list to
 * the model and raises OnRefresh.
 */
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EFDC;
using Microsoft.VisualBasic;
using OpenTK.Mathematics;
using Sentry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {
        /// <summary>
        /// Fills every ship and propeller control from m_ship.ShipInfoData and shows the track
        /// count. With no current ship it returns at once, so the controls keep whatever they
        /// showed before.
        /// </summary>
        private void ShowShipInfo()
        {
            if (m_ship == null)
                return;

            var tracks = m_ship.Tracks.Count;
            // Any positive active_flag counts as in use; zero or a negative value leaves the box
            // unchecked.
            this.chkUse.Checked = m_ship.ShipInfoData.active_flag > 0 ? true : false;
            this.txtMMSI.Text = m_ship.ShipInfoData.mmsi.ToString();
            // GetShipInfo stores 0 when the MMSI text does not parse, so 0 is flagged here as an
            // invalid code.
            if (m_ship.ShipInfoData.mmsi == 0)
                errorProvider1.SetError(txtMMSI, "Unique numeric code, typically the MMSI code is invalid!");
            else
                errorProvider1.SetError(txtMMSI, "");

            this.txtIMO.Text = m_ship.ShipInfoData.IMO;
            this.txtUSCG.Text = m_ship.ShipInfoData.USCG;
            this.txtName.Text = m_ship.ShipInfoData.name;
            this.txtCallSign.Text = m_ship.ShipInfoData.call_sign;
            // Display the friendly name for a known type; keep unknown (un-migrated) values raw.
            this.txtType.Text = VesselTypeDisplay.Name(m_ship.ShipInfoData.type);
            // The stored-type note is added only when StoredNote returns a string; a null result
            // fails the pattern and adds nothing.
            toolTip1.SetToolTip(txtType, "Vessel type" +
                                         (VesselTypeDisplay.StoredNote(m_ship.ShipInfoData.type) is string note ? "\n" + note : "") +
                                         "\nLeave it as shown to keep the stored type; a changed type is stored as typed.");

            this.txtLOA.Text = m_ship.ShipInfoData.length.ToString();
            ShowVesselGroup();
            this.txtBreadth.Text = m_ship.ShipInfoData.beam.ToString();
            this.txtDepth.Text = m_ship.ShipInfoData.hull_depth.ToString();
            this.txtGross.Text = m_ship.ShipInfoData.gross_tonnage.ToString();
            this.txtDeadweight.Text = m_ship.ShipInfoData.deadweight_tonnage.ToString();
            this.txtYearBuilt.Text = m_ship.ShipInfoData.year_built.ToString();
            this.txtMaxDraught.Text = m_ship.ShipInfoData.max_draft.ToString();
            this.txtMinDraught.Text = m_ship.ShipInfoData.min_draft.ToString();
            this.txtAIS.Text = m_ship.ShipInfoData.ais_to_stern.ToString();
            this.txtDistFromStern.Text = m_ship.ShipInfoData.dist_from_stern.ToString();
            this.txtFreqOut.Text = m_ship.ShipInfoData.freq_out.ToString();

            this.txtTracks.Text = tracks.ToString();
            // The stored value is in revolutions per second. For example, 2.5 shows as 150; a
            // null, zero or negative value shows as -999.
            this.txtMaxRevolution.Text = RpsToRpm(m_ship.ShipInfoData.max_rps).ToString();
            this.txtMaxHorsePower.Text = m_ship.ShipInfoData.max_power.ToString();
            // Power source 0 selects horsepower and any other value selects revolutions.
            // GetShipInfo writes it back as 0 or 1.
            if (m_ship.ShipInfoData.power_source == 0)
            {
                this.rdbHP.Checked = true;
                this.rdbREV.Checked = false;
            }
            else
            {
                this.rdbREV.Checked = true;
                this.rdbHP.Checked = false;
            }

            // While this flag is set, PropCountOrDiameter_TextChanged ignores the text changes
            // below, so loading the prop count and diameter does not overwrite the stored distance
            // between props. The finally block clears the flag even if a conversion throws.
            m_showingPropInfo = true;
            try
            {
                this.txtDistBetweenProps.Text = m_ship.ShipInfoData.dist_between_props.ToString();
                this.txtPropOffset.Text = m_ship.ShipInfoData.prop_offset.ToString();
                this.txtNumProps.Text = m_ship.ShipInfoData.num_props.ToString();
                this.txtNumBlades.Text = m_ship.ShipInfoData.num_blades.ToString();
                this.txtDucted.Text = m_ship.ShipInfoData.ducted.ToString();
                this.txtThrustCoeff.Text = m_ship.ShipInfoData.thrust_coeff.ToString();
                this.txtPropDiam.Text = m_ship.ShipInfoData.prop_diam.ToString();
                this.txtPropHubDiam.Text = m_ship.ShipInfoData.prop_hub_diam.ToString();
                this.txtBladeAreaRatio.Text = m_ship.ShipInfoData.blade_area_ratio.ToString();
                this.txtPitch.Text = m_ship.ShipInfoData.pitch_ratio.ToString();
            }
            finally
            {
                m_showingPropInfo = false;
            }

            this.txtShipTracks.Text = tracks.ToString();
            // With no tracks the spinner keeps its previous range and value.
            if(tracks > 0)
            {
                nudTrack.Value = 1;
                nudTrack.Maximum = tracks;
                nudTrack.Minimum = 1;
            }
        }

        // Suggest the distance between the two outer props whenever the prop count or diameter changes.
        private void PropCountOrDiameter_TextChanged(object sender, EventArgs e)
        {
            // Skipped while ShowShipInfo is loading the stored propeller fields.
            if (m_showingPropInfo)
                return;

            // If either box does not parse, for example while the user is partway through typing,
            // the suggested distance is left unchanged.
            if (!int.TryParse(txtNumProps.Text, out var numProps) || !float.TryParse(txtPropDiam.Text, out var propDiam))
                return;

            // The estimator can return no value, and then the current distance stays as typed.
            var distBetween = EVRALIX.Data.InputDataModels.Propwash.ShipFieldEstimator.DistBetweenProps(numProps, propDiam);
            if (distBetween.HasValue)
                txtDistBetweenProps.Text = distBetween.Value.ToString();
        }

        // Flag prop counts that are not a whole number of at least 1 (or the -999 missing value).
        private void txtNumProps_Leave(object sender, EventArgs e)
        {
            // "0", "2.5" and non-numbers are replaced by "1". "-999" and any whole number of 1 or
            // more are kept.
            if (!int.TryParse(txtNumProps.Text, out var numProps) || (numProps != -999 && numProps < 1))
                txtNumProps.Text = "1";
        }

        /// <summary>
        /// Writes the form's controls back into m_ship.ShipInfoData, the reverse of ShowShipInfo.
        /// Numeric fields go through the ship's GetShipField and GetShipField2 helpers. With no
        /// current ship nothing is written. This includes the case where several ships are selected
        /// and m_ship is null.
        /// </summary>
        private void GetShipInfo()
        {
            if (m_ship == null)
                return;

            m_ship.ShipInfoData.active_flag = this.chkUse.Checked ? 1 : 0;

            // resolve mmsi number
            long mmsi;
            // A failed parse leaves mmsi at 0. The error check at the end then flags that value.
            long.TryParse(this.txtMMSI.Text, out mmsi);
            m_ship.ShipInfoData.mmsi = mmsi;   
            
            m_ship.ShipInfoData.IMO = this.txtIMO.Text;
            m_ship.ShipInfoData.USCG = this.txtUSCG.Text;
            m_ship.ShipInfoData.name = this.txtName.Text;
            m_ship.ShipInfoData.call_sign = this.txtCallSign.Text;
            m_ship.ShipInfoData.type = EditedType();
            // Year built is stored as the raw text, not parsed like the other numeric fields.
            m_ship.ShipInfoData.year_built = this.txtYearBuilt.Text;

            m_ship.GetShipField(ref m_ship.ShipInfoData.length, this.txtLOA);
            m_ship.GetShipField(ref m_ship.ShipInfoData.beam, this.txtBreadth);
            m_ship.GetShipField(ref m_ship.ShipInfoData.hull_depth, this.txtDepth);
            m_ship.GetShipField(ref m_ship.ShipInfoData.gross_tonnage, this.txtGross);
            m_ship.GetShipField(ref m_ship.ShipInfoData.deadweight_tonnage, this.txtDeadweight);

            // max revolution is entered in RPM but stored as RPS; 0/blank stores missing
            m_ship.ShipInfoData.max_rps = float.TryParse(this.txtMaxRevolution.Text, out var rpm) ? RpmToRps(rpm) : -999f;
            m_ship.GetShipField(ref m_ship.ShipInfoData.max_power, this.txtMaxHorsePower);
            m_ship.GetShipField(ref m_ship.ShipInfoData.max_draft, this.txtMaxDraught);
            m_ship.GetShipField(ref m_ship.ShipInfoData.min_draft, this.txtMinDraught);
            m_ship.GetShipField(ref m_ship.ShipInfoData.ais_to_stern, this.txtAIS);
            m_ship.GetShipField(ref m_ship.ShipInfoData.freq_out, this.txtFreqOut);
            // Horsepower is stored as 0 and revolutions as 1, matching what ShowShipInfo reads.
            if (rdbHP.Checked)
                m_ship.ShipInfoData.power_source = 0;
            else
                m_ship.ShipInfoData.power_source = 1;

            m_ship.GetShipField(ref m_ship.ShipInfoData.dist_from_stern, this.txtDistFromStern);
            m_ship.GetShipField(ref m_ship.ShipInfoData.dist_between_props, this.txtDistBetweenProps);
            m_ship.GetShipField(ref m_ship.ShipInfoData.prop_offset, this.txtPropOffset);
            m_ship.GetShipField2(ref m_ship.ShipInfoData.num_props, this.txtNumProps);
            m_ship.GetShipField2(ref m_ship.ShipInfoData.num_blades, this.txtNumBlades);
            m_ship.GetShipField(ref m_ship.ShipInfoData.ducted, this.txtDucted);
            m_ship.GetShipField(ref m_ship.ShipInfoData.thrust_coeff, this.txtThrustCoeff);
            m_ship.GetShipField(ref m_ship.ShipInfoData.prop_diam, this.txtPropDiam);
            m_ship.GetShipField(ref m_ship.ShipInfoData.prop_hub_diam, this.txtPropHubDiam);
            m_ship.GetShipField(ref m_ship.ShipInfoData.blade_area_ratio, this.txtBladeAreaRatio);
            m_ship.GetShipField(ref m_ship.ShipInfoData.pitch_ratio, this.txtPitch);

            // This repeats the check in ShowShipInfo, so an invalid MMSI is flagged both when a
            // ship is shown and when it is committed.
            if (m_ship.ShipInfoData.mmsi == 0)
                errorProvider1.SetError(txtMMSI, "Unique numeric code, typically the MMSI code is invalid!");
            else
                errorProvider1.SetError(txtMMSI, "");
        }

        // Max revolution is stored in rev/sec (RPS); the form shows RPM. -999 is the missing value.
        private static float RpmToRps(float rpm) { return rpm > 0f ? rpm / 60f : -999f; }
        /// <summary>
        /// The pattern `is &gt; 0f` is false for null, so a null, zero or negative value gives
        /// -999. A round trip of 150 RPM gives 2.5 RPS and back to 150.
        /// </summary>
        private static float RpsToRpm(float? rps) { return rps is > 0f ? rps.Value * 60f : -999f; }
        /// <summary>
        /// GetValues runs first so the duplicate check sees the latest edits. If the user chooses
        /// to fix shared MMSI codes, nothing is saved and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.GetValues();
            if (!ConfirmDuplicateMmsi())
            {
                DialogResult = DialogResult.None;   // keep the dialog open so the fix can be made
                return;
            }

            // Without a model there is nothing to update, and no refresh is raised.
            if (m_model == null)
                return;

            m_model.PropWash.UpdateShips(m_ships);

            if (OnRefresh != null)
                OnRefresh(this, null);
        }

        // MMSI identifies a ship to its tracks (when the model is opened again), so duplicate MMSI codes would
        // silently drop one ship. Returns false if the modeller chooses to fix them before saving.
        private bool ConfirmDuplicateMmsi()
        {
            // Ships whose MMSI text did not parse all hold 0. Two or more of them therefore form a
            // duplicate group as well.
            var duplicates = m_ships.GroupBy(s => s.ShipInfoData.mmsi).Where(g => g.Count() > 1).ToList();
            if (duplicates.Count == 0)
                return true;

            // At most ten groups are listed. With 13 groups the message shows 10 lines and then
            // "... and 3 more".
            var groups = duplicates.Take(10).Select(g => $"MMSI {g.Key}: {string.Join(", ", g.Select(s => s.ShipInfoData.name))}");
            var anyway = EVRALIX.Common.SystemHelpers.DialogService.Show("" +
                $"{duplicates.Count} MMSI code(s) are shared by more than one ship:\n\n" +
                string.Join("\n", groups) + (duplicates.Count > 10 ? $"\n... and {duplicates.Count - 10} more" : "") + "\n\n" +
                "Ships are matched to their tracks by MMSI, so only one ship per MMSI is kept when the model is opened again.\n\n" +
                "Do you want to save anyway?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
            if (anyway)
                return true;

            // On "No", the ship tab is brought forward and the list is rebound to just the ships
            // in the duplicate groups. The selection handler is then called directly so the detail
            // panel matches the new list.
            tabControl1.SelectedTab = tabPageShip;
            BindShipList(duplicates.SelectMany(g => g));
            lstShips_SelectedIndexChanged(lstShips, EventArgs.Empty);
            return false;
        }

        // How many of this list's ships are selected (Ctrl+click / Shift+click for multi-select).
        private void UpdateShipSelectionCount(ListBox source, Label label) =>
            label.Text = $"{source.SelectedIndices.Count} of {m_ships.Count} ship(s) selected";

        // Delete removes every selected ship.
        private void lstShips_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the bare Delete key acts. Setting Handled stops the list box from processing
            // the key any further.
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
            {
                btnDeleteShip_Click(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Keeps the detail panel, the track statistics and the propwash list in step with the ship
        /// list's selection.
        /// </summary>
        private void lstShips_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes made while the form is loading are ignored.
            if (this.bloading)
                return;

            UpdateShipSelectionCount(lstShips, lblShipSelection);

            int i = 0;
            try
            {
                var numSelected = lstShips.SelectedItems.Count;

                // Commit the outgoing ship's edits only when one was being shown (with several selected the panel
                // holds no single ship), then show the only selected item and its track statistics.
                GetShipInfo();
                // GetShipInfo above has already saved the previous ship, so switching m_ship here
                // loses no edits. With zero or several ships selected, m_ship becomes null and
                // ShowShipInfo leaves the fields as they were.
                m_ship = numSelected == 1 ? (ShipInfo)lstShips.SelectedItem : null;
                ShowShipInfo();

                // the ship details can only be edited with a single ship selected
                groupBox10.Enabled = numSelected == 1;
                lblSelected.Text = numSelected.ToString();
                // Refreshes the track statistics for the new ship. When no single ship is current,
                // it returns without changing them.
                nudTrack_ValueChanged(sender, e);

                // sync the selection in the propwash ship list
                if(lstShips.SelectedIndices.Count > 0 && lstShips.Focused)
                {
                    lstPWShips.ClearSelected();
                    foreach(var item in lstShips.SelectedIndices)
                    {
                        // Each selected index is copied only if the propwash list has that many
                        // items.
                        int.TryParse(item.ToString(), out i);
                        if(i < lstPWShips.Items.Count)
                            lstPWShips.SetSelected(int.Parse(item.ToString()), true);
                    }
                }

                // Both detail tabs stay usable only with at most one ship selected.
                tabPageShipInfo.Enabled = lstShips.SelectedIndices.Count <= 1;
                tabPagePropeller.Enabled = lstShips.SelectedIndices.Count <= 1;
            }
            catch (Exception ex)
            {
                // Any exception is reported to Sentry and then swallowed, so the form stays open.
                SentrySdk.CaptureException(ex);
                return;
            }
        }

        // Shows the statistics of the chosen track of the current ship.
        private void nudTrack_ValueChanged(object sender, EventArgs e)
        {
            // Shows statistics for track nudTrack.Value, which is 1-based, of the current ship.
            // Max DT is the largest change in t between neighbouring points, times 24. Max Dist is
            // the largest straight-line step in x and y. The handler also counts invalid and
            // missing points. If the track number is out of range, nothing is updated.
            if (m_ship == null || m_ship.Tracks == null || m_ship.Tracks.Count == 0)
                return;

            var trackNum = (int)nudTrack.Value;
            if (trackNum > 0 && trackNum <= m_ship.Tracks.Count)
            {
                ShipTrackPoint Record;
                double timeInHours, distance;
                var Dist = 0.0;
                var DT = 0.0;

                // current track
                var tempShipTrack = m_ship.Tracks[trackNum - 1];
                var numTrack = tempShipTrack.track.Count;

                // track data
                var numInvalid = 0;
                var numMissing = 0;

                if (numTrack > 0)
                {
                    for (int i = 0; i < numTrack; i++)
                    {
                        if (i < numTrack - 1)
                        {
                            // max DT
                            timeInHours = 24 * (tempShipTrack.track[i + 1].t - tempShipTrack.track[i].t);
                            var x = tempShipTrack.track[i + 1].x - tempShipTrack.track[i].x;
                            var y = tempShipTrack.track[i + 1].y - tempShipTrack.track[i].y;
                            distance = Math.Sqrt(x * x + y * y);

                            if (DT < timeInHours)
                                DT = timeInHours;

                            // max distance
                            if (Dist < distance)
                                Dist = distance;
                        }

                        // invalid
                        if (tempShipTrack.track[i].IsInvalid())
                            numInvalid++;
                        // missing
                        if (tempShipTrack.track[i].IsMissing())
                            numMissing++;
                    }

                    // the first track record
                    Record = tempShipTrack.track[0];
                    // The first and last points give the track's time span. A track with a single
                    // point shows the same begin and end, with Max DT and Max Dist of 0.
                    txtTrackBegin.Text = Record.t.ToString("f6");
                    // the end track
                    var lastIndex = numTrack - 1;
                    Record = tempShipTrack.track[lastIndex];
                    txtTrackEnd.Text = Record.t.ToString("f6");
                }
                else
                {
                    txtTrackBegin.Text = "";
                    txtTrackEnd.Text = "";
                }
                // Max DT
                txtMaxDT.Text = DT.ToString("f2");
                // Max Dist
                txtMaxDist.Text = Dist.ToString("f3");

                // Total number of points in the current track
                txtPoints.Text = numTrack.ToString();
                txtInvalid.Text = numInvalid.ToString();
                txtMissing.Text = numMissing.ToString();
            }

        }

        /// <summary>
        /// After a Yes, every ship is cleared. OnShipsRemoved then rebinds the empty list, resets
        /// the form and raises OnRefresh.
        /// </summary>
        private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_ships.Count == 0)
                return;

            var result = EVRALIX.Common.SystemHelpers.DialogService.Show($"Do you want to delete all {m_ships.Count} ships?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
                return;

            m_ships.Clear();
            OnShipsRemoved();
        }

        // Moves the selected ships of `source` one slot in the direction of `step` (negative = up).
        private void MoveSelectedShips(ListBox source, int step)
        {
            // commit any edit to the ship being moved so it travels with its new location
            GetShipInfo();

            // walk the selection adjacent-block-wise so a contiguous run moves as a unit
            var selected = source.SelectedIndices.Cast<int>().OrderBy(i => step < 0 ? i : -i).ToList();
            // The selection is ordered so that the ship nearest the edge it moves towards is
            // handled first. stuckTo is the slot the next ship cannot move past.
            var reselect = new List<int>();
            int stuckTo = step < 0 ? 0 : m_ships.Count - 1;
            foreach (var index in selected)
            {
                // Moving up with {0,1,3} selected: 0 stays and blocks slot 1, 1 stays and blocks
                // slot 2, and 3 swaps into 2. The result is {0,1,2}.
                if (index == stuckTo)
                {
                    reselect.Add(index);            // already at the edge; can't move further
                    stuckTo = index - step;         // the next selected ship stops against this one
                }
                else
                {
                    (m_ships[index], m_ships[index + step]) = (m_ships[index + step], m_ships[index]);
                    reselect.Add(index + step);
                    // Once a ship has moved, nothing blocks the next one. For example, {2,3}
                    // moving up becomes {1,2}.
                    stuckTo = index;
                }
            }

            // Rebinds the list and selects the ships at their new positions.
            BindShipList(reselect);
        }

        /// <summary>
        /// A step of -1 moves the selected ships one slot towards the top.
        /// </summary>
        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e) => MoveSelectedShips(ShipListFor(sender), -1);

        private void moveDownToolStripMenuItem_Click(object sender, EventArgs e) => MoveSelectedShips(ShipListFor(sender), 1);

        private void lstShips_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button opens the context menu, shown at the point where the list was
            // clicked.
            if (e.Button == MouseButtons.Right)
            {
                    contextMenuStrip1.Show(lstShips, e.Location);
            }
        }


        /// <summary>
        /// With zero or several ships selected, -1 is passed and DeleteShipTrack returns at its
        /// guard.
        /// </summary>
        private void btnDelTrack_Click(object sender, EventArgs e)
        {
            // a track is only deleted when a single ship is selected
            DeleteShipTrack(lstShips.SelectedIndices.Count == 1 ? lstShips.SelectedIndex : -1, (int)nudTrack.Value);
        }

        // Deletes track [trackNum] (1-based) of m_ships[shipIndex].
        // Deleting a ship's only track removes the ship outright.
        private void DeleteShipTrack(int shipIndex, int trackNum)
        {
            // Out-of-range ship indices and track numbers are ignored without any prompt.
            if (shipIndex < 0 || shipIndex >= m_ships.Count)
                return;
            var ship = m_ships[shipIndex];
            if (trackNum < 1 || trackNum > ship.Tracks.Count)
                return;

            // This is decided before the prompt, so the message can warn that the ship itself will
            // go.
            var onlyTrack = ship.Tracks.Count == 1;
            var result = EVRALIX.Common.SystemHelpers.DialogService.Show(onlyTrack
                ? $"Track #{trackNum} is the only track of ship \"{ship}\".\nDeleting it will also delete the ship. Do you want to continue?"
                : $"Do you want to delete track #{trackNum} of ship \"{ship}\"?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
                return;

            // commit any unapplied edit from the form before rebinding
            GetShipInfo();

            // Removing the ship selects the one that now holds its place, or the new last ship.
            // Deleting the only ship in the list passes -1.
            if (onlyTrack)
            {
                m_ships.RemoveAt(shipIndex);
                OnShipsRemoved(Math.Min(shipIndex, m_ships.Count - 1));
            }
            else
            {
                ship.Tracks.RemoveAt(trackNum - 1);
                // rebind in place (keeps the ship selected) to refresh the Track count display
                BindShipList(new[] { shipIndex });
                // keep the track selection inside this ship's reduced range
                var keep = (decimal)Math.Min(trackNum, ship.Tracks.Count);
                // The value is set only if it lies inside the spinner's current range, since a
                // value outside it would not be accepted.
                if (keep >= nudTrack.Minimum && keep <= nudTrack.Maximum) nudTrack.Value = keep;
                // Called directly because setting Value to the number it already holds does not
                // raise ValueChanged. The statistics must still show the track that moved into
                // that slot.
                nudTrack_ValueChanged(nudTrack, EventArgs.Empty);
                if (keep >= nudShipTrack.Minimum && keep <= nudShipTrack.Maximum) nudShipTrack.Value = keep;
                UpdateTrackInfo();
                DisplayTotalTracksAndPoints();
            }
        }

        private void btnDeleteShip_Click(object sender, EventArgs e)
        {
            // captured before any selection change and removed from the highest down, so the indices stay valid
            var indices = ShipListFor(sender).SelectedIndices.Cast<int>().OrderByDescending(i => i).ToList();
            if (indices.Count == 0)
                return;

            var result = EVRALIX.Common.SystemHelpers.DialogService.Show(indices.Count == 1
                ? $"Do you want to delete the ship \"{m_ships[indices[0]]}\"?"
                : $"Do you want to delete the {indices.Count} selected ships?",
                EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
                return;

            // commit any unapplied edit from the form before rebinding
            GetShipInfo();

            foreach (var index in indices)
                m_ships.RemoveAt(index);
            // indices[^1] is the lowest index removed. Deleting {5,2} from 8 ships leaves 6, and
            // index 2 is then selected, which is the ship that followed the lowest deleted one.
            OnShipsRemoved(Math.Min(indices[^1], m_ships.Count - 1));
        }

        /// <summary>
        /// Shared by all the removal paths: it rebinds the list with one index selected, updates
        /// the ship total and the track and point totals, and clears the form once no ships remain.
        /// </summary>
        private void OnShipsRemoved(int selectIndex = 0)
        {
            BindShipList(new[] { selectIndex });
            txtTotalShips.Text = m_ships.Count.ToString();

            DisplayTotalTracksAndPoints();

            // reset if all were removed
            if (m_ships.Count == 0) ResetShip();

            if (OnRefresh != null)
                OnRefresh(this, null);
        }
        /// <summary>
        /// Clears the identity fields and sets the numeric fields to the -999 missing value.
        /// Frequency out is set to 0 instead.
        /// </summary>
        private void ResetShip()
        {
            this.txtMMSI.Text = "";
            this.txtIMO.Text = "";
            this.txtUSCG.Text = "";
            this.txtName.Text = "";
            this.txtCallSign.Text = "";
            this.txtType.Text = "";
            this.txtLOA.Text = "-999";
            this.txtBreadth.Text = "-999";
            this.txtDepth.Text = "-999";
            this.txtGross.Text = "-999";
            this.txtDeadweight.Text = "-999";
            this.txtYearBuilt.Text = "-999";
            this.txtMaxRevolution.Text = "-999";
            this.txtMaxHorsePower.Text = "-999";
            this.txtMaxDraught.Text = "-999";
            this.txtMinDraught.Text = "-999";
            this.txtAIS.Text = "-999";
            this.txtDistFromStern.Text = "-999";
            this.txtFreqOut.Text = "0";

            this.txtTracks.Text = "-999";
            this.txtNumProps.Text = "-999";
            this.txtNumBlades.Text = "-999";
            this.txtPropDiam.Text = "-999";
            this.txtPropHubDiam.Text = "-999";
            this.txtDistBetweenProps.Text = "-999";
            this.txtPropOffset.Text = "-999";
            this.txtBladeAreaRatio.Text = "-999";
            this.txtPitch.Text = "-999";
            this.txtDucted.Text = "-999";
            this.txtThrustCoeff.Text = "-999";
          
            this.txtTrackBegin.Text = "-999";
            this.txtMaxDT.Text = "-999";
            this.txtInvalid.Text = "-999";
            this.txtPoints.Text = "-999";
            this.txtShipTracks.Text = "-999";
            this.txtTrackEnd.Text = "-999";
            this.txtMaxDist.Text = "-999";
            this.txtMissing.Text = "-999";
            this.txtYearBuilt.Text = "-999";
        }

        /// <summary>
        /// The form is committed first so the ship being shown keeps its edits. The name comes from
        /// the new count, so after deleting one of three ships, the next ship added is named Ship_3
        /// again.
        /// </summary>
        private void btnAddShip_Click(object sender, EventArgs e)
        {
            GetShipInfo();

            var ship = new ShipInfo(m_model);
            ship.ShipInfoData.name = "Ship_" + (m_ships.Count + 1).ToString();
            m_ships.Add(ship);
            BindShipList(new[] { m_ships.Count - 1 });
            txtTotalShips.Text = m_ships.Count.ToString();
        }

        /// <summary>
        /// If nothing is selected, m_ship becomes null and GetShipInfo writes nothing.
        /// </summary>
        private void btnUpdateShip_Click(object sender, EventArgs e)
        {
            // update current ship
            m_ship = (ShipInfo)lstShips.SelectedItem;
            GetShipInfo();
        }

        /// <summary>
        /// Rebuilds the vessel-type filter from the types of the current ships, with "All types"
        /// first, and keeps the previous choice when it is still listed.
        /// </summary>
        private void BindVesselType()
        {
            // remember the selected vessel type; "All types" (index 0) remembers none
            var selected = cbxVesselType.SelectedIndex > 0 ? cbxVesselType.Text : null;

            // blank and "Missing" types are skipped; stored types may share a friendly name, so the names
            // are made distinct and sorted alphabetically
            var types = new List<string> { "All types" };
            // Names are compared without regard to case. For example, "Cargo" and "cargo" give a
            // single entry.
            types.AddRange(m_ships.Select(s => s.ShipInfoData.type)
                .Where(t => !string.IsNullOrWhiteSpace(t) && t != "Missing")
                .Select(VesselTypeDisplay.Name)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(t => t, StringComparer.OrdinalIgnoreCase));

            cbxVesselType.DataSource = null;
            cbxVesselType.DataSource = types;
            // IndexOf returns -1 when nothing was remembered or the remembered type is gone.
            // Math.Max then falls back to "All types".
            cbxVesselType.SelectedIndex = Math.Max(0, types.IndexOf(selected));
        }

        /// <summary>
        /// Acts only when the edit-parameters tab opens. It commits the current ship first so its
        /// edited type is included in the filter list.
        /// </summary>
        private void tabControl2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl2.SelectedTab != tabPageEditParam)
                return;

            // refresh vessel list before editing
            GetShipInfo();
            BindVesselType();
        }
    }
}
