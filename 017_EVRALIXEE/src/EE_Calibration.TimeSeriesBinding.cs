/*
 * Wires calibration plot windows to their redraw handlers and fills time-series charts with model
 * results and observed data for calibration stations. BindingCalDataProfile prepares a
 * vertical-profile window and draws its first cruise page. BindCalibData copies the chosen
 * stations into the shared Stations list and then draws through TimeseriesPlotGroup.
 * PlottingStationTS adds model series and then observed data for each station, naming them through
 * GetSeriesTitle and styling them from the shared TimeSeries_General templates when isApplyStyle
 * is set. ApplytoLayout rebuilds a chart's series list from those same templates, and
 * PlottingStationExported sets only axes, titles and file names.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.Common.Enums;
using Sentry;
using TimeSeries_General = EVRALIX.TS_General;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        #region Cruise Plot

        /// <summary>
        /// Sets up a vertical-profile window and draws it through PlotCruiseProfiles. With isEvent
        /// true, the navigation, layout and apply handlers are attached and the window is shown.
        /// With isEvent false, only the form properties are reset and the current page redrawn, so
        /// an open window can be refreshed without being shown again. A sender that is not a
        /// frmPlotCalibVP is ignored after the plot type is set and the station file is read.
        /// </summary>
        public static void BindingCalDataProfile(object sender, EventArgs e,
            IODiagnostic diag,
            bool isEvent)
        {
            // Cruise is shared static state, so the plot type and track stations must be set
            // before PlotCruiseProfiles reads them.
            Cruise.TypePlot = (int)frmPlotCalibVP.LineType.VERTICAL_PROFILE;
            EVRALIX.EFDC.Calibration CalSetup = m_model.Calibration;
            // A missing track file is skipped rather than treated as an error.
            if (File.Exists(CalSetup.CalTrackStationFile)) Cruise.GetStation(CalSetup.CalTrackStationFile);

            if (sender is EVRALIX.frmPlotCalibVP)
            {
                EVRALIX.frmPlotCalibVP form = sender as EVRALIX.frmPlotCalibVP;
                // The window gets a two-row, one-column chart grid with page and cruise navigation
                // and no series selector.
                form.MTChart.nRows = 2;
                form.MTChart.nCols = 1;
                form.ShowPage = true;
                form.ShowCruise = true;
                form.ShowSeries = false;
                form.Groups = GroupsIdx;

                if (isEvent)
                {
                    // Every page and station navigation event routes back to PlotCruiseProfiles,
                    // so paging redraws from the form's new page or station.
                    form.OnPlotNextPage += PlotCruiseProfiles;
                    form.OnPlotPrevPage += PlotCruiseProfiles;
                    form.OncurPage += PlotCruiseProfiles;
                    form.OncurStation += PlotCruiseProfiles;

                    form.OnLayout += UpdateLayout;
                    form.OnPlotSave += OnSaveLayout;
                    form.OnPlotLoad += OnLoadLayout;
                    form.OnSize += OnSize;
                    form.OnClose += OnClose;
                    form.OnReset += OnReset;
                    form.OnApply += OnApplyProfile;
                }
                // Drawing happens before the window is shown, so it opens with the first page
                // already plotted.
                PlotCruiseProfiles(form, e);

                if (isEvent)
                {
                    // A form hosted in a parent is shown modelessly; a standalone one is centred
                    // on Parent and shown modally, blocking until it is closed.
                    if (form.Parent != null)
                    {
                        form.Show();
                    }
                    else
                    {
                        Utilities.SetControlCenter(Parent, form);
                        form.ShowDialog(Parent);
                    }
                }
            }
        }

        #endregion

        #region Time Series Plot

        /// <summary>
        /// Collects the stations to plot into the shared Stations list and marks them as used. When
        /// isEvent is set, it also hooks the time-series window's handlers. It then draws the
        /// current group and shows the window. Any exception is reported to Sentry and not
        /// rethrown, so the caller continues as if binding had finished.
        /// </summary>
        public static void BindCalibData(object sender,List<EVRALIX.EFDC.Station> m_CalTS,
            EventArgs e,
            IODiagnostic diag,
            bool isEvent)
        {
            try
            {
                if (sender is EVRALIX.frmPlotCalibTS)
                {
                    EVRALIX.frmPlotCalibTS form = sender as EVRALIX.frmPlotCalibTS;
                    Stations = new List<EVRALIX.EFDC.Station>();
                    // With an empty group list, the form's own GroupIdx is treated as a zero-based
                    // index into m_CalTS; an index at or past the end selects nothing.
                    if (GroupsIdx != null && GroupsIdx.Count == 0 && form.GroupIdx < m_CalTS.Count)
                    {
                        m_CalTS[form.GroupIdx].IsUsed = true;
                        Stations.Add(m_CalTS[form.GroupIdx]);
                    }
                    // GroupsIdx entries are one-based. With three calibration stations and
                    // GroupsIdx {1, 3, 4, 0}, the stations at positions 0 and 2 are added, while 4
                    // and 0 fall outside 1..3 and are skipped. Duplicate entries add the same
                    // station twice.
                    for (int i = 0; i < GroupsIdx.Count; i++)
                    {
                        if (GroupsIdx[i] > 0 && GroupsIdx[i] <= m_CalTS.Count)
                        {
                            m_CalTS[GroupsIdx[i]-1].IsUsed = true;
                            Stations.Add(m_CalTS[GroupsIdx[i] - 1]);
                        }
                    }

                    form.Groups = GroupsIdx;
                    form.ShowPage = true;
                    if (isEvent)
                    {
                        form.OnPlotSave += OnSaveLayout;
                        form.OnPlotLoad += OnLoadLayout;

                        // Next, previous and station-change events all call TimeseriesPlotGroup,
                        // which reads the form's current group to decide what to draw.
                        form.OnPlotNext += TimeseriesPlotGroup;
                        form.OnPlotPrev += TimeseriesPlotGroup;
                        form.OncurStation += TimeseriesPlotGroup;

                        form.OnSize += OnSize;
                        form.OnClose += OnClose;

                        form.OnReset += OnReset;
                        form.OnApply += OnApply;
                    }
                    TimeseriesPlotGroup(form, e);

                    //Check for no series
                    if (form.EFDC_Chart.Series.Count < 1)
                        return;

                    // Reached only when the draw produced at least one series. A form with a
                    // parent opens modelessly; otherwise it is centred on its MdiParent and opened
                    // modally.
                    if (isEvent)
                    {
                        if (form.Parent != null)
                        {
                            form.Show();
                        }
                        else
                        {
                            Utilities.SetControlCenter(form.MdiParent, form);
                            form.ShowDialog(form.MdiParent);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors from plotting and showing are swallowed after being sent to Sentry, and
                // handlers already attached stay attached.
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the series list of the chart for the form's current group from the shared style
        /// templates, and only when isApplyStyle is set. The station index passed to GetStations
        /// comes from the one-based GroupsIdx entry and falls back to 0 when that entry is not
        /// positive.
        /// </summary>
        private static void ApplytoLayout(frmPlotCalibTS form)
        {
            if (TimeSeries_General.isApplyStyle)
            {
                int n = form.GroupIdx;
                // An out-of-range group index falls back to chart 0, and so does any index when
                // GroupsIdx is empty. For example, GroupIdx 5 with three groups gives n = 0.
                if (n < 0 || n >= GroupsIdx.Count) n = 0;
                List<Station> stations = GetStations(n < GroupsIdx.Count&& GroupsIdx[n]>0 ? GroupsIdx[n]-1 : 0,n);
                foreach (Station stn in stations)
                {
                    // Min/max/average stations take their series count from MMASeries, all others
                    // from DataSeries. Because each pass clears ChartTS[n], the last station in
                    // the list sets the final layout.
                    int count = stn.K == (int)WCOption.MinMaxAvg ? TimeSeries_General.MMASeries.Count : TimeSeries_General.DataSeries.Count;
                    ChartTS[n].Series.Clear();
                    // Empty series are created first so that each can then take the properties of
                    // the template at the same position.
                    for (int i = 0; i < count; i++) ChartTS[n].Series.Add(new EFDCSeries());
                    for (int i = 0; i < count; i++)
                    {
                        if (stn.K == (int)WCOption.MinMaxAvg)
                        {
                            if (i < TimeSeries_General.MMASeries.Count)
                                ChartTS[n].Series[i].Set_Properties(TimeSeries_General.MMASeries[i],true,false);
                        }
                        else if (i < TimeSeries_General.DataSeries.Count)
                            ChartTS[n].Series[i].Set_Properties(TimeSeries_General.DataSeries[i],true, false);
                    }
                }
            }
        }


        /// <summary>
        /// Fills one chart with model-result series and an observed-data series for each station,
        /// in list order, and sets axis titles, units and export file names. With isSplit, nsteps
        /// returns how many windows of length dur the longest record spans, and only window number
        /// step (one-based) is plotted. A step outside 1..nsteps stops the method. fileName and
        /// chart.FileName end up holding the last station's values.
        /// </summary>
        public static void PlottingStationTS(
              Model m_model,
            List<Station> stations,
            ComparisonType calType,
            EFDCChart chart,
            int n,
            ref string fileName,
            IODiagnostic m_diag,out int nsteps,
            bool isSplit=false, float dur=0,int step=0,bool isBoxW=false,bool isLoadExisting=false)
        {
            // nsteps stays 0 when there are no stations or when splitting is off.
            nsteps = 0;
            if (stations == null || stations.Count == 0)
                return;
            ChartAxis xaxis = chart.PrimaryXAxis();
            ChartAxis yaxis = chart.PrimaryYAxis();
            xaxis.Title.Text = "Time";
            // The x axis uses days in both unit slots.
            xaxis.Units = new EVRALIX.Common.UnitConversion.Units[2] { new UnitTimeDay(), new UnitTimeDay() };
            fileName = "";
            string opt = "";
            string prefix = "";
            string name = "";
            string Lyr_name = "";

            chart.Series.Clear();
            // Time factor handed to Moving_AvgDate for smoothing. For example, TREF 86400 with
            // GetNPPPH returning 24 gives 86400 / 24 / 3600 = 1.
            double factor = m_model.Timing.TREF / m_model.Linkage.GetNPPPH() / 3600 * (1);
            EVRALIX.Common.UnitConversion.Units[] uts = null;
            if (stations.Count < 1)
                return;

            // count is the one-based position of the current station; it limits the y-axis unit
            // setup to the first station.
            int count = 0;
            string serName;
            foreach (Station stn in stations)
            {
                ++count;
                // Split plots pass a section suffix carrying the step number, such as _Section2,
                // to UpdateFileName.
                if (isSplit) prefix = string.Format("_Section{0}", step);
                stn.UpdateFileName(calType, prefix);
                var opt_lyr = Station.GetLayerOption(stn);
                opt = Calibration.GetClassName(m_model,stn.Parameter,opt_lyr, true);
                if (stn.Parameter != null)
                    yaxis.UnitSystem = stn.Parameter.UnitSystem;
                // GetUnitOptions also writes a name through its out parameter, but GetParName
                // replaces that value on the next line.
                uts = Station.GetUnitOptions(stn, stn.SubOpt, out name, opt);
                name = Calibration.GetParName(m_model, stn);
                if (stn.Parameter != null)
                {
                    if (stn.Parameter.ID == Parameters.Growth_Factor)
                        name = "Growth Factor";
                }
                // opt is turned into a leading-comma suffix so it can be appended directly onto
                // series names; an empty class name stays empty.
                opt = opt == "" ? "" : ", " + opt;

                // Only the first station sets the y-axis units, so later stations are drawn
                // against the first station's units. Missing unit slots are filled with a
                // dimensionless unit before the conversion units are copied in.
                if (yaxis.Units != null && uts!=null && count==1)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        if (yaxis.Units != null && yaxis.Units[k] == null)
                            yaxis.Units[k] = new UnitDimensionless();
                        yaxis.Units[k].GetUnits(uts[k]);
                    }
                }
                yaxis.Title.Text = name;
                fileName = stn.FileImage;
                chart.FileName = stn.FileExport;

                xaxis.AutoScale = true;
                xaxis.AutoMajor = true;

                // Plotting Vertical Avg and Min Max
                bool isLayeredAvg = false;
                // Layer labelling applies when the parameter has as many layers as the grid (KC).
                // Bioaccumulation density never uses it, and a station without a parameter falls
                // through to the single-series branch.
                if (stn.Parameter != null && stn.Parameter.ID == Parameters.Bioaccumulation_Density)
                    isLayeredAvg = false;
                else if(stn.Parameter != null)
                    isLayeredAvg = (stn.Parameter.Layers == m_model.Grid.KC);
                

                if (isSplit)
                {
                    //number of plotting step
                    if (stn.Data != null && stn.Data.Data.Count > 0)
                    {
                        // Each record's span runs from its first point's X to its last. For
                        // example, data from day 0 to day 10 with dur 3 gives ceil(3.33) = 4, and
                        // a result record from day 0 to day 12 also gives 4, so nsteps is 4.
                        double durCal = stn.Data.Data[stn.Data.Data.Count - 1].X - stn.Data.Data[0].X;
                        nsteps = (int)Math.Ceiling(durCal / dur);
                    }
                    if (stn.Result != null && stn.Result.Data.Count > 0)
                    {
                        double durCal = stn.Result.Data[stn.Result.Data.Count - 1].X - stn.Result.Data[0].X;
                        nsteps = Math.Max(nsteps, (int)Math.Ceiling(durCal / dur));
                    }

                    // A step outside the range returns at once, leaving later stations unplotted
                    // and the chart titles unwritten on this call.
                    if (step > nsteps || step < 1) return;
                }

                string cal_name = stn.Name;
                // For example, station ST1 with model label Run A and opt ", Total" is named "ST1
                // - Run A, Total".
                if (!string.IsNullOrEmpty(m_model.Calibration.ModelLabel) || !string.IsNullOrEmpty(opt))
                    cal_name += string.Format(" - {0}{1}", m_model.Calibration.ModelLabel, opt);

                if (isLayeredAvg)
                {
                    // Min/max/average mode draws up to three model series: the average in blue,
                    // the minimum (LBound) in lime green and the maximum (UBound) in cyan, each
                    // only if it has points. The bounds are checked only when the average record
                    // exists.
                    if (stn.K == (int)WCOption.MinMaxAvg)    // depth avg plot: plot layer avg, max and min
                    {
                        //Avg
                        if (stn.Result != null && stn.Result.Data.Count > 0)
                        {
                            Lyr_name = string.Format("Layer Avg");
                            // cal_name keeps growing, so the three names read "..., Layer Avg",
                            // then "..., Layer Avg, Layer Min", then "..., Layer Avg, Layer Min,
                            // Layer Max".
                            cal_name += string.Format(", {0}", Lyr_name); ;
                            AddSeries(stn, chart, stn.Result, cal_name, opt, stn.Parameter, false,step,dur,isSplit);

                            if (chart.Series.Count > 0)
                            {
                                chart.Series[chart.Series.Count - 1].LineStyle.Color = Color.Blue;
                                if (TimeSeries_General.isApplyStyle)
                                {
                                    // When styles are applied, MMASeries template slots 0, 1 and 2
                                    // style the average, minimum and maximum after the colour is
                                    // set, and the template title is used.
                                    chart.Series[chart.Series.Count - 1].Set_Properties(TimeSeries_General.MMASeries[0],true, false);
                                    chart.Series[chart.Series.Count - 1].Title = GetSeriesTitle(stn, cal_name, opt, Lyr_name, TimeSeries_General.MMASeries[0].Title);
                                }
                            }

                            //Min 
                            if (stn.Result.LBound != null && stn.Result.LBound.Data.Count > 0)
                            {
                                Lyr_name = string.Format("Layer Min");
                                cal_name += string.Format(", {0}", Lyr_name); ;
                                AddSeries(stn, chart, stn.Result.LBound, cal_name, opt, stn.Parameter, false, step, dur, isSplit);
                                if (chart.Series.Count > 0)
                                {
                                    chart.Series[chart.Series.Count - 1].LineStyle.Color = Color.LimeGreen;
                                    if (TimeSeries_General.isApplyStyle)
                                    {
                                        chart.Series[chart.Series.Count - 1].Set_Properties(TimeSeries_General.MMASeries[1],true, false);
                                        chart.Series[chart.Series.Count - 1].Title = GetSeriesTitle(stn, cal_name, opt, Lyr_name, TimeSeries_General.MMASeries[1].Title);
                                    }
                                }
                            }

                            //Max
                            if (stn.Result.UBound != null && stn.Result.UBound.Data.Count > 0)
                            {
                                Lyr_name = string.Format("Layer Max");
                                cal_name += string.Format(", {0}", Lyr_name); ;
                                AddSeries(stn, chart, stn.Result.UBound, cal_name, opt, stn.Parameter, false, step, dur, isSplit);
                                if (chart.Series.Count > 0)
                                {
                                    chart.Series[chart.Series.Count - 1].LineStyle.Color = Color.Cyan;
                                    if (TimeSeries_General.isApplyStyle)
                                    {
                                        chart.Series[chart.Series.Count - 1].Set_Properties(TimeSeries_General.MMASeries[2],true, false);
                                        chart.Series[chart.Series.Count - 1].Title = GetSeriesTitle(stn, cal_name, opt, Lyr_name, TimeSeries_General.MMASeries[2].Title);
                                    }
                                }
                            }
                        }
                    }
                    else // individual layer plot
                    {
                        // Builds the label for a single-layer station. Special WCOption values get
                        // fixed names, and the depth and elevation modes show stn.Z in metres. Any
                        // other K is shown as a layer number, so K 3 gives "Layer 3".
                        if (stn.K == (int)WCOption.DepthAveraged)
                            Lyr_name = "Depth Avg";
                        else if (stn.K == (int)WCOption.WithdrawalReturn)
                            Lyr_name = "Flow Weighted";
                        else if (stn.K == (int)WCOption.FixedDepth)
                        {
                            Lyr_name = $"Depth {stn.Z} m";
                        }
                        else if (stn.K == (int)WCOption.FixedElevation)
                        {
                            Lyr_name = $"Elevation {stn.Z} m";
                        }
                        else Lyr_name = string.Format("Layer {0}", stn.K);
                        
                        cal_name += string.Format(", {0}", Lyr_name);
                        AddSeries(stn, chart, stn.Result, cal_name, opt, stn.Parameter, false, step, dur, isSplit);
                        if (chart.Series.Count > 0)
                        {
                            chart.Series[chart.Series.Count - 1].LineStyle.Color = Color.Blue;
                            if (TimeSeries_General.isApplyStyle)
                            {
                                chart.Series[chart.Series.Count - 1].Set_Properties(TimeSeries_General.DataSeries[0],true, false);
                                chart.Series[chart.Series.Count - 1].Title = GetSeriesTitle(stn, cal_name, opt, Lyr_name, TimeSeries_General.DataSeries[0].Title);
                            }
                        }
                    }
                }
                else
                {
                    // Without layer labelling, one model series is added. Its template is picked
                    // by the series' position in the chart, so the second series added takes
                    // DataSeries[1].
                    AddSeries(stn, chart, stn.Result, cal_name, opt, stn.Parameter, false, step, dur, isSplit);
                    if (chart.Series.Count > 0)
                    {
                        chart.Series[chart.Series.Count - 1].LineStyle.Color = Color.Blue;
                        if (TimeSeries_General.isApplyStyle)
                        {
                            cal_name = GetSeriesTitle(stn, cal_name, opt, "", TimeSeries_General.DataSeries[chart.Series.Count - 1].Title);
                            chart.Series[chart.Series.Count - 1].Set_Properties(TimeSeries_General.DataSeries[chart.Series.Count - 1],true, false);
                            chart.Series[chart.Series.Count - 1].Title = cal_name;
                        }
                    }
                }
                // Auto-scaling of the x axis is on only while the model series are added; it is
                // turned off before the observed data series.
                xaxis.AutoScale = false;
                
                //Plotting data
                serName = stn.Name;
                if (!string.IsNullOrEmpty(m_model.Calibration.DataLabel))
                    serName += string.Format(" - {0}", m_model.Calibration.DataLabel);
                // Observed data is drawn with AddSeriesBW in red, after the model series, with the
                // data label appended when one is set.
                AddSeriesBW(stn, chart, stn.Data, serName, stn.Parameter, false, step, dur, isSplit);
                if (chart.Series.Count > 0)
                {
                    chart.Series[chart.Series.Count - 1].LineStyle.Color = Color.Red;
                    if (TimeSeries_General.isApplyStyle)
                    {
                        // The template index is again the position of the new series, taken from
                        // MMASeries in min/max/average mode and from DataSeries otherwise.
                        if (stn.K == (int)WCOption.MinMaxAvg)
                        {
                            chart.Series[chart.Series.Count - 1].Set_Properties(TimeSeries_General.MMASeries[chart.Series.Count - 1],true, false);
                            serName = GetSeriesTitle(stn, serName, "", "", TimeSeries_General.MMASeries[chart.Series.Count - 1].Title);
                        }
                        else
                        {
                            chart.Series[chart.Series.Count - 1].Set_Properties(TimeSeries_General.DataSeries[chart.Series.Count - 1],true, false);
                            serName = GetSeriesTitle(stn, serName           , "", "", TimeSeries_General.DataSeries[chart.Series.Count - 1].Title);
                        }
                        chart.Series[chart.Series.Count - 1].Title = serName;
                    }
                }

                // The progress text names the parameter, or the description of VarID when the
                // station has no parameter.
                string nameExport = stn.Parameter != null ? stn.Parameter.Name : EVRALIX.Common.Utilities.GetDescription(stn.VarID);
                if (m_diag != null)
                    m_diag.SetText(string.Format("Generating Station: {0}-{1}", stn.Name, nameExport));

                // Smoothing is skipped in min/max/average mode. A negative Ravg calls FilterLine,
                // a positive one draws a moving average using factor, and zero adds nothing.
                if (stn.K != (int)WCOption.MinMaxAvg)
                {
                    if (stn.Ravg < 0)
                        FilterLine(chart, stn);
                    else if (stn.Ravg > 0)
                        Moving_AvgDate(chart, stn, factor);
                }
            }

            // Main and sub titles are written only the first time a chart is filled, so later
            // redraws leave the existing titles as they are.
            if (!chart.IsInit)
            {
                chart.MainTitle.Text = m_model.Title;
                chart.SubTitle.Text = "Calibration Results: Time Series Summary";
                chart.IsInit = true;
            }
        }

        /// <summary>
        /// Builds a series title from a style template whose tokens are [N] for the station name,
        /// [P] for parName and [L] for LyrName. The tokens are handled in that order, each on the
        /// text left after the previous one. For example, template "[N], [P], [L]" with station
        /// ST1, an empty parName and LyrName "Layer 3" gives "ST1, Layer 3": [N] becomes ST1, the
        /// empty [P] drops ", [P]", and the ", " before [L] is kept ahead of the layer name.
        /// </summary>
        private static string GetSeriesTitle(Station stn, string serName, string parName, string LyrName, string nameApply)
        {
            int n = 0;
            string title = "";
            string ser=nameApply;
            // Text before [N] is kept, with the station name after it. Without [N], the whole
            // template passes to the [P] step and no station name is added.
            if (nameApply.IndexOf("[N]") >= 0)
            {
                title = nameApply.Substring(0, nameApply.IndexOf("[N]"));
                title += stn.Name;
                if (ser.Length >= 3) ser = nameApply.Substring(nameApply.IndexOf("[N]") + 3, nameApply.Length - nameApply.IndexOf("[N]") - 3);
            }

            if (ser.IndexOf("[P]") >= 0)
            {
                n = ser.IndexOf("[P]");
                // A non-empty parName replaces the text from the current start up to and including
                // [P].
                if (!string.IsNullOrEmpty(parName))
                {
                    title += parName;
                    if (ser.Length >= 3) ser = ser.Substring(ser.IndexOf("[P]") + 3, ser.Length - ser.IndexOf("[P]") - 3);
                }
                else
                {
                    // With no parName, a preceding ", " is removed together with the token, so no
                    // dangling comma is left.
                    n = ser.IndexOf(", [P]");
                    if (n >= 0)
                    {
                        title += ser.Substring(0, n);
                        if (ser.Length >= 5) ser = ser.Substring(ser.IndexOf(", [P]") + 5, ser.Length - ser.IndexOf(", [P]") - 5);

                    }
                    else
                    {
                        n = ser.IndexOf("[P]");
                        title += ser.Substring(0, n);
                        if (ser.Length >= 3) ser = ser.Substring(ser.IndexOf("[P]") + 3, ser.Length - ser.IndexOf("[P]") - 3);

                    }
                }
            }

            if (ser.IndexOf("[L]") >= 0)
            {
                n = ser.IndexOf("[L]");
                // A non-empty layer name keeps the text before [L] and then inserts the name.
                if (!string.IsNullOrEmpty(LyrName))
                {
                    title += ser.Substring(0, n);
                    title += LyrName;
                    if (ser.Length >= 3) ser = ser.Substring(ser.IndexOf("[L]") + 3, ser.Length - ser.IndexOf("[L]") - 3);
                }
                else
                {
                    // With no layer name, ", [L]" or a bare [L] is removed, using the same rule as
                    // for [P].
                    n = ser.IndexOf(", [L]");
                    if (n >= 0)
                    {
                        title += ser.Substring(0, n);
                        if (ser.Length >= 5) ser = ser.Substring(ser.IndexOf(", [L]") + 5, ser.Length - ser.IndexOf(", [L]") - 5);
                    }
                    else
                    {
                        n = ser.IndexOf("[L]");
                        title += ser.Substring(0, n);
                        if (ser.Length >= 3) ser = ser.Substring(ser.IndexOf("[L]") + 3, ser.Length - ser.IndexOf("[L]") - 3);
                    }
                }
            }
            // Whatever follows the last handled token is appended unchanged.
            title += ser;
            return title;
        }

        /// <summary>
        /// Prepares a chart for exported station series: it clears the series, sets the time and
        /// value axes, units and titles, and records the last station's image and export file
        /// names. Each station overwrites the y-axis settings, so the last station in the list
        /// decides them. The main and sub titles are rewritten on every call.
        /// </summary>
        public static void PlottingStationExported(
              Model m_model,
            List<Station> stations,
            EFDCChart chart,
            int n,
            ref string fileName,
            IODiagnostic m_diag)
        {
            if (stations == null || stations.Count == 0)
                return;
            ChartAxis xaxis = chart.PrimaryXAxis();
            ChartAxis yaxis = chart.PrimaryYAxis();

            xaxis.Title.Text = "Time";
            xaxis.Units = new EVRALIX.Common.UnitConversion.Units[2] { new UnitTimeDay(), new UnitTimeDay() };
            fileName = "";

            chart.Series.Clear();
            EVRALIX.Common.UnitConversion.Units[] uts = null;
            foreach (Station stn in stations)
            {
                // The parameter's units are copied into the axis slots first. The branch below
                // then replaces the whole Units array with the unit set chosen for the parameter.
                yaxis.UnitSystem = stn.Parameter.UnitSystem;

                if (yaxis.Units != null && stn.Parameter.Units != null)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        if (yaxis.Units[k] == null)
                            yaxis.Units[k] = new UnitDimensionless();
                        if (stn.Parameter.Units[k] != null)
                            yaxis.Units[k].GetUnits(stn.Parameter.Units[k]);
                    }
                }

                fileName = stn.FileImage;
                chart.FileName = stn.FileExport;

                if (stn.Parameter != null)
                {
                    // Toxic and bioaccumulation parameters take their title or units from the
                    // sub-option, while other parameters use their own name and units.
                    if (stn.Parameter.ID == Parameters.Toxic_Sediment)
                        yaxis.Title.Text = EVRALIX.EFDC.Parameter.ToxicBed.GetToxOpt(stn.SubOpt, out uts);                    
                    else if(stn.Parameter.ID == Parameters.Toxic_WC)
                        yaxis.Title.Text = EVRALIX.EFDC.Parameter.ToxicWC.GetToxOpt(stn.SubOpt,out uts);
                    else if (stn.Parameter.ID == Parameters.Bioaccumulation)
                    {
                        yaxis.Title.Text = stn.Parameter.Name;
                        EVRALIX.EFDC.Parameter.WaterQuality.Biota.GetUnits((WQBioUnitOptions)stn.SubOpt, out uts);
                    }
                    else if( stn.Parameter.ID== Parameters.Bioaccumulation_Density)
                    {
                        yaxis.Title.Text = stn.Parameter.Name;
                        EVRALIX.EFDC.Parameter.WaterQuality.BiotaDensity.GetUnits((WQBioUnitOptions)stn.SubOpt, out uts);
                    }
                    else
                    {
                        yaxis.Title.Text = stn.Parameter.Name;
                        uts = stn.Parameter.Units;
                    }
                    yaxis.Units = uts;
                }

                // Auto-scaling of the x axis stays on for all three settings, since this method
                // adds no series.
                xaxis.AutoScale = true;
                xaxis.AutoMajor = true;
                xaxis.AutoMinor = true;
            }

            chart.MainTitle.Text = m_model.Title;
            chart.SubTitle.Text = "Calibration Results: Time Series Summary";
        }
        #endregion
    }
}
