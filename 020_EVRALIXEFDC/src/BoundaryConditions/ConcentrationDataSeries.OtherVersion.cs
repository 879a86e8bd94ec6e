/*
 * Stores a layered, multi-class boundary time series as Values[class, row, layer], with a scale
 * and offset for each class. The ClassCnt, RowCnt and ColCnt setters keep those arrays sized as
 * the counts change. A layer-count change either averages the old layers and spreads the result
 * (ResizeWCLayers) or re-interpolates a depth profile and rescales it (RedistributeProfile).
 * Interpolate reads values through GetValue, which can sum groups of classes into water-quality
 * totals. WriteToFile runs CheckWeighting first, so the header flag, the optional weight line and
 * the data lines (one averaged value, or one value per layer) agree.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.BoundaryConditions
{
    [Serializable]
    public class ConcentrationDataSeries : EFDC_DataSeries
    {
        /// <summary>
        /// Indexed [class, row, layer]. The setters below keep its dimensions equal to ClassCnt,
        /// RowCnt (at least 1 when resized from ClassCnt) and ColCnt.
        /// </summary>
        public float[,,] Values;
        /// <summary>
        /// Holds one multiplier per class. WriteToFile writes entry 0 in the header line and the
        /// others on extra lines.
        /// </summary>
        public float[] ValueScale;
        public float[] ValueOffset;
        /// <summary>
        /// Carried over by CloneSeries.
        /// </summary>
        public bool isUpdated;

        #region Constructors
        /// <summary>
        /// The class count is set before the layer count because ResizeWCLayers returns early while
        /// the class count is zero. The loop then sets a label, unit and format for each layer,
        /// overwriting whatever ResizeWCLayers filled in.
        /// </summary>
        public ConcentrationDataSeries(DataSeriesType type, int LayerCount, int ClassCount, int idx) : base(idx)
        {
            ID = idx;
            this.Type = type;
            this.ClassCnt = ClassCount;
            this.ColCnt = LayerCount;

            this.m_layerType = 3;

            for (int i = 0; i < LayerCount; i++)
            {
                // Dry and wet deposition series give every column the same label instead of a
                // layer number.
                if (type == DataSeriesType.ToxDry)
                {
                    Columns[i] = string.Format("Dry Deposition");
                }
                else if (type == DataSeriesType.ToxWet)
                {
                    Columns[i] = string.Format("Wet Deposition");
                }
                else Columns[i] = string.Format("Layer {0}", i + 1);

                switch (type)
                {
                    case DataSeriesType.Toxics:
                    case DataSeriesType.ToxDry:
                    case DataSeriesType.ToxWet:
                        // Toxic dry deposition is a flux per area per day, while toxic
                        // concentration and wet deposition use µg/L.
                        if (type == DataSeriesType.ToxDry)
                        {
                            Units[i] = "mg/m²/day";
                        }
                        else
                        {
                            Units[i] = "µg/L";
                        }

                        Formats[i] = "0.000000e-0";
                        break;

                    // Dye and other water-quality series both use mg/L; only dye keeps six decimal
                    // digits in its exponential format.
                    default:
                        // Assume WQ variable
                        if (type == DataSeriesType.Dye)
                        {
                            Units[i] = "mg/L";
                            Formats[i] = "0.000000e-0";
                        }
                        else
                        {
                            Units[i] = "mg/L";
                            Formats[i] = "0.0000e-0";
                        }
                        break;
                }
            }
        }
        #endregion

        #region "Properties"
        public override int ClassCnt
        {
            set
            {
                // Returns when the count is unchanged, so resizing and the scale initialisation
                // happen only on a real change.
                if (m_ClsCnt == value) return;

                m_ClsCnt = value;

                // Values keeps at least one row even before RowCnt has been set.
                var rows = Math.Max(this.m_RowCnt, 1);

                // Resize the arrays to fit new size
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref Values, m_ClsCnt, rows, m_ColCnt);

                // Stays 0 when ValueScale had not been created, so on first allocation every
                // entry is set to 1.
                int sztemp1 = 0;
                if (ValueScale != null)
                {
                    sztemp1 = ValueScale.Length;
                }

                // Every newly added class gets scale 1; new offsets stay at the default zero.
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref ValueScale, m_ClsCnt);
                //set new values to 1
                if (sztemp1 != -1 && sztemp1 < m_ClsCnt)
                {
                    for (var i = sztemp1; i < m_ClsCnt; i++)
                    {
                        ValueScale[i] = 1.0f;
                    }
                }

                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref ValueOffset, m_ClsCnt);
            }
            get { return m_ClsCnt; }
        }

        public override int RowCnt
        {
            set
            {
                if (m_RowCnt == value) return;

                m_RowCnt = value;

                // Resize the arrays to fit new size
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, m_ColCnt);

                // Times is resized together with the row dimension so that each row keeps its time
                // stamp.
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref Times, m_RowCnt);
            }
            get { return m_RowCnt; }
        }

        public override int ColCnt
        {
            set
            {
                if (m_ColCnt == value) return;

                // ResizeWCLayers sets m_ColCnt itself, after it has reshaped Values and rebuilt
                // the column labels.
                ResizeWCLayers(value);
            }

            get { return this.m_ColCnt; }
        }
        #endregion




        #region EFDC_DataSeries abstract functions
        /// <summary>
        /// Changes the layer count to KKC. Non-flow series replace each class and row by the mean
        /// of the old layers and copy that mean to every layer; flow series copy layer 0 unchanged.
        /// Example: old layers 2, 4, 6, 8 reduced to 2 layers give 20 × 1/4 = 5 in both. Labels are
        /// rebuilt as "Layer n", using the first old format and unit.
        /// </summary>
        public override void ResizeWCLayers(int KKC)
        {
            // Returns without changing m_ColCnt when KKC is zero or there are no classes yet.
            if (KKC == 0 || m_ClsCnt == 0) return;

            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D(ref this.Weights, KKC);

            double def = Type == DataSeriesType.Flow ? (double)1 / (double)(KKC) : (double)1 / (double)(m_ColCnt);
            if (double.IsNaN(def)) def = 1;

            //collapse data if more layers than active layers
            if (m_ColCnt > KKC)
            {
                // Values still has the old width here, so the averaging reads all old layers
                // before Resize3D drops the extra ones.
                for (int i = 0; i < m_ClsCnt; i++)
                {
                    for (int j = 0; j < m_RowCnt; j++)
                    {
                        if (Type != DataSeriesType.Flow)
                        {
                            for (int k = 1; k < m_ColCnt; k++) Values[i, j, 0] += Values[i, j, k];
                            Values[i, j, 0] = (float)(Values[i, j, 0] * def);
                        }

                        for (int k = 1; k < KKC; k++) Values[i, j, k] = Values[i, j, 0];
                    }
                }

                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, KKC);
            }
            else if (m_ColCnt < KKC)
            {
                // Values is grown first so that writes up to index KKC-1 fit. The averaging loop
                // still stops at the old count, so the new zero layers are not included in the
                // mean.
                EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D(ref Values, m_ClsCnt, m_RowCnt, KKC);

                for (int i = 0; i < m_ClsCnt; i++)
                {
                    for (int j = 0; j < m_RowCnt; j++)
                    {
                        if (Type != DataSeriesType.Flow)
                        {
                            for (int k = 1; k < m_ColCnt; k++) Values[i, j, 0] += Values[i, j, k];
                            Values[i, j, 0] = (float)(Values[i, j, 0] * def);
                        }

                        for (int k = 1; k < KKC; k++) Values[i, j, k] = Values[i, j, 0];
                    }
                }
            }

            m_ColCnt = KKC;

            // The first old format and unit become the common value for every new layer, with F3
            // and mg/L as fallbacks when none exist.
            var form = Formats != null && Formats.Length > 0 ? Formats[0] : "F3";
            var unit = Units != null && Units.Length > 0 ? Units[0] : "mg/L";
            
            Columns = new string[m_ColCnt];
            Formats = new string[m_ColCnt];
            Units = new string[m_ColCnt];
            for (int i = 0; i < m_ColCnt; i++)
            {
                Columns[i] = string.Format("Layer {0}", i + 1);
                Formats[i] = form;
                Units[i] = unit;
            }
        }

        /// <summary>
        /// For particular model and parameter give the right value
        /// </summary>
        /// <param name="model"></param>
        /// <param name="parId"></param>
        /// <param name="cls"></param>
        /// <param name="j"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public float GetValue(Model model, Parameters parId, int cls, int j, int k)
        {
            // Note that cls, is 1 based
            // When we display toxics the class name are 1, 2, 3
            // but that first class could have NWQV of 1 which causes differences, with the lookup indices

            float val = 0;

            // cls indexes Values directly only in the default case below.
            int itCls = cls - 1; // cls is 1 based
            int idx = 0;

            switch (parId)
            {
                case Parameters.WQ_TAM:

                case Parameters.WQ_ROC:
                case Parameters.WQ_LOC:
                case Parameters.WQ_DOC:

                case Parameters.WQ_ROP:
                case Parameters.WQ_LOP:
                case Parameters.WQ_DOP:
                case Parameters.WQ_P4D:

                case Parameters.WQ_RON:
                case Parameters.WQ_LON:
                case Parameters.WQ_DON:
                case Parameters.WQ_NHX:
                case Parameters.WQ_NOX:

                case Parameters.WQ_SUU:
                case Parameters.WQ_SAA:
                case Parameters.WQ_COD:
                case Parameters.WQ_DOX:
                case Parameters.WQ_FCB:
                    // Each single water-quality parameter maps to a class slot by its distance
                    // from WQ_ROC in the Parameters enum, so the enum order must match the class
                    // order in Values.
                    idx = (int)parId - (int)Parameters.WQ_ROC;
                    return Values[idx, j, k];

                // The total is the sum of class slots 0 to 2.
                case Parameters.WQ_TOC:
                    val = 0;
                    for (int j1 = 0; j1 < 3; j1++)
                    {
                        val += Values[j1, j, k];
                    }
                    return val;

                // The total is the sum of class slots 7 to 11.
                case Parameters.WQ_TN:
                    val = 0;
                    for (int j1 = 7; j1 < 12; j1++)
                    {
                        val += Values[j1, j, k];
                    }
                    return val;

                // The total is the sum of class slots 3 to 6.
                case Parameters.WQ_TP:
                    val = 0;
                    for (int j1 = 3; j1 < 7; j1++)
                    {
                        val += Values[j1, j, k];
                    }
                    return val;
                // Every other parameter, toxics included, reads the class cls minus one.
                default:
                    return Values[itCls, j, k];
            }

        }

        /// <summary>
        /// Linearly interpolates every layer of one class at the given time and returns null when
        /// the time lies outside the series. Example: Times 0 and 10, time 4, values 2 and 7 give
        /// fct 0.4 and 2 + 0.4 × 5 = 4.
        /// </summary>
        public override double[] Interpolate(double time, int clsId, Model model = null)
        {
            // Water-quality series check only the time range. clsId is passed on as a Parameters
            // value, and GetValue decides which class slots to read.
            if (this is WaterQualityDataSeries)
            {
                if (time < Times[0] || time > Times[m_RowCnt - 1]) return null;
            }
            else
            {
                if (time < Times[0] || time > Times[m_RowCnt - 1] || clsId < 1 || clsId > m_ClsCnt) return null;
            }

            int cls = clsId - 1; // clsId is 1-based
            // The same number is passed both as a Parameters value and, for GetValue's default
            // case, as a 1-based class.
            Parameters parId = (Parameters)clsId; // careful remember Class is 1 based while parameter is 0

            double[] val = new double[m_ColCnt];

            // The first interval whose ends bracket the time is used. A time equal to an interior
            // time stamp is taken from the earlier interval with fct 1, which gives that row's
            // values exactly.
            for (int j = 0; j < m_RowCnt - 1; j++)
            {
                if (time >= Times[j] && time <= Times[j + 1])
                {
                    double fct = (time - Times[j]) / (Times[j + 1] - Times[j]);

                    for (int k = 0; k < m_ColCnt; k++)
                    {
                        float val1 = GetValue(model, parId, clsId, j, k);
                        float val2 = GetValue(model, parId, clsId, j + 1, k);

                        val[k] = val1 + fct * (val2 - val1);
                    }

                    return val;
                }
            }

            return null;
        }

        /// <summary>
        /// Decides whether every class and time row shares one vertical profile shape. For each
        /// row, the nonzero layer values are summed, averaged over the nonzero layers unless
        /// isTotal, and divided out. The first profile whose sum is at least tol becomes Weights;
        /// any later profile that differs by more than tol in a layer clears IsWeighting and
        /// Weights. Example with isTotal false: layers 2, 2, 4 average 8/3, giving weights 0.75,
        /// 0.75, 1.5.
        /// </summary>
        public override void CheckWeighting(bool isTotal, int clsId = -1, double tol = 1E-6)
        {
            IsWeighting = false;
            Weights = null;

            bool allZero = true;
            bool first = true;

            for (int j = 0; j < m_RowCnt; j++)
            {
                for (int i = 0; i < m_ClsCnt; i++)
                {
                    double sum = 0, numNonzero = 0;

                    // Sum over the layers
                    for (int k = 0; k < m_ColCnt; k++)
                    {
                        // Near-zero layers are left out of both the sum and the count.
                        if (Math.Abs(Values[i, j, k]) < Constants.EPSILON9) continue;

                        sum += Values[i, j, k];
                        numNonzero++;
                        allZero = false;
                    }

                    // Compute the average over the number of non-zero layers
                    if (!isTotal && numNonzero > 0) sum /= numNonzero;

                    // Set the scale factor
                    double scaleFactor = sum > 0 ? 1.0 / sum : 1.0;

                    // first stays true until a profile is accepted, so once Weights has been
                    // cleared it is not set again in this call.
                    if (first && !IsWeighting && Math.Abs(sum) >= tol)
                    {
                        // Mark as weighting
                        IsWeighting = true;

                        Weights = new double[m_ColCnt];

                        // Set weighting values to first class
                        for (int k = 0; k < m_ColCnt; k++)
                        {
                            Weights[k] = scaleFactor * Values[i, j, k];
                        }

                        first = false;
                    }
                    else
                    {
                        for (int k = 0; k < m_ColCnt; k++)
                        {
                            // Check to see if Weight arrays are not the same
                            double weight = scaleFactor * Values[i, j, k];
                            // Rows with a zero sum are skipped, as is every comparison after
                            // Weights has been cleared.
                            if (Weights != null && sum != 0 && Math.Abs(Weights[k] - weight) > tol)
                            {
                                IsWeighting = false;
                                Weights = null;
                            }
                        }
                    }
                }
            }

            // Check for all zero
            if (allZero)
            {
                // Mark as weighting
                IsWeighting = true;

                Weights = new double[m_ColCnt];

                // An all-zero series counts as weighted with an even split: 1/ColCnt per layer for
                // totals, or 1 per layer for averages. Example: 4 layers with isTotal give 0.25
                // each.
                double value = isTotal ? 1.0 / m_ColCnt : 1.0;

                // Set weighting values to all zeros
                for (int k = 0; k < m_ColCnt; k++)
                {
                    Weights[k] = value;
                }
            }
        }

        /// <summary>
        /// Maps each class and row from the old layer thicknesses oldDZC onto newDZC. Old values
        /// are placed at their mid-depths, with extra points at depth 0 and at full depth, and
        /// InterpolateVerticalProfile reads this profile at each new mid-depth. The result is then
        /// scaled so that flow keeps its plain layer sum and other series keep their
        /// thickness-weighted sum.
        /// </summary>
        protected override void RedistributeProfile(int oldKC, float[] oldDZC, int newKC, float[] newDZC, double tol = 1E-6)
        {
            float[,,] orgValues = new float[m_ClsCnt, m_RowCnt, newKC];

            for (int i = 0; i < m_ClsCnt; i++)
            {
                for (int j = 0; j < m_RowCnt; j++)
                {
                    List<float> depth = new List<float>();
                    List<double> value = new List<double>();

                    float inSum = 0, wcColAvg = 0;
                    
                    float z;
                    float val, dz, outSum = 0, wcColSum = 0;

                    z = 0;
                    // The surface point at depth 0 takes the value of layer 0.
                    val = Values[i, j, 0];
                    depth.Add(z);
                    value.Add((double)val);

                    for (int k = 0; k < oldKC; k++)
                    {
                        dz = oldDZC[k];
                        // float.Equals treats NaN as equal to NaN, so a layer with NaN thickness
                        // adds no profile point and nothing to the sums.
                        if (!dz.Equals(float.NaN))
                        {
                            z += dz / 2;
                            depth.Add(z);

                            val = Values[i, j, k];
                            value.Add((double)val);

                            inSum += val;
                            wcColSum += (dz * val);

                            z += dz / 2;
                        }
                    }

                    // The bottom point repeats the last added layer value at the total depth.
                    depth.Add(z);
                    value.Add((double)val);

                    float orgSum = 0, orgWCColAvg = 0;
                    List<float> orgZVal = new List<float>();
                    List<double> orgVal = new List<double>();

                    z = 0;
                    for (int k = 0; k < newKC; k++)
                    {
                        orgValues[i, j, k] = (float)RedistributeLayers.InterpolateVerticalProfile(depth, value, z + (0.5f * newDZC[k]), tol);
                        orgSum += orgValues[i, j, k];
                        orgWCColAvg += (newDZC[k] * orgValues[i, j, k]);

                        orgVal.Add(orgValues[i, j, k]);
                        orgZVal.Add(z);

                        z += newDZC[k];
                    }

                    float revSum = 0, revWCColAvg = 0;
                    List<float> revZVal = new List<float>();
                    List<double> revVal = new List<double>();

                    z = 0;

                    // Example: an old sum of 10 against an interpolated sum of 8 gives a factor of
                    // 1.25. A reference sum within tol of zero gives a factor of 0, which zeroes
                    // the column.
                    if (Type == DataSeriesType.Flow)
                    {
                        val = Math.Abs(orgSum) > tol ? inSum / orgSum : 0;
                    }
                    else
                    {
                        val = Math.Abs(orgWCColAvg) > tol ? wcColSum / orgWCColAvg : 0;                     
                    }
                    
                    for (int k = 0; k < newKC; k++)
                    {
                        orgValues[i, j, k] *= val;

                        revSum += orgValues[i, j, k];
                        revWCColAvg += (newDZC[k] * orgValues[i, j, k]);

                        revVal.Add(orgValues[i, j, k]);
                        revZVal.Add(z);

                        z += newDZC[k];
                    }
                }
            }

            // Values is replaced whole and m_ColCnt is updated; Columns, Units and Formats are not
            // resized here.
            Values = orgValues;
            m_ColCnt = newKC;
        }

        /// <summary>
        /// Returns stats[class][layer] with five entries over the rows whose time lies in [time1,
        /// time2]: [0] count of values, [1] count of NaN entries, [2] sum, [3] minimum and [4]
        /// maximum. The entries stay 0 when no row qualifies.
        /// </summary>
        public override double[][][] Statistics(double time1 = double.MinValue, double time2 = double.MaxValue)
        {
            double[][][] stats = new double[m_ClsCnt][][];

            for (int i = 0; i < m_ClsCnt; i++)
            {
                stats[i] = new double[m_ColCnt][];

                // Loop through the layers of each data series
                for (int k = 0; k < m_ColCnt; k++)
                {
                    stats[i][k] = new double[5];
                    Array.Clear(stats[i][k], 0, 5);

                    // Find Min & Max
                    for (int j = 0; j < m_RowCnt; j++)
                    {
                        if (Times[j] >= time1 && Times[j] <= time2)
                        {
                            if (Values == null || float.IsNaN(Values[i, j, k]))
                            {
                                stats[i][k][1]++;
                            }
                            else
                            {
                                stats[i][k][0]++;
                                stats[i][k][2] += Values[i, j, k];
                                // A count below 2 means the first valid value seeds both the
                                // minimum and the maximum.
                                if (stats[i][k][0] < 2 || stats[i][k][3] > Values[i, j, k]) stats[i][k][3] = Values[i, j, k];
                                if (stats[i][k][0] < 2 || stats[i][k][4] < Values[i, j, k]) stats[i][k][4] = Values[i, j, k];
                            }
                        }
                    }
                }
            }

            return stats;
        }

        /// <summary>
        /// Returns the mean over all rows and layers of class iTox when it is a valid 0-based
        /// index, or of all classes otherwise. Example: iTox 1 with 10 rows and 3 layers divides
        /// the class 1 total by 30. With zero rows or layers the division is 0 by 0 and gives NaN.
        /// </summary>
        public double AVGFunction(int iTox = -1)
        {
            double nAverage = 0;
            int idx = 0;
            int maxIdx = this.m_ClsCnt;

            if ((iTox >= 0) && (iTox < this.m_ClsCnt))
            {
                idx = iTox;
                maxIdx = iTox + 1;
            }
            for (int i = idx; i < maxIdx; i++)
            {
                double Average0 = 0;

                for (int j = 0; j < m_RowCnt; j++)
                {
                    for (int k = 0; k < m_ColCnt; k++)
                    {
                        Average0 = Average0 + Values[i, j, k];
                    }
                }
                nAverage += Average0;
            }

            nAverage = nAverage / ((maxIdx - idx) * m_ColCnt * m_RowCnt);
            return nAverage;
        }

        /// <summary>
        /// Base fields are copied first, then each array is deep-cloned so that later edits to this
        /// copy leave serIn unchanged. A null array in serIn leaves this series' array as it was.
        /// </summary>
        public void CloneSeries(ConcentrationDataSeries serIn)
        {
            if (serIn != null)
            {
                base.CloneSeries(serIn);
                if (serIn.Values != null) this.Values = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(serIn.Values);
                if (serIn.ValueScale != null) this.ValueScale = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(serIn.ValueScale);
                if (serIn.ValueOffset != null) this.ValueOffset = EVRALIX.Common.SystemHelpers.DeepCopyByExpressionTrees.DeepClone(serIn.ValueOffset);

                this.isUpdated = serIn.isUpdated;
            }
        }

        /// <summary>
        /// Serializes the whole object with indentation and leaves out null members.
        /// </summary>
        public string ToJson()
        {
            var settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Newtonsoft.Json.Formatting.Indented
            };

            string jsonString = JsonConvert.SerializeObject(this, settings);

            return jsonString;
        }


        #endregion

        /// <summary>
        /// The header starts with an asterisk and a 13-wide TIME field, followed by one 9-wide
        /// LAYER_k field per layer, numbered from 1.
        /// </summary>
        public override string ColumnHeaders(Model model)
        {
            using (var sw = new StringWriter())
            {
                sw.Write("*{0,13}", "TIME");
                for (var k = 1; k <= this.m_ColCnt; k++)
                {
                    sw.Write(" {0,9}", "LAYER_" + k);
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes one series block. It has a header line, extra scale and offset lines for further
        /// classes, an optional weight line, and then one line per class for each time row; only
        /// the first class line carries the time.
        /// </summary>
        public override void WriteToFile(StreamWriter fo)
        {
            try
            {
                // A near-zero time scale defaults to seconds per day and a near-zero first value
                // scale defaults to 1. Both defaults are stored back on the series.
                if (TimeScale < Constants.EPSILON9) TimeScale = Constants.SECINDAY;
                if (ValueScale[0] < Constants.EPSILON9) ValueScale[0] = 1;

                string dblFormat = JulianTimeFormat();

                // Check for weighting
                CheckWeighting(false);

                // The header fields are the weighting flag, the row count, the time scale and
                // offset, and the first class's scale and offset, followed by the name after the
                // "!" marker.
                fo.WriteLine("{0,4:D} {1,9:D} {2,9:G6} {3,9:G6} {4,9:G6} {5,9:G6}   ! {6}",
                    IsWeighting ? 1 : 0, RowCnt, TimeScale, TimeOffset, ValueScale[0], ValueOffset[0], Name);

                // Only multi-class series that are not toxics, deposition or dye get a scale and
                // offset line for each class after the first.
                if (Type != DataSeriesType.Toxics && Type != DataSeriesType.ToxDry 
                    && Type != DataSeriesType.ToxWet && Type != DataSeriesType.Dye && ClassCnt > 1)
                {
                    for (int i = 1; i < ClassCnt; i++)
                    {
                        //blank the first two columns & 16 spaces of header
                        fo.Write("{0,25}", " ");
                        // Classes beyond the end of the ValueScale array are written with scale 1
                        // and offset 0.
                        if (i >= ValueScale.Length)
                        {
                            fo.WriteLine("{0,14} {1,9}", 1, 0);
                        }
                        else
                        {
                            fo.WriteLine("{0,14} {1,9}", ValueScale[i], ValueOffset[i]);
                        }
                    }
                }

                // Check for weighting
                if (IsWeighting)
                {
                    // The weight line is indented 14 spaces so it lines up under the data columns
                    // that follow the time.
                    fo.Write("{0,14}", " ");
                    for (var i = 0; i < ColCnt; i++)
                    {
                        fo.Write(" {0,9:G6}", Weights[i]);
                    }

                    fo.WriteLine();
                }

                // Write boundary condition time series 
                for (int j = 0; j < RowCnt; j++)
                {
                    for (int i = 0; i < ClassCnt; i++)
                    {
                        if (i == 0)
                        {
                            // dblFormat from JulianTimeFormat lays out the time; the other class
                            // lines use 14 blanks in its place.
                            fo.Write(dblFormat, Times[j]);
                        }
                        else
                        {
                            fo.Write("{0,14}", " ");
                        }

                        // Check for weighting
                        if (IsWeighting)
                        {
                            // With weighting on, each class gets a single value, the mean of its
                            // nonzero layers, in the first layer's format. The weight line
                            // supplies the layer split.
                            double sum = 0;
                            int numNonzero = 0;

                            // Sum over the layers
                            for (int k = 0; k < ColCnt; k++)
                            {
                                if (Math.Abs(Values[i, j, k]) < Constants.EPSILON9) continue;
                                sum += Values[i, j, k];
                                numNonzero++;
                            }

                            // Find the average ignoring zero
                            fo.Write(" {0,9:" + Formats[0] + "}", numNonzero > 0 ? sum / numNonzero : 0);
                        }
                        else
                        {
                            for (int k = 0; k < ColCnt; k++)
                            {
                                // Each layer is written with its own format string.
                                fo.Write(" {0,9:" + Formats[k] + "}", Values[i, j, k]);
                            }
                        }
                        fo.WriteLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is printed and the exception is rethrown unchanged.
                Console.WriteLine("Error " + ex.Message);
                throw;
            }
        }
    }
}
