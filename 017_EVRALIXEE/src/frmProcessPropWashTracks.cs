/*
 * Shows a small dialog with a time gap and a distance threshold plus two options. Pressing OK runs
 * ProcessTracks over the ship list it was given: each ship is split, optionally interpolated, and
 * then has GetShipTime called. Finally, the summed counts are shown in a message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Refines the tracks of all ships (the propwash form's Refine Global Tracks): each track is
    /// split where two points lie more than the time gap (hours) or the distance apart, tracks left
    /// with a single point are dropped if asked, and points without a position are interpolated.
    /// The ships' lists are changed in place.
    /// </summary>
    public class frmProcessPropWashTracks : frmBase
    {
        /// <summary>
        /// The caller's list itself, so every change ProcessTracks makes is seen by the caller.
        /// </summary>
        private readonly List<ShipInfo> m_ships;
        private readonly TextBox txtMaxDT = new TextBox { Text = "1", Dock = DockStyle.Top };
        private readonly TextBox txtMaxDist = new TextBox { Text = "0", Dock = DockStyle.Top };
        private readonly CheckBox chkCleanup = new CheckBox { Text = "Remove tracks left with a single point", Checked = true, Dock = DockStyle.Top, AutoSize = true };
        private readonly CheckBox chkInterpolate = new CheckBox { Text = "Interpolate points without a position", Checked = true, Dock = DockStyle.Top, AutoSize = true };

        public frmProcessPropWashTracks(Model model, List<ShipInfo> ships)
        {
            m_ships = ships;
            Text = "Refine Global Tracks";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(340, 190);
            // The Click handler runs before the OK result closes the dialog, so processing ends
            // before ShowDialog returns. Cancel changes nothing.
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            // Top-docked controls added later sit higher, so adding them bottom-up puts the
            // time-gap label first. The bottom panel is added last and keeps the bottom edge.
            Controls.Add(chkInterpolate);
            Controls.Add(chkCleanup);
            Controls.Add(txtMaxDist);
            Controls.Add(new Label { Text = "Split where points are farther apart than (m, 0 = off):", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(txtMaxDT);
            Controls.Add(new Label { Text = "Split where the time gap is longer than (hours, 0 = off):", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) => ProcessTracks();
        }

        private void ProcessTracks()
        {
            // Unparseable text reads as 0, which the labels treat as off. For example, "abc" in
            // the distance box disables the distance split.
            double maxDT = Utilities.ParseFlt(txtMaxDT.Text, 0f);
            double maxDist = Utilities.ParseFlt(txtMaxDist.Text, 0f);
            int splits = 0, interpolated = 0;
            foreach (ShipInfo ship in m_ships)
            {
                splits += ship.Split(maxDT, maxDist, chkCleanup.Checked);
                // When the box is unchecked, interpolated stays 0, so the summary reads "N tracks
                // split, 0 points interpolated."
                if (chkInterpolate.Checked) interpolated += ship.Interpolate();
                ship.GetShipTime();
            }
            Common.SystemHelpers.DialogService.Show(string.Format("{0} tracks split, {1} points interpolated.", splits, interpolated), Text);
        }
    }
}
