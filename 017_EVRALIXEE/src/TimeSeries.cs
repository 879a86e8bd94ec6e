using System;
using System.Linq;

namespace EVRALIX.EE
{
    /// <summary>Data series on date time axis</summary>
    public class TimeSeries
    {
        /// <summary>Count of data pairs</summary>
        protected int m_count;

        /// <summary>Time series</summary>
        protected double[] m_times;

        /// <summary>Data values</summary>
        protected float[] m_values;

        /// <summary>Constructor for data series with time axis</summary>
        public TimeSeries(double[] times)
        {
            // Times are copied, so later changes to the caller's array do not move this series.
            // Values start at zero.
            m_count = times.Length;
            m_times = new double[m_count];
            System.Array.Copy(times, m_times, m_count);
            m_values = new float[m_count];
        }

        /// <summary>Constructor for data series with time and value</summary>
        public TimeSeries(double[] times, float[] values)
        {
            m_count = times.Length;
            m_times = new double[m_count];
            m_values = new float[m_count];
            System.Array.Copy(times, m_times, m_count);
            // values must hold at least times.Length entries.
            System.Array.Copy(values, m_values, m_count);
        }

        /// <summary>Count of series</summary>
        public int Count { get { return m_count; } }

        /// <summary>Interpolate series at a time</summary>
        /// <param name="time">Time to interpolate at</param>
        /// <returns>Interpolated or NaN if time passed is invalid</returns>
        public double Interpolate(double time)
        {
            if (m_times == null || m_times.Length == 0 || m_values == null || m_values.Length == 0)
                return double.NaN;
            int l = 0;
            int h = m_count - 1;
            // With fewer than two points there is nothing to interpolate between, so the single
            // stored value is returned for any time.
            if (h == l || m_count < 2) return m_values[l];
            // Binary search over m_times, which must be ascending. It ends with h = l + 1 and
            // m_times[l] < time <= m_times[h]. Before the first time l stays 0 and h is 1, so the
            // first two points are extrapolated. Example: times 0,1,2 with values 10,20,30 at time
            // 1.5 gives l=1, h=2 and 25.
            while (h - l > 1)
            {
                int m = ((l + h) / 2);
                if (time > m_times[m])
                    l = m;
                else
                    h = m;
            }
            if (l >= m_count) l = (m_count - 1);
            if (h >= m_count) h = (m_count - 1);
            return m_values[l] + (m_values[h] - m_values[l]) * (time - m_times[l]) / (m_times[h] - m_times[l]);
        }

        /// <summary>Integrate the series values into volumes</summary>
        /// <param name="time1">Time to start with</param>
        /// <param name="time2">Time to end at</param>
        /// <param name="conv">Time conversion in seconds</param>
        public double Integrate(double time1, double time2, double conv = 86400.0)
        {
            double sum = 0.0;
            double time0 = time1;
            float value0 = 0;
            for (int i = 0; i < m_count; i++)
            {
                // value0 holds the previous in-range value and starts at 0 for the first in-range
                // point.
                if (m_times[i] >= time1 && m_times[i] <= time2 && i > 0)
                {
                    if (i < m_count - 1)
                    {
                        // simpson's rule
                        sum += (m_times[i + 1] - m_times[i - 1]) * (4.0f * m_values[i] + value0 + m_values[i + 1]) / 12.0f * conv;
                    }
                    else
                    {
                        // trapezoidal rule at end of series
                        sum += (m_times[i] - time0) * (m_values[i] + value0) / 2.0f * conv;
                    }
                    time0 = m_times[i];
                    value0 = m_values[i];
                }
                else
                {
                    // Points outside the window and the first point add nothing to the sum.
                }
            }
            return sum;
        }

