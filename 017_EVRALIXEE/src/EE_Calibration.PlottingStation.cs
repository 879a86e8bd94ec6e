/*
C EE_Calibration
C Modified:  9 Jul 2012
C Purpose: The EE_Calibration class is for applying to comparing
C          the Model data with ObServations as for Time series, 
C          correlation plot etc .....
*/

namespace EVRALIX.EE
{
    using System.Collections.Generic;
    using System.Linq;
    using EFDC;
    using static EFDC.Output;
    using System.Windows.Forms;
    using System;
    using Common;
    using Common.UnitConversion;
    using System.IO;
    using System.Drawing;
    using EFDC.Parameter;
    using Calibration = EFDC.Calibration;

    /// <summary>
    /// EE_Calibration class.
    /// </summary>
    public partial class EE_Calibration
    {
        /// <summary>
        /// PlottingStationCP method.
        /// </summary>
        /// <param name="m_model">
        /// The m_model parameter...
        /// </param>
        /// <param name="stations">
        /// The stations parameter...
        /// </param>
        /// <param name="chart">
        /// The chart parameter...
        /// </param>
        /// <param name="n">
        /// The n parameter...
        /// </param>
        /// <param name="fileName">
        /// The fileName parameter...
        /// </param>
        /// <param name="m_diag">
        /// The m_diag parameter...
        /// </param>
        public static void PlottingStationCP(Model m_model, List<Station> stations, EFDCChart chart, int n, ref string fileName, IODiagnostic m_diag)
        {
            // An empty or null station list leaves the chart, its comments and fileName exactly as
            // they were.
            if (stations == null || stations.Count == 0)
            {
                return;
            }

            // Both axis handles are fetched once and reused for every station, so each station's
            // unit and range settings overwrite those of the one before.
            ChartAxis axisX = chart.PrimaryXAxis();
            ChartAxis axisY = chart.PrimaryYAxis();
            if (m_diag != null)
            {
                m_diag.SetText("Plotting Correlation data");
            }

            // Series and comments are cleared only here, before the loop, so every station in the
            // list adds its series and statistics box to the same chart.
            chart.Series.Clear();
            chart.Comments.Clear();
            // fileName is reset so that, after the loop, it holds the image name of the last
            // station processed.
            fileName = "";
            for (int i = 0; i < stations.Count; i++)
            {
                // UpdateFileName is called with the correlation comparison type before FileImage
                // is read on the next line.
                stations[i].UpdateFileName(ComparisonType.CP, "");
                fileName = stations[i].FileImage;
                chart.FileName = fileName;

                // Updates unit axis
                if (stations[i].Parameter == null)
                {
                    // A station without a parameter ends the whole method, so the legend position,
                    // the shared axis limits and the titles set after the loop are not applied on
                    // that call.
                    return;
                }

                axisY.UnitSystem = stations[i].Parameter.UnitSystem;
                if (axisY.Units != null && stations[i].Parameter.Units != null)
                {
                    // Each axis carries two unit slots. An empty slot is first filled with a
                    // dimensionless unit so that GetUnits has an object to copy the parameter's
                    // unit into.
                    for (int j = 0; j < 2; j++)
                    {
                        if (axisY.Units[j] == null)
                        {
                            axisY.Units[j] = new UnitDimensionless();
                        }

                        if (stations[i].Parameter.Units[j] != null)
                        {
                            axisY.Units[j].GetUnits(stations[i].Parameter.Units[j]);
                        }
                    }
                }

                // The X axis takes the Y axis unit system and the same parameter units, because
                // both axes show the same quantity: observed values against predicted values.
                axisX.UnitSystem = axisY.UnitSystem;
                if (axisX.Units != null && stations[i].Parameter.Units != null)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (axisX.Units[j] == null)
                        {
                            axisX.Units[j] = new UnitDimensionless();
                        }

                        if (stations[i].Parameter.Units[j] != null)
                        {
                            axisX.Units[j].GetUnits(stations[i].Parameter.Units[j]);
                        }
                    }
                }

