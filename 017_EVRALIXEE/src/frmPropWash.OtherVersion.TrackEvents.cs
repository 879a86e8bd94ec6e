/*
 * Fills the prop-wash form's summary boxes for the ship's tracks, and handles ship search, the
 * track-table dialog, the add and delete buttons, and the choice of power source.
 * UpdateInfoForAllTrackSelectedShip reads every point of every track of m_ship and writes the time
 * range, the largest time step, the largest distance, and the invalid and missing counts.
 * btnViewTrackTable_Click opens a track dialog over m_ships. When it closes with OK, the track
 * count, the spinner limit and both summaries are refreshed. Both radio handlers act only when
 * their button becomes checked, and both pass control to set_power_source.
 */
using EVRALIX.Common;
using EVRALIX.EFDC;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {
        /// <summary>
        /// Time values are scaled by 24, so a step from t = 1.00 to t = 1.25 gives 6.00 hours.
        /// Distance is the straight-line x,y distance between consecutive points. Steps are
        /// measured only between points within the same track, never across two tracks.
        /// </summary>
        private void UpdateInfoForAllTrackSelectedShip()
        {
            double dTimeStep, dDistance, dTimeHour;
            double dTimeStepMax    = 0;
            double dDistanceMax    = 0;
            // These start values mean the first point seen always replaces them.
            double dTimeMinimum    = double.MaxValue;
            double dTimeMaximum    = double.MinValue;

            int nInvalidShipPoints = 0;
            int nMissingShipPoints = 0;

            // Returns before any text box is written, so the boxes keep their earlier values.
            if (m_ship == null || m_ship.Tracks == null)
                return;

            for (int i = 0; i < m_ship.Tracks.Count; i++)
            {
                ShipTrack shipTrack  = m_ship.Tracks[i];
                int       nTrackSize = shipTrack.track.Count;

                if (nTrackSize > 0)
                {
                    for (int m = 0; m < nTrackSize; m++)
                    {
                        //calculate time and distance
                        if (m < nTrackSize-1)
                        {
                            dTimeHour = 24 * (shipTrack.track[m + 1].t - shipTrack.track[m].t);
                            dTimeStep = dTimeHour;
                            
                            double dx = shipTrack.track[m + 1].x - shipTrack.track[m].x;
                            double dy = shipTrack.track[m + 1].y - shipTrack.track[m].y;
                            dDistance = Math.Sqrt(dx * dx + dy * dy);
                            // The maxima start at 0, so a negative step (time going backwards) is
                            // never recorded. A track with one point adds only to the time range
                            // and the counts.
                            if (dTimeStepMax < dTimeStep)
                                dTimeStepMax = dTimeStep;
                            if (dDistanceMax < dDistance)
                                dDistanceMax = dDistance;
                        }

                        //update min and max time 
                        if (shipTrack.track[m].t < dTimeMinimum)
                            dTimeMinimum = shipTrack.track[m].t;

                        if (shipTrack.track[m].t  > dTimeMaximum)
                            dTimeMaximum = shipTrack.track[m].t;
                    
                        //update valid and invalid points
                        if (shipTrack.track[m].IsInvalid())
                            nInvalidShipPoints++;
                        // This check is separate from the invalid check, so one point can count in
                        // both totals.
                        if (shipTrack.track[m].IsMissing())
                            nMissingShipPoints++;
                   }
                }
            }

            // The guard is the spinner's Maximum (the track count), not the number of points. With
            // no tracks, the begin and end boxes show "0".
            txtDateBegin.Text               = (nudShipTrack.Maximum > 0) ? dTimeMinimum.ToString("f6") : "0";
            txtDateEnd.Text                 = (nudShipTrack.Maximum > 0) ? dTimeMaximum.ToString("f6") : "0";
            txtAllTracksMaxDT.Text          = dTimeStepMax.ToString("f2"); 
            txtAllTracksMaxDist.Text        = dDistanceMax.ToString("f3");  
            txtAllTracksInvalid.Text        = nInvalidShipPoints.ToString();
            txtAllTracksMissingPoints.Text  = nMissingShipPoints.ToString();
        }

        private void btnShipSearch_Click(object sender, EventArgs e)
        {
            // The search text is lowercased here before SearchShipByName is called.
            SearchShipByName(txtShipFindText.Text.ToLower());
        }

        private void txtShipFindText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Pressing Enter passes the text as typed, without the lowercasing done by the
                // search button.
                SearchShipByName(txtShipFindText.Text);
            }
        }

        private void btnViewTrackTable_Click(object sender, EventArgs e)
        {
            int nSelectedIndex = lstPWShips.SelectedIndex;
            int selectedItem   = (int)nudShipTrack.Value;
            // The dialog receives the selected ship index, the track number from the spinner and
            // the whole m_ships list.
            frmPropWashTracks dlg = new(nSelectedIndex, selectedItem, m_ships);
            Utilities.SetControlCenter(this, dlg);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The count is read again from m_ships after OK, so the total box and the
                // spinner's upper bound match the list as it stands once the dialog closes.
                txtTrackTotal.Text                = "" + m_ships[nSelectedIndex].Tracks.Count;
                nudShipTrack.Maximum              = m_ships[nSelectedIndex].Tracks.Count;
                UpdateTrackInfo();
                UpdateInfoForAllTrackSelectedShip();
            }
        }

        private void txtFindText_Enter(object sender, EventArgs e)
        {
            // Clears the box only while it still holds the placeholder text, so anything the user
            // typed is kept.
            if (txtFindText.Focused && txtFindText.Text.Trim().Equals("Search by Name"))
            {
                txtFindText.Text = "";
            }
        }

        private void txtShipFindText_Enter(object sender, EventArgs e)
        {
            if (txtShipFindText.Focused && txtShipFindText.Text.Trim().Equals("Search by Name"))
            {
                txtShipFindText.Text = "";
            }
        }

        private void btnPWAdd_Click(object sender, EventArgs e)
        {
            // Runs the existing add handler, then moves to tab index 1.
            btnAddShip_Click(sender, e);
            tabControl1.SelectedIndex = 1;
        }

        private void btnPWDelete_Click(object sender, EventArgs e)
        {
            btnDeleteShip_Click(sender, e);
            tabControl1.SelectedIndex = 1;
        }

        private void rdbREV_CheckedChanged(object sender, EventArgs e)
        {
            //only send an update message when the button becomes checked
            if (rdbREV.Checked)
            {
                set_power_source();
            }
        }

        /// <summary>
        /// Keeps the two radio buttons exclusive and shows only the input that matches. Unchecking
        /// the other button raises its CheckedChanged event, but both handlers ignore unchecked
        /// changes, so the calls do not loop.
        /// </summary>
        private void set_power_source()
        {
            if (rdbHP.Checked)
            {
                rdbREV.Checked = false;
                txtMaxHorsePower.Visible    = true;
                lblMaxHorsepower.Visible    = true;
                txtMaxRevolution.Visible    = false;
                lblMaxRevolution.Visible    = false;
            }
            else if (rdbREV.Checked)
            {
                rdbHP.Checked = false;
                txtMaxHorsePower.Visible    = false;
                lblMaxHorsepower.Visible    = false;
                txtMaxRevolution.Visible    = true;
                lblMaxRevolution.Visible    = true;
            }
        }

        private void rdbHP_CheckedChanged(object sender, EventArgs e)
        {
            //only send an update message when the button becomes checked
            if (rdbHP.Checked)
            {
                set_power_source();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components are disposed only when disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base form's Dispose runs in both cases.
            base.Dispose(disposing);
        }
    }
}
