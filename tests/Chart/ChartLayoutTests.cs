/*
 * Saves one chart's layout to a temporary file and loads it into a new chart, checking that
 * colours and titles come back. The writer is closed before IniFile opens the file, so everything
 * written is on disk. File.Delete in finally does not throw if the file was never made.
 */
using System.Drawing;
using System.IO;
using System.Text;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;

namespace EVRALIX.Tests.Chart
{
    [TestFixture]
    public class ChartLayoutTests
    {
        [Test]
        public void SavedLayoutLoadsIntoAnotherChart()
        {
            string path = Path.Combine(Path.GetTempPath(), "chart-layout-" + System.Guid.NewGuid().ToString("N") + ".tsl");
            try
            {
                using (var chart = new EVRALIXChart())
                {
                    chart.BackgroundColor = Color.FromArgb(255, 250, 240, 200);
                    chart.MainTitle.Text = "Salinity at Station 3";
                    chart.Legend.TextColor = Color.FromArgb(255, 0, 0, 128);
                    chart.LeftAxis.Title.Text = "psu";
                    using (var fo = new StreamWriter(path, false, Encoding.Unicode))
                        chart.WriteIniFile(fo, "ChartLayout");
                }
                using (var loaded = new EVRALIXChart())
                using (var fi = new IniFile(path))
                {
                    // The load-layout dialog's choices, by the positions the chart reads them at.
                    bool[] opts = new bool[System.Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                    // Only Data and Titles are turned on, and the test expects these two choices
                    // alone to bring back the background, the main title, the legend text colour
                    // and the axis title.
                    opts[(int)LoadLayoutOptions.Data] = true;
                    opts[(int)LoadLayoutOptions.Titles] = true;
                    loaded.ReadIniFile(fi, "ChartLayout", opts);

                    // ToArgb compares only the colour value, whereas Color equality also takes
                    // name and known-colour state into account.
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
    }
}