                // The station's observed data and model result are passed to AddSeriesCP, and the
                // block below assumes that the scatter series it adds sits at index 0.
                AddSeriesCP(stations[i], chart, stations[i].Data, stations[i].Result, stations[i].Name);
                if (chart.Series.Count > 0)
                {
                    var series = chart.Series[0];
                    series.LineStyle.Color = Color.Blue;
                    series.ShowLine = false;
                    series.ShowSymbol = true;
                    series.Symbol.Style = Common.Geometry.SymbolStyle.Circle;
                    series.Symbol.FillColor = Color.Yellow;
                    series.Symbol.Outline.Color = Color.Black;
                    series.Symbol.Size = 6f;
                }

                // With manual scaling, both axes get one shared view range so that equal values
                // plot on the diagonal. For example, X 0–10 and Y 2–8 give X min Math.Min(0,2)=0
                // and X max Math.Min(10,8)=8, and Y then copies 0–8.
                if (axisX.AutoScale == false)
                {
                    // ensure that the two axis have the ame scaling
                    axisX.MinView = Math.Min(axisX.MinView, axisY.MinView);
                    axisX.MaxView = Math.Min(axisX.MaxView, axisY.MaxView);
                    axisY.MinView = axisX.MinView;
                    axisY.MaxView = axisX.MaxView;
                }

                // Add 1:1 line
                var data = new TimeSeriesData(m_model.Timing.DateBase);
                if (chart.Series.Count > 0)
                {
                    // The reference line joins the lower-left and upper-right corners of the
                    // scatter series' extent. For example, Xmin 1, Ymin 2, Xmax 5, Ymax 9 give the
                    // points (1,2) and (5,9).
                    data.AddPoint(chart.Series[0].Xmin, chart.Series[0].Ymin);
                    data.AddPoint(chart.Series[0].Xmax, chart.Series[0].Ymax);
                }

                // When the chart has no series, no points were added, so no 1:1 series is created.
                if (data != null && data.Data.Count > 0)
                {
                    var s1 = new EFDCSeries(chart);
                    s1.Title = "1:1 Correlation";
                    s1.isCorrelation = true;
                    s1.ShowSymbol = false;
                    s1.ShowLine = true;
                    s1.Points.Clear();
                    for (int j = 0; j < data.Data.Count; j++)
                    {
                        // X is passed as stored and Y is narrowed to float for the series Add
                        // call.
                        s1.Add(data.Data[j].X, (float)data.Data[j].Y);
                    }

                    chart.Add(s1);
                    // The 1:1 series is expected at index 1, directly after the scatter series,
                    // and that entry is recoloured black.
                    s1 = chart.Series[1];
                    s1.LineStyle.Color = Color.Black;
                }

                if (stations[i].Result != null)
                {
                    // ErrorStatistics replaces stations[i].Stats through its out parameter. This
                    // must happen before the regression line below reads Stats[26] and Stats[27].
                    stations[i].Result.ErrorStatistics(stations[i].Data, stations[i].Parameter, out stations[i].Stats, false, double.NaN);
                }

                // Add Regression line
                data = new TimeSeriesData(m_model.Timing.DateBase);
                if (chart.Series.Count > 0)
                {
                    // The line is y = Stats[26]·x + Stats[27] at both X extremes; the annotation
                    // below labels these two values Slope and Intercept. For example, slope 0.9,
                    // intercept 0.5 and X 2–10 give (2, 2.3) and (10, 9.5).
                    data.AddPoint(chart.Series[0].Xmin, (stations[i].Stats[26] * chart.Series[0].Xmin) + stations[i].Stats[27]);
                    data.AddPoint(chart.Series[0].Xmax, (stations[i].Stats[26] * chart.Series[0].Xmax) + stations[i].Stats[27]);
                }

                AddSeries(stations[i], chart, data, "Regression line", "", null);
                // Styling runs only when the chart holds three series (scatter, 1:1 and
                // regression). The regression series is then bound to the primary axes so it
                // shares their scaling.
                if (chart.Series.Count > 2)
                {
                    var s1 = chart.Series[2];
                    s1.LineStyle.Color = Color.Red;
                    s1.ShowSymbol = false;
                    s1.ShowLine = true;

                    // updated the X and Y axis
                    s1.XAxis = axisX;
                    s1.YAxis = axisY;
                }

