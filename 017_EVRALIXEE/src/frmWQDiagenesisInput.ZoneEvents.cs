/*
 * Handles the diagenesis zone controls of the water quality diagenesis form: it copies one zone's
 * sediment values from the `SD` arrays into text boxes, deletes a zone by shifting later zones
 * down, and resizes the zone and time-block arrays when the total boxes lose focus. The spinner
 * value is 1-based while array indices are 0-based. `previousZoneTotal` and `previousBenTimeTotal`
 * hold the last accepted totals, so a decrease can be detected, confirmed, or reverted. `WQ.NSMZ`
 * and `SD.nBenTimes` are the counts that the resize calls and spinner ranges follow.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using static System.Windows.Forms.LinkLabel;

namespace EVRALIX.EE
{
    public partial class frmWQDiagenesisInput : Form
    {
        /// <summary>
        /// Converts the 1-based spinner value to an array index, so spinner 3 reads index 2 of each
        /// array. A text box is filled only when its array exists and is long enough, and otherwise
        /// keeps its previous text.
        /// </summary>
        private void setZone()
        {
            int currentZone = (int)this.nudDiagenesisZone.Value - 1;
            // With no zones the spinner range is 0..0, giving index -1, so the boxes are left as
            // they are.
            if (currentZone < 0) return;
            if (this.SD.Hsed != null && currentZone < this.SD.Hsed.Length) this.txtDST.Text = this.SD.Hsed[currentZone].ToString();
            if (this.SD.W2 != null && currentZone < this.SD.W2.Length) this.txtSBR.Text = this.SD.W2[currentZone].ToString();
            if (this.SD.Dd != null && currentZone < this.SD.Dd.Length) this.txtDCP.Text = this.SD.Dd[currentZone].ToString();
            if (this.SD.Dp != null && currentZone < this.SD.Dp.Length) this.txtPMADC.Text = this.SD.Dp[currentZone].ToString();
            if (this.SD.KNH4 != null && currentZone < this.SD.KNH4.Length) this.txtONV.Text = this.SD.KNH4[currentZone].ToString();
            if (this.SD.KNO31 != null && currentZone < this.SD.KNO31.Length) this.txtDVL1.Text = this.SD.KNO31[currentZone].ToString();
            if (this.SD.KNO32 != null && currentZone < this.SD.KNO32.Length) this.txtDVL2.Text = this.SD.KNO32[currentZone].ToString();
            if (this.SD.DP1PO4 != null && currentZone < this.SD.DP1PO4.Length) this.txtPO4.Text = this.SD.DP1PO4[currentZone].ToString();
            if (this.SD.SODmult != null && currentZone < this.SD.SODmult.Length) this.txtSODScalingFactor.Text = this.SD.SODmult[currentZone].ToString();
        }

        private void btnRemoveZoo_Click(object sender, EventArgs e)
        {
            int zonesTotal = this.WQ.NSMZ;
            // With no zones there is nothing to delete, and no confirmation is shown.
            if (zonesTotal <= 0) return;
            int currentZone = (int)this.nudDiagenesisZone.Value - 1;
            if (DialogService.Show(string.Format("Are you sure you want to delete Diagenesis Zone '{0}'", currentZone + 1), EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK))
            {
                // Moves each later zone down one slot. With 4 zones, deleting zone 2 (index 1)
                // copies index 2 into 1 and index 3 into 2. Index 3 still holds its old value
                // until the resize below drops the last slot.
                for (int i = currentZone; i < zonesTotal - 1; i++)
                {
                    this.SD.FNRP1[i] = this.SD.FNRP1[i + 1].DeepClone();
                    this.SD.FNRP2[i] = this.SD.FNRP2[i + 1].DeepClone();
                    this.SD.FNRP3[i] = this.SD.FNRP3[i + 1].DeepClone();
                    this.SD.FPRP1[i] = this.SD.FPRP1[i + 1].DeepClone();
                    this.SD.FPRP2[i] = this.SD.FPRP2[i + 1].DeepClone();
                    this.SD.FPRP3[i] = this.SD.FPRP3[i + 1].DeepClone();
                    this.SD.FCRP1[i] = this.SD.FCRP1[i + 1].DeepClone();
                    this.SD.FCRP2[i] = this.SD.FCRP2[i + 1].DeepClone();
                    this.SD.FCRP3[i] = this.SD.FCRP3[i + 1].DeepClone();
                    this.SD.IZ[i] = this.SD.IZ[i + 1].DeepClone();
                    this.SD.W2[i] = this.SD.W2[i + 1].DeepClone();
                    this.SD.Hsed[i] = this.SD.Hsed[i + 1].DeepClone();
                    this.SD.Dd[i] = this.SD.Dd[i + 1].DeepClone();
                    this.SD.Dp[i] = this.SD.Dp[i + 1].DeepClone();
                    this.SD.KNH4[i] = this.SD.KNH4[i + 1].DeepClone();
                    this.SD.KNO31[i] = this.SD.KNO31[i + 1].DeepClone();
                    this.SD.KNO32[i] = this.SD.KNO32[i + 1].DeepClone();
                    this.SD.DP1PO4[i] = this.SD.DP1PO4[i + 1].DeepClone();
                    this.SD.SODmult[i] = this.SD.SODmult[i + 1].DeepClone();
                }
                // `WQC47` is indexed as [component 0..6, time block, zone]. The same one-slot
                // shift over the zone dimension is done for time blocks 0 to `nBenTimes - 1`.
                for (int i = 0; i < this.SD.nBenTimes; i++)
                {
                    for (int j = currentZone; j < zonesTotal - 1; j++)
                    {
                        for (int k = 0; k < 7; k++)
                        {
                            this.SD.WQC47[k, i, j] = this.SD.WQC47[k, i, j + 1];
                        }
                    }
                }
                // The total is reduced only after the shift, so the resize removes the
                // now-duplicated last slot rather than live data.
                zonesTotal--;
                this.txtDiagensisZoneTotal.Text = zonesTotal.ToString();
                WQ.NSMZ = zonesTotal;
                SD.ResizeNSMZArrays(zonesTotal);

                // The spinner range follows the new total. When no zones remain, a 0..0 range
                // keeps `setZone` on its early return.
                if (zonesTotal > 0)
                {
                    nudDiagenesisZone.Minimum = 1;
                    nudDiagenesisZone.Maximum = WQ.NSMZ;
                }
                else
                {
                    nudDiagenesisZone.Minimum = 0;
                    nudDiagenesisZone.Maximum = 0;
                }

                // Refresh the text boxes, because the selected index now holds the zone that
                // followed the deleted one. Tag follows Value, which the new range may have moved.
                nudDiagenesisZone.Tag = nudDiagenesisZone.Value;
                this.setZone();
            }
        }

        private void txtDiagensisZoneTotal_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Invalid or empty text parses as 0, so clearing the box counts as a decrease to zero
        /// zones. If the user declines the decrease, the box is restored and `WQ.NSMZ` keeps its
        /// old value.
        /// </summary>
        private void txtZoneTotal_Leave(object sender, EventArgs e)
        {
            int curZoneTotal;
            int curBenTimeTotal;
            int.TryParse(this.txtZoneTotal.Text, out curZoneTotal);
            int.TryParse(this.txtBenTimeTotal.Text, out curBenTimeTotal);

            if (this.previousZoneTotal > curZoneTotal)
            {
                if (DialogService.Show(string.Format("You have reduced the number of Sediment Flux zones. Are you sure you want to proceed ?"),
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo).Equals(DialogResult.Yes))
                {
                    WQ.NSMZ = curZoneTotal;
                    // `WQC47` is sized with one extra slot in both the time-block and the zone
                    // dimensions, matching the `+ 1` sizing used elsewhere in this file.
                    ArrayResize.Resize3D(ref SD.WQC47, 7, SD.nBenTimes+1, WQ.NSMZ+1);
                }
                else
                {
                    this.txtZoneTotal.Text = this.previousZoneTotal.ToString();
                }
            }
            else
            {
                WQ.NSMZ = curZoneTotal;
                ArrayResize.Resize3D(ref SD.WQC47, 7, SD.nBenTimes + 1, WQ.NSMZ + 1);
            }
            // The previous totals are re-read from the boxes after any restore, so the next
            // comparison uses the accepted value and not the rejected one.
            int.TryParse(this.txtZoneTotal.Text, out this.previousZoneTotal);
            int.TryParse(this.txtBenTimeTotal.Text, out this.previousBenTimeTotal);
            // Runs on every path with the current `WQ.NSMZ`, which is unchanged when the decrease
            // was declined.
            SD.ResizeNSMZArrays(WQ.NSMZ);

            // Sets the range of `nudCurrentZone`, a separate spinner from `nudDiagenesisZone`,
            // which the delete handler updates.
            if (WQ.NSMZ > 0)
            {
                nudCurrentZone.Minimum = 1;
                nudCurrentZone.Maximum = WQ.NSMZ;
            }
            else
            {
                nudCurrentZone.Minimum = 0;
                nudCurrentZone.Maximum = 0;
            }

        }


        /// <summary>
        /// Uses the same confirm-on-decrease pattern for time blocks. `BenTimes` is kept at
        /// `nBenTimes + 1` entries, and `WQC47` is resized in its time dimension.
        /// </summary>
        private void txtBenTimeTotal_Leave(object sender, EventArgs e)
        {
            int curZoneTotal;
            int curBenTimeTotal;
            int.TryParse(this.txtZoneTotal.Text, out curZoneTotal);
            int.TryParse(this.txtBenTimeTotal.Text, out curBenTimeTotal);

            if (this.previousBenTimeTotal > curBenTimeTotal)
            {
                if (DialogService.Show(string.Format("You have reduced the number of Sediment Flux Time Blocks. Are you sure you want to proceed ?"),
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo).Equals(DialogResult.Yes))
                {
                    // The count, the `BenTimes` array, `WQC47` and the spinner maximum change
                    // together, so their sizes stay consistent.
                    SD.nBenTimes = curBenTimeTotal;
                    Array.Resize(ref SD.BenTimes, curBenTimeTotal + 1);
                    ArrayResize.Resize3D(ref SD.WQC47, 7, SD.nBenTimes + 1 , WQ.NSMZ + 1);
                    nudCurrentBenTime.Maximum = SD.nBenTimes;
                }
                else
                {
                    this.txtBenTimeTotal.Text = this.previousBenTimeTotal.ToString();
                }
            }
            else
            {
                SD.nBenTimes = curBenTimeTotal;
                Array.Resize(ref SD.BenTimes, curBenTimeTotal + 1);
                nudCurrentBenTime.Maximum = SD.nBenTimes;
                ArrayResize.Resize3D(ref SD.WQC47, 7, SD.nBenTimes + 1, WQ.NSMZ + 1);
            }

            // Both previous totals are refreshed from the boxes, including a reverted time-block
            // value.
            int.TryParse(this.txtZoneTotal.Text, out this.previousZoneTotal);
            int.TryParse(this.txtBenTimeTotal.Text, out this.previousBenTimeTotal);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Form components are disposed only on an explicit dispose, not on a finalizer call.
            // The base class then releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
