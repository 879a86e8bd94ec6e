using System;
using EVRALIX.Common.TimeSeries;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Renders and parses the start/end-of-window values for the time controls.
	///
	/// <para>Values are model times in days after the base date. In a Julian-day run
	/// (<see cref="TimeArray.IsJulian"/>), or when no TimeArray is loaded, they render
	/// as fractional days; otherwise they render as a date using
	/// <see cref="TimeArray.Format"/>.
	/// </para>
	/// </summary>
	internal sealed class TimeWindowText
	{
		private readonly TimeArray m_timeArray;
		private readonly DateTime m_baseDate;

		public TimeWindowText(TimeArray timeArray, DateTime baseDate)
		{
			m_timeArray = timeArray;
			m_baseDate = baseDate;
		}

		/// <summary>True when times render as fractional Julian days.</summary>
		private bool IsJulian => m_timeArray == null || m_timeArray.IsJulian;

		/// <summary>
		/// Render a model-time value (days) for a window field. With no TimeArray the
		/// values are plain days (F4) rather than a date+time string.
		/// </summary>
		public string Format(double days)
		{
			if (IsJulian)
			{
				// Precision sets the digit count, so a Precision of 3 gives "F3" and 1.23456
				// renders as "1.235".
				string fmt = m_timeArray == null ? "F4" : "F" + m_timeArray.Precision;
				return days.ToString(fmt);
			}

			return m_baseDate.AddDays(days).ToString(m_timeArray.Format);
		}

		/// <summary>
		/// Parse a window field back to model time. Accepts fractional days or a date.
		/// </summary>
		public bool TryParse(string text, out double days)
		{
			// A number is tried first, so plain numeric text always means days and is never read
			// as a date.
			if (double.TryParse(text, out days))
			{
				return true;
			}
			if (DateTime.TryParse(text, out DateTime dt))
			{
				// Dates before the base date give negative days.
				days = dt.Subtract(m_baseDate).TotalDays;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the first and last step times whose displayed value falls inside the
		/// begin/end window. <paramref name="first"/>/<paramref name="last"/> are only
		/// meaningful when the return value is <c>true</c>.
		/// </summary>
		public bool TrySnap(double[] times, double begin, double end, out double first, out double last)
		{
			// These are sentinels. An empty array, or no time inside the window, leaves first
			// above last, so the result is false.
			first = double.MaxValue;
			last = double.MinValue;
			if (times == null)
			{
				return false;
			}

			foreach (double t in times)
			{
				// The comparison uses the value as displayed, but the raw step time is recorded.
				// With F4, 1.00004 shows as 1.0000 and still matches a begin of 1.0.
				double tval = TryParse(Format(t), out double parsed) ? parsed : t;
				if (tval < begin || tval > end)
				{
					continue;
				}
				if (t < first)
				{
					first = t;
				}
				if (t > last)
				{
					last = t;
				}
			}

			return first <= last;
		}
	}
}
