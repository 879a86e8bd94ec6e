using System.Linq;
using System.Reflection;
using EVRALIX.Common.Geometry;
using GridPlus;
using NUnit.Framework;

namespace EVRALIX.Tests.GridPlus
{
    [TestFixture]
    public class CrossSectionPlotTests
    {
        // A section drawn in longitude/latitude is plotted against its running distance in the
        // metres of the UTM zone of the clicked point (zone 48 here, whose central meridian is
        // 105°E, where UTM lengths are 0.9996 of the true ones).
        [Test]
        public void ProfileStationsAreRunningUtmDistancesAndElevationsAreTheSectionZ()
        {
            var section = new Polyline3D { Name = "Section A" };
            section.Add(105.00, 0.00, -2.0);
            section.Add(105.01, 0.00, -5.0);
            section.Add(105.01, 0.01, -3.5);

            using (var frm = new frmXSecPlot(null, new[] { section }, new Point3D(105.0, 0.5)))
            {
                var chart = (EVRALIXChart)typeof(frmXSecPlot)
                    .GetField("evralixChart1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);

                Assert.That(chart.ChartSeries.Count, Is.EqualTo(1));
                var points = chart.ChartSeries[0].Points;
                Assert.That(points.Select(p => p.X).ToArray(),
                    Is.EqualTo(new[] { 0.0, 1112.75, 1112.75 + 1105.30 }).Within(2.0));
                Assert.That(points.Select(p => (double)p.Values[0]).ToArray(), Is.EqualTo(new[] { -2.0, -5.0, -3.5 }).Within(1e-6));
                Assert.That(chart.MainTitle.Text, Is.EqualTo("Section A"));
            }
        }

        // Two sections, one from -2 to -5 m and one from -20 to -30 m: the elevation axis spans both.
        [Test]
        public void ElevationAxisSpansEverySection()
        {
            var a = new Polyline3D { Name = "A" };
            a.Add(105.00, 0.00, -2.0);
            a.Add(105.01, 0.00, -5.0);
            var b = new Polyline3D { Name = "B" };
            b.Add(105.00, 0.01, -20.0);
            b.Add(105.01, 0.01, -30.0);

            using (var frm = new frmXSecPlot(null, new[] { a, b }, new Point3D(105.0, 0.5)))
            {
                var chart = (EVRALIXChart)typeof(frmXSecPlot)
                    .GetField("evralixChart1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
                Assert.That((chart.LeftAxis.MinVal <= -30.0, chart.LeftAxis.MaxVal >= -2.0), Is.EqualTo((true, true)));
            }
        }
    }
}
