/*
 * Holds a boundary-condition time series of concentrations or loadings for several classes, each
 * with a value per time row and per vertical layer. A header is read first (ReadSeriesHeader),
 * which sets the row count, input type, weighting flag, weights, time scaling and per-class scale
 * and offset. ReadFromFile then loads the data rows in parallel, converting times to days and
 * applying offset and scale. The class counts and the layer and row setters keep Values, Times,
 * ValueScale, ValueOffset and the per-column label arrays sized together. The remaining members
 * interpolate, reweight, reprofile, summarise, edit and write the series back out in the
 * header-then-rows layout that the readers parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Newtonsoft.Json;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Series whose data lives in a three-dimensional array indexed [class, time row, layer],
    /// alongside per-class scale and offset arrays. The ClassCnt, RowCnt and ColCnt setters are
    /// what keep these arrays the right size, so counts should be changed through them rather than
    /// through the backing fields.
    /// </summary>
    [Serializable]
    public class ConcentrationDataSeries : DataSeries
    {
        /// <summary>
        /// CLASS_ID of the series
        /// </summary>
        [JsonProperty("class_id")]
        public string ClassId { get; set; }

        /// <summary>
        /// Array of values for the series.
        /// </summary>
        public float[,,] Values = null;
        /// <summary>
        /// Value scale factor for each class.
        /// </summary>
        public float[] ValueScale = null;

        /// <summary>
        /// Value offset for a unit conversion, or other constant offset. Applied before scale factor, i.e. y = (value + offset) * scale 
        /// </summary>
        public float[] ValueOffset = null;

        #region Constructors
        /// <summary>
        /// The order of assignments matters: ClassCnt has to be set before ColCnt, because
        /// ResizeWCLayers returns without sizing anything while m_ClsCnt is zero.
        /// </summary>
        public ConcentrationDataSeries(DataSeriesType type, int LayerCount, int ClassCount, int idx, bool massloading = false) : base(idx)
        {
            ID = idx;
            Type = type;

            ClassCnt = ClassCount;
            MassLoading = massloading;

            // A series with no classes keeps its default layer count and gets no column labels,
            // units or formats.
            if (ClassCount == 0)
            {
                return;
            }

            // Assigning ColCnt goes through ResizeWCLayers, which allocates Columns, Units and
            // Formats at LayerCount entries with generic labels; the loop below then overwrites
            // those entries with type-specific ones.
            ColCnt = LayerCount;
            m_layerType = 3;

            for (int k = 0; k < LayerCount; k++)
            {

                // Dry and wet deposition series label every layer the same way, while all other
                // types get "Layer 1", "Layer 2" and so on.
                if (type == DataSeriesType.ToxDry)
                {
                    Columns[k] = String.Format("Dry Deposition");
                }
                else if (type == DataSeriesType.ToxWet)
                {
                    Columns[k] = String.Format("Wet Deposition");
                }
                else
                {
                    Columns[k] = String.Format("Layer {0}", k + 1);
                }

                // ToxDry gets mg/m²/day; ToxWet and WQC_TSRADIATION get µg/L. All three use
                // six-decimal scientific format. TOXICS gets mg/L with six decimals, and every
                // other type gets mg/L with four.
                switch (type)
                {
                    case DataSeriesType.WQC_TSRADIATION:
                    case DataSeriesType.ToxDry:
                    case DataSeriesType.ToxWet:
                        if (type == DataSeriesType.ToxDry)
                        {
                            Units[k] = "mg/m²/day";
                        }
                        else
                        {
                            Units[k] = "µg/L";
                        }
                        Formats[k] = "0.000000e-0";
                        break;
                    default:
                        if (type == DataSeriesType.TOXICS)
                        {
                            Units[k] = "mg/L";
                            Formats[k] = "0.000000e-0";
                        }
                        else
                        {
                            Units[k] = "mg/L";
                            Formats[k] = "0.0000e-0";
                        }
                        break;
                }

                // When mass loading is on, every layer's unit becomes kg/day, overriding whatever
                // the type chose above.
                if (m_massloading)
                {
                    Units[k] = "kg/day";
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Number of classes property. Facades the variable m_ClsCnt.  Setting the value will resize the 1st dimention of Array Values[,,] that is NClass, 
        /// the ValueScale and ValueOffset arrays. 
        /// </summary>
        public override int ClassCnt
        {
            get { return m_ClsCnt; }
            set
            {
                // Returning early on an unchanged count avoids reallocating the arrays.
                if (m_ClsCnt == value)
                    return;
                m_ClsCnt = value;

                // At least one row is allocated, so that a series with no rows yet still has a
                // usable Values array for the new class count.
                int rows = Math.Max(m_RowCnt, 1);

                ArrayResize.Resize3D(ref Values, m_ClsCnt, rows, m_ColCnt);
                // cur holds the old ValueScale length, 0 when it was null. Growing from 2 classes
                // to 4 sets slots 2 and 3 to 1 and leaves slots 0 and 1 unchanged.
                int cur = 0;
                if (ValueScale != null)
                    cur = ValueScale.Length;
                ArrayResize.Resize1D(ref ValueScale, m_ClsCnt);
                // The slots added beyond the previous length are set to a scale of 1, every slot
                // when ValueScale was null before.
                if (cur != -1 && cur < m_ClsCnt)
                {
                    for (int y = cur; y < m_ClsCnt; y++)
                        ValueScale[y] = 1.0f;
                }
                // ValueOffset gets no explicit fill for new slots.
                ArrayResize.Resize1D(ref ValueOffset, m_ClsCnt);
            }
        }

        /// <summary>
        /// Number of time rows in Array Values[,,] (that is; the 2nd dimension of Values)
        /// and the double array Times[]. 
        /// </summary>
        public override int RowCnt
        {
            get { return m_RowCnt; }
            set
            {
                if (m_RowCnt == value)
                    return;
                // Values and Times are resized together so that every row index valid for Values
                // is also valid for Times.
                m_RowCnt = value;
                ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, m_ColCnt);
                ArrayResize.Resize1D(ref Times, m_RowCnt);
            }
        }

        /// <summary>
        /// Number of vertical layers in Array Values[,,] (that is; the 3rd dimension of Values) 
        /// </summary>
        public override int ColCnt
        {
            get { return m_ColCnt; }
            set
            {
                if (m_ColCnt == value)
                    return;
                // All layer-count changes go through ResizeWCLayers, which redistributes values
                // and rebuilds the labels.
                ResizeWCLayers(value);
            }
        }

        /// <summary>
        /// Resizes the vertical layers, homogenizing the values across the layers 
        /// </summary>
        public override void ResizeWCLayers(int KKC)
        {
            // With zero target layers or no classes, nothing is changed, including m_ColCnt.
            if (KKC == 0 || m_ClsCnt == 0)
                return;
            ArrayResize.Resize1D(ref Weights, KKC);
            // For FLOW the layer sum is divided by the new layer count, so the total across layers
            // is kept. Every other type divides by the old count, so each new layer gets the old
            // mean. If m_ColCnt is 0, the non-FLOW weight is infinite rather than NaN.
            double weight = Type == DataSeriesType.FLOW ? 1.0 / KKC : 1.0 / m_ColCnt;
            if (double.IsNaN(weight))
                weight = 1.0;

            //reduce number of layers, so homogenize
            if (m_ColCnt > KKC)
            {
                // Every layer of a row is collapsed onto layer 0 and then copied out. Example: a
                // non-FLOW row [2, 4, 6, 8] reduced to 2 layers gives 20 * 1/4 = 5 in both layers.
                // As FLOW it gives 20 * 1/2 = 10 in each, keeping the total of 20.
                for (int n = 0; n < m_ClsCnt; n++)
                {
                    for (int k = 0; k < m_RowCnt; k++)
                    {
                        for (int i = 1; i < m_ColCnt; i++)
                            Values[n, k, 0] += Values[n, k, i];

                        Values[n, k, 0] = (float)(Values[n, k, 0] * weight);
                        for (int i = 1; i < KKC; i++)
                            Values[n, k, i] = Values[n, k, 0];
                    }
                }
                // The array is shrunk only after homogenising, because the summation reads every
                // old layer.
                ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, KKC);
            }

            //increase number of layers, so homogenize
            else if (m_ColCnt < KKC)
            {
                // The array is grown first, so that the copies into layers m_ColCnt..KKC-1 have
                // room. Example: a non-FLOW row [3, 5] grown to 4 layers becomes 8 * 1/2 = 4 in
                // all four layers; as FLOW it becomes 8 * 1/4 = 2 each.
                ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, KKC);
                for (int n = 0; n < m_ClsCnt; n++)
                {
                    for (int k = 0; k < m_RowCnt; k++)
                    {
                        for (int i = 1; i < m_ColCnt; i++)
                            Values[n, k, 0] += Values[n, k, i];

                        Values[n, k, 0] = (float)(Values[n, k, 0] * weight);
                        for (int i = 1; i < KKC; i++)
                            Values[n, k, i] = Values[n, k, 0];
                    }
                }
            }
            m_ColCnt = KKC; //sets # of column layers

            // Only the first layer's format and unit survive the resize, with F3 and mg/L or
            // kg/day as fallbacks when the arrays are empty.
            string fmt = Formats != null && Formats.Length > 0 ? Formats[0] : "F3";
            string units = Units != null && Units.Length > 0 ? Units[0] : (m_massloading ? "kg/day" : "mg/L");

            // The label arrays are reallocated at the new layer count with generic "Layer n"
            // names, even for deposition types; a caller wanting other labels must set them
            // afterwards, as the constructor does.
            Columns = new string[m_ColCnt];
            Formats = new string[m_ColCnt];
            Units = new string[m_ColCnt];
            for (int i = 0; i < m_ColCnt; i++)
            {
                Columns[i] = String.Format("Layer {0}", i + 1);
                Formats[i] = fmt;
                Units[i] = units;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Clone a DataSeries (and all of the associated [multi-dimensional] arrays)
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            //Create a new series of the same type, and populate with constructor so arrays and class values are properly set(can't use clone for class level variables)
            ConcentrationDataSeries clone = new ConcentrationDataSeries(Type, ColCnt, ClassCnt, ID, false);

            //Set the class values after the constructor applys defaults 
            CopyBaseTo(clone);

            //deep clone the required arrays - Need to append to any new DataSeries types
            clone.ClassId =  ClassId;
            // Array.Clone on these float arrays copies every element, so the clone's values can be
            // edited without touching this series. Null arrays stay null in the clone.
            clone.Values = (float[,,])Values?.Clone();
            clone.ValueScale = (float[])ValueScale?.Clone();
            clone.ValueOffset = (float[])ValueOffset?.Clone();

            return clone;
        }

        /// <summary>
        /// Interpolates a constant for each value, and returns the values for the specified time and class. Linear interpolation between times is assumed.
        /// </summary>
        public override double[] Interpolate(double time, int clsId)
        {
            // Returns null when there is no data, or when Times or Values hold fewer rows than
            // m_RowCnt.
            if (Values == null || Times == null || m_RowCnt < 1 || Times.Length < m_RowCnt || Values.GetLength(1) < m_RowCnt)
                return null;

            // clsId is 1-based here: class 1 reads Values[0, ...].
            if (clsId < 1 || clsId > m_ClsCnt || clsId > Values.GetLength(0))
                return null;

            // No extrapolation is done; a time before the first row or after the last returns
            // null.
            if (time < Times[0] || time > Times[m_RowCnt - 1])
                return null;

            int cls = clsId - 1;
            // Clamp the effective number of columns by both instance and array bounds
            int col = Math.Min(m_ColCnt, Values.GetLength(2));
            // The result always has m_ColCnt entries. Any entries beyond the layers actually
            // present in Values stay 0.
            double[] result = new double[m_ColCnt];

            // Single data point, treat it as a constant
            if (m_RowCnt == 1)
            {
                // With one row, every time inside the range equals that row's time, so its values
                // are returned as they are.
                for (int i = 0; i < col; i++)
                    result[i] = Values[cls, 0, i];

                return result;
            }

            // Get the right time frame
            for (int i = 0; i < m_RowCnt - 1; i++)
            {
                // The first interval that brackets the time is used. At an exact shared boundary,
                // the earlier interval wins, which gives the same value as the later one.
                if (time >= Times[i] && time <= Times[i + 1])
                {
                    double df = Times[i + 1] - Times[i];
                    // Fraction through the interval. Example: Times 0 and 2, layer values 10 and
                    // 20, time 0.5 gives t = 0.25 and 10 + 0.25 * 10 = 12.5. Two equal times would
                    // divide by zero, so they give the midpoint of their two values instead.
                    double t = Math.Abs(df) < 1e-9 ? 0.5 : (time - Times[i]) / df;

                    for (int j = 0; j < col; j++)
                        result[j] = Values[cls, i, j] + t * (Values[cls, i + 1, j] - Values[cls, i, j]);

                    return result;
                }
            }

            // Reached when no interval matches, for example a NaN time, which fails every
            // comparison above including the range check.
            return null;
        }

        /// <summary>
        /// Removes a class at the specified index.
        /// </summary>
        /// <param name="idx">The index.</param>
        public void RemoveAt(int idx)
        {
            // Shifts each class after idx down one slot across all rows and layers. Example: with
            // 3 classes, RemoveAt(0) copies class 1 into 0 and class 2 into 1, leaving slot 2
            // holding its old data. ClassCnt and ValueScale are not touched here.
            for (int i = idx; i < m_ClsCnt - 1; i++)
            {
                for (int k = 0; k < m_RowCnt; k++)
                {
                    for (int j = 0; j < m_ColCnt; j++)
                        Values[i, k, j] = Values[i + 1, k, j];
                }
            }
        }

        /// <summary>
        /// Checks for column weighting in the data series. Sets IsWeighting to true if the Weights are all the same. 
        /// </summary>
        /// <param name="isTotal">Is the series a total?</param>
        public override void CheckWeighting(bool isTotal, int clsId = -1, double tol = 1.0e-6)
        {
            // Weighting is first reset, then rebuilt from the first row and class whose total
            // reaches tol, then kept only while every later row and class produces the same
            // weights within tol.
            IsWeighting = false;
            Weights = null;
            bool allZero = true;
            bool firstVal = true;
            for (int r = 0; r < m_RowCnt; r++)
            {
                for (int c = 0; c < m_ClsCnt; c++)
                {
                    double total = 0.0;
                    double cnt = 0;
                    double weight;
                    for (int k = 0; k < m_ColCnt; k++)
                    {
                        // Values smaller than EPSILON9 count as zero and are left out of both the
                        // total and the count.
                        if (Math.Abs(Values[c, r, k]) >= Constants.EPSILON9)
                        {
                            total += Values[c, r, k];
                            cnt++;
                            allZero = false;
                        }
                    }
                    //flow is a total, so divide by number of columns, because values are equal in each column for that row
                    if (!isTotal && cnt > 0)
                        total = total / cnt;

                    // Non-positive totals give weight 1, so the weights then equal the raw layer
                    // values.
                    weight = total > 0 ? 1.0 / total : 1.0;
                    // Example with isTotal: layers [2, 6] give total 8 and weights [0.25, 0.75].
                    // Without isTotal, the total becomes the mean 4, giving weights [0.5, 1.5].
                    if (firstVal && !IsWeighting && Math.Abs(total) >= tol)
                    {
                        IsWeighting = true;
                        Weights = new double[m_ColCnt];
                        for (int i = 0; i < m_ColCnt; i++)
                            Weights[i] = Values[c, r, i] == 0 ? 0 : weight * Values[c, r, i];
                        firstVal = false;
                    }
                    else
                    {
                        // A later row [1, 3] with isTotal gives 4 and [0.25, 0.75], which matches.
                        // Any layer off by more than tol drops the weights, and because firstVal
                        // is already false they are never rebuilt in this call.
                        for (int i = 0; i < m_ColCnt; i++)
                        {
                            var newWeight = weight * Values[c, r, i];
                            if (Weights != null && total != 0 && Math.Abs(Weights[i] - newWeight) > tol)
                            {
                                IsWeighting = false;
                                Weights = null;
                            }
                        }
                    }
                }
            }
            //gotta use something
            if (allZero)
            {
                // When no value is non-zero, uniform weights are used: 1/m_ColCnt each for totals,
                // 1 each otherwise.
                IsWeighting = true;
                Weights = new double[m_ColCnt];
                double w = isTotal ? 1.0 / m_ColCnt : 1.0;
                for (int k = 0; k < m_ColCnt; k++)
                    Weights[k] = w;
            }

            //cleanup
            if (IsWeighting && Weights != null)
                NormalizeWeights(isTotal);
        }

        /// <summary>
        /// returns true if the weights still fit the data present in the series
        /// </summary>
        protected override bool WeightsStillFit(bool isTotal, int clsId, double tol)
        {
            // Read-only counterpart of CheckWeighting that leaves Weights unchanged; every loop is
            // also clamped to the actual dimensions of Values.
            if (Weights == null || Values == null || m_ColCnt < 1 || Weights.Length < m_ColCnt)
                return false;

            bool found = false;
            for (int r = 0; r < m_RowCnt && r < Values.GetLength(1); r++)
            {
                for (int c = 0; c < m_ClsCnt && c < Values.GetLength(0); c++)
                {
                    double total = 0.0;
                    double count = 0.0;
                    for (int k = 0; k < m_ColCnt && k < Values.GetLength(2); k++)
                    {
                        if (Math.Abs(Values[c, r, k]) >= Constants.EPSILON9)
                        {
                            total += Values[c, r, k];
                            count++;
                        }
                    }
                    //flow is a total, so divide by number of columns, because values are equal in each column for that row
                    if (!isTotal && count > 0.0)
                        total /= count;

                    // Unlike CheckWeighting, a negative total still gives weight 1/total here, and
                    // rows or classes with a zero total are skipped.
                    if (total != 0)
                    {
                        found = true;
                        double weight = 1.0 / total;
                        for (int i = 0; i < m_ColCnt && i < Values.GetLength(2); i++)
                        {
                            if (Math.Abs(Weights[i] - weight * Values[c, r, i]) > tol)
                                return false;
                        }
                    }

                }
            }
            // True only if at least one row and class had a non-zero total and all of them matched
            // the stored weights.
            return found;
        }

        /// <summary>
        /// Creates a new time series from a single time series and a set of weightings
        /// </summary>
        /// <param name="Values1">Single value times series. i.e. Ccov time series </param>
        public void SetWeightingSeries(float[,,] Values1, int k0 = -1)
        {
            // Weighting is turned off before the single-value series is added in, so the result is
            // treated as plain per-layer values.
            IsWeighting = false;
            Weights = null;
            float[,,] vals = null;
            ArrayResize.Resize3D(ref vals, m_ClsCnt, m_RowCnt, m_ColCnt);
            for (int n = 0; n < m_ClsCnt; n++)
            {
                for (int r = 0; r < m_RowCnt; r++)
                {
                    // With k0 = -1, Values1[n, r, 0] is added to every layer, so Values1 must
                    // cover m_ClsCnt classes and m_RowCnt rows. With k0 set, only that layer is
                    // changed, and indices outside either array are skipped.
                    if (k0 == -1)
                    {
                        for (int k = 0; k < ColCnt; k++)
                            Values[n, r, k] += Values1[n, r, 0];
                    }
                    else if (k0 < m_ColCnt && n < Values1.GetLength(0) && r < Values1.GetLength(1) && k0 < Values1.GetLength(2))
                    {
                        Values[n, r, k0] += Values1[n, r, 0];
                    }
                }
            }
        }

        /// <summary>
        /// Redistributes the vertical profile from the old layering to the new layering
        /// </summary>
        protected override void RedistributeProfile(int oldKC, float[] oldDZC, int newKC, float[] newDZC, double tol = 1e-6)
        {
            // Both layer-thickness sets are turned into fractions first, so the old and new
            // profiles share one depth scale.
            oldDZC = ToLayerFractions(oldDZC, oldKC);
            newDZC = ToLayerFractions(newDZC, newKC);

            // Must use locals, so we are thread safe
            float[,,] tmpValues = new float[m_ClsCnt, m_RowCnt, newKC];

            for (int n = 0; n < m_ClsCnt; n++)
            {
                for (int r = 0; r < m_RowCnt; r++)
                {
                    List<float> oldDepth = new List<float>();
                    List<double> oldValues = new List<double>();
                    float oldTSum = 0.0f;
                    float oldDZ;
                    float oldValue;
                    float oldFlowVol = 0.0f;

                    oldFlowVol = 0.0f;
                    float oldDepth0 = 0.0f;

                    // The profile is anchored at depth 0 with the top layer's value, so
                    // interpolation near the surface has a point to use.
                    oldValue = Values[n, r, 0];
                    oldDepth.Add(oldDepth0);
                    oldValues.Add(oldValue);
                    for (int k = 0; k < oldKC; k++)
                    {
                        oldDZ = oldDZC[k];
                        // float.Equals treats NaN as equal to NaN, so layers with a NaN thickness
                        // are skipped and add neither depth nor value.
                        if (!oldDZ.Equals(float.NaN))
                        {
                            oldDepth0 += 0.5f * oldDZ;
                            oldDepth.Add(oldDepth0);
                            oldValue = Values[n, r, k];
                            oldValues.Add(oldValue);
                            oldTSum += oldValue;
                            oldFlowVol += oldDZ * oldValue;

                            oldDepth0 += 0.5f * oldDZ;
                        }
                    }
                    // A bottom anchor at the full old depth repeats the last value, so
                    // interpolation near the bottom has a point to use.
                    oldDepth.Add(oldDepth0);
                    oldValues.Add(oldValue);

                    // ==========================================
                    // Setup the values
                    float newTSum = 0.0f;
                    float newTVol = 0.0f;
                    List<float> newDepth = new List<float>();
                    List<double> newValues = new List<double>();
                    float newDepth0 = 0.0f;
                    // =============================================

                    for (int k = 0; k < newKC; k++)
                    {
                        // Each new layer takes the old profile's value at its own mid-depth.
                        tmpValues[n, r, k] = (float)InterpolateVerticalProfile(oldDepth, oldValues, newDepth0 + 0.5f * newDZC[k], tol);

                        newTSum += tmpValues[n, r, k];

                        newTVol += newDZC[k] * tmpValues[n, r, k];
                        newValues.Add(tmpValues[n, r, k]);
                        newDepth.Add(newDepth0);
                        newDepth0 += newDZC[k];
                    }

                    // ==========================================
                    // Scale the values
                    float newFlowSum = 0.0f;
                    float newFlowVol = 0.0f;
                    List<float> newDepth1 = new List<float>();
                    List<double> newValues1 = new List<double>();

                    newDepth0 = 0.0f;

                    // The raw interpolated profile is scaled so a chosen quantity matches the old
                    // profile. Example: old layers [4, 2] with fractions [0.5, 0.5] have a sum of
                    // 6 and a thickness-weighted sum of 3. For FLOW, a new sum of 5 gives a factor
                    // of 1.2. For other types, a new thickness-weighted sum of 2.5 also gives 1.2.
                    // A zero new sum gives a factor of 0.
                    if (Type == DataSeriesType.FLOW) //Flows preserve mass across the profile
                        oldValue = newTSum != 0.0f ? oldTSum / newTSum : 0.0f;
                    else // all other time series preserve Mass/Area
                        oldValue = newTVol != 0.0f ? oldFlowVol / newTVol : 0.0f;


                    for (int k = 0; k < newKC; k++)
                    {
                        tmpValues[n, r, k] *= oldValue;
                        newFlowSum += tmpValues[n, r, k];
                        newFlowVol += newDZC[k] * tmpValues[n, r, k];
                        newValues1.Add(tmpValues[n, r, k]);
                        newDepth1.Add(newDepth0);
                        newDepth0 += newDZC[k];
                    }
                }
            }

            // Values is replaced with the new array and m_ColCnt is set to match. Columns, Units,
            // Formats and Weights are not resized here.
            Values = tmpValues;
            m_ColCnt = newKC;
        }

        /// <summary>
        /// Calculates time series statistics. 
        /// </summary>
        /// <param name="time1">Start time for summation</param>
        /// <param name="time2">End time for summation</param>
        /// <returns>Jagged doubles array - The first dimention is the class, the second dimention is the column. Stats are written to 3rd dimention as follows:
        /// 0 = count, 1 = # of missing values, 2 = total of values, 3 = min value, 4 = max value, 5 = integral, 6 = integral time</returns>
        public override double[][][] Statistics(double time1 = Double.MinValue, double time2 = Double.MaxValue)
        {
            // Each class and layer gets its own seven-element block, built in one pass over the
            // rows.
            double[][][] stats = new double[m_ClsCnt][][];

            for (int n = 0; n < m_ClsCnt; n++)
            { 
                stats[n] = new double[m_ColCnt][];

                for (int k = 0; k < m_ColCnt; k++)
                {
                    stats[n][k] = new double[7];
                    Array.Clear(stats[n][k], 0, 7);
                    bool isSecondPoint = false;
                    double timePrevious = 0.0;
                    double valuePrevious = 0.0;

                    for (int r = 0; r < m_RowCnt; r++)
                    {
                        // Both time bounds are inclusive; the defaults take in every row.
                        if (Times[r] >= time1 && Times[r] <= time2)
                        {
                            // NaN values are counted as missing and left out of every other
                            // statistic.
                            if (Values == null || Single.IsNaN(Values[n, r, k]))
                                stats[n][k][1]++;
                            else
                            {
                                stats[n][k][0]++;
                                stats[n][k][2] += Values[n, r, k];
                                // The first valid value sets both min and max, so the zero-filled
                                // initial slots never win.
                                if (stats[n][k][0] < 2 || stats[n][k][3] > Values[n, r, k])
                                    stats[n][k][3] = Values[n, r, k];
                                if (stats[n][k][0] < 2 || stats[n][k][4] < Values[n, r, k])
                                    stats[n][k][4] = Values[n, r, k];
                                // Trapezoidal integral over consecutive valid points, bridging
                                // over missing rows. Example: times 0, 1, 3 with values 2, 4, 0
                                // give 0.5*(2+4)*1 + 0.5*(4+0)*2 = 7 over an integral time of 3.
                                if (isSecondPoint)
                                {
                                    double dt = Times[r] - timePrevious;
                                    stats[n][k][5] += 0.5 * (valuePrevious + Values[n, r, k]) * dt;
                                    stats[n][k][6] += dt;
                                }
                                timePrevious = Times[r];
                                valuePrevious = Values[n, r, k];
                                isSecondPoint = true;
                            }
                        }
                    }
                }
            }
            return stats;
        }

        /// <summary>
        /// Calculates the average value for a loading file when there are multiple elements in the column dimension.
        /// </summary>
        /// <returns>Average Value</returns>
        public double AVGFunction(int iTox = -1)
        {
            // A valid iTox limits the average to that class; any other value, including the
            // default -1, averages every class.
            double result = 0.0;
            int startIdx = 0;
            int endIdx = m_ClsCnt;
            if(iTox >=0 && iTox < m_ClsCnt)
            {
                startIdx = iTox;
                endIdx = iTox + 1;
            }
            for (int iClass = startIdx; iClass < endIdx; iClass++)
            { 

                for (int r = 0; r < m_RowCnt; r++)
                {
                    for (int k = 0; k < m_ColCnt; k++)
                    {
                        result += Values[iClass, r, k];
                    }
                }
            }
            // Example: 1 class, 2 rows, 2 layers holding 1, 2, 3, 4 gives 10/4 = 2.5. With no
            // classes, rows or layers the divisor is 0 and the result is NaN.
            return result / ((endIdx - startIdx) * m_ColCnt * m_RowCnt);
        }
        #endregion Public Methods

        #region Input/Output

        /// <summary>
        /// Reads the series from StreamReader. 
        /// </summary>
        public void ReadFromFile(StreamReader fi)
        {
            // The line count depends on the layout read by ReadSeriesHeader. Input type 3 has one
            // line per row holding all classes; otherwise a multi-class series has one line per
            // class per row.
            int classCnt = ClassCnt;
            int cnt = classCnt > 1 ? RowCnt * classCnt : RowCnt;
            if(InType == 3)
                cnt = RowCnt;

            // Lines past the end of the stream stay null, and the parsers log those rows instead
            // of reading them.
            string[] strLines = new string[cnt];

            //preload the strings, so we can use parallel processing afterwards
            for (int r = 0; !fi.EndOfStream && r < cnt; r++)
                strLines[r] = fi.ReadLine();

            // Work is divided by row, not by line. Each worker writes only its own rows of Times
            // and Values, so the eight parallel ranges don't overlap.
            cnt = RowCnt;
            if (InType == 3)
            {
                // Ranges are in steps of cnt/8, with the last range taking the remainder. Example:
                // 20 rows give [0,2), [2,4) ... [12,14) and [14,20). With fewer than 8 rows, only
                // the last range has any rows.
                Parallel.Invoke(
                    () => ParallelPartialSeriesProcessType3(strLines, 0, cnt / 8),
                    () => ParallelPartialSeriesProcessType3(strLines, cnt / 8, cnt / 8 * 2),
                    () => ParallelPartialSeriesProcessType3(strLines, cnt / 8 * 2, cnt / 8 * 3),
                    () => ParallelPartialSeriesProcessType3(strLines, cnt / 8 * 3, cnt / 8 * 4),
                    () => ParallelPartialSeriesProcessType3(strLines, cnt / 8 * 4, cnt / 8 * 5),
                    () => ParallelPartialSeriesProcessType3(strLines, cnt / 8 * 5, cnt / 8 * 6),
                    () => ParallelPartialSeriesProcessType3(strLines, cnt / 8 * 6, cnt / 8 * 7),
                    () => ParallelPartialSeriesProcessType3(strLines, cnt / 8 * 7, cnt));
            }
            else
            {
                Parallel.Invoke(
                    () => ParallelPartialSeriesProcess(strLines, 0, cnt / 8),
                    () => ParallelPartialSeriesProcess(strLines, cnt / 8, cnt / 8 * 2),
                    () => ParallelPartialSeriesProcess(strLines, cnt / 8 * 2, cnt / 8 * 3),
                    () => ParallelPartialSeriesProcess(strLines, cnt / 8 * 3, cnt / 8 * 4),
                    () => ParallelPartialSeriesProcess(strLines, cnt / 8 * 4, cnt / 8 * 5),
                    () => ParallelPartialSeriesProcess(strLines, cnt / 8 * 5, cnt / 8 * 6),
                    () => ParallelPartialSeriesProcess(strLines, cnt / 8 * 6, cnt / 8 * 7),
                    () => ParallelPartialSeriesProcess(strLines, cnt / 8 * 7, cnt));
            }
        }


        /// <summary>
        /// Part of in parallel processesing of  the time series block - 
        /// for non WC series input type 3
        /// </summary>
        private void ParallelPartialSeriesProcessType3(string[] strLines, int startIdx, int endIdx)
        {
            string strData = "";
            int KC = ColCnt;
            int classCnt = ClassCnt;
            string[] strValues;
            double tmpWT = 0.0;

            int ln = 0;
            // One line per row in this layout, so line and row indices coincide. ln starts one
            // before startIdx because it is incremented before use.
            ln = startIdx - 1;
            int idx, tmpIdx;
            try
            {
                for (int r = startIdx; r < endIdx; r++)
                {
                    ln++;
                    strData = strLines[ln];
                    if (strData != null)
                    {
                        strValues = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        //Read the time value for this class 1 line
                        Times[r] = Parse.ParseDbl(strValues[0], Times[r]);

                        // The time is converted to days. Example: TimeScale 3600, offset 0 and a
                        // file time of 12 give 12 * 3600 / 86400 = 0.5 days.
                        Times[r] = (Times[r] + TimeOffset) * TimeScale / 86400.0; //convert to days

                        for (int n = 0; n < classCnt; n++)
                        {


                            if (strValues != null && strValues.Length > 1)
                            {
                                if (IsWeighting)
                                {
                                    // For radiation, class n reads column n+1 and uses the first
                                    // scale and offset. Other types read column 1 for every class
                                    // and use class n's scale and offset. The scaled value is then
                                    // spread over the layers by Weights.
                                    idx = Type == DataSeriesType.WQC_TSRADIATION ? n + 1 : 1;
                                    tmpWT = Parse.ParseDbl(strValues[idx], tmpWT);
                                    tmpIdx = Type == DataSeriesType.WQC_TSRADIATION ? 0 : n;
                                    tmpWT = (tmpWT + ValueOffset[tmpIdx]) * ValueScale[tmpIdx]; //time value for this class
                                    for (int k = 0; k < KC; k++)
                                        Values[n, r, k] = (float)(Weights[k] * tmpWT);
                                }
                                else
                                {
                                    for (int k = 0; k < KC; k++)
                                    {
                                        // Layers with no matching column on the line keep whatever
                                        // value they already held.
                                        if (k + 1 < strValues.Length)
                                        {
                                            Values[n, r, k] = Parse.ParseFlt(strValues[k + 1], Values[0, r, k]);
                                            Values[n, r, k] = (Values[0, r, k] + ValueOffset[0]) * ValueScale[0]; //time value for this class
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        LimitedLogger.Log("Error first data class at time {0} for series {1}", r + 1, Name);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception, such as an empty line with no tokens, ends only this worker's
                // range. It is handled here, so Parallel.Invoke still completes the other ranges.
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// Part of in parallel processesing of  the time series block
        /// </summary>
        private void ParallelPartialSeriesProcess(string[] strLines, int startIdx, int endIdx)
        {
            string strData = "";
            int KC = ColCnt;
            int classCnt = ClassCnt;
            string[] strValues;
            double tmpWT = 0.0;
            bool isWQ = false;

            int ln = 0;

            // Each row owns classCnt consecutive lines. Example: with 3 classes, startIdx 2 gives
            // ln = 5, which becomes 6 (the first line of row 2) after the increment below.
            ln = classCnt > 1 ? startIdx * classCnt - 1 : startIdx - 1;
            try
            {
                // Water-quality types scale each class by its own entry. Radiation, deposition and
                // TOXICS series scale every class by entry 0.
                isWQ = !(Type == DataSeriesType.WQC_TSRADIATION || Type == DataSeriesType.ToxDry || Type == DataSeriesType.ToxWet || Type == DataSeriesType.TOXICS);
                for (int r = startIdx; r < endIdx; r++)
                {
                    // First class
                    ln++;
                    strData = strLines[ln];
                    if (strData != null)
                    {
                        strValues = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                        if (strValues != null && strValues.Length > 1)
                        {
                            //Read the time value for this class 1 line
                            Times[r] = Parse.ParseDbl(strValues[0], Times[r]);
                            Times[r] = (Times[r] + TimeOffset) * TimeScale / 86400.0; //convert to days

                            // A weighted first-class line carries one value after the time, and
                            // each layer receives Weights[k] times that scaled value.
                            if (IsWeighting)
                            {
                                tmpWT = Parse.ParseDbl(strValues[1], tmpWT);
                                tmpWT = (tmpWT + ValueOffset[0]) * ValueScale[0]; //time value for this class
                                for (int k = 0; k < KC; k++)
                                    Values[0, r, k] = (float)(Weights[k] * tmpWT);
                            }
                            else
                            {
                                for (int k = 0; k < KC; k++)
                                {
                                    if (k + 1 < strValues.Length)
                                    {
                                        Values[0, r, k] = Parse.ParseFlt(strValues[k + 1], Values[0, r, k]);
                                        Values[0, r, k] = (Values[0, r, k] + ValueOffset[0]) * ValueScale[0];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        LimitedLogger.Log("Error first data class at time {0} for series {1}", r + 1, Name);
                    }

                    // Remaining classes
                    if (classCnt > 1 && ln + classCnt - 1 < strLines.Length)
                    {
                        // Follow-on class lines are parsed only when the whole block for this row
                        // fits inside the preloaded lines.
                        for (int n = 1; n < classCnt; n++)
                        {
                            ln++;
                            strData = strLines[ln];
                            if (strData != null)
                            {
                                strValues = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                                if (strValues != null)
                                {
                                    if (IsWeighting)
                                    {

                                        // A weighted follow-on line has no time column, so its
                                        // single value is token 0.
                                        if (strValues.Length != 0)
                                        {
                                            tmpWT = Parse.ParseDbl(strValues[0], tmpWT);
                                            if (isWQ)
                                            {
                                                tmpWT = (tmpWT + ValueOffset[n]) * ValueScale[n]; //time value for this class
                                            }
                                            else
                                            {
                                                tmpWT = (tmpWT + ValueOffset[0]) * ValueScale[0]; //time value for this class
                                            }
                                            for (int k = 0; k < KC; k++)
                                                Values[n, r, k] = (float)(Weights[k] * tmpWT);
                                        }
                                        else
                                        {
                                            LimitedLogger.Log("Error parsing data class {0} at time {1} for series {2}", n + 1, r + 1, Name);
                                        }
                                    }
                                    else if (strValues != null)
                                    {
                                        // More tokens than layers means the line starts with a
                                        // time, which overwrites Times[r] read from the first
                                        // class line. Example: with 3 layers, "0.5 1 2 3" is a
                                        // time plus three values.
                                        if (strValues.Length > KC)
                                        {
                                            //Read the time value for this class 1 line
                                            Times[r] = Parse.ParseDbl(strValues[0], Times[r]);
                                            Times[r] = (Times[r] + TimeOffset) * TimeScale / 86400.0; //convert to days

                                            for (int k = 0; k < KC; k++)
                                            {
                                                if (k + 1 < strValues.Length)
                                                {
                                                    Values[n, r, k] = Parse.ParseFlt(strValues[k + 1], Values[n, r, k]);

                                                    if (isWQ)
                                                    {
                                                        Values[n, r, k] = (Values[n, r, k] + ValueOffset[n]) * ValueScale[n]; //time value for this class
                                                    }
                                                    else
                                                    {
                                                        Values[n, r, k] = (Values[n, r, k] + ValueOffset[0]) * ValueScale[0]; //time value for this class
                                                    }
                                                }
                                            }
                                        }
                                        else if (strValues.Length == KC)
                                        {
                                            // Exactly as many tokens as layers means no time
                                            // column: "1 2 3" with 3 layers fills layers 0 to 2
                                            // directly. This is the form WriteToFile produces.
                                            for (int k = 0; k < KC; k++)
                                            {
                                                Values[n, r, k] = Parse.ParseFlt(strValues[k], Values[n, r, k]);

                                                if (isWQ)
                                                {
                                                    Values[n, r, k] = (Values[n, r, k] + ValueOffset[n]) * ValueScale[n]; //time value for this class
                                                }
                                                else
                                                {
                                                    Values[n, r, k] = (Values[n, r, k] + ValueOffset[0]) * ValueScale[0]; //time value for this class
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Fewer tokens than layers can't fill the row, so it
                                            // is logged and the class keeps its previous values.
                                            LimitedLogger.Log("Error parsing data class {0} at time {1} for series {2}", n + 1, r + 1, Name);
                                        }
                                    }                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }

        /// <summary>
        /// Reads a single time series header
        /// </summary>
        public bool ReadSeriesHeader(StreamReader fi, string strData, bool isUpdateName = true)
        {
            string[] strValues;
            string strCmt;
            int KC = ColCnt;
            int classCnt = ClassCnt;
            // The trailing comment on the header line comes back separately in strCmt.
            int cnt = InputUtilities.ParseDataLine(strData, out strValues, out strCmt, true);

            if (isUpdateName)
            {
                // Any non-empty comment, even whitespace only, replaces the series name.
                if (!string.IsNullOrWhiteSpace(strCmt) || !string.IsNullOrEmpty(strCmt))
                {
                    Name = strCmt; //Use the comment in the file as the name
                }
            }
            // The header needs at least six fields, in order: input type, row count, time scale,
            // time offset, first-class value scale and value offset. WriteToFile writes them in
            // this same order.
            if (cnt > 5)
            {
                InType = Parse.ParseInt(strValues[0], InType);
                // Any positive input type, including 3, marks the series as weighted, which makes
                // a weights line follow.
                IsWeighting = InType > 0;
                // Going through the RowCnt setter resizes Values and Times before ReadFromFile
                // fills them.
                RowCnt = Parse.ParseInt(strValues[1], RowCnt);
                TimeScale = Parse.ParseDblSafe(strValues[2], TimeScale);
                TimeOffset = Parse.ParseDblSafe(strValues[3], TimeOffset);

                ArrayResize.Resize1D(ref ValueScale, classCnt);
                ArrayResize.Resize1D(ref ValueOffset, classCnt);
                ValueScale[0] = Parse.ParseFltSafe(strValues[4], ValueScale[0]);
                ValueOffset[0] = Parse.ParseFltSafe(strValues[5], ValueOffset[0]);

                if (cnt > 6)
                {
                    // An optional seventh field of exactly 1 turns mass loading on; anything else
                    // turns it off.
                    MassLoading = Parse.ParseInt(strValues[6], 0) == 1;
                }
                //weighting is stored in columns
                Weights = new double[ColCnt];
                // Weights default to 1 per layer and are only replaced when a weights line is read
                // below.
                for (int i = 0; i < ColCnt; i++)
                    Weights[i] = 1.0;
            }
            else
            {
                // Nothing is read after a short header, but Name may already have been replaced by
                // the comment.
                return false; //bad series
            }

            // Only WQV_CCHL series have one extra line per class after the first, holding that
            // class's scale and offset. A wqcsrNN.inp series (WQC) holds one class, and its header
            // is the one line DataSeries.WriteSeriesHeader writes.
            if (Type == DataSeriesType.WQV_CCHL)
            {
                if (classCnt > 1)
                {
                    for (int k = 1; k < classCnt; k++)
                    {
                        cnt = InputUtilities.ReadDataLine(fi, out strValues, out strCmt);
                        if (cnt > 1)
                        {
                            ValueScale[k] = Parse.ParseFltSafe(strValues[0], ValueScale[k]);
                            ValueOffset[k] = Parse.ParseFltSafe(strValues[1], ValueOffset[k]);
                        }
                    }
                }
            }
            // For a weighted series, the next line must hold at least one weight per layer;
            // otherwise the failure is logged and every weight is reset to 1.
            if (IsWeighting)
            {
                cnt = InputUtilities.ReadDataLine(fi, out strValues, out strCmt);

                ArrayResize.Resize1D(ref Weights, KC);

                if (strValues != null && strValues.Length >= KC)
                {
                    for (int k = 0; k < KC; k++)
                        Weights[k] = Parse.ParseDblSafe(strValues[k], Weights[k]);
                }
                else
                {
                    LimitedLogger.Log("Error parsing weighting factors for series {0}", Name);
                    for (int k = 0; k < KC; k++)
                        Weights[k] = 1.0;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads time data into a single class
        /// </summary>
        public void ReadOneClass(StreamReader fi, int clsId)
        {
            // Here clsId indexes Values directly, so it is 0-based, unlike Interpolate. Times are
            // stored as read, and no time conversion, ValueScale or ValueOffset is applied.
            string strData = "";
            string[] strValues;
            int KC = ColCnt;
            int[] decpl = new int[KC];
            int KC0 = 0;

            // Initialize the value format
            decpl = InitValueFormat();

            // Reads exactly RowCnt lines. A line that is missing or too short leaves that row's
            // time and values unchanged.
            for (int n = 0; n < RowCnt; n++)
            {
                strData = fi.ReadLine();
                if (strData != null)
                {
                    strValues = strData.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);

                    if (IsWeighting)
                    {
                        if (strValues.Length > 1)
                        {
                            Times[n] = Parse.ParseDblSafe(strValues[0], Times[n]);
                            for (int k = 0; k < KC; k++)
                            {
                                // Weighted lines carry one value after the time, spread over
                                // layers as Weights[k] times that value; an unparsable value
                                // becomes 0.
                                Values[clsId, n, k] = (float)(Weights[k] * Parse.ParseFltSafe(strValues[1], 0.0f));
                                // Only the first 100 rows are used to infer the display format of
                                // each layer.
                                if (n < 100)
                                    GetFormat(strValues[1].ToString(), KC0, decpl[k], ref Formats[k]);
                            }
                        }
                    }
                    else
                    {
                        // Unweighted lines need a time plus one value per layer; shorter lines are
                        // skipped.
                        if (strValues.Length > KC)
                        {
                            Times[n] = Parse.ParseDblSafe(strValues[0], Times[n]);
                            for (int k = 0; k < KC; k++)
                            {
                                Values[clsId, n, k] = Parse.ParseFltSafe(strValues[k + 1], 0.0f);
                                if (n < 100)
                                    GetFormat(strValues[k + 1].ToString(), KC0, decpl[k], ref Formats[k]);
                            }
                        }
                    }
                }
            }

            // Once all rows are read, the formats are finalised for this class from the gathered
            // decimal places.
            GetFormat(decpl, false, clsId);
        }

        /// <summary>
        /// Get the weighted value
        /// </summary>
        /// <param name="cls">Class index (0-based)</param>
        /// <param name="row">Row index (0-based)</param>
        /// <returns>Weighted average value for the row</returns>
        public double WeightedValue(int cls, int row)
        {
            // Returns 0 when the arrays are missing or the indices are out of range, rather than
            // throwing.
            if (Values == null || Weights == null)
                return 0.0;

            if (cls < 0 || cls >= Values.GetLength(0) ||
                row < 0 || row >= Values.GetLength(1))
                return 0.0;

            double total = 0.0;
            double cnt = 0.0;

            for (int i = 0; i < m_ColCnt && i < Weights.Length && i < Values.GetLength(2); i++)
            {
                // The base value is recovered from each layer with a non-zero weight, and those
                // results are averaged. Example: weights [0.25, 0.75] and values [2, 6] give 8 and
                // 8, so 8.
                if (Math.Abs(Weights[i]) > Constants.EPSILON9)
                {
                    total += Values[cls, row, i] / Weights[i];
                    cnt++;
                }
            }

            return cnt > 0.0 ? total / cnt : 0.0;
        }

        /// <summary>
        /// Set the weighted value
        /// </summary>
        /// <param name="cls">Class index (0-based)</param>
        /// <param name="row">Row index (0-based)</param>
        /// <param name="value">The target weighted value to set</param>
        public void SetWeightedValue(int cls, int row, double value)
        {
            // Inverse of WeightedValue: each layer becomes value * Weights[i], so 8 with weights
            // [0.25, 0.75] writes [2, 6].
            if (Values == null || Weights == null)
                return;

            if (cls < 0 || cls >= Values.GetLength(0) ||
                row < 0 || row >= Values.GetLength(1))
                return;

            for (int i = 0; i < m_ColCnt && i < Weights.Length && i < Values.GetLength(2); i++)
            {
                Values[cls, row, i] = (float)(value * Weights[i]);
            }
        }

        /// <summary>
        /// Get the weighted value
        /// </summary>
        /// <param name="row">Row index (0-based)</param>
        /// <returns>Weighted average value for the row</returns>
        public override double WeightedValue(int row)
        {
            // Single-class form that always reads class 0.
            return WeightedValue(0, row);
        }

        /// <summary>
        /// Get the row value
        /// </summary>
        /// <param name="cls">Class index (0-based)</param>
        /// <param name="row">Row index (0-based)</param>
        /// <param name="isTotal">Total column flag</param>
        /// <returns>Row value</returns>
        public double RowValue(int cls, int row, bool isTotal)
        {
            // Gives the layer sum when isTotal is set, and the mean over m_ColCnt layers
            // otherwise. Example: [2, 6] gives 8 or 4.
            if (Values == null || m_ColCnt < 1)
                return 0.0;

            if (cls < 0 || cls >= Values.GetLength(0) ||
                row < 0 || row >= Values.GetLength(1))
                return 0.0;

            double total = 0.0;

            for (int i = 0; i < m_ColCnt && i < Values.GetLength(2); i++)
                total += Values[cls, row, i];

            // The mean always divides by m_ColCnt, even if Values has fewer layers than that.
            return isTotal ? total : (total / m_ColCnt);
        }

        /// <summary>
        /// Set the row value
        /// </summary>
        /// <param name="cls">Class index (0-based)</param>
        /// <param name="row">Row index (0-based)</param>
        /// <param name="value">The value to set</param>
        /// <param name="isTotal">Total column flag</param>
        /// <returns>True if the operation succeded</returns>
        public bool SetRowValue(int cls, int row, double value, bool isTotal)
        {
            if (Values == null || m_ColCnt < 1)
                return false;

            if (cls < 0 || cls >= Values.GetLength(0) ||
                row < 0 || row >= Values.GetLength(1))
                return false;

            // The new value is reached by scaling every layer by the same ratio, which keeps the
            // vertical profile shape. Example: [2, 6] with isTotal has value 8; setting 4 gives a
            // scale of 0.5 and [1, 3].
            double orgValue = RowValue(cls, row, isTotal);
            if (Math.Abs(orgValue) < 1e-12)
                return false; // Can't scale zero row, no weighting is possible

            // The comparison is relative for large values and absolute below 1, so rounding noise
            // doesn't rewrite the row.
            if (Math.Abs(value - orgValue) <= 1e-9 * Math.Max(1.0, Math.Abs(orgValue)))
                return true; // No scaling is needed

            // Scale by the ratio between original and target values
            double scale = value / orgValue;

            // The float cast can round the new layer values slightly, so reading the row back may
            // differ a little from the requested value.
            for (int i = 0; i < m_ColCnt && i < Values.GetLength(2); i++)
            {
                Values[cls, row, i] = (float)(Values[cls, row, i] * scale);
            }
            return true;
        }

        /// <summary>
        /// Get the row value
        /// </summary>
        /// <param name="row">Row index (0-based)</param>
        /// <param name="isTotal">Total column flag</param>
        /// <returns>Row value</returns>
        public override double RowValue(int row, bool isTotal)
        {
            return RowValue(0, row, isTotal);
        }

        /// <summary>
        /// Set the row value
        /// </summary>
        /// <param name="row">Row index (0-based)</param>
        /// <param name="value">The value to set</param>
        /// <param name="isTotal">Total column flag</param>
        /// <returns>True if the operation succeded</returns>
        public override bool SetRowValue(int row, double value, bool isTotal)
        {
            return SetRowValue(0, row, value, isTotal);
        }

        /// <summary>
        /// Gets the column widths and names for a bunch of time series for writing to file. 
        /// </summary>
        public override string ColumnHeaders()
        {
            using (StringWriter sw = new StringWriter())
            {
                // Produces one header line: TIME right-aligned after a leading asterisk, then
                // LAYER_1 through LAYER_n, matching the widths of the data columns.
                sw.Write("*{0,13}", "TIME");
                for (int k = 1; k <= m_ColCnt; k++)
                {
                    sw.Write(" {0,9}", "LAYER_" + k.ToString());
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Write the time series to a file
        /// </summary>
        public override void WriteToFile(StreamWriter fo)
        {
            try
            {
                // Non-positive time and value scales are replaced on this series itself before
                // writing, so writing changes TimeScale and ValueScale[0].
                if (TimeScale < Constants.EPSILON9)
                    TimeScale = 86400.0;
                if (ValueScale[0] < Constants.EPSILON9)
                    ValueScale[0] = 1.0f;

                string timeFmt = JulianTimeFormat();
                // Weighting is rechecked before writing, unless the series is a mass loading,
                // which is always written unweighted.
                if (!m_massloading)
                    ConfirmWeighting(Type == DataSeriesType.TimeSeriesOfUniformFlowsWithSpecifiedFlowPattern);

                // A weighted series writes one value per class line instead of one per layer.
                bool weight = !m_massloading && IsWeighting;
                // Header line in the field order ReadSeriesHeader parses: weighting flag, row
                // count, time scale, time offset, first-class scale and offset, mass-loading flag,
                // then the name as a comment after "!".
                fo.WriteLine("{0,4:D} {1,9:D} {2,9:G6} {3,9:G6} {4,9:G6} {5,9:G6} {6} ! {7}", weight ? 1 : 0, RowCnt, TimeScale, TimeOffset, ValueScale[0], ValueOffset[0], m_massloading ? 1 : 0, Name);
                // Multi-class series other than radiation, deposition and TOXICS get one
                // scale/offset line per extra class. Classes beyond the ValueScale length are
                // written as 1 and 0.
                if (Type != DataSeriesType.WQC_TSRADIATION &&  Type != DataSeriesType.ToxDry  && Type != DataSeriesType.ToxWet &&
                    Type != DataSeriesType.TOXICS && ClassCnt > 1)
                {
                    for (int n = 1; n < ClassCnt; n++)
                    {
                        fo.Write("{0,25}", " ");
                        if (n >= ValueScale.Length)
                            fo.WriteLine("{0,14} {1,9}", 1, 0);
                        else
                            fo.WriteLine("{0,14} {1,9}", ValueScale[n], ValueOffset[n]);
                    }
                }
                
                // The weights line is indented past the time column and has one formatted weight
                // per layer.
                if (weight)
                {
                    fo.Write("{0,14}", " ");
                    for (int k = 0; k < ColCnt; k++)
                        fo.Write(" {0,12}", FormatWeight(Weights[k]));
                    fo.WriteLine();
                }
                
                for (int n = 0; n < m_RowCnt; n++)
                {
                    for (int k0 = 0; k0 < ClassCnt; k0++)
                    {
                        // Each row writes one line per class. Only the first carries the time, and
                        // the others are padded with 14 blanks, giving the timeless lines the
                        // readers expect for follow-on classes.
                        if (k0 == 0)
                        {
                            fo.Write(timeFmt, Times[n]);
                        }
                        else
                        {
                            fo.Write("{0,14}", " ");
                        }
                        if (weight)
                        {
                            // The single weighted value is the mean of the layers that are not
                            // near zero. Example: [2, 0, 6] gives 4, and an all-zero row gives 0.
                            double totalValue = 0;
                            double cnt = 0;
                            // Check that we have a non-zero value we can use to calcule the weight
                            for (int k1 = 0; k1 < ColCnt; k1++)  
                            {
                                if (Math.Abs(Values[k0, n, k1]) >= Constants.EPSILON9)
                                {
                                    totalValue += Values[k0, n, k1];
                                    cnt++;
                                }
                            }
                            // Get the formatting
                            string strFormat = Formats != null && Formats.Length > 0 && !string.IsNullOrWhiteSpace(Formats[0]) ? Formats[0] : "0.###";
                            fo.Write(" {0,9:" + strFormat + "}", (cnt > 0 ? (totalValue / cnt) : 0.0));
                        }
                        else
                        {
                            // Unweighted lines write every layer with its own format, falling back
                            // to "0.###" when a format is missing or blank.
                            for (int k1 = 0; k1 < ColCnt; k1++)
                            {
                                // Get the format
                                string strFormat = Formats != null && k1 < Formats.Length && !string.IsNullOrWhiteSpace(Formats[k1]) ? Formats[k1] : "0.###";
                                fo.Write(" {0,9:" + strFormat + "}", Values[k0, n, k1]);
                            }
                        }
                        fo.WriteLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to the console and passed on, so the caller reports the
                // partly written file.
                Console.WriteLine("Error " + ex.Message);
                throw;
            }
        }
        #endregion
    }
}
