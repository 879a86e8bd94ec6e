/*
 * Tests for the propwash ship track editor and the Set Track Parameters dialog, plus one check of
 * ShipInfo.IsPowerOn. The tests build ships in memory and open a dialog with Show. They fire its
 * private click handlers through reflection and then check the ship list and tracks the dialog was
 * given. Tests that reach a confirmation swap DialogService.Impl for a stub that answers Yes, and
 * they restore the saved service in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EE;
using EVRALIX.EE.BcDataSeries;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The propwash ship track editor (frmPropWashTracks): OK writes the grid into the ship's
    // track; any other close puts the ships back as they were when the dialog opened.
    [TestFixture]
    public class PropWashTracksTests
    {
        /// <summary>
        /// Builds one ship with one two-point track (t 1.0 and 1.5, x 100 and 150). Later tests
        /// check these exact values to show that nothing was changed.
        /// </summary>
        private static List<ShipInfo> OneShipOneTrack()
        {
            var ship = new ShipInfo(null);
            var track = new ShipTrack();
            track.track.Add(new ShipTrackPoint { t = 1.0, x = 100, y = 200, s = 3 });
            track.track.Add(new ShipTrackPoint { t = 1.5, x = 150, y = 260, s = 4 });
            ship.Tracks.Add(track);
            return new List<ShipInfo> { ship };
        }

        /// <summary>
        /// Runs a private event handler with the form as sender and EventArgs.Empty, as a button
        /// click would. If the name is misspelt, GetMethod returns null and Invoke throws.
        /// </summary>
        private static void Click(frmPropWashTracks frm, string handler)
        {
            typeof(frmPropWashTracks).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(frm, new object[] { frm, EventArgs.Empty });
        }

        private static DataGridView Grid(frmPropWashTracks frm)
        {
            // Searches the child controls recursively and takes the first match. If no control has
            // that name, indexing the empty result throws.
            return (DataGridView)frm.Controls.Find("dgvTrack", true)[0];
        }

        /// <summary>
        /// Counts each prompt and answers Yes to every one, so confirmations go ahead without any
        /// window.
        /// </summary>
        private class AnswerYes : IDialogService
        {
            /// <summary>
            /// Lets a test assert how many times the dialog asked the user.
            /// </summary>
            public int Asked;
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Asked++;
                return MsgResult.Yes;
            }
        }

        [Test]
        public void OkRemovesAShipWhoseOnlyTrackWasDeletedAndKeepsTheGridsEdits()
        {
            var ships = OneShipOneTrack();
            // The second ship has one point (t 2.0, x 10, y 20). It should survive OK with only
            // the grid edit applied.
            var kept = new ShipInfo(null);
            var keptTrack = new ShipTrack();
            keptTrack.track.Add(new ShipTrackPoint { t = 2.0, x = 10, y = 20 });
            kept.Tracks.Add(keptTrack);
            ships.Add(kept);
            IDialogService saved = DialogService.Impl;
            var answer = new AnswerYes();
            // The stub is installed before the form is built, so any prompt during the test
            // reaches it.
            DialogService.Impl = answer;
            try
            {
                using (var frm = new frmPropWashTracks(0, 1, ships, null))
                {
                    // Show runs the form's Load, which the handlers below depend on.
                    frm.Show();
                    Click(frm, "btnDeleteCurrentTrack_Click");
                    Assert.That(answer.Asked, Is.EqualTo(1), "deleting the only track asks first");
                    Assert.That(ships.Count, Is.EqualTo(2), "the ship stays until OK");
                    ((ComboBox)frm.Controls.Find("cbxShip", true)[0]).SelectedIndex = 1;
                    // Column 1 of the first row holds x. The final assertions read 12.5 back from
                    // the kept ship's first point.
                    Grid(frm).Rows[0].Cells[1].Value = 12.5;
                    Click(frm, "btnOK_Click");
                    // OK is applied only when the close carries DialogResult.OK, so the result is
                    // set before Close.
                    frm.DialogResult = DialogResult.OK;
                    frm.Close();
                }
            }
            finally { DialogService.Impl = saved; }
            // The ship whose only track was deleted is gone, and the kept ship remains.
            Assert.That(ships, Is.EqualTo(new[] { kept }));
            Assert.That(kept.Tracks[0].track.Count, Is.EqualTo(1));
            Assert.That(kept.Tracks[0].track[0].x, Is.EqualTo(12.5));
        }

        [Test]
        public void CancelPutsBackTheTracksTheDialogOpenedWith()
        {
            var ships = OneShipOneTrack();
            var ship = ships[0];
            using (var frm = new frmPropWashTracks(0, 1, ships, null))
            {
                frm.Show();
                // Adding a track changes the ship directly. The assertion that follows shows that
                // the live object is edited.
                Click(frm, "btnAddNewTrack_Click");
                Assert.That(ship.Tracks.Count, Is.EqualTo(2), "a new track is added to the ship");
                frm.DialogResult = DialogResult.Cancel;
                frm.Close();
            }
            Assert.That(ships, Is.EqualTo(new[] { ship }));
            Assert.That(ship.Tracks.Count, Is.EqualTo(1));
            // The Cancel close restores both the track count and the original points.
            Assert.That(ship.Tracks[0].track.Count, Is.EqualTo(2));
            Assert.That(ship.Tracks[0].track[1].x, Is.EqualTo(150.0));
        }

        // Set Track Parameters (frmSetTrackParameters), Specific Track: track 2 of a two-track ship
        // is chosen, a one-track ship is then found by name, and Fill runs on the found ship's track.
        [Test]
        public void FillOnAShipFoundByNameTakesATrackOfThatShip()
        {
            var ships = OneShipOneTrack();
            // Adds the same track object a second time, so ALPHA has two tracks and track number 2
            // is valid for it.
            ships[0].Tracks.Add(ships[0].Tracks[0]);
            ships[0].ShipInfoData.name = "ALPHA";
            var bravo = OneShipOneTrack()[0];
            bravo.ShipInfoData.name = "BRAVO";
            ships.Add(bravo);
            var saved = DialogService.Impl;
            DialogService.Impl = new AnswerYes();
            try
            {
                using (var frm = new frmSetTrackParameters(null, ships))
                {
                    frm.Show();
                    ((RadioButton)frm.Controls.Find("rdbSpecificTrack", true)[0]).Checked = true;
                    ((NumericUpDown)frm.Controls.Find("nudTrack", true)[0]).Value = 2;
                    // The lower-case query is meant to find the ship named BRAVO.
                    frm.Controls.Find("txtFindShipByName", true)[0].Text = "bravo";
                    // Search runs before Fill. Fill then uses the found ship, whose single track
                    // makes the track number drop to 1.
                    foreach (var handler in new[] { "btnSearchShip_Click", "btnTrackFill_Click" })
                        typeof(frmSetTrackParameters).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(frm, new object[] { frm, EventArgs.Empty });
                    Assert.That(((NumericUpDown)frm.Controls.Find("nudTrack", true)[0]).Value, Is.EqualTo(1));
                    frm.Close();
                }
            }
            finally { DialogService.Impl = saved; }
        }

        // IsPowerOn interpolates the power between the points either side of the time asked;
        // frmView3D flags the prop wash layer when it answers true (power 0). Power 4 at day 0
        // falls to 0 at day 1 and stays 0 to day 2, so halfway between days 1 and 2 it is 0.
        [Test]
        public void PowerIsTakenFromThePointsEitherSideOfTheTime()
        {
            var ship = new ShipInfo(null);
            var track = new ShipTrack();
            track.track.Add(new ShipTrackPoint { t = 0.0, p = 4 });
            track.track.Add(new ShipTrackPoint { t = 1.0, p = 0 });
            track.track.Add(new ShipTrackPoint { t = 2.0, p = 0 });
            ship.Tracks.Add(track);
            // At 1.5 both neighbouring points have power 0. Interpolation gives 0, so IsPowerOn
            // returns true.
            Assert.That(ship.IsPowerOn(1.5), Is.True);
        }
    }
}
