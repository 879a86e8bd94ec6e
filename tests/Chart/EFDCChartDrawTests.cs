using System;
using System.Drawing;
using EVRALIX.Controls;
using EVRALIX.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.Chart
{
    /// <summary>
    /// The program's own time-series chart (016's EFDCChart, which frmPlotTS shows): series added
    /// through EFDCChart.Add scale the axes themselves and are drawn by EFDCSeries.Draw.
    /// </summary>
    [TestFixture]
    public class EFDCChartDrawTests
    {
        [Test]
        public void TwoSeriesSetTheAxisRangesAndAreDrawnWhereTheirDataFall()
        {
            using (var chart = new EFDCChart(600, 400))
            {
                var rising = new EFDCSeries(chart);
                for (int i = 0; i <= 10; i++)
                    rising.Add(i, 10 * i);
                var falling = new EFDCSeries(chart);
                falling.Add(5, 80);
                falling.Add(15, -20);
                chart.Add(rising);
                chart.Add(falling);

                Assert.That(chart.BottomAxis.MinView, Is.EqualTo(0));
                Assert.That(chart.BottomAxis.MaxView, Is.EqualTo(15));
                // The value axis is widened to whole ticks around the data, not past the next one.
                Assert.That(chart.LeftAxis.MinView, Is.LessThanOrEqualTo(-20).And.GreaterThan(-45));
                Assert.That(chart.LeftAxis.MaxView, Is.GreaterThanOrEqualTo(100).And.LessThan(125));
                Assert.That(rising.LineStyle.Color.ToArgb(), Is.Not.EqualTo(falling.LineStyle.Color.ToArgb()));

                using (var bmp = new Bitmap(600, 400))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    chart.Draw(g, new RectangleF(0, 0, 600, 400), true, true);

                    Assert.That(Near(bmp, chart, 5, 50, rising.LineStyle.Color), Is.True, "rising series at (5, 50)");
                    Assert.That(Near(bmp, chart, 10, 30, falling.LineStyle.Color), Is.True, "falling series at (10, 30)");
                    Assert.That(Near(bmp, chart, 12, 80, rising.LineStyle.Color) || Near(bmp, chart, 12, 80, falling.LineStyle.Color), Is.False, "no series at (12, 80)");
                }
            }
        }

        // True when a pixel within 2 px of the data point's screen position has the given colour.
        private static bool Near(Bitmap bmp, EVRALIXChart chart, double x, double y, Color color)
        {
            PointF p = chart.ScreenCoords(chart.BottomAxis, chart.LeftAxis, new DataPoint(x, y));
            for (int dx = -2; dx <= 2; dx++)
                for (int dy = -2; dy <= 2; dy++)
                {
                    Color c = bmp.GetPixel((int)Math.Round(p.X) + dx, (int)Math.Round(p.Y) + dy);
                    if (Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 60)
                        return true;
                }
            return false;
        }
    }
}
