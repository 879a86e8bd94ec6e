/*
 * Builds two water-level stations whose observed/model pairs are added and whose errors are
 * computed by hand. It passes them to frmReportsOpts, whose constructor writes an HTML report to
 * the given file. The test reads that file back and checks each station's row and the pooled
 * figures in the Overall Statistics section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The calibration statistics report (frmReportsOpts, as the calibration windows open it with
    // their stations) written for a small model: one row per station and, per parameter, the
    // overall statistics pooled over the stations' observed/model pairs.
    [TestFixture]
    public class CalibrationReportTests
    {
        /// <summary>
        /// Adds each observed/model pair with i for its three index arguments, then computes the
        /// errors over pairs 0 to obs.Length. The upstream gauge has three errors of 0.5 and the
        /// harbour gauge two of 0.
        /// </summary>
        private static Station WaterLevelStation(Model model, string name, double[] obs, double[] cmp)
        {
            var stn = new Station { Name = name, IsUsed = true, Type = ComparisonType.TS, Parameter = model.GetParameter(Parameters.WSEL) };
            for (int i = 0; i < obs.Length; i++)
                stn.Stats.Add(obs[i], cmp[i], i, i, i);
            stn.Stats.ComputeErrors(0, obs.Length);
            return stn;
        }

        [Test]
        public void TheReportPoolsTheStationsPairsIntoTheOverallStatistics()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-report-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var model = new Model(DateTime.Today) { WorkPath = folder };
                model.Parameters.AddParameters();
                var stations = new List<Station>
                {
                    WaterLevelStation(model, "Upstream gauge", new[] { 1.0, 2.0, 3.0 }, new[] { 1.5, 2.5, 3.5 }),
                    WaterLevelStation(model, "Harbour gauge", new[] { 2.0, 4.0 }, new[] { 2.0, 4.0 }),
                };
                string file = Path.Combine(folder, "calibTS_stats.htm");

                // The report file is read inside the using block, right after construction, so the
                // constructor is what writes it.
                using (new frmReportsOpts(model, stations, ComparisonType.TS, file))
                {
                    string html = File.ReadAllText(file);
                    Assert.That(html, Does.Contain("<td>Upstream gauge</td>"));
                    Assert.That(html, Does.Contain("<td>Harbour gauge</td>"));
                    // Only the text after the first "Overall Statistics" is searched, so the
                    // station rows above it cannot match.
                    string overall = html.Substring(html.IndexOf("Overall Statistics", StringComparison.Ordinal));
                    // 5 pairs; observed mean 2.4, model mean 2.7; RMSE sqrt((3 x 0.25) / 5).
                    Assert.That(overall, Does.Contain("<td align=\"right\">5</td><td align=\"right\">2.400</td><td align=\"right\">2.700</td>"));
                    // F3 gives the report's three decimals: sqrt(0.15) prints as 0.387.
                    Assert.That(overall, Does.Contain("<td align=\"right\">" + Math.Sqrt(0.75 / 5).ToString("F3") + "</td>"));
                }
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
