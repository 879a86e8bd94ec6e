/*
 * Draws a cruise-profile chart from hand-built transect cells, with no series. It checks that the
 * contour levels span the cells' node values and that pixels at the two ends are filled with
 * different colours. The axes are fixed to the transect's extent before drawing, so the bitmap
 * positions sampled through ScreenCoords fall inside the cells.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.Chart
{
    /// <summary>
    /// The calibration cruise profile (EFDCChart with ChartType CruiseProfile): the transect's
    /// cells are contoured by 007's EE_Contour and filled through ContourGdiPainter with the
    /// colour ramp the chart holds.
    /// </summary>
    [TestFixture]
    public class EFDCChartCruiseTests
    {
        [Test]
        public void CruiseCellsAreFilledByTheirValues()
        {
            using (var chart = new EFDCChart(600, 400))
            {
                chart.ChartType = (int)ChartType.CruiseProfile;
                // A transect of 4 x 2 cells, distance 0..400 against elevation -20..0; the value
                // rises with distance, from 0 at the left edge to 40 at the right.
                var cells = new List<Cell>();
                for (int i = 0; i < 4; i++)
                    for (int k = 0; k < 2; k++)
                    {
                        // The second argument is cells.Count, which at (i, k) is 2i + k.
                        var c = new Cell(null, cells.Count, i, k, 0);
                        double x0 = i * 100, x1 = x0 + 100, y0 = -20 + k * 10, y1 = y0 + 10;
                        // Corners run counter-clockwise from the lower left, so for i = 3, k = 0
                        // the cell spans (300, -20) to (400, -10).
                        c.Nodes = new[] { (x0, y0), (x1, y0), (x1, y1), (x0, y1) };
                        // Each corner's value is its distance divided by 10, so the cell at i = 3
                        // holds 30, 40, 40, 30 and the whole transect spans 0 to 40.
                        c.Zn = new[] { (float)(x0 / 10), (float)(x1 / 10), (float)(x1 / 10), (float)(x0 / 10) };
                        cells.Add(c);
                    }
                chart.cruiseCells = cells;
                chart.BottomAxis.MinVal = chart.BottomAxis.MinView = 0;
                chart.BottomAxis.MaxVal = chart.BottomAxis.MaxView = 400;
                chart.LeftAxis.MinVal = chart.LeftAxis.MinView = -20;
                chart.LeftAxis.MaxVal = chart.LeftAxis.MaxView = 0;
                // The ticks are rebuilt after the limits change so that they match the fixed view.
                chart.BottomAxis.UpdateTicks();
                chart.LeftAxis.UpdateTicks();

                using (var bmp = new Bitmap(600, 400))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    chart.Draw(g, new RectangleF(0, 0, 600, 400), true, true);

                    // The samples sit 20 in from either end at mid-depth, where the values are
                    // about 2 and 38.
                    Color low = At(bmp, chart, 20, -10), high = At(bmp, chart, 380, -10);
                    Assert.That(chart.Cruise, Is.Not.Null);
                    Assert.That(chart.Cruise.Levels[0], Is.EqualTo(0).Within(1e-3));
                    Assert.That(chart.Cruise.Levels[chart.Cruise.Levels.Length - 1], Is.EqualTo(40).Within(1e-3));
                    Assert.That(low.ToArgb(), Is.Not.EqualTo(Color.White.ToArgb()), "the low end is filled");
                    Assert.That(high.ToArgb(), Is.Not.EqualTo(Color.White.ToArgb()), "the high end is filled");
                    Assert.That(low.ToArgb(), Is.Not.EqualTo(high.ToArgb()), "the two ends take different colours of the ramp");
                }
            }
        }

        private static Color At(Bitmap bmp, EFDCChart chart, double x, double y)
        {
            PointF p = chart.ScreenCoords(chart.BottomAxis, chart.LeftAxis, new DataPoint(x, y));
            return bmp.GetPixel((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }
    }
}
