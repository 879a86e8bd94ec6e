/*
 * Stores one time series of boundary-condition data, with a time per row in Times and a value per
 * column (layer or cell) in Values, plus optional per-column Weights, formats and units. The first
 * ReadSeriesHeader overload reads the header fields, and setting RowCnt there sizes Times and
 * Values. ReadFromFile then reads that many lines and passes them to ParallelPartialSeriesProcess,
 * which applies the header's time and value scale and offset, widens the column formats, and
 * afterwards resets the scales so later writes record the converted data as raw. ResizeWCLayers
 * and RedistributeBCSeries remap the columns when the layer count changes. CheckWeighting,
 * WeightsStillFit and NormalizeWeights derive and check the weighting profile that the header
 * writer emits with the formats.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Diagnostics;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Series;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class DataSeries : IDataSeries, INotifiable, ICloneable
    {
        #region Fields
        /***********************************************************/
        // Any member or property that is specific to the input file
        // should be added here instead of generalizing the entire class
        // Add documentation here so that it's easy to come back and find
        /***********************************************************/
        protected int m_ClsCnt = 1;//number of constituent classes
        protected int m_RowCnt; // Variable to hold the number of rows (values)
        protected int m_ColCnt = 1; // Variable to hold the number of columns (1 for most cases, more for layers)
        protected float m_InvalidFlag = -999; // Value to use for rendering when there is no data
        /// <summary>
        /// RedistributeBCSeries leaves the series unchanged while this is 0; CopyBaseTo copies it
        /// to clones.
        /// </summary>
        protected int m_layerType = 0;
        /// <summary>
        /// Chooses the column headers ("Value" or "Layer n"), the units (kg/day or mg/L), the "M_"
        /// prefix in ToString and the last integer field of the written header.
        /// </summary>
        protected bool m_massloading = false;
        #endregion

        #region Properties

        public int ID { get; set; }
        public string Name { get; set; }

        public DataSeriesType Type { get; set; }
        public GeoreferencedCoordinate Station { get; set; } = GeoreferencedCoordinate.Empty;

        public double TMin { get; set; }
        public double TMax { get; set; }
        public float InvalidFlag
        { 
            get { return m_InvalidFlag; }
            set { m_InvalidFlag = value; }
        }

        /// <summary>
        /// Setting this rewrites the unit of every column through ChangeUnits and replaces any unit
        /// assigned earlier, so assign units after this flag.
        /// </summary>
        public bool MassLoading
        {
            get { return m_massloading; }
            set
            {
                m_massloading = value;
                ChangeUnits();
            }
        }

        #endregion

        #region Public Fields
        // All public fields should have uppercase first letters

        public int InType;
        /// <summary>
        /// Columns, Formats and Units hold one entry per column; ResizeWCLayers and
        /// RedistributeBCSeries rebuild all three at the new column count.
        /// </summary>
        public string[] Columns;
        public string[] Formats;
        public string[] Units;
        public double[] Weights;
        /// <summary>
        /// Parsed times are stored as (t + TimeOffset) * TimeScale / 86400, so the default
        /// TimeScale of 86400 keeps them as written, and a TimeScale of 3600 turns 48 into 2.0.
        /// </summary>
        public double[] Times;
        /// <summary>
        /// Indexed [row, column], with RowCnt rows and ColCnt columns once the setters have sized
        /// it.
        /// </summary>
        public float[,] Values;
        public int HeaderCnt;
        /// <summary>
        /// TimeOffset, TimeScale, ValueOffset and ValueScale apply only while lines are parsed;
        /// ReadFromFile returns them to 0, 86400, 0 and 1 afterwards.
        /// </summary>
        public double TimeOffset = 0;
        public double TimeScale = 86400.0;
        public float ValueOffset = 0;
        public float ValueScale = 1;
        public int IOpt1;
        public Units BaseUnits;
        /// <summary>
        /// The first constructor creates 11 slots; before file version 13, the header reader stores
        /// the seventh field in slot 1 and, for weighted series, in slot 2.
        /// </summary>
        public float[] MiscData;
        /// <summary>
        /// While false, both GetFormat overloads return at once and InitValueFormat returns zero
        /// precisions, so formats stay as read or assigned.
        /// </summary>
        public bool UpdateFormat;
        public string TimeTitle { get; set; } = "Time";
        /// <summary>
        /// The defaults "F3" and precision 3 hold until GetFormat derives them from the first rows
        /// of Times.
        /// </summary>
        public string TimeFormat { get; set; } = "F3";
        public int TimePrec { get; set; } = 3;
        public string[] ConcUnits;     // Concentration units, for some series, that are different from the model state variable units
        /// <summary>
        /// True when each row's values follow the column profile in Weights, so that one value per
        /// line is spread over the columns.
        /// </summary>
        public bool IsWeighting;
        #endregion

        /// <summary>
        /// Builds an empty one-column series; Times, Values and Weights stay null until RowCnt,
        /// ColCnt or a header reader sizes them.
        /// </summary>
        public DataSeries(int idx)
        {
            this.Type = DataSeriesType.None;
            this.ID = idx;
            this.Name = string.Format("Series {0}", idx);

            m_RowCnt = 0;
            m_ColCnt = 1;
            // m_massloading is still false at this point, so the first column header is always
            // "Layer 1".
            var col1header = m_massloading ? "Value" : "Layer 1";
            this.Columns = new string[] { col1header }; 
            this.Units = new string[] { "-" };
            this.Formats = new string[] { "F3" };
            this.MiscData = new float[11];
        }
        /// <summary>
        /// Sets every one of the ColCnt units at once; Units needs at least ColCnt entries,
        /// otherwise the loop throws IndexOutOfRangeException.
        /// </summary>
        public virtual void ChangeUnits()
        {
            for (int i = 0; i < ColCnt; i++)
            {
                this.Units[i] = m_massloading ? "kg/day" : "mg/L";
            }
        }

        /// <summary>
        /// The base version returns an empty string and adds no header text.
        /// </summary>
        public virtual string ColumnHeaders()
        {
            return string.Empty;
        }

        /// <summary>
        /// Acts only on weighted series with the uniform-flow-with-pattern type. Each row is
        /// replaced by its total times each column's weight, so with weights [0.25, 0.75] a row [4,
        /// 4] has total 8 and becomes [2, 6]. Weights needs ColCnt entries.
        /// </summary>
        public void UpdateFlowWeighting()
        {
            if (!this.IsWeighting)
                return;
            if (this.Type != DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern)
                return;
            for (int row = 0; row < this.RowCnt; ++row)//time
            {
                float total = 0f;
                for (int col = 0; col < this.ColCnt; ++col)//cell
                    total += this.Values[row, col];
                for (int col = 0; col < this.ColCnt; ++col)
                    this.Values[row, col] = (float)((double)total * this.Weights[col]);
            }
        }

        /// <summary>
        /// Averages Values[row, col] / Weights[col] over the columns whose weight is not near zero,
        /// which recovers the value that SetWeightedValue spread out. With weights [0.5, 0.5] and
        /// row [3, 3], each column gives 6, so the result is 6. The method returns 0 for null
        /// arrays, a row outside Values or no usable weight.
        /// </summary>
        public virtual double WeightedValue(int row)
        {
            if (Values == null || Weights == null || row < 0 || row >= Values.GetLength(0))
                return 0;
            double value = 0;
            double n = 0;
            // The column bound is the smallest of m_ColCnt, the Weights length and the width of
            // Values, so arrays of different sizes are not read past their end.
            for (int col = 0; col < m_ColCnt && col < Weights.Length && col < Values.GetLength(1); col++)
            {
                if (Math.Abs(Weights[col]) > 1e-9)
                {
                    value += Values[row, col] / Weights[col];
                    n++;
                }
            }

            return (n > 0) ? value / n : 0;
        }

        /// <summary>
        /// Writes value * Weights[col] into each column. For example, 6 with weights [0.5, 0.5]
        /// gives [3, 3], and WeightedValue reads 6 back. Invalid rows or null arrays leave Values
        /// unchanged.
        /// </summary>
        public void SetWeightedValue(int row, double value)
        {
            if (Values == null || Weights == null || row < 0 || row >= Values.GetLength(0))
                return;
            for (int col = 0; col < m_ColCnt && col < Weights.Length && col < Values.GetLength(1); col++)
                Values[row, col] = (float)(value * Weights[col]);
        }

        /// <summary>
        /// Sums the row over the columns. When isTotal is false, the sum is divided by m_ColCnt
        /// even if Values is narrower, so row [2, 4] gives 6 as a total or 3 as a mean. Returns 0
        /// for an invalid row, null Values or no columns.
        /// </summary>
        public virtual double RowValue(int row, bool isTotal)
        {
            if (Values == null || row < 0 || row >= Values.GetLength(0) || m_ColCnt < 1)
                return 0.0;

            double value = 0.0;
            for (int col = 0; col < m_ColCnt && col < Values.GetLength(1); col++)
                value += Values[row, col];

            return isTotal ? value : value / m_ColCnt;
        }

        /// <summary>
        /// Scales every column of the row by the same factor, so the ratios between layers stay the
        /// same. Row [2, 4] with isTotal and a value of 12 has factor 2 and becomes [4, 8]. Returns
        /// false when the row is invalid or its current value is zero, because there are no
        /// proportions to scale.
        /// </summary>
        public virtual bool SetRowValue(int row, double value, bool isTotal)
        {
            if (Values == null || row < 0 || row >= Values.GetLength(0) || m_ColCnt < 1)
                return false;

            double currentValue = RowValue(row, isTotal);
            if (Math.Abs(currentValue) < 1e-12)
                return false;

            // A target within a relative tolerance of 1e-9 counts as already reached, and the
            // method returns true without rewriting the floats.
            if (Math.Abs(value - currentValue) <= 1e-9 * Math.Max(1.0, Math.Abs(currentValue)))
                return true;

            double factor = value / currentValue;
            for (int col = 0; col < m_ColCnt && col < Values.GetLength(1); col++)
                Values[row, col] = (float)(Values[row, col] * factor);
            return true;
        }

        /// <summary>
        /// Scales the weights so that they sum to 1 (isTotal) or to the count of non-zero weights
        /// (mean form). Weights [1, 3, 0] give [0.25, 0.75, 0] as a total, or [0.5, 1.5, 0] for a
        /// mean with target 2. Returns false for null weights, no columns or a sum near zero, and
        /// leaves the weights unchanged in those cases.
        /// </summary>
        public bool NormalizeWeights(bool isTotal)
        {
            if (Weights == null || m_ColCnt < 1)
                return false;

            double sum = 0.0;
            double nonZeroCount = 0.0;
            for (int col = 0; col < m_ColCnt && col < Weights.Length; col++)
            {
                sum += Weights[col];
                if (Math.Abs(Weights[col]) > 1e-9)
                    nonZeroCount++;
            }

            if (Math.Abs(sum) < 1e-9)
                return false;

            double target = isTotal ? 1.0 : nonZeroCount;
            for (int col = 0; col < m_ColCnt && col < Weights.Length; col++)
                Weights[col] = (Weights[col] == 0.0) ? 0.0 : Weights[col] * target / sum;
            return true;
        }
        /// <summary>
        /// Returns true if time falls within or is bounded by the times of the values
        /// at index position i
        /// </summary>
        /// <param name="i">Index of the values to test</param>
        /// <param name="Date1">Beginning of the time range to check</param>
        /// <param name="Date2">End of the time range to check</param>
        /// <returns>True if the interval of times at index i is defined for times from Date1 to Date2.</returns>
        public static bool TimeValidInRange(double[] times, int i, int cnt, double Date1, double Date2)
        {
            // times must have at least cnt entries, and cnt limits the look at times[i + 1]. With
            // times [0, 10, 20], i = 0, Date1 = 5 and Date2 = 8, the first test fails, but 0 < 5
            // and 10 > 5, so the interval from 0 to 10 covers the range and the method returns
            // true.
            if (times[i] >= Date1 && times[i] <= Date2) return true; // the start time is between Date1 and Date2
            if (times[i] < Date1 && i < cnt - 1 && times[i + 1] > Date1) return true; // the interval starts before Date1 and ends after
            if (times[i] > Date2 && i > 0 && times[i - 1] < Date2) return true; // the interval starts after Date2 and Interval i-1 ends before Date2
            return false;
        }

        #region New Classes moved from ManualSeries

        /// <summary>
        /// Constructor based on id and name
        /// </summary>
        public DataSeries(int id_, string name_)
        {
            // Unlike the other constructor, this one leaves Columns, Units, Formats and MiscData
            // null and Type at its default, so callers must set them before the resize, unit or
            // header code uses them.
            ID = id_;
            Name = name_;
        }

        /// <summary>
        /// Backed by m_ClsCnt, which starts at 1; the setter does no checking.
        /// </summary>
        public virtual int ClassCnt
        {
            get { return m_ClsCnt; }
            set { m_ClsCnt = value; }
        }

        /// <summary>
        /// A new count resizes Values to m_RowCnt by m_ColCnt and Times to m_RowCnt, and the same
        /// count does nothing; header readers and ReadFromFile resize through this setter.
        /// </summary>
        public virtual int RowCnt
        {
            get { return m_RowCnt; }
            set
            {
                if (m_RowCnt == value) return;
                m_RowCnt = value;
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref Values, m_RowCnt, m_ColCnt);
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<double>(ref Times, m_RowCnt);
            }
        }

        /// <summary>
        /// ResizeWCLayers runs while m_ColCnt still holds the old count, which it needs to fold the
        /// old columns; for types that ResizeWCLayers skips, only the count changes, and Values,
        /// Weights and Columns keep their old width.
        /// </summary>
        public virtual int ColCnt
        {
            get { return m_ColCnt; }
            set
            {
                if (m_ColCnt == value) return;
                ResizeWCLayers(value);
                m_ColCnt = value;
            }
        }

        /// <summary>
        /// Changes the series to KC columns, except for the listed point, station, spatial and
        /// parameter types, and does nothing for a KC of 0. It rebuilds Weights and, when the count
        /// differs, folds each row into one value that is copied into all KC columns. Columns,
        /// Formats and Units are rebuilt from the first column's format and unit.
        /// </summary>
        public virtual void ResizeWCLayers(int KC)
        {
            /*don't resize for drifters, source/sinks, reaction parameters or point source loads*/
            if (Type == DataSeriesType.HTPointSource ||
                Type == DataSeriesType.SourceSinks ||
                Type == DataSeriesType.PointSource ||
                Type == DataSeriesType.StationQuartileAndMedian ||
                Type == DataSeriesType.StationSeriesWithAccuracy ||
                Type == DataSeriesType.VariableMap ||
                Type == DataSeriesType.TimeVaryingSalinityConditionsForTOXIFATEGridAndTimeSeries ||
                Type == DataSeriesType.TimeVaryingSalinityConditionsForTOXIFATEGridAndTimeSeriesNonSimultaneous||
                Type == DataSeriesType.TimeVaryingSurfaceHeatExchangeParam||
                Type == DataSeriesType.TimesSeriesOfTOXIFATEParameters||
                Type == DataSeriesType.EvaporationForEachCell ||
                Type == DataSeriesType.WindVelocityAndDirectionSpatialSeries)
                return;
            if (KC == 0) return;

            /*fill weighting array*/
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<double>(ref Weights, KC);
            // For the flow-pattern type, value is 1/KC, so the old row total is split evenly over
            // the new columns. For other types it is 1/old count, so each column gets the old
            // mean, and the heat-flux type uses 1 to keep the sum. For example, [2, 4] going to
            // three columns gives [2, 2, 2] for flow and [3, 3, 3] otherwise.
            double value = Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern ? 1.0 / KC : 1.0 / m_ColCnt;
            if (Type == DataSeriesType.TimeSeriesOfHeatFluxesMeteorAndNotMeteor) value = 1.0;
            if (Double.IsNaN(value)) value = 1.0;
            string format, units;

            // Only the flow-pattern type gets fractional weights (1/KC each); every other type is
            // reset to weights of 1.
            if (Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern)
            {
                for (int i = 0; i < KC; i++)
                    Weights[i] = value;
            }
            else
            { for (int i = 0; i < KC; i++) Weights[i] = 1.0; }


            /*resize values*/
            if (m_ColCnt > KC)
            {
                // When shrinking, the fold runs before the resize, because it must read old
                // columns that lie beyond KC.
                if (Values != null)
                {
                    for (int row = 0; row < m_RowCnt; row++)
                    {
                        if (row < Values.GetLength(0))
                        {
                            for (int col = 1; col < m_ColCnt; col++)
                            {
                                if (col < Values.GetLength(1))
                                    Values[row, 0] += Values[row, col];
                            }
                            Values[row, 0] = (float)(Values[row, 0] * value);
                            for (int col = 1; col < KC; col++)
                            {
                                if (col < Values.GetLength(1))
                                    Values[row, col] = Values[row, 0];
                            }
                        }
                    }
                }
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref Values, m_RowCnt, KC);
              }
            else if (m_ColCnt < KC)
            {
                // When growing, the array is resized first so that the columns up to KC exist when
                // the folded value is copied into them.
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref Values, m_RowCnt, KC);
                for (int row = 0; row < m_RowCnt; row++)
                {
                    for (int col = 1; col < m_ColCnt; col++) Values[row, 0] += Values[row, col];
                    Values[row, 0] = (float)(Values[row, 0] * value);
                    for (int col = 1; col < KC; col++) Values[row, col] = Values[row, 0];
                }
            }

            /*resize arrays*/
            m_ColCnt = KC;
            // Every new column takes the first column's format and unit, or "F3" and "mg/L" when
            // those arrays are null or empty.
            format = Formats != null && Formats.Length != 0 ? Formats[0] : "F3";
            units = Units != null && Units.Length != 0 ? Units[0] : "mg/L";
            this.Columns = new string[m_ColCnt];
            this.Formats = new string[m_ColCnt];
            this.Units = new string[m_ColCnt];
            for (int i = 0; i < m_ColCnt; i++)
            {
                if (m_massloading)
                {
                    this.Columns[i] = "Value";
                }
                else
                {
                    this.Columns[i] = string.Format("Layer {0}", i + 1);
                }
                this.Formats[i] = format;
                this.Units[i] = units;
            }
        }
        /// <summary>
        /// Parses lines startIdx up to endIdx - 1 into the rows with the same index, so Times and
        /// Values must already hold at least endIdx rows. A weighted line holds a time and one
        /// value that the weights spread over the columns. An unweighted line holds a time followed
        /// by one value per column. Empty lines leave their row unchanged.
        /// </summary>
        public void ParallelPartialSeriesProcess(string[] strLines, int startIdx, int endIdx)
        {
            string line = "";
            string[] splitted;
            float dataVal = 0.0f;
            // Starting precisions come from the current Formats; they are all zero when
            // UpdateFormat is false, and GetFormat then returns without changes.
            int[] valPrec=InitValueFormat();
            int decE = 0;
            for (int i = startIdx; i < endIdx; i++)
            {
                line = strLines[i];
                if (!string.IsNullOrEmpty(line))
                {
                    splitted = line.Split(StringConstants.Separators, System.StringSplitOptions.RemoveEmptyEntries);

                    if (IsWeighting)
                    {
                        if (splitted.Length > 1)
                        {
                            Times[i] = Parse.ParseDblSafe(splitted[0], Times[i]);
                            // With TimeOffset 0 and TimeScale 3600, a field of 48 becomes 2.0.
                            Times[i] = (Times[i] + TimeOffset) * TimeScale / 86400.0;
                            dataVal = Parse.ParseFltSafe(splitted[1], dataVal);
                            dataVal = (float)((dataVal + ValueOffset) * ValueScale);
                            // Only the first 100 rows widen the formats, which bounds the cost on
                            // long series.
                            if (i < 100)
                            {
                                GetFormat(splitted[1].ToString(), decE, valPrec[0],ref this.Formats[0]);
                            }
                            
                            // Each column gets its weight times the scaled value, so weights
                            // [0.25, 0.75] and a value of 8 give [2, 6]; Weights needs m_ColCnt
                            // entries.
                            for (int j = m_ColCnt - 1; j >= 0; j--)
                            {
                                    Values[i, j] = (float)(Weights[j] * dataVal);
                            }
                        }
                    }
                    else
                    {
                        if (splitted.Length > 0)
                        {
                            Times[i] = Parse.ParseDblSafe(splitted[0], Times[i]);
                             Times[i] = (Times[i] + TimeOffset) * TimeScale / 86400.0;
                            // Lines with fewer fields than columns leave the remaining columns as
                            // they were, and extra fields are ignored.
                            for (int j = 0; j < m_ColCnt && j < splitted.Length - 1; j++)
                            {
                                // float.TryParse sets dataVal to 0 when a field cannot be parsed,
                                // so such a field is stored as (0 + ValueOffset) * ValueScale.
                                float.TryParse(splitted[j + 1], out dataVal);
                                Values[i, j] = (float)((dataVal + ValueOffset) * ValueScale);
                                if (i < 100)
                                {
                                    GetFormat(splitted[j + 1].ToString(), decE, valPrec[j],ref this.Formats[j]);
                                }
                            }
                        }
                    }
                }
            }
        }
      
        /// <summary>
        /// Counts the characters after the first '.' and returns 0 when there is no dot or the dot
        /// is at the start. For example, "12.345" gives 3, and "1.5E-05" gives 5, because the
        /// exponent characters are counted too.
        /// </summary>
        public int GetDecimalCount(string item)
        {
            int index = item.IndexOf(".");
            int decS = 0;
            if (index > 0)
            {
                decS = item.Length - index - 1;
            }
            return decS;

        }
        /// <summary>
        /// Builds one starting precision per column from Formats, using 3 when a format is absent
        /// or a single character. "F4" gives 4, and an exponential format such as "0.000e0" gives
        /// the position of E minus 2, which is 3. Any exception, such as null Formats or too few
        /// entries, sets every precision to 3.
        /// </summary>
        public int[] InitValueFormat()
        {
            int[] valPrec = new int[m_ColCnt];
            try
            {
                if (this.UpdateFormat)
                {
                    for (int i = 0; i < m_ColCnt; i++)
                    {
                        valPrec[i] = 3;
                        if ((this.Formats[i] != null)&& this.Formats[i].Length > 1)
                        {
                            if (this.Formats[i].ToUpper().IndexOf("E") > 0)
                            {
                                valPrec[i] = this.Formats[i].ToUpper().IndexOf("E") - 2;
                            }
                            else
                            {
                                // int.TryParse leaves 0 when the text after the first character is
                                // not a number.
                                int.TryParse(this.Formats[i].Substring(1, this.Formats[i].Length - 1),out valPrec[i]);
                            }
                        }
                    }
                }
            }
            catch
            {
                for (int i = 0; i < m_ColCnt; i++)
                {
                    valPrec[i] = 3;
                }
            }
            return valPrec;
        }
        /// <summary>
        /// Scans up to the first 100 rows to set TimePrec and TimeFormat from the decimal digits of
        /// Times, capped at 6. When isValueFormat is true, the same rows widen each column's
        /// format. For the flow-pattern type with fewer than 1000 rows, the columns switch to
        /// exponential format when the largest absolute row total is greater than zero and no more
        /// than 0.001.
        /// </summary>
        public void GetFormat(int[] valPrec, bool isValueFormat = false,int clsId = 0)
        {
            if (!this.UpdateFormat)
                return;
            int timePrec = this.TimePrec;
            
            int maxCheck = this.m_RowCnt > 100 ? 100 : this.m_RowCnt;
            int decY = 0;
            int decE = 0;
            
            // Concentration series keep a three-dimensional value array, which is read here as
            // [clsId, row, column].
            float[,,] vals = (this is ConcentrationDataSeries) ? (this as ConcentrationDataSeries).Values : null;
           
            for (int i = 0; i < maxCheck; i++)
            {
                if (i == 0)
                {
                    // On the first row, TimePrec becomes the decimal count of the first time, or 6
                    // when the stored TimePrec is above 6; a first time of 1.25 therefore gives
                    // "F2".
                    timePrec = this.GetDecimalCount(this.Times[i].ToString());
                    this.TimePrec = this.TimePrec > 6 ? 6 : timePrec;
                    this.TimeFormat = "F" + this.TimePrec.ToString();
                }
                // A later time with more decimals than the first raises TimePrec, capped at 6; a
                // time of 1.125 after 1.25 gives "F3".
                if (this.GetDecimalCount(this.Times[i].ToString()) > timePrec)
                {
                    decY = this.GetDecimalCount(this.Times[i].ToString());
                    this.TimePrec = Math.Max(this.TimePrec, decY);
                    this.TimePrec = this.TimePrec > 6 ? 6 : this.TimePrec;
                    this.TimeFormat = "F" + this.TimePrec.ToString();
                }
                if (isValueFormat)
                {
                    for (int j = 0; j < this.m_ColCnt; j++)
                    {
                        if (this is ConcentrationDataSeries)
                        {
                            this.GetFormat(vals[clsId, i, j].ToString(),decE, valPrec[j], ref this.Formats[j]);
                        }
                        else if (this != null)
                        {
                            this.GetFormat(this.Values[i, j].ToString(), decE, valPrec[j], ref this.Formats[j]);
                        }
                    }

                }
            }
            if (this.Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern)
            {
                bool bIsSmall = false;
                double totalMin = -1;
                double totalSum = 0;
                // Row totals of 0.0004 and 0.0008 give a largest total of 0.0008, which is no more
                // than 0.001, so the format changes to "0.0####e-0".
                if (RowCnt < 1000)
                {
                    for (int i = 0; i < this.RowCnt; i++)
                    {
                        totalSum = 0;
                        for (int j = 0; j < this.ColCnt; j++)
                        {
                            totalSum += this.Values[i, j];
                        }
                        totalSum = Math.Abs(totalSum);
                        if (totalSum > totalMin&&totalSum!=0)
                        {
                            totalMin = totalSum;
                        }

                    }
                    if (totalMin > 0 && totalMin <= 0.001)
                    {
                        bIsSmall = true;
                    }
                }
                if (bIsSmall)
                {
                    for (int j = 0; j < this.m_ColCnt; j++)
                    {
                        this.Formats[j] = "0.0####e-0";
                    }
                }
            }
        }
        /// <summary>
        /// Builds "0." followed by decE zeros and then "e0", so 3 gives "0.000e0"; a decE of zero
        /// or less gives "e".
        /// </summary>
        private string GetExponentialFormat(int decE)
        {
            if (decE > 0)
            {
                string t = "0.";
                for (int i = 0; i < decE; i++)
                {
                    t = t + "0";
                }
                t = t + "e0";

                return t;
            }
            else
            {
                return "e";
            }

        }
        /// <summary>
        /// Widens one column format from a single text field. For an exponential field, the
        /// mantissa decimals set an exponential format, unless the format already has "#E". For a
        /// fixed field, the format becomes F plus the field's decimals when that exceeds valPrec
        /// and the format contains F, and F plus valPrec otherwise.
        /// </summary>
        public void GetFormat(string item, int decE, int valPrec, ref string format)
        {
            if (!UpdateFormat) return;
            int decS = GetDecimalCount(item);
            if (item.ToUpper().IndexOf("E") > 0)
            {
                // Counts the mantissa digits between '.' and 'E', so "1.2345E-03" gives 6 - 1 - 1
                // = 4 and the format "0.0000e0"; callers pass 0 for decE, so any mantissa with at
                // least one decimal changes the format.
                int decE0 = item.ToUpper().IndexOf("E") - item.IndexOf(".") - 1;
                if (decE0 > decE&& format.ToUpper().IndexOf("#E")<0)
                {
                    decE = decE0;
                    format = GetExponentialFormat(decE);
                    return;
                }
            }
            else
            {
                // With valPrec 3, "2.12345" gives "F5", and "2.1" gives "F3".
                if (decS > valPrec && format.ToUpper().IndexOf("F") >= 0)
                {
                    format = string.Format("F{0}", decS);
                    return;
                }
                else
                {
                    format = string.Format("F{0}", valPrec);
                    return;
                }
            }
        }
        /// <summary>
        /// The cast requires a reader over a FileStream; other stream types throw
        /// InvalidCastException. The reported number is the data row, not the line number in the
        /// file.
        /// </summary>
        private void ShowReport(StreamReader fi, int iline)
        {
            FileStream fs = (FileStream)fi.BaseStream;
            string filename= Path.GetFileName(fs.Name);
            
            System.Console.WriteLine($"Warning: Mismatch found at line {iline} in the file: {filename}");
        }

        /// <summary>
        /// Reads RowCnt lines. At end of stream or on the first empty line, it reports the row and
        /// lowers RowCnt to the rows read, which resizes the arrays, so only complete rows are
        /// parsed. GetFormat then gets zero precisions and no value pass, so it only sets the time
        /// format and runs the small-flow check.
        /// </summary>
        public virtual void ReadFromFile(StreamReader fi)
        {
            
            string[] strLines = new string[m_RowCnt];
            int[] valPrec = new int[m_ColCnt];
            for (int i = 0; i < m_RowCnt; i++)
            {
                if (fi.EndOfStream)
                {
                    ShowReport(fi, i + 1);
                    this.RowCnt = i;
                    break;
                }
                strLines[i] = fi.ReadLine();
                if (string.IsNullOrEmpty(strLines[i]))
                {
                    ShowReport(fi, i + 1);
                    this.RowCnt = i;
                    break;
                }

            }
            ParallelPartialSeriesProcess(strLines,0,m_RowCnt);
            GetFormat(valPrec);
            /*set to original as read in, user has th eoption to convert afterwards*/
            this.TimeScale = 86400.0;//independent of what is in the header
            this.TimeOffset = 0;
            this.ValueOffset = 0.0f;
            this.ValueScale = 1.0f;
        }
        /// <summary>
        /// Applies the same small-total exponential switch as GetFormat, but for every type and row
        /// count; it takes the largest absolute row total greater than zero and switches every
        /// column when that total is no more than 0.001.
        /// </summary>
        public virtual void checkFormat()
        {
            float totalMin = -1;
            float totalSum = 0;
            for (int i = 0; i < this.m_RowCnt; i++)
            {
                totalSum = 0;
                for (int j = 0; j < this.m_ColCnt; j++)
                {
                    totalSum += this.Values[i, j];
                }
                totalSum = Math.Abs(totalSum);
                if (totalSum > totalMin && totalSum != 0)
                {
                    totalMin = totalSum;
                }

            }
            if (totalMin > 0 && totalMin <= 0.001)
            {
                for (int j = 0; j < this.m_ColCnt; j++)
                {
                    this.Formats[j] = "0.0####e-0";
                }
            }
        }
        /// <summary>
        /// Returns the average value of the first column during the time period from
        /// time1 to time2
        /// </summary>
        /// <param name="time1">Start time of the period</param>
        /// <param name="time2">End time of the period</param>
        /// <returns>Average value from time1 to time2</returns>
        public float LayerAverage(double time1 = double.MinValue, double time2 = double.MaxValue)
        {
            // Adds each column's time-weighted average from Statistics and divides by the column
            // count, so columns averaging 2 and 4 give 3.
            double[][][] stats = Statistics(time1, time2);
            int j = 0;
            double total = 0.0;
            for (int i = 0; i < m_ColCnt; ++i)
                total += ColumnTimeWeightedAverage(stats[j][i]);
            return (float)total / m_ColCnt;
        }

        /// <summary>
        /// Returns the total of the first column during the time period from
        /// time1 to time2
        /// </summary>
        /// <param name="time1">Start time of the period</param>
        /// <param name="time2">End time of the period</param>
        /// <returns>Average value from time1 to time2</returns>
        public float LayerTotal(double time1 = double.MinValue, double time2 = double.MaxValue)
        {
            // Adds the time-weighted averages of all columns, so columns averaging 2 and 4 give 6.
            double[][][] stats = Statistics(time1, time2);
            int j = 0;
            double total = 0.0;
            for (int i = 0; i < m_ColCnt; ++i)
                total += ColumnTimeWeightedAverage(stats[j][i]);
            return (float)total;
        }

        /// <summary>
        /// Uses the slot layout from Statistics: the trapezoidal sum in slot 5 divided by the time
        /// span in slot 6, or the plain mean (slot 2 over slot 1's count in slot 0) when there is
        /// no span, or 0 without valid points. A single valid point of 5 has no span, so it gives
        /// 5.
        /// </summary>
        public static double ColumnTimeWeightedAverage(double[] colStat)
        {
            if (colStat[6] > 0)
                return colStat[5] / colStat[6];
            if (colStat[0] > 0)
                return colStat[2] / colStat[0];
            return 0.0;
        }

        public virtual double[][][] Statistics(double time1 = double.MinValue, double time2 = double.MaxValue)
        {
            // Variables to hold the summary data as Statistics are being calculated
            //// Total number of data points
            //// Number of NaN data points
            //// Summation of data points
            //// Minimum value 
            //// Maximum value
            //// Time-weighted summation
            //// Total time spanned
            int j = 0;
            // The outer array has exactly one entry, index j = 0, and holds one seven-slot array
            // per column.
            double[][][] sumStats = new double[1][][];
            sumStats[j] = new double[m_ColCnt][];
            for (int i = 0; i < m_ColCnt; ++i)
            {
                sumStats[j][i] = new double[7];
                Array.Clear(sumStats[j][i], 0, 7);
                bool hasLastStat = false;
                double lastDate = 0.0;
                double lastValue = 0.0;
                for (int n = 0; n < m_RowCnt; ++n)
                {
                    // Rows with times inside [time1, time2], ends included, count. NaN values and
                    // the literal -999 go to slot 1 and are skipped, so the trapezoid links the
                    // valid points on either side of them.
                    if (Times[n] >= time1 && Times[n] <= time2)
                    {
                        if (Values == null || Single.IsNaN(Values[n, i]) || Values[n, i] == -999f)
                            ++sumStats[j][i][1];	// NaN or invalid flag
                        else
                        {
                            ++sumStats[j][i][0];
                            sumStats[j][i][2] += Values[n, i];
                            // The first valid point sets both the minimum and the maximum, because
                            // the count has just become 1.
                            if (sumStats[j][i][0] < 2 || sumStats[j][i][3] > Values[n, i]) sumStats[j][i][3] = Values[n, i];
                            if (sumStats[j][i][0] < 2 || sumStats[j][i][4] < Values[n, i]) sumStats[j][i][4] = Values[n, i];
                            if (hasLastStat)
                            {
                                double del = (double)(Times[n] - lastDate);
                                // Trapezoid rule: times 0, 1, 3 with values 2, 4, 4 give 3 + 8 =
                                // 11 over a span of 3, about 3.667, while the plain mean is 10/3.
                                sumStats[j][i][5] += (0.5 * (lastValue + Values[n, i])) * del;
                                sumStats[j][i][6] += del;
                            }
                            lastDate = Times[n];
                            lastValue = Values[n, i];
                            hasLastStat = true;
                        }
                    }
                }
            }
            return sumStats;
        }

        /// <summary>Returns true if the series contains a time point earlier than or equal to t1 and is later than or equal to time 2.</summary>
        public bool IsCovering(double t1, double t2)
        {
            // Compares the first time and the time at m_RowCnt - 1, so Times [0, 10] covers t1 = 2
            // and t2 = 8.
            if (Times == null || Times.Length < 2) return false;
            return Times[0] <= t1 && Times[m_RowCnt - 1] >= t2;
        }

        /// <summary>
        /// Interpolates all columns linearly between the two rows that bracket time, and returns
        /// null outside the first and last time or when no interval matches. Times 0 and 10 with
        /// values 2 and 6 give 3.0 at time 2.5. At a time equal to a row's time, the earlier
        /// interval is used.
        /// </summary>
        public virtual double[] Interpolate(double time, int clsId)
        {
            if (Times == null || Times.Length == 0) return null;
            if (time < Times[0] || time > Times[m_RowCnt - 1]) return null;	// out of bounds
            double[] ret = new double[m_ColCnt];
            for (int i = 0; i < m_RowCnt - 1; ++i)
            {
                if (time >= Times[i] && time <= Times[i + 1])
                {
                    // Interpolate
                    double dt = (double)(Times[i + 1] - Times[i]);
                    // Two rows with nearly equal times give the midpoint of their values instead
                    // of dividing by zero.
                    if (Math.Abs(dt) < 1e-9)
                        dt = 0.5;
                    else
                        dt = (time - Times[i]) / dt;
                    for (int j = 0; j < m_ColCnt; ++j)
                        ret[j] = Values[i, j] + dt * (Values[i + 1, j] - Values[i, j]);
                    return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns NaN when time lies outside the series; otherwise it adds up the interpolated
        /// columns.
        /// </summary>
        public virtual double InterpolateTotal(double time, int clsId)
        {
            double[] values = Interpolate(time, clsId);
            if (values == null) return Double.NaN;
            double total = 0.0;
            for (int i = 0; i < m_ColCnt; ++i)
                total += values[i];
            return total;
        }

        /// <summary>
        /// Derives Weights from the data. The first row with a total of at least tol sets the
        /// profile as values divided by the total (or by the mean of the non-zero values). Each
        /// later row with a non-zero total must match that profile within tol, and one mismatch
        /// turns weighting off. Rows [2, 6] and [1, 3] both give [0.25, 0.75] and stay weighted,
        /// but a row [1, 1] would give [0.5, 0.5] and clear it. Values needs RowCnt by ColCnt
        /// entries.
        /// </summary>
        public virtual void CheckWeighting(bool isTotal, int clsId = -1, double tol = 1e-6)
        {
            IsWeighting = false;
            Weights = null;
            bool nonewt = true; // assume there is no weighting factor involved. Processed below.
            bool notfirstrow = true;
            double total, nzc, df, v;

            for (int n = 0; n < m_RowCnt; ++n)
            {
                total = 0.0;
                nzc = 0.0;
                for (int m = 0; m < m_ColCnt; ++m)
                {
                    if (Math.Abs(Values[n, m]) >= 1e-9)
                    {
                        total += Values[n, m];
                        ++nzc;
                        nonewt = false;
                    }
                }
                if (!isTotal && nzc > 0.0) total /= nzc;
                df = (total != 0.0) ? 1.0 / total : 1.0;
                // notfirstrow stays true until a profile is set, and a mismatch never resets it,
                // so a cleared profile is not rebuilt from later rows.
                if (notfirstrow && !IsWeighting && Math.Abs(total) >= tol)
                {
                    IsWeighting = true;
                    Weights = new double[m_ColCnt];
                    for (int m = 0; m < m_ColCnt; ++m)
                        Weights[m] = (Values[n, m] == 0) ? 0.0 : df * Values[n, m];
                    notfirstrow = false;
                }
                else
                {
                    for (int m = 0; m < m_ColCnt; ++m)
                    {
                        v = df * Values[n, m];
                        // Rows whose total is zero are not compared, so rows with no flow do not
                        // break an established profile.
                        if (Weights != null && total != 0.0 && Math.Abs(Weights[m] - v) > tol)
                        {
                            IsWeighting = false;
                            Weights = null;
                        }
                    }
                }
            }
            // An all-zero series gets a uniform profile, 1/ColCnt per column for totals or 1 for
            // means, so it still counts as weighted.
            if (nonewt)
            {
                // If there is no weighting then set it so
                IsWeighting = true;
                Weights = new double[m_ColCnt];
                df = (isTotal) ? 1.0 / m_ColCnt : 1.0;
                for (int m = 0; m < m_ColCnt; ++m)
                    Weights[m] = df;
            }

            // In case of deriving the weights (or not confirmed), normalize to satisfy the series rule.
            if (IsWeighting && Weights != null)
                NormalizeWeights(isTotal);
        }

        /// <summary>
        /// Returns true when the explicit import weights still reproduce a
        /// weighted profile. Non-contributing layers can have zero weights.
        /// </summary>
        protected virtual bool WeightsStillFit(bool isTotal, int clsId, double tol)
        {
            // Each row with a non-zero total must match the weights within tol after division by
            // its total (or by the mean of its non-zero values). Weights [0.25, 0.75] fit a row
            // [3, 9], because 3/12 and 9/12 match.
            if (Weights == null || Values == null || m_ColCnt < 1 || Weights.Length < m_ColCnt)
                return false;

            bool foundNonZero = false;
            for (int n = 0; n < m_RowCnt && n < Values.GetLength(0); ++n)
            {
                double total = 0.0;
                double nonZeroCount = 0.0;
                for (int m = 0; m < m_ColCnt && m < Values.GetLength(1); ++m)
                {
                    if (Math.Abs(Values[n, m]) >= 1e-9)
                    {
                        total += Values[n, m];
                        ++nonZeroCount;
                    }
                }

                if (!isTotal && nonZeroCount > 0.0)
                    total /= nonZeroCount;
                if (total == 0.0)
                    continue;

                foundNonZero = true;
                double df = 1.0 / total;
                for (int m = 0; m < m_ColCnt && m < Values.GetLength(1); ++m)
                {
                    if (Math.Abs(Weights[m] - df * Values[n, m]) > tol)
                        return false;
                }
            }
            // An all-zero series returns false, so ConfirmOrDeriveWeighting falls through to
            // CheckWeighting and its uniform profile.
            return foundNonZero;
        }

        /// <summary>
        /// Formats weights with nine significant digits in the invariant culture.
        /// </summary>
        public static string FormatWeight(double weight)
        {
            // The comparison maps negative zero to 0.0, so such a weight prints as "0"; 1/3 prints
            // as "0.333333333", independent of the current culture.
            return (weight == 0.0 ? 0.0 : weight).ToString("G9", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Confirms already-present explicit weights only when they still
        /// reproduce the loaded column pattern; otherwise derive a fresh
        /// pattern from the series data using CheckWeighting.
        /// </summary>
        public void ConfirmWeighting(bool isTotal, int clsId = -1, double tol = 1e-6)
        {
            // Series that are not weighted stay unweighted, even when their data has a constant
            // profile.
            if (!IsWeighting)
                return;
            ConfirmOrDeriveWeighting(isTotal, clsId, tol);
        }

        public void ConfirmOrDeriveWeighting(bool isTotal, int clsId = -1, double tol = 1e-6)
        {
            // Matching weights are kept, so weights that were read explicitly survive. Otherwise
            // CheckWeighting clears them and derives new ones, which can also turn weighting off.
            if (Weights != null && WeightsStillFit(isTotal, clsId, tol))
            {
                IsWeighting = true;
                return;
            }
            CheckWeighting(isTotal, clsId, tol);
        }

        /// <summary>
        /// Maps the series from oldKC layers with thicknesses oldDZC onto newKC layers with newDZC.
        /// A layer type of 0 returns true with no change. Otherwise the values are remapped, the
        /// headers become "Layer k", and each new column takes the old format and unit at the same
        /// index, or column 0's when the index is past oldKC. The method always returns true.
        /// </summary>
        public bool RedistributeBCSeries(int oldKC, float[] oldDZC, int newKC, float[] newDZC, int clsId = -1, double tol = 1e-6)
        {
            if (this.m_layerType == 0)
                return true; // series should be insensitive to grid geometry changes

            // The old array reference shows whether RedistributeProfile replaced Weights with
            // layer fractions, which it does for weighted flow-pattern series.
            double[] originalWeights = Weights;
            // interpolate the values based on the newly defined grid
            RedistributeProfile(oldKC, oldDZC, newKC, newDZC, tol);
            // update column headers, formats and types
            var colheaders = new string[newKC];
            var formats = new string[newKC];
            var units = new string[newKC];
            for (int k = 0; k < newKC; k++)
            {
                colheaders[k] = k < oldKC ? this.Columns[k] : this.Columns[0];
                colheaders[k] = string.Format("Layer {0}", k + 1);
                formats[k] = k < oldKC ? this.Formats[k] : this.Formats[0];
                units[k] = k < oldKC ? this.Units[k] : this.Units[0];
            }

            // update weighting factors
            if (ReferenceEquals(Weights, originalWeights)
                && originalWeights != null && originalWeights.Length > 0)
            {
                var newWeights = new double[newKC];
                for (int k = 0; k < newKC; k++)
                    newWeights[k] = (k < oldKC && k < originalWeights.Length) ? originalWeights[k] : originalWeights[0];
                Weights = newWeights;
            }

            // apply all updates
            this.Columns = colheaders;
            this.Formats = formats;
            this.Units = units;
            // RowCnt and Times do not change; only the column dimension moves to newKC.
            this.m_ColCnt = newKC;
            return true;
        }

        /// <summary>
        /// Redistribute series data by preserving loads
        ///     only downscaled when this.Type == FlowS - to ensure a water balance when total is shared with bottom layer
        /// </summary>
        protected virtual void RedistributeProfile(int oldKC, float[] oldDZC, int newKC, float[] newDZC, double tol = 1e-6)
        {
            // Both thickness arrays become fractions so that the old and new grids span the same
            // depth from 0 to 1.
            oldDZC = ToLayerFractions(oldDZC, oldKC);
            newDZC = ToLayerFractions(newDZC, newKC);
            var newvalues = new float[m_RowCnt, newKC];
            // Only weighted flow-pattern series take the flux path, where each layer gets its
            // thickness fraction of the row total instead of an interpolated value.
            bool fluxSeries = (Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern) && IsWeighting;

            if (fluxSeries)
            {
                Weights = new double[newKC];
                for (int k = 0; k < newKC; k++)
                    Weights[k] = newDZC[k];
            }

            for (int m = 0; m < m_RowCnt; m++)
            {
                var depths = new List<float>();
                var values = new List<double>();
                float dz, h, v;

                //populate series data points profile representation based on original grid
                float total = 0; //total conc
                v = 0;
                h = v;
                // The profile starts with a point at the surface (depth 0) that holds the top
                // layer's value, followed by a point at each old layer's centre.
                v = Values[m, 0];
                depths.Add(h);
                values.Add(v);
                float totalold = 0; //total conc * layer thickness

                //0 row is from top to center of uppermost layer
                h = 0;//start from 0 as from the surface
                for (int k = 0; k < oldKC; k++)
                {
                    dz = oldDZC[k];
                    // Single.Equals treats NaN as equal to NaN, so layers with NaN thickness are
                    // left out of the profile.
                    if (!dz.Equals(Single.NaN))
                    {
                        h += dz / 2.0f;
                        depths.Add(h);
                        v = Values[m, k];
                        values.Add(v);
                        total += v;
                        totalold += dz * v;
                        h += dz / 2.0f;
                    }
                }

                // A final point at the bottom repeats the last layer's value, so interpolation
                // never extrapolates.
                depths.Add(h);
                values.Add(v);

                //generate conc at new layer's center
                float totalnew = 0;
                h = 0;//start from 0 as from the surface
                float totalnewForFlux = 0;
                float totalnewload = 0;

                for (int k = 0; k < newKC; k++)
                {
                    // Flux example: old row [2, 4] has a total of 6, and new fractions [0.25,
                    // 0.25, 0.5] give [1.5, 1.5, 3].
                    if (fluxSeries)
                        newvalues[m, k] = newDZC[k] * total;
                    else
                        newvalues[m, k] = (float)InterpolateVerticalProfile(depths, values, h + 0.5f * newDZC[k], tol);
                    totalnew += newvalues[m, k];
                    totalnewload += newDZC[k] * newvalues[m, k];
                    h += newDZC[k];
                }

                //scale back to preserve total, weighted if needed only for flow series
                if (Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern)
                    totalnewForFlux = (totalnew == 0) ? 0 : total / totalnew;
                else
                    totalnewForFlux = (totalnewload == 0) ? 0 : totalold / totalnewload;
                for (int k = 0; k < newKC; k++)
                {
                    newvalues[m, k] *= totalnewForFlux;
                }
            }

            this.Values = newvalues;
            m_ColCnt = newKC;
        }
        #endregion

        /// <summary>
        /// Divides each thickness by the sum of the non-NaN thicknesses, so [2, 6] becomes [0.25,
        /// 0.75]; when the sum is not positive, the thicknesses are returned unchanged, and NaN
        /// entries stay NaN.
        /// </summary>
        protected static float[] ToLayerFractions(float[] dzc, int kc)
        {
            double sum = 0;
            for (int i = 0; i < kc; ++i)
            {
                if (!Single.IsNaN(dzc[i])) sum += dzc[i];
            }
            var fractions = new float[kc];
            for (int i = 0; i < kc; ++i)
                fractions[i] = sum > 0.0 ? (float)(dzc[i] / sum) : dzc[i];
            return fractions;
        }

        /// <summary>
        /// method to interpolate series at a given depth along a profile
        /// </summary>
        public static double InterpolateVerticalProfile(List<float> depths, List<double> values, float depth, double tol = 1e-6)
        {
            // Expects depths in ascending order. Depths outside the list take the end values, and
            // depths [0, 0.25, 0.75, 1] with values [2, 2, 4, 4] give 3 at 0.5. An empty list
            // returns 0, and neighbouring depths closer than tol give their midpoint.
            int n = depths.Count;
            if (n < 1) return 0;

            if (depth <= depths[0]) return values[0];
            if (depth >= depths[n - 1]) return values[n - 1];

            for (int i = 0; i < n - 1; ++i)
            {
                if (depth >= depths[i] && depth <= depths[i + 1])
                {
                    // Interpolate
                    double dl = depths[i + 1] - depths[i];
                    dl = Math.Abs(dl) < tol ? 0.5 : (depth - depths[i]) / dl;
                    return values[i] + (values[i + 1] - values[i]) * dl;
                }
            }
            //if we make it this far, something went really wrong
            return 0;
        }

        public virtual double TotalValue(int idx)
        {
            // An index outside the rows gives NaN; otherwise the loop adds up every column of that
            // row.
            if (idx < 0 || idx >= m_RowCnt) return Double.NaN;
            double R = 0.0;
            for (int clsId = 0; clsId < m_ColCnt; ++clsId)
                R += Values[idx, clsId];
            return R;
        }

        #region Cloneable

        /// <summary>
        /// Copies everything but the actual values, in order to create a clone with a copy of all parameters but no data.
        /// </summary>
        /// <param name="series">The series to copy parameters into.</param>
        protected void CopyBaseTo(DataSeries series)
        {
            // Assigns the backing fields directly, so no resize or unit rewrite runs on the
            // target.
            series.ID = this.ID;
            series.Name = this.Name;
            series.Type = this.Type;
            series.Station = this.Station;
            series.InType = this.InType;
            series.m_ClsCnt = this.m_ClsCnt;
            series.m_RowCnt = this.m_RowCnt;
            series.m_ColCnt = this.m_ColCnt;
            series.m_InvalidFlag = this.m_InvalidFlag;
            series.m_layerType = this.m_layerType;
            series.m_massloading = this.m_massloading;
            // Each array, Times and Values included, is duplicated with Array.Clone, so element
            // changes on the copy do not reach this series; null arrays stay null.
            series.Columns = (string[])this.Columns?.Clone();
            series.Formats = (string[])this.Formats?.Clone();
            series.Units = (string[])this.Units?.Clone();
            series.ConcUnits = (string[])this.ConcUnits?.Clone();
            series.Weights = (double[])this.Weights?.Clone();
            series.Times = (double[])this.Times?.Clone();
            series.Values = (float[,])this.Values?.Clone();
            series.MiscData = (float[])this.MiscData?.Clone();
            series.BaseUnits = UnitCopy.Of(this.BaseUnits);
            series.HeaderCnt = this.HeaderCnt;
            series.TimeScale = this.TimeScale;
            series.TimeOffset = this.TimeOffset;
            series.ValueScale = this.ValueScale;
            series.ValueOffset = this.ValueOffset;
            series.IOpt1 = this.IOpt1;
            series.UpdateFormat = this.UpdateFormat;
            series.IsWeighting = this.IsWeighting;
            series.TimeTitle = this.TimeTitle;
            series.TimeFormat = this.TimeFormat;
            series.TimePrec = this.TimePrec;
            series.TMin = this.TMin;
            series.TMax = this.TMax;
        }


        public virtual object Clone()
        {
            // Always creates a plain DataSeries, so a derived type needs its own override to get a
            // clone of its own type.
            var clone = new DataSeries(ID);
            this.CopyBaseTo(clone);
            return clone;
        }
        #endregion

        #region Comparable

        public override bool Equals(object obj)
        {
            // Equality depends only on ID, so two series with the same ID and different data are
            // equal; GetHashCode uses the same key, so changing ID while a series is in a hashed
            // collection loses it there.
            if (obj == null || !(obj is DataSeries))
                return false;
            return ID.Equals((obj as DataSeries).ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            // Mass-loading series get an "M_" prefix, so they can be told apart from concentration
            // series with the same name.
            if (!this.MassLoading)
                return this.Name;
            return "M_" + this.Name;
        }

        public void UpdateDimensions(string eventName, GridSizeEventArgs args)
        {
            // Goes straight to ResizeWCLayers with the event's KC, without the ColCnt setter; for
            // the types that ResizeWCLayers skips, nothing changes.
            this.ResizeWCLayers(args.KC);
        }

        /// <summary>
        /// Returns the index of the last row, searching from startIndex, whose time is not later than the given time.
        /// The result is never less than zero.
        /// </summary>
        public int FindSeriesIndex(int startIndex, double time)
        {
            // Scans from startIndex while time is not earlier than Times[i], which requires
            // ascending times. With Times [0, 10, 20], a time of 15 stops at i = 2 and returns 1,
            // and a time before the first returns 0.
            int i = startIndex;
            while (i < m_RowCnt && time >= this.Times[i])
                i++;
            return Math.Max(i - 1, 0);
        }
        public int FindTime(double findtime)
        {
            // Same scan as FindSeriesIndex, but always from row 0. A time before the first row
            // returns -1, 15 in [0, 10, 20] gives 1, and 25 gives the last row, 2; an empty series
            // returns -1.
            if (RowCnt == 0 || Times == null || Times.Length == 0)
            {
                return -1;
            }
            int i = 0;
            while (i < RowCnt && findtime >= this.Times[i])
                i++;

            if(i>= RowCnt)
            {
                return RowCnt -1;
            }
            else
            {
                return(i-1);
            }

        }
        /// <summary>
        /// Makes sure there is one valid format per column. A missing array, or one of the wrong length,
        /// is rebuilt from its first entry; empty entries are set to "F3".
        /// </summary>
        public void EnsureFormats()
        {
            // Later loops index Formats up to ColCnt, so the array is first brought to exactly one
            // entry per column.
            if (this.Formats == null || this.Formats.Length != this.m_ColCnt)
            {
                var v = Formats != null && Formats.Length != 0 ? Formats[0] : "F3";
                var formats = new string[m_ColCnt];
                for (int i = 0; i < m_ColCnt; ++i)
                    formats[i] = v;
                this.Formats = formats;
            }
            else
            {
                for (int i = 0; i < m_ColCnt; ++i)
                {
                    // check for any null entries
                    if (string.IsNullOrWhiteSpace(Formats[i]))
                        this.Formats[i] = "F3";
                }
            }
        }

        /// <summary>
        ///  This is the start format of the values in the file. This includes the TimeFormat.
        ///  It's different from UpdateFormat in that UpdateFormat is a file-specific instruction,
        /// while these formats show the original formatting before UpdateFormat is applied.
        /// Unfortunately, this still won't catch the case where a formatted value can be insufficient to represent an unformatted value,
        /// but that is less likely inside a file, whereas most cases of multiplication will uses the original formatting.<br />
        /// </summary>
        /// <param name="formats"></param>
        public void SetFormats(string[] formats)
        {
            // formats[0] is the time format, and the remaining entries are the column formats, in
            // the order that WriteSeriesFormats writes. An array with one entry or none is
            // ignored, so a time format on its own is not applied.
            if (formats == null || formats.Length <= 1)
            {
                return;
            }
            this.EnsureFormats();
            this.TimeFormat = formats[0];
            for (int i = 0; i < this.ColCnt; i++)
            {
                // When there are fewer entries than columns, the last entry repeats: ["F2", "F4",
                // "e3"] with three columns gives time "F2" and columns "F4", "e3", "e3".
                this.Formats[i] = i < formats.Length - 1 ? formats[i + 1] : formats[formats.Length - 1];
                this.Formats[i] = GetValidExponentialFormat(this.Formats[i]);

            }
        }

        /// <summary>
        /// Applies file formats to the BC Series (and the file where appropriate),
        /// if there are none, clears the UpdateFormat flag.<br />
        /// Should only be applied to the very first Specific BC series per file.
        /// </summary>
        /// <param name="formats"></param>
        /// <param name="isFirstSeries"></param>
        public void ApplyFileFormats(string[] formats, bool isFirstSeries)
        {
            this.SetFormats(formats);
            // For the first series, UpdateFormat is true only when no format array was given, so
            // any array, even an ignored short one, turns format derivation off.
            if (isFirstSeries) //only set this flag for the first TSBC series in the file
                UpdateFormat = (formats == null); //by default, updating should be false
        }
        private string GetValidExponentialFormat(string format)
        {
            string validFormat = format;
            // A format with an 'e' but without "0." is reduced to "e" plus its first run of
            // digits, so "E4" becomes "e4"; "0.000e0" and "0.0####e-0" are kept, and so is an 'e'
            // format without digits.
            if (format.ToLower().Contains("e") && !format.ToLower().Contains("0."))
            {
                Regex regex = new Regex(@"\d+");
                Match match = regex.Match(format);
                if (match.Success == true)
                {
                    validFormat = "e" + match.Value.ToString();
                }
                else
                {
                    validFormat = format;
                }

            }
            return validFormat;
        }
        /// <summary>
        /// Read input file header for the series
        /// </summary>
        /// <param name="fi">stream reader</param>
        /// <param name="strData">dataframe to read from</param>
        public void ReadSeriesHeader(StreamReader fi, string strData)
        {
            // The header line holds the weighting flag, row count, time scale, time offset, value
            // scale, value offset and a seventh field; comment text on the line replaces Name.
            string[] Val = null;
            string cmtLine;
            int idx = 0;
            if (this != null)
            {
                idx = InputUtilities.ParseDataLine(strData, out Val, out cmtLine, true);	// This must not return a comment line, otherwise an exception
                if (!string.IsNullOrWhiteSpace(cmtLine))
                {
                    Name = cmtLine;
                }
            }
            else
                return;

            int sz = ColCnt;
            // At least four fields are needed to read the first four values. Weights is reset to
            // the uniform profile, 1/ColCnt for the flow-pattern type and 1 otherwise, and setting
            // RowCnt resizes Times and Values.
            if (idx > 3 && this != null)
            {
                
                InType = Parse.ParseInt(Val[0], InType);
                IsWeighting = InType > 0;
                Weights = new double[sz];
                var weight = Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern ? 1.0 / sz : 1;
                for (int i = 0; i < sz; ++i)
                    Weights[i] = weight;
                RowCnt = Parse.ParseInt(Val[1], RowCnt);
                TimeScale = Parse.ParseDblSafe(Val[2], TimeScale);
                TimeOffset = Parse.ParseDblSafe(Val[3], TimeOffset);
            }
            if (idx > 4)
                Single.TryParse(Val[4], out ValueScale);
            if (idx > 5)
                Single.TryParse(Val[5], out ValueOffset);
            if (idx > 6)
            {
                // From file version 13, the seventh field is the mass-loading flag, and its setter
                // rewrites every column's unit; older files keep the number in MiscData.
                if (EFDC_Data.Version >= 13.0f)
                    this.MassLoading = Parse.ParseInt(Val[6], 0) == 1;
                else
                    Single.TryParse(Val[6], out this.MiscData[1]);
            }
            bool arewelookingatamassloadhere = !this.MassLoading && IsWeighting;
            // A weighted series that is not mass-loading expects a second line with one weight per
            // column, read from the stream.
            if (arewelookingatamassloadhere)
            {
                if (idx > 6)
                {
                    if (EFDC_Data.Version >= 13.0f)
                        this.MassLoading = Parse.ParseInt(Val[6], 0) == 1;
                    else
                        Single.TryParse(Val[6], out this.MiscData[2]);
                }

                idx = InputUtilities.ReadDataLine(fi, out Val, out cmtLine);

                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<double>(ref Weights, sz);

                if (Val.Length >= sz)
                {
                    // Parse the optional weighting factors
                    double Total = 0;
                    for (int i = 0; i < sz; ++i)
                    {
                        // Double.TryParse stores 0 for a field it cannot parse, so such a weight
                        // counts as zero in the total.
                        Double.TryParse(Val[i], out Weights[i]);
                        Total += Weights[i];
                    }
                    // Make sure they are explicit weights that sum to 1 (or they are all the same)
                    if (Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern && (Total < 0.95 || Total > 1.05))
                    {
                        LimitedLogger.Log($"Weighting factors are incorrect for series {this.Name}");
                        for (int i = 0; i < sz; ++i)
                            Weights[i] = 1.0 / sz;
                    }
                }
                else
                {
                    LimitedLogger.Log($"Error parsing weighting factors for series {this.Name}");
                }
            }
            // A value scale of zero turns every parsed value into 0, because the values are
            // multiplied by it.
            if (ValueScale == 0)
                LimitedLogger.Log($"Warning value scale is zero for {this.Type.GetDescription()} series '{this.Name}'");
        }
        public void ReadSeriesHeader(StreamReader fi, bool bskip, string strData)
        {
            string[] Val = null;
            string cmtLine;
            int idx = 0;
            // This form has no weighting flag: its fields are row count, time scale, time offset,
            // value scale and value offset, and all five must be present.
            idx = InputUtilities.ParseDataLine(strData, out Val, out cmtLine, true);	// This must not return a comment line, otherwise an exception
            if (!string.IsNullOrWhiteSpace(cmtLine))
            {
                Name = cmtLine;
            }

            int newRowCnt = 0;
            if (idx > 4)
            {
                // A row count that cannot be parsed becomes 0, which resizes Times and Values to
                // no rows.
                Int32.TryParse(Val[0], out newRowCnt);
                RowCnt = newRowCnt;
                TimeScale = Parse.ParseDblSafe(Val[1], TimeScale);
                TimeOffset = Parse.ParseDblSafe(Val[2], TimeOffset);
                ValueScale = Parse.ParseFltSafe(Val[3], ValueScale);
                ValueOffset = Parse.ParseFltSafe(Val[4], ValueOffset);
            }
        }
        public void WriteSeriesHeader(StreamWriter fo, Constants.Enums.InputFormat format)
        {
            // Types whose numeric value is below 9, except the heat-flux type, re-check their
            // weights against the data before writing, and flow-pattern series are checked as
            // totals.
            if ((int)Type < 9 && Type != DataSeriesType.TimeSeriesOfHeatFluxesMeteorAndNotMeteor)
                // this is dirty, but temporarily updating the weights here to confirm the current distribution of values and write to file
                ConfirmWeighting(Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern);

            // Fall back to unweighted when Weights is missing.
            if (IsWeighting && Weights == null)
                IsWeighting = false;
            var intIsWeighting = IsWeighting ? 1 : 0;
            // Writes the fields in the order that the first ReadSeriesHeader overload parses, then
            // "!" and the name, with fixed widths and three or four decimals.
            fo.WriteLine("{0,4:D} {1,9:D} {2,9:F3} {3,9:F4} {4,9:F4} {5,9:F4} {6,4:D} ! {7}",
                intIsWeighting, RowCnt, TimeScale, TimeOffset, ValueScale, ValueOffset, (MassLoading ? 1 : 0), Name);
            if (IsWeighting && Weights != null)
            {
                // The weights line starts with 14 spaces and then right-aligns each weight to 12
                // characters, so 0.25 takes up eight spaces followed by "0.25"; Weights needs
                // ColCnt entries.
                fo.Write("{0,14}", " ");
                for (int tcnt = 0; tcnt < ColCnt; tcnt++)
                {
                    fo.Write(" {0,12}", FormatWeight(Weights[tcnt]));
                }
                fo.WriteLine();
            }
        }
        public void WriteSeriesFormats(StreamWriter fo)
        {
            this.EnsureFormats();
            // Tab-separated, with the time format first and then one format per column, the same
            // order that SetFormats expects.
            fo.WriteLine("* Format:" + "\t" + $"{this.TimeFormat}" + "\t" + $"{String.Join("\t", this.Formats)}");
        }

        /// <summary>
        /// Returns a string formatted for values representing the intended number of
        /// decimal places when Julian Time is being used.
        /// </summary>
        /// <returns>Format string defining value formatting</returns>
        public virtual string JulianTimeFormat()
        {
            // Builds a composite format string, so a TimeFormat of "F3" gives "{0,14:F3}":
            // right-aligned in 14 characters with three decimals.
            return "{0,14:" + this.TimeFormat + "}";
        }

        /// <summary>Writes a BASIN BC format file</summary>
        public virtual void WriteToFile(StreamWriter fo)
        {
        }

        /// <summary>
        /// The body is empty; the StreamWriter overload writes the format keys.
        /// </summary>
        public void WriteIniFile(IniFile fi, string Section, string Prefix)
        {

        }
        /// <summary>
        /// Writes key=value lines for TimeFormat, TimePrec and Value_Format_1 to Value_Format_n,
        /// the keys that ReadIniFile reads; a column without a format gets an empty value.
        /// Exceptions are printed and swallowed, so lines written before the failure remain.
        /// </summary>
        public virtual void WriteIniFile(StreamWriter fo)
        {
            try
            {
                fo.WriteLine($"TimeFormat={this.TimeFormat}");
                fo.WriteLine($"TimePrec={this.TimePrec}");

                for (int i = 0; i < this.ColCnt; i++)
                {
                    string sFormat = Formats != null && i < Formats.Length ? Formats[i] : string.Empty;
                    fo.WriteLine($"Value_Format_{i + 1}={sFormat}");
                }
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached)
                {
                    Console.Write(ex.StackTrace);
                }
                else
                    Console.Write(ex.Message);

            }
        }
        /// <summary>
        /// The parameters TimeFormat and TimePrec hide the properties of the same name and act as
        /// defaults when a key is absent. Each column defaults to its current format, so Formats
        /// needs ColCnt entries, and an exception stops reading after the entries already set.
        /// </summary>
        public virtual void ReadIniFile(IniFile fi, string Section, string TimeFormat = "F4", int TimePrec = 4)
        {
            try
            {
                this.TimeFormat = fi.ReadString(Section, "TimeFormat", TimeFormat);
                this.TimePrec = fi.ReadInteger(Section, "TimePrec", TimePrec);
                for (int i = 0; i < this.ColCnt; i++)
                {
                    this.Formats[i] = fi.ReadString(Section, $"Value_Format_{i + 1}", Formats[i]);
                }
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached)
                {
                    Console.Write(ex.StackTrace);
                }
                else
                    Console.Write(ex.Message);

            }
        }

    }
}
