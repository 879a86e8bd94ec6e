/*
 * Checks that a chart layout written with WriteIniFile under the "ChartLayout" section reads back
 * into a fresh chart through ReadIniFile. Save builds a chart through a callback, writes it as
 * UTF-16 to a uniquely named temporary file and returns the path. Each test then reads that file
 * through IniFile and deletes it in finally. Options supplies the load choices as a bool array
 * indexed by LoadLayoutOptions, with only Data and Titles set. The tests cover colours and titles,
 * the visibility of each series, and a comment of two lines.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Chart
{
    [TestFixture]
    public class ChartLayoutTests
    {
        [Test]
        public void SavedLayoutLoadsIntoAnotherChart()
        {
            // The Guid makes the file name unique, so separate runs and leftover files do not
            // collide.
            string path = Path.Combine(Path.GetTempPath(), "chart-layout-" + System.Guid.NewGuid().ToString("N") + ".tsl");
            try
            {
                using (var chart = new EVRALIXChart())
                {
                    chart.BackgroundColor = Color.FromArgb(255, 250, 240, 200);
                    chart.MainTitle.Text = "Salinity at Station 3";
                    chart.Legend.TextColor = Color.FromArgb(255, 0, 0, 128);
                    chart.LeftAxis.Title.Text = "psu";
                    // The writer's using closes and flushes the file before the second chart opens
                    // it.
                    using (var fo = new StreamWriter(path, false, Encoding.Unicode))
                        chart.WriteIniFile(fo, "ChartLayout");
                }
                using (var loaded = new EVRALIXChart())
                using (var fi = new IniFile(path))
                {
                    // The load-layout dialog's choices, by the positions the chart reads them at.
                    bool[] opts = new bool[System.Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                    opts[(int)LoadLayoutOptions.Data] = true;
                    opts[(int)LoadLayoutOptions.Titles] = true;
                    loaded.ReadIniFile(fi, "ChartLayout", opts);

                    // Colours are compared through ToArgb because Color equality also compares how
                    // a colour was created and named, not just its channels.
                    Assert.That(loaded.BackgroundColor.ToArgb(), Is.EqualTo(Color.FromArgb(255, 250, 240, 200).ToArgb()));
                    Assert.That(loaded.MainTitle.Text, Is.EqualTo("Salinity at Station 3"));
                    Assert.That(loaded.Legend.TextColor.ToArgb(), Is.EqualTo(Color.FromArgb(255, 0, 0, 128).ToArgb()));
                    Assert.That(loaded.LeftAxis.Title.Text, Is.EqualTo("psu"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Test]
        public void ALayoutSavedWithTheSecondSeriesHiddenKeepsTheThirdShown()
        {
            string path = Save(chart =>
            {
                for (int k = 0; k < 3; k++) chart.Add(Line(chart, k));
                // Hiding the middle series checks that the saved flags stay matched by position,
                // so the hidden entry does not shift the third one.
                chart.ChartSeries[1].Visible = false;
            });
            try
            {
                using (var loaded = new EVRALIXChart())
                using (var fi = new IniFile(path))
                {
                    // The reading chart gets the same three series first; the test requires the
                    // saved visibility flags to land on them in order.
                    for (int k = 0; k < 3; k++) loaded.Add(Line(loaded, k));
                    loaded.ReadIniFile(fi, "ChartLayout", Options());

                    Assert.That(loaded.ChartSeries.Select(s => s.Visible).ToArray(), Is.EqualTo(new[] { true, false, true }));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Test]
        public void ACommentOfTwoLinesComesBackWithBothLines()
        {
            // The text holds a line break, which has to survive a file that is written and read
            // line by line.
            string text = "Storm surge" + System.Environment.NewLine + "peak at noon";
            string path = Save(chart =>
            {
                chart.Comments[0].Visible = true;
                chart.Comments[0].Text = text;
            });
            try
            {
                using (var loaded = new EVRALIXChart())
                using (var fi = new IniFile(path))
                {
                    loaded.ReadIniFile(fi, "ChartLayout", Options());

                    // Both lines and the break between them must come back unchanged.
                    Assert.That(loaded.Comments[0].Text, Is.EqualTo(text));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        // A straight line from (0, 10k) to (10, 100 + 10k).
        private static ChartSeries Line(EVRALIXChart chart, int k)
        {
            var s = new ChartSeries(chart);
            for (int i = 0; i <= 10; i++) s.Add(i, 10 * i + 10 * k);
            return s;
        }

        /// <summary>
        /// The caller owns the returned file and must delete it.
        /// </summary>
        private static string Save(System.Action<EVRALIXChart> fill)
        {
            string path = Path.Combine(Path.GetTempPath(), "chart-layout-" + System.Guid.NewGuid().ToString("N") + ".tsl");
            using (var chart = new EVRALIXChart())
            {
                // The callback runs before writing, so everything it sets is in the file.
                fill(chart);
                using (var fo = new StreamWriter(path, false, Encoding.Unicode))
                    chart.WriteIniFile(fo, "ChartLayout");
            }
            return path;
        }

        private static bool[] Options()
        {
            // The array has one slot per enum value, so every option index is in range, and every
            // choice left unset is false.
            bool[] opts = new bool[System.Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            opts[(int)LoadLayoutOptions.Data] = true;
            opts[(int)LoadLayoutOptions.Titles] = true;
            return opts;
        }
    }
}
