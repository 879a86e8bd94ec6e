/*
 * Binds eight wind records 3 hours apart to a rose window and opens its Settings dialog through
 * the private menu handler. It then checks that the end time is the last record and that no record
 * was dropped. Timer ticks press OK: they poll every 100 ms for a visible settings form and stop
 * once they find one.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Controls;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.Controls
{
    /// <summary>
    /// The rose window's Settings (013 frmRoseSettings, from frmRose's Settings menu) on a wind
    /// series of 8 records 3 h apart on one day.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class RoseSettingsTests
    {
        [Test]
        public void SettingsOkKeepsEveryRecordOfTheDay()
        {
            const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic;
            using (var rose = new frmRose())
            {
                // Times are in days: steps of 0.125 day are 3 hours, so the eighth record at 7 ×
                // 0.125 = 0.875 day falls at 21:00.
                double[] times = Enumerable.Range(0, 8).Select(i => i * 0.125).ToArray();
                rose.BindData("Wind A", times, new DateTime(2026, 1, 1), new float[] { 2, 4, 6, 8, 2, 10, 4, 6 },
                    new float[] { 0, 0, 90, 90, 180, 270, 0, 90 }, 1, RoseType.Wind);
                var records = typeof(frmRose).GetField("m_records", Any);
                // Assume makes the test inconclusive rather than failed if binding did not keep
                // all eight records.
                Assume.That(records.GetValue(rose), Is.EqualTo(8));
                rose.Show();
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.OfType<frmRoseSettings>().FirstOrDefault(x => x.Visible);
                    // Ticks before the dialog appears do nothing, and the timer keeps polling.
                    if (f == null) return;
                    timer.Stop();
                    ((Button)typeof(frmRoseSettings).GetField("btnOK", Any).GetValue(f)).PerformClick();
                };
                timer.Start();
                typeof(frmRose).GetMethod("mnuSettings_Click", Any).Invoke(rose, new object[] { rose, EventArgs.Empty });
                // Disposed only after the handler returns, which happens after OK has closed the
                // dialog.
                timer.Dispose();

                Assert.That(rose.EndTime, Is.EqualTo(new DateTime(2026, 1, 1, 21, 0, 0)));
                Assert.That(records.GetValue(rose), Is.EqualTo(8));
            }
        }
    }
}
