/*
 * Computes a set of per-time model statistics over a time range, then writes them as an HTML
 * report, optional chart series and an optional CSV file. Compute builds the cell areas and the
 * sorted time steps, opens the water-surface output if it is closed, and evaluates every statistic
 * at every step through one shared context. StatisticUnitScale picks the display unit per unit
 * system from the size of the values. WaterBalanceError maps negative balance codes to messages.
 * SurfaceFluxes builds rainfall and evaporation rate series per region, from ASER data or from the
 * EE_WC.OUT output depending on the evaporation option. SurfaceFluxSeries integrates those rates
 * over windows with the trapezoid rule.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System;
using System.Text;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// Computes model statistics (wet area, wet cells, volume, ...) for a defined time range.
    /// </summary>
    public static class ModelStatistics
    {
        /// <summary>The statistics shown by default.</summary>
        public static readonly IModelStatistic[] Available = new IModelStatistic[]
        {
            new WetAreaStatistic(),
            new WetCellCountStatistic(),
            new FloodedPercentageStatistic(),
            new WaterVolumeStatistic(),
            new AverageWaterDepthStatistic()
        };

        /// <summary>Computes the statistics, filling the charts in the options and returning the report.</summary>
        public static string Compute (ModelStatisticsOption opt, BackgroundWorker bgw, System.ComponentModel.DoWorkEventArgs e)
        {
            // A null option set or model yields an empty report, and no chart or file is touched.
            if (opt == null || opt.Model == null)
            {
                return "";
            }

            string canceled = "Computing Model Statistics has been cancelled";
            EFDC.Model model = opt.Model;
            double begin = opt.BeginTime;
            double end = opt.EndTime;

            // An empty or null selection falls back to Available. The order of stats fixes the
            // order of the series, the scales, the paired opt.Charts entries and the CSV columns.
            IModelStatistic[] stats = opt.Statistics != null && opt.Statistics.Length > 0 ? opt.Statistics : Available;
            // Clears the escape flag so a cancellation left over from an earlier run does not stop
            // this one at its first step.
            Utilities.isEscape = false;

            double[] areas = GetCellsArea(model);
            // GetTimes keeps both range bounds and every result time between them, sorted. If
            // begin is after end the array is empty, and the loop below does nothing.
            double[] times = GetTimes(model, begin, end);

            OutputWS ws = model.Results.OutputWS;
            // Remembers whether the output was already open, so that only a file opened here is
            // closed again, both on cancel and after the loop.
            bool wsWasOpened = ws != null && ws.IsOpened;
            if (ws != null && !wsWasOpened)
            {
                ws.Open(false);
            }

            // One context is reused for all statistics. SetTime has to run before the statistics
            // of each step are computed.
            ModelStatisticContext context = new ModelStatisticContext(model, areas);
            TimeSeries[] series = new TimeSeries[stats.Length];
            for (int i = 0; i < stats.Length; i++)
            {
                series[i] = new TimeSeries(times);
            }

            for (int j = 0, n = times.Length; j < n; j++)
            {
                // The percentage is 100·j/n, for example 25 at step 50 of 200. Any of the three
                // checks stops the computation: ReportProgress returning false, the escape prompt,
                // or the escape flag.
                if (!Utilities.ReportProgress("Computing Model Statistics at {0}%...", (int) (100.0 * j / Math.Max(1, n)), bgw, e)
                    || Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    // On cancel, no report, chart or CSV is produced, and only the cancel text is
                    // returned.
                    if (ws != null && !wsWasOpened)
                    {
                        ws.Close();
                    }
                    return canceled;
                }

                context.SetTime(times[j], j);
                for (int s = 0; s < stats.Length; s++)
                {
                    // Each statistic fills the slot aligned with times[j], so every series shares
                    // the same time axis.
                    series[s].Values[j] = stats[s].Compute(context);
                }
            }

            if (ws != null && !wsWasOpened)
            {
                ws.Close();
            }

            StringWriter sw = new StringWriter();
            Report.WriteReportHeader(sw, "Model Statistics", true);
            sw.WriteLine("<table>");
            Report.WriteTableRow(sw, "Run ID", model.RunID, true);
            Report.WriteTableRow(sw, "Model", model.Title, true);
            Report.WriteTableRow(sw, "Working Folder", model.WorkPath, false);
            Report.WriteTableRow(sw, "Time Range", string.Format("<b>{0:F3}</b> days to <b>{1:F3}</b> days", begin, end), false);
            sw.WriteLine("</table>");
            sw.WriteLine("<hr/>");

            UnitSystem system = model.Units;
            StatisticUnitScale[] scales = new StatisticUnitScale[stats.Length];
            for (int i = 0; i < stats.Length; i++)
            {
                IModelStatistic stat = stats[i];
                // The unit is chosen from the largest finite raw value, before any conversion.
                // That one scale then serves the report, the chart and the CSV.
                scales[i] = stat.GetUnitScale(GetMagnitude(series[i]));
                WriteStatisticReport(sw, stat, series[i], scales[i], system);

                // Charts are optional. A missing array, or one shorter than stats, leaves the
                // remaining statistics without a chart.
                EFDCChart chart = opt.Charts != null && i < opt.Charts.Length ? opt.Charts[i] : null;
                if (chart != null)
                {
                    // Replaces the chart's left axis on each run. The series values are scaled
                    // with SeriesFactor, which is the factor for default(UnitSystem), while the
                    // axis is given the model's unit system.
                    chart.LeftAxis = new ChartAxis(chart, DockStyle.Left, true, stat.Name, scales[i].Units);
                    chart.LeftAxis.UnitSystem = system;
                    series[i].CreateChartSeries(stat.Name, begin, end, scales[i].SeriesFactor, false, chart, DockStyle.Left);
                }
            }

            // The CSV is written only when requested with a file name. A failure is stored in
            // CsvError instead of aborting, so the HTML report is still returned.
            if (opt.ExportCsv && !string.IsNullOrEmpty(opt.CsvFileName))
            {
                try
                {
                    WriteCsv(opt.CsvFileName, stats, series, scales, system);
                    opt.CsvWritten = true;
                }
                catch (Exception ex)
                {
                    opt.CsvError = ex;
                }
            }

            Report.WriteReportFooter(sw);
            return sw.ToString();
        }

        /// <summary>The series as a spreadsheet-friendly CSV: time, then one column per statistic, in the chosen unit system.</summary>
        private static void WriteCsv(string fileName, IModelStatistic[] statistics, TimeSeries[] series,
                                     StatisticUnitScale[] scales, UnitSystem unitSystem)
        {
            // Overwrites any existing file and writes UTF-8.
            using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                StringBuilder line = new StringBuilder("Time (days)");
                for (int i = 0; i < statistics.Length; i++)
                {
                    // Each header names the statistic with its unit for the chosen unit system,
                    // quoted.
                    line.AppendFormat(",\"{0} ({1})\"", statistics[i].Name, scales[i].UnitName(unitSystem));
                }
                sw.WriteLine(line.ToString());

                // Row count comes from the first series. Compute builds every series on the same
                // times array, and the j < Count guard blanks any cell of a shorter series. With
                // no statistics, only the header row is written.
                int count = series.Length > 0 ? series[0].Count : 0;
                for (int j = 0; j < count; j++)
                {
                    line.Clear();
                    // The invariant culture keeps '.' as the decimal mark on any locale, so
                    // numbers never clash with the comma separator.
                    line.Append(series[0].Times[j].ToString("F6", CultureInfo.InvariantCulture));
                    for (int i = 0; i < statistics.Length; i++)
                    {
                        float v = j < series[i].Count ? series[i].Values[j] : float.NaN;
                        line.Append(',');
                        // NaN and infinite values leave an empty cell between the commas. Finite
                        // values are converted to the unit system and written with nine
                        // significant digits.
                        if (!float.IsNaN(v) && !float.IsInfinity(v))
                        {
                            line.Append((v * scales[i].Factor(unitSystem)).ToString("G9", CultureInfo.InvariantCulture));
                        }
                    }
                    sw.WriteLine(line.ToString());
                }
            }
        }

        /// <summary>
        /// Writes a category row, a summary table (filled only when at least one finite value
        /// exists), then a table listing every time and value.
        /// </summary>
        private static void WriteStatisticReport (StringWriter sw, IModelStatistic stat, TimeSeries series, StatisticUnitScale scale, UnitSystem unitSystem)
        {
            Report.WriteTableCategoryRow(sw, stat.Name);

            // The factor and unit name both follow the report's unit system, which is the model's
            // own units.
            double factor = scale.Factor(unitSystem);
            string unitName = scale.UnitName(unitSystem);
            // These start at zero but are only written when valid is above zero.
            double initial = 0, final = 0, min = 0, max = 0, sum = 0;
            int valid = 0;
            for (int i = 0; i < series.Count; i++)
            {
                float v = series.Values[i];
                if (float.IsNaN(v) || float.IsInfinity(v))
                {
                    continue;
                }

                double value = v * factor;
                // The first finite value seeds initial, min and max. Initial is therefore the
                // first finite value, and final the last finite one, not necessarily the values at
                // the range bounds.
                if (valid == 0)
                {
                    initial = min = max = value;
                }
                if (value < min)
                {
                    min = value;
                }
                if (value > max)
                {
                    max = value;
                }
                final = value;
                sum += value;
                valid++;
            }

            // One format fits the largest absolute converted value. For example, min −5 and max
            // 250 give 250 and "##0.00" for every row.
            string format = GetValueFormat(Math.Max(Math.Abs(min), Math.Abs(max)));
            sw.WriteLine("<table>");
            if (valid > 0)
            {
                string valueFormat = "<b>{0:" + format + "}</b> {1}";
                Report.WriteTableRow(sw, "Initial " + stat.Name, string.Format(valueFormat, initial, unitName), false);
                Report.WriteTableRow(sw, "Final " + stat.Name, string.Format(valueFormat, final, unitName), false);
                // The change is final minus initial, signed, with a percent when initial is
                // nonzero.
                Report.WriteTableRow(sw, "Change (Final - Initial)", GetChangeText(final - initial, initial, unitName), false);
                Report.WriteTableRow(sw, "Maximum " + stat.Name, string.Format(valueFormat, max, unitName), false);
                Report.WriteTableRow(sw, "Minimum " + stat.Name, string.Format(valueFormat, min, unitName), false);
                // The average counts finite values only. For example, 2, 4 and NaN give 6 / 2 = 3.
                Report.WriteTableRow(sw, "Average " + stat.Name, string.Format(valueFormat, sum / valid, unitName), false);
            }
            sw.WriteLine("</table>");

            sw.WriteLine("<table>");
            sw.WriteLine("<tr><th>Time (days)</th><th>{0} ({1})</th></tr>", stat.Name, unitName);
            for (int i = 0; i < series.Count; i++)
            {
                // Unlike the summary, this listing includes non-finite values. It formats with the
                // current culture, unlike the CSV.
                sw.WriteLine("<tr><td>{0:F4}</td><td>{1:" + format + "}</td></tr>", series.Times[i], series.Values[i] * factor);
            }
            sw.WriteLine("</table>");
        }

        /// <summary>Formats the change between two values as a signed value plus a change in percent.</summary>
        private static string GetChangeText (double change, double initial, string unitName)
        {
            string format = GetValueFormat(Math.Abs(change));
            // A three-section custom format: positive values get '+', negative values '−', and
            // zero no sign. For example, 12.5 with "0.000" becomes "+12.500".
            string changeFormat = "+" + format + ";-" + format + ";" + format;
            string text = string.Format("<b>{0:" + changeFormat + "}</b> {1}", change, unitName);
            // The percent is skipped when initial is zero, to avoid dividing by zero. For example,
            // initial 50 and change −5 give "(-10.000%)".
            if (Math.Abs(initial) > 0)
            {
                text += string.Format(" ({0:+0.000;-0.000;0.000}%)", 100.0 * change / initial);
            }
            return text;
        }

        /// <summary>
        /// Returns the largest absolute finite value, or 0 for an empty or all-NaN series.
        /// GetUnitScale uses it to choose the unit.
        /// </summary>
        private static double GetMagnitude (TimeSeries series)
        {
            double magnitude = 0;
            for (int i = 0; i < series.Count; i++)
            {
                float v = series.Values[i];
                if (!float.IsNaN(v) && !float.IsInfinity(v) && Math.Abs(v) > magnitude)
                {
                    magnitude = Math.Abs(v);
                }
            }
            return magnitude;
        }

        /// <summary>The number of decimals, sized from the magnitude so small values aren't rounded away.</summary>
        private static string GetValueFormat (double magnitude)
        {
            // Thresholds on the absolute value. From 1000 up, one decimal is used, with literal
            // spaces between digit groups.
            if (magnitude >= 1000)
            {
                return "### ### ### ##0.0";
            }
            if (magnitude >= 100)
            {
                return "##0.00";
            }
            if (magnitude >= 1)
            {
                return "0.000";
            }
            // Values below 1 keep five decimals, so 0.0042 prints as 0.00420 rather than 0.000.
            return "0.00000";
        }

        /// <summary>
        /// The array is indexed like Grid.Cells with LC entries. A null cell keeps area 0, and
        /// other cells get DX·DY.
        /// </summary>
        private static double[] GetCellsArea (EFDC.Model model)
        {
            double[] areas = new double[model.Grid.LC];
            for (int i = 0; i < model.Grid.LC; i++)
            {
                Cell cell = model.Grid.Cells[i];
                if (cell != null)
                {
                    areas[i] = cell.DX * cell.DY;
                }
            }
            return areas;
        }

        /// <summary>The time steps used for the statistics, always bounded by the range.</summary>
        private static double[] GetTimes (EFDC.Model model, double time1, double time2)
        {
            // The range bounds are always part of the set. Without result times, only begin and
            // end remain after filtering.
            double[] times = new double[] {time1, time2};
            if (model.Results.Times != null)
            {
                Common.TimeSeries.JulianComparer comparer = new Common.TimeSeries.JulianComparer();
                // Merges the result times into the bounds with the JulianComparer.
                times = Common.TimeSeries.TimeComparer.Union (times, model.Results.Times, comparer);
            }

            // Drops times outside [time1, time2], then sorts, because Compute relies on ascending
            // steps.
            var result = System.Linq.Enumerable.ToList (System.Linq.Enumerable.Where (times, t => t >= time1 && t <= time2));
            result.Sort();
            return result.ToArray();
        }
    }

    /// <summary>The units a statistic is reported in, one per unit system.</summary>
    public class StatisticUnitScale
    {
        /// <summary>
        /// The units array is indexed by the integer value of a unit system, and the fallback name
        /// is used when a unit has no abbreviation.
        /// </summary>
        private StatisticUnitScale(Units[] units, string fallbackName)
        {
            Units = units;
            m_fallbackName = fallbackName;
        }

        /// <summary>The unit per unit system, indexed by the unit system.</summary>
        public Units[] Units { get; }

        /// <summary>The factor used for the chart series.</summary>
        public double SeriesFactor
        {
            // The chart factor always uses default(UnitSystem), whatever system the report uses.
            get { return Factor(default(UnitSystem)); }
        }

        /// <summary>The factor converting a value into the unit of the unit system.</summary>
        public double Factor(UnitSystem system)
        {
            Units unit = UnitFor(system);
            // A missing unit, or a scale that is not positive (NaN included, since the test is
            // negated), leaves values unchanged. Otherwise a scale of 1000 turns 5000 into 5.
            if (unit == null || !(unit.Scale > 0))
            {
                return 1;
            }
            return 1 / unit.Scale;
        }

        /// <summary>The abbreviation of the unit of the unit system, or the fallback name.</summary>
        public string UnitName(UnitSystem system)
        {
            Units unit = UnitFor(system);
            string name = unit != null ? unit.Abbr : null;
            // An empty or null abbreviation falls back to the name given at construction.
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            return m_fallbackName;
        }

        private Units UnitFor(UnitSystem system)
        {
            if (Units == null || Units.Length == 0)
            {
                return null;
            }

            // An out-of-range index or a null entry falls back to Units[0], so any unit system
            // still gets a unit.
            int index = (int) system;
            if (index < 0 || index >= Units.Length || Units[index] == null)
            {
                return Units[0];
            }
            return Units[index];
        }

        /// <summary>A scale that keeps the values as they are.</summary>
        public static StatisticUnitScale None(Units[] units, string unitName)
        {
            // Fewer than two units are replaced by two dimensionless ones, so both indices 0 and 1
            // resolve to an entry.
            if (units == null || units.Length < 2)
            {
                units = new Units[] {new UnitDimensionless(), new UnitDimensionless()};
            }
            return new StatisticUnitScale(units, unitName);
        }

        /// <summary>Picks the largest unit of each ladder that keeps the magnitude at 1 or more.</summary>
        public static StatisticUnitScale Pick(double magnitude, Units[] siLadder, Units[] uscLadder)
        {
            // Without an SI ladder there is no scale at all: values stay as they are, and the unit
            // name is empty.
            Units si = Largest(magnitude, siLadder);
            Units usc = Largest(magnitude, uscLadder);
            if (si == null)
            {
                return None(null, "");
            }
            // A missing USC unit reuses the SI unit. The SI abbreviation is the fallback name.
            return new StatisticUnitScale(new Units[] {si, usc ?? si}, si.Abbr);
        }

        private static Units Largest(double magnitude, Units[] ladder)
        {
            if (ladder == null || ladder.Length == 0)
            {
                return null;
            }

            // Keeps the last unit in ladder order whose scale is at most the magnitude. For
            // example, scales 1, 1000 and 1e6 with magnitude 25000 pick 1000, so values read as
            // 25. When nothing qualifies, ladder[0] is kept.
            Units largest = ladder[0];
            foreach (Units unit in ladder)
            {
                if (unit != null && unit.Scale > 0 && magnitude / unit.Scale >= 1)
                {
                    largest = unit;
                }
            }
            return largest;
        }

        private readonly string m_fallbackName;
    }

    /// <summary>Error codes of the water balance and their messages.</summary>
    public static class WaterBalanceError
    {
        /// <summary>
        /// All codes are negative. Evaporation reports 0 when there is no error.
        /// </summary>
        public const int Configuration = -1;
        public const int NoUpdateSeries = -2;
        public const int NoBoundaryGroup = -3;
        public const int ZeroArea = -4;
        public const int NoWaterLevel = -5;
        public const int NoEvaporationOutput = -6;
        public const int EvaporationOutputTooShort = -7;
        public const int UpdateSeriesNotInRegion = -8;
        public const int Cancelled = -9;
        public const int NoExtent = -10;
        public const int RegionsOverlap = -11;
        public const int UpdateSeriesShared = -12;
        public const int NoRegionWithLevel = -13;
        public const int LevelTooShort = -14;
        public const int LevelGap = -15;

        /// <summary>A message for the balance error codes.</summary>
        public static string Message (int code)
        {
            // Configuration and any unknown code fall through to the generic configuration
            // message.
            switch (code)
            {
                case NoUpdateSeries:
                    return "The updating flow data series is not defined.";
                case NoBoundaryGroup:
                    return "There is no flow boundary group in the region.";
                case ZeroArea:
                    return "The area of the region is zero.";
                case NoWaterLevel:
                    return "Cannot load the control water level data.";
                case NoEvaporationOutput:
                    return "Evaporation is computed by EFDC+ for the selected evaporation option, so it has to be read from the model output (EE_WC.OUT).\nRun the model first (a provisional balance flow is fine), load its results, then compute the water balance again.";
                case EvaporationOutputTooShort:
                    return "The model output (EE_WC.OUT) does not cover the balance period. Shorten the period or rerun the model.";
                case UpdateSeriesNotInRegion:
                    return "No boundary cell in the region uses the updating flow data series.";
                case Cancelled:
                    return "The computation was cancelled.";
                case NoExtent:
                    return "The region has no cells.";
                case RegionsOverlap:
                    return "Regions share cells. Each cell can belong to one region only, otherwise the result depends on the order the regions are computed in.";
                case UpdateSeriesShared:
                    return "The updating flow data series of one region also feeds boundaries of another region, so the regions cannot be balanced independently.";
                case NoRegionWithLevel:
                    return "No region has a control water level loaded.";
                case LevelGap:
                    return "The control water level has no valid value within the averaging window at an interval end. Fill the gap or widen the averaging window.";
                case LevelTooShort:
                    return "The control water level data do not cover the balance period (up to the end of its last interval). Shorten the period or extend the level data.";
                default:
                    return "There is something wrong with the configuration.";
            }
        }
    }

    /// <summary>A rate series over a time window, for the water balance.</summary>
    public sealed class SurfaceFluxSeries
    {
        /// <summary>
        /// Each access builds a new instance, so the mutable integration cursor is never shared
        /// between users. Its empty arrays make Integrate return 0.
        /// </summary>
        public static SurfaceFluxSeries Zero
        {
            get { return new SurfaceFluxSeries(Array.Empty<double>(), Array.Empty<double>()); }
        }

        /// <summary>
        /// The arrays are stored as given. Times must be ascending for the forward scans in
        /// Integrate. FromOutput passes false for overWetArea.
        /// </summary>
        public SurfaceFluxSeries(double[] times, double[] rates, bool overWetArea = true)
        {
            m_times = times;
            m_rates = rates;
            OverWetArea = overWetArea;
        }

        public double[] Times
        {
            get { return m_times; }
        }

        public double[] Rates
        {
            get { return m_rates; }
        }

        /// <summary>Whether the rate is filled over the wet area.</summary>
        public bool OverWetArea { get; }

        /// <summary>The rate integrated from t1 to t2 with the trapezoid rule.</summary>
        public double Integrate(double t1, double t2)
        {
            int count = m_times.Length;
            // No data, or a window with zero or negative length, integrates to 0. This also
            // guarantees ValueAt always finds at least one rate.
            if (count == 0 || t2 <= t1)
            {
                return 0;
            }

            // Successive windows that move forward resume the scan where the last one started. A
            // window that starts before the point just behind the cursor restarts from index 0
            // instead.
            if (m_cursor > 0 && m_times[m_cursor - 1] > t1)
            {
                m_cursor = 0;// the window moved back, search from the start
            }
            // j is the first data point strictly after t1, and the cursor is saved there for the
            // next call.
            int j = FirstAfter(t1, m_cursor);
            m_cursor = j;

            double sum = 0, left = t1;
            // The rate at t1 is interpolated between points j−1 and j, or held at the first or
            // last rate outside the data.
            double value = ValueAt(t1, j);
            // Adds one trapezoid per data point strictly inside the window, each running from the
            // previous point (or t1) to that point.
            for (; j < count && m_times[j] < t2; j++)
            {
                sum += 0.5 * (value + m_rates[j]) * (m_times[j] - left);
                left = m_times[j];
                value = m_rates[j];
            }
            // Closes the window with a trapezoid up to t2, using the rate interpolated at t2.
            sum += 0.5 * (value + ValueAt(t2, FirstAfter(t2, j))) * (t2 - left);

            // The times are in days, and 86400 converts the integral to seconds. For example,
            // times {0, 1}, rates {2, 4} and window 0.25–0.75 give rates 2.5 and 3.5 at the
            // bounds, 0.5·6·0.5 = 1.5, and 129600 after scaling.
            return 86400.0 * sum;
        }

        /// <summary>Index of the first data point after t.</summary>
        private int FirstAfter(double t, int start)
        {
            // A linear scan from start. Starting at the cursor avoids rescanning earlier points on
            // forward-moving windows.
            int i = start;
            while (i < m_times.Length && m_times[i] <= t)
            {
                i++;
            }
            return i;
        }

        /// <summary>The rate at a time between the data points.</summary>
        private double ValueAt(double t, int j)
        {
            int count = m_times.Length;
            // Before the first point the first rate is held, and after the last point the last
            // rate is held.
            if (j <= 0)
            {
                return m_rates[0];
            }
            if (j >= count)
            {
                return m_rates[count - 1];
            }

            // Linear interpolation. For example, t = 0.75 between rates 2 at 0 and 4 at 1 gives
            // 3.5.
            double fraction = (t - m_times[j - 1]) / (m_times[j] - m_times[j - 1]);
            return m_rates[j - 1] + fraction * (m_rates[j] - m_rates[j - 1]);
        }

        private readonly double[] m_times;
        private readonly double[] m_rates;
        private int m_cursor;    // where the last integration started
    }

    /// <summary>Computes EFDC+ surface fluxes over a time window, for use by the water balance tools.</summary>
    public static class SurfaceFluxes
    {
        /// <summary>
        /// Column indices of rainfall and evaporation in the ASER values.
        /// </summary>
        private const int ASER_RAIN = 3;// columns in AtmosphericDataSeries.Values
        private const int ASER_EVAP = 4;
        /// <summary>
        /// Tolerance allowed when checking that the output covers the balance period.
        /// </summary>
        private const double TimeTolerance = 1.0 / 1440;// one minute, in days

        /// <summary>The model control option for the evaporative losses.</summary>
        public static int EvaporationOption(EFDC.Model model)
        {
            return model.TempModule.ControlData.EvaporativeLosses.Option;
        }

        private static bool HasAser(EFDC.Model model)
        {
            return model.AtmModule != null && model.AtmModule.Enabled
                && model.AtmModule.ASER != null && model.AtmModule.ASER.Count > 0;
        }

        /// <summary>Whether the evaporation has to be read from the model output.</summary>
        public static bool EvaporationFromOutput(EFDC.Model model)
        {
            // Only with ASER data present and option 2 or higher is evaporation read from
            // EE_WC.OUT.
            return HasAser(model) && EvaporationOption(model) >= 2;
        }

        /// <summary>Rainfall rates per region. Zero where the model has none.</summary>
        public static SurfaceFluxSeries[] Rainfall(EFDC.Model model, double timeBegin, double timeEnd,
                                                   System.Collections.Generic.IReadOnlyList<BalanceRegion> regions)
        {
            // Rainfall comes from ASER for every option above 0, including the options that take
            // evaporation from the output.
            if (!HasAser(model) || EvaporationOption(model) == 0)
            {
                return ZeroSeries(regions.Count);
            }

            return FromAser(model, timeBegin, timeEnd, ASER_RAIN, regions);
        }

        /// <summary>
        /// Evaporation rates per region and an error code (0 when OK):
        /// from ASER.INP, from the model output, or none.
        /// </summary>
        public static SurfaceFluxSeries[] Evaporation(EFDC.Model model, double timeBegin, double timeEnd,
                                                      System.Collections.Generic.IReadOnlyList<BalanceRegion> regions, out int error)
        {
            // Set first, so the zero and ASER paths report success. Only FromOutput sets a code,
            // and it then returns null.
            error = 0;
            if (!HasAser(model) || EvaporationOption(model) == 0)
            {
                return ZeroSeries(regions.Count);
            }

            if (EvaporationOption(model) == 1)
            {
                return FromAser(model, timeBegin, timeEnd, ASER_EVAP, regions);
            }

            return FromOutput(model, timeBegin, timeEnd, regions, out error);
        }

        /// <summary>Zero rates for each region.</summary>
        private static SurfaceFluxSeries[] ZeroSeries(int count)
        {
            SurfaceFluxSeries[] result = new SurfaceFluxSeries[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = SurfaceFluxSeries.Zero;
            }
            return result;
        }

        /// <summary>The ASER.INP rate per region at the data times inside the window and at the window bounds.</summary>
        private static SurfaceFluxSeries[] FromAser(EFDC.Model model, double timeBegin, double timeEnd, int column,
                                                    System.Collections.Generic.IReadOnlyList<BalanceRegion> regions)
        {
            System.Collections.Generic.List<EFDC.BoundaryConditions.AtmosphericDataSeries> rows = model.AtmModule.ASER;
            // The sorted set removes duplicate times and orders them. The bounds are always
            // present, and station times are added only when strictly inside the window.
            System.Collections.Generic.SortedSet<double> timeSet = new System.Collections.Generic.SortedSet<double> {timeBegin, timeEnd};
            foreach (EFDC.BoundaryConditions.AtmosphericDataSeries series in rows)
            {
                for (int i = 0; i < series.RowCnt; i++)
                {
                    if (series.Times[i] > timeBegin && series.Times[i] < timeEnd)
                    {
                        timeSet.Add(series.Times[i]);
                    }
                }
            }
            double[] times = System.Linq.Enumerable.ToArray(timeSet);

            // The atmosphere block of each time is found once and shared by all regions.
            int[] blocks = new int[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                blocks[i] = MapBlock(model, times[i]);
            }

            SurfaceFluxSeries[] result = new SurfaceFluxSeries[regions.Count];
            for (int r = 0; r < regions.Count; r++)
            {
                // Each region gets its own station shares per block, because the weight maps
                // depend on which cells it holds.
                double[][] shares = StationShares(model, rows.Count, regions[r].CellIndices);
                double[] rates = new double[times.Length];
                for (int i = 0; i < times.Length; i++)
                {
                    double[] share = shares[blocks[i]];
                    double sum = 0;
                    for (int k = 0; k < rows.Count; k++)
                    {
                        // Stations that cover none of the region in this block are skipped.
                        if (share[k] == 0)
                        {
                            continue;
                        }

                        EFDC.BoundaryConditions.AtmosphericDataSeries series = rows[k];
                        double factor = column == ASER_RAIN ? series.RAINCVT : series.EVAPCVT;
                        // Each station's value is interpolated at the time, converted by its rain
                        // or evaporation factor, and weighted by its share. For example, shares
                        // 0.75 and 0.25 with rates 4 and 8 give 5.
                        sum += share[k] * factor * ValueAt(series, column, times[i]);
                    }
                    rates[i] = sum;
                }
                // All regions share the same times array.
                result[r] = new SurfaceFluxSeries(times, rates);
            }
            return result;
        }

        /// <summary>Share of the region's area covered by each station per atmosphere block, from the weight maps. One block for a single station.</summary>
        private static double[][] StationShares(EFDC.Model model, int stationCount, int[] cellIdx)
        {
            // The weight map is read only with more than one station. A single station ends up in
            // one block with share 1 through the even-split fallback below.
            EFDC.EFDC_Weight map = stationCount > 1 ? model.AtmModule.AtmMap : null;
            int blockCount = map != null ? Math.Max(map.TimeCount, 1) : 1;
            double[][] shares = new double[blockCount][];
            System.Collections.Generic.List<Cell> cells = model.Grid.Cells;
            for (int block = 0; block < blockCount; block++)
            {
                shares[block] = new double[stationCount];
                double total = 0;
                if (map != null)
                {
                    for (int k = 0; k < stationCount; k++)
                    {
                        // Stations are numbered from 1 in the weight map. A station with no
                        // weights keeps a zero share.
                        float[] weights = map.Weights(block, k + 1);
                        if (weights == null)
                        {
                            continue;
                        }
                        double area = 0;
                        foreach (int i in cellIdx)
                        {
                            // Cell indices beyond the weight array are ignored. Each weight is
                            // scaled by the cell area DX·DY.
                            if (i < weights.Length)
                            {
                                area += weights[i] * (double) cells[i].DX * cells[i].DY;
                            }
                        }
                        shares[block][k] = area;
                        total += area;
                    }
                }
                for (int k = 0; k < stationCount; k++)
                {
                    // Normalises the shares to sum to 1. For example, areas 300 and 100 give 0.75
                    // and 0.25. With no covered area, every station gets an equal share.
                    shares[block][k] = total > 0 ? shares[block][k] / total : 1.0 / stationCount;
                }
            }
            return shares;
        }

        /// <summary>The atmosphere block in force at a time.</summary>
        private static int MapBlock(EFDC.Model model, double t)
        {
            // Without several ASER stations or a multi-block map, everything uses block 0.
            EFDC.EFDC_Weight map = model.AtmModule.NASER > 1 ? model.AtmModule.AtmMap : null;
            if (map == null || map.TimeCount <= 1 || map.Times == null)
            {
                return 0;
            }

            for (int i = 0; i < map.TimeCount; i++)
            {
                // Returns the first block whose Times[1, i] entry is at or after t. Times past
                // every block fall into the last block.
                if (t <= map.Times[1, i])
                {
                    return i;
                }
            }
            return map.TimeCount - 1;
        }

        /// <summary>A row of a data series, linearly interpolated, held at the ends.</summary>
        private static double ValueAt(EFDC.BoundaryConditions.DataSeries s, int col, double t)
        {
            int rows = s.RowCnt;
            // No rows, or a column beyond ColCnt, give 0.
            if (rows < 1 || col >= s.ColCnt)
            {
                return 0;
            }
            if (t <= s.Times[0])
            {
                return s.Values[0, col];
            }
            if (t >= s.Times[rows - 1])
            {
                return s.Values[rows - 1, col];
            }

            // An exact time match returns its row. Otherwise the complement is the index of the
            // first later time, which is at least 1 here because t lies strictly between the first
            // and last times.
            int j = Array.BinarySearch(s.Times, 0, rows, t);
            if (j >= 0)
            {
                return s.Values[j, col];
            }
            j = ~j;
            // For example, t = 1.5 between value 10 at 1 and value 20 at 2 gives 15.
            double fraction = (t - s.Times[j - 1]) / (s.Times[j] - s.Times[j - 1]);
            return s.Values[j - 1, col] + fraction * (s.Values[j, col] - s.Values[j - 1, col]);
        }

        /// <summary>The area-weighted mean rate per region, from the EE_WC.OUT evaporation over the balance period.</summary>
        private static SurfaceFluxSeries[] FromOutput(EFDC.Model model, double timeBegin, double timeEnd,
                                                      System.Collections.Generic.IReadOnlyList<BalanceRegion> regions, out int error)
        {
            error = 0;
            EFDC.EFDC_Results results = model.Results;
            OutputWC output = results != null ? results.OutputWC : null;
            // Missing output, output not ready, or no evaporation item all give
            // NoEvaporationOutput and a null result.
            if (output == null || !results.IsOutputWCReady || !output.Items.ContainsKey(Parameters.Evaporation))
            {
                error = WaterBalanceError.NoEvaporationOutput;
                return null;
            }

            double[] times = results.GetTimes(output, false);
            // Needs at least two snapshots, covering the period to within one minute at each end.
            // For example, output starting at 10.0005 still covers a begin of 10.
            if (times == null || times.Length < 2 || times[0] > timeBegin + TimeTolerance || times[times.Length - 1] < timeEnd - TimeTolerance)
            {
                error = WaterBalanceError.EvaporationOutputTooShort;
                return null;
            }

            // first is the last snapshot at or before timeBegin, and last is the first snapshot at
            // or after timeEnd. The series therefore brackets the window, for example times 0–3
            // with window 0.5–2.5 keep 0 to 3.
            int first = 0;
            while (first + 1 < times.Length && times[first + 1] <= timeBegin)
            {
                first++;
            }
            int last = times.Length - 1;
            while (last - 1 >= 0 && times[last - 1] >= timeEnd)
            {
                last--;
            }
            System.Collections.Generic.List<Cell> cells = model.Grid.Cells;
            int count = last - first + 1;
            double[] outTimes = new double[count];
            double[][] rates = new double[regions.Count][];
            for (int r = 0; r < regions.Count; r++)
            {
                rates[r] = new double[count];
            }

            // The output is opened only if it was closed, and the finally block closes it again
            // even when a read throws.
            bool wasOpened = output.IsOpened;
            if (!wasOpened)
            {
                output.Open(false);
            }
            try
            {
                for (int t = 0; t < count; t++)
                {
                    outTimes[t] = times[first + t];
                    float[][][] data = output.ReadData(Parameters.Evaporation, first + t);
                    // A missing snapshot leaves zero rates at that time for every region, but its
                    // time is still recorded.
                    if (data == null || data.Length == 0 || data[0] == null)
                    {
                        continue;
                    }

                    float[][] block = data[0];
                    for (int r = 0; r < regions.Count; r++)
                    {
                        // Regions without a positive area keep zero rates, which avoids a division
                        // by zero.
                        if (regions[r].Area <= 0)
                        {
                            continue;
                        }

                        double sum = 0;
                        foreach (int i in regions[r].CellIndices)
                        {
                            if (i >= block.Length || block[i] == null || block[i].Length == 0)
                            {
                                continue;
                            }

                            // Takes the first value of each cell, weighted by DX·DY. NaN cells are
                            // skipped but the region's full area is still the divisor. For
                            // example, two 100 m² cells at 2 and 4 in a 200 m² region give 3.
                            float value = block[i][0];
                            if (!float.IsNaN(value))
                            {
                                sum += value * cells[i].DX * cells[i].DY;
                            }
                        }
                        rates[r][t] = sum / regions[r].Area;
                    }
                }
            }
            finally
            {
                if (!wasOpened)
                {
                    output.Close();
                }
            }

            SurfaceFluxSeries[] result = new SurfaceFluxSeries[regions.Count];
            for (int r = 0; r < regions.Count; r++)
            {
                // Output-based series are flagged as not over the wet area, and all regions share
                // the same time array.
                result[r] = new SurfaceFluxSeries(outTimes, rates[r], false);
            }
            return result;
        }

        /// <summary>A short text of the evaporation source, for the output dialogs and reports.</summary>
        public static string EvaporationSource(EFDC.Model model)
        {
            // Follows the same branching as Evaporation, so the text matches the source actually
            // used.
            if (!HasAser(model))
            {
                return "None (no ASER data)";
            }
            switch (EvaporationOption(model))
            {
                case 0:
                    return "None (option ignores rainfall and evaporation)";
                case 1:
                    return "ASER.INP";
                default:
                    return "Computed by EFDC+, read from EE_WC.OUT";
            }
        }
    }
}
