/*
 * Event handlers for a ship-list editor. They show statistics for one track of a ship, add, delete
 * and reorder ships, select ships by up to three numeric criteria plus a vessel type, and write
 * one value into a chosen field of every selected ship. m_ships is the shared list. Handlers that
 * change it rebind lstShips to it through a new BindingSource and refresh the total text boxes.
 * m_ship holds the ship being edited, and bloading is raised while add and move rebind and
 * reselect the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {
        #region [EVENT HANDLERS]

        /// <summary>
        /// Fills the track statistics boxes for track number nudTrack.Value of m_ship. Track
        /// numbers are one-based. If there is no ship, it has no tracks, or the number is outside
        /// 1..Count, the method returns and leaves the boxes as they were.
        /// </summary>
        private void nudTrack_ValueChanged(object sender, EventArgs e)
        {
            if (m_ship == null || m_ship.Tracks == null || m_ship.Tracks.Count == 0)
                return;
            int intTrack = (int)nudTrack.Value;
            if (intTrack <= 0 || intTrack > m_ship.Tracks.Count)
                return;
            // dMaxDT and dMaxDist are maxima over pairs of consecutive points. They start at 0, so
            // a track with 0 or 1 points reports 0 for both, and a step with a negative time gap
            // never raises dMaxDT.
            double dStep, dDist;
            double dMaxDist = 0; double dMaxDT = 0;
            int intInvalid = 0, intMissing = 0;
            ShipTrack track = m_ship.Tracks[intTrack - 1];
            int intPoints = track.track.Count;
            if (intPoints > 0)
            {
                for (int i = 0; i < intPoints; i++)
                {
                    // Only pairs i and i+1 are measured, so the last point adds only to the
                    // invalid and missing counts.
                    if (i < intPoints - 1)
                    {
                        dStep = track.track[i + 1].t - track.track[i].t;
                        // For example, a gap of 0.0625 in t becomes 1.5.
                        dStep *= 24.0;//convert to hours
                        double dX = track.track[i + 1].x - track.track[i].x;
                        double dY = track.track[i + 1].y - track.track[i].y;
                        // Straight-line distance in the units of x and y, e.g. dX 3 and dY 4 give
                        // 5. Invalid and missing points still take part in both maxima.
                        dDist = Math.Sqrt(dX * dX + dY * dY);
                        if (dMaxDT < dStep) dMaxDT = dStep;
                        if (dMaxDist < dDist) dMaxDist = dDist;
                    }
                    // The two counts are independent, so one point can be counted as both invalid
                    // and missing.
                    if (track.track[i].IsInvalid())
                        intInvalid++;
                    if (track.track[i].IsMissing())
                        intMissing++;
                }
                // Begin and end show the times of the first and last stored points with six
                // decimals, not the smallest and largest t.
                txtTrackBegin.Text = track.track[0].t.ToString("f6");
                txtTrackEnd.Text = track.track[intPoints - 1].t.ToString("f6");
            }
            else
            {
                txtTrackBegin.Text = "";
                txtTrackEnd.Text = "";
            }
            txtMaxDT.Text = dMaxDT.ToString("f2");
            txtMaxDist.Text = dMaxDist.ToString("f3");
            txtPoints.Text = intPoints.ToString();
            txtInvalid.Text = intInvalid.ToString();
            txtMissing.Text = intMissing.ToString();
        }

        /// <summary>
        /// Empties the track begin and end boxes and sets the other track statistics to "0". It is
        /// used when no valid track number is chosen. ResetShip, by contrast, writes -999 into
        /// these same boxes.
        /// </summary>
        private void ResetTract()
        {
            txtTrackBegin.Text = "";
            txtTrackEnd.Text = "";
            txtMaxDT.Text = "0";
            txtMaxDist.Text = "0";
            txtPoints.Text = "0";
            txtInvalid.Text = "0";
            txtMissing.Text = "0";
        }

        /// <summary>
        /// Empties m_ships and rebinds lstShips. The totals loop runs over the now empty list, so
        /// both totals become 0. lstPWShips is not rebound here.
        /// </summary>
        private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_ships.Clear();
            lstShips.DataSource = new BindingSource(m_ships, null);
            txtTotalShips.Text = m_ships.Count.ToString();
            int iTotalTracks = 0;
            foreach (var ship in m_ships)
            {
                iTotalTracks += ship.Tracks.Count;
            }
            txtTotalTracks.Text = iTotalTracks.ToString();
            DisplayTotalTracksAndPoints();
        }

        /// <summary>
        /// Moves every selected ship up by one place, and a ship at the top wraps to the bottom.
        /// The moved ships are then reselected. Indices are handled in SelectedIndices order, so an
        /// upper selected ship moves before the one below it and they do not swap. Example:
        /// selected [2,3] become [1,2].
        /// </summary>
        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] Indices = new int[lstShips.SelectedIndices.Count];
            for (int i = 0; i < Indices.Length; i++)
            {
                Indices[i] = lstShips.SelectedIndices[i];
            }
            for (int i = 0; i < Indices.Length; i++)
            {
                var item = m_ships[Indices[i]];
                m_ships.RemoveAt(Indices[i]);
                // Wrap case. The top item goes to the end, so every other item shifts up one place
                // and the other saved indices are decremented. Example with ships A B C D and
                // [0,2] selected: the list becomes B C D A, then C B D A, and the selection is
                // [3,0].
                if (Indices[i] < 1)
                {
                    for (int j = 0; j < Indices.Length; j++)
                        if (j != i) Indices[j]--;
                    // Count + 1 makes the Insert at Indices[i] - 1 land at Count, which appends
                    // the item.
                    Indices[i] = m_ships.Count + 1;
                }
                m_ships.Insert(Indices[i] - 1, item);
                Indices[i] = Indices[i] - 1;
            }
            // bloading stays true only while the list is rebound and reselected, so anything
            // reading it during these programmatic selection changes sees true.
            bloading = true;
            lstShips.DataSource = new BindingSource(m_ships, null);
            lstShips.ClearSelected();
            // The selection mode is set to MultiExtended before several indices are added back. In
            // a single-selection mode only one could remain selected.
            lstShips.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < Indices.Length; i++)
            {
                lstShips.SelectedIndices.Add(Indices[i]);
            }
            bloading = false;
            txtTotalShips.Text = m_ships.Count.ToString();
        }

        /// <summary>
        /// Mirror of move up. Every selected ship moves down one place, and the bottom ship wraps
        /// to the top. Indices are walked from last to first, so the lower ship moves first and two
        /// adjacent selected ships do not swap. Example: [1,2] become [2,3].
        /// </summary>
        private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] Indices = new int[lstShips.SelectedIndices.Count];
            for (int i = 0; i < Indices.Length; i++)
            {
                Indices[i] = lstShips.SelectedIndices[i];
            }
            for (int i = Indices.Length - 1; i >= 0; i--)
            {
                var item = m_ships[Indices[i]];
                m_ships.RemoveAt(Indices[i]);
                // Wrap case. The bottom item goes to index 0, so the other saved indices shift
                // down by one. Setting -1 makes the Insert below target 0. Example with 4 ships
                // and [3] selected: the item is removed (3 >= 3), inserted at 0, and reselected at
                // 0.
                if (Indices[i] >= m_ships.Count)
                {
                    for (int j = 0; j < Indices.Length; j++)
                        if (j != i) Indices[j]++;
                    Indices[i] = -1;
                }
                m_ships.Insert(Indices[i] + 1, item);
                Indices[i] = Indices[i] + 1;
            }
            bloading = true;
            lstShips.DataSource = new BindingSource(m_ships, null);
            lstShips.ClearSelected();
            lstShips.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < Indices.Length; i++)
            {
                lstShips.SelectedIndices.Add(Indices[i]);
            }
            bloading = false;
            txtTotalShips.Text = m_ships.Count.ToString();
        }

        /// <summary>
        /// A right click opens contextMenuStrip1 at the cursor position, relative to lstShips.
        /// Other buttons do nothing here.
        /// </summary>
        private void lstShips_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(lstShips, e.Location);
            }
        }

        /// <summary>
        /// Removes the track numbered in nudTrack from the selected ship. It then updates the
        /// ship's track count, the spinner, the grand total and the statistics boxes.
        /// </summary>
        private void btnDelTrack_Click(object sender, EventArgs e)
        {
            m_ship = (ShipInfo)lstShips.SelectedItem;
            if (m_ship != null)
            {
                int intTrack = (int)nudTrack.Value;
                if (intTrack > 0 && intTrack <= m_ship.Tracks.Count)
                {
                    m_ship.Tracks.RemoveAt(intTrack - 1);
                    int cnt = m_ship.Tracks.Count;
                    // After the last track is deleted, the number drops to cnt - 1. For example,
                    // deleting track 3 of 3 leaves 2 tracks and selects track 1. If the new number
                    // lies outside the spinner's range, the spinner is left unchanged.
                    if (intTrack > cnt)
                        intTrack = cnt - 1;
                    txtShipTracks.Text = cnt.ToString();
                    if (intTrack >= nudTrack.Minimum && intTrack <= nudTrack.Maximum)
                        nudTrack.Value = intTrack;
                    // The maximum is lowered after Value is set. If Value is above the new
                    // maximum, NumericUpDown pulls Value down to it.
                    --nudTrack.Maximum;
                    // intTrack is reused to hold the parsed grand total, with the current track
                    // number passed as ParseInt's second argument. The total shown then drops by
                    // one, e.g. "10" becomes "9".
                    intTrack = Common.Utilities.ParseInt(txtTotalTracks.Text, intTrack);
                    txtTotalTracks.Text = String.Format("{0}", intTrack - 1);
                    DisplayTotalTracksAndPoints();
                    // The statistics are refreshed explicitly, because setting Value does not
                    // raise ValueChanged when the number is unchanged.
                    nudTrack_ValueChanged(sender, e);
                }
                else
                {
                    // An out-of-range track number deletes nothing and only clears the statistics
                    // boxes.
                    ResetTract();
                }
            }
        }

        /// <summary>
        /// Deletes all selected ships. SelectedIndices are ascending, so reversing them removes
        /// higher positions first and keeps the lower indices valid. Example: [1,3] removes 3 and
        /// then 1.
        /// </summary>
        private void btnDeleteShip_Click(object sender, EventArgs e)
        {
            foreach (int i in lstShips.SelectedIndices
                                        .Cast<int>()
                                        .Select(x => x)
                                        .Reverse())
            {
                m_ships.RemoveAt(i);
            }

            // After rebinding, the ship and track totals are recounted from the remaining list.
            // The form fields are cleared when no ship is left, and OnRefresh is raised with null
            // event data.
            BindShipList();
            int iTotalTracks = 0;
            int iTotalShips = m_ships.Count;
            for (int i = 0; i < iTotalShips; i++)
                iTotalTracks += m_ships[i].Tracks.Count;
            txtTotalShips.Text = iTotalShips.ToString();
            txtTotalTracks.Text = iTotalTracks.ToString();
            DisplayTotalTracksAndPoints();
            if (iTotalShips == 0)
                ResetShip();
            if (OnRefresh != null)
                OnRefresh(this, null);
        }

        /// <summary>
        /// Clears the identity text boxes and fills every numeric box, including the track
        /// statistics, with -999. CheckValue option 5 and ValidShipData both treat -999 as no
        /// value. The one exception is the output frequency box, which is set to 0.
        /// </summary>
        private void ResetShip()
        {
            txtMMSI.Text = "";
            txtIMO.Text = "";
            txtUSCG.Text = "";
            txtName.Text = "";
            txtCallSign.Text = "";
            txtType.Text = "";
            txtLOA.Text = "-999";
            txtBreadth.Text = "-999";
            txtDepth.Text = "-999";
            txtGross.Text = "-999";
            txtDeadweight.Text = "-999";
            txtYearBuilt.Text = "-999";
            txtMaxRevolution.Text = "-999";
            txtMaxHorsePower.Text = "-999";
            txtMaxDraught.Text = "-999";
            txtMinDraught.Text = "-999";
            txtAIS.Text = "-999";
            txtDistFromStern.Text = "-999";
            txtFreqOut.Text = "0";
            txtTracks.Text = "-999";
            txtNumProps.Text = "-999";
            txtNumBlades.Text = "-999";
            txtPropDiam.Text = "-999";
            txtPropHubDiam.Text = "-999";
            txtDistBetweenProps.Text = "-999";
            txtPropOffset.Text = "-999";
            txtBladeAreaRatio.Text = "-999";
            txtPitch.Text = "-999";
            txtDucted.Text = "-999";
            txtThrustCoeff.Text = "-999";

            txtTrackBegin.Text = "-999";
            txtMaxDT.Text = "-999";
            txtInvalid.Text = "-999";
            txtPoints.Text = "-999";
            txtShipTracks.Text = "-999";
            txtTrackEnd.Text = "-999";
            txtMaxDist.Text = "-999";
            txtMissing.Text = "-999";
            txtYearBuilt.Text = "-999";
        }

        /// <summary>
        /// Creates a ship named "Ship_" plus the new count, e.g. 3 ships give "Ship_4". Both
        /// lstShips and lstPWShips are rebound to m_ships through separate BindingSources, and the
        /// new last item is selected in each.
        /// </summary>
        private void btnAddShip_Click(object sender, EventArgs e)
        {
            bloading = true;
            string sName = "Ship_" + (m_ships.Count + 1).ToString();
            // The form fields are reset before the new ShipInfo is built from m_model, so the
            // editor shows default values for it.
            ResetShip();
            m_ship = new ShipInfo(m_model);
            m_ship.name = sName;
            m_ships.Add(m_ship);
            // Setting DataSource to null first drops the old binding before the new BindingSource
            // is attached.
            lstShips.DataSource = null;
            lstShips.DataSource = new BindingSource(m_ships, null);
            lstPWShips.DataSource = null;
            lstPWShips.DataSource = new BindingSource(m_ships, null);
            lstShips.ClearSelected();
            lstPWShips.ClearSelected();
            lstShips.SelectedIndex = m_ships.Count - 1;
            lstPWShips.SelectedIndex = m_ships.Count - 1;
            txtTotalShips.Text = m_ships.Count.ToString();
            txtName.Text = sName;
            bloading = false;
        }

        /// <summary>
        /// Makes the item currently selected in lstShips the edited ship, then calls GetShipInfo.
        /// </summary>
        private void btnUpdateShip_Click(object sender, EventArgs e)
        {
            m_ship = (ShipInfo)lstShips.SelectedItem;
            GetShipInfo();
        }

        /// <summary>
        /// Builds the vessel type choices. "All types" is always item 0, which btnSelect_Click
        /// treats as no type filter. It is followed by each distinct ship type in first-seen order,
        /// leaving out "Missing".
        /// </summary>
        private void BindVesselType()
        {
            List<string> vType = new List<string>();
            vType.Add("All types");
            foreach (var ship in m_ships)
            {
                string type = ship.type;
                if (!vType.Contains(type) && type != "Missing")
                    vType.Add(type);
            }
            cbxVesselType.DataSource = null;
            cbxVesselType.DataSource = vType;
        }

        /// <summary>
        /// Selects in lstShips the ships that meet every active criterion. Criterion index 0 means
        /// the criterion is unused. Criterion text that does not parse leaves the value at 0,
        /// because TryParse sets its out value to 0 on failure.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            int sltIndx1 = cbxCriteria1.SelectedIndex;
            int sltIndx2 = cbxCriteria2.SelectedIndex;
            int sltIndx3 = cbxCriteria3.SelectedIndex;
            int optIndx1 = cbxOperator1.SelectedIndex;
            int optIndx2 = cbxOperator2.SelectedIndex;
            int optIndx3 = cbxOperator3.SelectedIndex;
            float v1 = 0, v2 = 0, v3 = 0;
            string vType = cbxVesselType.Text;

            Single.TryParse(txtCriteria1.Text, out v1);
            Single.TryParse(txtCriteria2.Text, out v2);
            Single.TryParse(txtCriteria3.Text, out v3);

            // Each ship's list position is stored in Index before cloning, so the filtered clones
            // can be mapped back to rows of lstShips.
            for (int i = 0; i < m_ships.Count; i++)
            {
                m_ships[i].Index = i;
            }
            // Create a deep clone
            List<ShipInfo> copyList = DeepCopyByExpressionTrees.DeepClone(m_ships);
            // The filters are applied one after another to the previous result, so the active
            // criteria combine with AND.
            if (sltIndx1 != 0)
                copyList = GetShipByCriteria(copyList, sltIndx1, v1, optIndx1);

            if (sltIndx2 != 0)
                copyList = GetShipByCriteria(copyList, sltIndx2, v2, optIndx2);
                
            if (sltIndx3 != 0)
                copyList = GetShipByCriteria(copyList, sltIndx3, v3, optIndx3);

            lstShips.ClearSelected();
            // GetShipByCriteria returns null for a criterion index it does not know, and then no
            // ship is selected.
            if (copyList != null)
            {
                foreach (var ship in copyList)
                {
                    // The type filter is applied last. It compares the combo box text with
                    // ship.type, unless item 0 ("All types") is chosen.
                    if (cbxVesselType.SelectedIndex == 0 || ship.type.Equals(vType))
                    {
                        int index = ship.Index;
                        lstShips.SetSelected(index, true);
                    }
                }
            }
            // The label shows how many rows ended up selected.
            lblSelected.Text = lstShips.SelectedItems.Count.ToString();
        }

        /// <summary>
        /// Operators 0 to 4 are exact float equality, &lt;, &gt;, &lt;= and &gt;=. For example,
        /// data 120, value 100 and opt 2 give true. Operator 5 ignores value and matches NaN or
        /// -999. Any other operator matches nothing.
        /// </summary>
        private bool CheckValue(float data, float value, int opt)
        {
            switch (opt)
            {
                case 0:
                    return data == value;
                case 1:
                    return data < value;
                case 2:
                    return data > value;
                case 3:
                    return data <= value;
                case 4:
                    return data >= value;
                case 5:
                    return float.IsNaN(data) || data == -999f;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 根据查询条件筛选ships列表
        /// </summary>
        private List<ShipInfo> GetShipByCriteria(List<ShipInfo> ships, int parIdx, float value, int opt)
        {
            // Maps criterion numbers 1 to 23 to ShipInfo fields. A null nullable field is compared
            // as 0. So a null length passes "< 50", and a null field never matches operator 5
            // because 0 is not -999. Any other number returns null.
            switch (parIdx)
            {
                case 1:
                    return ships.Where(sh => CheckValue(sh.mmsi, value, opt)).ToList();
                case 2:
                    return ships.Where(sh => CheckValue(sh.length ?? 0, value, opt)).ToList();
                case 3:
                    return ships.Where(sh => CheckValue(sh.beam ?? 0, value, opt)).ToList();
                case 4:
                    return ships.Where(sh => CheckValue(sh.hull_depth ?? 0, value, opt)).ToList();
                case 5:
                    return ships.Where(sh => CheckValue(sh.max_draft ?? 0, value, opt)).ToList();
                case 6:
                    return ships.Where(sh => CheckValue(sh.min_draft ?? 0, value, opt)).ToList();
                case 7:
                    return ships.Where(sh => CheckValue(sh.gross_tonnage ?? 0, value, opt)).ToList();
                case 8:
                    return ships.Where(sh => CheckValue(sh.deadweight_tonnage ?? 0, value, opt)).ToList();
                case 9:
                    return ships.Where(sh => CheckValue(sh.num_props ?? 0, value, opt)).ToList();
                case 10:
                    return ships.Where(sh => CheckValue(sh.num_blades ?? 0, value, opt)).ToList();
                case 11:
                    return ships.Where(sh => CheckValue(sh.prop_diam ?? 0, value, opt)).ToList();
                case 12:
                    return ships.Where(sh => CheckValue(sh.prop_hub_diam ?? 0, value, opt)).ToList();
                case 13:
                    return ships.Where(sh => CheckValue(sh.dist_between_props ?? 0, value, opt)).ToList();
                case 14:
                    return ships.Where(sh => CheckValue(sh.dist_from_stern ?? 0, value, opt)).ToList();
                case 15:
                    return ships.Where(sh => CheckValue(sh.ais_to_stern ?? 0, value, opt)).ToList();
                case 16:
                    return ships.Where(sh => CheckValue(sh.prop_offset ?? 0, value, opt)).ToList();
                case 17:
                    return ships.Where(sh => CheckValue(sh.max_rps ?? 0, value, opt)).ToList();
                case 18:
                    return ships.Where(sh => CheckValue(sh.max_power ?? 0, value, opt)).ToList();
                case 19:
                    return ships.Where(sh => CheckValue(sh.thrust_coeff ?? 0, value, opt)).ToList();
                case 20:
                    return ships.Where(sh => CheckValue(sh.blade_area_ratio ?? 0, value, opt)).ToList();
                case 21:
                    return ships.Where(sh => CheckValue(sh.pitch_ratio ?? 0, value, opt)).ToList();
                case 22:
                    return ships.Where(sh => CheckValue(sh.ducted ?? 0, value, opt)).ToList();
                case 23:
                    return ships.Where(sh => CheckValue(sh.freq_out ?? 0, value, opt)).ToList();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Parses txtDefaultValue as a double and writes it into one field of every selected ship.
        /// The objects changed are the ones bound to lstShips, and the list is not rebound
        /// afterwards. Text that does not parse shows an error dialog and changes nothing.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            float value = 0;
            double dValue = 0;
            if (!Double.TryParse(txtDefaultValue.Text, out dValue))
            {
                DialogService.Show(
                    "Invalid numeric value \"" + txtDefaultValue.Text + "\"!",
                    "Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            value = (float)dValue;
            // Field numbers follow the same order as the selection criteria (1 to 23), with 24 for
            // active_flag. With no field chosen, SelectedIndex is -1, so opt is 0 and the default
            // case changes nothing.
            int opt = cbxField.SelectedIndex + 1;

            switch (opt)
            {
                // mmsi takes the parsed double cast to long, so its fraction is truncated without
                // first being converted to float.
                case 1:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).mmsi = (long)(dValue);
                    }
                    break;
                case 2:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).length = value;
                    }
                    break;
                case 3:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).beam = value;
                    }
                    break;
                case 4:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).hull_depth = value;
                    }
                    break;
                case 5:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).max_draft = value;
                    }
                    break;
                case 6:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).min_draft = value;
                    }
                    break;
                case 7:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).gross_tonnage = value;
                    }
                    break;
                case 8:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).deadweight_tonnage = value;
                    }
                    break;
                // Integer fields truncate toward zero, e.g. 2.9 is stored as 2.
                case 9:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).num_props = (int)value;
                    }
                    break;
                case 10:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).num_blades = (int)value;
                    }
                    break;
                case 11:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).prop_diam = value;
                    }
                    break;
                case 12:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).prop_hub_diam = value;
                    }
                    break;
                case 13:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).dist_between_props = value;
                    }
                    break;
                case 14:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).dist_from_stern = value;
                    }
                    break;
                case 15:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).ais_to_stern = value;
                    }
                    break;
                case 16:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).prop_offset = value;
                    }
                    break;
                case 17:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).max_rps = value;
                    }
                    break;
                case 18:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).max_power = value;
                    }
                    break;
                case 19:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).thrust_coeff = value;
                    }
                    break;
                case 20:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).blade_area_ratio = value;
                    }
                    break;
                case 21:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).pitch_ratio = value;
                    }
                    break;
                case 22:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).ducted = value;
                    }
                    break;
                case 23:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).freq_out = value;
                    }
                    break;
                case 24:
                    foreach (var item in lstShips.SelectedItems)
                    {
                        (item as ShipInfo).active_flag = (int)(value);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 检查相关属性的值是否属于有效值
        /// </summary>
        private bool ValidShipData(float value)
        {
            // Returns false for -999, NaN and 0, and true for any other value. For example, 0
            // gives false and 12.5 gives true.
            return value != -999 && value != -999f && !float.IsNaN(value) && value != 0;
        }

        private bool ValidShipName(string name)
        {
            float v = 0;
            // Returns true only for a non-empty name that float.TryParse cannot read as a number.
            // So "Ship_1" passes, while "123" and "" do not.
            if (!string.IsNullOrEmpty(name) && !float.TryParse(name, out v))
                return true;
            else
                return false;
        }
        #endregion
    }
}