        /// <summary>Create a chart series for the data</summary>
        /// <param name="title">Chart series title</param>
        /// <param name="time1">Time to start</param>
        /// <param name="time2">Time to end</param>
        /// <param name="factor">Conversion (to) multiplication factor</param>
        /// <param name="integrate">Integrate over time</param>
        /// <param name="chart">Chart to add series</param>
        /// <param name="ydock">Chart y axis to dock on</param>
        public void CreateChartSeries(string title, double time1, double time2, double factor, bool integrate, EFDCChart chart, System.Windows.Forms.DockStyle ydock)
        {
            if (chart == null) return;
            EFDCSeries efdcseries = new EFDCSeries();
            efdcseries.Title = title;
            efdcseries.XAxis = chart.BottomAxis;
            efdcseries.XDockType = System.Windows.Forms.DockStyle.Bottom;
            if (ydock == System.Windows.Forms.DockStyle.Right)
            {
                efdcseries.YAxis = chart.RightAxis;
                efdcseries.YDockType = System.Windows.Forms.DockStyle.Right;
            }
            else
            {
                efdcseries.YAxis = chart.LeftAxis;
                efdcseries.YDockType = System.Windows.Forms.DockStyle.Left;
            }
            double time0;
            double val = 0;
            // NaN makes the first in-range point plot 0. A NaN value also zeroes its own point and
            // the next one.
            float val0 = float.NaN;
            for (int i = 0; i < m_count; i++)
            {
                if (m_times[i] >= time1 && m_times[i] <= time2)
                {
                    if (integrate)
                    {
                        if (!float.IsNaN(val0) && !float.IsNaN(m_values[i]))
                        {
                            // trapezoidal rule
                            if (i > 0) time0 = m_times[i] - m_times[i - 1];
                            else time0 = 0;
                            // Each plotted point is the trapezoid area of the interval ending at
                            // it, not a running total. Example: values 2 and 4 one day apart with
                            // factor 1 give 3.
                            val = 0.5f * (val0 + m_values[i]) * time0 * factor;
                        }
                        else val = 0;
                        val0 = m_values[i];
                    }
                    else
                        val = m_values[i] * factor;
                    efdcseries.Add(m_times[i], val);
                }
            }
            chart.Add(efdcseries);
        }

        /// <summary>Values differentiated to next value</summary>
        public void Difference()
        {
            // Ascending order reads m_values[i + 1] before it is overwritten. The last value is
            // left as it was. Example: 1,4,9 becomes 3,5,9.
            for (int i = 0; i < m_count - 1; i++)
                m_values[i] = m_values[i + 1] - m_values[i];
        }

        /// <summary>Running total</summary>
        public void Cumulate()
        {
            float val;
            float val0 = 0f;
            // Each value becomes the sum of the values before it, so the first is 0 and the last
            // value's own amount is dropped. Example: 2,3,5 becomes 0,2,5.
            for (int i = 0; i < m_count; i++)
            {
                val = m_values[i];
                m_values[i] = val0;
                val0 = val0 + val;
            }
        }

        /// <summary>Add volumes from rate series</summary>
        /// <param name="sr">Rate series</param>
        /// <param name="factor">Conversion between rates and volumes</param>
        public void AddVolume(TimeSeries sr, double factor)
        {
            if (sr == null) return;
            for (int i = 0; i < m_count - 1; i++)
            {
                double rv1 = sr.Interpolate(m_times[i]);
                double rv2 = sr.Interpolate(m_times[i + 1]);
                double conv = (m_times[i + 1] - m_times[i]) * Tools.Convert.DAYStoSECONDS;
                // Volume for the interval from i to i + 1 is stored at i, and the last value is
                // unchanged. Example: rates 1 and 3 half a day apart with factor 1 add 86400.
                m_values[i] += (float)(factor * 0.5 * (rv1 + rv2) * conv);
            }
        }

        /// <summary>Add volumes from binned rate series after scaling by conversion</summary>
        /// <param name="times">Time values</param>
        /// <param name="rates">Constant rate value per interval</param>
        /// <param name="intervals">Duration values</param>
        /// <param name="factor">Conversion factor</param>
        public void AddBinnedVolume(double[] times, float[] rates, double[] intervals, double factor)
        {
            if (times == null || rates == null || intervals == null || m_count < 2) return;
            int j = 0;
            // Only as many bins as the shortest of the three arrays are used. Zero or negative
            // durations are skipped.
            for (int i = 0; i < times.Length && i < rates.Length && i < intervals.Length; i++)
            {
                if (intervals[i] <= 0) continue;
                // j only moves forward, so times must be ascending. It stops at m_count - 2: bins
                // before the first time go to index 0, and bins past the end go to the last
                // interval.
                while (j < m_count - 2 && m_times[j + 1] < times[i])
                    j++;
                m_values[j] += (float)(factor * rates[i] * intervals[i]);
            }
        }

        /// <summary>New series interpolated at times</summary>
        /// <param name="times">Output series times</param>
        /// <returns>TimeSeries with times output</returns>
        public TimeSeries Interpolate(double[] times)
        {
            TimeSeries sr = new TimeSeries(times);
            for (int i = 0; i < sr.Count; i++)
                sr.Values[i] = (float)Interpolate(times[i]);
            return sr;
        }

        /// <summary>Series times</summary>
        public double[] Times { get { return m_times; } }

        /// <summary>Series values</summary>
        public float[] Values { get { return m_values; } set { m_values = value; } }
    }

}