                // updated the title of the axise
                if (stations[i].Parameter != null)
                {
                    // Both axis quantities are set to the same parameter, since both axes measure
                    // it.
                    chart.BottomAxisQuantity = stations[i].Parameter;
                    chart.LeftAxisQuantity = stations[i].Parameter;
                    var yLabel = Calibration.GetParName(m_model, stations[i], true, false);
                    if (stations[i].Parameter != null && stations[i].Parameter.ID == Common.Enums.Parameters.WQ_Growth_Factor)
                    {
                        yLabel = "Growth Factor";
                    }

                    // GetUnitOptions returns the display units and, through its out argument, the
                    // label used in both axis titles. The label from GetParName above is
                    // overwritten here.
                    var units = Station.GetUnitOptions(stations[i], stations[i].SubOpt, out yLabel, string.Empty);
                    axisY.Title.Text = string.Format("{0} [Predicted]", yLabel);
                    axisX.Title.Text = string.Format("{0} [Observed]", yLabel);

                    // updated the scaling factor
                    if (axisX.Units != null && units != null)
                    {
                        // Both axes receive the units chosen for display, filling empty slots with
                        // dimensionless units first, as in the earlier loops.
                        for (int j = 0; j < 2; j++)
                        {
                            if (axisX.Units[j] == null)
                            {
                                axisX.Units[j] = new UnitDimensionless();
                            }

                            if (units[j] != null)
                            {
                                axisX.Units[j].GetUnits(units[j]);
                            }
                        }
                    }

                    if (axisY.Units != null && units != null)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (axisY.Units[j] == null)
                            {
                                axisY.Units[j] = new UnitDimensionless();
                            }

                            if (units[j] != null)
                            {
                                axisY.Units[j].GetUnits(units[j]);
                            }
                        }
                    }
                }

                if (stations[i].Result != null)
                {
                    stations[i].Result.ErrorStatistics(stations[i].Data, stations[i].Parameter, out stations[i].Stats, false, double.NaN);

                    // Adding the text information
                    var comment = new Comments(chart);
                    // The annotation reads the pair count from Stats[2], and the correlation
                    // values from Stats[25] (R) and Stats[24] (R²).
                    string text = string.Format("Number of Data/Model Pairs:  {0}\n", stations[i].Stats[2]);
                    if (stations[i].Stats != null)
                    {
                        text += string.Format("R:{0:F4}, R²:{1:F4}\n", stations[i].Stats[25], stations[i].Stats[24]);
                        text += string.Format("Slope:{0:F4}, Intercept: {1:F4}", stations[i].Stats[26], stations[i].Stats[27]);
                    }

                    // The statistics box sits at a fixed chart position, and the legend set after
                    // the loop uses the same x offset below it.
                    comment.Location = new PointF(80, 75);
                    comment.Text = text;
                    comment.Visible = true;
                    chart.Comments.Add(comment);
                }
            }

            // updated legend
            chart.Legend.Location = new Point(80, 150);

            // intialize the chart
            chart.LeftAxis.AutoScale = false;
            // After the loop the left axis stops autoscaling and takes the X axis limits, so both
            // axes span the same value range. UpdateAxis then applies the new limits.
            axisY.MinVal = axisX.MinVal;
            axisY.MaxVal = axisX.MaxVal;
            chart.BottomAxis.MinVal = axisX.MinVal;
            chart.BottomAxis.MaxVal = axisX.MaxVal;
            chart.LeftAxis.MinVal = axisY.MinVal;
            chart.LeftAxis.MaxVal = axisY.MaxVal;
            chart.BottomAxis.UpdateAxis();
            chart.LeftAxis.UpdateAxis();

            // Titles are written only on the first initialisation, so an already initialised chart
            // keeps its current titles.
            if (!chart.IsInit)
            {
                chart.MainTitle.Text = m_model.Title;
                chart.SubTitle.Text = "Calibration Results: Observation Summary";
                chart.IsInit = true;
            }
        }

        /// <summary>
        /// PlottingStation method.
        /// </summary>
        /// <param name="m_model">
        /// The m_model parameter...
        /// </param>
        /// <param name="stations">
        /// The stations parameter...
        /// </param>
        /// <param name="Calitype">
        /// The Calitype parameter...
        /// </param>
        /// <param name="chart">
        /// The chart parameter...
        /// </param>
        /// <param name="n">
        /// The n parameter...
        /// </param>
        /// <param name="fileName">
        /// The fileName parameter...
        /// </param>
        /// <param name="m_diag">
        /// The m_diag parameter...
        /// </param>
        public static void PlottingStation(Model m_model, List<Station> stations, ComparisonType Calitype, EFDCChart chart, int n, ref string fileName, IODiagnostic m_diag)
        {
            // As in the correlation plot, an empty or null list returns without changing the chart
            // or fileName.
            if (stations == null || stations.Count == 0)
            {
                return;
            }

            ChartAxis axisX = chart.PrimaryXAxis();
            ChartAxis axisY = chart.PrimaryYAxis();
            // The X axis is a time axis, and both of its unit slots are set to days.
            axisX.Title.Text = "Time";
            axisX.Units = new Units[] { new UnitTimeDay(), new UnitTimeDay() };
            fileName = "";
            string extra = "";
            string type = "";
            string lname = "Layer";
            // Only the series are cleared here; chart comments are left in place.
            chart.Series.Clear();

            foreach (Station station in stations)
            {
                // Unlike the correlation plot, a station without a parameter is skipped and the
                // loop goes on with the next station.
                if (station.Parameter == null)
                {
                    continue;
                }

                // UpdateFileName is called with the requested comparison type before FileImage and
                // FileExport are read below.
                station.UpdateFileName(Calitype, "");

                axisY.UnitSystem = station.Parameter.UnitSystem;
                if (axisY.Units != null && station.Parameter.Units != null)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (axisY.Units[j] == null)
                        {
                            axisY.Units[j] = new UnitDimensionless();
                        }

                        if (station.Parameter.Units[j] != null)
                        {
                            axisY.Units[j].GetUnits(station.Parameter.Units[j]);
                        }
                    }
                }

                // fileName ends up as the image name of the last processed station, while the
                // chart stores that station's export name.
                fileName = station.FileImage;
                chart.FileName = station.FileExport;

                if (station.Parameter != null)
                {
                    axisY.Title.Text = station.Parameter.Name;
                }

                // Init Auto scaling for axis
                axisX.AutoScale = true;
                axisX.AutoMajor = true;
                axisX.AutoMinor = true;
                var ol = Station.GetLayerOption(station);
                extra = Calibration.GetClassName(m_model, station.Parameter, ol, true);
                // A non-empty class name becomes a suffix with a leading separator; for example,
                // "A" becomes ", A". An empty name adds nothing.
                extra = extra == string.Empty ? string.Empty : ", " + extra;
                bool hasLayers = false;

                // if set to plot all layer
                if (station.Parameter.ID == Common.Enums.Parameters.WaterElevation)
                {
                    hasLayers = false;
                }
                else
                {
                    hasLayers = station.Parameter.Layers == m_model.Grid.KC;
                }

                // For example, station "ST1", model label "Model" and extra ", A" give "ST1 -
                // Model, A", and the layer-average series is then titled "ST1 - Model, A, Layer
                // Avg".
                type = station.Name + " - " + m_model.Calibration.ModelLabel + extra;
                if (hasLayers)
                {
                    // With K of -6 the result is drawn three times: as the layer average, its
                    // lower bound and its upper bound, each in its own colour.
                    if (station.K == -6)
                    {
                        lname = ", Layer Avg";
                        AddSeries(station, chart, station.Result, type + lname, extra, station.Parameter);
                        if (chart.Series.Count > 0)
                        {
                            // The colour is applied to the most recently added series. The count
                            // check keeps the index valid if AddSeries added nothing.
                            chart.Series[chart.Series.Count - 1].LineStyle.Color = System.Drawing.Color.Blue;
                        }

                        lname = ", Layer Min";
                        AddSeries(station, chart, station.Result.LBound, type + lname, extra, station.Parameter);
                        if (chart.Series.Count > 0)
                        {
                            chart.Series[chart.Series.Count - 1].LineStyle.Color = System.Drawing.Color.LimeGreen;
                        }

                        lname = ", Layer Max";
                        AddSeries(station, chart, station.Result.UBound, type + lname, extra, station.Parameter);
                        if (chart.Series.Count > 0)
                        {
                            chart.Series[chart.Series.Count - 1].LineStyle.Color = System.Drawing.Color.Cyan;
                        }
                    }
                    else
                    {
                        string seriesName = station.Name;
                        // Special K values pick a text suffix: 0 gives depth average, -4 flow
                        // weighted, -2 fixed depth and -3 fixed elevation. Any other K is shown as
                        // a layer number, so K=3 gives "ST1 - Model, A, Layer 3".
                        if (station.K == 0)
                        {
                            seriesName += string.Format(" - {0}{1}, {2}", m_model.Calibration.ModelLabel, extra, "Depth Avg");
                        }
                        else if (station.K == -4)
                        {
                            seriesName += string.Format(" - {0}{1}, {2}", m_model.Calibration.ModelLabel, extra, "Flow Weighted");
                        }
                        else if (station.K == -2)
                        {
                            seriesName += string.Format(" - {0}{1}, {2}", m_model.Calibration.ModelLabel, extra, "Fixed Depth");
                        }
                        else if (station.K == -3)
                        {
                            seriesName += string.Format(" - {0}{1}, {2}", m_model.Calibration.ModelLabel, extra, "Fixed Elevation");
                        }
                        else
                        {
                            seriesName += string.Format(" - {0}{1}, Layer {2}", m_model.Calibration.ModelLabel, extra, station.K);
                        }

                        AddSeries(station, chart, station.Result, seriesName, extra, station.Parameter);
                        if (chart.Series.Count > 0)
                        {
                            chart.Series[chart.Series.Count - 1].LineStyle.Color = System.Drawing.Color.Blue;
                        }
                    }
                }
                else
                {
                    // Non-layered parameters get the station name and model label without any
                    // layer suffix.
                    string seriesName = station.Name;
                    seriesName += string.Format(" - {0}{1}", m_model.Calibration.ModelLabel, extra);
                    AddSeries(station, chart, station.Result, seriesName, extra, station.Parameter);
                    if (chart.Series.Count > 0)
                    {
                        chart.Series[chart.Series.Count - 1].LineStyle.Color = System.Drawing.Color.Blue;
                    }
                }

                axisX.AutoScale = false;
                // The observed series is titled with the data label and drawn in red, while the
                // model series are drawn in blue.
                string name = station.Name + " - " + m_model.Calibration.DataLabel;
                AddSeries(station, chart, station.Data, name, extra, station.Parameter);
                if (chart.Series.Count > 0)
                {
                    chart.Series[chart.Series.Count - 1].LineStyle.Color = System.Drawing.Color.Red;
                }

                if (m_diag != null)
                {
                    // A progress message is shown for each station after its series are added.
                    m_diag.SetText(string.Format("Generating Station: {0}-{1}", station.Name, station.Parameter.Name));
                }
            }

            // intialize the chart
            chart.IsInit = true;
            chart.MainTitle.Text = m_model.Title;
            chart.SubTitle.Text = "Calibration Results: Time Series Summary";
        }


        /// <summary>
        /// The show plot calibration.
        /// </summary>
        /// <param name="sender">
        /// The sender parameter...
        /// </param>
        /// <param name="model">
        /// The m_model parameter...
        /// </param>
        /// <param name="idx">
        /// The idx parameter...
        /// </param>
        /// <param name="has_parent">
        /// The has_parent parameter...
        /// </param>
        /// <param name="calib">
        /// The calib parameter...
        /// </param>
        /// <param name="stations">
        /// The stations parameter...
        /// </param>
        /// <param name="calibtype">
        /// The calibtype parameter...
        /// </param>
        /// <param name="diag">
        /// The diag parameter...
        /// </param>
        public static void ShowPlotCalibTS(object sender, Model model, int idx, bool has_parent, Calibration calib, List<Station> stations, ComparisonType calibtype, IODiagnostic diag)
        {
            // Nothing happens unless the sender is a Form, since that form becomes the owner or
            // parent of the plot window.
            if (sender is Form)
            {
                // When no station is marked as used, a no-data message is shown and no plot form
                // is opened.
                if (stations.Count(s => s.IsUsed == true) == 0)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(Constants.NoDataToPlot, EE_Config.ApplicationName());
                    return;
                }

                var frm = sender as Form;
                frmPlotCalibTS plotfrm;
                // With a parent form, the plot window is built on that parent and its Manager.
                // Otherwise it is owned directly by the calling form.
                if (has_parent && frm.ParentForm != null)
                {
                    plotfrm = new frmPlotCalibTS(frm.ParentForm, model, (frm.ParentForm as frmMain).Manager);
                }
                else
                {
                    plotfrm = new frmPlotCalibTS(frm, model);
                }

                // The comparison type, groups, model and diagnostic are stored in static members
                // of the class, so a later call replaces them for every open plot.
                EE_Calibration.Calitype = calibtype;
                var groupIdx = Get_TSGroup(model, idx, calib, stations);
                GroupsIdx = groupIdx;
                m_model = model;

                plotfrm.Groups = groupIdx;
                Diag = diag;

                // Exit loop
                if (plotfrm.Groups == null || plotfrm.Groups.Count == 0)
                {
                    return;
                }

                // Create Default Layout
                var fileName = string.Empty;
                // InitCalChart builds the default layout and returns the file name that the
                // optional layout load below uses.
                InitCalChart(model, calib, calibtype, groupIdx, plotfrm, frm, out fileName);
                plotfrm.Calitype = calibtype;

                // To load default Layout from file
                if (calib.isUseLayout)
                {
                    // The saved layout is loaded into ChartTS only when the calibration asks for
                    // it, and this happens before ApplytoLayout pushes the layout to the form.
                    UpdateLayoutTSfromfile(plotfrm, model, groupIdx, ChartTS, fileName, diag);
                }

                // apply and update
                ApplytoLayout(plotfrm);
                plotfrm.ShowPage = true;
                // Cruise comparisons redraw with PlotCruiseLines, and every other type uses
                // TimeseriesPlotGroup. Next, previous and current-station events all call the same
                // handler.
                if (calibtype == ComparisonType.CR)
                {
                    plotfrm.OnPlotNext += PlotCruiseLines;
                    plotfrm.OnPlotPrev += PlotCruiseLines;
                    plotfrm.OncurStation += PlotCruiseLines;
                }
                else
                {
                    plotfrm.OnPlotNext += TimeseriesPlotGroup;
                    plotfrm.OnPlotPrev += TimeseriesPlotGroup;
                    plotfrm.OncurStation += TimeseriesPlotGroup;
                }

                plotfrm.OnSize += OnSize;
                plotfrm.OnPlotSave += OnSaveLayout;
                plotfrm.OnPlotLoad += OnLoadLayout;
                plotfrm.OnClose += OnClose;
                plotfrm.OnReset += OnReset;
                plotfrm.OnApply += OnApply;

                // Create chart
                if (calibtype == ComparisonType.CR)
                {
                    // The first page is drawn by calling the chosen handler directly with null
                    // event arguments, before the form is shown.
                    PlotCruiseLines(plotfrm, null);
                }
                else
                {
                    TimeseriesPlotGroup(plotfrm, null);
                }

                // The no-data message appears only when the first page has no series and there are
                // fewer than two groups. With two or more groups the form still opens so other
                // groups can be browsed.
                if (plotfrm.EFDC_Chart.Series.Count < 1 && groupIdx.Count < 2)
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(Constants.NoDataToPlot);
                    return;
                }

                // A plot form without a parent is centred over the calling form and shown modally.
                // Otherwise it is shown modelessly inside its parent.
                if (plotfrm.Parent == null)
                {
                    Utilities.SetControlCenter(frm, plotfrm);
                    plotfrm.ShowDialog(frm);
                }
                else
                {
                    plotfrm.Show();
                }
            }
        }
    }

    // end class
}
