/*
 * Runs a plot form's analysis operations on series added straight to its EFDC_Chart, where
 * AddSeries puts the values at x = 0, 1, 2, and so on. Two tests put one series wholly before a
 * fixed 10 to 20 bottom axis and another inside it, then require box-whisker blocks and the block
 * statistics report to come out for the series inside. The private fields and GetBoxWhisker are
 * reached through reflection. The statistics test answers the period prompt and captures the
 * report's HTML with a timer that works inside the modal loops. The last test checks that
 * UpdateAxis with its second argument false leaves a manual left-axis range in place.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.Chart
{
    /// <summary>
    /// A time-series plot's own analysis views and axis update (frmPlotEEChart): the CDF view, the
    /// box-whisker blocks, the block statistics report and UpdateAxis keeping the Y axes when told to.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlotChartAnalysisTests
    {
        /// <summary>
        /// Answers every message box with Ok where a test could raise one.
        /// </summary>
        class Quiet : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        /// <summary>
        /// With no values it returns an empty series for the caller to fill.
        /// </summary>
        static EFDCSeries AddSeries(frmPlotTS plot, params double[] ys)
        {
            var s = new EFDCSeries(plot.EFDC_Chart);
            for (int i = 0; i < ys.Length; i++)
                s.Add(i, ys[i]);
            // The series is added after its points, so the chart scales to them.
            plot.EFDC_Chart.Add(s);
            return s;
        }

        [Test]
        public void TheCdfLeavesOutPointsAtTheInvalidFlag()
        {
            var saved = DialogService.Impl;
            DialogService.Impl = new Quiet();
            try
            {
                using (var plot = new frmPlotTS(null, new Model(DateTime.Today)))
                {
                    // The two -999 entries are the values the test expects the CDF to leave out.
                    var s = AddSeries(plot, 5, -999, 6, 7, -999, 8);
                    // The same series object is read afterwards, with its X values now standing
                    // for the data values.
                    plot.Show_CDFs();

                    // The lowest percentile lies at the smallest valid value, not at the flag.
                    Assert.That(s.Points.Min(p => p.X), Is.GreaterThanOrEqualTo(5).And.LessThan(5.1));
                }
            }
            finally
            {
                DialogService.Impl = saved;
            }
        }

        [Test]
        public void ASeriesWhollyBeforeTheAxisStillLetsLaterSeriesGetBoxes()
        {
            using (var plot = new frmPlotTS(null, new Model(DateTime.Today)))
            {
                AddSeries(plot, 1, 2, 3);
                var inRange = AddSeries(plot);
                for (int i = 10; i <= 20; i++)
                    inRange.Add(i, i);
                var x = plot.EFDC_Chart.BottomAxis;
                x.AutoScale = false;
                x.MinVal = 10;
                x.MaxVal = 20;
                // An XStep of 5 over the 10 to 20 axis gives the two blocks that BoxPos is checked
                // for.
                typeof(frmPlotEEChart).GetField("XStep", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(plot, 5.0);
                // GetBoxWhisker reads its series from m_series, so the field is pointed at the
                // chart's list.
                typeof(frmPlotEEChart).GetField("m_series", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(plot, plot.EFDC_Chart.Series);
                // One flag for each of the two series, followed by false.
                typeof(frmPlotEEChart).GetMethod("GetBoxWhisker", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(plot, new object[] { new[] { true, true }, false });

                // The first series has no points on the axis; the second must still get its boxes.
                Assert.That(inRange.isBoxW, Is.True);
                Assert.That(inRange.BoxPos?.Length, Is.EqualTo(2));
            }
        }

        [Test]
        public void ASeriesWhollyBeforeTheAxisStillLetsTheStatisticsReportShow()
        {
            using (var plot = new frmPlotTS(null, new Model(DateTime.Today)))
            {
                AddSeries(plot, 1, 2, 3);
                var inRange = AddSeries(plot);
                inRange.Title = "In range";
                for (int i = 10; i <= 20; i++)
                    inRange.Add(i, i);
                var x = plot.EFDC_Chart.BottomAxis;
                x.AutoScale = false;
                x.MinVal = 10;
                x.MaxVal = 20;
                // Answers the period prompt with '5' (days), then reads and closes the report.
                string report = null;
                // One timer handles both modal forms in turn: first the prompt, then the report.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (o, e) =>
                {
                    // Takes the first visible modal form; on ticks when none is up, nothing
                    // happens.
                    var f = Application.OpenForms.Cast<Form>().FirstOrDefault(w => w.Visible && w.Modal);
                    if (f is EVRALIX.Controls.frmReport)
                    {
                        // The report's HTML is read before the form is closed.
                        report = (string)f.GetType().GetField("htmlString", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                        f.Close();
                    }
                    else if (f != null && f.Controls.OfType<TextBox>().Any())
                    {
                        f.Controls.OfType<TextBox>().First().Text = "5";
                        f.AcceptButton.PerformClick();
                    }
                };
                timer.Start();
                // Blocks until the report form is closed.
                plot.StatisticsLines();
                timer.Dispose();

                // The null fallback turns a report that never appeared into a plain Contains
                // failure.
                Assert.That(report ?? "", Does.Contain("Block Statistics for: In range"));
            }
        }

        [Test]
        public void UpdateAxisIgnoringTheYAxesLeavesThemShownWithTheirRange()
        {
            using (var plot = new frmPlotTS(null, new Model(DateTime.Today)))
            {
                AddSeries(plot, 1, 2, 3);
                // A first UpdateAxis lays out the axes before the range is fixed by hand.
                plot.UpdateAxis(false);
                var left = plot.EFDC_Chart.LeftAxis;
                left.AutoScale = false;
                left.MinVal = -6;
                left.MaxVal = 3;

                // With its second argument false, this call must leave the left axis shown with
                // its -6 to 3 range.
                plot.UpdateAxis(true, false, true);

                Assert.That(left.Visible, Is.True);
                Assert.That(new[] { left.MinVal, left.MaxVal }, Is.EqualTo(new[] { -6.0, 3.0 }));
            }
        }
    }
}
