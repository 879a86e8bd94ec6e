/*
 * Loads saved chart layouts from INI-style layout files into calibration time-series and
 * vertical-profile plot forms, and drives batch generation of time-series plots, data files and
 * error-statistics reports. GenAutoPlot_TS builds the form, initialises its charts, picks a layout
 * file and calls UpdateLayoutTSfromfile, which reads a shared layout and then one numbered section
 * per station group through ReadStationLayouts. It then loads model results and passes every group
 * to ProcessCalibTSData, which plots, applies the layout, exports and finally writes statistics.
 * These methods share class-level state (Calitype, m_model, GroupsIdx, ChartTS, TS_General.CalTS)
 * and the Utilities.isEscape cancel flag. Layouts must be read before processing, because the
 * per-chart IsSettingLoaded flags set there decide whether axis styles are reapplied later.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EEChart;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        /// <summary>
        /// Builds a parallel array of the same length in which each non-null entry is replaced by a
        /// new UnitDimensionless filled from it through GetUnits. Null entries stay null, and a
        /// null array returns null.
        /// </summary>
        private static Units[] CopyUnits(Units[] units)
        {
            if (units == null) return null;
            return units.Select(unit =>
            {
                if (unit == null) return null;
                Units copy = new EVRALIX.Common.UnitConversion.UnitDimensionless();
                copy.GetUnits(unit);
                return copy;
            }).ToArray();
        }

        /// <summary>
        /// Writes plotted entries back into units by index, covering only the shorter of the two
        /// lengths. For example, with 3 units and 2 plotted, only indices 0 and 1 are replaced.
        /// References are assigned, not copied, and nothing changes if either array is null.
        /// </summary>
        private static void RestoreUnits(Units[] units, Units[] plotted)
        {
            if (units == null || plotted == null) return;
            for (int i = 0; i < units.Length && i < plotted.Length; i++)
                units[i] = plotted[i];
        }

        /// <summary>
        /// When sender is not a frmPlotCalibTS, the form-level control state is skipped and a null
        /// form is passed on, so only per-chart layouts are read. Any exception is swallowed here:
        /// the status text is cleared and the message goes to the console.
        /// </summary>
        public static void UpdateLayoutTSfromfile(object sender, Model model, List<int> groupsIdx, List<EFDCChart> calLay, string fileName)
        {
            try
            {
                frmPlotCalibTS form = sender as frmPlotCalibTS;
                IniFile fi = new IniFile(fileName);
                if (form != null)
                    fi.ReadControl(form, "TimeSeries", "Form.CTL");
                // The array is sized to the enum's member count so each LoadLayoutOptions value,
                // cast to int, indexes its own flag. Only chart info and the X custom minimum are
                // enabled for time series; every other option stays false.
                bool[] layoutopts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                layoutopts[(int)LoadLayoutOptions.chartinfo] = true;
                layoutopts[(int)LoadLayoutOptions.XCustomValues_min] = true;
                ReadStationLayouts(fi, "TimeSeries", form, groupsIdx, calLay, layoutopts);
            }
            catch (Exception er)
            {
                IODiagnostic.Instance.SetText(string.Empty, false);
                Console.WriteLine("Error loading layout settings:\n" + er.Message, "Error");
            }
        }

        /// <summary>
        /// For each chart in calLay, the section number is groupsIdx[i], or i + 1 when groupsIdx is
        /// null or too short. For example, with section "TimeSeries", groupsIdx [3,5] and three
        /// charts, the sections read are TimeSeries_3, TimeSeries_5 and TimeSeries_3, because the
        /// third chart falls back to i + 1 = 3.
        /// </summary>
        public static void ReadStationLayouts(IniFile fi, string tsSection, frmPlotCalibTS form, List<int> groupsIdx, List<EFDCChart> calLay,
            bool[] layoutOpts)
        {
            try
            {
                // The shared layout is read once, before any per-chart section, and does not
                // depend on them.
                if (form != null)
                    form.SharedLayout = ReadSharedLayout(fi, tsSection, layoutOpts);

                for (int i = 0; i < calLay.Count; i++)
                {
                    // Cancelling stops the loop, so charts after that point keep whatever
                    // IsSettingLoaded value they already had.
                    if (Utilities.AskToESC("Loading Layouts") || Utilities.isEscape) break;
                    int sec = (groupsIdx != null && groupsIdx.Count > i) ? groupsIdx[i] : i + 1;

                    string sTS = $"{tsSection}_{sec}";
                    var vTS = fi.ReadSection(sTS);
                    // Fallback: when the numbered section is empty, the values are read from the
                    // bare section name. Whether anything is present is judged by the ".Legend"
                    // section, though, not by the bare section.
                    if (vTS.Count <= 0)
                    {
                        sTS = tsSection;
                        vTS = fi.ReadSection($"{tsSection}.Legend");
                    }

                    EFDCChart c = calLay[i];
                    // A section that has entries but reports zero series and is not flagged IsInit
                    // is treated as empty, so that chart ends up marked as not loaded.
                    if (vTS.Count > 0 && fi.ReadInteger(sTS, "nSeries", 0) == 0 && !fi.ReadBoolean(sTS, "IsInit", false))
                        vTS.Clear();

                    if (vTS.Count > 0)
                    {
                        IODiagnostic.Instance.SetText("Load layout setting for " + sTS);
                        Application.DoEvents();
                        c.isClearData = true;   //load axis settings, log axis and time axis have to be set before loading numerical values, but not good

                        // The clear-data flag stays on only for the duration of ReadIniFile.
                        // Afterwards IsInit false and LoadLayout mark the chart so that later
                        // layout application uses the loaded options.
                        c.ReadIniFile(fi, sTS, layoutOpts);
                        c.IsSettingLoaded = true;
                        c.isClearData = false;
                        c.IsInit = false;
                        c.LayoutOpts = ApplyLayoutOption.LoadLayout;
                        IODiagnostic.Instance.SetText(string.Empty, false);
                    }
                    else
                        c.IsSettingLoaded = false;
                }
            }
            catch (Exception e)
            {
                // An exception part-way through leaves charts already processed loaded and the
                // remaining ones unchanged.
                IODiagnostic.Instance.SetText(string.Empty, false);
                Console.WriteLine("Error loading layout settings:\n" + e.Message, "Error");
            }
        }

        /// <summary>
        /// Unlike the time-series path, the three option flags come from calib.LayoutOpts[0..2],
        /// which must therefore hold at least three entries. There is no try/catch here, so read
        /// errors reach the caller.
        /// </summary>
        public static void UpdateLayoutVPfromfile(object sender, Calibration calib, List<int> GroupsIdx, List<MultiChart> CalLay, string strFileName)
        {
            frmPlotCalibVP form = sender as frmPlotCalibVP;
            IniFile fi = new IniFile(strFileName);
            if (form != null)
                fi.ReadControl(form, "VProfile", "Form.CTL");
            bool[] layoutopts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            layoutopts[(int)LoadLayoutOptions.chartinfo] = calib.LayoutOpts[0];
            layoutopts[(int)LoadLayoutOptions.XCustomValues_min] = calib.LayoutOpts[1];
            layoutopts[(int)LoadLayoutOptions.YCustomValues_min] = calib.LayoutOpts[2];
            ReadProfileLayouts(fi, "VProfile", form, GroupsIdx, CalLay, layoutopts);
        }

        /// <summary>
        /// Before reading, each MultiChart is given at least one empty EFDCChart. The section is
        /// then resolved in order: the numbered section, then the bare section name if a ".Legend"
        /// section exists, otherwise "ChartLayout". If none of these is found, the chart is marked
        /// not loaded.
        /// </summary>
        public static void ReadProfileLayouts(IniFile fi, string profileSection, frmPlotCalibVP form, List<int> GroupsIdx, List<MultiChart> CalLay,
            bool[] layoutOpts)
        {
            if (form != null)
                form.SharedLayout = ReadSharedProfileLayout(fi, profileSection, layoutOpts);

            for (int i = 0; i < CalLay.Count; i++)
            {
                if (Utilities.AskToESC("Loading Layouts") || Utilities.isEscape) break;
                var multiChart = CalLay[i];

                if (multiChart.ListCharts == null || multiChart.ListCharts.Count < 1)
                {
                    multiChart.ListCharts = new List<EFDCChart>();
                    multiChart.ListCharts.Add(new EFDCChart());
                }

                // Same group numbering as the time-series path: GroupsIdx[i] when available, else
                // i + 1.
                int sec = (GroupsIdx != null && i < GroupsIdx.Count) ? GroupsIdx[i] : i + 1;
                string sVP = string.Format("{0}_{1}", profileSection, sec);
                if (fi.ReadSection(sVP).Count == 0)
                {
                    //Because Buoyancy has a uniform format
                    sVP = fi.ReadSection(profileSection + ".Legend").Count > 0 ? profileSection : "ChartLayout";
                    // The fallback name is checked for content itself. When only the ".Legend"
                    // section has entries and the bare section is empty, no section is used.
                    if (fi.ReadSection(sVP).Count == 0)
                        sVP = null;
                }
                if (sVP != null)
                {
                    IODiagnostic.Instance.SetText("Loading setting for " + sVP);
                    multiChart.ReadIniFile(fi, sVP, layoutOpts);
                    multiChart.IsSettingLoaded = true;
                    multiChart.IsInit = false;
                    multiChart.LayoutOpts = ApplyLayoutOption.LoadLayout;
                }
                else
                    multiChart.IsSettingLoaded = false;
            }
        }


        /// <summary>
        /// Applies the stored layout slot Idx to the live chart Mcharts, and returns without doing
        /// anything when the list is empty or Idx is past its end. A slot with no loaded settings
        /// is first built from Mcharts and marked initialised. Only loaded slots are applied back.
        /// The form must be non-null, since it is updated unconditionally at the end.
        /// </summary>
        public static void UpdateLayout(Calibration calib, MultiChart Mcharts, List<MultiChart> CalLayMT, string Calfilter, string Section, int Idx, frmPlotCalibVP form, Form parent)
        {
            if (CalLayMT.Count < 1 || Idx >= CalLayMT.Count)
                return;

            if (!CalLayMT[Idx].IsSettingLoaded)
            {
                // The slot is rebuilt when it has no chart list or its first chart has no series.
                // A fresh chart then receives a new series filled through Set_Properties from each
                // series of Mcharts' first chart.
                if (CalLayMT[Idx].ListCharts == null || CalLayMT[Idx].ListCharts[0].Series.Count < 1)
                {
                    CalLayMT[Idx].ListCharts = new List<EFDCChart>();
                    EFDCChart c = new EFDCChart();
                    c.Series.Clear();
                    if (Mcharts.ListCharts != null && Mcharts.ListCharts.Count > 0)
                    {
                        foreach (EFDCSeries s in Mcharts.ListCharts[0].Series)
                        {
                            EFDCSeries newS = new EFDCSeries();
                            newS.Set_Properties(s, true, true);
                            c.Series.Add(newS);
                        }
                    }
                    // The watermark paint handler is attached only when the parent form is
                    // frmMain.
                    if (parent is frmMain)
                        c.PostPaint += new EventHandler<PaintEventArgs>(DemoWatermark.DrawWaterMark);
                    CalLayMT[Idx].ListCharts.Add(c);
                }

                if (CalLayMT[Idx].ListCharts.Count > 0 && CalLayMT[Idx].ListCharts.Count > 0)
                    CalLayMT[Idx].SetSetting(Mcharts, 1, true, false, false, true);
                if (!CalLayMT[Idx].IsInit)
                    CalLayMT[Idx].IsInit = true;
            }
            // Only slots whose settings came from a file are applied. A slot initialised from
            // Mcharts just above is not pushed back.
            if (Mcharts.ListCharts != null && CalLayMT[Idx].ListCharts != null && CalLayMT[Idx].IsSettingLoaded)
            {
                // Layouts read from a file honour the user's three calibration layout options. Any
                // other slot applies the first two roles and never the third.
                if (CalLayMT[Idx].LayoutOpts == ApplyLayoutOption.LoadLayout)
                {
                    Mcharts.ApplyLayoutByRole(CalLayMT[Idx], calib.LayoutOpts[0], calib.LayoutOpts[1], calib.LayoutOpts[2]);
                }
                else
                {
                    Mcharts.ApplyLayoutByRole(CalLayMT[Idx], true, true, false);
                }
            }

            Mcharts.MainTitle.ShowGeneratedUnlessTyped();
            Mcharts.SubTitle.ShowGeneratedUnlessTyped();

            form.UpdateTicks();

            // A full refresh is forced only when the form is maximised. The chart is always
            // invalidated below after CalVP is set.
            if (form.WindowState == FormWindowState.Maximized)
                form.Refresh();

            // The form receives the whole layout list by reference, not a copy.
            form.CalVP = CalLayMT;
            form.MTChart.Invalidate();
        }

        /// <summary>
        /// FilePaths is indexed as follows: [0] plot images and the default HF layout folder, [1]
        /// data files, [2] statistics, [4] the default time-series layout folder. Generation stops
        /// silently when no station group is found. Calitype, m_model and GroupsIdx are class-level
        /// state set here for the later steps.
        /// </summary>
        public static void GenAutoPlot_TS(Form parent, Model model, bool[] isGen, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt, bool showType = false)
        {
            IODiagnostic.Instance.SetText("Generating Time Series Comparison...");
            Calitype = ComparisonType.TS;
            m_model = model;

            var Stations = model.CalTS.Where(s => s.IsUsed).ToList();
            var calib = model.Calibration;
            var groupsIdx = Get_TSGroup(model, 0, calib, Stations);
            if (groupsIdx == null || groupsIdx.Count == 0) return;
            GroupsIdx = groupsIdx;

            if (GroupsIdx.Count < 1)
                return;

            EVRALIX.frmPlotCalibTS form = new frmPlotCalibTS(parent, model, model.Manager);

            form.LayoutFile = "CalTS_Layout.cts";
            form.Calitype = ComparisonType.TS;
            form.LayoutFilter = "CalTS_Layout (*.cts)|*.cts";
            calib.isShowtype = showType;
            // isGen[2] decides whether existing model extractions are reused instead of extracted
            // again.
            calib.UseExistingModelExtraction = isGen[2];

            form.EFDC_Chart.UpdateSize = false;
            Utilities.isEscape = false;

            string LayoutFile = "";
            InitCalChart(model, calib, Calitype, groupsIdx, form, parent, out LayoutFile);


            //Update layout for plots
            string sLayoutTS = Path.Combine(FilePaths[4], "CalTS_Layout.cts");
            string fileName = calib.LayoutFile[0];
            // The calibration's own layout file wins when it exists. Otherwise CalTS_Layout.cts in
            // FilePaths[4] is used, even if that file is absent.
            sLayoutTS = File.Exists(fileName) ? fileName : sLayoutTS;
            UpdateLayoutTSfromfile(form, model, GroupsIdx, ChartTS, sLayoutTS);

            // With isReload every station, used or not, is marked as needing both model and
            // measured data again. Without it the flags are left as they are.
            foreach (Station s in model.CalTS)
            {
                s.IsModelLoaded = !isReload && s.IsModelLoaded;
                s.IsDataLoaded = !isReload && s.IsDataLoaded;
            }
            // The used-station list is taken again after chart initialisation and layout loading,
            // then model results are loaded for the TBegin to TEnd window.
            var stations = model.CalTS.Where(s => s.IsUsed).ToList();
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, stations, ComparisonType.TS, calib.TBegin, calib.TEnd, false);
            // Every group from 0 to GroupsIdx.Count is processed. Statistics formats are passed
            // only when the parent is a frmAutoGenerate, otherwise null.
            ProcessCalibTSData(calib, model, GroupsIdx, stations, isGen, FilePaths, Errors, FileOpt, form, form.EFDC_Chart, 0, GroupsIdx.Count, (parent as frmAutoGenerate)?.StatFormats);
            IODiagnostic.Instance.Done();
        }

        //Process Station
        // Find nStations for current plot layout and number of plots
        // isGen auto export(0), auto files(1), isGen (2), isGen (3), isGen report (last)
        private static void ProcessCalibHFData(Calibration calb, Model m_model, List<int> GroupsIdx, List<Station> Stations, bool[] isGen, string[] FilePaths, bool[] Errors, int FileOpt, frmPlotCalibTS form, EFDCChart chart, int i1, int i2, string[] formats = null)
        {
            // Same flow as the time-series variant, with these differences: groups are handled as
            // zero-based indices, the reuse-extraction flag and the form's comparison type go to
            // the plotting call, and layouts come from CalHF_Layout.chf or calb.LayoutFile[3] into
            // ChartTS. The number of segments is computed inline with no minimum, so a split group
            // whose spans are all zero produces no plots.
            CheckFolderAutoGen(isGen, FilePaths);
            int stnIdx;
            List<Station> stns = new List<Station>();
            string sFilename, sName;
            for (int i = i1; i < i2; i++)
            {
                if (Utilities.AskToESC("Processing Data") || Utilities.isEscape) break;
                // For example, GroupsIdx[i] = 4 gives stnIdx 3, selecting GrpID 4 and section
                // TimeSeries_4. A value of 0 or less falls back to group 1.
                stnIdx = (GroupsIdx[i] > 0) ? GroupsIdx[i] - 1 : 0;
                // Find the first station, import data & result time series.  Do not export unless set
                if (Stations.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList().Count() > 1)
                    stns = Stations.Where(s => s.IsUsed && s.GrpID == stnIdx + 1).ToList();
                else
                    stns = Stations.Where(s => s.IsUsed).ToList();

                // An empty group returns from the whole method rather than skipping ahead, so
                // later groups and the statistics step are not run.
                if (stns == null || stns.Count == 0)
                    return;

                // The export directory and the file name are joined without a separator. The name
                // is passed by ref below, so the plotting call may replace it.
                sFilename = FilePaths[1] + stns[0].FileExport;
                int np = 0;
                if (calb.isSplit)
                {
                    foreach (Station st in stns)
                    {
                        double totalDuration = 0;
                        // Consider that measured data may cover a longer duration and begin/end date. Set this so timeseries doesn't cut measured data off at end of model simulation
                        if (st.Data != null && st.Data.Data.Count > 0)
                            totalDuration = st.Data.Data[st.Data.Data.Count - 1].X - st.Data.Data[0].X;
                        // The segment count is the largest ceiling of span divided by Duration
                        // over data and result of every station. For example, a data span of 10
                        // and a result span of 7 with Duration 3 give ceil(3.33) = 4 and
                        // ceil(2.33) = 3, so np = 4.
                        np = Math.Max(np, (int)Math.Ceiling(totalDuration / calb.Duration));

                        if (st.Result != null && st.Result.Data.Count > 0)
                            totalDuration = st.Result.Data[st.Result.Data.Count - 1].X - st.Result.Data[0].X;
                        np = Math.Max(np, (int)Math.Ceiling(totalDuration / calb.Duration));
                    }
                }
                else
                {
                    np = 1;
                }

                for (int p = 0; p < np; p++)
                {
                    int Rs;
                    // Segments are numbered from 1 in the plotting call.
                    PlottingStationTS(m_model, stns, form.Calitype, chart, i, ref sFilename, out Rs, calb.isSplit, calb.Duration, p + 1, false, calb.UseExistingModelExtraction);

                    // When an existing extraction file is reused, the first station is marked as
                    // loaded from export. If that produced no series at all, the station is
                    // disabled and unmarked.
                    if (calb.UseExistingModelExtraction && File.Exists(sFilename))
                    {
                        stns[0].IsLoadExported = true;
                        if (chart.Series.Count < 1)
                        {
                            stns[0].IsUsed = false;
                            stns[0].IsLoadExported = false;
                        }
                    }

                    ///Update layout for plot
                    sName = string.Format("{0}_{1}", "TimeSeries", stnIdx + 1);
                    string sLayout = "";
                    sLayout = Path.Combine(FilePaths[0], "CalHF_Layout.chf");
                    string fileName = calb.LayoutFile[3];
                    sLayout = File.Exists(fileName) ? fileName : sLayout;
                    // The axis is updated before the layout is applied, and again afterwards,
                    // together with series axes, only when that chart's layout was actually loaded
                    // from file.
                    form.UpdateAxis(Calitype != ComparisonType.FX);
                    UpdateLayoutTS(form, m_model, chart, ChartTS, sLayout, sName, i);
                    //Change station value axis style
                    if (i < ChartTS.Count)
                        if (ChartTS[i].IsSettingLoaded)
                        {

                            form.UpdateAxis(Calitype != ComparisonType.FX);
                            form.UpdateSeriesAxis();
                        }

                    //For picture
                    if (form.Calitype == ComparisonType.CP)
                    {
                        form.RemovePicComments();
                        form.InitPicComments();
                    }

                    if (isGen[0]) //Export Auto Plots
                    {
                        IODiagnostic.Instance.Prefix = calb.isShowtype ? (ComparisonType.HF).GetDescription() + ": " : "";
                        IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Station ({0}/{1}): Exported Plot: {2}", i + 1, GroupsIdx.Count, sFilename));
                        form.ExportImage(Path.Combine(FilePaths[0], sFilename), false, false);
                    }
                    if (isGen[1]) //File export
                    {
                        // With isGen[5], one .dat file per station is written, named after its
                        // image file. Otherwise the whole chart goes to a single .dat file named
                        // after the plot.
                        if (isGen[5])
                        {
                            FolderEE.CheckFolder(FilePaths[1], "", true);

                            for (int j = 0; j < stns.Count; j++)
                            {
                                Station stn = stns[j];

                                sFilename = Path.ChangeExtension(stn.FileImage, ".dat");
                                IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", j + 1, stns.Count, sFilename));
                                stn.ExportCalibrationTimeSeries(Path.Combine(FilePaths[1], sFilename));
                            }
                        }
                        else
                        {
                            sFilename = Path.GetFileNameWithoutExtension(sFilename) + ".dat";
                            form.ExportToFile(Path.Combine(FilePaths[1], sFilename));
                            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", i + 1, GroupsIdx.Count, sFilename));
                        }
                    }
                }
            }

            // Statistics run once, after all groups, over every used HF station rather than only
            // the stations of the processed groups. FileOpt 1 selects .htm, any other value .txt.
            if (isGen[3]) //Error statistics
            {
                string extn = (FileOpt == 1) ? ".htm" : ".txt";
                sFilename = FileEE.AddPlotSuffix("calibHF_stats" + extn);

                m_model.isCalViewMenu = false;

                stns = m_model.CalHF.Where(s => s.IsUsed).ToList();
                calb.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, stns, ComparisonType.HF, false, 0, m_model.Calibration.TBegin, m_model.Calibration.TEnd);

                new frmReportsOpts(m_model, stns, ComparisonType.HF, Path.Combine(FilePaths[2], sFilename), Errors, formats);

                IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Exported Error Statistics: {0}", sFilename));
            }
        }

        /// <summary>
        /// Mirrors the HF variant, with these differences: group numbers are used directly as
        /// GrpID, the segment count comes from GetNumberOfSteps and is therefore at least 1, the
        /// plotting call always uses the TS type with extraction reuse off, and layouts come from
        /// calb.LayoutFile[0] or CalTS_Layout.cts in FilePaths[0] into TS_General.CalTS.
        /// </summary>
        private static void ProcessCalibTSData(Calibration calb, Model m_model, List<int> GroupsIdx, List<Station> Stations, bool[] isGen, string[] FilePaths, bool[] Errors, int FileOpt, frmPlotCalibTS form, EFDCChart chart, int i1, int i2, string[] formats = null)
        {
            CheckFolderAutoGen(isGen, FilePaths);
            int stnIdx;
            List<Station> stns = new List<Station>();
            string sFilename;
            string sName;
            for (int i = i1; i < i2; i++)
            {
                if (Utilities.AskToESC("Processing Data") || Utilities.isEscape) break;
                // For example, GroupsIdx[i] = 5 selects GrpID 5 and section TimeSeries_5, while 0
                // or a negative value selects group 1.
                stnIdx = (GroupsIdx[i] > 0) ? GroupsIdx[i] : 1;
                // Find the first station, import data & result time series.  Do not export unless set
                if (Stations.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList().Count() > 1)
                {
                    stns = Stations.Where(s => s.IsUsed && s.GrpID == stnIdx).ToList();
                }
                else
                    stns = Stations.Where(s => s.IsUsed).ToList();

                if (stns == null || stns.Count == 0)
                { return; }
                sFilename = FilePaths[1] + stns[0].FileExport;
                int np = calb.isSplit ? GetNumberOfSteps(stns, calb.Duration) : 1;
                for (int p = 0; p < np; p++)
                {
                    // The returned count is discarded, and sFilename may be changed by the call.
                    PlottingStationTS(m_model, stns, ComparisonType.TS, chart, i, ref sFilename, out _, calb.isSplit, calb.Duration, p + 1, false, false);
                    if (calb.UseExistingModelExtraction && File.Exists(sFilename))
                    {
                        stns[0].IsLoadExported = true;
                        if (chart.Series.Count < 1)
                        {
                            stns[0].IsUsed = false;
                            stns[0].IsLoadExported = false;
                        }
                    }
                    ///Update layout for plot
                    sName = string.Format("{0}_{1}", "TimeSeries", stnIdx);
                    string sLayout = "";
                    sLayout = Path.Combine(FilePaths[0], "CalTS_Layout.cts");
                    string fileName = calb.LayoutFile[0];
                    sLayout = File.Exists(fileName) ? fileName : sLayout;
                    form.UpdateAxis(Calitype != ComparisonType.FX);
                    UpdateLayoutTS(form, m_model, chart, TS_General.CalTS, sLayout, sName, i);
                    //Change station value axis style
                    if (i < TS_General.CalTS.Count)
                        if (TS_General.CalTS[i].IsSettingLoaded)
                        {

                            form.UpdateAxis(Calitype != ComparisonType.FX);
                            form.UpdateSeriesAxis();
                        }

                    //For picture
                    if (form.Calitype == ComparisonType.CP)
                    {
                        form.RemovePicComments();
                        form.InitPicComments();
                    }

                    if (isGen[0])  //Export Auto Plots
                    {
                        IODiagnostic.Instance.Prefix = calb.isShowtype ? (ComparisonType.TS).GetDescription() + ": " : "";
                        IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Station ({0}/{1}): Exported Plot: {2}", i + 1, GroupsIdx.Count, sFilename));
                        form.ExportImage(Path.Combine(FilePaths[0], sFilename), false, false);
                    }
                    if (isGen[1])  //File export
                    {
                        // The same per-station or whole-chart choice as the HF path, writing into
                        // FilePaths[1].
                        if (isGen[5])
                        {
                            FolderEE.CheckFolder(FilePaths[1], "", true);

                            for (int j = 0; j < stns.Count; j++)
                            {
                                Station stn = stns[j];

                                sFilename = Path.ChangeExtension(stn.FileImage, ".dat");


                                IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", j + 1, stns.Count, sFilename));
                                stn.ExportCalibrationTimeSeries(Path.Combine(FilePaths[1], sFilename));
                            }
                        }
                        else
                        {
                            sFilename = Path.GetFileNameWithoutExtension(sFilename) + ".dat";
                            form.ExportToFile(Path.Combine(FilePaths[1], sFilename));
                            IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", i + 1, GroupsIdx.Count, sFilename));
                        }
                    }
                }
            }

            // Writes one report over all used time-series stations to FilePaths[2], with the plot
            // suffix added to the name.
            if (isGen[3]) //Error statistics
            {
                string extn = (FileOpt == 1) ? ".htm" : ".txt";
                sFilename = FileEE.AddPlotSuffix("calibTS_stats" + extn);
                m_model.isCalViewMenu = false;
                stns = m_model.CalTS.Where(s => s.IsUsed).ToList();
                calb.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, stns, ComparisonType.TS, false, 0, m_model.Calibration.TBegin, m_model.Calibration.TEnd);
                new frmReportsOpts(m_model, stns, ComparisonType.TS, Path.Combine(FilePaths[2], sFilename), Errors, formats);

                IODiagnostic.Instance.SetText(IODiagnostic.Instance.Prefix + string.Format("Exported Error Statistics: {0}", sFilename));
            }
        }

        // Number of plots to generate
        private static int GetNumberOfSteps(List<Station> stations, double duration)
        {
            // Returns the largest ceiling of span divided by duration over each station's data and
            // result. For example, spans of 5 and 12 with duration 5 give 1 and 3, so 3 plots.
            int numPlots = 0;
            foreach (Station s in stations)
            {
                double totalDuration = 0;
                // Consider that measured data may cover a longer duration and begin/end date. Set this so timeseries doesn't cut measured data off at end of model simulation
                if (s.Data?.Data?.Count > 0)
                {
                    totalDuration = s.Data.Data.Last().X - s.Data.Data.First().X;
                    // The count is the largest over every station's data and result spans.
                    numPlots = Math.Max(numPlots, (int)Math.Ceiling(totalDuration / duration));
                }

                if (s.Result?.Data?.Count > 0)
                {

                    totalDuration = s.Result.Data.Last().X - s.Result.Data.First().X;
                    numPlots = Math.Max(numPlots, (int)Math.Ceiling(totalDuration / duration));
                }
            }
            // When no station has any data, or every span is zero, one plot is still produced.
            return numPlots <= 0 ? 1 : numPlots;
        }

    }
}
