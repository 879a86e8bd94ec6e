/*
 * Plots time series from model results, wind and atmospheric input series, and dropped text files,
 * in a chart form built on frmPlotEEChart. TimeseriesPlot is the main path. It fixes a time-index
 * range for each layer and decides whether mixed parameters or units need a right axis. It then
 * fetches cell data and passes it to a builder chosen by parameter kind, which fills an EFDCSeries
 * with points. EFDC_Chart.IsSettingLoaded is the shared switch. When it is false, the builders
 * create new series and axes. When it is true, they find the series already restored from a layout
 * by layer and cell index and only refill their points. WriteIniFile saves the layout, and
 * ReadIniFile restores it: it sets that flag, rebuilds the cells and layers, calls TimeseriesPlot
 * and clears the flag again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EE;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX
{
    /// <summary>
    /// Time series chart form. The public option fields below record the cells, layers and
    /// boundary-condition choices of the current plot, so that WriteIniFile can save them as layout
    /// keys and ReadIniFile can restore them.
    /// </summary>
    public class frmPlotTS : frmPlotEEChart
    {
        protected bool ApplySetting;
        /// <summary>
        /// BindingSeriestoChart invalidates the chart only when this index is above zero. It starts
        /// at -1.
        /// </summary>
        private int m_timeId = -1;
        /// <summary>
        /// Cells given to the last TimeseriesPlot call. WriteIniFile saves each one's ID, column
        /// and row. ReadIniFile rebuilds the list from the saved IDs only.
        /// </summary>
        public List<Cell> ListCells;
        /// <summary>
        /// Restored by ReadIniFile, with ExtractResult as the default. Only the ExtractResult value
        /// makes ReadIniFile read times, cells and layers and re-run TimeseriesPlot.
        /// </summary>
        public EFDC.BoundaryConditions.TimeSeriesPlotType TSPlotType;
        /// <summary>
        /// Boundary series group. It is saved as the integer key bcGroup and restored from the
        /// BCTSData object when a layout holds boundary forcing data.
        /// </summary>
        public Common.Enums.DataSeriesType bcSeriesGrpType;
        /// <summary>
        /// Together with the option fields after it, written as plain keys (idxBC, TSType, LyrOpt,
        /// clsOpt, isSUM, isAVG) and copied back from BCTSData on load.
        /// </summary>
        public int idxBC = 0;
        public int TSType = 0;
        public int LyrOpt = 0;
        public int clsOpt = 0;
        public bool isAVG = false;
        public bool isSUM = false;
        public bool isClosing = false;
        /// <summary>
        /// Layers of the last plot. Each one is written as its own Layer_NN section, and
        /// ReadIniFile clears and refills this manager before plotting again.
        /// </summary>
        public EFDC.EFDCLayerManager layerMangager = new EFDCLayerManager(null);
        /// <summary>
        /// These flag arrays start empty rather than null, so that WriteIniFile can write their
        /// lengths and entries when no boundary data was ever loaded.
        /// </summary>
        public bool[] isSeries = { };
        public bool[] isLayer = { };
        public bool[] isClasses = { };
        /// <summary>
        /// Both bounds stay at -1 until TimeseriesPlot or ReadIniFile sets them. WriteIniFile saves
        /// them as TBegin and TEnd.
        /// </summary>
        public double TimeStart = -1, TimeEnd = -1;

        /// <summary>
        /// Parameterless constructor. It only runs the designer setup.
        /// </summary>
        public frmPlotTS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Main constructor. It sets the chart type, hooks drag-and-drop and key preview on the
        /// chart, names the time axis, hides the animation button, and sets the layout filter that
        /// btnGraphics_Click compares against when it picks a layout file extension.
        /// </summary>
        public frmPlotTS(Form parent, Model model)
            : base(parent, model, false)
        {
            m_type = ChartType.TimeSeries;
            EEChart1.ChartType = (int)m_type;

            // Drops are allowed so that time series text files can be dragged onto the chart;
            // EEChart1_DragDrop loads them.
            EEChart1.AllowDrop = true;
            EEChart1.DragEnter += EEChart1_DragEnter;
            EEChart1.DragDrop += EEChart1_DragDrop;
            EEChart1.PreviewKeyDown += EEChart1_PreviewKeyDown;

            // Gives the caption "Time Series", followed by the model's run ID in brackets when a
            // model is set.
            Text = ToString(); 
            EFDC_Chart.BottomAxis.Title.Text = "Time";

            btnAnimation.Visible = false;
            // btnGraphics_Click matches this exact string to save a layout with the .tsl
            // extension, so any change here must be made in both places.
            LayoutFilter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";

            // The icon is optional. Any failure while building the path or loading the file is
            // swallowed, so the form is still created without it.
            try
            {
                // Load the icon
                string iconPath = Path.Combine(Application.StartupPath + string.Format(@"/Images/{0}.ico", 79));
                if (File.Exists(iconPath))
                {
                    this.Icon = new Icon(iconPath);
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// The manager supplies the time tolerance that TimeseriesPlot uses for each layer, and the
        /// model lookup by path that ReadIniFile uses.
        /// </summary>
        public frmPlotTS(Form parent, Model model, ModelManager manager)
            : this(parent, model)
        {
            m_manager = manager;
        }


        /// <summary>
        /// Keeps the supplied list and binds it to the chart at once when it is non-null, then
        /// redraws the chart and the legend.
        /// </summary>
        public frmPlotTS(Form parent, Model model, List<EFDCSeries> Series)
            : this(parent, model)
        {
            m_series = Series;
            if (m_series != null)
            {
                BindingSeriestoChart(Series);
            }
            EEChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Optionally applies the general time series chart properties. It then refits the axes
        /// when any series displays as a contour, because those series can change the value range.
        /// </summary>
        public frmPlotTS(Form parent, Model model, List<EFDCSeries> Series, bool getlayout = true)
            : this(parent, model, Series)
        {
            if (getlayout)
            {
                EEChart1.Set_Properties(TS_General.ChartTS);
            }
            if (m_series.Where(s => s.IsShowContour).ToList().Count > 0)
            {
             
                UpdateAxis(true, false, false);
              
            }
            EEChart1.Invalidate();
            picLegend.Invalidate();
            Text = ToString();
        }

        /// <summary>
        /// Adds the series directly to the chart. The axis and legend handling done by
        /// BindingSeriestoChart is not applied here.
        /// </summary>
        public void AddSeries(EFDCSeries series)
        {
            EEChart1.Add(series);
        }

        /// <summary>
        /// Replaces the chart's series with the visible ones from the list. Each axis takes its
        /// title from the first visible series docked on it. For example, with A docked left, B
        /// docked left and C docked right, the left title comes from A and the right title from C,
        /// and B adds no title.
        /// </summary>
        public void BindingSeriestoChart(List<EFDCSeries> Series)
        {
            int ns = 0;
            // Without a model, the date base falls back to OLE Automation date 0.0. Axis times are
            // then shown relative to that date.
            EEChart1.DateBase = m_model == null ? System.DateTime.FromOADate(0.0) : m_model.Timing.DateBase;
            // Flags for left, right, bottom and top, in that order. Each one is set once the axis
            // has a title, so later series on the same side keep the first title.
            bool[] axis = { false, false, false, false };
            EEChart1.Series = new List<EFDCSeries>();

            foreach (EFDCSeries series in Series)
            {
                if (series.Visible)
                {
                    // Series with no pen get a black pen, one unit wide, so they can still be
                    // drawn.
                    if (series.LineStyle == null)
                    {
                        series.LineStyle = new Pen(Color.Black, 1);
                    }
                    if (!axis[0] && series.YDockType == DockStyle.Left)
                    {
                        EEChart1.LeftAxis.Visible = true;
                        EEChart1.LeftAxis.Title = series.YAxis.Title;
                        axis[0] = true;
                    }
                    else if (!axis[1] && series.YDockType == DockStyle.Right)
                    {
                        EEChart1.RightAxis.Visible = true;
                        EEChart1.RightAxis.Title = series.YAxis.Title;
                        axis[1] = true;
                    }

                    if (!axis[2] && series.XDockType == DockStyle.Bottom)
                    {
                        EEChart1.BottomAxis.Visible = true;
                        EEChart1.BottomAxis.Title = series.XAxis.Title;
                        axis[2] = true;

                    }
                    else if (!axis[3] && series.XDockType == DockStyle.Top)
                    {
                        EEChart1.TopAxis.Visible = true;
                        EEChart1.TopAxis.Title = series.XAxis.Title;
                        axis[3] = true;

                    }
                    EEChart1.Add(series);
                    ns++;
                }
            }

            // General properties are applied first, then the axes are fitted to the new series,
            // and then the chart type is set again.
            EEChart1.Set_Properties(TS_General.ChartTS);
            UpdateAxis(true, false, false);
            EEChart1.ChartType = (int)m_type;
            if (m_timeId > 0)
            {
                EEChart1.Invalidate();
            }
            // Legend size is recomputed after the series change so that the legend box fits the
            // new titles.
            EEChart1.Legend.UpdateSize();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Tells the base form to derive the export file name from the series.
        /// </summary>
        protected override bool UseSeriesDerivedExportName => true;

        /// <summary>
        /// Painting the chart only makes the legend picture repaint as well, so the legend follows
        /// every redraw of the chart.
        /// </summary>
        public override void EEChart1_Paint(object sender, PaintEventArgs e)
        {
            var oldmode = m_draw;
            picLegend.Invalidate();
        }

        /// <summary>
        /// The base converts the units first. The chart and legend are then redrawn so that the new
        /// values and axis titles appear.
        /// </summary>
        public override void ChangeUnitSystem(Common.UnitConversion.UnitSystem unit_system)
        {
            base.ChangeUnitSystem(unit_system);
            EEChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// After the base zooms to extents, UpdateAxis runs with all three flags false to fit the
        /// axes to the zoomed range, and then both views are redrawn.
        /// </summary>
        public override void btnZoomExtents_Click(object sender, EventArgs e)
        {
            
            base.btnZoomExtents_Click(sender, e);
            UpdateAxis(false, false, false);

            EEChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Builds the single series for a water level layer from a per-cell buffer. With no layout
        /// loaded, it creates the series and its axes. With a layout loaded, it reuses the series
        /// found by layer and cell index, and it returns without plotting when no such series
        /// exists.
        /// </summary>
        private void BuildTSTimeStep(float[][][] data, EFDC.Parameter.Parameter firstqnty, EFDC_Layer layer, bool rightaxis, int cellIdx, long timeBg, long timeEnd, ref bool hasdata, IODiagnostic diag = null)
        {
            EFDCSeries series = null;

            if (!EFDC_Chart.IsSettingLoaded)
            {
                series = new EFDCSeries(EFDC_Chart);
            }
            else
            {
                series = FindSeries(layer.ID, cellIdx);
            }

            if (series == null) return;
            // Points are cleared first, so that a reused layout series is refilled rather than
            // appended to.
            series.Points.Clear();

            if (!EFDC_Chart.IsSettingLoaded)
            {
                series.layer = layer;

                series.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, EFDC_Chart.BottomAxis.Title.Text, new Common.UnitConversion.UnitTimeDay(), new Common.UnitConversion.UnitTimeDay());

                // The right axis is used only when the caller asks for it, a different first
                // parameter exists and the display unit abbreviations differ. Otherwise the series
                // goes on the left axis.
                if (rightaxis && firstqnty != null && firstqnty != layer.Parameter && firstqnty.DisplayUnits != null && layer.Parameter.DisplayUnits.Abbr != firstqnty.DisplayUnits.Abbr)
                {
                    series.YDockType = DockStyle.Right;
                    series.YAxis = new ChartAxis(EEChart1, DockStyle.Right, true, layer.Parameter.Desc, layer.Parameter.Units);
                    series.YQuantity = layer.Parameter;
                    // Remembers the quantity and title of the right axis on the chart, so that
                    // later axis fitting and unit changes can refer to it.
                    EFDC_Chart.RightAxisQuantity = layer.Parameter;
                    EFDC_Chart.RightAxis.Title.Text = series.YAxis.Title.Text;

                }
                else
                {
                    series.YDockType = DockStyle.Left;
                    series.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, layer.Parameter.Desc, layer.Parameter.Units);
                    series.YQuantity = layer.Parameter;
                }
            }

            if (!EFDC_Chart.IsSettingLoaded)
            {
                series.Title = layer.Name;
            }
            // Steps through timeEnd - timeBg + 1 entries. For example, timeBg 10 and timeEnd 14
            // give five points at times[10] to times[14]. Entries past the buffer or the times
            // array are skipped. Values are read from buffer row 0, and the only caller passes
            // cellIdx 0.
            if (data[cellIdx].Length != 0)
            {
                var times = m_model.GetTimes(layer.Parameter.ID, false);
                if (times == null) return;
                long nHours = timeEnd - timeBg + 1;
                for (int k = 0; k < nHours; k++)
                {
                    if (k < data[cellIdx].Length && data[cellIdx][k] != null && k + timeBg < times.Length)
                    {
                        // A NaN sample is added as the series' invalid flag instead of being
                        // dropped. The time step is kept and the chart can show a gap.
                        if (!float.IsNaN((data[0][k][0])))
                        {
                            series.Add(times[timeBg + k], (double)data[0][k][0]);
                        }
                        else
                        {
                            series.Add(times[timeBg + k], series.InvalidFlag);
                        }
                    }
                    
                }
            }
            // Only new series are added to the chart. A reused layout series is already in
            // EFDC_Chart.Series.
            if (!EFDC_Chart.IsSettingLoaded)
            {
                EFDC_Chart.Add(series);
            }
            // hasdata becomes true whenever the builder gets this far, even if no point was added.
            if (!hasdata)
            {
                hasdata = true;
            }
        }

        /// <summary>
        /// Plots one column of an atmospheric input series. ClassOption selects the series by
        /// position, and an index outside the list adds nothing. The data buffer and the time-index
        /// arguments are not used. Rows are filtered by the model's TBEGIN and TEND instead.
        /// </summary>
        private void BuildTSASER(float[][][] data, EFDC.Parameter.Parameter firstqnty, EFDC_Layer layer, bool rightaxis, int cellIdx, long timeBg, long timeEnd, ref bool hasdata)
        {
            if (layer.ClassOption >= 0 && layer.ClassOption < m_model.AtmModule.ASER.Count)
            {
                EFDC.BoundaryConditions.AtmosphericDataSeries atmSeries = m_model.AtmModule.ASER.ToArray()[layer.ClassOption];
                // LayerOption selects the column when it is in range, and column 0 is used
                // otherwise. For example, with three columns, LayerOption 5 plots column 0.
                int nlayer = (layer.LayerOption >= 0 && layer.LayerOption < atmSeries.ColCnt) ? layer.LayerOption : 0;
                EFDCSeries series = null;
                if (!EFDC_Chart.IsSettingLoaded)
                {
                    series = new EFDCSeries(EFDC_Chart);
                    series.LayerIdx = layer.ID;
                    series.CellIdx = cellIdx;

                }
                else
                {
                    series = FindSeries(layer.ID, cellIdx);
                }

                if (series == null) return;

                if (!EFDC_Chart.IsSettingLoaded)
                {

                    series.layer = layer;
                    series.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, EFDC_Chart.BottomAxis.Title.Text, new Common.UnitConversion.UnitTimeDay(), new Common.UnitConversion.UnitTimeDay());
                    series.YDockType = DockStyle.Left;
                    series.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, "Atmospheric ", null);
                }
               

                if (!EFDC_Chart.IsSettingLoaded)
                {
                    series.Title = layer.Name;
                    // The unit of the chosen column is appended to the title, for example "name,
                    // (unit)", because this series' left axis is created without units.
                    series.Title = series.Title + ", (" + atmSeries.Units[nlayer] + ")";
                }

                
                series.Points.Clear();
                // Every row inside the model's run window that has a non-NaN value becomes a
                // point. Rows outside the window and NaN rows are skipped, not flagged.
                for (int j = 0; j < atmSeries.RowCnt; j++)
                {
                    if (atmSeries.Times[j] >= m_model.Timing.TBEGIN && atmSeries.Times[j] <= m_model.Timing.TEND 
                        && !float.IsNaN(atmSeries.Values[j, nlayer]))
                    {
                        series.Add(atmSeries.Times[j], atmSeries.Values[j, nlayer]);
                    }
                }

                if (!EFDC_Chart.IsSettingLoaded)
                {
                    EFDC_Chart.Add(series);
                }
                if (!hasdata)
                {
                    hasdata = true;
                }
            }
        }


        /// <summary>
        /// Works out the display name and units for a layer's parameter, decides which side the
        /// series goes on, and then hands the cell buffer to the averaged or the per-cell binder. A
        /// null buffer or a null cell list ends the call without plotting.
        /// </summary>
        private void BuildTSCells(List<Cell> lcells, float[][][] data, EFDC.Parameter.Parameter firstqnty, Common.UnitConversion.Units[] firstUnits, EFDC_Layer layer, bool rightaxis, int cellIdx, int timeBg, int timeEnd, ref bool hasdata, IODiagnostic diag = null)
        {
            if (data == null || lcells == null)
            {
                return;
            }
            string layerName = layer.Name;
            Common.UnitConversion.Units[] units = null;

            var param = layer.Parameter;
            if (param != null)
            {
                if (param.ID == Parameters.DO)
                {

                    // DO layers can be shown differently depending on WQOption. Option 1 shows
                    // saturation, with a vertical aggregation suffix. Option 2 shows anoxic volume
                    // with the DO cutoff in the name. Any other value keeps the layer's own name.
                    if (layer.WQOption == 1)
                    {
                        layerName = "DO Saturation (%)" + VerticalAggregation.LayerName(layer.LayerOption, m_model.Grid.KC, layer.Level);
                    }
                    else if (layer.WQOption == 2)
                    {
                        layerName = String.Format("Anoxic Volume(%), Do Cutoff: {0} (mg/L)", layer.DOCutoff);
                    }
                    units = param.Units;
                }
                else if (param.ID == Parameters.TOX2)
                {
                    // The toxic helpers return both the display name and the units array for the
                    // chosen toxic option through the out parameter.
                    layerName = EFDC.Parameter.ToxicBed.GetToxOpt(layer.ToxicOption, out units);
                }
                else if (param.ID == Parameters.WQV1)
                {
                    layerName = EFDC.Parameter.ToxicWC.GetToxOpt(layer.ToxicOption, out units);
                }
                else if (param.ID == Parameters.RBIOMASS)
                {
                    
                    var option = layer.Request;
                    layerName = EFDC.Parameter.WaterQuality.Biota.GetLyrName(m_model, option, true, false);
                    // Biota units depend on the unit option stored in WQOption, so they are not
                    // taken from the parameter.
                    EFDC.Parameter.WaterQuality.Biota.GetUnits((EFDC.WQBioUnitOptions)(layer.WQOption), out units);

                }
                else if (param.ID == Parameters.RZBF)
                {

                    var option = layer.Request;
                    layerName = EFDC.Parameter.WaterQuality.BiotaGrowthFactor.GetLyrName(m_model, option, true, false, false);
                    units = param.Units;

                }
                else if (param.ID == Parameters.RBIODENS)
                {
                    layerName = EFDC.Parameter.WaterQuality.BiotaDensity.GetLyrName(m_model, layer.ClassOption, true);
                    EFDC.Parameter.WaterQuality.BiotaDensity.GetUnits((EFDC.WQBioUnitOptions)(layer.WQOption), out units);

                }
                else if (param.ID == Parameters.ZBIOMASS)
                {
                    var option = layer.Request;
                    layerName = EFDC.Parameter.WaterQuality.ZooPL.GetLyrName(m_model, option, true, false);

                    units = param.Units;

                }
                else
                {
                    // Parameters with no special case use their own name and units array.
                    layerName = param.Name;
                    units = param.Units;
                }

            }
            // A unit is picked from an array by the parameter's unit system index only when the
            // array has more than one entry. Otherwise it stays null, and the abbreviation
            // comparison is skipped.
            var firstunit = (firstUnits != null && firstUnits.Length > 1) ? firstUnits[(int)firstqnty.UnitSystem] : null;
            var unit = (units != null && units.Length > 1) ? units[(int)layer.Parameter.UnitSystem] : null;
            // Goes right only when asked to and the parameter ID differs from the first layer's,
            // or when both units are known and their abbreviations differ. For example,
            // temperature after temperature in the same units stays left, and salinity after
            // temperature goes right.
            bool isrightaxis = rightaxis && (firstqnty != null && (firstqnty.ID != param.ID || (firstunit != null && unit != null && unit.Abbr != firstunit.Abbr)));
            // Layers flagged for averaging give one combined series for all cells. Other layers
            // give one series per cell.
            if (layer.isAvgcells)
            {
                BindAVGTSData(layer, lcells, data, timeBg, timeEnd, layerName, isrightaxis, ref hasdata, units, diag);
            }
            else
            {
                BindTSCell(layer, lcells, data, timeBg, timeEnd, layerName, isrightaxis, ref hasdata, units, diag);
            }
        }

        /// <summary>
        /// Creates or refreshes one series per cell that is non-null and has a non-null buffer row.
        /// It fills that series with one point per time step between timeBg and timeEnd. A series
        /// is kept only when it received at least one point.
        /// </summary>
        private void BindTSCell(EFDC_Layer layer, List<Cell> lcells, float[][][] data, int timeBg, int timeEnd, string layerName,  bool isrightaxis, ref bool hasdata, Common.UnitConversion.Units[] yunits = null, IODiagnostic diag = null)
        {
            int i = 0;
            EFDCSeries series = null;
            if (data != null)
            {
                foreach (Cell cell in lcells)
                {
                    if (cell != null && data[i] != null)
                    {

                        if (!EFDC_Chart.IsSettingLoaded)
                        {
                            series = new EFDCSeries(EFDC_Chart);
                            series.LayerIdx = layer.ID;
                            series.CellIdx = cell.ID;
                        }
                        else
                        {
                            // With a layout loaded, the series is found by layer ID and cell ID,
                            // and its points are cleared so that they can be replaced.
                            series = FindSeries(layer.ID, cell.ID);
                            if (series != null) series.Points.Clear();
                        }
                        // If no series matched, a new one is made so that the loop can continue.
                        // With a layout loaded it is filled, but it is not added to the chart.
                        if (series == null) series = new EFDCSeries(EFDC_Chart);
                        series.layer = layer;
                        if (!EFDC_Chart.IsSettingLoaded)
                        {
                            series.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, EFDC_Chart.BottomAxis.Title.Text, new Common.UnitConversion.UnitTimeDay(), new Common.UnitConversion.UnitTimeDay());
                            if (isrightaxis)
                            {
                                series.YDockType = DockStyle.Right;
                                series.YAxis = new ChartAxis(EEChart1, DockStyle.Right, true, layerName, yunits);
                                EFDC_Chart.RightAxis.Title.Text = series.YAxis.Title.Text;
                            }
                            else
                            {
                                series.YDockType = DockStyle.Left;
                                series.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, layerName, yunits);
                            }
                            series.YAxis.UnitSystem = layer.Parameter.UnitSystem;
                        }
                        else if(EFDC_Chart.IsSettingLoaded && EFDC_Chart.LoadLayoutOpts != null && !EFDC_Chart.LoadLayoutOpts[4])
                        {
                            series.YAxis.Title.Text = layerName;
                        }
                        // Titles are rewritten for new series, or for loaded ones when the layout
                        // option to keep the legend and titles is off.
                        bool isUpdateSeriesTitle = !EFDC_Chart.IsSettingLoaded || (EFDC_Chart.IsSettingLoaded && EFDC_Chart.LoadLayoutOpts != null && !EFDC_Chart.LoadLayoutOpts[4]);
                        if (isUpdateSeriesTitle && cell != null)
                        {
                            // The cell number is shown one-based. For example, a cell with ID 41
                            // at column 12, row 7 gives "Cell: 42 (I:12, J:7), " followed by the
                            // layer name.
                            series.Title = String.Format(@"Cell: {0} (I:{1}, J:{2}), {3}", cell.ID + 1, cell.Col, cell.Row, layer.Name);
                        }
                        if (data[i].Length != 0)
                        {
                            var times = m_model.GetTimes(layer.Parameter.ID, false);
                            // A missing time array ends the whole method, so the remaining cells
                            // are not plotted either.
                            if (times == null) return;

                            // Same window as the water level builder: timeEnd - timeBg + 1 steps,
                            // each bounded by the times array and by the cell's buffer row.
                            int ncell = timeEnd - timeBg + 1;
                            for (int k = 0; k < ncell; k++)
                            {
                                if (timeBg + k < times.Length && k < data[i].Length && data[i][k] != null)
                                {
                                    if (!Double.IsNaN(data[i][k][0]))
                                    {
                                        series.Add(times[timeBg + k], data[i][k][0]);
                                    }
                                    else
                                    {
                                        series.Add(times[timeBg + k], series.InvalidFlag);

                                    }
                                   
                                }
                            }
                        }
                        // Cells that produced no points are neither added nor counted, so a plot
                        // in which no cell had data ends with hasdata still false.
                        if (series.Points.Count > 0)
                        {

                            if (!EFDC_Chart.IsSettingLoaded)
                            {
                                EFDC_Chart.Add(series);
                            }
                            if (!hasdata)
                            {
                                hasdata = true;
                            }
                        }
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one series for a group of cells. By default each time step shows the average
        /// weighted by cell area times water depth. Water surface elevation, depth and bottom
        /// elevation use a plain mean instead.
        /// </summary>
        private void BindAVGTSData(EFDC_Layer layer, List<Cell> lcells, float[][][] data, int timeBg, int timeEnd, string layerName, bool isrightaxis, ref bool hasdata, Common.UnitConversion.Units[] yunits = null, IODiagnostic diag = null)
        {
            EFDCSeries series = null;
            int i = 0;
            // Holds zero-based cell indexes (cell ID minus one) for the water-depth lookup. A null
            // entry leaves its slot at 0.
            int[] lcells1 = new int[lcells.Count];
            if (data != null)
            {
                if (lcells != null)
                {
                    int index = 0;
                    foreach (Cell cell in lcells)
                    {
                        if (cell != null)
                            lcells1[index] = cell.ID - 1;
                        ++index;
                    }
                }
                if (!EFDC_Chart.IsSettingLoaded)
                {
                    series = new EFDCSeries(EFDC_Chart);
                    series.LayerIdx = layer.ID;
                    // A cell index of -1 marks the averaged series, and FindSeries uses that value
                    // by default to find it again.
                    series.CellIdx = -1;
                }
                else
                {
                    series = FindSeries(layer.ID);
                    if (series != null) series.Points.Clear();
                }
                if (series == null) series = new EFDCSeries(EFDC_Chart);
                series.layer = layer;
                bool isPlotAVGCell = true;
                // For elevations and depths a volume weighting makes no sense, so these three
                // parameters use the plain mean of the valid cells.
                switch (layer.Parameter.ID)
                {
                    case Parameters.WSEL:
                    case Parameters.DEPTH:
                    case Parameters.BELV:

                        isPlotAVGCell = false;
                        break;
                }

                if (!EFDC_Chart.IsSettingLoaded)
                {
                    series.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, EFDC_Chart.BottomAxis.Title.Text, new Common.UnitConversion.UnitTimeDay(), new Common.UnitConversion.UnitTimeDay());


                    if (isrightaxis)
                    {
                        series.YDockType = DockStyle.Right;
                        series.YAxis = new ChartAxis(EEChart1, DockStyle.Right, true, layerName, yunits);
                        EFDC_Chart.RightAxis.Title.Text = series.YAxis.Title.Text;
                    }
                    else
                    {
                        series.YDockType = DockStyle.Left;
                        series.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, layerName, yunits);

                    }
                    series.YAxis.UnitSystem = layer.Parameter.UnitSystem;
                }
                if (!EFDC_Chart.IsSettingLoaded)
                {
                    series.Title = layer.Name;
                }
                
                if (data[i].Length != 0)
                {
                    var times = m_model.GetTimes(layer.Parameter.ID, false);
                    if (times == null)
                        return;
                    // Water depths cover the same time window and the same cells as the data. The
                    // method gives up without plotting if they cannot be read.
                    float[][] zdata = m_model.Results.GetTSWaterDepth(timeBg, timeEnd, lcells1);
                    if (zdata == null)
                    {
                        return;
                    }
                    int ncell = timeEnd - timeBg + 1;
                    for (int j = 0; j < ncell; j++)
                    {
                        // Pressing escape stops the loop. The points added so far stay in the
                        // series and are still plotted.
                        if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                            break;

                        // A time step is averaged only when every cell has a data row, when the
                        // depth array reaches that step and when the times array covers it.
                        // Otherwise the step is skipped and no point or invalid flag is added for
                        // it.
                        if (lcells.Count == data.Length && j < zdata.Length && j + timeBg < times.Length)
                        {
                            double value = 0.0;
                            double weightSum = 0.0;
                            double weight = 0.0;
                            int count = 0;
                            for (int index = 0; index < data.Length; ++index)
                            {
                                if (isPlotAVGCell)
                                {
                                    // Example: cells with areas 100 and 300, depths 2 and 1, and
                                    // values 10 and 20 give weights 200 and 300. The weighted
                                    // average is (2000 + 6000) / 500 = 16, where the plain mean
                                    // would be 15.
                                    weight = (double)lcells[index].Area * (double)zdata[j][index];
                                }
                                // Only cells with a row for this step and a non-NaN value count. A
                                // cell without a valid value adds nothing to either the value sum
                                // or the weight sum.
                                if (data[index] != null && j < data[index].Length && !Double.IsNaN(data[index][j][0]))
                                {
                                    if (isPlotAVGCell)
                                    {
                                        value += (double)data[index][j][0] * weight;
                                        weightSum += weight;
                                    }
                                    else
                                    {
                                        value += (double)data[index][j][0];
                                    }
                                    ++count;
                                }
                            }
                            if (count > 0)
                            {
                                if (isPlotAVGCell)
                                {
                                    value /= weightSum;
                                }
                                else
                                {
                                    value /= count;
                                }
                            }
                            // When no cell had a valid value, the step becomes NaN and is added
                            // below as the invalid flag. A true average of zero is kept.
                            if (value == 0.0 && count == 0)
                            {
                                value = Double.NaN;
                            }
                            if (timeBg + j < times.Length)
                            {
                                if (!Double.IsNaN(value))
                                {
                                    series.Add(times[timeBg + j], value);
                                }
                                else
                                {
                                    series.Add(times[timeBg + j], series.InvalidFlag);
                                }
                            }
                        }
                    }
                }
                // The series is added and hasdata is set only when at least one step produced a
                // point.
                if (series.Points.Count > 0)
                {

                    if (!EFDC_Chart.IsSettingLoaded)
                    {
                        EFDC_Chart.Add(series);
                    }
                    if (!hasdata)
                    {
                        hasdata = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first chart series that has both this layer index and this cell index, or
        /// null when none matches. The default cell index of -1 finds the averaged series of a
        /// layer.
        /// </summary>
        public virtual EFDCSeries FindSeries(int layerIdx, int cellIdx = -1, string datafile = "")
        {
            foreach (var series in EFDC_Chart.Series)
            {
                if (series.LayerIdx == layerIdx && series.CellIdx == cellIdx)
                {
                    return series;
                }

            }

            return null;
        }

        /// <summary>
        /// Plots one column of a wind input series. ClassOption selects the wind series by
        /// position, and LayerOption selects the column, with column 0 used when it is out of
        /// range. Like the atmospheric builder, it uses the model's run window instead of the
        /// time-index arguments.
        /// </summary>
        private void BuildTSWSER(float[][][] data, EFDC.Parameter.Parameter firstqnty, EFDC_Layer layer, bool rightaxis, int cellIdx, long timeBg, long timeEnd, ref bool hasdata)
        {
            EFDC.BoundaryConditions.WindDataSeries windSeries = m_model.WindModule.WSER.ToArray()[layer.ClassOption];
            int nlayer = (layer.LayerOption >= 0 && layer.LayerOption < windSeries.ColCnt) ? layer.LayerOption : 0;
            EFDCSeries series = null;
            if (!EFDC_Chart.IsSettingLoaded)
            {
                series = new EFDCSeries(EFDC_Chart);
            }
            else
            {
                series = FindSeries(layer.ID, cellIdx);
            }

            if (series == null) return;

            if (!EFDC_Chart.IsSettingLoaded)
            {
                series.layer = layer;

                series.XAxis = new ChartAxis(EEChart1, DockStyle.Bottom, true, EFDC_Chart.BottomAxis.Title.Text, new Common.UnitConversion.UnitTimeDay(), new Common.UnitConversion.UnitTimeDay());
                // Any non-zero column is plotted against the wind-direction parameter on the right axis;
                // column 0 is plotted as wind speed on the left axis.
                if (layer.LayerOption != 0)
                {
                    series.YDockType = DockStyle.Right;
                    var param = m_model.Parameters[Parameters.WindDirection];
                    series.YAxis = new ChartAxis(EEChart1, DockStyle.Right, true, param.Name, param.Units);
                    // The plotted quantity is stored on the series, separately from the axis, so
                    // that unit handling elsewhere knows what the values are.
                    series.YQuantity = m_model.GetParameter(Parameters.WindDirection);
                }
                else
                {
                    series.YDockType = DockStyle.Left;
                    var param = m_model.Parameters[Parameters.WNDSP];
                    series.YAxis = new ChartAxis(EEChart1, DockStyle.Left, true, param.Name, param.Units);
                    series.YQuantity = m_model.GetParameter(Parameters.WNDSP);
                    firstqnty = m_model.GetParameter(Parameters.WNDSP);

                }
            }

            if (!EFDC_Chart.IsSettingLoaded)
            {

                series.Title = layer.Name;
            }

            series.Points.Clear();
            // Only rows inside TBEGIN to TEND that have a non-NaN value become points.
            for (int j = 0; j < windSeries.RowCnt; j++)
            {
                if (windSeries.Times[j] >= m_model.Timing.TBEGIN && windSeries.Times[j] <= m_model.Timing.TEND 
                    && !float.IsNaN(windSeries.Values[j, nlayer]))
                {
                    series.Add(windSeries.Times[j], windSeries.Values[j, nlayer]);
                }
            }

            if (!EFDC_Chart.IsSettingLoaded)
            {
                EFDC_Chart.Add(series);
            }
            // hasdata becomes true even when the wind series had no rows inside the window.
            if (!hasdata)
            {
                hasdata = true;
            }
        }

        /// <summary> Fits the time (bottom) axis again to the times of the series. </summary>
        public void RescaleTimeAxis()
        {
            // Turning autoscale on and setting both limits to NaN removes any fixed limits, so
            // UpdateAxis can refit the axis.
            EEChart1.BottomAxis.AutoScale = true;
            EEChart1.BottomAxis.MinVal = double.NaN;
            EEChart1.BottomAxis.MaxVal = double.NaN;
            UpdateAxis(false);
            EEChart1.Invalidate();
        }

        /// <summary>
        /// Plots every layer in the manager for the given cells between TStart and TEnd. It fixes
        /// the first layer's quantity and units, decides once whether right axes are needed,
        /// fetches each layer's data and passes it to the matching builder. At the end it finishes
        /// the chart and shows the form, or it reports that no data was found.
        /// </summary>
        public void TimeseriesPlot(EFDC.EFDCLayerManager TSLayers, List<Cell> lcells, double TStart, double TEnd, IODiagnostic diag, bool isShow = true)
        {
            // Inputs are stored before any check, so WriteIniFile saves them even when this call
            // returns early.
            layerMangager = TSLayers;

            TimeStart = TStart;
            TimeEnd = TEnd;
            ListCells = lcells;
            if (TSLayers == null)
            {
                Common.SystemHelpers.DialogService.Show(@"There are no parameters selected for plotting!  Try again.");
                return;
            }
            // An empty or reversed time range ends the call without any message.
            if (TStart >= TEnd)
            {
                return;
            }
            try
            {
                // These whole-run indexes are replaced for each layer below, using that
                // parameter's own time array.
                int timeStart = m_model.Results.TimeIndex(TStart, -1);
                int timeEnd = m_model.Results.TimeIndex(TEnd, -1);
                if (timeEnd < timeStart)
                {
                    timeEnd = timeStart;
                }
                float[][][] buffer = null;

                bool hasdata = false;
                Cursor = Cursors.WaitCursor;
                // Progress is measured as layers plus cells. For example, 3 layers and 5 cells
                // give 8 units, and each plotted layer advances progress by one.
                long numiter = TSLayers.Count;
                if (lcells != null)
                {
                    numiter += lcells.Count;
                }

                if (diag != null)
                {
                    diag.Reset(numiter);
                }


                long numplots = 0;
                var firstqnty = (EFDC.Parameter.Parameter)null;
                var pQVT = false;

                if (!EFDC_Chart.IsSettingLoaded)
                {
                    // A temporal bottom axis is titled "Date", and any other type "Time". This is
                    // done only when no layout is loaded, so a loaded title is kept.
                    EFDC_Chart.BottomAxis.Title.Text = EFDC_Chart.BottomAxis.AxisType == TransformationType.Temporal ? "Date" : "Time";
                }

                Cursor = Cursors.WaitCursor;

                Common.UnitConversion.Units[] firstunits = null;
                Common.UnitConversion.Units[] units = null;
                Common.UnitConversion.Units firstunit = new Common.UnitConversion.UnitDimensionless();
                Common.UnitConversion.Units unit = new Common.UnitConversion.UnitDimensionless();

                // The side check runs only when there are at least two layers. A single layer is
                // always plotted on the left axis.
                if (TSLayers.Layers.Count > 1)
                {
                    firstqnty = ((EFDC_Layer)TSLayers.Layers[0]).Parameter;
                    
                    if (firstqnty != null)
                    {
                        // The first layer's units come from the same special cases that
                        // BuildTSCells uses, so both agree on what the first layer's unit is.
                        if (firstqnty.ID == Common.Enums.Parameters.WQV1)
                        {
                            EFDC.Parameter.ToxicWC.GetToxOpt(((EFDC_Layer)TSLayers.Layers[0]).ToxicOption, out firstunits);

                        }
                        else if (firstqnty.ID == Parameters.TOX2)
                        {
                            EFDC.Parameter.ToxicBed.GetToxOpt(((EFDC_Layer)TSLayers.Layers[0]).ToxicOption, out firstunits);

                        }
                        else if (firstqnty.ID == Parameters.RBIOMASS)
                        {
                            EFDC.Parameter.WaterQuality.Biota.GetUnits((EFDC.WQBioUnitOptions)(((EFDC_Layer)TSLayers.Layers[0]).WQOption), out firstunits);

                        }
                        else if (firstqnty.ID == Parameters.RBIODENS)
                        {
                            EFDC.Parameter.WaterQuality.BiotaDensity.GetUnits((EFDC.WQBioUnitOptions)(((EFDC_Layer)TSLayers.Layers[0]).WQOption), out firstunits);

                        }
                        else
                        {
                            firstunits = firstqnty.Units;
                        }
                    }

                    // The first layer's unit is picked by its unit system index, and it is null
                    // when its units array has fewer than two entries.
                    firstunit = firstunits != null && firstunits.Length > 1 ? firstunits[(int)firstqnty.UnitSystem] : null;
                    foreach (EFDC_Layer layer in TSLayers.Layers)
                    {
                        if (layer.Parameter != null)
                        {
                            if (layer.Parameter.ID == Parameters.WQV1)
                            {
                                EFDC.Parameter.ToxicWC.GetToxOpt(layer.ToxicOption, out units);

                            }
                            else if (layer.Parameter.ID == Parameters.TOX2)
                            {
                                EFDC.Parameter.ToxicBed.GetToxOpt(layer.ToxicOption, out units);

                            }
                            else if (layer.Parameter.ID == Parameters.RBIOMASS)
                            {
                                EFDC.Parameter.WaterQuality.Biota.GetUnits((EFDC.WQBioUnitOptions)(layer.WQOption), out units);

                            }
                            else if (layer.Parameter.ID == Parameters.RBIODENS)
                            {
                                EFDC.Parameter.WaterQuality.BiotaDensity.GetUnits((EFDC.WQBioUnitOptions)(layer.WQOption), out units);

                            }
                            else if (layer.Parameter.ID == Parameters.DYE && Model.TracerModule.Enabled && Model.TracerModule.ClassCount > 0)
                            {
                                var unitop = (layer.ClassOption == 0) ? layer.Parameter.DisplayUnits.Abbr : Model.TracerModule.Classes[layer.ClassOption - 1].UnitLabel;
                                units = layer.Parameter.Units;
                            }
                            else
                            {
                                units = layer.Parameter.Units;
                            }
                            // When the first layer gave no units, the first units array found on a
                            // later layer takes their place.
                            if (firstunits == null)
                            {
                                if (units != null)
                                    firstunits = units;
                            }
                        }
                        
                        int idx = 0;
                        if (layer.Parameter != null)
                        {
                            idx = (int)layer.Parameter.UnitSystem;
                        }

                        unit = (units != null && units.Length > 1) ? units[idx] : null;
                        // Stops at the first layer whose ID or unit abbreviation differs from the
                        // first layer's. The flag passed to every builder is then true, and each
                        // builder compares against the first layer again, so the first layer
                        // itself stays on the left.
                        pQVT = (layer.Parameter != null && layer.Parameter.ID != firstqnty.ID) || (firstunit != null && unit != null && unit.Abbr != firstunit.Abbr);
                        if (pQVT)
                        {
                            break;
                        }
                    }
                }

                var containerSeries = new List<EFDCSeries>();
               
                if (!EFDC_Chart.IsSettingLoaded)
                {
                    // Old series are cleared only for a fresh plot. With a layout loaded, the
                    // builders reuse and refill the restored series.
                    EFDC_Chart.Series.Clear();
                }
                
                foreach (EFDC_Layer layer in TSLayers.Layers)
                {
                    if (layer.Parameter != null)
                    {
                        numplots++;

                        if (diag != null)
                        {
                            diag.MoveForward(numplots);
                        }

                        var dataTime = m_model.GetTimes(layer.Parameter.ID, false);

                        // Start and end indexes are looked up in this parameter's own time array,
                        // using the manager's tolerance. The end is clamped to the last entry and
                        // never falls before the start. For example, an end index of 120 on a
                        // 100-entry array becomes 99.
                        timeStart = m_model.Results.FindTime(dataTime, TStart, m_manager.TimeArray.Tolerance);
                        timeEnd = m_model.Results.FindTime(dataTime, TEnd, m_manager.TimeArray.Tolerance);
                        if (dataTime != null && timeEnd >= dataTime.Length)
                        {
                            timeEnd = dataTime.Length - 1;
                        }
                        if (timeEnd < timeStart)
                        {
                            timeEnd = timeStart;
                        }
                     
                        if (diag != null)
                        {
                            diag.SetText("Binding '" + layer.Name + "' TS data...");
                        }
                        // Water level uses the time-step builder. Wind and atmospheric series are
                        // read from their input modules, so no result data is fetched for them.
                        if (layer.Parameter.ID == Parameters.WL)
                        {
                            buffer = EVRALIX.EFDC.EFDC_Layers.GetDataTS(lcells, m_model, layer.Parameter.ID, dataTime, timeStart, ref timeEnd, layer, null, diag);
                            BuildTSTimeStep(buffer, firstqnty, layer, pQVT, 0, timeStart, timeEnd, ref hasdata, diag);
                        }
                        else if (layer.Parameter.ID == Parameters.WSER)
                        {
                            BuildTSWSER(buffer, firstqnty, layer, pQVT, 0, timeStart, timeEnd, ref hasdata);

                        }
                        else if (layer.Parameter.ID == Parameters.ASER)
                        {
                            BuildTSASER(buffer, firstqnty, layer, pQVT, 0, timeStart, timeEnd, ref hasdata);

                        }
                        else
                        {
                            // For a composite layer, the same cells and time window are read from
                            // its base model and its secondary model, and the layer combines the
                            // two reads into one buffer.
                            if (layer is EFDC.CompositeLayer)
                            {
                                var compLayer = (EFDC.CompositeLayer)layer;
                                var baseRawData = EVRALIX.EFDC.EFDC_Layers.GetDataTS(lcells, compLayer.BaseLayer.Model, layer.Parameter.ID, dataTime, timeStart, ref timeEnd, layer, null, diag);
                                var secondRawData = EVRALIX.EFDC.EFDC_Layers.GetDataTS(lcells, compLayer.SecondaryLayer.Model, layer.Parameter.ID, dataTime, timeStart, ref timeEnd, layer, null, diag);
                                buffer = compLayer.AssignData3D(baseRawData, secondRawData);
                            }
                            else
                            {
                                buffer = EVRALIX.EFDC.EFDC_Layers.GetDataTS(lcells, m_model, layer.Parameter.ID, dataTime, timeStart, ref timeEnd, layer, null, diag);
                            }
                            
                            BuildTSCells(lcells, buffer, firstqnty, firstunits, layer, pQVT, 0, timeStart, timeEnd, ref hasdata, diag);
                        }

                        // Escape is reset here so that later plots are not stopped, and the
                        // remaining layers are skipped. Series already built stay in the chart.
                        if (Common.Utilities.isEscape)
                        {
                            Common.Utilities.isEscape = false;
                            break;

                        }

                    }



                }

                if (diag != null)
                {
                    diag.Done();
                }

                Cursor = Cursors.Default;
                toolStripProgressBar1.Visible = false;
                if (hasdata)
                {
                    if (!EFDC_Chart.IsSettingLoaded)
                    {
                        EFDC_Chart.Set_Properties(TS_General.ChartTS);
                    }
                    // With a loaded layout, axis titles, main titles and the legend are rewritten
                    // only when the layout option to keep them (position 4) is off. Position 6 is
                    // passed as the third flag to UpdateAxis.
                    bool isUpdateAxis = !EFDC_Chart.IsSettingLoaded || (EFDC_Chart.IsSettingLoaded && EFDC_Chart.LoadLayoutOpts != null && !EFDC_Chart.LoadLayoutOpts[4]);
                    var yauto = EFDC_Chart.LoadLayoutOpts != null && EFDC_Chart.LoadLayoutOpts[6]; // preserve limits
                    UpdateAxis(isUpdateAxis, false, yauto);
                    if (isUpdateAxis)
                    {
                        // Main title from the model title. The run title is set as the subtitle
                        // but hidden.
                        EFDC_Chart.MainTitle.Text = m_model.Title;
                        EFDC_Chart.SubTitle.Text = m_model.RunTitle;
                        EFDC_Chart.SubTitle.Visible = false;
                        EFDC_Chart.Legend.Show();
                    }
                    RefreshAutoExportFileName();
                    EFDC_Chart.Invalidate();
                    picLegend.Invalidate();
                    // The caller can build the plot without showing the form. ReadIniFile passes
                    // the preserve-layer-settings option here.
                    if (isShow)
                    {
                        Show();
                        Activate();
                    }

                }
                else
                {
                    Common.SystemHelpers.DialogService.Show(@"No data found for plotting!");
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                Common.SystemHelpers.DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Every effect the source allows is accepted. The type of the dropped data is checked only
        /// on drop.
        /// </summary>
        private void EEChart1_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Every dropped file is read by LoadSeriesFromFile, which adds a series to the chart when
        /// the file gave data. The chart is redrawn once after all files.
        /// </summary>
        private void EEChart1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                    Cursor = Cursors.WaitCursor;
                    var ptMin = new DataPoint();
                    var ptMax = new DataPoint();

                    var axisX = EEChart1.PrimaryXAxis();
                    var axisY = EEChart1.PrimaryYAxis();
                    var mx = axisX.MinVal;
                    var Mx = axisX.MaxVal;
                    var my = axisY.MinVal;
                    var My = axisY.MaxVal;

                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    foreach (var fileName in files)
                    {
                        var series = LoadSeriesFromFile(fileName, out ptMin, out ptMax);
                        if (mx > ptMin.X)
                        {
                            mx = ptMin.X;
                        }
                        else if (Mx < ptMax.X)
                        {
                            Mx = ptMax.X;
                        }
                        if (my > ptMin.Y)
                        {
                            my = ptMin.Y;
                        }
                        else if (My < ptMax.Y)
                        {
                            My = ptMax.Y;
                        }

                    }

                    Redraw();

                    Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reads a time series text file into a new chart series and reports its smallest and
        /// largest X and Y. Only the .txt and .dat extensions are read. For any other file, or for
        /// one that yields no points, it returns null and adds nothing.
        /// </summary>
        public virtual EFDCSeries LoadSeriesFromFile(string FileName, out DataPoint ptMin, out DataPoint ptMax)
        {
            EFDCSeries series = null;
            // The bounds start at the extreme double values, so that the first point read replaces
            // them.
            ptMin = new DataPoint(Double.MaxValue, Double.MaxValue);
            ptMax = new DataPoint(Double.MinValue, Double.MinValue);

            DateTime dbase = m_model == null ? DateTime.FromOADate(0.0) : m_model.Timing.DateBase;
            // Times in the file are read relative to the model's date base, or to OLE Automation
            // date 0.0 when there is no model.
            var ts = new TimeSeriesData(dbase);
            string file_pre = Path.GetDirectoryName(FileName);
            string filename = Path.GetFileNameWithoutExtension(FileName);

            switch (Path.GetExtension(FileName).ToLower())
            {
                case ".txt":
                case ".dat":
                    ts.ReadTimeSeriesFile(FileName, dbase);
                    break;
                default:
                    break;
            }

            if (ts.Data != null && ts.Data.Count > 0)
            {
                series = new EFDCSeries(EEChart1);
                series.FilePath = FileName;
                series.Title = ts.Name;
                foreach (var pt in ts.Data)
                {
                    series.Add(pt);
                    if (ptMin.X > pt.X)
                    {
                        ptMin.X = pt.X;
                    }
                    else if (ptMax.X < pt.X)
                    {
                        ptMax.X = pt.X;
                    }
                    if (ptMin.Y > pt.Y)
                    {
                        ptMin.Y = pt.Y;
                    }
                    else if (ptMax.Y < pt.Y)
                    {
                        ptMax.Y = pt.Y;
                    }
                }

                EEChart1.Add(series);
            }


            return series;
        }

        /// <summary>
        /// Designer setup for the legend picture box, the chart bitmap and the form size. It also
        /// hooks the close event to the handler this class overrides.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlotTS));
            ((System.ComponentModel.ISupportInitialize)(this.picLegend)).BeginInit();
            this.SuspendLayout();
            // 
            // picLegend
            // 
            this.picLegend.Location = new System.Drawing.Point(190, 67);
            this.picLegend.Size = new System.Drawing.Size(110, 30);
            this.picLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.picLegend_Paint);
            // 
            // EEChart1
            // 
            this.EEChart1.Bitmap = ((System.Drawing.Bitmap)(resources.GetObject("EEChart1.Bitmap")));
            this.EEChart1.Size = new System.Drawing.Size(890, 315);
            // 
            // frmPlotTS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(890, 365);
            this.Name = "frmPlotTS";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPlotEEChart_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.picLegend)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Writes the form, time range, cells, boundary options, chart settings and layers as
        /// key=value lines under one section. ReadIniFile reads the same key names back, so a key
        /// renamed here must be renamed there too.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {

            fo.WriteLine(@"[{0}]", Section);
            EVRALIX.Common.SystemHelpers.IniWriter.WriteControl(fo, @"Form", this);
            int i = 0;
            fo.WriteLine(@"TBegin={0}", TimeStart);
            fo.WriteLine(@"TEnd={0}", TimeEnd);

            // Cells are numbered from 1 in their keys, for example Cell_1_L for the first cell. A
            // null cell still uses up a number but writes no keys.
            if (ListCells != null)
            {
                fo.WriteLine(@"nCells={0}", ListCells.Count);
                foreach (var cell in ListCells)
                {
                    i++;
                    if (cell != null)
                    {
                        fo.WriteLine(@"Cell_{0}_L={1}", i, cell.ID);
                        fo.WriteLine(@"Cell_{0}_Col={1}", i, cell.Col);
                        fo.WriteLine(@"Cell_{0}_Row={1}", i, cell.Row);

                    }
                    
                }
            }
            // Saved as true when any series is boundary forcing data. On load this makes
            // ReadIniFile rebuild the boundary data instead of only reading the chart.
            bool isIsBcForcingData = false;
            foreach (var series in EFDC_Chart.Series)
            {
                if (series.isBcTSData)
                {
                    isIsBcForcingData = true;
                    break;
                }
            }
            fo.WriteLine(@"LoadBCTSData={0}", isIsBcForcingData);
            fo.WriteLine(@"nLayers={0}", layerMangager.Layers.Count);

            fo.WriteLine(@"TSPlotType={0}", (int)TSPlotType);
            fo.WriteLine(@"idxBC={0}", idxBC);
            fo.WriteLine(@"isSUM={0}", isSUM);
            fo.WriteLine(@"isAVG={0}", isAVG);
            fo.WriteLine(@"LyrOpt={0}", LyrOpt);
            fo.WriteLine(@"clsOpt={0}", clsOpt);
            fo.WriteLine(@"bcGroup={0}", (int)bcSeriesGrpType);
            fo.WriteLine(@"TSType={0}", TSType);
            fo.WriteLine(@"nbcLayers={0}", isLayer.Length);
            fo.WriteLine(@"nbcSeries={0}", isSeries.Length);
            // Written only for a non-null class array, as is the loop below it. The series and
            // layer arrays are written without that check.
            if (isClasses != null)
                fo.WriteLine(@"nbcClasses={0}", isClasses.Length);
            if (isClasses != null)
            {
                for (int j = 0; j < isClasses.Length; j++)
                {
                    fo.WriteLine(@"bcClasses_{0}={1}", j + 1, isClasses[j]);
                }
            }
            for (int j = 0; j < isSeries.Length; j++)
            {
                fo.WriteLine(@"bcSeries_{0}={1}", j + 1, isSeries[j]);
            }
            for (int j = 0; j < isLayer.Length; j++)
            {
                fo.WriteLine(@"bcLayers_{0}={1}", j + 1, isLayer[j]);
            }

            // Chart settings are written before the layer sections, within the same output.
            EFDC_Chart.WriteIniFile(fo, Section, false);
            // Layer sections are numbered from 1 with two digits, for example Layer_01 and
            // Layer_02. ReadIniFile builds the same names from its loop index.
            i = 1;
            foreach (EFDC_Layer layer in layerMangager.Layers)
            {
                if (layer is EFDC.CompositeLayer)
                {
                    var ncps = (EFDC.CompositeLayer)layer;

                    ncps.WriteIniFile(fo, @"Layer_" + (i++).ToString("D2"));
                }
                else
                {

                    layer.WriteIniFile(fo, @"Layer_" + (i++).ToString("D2"));
                }
            }

        }

        /// <summary>
        /// The load dialog's extraction range: a bound that is not NaN replaces the layout's
        /// TBegin/TEnd.
        /// </summary>
        public void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section, bool[] layoutOpts, double tBegin, double tEnd)
            => ReadIniFile(fi, Section, layoutOpts, null, tBegin, tEnd);

        /// <summary>
        /// Restores a saved time series layout. It finds the section to read, may switch to the
        /// model named in the first layer, rebuilds boundary data or the cells and layers, and
        /// replots with the layout's series reused. Files that hold only a generic chart layout are
        /// handed to the base reader.
        /// </summary>
        public void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section, bool[] layoutOpts, IODiagnostic diag = null, double tBegin = double.NaN, double tEnd = double.NaN)
        {
            string Prefix = "Form";
            var keyValues = new Dictionary<string, string>();
            keyValues = fi.ReadSection(Section);
            int fOldWidth = Width;
            int fOldHeight = Height;
            bool ishouldResize = false;
            // Positions in layoutOpts: 0 loads the cells and layers, 4 keeps the legend and
            // titles, 6 keeps the axis range, 7 keeps the form size, and 8 keeps the layer
            // settings and also decides whether the plot is shown.
            bool isInternalCall = layoutOpts[0];
            bool isPreserveLegend = layoutOpts[4];
            bool isPreserveRange = layoutOpts[6];
            bool isPreserveLayerSetting = layoutOpts[8];
            bool isPreserveFormSize = layoutOpts[7];

            // Section lookup falls back in order. For example, an empty "TimeSeries" section leads
            // to "TimeSeries_1", and if that is empty as well, to "ChartLayout", which the base
            // form reads instead.
            if (keyValues.Count <= 0)
            {
                keyValues = fi.ReadSection((string.Format(@"{0}_{1}", Section, 1)));
                if (keyValues.Count > 0)
                {
                    Section = string.Format(@"{0}_{1}", Section, 1);
                }
                else
                {
                    Section = "ChartLayout";
                    keyValues = fi.ReadSection(Section);
                    if (keyValues.Count <= 0)
                    {
                        // The message appears only when none of the three sections holds any keys.
                        Common.SystemHelpers.DialogService.Show(@"Invalid file format!", "Layout");
                        return;
                    }

                    base.ReadIniFile(fi, Section, layoutOpts);
                    return;
                }

                // The form is resized at the end only when the numbered fallback section was used.
                ishouldResize = true;
            }
            else
            {
                // Form placement is restored from the named section. A positive nGroups count then
                // moves reading to the first numbered group section when that section has keys.
                fi.ReadControl(this, Section, Prefix + @".CTL", isPreserveFormSize, isPreserveLayerSetting);
                int nGroups = fi.ReadInteger(Section, "nGroups", 0);
                if (nGroups > 0)
                {
                    keyValues = fi.ReadSection((string.Format(@"{0}_{1}", Section, 1)));
                    if (keyValues.Count > 0)
                    {
                        Section = string.Format(@"{0}_{1}", Section, 1);
                    }
                }
                

            }

            
            // For sections other than "TimeSeries", the model path saved in the first layer
            // section is looked up. On an internal call, the form switches to that model when it
            // is loaded and differs from the current one.
            if (Section != "TimeSeries")
            {
                var groupName = "Layer_" + string.Format("{0:D2}", 1);
                EFDC.Model tmpModel = null;
                var mpath = fi.ReadString(groupName, "ModelPath", "");
                if(Directory.Exists(mpath))
                {
                    tmpModel = m_manager.FindModel(mpath);
                }
                

                if (isInternalCall && tmpModel!= null && tmpModel != m_model)
                {
                    m_model = tmpModel;
                    // After a model switch, the time control and the caption are updated to the
                    // new model's date base and run ID.
                    timeControl1.SetBaseDate(m_model.Timing.DateBase, m_model.Timing.TBEGIN);
                    Text = ToString();
                }
            }

            var isBoundaryForceData = false;
            var isLoadOutput = false;
            if (isInternalCall)
            {
                // The plot type defaults to ExtractResult when the key is missing.
                TSPlotType = (EFDC.BoundaryConditions.TimeSeriesPlotType)fi.ReadInteger(Section, "TSPlotType", (int)EFDC.BoundaryConditions.TimeSeriesPlotType.ExtractResult);
                isBoundaryForceData = fi.ReadBoolean(Section, "LoadBCTSData", false);
                isLoadOutput = fi.ReadBoolean(Section, "LoadOutput", false);
                // Boundary forcing layouts are rebuilt through BCTSData from the saved options and
                // flag arrays. The values are also copied into this form's fields, so that a later
                // save writes them again.
                if (isBoundaryForceData)
                {
                    var ts = new BCTSData(this, m_model);
                    ts.isSUM = fi.ReadBoolean(Section, "isSUM", false);
                    ts.isAVG = fi.ReadBoolean(Section, "isAVG", false);
                    ts.clsOpt = fi.ReadInteger(Section, "clsOpt", 0);
                    ts.LyrOpt = fi.ReadInteger(Section, "LyrOpt", 0);
                    ts.idxBC = fi.ReadInteger(Section, "idxBC", 0);
                    ts.bcGroup = (EVRALIX.Common.Enums.DataSeriesType)fi.ReadInteger(Section, "bcGroup", 0);
                    ts.TSType = fi.ReadInteger(Section, "TSType", 0);

                    var nBCLayers = fi.ReadInteger(Section, "nbcLayers", 0);
                    var nBCSeries = fi.ReadInteger(Section, "nbcSeries", 0);
                    var nBCClass = fi.ReadInteger(Section, "nbcClasses", 0);

                    // Array sizes come from the saved counts. A missing count gives an empty
                    // array, and each missing flag reads as false.
                    ts.isSeries = new bool[nBCSeries];
                    ts.isLayer = new bool[nBCLayers];
                    ts.isClasses = new bool[nBCClass];
                    for (int i = 0; i < ts.isClasses.Length; i++)
                    {
                        ts.isClasses[i] = fi.ReadBoolean(Section, string.Format(@"bcClasses_{0}", i + 1), false);
                    }
                    for (int i = 0; i < ts.isSeries.Length; i++)
                    {
                        ts.isSeries[i] = fi.ReadBoolean(Section, string.Format(@"bcSeries_{0}", i + 1), false);
                    }
                    for (int i = 0; i < ts.isLayer.Length; i++)
                    {
                        ts.isLayer[i] = fi.ReadBoolean(Section, string.Format(@"bcLayers_{0}", i + 1), false);
                    }
                    isSUM = ts.isSUM;
                    isAVG = ts.isAVG;
                    clsOpt = ts.clsOpt;
                    LyrOpt = ts.LyrOpt;
                    idxBC = ts.idxBC;
                    bcSeriesGrpType = ts.bcGroup;
                    TSType = ts.TSType;
                    isSeries = ts.isSeries;
                    isLayer = ts.isLayer;
                    isClasses = ts.isClasses;
                    ts.LoadBCForcingData(this, m_model, ts.bcGroup);
                    // Existing boundary data is kept while the chart settings are read over it.
                    EFDC_Chart.isClearData = false;
                    EFDC_Chart.ReadIniFile(fi, Section, layoutOpts);
                }
            }

            if (!isBoundaryForceData)
            {
                EFDC_Chart.ReadIniFile(fi, Section, layoutOpts);
            }
            // The loaded flag makes the builders reuse the restored series. It is cleared again
            // when the chart read produced no series, so the builders then create new ones.
            EFDC_Chart.IsSettingLoaded = true;

            if (EFDC_Chart.Series.Count < 1)
            {
                EFDC_Chart.IsSettingLoaded = false;
            }

            if (isInternalCall)
            {
                if (TSPlotType == EFDC.BoundaryConditions.TimeSeriesPlotType.ExtractResult)
                {

                    // Result times are read when not yet loaded. Their first and last entries
                    // become the defaults for TBegin and TEnd.
                    if (m_model.Results.Times == null)
                        m_model.Results.ReadTimes(false);

                    if (m_model.Results.Times != null)
                    {
                        TimeStart = fi.ReadDouble(Section, "TBegin", m_model.Results.Times[0]);
                        TimeEnd = fi.ReadDouble(Section, "TEnd", m_model.Results.Times[m_model.Results.Times.Length - 1]);
                    }
                    // Ranges passed by the caller take precedence over the saved ones. For
                    // example, a tBegin of 5.0 replaces a saved TBegin of 0.0, and a NaN bound
                    // keeps the saved value.
                    if (!double.IsNaN(tBegin)) TimeStart = tBegin;
                    if (!double.IsNaN(tEnd)) TimeEnd = tEnd;


                    int nCell = fi.ReadInteger(Section, "nCells", 0);
                    ListCells = new List<Cell>();
                    for (int i = 0; i < nCell; i++)
                    {
                        // Cells are rebuilt from their saved IDs. Any ID the grid does not return
                        // a cell for is dropped, so the list can end up shorter than nCells.
                        var cellid = fi.ReadInteger(Section, string.Format(@"Cell_{0}_L", i + 1), -1);
                        var vcell = m_model.Grid.Cell(cellid);

                        if (vcell != null)
                            ListCells.Add(vcell);
                    }

                    layerMangager.Clear();
                    int nLayer = fi.ReadInteger(Section, "nLayers", 0);

                    var layerID = 0;
                    for (int lyr = 0; lyr < nLayer; lyr++)
                    {
                        // Each layer section is first read as a plain layer to find its type. A
                        // composite layer is then read again as a composite.
                        var aLayer = new EFDC_Layer(lyr, m_model);
                        aLayer.ReadIniFile(fi, @"Layer_" + (lyr + 1).ToString("D2"));
                        layerID = aLayer.ID;

                        if (aLayer.Type == Common.ViewLayers.LayerType.Composite)
                        {
                            var cLayer = new EFDC.CompositeLayer(lyr);
                            cLayer.Model = m_model;
                            cLayer.ReadIniFile(fi, @"Layer_" + (lyr + 1).ToString("D2"));

                            layerID = cLayer.ID;
                            // The composite's two source models are attached only when both saved
                            // folders exist, and they are found through the model manager.
                            if (Directory.Exists(cLayer.BasePath) && Directory.Exists(cLayer.SecondPath))
                            {
                                cLayer.BaseLayer = new EE_Surface(0);
                                cLayer.BaseLayer.Model = m_manager.FindModel(cLayer.BasePath);

                                cLayer.SecondaryLayer = new EE_Surface(0);
                                cLayer.SecondaryLayer.Model = m_manager.FindModel(cLayer.SecondPath);
                            }

                            // After the layer is added, its ID in the manager is set back to the
                            // saved ID. Restored series can then be linked by that ID.
                            layerMangager.AddLayer(cLayer, true, true);
                            (layerMangager.Layers[layerMangager.Count - 1] as Common.ViewLayers.Layer).ID = layerID;
                            cLayer.ID = layerID;

                            foreach (var series in EFDC_Chart.Series)
                            {
                                // For composites, series are linked by their layer index minus one
                                // being the loop position. Plain layers are linked by the saved
                                // layer ID.
                                if (series.LayerIdx - 1 == lyr)
                                {
                                    series.layer = cLayer;
                                }
                            }


                        }
                        else
                        {
                            layerMangager.AddLayer(aLayer, true, true);
                            (layerMangager.Layers[layerMangager.Count - 1] as Common.ViewLayers.Layer).ID = layerID;
                            aLayer.ID = layerID;
                            foreach (var series in EFDC_Chart.Series)
                            {
                                if (series.LayerIdx == layerID)
                                {
                                    series.layer = aLayer;
                                }
                            }

                        }
                    }

                    Cursor = Cursors.WaitCursor;
                    if (diag == null)
                    {
                        // When no diagnostic object is passed, the form's own Diag is used. The
                        // preserve-layer-settings option decides whether the plot is shown.
                        TimeseriesPlot(layerMangager, ListCells, TimeStart, TimeEnd, Diag, isPreserveLayerSetting);
                    }
                    else
                    {
                        TimeseriesPlot(layerMangager, ListCells, TimeStart, TimeEnd, diag, isPreserveLayerSetting);

                    }
                }


                // Series that were imported from files are imported again from their saved paths
                // and series indexes, and the chart data is then kept.
                var nFile = fi.ReadInteger(Section, "nFileDataPaths", 0);

                if (nFile > 0)
                {
                    string FileName = "";
                    EEChart1.FilePaths = new List<string>();
                    for (int i = 0; i < nFile; i++)
                    {
                        FileName = fi.ReadString(Section, string.Format(@"FilePath_{0}", i + 1), "");
                        var seriesIndex = fi.ReadString(Section, string.Format(@"SeriesIdx{0}", i + 1), "");
                        ImportFromFile(FileName, -1, -1, false, seriesIndex);

                    }
                    EFDC_Chart.isClearData = false;
                }


                Cursor = Cursors.Default;
            }



            // Cleared after loading, so that later plots build fresh series and axes.
            EFDC_Chart.IsSettingLoaded = false;
            // Axes are refit, and series axes updated, whether or not a replot happened.
            UpdateAxis(false, false, false);

            UpdateSeriesAxis();
            EEChart1.Invalidate();
            if (ishouldResize)
            {
                if (fOldWidth == Width && fOldHeight == Height) // When the dialog is opened directly from an others, it will not go through the form show and resizing procedure.
                {
                    UpdateSize(EEChart1);
                }
                else
                {
                    Size = new Size(Width, Height);

                }
            }




        }

        /// <summary>
        /// Replaces the base close handler with an empty body, so closing this form runs no close
        /// steps from the base class.
        /// </summary>
        protected override void frmPlotEEChart_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        /// <summary>
        /// Gives "Time Series", followed by the run ID in brackets when a model is set. It is used
        /// as the form caption.
        /// </summary>
        public override string ToString()
        {
            return "Time Series" + (m_model != null ? " (" + m_model.RunID + ")" : "");
        }
        /// <summary>
        /// Switches between a normal sizable window with the time control and status bar, and a
        /// borderless chart without them.
        /// </summary>
        public void ChangeFormStyle(bool show)
        {
            FormBorderStyle = show ? FormBorderStyle.Sizable : FormBorderStyle.None;
            timeControl1.Visible = show;
            statusStrip1.Visible = show;
        }

        /// <summary>
        /// Opens the graphics export dialog with a default file name. On OK it saves the image, and
        /// the dialog's choices decide whether a layout file and a data file are also saved beside
        /// it.
        /// </summary>
        public override void btnGraphics_Click(object sender, EventArgs e)
        {
            try
            {
                string sfilter = "";
                // The current export extension is kept when it is one of the image types listed.
                // Any other extension becomes .png, for example "plot.tif" is offered as
                // "plot.png".
                switch (Path.GetExtension(EFDC_Chart.FileExport).ToLower())
                {
                    case ".emf":
                    case ".png":
                    case ".jpg":
                    case ".bmp":
                    case ".gif":
                        sfilter = Path.GetExtension(EFDC_Chart.FileExport).ToLower();
                        break;
                    default:
                        sfilter = @".png";
                        break;
                }

                string filter = LayoutFilter;
                // With a model, the default folder is its "#analysis" folder under the work path.
                // Without one, the folder is empty.
                string dir = Model != null ? EFDC.FolderEE.CheckFolder(Model.WorkPath, "#analysis\\", true) : "";
                string oprefix = Path.GetFileNameWithoutExtension(EFDC_Chart.FileExport) + sfilter;
                string outfile = Path.Combine(dir, oprefix);
                var bitmapsize = new Size(EEChart1.Size.Width, EEChart1.Size.Height);
                int opt = 0;
                int optFilter = 0;
                var projfilter = "tsl";
                // A project settings filter gives the .eep layout extension. Both it and the
                // layers settings filter pass -1 options to the dialog. Any other filter keeps
                // .tsl.
                if (filter == "Project Settings (*.eep)|*.eep|All Files (*.*)|*.*")
                {
                    opt = -1;
                    optFilter = -1;
                    projfilter = "eep";
                }
                else if (filter == "Layers Settings (*.lys)|*.lys|All Files (*.*)|*.*")
                {
                    opt = -1;
                    optFilter = -1;
                }
                var fGraphics = new Common.Graphics.Settings.frmGraphicsExport(outfile, EFDC_Chart, optFilter, opt, true);
                fGraphics.Text = @"Export Graphic to File";
                if (fGraphics.ShowDialog(this) == DialogResult.OK)
                {
                    EFDC_Chart.FileName = fGraphics.FileName;
                    ExportImage(fGraphics.FileName, fGraphics.BitmapSize);

                    if (Model != null)
                    {
                        Common.SystemHelpers.FolderSettings.SetPlotWorkingFolderByGroup(Model.Hash, 2,
                            Path.GetDirectoryName(fGraphics.FileName));

                    }
                    // The chosen file path without its extension is the base name for the layout
                    // and data files saved with the image.
                    outfile = Path.Combine(Path.GetDirectoryName(fGraphics.FileName), Path.GetFileNameWithoutExtension(fGraphics.FileName));

                    if (fGraphics.bSaveLayout)
                    {
                        var projName = outfile + "." + projfilter;

                        using (StreamWriter fo = new StreamWriter(projName, false, Encoding.Unicode))
                        {
                            // A .tsl layout is written under the "TimeSeries" section, which is
                            // the section ReadIniFile looks for first. Any other layout is written
                            // under "ChartLayout".
                            if (filter == "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*" || projfilter == "tsl")
                            {
                                Common.SystemHelpers.FolderSettings.SetPlotWorkingFolderByGroup(Model.Hash, 1, projName);
                                WriteIniFile(fo, "TimeSeries");
                            }
                            else 
                            {
                                string section = "ChartLayout";
                                var osExtension = System.IO.Path.GetExtension(fGraphics.FileName);

                                Common.SystemHelpers.FolderSettings.SetPlotWorkingFolderByGroup(Model.Hash, 1, projName);
                                WriteIniFile(fo, section);
                            }


                        }

                    }

                    // Series data is exported next to the image, with the same base name and a
                    // .dat extension.
                    if (fGraphics.bSaveData)
                    {
                        ExportToFile(outfile + ".dat");
                    }


                }
            }
            catch (System.Exception ex)
            {
                // Any failure during export is shown as an error message box, and the form stays
                // open.
                Common.SystemHelpers.DialogService.Show(ex.Message, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }


    }
}
