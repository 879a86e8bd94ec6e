/*
 * Checks that a flight path loaded through the 3D view's Animate Flight dialog stays drawn after
 * the view repaints. A temporary model folder and a three-point path file are written, and then
 * the view is opened on that model. A WinForms timer waits for the modal flight dialog and fills
 * it in. Two frames are then captured, one with the path shown and one with it hidden, and
 * compared pixel by pixel. The dialog service and the global escape flag are process-wide, so both
 * are swapped in and put back in the finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>The 3D view's Animate Flight dialog with Show Path ticked and Apply, on the view test model.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class FlightPathShowTests
    {
        /// <summary>
        /// Answers every prompt with Yes, so any confirmation the view or dialog raises during the
        /// test goes ahead without a person.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Processes pending window messages n times with a 20 ms sleep between rounds, so 20
        /// rounds give the view at least about 400 ms to load and paint.
        /// </summary>
        static void Pump(int n)
        {
            for (int i = 0; i < n; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        [Test]
        public void AShownFlightPathStaysDrawn()
        {
            // A GUID in the folder name keeps each run's model files apart, and the finally block
            // deletes the whole tree.
            string folder = Path.Combine(Path.GetTempPath(), "ee-flight-" + Guid.NewGuid().ToString("N"));
            // The previous dialog service is kept so the finally block can restore it for tests
            // that run later.
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            // The flight dialog sets the escape flag, which only a flight clears.
            bool escape = EVRALIX.Common.Utilities.isEscape;
            // The model is opened before the view is built, because the view is constructed on the
            // main form's manager.
            frmMain main = ViewTestModel.Open(folder);
            var owner = new Form();
            var view = new frmView3D(owner, main.Manager);
            try
            {
                // The view is shown and its messages pumped before the flight is started, so the
                // GL control exists and has drawn once.
                view.Show();
                Pump(20);
                // A path of three points 10 m above the 5 x 3 cells (x 1000..1500, y 2000..2300).
                string path = Path.Combine(folder, "flight.p2d");
                // The file holds a name line and then one "x y z" line per point, all of them
                // inside the cell extent.
                File.WriteAllLines(path, new[] { "Flight", "1050 2050 10", "1250 2150 10", "1450 2250 10" });

                // The timer is started before the click, so it is already ticking when the click's
                // dialog runs its own message loop; it polls every 100 ms.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // Only a visible dialog counts, so a form that is built but not yet shown is
                    // skipped until a later tick.
                    var f = Application.OpenForms.OfType<frmAnimateFlight>().FirstOrDefault(x => x.Visible);
                    if (f == null) return;
                    // Stopping first means the dialog is driven once, even if a later tick would
                    // still find it open.
                    timer.Stop();
                    f.Controls.OfType<TextBox>().Single().Text = path;
                    f.Controls.OfType<CheckBox>().Single(c => c.Text == "Show Path").Checked = true;
                    // Apply commits the path file and the Show Path setting to the view.
                    f.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                };
                timer.Start();
                ((ToolStripItem)typeof(frmView3D).GetField("btnFly", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view)).PerformClick();
                // The timer has stopped by now, so disposing it only frees it.
                timer.Dispose();
                Pump(20);

                // Repainted since: the path is still drawn, and is all that goes when it is hidden.
                var gl = (Control)typeof(frmView3D).GetField("glControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                // Refresh forces a synchronous repaint, so the capture reflects the current
                // options and not a stale frame.
                gl.Refresh();
                using (Bitmap shown = view.GetBitmap(null))
                {
                    // Only ShowPath changes between the two captures, so any pixel difference
                    // comes from the path.
                    view.FlighPathOptions.ShowPath = false;
                    gl.Refresh();
                    using (Bitmap hidden = view.GetBitmap(null))
                        Assert.That(Differing(shown, hidden), Is.GreaterThan(0));
                }
            }
            finally
            {
                // The view is disposed before its owner form and the main form it was built on.
                view.Dispose();
                owner.Dispose();
                main.Dispose();
                DialogService.Impl = saved;
                // The escape flag is restored because the flight dialog sets it and this test runs
                // no flight to clear it.
                EVRALIX.Common.Utilities.isEscape = escape;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Counts pixels at the same coordinates that differ in colour, walking a's width and
        /// height, so both bitmaps are expected to be the same size.
        /// </summary>
        static int Differing(Bitmap a, Bitmap b)
        {
            int n = 0;
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) n++;
            return n;
        }
    }
}
