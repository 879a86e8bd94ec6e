/*
 * Builds calibration comparison charts, exports saved plots to image files in batch, and saves or
 * restores chart layouts in ini-style files. PlottingStationCR fills one chart with a station's
 * model and data series and adds a box of error statistics. The GenAutoSP methods each walk one
 * kind of saved-plot list: for every used plot whose ini file exists, they load it into a view
 * form, set the time to the model base date plus the plot's day offset, and write a PNG into
 * FilePaths[2]. SaveLayoutToFile writes a header, form state, group list and one section per
 * chart, which UpdateLayoutTSfromfile and UpdateLayoutVPfromfile read back while setting
 * IsSettingLoaded. UpdateLayoutTS and UpdateLayout use that flag to choose whether settings are
 * copied from the live chart into the layout or from the layout into the chart. GenAutoPlot_TS
 * chains grouping, form setup, optional layout loading, flag reset, model loading and data
 * processing for time series.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// class to plot calibration time series
    /// </summary>
    public partial class EE_Calibration

    {
        #region Plotting Results

        /// <summary>
        /// update chart for station 
        /// </summary>
        /// <param name="model"></param>
        /// <param name="stn"></param>
        /// <param name="chart"></param>
        public static void PlottingStationCR(Model model, Station stn, EFDCChart chart, int n, ref string fileName, IODiagnostic m_diag)
        {
            // A null station returns before anything is touched, so the chart and the caller's
            // fileName keep their previous state.
            if (stn == null) return;

            // The X axis accessor is called and its result discarded; only the primary Y axis is
            // kept for units and title.
            chart.PrimaryXAxis();
            var axis = chart.PrimaryYAxis();
            // fileName is cleared first and set to the station's image file only after both series
            // are added.
            fileName = "";
            chart.Series.Clear();
            // The file names are refreshed for the CR comparison type before FileImage and
            // FileExport are read further down, so this call must stay ahead of them.
            stn.UpdateFileName(ComparisonType.CR, "");
            axis.UnitSystem = stn.Parameter.UnitSystem;
            // Units are copied for two slots, and only when both arrays exist. A null axis slot
            // first gets a dimensionless unit so GetUnits has a target. A null parameter slot
            // leaves the axis unit unchanged.
            if (axis.Units != null && stn.Parameter.Units != null)
                for (int i = 0; i < 2; i++)
                {
                    if (axis.Units[i] == null) axis.Units[i] = new UnitDimensionless();
                    if (stn.Parameter.Units[i] != null) axis.Units[i].GetUnits(stn.Parameter.Units[i]);
                }
            // This title is provisional: growth factor stations get a fixed text, and once the
            // series are added the title becomes the parameter name whenever a parameter is set.
            axis.Title.Text = Calibration.GetParName(model, stn);
            if (stn.Parameter != null && stn.Parameter.ID == Parameters.WQ_Growth_Factor)
            {
                axis.Title.Text = "Growth Factor";
            }

            var analyticOption = Station.GetLayerOption(stn);
            // An empty class name gives an empty suffix. Otherwise the suffix is ", " plus the
            // name, so a class named "Layer 1" gives ", Layer 1".
            string title = (Calibration.GetClassName(model, stn.Parameter, analyticOption) == "") ? "" :
                          ", " + Calibration.GetClassName(model, stn.Parameter, analyticOption);
            // The model series is added before the data series, so the model is always the first
            // series. Each label is the station name, a dash and the calibration's model or data
            // label.
            AddSeries(stn, chart, stn.Result, stn.Name + " - " + model.Calibration.ModelLabel, title,
               stn.Parameter);
            AddSeries(stn, chart, stn.Data, stn.Name + " - " + model.Calibration.DataLabel, title,
               stn.Parameter);
            fileName = stn.FileImage;
            chart.FileName = stn.FileExport;

            if (stn.Parameter != null) axis.Title.Text = stn.Parameter.Name;
            // Statistics are computed only when both model results and observed data exist.
            // Without both, the chart shows the two series and no comment box.
            if (stn.Result != null && stn.Data != null)
            {
                // The result's base date is set to the data's base date before comparing, so both
                // time series are measured from the same origin.
                stn.Result.BaseDate = stn.Data.BaseDate;
                // ErrorStatistics replaces stn.Stats through its out parameter. The text below
                // reads fixed positions of that array and formats them with 4 or 5 decimals.
                stn.Result.ErrorStatistics(stn.Data, stn.Parameter, out stn.Stats, false);
                Comments cmt = new Comments(chart);
                string txt = $"Number of Data/Model Pairs: {stn.Stats[2]}\n";
                if (stn.Stats != null)
                {
                    txt += $"R²: {stn.Stats[24]:F4}, Average Error: {stn.Stats[11]:F5}\n";
                    txt += $"Relative Error: {stn.Stats[12]:F4}";
                    txt += $", Absolute Error: {stn.Stats[13]:F5}\n";
                    txt += $"RMS Error: {stn.Stats[15]:F5}, Scaled RMSE: {stn.Stats[17]:F4}\n";
                    txt += $"Nash-Sutcliffe: {stn.Stats[19]:F4}\n";
                };
                // The statistics box is placed at the legend's left edge, 60 units from the top of
                // the chart.
                cmt.Location = new System.Drawing.PointF(chart.Legend.Left, 60);
                cmt.Text = txt;
                cmt.Visible = true;
                chart.Comments.Add(cmt);
            }

            //load chart legends settting
            if (!chart.IsInit)
            {
                // Titles are set only on the first call for a chart, so later calls keep whatever
                // titles are already there.
                chart.IsInit = true;
                chart.MainTitle.Text = model.Title;
                chart.SubTitle.Text = "Calibration Results: Cruise Line Summary";
            }
        }

        #endregion Plotting Results

        #region Genarate Auto Saved Plot

        /// <summary>
        /// 2DH
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="model"></param>
        public static void GenAutoSP_2DH(Form parent, Model model, string[] FilePaths, bool[] Errors,
            bool isReload, int FileOpt, IODiagnostic m_diag)
        {
            // An empty list returns before the status text is changed.
            if (model.SavedPlots_2DH.Count < 1) return;
            m_diag.SetText("Generating 2DH Plots...");
            // The escape flag is reset so that an escape from an earlier run does not cancel this
            // one.
            Utilities.isEscape = false;
            foreach (var cv in model.SavedPlots_2DH)
            {
                // Both escape checks run once per plot. Either one ends the loop, leaves the
                // remaining plots unexported, and still clears the status text afterwards.
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape) break;

                // Plots that are unused or whose ini file is missing are skipped silently.
                if (cv.IsUsed && File.Exists(cv.FileData))
                {
                    // Each plot gets its own 2D view form, which is closed whether or not its
                    // settings load. The time control handler is called directly with null
                    // arguments.
                    frmView2D fm2d = new frmView2D(parent, model.Manager);
                    fm2d.timeControl1_GlobalCheck(null, null);

                    bool bLoaded = false;
                    // The using block disposes the ini file before the form is shown or exported.
                    using (IniFile exportModule = new IniFile(cv.FileData))
                    {
                        m_diag.SetText($"Loading 2DH Plots: {cv.FileData}");
                        bLoaded = fm2d.LoadIniFile(exportModule, "View2D");
                    }

                    // Only a successful load leads to an export. A failed load just closes the
                    // form.
                    if (bLoaded)
                    {
                        fm2d.StartPosition = FormStartPosition.Manual;
                        // The plot time is the model base date plus cv.Time days; for example, a
                        // Time of 1.5 means 36 hours after the base date.
                        fm2d.UpdateTime(true, model.Timing.DateBase.AddDays(cv.Time), false);
                        fm2d.Show();
                        // Images go to FilePaths[2] and are named after the plot, so two plots
                        // with the same name write the same file and the later one remains.
                        string filename = Path.Combine(FilePaths[2], cv.Name + ".png");
                        fm2d.AutoExport(filename);
                        fm2d.Close();
                    }
                    else fm2d.Close();
                }
            }
            m_diag.SetText("");
        }

        /// <summary>
        /// 3D
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="model"></param>
        public static void GenAutoSP_3D(Form parent, Model model, string[] FilePaths, bool[] Errors,
           bool isReload, int FileOpt, IODiagnostic m_diag)
        {
            if (model.SavedPlots_3D.Count < 1) return;
            m_diag.SetText("Generating 3D Plots...");
            // A single 3D form is created before the loop and reused for every plot. It is shown,
            // loaded, timed, exported and closed in turn for each used plot.
            frmView3D fm3d = new frmView3D(parent, model.Manager);
            Utilities.isEscape = false;
            foreach (var cv in model.SavedPlots_3D)
            {
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape) break;
                if (cv.IsUsed && File.Exists(cv.FileData))
                {
                    fm3d.StartPosition = FormStartPosition.Manual;
                    fm3d.Show();
                    using (IniFile exportModule = new IniFile(cv.FileData))
                    {
                        m_diag.SetText($"Loading 3D Plots: {cv.FileData}");
                        // The load result is not checked here, so the export happens even if the
                        // ini section could not be read.
                        fm3d.LoadIniFile(exportModule, "3DView");
                    }
                    // The time is set after the ini file is loaded, so it takes effect whatever
                    // the file contained.
                    fm3d.SetTime(model.Timing.DateBase.AddDays(cv.Time));

                    string filename = Path.Combine(FilePaths[2], cv.Name + ".png");
                    fm3d.AutoExport(filename);
                    fm3d.Close();
                }
            }
            m_diag.SetText("");
        }

        /// <summary>
        /// 2DV
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="model"></param>
        public static void GenAutoSP_2DV(Form parent, Model model, string[] FilePaths, bool[] Errors,
            bool isReload, int FileOpt, IODiagnostic m_diag)
        {
            if (model.SavedPlots_2DV.Count < 1) return;

            // One 2DV form serves all plots and is closed once after the loop, including when
            // escape ends it early.
            frmPlot2DVView fmvt = new frmPlot2DVView(parent, model, model.Manager);
            m_diag.SetText("Generating 2DV Plots...");
            Utilities.isEscape = false;
            // The options array is sized to the enum, so any option not set below stays false.
            // Here only Axis and ByChart are on.
            var opts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            opts[(int)LoadLayoutOptions.Axis] = true;
            opts[(int)LoadLayoutOptions.Layout] = false;
            opts[(int)LoadLayoutOptions.Interval] = false;
            opts[(int)LoadLayoutOptions.Branding] = false;
            opts[(int)LoadLayoutOptions.ByChart] = true;
            foreach (var cv in model.SavedPlots_2DV)
            {
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape) break;
                if (cv.IsUsed && File.Exists(cv.FileData))
                {
                    using (IniFile exportModule = new IniFile(cv.FileData))
                    {
                        m_diag.SetText($"Loading 2DV Plots: {cv.FileData}");
                        fmvt.ReadIniFile(exportModule, "2DVView", opts);
                        // The time is applied while the ini file is still open inside the using
                        // block, right after the layout is read.
                        fmvt.SetTime(false, model.Timing.DateBase.AddDays(cv.Time));
                    }

                    string filename = Path.Combine(FilePaths[2], cv.Name + ".png");
                    // Each export overwrites the image of the same name in FilePaths[2].
                    fmvt.ExportImage(filename, false, false);
                }
            }
            fmvt.Close();
            m_diag.SetText("");
        }

        /// <summary>
        /// LP
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="model"></param>
        public static void GenAutoSP_LP(Form parent, Model model, string[] FilePaths, bool[] Errors,
            bool isReload, int FileOpt, IODiagnostic m_diag)
        {
            if (model.SavedPlots_LP.Count < 1) return;

            frmPlotLP fmlp = new frmPlotLP(parent, model, model.Manager);
            m_diag.SetText("Generating LP Plots...");
            Utilities.isEscape = false;
            var opts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
            // The first three calibration layout options map in order to Axis, Layout and
            // Interval. Branding stays off and ByChart stays on.
            opts[(int)LoadLayoutOptions.Axis] = model.Calibration.LayoutOpts[0];
            opts[(int)LoadLayoutOptions.Layout] = model.Calibration.LayoutOpts[1];
            opts[(int)LoadLayoutOptions.Interval] = model.Calibration.LayoutOpts[2];
            opts[(int)LoadLayoutOptions.Branding] = false;
            opts[(int)LoadLayoutOptions.ByChart] = true;
            foreach (var cv in model.SavedPlots_LP)
            {
                if (Utilities.AskToESC("Loading Data")) break;
                if (Utilities.isEscape) break;
                if (cv.IsUsed && File.Exists(cv.FileData))
                {
                    using (IniFile exportModule = new IniFile(cv.FileData))
                    {
                        m_diag.SetText($"Loading LP Plots: {cv.FileData}");
                        fmlp.ReadIniFile(exportModule, "LProfile", opts);
                        fmlp.SetTime(false, model.Timing.DateBase.AddDays(cv.Time));
                    }

                    string filename = Path.Combine(FilePaths[2], cv.Name + ".png");
                    fmlp.ExportImage(filename, false, false);
                }
            }
            // The form is closed once, after every plot has been processed or escape has ended the
            // loop.
            fmlp.Close();
            m_diag.SetText("");
        }

        #endregion Genarate Auto Saved Plot

        /// <summary>
        /// save layout file to file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="m_model"></param>
        /// <param name="CalLay"></param>
        /// <param name="CalFile"></param>
        /// <param name="Section"></param>
        /// <param name="m_diag"></param>
        public static void SaveLayoutToFile(object sender, Model m_model, List<EFDCChart> CalLay, string CalFile,
            string Section, IODiagnostic m_diag, bool isAsk = false)
        {
            // The sender is used as the time-series form. Its cursor, its saved control state and
            // its Groups list all come from it.
            frmPlotCalibTS fp2dh = sender as frmPlotCalibTS;
            // The file is CalFile inside the "#calib_plots" folder under the model's work path, as
            // returned by FolderEE.CheckFolder.
            string strFileName = Path.Combine(FolderEE.CheckFolder(m_model.WorkPath, "#calib_plots\\"), CalFile);
            fp2dh.Cursor = Cursors.WaitCursor;
            if (m_diag != null) m_diag.SetText("Saving layout for " + Section);
            try
            {
                // Any existing file is overwritten (append is false) and text is written in
                // UTF-16.
                using (StreamWriter sw = new StreamWriter(strFileName, false, System.Text.Encoding.Unicode))
                {
                    sw.WriteLine($"[{Section}]");
                    // When isAsk is true, ModelID and ModelPath are left out and only the layout
                    // itself is written.
                    if (!isAsk)
                    {
                        sw.WriteLine($"ModelID={m_model.RunID}");
                        sw.WriteLine($"ModelPath={m_model.originalFolder}");
                    }

                    IniWriter.WriteControl(sw, "Form", fp2dh);
                    // Group keys are one-based and positional; for example, groups [3, 5] are
                    // written as nGroups=2, Group_1=3 and Group_2=5.
                    sw.WriteLine("nGroups={0}", fp2dh.Groups.Count);
                    for (int i = 1; i <= fp2dh.Groups.Count; i++)
                    {
                        sw.WriteLine("Group_{0}={1}", i, fp2dh.Groups[i - 1]);
                    }
                    int n = 0;
                    // Charts are paired with Groups by position, and each chart's section is named
                    // after its group value. With section "TimeSeries", the first chart in the
                    // example above goes to "TimeSeries_3".
                    foreach (var chart in CalLay)
                    {
                        chart.WriteIniFile(sw, Section + "_" + $"{fp2dh.Groups[n++]}");
                    }
                }
            }
            catch (Exception ex)
            {
                // A write error is reported through the common file error dialog. The status text
                // and cursor are still reset afterwards.
                CommonLib.ShowReadWriteFileError(strFileName, ex, true);
            }

            if (m_diag != null) m_diag.SetText("");
            fp2dh.Cursor = Cursors.Default;
        }

        /// <summary>
        /// save multicharts layout
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="model"></param>
        /// <param name="CalLay"></param>
        /// <param name="CalFile"></param>
        /// <param name="Section"></param>
        /// <param name="m_diag"></param>
        public static void SaveLayoutToFile(object sender, Model model, List<MultiChart> CalLay,  string CalFile,
            string Section, IODiagnostic m_diag, bool isAsk = false)
        {
            // Same format as the time-series overload, plus a ShowAllStation line; the
            // interpolated true is written as "True".
            frmPlotCalibVP fp = sender as frmPlotCalibVP;
            string strFileName = Path.Combine(FolderEE.CheckFolder(model.WorkPath, "#calib_plots\\"), CalFile);
            if (m_diag != null) m_diag.SetText("Saving layout for " + Section);
            fp.Cursor = Cursors.WaitCursor;
            try
            {
                using (StreamWriter sw = new StreamWriter(strFileName, false, System.Text.Encoding.Unicode))
                {
                    sw.WriteLine($"[{Section}]");
                    if (!isAsk)
                    {
                        sw.WriteLine($"ModelID={model.RunID}");
                        sw.WriteLine($"ModelPath={model.originalFolder}");
                    }

                    IniWriter.WriteControl(sw, "Form", fp);
                    sw.WriteLine("nGroups={0}", fp.Groups.Count);
                    sw.WriteLine($"ShowAllStation={true}");
                    // n starts at 1 and is read as n++ - 1, so chart k is again paired with
                    // Groups[k], as in the time-series overload.
                    int n = 1;
                    for (int i = 1; i <= fp.Groups.Count; i++)
                    {
                        sw.WriteLine("Group_{0}={1}", i, fp.Groups[i - 1]);
                    }
                    foreach (var chart in CalLay)
                    {
                        chart.WriteIniFile(sw, Section + "_" + $"{fp.Groups[n++ - 1]}");
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFileName, ex, true);
            }

            if (m_diag != null) m_diag.SetText("");
            fp.Cursor = Cursors.Default;
        }

        /// <summary>
        /// update timeseries
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="model"></param>
        /// <param name="CalLay"></param>
        /// <param name="strFileName"></param>
        /// <param name="Section"></param>
        /// <param name="id"></param>
        /// <param name="m_diag"></param>
        public static void UpdateLayoutTS(object sender, Model model, EFDCChart chart, List<EFDCChart> CalLay, string strFileName,
            string Section, int id, IODiagnostic m_diag, bool isCP = false)
        {
            frmPlotCalibTS fl = sender as frmPlotCalibTS;
            // An id past the end of the list falls back to the first layout.
            if (id >= CalLay.Count) id = 0;

            if (CalLay.Count > 0)
            {
                // With no settings loaded from a file, the layout takes its settings from the live
                // chart. It first gets clones of any series it lacks; for example, a layout with 1
                // series and a chart with 3 gets clones of chart series 1 and 2.
                if (!CalLay[id].IsSettingLoaded)
                {
                    if (CalLay[id].Series.Count < chart.Series.Count)
                    {
                        for (int k = CalLay[id].Series.Count; k < chart.Series.Count; k++)
                        {
                            var ts = new EFDCSeries();
                            ts.Set_Properties(chart.Series[k], true, true);
                            CalLay[id].Series.Add(ts);
                        }
                    }
                    CalLay[id].Set_Properties(chart, true, isCP, true, false, true);
                    if (!CalLay[id].IsInit) CalLay[id].IsInit = true;
                }

                //apply user options
                if (CalLay[id].IsSettingLoaded)
                {
                   
                    if (CalLay[id].LayoutOpts == ApplyLayoutOption.LoadLayout)
                    {
                        chart.Set_Properties(CalLay[id], model.Calibration.LayoutOpts[0],
                            isCP, model.Calibration.LayoutOpts[1], model.Calibration.LayoutOpts[2], true);
                    }
                    else
                    {
                        chart.Set_Properties(CalLay[id], true,
                            isCP, true, false, true);
                    }
                }

                chart.Legend.Invalidate();

                if (fl.WindowState == FormWindowState.Maximized) fl.Refresh();
                // The form keeps a reference to the same layout list, so later changes to the list
                // are seen by the form.
                fl.CalTS = CalLay;
            }
        }

        /// <summary>
        /// update time series layout from file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="model"></param>
        /// <param name="calLay"></param>
        /// <param name="fileName"></param>
        /// <param name="diag"></param>
        public static void UpdateLayoutTSfromfile(object sender, Model model, List<int> groupsIdx, List<EFDCChart> calLay, string fileName,
            IODiagnostic diag)
        {
            try
            {
                frmPlotCalibTS fl = sender as frmPlotCalibTS;
                string Section = "TimeSeries";
                // Every chart is read from sections based on "TimeSeries", whatever section name
                // the file was saved with.
                IniFile setting = new IniFile(fileName);

                int n = setting.ReadInteger(Section, "nGroups", 0);
                // A file without nGroups reads as 0, so the caller's group list is copied instead.
                // A null groupsIdx in that case throws and ends in the catch block.
                List<int> GrIdx = (n >= 1) ? new int[n].ToList() : new List<int>(groupsIdx);
                if (fl != null)
                {
                    setting.ReadControl(fl, Section, "Form.CTL");
                }

                // Only the Axis and Layout options are on for time-series reads.
                bool[] opts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                opts[(int)LoadLayoutOptions.Axis] = true;
                opts[(int)LoadLayoutOptions.Layout] = true;
                for (int i = 0; i < calLay.Count; i++)
                {
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) break;
                    // j is the chart's group value from groupsIdx, or i + 1 when none is given. It
                    // is used both as the Group_ key and as the default. For example, groupsIdx
                    // [4, 7] at i = 1 reads Group_7 with default 7.
                    int j = (groupsIdx != null && groupsIdx.Count > i) ? groupsIdx[i] : i + 1;
                    if (n > 0 && i < n) GrIdx[i] = setting.ReadInteger(Section, $"Group_{j}", j);
                    // A chart beyond the known groups uses group 0, that is section
                    // "TimeSeries_0".
                    j = (i >= GrIdx.Count) ? 0 : GrIdx[i];
                    string Selection = $"{Section}_{j}";
                    var items = setting.ReadSection(Selection);
                    // When the per-group section is missing, a "TimeSeries.Legend" section means
                    // the plain "TimeSeries" section is read instead.
                    if (items.Count <= 0)
                    {
                        Selection = Section;
                        items = setting.ReadSection(Section + ".Legend");
                    }
                    EFDCChart chart = calLay[i];
                    if (items.Count > 0)
                    {
                        diag.SetText(@"Load layout setting for " + Selection);
                        Application.DoEvents();
                        // isClearData is on only while the chart reads its settings and is turned
                        // off again right after.
                        chart.isClearData = true;
                        chart.ReadIniFile(setting, Selection, opts);
                        chart.IsSettingLoaded = true;
                        chart.isClearData = false;
                        chart.IsInit = false; //reload the setting
                        // Marking the chart LoadLayout makes UpdateLayoutTS apply the
                        // calibration's layout options instead of the fixed flags.
                        chart.LayoutOpts = ApplyLayoutOption.LoadLayout;
                        diag.SetText("");
                    }
                    else chart.IsSettingLoaded = false;
                }
            }
            catch (Exception ex)
            {
                // On any error, the status is cleared and the message goes only to the console.
                // Charts read before the error keep their loaded settings.
                diag.SetText("");
                Console.WriteLine("Error loading layout settings:\n" + ex.Message, @"Error");
            }
        }

        /// <summary>
        /// update vertical profile layout from file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="calib"></param>
        /// <param name="GroupsIdx"></param>
        /// <param name="CalLay"></param>
        /// <param name="strFileName"></param>
        /// <param name="m_diag"></param>
        public static void UpdateLayoutVPfromfile(object sender, Calibration calib, List<int> GroupsIdx, List<MultiChart> CalLay, string strFileName,
            IODiagnostic m_diag)
        {
            frmPlotCalibVP fp = sender as frmPlotCalibVP;
            int idx = 0;
            string Section = "VProfile";
            // Unlike the time-series reader, this method has no try/catch, so read errors reach
            // the caller.
            IniFile setting = new IniFile(strFileName);
            if (fp != null)
            {
                setting.ReadControl(fp, Section, "Form.CTL");
            }

            int n = setting.ReadInteger(Section, "nGroups", 0);
            // With no nGroups, GrIdx is the caller's list itself, not a copy. Entries are only
            // written when nGroups is present, so the caller's list is never changed.
            List<int> GrIdx = (n >= 1) ? new int[n].ToList() : GroupsIdx;
            foreach (MultiChart chart in CalLay)
            {
                if (Utilities.AskToESC("Loading Data")) break;
                // Either escape check ends the method, because nothing follows the loop.
                if (Utilities.isEscape) return;
                // Group keys are positional (Group_1, Group_2, ...), matching what
                // SaveLayoutToFile writes.
                if (n > 0 && idx < GrIdx.Count) GrIdx[idx] = setting.ReadInteger("VProfile", $"Group_{idx + 1}", idx + 1);
                int j = (idx >= GrIdx.Count) ? 0 : GrIdx[idx];
                Section = $"VProfile_{j}";
                var items = setting.ReadSection(Section);
                bool isSettingFound = false;
                // Each multichart is given at least one empty chart before its settings are read
                // into it.
                if (chart.ListCharts == null || chart.ListCharts.Count < 1)
                {
                    chart.ListCharts = new List<EFDCChart>();
                    EFDCChart ch = new EFDCChart();
                    chart.ListCharts.Add(ch);
                }

                // Sections are tried in order: VProfile_j, then VProfile when a VProfile.Legend
                // section exists, then ChartLayout. If none is found, the chart is left unloaded.
                if (items.Count > 0)
                {
                    m_diag.SetText("Loading setting for " + Section);
                    isSettingFound = true;
                }
                else
                {
                    Section = "VProfile";
                    if (setting.ReadSection("VProfile.Legend").Count > 0) isSettingFound = true;
                    else
                    {
                        Section = "ChartLayout";
                        if (setting.ReadSection(Section).Count > 0) isSettingFound = true;
                    }
                }

                if (isSettingFound)
                {
                    // Axis, Layout and Interval come from the calibration's options. Branding and
                    // ByChart keep their default false.
                    bool[] opts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                    opts[(int)LoadLayoutOptions.Axis] = calib.LayoutOpts[0];
                    opts[(int)LoadLayoutOptions.Layout] = calib.LayoutOpts[1];
                    opts[(int)LoadLayoutOptions.Interval] = calib.LayoutOpts[2];
                    chart.ReadIniFile(setting, Section, opts);
                    chart.IsSettingLoaded = true;
                    chart.IsInit = false; //reload the setting
                    chart.LayoutOpts = ApplyLayoutOption.LoadLayout;
                }
                else chart.IsSettingLoaded = false;
                idx++;
            }
        }

        /// <summary>
        /// apply window size to all time series charts
        /// </summary>
        /// <param name="cWidth"></param>
        /// <param name="cHeight"></param>
        /// <param name="CalLay"></param>
        public static void ApplySize(int cWidth, int cHeight, List<EFDCChart> CalLay)
        {
            // The size is applied only when there is more than one chart and the user answers Yes.
            // With a single chart nothing is resized.
            if (CalLay.Count > 1 && DialogService.Show("Apply Window Size for all stations?", "Save Layout",
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                foreach (EFDCChart chart in CalLay)
                {
                    // The stored width and height are updated together with Size and ClientSize,
                    // so all of them agree.
                    chart.cWidth = cWidth;
                    chart.cHeight = cHeight;
                    chart.Size = new System.Drawing.Size(cWidth, cHeight);
                    chart.ClientSize = chart.Size;
                }
            }
        }

        /// <summary>
        /// apply window size to all multicharts
        /// </summary>
        /// <param name="cWidth"></param>
        /// <param name="cHeight"></param>
        /// <param name="CalLay"></param>
        public static void ApplySizeMT(int cWidth, int cHeight, List<MultiChart> CalLay)
        {
            // Same rule as ApplySize: more than one multichart and a Yes answer are both required.
            if (CalLay.Count > 1 && DialogService.Show("Apply Window Size for all stations?", "Save Layout",
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                foreach (MultiChart chart in CalLay)
                {
                    chart.cWidth = cWidth;
                    chart.cHeight = cHeight;
                    chart.Size = new System.Drawing.Size(cWidth, cHeight);
                    chart.ClientSize = chart.Size;
                }
            }
        }

        /// <summary>
        /// update multicharts
        /// </summary>
        /// <param name="calib"></param>
        /// <param name="Mcharts"></param>
        /// <param name="CalLayMT"></param>
        /// <param name="Calfilter"></param>
        /// <param name="Section"></param>
        /// <param name="Idx"></param>
        /// <param name="form"></param>
        /// <param name="parent"></param>
        /// <param name="diag"></param>
        public static void UpdateLayout(Calibration calib, MultiChart Mcharts, List<MultiChart> CalLayMT, string Calfilter,
            string Section, int Idx, frmPlotCalibVP form, Form parent, IODiagnostic diag)
        {
            // An out-of-range index returns without updating the form, unlike UpdateLayoutTS,
            // which falls back to the first layout.
            if (CalLayMT.Count < 1 || Idx >= CalLayMT.Count) return;

            if (!CalLayMT[Idx].IsSettingLoaded) //if there is no setting to be loaded
            {
                // The layout is rebuilt as a single chart whenever it has no chart list or its
                // first chart has no series. The new chart gets clones of the series of the first
                // live chart.
                if (CalLayMT[Idx].ListCharts == null || CalLayMT[Idx].ListCharts[0].Series.Count < 1)
                {
                    CalLayMT[Idx].ListCharts = new List<EFDCChart>();
                    EFDCChart ch = new EFDCChart();
                    ch.Series.Clear();
                    if (Mcharts.ListCharts != null && Mcharts.ListCharts.Count > 0)
                    {
                        foreach (EFDCSeries ss in Mcharts.ListCharts[0].Series)
                        {
                            EFDCSeries ts = new EFDCSeries();
                            ts.Set_Properties(ss, true, true); //clone each item
                            ch.Series.Add(ts);
                        }
                    }
                    // The watermark painter is attached only when the parent is the main form.
                    if (parent is frmMain) ch.PostPaint += (parent as frmMain).DrawWaterMark;
                    CalLayMT[Idx].ListCharts.Add(ch);
                }

                //initial the setting
                if (CalLayMT[Idx].ListCharts.Count > 0 && CalLayMT[Idx].ListCharts.Count > 0)
                {
                    // Only the first chart's layout is taken from the live multichart, which is
                    // why the count is 1.
                    CalLayMT[Idx].SetSetting(Mcharts, 1, true, false, false, true); //set up layout for first chart
                }
                if (!CalLayMT[Idx].IsInit) CalLayMT[Idx].IsInit = true;
            }

            //apply user options
            if (Mcharts.ListCharts != null && CalLayMT[Idx].ListCharts != null && CalLayMT[Idx].IsSettingLoaded)
            {
               
                if (CalLayMT[Idx].LayoutOpts == ApplyLayoutOption.LoadLayout)
                {
                    Mcharts.SetSetting(CalLayMT[Idx], Mcharts.ListCharts.Count, calib.LayoutOpts[0],
                        calib.LayoutOpts[1], calib.LayoutOpts[2], true);
                }
                else
                {
                    Mcharts.SetSetting(CalLayMT[Idx], Mcharts.ListCharts.Count, true,
                        true, false, true);
                }
            }

            form.UpdateTicks();
            if (form.WindowState == FormWindowState.Maximized) form.Refresh();
            // The form keeps a reference to the same layout list, then the ticks and the
            // multichart are redrawn.
            form.CalVP = CalLayMT;
            form.MTChart.Invalidate();
        }

        #region Modules

        /// <summary>
        /// generate calibration time series in auto mode
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="model"></param>
        /// <param name="isGen"></param>
        /// <param name="FilePaths"></param>
        /// <param name="Errors"></param>
        /// <param name="isReload"></param>
        /// <param name="FileOpt"></param>
        /// <param name="m_diag"></param>
        public static void GenAutoPlot_TS(Form parent, Model model,
            bool[] isGen, string[] FilePaths, bool[] Errors, bool isReload, int FileOpt, IODiagnostic m_diag, bool showType = false)
        {
            m_diag.SetText("Generating Time Series Comparison...");
            // The comparison type, model and group list are stored in fields of the class so the
            // other static members can share them.
            Calitype = ComparisonType.TS;
            m_model = model;
            var used_CS = model.CalTS.Where(s => s.IsUsed).ToList();
            var calib = model.Calibration;
            // Groups are built from the used stations only. No groups ends the method before any
            // form is created.
            var g4use = Get_TSGroup(model, 0, calib, used_CS);
            if (g4use == null || g4use.Count == 0) return;

            GroupsIdx = g4use;
            if (GroupsIdx.Count < 1) return;

            // The layout file name and filter are set on the form before the charts are set up.
            frmPlotCalibTS fm = new frmPlotCalibTS(parent, model, model.Manager);
            fm.LayoutFile = @"CalTS_Layout.cts";
            fm.Calitype = Calitype;
            fm.LayoutFilter = "CalTS_Layout (*.cts)|*.cts";
            calib.isShowtype = showType;
            // isGen[2] switches the calibration to reuse existing model extractions. The whole
            // isGen array is also passed on to data processing.
            calib.UseExistingModelExtraction = isGen[2];

            // UpdateSize is turned off on the form's chart before the charts are set up.
            fm.EFDC_Chart.UpdateSize = false;

            Utilities.isEscape = false;
            string fileName = "";

            //create layout and global settings
            InitCalChart(model, calib, Calitype, g4use, fm, parent, out fileName);

            if (calib.isUseLayout)
            {
                // A layout file from the calibration settings is used when it exists. Otherwise
                // CalTS_Layout.cts in FilePaths[4] is used, and it is read into the ChartTS list
                // for the current groups.
                string fileLayout = Path.Combine(FilePaths[4], "CalTS_Layout.cts");
                string fileLayoutFile = calib.LayoutFile[0];
                fileLayout = File.Exists(fileLayoutFile) ? fileLayoutFile : fileLayout;
                UpdateLayoutTSfromfile(fm, model, GroupsIdx, ChartTS, fileLayout, m_diag);
            }

            foreach (var sta in model.CalTS)
            {
                // With isReload both loaded flags are cleared, so model results and data are read
                // again. Otherwise each station keeps its flags.
                sta.IsModelLoaded = !isReload && sta.IsModelLoaded; //reload result or check if station is loaded
                sta.IsDataLoaded = !isReload && sta.IsDataLoaded;
            }

            // The used stations are listed again after the flags are reset. Model results are
            // loaded for the calibration's begin and end times before the groups are processed
            // from index 0 to the group count.
            var ALL = model.CalTS.Where(s => s.IsUsed).ToList();
            calib.CalibrationLoadModel(ViewLayerFactory.Source, model, ALL, ComparisonType.TS,
                 calib.TBegin, calib.TEnd);
            ProcessCalibTSData(calib, model, GroupsIdx, ALL, isGen, FilePaths, Errors, FileOpt, fm, fm.EFDC_Chart, m_diag, 0, GroupsIdx.Count);
           
            // The diagnostic is marked done only on this path; the early returns above leave it as
            // it was.
            m_diag.Done();
        }

        #endregion Modules
    }
}
