using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EFDC;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.Parameter;
using Calibration = EVRALIX.EFDC.Calibration;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EE
{
    public partial class EE_Calibration
    {
        /// <summary>
        /// Resizes and modifies BindingList stations based on input from TextBox txtCount.
        /// </summary>
        /// <param name="txtCount">TextBox containing the new count value.</param>
        /// <param name="stations">The BindingList of stations to be modified.</param>
        /// <param name="newStation">Function generating a new station based on index.</param>
        public static BindingList<Station> ResizeStations(
        TextBox txtCount,
        BindingList<Station> stations,
        Func<int, Station> newStation)
        {
            int oldCount = stations.Count;
            // Blank, non-numeric or negative input is rejected, and the box is reset to the
            // current count.
            if (!int.TryParse(txtCount.Text.Trim(), out int newCount) || newCount < 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show($"Number of stations is invalid",
                    EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCount.Text = oldCount.ToString();
                return null;
            }

            // null means nothing changed: invalid input, the same count, or a declined removal.
            // Callers keep their existing list in that case.
            if (newCount == oldCount)
                return null;

            // Work on a new list to avoid mutating shared state prematurely
            List<Station> working = stations.ToList();

            // The working list holds the same Station objects as the original, so only the list
            // itself is new.
            if (newCount > oldCount)
            {
                // New stations are numbered from 1. Growing from 3 to 5 calls newStation(4) and
                // then newStation(5).
                for (int i = oldCount + 1; i <= newCount; i++)
                    working.Add(newStation(i));
            }
            else
            {
                // Shrinking drops stations from the tail, and only after confirmation. Declining
                // restores the box text.
                if (EVRALIX.Common.SystemHelpers.DialogService.Show(
                        $"Remove the last {oldCount - newCount} of {oldCount} stations?",
                        EE_Config.ApplicationName(),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    txtCount.Text = oldCount.ToString();
                    return null;
                }

                // Removing from index newCount keeps the first newCount stations. Going from 5 to
                // 3 removes indices 3 and 4.
                working.RemoveRange(newCount, oldCount - newCount);
            }

            // Return a new BindingList instead of resetting the original
            return new BindingList<Station>(working);
        }

        /// <summary>
        /// Inserts a new or copied Station row at the currently selected location in a DataGridView.
        /// </summary>
        public static void InsertStation(
        DataGridView dgv,
        BindingList<Station> stations,
        Func<int, Station> newStation,
        int? group = null)
        {
            // The target is the lowest selected row that indexes a station. With no such cell it
            // is stations.Count, which appends. New-row and header cells fall outside that range
            // and are ignored.
            int selectedRow = dgv.SelectedCells.Cast<DataGridViewCell>()
                .Select(cell => cell.RowIndex)
                .Where(r => r >= 0 && r < stations.Count)
                .DefaultIfEmpty(stations.Count)
                .Min();

            // An existing row is duplicated with the Station copy constructor. When appending,
            // newStation receives the 1-based number Count + 1.
            Station copied = selectedRow < stations.Count
                ? new Station(stations[selectedRow])
                : newStation(selectedRow + 1);

            if (group.HasValue)
                copied.GrpID = group.Value;

            // Inserting at selectedRow pushes the selected station down, so the copy sits directly
            // above its source.
            stations.Insert(selectedRow, copied);

            DataGridViewColumn firstVisible = dgv.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            // Focus moves to the inserted row's first visible column. The row check covers a grid
            // that does not yet show that row.
            if (firstVisible != null && selectedRow < dgv.Rows.Count)
                dgv.CurrentCell = dgv.Rows[selectedRow].Cells[firstVisible.Index];
        }

        public static void ShowLayoutFileState(TextBox box)
        {
            // The box turns pink when it holds a path with no file behind it. An empty or
            // whitespace-only box keeps the normal window colour.
            bool exists = !string.IsNullOrWhiteSpace(box.Text) && !System.IO.File.Exists(box.Text);
            box.BackColor = exists ? Color.LightPink : SystemColors.Window;
        }

        public static void PasteFromClipboard(DataGridView dgv, ComparisonType CalType)
        {
            try
            {
                // Get clipboard content
                string clipboardText = Clipboard.ContainsText() ? Clipboard.GetText() : "";
                if (clipboardText == null)
                    return;
                // Both CRLF and LF endings are split, so the last field of a line carries no
                // carriage return.
                var lines = clipboardText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                int row = dgv.CurrentCell.RowIndex;
                int col = dgv.CurrentCell.ColumnIndex;
                int readOnlyFails = 0;

                // Data bound list detection and growth
                var bindingSource = dgv.DataSource as BindingSource;
                // The station list may be bound directly or through a BindingSource. Any other
                // data source skips the growth step and pastes only into existing rows.
                var stations = (bindingSource?.List ?? dgv.DataSource) as IList<Station>;

                // The rows needed run from the current row through the last line before the first
                // empty one, so the empty line after a trailing newline adds no station. For
                // example, pasting "a\nb\n" at row 4 needs 4 + 2 = 6 rows.
                int requiredRows = row + lines.TakeWhile(line => line.Length > 0).Count();

                if (stations != null && stations.Count < requiredRows)
                {
                    // Values in unbound columns live only in the grid rows. They are captured
                    // before the list grows and written back afterwards, because adding to the
                    // bound list can make the grid rebuild its rows.
                    var unbound = dgv.Columns.Cast<DataGridViewColumn>().Where(c => !c.IsDataBound).ToList();

                    // Cache values from unbound columns per row
                    var unboundData = dgv.Rows.Cast<DataGridViewRow>()
                        .Select(row => unbound.Select(c => row.Cells[c.Index].Value).ToArray())
                        .ToList();

                    // Grow stations list
                    while (stations.Count < requiredRows)
                    {
                        // Each added station takes the paste's comparison type. Its group ID comes
                        // from StationGroups.Next, which is evaluated against the list as it
                        // grows.
                        var blank = new Station(0);
                        blank.Type = CalType;
                        blank.GrpID = StationGroups.Next(stations);
                        stations.Add(blank);
                    }

                    // Reapply unbound values to preserve them
                    for (int r = 0; r < unboundData.Count; r++)
                    {
                        for (int c = 0; c < unbound.Count; c++)
                        {
                            var cell = dgv[unbound[c].Index, r];
                            // Only differing cells are written, so unchanged cells raise no value
                            // change.
                            if (!Equals(cell.Value,unboundData[r][c]))
                                cell.Value = unboundData[r][c];
                        }
                    }
                }

                // Paste cell values
                if (lines != null && lines.Length!=0)
                {
                    foreach (string line in lines)
                    {
                        // This loop applies the same paste rules as the other overload, row by row
                        // from the current cell.
                        if (row >= dgv.RowCount || line.Length <= 0)
                            break;

                        var fields = line.Split('\t');
                        for (int i = 0; i < fields.GetLength(0); i++)
                        {
                            if (col + i >= dgv.ColumnCount)
                                break;

                            var cell = dgv[col + i, row];
                            if (cell.ReadOnly)
                            {
                                readOnlyFails++;
                                continue;
                            }

                            if (cell.Value != null)
                            {
                                if (cell.Value.ToString() != fields[i])
                                {
                                    var valueType = cell.ValueType;
                                    if (valueType.Name == "Parameters")
                                        valueType = Type.GetType("System.String");

                                    cell.Value = Convert.ChangeType(fields[i], valueType);
                                }
                            }
                            else
                            {
                                cell.Value = fields[i];
                            }
                        }

                        row++;
                    }

                    if (readOnlyFails > 0)
                        EVRALIX.Common.SystemHelpers.DialogService.Show($"{readOnlyFails} updates failed due to read only column setting");
                }
            }
            catch (FormatException)
            {
                // Only format errors are caught here. Rows written before the bad field keep their
                // new values.
                EVRALIX.Common.SystemHelpers.DialogService.Show("The data you pasted is in the wrong format for the cell");
            }
        }

        /// <summary>
        /// Binds time-series data to an EFDCSeries, optionally splitting the data into time steps
        /// and multiplying by the station's multiplier if required.
        /// </summary>
        /// <param name="series">The EFDCSeries object to bind the data to.</param>
        /// <param name="stn">The Station object containing relevant station information.</param>
        /// <param name="data">The TimeSeriesData containing the data points.</param>
        /// <param name="isMult">Indicates whether data Y values should be multiplied by station's multiplier (Z).</param>
        /// <param name="step">The time step segment to plot (1-based index).</param>
        /// <param name="dur">Duration of each time step.</param>
        /// <param name="isSplit">Flag indicating whether to split the data into time segments.</param>
        public static void BindingDataSeries(EFDCSeries series, Station stn, TimeSeriesData data, 
            bool isMult = false, int step=0, float dur=0, bool isSplit = false)
        {
            series.Points.Clear();

            // Split segments are 1-based. A step below 1 leaves the series empty, because the
            // points were already cleared.
            if (isSplit == true && step < 1)
                return;

            for (int i = 0; i < data.Data.Count; i++)
            {
                // Reaching a point beyond the window ends the loop, which relies on X values
                // ascending.
                if (isSplit == true && data.Data[i].X > (step * dur) + data.Data[0].X)
                    break;
                // Segment step covers offsets (step-1)*dur to step*dur from the first X. With a
                // first X of 10, dur 5 and step 2, only points with X between 15 and 20 are added.
                if (isSplit == true && EVRALIX.Common.Numerics.MathHelpers.IsBetween(data.Data[i].X,
                                (step*dur) + data.Data[0].X, (step-1)*dur + data.Data[0].X) == true)
                {
                    // The multiplier Z scales Y only, and X is passed through unchanged.
                    if (isMult == true)
                        series.Add(data.Data[i].X, (data.Data[i].Y) * stn.Z);
                    else
                        series.Add(data.Data[i].X, (double)data.Data[i].Y);

                }
                else if (isSplit == false)
                {
                    if (isMult == true)
                        series.Add(data.Data[i].X, (data.Data[i].Y) * stn.Z);
                    else
                        series.Add(data.Data[i].X, (double)data.Data[i].Y);
                }
            }
        }

        /// <summary>
        /// Binds time-series data with multiple values per X point (array series) to an EFDCSeries.
        /// Supports splitting data into time steps and scaling values by the station multiplier.
        /// </summary>
        /// <param name="series">The EFDCSeries object to bind the data to.</param>
        /// <param name="stn">The Station object containing relevant station information.</param>
        /// <param name="data">The TimeSeriesData containing time-value pairs with arrays.</param>
        /// <param name="isMult">Indicates whether data Y values should be multiplied by station's multiplier (Z).</param>
        /// <param name="step">The time step segment to plot (1-based index).</param>
        /// <param name="dur">Duration of each time step.</param>
        /// <param name="isSplit">Flag indicating whether to split the data into time segments.</param>
        public static void BindingDataSeriesBW(EFDCSeries series, Station stn, TimeSeriesData data, 
            bool isMult = false, int step = 0, float dur = 0, bool isSplit = false)
        {
            series.Points.Clear();
            float[] values = null;

            // Split mode follows the same 1-based window and early stop as BindingDataSeries.
            if (isSplit == true && step < 1)
                return;

            for (int i = 0; i < data.Data.Count; i++)
            {
                // A scaled copy is made so the station's own data is never multiplied in place.
                values = isMult == true ? (float[])data.Data[i].Values.Clone() : data.Data[i].Values;
                   
                if (isSplit == true && data.Data[i].X > (step * dur) + data.Data[0].X)
                    break;

                for (int j = 0; j < values.Length; j++)
                {
                    if (isMult == true)
                        values[j] = (float)(values[j] * stn.Z);
                }

                if (isSplit == true && EVRALIX.Common.Numerics.MathHelpers.IsBetween(data.Data[i].X,
                                (step * dur) + data.Data[0].X, (step - 1) * dur + data.Data[0].X) == true)
                {
                    series.AddPoint(data.Data[i].X, values);
                }
                else if (isSplit == false)
                {
                    series.AddPoint(data.Data[i].X, values);
                }
            }
            // isBoxW2 is set only after the loop, so the early return for a step below 1 leaves it
            // unchanged.
            series.isBoxW2 = true;
        }

        public static EFDCSeries AddSeries(Station stn, EFDCChart chart, TimeSeriesData data, string title, string clsName = "",
                Parameter par = null, bool isMult = false, int step = 0, float dur = 0, bool isSplit = false)
        {
            if (data == null)
                return null;

            if (data.Data.Count == 0)
                return null;

            EFDCSeries series = new EFDCSeries(chart);
            string yAAxisTitle = chart.PrimaryYAxis().Title.Text;
            string UnitType = "";

            var units = new EVRALIX.Common.UnitConversion.Units[]
                        { new EVRALIX.Common.UnitConversion.UnitDimensionless(), new EVRALIX.Common.UnitConversion.UnitDimensionless() };

            Units[] unitOpts = null;

            if (par != null)
            {
                unitOpts = Station.GetUnitOptions(stn, stn.SubOpt, out UnitType, clsName);
            }

            if (unitOpts != null && unitOpts.Length > 1)
            {
                // unitOpts is non-null only when par was given, so par is never null here. The
                // integer value of the unit system selects the entry from unitOpts.
                units[0].GetUnits(unitOpts[(int)par.UnitSystem]);
                units[1].GetUnits(chart.PrimaryYAxis().DisplayUnits);
            }

            // A series whose unit abbreviation differs from the chart's primary Y display units is
            // docked on the right. Matching units share the left axis.
            bool p1 = units[0]!=null && units[1]!=null && units[0].Abbr != units[1].Abbr;

            series.XAxis = new EVRALIX.ChartAxis(chart, DockStyle.Bottom, true, chart.BottomAxis.Title.Text, 
                                             new Units[] { new EVRALIX.Common.UnitConversion.UnitTimeDay(), new EVRALIX.Common.UnitConversion.UnitTimeDay() });

            // Type 1 data always goes on a right axis titled Concentration and skips the unit
            // setup below.
            if (data.Type == 1)
            {
                series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Right, true, "Concentration");
            }
            else
            {
                if (p1)
                {
                    series.YDockType = DockStyle.Right;
                    series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Right, true, yAAxisTitle);
                }
                else
                {
                    series.YDockType = DockStyle.Left;
                    series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, yAAxisTitle);
                }

                if (series.YAxis.Units != null && unitOpts != null)
                {
                    // Both entries of the axis unit pair are filled from the first two unit
                    // options. A missing slot is made dimensionless first so GetUnits has a
                    // target.
                    for (int i = 0; i < 2; i++)
                    {
                        if (series.YAxis.Units[i] == null)
                            series.YAxis.Units[i] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
                        if (unitOpts[i] != null)
                            series.YAxis.Units[i].GetUnits(unitOpts[i]);
                    }
                }
            }

            if (par != null)
            {
                series.YAxis.UnitSystem = par.UnitSystem;
            }

            series.Title = title;
            BindingDataSeries(series, stn, data, isMult, step, dur, isSplit);
            chart.Add(series);
            return series;
        }
        /// <summary>
        /// Adds a statistical results series (array-based time series with multiple values per timestamp) 
        /// to an EFDC chart, with full unit-aware Y-axis management for both single and multi-axis layouts.
        /// </summary>
        /// <param name="stn">Station providing the source data and unit context.</param>
        /// <param name="chart">EFDC chart to which the time-series series will be added.</param>
        /// <param name="data">Time-series data containing arrays of values.</param>
        /// <param name="title">Title to apply to the new series.</param>
        /// <param name="par">Optional parameter describing units and quantity type.</param>
        /// <param name="isMult">Whether to multiply Y-values by station's multiplier (Z).</param>
        /// <param name="step">Current time step for split plotting mode.</param>
        /// <param name="dur">Duration of each time split plot interval.</param>
        /// <param name="isSplit">Whether to plot only a specific time split segment.</param>
        /// <returns>
        /// Returns the configured <see cref="EFDCSeries"/> instance if successful; otherwise <c>null</c> if data is null or empty.
        /// </returns>
        /// <remarks>
        /// - Unit options are determined from <see cref="Station.GetUnitOptions"/>.  
        /// - Concentration data uses a simplified Y-axis label without units.  
        /// - Generic results use dimensionless units if unit data is unavailable.  
        /// - Sets the UnitSystem on the Y-axis if a parameter is provided.  
        /// - Binds data with multi-value arrays using <see cref="BindingDataSeriesBW"/>.
        /// </remarks>
        public static EFDCSeries AddSeriesBW(Station stn, EFDCChart chart, TimeSeriesData data, string title, Parameter par = null,
                                            bool isMult = false, int step = 0, float dur = 0, bool isSplit = false)
        {
            if (data == null)
                return null;

            if (data.Data.Count == 0)
                return null;

            EFDCSeries series = new EFDCSeries(chart);
            EVRALIX.ChartAxis PY = chart.PrimaryYAxis();
            string yAAxisTitle = PY.Title.Text;
            string UnitType = "";

            Units[] unitOpts = null;

            if (par != null)
            {
                unitOpts = Station.GetUnitOptions(stn, stn.SubOpt, out UnitType);

            }

            // The unit chosen for the parameter's unit system decides the docking side, as in
            // AddSeries. par is non-null whenever unitOpts is.
            Units unitA = unitOpts != null && unitOpts.Length >1 ? unitOpts[(int)par.UnitSystem] : null;
            Units unitP = PY.DisplayUnits;
            bool p1 = unitP != null && unitA != null && unitA.Abbr != unitP.Abbr;

            series.XAxis = new EVRALIX.ChartAxis(chart, DockStyle.Bottom, true, chart.BottomAxis.Title.Text, 
                                             new Units[] { new EVRALIX.Common.UnitConversion.UnitTimeDay(), new EVRALIX.Common.UnitConversion.UnitTimeDay() });

            // Type 1 data always goes on a right axis titled Concentration and skips the unit
            // setup below.
            if (data.Type == 1)
            {
                series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Right, true, "Concentration");
            }
            else
            {
                if (p1)
                {
                    series.YDockType = DockStyle.Right;
                    series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Right, true, yAAxisTitle);
                }
                else
                {
                    series.YDockType = DockStyle.Left;
                    series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, yAAxisTitle);
                }

                if (series.YAxis.Units != null && unitOpts != null)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        if (series.YAxis.Units[i] == null)
                            series.YAxis.Units[i] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
                        if (unitOpts[i] != null)
                            series.YAxis.Units[i].GetUnits(unitOpts[i]);
                    }
                }
            }

            if (par != null)
            {
                series.YAxis.UnitSystem = par.UnitSystem;
            }

            series.Title = title;
            BindingDataSeriesBW(series, stn, data, isMult, step, dur, isSplit);
            chart.Add(series);
            return series;
        }
        /// <summary>
        /// Adds a calibration plot series for a station comparing measured data vs. model results,
        /// aligning time series on the overlapping timeframe and computing running ratio statistics.
        /// </summary>
        /// <param name="sta">Station providing the timeseries and metadata context.</param>
        /// <param name="chart">EFDC chart to which the calibration series will be added.</param>
        /// <param name="data">Measured time series data (observations).</param>
        /// <param name="model">Model-generated time series results.</param>
        /// <param name="title">Title of the series (appears in chart legend/tooltips).</param>
        /// <returns>
        /// Returns the configured <see cref="EFDCSeries"/> instance if successful; otherwise <c>null</c> if data or model is null/empty.
        /// </returns>
        /// <remarks>
        /// - Aligns on timestamps overlapping both measured and model series.  
        /// - Performs interpolation of model values at each matching time point.  
        /// - Stores matching observation/model value pairs into <see cref="EFDCSeries"/> for charting.  
        /// - Useful for generating calibration plots or 1:1 correlation comparisons.
        /// </remarks>
        public static EFDCSeries AddSeriesCP(Station sta, EFDCChart chart, TimeSeriesData data, 
                                             TimeSeriesData model, string title)
        {
            if (data == null || data.Data.Count == 0)
                return null;

            if (model == null || model.Data.Count == 0)
                return null;

            // Points are stored with the observed value on X and the interpolated model value on
            // Y, matching the Observed and Predicted axis titles set in PlottingStationCP.
            EFDCSeries series = new EFDCSeries();
            series.Title = title;
            series.Points.Clear();
            double interpolated = 0;
            int index = 0;
     
            for (int i = 0; i < data.Data.Count; i++)
            {                    
                // Only observations inside the model's time span, its ends included, are paired.
                if (data.Data[i].X >= model.Data[0].X && data.Data[i].X <= model.Data[model.Data.Count-1].X)
                {
                    interpolated = model.Interpolate_Array(data.Data[i].X, ref index);
                    index = -index;
                    // Pairs whose interpolated model value is NaN or equals the series' invalid
                    // flag are left out of the plot.
                    if (double.IsNaN(interpolated) == false && interpolated != series.InvalidFlag)
                        series.Add((double)data.Data[i].Y, (float)interpolated);                    
                }
            }
            chart.Add(series);                
            return series;
        }
        /// <summary>
        /// Adds a statistical results series (flow, mass flux rate, or generic parameter) to an EFDC chart
        /// with management of X/Y axes and unit-aware axis configuration.
        /// </summary>
        /// <param name="stn">Station containing the source data.</param>
        /// <param name="chart">The EFDC chart to which the series will be added.</param>
        /// <param name="data">The time series data to plot.</param>
        /// <param name="title">Title to apply to the new series.</param>
        /// <param name="par">Optional parameter describing the quantity and unit system.</param>
        /// <param name="isMult">Indicates whether the Y values should be multiplied by the station multiplier (Z).</param>
        /// <param name="step">Current time step index for split plot rendering.</param>
        /// <param name="dur">Length of each time split interval (only used if isSplit is true).</param>
        /// <param name="isSplit">Whether to only plot a specific time step segment.</param>
        /// <returns>
        /// Returns the manipulated <see cref="EFDCSeries"/> instance if successful; otherwise <c>null</c> if input data is null or empty.
        /// </returns>
        /// <remarks>
        /// - For discharge (Type 0), hard-coded unit options are used; for mass flux (Type 1), the units follow the parameter.  
        /// - For general parameters (Type 2), the axis title and units are based on the provided parameter.  
        /// - Other types use the series title as the Y-axis title.
        /// </remarks>
        public static EFDCSeries AddSeriesFX(Station stn, EFDCChart chart, TimeSeriesData data, string title,
                            Parameter par = null, bool isMult = false, int step = 0, float dur = 0, bool isSplit = false)
        {
            if (data == null)
                return null;

            if (data.Data.Count == 0)
                return null;

            EFDCSeries series = new EFDCSeries(chart);
            string yAAxisTitle = chart.LeftAxis.Title.Text;
            Units[] unitOpts = null;

            if (par != null)
            {
                // GetUnitOptions is called here for its update of yAAxisTitle through ref. The
                // array it returns is replaced by the switch below.
                unitOpts = Station.GetUnitOptions(stn, stn.SubOpt, out yAAxisTitle);

                // Only flow and heat flux get their own units. Mass flux and every other parameter
                // use grams per second for both unit systems.
                switch (par.ID)
                {
                    case Parameters.FLOW:
                        unitOpts = new Units[] { new EVRALIX.Common.UnitConversion.UnitFlowCubicMeterPerSecond(),
                                             new EVRALIX.Common.UnitConversion.UnitFlowCubicFootPerSecond()};
                        break;
                    case Parameters.MASS_FLUX_RATE:
                        unitOpts = new Units[] { new EVRALIX.Common.UnitConversion.UnitMassFluxGramPerSec(),
                                             new EVRALIX.Common.UnitConversion.UnitMassFluxGramPerSec()};
                        break;
                    case Parameters.HEATFLUX:
                        unitOpts = new Units[] { new EVRALIX.Common.UnitConversion.UnitPowerKiloJoulePerSec(),
                                             new EVRALIX.Common.UnitConversion.UnitPowerKiloJoulePerSec()};
                        break;
                    default:
                        unitOpts = new Units[] { new EVRALIX.Common.UnitConversion.UnitMassFluxGramPerSec(),
                                             new EVRALIX.Common.UnitConversion.UnitMassFluxGramPerSec()};
                        break;
                }

                if (par != null && series.YAxis!=null)
                {
                    // Type 0 keeps hard-coded flow units and type 1 uses the units chosen above.
                    // Type 2 takes the parameter's name and units and copies its title onto the
                    // chart's right axis.
                    if (data.Type == 0)
                    {
                        series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Discharge",
                                                     new Units[] { new EVRALIX.Common.UnitConversion.UnitFlowCubicMeterPerSecond(),
                                                                   new EVRALIX.Common.UnitConversion.UnitFlowCubicFootPerSecond() });
                        series.YDockType = DockStyle.Left;
                    }
                    else if (data.Type == 1)
                    {
                        series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Mass Flux Rate", unitOpts);
                        series.YDockType = DockStyle.Left;
                    }
                    else if (data.Type == 2)
                    {
                        series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Right, true, par.Name, par.Units);
                        series.YDockType = DockStyle.Right;
                        chart.RightAxis.Title.Text = series.YAxis.Title.Text;
                    }
                    else
                    {
                        // Any other type keeps the existing axis and only retitles it with the
                        // series title.
                        series.YAxis.Title.Text = title;
                    }
                }
            }

            series.XAxis = new EVRALIX.ChartAxis(chart, DockStyle.Bottom, true, chart.BottomAxis.Title.Text,
                                             new Units[] { new EVRALIX.Common.UnitConversion.UnitTimeDay(), 
                                                           new EVRALIX.Common.UnitConversion.UnitTimeDay() });

            if (par != null)
            {
                series.YAxis.UnitSystem = par.UnitSystem;
            }

            series.Title = title;
            BindingDataSeries(series, stn, data, isMult, step, dur, isSplit);
            chart.Add(series);
            return series;
        }

        /// <summary>
        /// Adds and configures a plotting series for a station, comparing measured data vs. model results,
        /// adds a 1:1 correlation line and a regression line.
        /// Updates chart titles, axes, and comments based on parameter, unit type, and file information.
        /// </summary>
        /// <param name="m_model">The EFDC model instance providing title context and input data (base date).</param>
        /// <param name="stations">List of <see cref="Station"/> objects to plot. Each station includes measured and result data.</param>
        /// <param name="chart">The target <see cref="EFDCChart"/> object to plot on.</param>
        /// <param name="fileName">Output parameter that returns the baseline file name for exports.</param>
        /// <remarks>
        /// - Validates station and chart inputs before proceeding.
        /// - Updates chart axes and series with parameter-specific titles, units, and unit system settings.
        /// - Uses <see cref="Station.UpdateFileName"/> to derive export filenames based on station metadata.
        /// - Calculates error statistics if station results are available and displays them as comments.
        /// - Adds 1:1 correlation and regression lines to the chart for visual analysis.
        /// - Configures legend placement and performs final chart formatting with the model title.
        /// </remarks>
        public static void PlottingStationCP(Model m_model, List<Station> stations, EFDCChart chart, int n, ref string fileName)
        {
            if (stations == null || stations.Count == 0)
                return;

            EVRALIX.ChartAxis XA = chart.PrimaryXAxis();
            EVRALIX.ChartAxis YA = chart.PrimaryYAxis();

            EVRALIX.Common.IODiagnostic.Instance.SetText($"Plotting Correlation data", true);

            chart.Series.Clear();
            chart.Comments.Clear();

            fileName = "";

            for (int i = 0; i < stations.Count; i++)
            {
                stations[i].UpdateFileName(ComparisonType.CP, "");
                // When the loop completes, fileName and chart.FileName hold the last station's
                // image file name.
                fileName = stations[i].FileImage;
                chart.FileName = fileName;

                // A station without a parameter ends the whole method. Stations plotted so far
                // stay on the chart, and the legend, axis fit and titles at the end are not
                // applied.
                if (stations[i].Parameter == null)
                    return;

                YA.UnitSystem = stations[i].Parameter.UnitSystem;
            
                if (YA.Units != null && stations[i].Parameter.Units != null)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (YA.Units[j] == null)
                            YA.Units[j] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
                        if (stations[i].Parameter.Units[j] != null)
                            YA.Units[j].GetUnits(stations[i].Parameter.Units[j]);
                    }
                }

                // The X axis takes the Y unit system because both axes show the same quantity,
                // observed against predicted.
                XA.UnitSystem = YA.UnitSystem;

                if (XA.Units != null && stations[i].Parameter.Units != null)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (XA.Units[j] == null)
                            XA.Units[j] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
                        if (stations[i].Parameter.Units[j] != null)
                            XA.Units[j].GetUnits(stations[i].Parameter.Units[j]);
                    }
                }

                ShowAs(AddSeriesCP(stations[i], chart, stations[i].Data, stations[i].Result, stations[i].Name),
                                    CalibrationSeriesRole.Pairs, stations[i]);
                TimeSeriesData data = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);

                if (chart.Series.Count > 0)
                {
                    // Series[0] is the first series added after the clear above, which is the
                    // correlation points series. The line's ends come from its extents.
                    data.AddPoint(chart.Series[0].Xmin, chart.Series[0].Ymin);
                    data.AddPoint(chart.Series[0].Xmax, chart.Series[0].Ymax);
                }

                // 1:1 Correlation
                if (data != null && data.Data.Count > 0)
                {
                    EFDCSeries dataVsModel = new EFDCSeries(chart);
                    dataVsModel.Title = $"1:1 Correlation";
                    dataVsModel.isCorrelation = true;
                    dataVsModel.Points.Clear();
                    for (int j = 0; j < data.Data.Count; j++)
                    {
                        dataVsModel.Add(data.Data[j].X, (float)data.Data[j].Y);
                    }
                    chart.Add(dataVsModel);
                    ShowAs(dataVsModel, CalibrationSeriesRole.OneToOne, stations[i]);
                }

                // Update Stats
                if (stations[i].Result != null)
                {
                    // Statistics must be computed before the regression endpoints are built,
                    // because those endpoints read the slope and intercept from Stats.
                    stations[i].Result.ErrorStatistics(stations[i].Data, stations[i].Parameter, out stations[i].Stats);
                }

                data = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
                if (chart.Series.Count > 0)
                {
                    // The regression line is y = Stats[26] * x + Stats[27] (slope, intercept),
                    // evaluated at the points' X extremes. With slope 0.9, intercept 0.5 and X
                    // from 2 to 12, it runs from (2, 2.3) to (12, 11.3).
                    data.AddPoint(chart.Series[0].Xmin, stations[i].Stats[26] * chart.Series[0].Xmin + stations[i].Stats[27]);
                    data.AddPoint(chart.Series[0].Xmax, stations[i].Stats[26] * chart.Series[0].Xmax + stations[i].Stats[27]);
                }

                // Regression line
                EFDCSeries regressionSeries = ShowAs(AddSeries(stations[i], chart, data, "Regression line"), CalibrationSeriesRole.Regression, stations[i]);

                if (regressionSeries != null)
                {
                    // The regression series shares the chart's primary axes with the points,
                    // instead of the axes AddSeries built for it.
                    regressionSeries.XAxis = XA;
                    regressionSeries.YAxis = YA;
                }

                if (stations[i].Parameter != null)
                {
                    chart.BottomAxisQuantity = stations[i].Parameter;
                    chart.LeftAxisQuantity = stations[i].Parameter;
                    string yTitle = Calibration.GetParName(m_model, stations[i], true, false);
                    if (stations[i].Parameter != null && stations[i].Parameter.ID == Parameters.GROWTH)
                        yTitle = "Growth Factor";

                    Units[] unitOpts = null;
                    unitOpts = Station.GetUnitOptions(stations[i], stations[i].SubOpt, out yTitle);

                    // Both axes carry the parameter title and are told apart only by the Predicted
                    // and Observed suffixes.
                    YA.Title.Text = $"{yTitle} [Predicted]";
                    XA.Title.Text = $"{yTitle} [Observed]";

                    if (XA.Units != null && unitOpts != null)
                    {
                        for (int k = 0; k < 2; k++)
                        {
                            if (XA.Units[k] == null)
                                XA.Units[k] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
                            if (unitOpts[k] != null)
                                XA.Units[k].GetUnits(unitOpts[k]);
                        }
                    }

                    if (YA.Units != null && unitOpts != null)
                    {
                        for (int k = 0; k < 2; k++)
                        {
                            if (YA.Units[k] == null)
                                YA.Units[k] = new EVRALIX.Common.UnitConversion.UnitDimensionless();
                            if (unitOpts[k] != null)
                                YA.Units[k].GetUnits(unitOpts[k]);
                        }
                    }
                }

                if (stations[i].Result != null)
                {
                    stations[i].Result.ErrorStatistics(stations[i].Data, stations[i].Parameter, out stations[i].Stats);
                    Comments comment = new Comments(chart);
                    // The Stats indices read here are 2 for the pair count, 25 for R, 24 for R²,
                    // 26 for the slope and 27 for the intercept.
                    string str = $"Number of Data/Model Pairs:  {stations[i].Stats[2]}\n";

                    if (stations[i].Stats != null)
                    {
                        str += $"R:{stations[i].Stats[25]:F4}, R²:{stations[i].Stats[24]:F4}\n";
                        str += $"Slope:{stations[i].Stats[26]:F4}, Intercept: {stations[i].Stats[27]:F4}";
                    }

                    comment.Location = new PointF(80, 75);
                    comment.Text = str;
                    comment.Visible = true;
                    chart.Comments.Add(comment);
                }
            }
            chart.Legend.Location = new Point(80,150);
            FitCorrelationAxes(chart);
            SetGeneratedTitles(chart, m_model.Title, $"Calibration Results: Observation Summary");
        }
    }
}
