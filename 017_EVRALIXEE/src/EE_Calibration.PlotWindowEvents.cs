/*
 * Opens the calibration vertical-profile window and handles the events raised by the calibration
 * plot windows. Those events cover plotting a group, copying chart layouts between stations, and
 * saving, loading and resetting layouts. The handlers are static and share class-level state:
 * m_model, Cruise, Calitype, GroupsIdx, Stations, Parent, Diag and the stored chart lists ChartTS
 * and ChartVP. ShowPlotCalibProfile must run first, because it sets m_model, Calitype and
 * GroupsIdx before it wires the handlers and draws the first page. Every handler then maps the
 * window's GroupIdx back onto GroupsIdx and the stored charts. The stored ChartTS or ChartVP entry
 * at a group index is the saved layout for that station, and OnApply and OnApplyProfile copy one
 * station's layout onto the others.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EFDC.Export;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        /// <summary>
        /// Writes titles onto the stored profile charts, pairing ChartVP[i] with stations[i], so
        /// nothing happens unless both lists have the same length. Each station's point is located
        /// by a linear scan of the grid cells, and the first cell that contains it wins. The
        /// subtitle is written only when such a cell exists, for example "Vertical Profile: S1,
        /// Model Cell: 12, 5". The main title is always set to the model title.
        /// </summary>
        private static void SetChartVPTitles(Model model, List<Station> stations)
        {
            Cell cell = null;
            if (ChartVP.Count == stations.Count)
            {
                double x, y;
                int i = 0;
                foreach (Station station in stations)
                {
                    string substitle;
                    cell = null;
                    foreach (Cell cel in model.Grid.Cells)
                    {
                        x = station.X;
                        y = station.Y;
                        if (cel.Contains(x, y))
                        {
                            cell = cel;
                            break;
                        }
                    }
                    substitle = "Vertical Profile: " + station.Name;
                    if (cell != null)
                    {
                        substitle += ", Model Cell: " + cell.Col.ToString() + ", " + cell.Row.ToString();
                        ChartVP[i].SubTitle.Text = substitle;
                    }

                    ChartVP[i].MainTitle.Text = model.Title;
                    i++;
                }
            }
        }



        /// <summary>
        /// Builds and shows the profile window for the stations in the group chosen by idx. For the
        /// cruise comparison type (CR) it shows a two-row cruise layout, and for other types it
        /// shows per-group profiles. The window is shown modally when it has no parent and
        /// modelessly otherwise.
        /// </summary>
        public static void ShowPlotCalibProfile(object sender, Model model, int idx, bool has_parent, Calibration calib, List<Station> stations, ComparisonType calibtype, IODiagnostic diag)
        {
            // m_model and Cruise are replaced before the sender check, so even a call with a
            // non-form sender leaves them pointing at this model.
            m_model = model;
            Cruise = new Cruise(model);

            if (!(sender is System.Windows.Forms.Form))
                return;

            Cruise.TypePlot = 2;
            Calitype = calibtype;
            // The cruise track stations are read only when the file is present, and only for
            // cruise comparisons.
            if (calibtype == ComparisonType.CR && File.Exists(calib.CalTrackStationFile))
            {
                Cruise.GetStation(calib.CalTrackStationFile);
            }

            // With no group indices there is nothing to page through, so no window is created.
            List<int> groupidx = Get_TSGroup(model, idx, calib, stations);
            if (groupidx == null || groupidx.Count == 0)
                return;

            System.Windows.Forms.Form form = sender as System.Windows.Forms.Form;
            frmPlotCalibVP frm;
            // With has_parent, the new window is owned by the calling form's parent, cast to
            // frmMain; otherwise the calling form itself is the owner.
            if (has_parent)
                frm = new frmPlotCalibVP((frmMain)form.ParentForm, m_model);
            else frm = new frmPlotCalibVP(form, m_model);
            frm.Groups = groupidx;
            frm.LayoutOpts[0] = calib.LayoutOpts[0];
            frm.LayoutOpts[1] = calib.LayoutOpts[1];
            frm.LayoutOpts[2] = calib.LayoutOpts[2];
            // Stored statically so that the paging handlers, which receive only the window, can
            // map its GroupIdx to a station index.
            GroupsIdx = groupidx;
            string filename = "";
            InitCalChart(model, calib, calibtype, groupidx, frm, form, out filename);

            // Runs after InitCalChart, so the titles go onto ChartVP as it stands once that call
            // returns.
            SetChartVPTitles(model, stations);
            frm.Calitype = calibtype;
            // A saved layout file is applied only while isUseLayout is set; OnReset clears it.
            if (calib.isUseLayout == true)
            {
                UpdateLayoutVPfromfile(frm, calib, groupidx, ChartVP, filename, diag);
            }
            frm.ShowPage = true;

            // Cruise plots use a 2x1 grid of charts and hide the series panel.
            if (calibtype == ComparisonType.CR)
            {
                frm.ShowCruise = true;
                frm.MTChart.nRows = 2;
                frm.MTChart.nCols = 1;
                frm.ShowPage = true;
                frm.ShowSeries = false;
            }
            else frm.ShowSeries = true;

            // Page and station navigation redraw through PlotCruiseProfiles for cruises and
            // through Plot_VPGroup otherwise; only the non-cruise window reports page changes
            // through ShowcurPage.
            if (calibtype == ComparisonType.CR)
            {
                frm.OnPlotNextPage += new EventHandler(PlotCruiseProfiles);
                frm.OnPlotPrevPage += new EventHandler(PlotCruiseProfiles);
                frm.OncurPage += new EventHandler(PlotCruiseProfiles);
                frm.OncurStation += new EventHandler(PlotCruiseProfiles);
            }
            else
            {
                frm.OnshowcurPage += new EventHandler(ShowcurPage);
                frm.OnPlotNextPage += new EventHandler(Plot_VPGroup);
                frm.OnPlotPrevPage += new EventHandler(Plot_VPGroup);
                frm.OncurPage += new EventHandler(Plot_VPGroup);
                frm.OncurStation += new EventHandler(Plot_VPGroup);
            }
            frm.OnPlotSave += new EventHandler(OnSaveLayout);
            frm.OnPlotLoad += new EventHandler(OnLoadLayout);
            frm.OnSize += new EventHandler(OnSize);
            frm.OnClose += new EventHandler(OnClose);
            frm.OnReset += new EventHandler(OnReset);
            frm.OnApply += new EventHandler(OnApplyProfile);
            // Draws the first page directly, with the window as sender, before the window is
            // shown.
            if (calibtype == ComparisonType.CR)
            {
                PlotCruiseProfiles(frm, null);
            }
            else
            {
                Plot_VPGroup(frm, null);
            }
            if (frm.Parent == null)
            {
                Common.Utilities.SetControlCenter(Parent, frm);
                frm.ShowDialog(Parent);
            }
            else frm.Show();
        }



        /// <summary>
        /// Applies a pen and a circle symbol style (yellow fill, black outline, size 5) to a
        /// series. The series title is taken from the model's calibration ModelLabel.
        /// </summary>
        private static void setstyle_series(EFDCSeries series, bool ShowSymbol, System.Drawing.Color linecolor, float width, string Title)
        {
            series.LineStyle = new Pen(linecolor,
                                               width);
            series.ShowSymbol = ShowSymbol;
            series.Symbol.Style = SymbolStyle.Circle;
            series.Symbol.FillColor = System.Drawing.Color.Yellow;
            series.Symbol.Outline.Color = System.Drawing.Color.Black;
            series.Symbol.Size = 5f;

          series.Title = m_model.Calibration.ModelLabel;
        }

        /// <summary>
        /// The model series is drawn red, 2 wide, with symbols; the data series is blue, 1 wide,
        /// without symbols.
        /// </summary>
        private static void setstyle_modelanddataseries(EFDCSeries modelseries, EFDCSeries dseries)
        {


              setstyle_series(modelseries, true, System.Drawing.Color.Red, 2f, m_model.Calibration.ModelLabel);
              setstyle_series(dseries, false, System.Drawing.Color.Blue, 1f, m_model.Calibration.DataLabel);



        }
        /// <summary>
        /// Redraws the profile of the window's current group. It reloads model results for all
        /// stations, plots the selected station, refreshes the layout and optionally exports the
        /// plotted data to a .dat file.
        /// </summary>
        private static void Plot_VPGroup(Object sender, EventArgs e)
        {
           
                if (!(sender is frmPlotCalibVP))
                    return;

                if (Parent != null) Parent.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                frmPlotCalibVP frmTS = sender as frmPlotCalibVP;
                int groupidx = frmTS.GroupIdx;
                string filename = "";
                // An out-of-range group index falls back to the first group rather than failing.
                if (groupidx < 0 || groupidx >= GroupsIdx.Count())
                    groupidx = 0;

                // GroupsIdx entries are treated as 1-based, and a value of 0 or less maps to 0.
                // For example, GroupsIdx[2] = 7 gives stationidx 6 and a layout suffix of
                // "VProfile_7".
                int stationidx = GroupsIdx[groupidx] > 0 ? GroupsIdx[groupidx] - 1 : 0;
                MultiChart mainchart = frmTS.MTChart;
                mainchart.UpdateSize = false;
                EFDCSeries dataseries = new EFDCSeries();
                EFDCSeries modelseries = new EFDCSeries();
                EFDCSeries line1 = new EFDCSeries();
                if (Parent != null) Parent.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                if (Diag != null)
                    Diag.SetText("Plotting vertical profile data");




                // When there is only one station and it lies outside the model grid, the method
                // stops here and nothing is plotted.
                if (Stations.Count == 1 && m_model.Grid.isInside(Stations[0].X, Stations[0].Y) == false) return;
                line1.LineStyle = new Pen(Color.Black, 1);
                line1.ShowSymbol = false;
                line1.Title = "Line1";

                setstyle_modelanddataseries(modelseries, dataseries);

                if (mainchart == null)
                    return;

                mainchart.nMajorTick = 8;

                // Fills in a title only when styling left it empty, using the calibration's data
                // and model labels.
                if (dataseries.Title == null || dataseries.Title == "") dataseries.Title = m_model.Calibration.DataLabel;
                if (modelseries.Title == null || modelseries.Title == "") modelseries.Title = m_model.Calibration.ModelLabel;

                Calibration calibration = m_model.Calibration;
                // Model results for every station are loaded again over the calibration period
                // each time a page is drawn.
                calibration.CalibrationLoadModel(ViewLayerFactory.Source, m_model, Stations, ComparisonType.VP, calibration.TBegin, calibration.TEnd);

                // The station is selected by the group position itself, not by stationidx.
                Station station = Stations[groupidx];
                mainchart.FileName = station.FileExport;
                // PlottingStationVP returns through filename the name that the window keeps and
                // that the single-column export reuses.
                PlottingStationVP(m_model, station, mainchart, frmTS, groupidx, ref filename, Diag);
                string substituffix = string.Format("{0}_{1}", "VProfile", stationidx + 1);
                UpdateLayout(calibration, mainchart, ChartVP, LayoutFile, substituffix, groupidx, frmTS, Parent, Diag);
                frmTS.FileName = filename;
                if (calibration.isGenExported == true && mainchart.ListCharts != null && calibration.isGenExported == true)
                {
                    // Multi-column export writes the station's own time series under the station
                    // image name with a .dat extension. Otherwise, the window exports its chart
                    // under the plotted file name with .dat, for example "P3.png" becomes "P3.dat"
                    // in the export folder.
                    if (calibration.isMultiColumn == true)
                    {
                        filename = Path.ChangeExtension(station.FileImage, ".dat");
                        if (Diag != null)
                            Diag.SetText(Diag.Prefix + string.Format("Station ({0}/{1}): Exported Data: {2}", groupidx + 1, Stations.Count, filename));
                        station.ExportCalibrationTimeSeries(Path.Combine(calibration.Calib_Paths[(int)FolderIndex.EXPORT], filename));
                    }
                    else
                    {
                        string strfn = Path.GetFileNameWithoutExtension(filename) + ".dat";
                        frmTS.ExportToFile(Path.Combine(calibration.Calib_Paths[(int)FolderIndex.EXPORT], strfn));

                        if (Diag != null)
                            Diag.SetText(string.Format("Exported Data: {0}", strfn));
                    }
                }
                if (Parent != null) Parent.Cursor = System.Windows.Forms.Cursors.Default;
                if (Diag != null)
                {
                    Diag.SetText("");
                    Diag.Done();
                }
          
            // Lets the main form highlight the station that is now shown.
            if ((Parent != null) && (Parent is frmMain))
            {
                ((frmMain)Parent).ShowCurStation(frmTS.curPage(), frmTS.GroupIdx);
            }
        }

        /// <summary>
        /// Copies the chart settings currently shown in a time-series or profile window back into
        /// the stored layout for its group, so later saving, closing or applying uses the edits.
        /// </summary>
        private static void UpdateLayout(Object sender, EventArgs e)
        {
            try
            {
                if(sender is EVRALIX.frmPlotCalibTS)
                { 
               
                 frmPlotCalibTS frmTS = sender as frmPlotCalibTS;
                int groupidx = frmTS.GroupIdx;
                int plusidx = 0;
                    if (groupidx < 0 || groupidx >= GroupsIdx.Count())
                        groupidx = 0;

                    int stationidx = GroupsIdx[groupidx] > 0 ? GroupsIdx[groupidx] - 1 : 0;

                        // The stored chart is padded with empty series until it has as many as the
                        // window's chart, so every shown series has a target. For example, 4 shown
                        // and 2 stored adds 2.
                        if (ChartTS[groupidx].Series.Count < frmTS.EFDC_Chart.Series.Count)
                        {
                            plusidx = frmTS.EFDC_Chart.Series.Count - ChartTS[groupidx].Series.Count;
                            for (int j = 0; j < plusidx; j++)
                            {
                                ChartTS[groupidx].Series.Add(new EFDCSeries());
                            }
                        }
             
                // Symbols are shown only for the CP comparison type.
                ChartTS[groupidx].Set_Properties(frmTS.EFDC_Chart, true, Calitype == ComparisonType.CP, true, false, true);
            }
                else if (sender is frmPlotCalibVP)
                {
                    frmPlotCalibVP frmVP = sender as frmPlotCalibVP;
                    int groupidx = frmVP.GroupIdx;
                    if (groupidx < 0 || groupidx >= GroupsIdx.Count)
                        groupidx = 0;
                    // A profile layout is copied only when the window's index has a stored chart
                    // and the window holds at least one chart.
                    if (frmVP.GroupIdx < ChartVP.Count && frmVP.MTChart.ListCharts.Count > 0)
                    {
                        ChartVP[groupidx].SetSetting(frmVP.MTChart, 1, true, true, false, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while copying is passed to the shared error handler instead of
                // propagating into the window's event.
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }



        /// <summary>
        /// Reports the window's current page and group to the main form when the parent is a
        /// frmMain.
        /// </summary>
        private static void ShowcurPage(Object sender, EventArgs e)
        {
            if (!(sender is frmPlotCalibVP))
                return;

            if (Parent != null) Parent.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            frmPlotCalibVP frmTS = sender as frmPlotCalibVP;
            
            if((Parent != null) && (Parent is frmMain))
            {
                ((frmMain)Parent).ShowCurStation(frmTS.curPage(), frmTS.GroupIdx);
            }
        }
        /// <summary>
        /// Clearing isUseLayout means the next ShowPlotCalibProfile skips loading a layout from
        /// file.
        /// </summary>
        private static void OnReset(Object sender, EventArgs e)
        {
            m_model.Calibration.isUseLayout = false;
        }

        /// <summary>
        /// Syncs the current window into the stored layout first, so the layout dialog works with
        /// the latest edits.
        /// </summary>
        private static void OnSaveLayout(Object sender, EventArgs e)
        {

            UpdateLayout(sender, e);
            if (sender is frmPlotCalibTS)
            {
                frmPlotCalibTS frmTS = sender as frmPlotCalibTS;


                LayoutSettings.ShowDialog(frmTS, m_model, frmTS.LayoutFilter, false);
                // The window's change flag is cleared only when the window's DialogResult is OK.
                if (frmTS.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    frmTS.EFDC_Chart.IsChanged = false;
                }

            }
            else if (sender is frmPlotCalibVP)
            {
                frmPlotCalibVP frmVP = sender as frmPlotCalibVP;

                LayoutSettings.ShowDialog(frmVP, m_model, frmVP.LayoutFilter, false);
                if (frmVP.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    frmVP.MTChart.IsChanged = false;
                }
            }
        }

        /// <summary>
        /// Opens the layout dialog with its last argument true, where OnSaveLayout passes false.
        /// </summary>
        private static void OnLoadLayout(Object sender, EventArgs e)
        {


            if (sender is frmPlotCalibTS)
            {
                frmPlotCalibTS frmTS = sender as frmPlotCalibTS;
                LayoutSettings.ShowDialog(frmTS, m_model, frmTS.LayoutFilter, true);


            }
            else if (sender is frmPlotCalibVP)
            {
                frmPlotCalibVP frmVP = sender as frmPlotCalibVP;


                LayoutSettings.ShowDialog(frmVP, m_model, frmVP.LayoutFilter, true);


            }
        }


        /// <summary>
        /// On closing, the stored layouts are written out with the "TimeSeries" or "VProfile"
        /// label. The time-series window passes its own Diag and the profile window passes the
        /// shared Diag.
        /// </summary>
        private static void OnClose(Object sender, EventArgs e)
        {
            if (sender is frmPlotCalibTS)
            {
                frmPlotCalibTS frmTS = sender as frmPlotCalibTS;
                SaveLayoutToFile(sender, m_model, ChartTS, frmTS.LayoutFilter,
                            "TimeSeries", frmTS.Diag, true);
            }
            else if (sender is frmPlotCalibVP)
            {
                frmPlotCalibVP frmTS = sender as frmPlotCalibVP;
                SaveLayoutToFile(sender, m_model, ChartVP, frmTS.LayoutFilter,
                            "VProfile", Diag, true);
            }

        }


        /// <summary>
        /// Replaces the stored charts with clones of the TS_General templates for the current
        /// comparison type. Time-series types fill ChartTS and profile types fill ChartVP, and each
        /// target is cleared first. A type that is not listed leaves both lists unchanged.
        /// </summary>
        private static void GetChartLayout()
        {
            switch (Calitype)
            {
                case ComparisonType.TS:
                    ChartTS.Clear();
                    foreach (EFDCChart chart in TS_General.CalTS)
                    {
                        EFDCChart newchart = new EFDCChart();

                        newchart.CloneChart(chart);
                        ChartTS.Add(newchart);
                    }

                    break;
                case ComparisonType.CP:
                    ChartTS.Clear();
                    foreach (EFDCChart chart in TS_General.CalCP)
                    {
                        EFDCChart newchart = new EFDCChart();

                        newchart.CloneChart(chart);
                        ChartTS.Add(newchart);
                    }
                    break;
                case ComparisonType.HF:
                    ChartTS.Clear();
                    foreach (EFDCChart chart in TS_General.CalHF)
                    {
                        EFDCChart newchart = new EFDCChart();

                        newchart.CloneChart(chart);
                        ChartTS.Add(newchart);
                    }
                    break;
                // The All type takes its templates from the CP list.
                case ComparisonType.All:
                    ChartTS.Clear();
                    foreach (EFDCChart chart in TS_General.CalCP)
                    {
                        EFDCChart newchart = new EFDCChart();

                        newchart.CloneChart(chart);
                        ChartTS.Add(newchart);
                    }
                    break;
                case ComparisonType.VP:
                    ChartVP.Clear();
                    foreach (MultiChart chart in TS_General.CalVP)
                    {
                        MultiChart newchart = new MultiChart();

                        newchart.CloneChart(chart);
                        ChartVP.Add(newchart);
                    }
                    break;
                case ComparisonType.CR:
                    ChartVP.Clear();
                    foreach (MultiChart chart in TS_General.CalCRP)
                    {
                        MultiChart newchart = new MultiChart();
                        newchart.CloneChart(chart);
                        ChartVP.Add(newchart);
                    }
                    break;
            }
        }

        /// <summary>
        /// Copies the current time-series chart's layout to other stations' charts. A SettingOpt
        /// above 0 limits the copy to stations with the same parameter ID, and a value of 2 also
        /// requires the same ClsID. A value of 0 copies to every other chart, and a negative value
        /// copies nothing. In every case the current chart is marked as loaded.
        /// </summary>
        private static void OnApply(Object sender, EventArgs e)
        {
            if (!(sender is frmPlotCalibTS))
                return;
            frmPlotCalibTS frmTS = sender as frmPlotCalibTS;
            int groupidx = frmTS.GroupIdx;
            int plusidx = 0;
            if (groupidx < 0 || groupidx >= GroupsIdx.Count())
                groupidx = 0;

            int stationidx = GroupsIdx[groupidx] > 0 ? GroupsIdx[groupidx] - 1 : 0;
            int appFlag = frmTS.SettingOpt;
            bool enable = false;
            bool showpoint = (Calitype == ComparisonType.CP);

            if (appFlag > 0)
            {
                for (int i = 0; i < Stations.Count; i++)
                {
                    // Index checks are part of the match condition, so stations beyond the stored
                    // chart count are skipped rather than raising errors.
                    enable = i != groupidx && i < ChartTS.Count() && groupidx < Stations.Count && groupidx < ChartTS.Count() && Stations[i].Parameter.ID == Stations[groupidx].Parameter.ID;
                    if (appFlag == 2)
                    {
                        enable = enable && (Stations[i].ClsID == Stations[groupidx].ClsID);
                    }
                    if (enable == true)
                    {
                        // Targets with fewer series are padded with empty ones so Set_Properties
                        // can fill each one. For example, a target with 1 series and a source with
                        // 3 gets 2 added.
                        if (ChartTS[i].Series.Count < ChartTS[groupidx].Series.Count)
                        {
                            plusidx = ChartTS[groupidx].Series.Count - ChartTS[i].Series.Count;
                            for (int j = 0; j < plusidx; j++)
                            {
                                ChartTS[i].Series.Add(new EFDCSeries());
                            }
                        }
                        ChartTS[i].LayoutOpts = ApplyLayoutOption.CurrentSetting;
                        ChartTS[i].Set_Properties(ChartTS[groupidx], true, showpoint, false, false, true);


                        ChartTS[i].IsSettingLoaded = true;
                    }

                }
            }
            else if (appFlag == 0)
            {

                for (int i = 0; i < Stations.Count; i++)
                {
                    if (i != groupidx && groupidx < ChartTS.Count() && i < ChartTS.Count)
                    {
                        if (ChartTS[i].Series.Count < ChartTS[groupidx].Series.Count)
                        {
                            plusidx = ChartTS[groupidx].Series.Count - ChartTS[i].Series.Count;
                            for (int j = 0; j < plusidx; j++)
                            {
                                ChartTS[i].Series.Add(new EFDCSeries());
                            }
                        }
                        ChartTS[i].LayoutOpts = ApplyLayoutOption.CurrentSetting;
                        ChartTS[i].Set_Properties(ChartTS[groupidx], true, showpoint, false, false, true);

                        ChartTS[i].IsSettingLoaded = true;
                    }
                }
            }
            ChartTS[groupidx].IsSettingLoaded = true;
        }

        /// <summary>
        /// Copies the current profile layout to other stations' profile charts. The filter rules
        /// match OnApply, except that every SettingOpt of 0 or less applies to all other charts.
        /// Errors are passed to the shared error handler.
        /// </summary>
        private static void OnApplyProfile(Object sender, EventArgs e)
        {
            if (!(sender is frmPlotCalibVP))
                return;
            frmPlotCalibVP frmTS = sender as frmPlotCalibVP;

            try
            {
                int groupidx = frmTS.GroupIdx;
                if (groupidx < 0 || groupidx >= GroupsIdx.Count())
                    groupidx = 0;

                int stationidx = GroupsIdx[groupidx] > 0 ? GroupsIdx[groupidx] - 1 : 0;
                bool enable = false;
                int appFlag = frmTS.SettingOpt;
                if (appFlag > 0)
                {
                    for (int i = 0; i < Stations.Count; i++)
                    {
                        enable = i != groupidx && groupidx < Stations.Count && i < ChartVP.Count && groupidx < ChartVP.Count() && Stations[i].Parameter.ID == Stations[groupidx].Parameter.ID;
                        if (appFlag == 2)
                        {
                            enable = enable && (Stations[i].ClsID == Stations[groupidx].ClsID);
                        }
                        if (enable == true)
                        {
                            // A target with no charts, or an empty first chart, gets one new chart
                            // holding copies of the source's first-chart series. SetSetting then
                            // has series to style.
                            if (ChartVP[i].ListCharts == null || ChartVP[i].ListCharts[0].Series.Count < 1)
                            {
                                ChartVP[i].ListCharts = new List<EFDCChart>();
                                EFDCChart chart = new EFDCChart();
                                chart.Series.Clear();
                                if (ChartVP[groupidx].ListCharts != null)
                                {
                                    if (ChartVP[groupidx].ListCharts.Count > 0)
                                    {
                                        foreach (EFDCSeries series in ChartVP[groupidx].ListCharts[0].Series)
                                        {

                                            EFDCSeries seriestemp = new EFDCSeries();
                                            seriestemp.Set_Properties(series, true, false);

                                            chart.Series.Add(seriestemp);
                                        }
                                    }
                                }
                                ChartVP[i].ListCharts.Add(chart);

                            }


                            ChartVP[i].LayoutOpts = ApplyLayoutOption.CurrentSetting;
                            // The number of charts copied is the source's chart count.
                            ChartVP[i].SetSetting(ChartVP[groupidx],
                                ChartVP[groupidx].ListCharts.Count, true, false, false, true);

                            ChartVP[i].IsSettingLoaded = true;
                        }
                    }
                }
                else
                {
                    // This branch covers any SettingOpt of 0 or less and skips only the current
                    // group and indices beyond the stored charts.
                    for (int i = 0; i < Stations.Count; i++)
                    {
                        if (i != groupidx && i < ChartVP.Count)
                        {

                            if (ChartVP[i].ListCharts == null || ChartVP[i].ListCharts[0].Series.Count < 1)
                            {
                                ChartVP[i].ListCharts = new List<EFDCChart>();
                                EFDCChart chart = new EFDCChart();

                                chart.Series.Clear();
                                if (ChartVP[groupidx].ListCharts != null)
                                {
                                    if (ChartVP[groupidx].ListCharts.Count > 0)
                                    {
                                        foreach (EFDCSeries series in ChartVP[groupidx].ListCharts[0].Series)
                                        {

                                            EFDCSeries seriestemp = new EFDCSeries();
                                            seriestemp.Set_Properties(series, true, false);
                                            chart.Series.Add(seriestemp);
                                        }
                                    }
                                }
                                ChartVP[i].ListCharts.Add(chart);
                            }

                            ChartVP[i].LayoutOpts = ApplyLayoutOption.CurrentSetting;
                            ChartVP[i].SetSetting(ChartVP[groupidx],
                                ChartVP[groupidx].ListCharts.Count, true, false, false, true);

                            ChartVP[i].IsSettingLoaded = true;
                        }
                    }

                }
                // The source chart is marked as loaded even when no other chart matched.
                ChartVP[groupidx].IsSettingLoaded = true;
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }
    }
}
