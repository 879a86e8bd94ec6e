/*
 * Holds a time-ordered series of float values at double times and offers linear interpolation,
 * several integration schemes over a time window, in-place transforms, merging with another
 * series, and export to a chart series. Interpolate is the building block that the merge, volume
 * and resampling methods call on the other series.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EE;

namespace EVRALIX.EE
{
	public class TimeSeries
	{
		protected int m_count;
		protected double[] m_times;
		protected float[] m_values;
		public int Count { get { return m_count; } }
		public double[] Times { get { return m_times; } }
		/// <summary>
		/// The setter swaps the array without changing Count, so a replacement must have at least
		/// Count entries.
		/// </summary>
		public float[] Values { get { return m_values; } set { m_values = value; } }

		/// <summary>
		/// Copies the given times, so later changes to the caller's array do not reach this series;
		/// values start at 0.
		/// </summary>
		public TimeSeries(double[] times)
		{
			m_count = times.Length;
			m_times = new double[m_count];
			Array.Copy(times, m_times, m_count);
			m_values = new float[m_count];
		}

		public TimeSeries(double[] times, float[] values)
		{
			m_count = times.Length;
			m_times = new double[m_count];
			m_values = new float[m_count];
			Array.Copy(times, m_times, m_count);
			Array.Copy(values, m_values, m_count);
		}

		public double Interpolate(double time)
		{
			// Empty or missing data yields NaN, and a single sample is returned for every time.
			if (m_times == null || m_times.Length == 0 || m_values == null || m_values.Length == 0)
				return float.NaN;

			int l = 0, r = m_count;

			if (r == l || m_count < 2)
				return m_values[l];

			// Binary search narrows l and r to adjacent indices around time. E.g. times 0, 1, 2
			// with values 10, 20, 30 at time 1.5 end with l 1 and r 2 and return 25. Past the last
			// time, r clamps onto l and the last value is returned; before the first time, the
			// first segment's line is extended, so time -1 here gives 0.
			while (r - l > 1)
			{
				int m = (l + r) / 2;
				if (time > m_times[m])
					l = m;
				else
					r = m;
			}
			if (l >= m_count)
				l = m_count - 1;
			if (r >= m_count)
				r = m_count - 1;
			if (r == l)
				return m_values[l];
			return m_values[l] + (m_values[r] - m_values[l]) * (time - m_times[l]) / (m_times[r] - m_times[l]);
		}

		public double Integrate(double time1, double time2, double conv = 86400)
		{
			double sum = 0, t1 = time1;
			float c1 = 0;
			// Index 0 and samples outside the window add nothing. Inner window
			// points use the weights 1-4-1 over the span from the previous to the next sample,
			// divided by 12. The last sample uses a trapezoid back to the previous window point.
			for (int i = 0; i < m_count; i++)
				if (m_times[i] >= time1 && m_times[i] <= time2 && i > 0)
				{
					if (i < m_count - 1)
						sum += ((m_times[i + 1] - m_times[i - 1]) * (4 * m_values[i] + c1 + m_values[i + 1]) / 12) * conv;
					else
						sum += ((m_times[i] - t1) * (m_values[i] + c1) / 2) * conv;
					t1 = m_times[i];
					c1 = m_values[i];
				}
			return sum;
		}

		public double IntegrateEvap(double time1, double time2)
		{
			double sum = 0, range;
			float c1 = float.NaN;

			// c1 stays NaN until the first window sample, so the i - 1 lookup below only runs for
			// i of 1 or more; a NaN value breaks the chain until the next valid sample.
			for (int i = 0; i < m_count; i++)
				if (m_times[i] >= time1 && m_times[i] <= time2)
				{
					if (!float.IsNaN(c1) && !float.IsNaN(m_values[i]))
					{
						range = m_times[i] - m_times[i - 1];
						sum += 0.5 * (c1 + m_values[i]) * range;
					}
					c1 = m_values[i];
				}
			return sum;
		}

		public void CreateChartSeries(string title, double time1, double time2, double factor, bool integrate, EFDCChart chart, DockStyle ydock)
		{
			if (chart == null) return;
			var dsr = new EFDCSeries();
			dsr.Title = title;
			dsr.XAxis = chart.BottomAxis;
			dsr.XDockType = DockStyle.Bottom;
			if (ydock == DockStyle.Right)
			{
				dsr.YAxis = chart.RightAxis;
				dsr.YDockType = DockStyle.Right;
			}
			else
			{
				dsr.YAxis = chart.LeftAxis;
				dsr.YDockType = DockStyle.Left;
			}
			double range, c0 = 0;
			float c1 = float.NaN;
			for (int i = 0; i < m_count; i++)
			{
				if (m_times[i] >= time1 && m_times[i] <= time2)
				{
					// In integrate mode, each point is the trapezoid area from the previous
					// sample, times factor; the first window point and any point next to a NaN
					// plot as 0.
					if (integrate)
					{
						if (!float.IsNaN(c1) && !float.IsNaN(m_values[i]))
						{
							range = i > 0 ? m_times[i] - m_times[i - 1] : 0;
							c0 = 0.5 * (c1 + m_values[i]) * range * factor;
						}
						else
							c0 = 0;
						c1 = m_values[i];
					}
					else
					{
						c0 = m_values[i] * factor;
					}
					dsr.Add(m_times[i], c0);
				}
			}
			chart.Add(dsr);
		}

		public void Add(TimeSeries sr, int sign = 1)
		{
			var comparer = new EVRALIX.Common.TimeSeries.JulianComparer();
			// Merges both time lists through the shared comparer, then resamples both series on
			// them; sign -1 gives this series minus sr.
			List<double> times = EVRALIX.Common.TimeSeries.TimeComparer.Union(m_times, sr.Times, comparer).ToList();
			times.Sort();
			int n = times.Count;
			var values = new float[n];
			for (int i = 0; i < n; i++)
			{
				var c0 = Interpolate(times[i]);
				var c1 = sr.Interpolate(times[i]);
				values[i] = (float)(c0 + sign * c1);
			}
			m_times = times.ToArray();
			m_values = values;
			m_count = n;
		}

		public void Difference()
		{
			// Forward differences in place, with the last value left unchanged, e.g. 1, 4, 9
			// becomes 3, 5, 9.
			for (int i = 0; i < m_count - 1; i++)
				m_values[i] = m_values[i + 1] - m_values[i];
		}

		public void Cumulate()
		{
			float c1;
			float sum = 0;
			// Exclusive running total: 1, 2, 3 becomes 0, 1, 3.
			for (int i = 0; i < m_count; i++)
			{
				c1 = m_values[i];
				m_values[i] = sum;
				sum += c1;
			}
		}

		public void AddVolume(TimeSeries sr, double factor)
		{
			if (sr == null) return;
			// Adds factor × the trapezoid of sr over each interval, with times taken as days, into
			// the value at the interval's start; the last value is untouched.
			for (int i = 0; i < m_count - 1; i++)
			{
				var c1 = sr.Interpolate(m_times[i]);
				var c2 = sr.Interpolate(m_times[i + 1]);
				var dt = (m_times[i + 1] - m_times[i]) * 86400.0;
				m_values[i] += (float)(factor * 0.5 * (c1 + c2) * dt);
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
			for (int i = 0; i < times.Length && i < rates.Length && i < intervals.Length; i++)
			{
				if (intervals[i] <= 0) continue;
				// j only moves forward, so the input times must ascend; each rate × interval lands
				// in the first interval whose end is at or after times[i], capped at the last
				// interval.
				while (j < m_count - 2 && m_times[j + 1] < times[i])
					j++;
				m_values[j] += (float)(factor * rates[i] * intervals[i]);
			}
		}

		public TimeSeries Interpolate(double[] times)
		{
			// Resamples onto the new times using the rules of Interpolate(double).
			var sr = new TimeSeries(times);
			for (int i = 0; i < sr.Count; i++)
				sr.Values[i] = (float)Interpolate(times[i]);
			return sr;
		}
	}

}
