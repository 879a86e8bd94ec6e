using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Geometry;
using EVRALIX.Controls;

namespace EVRALIX.EEChart
{
    /// <summary>
    /// Time-aligned arithmetic across external series: sum, difference and mean.
    /// Pure on the chart data model — no UI — so the computation can serve the
    /// in-chart tool and anything headless.
    /// <para>
    /// Alignment is per point and by time VALUE, not by sample index: two
    /// recordings need not share a sample grid. Between recorded values a series
    /// is interpolated linearly; outside its recorded range it contributes no
    /// value.
    /// </para>
    /// </summary>
    public static class SeriesArithmetic
    {
        /// <summary>
        /// The result of an external-series operation, ready to add as a new chart
        /// series.
        /// </summary>
        public sealed class Result
        {
            /// <summary>Output points, in the time-base input's order.</summary>
            public List<DataPoint> Points { get; } = new List<DataPoint>();

            /// <summary>
            /// Number of output points at which not every input supplied a valid
            /// value (a series is never extrapolated).
            /// </summary>
            public int MissingCount { get; internal set; }
        }

        /// <summary>
        /// Combines: <c>op = Sum</c> → Σ series(i), <c>Difference</c> →
        /// ser0 − ser1, <c>Mean</c> → mean of the contributing series. One output
        /// point is emitted per point of the time-base series that has a time
        /// value; where its own value is invalid the output carries the series'
        /// invalid flag.
        /// </summary>
        /// <param name="sources">Two or more series, in the order the
        /// operator names them (Difference: exactly two).</param>
        /// <param name="op">The operation.</param>
        /// <param name="timeBase">
        /// Index (into <paramref name="sources"/>) of the series whose time
        /// values the result inherits.
        /// </param>
        public static Result Combine(IReadOnlyList<ChartSeries> sources, SeriesOperation op, int timeBase = 0)
        {
            if (sources == null || sources.Count < 2)
                throw new ArgumentException("At least two series are required.", nameof(sources));
            if (op == SeriesOperation.Difference && sources.Count != 2)
                throw new ArgumentException("Difference takes exactly two series.", nameof(sources));
            if (timeBase < 0 || timeBase >= sources.Count)
                throw new ArgumentOutOfRangeException(nameof(timeBase));

            // The time base gets a sampler too, so its own value enters the result through an
            // exact-X lookup like every other source.
            Sampler[] samplers = sources.Select(s => new Sampler(s)).ToArray();
            ChartSeries baseSeries = sources[timeBase];
            // Missing points keep the series' own invalid flag, so they read as
            // "no data" wherever the rest of the chart checks the flag.
            float missingFlag = (float)baseSeries.InvalidFlag;

            Result r = new Result();
            foreach (DataPoint bp in baseSeries.Points)
            {
                double t = bp.X;
                // Points without a time value are skipped; a NaN would break
                // the binary search in the samplers.
                if (double.IsNaN(t)) continue;
                // A point the base itself flags as invalid becomes a flag point and is not counted
                // in MissingCount.
                if (!Sampler.IsValid((float)bp.Y, baseSeries.InvalidFlag))
                { r.Points.Add(new DataPoint(t, missingFlag)); continue; }

                double sum = 0; int n = 0;
                for (int s = 0; s < samplers.Length; ++s)
                {
                    double v;
                    // A source without a value at t is simply left out. For Difference with the
                    // first missing, the point becomes −ser1.
                    if (!samplers[s].TryGet(t, out v)) continue;
                    // Only the second source is subtracted: 5 and 3 give 2.
                    sum = op == SeriesOperation.Difference && s == 1 ? sum - v : sum + v;
                    ++n;
                }
                // A point with only some contributors is still emitted with the partial value;
                // this count is the only trace of it.
                if (n < samplers.Length) ++r.MissingCount;
                // Mean divides by contributors, not by sources: 2 and 4 with a third missing give
                // 3.
                if (op == SeriesOperation.Mean && n > 0) sum /= n;
                r.Points.Add(new DataPoint(t, sum));
            }
            return r;
        }

