/*
 * Holds one station's time series as a list of DataPoint records, where X is a day offset from
 * BaseDate and each point carries one or more value columns. It also loads, interpolates, exports
 * and compares these series. File parsing (ReadTimeSeriesFile, BindingData, getValues) and model
 * extraction (LoadModel, LoadModelHF) both end in the AddPoint overloads, which apply Scale and
 * Shift and track the running extremes. Interpolation, Interpolate_Array, Average, ErrorStatistics
 * and the static CombineSeries methods then read the stored points, and most of them assume X
 * ascends. Rank, NoData and BaseDate are shared state that parsing, export and averaging read for
 * every point, so they must be set before those calls.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Common.Serialization;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Functions;
using EVRALIX.EFDC.Input_File_Dialog;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Time Series Class
    /// </summary>
    public class TimeSeriesData
    {
        /// <summary>
        /// 0: One Row data (2 columns)
        /// 1: One Row data (more than 2 columns)
        /// 2: rank
        /// </summary>
        public int Type;

        /// <summary>
        /// Time Series Name (station name)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Time Series Data
        /// (0 column contains time as OADate value: double)
        /// (1st column contains data)
        /// </summary>
        public List<DataPoint> Data = new List<DataPoint>();

        /// <summary>
        /// Base date for 0 column
        /// </summary>
        public DateTime BaseDate;

        /// <summary>
        /// Returns the number of points in the data series
        /// </summary>
        public int Count
        {
            get
            {
                // Data is a public field that callers may replace or set to null, so the count
                // guards against null instead of assuming the list built by the constructors.
                if (Data == null)
                    return 0;
                else
                    return Data.Count;
            }
        }

        /// <summary>
        /// These four statistics are plain settable properties; nothing in this class computes or
        /// reads them.
        /// </summary>
        public double Mean { get; set; }
        public double StdEv { get; set; }
        public double Correl { get; set; }
        public double CRMSD { get; set; }

        /// <summary>
        /// Running extremes of the stored, already scaled values, updated only inside the AddPoint
        /// overloads. Series whose Data list is assigned directly, as the CombineSeries methods do,
        /// keep these at NaN, so ValueMin and ValueMax report NaN for them.
        /// </summary>
        protected double m_min = double.NaN;
        protected double m_max = double.NaN;

        /// <summary>
        /// Time Tolerance in minutes to be used when searching for data with times
        /// </summary>
        public float TimeTol = 5;

        /// <summary>
        /// Exporting Line / marker configuration to chart
        /// </summary>
        public Color LineColor;

        /// <summary>
        /// Together with LineColor these are chart style settings; the constructors default them to
        /// a size 9 circle, width 1 and a transparent fill, and ExportToFile writes Width and
        /// Symbol into the file header.
        /// </summary>
        public SymbolObject Symbol;
        public int Width;
        public Brush Fill;

        /// <summary>
        /// Scaling factor used to convert model values (X, this[*].Y)
        /// </summary>
        public double Scale = 1, Shift = 0;

        /// <summary>
        /// This only applies for multiple column data
        /// </summary>
        public float NoData = -999;
        /// <summary>
        /// Number of value columns per point. getValues reads at most Rank values from a line,
        /// while ExportToFile and Average read exactly Rank values from every point, so points must
        /// hold at least this many values. ReadTimeSeriesFile overwrites it from a $DataColumns
        /// header.
        /// </summary>
        public int Rank = 1;
        /// <summary>
        /// Names of the value columns; ExportToFile writes them after a leading "Time" header only
        /// when this is not null.
        /// </summary>
        public string[] Columns;

        // Calibration settings
        public ComparisonType CalibType = 0;
        /// <summary>
        /// Multiplier applied to model values in ErrorStatistics only when CalibType is
        /// ComparisonType.FX; it defaults to 0.
        /// </summary>
        public double Mult;

        /// <summary>
        /// Basic constructor
        /// </summary>
        public TimeSeriesData()
        {
            // Sets the same defaults as the dated constructor but leaves BaseDate at
            // default(DateTime), so X offsets are counted from DateTime.MinValue until BaseDate is
            // assigned or read from a file header.
            Name = "";
            this.Type = 0;

            this.Data = new List<DataPoint>();
            m_min = double.NaN;
            m_max = double.NaN;

            LineColor = Color.Blue;

            Symbol = new SymbolObject();
            Symbol.Style = SymbolStyle.Circle;
            Symbol.Size = 9;
            Width = 1;
            Fill = new SolidBrush(Color.Transparent);
        }

        /// <summary>
        /// Constructor with baseDate set
        /// </summary>
        /// <param name="basedate"></param>
        public TimeSeriesData(DateTime basedate)
        {
            Name = "";
            this.Type = 0;

            this.Data = new List<DataPoint>();
            m_min = double.NaN;
            m_max = double.NaN;
            // Every X stored afterwards is read as days after this date, so changing BaseDate
            // later shifts the whole series in calendar time without touching Data.
            BaseDate = basedate;

            LineColor = Color.Blue;

            Symbol = new SymbolObject();
            Symbol.Style = SymbolStyle.Circle;
            Symbol.Size = 9;
            Width = 1;
            Fill = new SolidBrush(Color.Transparent);
        }

        public DateTime TimeMin
        {
            get
            {
                // TimeMin takes the first point and TimeMax the last, so both are only the true
                // extent when points were added in ascending X order; an empty series reports
                // BaseDate for both.
                if (Data.Count > 0)
                    return BaseDate.AddDays(Data[0].X);
                else
                    return BaseDate;
            }
        }

        public DateTime TimeMax
        {
            get
            {
                if (Data.Count > 0)
                    return BaseDate.AddDays(Data[Data.Count - 1].X);
                else
                    return BaseDate;
            }
        }

        /// <summary>
        /// Returns the minimum value or Double.NaN if the collection is empty
        /// (or only contains NaN values)
        /// </summary>
        public double ValueMin
        {
            get
            {
                // The empty check comes first so that extremes left over from points later removed
                // from Data are not reported.
                if (Data.Count <= 0)
                    return Double.NaN;
                else
                    return m_min;
            }
        }

        /// <summary>
        /// Returns the maximum value or Double.NaN if the collection is empty
        /// (or only contains NaN values)
        /// </summary>
        public double ValueMax
        {
            get
            {
                if (Data.Count <= 0)
                    return Double.NaN;
                else
                    return m_max;
            }
        }

        public TimeSeriesData LBound
        {
            get
            {
                // Builds a new series from each point's Z value, but only when the first point
                // reports a Rank of at least 2. The new series has Scale 1 and Shift 0, so the
                // values pass through AddPoint unchanged, and NaN Z values stay NaN.
                if (Data == null || Data.Count == 0 || Data[0].Rank < 2) return null;
                TimeSeriesData res = new TimeSeriesData(BaseDate);
                foreach (DataPoint pt in Data)
                {
                    res.AddPoint(pt.X, pt.Z);
                }
                return res;
            }
        }

        public TimeSeriesData UBound
        {
            get
            {
                // Same as LBound but reads each point's W value and needs the first point's Rank
                // to be at least 3.
                if (Data == null || Data.Count == 0 || Data[0].Rank < 3) return null;
                TimeSeriesData res = new TimeSeriesData(BaseDate);
                foreach (DataPoint pt in Data)
                {
                    res.AddPoint(pt.X, pt.W);
                }
                return res;
            }
        }

        /// <summary>
        /// Adds a new data point to the end of the series
        /// Note: Points must be entered in order by X-value.
        /// </summary>
        /// <param name="time">X-value</param>
        /// <param name="value">Y-value</param>
        public void AddPoint(double time, double value)
        {
            // Points are appended and never sorted, so callers must add them in ascending X, since
            // TimeMin, TimeMax and the interpolators rely on that order.
            double t = time;
            double v = double.NaN;

            if (!double.IsNaN(value))
            {
                // The stored value is value * Scale + Shift; for example 10 with Scale 2 and Shift
                // 1 stores 21. A NaN input is stored as NaN and leaves m_min and m_max untouched.
                v = value * Scale + Shift;

                // The Data.Count == 0 test makes the first non-NaN point seed the extremes even if
                // m_min and m_max still hold values from earlier use of the object.
                if (m_min > v || Data.Count == 0 || double.IsNaN(m_min))
                    m_min = v;

                if (m_max < v || Data.Count == 0 || double.IsNaN(m_max))
                    m_max = v;
            }

            Data.Add(new DataPoint(t, v));
        }

        /// <summary>
        /// Adding data with multiple columns
        /// </summary>
        /// <param name="time"></param>
        /// <param name="values"></param>
        public void AddPoint(double time, float[] values)
        {
            // A null values array yields a point with a zero-length value array instead of
            // throwing.
            int n = (values != null ? values.Length : 0);
            double t = time;

            float[] v = new float[n];
            for (int k = 0; k < n; k++)
            {
                // Each column is scaled with the same Scale and Shift and then narrowed to float.
                // Only non-NaN results are compared against the running extremes.
                v[k] = (float)(values[k] * Scale + Shift);
                if (!float.IsNaN(v[k]))
                {
                    if (m_min > v[k] || Data.Count == 0 || double.IsNaN(m_min))
                        m_min = v[k];

                    if (m_max < v[k] || Data.Count == 0 || double.IsNaN(m_max))
                        m_max = v[k];
                }
            }

            Data.Add(new DataPoint(t, v));
        }

        /// <summary>
        /// Adding data using DateTime values
        /// </summary>
        /// <param name="time"></param>
        /// <param name="value"></param>
        public void AddPoint(DateTime time, double value)
        {
            // Converts the date to a day offset through OADate values. For example, noon one day
            // after a midnight BaseDate gives 1.5, which then goes through the scalar AddPoint.
            double v = time.ToOADate() - BaseDate.ToOADate();
            AddPoint(v, value);
        }

        /// <summary>
        /// Returns the time series as an array of DateTime values
        /// </summary>
        /// <returns></returns>
        public DateTime[] TimeValues()
        {
            // Reverses the X offset into calendar dates. The CombineSeries methods use this to
            // match times between series that may have different BaseDate values.
            int n = Data.Count;
            DateTime[] res = new DateTime[n];
            for (int k = 0; k < n; k++)
                res[k] = BaseDate.AddDays(Data[k].X);
            return res;
        }

        /// <summary>
        /// Returns the X time series as an array of double values
        /// </summary>
        /// <returns></returns>
        public double[] XValues()
        {
            // Copies X offsets unchanged, still relative to BaseDate.
            int n = Data.Count;
            double[] res = new double[n];
            for (int k = 0; k < n; k++)
                res[k] = (double)(Data[k].X);
            return res;
        }

        /// <summary>
        /// Returns the Y time series as an array of double values
        /// </summary>
        /// <returns></returns>
        public float[] YValues(int colId)
        {
            // A point whose value array is too short for colId gives NaN at that position instead
            // of throwing, so rows of uneven width can still be read column by column.
            int n = Data.Count;
            float[] res = new float[n];
            for (int k = 0; k < n; k++)
                res[k] = colId >= 0 && colId < Data[k].Values.Length ? (float)(Data[k].Values[colId]) : (float)float.NaN;
            return res;
        }

        /// <summary>
        /// Parsing data from SRT/CSV/TSV format single line data
        /// </summary>
        /// <param name="strData"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeEnd"></param>
        /// <param name="d0"></param>
        /// <param name="timeFmt"></param>
        /// <returns></returns>
        private bool BindingData(string strData, DateTime d0, string timeFmt, double timeBegin = -1, double timeEnd = -1, bool isEntire = false)
        {
            // Parses one text line into a time offset t in days after d0 and up to Rank values,
            // then appends them with AddPoint when the time window allows it. It returns false for
            // a null line, for a line with fewer than two tokens, and when a parsed time lies
            // beyond timeEnd. ReadTimeSeriesFile uses the false result to stop reading a counted
            // block.
            DateTime dt;
            bool valid = false;

            string[] items;
            string strTime;

            double t = 0;
            float[] v = null;

            //Determine the minimum length of strData to contain Date/Time Information
            int FormatLength = timeFmt.Length;
            if (strData == null) return false;
            strData = strData.Trim();
            // Tokens are split on any run of whitespace and commas, so "1.5, 3.2\t4" gives the
            // three tokens "1.5", "3.2" and "4".
            items = System.Text.RegularExpressions.Regex.Split(strData, "[\\s,]+");
            int itemsLength = items.Length;
            if (itemsLength < 2)
                return false;

            valid = true;
            // When a $TimeFormat was given, the first FormatLength characters are treated as a
            // fixed-width time prefix and parsed exactly with the invariant culture. The remainder
            // is re-split, and every token from the first one onwards is a value. If the exact
            // parse fails, valid becomes false and the line is not added.
            if (FormatLength > 0 && strData.Length > FormatLength)
            {
                //Get the date/time column based on the timeFmt value
                strTime = strData.Substring(0, FormatLength);
                strData = strData.Substring(FormatLength).Trim();
                items = System.Text.RegularExpressions.Regex.Split(strData, "[\\s,]+");
                valid = DateTime.TryParseExact(strTime, timeFmt, System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
                if (valid)
                    t = dt.Subtract(d0).TotalDays;

                // Retrieve the other column values starting from the first column
                v = getValues(items, 0);
            }
            else
            {
                // Without a format, three line shapes are tried in order. In the first, the second
                // token contains ':', so the date and clock are two tokens and the values start at
                // the third token. In the second, the first token is a date on its own. In the
                // third, the first token is already a day number. TryParse here uses the current
                // culture.
                if (items.Length >= 2 && items[1].IndexOf(':') > 0)
                {
                    // A short clock such as "12:30" (five characters) becomes "12:30:00" before
                    // the date and clock tokens are joined with a space.
                    if (items[1].Length < 6) items[1] += ":00";
                    strTime = String.Join(" ", items.Take<string>(2));
                    valid = DateTime.TryParse(strTime, out dt);
                    if (valid)
                        t = dt.Subtract(d0).TotalDays;
                    v = getValues(items, 2);
                }
                else if (items[0].IndexOf('/') > 0 || items[0].IndexOf('-') != items[0].LastIndexOf('-'))
                {
                    valid = DateTime.TryParse(items[0], out dt);
                    if (valid)
                        t = dt.Subtract(d0).TotalDays;
                    v = getValues(items, 1);
                }
                else if (itemsLength > 1)
                {
                    // A plain numeric time is used as a day offset as it stands; d0 is not applied
                    // to it.
                    valid = double.TryParse(items[0], out t);
                    v = getValues(items, 1);
                }
            }

            if (valid)
            {
                // Both bounds at -1 means no window, and every valid line is added. Otherwise both
                // bounds must be set and t must lie inside them inclusive. If only one bound is
                // given, nothing is added, and -1 itself cannot serve as a real bound.
                if ((timeBegin == -1 && timeEnd == -1) ||
                    (timeBegin != -1 && timeEnd != -1
                        && t >= timeBegin && t <= timeEnd && v != null))
                {
                    AddPoint(t, v);
                }

                // A time past timeEnd makes the method return false even though the point was not
                // added, which lets a caller stop once the window has been passed.
                if (timeEnd != -1 && t > timeEnd)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the values excluding the first items
        /// </summary>
        /// <param name="items">all items</param>
        /// <param name="skip">skip of first items</param>
        /// <returns></returns>
        private float[] getValues(string[] items, int skip)
        {
            // The count is the smaller of Rank and the remaining tokens, so short lines yield
            // fewer than Rank values and extra tokens are dropped. For example, with Rank 2,
            // NoData -999 and tokens "t", "3.5", "-999", "7" with skip 1, the result is [3.5,
            // NaN].
            int n = Math.Min(Rank, items.Length - skip);

            float[] values = new float[n];
            for (int k = 0; k < n; k++)
            {
                // float.TryParse writes 0 on failure, so an unparseable token becomes 0 rather
                // than NaN.
                float.TryParse(items[k + skip].Trim(), out values[k]);
                // Values equal to NoData become NaN; AddPoint then leaves them out of the
                // extremes.
                if (values[k] == this.NoData)
                    values[k] = float.NaN;
            }
            return values;
        }

        /// <summary>
        /// Exports the time series into a SRT file
        /// </summary>
        /// <param name="fileName"></param>
        public void ExportToFile(string fileName)
        {
            // Writes '*' comment lines and '$' header lines, then one tab-separated row per point:
            // X in days followed by Rank values. ReadTimeSeriesFile parses $BaseDate, $NoData and
            // $DataColumns back from these headers and skips the others. Numbers are formatted
            // with the current culture.
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.WriteLine("* Exported from EEMS at {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                sw.WriteLine("* {0}", Name);
                sw.WriteLine("$Format=2.0");
                // The reader takes exactly ten characters after "$BaseDate=", which matches this
                // yyyy-MM-dd layout.
                sw.WriteLine("$BaseDate={0:yyyy-MM-dd}", this.BaseDate);
                sw.WriteLine("$NoData={0}", this.NoData);
                sw.WriteLine("$LineStyle={0},{1:x8}", this.Width, LineColor.ToArgb());
                sw.WriteLine("$MarkerStyle={0}", this.Symbol);
                sw.WriteLine("$DataRows={0}", this.Data.Count);
                // Written before the data rows so that a reader sets Rank before any row is
                // parsed.
                sw.WriteLine("$DataColumns={0}", Rank);

                if (Columns != null)
                    sw.WriteLine("$ColumnHeaders=Time,{0}", String.Join(",", Columns));


                for (int i = 0; i < Data.Count; i++)
                {
                    sw.Write("{0}", Data[i].X);
                    for (int k = 0; k < Rank; k++)
                    {
                        // NaN is written as NoData; on reading, getValues turns NoData back into
                        // NaN.
                        float v = !float.IsNaN(Data[i].Values[k]) ? Data[i].Values[k] : NoData;
                        sw.Write("\t{0}", v);
                    }
                    sw.WriteLine();
                }
            }
        }

        /// <summary>
        /// Evaluate the average value (scalar or vector) from current time
        /// </summary>
        /// <param name="time"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        public float[] Average(double time, double duration)
        {
            // Averages over a window of width duration centred on time. It adds the interpolated
            // values at both window edges to every stored point strictly inside the window, then
            // divides each column by that count. For example, time 10 and duration 2 give edges 9
            // and 11; with stored points at 9.5 and 10.5, n is 4.
            double T0 = time - duration / 2;
            double T1 = time + duration / 2;
            float[] values;

            float[] avg = new float[Rank];
            Array.Clear(avg, 0, Rank);
            int n = 0;
            // Interpolation returns null only when Data is null. Outside the data range it returns
            // a NaN-filled array that still passes this check, so an edge beyond the series makes
            // the average NaN.
            values = Interpolation(T0);
            if (values != null)
            {
                for (int i = 0; i < Rank; i++)
                {
                    avg[i] += values[i];
                }
                n++;
            }

            values = Interpolation(T1);
            if (values != null)
            {
                for (int i = 0; i < Rank; i++)
                {
                    avg[i] += values[i];
                }
                n++;
            }

            // The strict comparisons keep points lying exactly on an edge from being counted
            // twice, once as stored and once as interpolated.
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].X > T0 && Data[i].X < T1)
                {
                    for (int k = 0; k < Rank; k++)
                    {
                        avg[k] += Data[i].Values[k];
                    }
                    n++;
                }
            }

            for (int k = 0; k < Rank; k++)
                avg[k] /= n;

            return avg;
        }

        /// <summary>
        /// Perform linear interpolation using DateTime value
        /// </summary>
        /// <param name="time"></param>
        /// <param name="IsExtrapolation">Flag to allow extrapolation regardless of the Time range</param>
        /// <returns></returns>
        public double Interpolation(DateTime time, bool IsExtrapolation = false)
        {
            // Scalar interpolation on each point's Y. It returns NaN for fewer than two points,
            // and for times outside TimeMin..TimeMax unless IsExtrapolation is set. With
            // extrapolation, the line through the first or last two points is extended.
            int i;
            int idx0 = 0;
            double t = time.Subtract(BaseDate).TotalDays;
            if (Data.Count < 2)
                return Double.NaN;

            if (time < TimeMin)
            {
                if (!IsExtrapolation)
                    return Double.NaN;
                else
                    idx0 = 0;
            }
            else if (time > TimeMax)
            {
                if (!IsExtrapolation)
                    return Double.NaN;
                else
                    idx0 = Data.Count - 2;
            }
            else
            {
                // A linear scan takes the first interval containing t. If none matches, for
                // example because X is not ascending, idx0 stays 0.
                for (i = 0; i < Data.Count - 1; i++)
                {
                    if (t >= Data[i].X && t <= Data[i + 1].X)
                    {
                        idx0 = i;
                        break;
                    }
                }
            }

            // Intervals shorter than 1e-9 days are treated as one instant, and the mean of the two
            // values is returned to avoid dividing by almost zero.
            double dt = Data[idx0 + 1].X - Data[idx0].X;
            if (Math.Abs(dt) < 0.000000001)
                return 0.5 * (Data[idx0 + 1].Y + Data[idx0].Y);

            // For points (1, 10) and (3, 20) and t = 2, the result is 10 + (10 / 2) * 1 = 15.
            return Data[idx0].Y + (Data[idx0 + 1].Y - Data[idx0].Y) / dt * (t - Data[idx0].X);
        }

        /// <summary>
        /// Perform linear interpolation using double time value (OADate value) using bisection to determine the data intervale for interpolation
        /// </summary>
        /// <param name="time">OADate format or model time  value</param>
        /// <returns></returns>
        public virtual float[] Interpolation(double time)
        {
            // Multi-column interpolation returning Rank values. The result is all NaN when Data
            // has fewer than two points or when time lies more than TimeTol minutes outside the
            // first or last X.
            if (Data == null) return null;
            int idx0, idx1, idx, j;
            // 1440 minutes per day, so the default 5 minutes is about 0.00347 days.
            double tol = TimeTol / 1440; // Convert minutes to  days

            double dt;

            double d = 1;
            float[] values = new float[Rank];

            // Fill no data values
            for (int j1 = 0; j1 < Rank; j1++)
                values[j1] = float.NaN;

            idx1 = Data.Count - 1;
            if (idx1 < 1)
                return values;

            idx0 = 0;
            // The tolerance widens the accepted range, so a time slightly before the first point
            // or after the last one still snaps to that point below.
            if (time < Data[idx0].X - tol || time > Data[idx1].X + tol)
                return values;  // Out of scope

            //Determine the most sensible interval using bisection
            while (idx1 - idx0 > 1)
            {
                // Bisection keeps Data[idx0].X <= time < Data[idx1].X. For five points with time
                // between X[2] and X[3], the midpoint 2 moves idx0 to 2, then the midpoint 3 moves
                // idx1 to 3, and the loop stops.
                idx = (int)Math.Floor((double)(idx0 + idx1) / 2);
                if (time >= Data[idx].X)
                    idx0 = idx;
                else
                    idx1 = idx;
            }

            dt = Data[idx1].X - Data[idx0].X;

            // A time within tolerance of a stored point returns that point's Values instead of the
            // NaN-filled buffer, so no interpolation takes place.
            if (Math.Abs(time - Data[idx0].X) <= tol)
                return Data[idx0].Values;

            if (Math.Abs(time - Data[idx1].X) <= tol)
                return Data[idx1].Values;

            // When the interval itself is no wider than the tolerance, the two points are averaged
            // column by column.
            if (Math.Abs(dt) <= tol)    // Between 2 points
            {
                for (j = 0; j < Rank; j++)
                    values[j] = (Data[idx0].Values[j] + Data[idx1].Values[j]) / 2;

                return values;
            }

            // Any exception, such as a point holding fewer than Rank values, goes to
            // GenericErrorHandler, and the partly filled buffer is returned.
            try
            {
                // d is the fraction of the way from idx0 to idx1; a time halfway between the two
                // points gives d = 0.5.
                d = (time - Data[idx0].X) / dt;
                for (j = 0; j < Rank; j++)
                    values[j] = (float)(Data[idx0].Values[j] + d * (Data[idx1].Values[j] - Data[idx0].Values[j]));

                return values;
            }
            catch (Exception e)
            {
                ErrorHelpers.Instance.GenericErrorHandler(e);
            }

            return values;
        }

        public virtual float[] Interpolation(DateTime time)
        {
            // A call with a single DateTime argument binds to this overload, not to the
            // double-returning one, because that overload would need its optional parameter filled
            // in.
            return Interpolation(time.Subtract(BaseDate).TotalDays);
        }

        /// <summary>
        /// Linear interpolation of time series values
        /// </summary>
        /// <param name="XVal"></param>
        /// <param name="iTemp">Return index of the interpolated index to improve the next functions call</param>
        /// <param name="bExtrapolate">Flag for allowing extrapolation beyond the time series limits</param>
        /// <returns></returns>
        public double Interpolate_Array(double XVal, ref int iTemp, bool bExtrapolate = false)
        {
            // Scalar interpolation on Y with a search hint held by the caller. A negative iTemp of
            // -k starts the scan at index k-1, and any other value starts it at 0. On return,
            // iTemp holds the interval index, or 1 or count when the value was clamped. Callers
            // negate it before the next call. An empty series returns NoData and resets iTemp to
            // 0; a single point returns its Y and leaves iTemp alone.
            int i = 0, iStart = 0;
            bool ascending;
            double dFrac = 0, dT, dVal = 0;

            int count = Data.Count;
            if (count < 1)
            {
                iTemp = 0;
                return NoData;
            }

            if (count == 1)
                return Data[0].Y;


            //value of iTemp has been reassigned a starting index of 1. In the last timestep, iTemp was assigned the last index so it will be assigned a starting index of 1 for this timestep
            iStart = (iTemp < 0 ? Math.Abs(iTemp) - 1 : 0);
            // Direction is judged only from the first and last X.
            ascending = Data[0].X < Data[count - 1].X;

            // A hint taken from a longer series or an earlier state can point past the end, so it
            // is reset to the start.
            if (iStart >= count) iStart = 0; //If Start is out of bounds, restart from 0.

            // Without extrapolation, times at or beyond either end clamp to that end's value. For
            // an ascending series, a time at or below X[0] returns Y[0].
            if (!bExtrapolate)
            {
                if (ascending)
                {
                    if (XVal <= Data[0].X)
                    {
                        dVal = Data[0].Y;
                        iTemp = 1; //1 index in VB
                        return dVal;
                    }
                    else if (XVal >= Data[count - 1].X)
                    {
                        dVal = Data[count - 1].Y;
                        iTemp = count; //# of entries in VB
                        return dVal;
                    }
                }
                else
                {
                    if (XVal <= Data[count - 1].X)
                    {
                        dVal = Data[count - 1].Y;
                        iTemp = 1; //1 index in VB
                        return dVal;
                    }
                    else if (XVal >= Data[0].X)
                    {
                        dVal = Data[0].Y;
                        iTemp = count; //# of entries in VB
                        return dVal;
                    }
                }
            }


            if (ascending)
            {
                // A hint that lies after XVal would skip the right interval, so the scan restarts
                // from 0; a stale hint only costs extra scanning.
                if (XVal < Data[iStart].X) iStart = 0;
                i = iStart;
                for (; i < count - 1; i++)
                {
                    // Takes the first interval containing XVal. For points (0, 2) and (2, 6) and
                    // XVal 0.5, dFrac is 0.25 and the value is 3. A zero-width interval, or an
                    // endpoint that is NaN or equal to NoData, gives NaN.
                    if (XVal >= Data[i].X && XVal <= Data[i + 1].X)
                    {
                        dT = Data[i + 1].X - Data[i].X;
                        if (dT != 0 && Data[i + 1].Y != NoData && !float.IsNaN(Data[i + 1].Y)
                                        && Data[i].Y != NoData && !float.IsNaN(Data[i].Y))
                        {
                            dFrac = (XVal - Data[i].X) / dT;
                            dVal = Data[i].Y + (Data[i + 1].Y - Data[i].Y) * dFrac;
                            break;
                        }
                        else
                        {
                            dVal = Double.NaN;
                            break;
                        }
                    }
                }
                // Reached only when the scan found no interval. Above the last X, the line through
                // the last two points is extended; below it, the final interval's line is used.
                if (i >= count - 1)
                {
                    if (XVal > Data[count - 1].X)
                        dVal = Utilities.Interpolate_Linear(XVal, Data[count - 2].X, Data[count - 2].Y, Data[count - 1].X, Data[count - 1].Y);
                    else if (XVal < Data[count - 1].X)
                    {
                        i = count - 2;
                        dT = Data[count - 1].X - Data[i].X;
                        dFrac = (XVal - Data[i].X) / dT;
                        dVal = Data[i].Y + (Data[count - 1].Y - Data[i].Y) * dFrac;
                    }
                    else
                    {
                        dVal = Utilities.Interpolate_Linear(XVal, Data[1].X, Data[1].Y, Data[2].X, Data[2].Y);
                        i = 1;
                    }
                }
            }
            else
            {
                // For a descending series, the scan starts at index 1 and takes the first point
                // with X below XVal and a non-zero gap to its predecessor, then computes from that
                // point's Y and the slope to its predecessor.
                i = 1;
                for (; i < count; i++)
                {
                    dT = Data[i].X - Data[i - 1].X;
                    if (XVal > Data[i].X && dT != 0)
                    {
                        dFrac = (Data[i].X - XVal) / dT;
                        dVal = Data[i].Y + (Data[i].Y - Data[i - 1].Y) * dFrac;
                        break;
                    }
                }
                if (i > count)
                {
                    dVal = Utilities.Interpolate_Linear(XVal, Data[count - 1].X, Data[count - 1].Y, Data[count - 2].X, Data[count - 2].Y);
                    i = count;
                }
            }

            // In the ascending case, i is the lower index of the interval used. If a caller
            // negates 4 to -4, the next call starts at index 3, one interval earlier.
            iTemp = i;
            return dVal;
        }

        /// <summary>
        /// Calculate the error statisitics by given the 'sr' comparing the value in the 'sr' with this series
        /// The 'sr' should be computed from the observed time series while this is the data series from model
        /// </summary>
        /// <param name="sr">Separate time series data to compare with this</param>
        /// <param name="optInterp">Compare also observed times outside the range of this series</param>
        /// <param name="time">Time condition</param>
        public virtual void ErrorStatistics(TimeSeriesData sr, Parameter.Parameter par, out EVRALIX.Common.TimeSeries.ErrorStat stats, bool optInterp = false, double time = double.NaN)
        {
            // Compares observations in sr against this series as the model. When only one side has
            // data, only that side's values are recorded (AddModel or AddObserved). Otherwise each
            // valid observation is paired with the model value interpolated at the observation's
            // X. The X values of the two series are compared directly, without converting between
            // their BaseDate values.
            stats = new EVRALIX.Common.TimeSeries.ErrorStat();
            if (sr == null) return;

            int cnt = sr.Data.Count;

            DateTime dt;
            double d_obs;
            double d_mod, dTime;
            double obs;
            int i;
            int hintIndex = -1;
            bool invalid = false;

            // When both series are empty, the pairing branch runs over zero observations, and
            // ComputeErrors still runs on the empty stats.
            if (sr.Data.Count == 0 && this.Data.Count > 0)
            {
                for (i = 0; i < this.Data.Count; i++)
                {
                    // In this branch obs holds this series' model values; they get the same Mult
                    // and unit conversion as the paired model values below.
                    obs = (double)this.Data[i].Y;
                    if (!double.IsNaN(obs) && obs != (double)this.NoData)
                    {
                        if (CalibType == ComparisonType.FX)
                            obs *= Mult;
                        if (par != null)
                            obs = par.ModelUnits.ConvertTo(obs, par.DisplayUnits);
                        stats.AddModel(obs, (double)this.Data[i].X);
                    }
                }
            }
            else if (sr.Data.Count > 0 && this.Data.Count == 0)
            {
                // Observed values are unit-converted but never multiplied by Mult, which applies
                // to model values only.
                for (i = 0; i < sr.Data.Count; i++)
                {
                    d_obs = sr.Data[i].Y;
                    if (!double.IsNaN(d_obs) && d_obs != (double)sr.NoData)
                    {
                        if (par != null)
                            d_obs = par.ModelUnits.ConvertTo(d_obs, par.DisplayUnits);
                        stats.AddObserved(d_obs, (double)sr.Data[i].X);
                    }
                }
            }
            else
            {
                d_mod = double.NaN;
                d_obs = double.NaN;

                // Observations with NaN or NoData in either the value or the time are skipped
                // before any interpolation.
                for (i = 0; i < sr.Data.Count; i++)
                {
                    obs = sr.Data[i].Y;
                    dTime = sr.Data[i].X;
                    invalid = double.IsNaN(obs) || double.IsNaN(dTime) || obs == sr.NoData || dTime == sr.NoData;

                    if (invalid)
                        continue;

                    // Observations outside the model's X range are used only when optInterp is
                    // set.
                    if (optInterp || this.Data.Count <= 0 || (dTime.IsBetween(this.Data[0].X, this.Data[this.Data.Count - 1].X)))
                    {
                        // Find a set of corresponding times to be compared and evaluate the error
                        dt = sr.BaseDate.AddDays(dTime);

                        d_obs = obs;

                        if (par != null)
                            d_obs = par.ModelUnits.ConvertTo(d_obs, par.DisplayUnits);


                        // Interpolation runs without extrapolation, so an out-of-range observation
                        // admitted by optInterp is paired with the nearest end value of the model.
                        // The hint is negated so that the next observation resumes the scan near
                        // this one.
                        d_mod = Interpolate_Array(dTime, ref hintIndex, false);
                        hintIndex = -hintIndex;

                        // This test uses the observed series' NoData; the test further down uses
                        // this series' NoData after Mult and unit conversion.
                        invalid = double.IsNaN(d_mod) || double.IsNaN(d_obs) || d_mod == sr.NoData || d_obs == sr.NoData;
                        if (invalid)
                            continue;

                        {
                            if (CalibType == ComparisonType.FX)
                                d_mod *= Mult;

                            if (par != null)
                                d_mod = par.ModelUnits.ConvertTo(d_mod, par.DisplayUnits);

                            if (d_obs != NoData && d_mod != NoData)
                            {
                                // When time is given, every pair is recorded at that single time
                                // instead of the observation's own X; the observation index is
                                // passed for both index arguments.
                                if (double.IsNaN(time))
                                    stats.Add(d_obs, d_mod, dTime, i, i);
                                else
                                    stats.Add(d_obs, d_mod, time, i, i);
                            }

                        }
                    }
                }
            }
            // The model series' own time span is passed as OADate values; it comes from the first
            // and last points, or BaseDate when the series is empty.
            stats.ComputeErrors(TimeMin.ToOADate(), TimeMax.ToOADate());
        }

        public void ReadFromFile(string fileName, IODiagnostic diag, double timeBegin = -1, double timeEnd = -1)
        {
            // Reads with the current BaseDate; a $BaseDate header in the file can still replace
            // it.
            this.ReadTimeSeriesFile(fileName, this.BaseDate, timeBegin, timeEnd);
        }

        /// <summary>
        /// Reads the time series from the timeseries file
        /// </summary>
        /// <param name="fileName"></param>
        public void ReadTimeSeriesFile(string fileName, DateTime? baseDate = null, double timeBegin = -1, double timeEnd = -1)
        {
            // A missing file returns quietly. Existing points are not cleared, so reading into a
            // filled series appends to it.
            if (!File.Exists(fileName))
                return;

            if (baseDate != null)
                BaseDate = baseDate.Value;

            string timeFmt = "";
            string strLine = "";

            int i, j, recnum = 0;
            string[] strItem;
            // d0 is the reference that BindingData subtracts from parsed dates; header date lines
            // update d0 and BaseDate together.
            DateTime d0 = BaseDate;

            try
            {
                // FileShare.ReadWrite lets the file be opened while another process still has it
                // open for writing.
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    i = 0;

                    while (!sr.EndOfStream)
                    {
                        strLine = sr.ReadLine();
                        strLine = strLine.Trim();
                        // Lines starting with '*', '$' or '!' are headers or comments. Only the
                        // keys below are acted on. $NoData and $DataColumns must come before the
                        // data lines, since getValues reads NoData and Rank as each line is
                        // parsed.
                        if (strLine.StartsWith("*") || strLine.StartsWith("$") || strLine.StartsWith("!"))
                        {
                            if (strLine.StartsWith("$Base_Date="))
                            {
                                // Exactly ten characters after the key are taken as the date. A
                                // shorter line throws, and the outer catch reports the error and
                                // ends the read.
                                if (DateTime.TryParse(strLine.Substring(11, 10), out d0))
                                    BaseDate = d0;
                                continue;
                            }
                            if (strLine.StartsWith("$BaseDate="))
                            {
                                if (DateTime.TryParse(strLine.Substring(10, 10), out d0))
                                    BaseDate = d0;
                                continue;
                            }
                            else if (strLine.StartsWith("$NoData="))
                            {
                                // The fallback values keep the current NoData and Rank when the
                                // header value does not parse.
                                float nodata = NoData;
                                if (float.TryParse(strLine.Substring(8).Trim(), out nodata))
                                    NoData = nodata;
                                continue;
                            }
                            else if (strLine.StartsWith("$DataColumns="))
                            {
                                int rankBackup = Rank;
                                if (int.TryParse(strLine.Substring(13).Trim(), out rankBackup))
                                    Rank = rankBackup;
                                continue;
                            }
                            else if (strLine.StartsWith("$TimeFormat="))
                            {
                                // Everything after '=' is kept untrimmed as the exact format; its
                                // length decides how many leading characters of each data line
                                // BindingData treats as time.
                                timeFmt = strLine.Substring(12);
                                continue;
                            }
                            continue;
                        }

                        // A line counts as a block header when its second token is not a number
                        // and its first token is an integer. The integer is the number of data
                        // lines that follow, and the remaining tokens become Name. For example, "3
                        // Station A" reads the next three lines as data. Any other multi-token
                        // line resets i to 0 and is parsed as data.
                        strItem = System.Text.RegularExpressions.Regex.Split(strLine.Trim(), "[\\s,]+");
                        if (strItem.Length > 1)
                        {
                            double num;
                            if (!double.TryParse(strItem[1], out num) && int.TryParse(strItem[0], out i))
                                Name = string.Join(" ", strItem.Skip(1));
                            else
                                i = 0;
                        }

                        if (i > 0)
                        {
                            // Reads up to i lines and stops early when BindingData returns false.
                            // This happens for a time past timeEnd, for a blank or one-token line,
                            // and at end of file, where ReadLine yields null.
                            for (j = 0; j < i; j++)
                            {
                                strLine = sr.ReadLine();
                                if (!BindingData(strLine, d0, timeFmt, timeBegin, timeEnd))
                                    break;
                            }
                            recnum++;
                        }
                        else
                        {
                            // incremental little by little
                            BindingData(strLine, d0, timeFmt, timeBegin, timeEnd);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any read or parse exception is reported through ShowReadWriteFileError; points
                // added before the failure stay in Data.
                CommonLib.ShowReadWriteFileError(fileName, e, true);
            }
        }

        /// <summary>
        /// Extracts the model value or values for a station's cells at a single time step and
        /// appends them at time. The station's layer, toxic, water quality, DO cutoff and ice
        /// settings are copied onto the layer first. A level object is then chosen from the layer
        /// option, and the values come from the parameter's GetTimeSeriesValues.
        /// </summary>
        public void LoadModel(EFDC_Layer lyr, Station station, Model model, double time, int timeIdx, BoundaryGroup bcgroup = null)
        {
            if (station.CellIdx == null || station.CellIdx.Length == 0)
                return;

            // The layer is changed before the null check, so a station whose parameter is gone
            // still leaves lyr.Parameter set to null.
            lyr.Parameter = station.Parameter;
            if (lyr.Parameter == null) return; // Parameter does not exist any more. Cancel TS extraction

            float[][][] values;
            int cls = station.ClsID;

            // These parameter groups ignore the station's class and always extract class 0.
            if (lyr.Parameter.Group == Group.Velocities || lyr.Parameter.Group == Group.RPEM || lyr.Parameter.Group == Group.SedimentDiagenesis)
                cls = 0;

            lyr.LayerOption = station.K;
            lyr.ToxicOption = station.SubOpt;     //Toxic Option
            lyr.WQOption = station.SubOpt;
            lyr.DOCutoff = (float)station.DOCutoff;    //DO Cutoff
            lyr.UseIce = station.UseIce;    //Consider Ice

            object pLevel = (float)station.Z;
            object level = 0f;

            lyr.Model = model;

            EVRALIX.EFDC.Parameter.Parameter par;

            par = station.Parameter;
            int paramlayer = lyr.LayerOption;

            // A layer option of 0 or more selects a layer with level 0. Options -2 and -3 use the
            // station's Z as depth from bottom or water surface elevation. Option -4 averages the
            // water column. Other negative options keep level 0.
            if (paramlayer >= 0 ) // Layer
            {
                level = 0f;
            }
            else if (paramlayer == -2 || paramlayer == -3) // Depth from bottom OR WSEL
            {
                if (pLevel == null) return;
                level = pLevel;
            }
            else if (paramlayer == -4)  // Vertical Average
            {
                // Equal weights of 1/KC per layer, for example 0.2 each when KC is 5, so the
                // weighted sum is the plain vertical mean.
                float[] vertavg = new float[model.Grid.KC];
                for (int zz = 0; zz < model.Grid.KC; zz++)
                    vertavg[zz] = 1 / (float)(model.Grid.KC);
                level = vertavg;

                par.BCGroup = bcgroup;
            }

            if (par != null && (par.ViewOpt & Parameter.Parameter.VIEW_TS) != 0)
            {
                // Parameter-specific options are pushed onto the parameter object before
                // extraction, because the options object only carries class, layer and level.
                switch (par.ID)
                {
                    case Parameters.WQ_DOX:
                        (par as DissolvedOxygen).DOOpt = lyr.WQOption;
                        (par as DissolvedOxygen).DOCutOff = lyr.DOCutoff;
                        break;
                    case Parameters.WindWeight:
                        (par as WindWeight).StationId = 0;
                        break;
                    case Parameters.AtmWeight:
                        (par as AtmosphericWeight).StationId = 0;
                        break;
                    case Parameters.Toxics:
                        (par as ToxicWC).ToxOpt = lyr.ToxicOption;
                        break;
                    case Parameters.Bed_Toxics:
                        (par as ToxicBed).ToxOpt = lyr.ToxicOption;
                        break;
                }

                LayerOptions options = new LayerOptions(lyr);
                options.ClassOption = cls;
                options.LayerOption = paramlayer;
                options.Level = level;

                // The time index is passed both by value and by reference through the same
                // variable. Only the first cell's first result array is used.
                values = par.GetTimeSeriesValues(timeIdx, ref timeIdx, options, station.CellIdx, null);

                if (values != null && values[0] != null)
                {
                    // The length of that array picks the AddPoint overload: several values become
                    // a multi-column point, and a single value becomes a scalar point; Scale and
                    // Shift are applied either way.
                    if (values[0][0].Length > 1)
                        AddPoint(time, values[0][0]);
                    else
                        AddPoint(time, values[0][0][0]);
                }
            }
        }

        #region Bi-section search for the index of time series
        /// <summary>
        /// Returns the index of the entry in the sorted times array that lies nearest to time. An
        /// empty or null array gives 0.
        /// </summary>
        public int FindIndex(Model model, double[] times, double time)
        {
            if (times == null || times.Length == 0) return 0;
            // A miss returns the bitwise complement of the insertion point; ~ recovers it, and a
            // time past the end is clamped to the last index.
            int idx = Array.BinarySearch(times, time);
            if (idx < 0)
                idx = ~idx;
            if (idx > times.Length - 1) idx = times.Length - 1;

            // Any time before times[1], compared as dates from the model's DateBase, maps to index
            // 0; for example, with times [0, 1, 2, 3], time 0.9 gives 0.
            if (times.Length > 1)
            {
                DateTime t0 = model.Timing.DateBase.AddDays(time);
                DateTime t1 = model.Timing.DateBase.AddDays(times[1]);
                if (t0 < t1)
                    idx = 0;
            }

            // Steps back one entry when the previous time is closer. For times [0, 1, 2, 3] and
            // time 1.4, the insertion point is 2, but |1 - 1.4| = 0.4 is less than 0.6, so the
            // result is 1.
            double dt = Math.Abs(times[idx] - time);
            if (idx > 0 && Math.Abs(times[idx - 1] - time) < dt)
                idx--;

            return idx;
        }

        /// <summary>
        /// Extracts a whole window TB..TE in one call instead of one step at a time.
        /// GetTimeSeriesValuesHF fills Times with the time of each returned row, and only the
        /// station's first cell is used. The layer settings and parameter options are set up as in
        /// LoadModel.
        /// </summary>
        public void LoadModelHF(
            EFDC_Layer lyr,
            Station station,
            Model model,
            double TB, double TE, float Tolerence, 
            ref Double[] Times,
            BoundaryGroup bcgroup = null, 
            IODiagnostic diag = null
            )
        {
            if (station.CellIdx == null || station.CellIdx.Length == 0)
                return;

            lyr.Parameter = station.Parameter;
            if (lyr.Parameter == null) return;

            float[][] values;
            int cls = station.ClsID;
            if (lyr.Parameter.Group == Group.Velocities || lyr.Parameter.Group == Group.RPEM || lyr.Parameter.Group == Group.SedimentDiagenesis)
                cls = 0;
            lyr.LayerOption = station.K;
            lyr.ToxicOption = station.SubOpt;     //Toxic Option
            lyr.WQOption = station.SubOpt;
            lyr.DOCutoff = (float)station.DOCutoff;    //DO Cutoff
            lyr.UseIce = station.UseIce;    //Consider Ice

            float pLevel = (float)station.Z;
            object level = 0f;

            lyr.Model = model;

            EVRALIX.EFDC.Parameter.Parameter par = station.Parameter;

            if (par != null && (par.ViewOpt & Parameter.Parameter.VIEW_TS) != 0)
            {
                int paramlayer = lyr.LayerOption;
                // Level is chosen from the layer option only for water-column parameters; other
                // groups keep level 0.
                if (par.Group == Group.WaterColumn)
                {
                    if (paramlayer >= 0)
                    {
                        level = 0f;
                    }
                    else if (paramlayer == -2 || paramlayer == -3)
                    {
                        level = pLevel;
                    }
                    else if (paramlayer == -4)
                    {
                        float[] vertavg = new float[model.Grid.KC];
                        for (int zz = 0; zz < model.Grid.KC; zz++)
                            vertavg[zz] = 1 / (float)(model.Grid.KC);
                        level = vertavg;

                        // assign boundary condition instance
                        par.BCGroup = bcgroup;
                    }
                }

                int idx = 0;
                // Only the first of the station's cells is passed to the extraction.
                Cell cell = model.Grid.Cell(station.CellIdx[0] + 1);

                switch (par.ID)
                {
                    case Parameters.WQ_DOX:
                        (par as DissolvedOxygen).DOOpt = lyr.WQOption;
                        (par as DissolvedOxygen).DOCutOff = lyr.DOCutoff;
                        break;
                    case Parameters.WindWeight:
                        (par as WindWeight).StationId = 0;
                        break;
                    case Parameters.AtmWeight:
                        (par as AtmosphericWeight).StationId = 0;
                        break;
                    case Parameters.Toxics:
                        (par as ToxicWC).ToxOpt = lyr.ToxicOption;
                        break;
                    case Parameters.Bed_Toxics:
                        (par as ToxicBed).ToxOpt = lyr.ToxicOption;
                        break;
                }

                LayerOptions options = new LayerOptions(lyr);
                options.ClassOption = cls;
                options.LayerOption = paramlayer;
                options.Level = level;

                values = par.GetTimeSeriesValuesHF(TB, TE, ref Times, Tolerence, options, cell, station.OutputHF, station.OutputHydHF, diag);

                // Rows are paired with Times by index. A row is skipped when it has no matching
                // time, when its time is NaN, or when its time lies before TB.
                for (; values != null && idx < values.Length; idx++)
                {
                    if (values.Length == 0 || values[0] == null || Times == null || !(idx < Times.Length) || double.IsNaN(Times[idx])) continue;
                    if (Times[idx] < TB) continue;
                    // The width of the first row decides, for every row, whether values are added
                    // as multi-column points or as scalars.
                    if (values[0].Length > 1)
                        AddPoint(Times[idx], values[idx]);
                    else
                        AddPoint(Times[idx], values[idx][0]);
                }
            }
        }
        #endregion

        /// <summary>
        /// Combine two columns of time series data with different times to make a time series data object
        /// with 2 columns of data only overlapping times
        /// </summary>
        /// <param name="first">First time series data</param>
        /// <param name="second">Second time series data</param>
        /// <param name="option">0 = intersect, 1 = union</param>
        /// <returns></returns>
        public static TimeSeriesData CombineSeriesColumns(TimeSeriesData first, TimeSeriesData second, int option)
        {
            // Builds a two-column series on a shared set of times: option 1 takes the union of
            // both series' times, and any other option takes their intersection. At each time,
            // both series are interpolated and their first columns are stored. X is measured from
            // first.BaseDate, and column names come from the two series names.
            TimeSeriesData ret = null;

            int indx1, indx2;
            indx1 = 1;
            indx2 = 1;

            int nRank = 2;
            DateTime[] intersectTime;

            // The comparer built from first.TimeTol governs which times Union treats as equal.
            // Intersect uses plain DateTime equality, so times must match exactly.
            TimeComparer comparer = new TimeComparer(first.TimeTol);
            DateTime[] FirstTime = first.TimeValues();
            DateTime[] SecondTime = second.TimeValues();

            if (option == 1)            //Union
                intersectTime = FirstTime.Union(SecondTime, comparer).ToArray();
            else
                intersectTime = FirstTime.Intersect(SecondTime).ToArray();

            // Sorting restores ascending time after the set operation, so the result can be
            // interpolated.
            Array.Sort(intersectTime);

            int n = intersectTime.Length;

            List<DataPoint> lstData = new List<DataPoint>();
            for (int i = 0; i < n; i++)
            {
                double t = intersectTime[i].Subtract(first.BaseDate).TotalDays;
                // A time outside either series' tolerance range gives NaN in that column.
                float[] v1 = first.Interpolation(t);
                float[] v2 = second.Interpolation(intersectTime[i]);
                // Both column indexes are fixed at 1, so only the first value column of each
                // series is used.
                float[] v = new float[] { v1[indx1 - 1], v2[indx2 - 1] };
                lstData.Add(new DataPoint(t, v));
            }

            ret = new TimeSeriesData(first.BaseDate);
            ret.BaseDate = first.BaseDate;
            ret.NoData = first.NoData;

            // Data is assigned directly, bypassing AddPoint. No Scale or Shift is applied, and the
            // result's extremes stay NaN.
            ret.Data = lstData;
            ret.Rank = nRank;
            ret.Columns = new string[] { first.Name, second.Name };
            return ret;
        }

        /// <summary>
        /// Known as Scatter plot
        /// </summary>
        /// <param name="first">Data series</param>
        /// <param name="second">Array of Model Series</param>
        /// <param name="option"></param>
        /// <returns></returns>
        public static TimeSeriesData CombineSeriesColumnsFX(TimeSeriesData first, List<TimeSeriesData> second, int option)       // Option = 0 : Intersect series , Option = 1 : Union of series
        {
            // Returns null when there is no model series or the first one is null. The result has
            // one observation column plus one column per model; three models give four columns.
            if (second == null || second.Count < 1 || second[0] == null)
                return null;

            TimeSeriesData ret = null;

            int indx1, indx2;
            indx1 = 1;
            indx2 = 1;

            int nRank = 2;
            DateTime[] intersectTime;

            TimeComparer comparer = new TimeComparer(first.TimeTol);

            List<DataPoint> lstData = new List<DataPoint>();

            // Find the number of data columns
            nRank += second.Count - 1;
            // Rows for each model series are appended one after another, so one time can appear
            // once per model. Each row holds the observation and that one model's value in the
            // model's own column, with the other columns left NaN.
            for (int k = 0; k < second.Count; k++)
            {
                // Each model gets its own time set. Its rows are appended after the previous
                // model's rows, so X ascends within each model's block but not across the whole
                // result.
                DateTime[] FirstTime = first.TimeValues();
                DateTime[] SecondTime = second[k].TimeValues();

                if (option == 1)            //Union
                    intersectTime = FirstTime.Union(SecondTime, comparer).ToArray();
                else
                    intersectTime = FirstTime.Intersect(SecondTime).ToArray();

                Array.Sort(intersectTime);

                int n = intersectTime.Length;

                for (int i = 0; i < n; i++)
                {
                    double time = intersectTime[i].Subtract(first.BaseDate).TotalDays;
                    float[] v1 = first.Interpolation(time); ;

                    float[] v2 = second[k].Interpolation(intersectTime[i]);
                    // Each row starts all NaN, so a chart or statistic reading a column only sees
                    // the rows belonging to that model.
                    float[] v = new float[nRank];
                    for (int c = 0; c < nRank; c++)
                        v[c] = float.NaN;
                    v[0] = v1[indx1 - 1];
                    v[k + 1] = v2[indx2 - 1];
                    lstData.Add(new DataPoint(time, v));
                }
            }

            // The result takes NoData from the first model series, whereas the two-series overload
            // takes it from first.
            ret = new TimeSeriesData(first.BaseDate);
            ret.BaseDate = first.BaseDate;
            ret.NoData = second[0].NoData;

            ret.Data = lstData;
            ret.Rank = nRank;

            string[] headers = new string[second.Count + 1];
            headers[0] = "Data";
            for (int k = 0; k < second.Count; k++)
                headers[k + 1] = string.Format("Model({0})", second[k].Name);

            ret.Columns = headers;
            return ret;
        }

        /// <summary>
        /// Pairs each observation with the model value interpolated at the observation's time.
        /// Observations outside the model's X range are dropped, as are those whose model value
        /// equals NoData. The result uses Model.BaseDate, and observed Y is copied unchanged, NaN
        /// included.
        /// </summary>
        public static TimeSeriesData CombineSeriesColumns(TimeSeriesData Data, TimeSeriesData Model)
        {
            TimeSeriesData ret = null;

            double dModel = 0;
            int StartIndex = 0;

            int nRank = 2;

            List<DataPoint> lstData = new List<DataPoint>();

            // An empty model series yields an empty result instead of an index error on
            // Model.Data[0].
            for (int i = 0; i < Data.Data.Count && Model.Data.Count > 0;i++)
            {
                // Converts the observation into the model's time frame. If Data.BaseDate is two
                // days after Model.BaseDate, an observation at X 1.25 becomes 3.25.
                double tm = Data.BaseDate.AddDays(Data.Data[i].X).Subtract(Model.BaseDate).TotalDays;
                if (tm.IsBetween(Model.Data[0].X, Model.Data[Model.Data.Count - 1].X))
                {
                    // Without extrapolation; the hint is negated after each call so that the next
                    // observation resumes the scan near this one.
                    dModel = Model.Interpolate_Array(tm, ref StartIndex);
                    StartIndex = -StartIndex;
                    if (dModel != Model.NoData)
                    {
                        float[] v = new float[] { Data.Data[i].Y, (float)dModel };
                        lstData.Add(new DataPoint(tm, v));
                    }
                }
            }

            // ValueMin and ValueMax of the result stay NaN because Data is assigned directly.
            ret = new TimeSeriesData(Model.BaseDate);
            ret.BaseDate = Model.BaseDate;
            ret.NoData = Model.NoData;

            ret.Data = lstData;
            ret.Rank = nRank;

            ret.Columns = new string[] { Data.Name, Model.Name }; ;
            return ret;
        }

        // Known as scatter pot (data[i].X = observation, data[i].Y1, data[i].Y2, ... = model)
        public static TimeSeriesData CombineSeriesColumnsFX(TimeSeriesData Data, List<TimeSeriesData> Model)
        {
            // Like the two-series version, but with several models. Each observation adds one row
            // per model whose range contains it, with the observation in column 0 and that model's
            // value in its own column.
            if (Model == null || Model.Count < 1 || Model[0] == null)
                return null;

            TimeSeriesData ret = null;

            double dModel = 0;
            // One hint is shared across all models. Interpolate_Array restarts at 0 when the hint
            // is past the end or after the requested time, so a hint from another model only
            // changes where the scan begins.
            int StartIndex = 0;

            int nRank = 2;
            nRank += Model.Count - 1;

            List<DataPoint> lstData = new List<DataPoint>();

            for (int i = 0; i < Data.Data.Count; i++)
            {
                for (int j = 0; j < Model.Count; j++)
                {
                    // The range test uses each model's own BaseDate, while the row's X is computed
                    // from the first model's BaseDate.
                    double tm = Data.BaseDate.AddDays(Data.Data[i].X).Subtract(Model[j].BaseDate).TotalDays;
                    if (tm.IsBetween(Model[j].Data[0].X, Model[j].Data[Model[j].Data.Count - 1].X))
                    {
                        dModel = Model[j].Interpolate_Array(tm, ref StartIndex);
                        StartIndex = -StartIndex;
                        if (dModel != Model[j].NoData)
                        {
                            float[] v = new float[nRank];
                            for (int c = 0; c < nRank; c++)
                                v[c] = float.NaN;
                            v[0] = Data.Data[i].Y;
                            v[j + 1] = (float)dModel;
                            lstData.Add(new DataPoint(Data.BaseDate.AddDays(Data.Data[i].X).Subtract(Model[0].BaseDate).TotalDays, v));
                        }
                    }
                }
            }

            // The result's BaseDate and NoData come from the first model, matching the time frame
            // used for each row's X.
            ret = new TimeSeriesData(Model[0].BaseDate);
            ret.BaseDate = Model[0].BaseDate;
            ret.NoData = Model[0].NoData;

            ret.Data = lstData;
            ret.Rank = nRank;

            string[] headers = new string[Model.Count + 1];
            headers[0] = "Data";
            for (int i = 0; i < Model.Count; i++)
                headers[i + 1] = string.Format("Model({0})", Model[i].Name);

            ret.Columns = headers;
            return ret;
        }
    }
}
