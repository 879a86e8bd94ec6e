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
        /// Restores the per-track statistics boxes to their empty state when no valid track is
        /// selected.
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

        private void removeAllItemsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_ships.Clear();
            lstShips.DataSource = new BindingSource(m_ships, null);
            txtTotalShips.Text = m_ships.Count.ToString();
            int iTotalTracks = 0;
            // The list was just cleared, so this loop adds nothing and the total is always 0.
            foreach (var ship in m_ships)
            {
                iTotalTracks += ship.Tracks.Count;
            }
            txtTotalTracks.Text = iTotalTracks.ToString();
            DisplayTotalTracksAndPoints();
        }

        private void moveUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] Indices = new int[lstShips.SelectedIndices.Count];
            for (int i = 0; i < Indices.Length; i++)
            {
                Indices[i] = lstShips.SelectedIndices[i];
            }
            // Selected items are moved one at a time in ascending index order. Each entry in
            // Indices is updated to the item's new position so the same items can be reselected
            // afterwards.
            for (int i = 0; i < Indices.Length; i++)
            {
                var item = m_ships[Indices[i]];
                m_ships.RemoveAt(Indices[i]);
                // The item at the top wraps to the bottom. Setting the index to Count+1 after
                // removal means it is inserted at Count, which is the end of the list.
                if (Indices[i] < 1)
                    Indices[i] = m_ships.Count + 1;
                m_ships.Insert(Indices[i] - 1, item);
                Indices[i] = Indices[i] - 1;
            }
            // bloading stays true while the list is rebound and the moved items are reselected, so
            // those intermediate selection changes happen under the flag.
            bloading = true;
            lstShips.DataSource = new BindingSource(m_ships, null);
            lstShips.ClearSelected();
            // Multi-selection is needed because several moved items are reselected at once.
            lstShips.SelectionMode = SelectionMode.MultiExtended;
            for (int i = 0; i < Indices.Length; i++)
            {
                lstShips.SelectedIndices.Add(Indices[i]);
            }
            bloading = false;
            txtTotalShips.Text = m_ships.Count.ToString();
        }

        private void moveDownToolStripMenuItem_Click(object sender, EventArgs e)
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
                // The item at the bottom wraps to the top. Setting the index to -1 means it is
                // inserted at 0.
                if (Indices[i] >= m_ships.Count)
                    Indices[i] = -1;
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

        private void lstShips_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                contextMenuStrip1.Show(lstShips, e.Location);
            }
        }

        private void btnDelTrack_Click(object sender, EventArgs e)
        {
            m_ship = (ShipInfo)lstShips.SelectedItem;
            if (m_ship != null)
            {
                // nudTrack is 1-based, and the index is checked against the current track count
                // before removal.
                int intTrack = (int)nudTrack.Value;
                if (intTrack > 0 && intTrack <= m_ship.Tracks.Count)
                {
                    m_ship.Tracks.RemoveAt(intTrack - 1);
                    int cnt = m_ship.Tracks.Count;
                    // When the last track was deleted, the spinner value is moved back. It is only
                    // applied if it lies within the spinner's range.
                    if (intTrack > cnt)
                        intTrack = cnt - 1;
                    txtShipTracks.Text = cnt.ToString();
                    if (intTrack >= nudTrack.Minimum && intTrack <= nudTrack.Maximum)
                        nudTrack.Value = intTrack;
                    // The spinner's maximum follows the reduced track count.
                    --nudTrack.Maximum;
                    // The global total is parsed from its text box and reduced by one. If the text
                    // cannot be parsed, the current track number is used as the fallback.
                    intTrack = Common.Utilities.ParseInt(txtTotalTracks.Text, intTrack);
                    txtTotalTracks.Text = String.Format("{0}", intTrack - 1);
                    DisplayTotalTracksAndPoints();
                    // The handler is called directly so the statistics boxes show the track now
                    // under the spinner.
                    nudTrack_ValueChanged(sender, e);
                }
                else
                {
                    ResetTract();
                }
            }
        }

        private void btnAddShip_Click(object sender, EventArgs e)
        {
            // bloading covers the whole rebind of both lists, so the selection changes made here
            // happen under the flag.
            bloading = true;
            // The default name uses the count plus one, e.g. "Ship_4" when three ships exist. This
            // name can repeat an existing one after deletions.
            string sName = "Ship_" + (m_ships.Count + 1).ToString();
            ResetShip();
            m_ship = new ShipInfo(m_model);
            m_ship.name = sName;
            m_ships.Add(m_ship);
            // Both lists bind to the same m_ships and are reset to null first, so the new item
            // appears in both and is selected as the last entry.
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
        /// The opt values follow the operator combo order: equal, less than, greater than, less or
        /// equal, greater or equal, and missing. Option 5 ignores value and matches NaN or -999.
        /// Any other opt matches nothing.
        /// </summary>
        private bool CheckValue(float data, float value, int opt)
        {
            switch (opt)
            {
                case 0:
                    // Exact float equality. The mmsi is converted to float, so large values can
                    // compare equal to nearby numbers.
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
            // The parIdx cases follow the criteria combo order starting at 1. A null nullable
            // field is compared as 0, so option 5 does not match it.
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
        /// 检查相关属性的值是否属于有效值
        /// </summary>
        private bool ValidShipData(float value)
        {
            // Zero is rejected along with -999 and NaN, so a true zero reading counts as invalid.
            return value != -999 && value != -999f && !float.IsNaN(value) && value != 0;
        }

        private bool ValidShipName(string name)
        {
            float v = 0;
            // A name is valid only if it is non-empty and not a number. "Ship_1" passes, while
            // "123" and "1.5" fail.
            if (!string.IsNullOrEmpty(name) && !float.TryParse(name, out v))
                return true;
            else
                return false;
        }
        #endregion
    }
}
