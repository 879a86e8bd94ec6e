using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Tools
{
    // The tidal analysis (frmTidalAnalysis, 017 frmCoTidalChart): a water level series is fitted by
    // TidalAnalysis.ComputeHarmonics with the constituents of TideHarmonics, and the result is saved
    // with ExportToFile and read back with ImportFromFile.
    [TestFixture]
    public class TidalAnalysisTests
    {
        static int Id(string name) => TideHarmonics.Tides.FindIndex(t => t.Name == name);

        static readonly string[] Names = { "M2", "S2", "K1", "O1" };
        static readonly double[] Amplitudes = { 1.2, 0.4, 0.3, 0.2 };
        static readonly double[] Phases = { 40, 95, 210, 330 };

        // 30 days of water levels every 30 minutes, predicted by a TideStation from known constituents
        // on a mean level of 0.5 m.
        static ChartSeries WaterLevels(DateTime t0)
        {
            var station = new TideStation { TimeStep = 30, Duration = 30 };
            for (int i = 0; i < Names.Length; i++)
                station.Tides.Add(new Constituent(Id(Names[i])) { Amplitude = Amplitudes[i], Phase = Phases[i] });
            station.PredictTides(t0, out double[] times, out double[] values, 0.5);

            var series = new ChartSeries();
            for (int j = 0; j < times.Length; j++)
                series.Add(t0.ToOADate() + times[j], values[j]);
            return series;
        }

        [Test]
        public void HarmonicsOfAWaterLevelSeriesComeBackWithTheirAmplitudesAndPhases()
        {
            var tides = new List<Constituent>();
            foreach (var name in Names) tides.Add(new Constituent(Id(name)));

            TidalAnalysis.ComputeHarmonics(tides, WaterLevels(new DateTime(2021, 3, 1)), out double z0);

            Assert.That(z0, Is.EqualTo(0.5).Within(1e-3));
            for (int i = 0; i < Names.Length; i++)
            {
                Assert.That(tides[i].Amplitude, Is.EqualTo(Amplitudes[i]).Within(1e-3), Names[i]);
                Assert.That(tides[i].Phase, Is.EqualTo(Phases[i]).Within(0.1), Names[i]);
            }
        }

        // A gauge whose every reading is lost (NaN) leaves nothing to fit: the datum and the
        // constituents come back unknown rather than as a 0 m datum with zero amplitudes.
        [Test]
        public void ASeriesWithEveryReadingLostGivesNoHarmonics()
        {
            var tides = new List<Constituent>();
            foreach (var name in Names) tides.Add(new Constituent(Id(name)));
            var series = new ChartSeries();
            var t0 = new DateTime(2021, 3, 1);
            for (int j = 0; j < 48; j++)
                series.Add(t0.AddHours(j).ToOADate(), double.NaN);

            TidalAnalysis.ComputeHarmonics(tides, series, out double z0);

            Assert.That(z0, Is.NaN);
            foreach (var tide in tides)
            {
                Assert.That(tide.Amplitude, Is.NaN, tide.Name);
                Assert.That(tide.Phase, Is.NaN, tide.Name);
            }
        }

        // The wizard opens on its first page with the Next and Cancel buttons inside the window.
        [Test]
        public void TheWizardsFirstPageShowsItsButtons()
        {
            using (var frm = new frmTidalAnalysis(new List<EVRALIX.EE.EFDCSeries>()))
            {
                foreach (var name in new[] { "btnNext1", "btnCancel1" })
                {
                    var button = frm.Controls.Find(name, true)[0];
                    var bounds = frm.RectangleToClient(button.RectangleToScreen(button.ClientRectangle));
                    Assert.That(frm.ClientRectangle.Contains(bounds), Is.True, name);
                }
            }
        }

        // M2 and S2 are 1.016 °/hr apart, so a record must last 180 / (24 * 1.016) = 7.38 days to
        // tell them apart.
        [Test]
        public void ARecordTooShortToSeparateTwoConstituentsIsReported()
        {
            var tides = new List<Constituent> { new Constituent(Id("M2")), new Constituent(Id("S2")) };
            var series = new ChartSeries();
            series.Add(new DateTime(2021, 3, 1).ToOADate(), 0);
            series.Add(new DateTime(2021, 3, 6).ToOADate(), 0);

            var problems = TidalAnalysis.CheckHarmonics(tides, series);

            Assert.That(problems, Has.Count.EqualTo(1));
            Assert.That(problems[0][0], Is.EqualTo(0));
            Assert.That(problems[0][1], Is.EqualTo(1));
            Assert.That(problems[0][2], Is.EqualTo(7.38).Within(0.01));
        }

        // Nodal factors swing over the 18.6-year cycle of the Moon's node (Schureman's f formulas):
        // at their extremes in mid-2006 (node at the vernal equinox) and late 2015 (node opposite).
        [Test]
        public void NodalFactorsFollowTheMoonsNode()
        {
            string[] names = { "M2", "K1", "O1" };
            double[] in2006 = { 0.963, 1.113, 1.183 }, in2015 = { 1.038, 0.882, 0.806 };
            var p2006 = TideHarmonics.Coefficients(new DateTime(2006, 7, 1));
            var p2015 = TideHarmonics.Coefficients(new DateTime(2015, 10, 1));
            for (int i = 0; i < names.Length; i++)
            {
                var tide = new Constituent(Id(names[i]));
                tide.UpdateArgs(p2006);
                Assert.That(tide.Factor, Is.EqualTo(in2006[i]).Within(0.002), names[i] + " 2006");
                tide.UpdateArgs(p2015);
                Assert.That(tide.Factor, Is.EqualTo(in2015[i]).Within(0.002), names[i] + " 2015");
            }
        }

        // At J2000 (2000-01-01 12:00 UT) the Sun's mean longitude h is 280.466° and the Moon's s and
        // perigee p are 218.316° and 83.353° (Meeus, Astronomical Algorithms): SA's argument is h and
        // MM's is s - p.
        [Test]
        public void EquilibriumArgumentsFollowTheMeanLongitudes()
        {
            var p = TideHarmonics.Coefficients(new DateTime(2000, 1, 1, 12, 0, 0));
            var sa = new Constituent(Id("SA"));
            var mm = new Constituent(Id("MM"));
            sa.UpdateArgs(p);
            mm.UpdateArgs(p);
            Assert.That(sa.V0u, Is.EqualTo(280.466).Within(0.03));
            Assert.That(mm.V0u, Is.EqualTo(218.316 - 83.353).Within(0.03));
        }

        [Test]
        public void SavedHarmonicsAreReadBack()
        {
            var tides = new List<Constituent>();
            for (int i = 0; i < Names.Length; i++)
                tides.Add(new Constituent(Id(Names[i])) { Amplitude = Amplitudes[i], Phase = Phases[i] });
            string file = Path.Combine(Path.GetTempPath(), "tides-" + Guid.NewGuid() + ".txt");
            try
            {
                TidalAnalysis.ExportToFile("test", tides, file, "Station A", 0.5);
                var stations = TidalAnalysis.ImportFromFile(file);

                Assert.That(stations, Has.Count.EqualTo(1));
                Assert.That(stations[0].Name, Is.EqualTo("Station A"));
                Assert.That(stations[0].Datum, Is.EqualTo(0.5));
                Assert.That(stations[0].Tides.ConvertAll(t => t.Name), Is.EqualTo(Names));
                Assert.That(stations[0].Tides[0].Amplitude, Is.EqualTo(1.2).Within(1e-4));
                Assert.That(stations[0].Tides[3].Phase, Is.EqualTo(330).Within(0.01));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
