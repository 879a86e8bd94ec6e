/*
 * Builds calibration comparison charts for stations in three forms: flux-line time series on one
 * chart, cruise profiles across a transect, and vertical profiles at a station. PlottingStationFX
 * adds each station's model flux series and observed series to one chart. Depending on the sign of
 * the station's Ravg, it then either adds FFT low-pass copies of the series through FilterLine or
 * replaces them with moving averages through Moving_AvgDate. PlottingStationCRP and
 * PlottingStationVP each fill a MultiChart with a fresh list of charts; PlottingStationVP builds
 * one chart per observation time and then forces all of them onto shared axis limits. Every method
 * sets the output file names through the station's UpdateFileName, and sets chart or MultiChart
 * titles only on first use, guarded by IsInit.
 */
using EVRALIX.EE;
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;
using Calibration = EVRALIX.EFDC.Calibration;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.IO;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        /// <summary>
        /// Show all time series including gage flow data.
        /// </summary>
        /// <param name="model">EFDC Model Bed</param>
        /// <param name="stations">Station list to show</param>
        /// <param name="chart">Output Chart.</param>
        /// <param name="n">Display option.</param>
        /// <param name="fileName">File to export.</param>
        /// <param name="m_diag">Diag.</param>
        public static void PlottingStationFX(Model model, List<Station> stations, EFDCChart chart, int n, ref string fileName, IODiagnostic m_diag)
        {
            // A null or empty station list returns before fileName is cleared, so the caller's
            // fileName and the chart stay as they were.
            if (stations == null || stations.Count == 0)
                return;
            ChartAxis xAxis = chart.PrimaryXAxis();
            ChartAxis yAxis = chart.PrimaryYAxis();

            xAxis.Title.Text = "Time";
            // Both unit slots are days, so the time axis reads the same whichever slot is active.
            xAxis.Units = new Units[] { new UnitTimeDay(), new UnitTimeDay() };
            fileName = "";
            // Series are cleared once before the loop, so the series of every station in the list
            // build up on this one chart.
            chart.Series.Clear();
            string s = "";
            EFDC.Parameter.Parameter par = model.GetParameter(Parameters.LOADFL);
            chart.LeftAxisQuantity = par;
            // The step passed to Moving_AvgDate; for example, TREF 3600 with GetNPPPH 4 gives 3600
            // / 4 / 3600 = 0.25. The trailing "* 1" leaves the value unchanged.
            double dx = model.Timing.TREF / model.Linkage.GetNPPPH() / 3600 * 1;

            foreach (Station stn in stations)
            {
                // File names are refreshed before the Parameter check, so a station that is
                // skipped still gets its names updated.
                stn.UpdateFileName(ComparisonType.FX);

                if (stn.Parameter == null)
                    continue;

                yAxis.UnitSystem = stn.Parameter.UnitSystem;

                // Copies the parameter's two unit slots into the y axis only when both arrays
                // exist; an empty axis slot is first filled with a dimensionless unit so GetUnits
                // has an object to write into.
                if (yAxis.Units != null)
                {
                    if (stn.Parameter.Units != null)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (yAxis.Units[j] == null)
                                yAxis.Units[j] = new UnitDimensionless();
                            if (stn.Parameter.Units[j] != null)
                                yAxis.Units[j].GetUnits(stn.Parameter.Units[j]);
                        }
                    }
                }

                // Overwritten on each station, so after the loop fileName and chart.FileName
                // belong to the last station with a parameter.
                fileName = stn.FileImage;
                chart.FileName = stn.FileExport;

                if (stn.Parameter != null)
                    yAxis.Title.Text = stn.Parameter.Name;
                xAxis.AutoScale = true;

                var opt = Station.GetLayerOption(stn);
                string cls = Calibration.GetClassName(model, stn.Parameter, opt);
                // A non-empty class name becomes a ", name" suffix for series titles, and an empty
                // one stays empty.
                cls = cls == "" ? "" : ", " + cls;
                if (stn.FluxData != null)
                {
                    int i = 0;
                    // The first flux series is labelled with the model label and the second and
                    // third with their own names. Any later series reuses the label left in s by
                    // the previous pass.
                    foreach (TimeSeriesData vp in stn.FluxData)
                    {
                        if (i == 0)
                            s = stn.Name + " - " + model.Calibration.ModelLabel;
                        else if (i == 1 || i == 2)
                            s = stn.Name + ", " + vp.Name;
                        AddSeriesFX(stn, chart, vp, s, stn.Parameter, true);
                        if (TS_General.isApplyStyle)
                        {
                            // Every flux series takes its style from DataSeries[0] but its title
                            // from the DataSeries entry at its chart position. DataSeries must
                            // therefore hold at least as many entries as there are series on the
                            // chart.
                            chart.Series[chart.Series.Count - 1].Set_Properties(TS_General.DataSeries[0], true);
                            chart.Series[chart.Series.Count - 1].Title = GetSeriesTitle(stn, s, cls, "", TS_General.DataSeries[chart.Series.Count - 1].Title);
                        }
                        i++;
                    }
                }

                // The observed data is added after the flux series, so it is the last series here
                // and is styled from the DataSeries entry at its own position.
                AddSeries(stn, chart, stn.Data, stn.Name + " - " + model.Calibration.DataLabel, cls, stn.Parameter);
                if (TS_General.isApplyStyle)
                {
                    chart.Series[chart.Series.Count - 1].Set_Properties(TS_General.DataSeries[chart.Series.Count - 1], true);
                    chart.Series[chart.Series.Count - 1].Title = GetSeriesTitle(stn, stn.Name + " - " + model.Calibration.DataLabel, cls, "", TS_General.DataSeries[chart.Series.Count - 1].Title);
                }
                m_diag.SetText(string.Format("Generating Station: {0}-{1}", stn.Name, stn.Parameter.Name));

                // The sign of Ravg picks the smoothing. A negative value adds FFT low-pass series
                // with a cutoff of |Ravg| hours, a positive value replaces series with a Ravg-hour
                // moving average, and zero leaves the series raw. Both helpers walk every series
                // on the chart, including those added for earlier stations in this loop.
                if (stn.Ravg < 0)
                {
                    FilterLine(chart, stn);
                }
                else if (stn.Ravg > 0)//moving avg with date as basis
                {
                    Moving_AvgDate(chart, stn, dx);
                }

                // For water column, water quality and velocity outputs, the left axis is made
                // dimensionless and titled as discharge. Mass flux in g/s is added to the title
                // unless the parameter is LOADFL.
                if (stn.Parameter != null && (stn.Parameter.Output is OutputWC || stn.Parameter.Output is OutputWQ || stn.Parameter.Output is OutputVel))
                {
                    chart.LeftAxis.Units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
                    if(stn.Parameter.ID==Parameters.LOADFL)
                        chart.LeftAxis.Title.Text = "Discharge " + new UnitFlowCubicMeterPerSecond().AsPrefix();
                    else
                        chart.LeftAxis.Title.Text = "Discharge " + new UnitFlowCubicMeterPerSecond().AsPrefix()+" and Mass Flux Rate (g/s)";
                }
            }

            // Main and sub titles are written only on the first call for this chart.
            if (!chart.IsInit)
            {
                chart.MainTitle.Text = model.Title;
                chart.SubTitle.Text = "Calibration Results: Flux Line Time Series Summary";
                chart.IsInit = true;
            }
        }
        /// <summary>
        /// Copies each series' points into parallel x and y arrays and runs FFTFilter with cutoff
        /// |Ravg|. Each result becomes a new series added beside the original, so the raw data
        /// stays on the chart. A series whose filter output is null or empty gets no companion.
        /// </summary>
        private static void FilterLine(EFDCChart chart, Station stn)
        {
            foreach (EFDCSeries s in chart.Series)
            {
                int c = s.Points.Count;
                double[] xvalues = new double[c];
                double[] timeSeriesData = new double[c];
                double[] xvalues2 = null;
                double[] yvalues = null;
                for (int i = 0; i < c; i++)
                {
                    xvalues[i] = s.Points[i].X;
                    timeSeriesData[i] = s.Points[i].Y;
                }

                FFTFilter filter = new FFTFilter(xvalues, timeSeriesData, Math.Abs(stn.Ravg), 1, out xvalues2, out yvalues);
                if (yvalues == null || yvalues.Length == 0)
                    continue;

                EFDCSeries se = new EFDCSeries(s.Parent);
                se.Parent = s.Parent;
                se.Title = s.Title + " " + "low" + "-pass filter " + stn.Ravg.ToString() + " (hrs)";
                se.ShowLine = true;
                for (int i = 0; i < yvalues.Length; i++)
                {
                    // Points with an infinite or NaN x, or a NaN y, are dropped, and the rest are
                    // narrowed to float before they are added.
                    if (!double.IsInfinity(xvalues2[i]) && !double.IsNaN(xvalues2[i]) && !double.IsNaN(yvalues[i]))
                        se.Add((float)xvalues2[i], (float)yvalues[i]);
                }
                chart.Add(se);
            }
        }

        /// <summary>
        /// Replaces each series' points in place with a moving average computed by
        /// TS_General.Moving_AvgDate over the chart's date base. MASlider is the time step from
        /// PlottingStationFX and stn.Ravg is the window.
        /// </summary>
        private static void Moving_AvgDate(EFDCChart chart, Station stn, double MASlider)
        {
            List<System.Drawing.PointF> tDatalist = new List<System.Drawing.PointF>();
            foreach (EFDCSeries s in chart.Series)
            {
                // Each series is first copied into a TimeSeriesData anchored at the chart's
                // DateBase, because that is the form the averaging routine takes.
                TimeSeriesData vp = new TimeSeriesData(chart.DateBase);
                foreach (DataPoint p in s.Points)
                {
                    vp.Data.Add(p);
                }
                // Only visible series with at least two points are averaged and retitled with the
                // window in hours. Any other series is hidden and emptied.
                if (s.Visible == true && s.Points.Count > 1)
                {
                    //calculate the moving avg by date
                    TS_General.Moving_AvgDate(vp, MASlider, stn.Ravg, (float)s.InvalidFlag, out tDatalist);
                    s.Title += " (" + stn.Ravg + " hrs MA)" ;
                    s.Points.Clear();
                    foreach (System.Drawing.PointF p in tDatalist)
                    {
                        s.Points.Add(new DataPoint(p.X, p.Y));
                    }
                }
                else
                {
                    s.Visible = false;
                    s.Points.Clear();
                }
            }
        }


        /// <summary>
        /// Plot Stations along the column.
        /// </summary>
        public static void PlottingStationCRP(Model model, Station stn, MultiChart Mcharts, Form parent, Cruise m_cruise, int n, ref string fileName, IODiagnostic m_diag)
        {
            // Builds up to two charts, one from the observed cruise cells and one from the model
            // cells. A null set is skipped, so the MultiChart can end up with zero, one or two
            // charts.
            if (stn == null)
                return;

            fileName = "";
            stn.UpdateFileName(ComparisonType.CR);
            fileName = stn.FileImage;
            Mcharts.FileName = stn.FileExport;

            // A new list replaces any charts from an earlier call.
            Mcharts.ListCharts = new List<EFDCChart>();
            Units[] uu = null;
            string unit = "";
            string units = "";

            for (int i = 0; i < 2; i++)
            {
                EFDCChart chart = new EFDCChart();
                if (parent is frmMain)
                    chart.PostPaint += (parent as frmMain).DrawWaterMark;

                chart.Series.Clear();
                ChartAxis xAxis = chart.PrimaryXAxis();
                ChartAxis yAxis = chart.PrimaryYAxis();

                chart.ChartType = (int)ChartType.CruiseProfile;


                // Pass 0 plots stn.CruiseData and pass 1 plots stn.CruiseResult.
                chart.cruiseCells = i == 0 ? stn.CruiseData : stn.CruiseResult;
                if (chart.cruiseCells == null)
                    continue;

                yAxis.UnitSystem = stn.Parameter.UnitSystem;

                if (yAxis.Units != null)
                {
                    if (stn.Parameter.Units != null)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (yAxis.Units[j] == null)
                                yAxis.Units[j] = new UnitDimensionless();
                            if (stn.Parameter.Units[j] != null)
                                yAxis.Units[j].GetUnits(stn.Parameter.Units[j]);
                        }
                    }
                }
                var opt = Station.GetLayerOption(stn);
                units = Calibration.GetClassName(model, stn.Parameter, opt);

                if (stn.Parameter != null)
                    yAxis.UnitSystem = stn.Parameter.UnitSystem;
                // The unit string returned by GetUnitOptions is replaced on the next line by the
                // parameter label. Only its units array uu is kept, and that array then overrides
                // the slots copied from the parameter above.
                uu = Station.GetUnitOptions(stn, stn.SubOpt, out unit, units);

                unit = Calibration.GetParName(model, stn, true);
                if (stn.Parameter != null)
                {
                    if (stn.Parameter.ID == Parameters.WQ_Growth_Factor)
                        unit = "Growth Factor";
                }


                if (yAxis.Units != null && uu != null)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (yAxis.Units[j] == null)
                            yAxis.Units[j] = new UnitDimensionless();
                        if (uu[j] != null)
                            yAxis.Units[j].GetUnits(uu[j]);
                    }
                }

                yAxis.Title.Text = unit;
                
                #region Find the max x and y limits
                //step 1, find the max and min in x and y, which will be used in setting the axis limits
                double xMin = double.MaxValue;
                double xMax = double.MinValue;
                double yMin = double.MaxValue;
                double yMax = double.MinValue;
                // Bounds come from the node coordinates of every cell, with Item1 as x and Item2
                // as y. For example, cells whose nodes span x 0–100 and 100–250 give xMin 0 and
                // xMax 250. Each cell needs at least one node, because LINQ Min and Max throw on
                // an empty sequence.
                for (int ii = 0; ii < chart.cruiseCells.Count; ii++)
                {
                    Cell c = chart.cruiseCells[ii];
                    double tmpXMin = c.Nodes.Min(v => v.Item1);
                    double tmpXMax = c.Nodes.Max(x => x.Item1);
                    double tmpYMin = c.Nodes.Min(v => v.Item2);
                    double tmpYMax = c.Nodes.Max(v => v.Item2);
                    if (xMin > tmpXMin)
                        xMin = tmpXMin;
                    if (yMin > tmpYMin)
                        yMin = tmpYMin;
                    if (xMax < tmpXMax)
                        xMax = tmpXMax;
                    if (yMax < tmpYMax)
                        yMax = tmpYMax;
                }

                #endregion

                // The left axis takes the bottom-elevation parameter's units and quantity whatever
                // the station's parameter, so cells are drawn as elevation against distance. The
                // bottom axis offers metres and feet.
                EFDC.Parameter.Parameter bath = model.GetParameter(Parameters.BottomElevation);
                chart.BottomAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Distance", new Units[] { new UnitLengthMeter(), new UnitLengthFoot() });
                chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, "Water Elevation", bath.Units);
                chart.LeftAxisQuantity = bath;
                chart.LeftAxis.Title.Text = "Elevation";

                // Limits and view are both set to the exact node bounds; the distance labels are
                // shown as whole numbers.
                chart.BottomAxis.MinVal = xMin;
                chart.BottomAxis.MaxVal = xMax;
                chart.BottomAxis.MinView = xMin;
                chart.BottomAxis.MaxView = xMax;
                chart.BottomAxis.AutoPrecision = false;
                chart.BottomAxis.Format = "F0";
                chart.BottomAxis.AutoScale = true;
            
                chart.LeftAxis.MinVal = yMin;
                chart.LeftAxis.MaxVal = yMax;
                chart.LeftAxis.MinView = yMin;
                chart.LeftAxis.MaxView = yMax;
                chart.LeftAxis.AutoScale =true;

                chart.SubTitle.Visible = true;
                // The subtitle names the data set each pass plots: the data label for pass 0 and
                // the model label for pass 1.
                chart.SubTitle.Text = i == 0 ? "Cruise " + model.Calibration.DataLabel : "Cruise " + model.Calibration.ModelLabel;
                chart.MainTitle.Visible = false;
                chart.ShowBox = false;
                chart.Parent = parent;
                chart.Selection = m_cruise;
                
                Mcharts.ListCharts.Add(chart);
            }


            // The shared title combines the model title, the parameter name and its display-unit
            // abbreviation, and it is set only once.
            if (!Mcharts.IsInit)
            {
                Mcharts.MainTitle.Text = model.Title + ": " + stn.Parameter.Name + "(" + stn.Parameter.DisplayUnits.Abbr + ")";
                Mcharts.MainTitle.Visible = true;
                Mcharts.SubTitle.Visible = false;
                Mcharts.IsInit = true;
            }
            if (m_diag != null)
                m_diag.SetText(string.Format("Generating Station: {0}-{1}", stn.Name, stn.Parameter.Name));
        }

        /// <summary>
        /// Builds one chart per observed profile time, with elevation on the y axis and the
        /// parameter value on the x axis. Observed y values are subtracted from a surface
        /// elevation, so they are plotted downward from it. After the loop, every chart is given
        /// the same axis limits so the profiles line up.
        /// </summary>
        public static void PlottingStationVP(Model model, Station stn, MultiChart Mcharts, Form parent, int n, ref string fileName, IODiagnostic m_diag)
        {
            if (stn == null)
                return;

            // These series act as style templates passed to AddSeries; waterSufaceSer is the
            // template for both horizontal reference lines.
            EFDCSeries m_seL2Mophy = new EFDCSeries() { };
            EFDCSeries m_seL2Data = new EFDCSeries() { };
            EFDCSeries waterSufaceSer = new EFDCSeries() { };
            waterSufaceSer.LineStyle = new Pen(Color.Black, 1);
            waterSufaceSer.ShowSymbol = false;
            waterSufaceSer.Title = "Line1";
            setstyle_modelanddataseries(m_seL2Mophy, m_seL2Data);
            // A null MultiChart returns after the templates are styled but before fileName is
            // changed.
            if (Mcharts == null)
                return;
            Mcharts.nMajorTick = 8;

            stn.UpdateFileName(ComparisonType.VP);
            fileName = stn.FileImage;

            // Default titles apply only when the styling step left them empty.
            if (m_seL2Data.Title == null || m_seL2Data.Title == "")
                m_seL2Data.Title = model.Calibration.DataLabel;
            if (m_seL2Mophy.Title == null || m_seL2Mophy.Title == "")
                m_seL2Mophy.Title = model.Calibration.ModelLabel;

            List<EFDCChart> Charts = new List<EFDCChart>();

            string parName = stn.Parameter != null ? stn.Parameter.Name : "Value";
            Units[] uu = null;
            var opt = Station.GetLayerOption(stn);
            string units = Calibration.GetClassName(model, stn.Parameter, opt);
            // As in PlottingStationCRP, the name from GetUnitOptions is replaced by GetParName,
            // and only the units array is kept.
            uu = Station.GetUnitOptions(stn, stn.SubOpt, out parName, units);
            parName = Calibration.GetParName(model, stn, true);
            if (stn.Parameter != null)
            {
                if (stn.Parameter.ID == Parameters.WQ_Growth_Factor)
                    parName = "Growth Factor";
            }
            #region Find cell
           Cell cell_YLYZ = null;
            //find the column cell
            double xx, yy;
            // Takes the first grid cell that contains the station's X,Y. If no cell contains it,
            // the method returns with fileName already set and the MultiChart's charts left
            // untouched.
            foreach (Cell c in model.Grid.Cells)
            {
                xx = stn.X;
                yy = stn.Y;
                if (c.Contains(xx, yy, false))
                {
                    cell_YLYZ = c;
                    break;
                }
            }
            int[] temp = new int[1];
            if (cell_YLYZ == null)
                return;
            temp[0] = cell_YLYZ.ID - 1;
            #endregion

            // With no observed profiles, the MultiChart's chart list is set to null.
            if (stn.VPData != null && stn.VPData.pfDatas.Count > 0)
            {
                EFDCSeries layer = new EFDCSeries();
                double xMin = double.MaxValue;
                double xMax = double.MinValue;
                double yMin = double.MaxValue;
                double yMax = double.MinValue;
                List<DataPoint> tList = new List<DataPoint>();
                OutputWS wSOutput = model.Results.OutputWS;
                if (wSOutput == null)
                    return;
                // The open state is recorded first, so only outputs opened here are closed again
                // at the end.
                bool bWS = wSOutput.IsOpened;
                if (!bWS)
                    if (wSOutput != null)
                        wSOutput.Open();

                OutputWC wcOutput = model.Results.OutputWC;
                bool bWC = wcOutput != null && wcOutput.IsOpened;
                if (!bWC)
                    if (wcOutput != null)
                        wcOutput.Open();
                double bth = 0;
                // Each observation time k gets its own chart. Escape stops the loop, and the
                // charts built so far are still used.
                for (int k = 0; k < stn.VPData.pfDatas.Count; k++)
                {
                    if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                        break;
                    EFDCChart chart = new EFDCChart();
                    if (parent is frmMain)
                        chart.PostPaint += (parent as frmMain).DrawWaterMark;

                    ChartAxis xAxis = chart.PrimaryXAxis();
                    ChartAxis yAxis = chart.PrimaryYAxis();
                    xAxis.AutoScale = true;
                    xAxis.AutoMajor = true;
                    xAxis.AutoMinor = true;
                    yAxis.AutoScale = true;
                    yAxis.AutoMajor = true;
                    yAxis.AutoMinor = true;
                    xAxis.Visible = true;
                    yAxis.Visible = true;

                    // The y axis takes the bottom-elevation parameter's units, since it shows
                    // elevation.
                    EFDC.Parameter.Parameter bath = model.Parameters[Parameters.BottomElevation];
                    yAxis.UnitSystem = bath.UnitSystem;

                    if (yAxis.Units != null)
                    {
                        if (bath.Units != null)
                        {
                            for (int j = 0; j < 2; j++)
                            {
                                if (yAxis.Units[j] == null)
                                    yAxis.Units[j] = new UnitDimensionless();
                                if (bath.Units[j] != null)
                                    yAxis.Units[j].GetUnits(bath.Units[j]);
                            }
                        }
                    }
                    yAxis.Title.Text = "Elevation";
                    xAxis.Title.Text = parName;
                    if (stn.Parameter != null)
                        xAxis.UnitSystem = stn.Parameter.UnitSystem;
                    bath = stn.Parameter;
                    if (xAxis.Units != null && uu != null)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (xAxis.Units[j] == null)
                                xAxis.Units[j] = new UnitDimensionless();
                            if (uu[j] != null)
                                xAxis.Units[j].GetUnits(uu[j]);
                        }
                    }
                    chart.MainTitle.Visible = false;
                    chart.DateBase = model.Timing.DateBase;
                    chart.nMajorTick = Mcharts.nMajorTick;

                    #region Layer Data
                    tList.Clear();
                    // Moves the model results to the observation time before the profile is drawn.
                    model.Results.TimeIndex(stn.VPData.Times[k], -1);
                    #endregion
                    #region Calculate and add series for model and data
                    // With no model profile, the surface elevation is the bed elevation BELV of
                    // cell (stn.I, stn.J), or 0 if there is no such cell. For example, bth 12.0
                    // and an observed y of 3.5 plot at 8.5.
                    if (stn.VPResult == null || stn.VPResult.pfDatas == null || stn.VPResult.pfDatas.Count == 0)
                    {
                        Cell cel = model.Grid.Cell(stn.I, stn.J);
                        bth = cel != null ? cel.BELV : 0;
                        for (int i = 0; i < stn.VPData.pfDatas[k].Count; i++)
                        {
                            tList.Add(new DataPoint(stn.VPData.pfDatas[k][i].X, bth - stn.VPData.pfDatas[k][i].Y));
                        }
                        AddSeries(stn, chart, tList, model.Calibration.DataLabel + ": " + model.Timing.DateBase.AddDays((double)stn.VPData.Times[k]).ToString("yyyy-MM-dd HH:mm:ss"), m_seL2Data, null);
                        chart.SubTitle.Text = chart.Series[0].Title;
                        chart.SubTitle.Font = new Font(xAxis.Title.Font.FontFamily, xAxis.Title.Font.Size - 2, xAxis.Title.Font.Style);
                        m_seL2Mophy.XAxis = xAxis;
                        m_seL2Mophy.YAxis = yAxis;
                    }
                    else
                    {
                        // With a model profile, the last model point's y gives the surface
                        // elevation and the first point's y is used further down for the bottom
                        // line. Only the inner points are plotted as the model series. If k is
                        // beyond the model times, the chart gets no series but is still added.
                        if (k < stn.VPResult.pfDatas.Count)
                        {
                            bth = stn.VPResult.pfDatas[k][stn.VPResult.pfDatas[k].Count - 1].Y;
                            for (int i = 0; i < stn.VPData.pfDatas[k].Count; i++)
                            {
                                tList.Add(new DataPoint(stn.VPData.pfDatas[k][i].X, bth - stn.VPData.pfDatas[k][i].Y));
                            }
                            AddSeries(stn, chart, tList, model.Calibration.DataLabel + ": " + model.Timing.DateBase.AddDays((double)stn.VPData.Times[k]).ToString("yyyy-MM-dd HH:mm:ss"), m_seL2Data, null);
                            chart.SubTitle.Text = chart.Series[0].Title;
                            chart.SubTitle.Font = new Font(xAxis.Title.Font.FontFamily, xAxis.Title.Font.Size - 2, xAxis.Title.Font.Style);
                            m_seL2Mophy.XAxis = xAxis;
                            m_seL2Mophy.YAxis = yAxis;
                            List<DataPoint> tDataList = new List<DataPoint>();
                            for (int i = 1; i < (stn.VPResult.pfDatas[k].Count-1); i++)
                            {
                                tDataList.Add(stn.VPResult.pfDatas[k][i]);
                            }
                            // Unlike the data title, the model title shows the raw time value in
                            // six-decimal form rather than a calendar date.
                            AddSeries(stn, chart, tDataList, model.Calibration.ModelLabel + ": " + stn.VPResult.Times[k].ToString("F6"), m_seL2Mophy, null);
                        }
                    }

                    // The horizontal line at bth runs across this chart's current x range and is
                    // widened to the shared range after the loop. It is drawn only when a series
                    // exists.
                    List<DataPoint> tSurLineList = new List<DataPoint>();
                    if (chart.Series.Count > 0)
                    {
                        tSurLineList.Add(new DataPoint(xAxis.MinVal, bth));
                        tSurLineList.Add(new DataPoint(xAxis.MaxVal, bth));
                        AddSeries(stn, chart, tSurLineList, "Watersurface", waterSufaceSer, model.Parameters[Parameters.BottomElevation]);
                    }

                    tSurLineList.Clear();
                    if (stn.VPResult != null && stn.VPResult.pfDatas != null && k < stn.VPResult.pfDatas.Count)
                    {
                        if (chart.Series.Count > 0)
                        {
                            tSurLineList.Add(new DataPoint(xAxis.MinVal, stn.VPResult.pfDatas[k][0].Y));
                            tSurLineList.Add(new DataPoint(xAxis.MaxVal, stn.VPResult.pfDatas[k][0].Y));
                            AddSeries(stn, chart, tSurLineList, "Bottom", waterSufaceSer, model.Parameters[Parameters.H]);
                        }
                    }
                    // The subtitle lists the first two series titles, usually data then model.
                    if (chart.Series.Count > 1)
                        chart.SubTitle.Text += ", " + chart.Series[1].Title;
                    #endregion
                    // Builds the union of the axis limits over all charts, skipping any limit that
                    // is NaN.
                    if (!double.IsNaN(chart.BottomAxis.MinVal))
                        xMin = Math.Min(xMin, xAxis.MinVal);
                    if (!double.IsNaN(chart.BottomAxis.MaxVal))
                        xMax = Math.Max(xMax, xAxis.MaxVal);
                    if (!double.IsNaN(chart.LeftAxis.MinVal))
                        yMin = Math.Min(yMin, yAxis.MinVal);
                    if (!double.IsNaN(chart.LeftAxis.MaxVal))
                        yMax = Math.Max(yMax, yAxis.MaxVal);
                    Charts.Add(chart);
                }

                // Every chart gets the same limits with autoscaling off, so the profiles share
                // scales. The two reference lines are re-pinned to span xMin through xMax at their
                // own elevations.
                foreach (EFDCChart c in Charts)
                {
                    ChartAxis xChartAxis = c.PrimaryXAxis();
                    ChartAxis yChartAxis = c.PrimaryYAxis();
                    yChartAxis.MaxVal = yMax;
                    yChartAxis.MinVal = yMin;
                    xChartAxis.MaxVal = xMax;
                    xChartAxis.MinVal = xMin;
                    yChartAxis.MaxView = yMax;
                    yChartAxis.MinView = yMin;
                    xChartAxis.MaxView = xMax;
                    xChartAxis.MinView = xMin;
                    foreach (EFDCSeries s in c.Series)
                    {
                        if (s.Title == "Watersurface")
                        {
                            s.Points[0] = new DataPoint(xMin, s.Points[0].Y);
                            s.Points[1] = new DataPoint(xMax, s.Points[0].Y);
                        }
                        if (s.Title == "Bottom")
                        {
                            s.Points[0] = new DataPoint(xMin, s.Points[0].Y);
                            s.Points[1] = new DataPoint(xMax, s.Points[0].Y);
                        }
                    }

                    yChartAxis.AutoScale = false;
                    xChartAxis.AutoScale = false;
                }
                Mcharts.ListCharts = Charts;
                // If no chart was built, for example when escape stops the first pass, outputs
                // opened here are closed before returning.
                if (Mcharts.ListCharts == null || Mcharts.ListCharts.Count < 1)
                {
                    if (!bWS)
                        if (wSOutput != null)
                            wSOutput.Close();
                    if (!bWC)
                        if (wcOutput != null)
                            wcOutput.Close();
                    return;
                }
                // The template series are pointed at the first chart's axes.
                m_seL2Data.XAxis = Mcharts.ListCharts[0].BottomAxis;
                m_seL2Data.YAxis = Mcharts.ListCharts[0].LeftAxis;
                m_seL2Data.Parent = Mcharts.ListCharts[0];
                EFDCSeries s2 = new EFDCSeries();
                m_seL2Mophy.XAxis = Mcharts.ListCharts[0].BottomAxis;
                m_seL2Mophy.YAxis = Mcharts.ListCharts[0].LeftAxis;
                m_seL2Mophy.Parent = Mcharts.ListCharts[0];

                // Only the outputs this method opened are closed; any that were already open stay
                // open for the caller.
                if (!bWS)
                    if (wSOutput != null)
                        wSOutput.Close();
                if (!bWC)
                    if (wcOutput != null)
                        wcOutput.Close();
            }
            else
            {
                Mcharts.ListCharts = null;
                return;
            }

            // The subtitle names the station and the column and row of the cell found above, and
            // it is rewritten on every call.
            string tStr = "Vertical Profile: " + stn.Name;
            if (cell_YLYZ != null)
                tStr += ", Model Cell: " + cell_YLYZ.Col + ", " + cell_YLYZ.Row;
            // The model title is set only on first use of the MultiChart.
            if (!Mcharts.IsInit)
            {
                Mcharts.MainTitle.Text = model.Title;
                Mcharts.IsInit = true;
            }
            Mcharts.SubTitle.Text = tStr;

            if (m_diag != null)
                m_diag.SetText(string.Format("Generating Station: {0}-{1}", stn.Name, stn.Parameter.Name));
        }
    }
}
