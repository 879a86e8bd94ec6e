using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Summary description for TimeAggregation.
	/// </summary>
	public class TimeAggregation
	{
		#region Members
		/// <summary>The values</summary>
		protected float[] m_values;
		/// <summary>The count</summary>
		protected int[] m_count;
		/// <summary>The previous</summary>
		protected float[] m_previous;
		/// <summary>The lc</summary>
		protected int m_LC;
		/// <summary>The time opt</summary>
		protected TimeAggregationOption m_timeOpt;
		/// <summary>The lasttime</summary>
		protected double m_lasttime;
		/// <summary>
		/// Gets the results.
		/// </summary>
		public float[] Results
		{
			// Average divides by the sample count. The other options return the stored value.
			// Cells with no samples are NaN.
			get
			{
				float[] data = new float[m_LC];
				if (m_timeOpt == TimeAggregationOption.Average)
				{
					for (int L = 0; L < m_LC; L++)
					{
						data[L] = m_count[L] > 0 ? m_values[L] / m_count[L] : float.NaN;
					}
					return data;
				}

				for (int L = 0; L < m_LC; L++)
				{
					data[L] = m_count[L] > 0 ? m_values[L] : float.NaN;
				}
				return data;
			}
		}
		#endregion

		#region Constructor
		/// <summary>Initializes a new instance of the <see cref="TimeAggregation" /> class.</summary>
		/// <param name="timeOpt">The time opt.</param>
		public TimeAggregation(TimeAggregationOption timeOpt)
		{
			m_timeOpt = timeOpt;
		}

		/// <summary>Initializes a new instance of the <see cref="TimeAggregation" /> class.</summary>
		/// <param name="timeOpt">The time opt.</param>
		/// <param name="LC">The lc.</param>
		public TimeAggregation(TimeAggregationOption timeOpt, int LC)
		{
			m_timeOpt = timeOpt;
			Init(LC);
		}
		#endregion

		#region Methods
		/// <summary>Initializes the specified lc.</summary>
		/// <param name="LC">The lc.</param>
		public void Init(int LC)
		{
			m_LC = LC;
			m_values = new float[LC];
			m_count = new int[LC];
			m_previous = new float[LC];
			Array.Clear(m_count, 0, LC);
			switch (m_timeOpt)
			{
				case TimeAggregationOption.Average:
				case TimeAggregationOption.Cumulative:
				case TimeAggregationOption.Integration:
					Array.Clear(m_values, 0, LC);
					break;
				case TimeAggregationOption.Minimum:
					for (int L = 0; L < LC; L++)
					{
						// Seeded so that the first real sample always replaces it.
						m_values[L] = float.MaxValue;
					}
					break;
				case TimeAggregationOption.Maximum:
					for (int L = 0; L < LC; L++)
					{
						m_values[L] = float.MinValue;
					}
					break;
			}
		}

		/// <summary>Aggregates the specified time.</summary>
		/// <param name="time">The time.</param>
		/// <param name="data">The data.</param>
		/// <param name="active">The active.</param>
		public void Aggregate(double time, float[] data, bool[] active = null)
		{
			// Data whose length differs from LC is ignored without notice.
			if (data == null || data.Length != m_LC)
				return;
			
			switch (m_timeOpt)
			{
				// integrate returns integration in days
				// divide by cell area for ft2/day or m2/day units
				case TimeAggregationOption.Average:
				case TimeAggregationOption.Cumulative:
					for (int L = 0; L < m_LC; L++)
					{
						// NaN samples add neither to the sum nor to the count.
						if (!float.IsNaN(data[L]))
						{
							m_values[L] += data[L];
							m_count[L]++;
						}
					}
					break;
				case TimeAggregationOption.Minimum:
					for (int L = 0; L < m_LC; L++)
					{
						// The count grows only when the extreme changes. NaN never compares true,
						// so a cell with only NaN samples stays NaN in Results.
						if (m_values[L] > data[L])
						{
							m_values[L] = data[L];
							m_count[L]++;
						}
					}
					break;
				case TimeAggregationOption.Maximum:
					for (int L = 0; L < m_LC; L++)
					{
						if (m_values[L] < data[L])
						{
							m_values[L] = data[L];
							m_count[L]++;
						}
					}
					break;
				case TimeAggregationOption.Integration:
					{
						double dt = time - m_lasttime;
						for (int L = 0; L < m_LC; L++)
						{
							if (!float.IsNaN(data[L]))
							{
								m_values[L] += (float)(0.5 * (data[L] + m_previous[L]) * dt);
								m_previous[L] = data[L];
								m_count[L]++;
							}
						}
					}
					// The last time advances on every call, even for cells that took no update.
					m_lasttime = time;
					break;
			}
		}

		/// <summary>Layers the name.</summary>
		/// <param name="timeOpt">The time opt.</param>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public static string LayerName(TimeAggregationOption timeOpt, string name)
		{
			switch (timeOpt)
			{
				case TimeAggregationOption.Integration:
					return string.Format( "Int. {0}", name );
				case TimeAggregationOption.Average:
					return string.Format( "Avg. {0}", name );
				case TimeAggregationOption.Cumulative:
					return string.Format( "Acc. {0}", name );
				case TimeAggregationOption.Minimum:
					return string.Format( "Min. {0}", name );
				case TimeAggregationOption.Maximum:
					return string.Format( "Max. {0}", name );
				default:
					return name;
			}
		}

		/// <summary>Computes the specified model.</summary>
		/// <param name="model">The model.</param>
		/// <param name="request">The request.</param>
		/// <param name="option">The option.</param>
		/// <param name="timeBegin">The time begin.</param>
		/// <param name="timeEnd">The time end.</param>
		/// <param name="NC">The nc.</param>
		/// <param name="progress">The progress.</param>
		/// <returns></returns>
		public static float[][] Compute(Model model, FieldData.FieldRequest request, TimeAggregationOption option, double timeBegin, double timeEnd, int NC, System.Action<int,int> progress = null)
		{
			var times = model != null ? model.Results?.Times : null;
			// Returns null when there are no times, the option is None, or the window is reversed.
			if (times == null || times.Length == 0 || option == TimeAggregationOption.None || timeEnd < timeBegin)
			{ 
				return null;
			}

			List<int> selectedTimeIdx = new List<int>();
			for (var t = 0; t < times.Length; t++)
			{
				// Both ends of the window are inclusive.
				if (times[t] >= timeBegin && times[t] <= timeEnd)
					selectedTimeIdx.Add(t);
			}
			if (selectedTimeIdx.Count == 0)
			{
				return null;
			}

			var selectedTimes = new double[selectedTimeIdx.Count];
			for (var t = 0; t < selectedTimeIdx.Count; t++)
			{
				selectedTimes[t] = times[selectedTimeIdx[t]];
			}

			// Weights are built from the selected times only, so the window edges get
			// half-interval weights.
			var weights = TimeAggregator.SampleWeights(selectedTimes);
			var param = model.GetParameter(request.ParameterId);
			if (param == null)
			{
				return null;
			}
			int LC = model.Grid.LC;
			var aggregator = new TimeAggregator(option, NC, LC);
			// Resets the escape flag before the loop. Cancelling returns null and drops all
			// partial results.
			Utilities.isEscape = false;

			for (var t = 0; t < selectedTimeIdx.Count; t++)
			{
				if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
				{
					return null;
				}

				var timeStep = selectedTimeIdx[t];
				var time = selectedTimes[t];
				var values = param.GetVerticallyAggregatedValues(time, timeStep, request, null);
				var depth = model.Results.GetWaterDepth(time, timeStep);
				if (values != null && depth != null)
				{
					for (var n = 0; n < NC && n < values.Length; n++)
					{
						for (var L = 0; L < LC; L++)
						{
							// Dry cells are set to NaN in place, so the aggregator treats them as
							// missing.
							if (depth[L] <= model.HOFF)
							{
								values[n][L] = float.NaN;
							}
						}
					}
				}

				// Add is called even with null values, which breaks the integration chain at this
				// snapshot.
				aggregator.Add(time, weights[t], values);
				// Progress reports the global time index, not the position inside the window.
				progress?.Invoke(timeStep, times.Length);
			}
			return aggregator.Result();
		}
		#endregion
	}

	/// <summary>
	/// Time-series aggregator used by deterministic speed-field exports and scenario statistics.
	/// </summary>
	public sealed class TimeAggregator
	{
		#region Members
		/// <summary>The option</summary>
		private readonly TimeAggregationOption m_option;
		/// <summary>Value components per active cell.</summary>
		private readonly int m_NC;
		/// <summary>The active-cell count.</summary>
		private readonly int m_LC;
		/// <summary>Component or horizontal-flux numerator.</summary>
		private readonly double[][] m_sum;
		/// <summary>Accumulated averaging weight.</summary>
		private readonly double[] m_weight;
		/// <summary>Extreme-value magnitude.</summary>
		private readonly double[] m_magnitude;
		/// <summary>The sample count.</summary>
		private readonly int[] m_count;
		/// <summary>The previous time values for one-sided time-integration intervals.</summary>
		private float[][] m_previous;
		/// <summary>The previous output time.</summary>
		private double m_previousTime;
		#endregion

		#region Constructors
		/// <summary>Initializes a new instance of the <see cref="TimeAggregator" /> class.</summary>
		/// <param name="option">The aggregation option.</param>
		/// <param name="NC">The NC.</param>
		/// <param name="LC">The LC.</param>
		public TimeAggregator(TimeAggregationOption option, int NC, int LC)
		{
			m_option = option;
			m_NC = NC;
			m_LC = LC;
			m_sum = new double[NC][];
			// Holds NC components for each of the LC cells.
			for (var n = 0; n < NC; n++) m_sum[n] = new double[LC];
			m_weight = new double[LC];
			m_count = new int[LC];
			if (IsExtreme)
			{
				m_magnitude = new double[LC];
				// Extremes are seeded so that the first valid sample always wins.
				Array.Fill(m_magnitude, option == TimeAggregationOption.Minimum ? double.MaxValue : double.MinValue);
			}
		}
		#endregion

		/// <summary>Gets a value indicating whether this instance is extreme.</summary>
		/// <value>True if this instance is extreme, else false.</value>
		private bool IsExtreme => m_option == TimeAggregationOption.Minimum || m_option == TimeAggregationOption.Maximum;

		#region Methods
		/// <summary>Calculates non-uniform trapezoid-midpoint weights.</summary>
		/// <param name="times">The times.</param>
		/// <returns></returns>
		public static double[] SampleWeights(IReadOnlyList<double> times)
		{
			var n = times.Count;
			var result = new double[n];
			// A lone sample gets weight 1. An empty list gives an empty array.
			if (n == 1)
			{
				result[0] = 1.0;
				return result;
			}

			for (var i = 0; i < n; i++)
			{
				var left = i > 0 ? times[i] - times[i - 1] : times[1] - times[0];
				var right = i < n - 1 ? times[i + 1] - times[i] : times[i] - times[i - 1];
				// Example: times 0, 1, 3 give weights 1, 1.5 and 2.
				result[i] = 0.5 * (left + right);
			}
			return result;
		}

		/// <summary>Adds the snapshot.</summary>
		/// <param name="time">The time.</param>
		/// <param name="weight">The weight.</param>
		/// <param name="values">The values.</param>
		public void Add(double time, double weight, float[][] values)
		{
			if (values == null || values.Length < m_NC)
			{
				// A null or short snapshot also resets integration, so the next interval is not
				// counted.
				m_previous = null;
				return;
			}
			for (var L = 0; L < m_LC; L++)
			{
				// A cell is skipped when any of its components is NaN.
				if (!IsMissing(values, L))
				{
					switch (m_option)
					{
						case TimeAggregationOption.Average:
							// Weighted sum. Result divides it by the accumulated weight, not by
							// the count.
							for (var n = 0; n < m_NC; n++) m_sum[n][L] += weight * values[n][L];
							m_weight[L] += weight;
							m_count[L]++;
							break;
						case TimeAggregationOption.Cumulative:
							for (var n = 0; n < m_NC; n++) m_sum[n][L] += values[n][L];
							m_count[L]++;
							break;
						case TimeAggregationOption.Minimum:
						case TimeAggregationOption.Maximum:
							var magnitude = Magnitude(values, L);
							// The comparison is strict, so ties keep the earliest snapshot. All
							// components are taken from the snapshot with the extreme magnitude.
							if (m_option == TimeAggregationOption.Maximum ? magnitude > m_magnitude[L] : magnitude < m_magnitude[L])
							{
								m_magnitude[L] = magnitude;
								for (var n = 0; n < m_NC; n++) m_sum[n][L] = values[n][L];
							}
							m_count[L]++;
							break;
						// integrate returns integration in days
						case TimeAggregationOption.Integration:
							{
								// The trapezoid needs a valid previous value, so the first
								// snapshot adds nothing. Example: 2 then 4 over 0.5 days gives
								// 1.5.
								if (m_previous != null && !IsMissing(m_previous, L))
								{
									var dt = time - m_previousTime;
									for (var n = 0; n < m_NC; n++)
										m_sum[n][L] += 0.5 * (values[n][L] + m_previous[n][L]) * dt;
									m_count[L]++;
								}
								break;
							}
					}
				}
			}
			if (m_option == TimeAggregationOption.Integration)
			{
				// Keeps a reference to the caller's array, so changing it after Add also changes
				// the next interval.
				m_previous = values;
				m_previousTime = time;
			}
		}

		/// <summary>Returns aggregated values as the same NC x LC structure as regular EFDC speed time slices.</summary>
		public float[][] Result()
		{
			var result = new float[m_NC][];
			for (var n = 0; n < m_NC; n++)
			{
				result[n] = new float[m_LC];
				for (var L = 0; L < m_LC; L++)
				{
					// Cells with no counted samples are NaN in every component.
					if (m_count[L] == 0)
					{
						result[n][L] = float.NaN;
						continue;
					}

					var aggregated = m_sum[n][L];
					if (m_option == TimeAggregationOption.Average)
					{
						aggregated = m_weight[L] > 0.0 ? aggregated / m_weight[L] : double.NaN;
					}
					result[n][L] = (float)aggregated;
				}
			}
			return result;
		}

		/// <summary>Returns true when any present component is invalid.</summary>
		/// <param name="values">The values.</param>
		/// <param name="L">The L.</param>
		/// <returns></returns>
		private bool IsMissing(float[][] values, int L)
		{
			for (var n = 0; n < m_NC; n++)
				if (float.IsNaN(values[n][L]))
					return true;
			return false;
		}

		/// <summary>
		/// Returns the value itself for single-component data (negatives are valid),
		/// otherwise the vector magnitude of the components.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="L">The L.</param>
		/// <returns></returns>
		private double Magnitude(float[][] values, int L)
		{
			// A single component keeps its sign, so Minimum picks the most negative value, not the
			// smallest magnitude.
			if (m_NC == 1)
				return values[0][L];

			var magnitude = 0.0;
			for (var n = 0; n < m_NC; n++)
				magnitude += (double)values[n][L] * (double)values[n][L];
			return Math.Sqrt(magnitude);
		}
		#endregion
	}
}
