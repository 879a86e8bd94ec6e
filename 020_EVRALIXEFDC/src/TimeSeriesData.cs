/*
 * Holds one time series as X day offsets from BaseDate with one or more value columns, and
 * supplies the loading, combining, interpolating and statistics steps built on it. Most points
 * enter through AddPoint, which applies Scale and Shift and tracks the value range; file reading
 * (ReadTimeSeriesFile to BindingData to getValues) and model extraction (LoadModel, LoadModelHF)
 * both end there. Interpolation, Interpolate_Array, Average and the time bounds read the points
 * back and mostly expect them in ascending X order. The combine methods and ErrorStatistics use
 * these interpolators to pair observed with modelled values. Settings such as Rank, NoData,
 * BaseDate and TimeTol should be in place before points are added or read, since parsing, sizing
 * and interpolation read them at call time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A DataPoint here carries an X in days from BaseDate, a Values array, and the Y, Z and W
    /// values read by the scalar interpolation, bound and statistics code.
    /// </summary>
    public class TimeSeriesData
    {
        #region Public properties

        public  int       Type;
        /// <summary>
        /// Every X is a day offset from this date, so a point's absolute time is
        /// BaseDate.AddDays(X). Assigning it directly moves all points in absolute time; RebaseTo
        /// changes it while adjusting X so the points stay put.
        /// </summary>
        public  DateTime  BaseDate;
        /// <summary>
        /// Display settings: the constructors give them defaults, and ExportToFile writes Width and
        /// LineColor into a $LineStyle header and Symbol into $MarkerStyle.
        /// </summary>
        public  Color     LineColor;
        public SymbolObject Symbol;
        public  int       Width;
        public  Brush     Fill;
        /// <summary>
        /// Shift and Scale are applied once, in AddPoint, as value * Scale + Shift; changing them
        /// later leaves stored points untouched, and the combine methods assign Data directly, so
        /// nothing is rescaled there.
        /// </summary>
        public  double    Shift;
        /// <summary>
        /// Column names, set by the combine methods from the source names and written by
        /// ExportToFile as $ColumnHeaders, cut to the exported column count.
        /// </summary>
        public  string[]  Columns;
        /// <summary>
        /// When CalibType is ComparisonType.FX, ErrorStatistics multiplies each model value by Mult
        /// before unit conversion; for other types Mult is not read in this class.
        /// </summary>
        public  ComparisonType CalibType;
        public  double    Mult;

        /// <summary>
        /// Name of the dataset
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Data points
        /// </summary>
        public List<DataPoint> Data = new List<DataPoint>();
        /// <summary>
        /// Number of data points
        /// </summary>
        public int Count => Data == null ? 0 : Data.Count;

        /// <summary>
        /// Mean for the data points
        /// </summary>
        public double  Mean     { get; set; }
        /// <summary>
        /// Standard Deviation of the data points
        /// </summary>
        public double  StdEv    { get; set; }
        /// <summary>
        /// Correlation of the data points  R^2
        /// </summary>
        public double  Correl   { get; set; }
        /// <summary>
        /// CMRSD of the data points
        /// </summary>
        public double  CRMSD    { get; set; }

        #endregion


        #region Private & Protected members
        /// <summary>
        /// Running value range kept by the AddPoint overloads; NaN means no non-NaN value has been
        /// recorded yet.
        /// </summary>
        protected 	double    m_min      = double.NaN;
        protected 	double    m_max	     = double.NaN;
        /// <summary>
        /// Both read the first and last points, so they give the time span only while Data is
        /// sorted by X; an empty series reports BaseDate for both.
        /// </summary>
        public 	DateTime  TimeMin => Data.Count > 0 ? BaseDate.AddDays(Data[0].X) : BaseDate;
        public 	DateTime  TimeMax => Data.Count > 0 ? BaseDate.AddDays(Data[Data.Count - 1].X) : BaseDate;
        /// <summary>
        /// Return NaN for an empty series. When Data is replaced wholesale, as the combine methods
        /// do, the stored range is not recomputed and stays NaN in those new objects.
        /// </summary>
        public    double    ValueMin => (Data.Count <= 0) ? double.NaN : m_min;
        public    double    ValueMax => (Data.Count <= 0) ? double.NaN : m_max;
        /// <summary>
        /// Tolerance in minutes. Interpolation(double) converts it to days (5 minutes is about
        /// 0.00347 days), and the combine methods pass the first series' value to the time union
        /// and intersection.
        /// </summary>
        public   float     TimeTol = 5;
        public  double    Scale = 1.0;
        /// <summary>
        /// Missing-value sentinel. getValues turns it into NaN while parsing, ExportToFile writes
        /// NaN back as this value, and Interpolate_Array returns it for an empty series.
        /// </summary>
        public  float     NoData = -999f;
        /// <summary>
        /// Number of value columns: it sizes the arrays from Interpolation(double) and Average,
        /// caps how many values getValues parses per line, and is set by a $DataColumns header or
        /// by the combine methods.
        /// </summary>
        public  int       Rank = 1;
        #endregion

        #region Constructors
        /// <summary>
        /// Defaults: blue one-pixel line, size-9 circle markers, transparent fill and a NaN range.
        /// BaseDate stays at default(DateTime), which is DateTime.MinValue, until set.
        /// </summary>
        public TimeSeriesData()
        {
            Name = ""; Type = 0;
            Data = new List<DataPoint>();
            m_min = double.NaN; m_max = double.NaN;
            this.LineColor = Color.Blue;
            this.Symbol = new SymbolObject();
            this.Symbol.Style = SymbolStyle.Circle;
            this.Symbol.Size = 9;
            this.Width = 1;
            this.Fill = new SolidBrush(Color.Transparent);
        }

        public TimeSeriesData(DateTime basedate)
        {
            Name = ""; Type = 0;
            Data = new List<DataPoint>();
            m_min = double.NaN; m_max = double.NaN;
            BaseDate = basedate;
            this.LineColor = Color.Blue;
            this.Symbol = new SymbolObject();
            this.Symbol.Style = SymbolStyle.Circle;
            this.Symbol.Size = 9;
            this.Width = 1;
            this.Fill = new SolidBrush(Color.Transparent);
        }
        #endregion

        /// <summary>
        /// Lower-bound series built from each point's Z, or null when the series is empty or its
        /// first point has a Rank below 2; only the first point's Rank is checked. Points go
        /// through AddPoint on a fresh object whose Scale is 1 and Shift 0, so Z values are copied
        /// unchanged and a new range is computed.
        /// </summary>
        public TimeSeriesData LBound
        {
            get
            {
                if (this.Data==null || this.Data.Count == 0 || this.Data[0].Rank < 2)
                    return null;
                TimeSeriesData lbound = new TimeSeriesData(this.BaseDate);
                foreach (DataPoint pnt in this.Data)
                {
                    lbound.AddPoint(pnt.X, pnt.Z);
                }
                return lbound;
            }
        }

        /// <summary>
        /// Upper-bound counterpart of LBound, reading W and requiring the first point's Rank to be
        /// at least 3.
        /// </summary>
        public TimeSeriesData UBound
        {
            get
            {
                if (this.Data == null || this.Data.Count == 0 || this.Data[0].Rank <3)
                    return null;
                TimeSeriesData ubound = new TimeSeriesData(this.BaseDate);
                foreach (DataPoint pnt in this.Data)
                {
                    ubound.AddPoint(pnt.X, pnt.W);
                }
                return ubound;
            }

        }
        #region public
        /// <summary>
        /// Scalar entry point reached by the scalar load paths. The value is scaled and shifted and
        /// the result updates m_min and m_max; a NaN value is stored as NaN and leaves the range
        /// alone.
        /// </summary>
        public void AddPoint(double  time, double value)
        {
          
            double t = time;  
            double v = double.NaN;
            // Example: with Scale 2 and Shift 1, a value of 3 is stored as 7 and the range is
            // widened to include 7.
            if (!double.IsNaN(value)) {
                v = value * this.Scale + Shift;
                // m_min and m_max start as NaN, and comparisons with NaN are false, so the
                // Data.Count == 0 and NaN tests seed them from the first non-NaN value.
                if (m_min > v || Data.Count == 0 || double.IsNaN(m_min)) m_min = v;
                if (m_max < v || Data.Count == 0 || double.IsNaN(m_max)) m_max = v;
            } 
            // The point is appended without sorting, so callers must add in ascending time for the
            // searches that assume order.
            Data.Add(new DataPoint(t,v));
        }

        /// <summary>
        /// Multi-column entry point used for file rows and multi-valued model output. A null array
        /// stores a point with an empty Values array. Each non-NaN column value is compared against
        /// the single shared m_min and m_max.
        /// </summary>
        public void AddPoint(double time, float[] values)
        {
            int n = values != null ? values.Length : 0;
            double t = time;
            float[] v = new float[n];
            for (int i = 0; i < n; i++)
            {
                // Each value is scaled and shifted in double precision, then narrowed to float; a
                // NaN input stays NaN and skips the range update.
                v[i] = (float)(values[i] * this.Scale + Shift);
                if (!float.IsNaN(v[i]))
                {
                    if (m_min > v[i] || Data.Count == 0 || double.IsNaN(m_min)) m_min = v[i];
                    if (m_max < v[i] || Data.Count == 0 || double.IsNaN(m_max)) m_max = v[i];
                }
            }
            Data.Add(new DataPoint(t, v));
        }


        /// <summary>
        /// Converts an absolute time to days after BaseDate through OLE Automation dates. Example:
        /// BaseDate at midnight and a time 36 hours later give X = 1.5.
        /// </summary>
        public void AddPoint(DateTime time, double value)
        {
            double t = time.ToOADate() - BaseDate.ToOADate();
            AddPoint(t, value);
        }

        public DateTime[] TimeValues() {
            int n = Data.Count;
            DateTime[] timevalues = new DateTime[n];
            for (int i = 0; i < n; i++)
            {
                timevalues[i] = BaseDate.AddDays(Data[i].X);
            }
            return timevalues;
        }

        public double[] XValues()
        {
            int n = Data.Count;
            double[] xvalues = new double[n];
            for (int i = 0; i < n; i++)
            {
                xvalues[i] = Data[i].X;
            }
            return xvalues;
        }

        /// <summary>
        /// One value per point from column colId; a negative colId, or a point whose Values array
        /// is too short for it, gives NaN, so the result has one entry per point.
        /// </summary>
        public float[] YValues(int colId)
        {
            int n = Data.Count;
            float[] yvalues = new float[n];
            for (int i = 0; i < n; i++)
            {
               yvalues[i] = colId >= 0 && colId < Data[i].Values.Length ? Data[i].Values[colId] : float.NaN;
            }
            return yvalues;
        }

        #endregion
        /// <summary>
        /// Returns the times of first that the comparer finds in second, in first's order, or an
        /// empty array if either input is null or empty. Matches come from a binary search with a
        /// TimeComparer built from tolMinutes over a sorted copy of second.
        /// </summary>
        private static DateTime[] IntersectTime(DateTime[] first, DateTime[] second, double tolMinutes)
        {
            if (first == null || second == null || first.Length == 0 || second.Length == 0) return Array.Empty<DateTime>();
            // Cloned so that sorting for the binary search leaves the caller's array in its own
            // order.
            var other = (DateTime[])second.Clone();
            Array.Sort(other);
            var cmp = new TimeComparer(tolMinutes);
            var list = new List<DateTime>();
            foreach (var t in first)
                if (Array.BinarySearch(other, t, cmp) >= 0) list.Add(t);
            return list.ToArray();
        }

        /// <summary>
        /// Merges both arrays, treating null as empty, sorts them, and keeps a time only when the
        /// comparer does not rate it equal to the last time kept, so the earliest time of each
        /// cluster survives.
        /// </summary>
        private static DateTime[] UnionTime(DateTime[] first, DateTime[] second, double tolMinutes)
        {
            var list = new List<DateTime>();
            if (first != null) list.AddRange(first);
            if (second != null) list.AddRange(second);
            list.Sort();
            var cmp = new TimeComparer(tolMinutes);
            var uni = new List<DateTime>();
            foreach (var t in list)
                if (uni.Count == 0 || cmp.Compare(uni[uni.Count - 1], t) != 0) uni.Add(t);
            return uni.ToArray();
        }

        /// <summary>
        /// Builds a two-column series from the first column of each input: option 1 takes the union
        /// of their times, any other value the intersection, both with first's TimeTol. Each time
        /// becomes a day offset from first's BaseDate; first is interpolated at that offset and
        /// second at the absolute time, so the two may use different base dates.
        /// </summary>
        public static TimeSeriesData CombineSeriesColumns(TimeSeriesData first, TimeSeriesData second,int option) {
            TimeSeriesData newTimeSeries = null;
            DateTime[] timeFirst = first.TimeValues();
            DateTime[] timeSecond = second.TimeValues();
            DateTime[] times = option == 1 ? UnionTime(timeFirst, timeSecond, first.TimeTol) : IntersectTime(timeFirst, timeSecond, first.TimeTol);
            Array.Sort(times);
            int rank = 2;
            int numTimes = times.Length;

            List<DataPoint> data =new List<DataPoint>();
            for (int i = 0; i < numTimes; i++) {
                double time = times[i].Subtract(first.BaseDate).TotalDays;
                float[] valueFirst = first.Interpolation(time);
                float[] valueSecond = second.Interpolation(times[i]);
                // Interpolation(double) returns a Rank-long NaN-filled array rather than null when
                // a time lies outside a series, so a row is skipped only for a null or empty
                // result; with Rank at least 1, union times outside one series still get a row
                // holding NaN on that side.
                if (valueFirst != null && valueFirst.Length > 0 && valueSecond != null && valueSecond.Length > 0)
                {
                    float[] value = new float[] { valueFirst[0], valueSecond[0] };
                    data.Add(new DataPoint(time,value));
                }
            }
            // The result takes first's BaseDate and NoData, Rank 2, and column names from both
            // inputs.
            newTimeSeries = new TimeSeriesData(first.BaseDate);
            newTimeSeries.BaseDate = first.BaseDate;
            newTimeSeries.NoData = first.NoData;
            newTimeSeries.Data = data;
            newTimeSeries.Rank = rank;
            newTimeSeries.Columns = new string[] { first.Name, second.Name };
            return newTimeSeries;
        }

        /// <summary>
        /// Several-model form: column 0 holds first's first value and column k+1 the first value of
        /// second[k], with NaN wherever a series gives nothing. Returns null when the list is null,
        /// empty or starts with a null series; later null entries give an all-NaN column.
        /// </summary>
        public static TimeSeriesData CombineSeriesColumnsFX(TimeSeriesData first, List<TimeSeriesData> second, int option)
        {
            TimeSeriesData newTimeSeries = null;

            List<DataPoint> data = new List<DataPoint>();
            if (second == null || second.Count <1 || second[0]==null) return null;
            int rank = second.Count + 1;
            DateTime[] times = Array.Empty<DateTime>();
            foreach (var s in second)
            {
                if (s == null) continue;
                // Each model's times are paired with first's by union or intersection (option 1 or
                // not), and those sets are then unioned across models, so a time joins the output
                // if it qualifies against any one model.
                var it = option == 1 ? UnionTime(first.TimeValues(), s.TimeValues(), first.TimeTol) : IntersectTime(first.TimeValues(), s.TimeValues(), first.TimeTol);
                times = UnionTime(times, it, first.TimeTol);
            }

            Array.Sort(times);
            for (int i = 0; i < times.Length; i++)
            {
                double time = times[i].Subtract(first.BaseDate).TotalDays;
                float[] valueFirst = first.Interpolation(time);
                float[] value = new float[rank];
                value[0] = (valueFirst != null && valueFirst.Length > 0) ? valueFirst[0] : float.NaN;
                for (int iCol = 0; iCol < second.Count; iCol++)
                {
                    float[] v = second[iCol] == null ? null : second[iCol].Interpolation(times[i]);
                    value[iCol + 1] = (v != null && v.Length > 0) ? v[0] : float.NaN;
                }

                // A row is added for every collected time, even one where all columns are NaN.
                data.Add(new DataPoint(time, value));
            }

            newTimeSeries = new TimeSeriesData( first.BaseDate);
            newTimeSeries.BaseDate = first.BaseDate;
            // NoData comes from the first model series, not from first.
            newTimeSeries.NoData = second[0].NoData;
            newTimeSeries.Data = data;
            newTimeSeries.Rank = rank;
            string[] strColNames = new string[rank];
            strColNames[0] = "Data";
            for (int i = 0; i < second.Count; i++)
            {
                // string.Format writes a null name as an empty string, giving "Model()".
                strColNames[i + 1] = string.Format("Model({0})", second[i]?.Name);
            }
            newTimeSeries.Columns = strColNames;
            return newTimeSeries;
        }

        /// <summary>
        /// Pairs each observed point with the model value at its X, keeping only observations
        /// inside the model's X span whose interpolated value differs from Model.NoData. X values
        /// of both series are compared as they are, so both must use the same base date; the result
        /// takes Model's BaseDate.
        /// </summary>
        public static TimeSeriesData CombineSeriesColumns(TimeSeriesData Data, TimeSeriesData Model)
        {
            TimeSeriesData newTimeSeries =null;

            double val = 0;
            int index = 0;
            int rank = 2;
            List<DataPoint> data = new List<DataPoint>();
            // The Model.Data.Count check guards the Model.Data[0] and last-point lookups in the
            // span test.
            for (int i=0;i<Data.Data.Count && Model.Data.Count > 0; i++)
            {
                if (MathHelpers.IsBetween(Data.Data[i].X, Model.Data[0].X, Model.Data[Model.Data.Count - 1].X))
                {
                    // index carries a search hint between calls: Interpolate_Array reports where
                    // its scan stopped, and negating it makes the next call start near there
                    // instead of at index 0. Example: a returned 5 becomes -5, so the next search
                    // starts at index 4.
                    val = Model.Interpolate_Array(Data.Data[i].X, ref index, false);
                    index = -index;
                    if (val != Model.NoData)
                    {
                        // The observation's Y becomes column 0 and the model value column 1, both
                        // as float.
                        float[] d = new float[]{ Data.Data[i].Y, (float)val };
                        data.Add(new DataPoint( Data.Data[i].X,d));
                    }
                }
           }
            newTimeSeries = new TimeSeriesData(Model.BaseDate);
            newTimeSeries.BaseDate = Model.BaseDate;
            newTimeSeries.NoData = Model.NoData;
            newTimeSeries.Data = data;
            newTimeSeries.Rank = rank;
            newTimeSeries.Columns = new string[] { Data.Name, Model.Name };

            return newTimeSeries;
        }

        /// <summary>
        /// Same pairing against several models, each keeping its own search hint in hints. Each
        /// observation inside a model's span adds a separate two-value point, so one X can appear
        /// once per model, in model order. Returns null when the list is null, empty or starts with
        /// null.
        /// </summary>
        public static TimeSeriesData CombineSeriesColumnsFX(TimeSeriesData Data, List<TimeSeriesData> Model)
        {
            TimeSeriesData newTimeSeries = null;

            double val = 0;
            int index = 0;
            int rank = 2;
            if (Model == null || Model.Count < 1 || Model[0] == null) return null;
            rank = rank+Model.Count-1;
            int[] hints = new int[Model.Count];
            List<DataPoint> data = new List<DataPoint>();
            for (int i = 0; i < Data.Data.Count  ; i++)
            {
                for (int j = 0; j < Model.Count ; j++)
                {
                    if (MathHelpers.IsBetween(Data.Data[i].X, Model[j].Data[0].X, Model[j].Data[Model[j].Data.Count - 1].X))
                    {
                        val = Model[j].Interpolate_Array(Data.Data[i].X, ref hints[j], false);
                        hints[j] = -hints[j];
                        if (val != Model[j].NoData)
                        {
                            float[] d = new float[] { Data.Data[i].Y, (float)val };
                            data.Add(new DataPoint(Data.Data[i].X, d));
                        }
                    }
                }
            }
            newTimeSeries = new TimeSeriesData(Model[0].BaseDate);
            newTimeSeries.BaseDate = Model[0].BaseDate;
            newTimeSeries.NoData = Model[0].NoData;
            newTimeSeries.Data = data;
            newTimeSeries.Rank = rank;
            string[] strColNames = new string[Model.Count+1];
            strColNames[0] = "Data";
            for (int i = 0; i < Model.Count; i++)
            {
                strColNames[i+1] = string.Format("Model({0})", Model[i].Name);
            }
            newTimeSeries.Columns = strColNames;

            return newTimeSeries;
        }

        #region Load Data

        /// <summary>
        /// Extracts one model value set for a station at one time index and appends it at day
        /// offset time. It copies the station's layer, substance and ice settings onto lyr, turns
        /// the layer option into a vertical selection, sets parameter-specific options, and asks
        /// the parameter for values over the station's cells. Nothing is added when the station has
        /// no cells, no parameter, or a parameter without the VIEW_TS flag.
        /// </summary>
        public void LoadModel(IFieldLayer lyr, Station station, Model model, double time, int timeIdx, BoundaryGroupBase bcgroup=null)
        {
            if (station.CellIdx == null || station.CellIdx.Length == 0) return;
            lyr.Parameter = station.Parameter;
            if (lyr.Parameter == null) return;
            float[][][] val;
            int cls = station.ClsID;
            // Boundary parameter groups are read with class option 0 whatever the station's ClsID.
            if (lyr.Parameter.Group == EVRALIX.Common.Enums.Group.Boundaries || lyr.Parameter.Group == EVRALIX.Common.Enums.Group.Boundary || lyr.Parameter.Group == EVRALIX.Common.Enums.Group.BoundaryConditions)
                cls = 0;
            lyr.LayerOption = station.K;
            lyr.ToxicOption = station.SubOpt;
            lyr.WQOption = station.SubOpt;
            lyr.DOCutoff = station.DOCutoff;
            lyr.UseIce = station.UseIce;

            object zbed = (float)station.Z;
            object layer = 0f;
            lyr.Model = model;

            EVRALIX.EFDC.Parameter.Parameter par = station.Parameter;
            // Layer option mapping: 0 or above gives a 0 placeholder, -2 and -3 pass the station's
            // Z as a float, and -4 builds an even weight per grid layer and attaches bcgroup to
            // the parameter; other values keep the 0 placeholder.
            int layOpt = lyr.LayerOption;
            // layer
            if (layOpt >= 0)
                layer = 0.0f;


            else if (layOpt == -2 || layOpt == -3)
            {
                if (zbed == null)
                    return;
                layer = zbed;
            }

            else if (layOpt == -4)
            {
                // Even layer weights: with KC = 4 each layer gets 0.25.
                float[] flaydistr = new float[model.Grid.KC];
                for (int k = 0; k < model.Grid.KC; k++)
                {
                    flaydistr[k] = 1f / model.Grid.KC;
                }
                layer = flaydistr;
                par.BCGroup = bcgroup;
            }

            if (par != null && (par.ViewOpt & EVRALIX.EFDC.Parameter.Parameter.VIEW_TS) != 0)
            {
                // Options that only some parameter types carry are set on the parameter object
                // before the request; the weight parameters are pointed at station 0.
                switch (par.ID)
                {
                    case EVRALIX.Common.Enums.Parameters.WQ_DO:
                        (par as EVRALIX.EFDC.Parameter.WaterQuality.DissolvedOxygen).DOOpt = lyr.WQOption;
                        (par as EVRALIX.EFDC.Parameter.WaterQuality.DissolvedOxygen).DOCutOff = lyr.DOCutoff;
                        break;
                    case EVRALIX.Common.Enums.Parameters.WEIGT_WIN:
                        (par as WindWeight).StationId = 0;
                        break;
                    case EVRALIX.Common.Enums.Parameters.WEIGT_ATM:
                        (par as AtmosphericWeight).StationId = 0;
                        break;
                    case EVRALIX.Common.Enums.Parameters.TOX_WC:
                        (par as ToxicWC).ToxOpt = lyr.ToxicOption;
                        break;
                    case EVRALIX.Common.Enums.Parameters.TOX_SEDAVG:
                        (par as ToxicBed).ToxOpt = lyr.ToxicOption;
                        break;
                }

                // The request starts from the layer's settings, and the with expression overrides
                // only the class option and the vertical mode derived from the layer option.
                var req = FieldRequest.FromLayer(lyr, par.ID,
                                  VerticalMode.DomainFor(par))
                       with { ClassOption = cls,
                              Vertical = VerticalMode.FromLegacyLayerOption(layOpt, VerticalMode.DomainFor(par), layer) };
                val = par.GetTimeSeriesValues(timeIdx, ref timeIdx, req,
                                              station.CellIdx);

                // Only val[0][0] is used: more than one value there is stored as a multi-column
                // point, a single value through the scalar AddPoint with its NaN handling.
                if (val != null && val[0] != null)
                {
                    if (val[0][0].Length > 1)
                        AddPoint(time, val[0][0]);
                    else
                        AddPoint(time, val[0][0][0]);
                }
            }


        }

        /// <summary>
        /// Returns the index into times nearest to time, or 0 for a null or empty array. The model
        /// is used only for its base date.
        /// </summary>
        public int FindIndex(Model model, double[] times, double time) {
            if (times == null || times.Length == 0) return 0;
            int index = Array.BinarySearch(times, time);
            // A negative BinarySearch result is the bitwise complement of the insertion point, the
            // index of the first larger element; it is then clamped to the last index.
            if (index < 0) index = ~index;
            if (index > times.Length - 1) index = times.Length - 1;

            // Both dates here are built from the same base date, so the test is equivalent to time
            // < times[1]: any time before the second entry maps to index 0.
            if (times.Length >1)
            {
                DateTime modelstart = model.JsonInputData.RunControl.Timing.BaseDate; 
                DateTime currdate = modelstart.AddDays(time);
                DateTime nextdate = modelstart.AddDays(times[1]);
                if (currdate < nextdate) index = 0;
            }

            // Steps back when the previous entry is nearer. Example: times 0, 1, 2 and time 1.4
            // give insertion point 2; 0.4 to times[1] beats 0.6 to times[2], so the result is 1.
            double diff = Math.Abs(times[index] - time);
            if (index > 0 && Math.Abs(times[index - 1] - time) < diff)
                index--;
            return index;
        }
        /// <summary>
        /// Load HF data
        /// </summary>
        /// <param name="lyr"></param>
        /// <param name="station"></param>
        /// <param name="model"></param>
        /// <param name="TB"></param>
        /// <param name="TE"></param>
        /// <param name="Tolerance"></param>
        /// <param name="Times"></param>
        public void LoadModelHF(IFieldLayer lyr, Station station, Model model, double TB, double TE, float Tolerance, ref double[] Times, BoundaryGroupBase bcgroup = null)
        {
            // High-frequency counterpart of LoadModel: values between TB and TE come back for many
            // times at once, with their times written into Times, and each valid row becomes a
            // point.
            float[][] val;
            if (station.CellIdx == null || station.CellIdx.Length == 0) return;
            lyr.Parameter = station.Parameter;
            if (lyr.Parameter == null) return;
            int cls = station.ClsID;
            if (lyr.Parameter.Group == EVRALIX.Common.Enums.Group.Boundaries || lyr.Parameter.Group == EVRALIX.Common.Enums.Group.Boundary || lyr.Parameter.Group == EVRALIX.Common.Enums.Group.BoundaryConditions)
                cls = 0;
            lyr.LayerOption = station.K;
            lyr.ToxicOption = station.SubOpt;
            lyr.WQOption = station.SubOpt;
            lyr.DOCutoff = station.DOCutoff;
            lyr.UseIce = station.UseIce;
            float zbed = (float)station.Z;
            lyr.Model = model;
            EVRALIX.EFDC.Parameter.Parameter par = station.Parameter;
            if (par != null && (par.ViewOpt & EVRALIX.EFDC.Parameter.Parameter.VIEW_TS) != 0)
            {
                object layer = 0.0f;

                // layer
                int layOpt = lyr.LayerOption;
                // Unlike LoadModel, the layer option changes the vertical selection only for
                // sediment-bed parameters; others keep the 0 placeholder.
                if (par.Group == EVRALIX.Common.Enums.Group.SedimentBed)
                {
                    if (layOpt >= 0)
                        layer = 0.0f;
                    else if (layOpt == -2 || layOpt == -3)
                        layer = zbed;
                    else if (layOpt == -4)
                    {
                        float[] flaydistr = new float[model.Grid.KC];
                        for (int k = 0; k < model.Grid.KC; k++)
                        {
                            flaydistr[k] = 1f / model.Grid.KC;
                        }
                        layer = flaydistr;
                        par.BCGroup = bcgroup;
                    }

                }
                // Only the station's first cell is used, looked up by CellIdx[0] + 1.
                Cell cell = model.Grid.Cell(station.CellIdx[0] + 1);
                switch (par.ID)
                {
                    case EVRALIX.Common.Enums.Parameters.WQ_DO:
                        (par as EVRALIX.EFDC.Parameter.WaterQuality.DissolvedOxygen).DOOpt = lyr.WQOption;
                        (par as EVRALIX.EFDC.Parameter.WaterQuality.DissolvedOxygen).DOCutOff = lyr.DOCutoff;
                        break;
                    case EVRALIX.Common.Enums.Parameters.WEIGT_WIN:
                        (par as WindWeight).StationId = 0;
                        break;
                    case EVRALIX.Common.Enums.Parameters.WEIGT_ATM:
                        (par as AtmosphericWeight).StationId = 0;
                        break;
                    case EVRALIX.Common.Enums.Parameters.TOX_WC:
                        (par as ToxicWC).ToxOpt = lyr.ToxicOption;
                        break;
                    case EVRALIX.Common.Enums.Parameters.TOX_SEDAVG:
                        (par as ToxicBed).ToxOpt = lyr.ToxicOption;
                        break;
                }

                var reqHF = FieldRequest.FromLayer(lyr, par.ID,
                                   VerticalMode.DomainFor(par))
                        with { ClassOption = cls,
                               Vertical = VerticalMode.FromLegacyLayerOption(layOpt, VerticalMode.DomainFor(par), layer) };
                // Times is passed by ref and filled by the call; it stamps each returned row
                // below.
                val = par.GetTimeSeriesValuesHF(TB, TE, ref Times, Tolerance, reqHF,
                                                cell,
                                                station.OutputHF,
                                                station.OutputHydHF);
            

                if (val != null)
                {
                    for (int i = 0; i < val.Length; i++)
                    {
                        // A row is kept only when Times has an entry for it that is not NaN and is
                        // at or after TB; the column count of row 0 decides whether every row is
                        // added as an array or as its first value.
                        if (val.Length != 0 && val[0] != null && Times != null && i < Times.Length && !double.IsNaN(Times[i]) && Times[i] >= TB)
                        {
                            if (val[0].Length > 1)
                                AddPoint(Times[i], val[i]);
                            else
                                AddPoint(Times[i], val[i][0]);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Mean of each column over a window centred on time with width duration, both in days like
        /// X. The interpolated values at the window's ends and every stored point strictly inside
        /// it are averaged per column, skipping NaN; a column with nothing valid comes out NaN.
        /// Example: time 10 and duration 2 use the interpolated values at 9 and 11 plus points with
        /// 9 &lt; X &lt; 11.
        /// </summary>
        public float[] Average(double time, double duration)
        {
            double start = time - duration / 2;
            double end = time + duration / 2;
            float[] result = new float[Rank];
            int[] count = new int[Rank];

            // Adds one value set to the running sums; a null set contributes nothing, and an
            // endpoint outside the data comes back all NaN and adds nothing either.
            void Add(float[] values) {
                if (values == null) return;
                for (int iCol = 0; iCol < Rank; iCol++)
                {
                   if (!float.IsNaN(values[iCol])) { result[iCol] += values[iCol]; count[iCol]++; }
                }
            }

            // interpolated endpoints
            Add(Interpolation(start));
            Add(Interpolation(end));

            // points strictly inside (start, end)
            for (int i = FirstIndexAfter(start); i < Data.Count && Data[i].X < end; i++)
            {
                Add(Data[i].Values);
            }
            for (int iCol = 0; iCol < Rank; iCol++)
            {
                result[iCol] = count[iCol] > 0 ? result[iCol] / count[iCol] : float.NaN;
            }
            return result;
        }

        /// <summary>Binary search: first index with Data[i].X > t (Data is sorted by X).</summary>
        private int FirstIndexAfter(double t)
        {
            // Upper-bound search over a half-open range. Example: X values 0, 1, 1, 2 and t = 1
            // give 3; a t below every X gives 0 and one at or above the last gives Count.
            int lo = 0, hi = Data.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                if (Data[mid].X > t) hi = mid; else lo = mid + 1;
            }
            return lo;
        }


        /// <summary>True if Data[i].X is non-decreasing in index (the linear search below relies on this).</summary>
        public bool IsTimeOrdered()
        {
            for (int i = 1; i < Data.Count; i++)
                if (Data[i].X < Data[i - 1].X) return false;
            return true;
        }

        /// <summary>
        /// Scalar interpolation of Y at an absolute time, using a linear scan for the bracketing
        /// pair. Fewer than two points give NaN, as does a time outside the span unless
        /// IsExtrapolation is set, in which case the first or last pair is extended.
        /// </summary>
        public double Interpolation(DateTime  time, bool IsExtrapolation = false)
        {
            int j;
            int i = 0;
            double val = time.ToOADate() - BaseDate.ToOADate();
            if (Data.Count < 2) return double.NaN;
            else if (time < TimeMin)
            {
                if (!IsExtrapolation) return double.NaN;
                else
                    i = 0;
            }
            else if (time > TimeMax)
            {
                if (!IsExtrapolation) return double.NaN;
                else
                    i = Data.Count - 2;
            }
            else
            {
                // Takes the first pair whose X range contains the offset; a point shared by two
                // pairs counts as the end of the earlier one.
                for (j = 0; j < Data.Count - 1; j++)
                {
                    if (val>= Data[j].X && val <= Data[j + 1].X)
                    {
                        i = j;
                        break;
                    }
                }
            }
               
            // Pairs closer than 1e-9 days give their average. Example: points (0, 10) and (2, 20)
            // and an offset of 0.5 give 10 + 10 / 2 * 0.5 = 12.5; extrapolating to -1 from that
            // pair gives 5.
            double  duration = Data[i + 1].X - Data[i].X;
            if (Math.Abs(duration)<1.0E-9) 
                return 0.5*(Data[i + 1].Y + Data[i].Y);
            else
                return Data[i].Y + (Data[i + 1].Y - Data[i].Y) / duration * (val - Data[i].X);
         
        }

        /// <summary>
        /// Multi-column interpolation at a day offset, returning Rank values: all NaN when there
        /// are fewer than two points or time lies more than TimeTol outside the data span, and null
        /// only when Data is null. Data must be sorted by X for the bisection.
        /// </summary>
        public virtual float[] Interpolation(double time)
        {
            if (Data ==null)  return null;
            double  tol = TimeTol / 1440d; // minutes -> days
            float[] retval = new float[Rank];
            for (int i = 0; i < Rank; i++) retval[i] = float.NaN;
            int n = Data.Count-1;
            if (n < 1) return retval;
            int m = 0;

            if ( time < Data[m].X - tol ||  time > Data[n].X + tol ) return retval; 
            // Bisection narrows m and n to adjacent indices with Data[m].X <= time < Data[n].X; a
            // time within tolerance past either end stays on the first or last pair.
            while (n - m > 1)
            {
                int i1 = (int)Math.Floor((m + n) / (double)2);
                if (time >= Data[i1].X)
                    m = i1;
                else
                    n = i1;
            }
            double DeltaTime = Data[n].X - Data[m].X;

            // if close to the beginning -- take first
            if (Math.Abs(time-Data[m].X) <= tol ) return Data[m].Values;
            // if close to the end -- take last
            if (Math.Abs(time-Data[n].X) <= tol ) return Data[n].Values;
            // if data point too close - take the average
            double val = 1.0;

            // A pair narrower than TimeTol is averaged column by column instead of being divided
            // by a near-zero span.
            if (Math.Abs(DeltaTime) <= tol ) {
                for (int i = 0; i < Rank; i++) retval[i] = (Data[m].Values [i] + Data[n].Values[i]) / 2f;
                return retval;
            }
            // else interpolate
            try
            {
                // Linear weight within the pair. Example: points at X = 1 and 2 holding 10 and 20
                // and time 1.25 give weight 0.25 and 12.5. Any exception, such as from a Values
                // array shorter than Rank, goes to the error handler and the partly filled array
                // is returned.
                val = (time - Data[m].X) / DeltaTime;
                for (int i=0; i < Rank; i++) retval[i] = (float) (Data[m].Values[i] + val * (Data[n].Values[i] - Data[m].Values[i]));
                return retval;
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
            return retval;
        }

        /// <summary>
        /// Converts an absolute time to days after BaseDate. A call with only a DateTime resolves
        /// to this overload rather than the scalar one, whose second parameter is optional.
        /// </summary>
        public virtual float[] Interpolation(DateTime time)
        {   
            return this.Interpolation((time.Subtract(BaseDate).TotalDays)); ;
        }


        /// <summary>
        /// Scalar interpolation of Y at XVal used by the pairing and statistics code, with iTemp
        /// serving as both an input hint and an output position. Empty data returns NoData and a
        /// single point returns its Y. X may run ascending or descending, decided by comparing the
        /// first and last X.
        /// </summary>
        public double Interpolate_Array(double XVal, ref int iTemp, bool bExtrapolate =false)
        {
            int i;
            int j;
            bool bIncrement  ;
            double val =0;
            double dist = 0;
            double yval = 0;


            int nCount = Data.Count;
            if (nCount < 1)
            {
                iTemp = 0;
                return NoData;
            }
            if (nCount == 1)
                return Data[0].Y;
       
            // A negative iTemp means continue near an earlier position: the scan starts at |iTemp|
            // - 1. Zero or positive starts at 0, which is why callers negate the value they get
            // back.
            j = iTemp < 0 ? Math.Abs(iTemp) - 1 : 0;
            bIncrement = Data[0].X < Data[nCount - 1].X;

            if (j > nCount)
                j = 0;

            // Without extrapolation, values outside the data are clamped to the nearer end's Y,
            // with iTemp set to 1 at the low-X end and nCount at the high-X end.
            if (!bExtrapolate)
            {
                if (bIncrement)
                {
                    if (XVal <= Data[0].X)
                    {
                        yval = Data[0].Y;
                        iTemp = 1;
                        return yval;
                    }

                    if (XVal >= Data[nCount - 1].X)
                    {
                        yval = Data[nCount - 1].Y;
                        iTemp = nCount;
                        return yval;
                    }
                }
                else
                {
                    if (XVal <= Data[nCount - 1].X)
                    {
                        yval = Data[nCount - 1].Y;
                        iTemp = 1;
                        return yval;
                    }
                    if (XVal >= Data[0].X)
                    {
                        yval = Data[0].Y;
                        iTemp = nCount;
                        return yval;
                    }
                }
            }

            if (bIncrement)
            {
                // A hint that lies beyond XVal cannot bracket it, so the scan restarts from 0.
                if (XVal < Data[j].X)
                    j = 0;
                i = j;
                for (; i < nCount - 1; i++)
                {
                    dist = Data[i + 1].X - Data[i].X;
                    // The first pair whose upper X reaches XVal and whose width is non-zero
                    // brackets it; duplicate X values are stepped over.
                    if (Data[i + 1].X >= XVal && dist != 0)
                    {
                        bool aVal = IsValue(Data[i].Y);
                        bool bVal = IsValue(Data[i + 1].Y);
                        if (XVal == Data[i + 1].X)
                        {
                            yval = bVal == true ? Data[i + 1].Y : double.NaN;
                            break;
                        }

                        if (XVal == Data[i].X)
                        {
                            yval = aVal == true ? Data[i].Y : double.NaN;
                            break;
                        }

                        // An exact hit on either end returns that end's Y, or NaN if it is NaN or
                        // NoData; otherwise both ends must be valid or the result is NaN.
                        if (!(aVal == true && bVal == true))
                        {
                            yval = double.NaN;
                            break;
                        }

                        // Example: X 1 and 2 with Y 10 and 20 and XVal 1.5 give 15, and iTemp
                        // becomes 1, the left index of the pair.
                        val = (XVal - Data[i].X) / dist;
                        yval = Data[i].Y + (Data[i + 1].Y - Data[i].Y) * val;
                        break;
                    }
                }

                if (i >= nCount)
                {
                    if (XVal > Data[nCount - 1].X)
                    {
                        yval = EVRALIX.Common.Numerics.Interpolation1D.Interpolate_Linear(XVal,
                                                     Data[nCount - 2].X, Data[nCount - 2].Y,
                                                      Data[nCount - 1].X, Data[nCount - 1].Y);
                    }
                    else if (XVal < Data[nCount - 1].X)
                    {
                        i = nCount - 1;
                        dist = Data[nCount - 2].X - Data[nCount - 1].X;
                        val = (XVal - Data[i].X) / dist;
                        yval = Data[i].Y + (Data[nCount - 1].Y - Data[i].Y) * val;
                    }
                    else
                    {
                        yval = EVRALIX.Common.Numerics.Interpolation1D.Interpolate_Linear(XVal,
                                                    Data[1].X, Data[1].Y, Data[2].X, Data[2].Y);
                        i = 1;
                    }
                }
            }
            else
            {
                // Descending data is scanned from index 1 for the first point whose X lies below
                // XVal, and the value is formed from that point and its predecessor.
                i = 1;
                for (; i < nCount; i++)
                {
                    dist = Data[i].X - Data[i - 1].X;
                    if (XVal > Data[i].X && dist != 0)
                    {
                        val = (Data[i].X - XVal) / dist;
                        yval = Data[i].Y + (Data[i].Y - Data[i - 1].Y) * val;
                        break;
                    }
                }
                
                if(i>nCount)
                {
                    yval = EVRALIX.Common.Numerics.Interpolation1D.Interpolate_Linear(XVal,
                                                            Data[nCount-1].X, Data[nCount - 1].Y,
                                                            Data[nCount - 2].X, Data[nCount - 2].Y);
                    i = nCount;
                }
            }
            // Reports where the scan stopped so the caller can negate it into the next hint.
            iTemp = i;
            return yval;
        }

        /// <summary>
        /// A value counts as missing when it is NaN or equals NoData.
        /// </summary>
        private bool IsValue(float y)
        {
            if (float.IsNaN(y) || y == NoData) return false;
            return true;
        }

     
        // optInterp: 
        // true = Computes stats on data, whether or not observed data are within range of model output data
        // false = Stats computed on models data and extrapolated observed data - default case
        /// <summary>
        /// compute the error statistics for model and observed data
        /// </summary>
        /// <param name="sr"></param>
        /// <param name="par"></param>
        /// <param name="stats"></param>
        /// <param name="optInterp"></param>
        public virtual void ErrorStatistics(TimeSeriesData sr, EVRALIX.EFDC.Parameter.Parameter par, out ErrorStat stats, bool optInterp = false, double time = double.NaN)
        {
            // Fills stats with this series as the model and sr as the observations. With no
            // observations only model values are added, with no model only observed ones;
            // otherwise each usable observation is paired with the model interpolated at its X.
            // When par is given, values are converted with par.ModelUnits.ConvertTo toward
            // par.DisplayUnits. A null sr returns an empty ErrorStat without computing errors.
            stats = new ErrorStat();
            if (sr== null) return;
            int  n = sr.Data.Count;
            DateTime dt;
            double val ,val2;

            double Time = 0;
            double value = 0;
            int idx2 = -1;
            bool isbad = false;
          
            // New Stuff that allows us to plot the model on a calib output
            if (sr.Data.Count == 0 && this.Data.Count > 0)
            {
                // Model-only case: NoData entries are skipped, the FX multiplier is applied, and
                // each value is added with its X.
                for (int i = 0; i < this.Data.Count; i++)
                {
                    val2 = this.Data[i].Y;
                    if (val2 != this.NoData)
                    {
                        if (this.CalibType == ComparisonType.FX)
                            val2 = val2 * this.Mult;
                        // convert
                        if (par != null) val2 = par.ModelUnits.ConvertTo(val2, par.DisplayUnits);
                        // add points
                        stats.AddModel(val2,this.Data[i].X);
                    }
                }
             } 
             else if (sr.Data.Count > 0 && this.Data.Count == 0)
                {
                    // Observation-only case: values other than sr.NoData are converted and added
                    // with their X; NaN values are not screened here.
                    for (int i = 0; i < sr.Data.Count; i++)
                    {
                        val = sr.Data[i].Y;
                        if (val != sr.NoData)
                        {
                            // convert
                            if (par != null) val = par.ModelUnits.ConvertTo(val, par.DisplayUnits);
                            // add points
                            stats.AddObserved(val,sr.Data[i].X);
                        }
                    }
                }
            else
            {
                // Paired case. Observations that are NaN, at a NaN time, or whose value or time
                // equals sr.NoData are skipped, and unless optInterp is set so are those outside
                // the model's X span. X values of both series are compared directly, so they must
                // share a base date.
                for (int i = 0; i < sr.Data.Count; i++)
                {
                    value = sr.Data[i].Y;
                    Time = sr.Data[i].X;
                    isbad = double.IsNaN(value) || double.IsNaN(Time)
                                 || (value == sr.NoData || Time == sr.NoData);
                    if (isbad) continue;
                    if (!optInterp && this.Data.Count > 0
                        && !MathHelpers.IsBetween(Time, this.Data[0].X, this.Data[this.Data.Count - 1].X)) continue;
                    dt = sr.BaseDate.AddDays(Time);
                    val = value;
                    // convert
                    if (par != null) val = par.ModelUnits.ConvertTo(val, par.DisplayUnits);
                    // get the interpolated value
                    val2 = this.Interpolate_Array(Time, ref idx2,false);
                    // Negated so the next Interpolate_Array call resumes near the position just
                    // used.
                    idx2 = -idx2;
                    isbad = double.IsNaN(val2) || double.IsNaN(val)
                         || (val2 == sr.NoData || val == sr.NoData);

                    if (isbad) continue;
                    // The FX multiplier is applied after the NaN and NoData checks and before
                    // conversion.
                    if (this.CalibType==ComparisonType.FX)
                        val2 = val2 * this.Mult;
                    // convert
                    if (par != null) val2 = par.ModelUnits.ConvertTo(val2, par.DisplayUnits);
                    // add points
                    if (val != NoData && val2 != NoData)
                    {
                        // A supplied time replaces each observation's X as the time stamp; the
                        // observation index is passed for both index arguments.
                        if (double.IsNaN(time))
                            stats.Add(val,val2,Time,i,i);
                        else
                            stats.Add(val,val2,time,i,i);
                    }

                }
            }
            // Errors are computed over this series' own time span as OLE Automation dates; an
            // empty model series gives BaseDate for both ends.
            stats.ComputeErrors(TimeMin.ToOADate(),TimeMax.ToOADate());
        }

        // Read Time Series File
        // Basic Data Format (free form, delimited by space, line by line)
        //    date/time, column1, column2, ... , column n
        //    julian time, column 1, column 2, ... , column n
        // 21000101 01:00:00 v1 v2 ... vn
        // 2.1e 07 v1 v2 v3 ... vn
        // Valid header lines, begin with * or $
        // $DataColumns=n    // n = number of columns (placed in Rank)
        // $NoData=value

        /// <summary>
        /// Parse a base-date header ("$BaseDate=" or "$Base_Date="). Returns false
        /// (date left unset) for any other line and for a malformed value.
        /// </summary>
        public static bool TryParseBaseDateHeader(string line, out DateTime date)
        {
            date = default;
            string rhs;
            // The value starts right after the '=' of either spelling, which is why the substring
            // offsets are 10 and 11.
            if (line.StartsWith("$BaseDate=")) rhs = line.Substring(10);
            else if (line.StartsWith("$Base_Date=")) rhs = line.Substring(11);
            else return false;

            rhs = rhs.Trim();
            int cut = rhs.IndexOfAny(new[] { ' ', '\t' });   // stop at a trailing comment
            // cut > 0 because the value was trimmed, so a blank can only follow some text; a time
            // written after a space is dropped along with any comment.
            if (cut > 0) rhs = rhs.Substring(0, cut);

            if (!DateTime.TryParse(rhs, System.Globalization.CultureInfo.InvariantCulture,
                                   System.Globalization.DateTimeStyles.None, out DateTime parsed))
                return false;

            // Only the calendar date is kept; any time of day parsed from a value without a space
            // is discarded.
            date = parsed.Date;
            return true;
        }

        public virtual void RebaseTo(DateTime baseDate)
        {
            // shift is how many days the old base lies after the new one; adding it to every X
            // keeps each point's absolute time. Example: an old base 10 days after the new one
            // turns X = 2 into X = 12.
            double shift = BaseDate.Subtract(baseDate).TotalDays;
            if (shift != 0)
                foreach (var d in Data) d.X += shift;
            BaseDate = baseDate;
        }
        /// <summary>
        /// Read the timeseries from file with a start/end time
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="timeBegin"></param>
        /// <param name="timeEnd"></param>
        public void ReadFromFile(string fileName, double timeBegin = -1, double timeEnd = -1)
        {
            // Passes the current BaseDate as the override, so offsets stay relative to it and
            // timeBegin and timeEnd are read on that scale.
            ReadTimeSeriesFile(fileName, BaseDate, timeBegin, timeEnd);
        }

        /// <summary>
        /// Reads a text series line by line into this object, appending to any points already held.
        /// Header lines start with *, $ or !; data lines hold a time and values split on blanks and
        /// commas, and BindingData parses them. A line with a positive integer followed by a
        /// non-number opens a titled block whose next lines are read as data. A missing file
        /// returns without change; exceptions go to CommonLib.ShowReadWriteFileError.
        /// </summary>
        public void ReadTimeSeriesFile(string fileName, DateTime? baseDate =null, double timeBegin = -1, double timeEnd = -1)
        {
            if (!File.Exists(fileName))    return ;

            // If the basedate exists, override
            if (baseDate != null) BaseDate = (DateTime)baseDate;
            int headers;
            int count = 0;
            // fileBaseDate affects only plain numeric times, which BindingData reads as days from
            // it and moves onto BaseDate; date-formatted times are measured from BaseDate.
            DateTime fileBaseDate = BaseDate;
            headers = 0;
            bool bDouble = false;

            // date format
            string timeFormat = "";
            string instring = "";
            try
            {
                using (StreamReader readersr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!readersr.EndOfStream)
                    {
                        instring = readersr.ReadLine();
                        instring = instring.Trim();
                        // if comment or header 
                         if (instring.StartsWith("*") || instring.StartsWith("$") || instring.StartsWith("!"))
                         {
                             // Headers act on the lines after them: NoData, Rank and the time
                             // format are read while each data line is parsed, so they must come
                             // before the data they govern.
                             if (TryParseBaseDateHeader(instring, out DateTime _bd))
                                 fileBaseDate = _bd;
                             else if (instring.StartsWith("$NoData="))
                             {
                                 // parse value not string
                                 float val = NoData;
                                 // On a parse failure TryParse writes 0 into val, which is why the
                                 // assignment sits inside the if and NoData keeps its old value.
                                 if (float.TryParse(instring.Substring(8).Trim(), out val))
                                     NoData = val;
                             }
                             else if (instring.StartsWith("$DataColumns="))
                             {
                                 int iRank = Rank;
                                 if (int.TryParse(instring.Substring(13).Trim(), out iRank))
                                     Rank = iRank;
                             }
                             else if (instring.StartsWith("$TimeFormat=")) timeFormat = instring.Substring(12);
                             else if (instring.StartsWith("$DataRows=")) { bDouble = true; }
                             // A $DataRows header, as ExportToFile writes, turns off titled-block
                             // detection for the rest of the file; any unrecognised header is
                             // skipped.
                             continue;
                         } 
                         else
                        {
                            // Tokens are split on runs of whitespace or commas; headers is reset
                            // so each line is judged on its own.
                            string[] data = System.Text.RegularExpressions.Regex.Split(instring.Trim(), @"[\s,]+");
                            headers = 0;
                            if (!bDouble && data.Length > 1)
                            {
                                // if this is the first line, here the data
                                int dCount;
                                double time;
                                // Block title example: "3 Temperature" gives headers 3 and Name
                                // "Temperature", while "3 12.5" is ordinary data because its
                                // second token parses as a number. Each new title replaces Name.
                                if (int.TryParse(data[0],out dCount) && dCount>0)
                                {
                                    if (!double.TryParse(data[1],NumberStyles.Float,CultureInfo.InvariantCulture,out time)) {
                                        // title for this count
                                        headers = dCount;
                                        Name = string.Join(" ", data.Skip(1));
                                    }
                                }
                            }
                            // Outside blocks BindingData's false result is ignored, so reading
                            // carries on to the end of the file.
                            if (headers>0)
                            {
                                for (int i = 0; i < headers; i++)
                                {
                                    instring = readersr.ReadLine();
                                    // The block's lines are consumed here; BindingData returning
                                    // false, at end of file, on a line with fewer than two tokens
                                    // or past timeEnd, ends the block early, and the outer loop
                                    // then reads the following lines as ordinary lines.
                                    if (!BindingData(instring, fileBaseDate, timeFormat, timeBegin, timeEnd)) break;
                                }
                                count++;
                            } else BindingData(instring, fileBaseDate, timeFormat, timeBegin, timeEnd);
                        }
                    }
                }

                // if we didn't define the title in the header; use the file name
                if (string.IsNullOrEmpty(Name))
                    Name = Path.GetFileNameWithoutExtension(fileName);
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        // process string into time and values
        private bool BindingData(string strData, DateTime fileBase, string timeFmt, double timeBegin = -1, double timeEnd = -1, bool isEntire = false)
        {
            DateTime currentdate;
            String[] timeValues;
            string strTime;
            int intFormat;
  
            // The length of the $TimeFormat pattern doubles as the fixed width of the time field
            // at the start of the line.
            intFormat = timeFmt.Length;

            if (strData == null) return false;
            strData = strData.Trim();
            timeValues = System.Text.RegularExpressions.Regex.Split(strData.Trim(), @"[\s,]+");
           
            int len = timeValues.Length;
            // A usable line needs at least two tokens, a time and one value; false here also ends
            // a titled block.
            if (len < 2) return false;
            bool timeOk = true;
            double time = 0;
            float[] values = null;
            // Four time layouts are tried in order: a fixed-width field matching $TimeFormat, a
            // date token followed by a token containing ':', a single date token with '/' or more
            // than one '-', and a plain number of days.
            if (intFormat > 0 && strData.Length > intFormat)
            {
                strTime = strData.Substring(0, intFormat);
                strData = strData.Substring(intFormat).Trim();
                timeValues = System.Text.RegularExpressions.Regex.Split(strData, @"[\s,]+");
                timeOk = DateTime.TryParseExact(strTime, timeFmt, CultureInfo.InvariantCulture, DateTimeStyles.None, out currentdate);
                if (timeOk) 
                    time = (currentdate).Subtract(BaseDate).TotalDays ;
                values = getValues(timeValues, 0);
            }    
            else if (timeValues.Length >=2  && timeValues[1].IndexOf(':') > 0)
            {
                // Short times get seconds appended, so 1:30 becomes 1:30:00 and 13:30 becomes
                // 13:30:00; values start at the third token.
                if (timeValues[1].Length <6) timeValues[1] += ":00" ;
                strTime = string.Join(" ", timeValues.Take(2));
                timeOk = DateTime.TryParse(strTime, out currentdate);
                if (timeOk) 
                    time = (currentdate).Subtract(BaseDate).TotalDays;
                values = getValues(timeValues, 2);
            }
            else if (timeValues[0].IndexOf('/') > 0 ||  timeValues[0].IndexOf('-') != timeValues[0].LastIndexOf('-') ) 
            {
                // A single '-' is not enough, so a negative number such as -5 falls through to the
                // numeric branch.
                timeOk = DateTime.TryParse(timeValues[0],  out currentdate);
                if (timeOk) 
                    time = (currentdate).Subtract(BaseDate).TotalDays ;
                values = getValues(timeValues, 1);
            }
            else if( len > 1 )
            {
                // Numeric times are days from the file's base date, moved onto this object's
                // BaseDate. Example: a file base 3 days after BaseDate turns 1.5 into 4.5.
                timeOk = double.TryParse(timeValues[0], out time);
                if (timeOk)
                    time += fileBase.Subtract(this.BaseDate).TotalDays;
                values = getValues(timeValues, 1);
            }

            if (timeOk)
            {
                // An unparseable time skips the line but still returns true, so a titled block
                // keeps reading.
                if (Station.InTimeWindow(time, timeBegin, timeEnd))
                {
                    if (values != null) AddPoint(time, values);
                }
                // Returning false past timeEnd lets a titled block stop early; -1 means no end
                // limit.
                if (timeEnd != -1 && time > timeEnd) return false;
            }
            return true;
        }

        private float[] getValues(string[] items, int skip)
        {
            // Parses up to Rank values from the tokens after skip. Example: Rank 2 and tokens t,
            // 1, 2, 3 with skip 1 give 1 and 2; fewer tokens give a shorter array.
            int n = Math.Min(Rank, items.Length - skip);
            float[] values = new float[n];
            for (int i = 0; i < n; i++)
            {
                // A token that fails to parse becomes 0, the value TryParse writes on failure,
                // while one equal to NoData becomes NaN.
                float.TryParse(items[i + skip].Trim(), out values[i]);
                if (values[i] == NoData) values[i] = float.NaN;
            }
            return values;
        }

        /// <summary>
        /// Writes the series in the layout ReadTimeSeriesFile reads: comment and $ headers, then
        /// one line per point with X and tab-separated values. X is written as a day offset and
        /// $BaseDate as a date only, so the reader's numeric-time branch takes the offsets from
        /// that date. The $DataRows header turns off the reader's titled-block detection, and the
        /// style and $ColumnHeaders lines are skipped by it.
        /// </summary>
        public void ExportToFile(string fileName)
        {
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.WriteLine("* Exported from EEMS at {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                sw.WriteLine("* {0}", Name);
                sw.WriteLine("$Format=2.0");
                sw.WriteLine("$BaseDate={0:yyyy-MM-dd}", BaseDate);
                sw.WriteLine("$NoData={0}", NoData);
                sw.WriteLine("$LineStyle={0},{1:x8}", Width, LineColor.ToArgb());
                sw.WriteLine("$MarkerStyle={0}", Symbol.ToString());
                // The column count is the smallest of Rank, the number of column names and the
                // shortest Values array, so every row has the same width. Example: Rank 3, two
                // names and all points with three values write 2 columns.
                int rank = Rank;
                if (Columns != null && Columns.Length < rank) rank = Columns.Length;
                foreach (var d in Data)
                    rank = Math.Min(rank, d.Values == null ? 0 : d.Values.Length);
                sw.WriteLine("$DataRows={0}", Data.Count);
                sw.WriteLine("$DataColumns={0}", rank);
                if (Columns != null)
                    sw.WriteLine("$ColumnHeaders=Time,{0}", string.Join(",", Columns.Take(rank)));
                for (int i = 0; i < Data.Count; i++)
                {
                    sw.Write("{0}", Data[i].X);
                    for (int j = 0; j < rank; j++)
                    {
                        // NaN is written as NoData so that the reader, given the $NoData header,
                        // turns it back into NaN.
                        float z = !float.IsNaN(Data[i].Values[j]) ? Data[i].Values[j] : NoData;
                        sw.Write("\t{0}", z);
                    }
                    sw.WriteLine();
                }
            }
        }
    }
}
