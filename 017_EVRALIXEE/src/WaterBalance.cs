using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Newtonsoft.Json;

namespace EVRALIX.EE
{
    /// <summary>
    /// Overall water balance between 2 location and time
    /// Positive flow direction is IN
    /// </summary>
    public class WaterBalance
    {
        /// <summary>
        /// model object
        /// </summary>
        protected Model m_model;

        /// <summary>
        /// Water balance time begin
        /// </summary>
        public double TimeBegin;

        /// <summary>
        /// Water balance time end
        /// </summary>
        public double TimeEnd;

        /// <summary>
        /// Probing interval in minutes
        /// </summary>
        public double Interval = 60; // 60 minutes

        /// <summary>
        /// Search tolerance in minutes
        /// </summary>
        public double Tolerance = 1;

        /// <summary>
        /// Balance regions. The first region is the whole model domain
        /// </summary>
        public List<BalanceRegion> Regions;

        /// <summary>
        /// Regions with no control water level, skipped in the current computation
        /// </summary>
        [JsonIgnore]
        public List<BalanceRegion> SkippedRegions = new List<BalanceRegion>();

        /// <summary>
        /// Failed region due to the region is not found
        /// </summary>
        [JsonIgnore]
        public BalanceRegion FailedRegion;

        /// <summary>
        /// Conflict region
        /// </summary>
        [JsonIgnore]
        public BalanceRegion ConflictRegion;

        /// <summary>
        /// Regions must exist before AddModelRegion, which clears it. SetModel then replaces
        /// TimeBegin and TimeEnd with the run control times and sets each region's extent.
        /// </summary>
        public WaterBalance(Model model)
        {
            Regions = new List<BalanceRegion>();
            m_model = model;
            AddModelRegion();
            SetModel(model);
        }

        /// <summary>
        /// With no model the list stays empty; otherwise it holds only the whole-domain region, and
        /// any earlier regions are dropped.
        /// </summary>
        public void AddModelRegion()
        {
            Regions.Clear();
            if (m_model == null) return;
            Regions.Add(new BalanceRegion() { Name = "Whole Domain" });
        }

        public void SetModel(Model model)
        {
            m_model = model;

            if (m_model != null)
            {
                // Run control times are days from BaseDate and become the default balance window.
                EVRALIX.Data.InputDataModels.RunControl.Timing timing = m_model.JsonInputData.RunControl.Timing;
                TimeBegin = timing.StartTime;
                TimeEnd = timing.EndTime;

                foreach (BalanceRegion region in Regions)
                {
                    region.SetExtent(m_model); // region extent
                }
            }
        }

        public void UpdateRegions()
        {
            foreach (BalanceRegion region in Regions)
            {
                region.GetBoundaryIds(); // region boundary ids
            }
        }

        // JSON settings file

        /// <summary>
        /// Default settings file in the analysis folder
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string DefaultFile(Model model)
        {
            return Path.Combine(model.AnalysisPath, "water_balance.json");
        }

        /// <summary>
        /// Save to a JSON settings file, with overlay paths relative to the model work folder
        /// </summary>
        public void Save(string fileName)
        {
            // Boundary ids are refreshed first so the file holds the current ids.
            UpdateRegions();

            string folder = m_model.WorkPath;
            // These are the absolute paths, restored in finally even if the write throws. Index i
            // matches Regions because the list is not resized in between.
            List<(string, string)> absolutePaths = Regions
                .Select(r => (r.FilePolygon, r.FileLevel))
                .ToList();

            try
            {
                foreach (BalanceRegion region in Regions)
                {
                    region.FilePolygon = ToRelative(folder, region.FilePolygon);
                    region.FileLevel = ToRelative(folder, region.FileLevel);
                }

                string dir = Path.GetDirectoryName(fileName);
                // GetDirectoryName gives an empty string for a bare file name, and CreateDirectory
                // would throw on it.
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                // Members marked JsonIgnore are not written, and neither is the protected model
                // field.
                File.WriteAllText(fileName, JsonConvert.SerializeObject(this, Formatting.Indented));
            }
            finally
            {
                // Model objects must keep absolute paths
                for (int i = 0; i < Regions.Count; i++)
                {
                    Regions[i].FilePolygon = absolutePaths[i].Item1;
                    Regions[i].FileLevel = absolutePaths[i].Item2;
                }
            }
        }

