/*
 * Builds calibration comparison plots in batch for four comparison types: correlation (CP), time
 * series (HF), flux (FX) and cruise track (CR). Each entry point sets the shared static Calitype
 * and m_model, takes the used stations and their groups, and creates an offscreen frmPlotCalibTS.
 * It then restores a saved layout, loads model results through Calibration.CalibrationLoadModel,
 * and loops over groups (or stations for CR). Each pass plots, reapplies layout and exports images
 * or data as the isGen flags select. FX and CR finish with error statistics; HF hands its whole
 * loop to ProcessCalibHFData.
 */
using EVRALIX.EFDC;
using HtmlAgilityPack;
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Common;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        #region *** Calibration

        //***********************************************************************************************
        //*** Cor-Plot
        //***********************************************************************************************
        public static void GenAutoPlot_CP(Form parent, Model model, bool[] isGen, string[]FilePaths, bool[] Errors, bool isReload, int FileOpt, bool showType = false)
        {
            // Calitype, m_model and GroupsIdx are static fields shared with the helper methods
            // called below, so they must be set before InitCalChart and the layout calls read
            // them.
            Calitype = ComparisonType.CP;
            m_model = model;

            // Only stations flagged IsUsed take part; with none selected the method returns before
            // any form is created.
            var stns_CP     = model.CalTS.Where(s => s.IsUsed == true).ToList();    
            if (stns_CP.Count < 1) return;
            

            Calibration calib = model.Calibration;
            // Start Calibration Time-Series frmPlotCalibTS
            List<int> groups = Get_TSGroup(model, 0, calib, stns_CP);
            // Get_TSGroup yields one entry per group to plot; a null or empty list stops the run
            // here.
            if ((groups == null) || (groups.Count == 0)) return;
            GroupsIdx = groups;
            if (GroupsIdx.Count < 1) return;

            // The form is never shown here; its chart (EFDC_Chart) is drawn and exported for each
            // group.
            frmPlotCalibTS parTS    = new frmPlotCalibTS(parent, model, model.Manager);
            // The layout file name and filter identify the CP layout format when the form saves or
            // loads a layout.
            parTS.LayoutFile        = "CalCP_Layout.ccp";                                   // CRP File Name
            parTS.Calitype          = ComparisonType.CP;
            parTS.LayoutFilter      = "CalCP_Layout (*.ccp)|*.ccp";
            var chart               = parTS.EFDC_Chart;
            chart.UpdateSize        = false;

            IODiagnostic.Instance.SetText("Generating Correlation Plot Comparison...", true);
            ColorChart strColorChart = new ColorChart(false);
            string filenamePlot = "";
            calib.isShowtype = showType;
            // isGen is indexed by PlotGeneration values; this flag makes the calibration reuse
            // existing model extraction instead of extracting again.
            calib.UseExistingModelExtraction = isGen[(int)PlotGeneration.UseExistingModelExtraction];
            string filenameTS = "";
            int stnIdx = 0;
            // Init Calib Chart
            InitCalChart(model, calib, Calitype, groups, parTS, parent, out filenamePlot);

            // Restore Layout from Old Layout CRP
            string strLayoutfile = System.IO.Path.Combine(FilePaths[(int)PlotGeneration.calibPlot], "CalCP_Layout.ccp");
            // The enum value minus one indexes the per-type layout array on the calibration; a
            // saved layout path that exists on disk takes priority over the default file in the
            // calibPlot folder.
            string file = calib.LayoutFile[(int)Calitype - 1];
            strLayoutfile = File.Exists(file) ? file : strLayoutfile;
            UpdateLayoutTSfromfile(parTS, model, GroupsIdx, ChartTS, strLayoutfile);

            // Init Series for Stations
            foreach (var obs in model.CalTS)
            {
                // On reload both loaded flags are forced false, so the load call that follows sees
                // every station as unloaded; otherwise the current flags are kept.
                obs.IsModelLoaded = isReload ? false : obs.IsModelLoaded;
                obs.IsDataLoaded = isReload ? false : obs.IsDataLoaded;
            }
            var stnsAutoGen_CP = model.CalTS.Where(s => s.IsUsed == true).ToList(); 
            // The load covers all used stations at once for the calibration window TBegin to TEnd,
            // before any group is plotted.
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, stnsAutoGen_CP, Calitype, model.Calibration.TBegin, model.Calibration.TEnd, false);

            // The escape flag is cleared so a cancel from an earlier run does not end this loop at
            // once; each pass then checks both the prompt and the flag.
            Utilities.isEscape = false;
            // Output folders for the enabled outputs are created before the loop writes into them.
            CheckFolderAutoGen(isGen, FilePaths);
            for (int i = 0; i < GroupsIdx.Count; i++)
            {
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape) break;
                // Group entries are 1-based; for example a group value of 3 gives stnIdx 2, and
                // the filter below then picks stations with GrpID 3. A value of 0 or less maps to
                // stnIdx 0, that is GrpID 1.
                stnIdx = GroupsIdx[i] > 0 ? GroupsIdx[i] - 1 : 0;

                // Plotting stations
                if (stnsAutoGen_CP.Where(s => s.IsUsed == true).Select(s => s.GrpID).Distinct().ToList().Count > 1)
                {
                    // Multi type calibration
                    stns_CP = stnsAutoGen_CP.Where(s => s.IsUsed == true && s.GrpID == stnIdx + 1).ToList();
                }
                else
                {
                    stns_CP = stnsAutoGen_CP.Where(s => s.IsUsed == true).ToList();
                }
                // An empty selection returns from the whole method, so later groups are not
                // plotted and the Done call at the end is not reached.
                if ((stns_CP == null) || ((stns_CP.Count == 0))) return;

                // filenamePlot is passed by reference and comes back as the image file name used
                // by the export below.
                PlottingStationCP(model, stns_CP, chart, i, ref filenamePlot);

                // The layout key is built from the 1-based group, e.g. stnIdx 2 gives
                // "TimeSeries_3".
                filenameTS = string.Format("{0}_{1}", "TimeSeries", stnIdx + 1);

                // Restore Layout 
                strLayoutfile = Path.Combine(FilePaths[(int)PlotGeneration.JPGImage], "CalCP_Layout.ccp");
                file = calib.LayoutFile[(int)Calitype - 1];
                strLayoutfile = File.Exists(file) ? file : strLayoutfile;
                parTS.UpdateAxis(true, false);
                UpdateLayoutTS(parTS, model, chart, ChartTS, strLayoutfile, filenameTS, i, true);

                // The correlation axes are fitted after the layout has been applied for this
                // group.
                FitCorrelationAxes(chart);

                // New Chart
                parTS.RemovePicComments();
                // Picture comments are removed, the form resized and the chart redrawn, then the
                // comments are rebuilt and the series axes updated, so the exported image reflects
                // the new group.
                parTS.UpdateSize();
                chart.Invalidate();

                // Init Pic Comments
                parTS.InitPicComments();
                parTS.UpdateSeriesAxis();

                if (isGen[(int)PlotGeneration.JPGImage])
                {
                    // The image goes to the JPGImage folder under the name PlottingStationCP
                    // returned for this group.
                    parTS.ExportImage(System.IO.Path.Combine(FilePaths[(int)PlotGeneration.JPGImage], filenamePlot));
                    IODiagnostic.Instance.SetText($"Exported Plot: {filenamePlot}", true);
                }
            }

            // No Export Data for Correlation

            IODiagnostic.Instance.Done();
        }

        //***********************************************************************************************
        //*** Time-Series
        //***********************************************************************************************
        public static void GenAutoPlot_HF(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt, bool showType = false)
        {
            // Unlike CP, there is no separate empty check on the station list here; the
            // null-or-empty groups check below is the only guard.
            Calibration calib       = model.Calibration;

            Calitype                = ComparisonType.HF;
            m_model                 = model;

            List<int> groups        = Get_TSGroup(model, 0, calib, model.CalHF.Where(s => s.IsUsed == true).ToList());
            if ((groups == null) || (groups.Count == 0)) return;
            GroupsIdx               = groups;
            if (GroupsIdx.Count < 1) return;

            // Same offscreen form setup as CP, but with the HF layout file and filter.
            frmPlotCalibTS parTS    = new frmPlotCalibTS(parent, model, model.Manager);
            parTS.LayoutFile        = "CalHF_Layout.chf";                                   // CRP File Name
            parTS.Calitype          = ComparisonType.HF;
            parTS.LayoutFilter      = "CalHF_Layout (*.chf)|*.chf";
            var chart               = parTS.EFDC_Chart;
            chart.UpdateSize        = false;

            IODiagnostic.Instance.SetText("Generating Time Series Comparison...", true);
            string filenamePlot = "";
            calib.isShowtype = showType;
            calib.UseExistingModelExtraction = isGen[(int)PlotGeneration.UseExistingModelExtraction];
            Utilities.isEscape = false;
            // Init Calib Chart
            InitCalChart(model, calib, Calitype, groups, parTS, parent, out filenamePlot);

            // Restore Layout from Old Layout CHP
            string strLayoutfile = Path.Combine(FilePaths[(int)PlotGeneration.calibPlot], parTS.LayoutFile);
            string file = calib.LayoutFile[(int)Calitype - 1];
            strLayoutfile = File.Exists(file) ? file : strLayoutfile;
            UpdateLayoutTSfromfile(parTS, model, GroupsIdx, ChartTS, strLayoutfile);

            // Init Series for Stations
            foreach (var obs in model.CalHF)
            {
                // Reload clears the loaded flags for every HF station, used or not, before the
                // model is loaded.
                obs.IsModelLoaded = isReload ? false : obs.IsModelLoaded;
                obs.IsDataLoaded = isReload ? false : obs.IsDataLoaded;
            }
            var stnsAutoGen_CD = model.CalHF.Where(s => s.IsUsed == true).ToList();
            // Here the last argument is false, as in CP; FX passes isReload and CR passes true.
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, stnsAutoGen_CD, Calitype, calib.TBegin, calib.TEnd, false);

            parTS.ShowPage = true;
            // The static OnSize handler is attached to this new form instance, which is shown as a
            // page for the HF run.
            parTS.OnSize += OnSize;

            // The whole group loop, plus image, data and statistics export, runs inside
            // ProcessCalibHFData over the range 0 to GroupsIdx.Count; StatFormats is null when the
            // parent is not an frmAutoGenerate.
            ProcessCalibHFData(calib, model, GroupsIdx, stnsAutoGen_CD, isGen, FilePaths, Errors, FileOpt, parTS, chart, 0, GroupsIdx.Count, (parent as frmAutoGenerate)?.StatFormats);
            IODiagnostic.Instance.Done();
        }
        /// <summary>
        /// Each enabled output flag makes sure its target folder exists; the model-extraction flag
        /// maps to the modelData folder and the error statistics flag to the Stats folder.
        /// </summary>
        private static void CheckFolderAutoGen(bool[] isGen, string[] FilePaths)
        {
            if (isGen[(int)PlotGeneration.JPGImage]) FolderEE.CheckFolder(FilePaths[(int)PlotGeneration.JPGImage], "", true);
            if (isGen[(int)PlotGeneration.CalibData]) FolderEE.CheckFolder(FilePaths[(int)PlotGeneration.CalibData], "", true);
            if (isGen[(int)PlotGeneration.UseExistingModelExtraction]) FolderEE.CheckFolder(FilePaths[(int)PlotGeneration.modelData], "", true);
            if (isGen[(int)PlotGeneration.ErrStastics]) FolderEE.CheckFolder(FilePaths[(int)PlotGeneration.Stats], "", true);
        }

        private static bool TryGetExportFolder(Calibration calib, out string exportFolder)
        {
            // The EXPORT entry of the calibration paths is passed through CheckFolder; an empty
            // result means no usable export folder.
            exportFolder = FolderEE.CheckFolder(calib.Calib_Paths[(int)FolderIndex.EXPORT], "", true);
            if (!string.IsNullOrEmpty(exportFolder))
                return true;

            // With no export folder, a message is logged and false tells the caller to skip the
            // data export.
            IODiagnostic.Instance.SetText("No calibration export folder is set - skipping the data export", true);
            return false;
        }

        /// <summary>
        /// Script command: reads the ModelPath line of the section and, when that folder exists,
        /// looks the model up in the manager (the active model's manager when none is given).
        /// When LoadData is set and a different model is found, it becomes the active model.
        /// Returns true when the active model changed.
        /// </summary>
        public static bool UpdateModelPath(IniFile fi, string section, bool LoadData, ref ModelManager manager, ref Model m_model)
        {
            // TmpModel stays null when the ModelPath entry is missing or the folder does not
            // exist, so the method then returns false.
            Model TmpModel  = null;
            var modelPath   = fi.ReadString(section, "ModelPath", "");
            if (Directory.Exists(modelPath))
            {
                if (manager == null)
                {
                    // The ref parameter m_model hides the static field of the same name, so this
                    // reads the passed model's manager, and the chosen manager is written back to
                    // the caller.
                    manager = m_model.Manager;
                }
                TmpModel = manager.FindModel(modelPath);
            }
            // The same model, or a model found without LoadData, leaves m_model unchanged.
            if (LoadData && TmpModel != null && TmpModel != m_model)
            {
                m_model = TmpModel;
                return true;
            }
            return false;
        }

        //***********************************************************************************************
        //*** Auto-Generated Flux Comparison Plot
        //***********************************************************************************************
        public static void GenAutoPlot_FX(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt, bool showType = false)
        {
            int stnIdx;
            Calitype = ComparisonType.FX;
            m_model = model;

            // The used flux stations are gathered only to build the groups; the list is replaced
            // inside the loop with each group's stations.
            List<Station> cruiseStations_FX = model.CalFlux.Where(s => s.IsUsed == true).ToList();            
            Calibration calib = model.Calibration;
            List<int> groups = Get_TSGroup(model, 0, calib, cruiseStations_FX);
            if ((groups == null) || (groups.Count == 0)) return;
            GroupsIdx = groups;
            if (GroupsIdx.Count < 1) return;

            frmPlotCalibTS parTS = new frmPlotCalibTS(parent, model, model.Manager);
            parTS.LayoutFile = "CalFX_Layout.cfx";                                         // CRP File Name
            parTS.Calitype = ComparisonType.FX;
            parTS.LayoutFilter = "CalFX_Layout (*.cfx)|*.cfx";
            var TSchart = parTS.EFDC_Chart;
            ((EVRALIX.EVRALIXChart)TSchart).DateBase = model.JsonInputData.RunControl.Timing.BaseDate;
            var xAx = TSchart.PrimaryXAxis();
            var yAx = TSchart.PrimaryYAxis();
            xAx.Visible = true;
            yAx.Visible = true;
            xAx.Units = [new UnitTimeDay(), new UnitTimeDay()];
            xAx.Title.Text = "Time";

            IODiagnostic.Instance.SetText("Generating Flux Comparison...", true);
            ColorChart strColorChart = new ColorChart(false);
            string filename_FX = "";
            string filenamePlot = "";
            calib.isShowtype = showType;
            calib.UseExistingModelExtraction = isGen[(int)PlotGeneration.UseExistingModelExtraction];
            // For FX, InitCalChart's out name goes to filename_FX, while filenamePlot is filled
            // per group by PlottingStationFX.
            InitCalChart(model, calib, Calitype, groups, parTS, parent, out filename_FX);

            // Restore Layout from Old Layout CFP
            string strLayoutfile = Path.Combine(FilePaths[(int)PlotGeneration.calibPlot], "CalFX_Layout.cfx");
            string file = calib.LayoutFile[(int)Calitype - 1];
            strLayoutfile = File.Exists(file) ? file : strLayoutfile;
            UpdateLayoutTSfromfile(parTS, model, GroupsIdx, ChartTS, strLayoutfile);

            // Init Series for Stations
            foreach (var obs in model.CalFlux)
            {
                obs.IsModelLoaded = isReload ? false : obs.IsModelLoaded;
                obs.IsDataLoaded = isReload ? false : obs.IsDataLoaded;
            }
            var stnsAutoGen_FX = model.CalFlux.Where(s => s.IsUsed == true).ToList();            
            // Unlike CP and HF, FX passes isReload through to the model load.
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, stnsAutoGen_FX, ComparisonType.FX, model.Calibration.TBegin, model.Calibration.TEnd, isReload);

            // The diagnostics stopwatch is restarted and the prefix cleared, so the per-station
            // export messages below start with an empty prefix.
            IODiagnostic.Instance.Stopwatch.Restart();
            IODiagnostic.Instance.Prefix = "";
            CheckFolderAutoGen(isGen, FilePaths);
            Utilities.isEscape = false;
            for (int i = 0; i < GroupsIdx.Count; i++)
            {
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape) break;
                stnIdx = GroupsIdx[i] > 0 ? GroupsIdx[i] - 1 : 0;

                // Plotting stations
                if (stnsAutoGen_FX.Select(s => s.GrpID).Distinct().ToList().Count > 1)
                {
                    // Multi type calibration
                    cruiseStations_FX = stnsAutoGen_FX.Where(s => s.IsUsed == true && s.GrpID == stnIdx + 1).ToList();
                }
                else
                {
                    cruiseStations_FX = stnsAutoGen_FX.Where(s => s.IsUsed == true).ToList();
                }
                if ((cruiseStations_FX == null) || ((cruiseStations_FX.Count == 0))) return;

                PlottingStationFX(model, cruiseStations_FX, TSchart, i, ref filenamePlot);

                // The export path is the JPGImage folder string joined directly to the first
                // station's FileExport.
                string pltfle = FilePaths[(int)PlotGeneration.JPGImage] + cruiseStations_FX[0].FileExport;
                // For the first station of the group, when model extraction is reused and that
                // file exists, the station is marked as loaded from export. With no series on the
                // chart it is then switched off and the mark undone.
                if (!cruiseStations_FX[0].IsLoadExported)
                {
                    if (calib.UseExistingModelExtraction)
                    {
                        if (File.Exists(pltfle))
                        {
                            cruiseStations_FX[0].IsLoadExported = true;
                            // No Model data loaded, check to see if observed is exist
                            if (TSchart.Series.Count < 1)
                            {
                                cruiseStations_FX[0].IsUsed = false;
                                cruiseStations_FX[0].IsLoadExported = false;
                            }
                        }
                    }
                }

                // filename_FX becomes the group's layout key, e.g. stnIdx 0 gives "TimeSeries_1";
                // the combined data export below reuses it as "TimeSeries_1.dat".
                filename_FX = string.Format("{0}_{1}", "TimeSeries", stnIdx + 1);
                // Restore Layout 
                pltfle = Path.Combine(FilePaths[(int)PlotGeneration.JPGImage], "CalFX_Layout.cfx");
                file = calib.LayoutFile[(int)Calitype - 1];
                pltfle = File.Exists(file) ? file : pltfle;
                parTS.UpdateAxis(true, false);
                UpdateLayoutTS(parTS, model, TSchart, ChartTS, pltfle, filename_FX, i, false);
                parTS.UpdateSeriesAxis();
                parTS.UpdateSize();

                if (isGen[(int)PlotGeneration.JPGImage])
                {
                    parTS.ExportImage(System.IO.Path.Combine(FilePaths[(int)PlotGeneration.JPGImage], filenamePlot));
                    IODiagnostic.Instance.SetText($"Exported Plot: {filenamePlot}", true);
                }

                if (isGen[(int)PlotGeneration.CalibData])
                {
                    // With the each-station flag, every station in the group writes its own file
                    // named after its FileImage with a .dat extension; otherwise the chart's data
                    // is written as one file per group.
                    if (isGen[(int)PlotGeneration.CalibFXEachStation])
                    {
                        for (int s = 0; s < cruiseStations_FX.Count; s++)
                        {
                            var stn = cruiseStations_FX[s];
                            string filename = Path.ChangeExtension(stn.FileImage, ".dat");
                            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + $"Station ({s + 1}/{cruiseStations_FX.Count}): Exported Data: {filename}", true);
                            stn.ExportCalibrationTimeSeries(System.IO.Path.Combine(FilePaths[(int)PlotGeneration.CalibData], filename));
                        }
                    }
                    else
                    {
                        filename_FX = Path.GetFileNameWithoutExtension(filename_FX) + ".dat";
                        parTS.ExportToFile(Path.Combine(FilePaths[(int)PlotGeneration.CalibData], filename_FX));
                        IODiagnostic.Instance.SetText($"Exported Data: {filename_FX}", true);
                    }
                }
            }

            if (isGen[(int)PlotGeneration.ErrStastics])
            {
                // Error Statistics
                string filestats = FilePaths[(int)PlotGeneration.Stats];
                // FileOpt 1 selects an HTML report; any other value gives plain text.
                string fileext = (FileOpt == 1) ? ".htm" : ".txt";
                filename_FX = FileEE.AddPlotSuffix("calibFX_stats" + fileext);
                // The caller's FilePaths entry for Stats is replaced by the full file path, so the
                // array holds a file rather than a folder after this call.
                FilePaths[(int)PlotGeneration.Stats] = System.IO.Path.Combine(filestats, filename_FX);

                model.isCalViewMenu = false;
                // Flux statistics are computed over all used flux stations for the calibration
                // window, with isCalViewMenu cleared first.
                calib.CalibrationStatistics_FX(ViewLayerFactory.Source, model, stnsAutoGen_FX, ComparisonType.FX, false, 0, model.Calibration.TBegin, model.Calibration.TEnd);
                // The report form receives the stations, the stats file path, the Errors selection
                // and any StatFormats from the auto-generate parent.
                new frmReportsOpts(model, stnsAutoGen_FX, Calitype, FilePaths[(int)PlotGeneration.Stats], Errors, (parent as frmAutoGenerate)?.StatFormats);

                IODiagnostic.Instance.SetText($"Exported Error Statistics: {filename_FX}", true);
            }

            IODiagnostic.Instance.Done();
        }

        //***********************************************************************************************
        //*** Trans-Plot
        //***********************************************************************************************
        public static void GenAutoPlot_CR(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt, bool showType = false)
        {
            Calitype = ComparisonType.CR;
            m_model  = model;

            // With no used cruise-track stations the method returns before any setup.
            List<Station> cruiseStations_CR = model.CalTrack.Where(s => s.IsUsed == true).ToList();
            if (cruiseStations_CR.Count < 1) return;        
            
            Calibration calib               = model.Calibration;
            List<int> groups                = Get_TSGroup(model, 0, calib, cruiseStations_CR);
            if ((groups == null) || (groups.Count == 0)) return;
            GroupsIdx                       = groups;
            if (GroupsIdx.Count < 1) return;

            frmPlotCalibTS parTS    = new frmPlotCalibTS(parent, model, model.Manager);
            parTS.LayoutFile        = "CalCR_Layout.crl";                                   // CRP File Name
            parTS.Calitype          = ComparisonType.CR;
            parTS.LayoutFilter      = "CalCR_Layout (*.crl)|*.crl";
            var TSchart             = parTS.EFDC_Chart;
            ((EVRALIX.EVRALIXChart)TSchart).DateBase = model.JsonInputData.RunControl.Timing.BaseDate; 

            IODiagnostic.Instance.SetText("Generating Cruise Plots...", true);
            string filename_CR = "";
            string filenamePlot = "";
            calib.isShowtype = showType;
            // A Cruise object is created only when the calibration has none, and it reads the
            // track station file only when that file exists.
            if (calib.Cruise == null)
            {
                calib.Cruise = new Cruise(model);
            }
            calib.UseExistingModelExtraction = isGen[(int)PlotGeneration.UseExistingModelExtraction];
            if (System.IO.File.Exists(calib.CalTrackStationFile))
            {
                calib.Cruise.GetStation(calib.CalTrackStationFile);
            }
            // Init Calib Chart
            InitCalChart(model, calib, Calitype, groups, parTS, parent, out filename_CR);

            // Restore Layout from Old Layout CRP
            string strLayoutfile = Path.Combine(FilePaths[(int)PlotGeneration.calibPlot], "CalCR_Layout.crl");
            string file = model.Calibration.LayoutFile[(int)Calitype - 1];
            strLayoutfile = File.Exists(file) ? file : strLayoutfile;
            UpdateLayoutTSfromfile(parTS, model, GroupsIdx, ChartTS, strLayoutfile);

            // Init Series for Stations
            foreach (var obs in model.CalTrack)
            {
                obs.IsModelLoaded = isReload ? false : obs.IsModelLoaded;
                obs.IsDataLoaded = isReload ? false : obs.IsDataLoaded;
            }
            // Chart comments are cleared once before loading; per-station picture comments are
            // rebuilt inside the loop.
            TSchart.Comments.Clear();
            var stnsAutoGen_CR = model.CalTrack.Where(s => s.IsUsed == true).ToList();
            // The cruise load always passes true for the last argument, whatever isReload is.
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, stnsAutoGen_CR, ComparisonType.CR, model.Calibration.TBegin, model.Calibration.TEnd, true);

            CheckFolderAutoGen(isGen, FilePaths);
            Utilities.isEscape = false;
            // CR loops over used stations, not over groups, so one plot is made per station.
            for (int i = 0; i < stnsAutoGen_CR.Count; i++)
            {
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape) break;

                if (stnsAutoGen_CR[i].IsUsed)
                {
                    int stnIdx = i;
                    Station stn = stnsAutoGen_CR[stnIdx];
                    if (stn == null) return;
                    IODiagnostic.Instance.Prefix = $"Station '{stn.Name}': ";                
                    IODiagnostic.Instance.Prefix = "";
                    // Each pass reattaches the chart to the form and sets its selection to the
                    // calibration's Cruise before PlottingStationCR draws the station.
                    TSchart.Parent = parTS;
                    ((EVRALIX.EVRALIXChart)TSchart).Selection = calib.Cruise;
                    PlottingStationCR(model, stn, TSchart, i, ref filename_CR);

                    // Picture comments are rebuilt only when the station has a result.
                    if (stn.Result != null)
                    {
                        parTS.RemovePicComments();
                        TSchart.Invalidate();
                        parTS.InitPicComments();
                    }

                    // The layout key uses the 1-based station position, e.g. i 0 gives
                    // "TimeSeries_1"; the image itself is named by filename_CR from
                    // PlottingStationCR.
                    filenamePlot = string.Format("{0}_{1}", "TimeSeries", stnIdx + 1);
                    // Restore Layout 
                    string pltfle = Path.Combine(EVRALIX.EFDC.FolderEE.CheckFolder(model.WorkPath, "#calib_plots\\", true), "CalCR_Layout.crl");
                    file = model.Calibration.LayoutFile[(int)Calitype - 1];
                    pltfle = File.Exists(file) ? file : pltfle;
                    parTS.UpdateAxis(true, false);
                    UpdateLayoutTS(parTS, model, TSchart, ChartTS, pltfle, filenamePlot, i, false);
                    parTS.UpdateSeriesAxis();
                    parTS.UpdateSize();

                    if (isGen[(int)PlotGeneration.JPGImage])
                    {
                        parTS.ExportImage(System.IO.Path.Combine(FilePaths[(int)PlotGeneration.JPGImage], filename_CR));
                        IODiagnostic.Instance.SetText($"Exported Plot: {filename_CR}", true);
                    }

                    if (isGen[(int)PlotGeneration.CalibData])
                    {
                        if (isGen[(int)PlotGeneration.CalibFXEachStation])
                        {
                            // filename_CR is overwritten with the data file name and passed by
                            // reference to PlottingStationCR on the next pass.
                            filename_CR = Path.ChangeExtension(stn.FileImage, ".dat");
                            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + $"Station ({stnIdx + 1}/{cruiseStations_CR.Count}): Exported Data: {filename_CR}", true);
                            stn.ExportCalibrationTimeSeries(System.IO.Path.Combine(FilePaths[(int)PlotGeneration.CalibData], filename_CR));
                        }
                        else
                        {
                            filename_CR = Path.GetFileNameWithoutExtension(filename_CR) + ".dat";
                            parTS.ExportToFile(Path.Combine(FilePaths[(int)PlotGeneration.CalibData], filename_CR));
                            IODiagnostic.Instance.SetText($"Exported Data: {filename_CR}", true);
                        }
                    }
                }
            }

            if (isGen[(int)PlotGeneration.ErrStastics])
            {
                // Error Statistics
                FolderEE.CheckFolder(model.WorkPath, "#calib_stats\\", true);
                string fileext = (FileOpt == 1) ? ".htm" : ".txt";
                filename_CR = FileEE.AddPlotSuffix("calibCR_stats" + fileext);

                model.isCalViewMenu = false;
                // Cruise statistics use the time-series statistics routine with ComparisonType.CR
                // over all used track stations.
                calib.CalibrationStatistics_TS(ViewLayerFactory.Source, model, stnsAutoGen_CR, ComparisonType.CR, false, 0, model.Calibration.TBegin, model.Calibration.TEnd);
                new frmReportsOpts(model, stnsAutoGen_CR, ComparisonType.CR, System.IO.Path.Combine(FilePaths[(int)PlotGeneration.Stats], filename_CR), Errors, (parent as frmAutoGenerate)?.StatFormats);

                IODiagnostic.Instance.SetText($"Exported Error Statistics: {filename_CR}", true);
            }
            IODiagnostic.Instance.Done();
        }
#endregion
    }
}
