/*
 * Batch-builds calibration comparison plots, data files and error statistics for four kinds of
 * comparison: flux time series, cruise-track time series, cruise profiles and vertical profiles.
 * Each generator does the same steps. It sets the shared static Calitype and m_model, and takes
 * the used stations from the model's calibration list. It derives group indices with Get_TSGroup
 * and keeps them in the static GroupsIdx. It builds a plot form and may apply a saved layout. On
 * reload it clears the stations' loaded flags, then loads model results with CalibrationLoadModel.
 * It then walks the groups or stations to plot, apply the layout and export. Throughout, isGen[0]
 * selects image export, isGen[1] data export, isGen[2] reuse of existing model extraction,
 * isGen[3] statistics and isGen[5] per-station data files.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using HtmlAgilityPack;
using EVRALIX;
using Font = System.Drawing.Font;
using UnitConversion = EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
    /// <summary>
    /// Automatically calibrate graph to standard reports that review the calibration statistics.
    /// </summary>
    public partial class EE_Calibration
    {
        #region Variables
        /// <summary>
        /// Extension string shared statically by the partial class.
        /// </summary>
        public static string PlotExt = "emf";
        #endregion
        #region Properties
        /// <summary>
        /// Shared static state read and written by every generator below, so two runs in a row see
        /// each other's charts and layout settings.
        /// </summary>
        public static IODiagnostic Diag = null;
        public static Form Parent = null;
        /// <summary>
        /// Time-series chart list handed to UpdateLayoutTSfromfile and UpdateLayoutTS, which apply
        /// layout settings through it.
        /// </summary>
        public static List<EFDCChart> ChartTS = new List<EFDCChart>();
        /// <summary>
        /// Vertical-profile chart list; GenAutoPlot_CRProfile replaces it with one MultiChart per
        /// cruise-track station, while GenAutoPlot_VP uses whatever it holds at that moment.
        /// </summary>
        public static List<MultiChart> ChartVP = new List<MultiChart>();
        public static string LayoutFile = "";
        #endregion
        #region TimeSeries Generator
        /// <summary>
        /// Builds flux comparison output one calibration group at a time on a single reused chart:
        /// each pass redraws the chart for the group's stations, applies the layout, then exports
        /// the image and data. Statistics for all used stations are written after the loop when
        /// isGen[3] is set.
        /// </summary>
        public static void GenAutoPlot_FX(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors,
            bool isReload, int FileOpt, IODiagnostic m_diag, bool showType = false)
        {
            Calitype = ComparisonType.FX;
            m_model = model;

            // Starting station list, used only to compute the groups; it is replaced inside the
            // loop with each group's stations.
            List<Station> Stn = model.CalFlux.Where(s => s.IsUsed).ToList();
            Calibration calibration = model.Calibration;

            List<int> GroupsIdx = Get_TSGroup(model, 0, calibration, Stn);
            // A null or empty group list ends the run with no output.
            if (GroupsIdx == null || GroupsIdx.Count == 0) return;
            EE_Calibration.GroupsIdx = GroupsIdx;
            if (EE_Calibration.GroupsIdx.Count < 1) return;
            // One form and its chart serve every group, so each iteration overwrites the previous
            // group's plot before exporting.
            frmPlotCalibTS plot = new frmPlotCalibTS(parent, model, model.Manager, null);
            plot.LayoutFile = "CalFX_Layout.cfx";
            plot.Calitype = ComparisonType.FX;
            plot.LayoutFilter = "CalFX_Layout (*.cfx)|*.cfx";
            EFDCChart Chart = plot.EFDC_Chart;
            Chart.DateBase = model.Timing.DateBase;
            EVRALIXChart axisChart = Chart;
            ChartAxis Xaxis = axisChart.PrimaryXAxis();
            ChartAxis Yaxis = axisChart.PrimaryYAxis();
            Xaxis.Visible = true;
            Yaxis.Visible = true;
            // Both entries of the time axis are given day units.
            Xaxis.Units = new UnitConversion.Units[] {
                new EVRALIX.Common.UnitConversion.UnitTimeDay(),
                new EVRALIX.Common.UnitConversion.UnitTimeDay()
            };
            Xaxis.Title.Text = "Time";

            m_diag.SetText("Generating Flux Comparison...");
            ColorChart ColorChart = new ColorChart(false);
            string plotFilePath = "";
            string DatFilePath = "";

            calibration.isShowtype = showType;
            // isGen[2] lets the model extraction already on disk be reused instead of regenerated.
            calibration.UseExistingModelExtraction = isGen[2];

            // Default Chart
            InitCalChart(model, calibration, Calitype, GroupsIdx, plot, parent, out plotFilePath);

            // The layout is read from FilePaths[4]\CalFX_Layout.cfx unless the path stored in
            // calibration.LayoutFile[4] points to an existing file, in which case that file wins.
            if (calibration.isUseLayout)
            {
                string defaultpath = Path.Combine(FilePaths[4], "CalFX_Layout.cfx");
                string layourpath = calibration.LayoutFile[4];
                defaultpath = File.Exists(layourpath) ? layourpath : defaultpath;
                UpdateLayoutTSfromfile(plot, model, GroupsIdx, ChartTS, defaultpath, m_diag); //Layout
            }
            foreach (Station sta in model.CalFlux)
            {
                // Reload clears the loaded flags so CalibrationLoadModel reads model results
                // again; without reload each station keeps its flags.
                sta.IsModelLoaded = isReload ? false : sta.IsModelLoaded;
                sta.IsDataLoaded = isReload ? false : sta.IsDataLoaded;
            }
            // Snapshot of used flux stations taken after the flag reset; the same list feeds model
            // loading and the statistics at the end.
            List<Station> calibDataCalStns = model.CalFlux.Where(s => s.IsUsed).ToList();
            calibration.CalibrationLoadModel(ViewLayerFactory.Source, model, calibDataCalStns, ComparisonType.FX, model.Calibration.TBegin, model.Calibration.TEnd);

            // Output folders are checked once before the loop, so every export below can write
            // into FilePaths.
            CheckFolderAutoGen(isGen, FilePaths);
            // The escape flag is cleared so a cancel from an earlier run does not stop this one.
            Utilities.isEscape = false;

            // to compare based on CalGrp1 - CalGrp2, the TS need all traces in the list from the same station
            for (int g = 0; g < GroupsIdx.Count; g++)
            {
                // Breaking here still lets the statistics block and m_diag.Done run for the groups
                // already done.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;

                // Converts the group value to a zero-based index, and i + 1 is the GrpID matched
                // below. For example, GroupsIdx[g] = 3 gives i = 2 and selects GrpID 3, while both
                // 0 and 1 give i = 0 and select GrpID 1.
                int i = GroupsIdx[g] > 0 ? GroupsIdx[g] - 1 : 0; // GroupsIdx = CalGroup position in model.CalFlux (8/15/2023)

                // With more than one distinct GrpID among used stations, only stations of group i
                // + 1 are plotted; with a single group, every used station is plotted together.
                if (calibDataCalStns.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList().Count > 1)
                    Stn = calibDataCalStns.Where(s => s.IsUsed && s.GrpID == (i + 1)).ToList(); //GroupsIdx start from 0
                else
                    Stn = calibDataCalStns.Where(s => s.IsUsed).ToList(); //GroupsIdx start from 0
                // An empty group ends the whole run rather than skipping to the next group, so
                // statistics and m_diag.Done are not reached.
                if (Stn == null || Stn.Count == 0) return;

                // Fills the shared chart for this group and sets plotFilePath by reference; that
                // name drives the image and data file names below.
                PlottingStationFX(model, Stn, Chart, g, ref plotFilePath, m_diag);

                // Built by plain string concatenation, so FilePaths[1] must end with a directory
                // separator for this path to land inside the data folder.
                string defaultLayoutFile = FilePaths[1] + Stn[0].FileExport;
                // Only the group's first station is checked for an existing exported extraction.
                if (!Stn[0].IsLoadExported)
                {
                    if (calibration.UseExistingModelExtraction && File.Exists(defaultLayoutFile))
                    {
                        Stn[0].IsLoadExported = true;
                        // A reused extraction that produced no chart series means the model has
                        // nothing for this station, so the station is dropped from use and its
                        // export flag reset.
                        if (Chart.Series.Count < 1) // there is no model for this export
                        {
                            Stn[0].IsUsed = false;
                            Stn[0].IsLoadExported = false;
                        }
                    }
                }

                // Data name for the layout step, e.g. group index i = 2 gives "TimeSeries_3".
                DatFilePath = string.Format("{0}_{1}", "TimeSeries", (i + 1));
                // Cleared so that, without layout use, UpdateLayoutTS receives an empty path.
                defaultLayoutFile = "";
                if (calibration.isUseLayout)
                {
                    // Inside the loop the default layout is looked for in the plot folder
                    // FilePaths[0], again overridden by an existing LayoutFile[4].
                    defaultLayoutFile = Path.Combine(FilePaths[0], "CalFX_Layout.cfx");
                    string layourpath = calibration.LayoutFile[4];
                    defaultLayoutFile = File.Exists(layourpath) ? layourpath : defaultLayoutFile;
                }
                // Axis update, layout, series axes and size are applied in this order before
                // export so the saved image reflects the layout.
                plot.UpdateAxis(true, false, false);
                UpdateLayoutTS(plot, model, Chart, ChartTS, defaultLayoutFile, DatFilePath, g, m_diag, false); //Layout
                plot.UpdateSeriesAxis();
                plot.UpdateSize();

                if (isGen[0])
                {
                    plot.ExportImage(Path.Combine(FilePaths[0], plotFilePath), false);
                    m_diag.SetText(string.Format("Exported Plot: {0}", plotFilePath));
                }

                if (isGen[1])
                {
                    // Per-station mode writes one .dat per station named from its image file, e.g.
                    // "S1.png" becomes "S1.dat". It overwrites plotFilePath, which the next
                    // PlottingStationFX call receives by reference.
                    if (isGen[5])
                    {
                        for (int k = 0; k < Stn.Count; k++)
                        {
                            Station Stn2 = Stn[k];
                            plotFilePath = Path.ChangeExtension(Stn2.FileImage, ".dat");
                            m_diag.SetText(m_diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}",
                                k + 1, Stn.Count, plotFilePath));
                            Stn2.ExportCalibrationTimeSeries(Path.Combine(FilePaths[1], plotFilePath));
                        }
                    }
                    else
                    {
                        // Chart-wide mode swaps the plot file's extension, e.g. "Flux_1.emf"
                        // becomes "Flux_1.dat", and writes the chart's data.
                        plotFilePath = Path.GetFileNameWithoutExtension(plotFilePath) + ".dat";
                        plot.ExportToFile(System.IO.Path.Combine(FilePaths[1], plotFilePath));
                        m_diag.SetText(string.Format("Exported Data: {0}", plotFilePath));
                    }
                }
            }

            // Error Analysis
            if (isGen[3])
            {
                string StatPath = FilePaths[2];
                // FileOpt 1 selects an HTML report; any other value gives plain text.
                string extension = FileOpt == 1 ? ".htm" : ".txt";
                plotFilePath = "calibFX_stats" + extension;
                // Cleared before the statistics run; CalibrationStatistics_FX is then computed
                // over all used stations, not per group.
                model.isCalViewMenu = false;
                calibration.CalibrationStatistics_FX(ViewLayerFactory.Source, model, calibDataCalStns, ComparisonType.FX, false, 0, model.Calibration.TBegin, model.Calibration.TEnd);
                // The report form is built with the target path and the Errors selection; the
                // instance is not kept.
                new frmReportsOpts(model, calibDataCalStns, ComparisonType.FX, Path.Combine(StatPath, plotFilePath), Errors);
                m_diag.SetText("Exported Error Statistics: " + plotFilePath);
            }
            m_diag.Done();
        }

        #endregion

        #region CruiseGenerator
        /// <summary>
        /// Builds cruise-track time-series output, one used track station per pass on a single
        /// reused chart. The cruise station set is attached as the chart's selection. The layout
        /// comes from the work folder's #calib_plots folder or from LayoutFile[5].
        /// </summary>
        public static void GenAutoPlot_CR(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors,
        bool isReload, int FileOpt, IODiagnostic m_diag, bool showType = false)
        {
            Calitype = ComparisonType.CR;
            m_model = model;

            List<Station> Stn = model.CalTrack.Where(s => s.IsUsed).ToList();
            // Without any used track station nothing is produced.
            if (Stn.Count < 1) return;

            Calibration calibration = model.Calibration;

            // Large-Scale Time Series setting
            List<int> GroupsIdx = Get_TSGroup(model, 0, calibration, Stn);
            if (GroupsIdx == null || GroupsIdx.Count == 0) return;
            EE_Calibration.GroupsIdx = GroupsIdx;
            if (EE_Calibration.GroupsIdx.Count < 1) return;

            frmPlotCalibTS plot = new frmPlotCalibTS(parent, model, model.Manager, null);
            plot.LayoutFile = "CalCR_Layout.crl";
            plot.Calitype = ComparisonType.CR;
            plot.LayoutFilter = "CalCR_Layout (*.crl)|*.crl";
            EFDCChart Chart = plot.EFDC_Chart;
            Chart.DateBase = model.Timing.DateBase;

            m_diag.SetText("Generating Cruise Plots...");
            string plotFilePath = "";
            string DatFilePath = "";

            calibration.isShowtype = showType;


            // The Cruise object is created once and kept on the calibration, so later runs reuse
            // it.
            if (calibration.Cruise == null)
                calibration.Cruise = new Cruise(model);
            calibration.UseExistingModelExtraction = isGen[2];

            // Track stations are refreshed from the station file only when that file exists.
            if (File.Exists(calibration.CalTrackStationFile))
                calibration.Cruise.GetStation(calibration.CalTrackStationFile);

            // Small Scale EE Setting to Large Scale EE Setting
            InitCalChart(model, calibration, Calitype, GroupsIdx, plot, parent, out plotFilePath);
            if (calibration.isUseLayout)
            {
                string defaultpath = Path.Combine(FilePaths[4], "CalCR_Layout.crl");
                string layourpath = calibration.LayoutFile[5];
                defaultpath = File.Exists(layourpath) ? layourpath : defaultpath;
                UpdateLayoutTSfromfile(plot, model, GroupsIdx, ChartTS, defaultpath, m_diag); //Layout
            }
            foreach (Station sta in model.CalTrack)
            {
                sta.IsModelLoaded = isReload ? false : sta.IsModelLoaded;
                sta.IsDataLoaded = isReload ? false : sta.IsDataLoaded;
            }
            // Old chart comments are removed before any station is drawn.
            Chart.Comments.Clear();
            List<Station> Stns = model.CalTrack.Where(s => s.IsUsed).ToList();
            // The trailing true is an extra argument passed only for this cruise-track load.
            calibration.CalibrationLoadModel(ViewLayerFactory.Source, model, Stns, ComparisonType.CR, model.Calibration.TBegin, model.Calibration.TEnd, true);
            CheckFolderAutoGen(isGen, FilePaths);
            Utilities.isEscape = false;

            // to compare based on CalGrp1 - CalGrp2, the TS need all traces in the list from the same station
            for (int k = 0; k < Stns.Count; k++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;
                // Each station's IsUsed flag is read again at this point, and stations with it
                // cleared are skipped.
                if (!Stns[k].IsUsed) continue;
                int i = k;
                Station calibData = Stns[i];
                if (calibData == null) return;

                m_diag.Prefix = string.Format("Station '{0}': ", calibData.Name);
                m_diag.Prefix = "";
                // Parent and selection are set before plotting so the chart draws against this
                // form and the cruise stations.
                Chart.Parent = plot;
                Chart.Selection = calibration.Cruise;
                PlottingStationCR(model, calibData, Chart, k, ref plotFilePath, m_diag);
                if (calibData.Result != null) // the calibData.Result is null for kml data
                {
                    // Picture comments are removed, the chart repainted, then comments rebuilt so
                    // they match the station just plotted.
                    plot.RemovePicComments();
                    Chart.Invalidate();
                    plot.InitPicComments();
                }
                // The name follows the station position, e.g. k = 0 gives "TimeSeries_1".
                DatFilePath = string.Format("{0}_{1}", "TimeSeries", (i + 1));

                string layoutpath = "";
                if (calibration.isUseLayout)
                {
                    // The default layout sits in the work path's "#calib_plots\" folder, obtained
                    // through CheckFolder; an existing LayoutFile[5] takes precedence.
                    layoutpath = Path.Combine(EVRALIX.EFDC.FolderEE.CheckFolder(model.WorkPath, "#calib_plots\\", true), "CalCR_Layout.crl");
                    layoutpath = File.Exists(calibration.LayoutFile[5]) ? calibration.LayoutFile[5] : layoutpath;
                }
                plot.UpdateAxis(true, false, false);
                UpdateLayoutTS(plot, model, Chart, ChartTS, layoutpath, DatFilePath, k, m_diag, false); //Layout
                plot.UpdateSeriesAxis();
                plot.UpdateSize();

                if (isGen[0])
                {
                    plot.ExportImage(Path.Combine(FilePaths[0], plotFilePath), false);
                    m_diag.SetText(string.Format("Exported Plot: {0}", plotFilePath));
                }

                if (isGen[1])
                {
                    // Per-station mode writes the station's own series to a .dat named after its
                    // image file; otherwise the chart's contents are exported.
                    if (isGen[5])
                    {
                        plotFilePath = Path.ChangeExtension(calibData.FileImage, ".dat");
                        m_diag.SetText(m_diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}",
                            k + 1, Stn.Count, plotFilePath));
                        calibData.ExportCalibrationTimeSeries(System.IO.Path.Combine(FilePaths[1], plotFilePath));
                    }
                    else
                    {
                        plotFilePath = Path.GetFileNameWithoutExtension(plotFilePath) + ".dat";
                        plot.ExportToFile(System.IO.Path.Combine(FilePaths[1], plotFilePath));
                        m_diag.SetText(string.Format("Exported Data: {0}", plotFilePath));
                    }
                }
            }

            //Error Analysis
            if (isGen[3])
            {
                string StatPath = FolderEE.CheckFolder(model.WorkPath, "#calib_stats\\", true);
                string extension = (FileOpt == 1) ? ".htm" : ".txt";
                plotFilePath = "calibCR_stats" + extension;
                model.isCalViewMenu = false;
                // Statistics cover all used track stations over TBegin to TEnd, and the report is
                // written under FilePaths[2].
                calibration.CalibrationStatistics_TS(ViewLayerFactory.Source, model, Stns, ComparisonType.CR, false, 0, model.Calibration.TBegin, model.Calibration.TEnd);
                new frmReportsOpts(model, Stns, ComparisonType.CR, Path.Combine(FilePaths[2], plotFilePath), Errors);
                m_diag.SetText("Exported Error Statistics: " + plotFilePath);
            }
            m_diag.Done();
        }
        /// <summary>
        /// Builds cruise profile plots on a two-row, one-column MultiChart, one used track station
        /// per pass. Only images are exported in the loop; no per-station data files are written
        /// here. Cruise statistics follow when isGen[3] is set.
        /// </summary>
        public static void GenAutoPlot_CRProfile(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors,
            bool isReload, int FileOpt, IODiagnostic m_diag, bool showType = false)
        {
            Calitype = ComparisonType.CR;
            m_model = model;

            List<Station> Stn = model.CalTrack.Where(s => s.IsUsed).ToList();
            if (Stn.Count < 1) return;

            Calibration calibration = model.Calibration;

            List<int> GroupsIdx = Get_TSGroup(model, 0, calibration, Stn);
            if (GroupsIdx == null || GroupsIdx.Count == 0) return;
            EE_Calibration.GroupsIdx = GroupsIdx;
            if (EE_Calibration.GroupsIdx.Count < 1) return;
            frmPlotCalibVP plot = new frmPlotCalibVP(parent, model);
            plot.LayoutFile = "CalCRP_Layout.crp";
            plot.Calitype = ComparisonType.CR;
            plot.LayoutFilter = "CalCRP_Layout (*.crp)|*.crp";
            MultiChart MTChart = plot.MTChart;
            MTChart.UpdateSize = false;
            // Two rows and one column means each page of the multi-chart holds two panels.
            MTChart.nRows = 2;
            MTChart.nCols = 1;
            m_diag.SetText("Generating Cruise Profile Plots...");
            ColorChart ColorChart = new ColorChart(false);
            string plotFilePath = "";
            string DatFilePath = "";

            calibration.isShowtype = showType;


            calibration.UseExistingModelExtraction = isGen[2];
            if (calibration.Cruise == null)
                calibration.Cruise = new Cruise(model, 2);
            if (File.Exists(calibration.CalTrackStationFile))
                calibration.Cruise.GetStation(calibration.CalTrackStationFile);

            // The shared profile chart list is rebuilt from scratch with one chart per
            // cruise-track station, used or not, so its positions follow model.CalTrack.
            ChartVP = new List<MultiChart>();
            for (int ii = 0; ii < model.CalTrack.Count; ii++)
            {
                MultiChart chart;
                chart = new MultiChart();
                chart.UpdateSize = false;
                // The watermark painter is attached only when the parent is the main form.
                if (parent is frmMain)
                    chart.PostPaint += (parent as frmMain).DrawWaterMark;
                chart.ShowBox = false;
                // Bottom-axis labels use a fixed whole-number format with automatic precision
                // turned off.
                chart.BottomAxis.Format = "F0";
                chart.BottomAxis.AutoPrecision = false;

                ChartVP.Add(chart);
            }

            // Here the layout is read from FilePaths[0]\CalCRP_Layout.crp unless LayoutFile[5]
            // names an existing file.
            if (calibration.isUseLayout)
            {
                string defaultPath = Path.Combine(FilePaths[0], "CalCRP_Layout.crp");
                string layourpath = calibration.LayoutFile[5];
                defaultPath = File.Exists(layourpath) ? layourpath : defaultPath;
                UpdateLayoutVPfromfile(plot, calibration, GroupsIdx, ChartVP, defaultPath, m_diag); //Layout
            }
            foreach (Station sta in model.CalTrack)
            {
                sta.IsModelLoaded = isReload ? false : sta.IsModelLoaded;
                sta.IsDataLoaded = isReload ? false : sta.IsDataLoaded;
            }
            List<Station> Stns = model.CalTrack.Where(s => s.IsUsed).ToList();
            calibration.CalibrationLoadModel(ViewLayerFactory.Source, model, Stns, ComparisonType.CR, model.Calibration.TBegin, model.Calibration.TEnd);
            CheckFolderAutoGen(isGen, FilePaths);
            Utilities.isEscape = false;

            // to compare based on CalGrp1 - CalGrp2, the TS need all traces in the list from the same station
            for (int k = 0; k < Stns.Count; k++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;
                if (!Stns[k].IsUsed) continue;
                int i = k;
                Station Stn2 = Stns[i];
                if (Stn2 == null) return;
                // Draws the station's profiles into MTChart using the cruise stations and sets
                // plotFilePath by reference for the export.
                PlottingStationCRP(model, Stn2, MTChart, plot, calibration.Cruise, k, ref plotFilePath, m_diag);

                // Data name for the layout step, e.g. k = 1 gives "VProfile_2".
                DatFilePath = string.Format("{0}_{1}", "VProfile", (i + 1));
                if (calibration.isUseLayout)
                {
                    string defaultPath = Path.Combine(FilePaths[0], "CalCRP_Layout.crp");
                    string layourpath = calibration.LayoutFile[5];
                    defaultPath = File.Exists(layourpath) ? layourpath : defaultPath;
                    UpdateLayout(calibration, MTChart, ChartVP, defaultPath, DatFilePath, k, plot, parent, m_diag);
                }
                else
                {
                    // Without layout use, the form takes the shared chart list directly.
                    plot.CalVP = ChartVP;
                }

                if (isGen[0])
                {
                    plot.ExportGraphic(Path.Combine(FilePaths[0], plotFilePath), false);
                    m_diag.SetText(string.Format("Exported Plot: {0}", plotFilePath));
                }
            }

            //Error Analysis
            if (isGen[3])
            {
                string StatPath = FilePaths[2];
                string extension = (FileOpt == 1) ? ".htm" : ".txt";
                plotFilePath = "calibCRP_stats" + extension;
                model.isCalViewMenu = false;
                // Cruise statistics take no time window, unlike the time-series statistics calls.
                calibration.CalibrationCruiseStatistics(model, Stns, calibration.Cruise, ComparisonType.CR, false, 0);
                new frmReportsOpts(model, Stns, ComparisonType.CR, Path.Combine(FilePaths[2], plotFilePath), Errors);
                m_diag.SetText("Exported Error Statistics: " + plotFilePath);
            }
            m_diag.Done();
        }
        #endregion

        #region VerticalProfile Generator

        /// <summary>
        /// Builds vertical-profile plots station by station. Each station's panels are paged across
        /// the multi-chart, and each page is exported as its own PNG. Data files and profile
        /// statistics follow per the isGen flags.
        /// </summary>
        public static void GenAutoPlot_VP(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors,
            bool isReload, int FileOpt, IODiagnostic diag, bool showType = false)
        {
            diag.SetText("Generating Vertical Profile Plots...");
            Calitype = ComparisonType.VP;
            m_model = model;

            Calibration calibration = model.Calibration;

            List<Station> Stn = model.CalVP.Where(s => s.IsUsed).ToList();
            List<int> GroupsIdx = Get_TSGroup(model, 0, calibration, Stn);
            // Only an empty or null group list stops the run; there is no separate check on the
            // station count.
            if (GroupsIdx == null || GroupsIdx.Count == 0) return;
            EE_Calibration.GroupsIdx = GroupsIdx;

            calibration.isShowtype = showType;

            calibration.UseExistingModelExtraction = isGen[2];

            frmPlotCalibVP plot = new frmPlotCalibVP(parent, model);
            plot.LayoutFile = "CalVP_Layout.cvp";
            plot.Calitype = ComparisonType.VP;
            plot.LayoutFilter = "CalVP_Layout (*.cvp)|*.cvp";
            MultiChart MTChart = plot.MTChart;
            MTChart.UpdateSize = false;

            string plotFilePath = "";
            // Initial chart settings are applied, then chart titles are set from the used
            // stations, before any layout is read.
            InitCalChart(model, calibration, Calitype, GroupsIdx, plot, parent, out plotFilePath); //initial vp setting before show
            SetChartVPTitles(model, Stn);
            string DatFilePath = "";

            // The layout path is resolved whether or not layouts are in use; an existing
            // LayoutFile[2] overrides the default in FilePaths[0].
            string defaultLayoutFile = Path.Combine(FilePaths[0], "CalVP_Layout.cvp");
            string layourpath = calibration.LayoutFile[2];
            defaultLayoutFile = File.Exists(layourpath) ? layourpath : defaultLayoutFile;
            if (calibration.isUseLayout)
                UpdateLayoutVPfromfile(plot, calibration, GroupsIdx, ChartVP, defaultLayoutFile, diag);
            foreach (Station sta in model.CalVP)
            {
                sta.IsModelLoaded = isReload ? false : sta.IsModelLoaded;
                sta.IsDataLoaded = isReload ? false : sta.IsDataLoaded;
            }
            Utilities.isEscape = false;

            var Stns = model.CalVP.Where(s => s.IsUsed).ToList();
            calibration.CalibrationLoadModel(ViewLayerFactory.Source, model, Stns, ComparisonType.VP, model.Calibration.TBegin, model.Calibration.TEnd);
            CheckFolderAutoGen(isGen, FilePaths);
            // to compare based on CalGrp1 - CalGrp2, the TS need all traces in the list from the same station
            for (int k = 0; k < Stns.Count; k++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;
                Station Stn2 = Stns[k];
                if (Stn2 == null || !Stn2.IsUsed) continue;
                // GroupIdx follows the station position and names the data set, e.g. k = 0 gives
                // "VProfile_1".
                plot.GroupIdx = k;
                PlottingStationVP(model, Stn2, MTChart, plot, k, ref plotFilePath, diag);
                DatFilePath = string.Format("{0}_{1}", "VProfile", plot.GroupIdx + 1);
                
                if (calibration.isUseLayout)
                {
                    defaultLayoutFile = Path.Combine(FilePaths[0], "CalVP_Layout.cvp");
                    layourpath = calibration.LayoutFile[2];
                    defaultLayoutFile = File.Exists(layourpath) ? layourpath : defaultLayoutFile;
                    UpdateLayout(calibration, MTChart, ChartVP, defaultLayoutFile, DatFilePath, plot.GroupIdx, plot, parent, diag);
                }
                else
                {
                    plot.CalVP = ChartVP;
                }

                // Paging and data export run only when the multi-chart has a chart list.
                if (MTChart.ListCharts != null)
                {
                    // Pages hold nRows × nCols panels, so that product must be positive. For
                    // example, 5 panels on a 2 × 1 grid leave a remainder of 1, giving 2 full
                    // pages plus 1, so 3 pages.
                    int rest = MTChart.ListCharts.Count % (MTChart.nRows * MTChart.nCols);
                    int nPagesPerStn = MTChart.ListCharts.Count / (MTChart.nRows * MTChart.nCols);
                    int nPage = rest == 0 ? nPagesPerStn : nPagesPerStn + 1;
                    for (int i = 0; i < nPage; i++)
                    {
                        // Cancelling here only leaves the page loop; the station loop checks the
                        // escape flag again on its next pass.
                        if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;
                        // The first panel shown on page i is i × panels-per-page, e.g. 0, 2 and 4
                        // for three pages of two panels.
                        plot.MTChart.ChartIdx = i * (MTChart.nRows * MTChart.nCols);
                        plot.MTChart.Invalidate();
                        // Each page gets its own PNG, e.g. "VP_1.emf" with page index 0 becomes
                        // "VP_1_Page_1.png".
                        string graphicfile = Path.GetFileNameWithoutExtension(plotFilePath) + "_Page_" + (i + 1).ToString() + ".png";
                        if (isGen[0])
                        {
                            plot.ExportGraphic(Path.Combine(FilePaths[0], graphicfile), false);
                            diag.SetText(string.Format("Exported Plot: {0}", graphicfile));
                        }
                    }

                    if (isGen[1])
                    {
                        // Per-station mode writes the station's series to a .dat named after its
                        // image file; otherwise the chart data goes to a .dat named after the plot
                        // file.
                        if (isGen[5])
                        {
                            plotFilePath = Path.ChangeExtension(Stn2.FileImage, ".dat");
                            diag.SetText(diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}",
                                k + 1, Stn.Count, plotFilePath));
                            Stn2.ExportCalibrationTimeSeries(Path.Combine(FilePaths[1], plotFilePath));
                        }
                        else
                        {
                            string Name = FilePaths[1];
                            string datFilePath = Path.GetFileNameWithoutExtension(plotFilePath) + ".dat";
                            plot.ExportToFile(System.IO.Path.Combine(FilePaths[1], datFilePath));
                            diag.SetText(string.Format("Exported Data: {0}", datFilePath));
                        }
                    }
                }
            }

            //Error Analysis
            if (isGen[3])
            {
                string StatPath = FilePaths[2];
                string extension = (FileOpt == 1) ? ".htm" : ".txt";
                plotFilePath = "calibVP_stats" + extension;
                model.isCalViewMenu = false;
                // Profile statistics cover every used station over the calibration window before
                // the report form is built.
                calibration.CalibrationStatistics_VP(model, Stns, ComparisonType.VP, false, 0, model.Calibration.TBegin, model.Calibration.TEnd);
                new frmReportsOpts(model, Stns, ComparisonType.VP, Path.Combine(StatPath, plotFilePath), Errors);
                diag.SetText("Exported Error Statistics: " + plotFilePath);
            }

            // Signals the diagnostic that the run finished; it is reached after a cancel but not
            // after the early returns above.
            diag.Done();
        }
        #endregion
    }
}
