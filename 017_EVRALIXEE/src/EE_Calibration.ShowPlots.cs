/*
 * Builds the calibration comparison plot windows: chooses which stations or groups to show,
 * creates one chart per group, loads a saved layout, wires the form's paging and layout events to
 * drawing handlers, draws the first page and then opens the form. ShowPlotCalibTS serves
 * time-series-style forms and ShowPlotCalibProfile serves profile and cruise forms. Both follow
 * the same order: set Calitype, call Get_TSGroup, call InitCalChart, apply the layout, then draw.
 * That order matters because Get_TSGroup reads Calitype and InitCalChart sizes its chart lists
 * from the group count. The steps share class-level state rather than passing it along: Calitype,
 * GroupsIdx, Stations, m_model, Cruise, ChartTS/ChartVP and the TS_General chart lists. The event
 * handlers read that state later, so it must stay consistent between calls. FitCorrelationAxes
 * separately puts both axes of a chart onto one common range.
 */
using EVRALIX;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using MongoDB.Bson;
using Newtonsoft.Json;
using Sentry;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;


namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        /// <summary>
        /// Widens the running range [fitMin, fitMax] to include [min, max], with NaN meaning
        /// "nothing seen yet". For example, starting from NaN, a range of 2..5 gives 2..5, and a
        /// later range of -1..4 gives -1..5. A candidate range with a NaN end is ignored
        /// completely.
        /// </summary>
        private static void Fit(ref double fitMin, ref double fitMax, double min, double max)
        {
            if (double.IsNaN(min) || double.IsNaN(max)) return;
            fitMin = double.IsNaN(fitMin) ? min : Math.Min(fitMin, min);
            fitMax = double.IsNaN(fitMax) ? max : Math.Max(fitMax, max);
        }

        /// <summary>
        /// Makes the bottom and left axes share one range that covers both the X and Y extents of
        /// every Pairs-role series. For example, X 0..5 and Y 1..8 put both axes at 0..8. A null
        /// chart is ignored.
        /// </summary>
        public static void FitCorrelationAxes(EFDCChart chart)
        {
            if (chart == null) return;

            var fitMin = double.NaN;
            var fitMax = double.NaN;
            foreach (var existingSeries in chart.Series)
            {
                // Only Pairs-role series count towards the range; the chart's other series can
                // fall outside it.
                if (existingSeries.Role != CalibrationSeriesRole.Pairs) continue;
                // Min and max are recomputed first so the extents match the series' current
                // points.
                existingSeries.UpdateMinMax();
                Fit(ref fitMin, ref fitMax, existingSeries.Xmin, existingSeries.Xmax);
                Fit(ref fitMin, ref fitMax, existingSeries.Ymin, existingSeries.Ymax);
            }

            // When no Pairs series supplied a usable range, the axes are left exactly as they
            // were.
            if (double.IsNaN(fitMin) || double.IsNaN(fitMax)) return;

            foreach (var axis in new[] { chart.BottomAxis, chart.LeftAxis })
            {
                // Auto-scaling is switched off so the fitted range is not replaced on the next
                // redraw; the view limits are set along with the data limits so the visible window
                // matches too.
                axis.AutoScale = false;
                axis.MinVal = fitMin;
                axis.MaxVal = fitMax;
                axis.MinView = fitMin;
                axis.MaxView = fitMax;
                axis.ClearOrigin();
                axis.UpdateAxis();
            }
        }

        /// <summary>
        /// Tags the series with its role and station, then applies the default calibration style. A
        /// null series is returned unchanged and gets no styling.
        /// </summary>
        private static EFDCSeries ShowAs(EFDCSeries series, CalibrationSeriesRole role, Station stn)
        {
            if (Tag(series, role, stn) != null)
                CalibrationSeries.ApplyDefaultStyle(series);
            return series;
        }

        /// <summary>
        /// Stamps role and station name onto a non-null series and returns it, or returns null for
        /// a null series. When the series is not null, stn must not be null, since its Name is
        /// read.
        /// </summary>
        private static EFDCSeries Tag(EFDCSeries series, CalibrationSeriesRole role, Station stn)
        {
            if (series == null) return null;
            series.Role = role;
            series.StationName = stn.Name;
            return series;
        }

        /// <summary>
        /// Stores the generated main and sub titles on every call, but puts them on display only
        /// the first time, while chart.IsInit is still false. After that, later calls update only
        /// GeneratedText and leave the shown title text alone.
        /// </summary>
        private static void SetGeneratedTitles(EFDCChart chart, string main, string sub)
        {
            chart.MainTitle.GeneratedText = main;
            chart.SubTitle.GeneratedText = sub;
            if (chart.IsInit) return;
            chart.MainTitle.ShowGenerated(main);
            chart.SubTitle.ShowGenerated(sub);
            chart.IsInit = true;
        }

        /// <summary>
        /// Creates one chart per entry in grpIdx and registers the list with TS_General and the
        /// plot form for the given comparison type. It also returns in FileName the layout file to
        /// load. The form type decides the chart kind: a frmPlotCalibVP gets MultiChart objects in
        /// ChartVP, and any other form gets EFDCChart objects in ChartTS. TS, CP, HF and FX
        /// therefore expect a frmPlotCalibTS, VP expects a frmPlotCalibVP, and CR accepts either.
        /// </summary>
        private static void InitCalChart(Model model, Calibration Calib, ComparisonType calibtype, List<int> grpIdx,
                                  Form plotfrm, Form parentfrm, out string FileName)
        {
            // Default layout files live in the #calib_plots folder under the model's work path;
            // the final argument to CheckFolder is true.
            string newfolder = FolderEE.CheckFolder(model.WorkPath, @"#calib_plots\", true);
            string fileName = "";
            FileName = "";
            bool isCRP = plotfrm is frmPlotCalibVP;

            if (isCRP == true)
            {
                ChartVP = new List<MultiChart>();
                for (int i = 0; i < grpIdx.Count; i++)
                {
                    MultiChart calchart = new MultiChart();
                    calchart.UpdateSize = false;

                    if (parentfrm is frmMain)
                        calchart.PostPaint += new System.EventHandler<System.Windows.Forms.PaintEventArgs>(DemoWatermark.DrawWaterMark);

                    calchart.BottomAxis.AutoScale = false;
                    calchart.LeftAxis.AutoScale = false;

                    ChartVP.Add(calchart);
                }
            }
            else
            {
                ChartTS = new List<EFDCChart>();
                for (int i = 0; i < grpIdx.Count; i++)
                {
                    EFDCChart calchart = new EFDCChart();
                    calchart.UpdateSize = false;
                    if (parentfrm is frmMain)
                        calchart.PostPaint += new System.EventHandler<System.Windows.Forms.PaintEventArgs>(DemoWatermark.DrawWaterMark);
                    // CP charts get the model's unit system on both axes. The left axis has a
                    // fixed range while the bottom axis auto-scales its range and ticks, and the
                    // legend is moved to a fixed offset.
                    if (calibtype == ComparisonType.CP)
                    {
                        calchart.BottomAxis.UnitSystem = model.Units;
                        calchart.LeftAxis.UnitSystem = model.Units;
                        calchart.LeftAxis.AutoScale = false;
                        calchart.BottomAxis.AutoScale = true;
                        calchart.BottomAxis.AutoMajor = true;
                        calchart.BottomAxis.AutoMinor = true;
                        calchart.Legend.Left = 110;
                        calchart.Legend.Top = 115;
                    };

                    ChartTS.Add(calchart);
                }
            }

            // Each case picks a default layout name and a slot in Calib.LayoutFile: TS uses 0, CP
            // 1, VP 2, HF 3, FX 4, and both CR variants use 5.
            switch (calibtype)
            {
                case ComparisonType.TS:
                    TS_General.CalTS = ChartTS;
                    (plotfrm as frmPlotCalibTS).CalTS = ChartTS;
                    (plotfrm as frmPlotCalibTS).LayoutFilter = "CalTS_Layout (*.cts)|*.cts";
                    (plotfrm as frmPlotCalibTS).LayoutFile = "CalTS_Layout.cts";
                    FileName = Path.Combine(newfolder, "CalTS_Layout.cts");
                    fileName = Calib.LayoutFile[0];
                    break;
                case ComparisonType.CP:
                    TS_General.CalCP = ChartTS;
                    (plotfrm as frmPlotCalibTS).CalTS = ChartTS;
                    (plotfrm as frmPlotCalibTS).LayoutFilter = "CalCP_Layout (*.ccp)|*.ccp";
                    (plotfrm as frmPlotCalibTS).LayoutFile = "CalCP_Layout.ccp";
                    FileName = Path.Combine(newfolder, "CalCP_Layout.ccp");
                    fileName = Calib.LayoutFile[1];
                    (plotfrm as frmPlotCalibTS).EFDC_Chart.BottomAxis.AutoScale = false;
                    // The CP window is fixed at 720 by 720, and its own chart's bottom axis stops
                    // auto-scaling.
                    plotfrm.Width = 720;
                    plotfrm.Height = 720;
                    (plotfrm as frmPlotCalibTS).UpdateLegendPos(110, 135);
                    break;
                case ComparisonType.HF:
                    TS_General.CalHF = ChartTS;
                    (plotfrm as frmPlotCalibTS).CalTS = ChartTS;
                    (plotfrm as frmPlotCalibTS).LayoutFilter = "CalHF_Layout (*.chf)|*.chf";
                    (plotfrm as frmPlotCalibTS).LayoutFile = "CalHF_Layout.chf";
                    FileName = Path.Combine(newfolder, "CalHF_Layout.chf");
                    fileName = Calib.LayoutFile[3];
                    break;
                case ComparisonType.FX:
                    TS_General.CalFX = ChartTS;
                    (plotfrm as frmPlotCalibTS).CalTS = ChartTS;
                    (plotfrm as frmPlotCalibTS).LayoutFilter = "CalFX_Layout (*.cfx)|*.cfx";
                    (plotfrm as frmPlotCalibTS).LayoutFile = "CalFX_Layout.cfx";
                    FileName = Path.Combine(newfolder, "CalFX_Layout.cfx");
                    fileName = Calib.LayoutFile[4];
                    break;
                // CR is split by the kind of form. A time-series form gets the line layout (.crl).
                // A profile form gets the profile layout (.crp) and also prepares the shared
                // Cruise object.
                case ComparisonType.CR:
                    if (isCRP == false)
                    {
                        TS_General.CalCR = ChartTS;
                        (plotfrm as frmPlotCalibTS).CalTS = ChartTS;
                        (plotfrm as frmPlotCalibTS).LayoutFilter = "CalCR_Layout (*.crl)|*.crl";
                        (plotfrm as frmPlotCalibTS).LayoutFile = "CalCR_Layout.crl";
                        FileName = Path.Combine(newfolder, "CalCR_Layout.crl");
                        fileName = Calib.LayoutFile[5];
                    }
                    else
                    {
                        TS_General.CalCRP = ChartVP;
                        (plotfrm as frmPlotCalibVP).CalVP = ChartVP;
                        (plotfrm as frmPlotCalibVP).LayoutFilter = "CalCRP_Layout (*.crp)|*.crp";
                        (plotfrm as frmPlotCalibVP).LayoutFile = "CalCRP_Layout.crp";
                        FileName = Path.Combine(newfolder, "CalCRP_Layout.crp");
                        fileName = Calib.LayoutFile[5];
                        // Cruise is reused across calls when it already exists and is only pointed
                        // at the new model; track stations are read only when the calibration's
                        // track file is present on disk.
                        if (Cruise == null)
                            Cruise = new Cruise(model);
                        else
                            Cruise.UpdateModel(model);
                        Cruise.TypePlot = (int)frmPlotCalibVP.LineType.CROSS_SECTION;
                        if (File.Exists(Calib.CalTrackStationFile) == true)
                            Cruise.GetStation(Calib.CalTrackStationFile);

                    }
                    break;
                case ComparisonType.VP:
                    TS_General.CalVP = ChartVP;
                    (plotfrm as frmPlotCalibVP).CalVP = ChartVP;
                    (plotfrm as frmPlotCalibVP).LayoutFilter = "CalVP_Layout (*.cvp)|*.cvp";
                    (plotfrm as frmPlotCalibVP).LayoutFile = "CalVP_Layout.cvp";
                    FileName = Path.Combine(newfolder, "CalVP_Layout.cvp");
                    fileName = Calib.LayoutFile[2];
                    break;
            }
            // The calibration's stored layout file takes precedence whenever it exists; otherwise
            // the default path in #calib_plots is used.
            FileName = File.Exists(fileName) ? fileName : FileName;
        }

        /// <param name="sender">can be sender or this form</param>
        /// <param name="model">m_Model</param>
        /// <param name="idx">-1 (plot active chart);  0 (plot 'All Station'); 1 -n (index for specified station)</param>
        /// <param name="has_parent">has_Parent; show form in desired location</param>
        public static void ShowPlotCalibTS(object sender, Model model, Int32 idx, bool has_parent,
                                    Calibration calib, List<Station> stations, ComparisonType calibtype)
        {
            // Nothing happens unless sender is a Form, because that form becomes the owner and
            // shows the wait cursor.
            if (sender is Form)
            {
                // The method returns with a message when no station is marked IsUsed, before any
                // form is created.
                if (stations.Where(s => s.IsUsed == true).Count() == 0)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(Constants.NoDataToPlot, EE_Config.ApplicationName());
                    return;
                }

                // The finally block below restores the cursor on every exit from the try,
                // including the early returns.
                Form Parent = sender as Form;
                Parent.UseWaitCursor = true;
                Cursor.Current = Cursors.WaitCursor;
                frmPlotCalibTS newPlot;
                try
                {
                    // The manager is read from the parent form cast to frmMain, so when has_parent
                    // is true the sender's ParentForm is expected to be frmMain.
                    if (has_parent == true && Parent.ParentForm != null)
                        newPlot = new EVRALIX.frmPlotCalibTS(Parent.ParentForm, model, (Parent.ParentForm as frmMain).Manager);
                    else
                        newPlot = new frmPlotCalibTS(Parent as Form, model);

                    // Calitype is set before Get_TSGroup runs, because Get_TSGroup reads it to
                    // decide between station IDs and group IDs.
                    Calitype = calibtype;
                    List<Int32> Groups = Get_TSGroup(model, idx, calib, stations);

                    // Stored at class level so the paging handlers can find the group list and
                    // model later.
                    GroupsIdx = Groups;
                    m_model = model;

                    newPlot.Groups = Groups;
                    // An empty group list ends the call without showing the form.
                    if (newPlot.Groups == null || newPlot.Groups.Count == 0)
                        return;

                    string FileName = "";
                    // Must run after Groups is known, since one chart is built per group; it also
                    // fills ChartTS, which the layout step reads next.
                    InitCalChart(model, calib, calibtype, Groups, newPlot, Parent, out FileName);
                    newPlot.Calitype = calibtype;
                    UpdateLayoutTSfromfile(newPlot, model, Groups, ChartTS, FileName);

                    newPlot.ShowPage = true;
                    // CR comparisons page through cruise line plots, and every other type pages
                    // through time-series groups. The same handler serves next, previous and
                    // station selection.
                    if (calibtype == ComparisonType.CR)
                    {
                        newPlot.OnPlotNext += new System.EventHandler(PlotCruiseLines);
                        newPlot.OnPlotPrev += new System.EventHandler(PlotCruiseLines);
                        newPlot.OncurStation += new System.EventHandler(PlotCruiseLines);
                    }
                    else
                    {
                        newPlot.OnPlotNext += new System.EventHandler(TimeseriesPlotGroup);
                        newPlot.OnPlotPrev += new System.EventHandler(TimeseriesPlotGroup);
                        newPlot.OncurStation += new System.EventHandler(TimeseriesPlotGroup);
                    };
                    newPlot.OnSize += new System.EventHandler(OnSize);
                    newPlot.OnPlotSave += new System.EventHandler(OnSaveLayout);
                    newPlot.OnPlotLoad += new System.EventHandler(OnLoadLayout);
                    newPlot.OnApply += new System.EventHandler(OnApply);
                    // The first page is drawn by calling the paging handler directly with null
                    // event arguments.
                    if (calibtype == ComparisonType.CR)
                        PlotCruiseLines(newPlot, null);
                    else
                        TimeseriesPlotGroup(newPlot, null);
                    // The form is not shown only when the first page produced no series and there
                    // is just one group; with two or more groups it still opens.
                    if ((newPlot.EFDC_Chart.Series.Count < 1) && (Groups.Count < 2))
                    {
                        Parent.UseWaitCursor = false;
                        EVRALIX.Common.SystemHelpers.DialogService.Show(Constants.NoDataToPlot);
                        return;
                    }
                }
                finally
                {
                    Parent.UseWaitCursor = false;
                    Cursor.Current = Cursors.Default;
                }
                // A plot form without a container parent opens as a modal dialog centered on the
                // caller; otherwise it is shown modelessly.
                if (newPlot.Parent == null)
                {
                    EVRALIX.Common.Utilities.SetControlCenter(Parent, newPlot);
                    newPlot.ShowDialog(Parent);
                }
                else
                    newPlot.Show();
            }

        }

        /// <summary>
        /// Profile and cruise counterpart of ShowPlotCalibTS. It builds a frmPlotCalibVP with
        /// MultiChart pages and draws either vertical profiles or cruise profiles.
        /// </summary>
        public static void ShowPlotCalibProfile(object sender, Model model, Int32 idx, bool has_parent, Calibration calib, List<Station> stations, ComparisonType calibtype)
        {
            m_model = model;
            // A new Cruise replaces any earlier one on every call. InitCalChart later points it at
            // the model again for CR and reads the track file a second time.
            Cruise = new Cruise(model);

            if (sender is Form)
            {
                Form Parent = sender as Form;
                Parent.UseWaitCursor = true;
                Cursor.Current = Cursors.WaitCursor;
                frmPlotCalibVP newPlot;
                try
                {
                    Cruise.TypePlot = (int)frmPlotCalibVP.LineType.CROSS_SECTION;
                    Calitype = calibtype;
                    if (calibtype == ComparisonType.CR)
                    {
                        if (File.Exists(calib.CalTrackStationFile))
                            Cruise.GetStation(calib.CalTrackStationFile);
                    }

                    // Calitype has already been set above, so for VP and CR the groups are station
                    // IDs.
                    List<Int32> Groups = Get_TSGroup(model, idx, calib, stations);
                    if (Groups == null || Groups.Count == 0)
                        return;
                    if (has_parent == true)
                        newPlot = new frmPlotCalibVP(Parent.ParentForm as frmMain, m_model);
                    else
                    {
                        newPlot = new frmPlotCalibVP(Parent as Form, m_model);
                    }
                    newPlot.Groups = Groups;
                    // Only the first three layout options are copied from the calibration to the
                    // form.
                    newPlot.LayoutOpts[0] = calib.LayoutOpts[0];
                    newPlot.LayoutOpts[1] = calib.LayoutOpts[1];
                    newPlot.LayoutOpts[2] = calib.LayoutOpts[2];
                    GroupsIdx = Groups;
                    string FileName = "";
                    InitCalChart(model, calib, calibtype, Groups, newPlot, Parent, out FileName);
                    // Titles are set after InitCalChart because that call creates the ChartVP list
                    // they are written to.
                    SetChartVPTitles(model,stations);
                    newPlot.Calitype = calibtype;
                    UpdateLayoutVPfromfile(newPlot, calib, Groups, ChartVP, FileName);

                    newPlot.ShowPage = true;
                    // The cruise view uses a grid of two rows and one column and hides the series
                    // list; other types show it.
                    if (calibtype == ComparisonType.CR)
                    {
                        newPlot.ShowCruise = true;
                        newPlot.MTChart.nRows = 2;
                        newPlot.MTChart.nCols = 1;
                        newPlot.ShowPage = true;
                        newPlot.ShowSeries = false;
                    }
                    else
                        newPlot.ShowSeries = true;
                    // CR pages are drawn by PlotCruiseProfiles and all other types by
                    // Plot_VPGroup. Non-CR forms also get ShowcurPage for the current-page event.
                    if (calibtype == ComparisonType.CR)
                    {
                        
                            newPlot.OnPlotNextPage += new System.EventHandler(PlotCruiseProfiles);
                            newPlot.OnPlotPrevPage += new System.EventHandler(PlotCruiseProfiles);
                            newPlot.OncurPage += new System.EventHandler(PlotCruiseProfiles);
                            newPlot.OncurStation += new System.EventHandler(PlotCruiseProfiles);
                           
                    }
                    else
                    {
                        newPlot.OnshowcurPage += new System.EventHandler(ShowcurPage);
                        newPlot.OnPlotNextPage += new System.EventHandler(Plot_VPGroup);
                        newPlot.OnPlotPrevPage += new System.EventHandler(Plot_VPGroup);
                        newPlot.OncurPage += new System.EventHandler(Plot_VPGroup);
                        newPlot.OncurStation += new System.EventHandler(Plot_VPGroup);
                    };
                    newPlot.OnPlotSave += new System.EventHandler(OnSaveLayout);
                    newPlot.OnPlotLoad += new System.EventHandler(OnLoadLayout);
                    newPlot.OnSize += new System.EventHandler(OnSize);
                    newPlot.OnApply += new System.EventHandler(OnApplyProfile);
                    if (calibtype == ComparisonType.CR)
                        PlotCruiseProfiles(newPlot, null);
                    else
                        Plot_VPGroup(newPlot, null);
                }
                finally
                {
                    Parent.UseWaitCursor = false;
                    Cursor.Current = Cursors.Default;
                }
                // Unlike ShowPlotCalibTS, the dialog is centered on and owned by the class-level
                // Parent field, not by the local sender form.
                if (newPlot.Parent == null)
                {
                    EVRALIX.Common.Utilities.SetControlCenter(EE_Calibration.Parent, newPlot);
                    newPlot.ShowDialog(EE_Calibration.Parent);
                }
                else
                    newPlot.Show();
            }
        }

        /// <summary>
        /// Runs a drawing action with a wait cursor on the sender form, then restores the state it
        /// found. If the form already showed the wait cursor, it keeps it, and Cursor.Current is
        /// reset to Default only when it was not already waiting. This means a nested call does not
        /// clear an outer caller's wait cursor.
        /// </summary>
        private static void RunWithWaitCursor(object sender, Action plot)
        {
            Form parentForm = sender as Form;
            bool wasUsingWaitCursor = parentForm != null && parentForm.UseWaitCursor;
            if (parentForm != null) parentForm.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                plot();
            }
            finally
            {
                if (parentForm != null) parentForm.UseWaitCursor = wasUsingWaitCursor;
                if (!wasUsingWaitCursor) Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Draws the cruise profile page for the form's current group. It reloads the CR model
        /// results, plots the selected station into the form's MultiChart and applies the CR
        /// profile layout. The handler relies on Stations and GroupsIdx having the same order, as
        /// Get_TSGroup builds them.
        /// </summary>
        private static void DrawCruiseProfiles(object sender, EventArgs e)
        {
            if (!(sender is frmPlotCalibVP)) return;
			if (Parent != null) Parent.Cursor = Cursors.WaitCursor;

            frmPlotCalibVP plotfrm = sender as frmPlotCalibVP;
            int idx = plotfrm.GroupIdx;
            string sLongName = "";
            
            // An out-of-range group index falls back to the first group.
            if (idx < 0 || idx>=GroupsIdx.Count)
                idx = 0;
            string FileName;
            // i is only used to number the export name. For example, GroupsIdx [3, 7] with idx 1
            // gives i = 6 and the name "VProfile_7", while a group value of 0 gives "VProfile_1".
            int i = GroupsIdx[idx] > 0 ? GroupsIdx[idx] - 1 : 0;
            MultiChart chart = plotfrm.MTChart;
            chart.UpdateSize = false;
            if (chart == null) return;
            IODiagnostic.Instance.SetText("Plotting cruise profile data", true);
            if (i < 0)
                i = 0;
            // The chart list is cleared so the page is rebuilt from scratch on each draw.
            chart.ListCharts = new List<EFDCChart>();
            Calibration calib = m_model.Calibration;
            // Results are reloaded for all current Stations on every page change before the
            // station is read.
            calib.CalibrationLoadModel(ViewLayerFactory.Source, m_model, Stations, ComparisonType.CR, -1, -1, false);
            Station stn = Stations[idx];
            // A station without both cruise data and cruise results cannot be drawn. The cursor
            // and status text are reset before the message so the UI is not left busy.
            if (stn.CruiseData == null || stn.CruiseResult == null)
            {
                if (Parent != null) Parent.Cursor = Cursors.Default;
                Application.DoEvents();
                IODiagnostic.Instance.SetText("", true);
                IODiagnostic.Instance.Done();
                EVRALIX.Common.SystemHelpers.DialogService.Show("Could not plot for this station (" + stn.Name + "). Please check the input file.");
                return;
            }
            chart.FileName = stn.FileExport;
            PlottingStationCRP(m_model, stn, chart, plotfrm, Cruise, idx, ref sLongName);
            FileName = string.Format("{0}_{1}", "VProfile", i + 1);
            string path = "";
            // The layout path is chosen the same way as InitCalChart's CR profile case:
            // calibration slot 5 if that file exists, otherwise the default .crp file in
            // #calib_plots.
            path = Path.Combine(FolderEE.CheckFolder(m_model.WorkPath, @"#calib_plots\", true), "CalCRP_Layout.crp");
            string file = calib.LayoutFile[5];
            path = File.Exists(file) ? file : path;

            UpdateLayout(calib, chart, TS_General.CalCRP, path, FileName, idx, plotfrm, Parent);
            if (Parent != null) Parent.Cursor = Cursors.Default;
            Application.DoEvents();
            IODiagnostic.Instance.SetText("", true);
            IODiagnostic.Instance.Done();
        }

            /// <summary>
            /// Event handler that wraps DrawCruiseProfiles in the wait-cursor handling of
            /// RunWithWaitCursor.
            /// </summary>
            private static void PlotCruiseProfiles(object sender, EventArgs e)
        {
            RunWithWaitCursor(sender, () => DrawCruiseProfiles(sender, e));
        }
        /// <summary>
        /// Event handler that wraps DrawCruiseLines in the same wait-cursor handling.
        /// </summary>
        private static void PlotCruiseLines(object sender, EventArgs e)
        {
            RunWithWaitCursor(sender, () => DrawCruiseLines(sender, e));
        }
        /// <summary>
        /// Returns the list of group keys to plot and resets the class-level Stations to the
        /// matching stations. It returns null only when model is null. When ReloadResult is set,
        /// every station's loaded flags are cleared first so data and model results are read again.
        /// </summary>
        private static List<Int32> Get_TSGroup(Model model, Int32 idx, Calibration calib, List<Station> stations)
        {
            List<Int32> Gidx = new List<Int32>();
            if (model == null) return null;
            foreach (Station stn in stations)
            {
                stn.IsModelLoaded = calib.ReloadResult == true ? false : stn.IsModelLoaded;
                stn.IsDataLoaded = calib.ReloadResult == true ? false : stn.IsDataLoaded;
            }
            // Outside the calibration view menu, every used station is included. VP and CR key
            // groups by distinct station ID, and all other types by distinct GrpID, so several
            // stations can share one group.
            if (!model.isCalViewMenu)
            {
                if (Calitype == ComparisonType.VP || Calitype == ComparisonType.CR || Calitype == ComparisonType.CR)
                    Gidx = stations.Where(s => s.IsUsed == true).Select(s => s.ID).Distinct().ToList();
                else
                    Gidx = stations.Where(s => s.IsUsed == true).Select(s => s.GrpID).Distinct().ToList();

                Stations = stations.Where(s => s.IsUsed == true).ToList();
            }
            else
            {
                Gidx = new List<Int32>();
                // Inside the view menu, idx 0 means all used stations and is handled as above.
                if (idx == 0)
                {
                    if (Calitype == ComparisonType.VP || Calitype == ComparisonType.CR || Calitype == ComparisonType.CR)
                        Gidx = stations.Where(s => s.IsUsed == true).Select(s => s.ID).Distinct().ToList();
                    else
                        Gidx = stations.Where(s => s.IsUsed == true).Select(s => s.GrpID).Distinct().ToList();
                    Stations = stations.Where(s => s.IsUsed == true).ToList();
                    idx = 1;
                }
                else if ((idx > 0) && (idx <= stations.Count))
                {
                    Stations = new List<Station>();
                    Gidx.Add(idx);
                    stations[idx - 1].IsUsed = true;
                    Stations.Add(stations[idx - 1]);


                }
                else if ((idx < 0) || (idx > stations.Count))
                {
                    Stations = new List<Station>();
                    idx = 1;
                    Gidx.Add(idx);
                    stations[idx - 1].IsUsed = true;
                    Stations.Add(stations[idx - 1]);
                }
            }
            return Gidx;
        }
}
}
