/*
 * Writes a water-surface output file by hand for a 3 x 2 cell grid with two snapshots and adds the
 * model to a ModelManager. It lets the model's results find the output, then runs
 * ModelStatistics.Compute with wet cell count and water volume over days 0.5 to 1.5 and reads the
 * CSV back. Worked numbers: at day 0.5, 4 wet cells 2 m deep over 1e4 m² each give 80000 m³; at
 * day 1.5, 6 cells 3 m deep give 180000 m³.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Model Statistics (frmModelStatistics' worker): the wet cell count and the water volume of a
    // small model at each snapshot of its water-surface output, written to the CSV export.
    [TestFixture]
    public class ModelStatisticsTests
    {
        [Test]
        public void WetCellsAndWaterVolumeAreCountedAtEachSnapshotOfTheOutput()
        {
            int n = 4, m = 3;
            // Corner nodes 100 m apart in x and y, all at -5 with code 5.
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(new DateTime(2020, 1, 1));
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            model.Grid = grid;
            grid.Model = model;
            // LC is read once the nodes are set; it sizes every snapshot written below.
            int lc = grid.LC;

            string folder = Path.Combine(Path.GetTempPath(), "ee-modelstats-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The 6 cells of 100 m x 100 m: at day 0.5 the first two are dry (0 m) and the
                // others 2 m deep; at day 1.5 every cell is 3 m deep.
                using (var w = new BinaryWriter(File.Create(Path.Combine(folder, FileOut.Out_WS))))
                {
                    // The header ends with grid.IC, grid.JC and lc, taken from the grid built
                    // above so the file matches it.
                    w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                    for (int t = 0; t < 2; t++)
                    {
                        // Each snapshot has four values, the second its time in days (0.5, then
                        // 1.5), then one depth per cell in cell index order.
                        w.Write(0); w.Write(0.5 + t); w.Write(30f); w.Write(1);
                        for (int l = 0; l < lc; l++) w.Write(t == 0 ? (l < 2 ? 0f : 2f) : 3f);
                    }
                }
                model.WorkPath = folder;
                // The model is added to a ModelManager before its output is checked.
                new ModelManager().Add(model);
                model.Results.CheckOutput();

                string csv = Path.Combine(folder, "stats.csv");
                var opt = new ModelStatisticsOption
                {
                    Model = model, BeginTime = 0.5, EndTime = 1.5, ExportCsv = true, CsvFileName = csv,
                    Statistics = new IModelStatistic[] { new WetCellCountStatistic(), new WaterVolumeStatistic() },
                };
                // Both statistics run in one pass over the snapshots from BeginTime to EndTime.
                string report = ModelStatistics.Compute(opt, null, null);

                Assert.That(opt.CsvError, Is.Null);
                Assert.That(report, Does.Contain("Wet Cell Count"));
                // Skip(1) drops the header line; the columns are time with six decimals, wet
                // count, then volume, parsed with the invariant culture so the decimal point
                // doesn't depend on the machine.
                var rows = File.ReadAllLines(csv).Skip(1).Select(r => r.Split(',')).ToArray();
                Assert.That(rows.Select(r => r[0]), Is.EqualTo(new[] { "0.500000", "1.500000" }));
                Assert.That(rows.Select(r => r[1]), Is.EqualTo(new[] { "4", "6" }));
                Assert.That(rows.Select(r => double.Parse(r[2], System.Globalization.CultureInfo.InvariantCulture)),
                    Is.EqualTo(new[] { 4 * 2 * 1e4, 6 * 3 * 1e4 }).Within(1e-6));
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
