/*
 * Accumulates per-cell statistics over time steps: a running sum, an average, a running minimum or
 * maximum, or a trapezoidal time integral. The instance form keeps its own arrays: Init must run
 * before Aggregate or Results, Aggregate is called once per step, and Results reads out the
 * accumulators, with NaN for cells never updated. The static Aggregate does the same on
 * caller-owned [component][cell] arrays, pulling values from the model and skipping cells whose
 * depth is not above HOFF. LayerName prefixes a display name with the option's abbreviation.
 */
using EVRALIX.EFDC.Parameter;
using System;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class TimeAggregation
    {
        protected float[] m_values;
        /// <summary>
        /// Updates per cell. For Minimum and Maximum this counts only the steps that changed the
        /// extreme.
        /// </summary>
        protected int[] m_count;
        protected float[] m_previous;
        protected int m_LC;
        protected TimeAggregationOption m_timeOpt;
        /// <summary>
        /// Time of the previous Integration step. It starts at 0, so the first interval runs from
        /// time 0.
        /// </summary>
        protected double m_lasttime;

        /// <summary>
        /// Average divides the sum by the count, so values 2, 4 and 9 give 15 / 3 = 5. Other
        /// options return the accumulator as is. Any cell with a zero count gives NaN.
        /// </summary>
        public float[] Results
        {
            get
            {
                float[] data = new float[m_LC];
                if (m_timeOpt == TimeAggregationOption.Average)
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        data[i] = m_count[i] > 0 ? m_values[i] / m_count[i] : float.NaN;
                    }
                    return data;
                }
                else
                {
                    for (int i = 0; i < m_LC; i++)
                    {
                        data[i] = m_count[i] > 0 ? m_values[i] : float.NaN;
                    }
                    return data;
                }
            }
        }

        /// <summary>
        /// Leaves the arrays unallocated, so Init(LC) must be called before use.
        /// </summary>
        public TimeAggregation(TimeAggregationOption timeOpt)
        {
            this.m_timeOpt = timeOpt;
        }

        public TimeAggregation(TimeAggregationOption timeOpt, int LC)
        {
            this.m_timeOpt = timeOpt;
            this.Init(LC);
        }

        public void Init(int LC)
        {
            this.m_LC = LC;
            this.m_values = new float[LC];
            this.m_count = new int[LC];
            this.m_previous = new float[LC];
            Array.Clear(m_count, 0, LC);
            switch (m_timeOpt)
            {
                case TimeAggregationOption.Integration:
                case TimeAggregationOption.Average:
                case TimeAggregationOption.Cumulative:
                    Array.Clear(m_values, 0, LC);
                    break;
                // Minimum starts at float.MaxValue so the first real value always replaces it, and
                // Maximum mirrors this with float.MinValue.
                case TimeAggregationOption.Minimum:
                    for (int i = 0; i < LC; i++)
                    {
                        m_values[i] = float.MaxValue;
                    }
                    break;
                case TimeAggregationOption.Maximum:
                    for (int i = 0; i < LC; i++)
                    {
                        m_values[i] = float.MinValue;
                    }
                    break;
            }
        }

        public void Aggregate(double time, float[] data, bool[] active = null)
        {
            // Null data or a length different from m_LC is ignored without error.
            if (data == null || data.Length != m_LC) return;
            switch (m_timeOpt)
            {
                case TimeAggregationOption.Average:
                case TimeAggregationOption.Cumulative:
                    for (int i = 0; i < m_LC; i++)
                    {
                        if (!float.IsNaN(data[i]))
                        {
                            m_values[i] += data[i];
                            m_count[i]++;
                        }
                    }
                    break;
                case TimeAggregationOption.Minimum:
                    for (int i = 0; i < m_LC; i++)
                    {
                        // Comparisons with NaN are false, so NaN data never becomes an extreme.
                        if (m_values[i] > data[i])
                        {
                            m_values[i] = data[i];
                            m_count[i]++;
                        }
                    }
                    break;
                case TimeAggregationOption.Maximum:
                    for (int i = 0; i < m_LC; i++)
                    {
                        if (m_values[i] < data[i])
                        {
                            m_values[i] = data[i];
                            m_count[i]++;
                        }
                    }
                    break;
                case TimeAggregationOption.Integration:
                    // Trapezoid rule: previous 2, current 4 and dt 0.5 add 0.5 × 6 × 0.5 = 1.5.
                    // m_previous starts at 0, so the first step uses 0 as the prior value.
                    double dt = time - m_lasttime;
                    for (int i = 0; i < m_LC; i++)
                    {
                        if (!float.IsNaN(data[i]))
                        {
                            m_values[i] += (float)(0.5 * (data[i] + m_previous[i]) * dt);
                            m_previous[i] = data[i];
                            m_count[i]++;
                        }
                    }
                    // Time advances even for NaN cells, which keep their older previous value for
                    // the next step.
                    m_lasttime = time;
                    break;
            }
        }

        /// <summary>
        /// Options not listed return the name unchanged.
        /// </summary>
        public static string LayerName(TimeAggregationOption timeOpt, string name) {
            switch (timeOpt)
            {
                case TimeAggregationOption.Integration:
                    return string.Format("Int. {0}", name);
                case TimeAggregationOption.Average:
                    return string.Format("Avg. {0}", name);
                case TimeAggregationOption.Cumulative:
                    return string.Format("Acc. {0}", name);
                case TimeAggregationOption.Minimum:
                    return string.Format("Min. {0}", name);
                case TimeAggregationOption.Maximum:
                    return string.Format("Max. {0}", name);
            }
            return name;
        }

        /// <summary>
        /// The caller allocates values and count as [NC][LC] and sets their starting values; this
        /// method only updates them. Cells whose water depth is not above model.HOFF are skipped.
        /// </summary>
        public static void Aggregate(Model model, Parameters parId, 
            ref float[][] values, ref int[][] count, ref double lastTime, ref float[][] lastValues, 
            double time, int timeIdx, LayerOptions lyrOpts, TimeAggregationOption timeOpt, int NC)
        {
            var LC = model.Grid.LC;
            var depth = model.Results.GetWaterDepth(time, timeIdx);
            var pa = model.GetParameter(parId);
            // The result holds one vertically aggregated array per component for this time step.
            var result = pa.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts);
            double dt;
            if (result != null)
            {
                switch (timeOpt)
                {
                    case TimeAggregationOption.Average:
                    case TimeAggregationOption.Cumulative:
                        for (int c = 0; c < NC; c++)
                        {
                            for (int i = 0; i < LC; i++)
                            {
                                if (depth[i] > model.HOFF && !float.IsNaN(result[c][i]))
                                {
                                    values[c][i] += result[c][i];
                                    count[c][i]++;
                                }
                            }
                        }
                        break;
                    case TimeAggregationOption.Minimum:
                        for (int c = 0; c < NC; c++)
                        {
                            for (int i = 0; i < LC; i++)
                            {
                                if (depth[i] > model.HOFF && values[c][i] > result[c][i])
                                {
                                    values[c][i] = result[c][i];
                                    count[c][i]++;
                                }
                            }
                        }
                        break;
                    case TimeAggregationOption.Maximum:
                        for (int c = 0; c < NC; c++)
                        {
                            for (int i = 0; i < LC; i++)
                            {
                                if (depth[i] > model.HOFF && values[c][i] < result[c][i])
                                {
                                    values[c][i] = result[c][i];
                                    count[c][i]++;
                                }
                            }
                        }
                        break;
                    case TimeAggregationOption.Integration:
                        dt = time - lastTime;
                        // The first call has no lastValues, so it only stores the time and values.
                        // A dt that is not positive adds nothing, so repeating the same time
                        // leaves the sums unchanged.
                        if (dt > 0 && lastValues != null)
                        {
                            for (int c = 0; c < NC; c++)
                            {
                                for (int i = 0; i < LC; i++)
                                {
                                    if (depth[i] > model.HOFF && !float.IsNaN(result[c][i]))
                                    {
                                        values[c][i] += (float)(0.5 * (result[c][i] + lastValues[c][i]) * dt);
                                        count[c][i]++;
                                    }
                                }
                            }
                        }
                        lastTime = time;
                        // Keeps a reference to this step's array as the prior values for the next
                        // trapezoid.
                        lastValues = result;
                        break;
                }
            }
        }
    }
}