        /// <summary>
        /// Load from a JSON settings file
        /// </summary>
        public static WaterBalance Load(Model model, string fileName)
        {
            // Deserialization goes through the constructor with a null model, so AddModelRegion
            // leaves Regions empty and only the regions from the file are present.
            WaterBalance wb = JsonConvert.DeserializeObject<WaterBalance>(File.ReadAllText(fileName));
            // A file containing only "null" gives no object.
            if (wb == null) return null;
            // Guards against "Regions": null in the file.
            wb.Regions ??= new List<BalanceRegion>();

            // Resolve overlay paths relative to the model work folder
            string folder = model.WorkPath;
            // Paths are made absolute before SetModel and the level-file reads below use them.
            foreach (BalanceRegion region in wb.Regions)
            {
                region.FilePolygon = ToAbsolute(folder, region.FilePolygon);
                region.FileLevel = ToAbsolute(folder, region.FileLevel);
            }

            // SetModel overwrites the times with the run control window. The saved window is kept
            // only if end is after begin. Saved 0 and 0 keep the model times.
            double time1 = wb.TimeBegin;
            double time2 = wb.TimeEnd;
            wb.SetModel(model); // region extent
            if (time2 > time1)
            {
                wb.TimeBegin = time1;
                wb.TimeEnd = time2;
            }

            foreach (BalanceRegion region in wb.Regions)
            {
                // An unreadable level file is logged, and the remaining regions still load.
                try
                {
                    region.LoadWaterLevelControlSeries(model, region.FileLevel);
                }
                catch (Exception ex)
                {
                    LimitedLogger.Log("Water balance: cannot read the level file {0}: {1}",
                        region.FileLevel, ex.Message);
                }
            }

            return wb;
        }

        private static string ToRelative(string folder, string path)
        {
            // Only rooted paths are made relative. Null, empty or already relative paths are
            // stored unchanged.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder) || !Path.IsPathRooted(path)) return path;
            string relative = Path.GetRelativePath(folder, path);
            if (Path.IsPathRooted(relative)) return path; // cannot relativize, e.g. another drive on Windows
            return relative;
        }

