/*
 * Batch-generates calibration plots and optional error statistics for the cruise-profile (CR) and
 * vertical-profile (VP) comparisons. Each generator selects the used stations, builds the plot
 * form and its charts, and applies a layout file. It then loads model results for those stations
 * and plots, lays out and exports them one by one, stopping early if the user presses escape.
 * Boolean slots in isGen switch outputs on: 0 images, 1 data, 2 reuse of existing model
 * extraction, 3 statistics, 5 per-station data files. FilePaths 0, 1 and 2 are the image, data and
 * statistics folders. Both generators store the model in the shared static m_model and set the
 * shared Calitype, GroupsIdx and ChartVP.
 */
using EVRALIX.EFDC;
using EVRALIX.Common;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;


namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        #region AutoGenerating plots
        /// <summary>
        /// Static, so it is shared by every generator call and holds whichever model was passed
        /// most recently.
        /// </summary>
        private static EVRALIX.EFDC.Model m_model = null;

        static readonly CalibrationSeriesRole[] FluxRoles = { CalibrationSeriesRole.Model, CalibrationSeriesRole.MassFlux, CalibrationSeriesRole.AverageConcentration };

        /// <summary>
        /// Produces CR plots for the used CalTrack stations; isReload forces model and data to be
        /// reloaded, and FileOpt 1 selects HTML statistics while any other value selects text.
        /// </summary>
        public static void GenAutoPlot_CRProfile(Form parent, EVRALIX.EFDC.Model model, bool[] isGen, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt, bool showType = false)
        {
            Calitype = ComparisonType.CR;
            m_model = model;
            var calTrack = model.CalTrack.Where(s => s.IsUsed).ToList();
            // Nothing is plotted or exported when no CalTrack station is marked as used.
            if (calTrack.Count < 1) return;

            Calibration calib = model.Calibration;
            // Grouping is computed from the used stations only; no groups means nothing to plot,
            // so the method ends before any form is created.
            var groups = Get_TSGroup(model, 0, calib, calTrack);
            if (groups == null || groups.Count == 0) return;
            GroupsIdx = groups;
            if (GroupsIdx.Count < 1) return;

            // setup chart
            frmPlotCalibVP view = new frmPlotCalibVP(parent, model);
            view.LayoutFile = "CalCRP_Layout.crp";
            view.Calitype = ComparisonType.CR;
            view.LayoutFilter = "CalCRP_Layout (*.crp)|*.crp";

            MultiChart MTChart = view.MTChart;
            MTChart.UpdateSize = false;

            // Each page shows two charts stacked vertically.
            MTChart.nRows = 2;
            MTChart.nCols = 1;
            IODiagnostic.Instance.SetText("Generating Cruise Profile Plots...", true);
            EVRALIX.Common.Graphics.ColorChart colorC = new EVRALIX.Common.Graphics.ColorChart(false);

            string filename = "";
            string name = "";
            calib.isShowtype = showType;
            // With isGen[2] set, the calibration reuses model values it has already extracted.
            calib.UseExistingModelExtraction = isGen[2];

            // The cruise is created only once and then kept on the calibration; its stations are
            // refreshed from the station file only when that file exists.
            if (calib.Cruise == null)
                calib.Cruise = new Cruise(model, 2);
            if (File.Exists(calib.CalTrackStationFile))
                calib.Cruise.GetStation(calib.CalTrackStationFile);

            ChartVP = new List<MultiChart>();
            int i;
            EVRALIX.EFDC.Station stn;
            // Builds one chart for every CalTrack station, used or not, before any layout is
            // applied.
            for (int stidx = 0; stidx < model.CalTrack.Count; stidx++)
            {
                var chart = new MultiChart()
                {
                    UpdateSize = false
                };
                // The watermark is drawn only when the plots are hosted by frmMain.
                if (parent is frmMain)
                    chart.PostPaint += DemoWatermark.DrawWaterMark;
                chart.ShowBox = false;
                chart.BottomAxis.Format = "F0";
                chart.BottomAxis.AutoPrecision = false;

                ChartVP.Add(chart);
            }
            // load layout
            string LayoutFilePath = Path.Combine(FilePaths[0], "CalCRP_Layout.crp");
            string crpLayoutFilePath = calib.LayoutFile[5];
            // A layout file stored on the calibration (slot 5) takes priority; otherwise the
            // default file in the image folder is used.
            LayoutFilePath = File.Exists(crpLayoutFilePath) ? crpLayoutFilePath : LayoutFilePath;
            UpdateLayoutVPfromfile(view, calib, GroupsIdx, ChartVP, LayoutFilePath);

            // reset load
            foreach (var stn1 in model.CalTrack)
            {
                // When isReload is true both flags become false, so the load call below fetches
                // everything again; otherwise the flags keep their current values.
                stn1.IsModelLoaded = !isReload && stn1.IsModelLoaded;
                stn1.IsDataLoaded = !isReload && stn1.IsDataLoaded;
            }
            List<EVRALIX.EFDC.Station> stnUsed = model.CalTrack.Where(s => s.IsUsed).ToList();
            // Model results for every used station are loaded once, over TBegin to TEnd, before
            // the plotting loop starts.
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, stnUsed, ComparisonType.CR, model.Calibration.TBegin, model.Calibration.TEnd, false);

            CheckFolderAutoGen(isGen, FilePaths);
            Utilities.isEscape = false;
            for (int stIdx = 0; stIdx < stnUsed.Count; stIdx++)
            {
                // Checked once per station, so an escape request stops the remaining stations but
                // leaves exported files in place.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    break;
                if (stnUsed[stIdx].IsUsed)
                {
                    i = stIdx;
                    stn = stnUsed[i];
                    if (stn == null) return;

                    // Plots the station and returns, through filename, the file name used for the
                    // image export.
                    PlottingStationCRP(model, stn, MTChart, view, calib.Cruise, stIdx, ref filename);

                    // The layout name uses the station's 1-based position among the used stations.
                    name = $"{"VProfile"}_{(i + 1)}";

                    LayoutFilePath = Path.Combine(FilePaths[0], "CalCRP_Layout.crp");
                    crpLayoutFilePath = calib.LayoutFile[5];
                    LayoutFilePath = File.Exists(crpLayoutFilePath) ? crpLayoutFilePath : LayoutFilePath;
                    UpdateLayout(calib, MTChart, ChartVP, LayoutFilePath, name, stIdx, view, parent);

                    // Images are exported only when isGen[0] is set.
                    if (isGen[0])
                    {
                        view.ExportImage(Path.Combine(FilePaths[0], filename), false);
                        IODiagnostic.Instance.SetText($"Exported Plot: {filename}", true);
                    }
                }
            }

            // Export Statistics
            if (isGen[3])
            {
                string pstr = FilePaths[2];
                
                string ext1 = FileOpt == 1 ? ".htm" : ".txt"; // 0:text 1: html
                filename = FileEE.AddPlotSuffix($"calibCRP_stats{ext1}");

                model.isCalViewMenu = false;
                // Statistics are computed over the used stations first; the report options form
                // then writes them to the statistics folder with the chosen error flags.
                calib.CalibrationCruiseStatistics(model, stnUsed, calib.Cruise, ComparisonType.CR, false, 0);
                new frmReportsOpts(model, stnUsed, ComparisonType.CR, Path.Combine(FilePaths[2], filename), Errors, (parent as frmAutoGenerate)?.StatFormats);

                IODiagnostic.Instance.SetText($"Exported Error Statistics: {filename}", true);
            }

            IODiagnostic.Instance.Done();
        }

        /// <summary>
        /// Produces VP plots for the used CalVP stations, splitting each station's charts into
        /// pages and optionally exporting images, data and statistics.
        /// </summary>
        public static void GenAutoPlot_VP(Form parent, EVRALIX.EFDC.Model model, bool[] isGen, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt, bool showType = false)
        {
            IODiagnostic.Instance.SetText("Generating Vertical Profile Plots...", true);

            Calitype = ComparisonType.VP;
            m_model = model;
            Calibration calib = model.Calibration;
            var calVProfile = model.CalVP.Where(s => s.IsUsed).ToList();
            var groups = Get_TSGroup(model, 0, calib, calVProfile);
            if (groups == null || groups.Count == 0) return;
            GroupsIdx = groups;
            calib.isShowtype = showType;
            calib.UseExistingModelExtraction = isGen[2];

            frmPlotCalibVP view = new frmPlotCalibVP(parent, model);
            view.LayoutFile = "CalVP_Layout.cvp";
            view.Calitype = ComparisonType.VP;
            view.LayoutFilter = "CalVP_Layout (*.cvp)|*.cvp";

            MultiChart MTChart = view.MTChart;
            MTChart.UpdateSize = false;

            string filename = "";
            // Builds the chart set for the groups and supplies the starting export file name.
            InitCalChart(model, calib, Calitype, groups, view, parent, out filename);

            SetChartVPTitles(model, calVProfile);
            string name = "";
            // load layout
            string LayoutFilePath = Path.Combine(FilePaths[0], "CalVP_Layout.cvp");
            string vpLayoutFilePath = calib.LayoutFile[2];
            LayoutFilePath = File.Exists(vpLayoutFilePath) ? vpLayoutFilePath : LayoutFilePath;
            // The VP layout prefers the file stored in calibration slot 2, falling back to the
            // default file in the image folder.
            UpdateLayoutVPfromfile(view, calib, GroupsIdx, ChartVP, LayoutFilePath);

            // reset load
            foreach (var stn1 in model.CalVP)
            {
                stn1.IsModelLoaded = !isReload && stn1.IsModelLoaded;
                stn1.IsDataLoaded = !isReload && stn1.IsDataLoaded;
            }
            Utilities.isEscape = false;
            List<EVRALIX.EFDC.Station> stnUsed = model.CalVP.Where(s => s.IsUsed).ToList();
            // Model results for the used stations are loaded once over TBegin to TEnd before
            // plotting.
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, stnUsed, ComparisonType.VP, calib.TBegin, calib.TEnd, false);

            CheckFolderAutoGen(isGen, FilePaths);

            for (int stidx = 0; stidx < stnUsed.Count; stidx++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    break;
                var stn = stnUsed[stidx];
                if (stn == null) continue;
                if (stn.IsUsed)
                {
                    // GroupIdx must be set before plotting because the layout name and the layout
                    // update below both read it.
                    view.GroupIdx = stidx;
                    // calibrate vertical profile
                    PlottingStationVP(model, stn, MTChart, view, stidx, ref filename);

                    name = $"{"VProfile"}_{(view.GroupIdx + 1)}";

                    LayoutFilePath = Path.Combine(FilePaths[0], "CalVP_Layout.cvp");
                    vpLayoutFilePath = calib.LayoutFile[2];
                    LayoutFilePath = File.Exists(vpLayoutFilePath) ? vpLayoutFilePath : LayoutFilePath;
                    UpdateLayout(calib, MTChart, ChartVP, LayoutFilePath, name, view.GroupIdx, view, parent);

                    if (MTChart.ListCharts != null)
                    {
                        // Rounds the page count up, so a partial last page still counts: with 5
                        // charts and 2 per page, rdr is 1 and rdi is 2, giving 3 pages.
                        int rdr = MTChart.ListCharts.Count % (MTChart.nRows * MTChart.nCols);
                        int rdi = MTChart.ListCharts.Count / (MTChart.nRows * MTChart.nCols);
                        int page = (rdr == 0) ? rdi : rdi + 1;
                        for (int i = 0; i < page; i++)
                        {
                            if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                                break;
                            // Scrolls the view so that the first chart of page i is the top one;
                            // page 2 starts at chart 2.
                            view.MTChart.ChartIdx = i * (MTChart.nRows * MTChart.nCols);
                            view.MTChart.Invalidate();
                            string newfname = Path.GetFileNameWithoutExtension(filename);
                            // The plot suffix is stripped before the page number is appended and
                            // then added back, so it appears once and at the end.
                            string newname = FileEE.StripPlotSuffix(newfname) + "_Page_" + (i + 1).ToString() + ".png";
                            string newfilename = FileEE.AddPlotSuffix(newname);
                            if (isGen[0])
                            {
                                view.ExportImage(Path.Combine(FilePaths[0], newfilename), false);
                                IODiagnostic.Instance.SetText($"Exported Plot: {newfilename}", true);
                            }
                        }

                        // With isGen[5] the station exports its own time series under its image
                        // name with a .dat extension; otherwise the view exports its current data
                        // under the plot file name.
                        if (isGen[1])
                        {
                            if (isGen[5])
                            {
                                filename = Path.ChangeExtension(stn.FileImage, ".dat");
                                IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + $"Station ({stidx + 1}/{calVProfile.Count}): Exported Data: {filename}", true);
                                stn.ExportCalibrationTimeSeries(Path.Combine(FilePaths[1], filename));
                            }
                            else
                            {
                                var newfilename = Path.GetFileNameWithoutExtension(filename) + ".dat";
                                view.ExportToFile(Path.Combine(FilePaths[1], newfilename));
                                IODiagnostic.Instance.SetText($"Exported Data: {newfilename}", true);
                            }
                        }
                    }
                }
            }

            // Export Statistics
            if (isGen[3])
            {
                string pstr = FilePaths[2];
                string ext1 = FileOpt == 1 ? ".htm" : ".txt"; // 0:text 1: html
                filename = FileEE.AddPlotSuffix($"calibVP_stats{ext1}");

                model.isCalViewMenu = false;
                // VP statistics are computed for the used stations over the same TBegin to TEnd
                // window before the report form writes them.
                calib.CalibrationStatistics_VP(model, stnUsed, ComparisonType.VP, false, 0, calib.TBegin, calib.TEnd);
                new frmReportsOpts(model, stnUsed, ComparisonType.VP, Path.Combine(FilePaths[2], filename), Errors, (parent as frmAutoGenerate)?.StatFormats);

                IODiagnostic.Instance.SetText($"Exported Error Statistics: {filename}", true);
            }
            IODiagnostic.Instance.Done();
        }
        /// <summary>
        /// Lists a key and a layout path relative to eeFolder for each comparison type; the path is
        /// read from LayoutFile at the enum value minus one.
        /// </summary>
        private static IEnumerable<(string Key, string Value)> Directories(string eeFolder, Calibration calib)
        {
            string LayoutPath(ComparisonType type) => RelativeLayoutPath(eeFolder, calib.LayoutFile[(int)type - 1]);

            yield return ("TSLayoutFile", LayoutPath(ComparisonType.TS));
            yield return ("CPLayoutFile", LayoutPath(ComparisonType.CP));
            yield return ("HFLayoutFile", LayoutPath(ComparisonType.HF));
            yield return ("VPLayoutFile", LayoutPath(ComparisonType.VP));
            yield return ("FXLayoutFile", LayoutPath(ComparisonType.FX));
            yield return ("CRLayoutFile", LayoutPath(ComparisonType.CR));
            // The CRP key is filled from the same calibration slot as the CR key.
            yield return ("CRPLayoutFile", LayoutPath(ComparisonType.CR));
        }
        #endregion
    }
}
