/*
 * Writes a one-series water-level file into a fresh temporary folder and reads it into a model
 * through PserFile. It then loads that model's boundary forcing into a time-series plot window
 * through BCTSData and checks the single chart line produced. The folder is removed in the finally
 * block whatever the assertions do.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions.IO.Open;
using NUnit.Framework;
using DataSeriesType = EVRALIX.Common.Enums.DataSeriesType;

namespace EVRALIX.Tests.Chart
{
    /// <summary>
    /// A model's boundary forcing series shown in a time-series window (BCTSData, as frmPlotTS
    /// reloads a boundary-data plot): one chart line per selected series and column.
    /// </summary>
    [TestFixture]
    public class BCTSDataTests
    {
        [Test]
        public void AWaterLevelSeriesIsPlottedAsItsRecords()
        {
            // A GUID-named folder keeps concurrent runs from sharing or deleting each other's
            // files.
            var folder = Path.Combine(Path.GetTempPath(), "efdc-bcts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "pser.inp"),
                    "* pser.inp - WATER SURFACE ELEVATION/PRESSURE TIME SERIES - Version: 13\n" +
                    "*\n" +
                    "   0   3   3600   0   0.01   0   0   0   ! Inlet\n" +
                    "   0   150\n" +
                    "  12   250\n" +
                    "  24   100\n");
                var model = new Model(DateTime.Today);
                model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = 1;
                new PserFile(model).Read(folder);

                using (var plot = new frmPlotTS(null, model))
                {
                    // One true entry in each array selects the single series and its single
                    // column, which gives exactly one chart line.
                    plot.isSeries = new[] { true };
                    plot.isLayer = new[] { true };
                    var ts = new BCTSData(plot, model);
                    ts.LoadBCForcingData(plot, model, DataSeriesType.BOUNDARY_INTERPOLATION_TIME_SERIES_DATA);

                    var chart = plot.EFDC_Chart;
                    Assert.That(chart.Series.Count, Is.EqualTo(1));
                    var line = chart.Series[0];
                    Assert.That(line.Title, Does.StartWith("Inlet"));
                    // The expected points trace the records: times 0, 12 and 24 come out as 0, 0.5
                    // and 1.0 (12 / 24 = 0.5), and the values 150, 250 and 100 are scaled by the
                    // header's 0.01 to 1.5, 2.5 and 1.0.
                    Assert.That(line.Points.Select(p => p.X), Is.EqualTo(new[] { 0.0, 0.5, 1.0 }).Within(1e-9));
                    Assert.That(line.Points.Select(p => p.Y), Is.EqualTo(new[] { 1.5, 2.5, 1.0 }).Within(1e-5));
                    Assert.That(chart.BottomAxis.MinView, Is.EqualTo(0));
                    Assert.That(chart.BottomAxis.MaxView, Is.EqualTo(1));
                }
            }
            finally
            {
                // The recursive delete removes pser.inp with the folder, and it runs even when an
                // assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