        private static string ToAbsolute(string folder, string path)
        {
            // Relative paths are joined to the work folder and normalized. "..\a.pol" with folder
            // C:\w\run gives C:\w\a.pol.
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder) || Path.IsPathRooted(path)) return path;
            return Path.GetFullPath(Path.Combine(folder, path));
        }

        // Regions

        /// <summary>
        /// Check for conflicts between regions. Conflict errors can only triggered by
        /// changing the regions in the water balance control dialog
        /// </summary>
        /// <param name="regions">the regions with water level control data</param>
        /// <returns></returns>
        private int CheckConflicts(List<BalanceRegion> regions)
        {
            // Each unordered pair is checked once, and the first conflict found stops the check.
            // Region order decides which pair is reported.
            for (int i = 0; i < regions.Count; i++)
            {
                for (int j = i + 1; j < regions.Count; j++)
                {
                    BalanceRegion region1 = regions[i];
                    BalanceRegion region2 = regions[j];

                    // -11 means the two regions overlap.
                    if (region1.Overlaps(region2))
                    {
                        FailedRegion = region1;
                        ConflictRegion = region2;
                        return -11;
                    }

                    // -12 means one region updates a series that the other region reads. && binds
                    // tighter than ||, so each side tests one direction.
                    if (region1.UpdateSeries != null && region2.DataSeries.Contains(region1.UpdateSeries) ||
                        region2.UpdateSeries != null && region1.DataSeries.Contains(region2.UpdateSeries))
                    {
                            FailedRegion = region1;
                            ConflictRegion = region2;
                            return -12;
                    }
                }
            }

            return 0;
        }

        // Dialog

        /// <summary>
        /// Check the timing parameters; returns an error message, or null when they are valid
        /// </summary>
        public string CheckTiming()
        {
            // The negated tests also reject NaN.
            if (!(TimeEnd > TimeBegin)) return "Time End must be later than Time Begin.";
            if (!(Interval > 0)) return "Interval must be greater than zero.";
            // Tolerance and Interval are both in minutes. An interval of 60 allows a tolerance
            // from 0 up to but not including 30.
            if (Tolerance < 0 || 2 * Tolerance >= Interval) return "Tolerance must be at least zero and less than half the interval.";
            return null;
        }

        // Computing

        /// <summary>
        /// Compute the balance flows of the regions with a control water level
        /// </summary>
        /// <returns>0 success</returns>
        public int Compute(double time1, double time2, string fileName,
            BackgroundWorker bw = null)
        {
            int status = 0;
            if (CheckTiming() != null) return -1;

            // Results of a previous call are cleared, so they describe only this call.
            FailedRegion = null;
            ConflictRegion = null;
            SkippedRegions.Clear();

            // Regions with a control water level drive the computation. Regions without are skipped.
            List<BalanceRegion> regions = new List<BalanceRegion>();
            foreach (BalanceRegion region in Regions)
            {
                // An extent error stops the whole computation with -10, even if a later region is
                // fine.
                if (region.ExtentError != null)
                {
                    FailedRegion = region;
                    return -10;
                }

                if (!region.HasLevel)
                {
                    SkippedRegions.Add(region);
                    continue;
                }

                regions.Add(region);
            }

            // -13 means no region has a control water level.
            if (regions.Count == 0) return -13; // no region with a control water level

            // Conflict between regions, e.g. overlapping to each other or
            // updating the same boundary data series
            int conflicts = CheckConflicts(regions);
            if (conflicts < 0) return conflicts;

            // Minutes are converted to days. 60 min / 1440 = 0.041667 day.
            double interval = Interval / 1440; // day
            double tolerance = Tolerance / 1440; // day

            // Rainfall and evaporation, once for all regions
            SurfaceFluxSeries[] rainfall = SurfaceFluxes.Rainfall(m_model, time1, time2, regions);
            SurfaceFluxSeries[] evaporation = SurfaceFluxes.Evaporation(m_model, time1, time2, regions, out int code);
            // Evaporation that cannot be obtained returns its own error code.
            if (evaporation == null) return code;

            // Reset the loading factors and inflows of the flow data series
            foreach (FlowDataSeries dataSeries in m_model.QSER)
            {
                // Every QSER series is reset, not only those of the regions, so untouched series
                // report a factor of 0.
                dataSeries.Factor = 0f;
                dataSeries.Inflow = 0;
                dataSeries.Volume = 0;
            }

            // The first failing region ends the call. Nothing has been applied to the series yet,
            // because that happens only after the loop.
            for (int i = 0; i < regions.Count; i++)
            {
                status = regions[i].Compute(m_model, time1, time2, interval, tolerance,
                    rainfall[i], evaporation[i], bw, i, regions.Count);
                if (status < 0)
                {
                    FailedRegion = regions[i];
                    return status;
                }
            }

            // All regions finished, apply the results to their series
            foreach (BalanceRegion region in regions)
            {
                // This runs only after every region succeeded.
                region.ApplyToSeries();
            }

            // Write the report, showing which boundary conditions or series are active
            if (!string.IsNullOrEmpty(fileName)) File.WriteAllText(fileName, BuildReport(time1, time2, regions));

            // The value returned is the non-negative status of the last region computed.
            return status;
        }

        /// <summary>
        /// HTML report of the computation: regions, boundary conditions and series, and the
        /// loading factors applied to them
        /// </summary>
        private string BuildReport(double time1, double time2, List<BalanceRegion> regions)
        {
            // Multiplies by 1e-6 to give millions. 2,500,000 m³ is shown as 2.500000.
            const double cms2cmd = 0.000001; // scale to millions

            StringWriter report = new StringWriter();
            Report.WriteReportHeader(report, "Water Balance Summary Report", true);

            // time1 and time2 are days from BaseDate. A time1 of 1.5 gives BaseDate plus 36 h.
            DateTime baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            report.WriteLine("<h2>Time from {0:yyyy-MM-dd HH:mm:ss} to {1:yyyy-MM-dd HH:mm:ss}</h2>",
                baseDate.AddDays(time1), baseDate.AddDays(time2));
            report.WriteLine("<hr>");

            report.WriteLine("<h2>Control Regions</h2>");
            report.WriteLine("<table>\r\n<tr><th>Region</th><th>Extent</th><th>Cells</th><th>Area (m²)</th><th>Wet Area Min (m²)</th><th>Wet Area Max (m²)</th><th>Updated Series</th></tr>");
            foreach (BalanceRegion region in regions)
            {
                report.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3:F0}</td><td>{4:F0}</td><td>{5:F0}</td><td>{6}</td></tr>",
                    region.Name, region.ExtentText, region.CellIndices.Length, region.Area,
                    region.MinWetArea, region.MaxWetArea, region.UpdateSeries?.Name);
            }
            report.WriteLine("<p>Storage change and ASER rainfall/evaporation use the wet area under a flat water surface at the control level.</p>");
            report.WriteLine("</table>");

            if (SkippedRegions.Count > 0)
            {
                report.WriteLine("<p>Skipped (no control water level): {0}</p>",
                    string.Join(", ", SkippedRegions.Select(r => r.Name)));
            }

            foreach (BalanceRegion region in regions.Where(r => r.Warnings.Count > 0))
            {
                report.WriteLine("<p><b>{0}</b> warnings:</p>\r\n<ul>", region.Name);
                foreach (string warning in region.Warnings) report.WriteLine("<li>{0}</li>", warning);
                report.WriteLine("</ul>");
            }

            // Flow boundary condition data series
            report.WriteLine("<hr>");
            report.WriteLine("<h2>Flow Boundary Data Series</h2>");
            // Rows are numbered from 1 in QSER order.
            int index = 0;
            report.WriteLine("<table>\r\n<tr><th>#</th><th>Data Series</th><th>Loading Factor</th><th>Loading Input</th></tr>");
            foreach (FlowDataSeries dataSeries in m_model.QSER)
            {
                report.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2:F3}</td><td>{3:F6}</td></tr>",
                    ++index, dataSeries.Name, dataSeries.Factor, cms2cmd * dataSeries.Inflow);
            }
            report.WriteLine("</table>");

            // Rainfall and evaporation
            report.WriteLine("<hr>");
            report.WriteLine("<h2>Rainfall and Evaporation</h2>");
            report.WriteLine("<p>Evaporation source: {0}</p>", SurfaceFluxes.EvaporationSource(m_model));
            if (SurfaceFluxes.EvaporationFromOutput(m_model))
            {
                report.WriteLine("<p>Evaporation comes from the previous model run. Rerun the model with the updated balance flow and compute again if the water level changed noticeably.</p>");
            }
            report.WriteLine("<table>\r\n<tr><th>Region</th><th>Area (m²)</th><th>Rainfall (M m³)</th><th>Evaporation (M m³)</th></tr>");
            foreach (BalanceRegion region in regions)
            {
                report.WriteLine("<tr><td>{0}</td><td>{1:F0}</td><td>{2:F6}</td><td>{3:F6}</td></tr>",
                    region.Name, region.Area, cms2cmd * region.RainVolume, cms2cmd * region.EvapVolume);
            }
            report.WriteLine("</table>");

            Report.WriteReportFooter(report);
            return report.ToString();
        }
    }
}
