using System;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions.IO.Open;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The open boundary water level series of pser.inp, read by PserFile as the model's load reads it:
    // each series header gives the time and value conversions, applied to its rows.
    [TestFixture]
    public class BoundarySeriesTests
    {
        [Test]
        public void AWaterLevelSeriesIsReadFromPserInp()
        {
            var folder = Path.Combine(Path.GetTempPath(), "efdc-pser-" + Guid.NewGuid().ToString("N"));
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

                Assert.That(model.PSER.Count, Is.EqualTo(1));
                var series = model.PSER[0];
                Assert.That(series.Name, Is.EqualTo("Inlet"));
                // Hours times 3600 s, in days; centimetres times 0.01, in metres.
                Assert.That(series.Times, Is.EqualTo(new[] { 0.0, 0.5, 1.0 }).Within(1e-9));
                Assert.That(new[] { series.Values[0, 0], series.Values[1, 0], series.Values[2, 0] },
                    Is.EqualTo(new[] { 1.5f, 2.5f, 1.0f }).Within(1e-5));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // A header of the new layout without the optional PSERZDF and INTPSER (six numbers): the
        // rows that follow it are the series' rows.
        [Test]
        public void ASeriesWithASixFieldHeaderIsReadFromPserInp()
        {
            var folder = Path.Combine(Path.GetTempPath(), "efdc-pser-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "pser.inp"),
                    "* pser.inp - WATER SURFACE ELEVATION/PRESSURE TIME SERIES - Version: 13\n" +
                    "*\n" +
                    "   0   3   3600   0   0.01   0   ! Inlet\n" +
                    "   0   150\n" +
                    "  12   250\n" +
                    "  24   100\n");
                var model = new Model(DateTime.Today);
                model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries = 1;

                new PserFile(model).Read(folder);

                Assert.That(model.PSER.Count, Is.EqualTo(1));
                var series = model.PSER[0];
                Assert.That(series.Name, Is.EqualTo("Inlet"));
                Assert.That(series.Times, Is.EqualTo(new[] { 0.0, 0.5, 1.0 }).Within(1e-9));
                Assert.That(new[] { series.Values[0, 0], series.Values[1, 0], series.Values[2, 0] },
                    Is.EqualTo(new[] { 1.5f, 2.5f, 1.0f }).Within(1e-5));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
