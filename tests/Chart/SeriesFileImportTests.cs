/*
 * Writes a small data file with two commented header lines and three x y rows, imports it with
 * ImportFromFile, and checks that it gives one series titled from the '#' line with all three y
 * values. Quiet answers any message box, and finally restores the service and deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.Chart
{
    /// <summary>
    /// A data file imported into a time-series plot (frmPlotEEChart.ImportFromFile, as the plot's
    /// Import reloads a file): commented header lines, then free x y rows.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SeriesFileImportTests
    {
        class Quiet : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        [Test]
        public void EveryRowOfAFileIsPlottedUnderTheHeaderTitle()
        {
            var saved = DialogService.Impl;
            DialogService.Impl = new Quiet();
            string file = Path.Combine(Path.GetTempPath(), "efdc-import-" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                // The '*' line and the '#' line are both headers; the title is expected to be the
                // '#' line's text without its marker. Rows end in a bare \n.
                File.WriteAllText(file, "* Exported series\n# Flow at inlet\n0.5 1.5\n1.5 2.5\n2.5 3.5\n");
                using (var plot = new frmPlotTS(null, new Model(DateTime.Today)))
                {
                    plot.ImportFromFile(file, -1, -1, false);

                    var chart = plot.EFDC_Chart;
                    // Neither header line may become a series of its own.
                    Assert.That(chart.Series.Count, Is.EqualTo(1));
                    Assert.That(chart.Series[0].Title, Is.EqualTo("Flow at inlet"));
                    // All three rows must come through, with y compared exactly.
                    Assert.That(chart.Series[0].Points.Select(p => p.Y), Is.EqualTo(new[] { 1.5, 2.5, 3.5 }));
                }
            }
            finally
            {
                DialogService.Impl = saved;
                File.Delete(file);
            }
        }
    }
}