        /// <summary>
        /// A default title for the new series: the operands' shared prefix (up to
        /// and including a ", " separator) appears once, and the differing parts
        /// combine behind -, + or Mean(...).
        /// </summary>
        public static string SuggestTitle(IReadOnlyList<string> titles, SeriesOperation op)
        {
            string prefix = CommonContextPrefix(titles);
            // Every title must be non-null; the prefix length is taken from the first title and
            // applied to all.
            IEnumerable<string> rest = titles.Select(t => t.Substring(prefix.Length).Trim());
            switch (op)
            {
                case SeriesOperation.Difference:
                    return prefix + string.Join(" - ", rest);
                case SeriesOperation.Mean:
                    return prefix + "Mean(" + string.Join(", ", rest) + ")";
                default:
                    return prefix + string.Join(" + ", rest);
            }
        }

        /// <summary>
        /// The prefix every title shares, cut just after the last ", " separator
        /// that lies outside parentheses; empty when there is none or when the
        /// prefix would leave a title with nothing after it.
        /// </summary>
        static string CommonContextPrefix(IReadOnlyList<string> titles)
        {
            if (titles.Count == 0) return "";
            string first = titles[0];
            int n = first.Length;
            foreach (string t in titles.Skip(1))
            {
                int i = 0;
                while (i < n && i < t.Length && first[i] == t[i]) ++i;
                n = i;
            }

            // ", " inside a caption's PARENTHESIZED part is part of an
            // argument, not the context/argument separator
            int j = n < 2 ? -1 : first.LastIndexOf(", ", n - 1, StringComparison.Ordinal);
            // Unbalanced parentheses before j mean the separator is inside an argument. "Depth (1,
            // 2)" and "Depth (1, 3)" share "Depth (1, " but get no prefix.
            while (j >= 0 && first.Take(j).Count(c => c == '(') != first.Take(j).Count(c => c == ')'))
                j = j == 0 ? -1 : first.LastIndexOf(", ", j - 1, StringComparison.Ordinal);
            if (j < 0) return "";

            // The prefix keeps the ", " itself; the remainders are trimmed in SuggestTitle.
            string prefix = first.Substring(0, j + 2);
            // every title must keep something after the prefix
            if (titles.Any(t => t.Length <= prefix.Length)) return "";
            return prefix;
        }

        /// <summary>
        /// Value lookup for one series in its own X. Lookup is by exact X and —
        /// between recorded values — linear interpolation, never by index and
        /// never extrapolated (a series has no value outside its recorded range).
        /// </summary>
        sealed class Sampler
        {
            readonly double[] m_X, m_Y;

            public Sampler(ChartSeries s)
            {
                // The series is a mutable list; binary search needs ascending X,
                // so order is re-established here rather than trusted.
                var pts = s.Points.Where(p => !double.IsNaN(p.X)).OrderBy(p => p.X).ToList();
                m_X = pts.Select(p => p.X).ToArray();
                // Invalid values are stored as NaN, so TryGet rejects them with one NaN check.
                m_Y = pts.Select(p => IsValid((float)p.Y, s.InvalidFlag) ? p.Y : double.NaN).ToArray();
            }

            /// <summary>
            /// The float is widened to double for the flag test, so only a flag that is exact as a
            /// float (such as −999) can match.
            /// </summary>
            public static bool IsValid(float y, double invalidFlag) => !float.IsNaN(y) && y != invalidFlag;

            /// <summary>Value at X: exact recorded value, or a linear blend of
            /// the two recorded values bracketing it; false when X lies outside
            /// the series' range or a bracketing value is missing/invalid.</summary>
            public bool TryGet(double x, out double value)
            {
                value = double.NaN;
                int n = m_X.Length;
                // Outside the recorded range there is no value: the series is never extrapolated.
                if (n == 0 || x < m_X[0] || x > m_X[n - 1]) return false;
                int i = Array.BinarySearch(m_X, x);
                if (i >= 0) { value = m_Y[i]; return !double.IsNaN(value); }
                // X falls between recorded points: interpolate (NOT extrapolate)
                int hi = ~i, lo = hi - 1;
                double y0 = m_Y[lo], y1 = m_Y[hi];
                if (double.IsNaN(y0) || double.IsNaN(y1)) return false;
                // X 0 and 10 with Y 2 and 6 give 3 at x = 2.5.
                value = y0 + (y1 - y0) * (x - m_X[lo]) / (m_X[hi] - m_X[lo]);
                return true;
            }
        }
    }
}
