/*
 * Checks that a chart scales its axes from the series added to it and that drawing puts each
 * series' line where its data fall. The first test builds a rising series and a two-point falling
 * series and checks the view ranges. It then renders the chart into a 600 by 400 bitmap and probes
 * pixels through Near, which maps a data point with the chart's own ScreenCoords. The second test
 * feeds values near 1e-10 and requires every left-axis tick label to parse back to its tick value.
 */
using System;
using System.Drawing;
using EVRALIX.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Chart
{
    [TestFixture]
    public class ChartDrawTests
    {
        [Test]
        public void TwoSeriesSetTheAxisRangesAndAreDrawnWhereTheirDataFall()
        {
            using (var chart = new EVRALIXChart())
            {
                var rising = new ChartSeries(chart);
                // Eleven points from (0, 0) to (10, 100); with falling's x range of 5 to 15, the
                // bottom axis must span 0 to 15.
                for (int i = 0; i <= 10; i++)
                    rising.Add(i, 10 * i);
                var falling = new ChartSeries(chart);
                // Falling rises 6 per x unit, so at x = 10 it is at -20 + 30 = 10, which is the
                // point the second pixel probe checks.
                falling.Add(5, -20);
                falling.Add(15, 40);
                chart.Add(rising);
                chart.Add(falling);

                Assert.That(chart.BottomAxis.MinView, Is.EqualTo(0));
                Assert.That(chart.BottomAxis.MaxView, Is.EqualTo(15));
                // The value axis may be widened below -20 and above 100, but by less than 20 on
                // either side.
                Assert.That(chart.LeftAxis.MinView, Is.LessThanOrEqualTo(-20).And.GreaterThan(-40));
                Assert.That(chart.LeftAxis.MaxView, Is.GreaterThanOrEqualTo(100).And.LessThan(120));
                // Distinct colours are what let Near tell the two lines apart in the bitmap.
                Assert.That(rising.LineStyle.Color.ToArgb(), Is.Not.EqualTo(falling.LineStyle.Color.ToArgb()));

                using (var bmp = new Bitmap(600, 400))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    // Drawing comes after both Adds, so ScreenCoords in Near maps with the same
                    // final axis ranges the lines were drawn with.
                    chart.Draw(g, new RectangleF(0, 0, 600, 400), true, true);

                    Assert.That(Near(bmp, chart, 5, 50, rising.LineStyle.Color), Is.True, "rising series at (5, 50)");
                    Assert.That(Near(bmp, chart, 10, 10, falling.LineStyle.Color), Is.True, "falling series at (10, 10)");
                    // Rising stops at x = 10, and falling is at -20 + 7 * 6 = 22 at x = 12, so
                    // nothing should be drawn near y = 80 there.
                    Assert.That(Near(bmp, chart, 12, 80, rising.LineStyle.Color) || Near(bmp, chart, 12, 80, falling.LineStyle.Color), Is.False, "no series at (12, 80)");
                }
            }
        }

        // 2e-10 to 7e-10: every label is in exponent form ending in E-010.
        [Test]
        public void TinyValuesAreLabelledAtTheirOwnSize()
        {
            using (var chart = new EVRALIXChart())
            {
                var s = new ChartSeries(chart);
                for (int i = 0; i <= 10; i++)
                    s.Add(i, 1e-10 * (2 + 0.5 * i));
                chart.Add(s);

                ChartAxis axis = chart.LeftAxis;
                Assert.That(axis.TickLabels.Length, Is.GreaterThan(1));
                // The tolerance of 1e-12 is a hundredth of the smallest value, so a label rounded
                // to a few fixed decimals such as 0.00 parses to 0 and fails.
                for (int i = 0; i < axis.TickLabels.Length; i++)
                    Assert.That(double.Parse(axis.TickLabels[i], System.Globalization.CultureInfo.InvariantCulture),
                        Is.EqualTo(axis.TickValues[i]).Within(1e-12), axis.TickLabels[i]);
            }
        }

        // True when a pixel within 2 px of the data point's screen position has the given colour.
        private static bool Near(Bitmap bmp, EVRALIXChart chart, double x, double y, Color color)
        {
            // The point is mapped through the chart's own axes, so the probe follows the plot area
            // wherever the chart places it.
            PointF p = chart.ScreenCoords(chart.BottomAxis, chart.LeftAxis, new DataPoint(x, y));
            for (int dx = -2; dx <= 2; dx++)
                for (int dy = -2; dy <= 2; dy++)
                {
                    // Scans a 5 by 5 window around the rounded point; GetPixel throws if the point
                    // lies within 2 px of the bitmap's edge.
                    Color c = bmp.GetPixel((int)Math.Round(p.X) + dx, (int)Math.Round(p.Y) + dy);
                    // A summed RGB difference below 60 lets antialiased edge pixels count as the
                    // line colour; alpha is not compared.
                    if (Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 60)
                        return true;
                }
            return false;
        }
    }
}
