using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Numerical;
using EVRALIX.Controls;
using EVRALIX.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    [TestFixture]
    public class TaylorStatsTests
    {
        // The Taylor diagram's statistics dialog compares each series with the chosen base: a
        // series that is 2 x base + 1 correlates perfectly, has twice the base's spread, and its
        // centred RMS difference from the base is the base's own spread.
        [Test]
        public void CalculateGivesMeanSpreadCorrelationAndCentredRmsOfEachSeriesAgainstTheBase()
        {
            var observed = new ChartSeries { Title = "Observed" };
            var model = new ChartSeries { Title = "Model" };
            double[] values = { 1.0, 3.0, 2.0, 5.0, 4.0, 6.0 };
            for (int i = 0; i < values.Length; i++)
            {
                observed.Add(i, values[i]);
                model.Add(i, 2 * values[i] + 1);
            }
            var stats = new TaylorStats();

            using (var frm = new frmTaylorStats(stats, new List<ChartSeries> { observed, model }, 0))
            {
                typeof(frmTaylorStats).GetMethod("btnCalc_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { frm, EventArgs.Empty });
            }

            Assert.That(stats.Name, Is.EqualTo(new[] { "Observed", "Model" }));
            Assert.That(stats.Mean[0], Is.EqualTo(3.5).Within(1e-9));
            Assert.That(stats.Mean[1], Is.EqualTo(8.0).Within(1e-9));
            Assert.That(stats.Stdev[1], Is.EqualTo(2 * stats.Stdev[0]).Within(1e-9));
            Assert.That(stats.Correl, Is.EqualTo(new[] { 1.0, 1.0 }).Within(1e-9));
            Assert.That(stats.CRMSD[0], Is.EqualTo(0.0));
            Assert.That(stats.CRMSD[1], Is.EqualTo(stats.Stdev[0]).Within(1e-9));
            Assert.That(model.Correl, Is.EqualTo(1.0).Within(1e-9));
        }

        // The same two series, OK pressed without Calculate: the statistics are computed all the
        // same, so the diagram opened from the menu has its points.
        [Test]
        public void OkWithoutCalculateStillGivesTheStatistics()
        {
            var observed = new ChartSeries { Title = "Observed" };
            var model = new ChartSeries { Title = "Model" };
            double[] values = { 1.0, 3.0, 2.0, 5.0, 4.0, 6.0 };
            for (int i = 0; i < values.Length; i++)
            {
                observed.Add(i, values[i]);
                model.Add(i, 2 * values[i] + 1);
            }
            var stats = new TaylorStats();

            using (var frm = new frmTaylorStats(stats, new List<ChartSeries> { observed, model }, 0))
            {
                typeof(frmTaylorStats).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { frm, EventArgs.Empty });
            }

            Assert.That(stats.Name, Is.EqualTo(new[] { "Observed", "Model" }));
            Assert.That(stats.Correl, Is.EqualTo(new[] { 1.0, 1.0 }).Within(1e-9));
        }

        // A .taylor file written by the diagram's Export Data holds no point symbols; after Import
        // Data the diagram still paints each point and the legend (semicircle layout, legend on).
        [Test]
        public void ImportDataOfAnExportedFilePaintsItsPointsAndLegend()
        {
            var stats = new TaylorStats(3);
            stats.Name = new[] { "Obs", "Model A", "Model B" };
            stats.Stdev = new[] { 20.0, 15.0, 30.0 };
            stats.Correl = new[] { 1.0, -0.3, 0.8 };
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".taylor");
            try
            {
                using (var writer = new frmTaylorDiagram(stats, null))
                    writer.SaveData(file);

                using (var frm = new frmTaylorDiagram())
                using (var bmp = new Bitmap(800, 600))
                using (var g = Graphics.FromImage(bmp))
                {
                    frm.LoadData(file, true);
                    var paint = typeof(frmTaylorDiagram).GetMethod("panel1_Paint", BindingFlags.Instance | BindingFlags.NonPublic);
                    Assert.DoesNotThrow(() => paint.Invoke(frm, new object[] { frm, new PaintEventArgs(g, new Rectangle(0, 0, 800, 600)) }));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
