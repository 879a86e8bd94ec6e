/*
 * Helpers for high-frequency output periods, each with a start JDate in days and a Duration in
 * hours; the code divides Duration by 24 to compare it with dates. The helpers test overlap, build
 * a period rounded up to whole intervals, and merge overlapping periods. Static properties hold
 * session settings shared across the application.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Data.InputDataModels.Linkages;

namespace EVRALIX.EE
{
    internal static class HighFreqSnapshots
    {
        /// <summary>
        /// Return period's average update interval (in minutes).
        /// </summary>
        public static float? SessionInterval { get; set; } = null;

        /// <summary>
        /// Return period's average update lead time, in minutes, (i.e. inputs updated ahead of time by this amount)
        /// </summary>
        public static float? SessionLeadMinutes { get; set; } = null;

        /// <summary>
        /// Defaults to 10, unlike the two nullable settings above, which start unset.
        /// </summary>
        public static float SessionLagMinutes { get; set; } = 10;

        /// <summary>
        /// End-exclusive test: a period ending exactly at startJDate, or starting exactly at
        /// endJDate, does not count as an overlap.
        /// </summary>
        public static bool AnyOverlap(IEnumerable<HighFreqPeriod> periods, double startJDate, double endJDate)
        {
            return periods.Any(p => p.JDate < endJDate && p.JDate + p.Duration / 24.0 > startJDate);
        }

        public static HighFreqPeriod CreatePeriod(double startJDate, double endJDate, float interval)
        {
            // Example: start 0, end 0.25 gives 360 minutes; a 15-minute interval gives exactly 24
            // intervals and a 6-hour duration. Snapping near-whole counts keeps 24.0000001 from
            // being rounded up to 25. A zero or negative span still gets one interval.
            var totalMins = (endJDate - startJDate) * 24.0 * 60.0; //find degenerate issues up to 1e-6
            var exactIntervals = totalMins / interval;
            if (Math.Abs(exactIntervals - Math.Round(exactIntervals)) < 1e-6)
                exactIntervals = Math.Round(exactIntervals);
            float duration = totalMins > 0 ? (float)(Math.Ceiling(exactIntervals) * interval) / 60f : interval / 60f;

            return new HighFreqPeriod
            {
                JDate = startJDate,
                Interval = interval,
                Duration = duration
            };
        }

        /// <summary>
        /// Merges on &lt;=, so touching periods are joined even though AnyOverlap treats them as
        /// separate. The merged period keeps the earlier start and the finer interval. Example: 0
        /// for 12 h and 0.25 for 24 h become 0 for 30 h.
        /// </summary>
        public static List<HighFreqPeriod> MergeOverlappingPeriods(List<HighFreqPeriod> periods)
        {
            // Returns a new list holding the same elements.
            if (periods.Count <= 1)
                return periods.ToList();

            var sorted = periods.OrderBy(p => p.JDate).ToList();
            var result = new List<HighFreqPeriod>();

            // The copy means merging never changes the caller's period objects.
            var current = sorted[0] with { };

            for (int i = 1; i < sorted.Count; i++)
            {
                var next = sorted[i];
                double currentEnd = current.JDate + current.Duration / 24.0;
                if (next.JDate <= currentEnd)
                {
                    double nextEnd = next.JDate + next.Duration / 24.0;
                    current = current with
                    {
                        Duration = (float)((Math.Max(currentEnd, nextEnd) - current.JDate) * 24.0),
                        Interval = Math.Min(current.Interval, next.Interval),
                    };
                }
                else
                {
                    result.Add(current);
                    current = next with { };
                }
            }
            result.Add(current);
            return result;
        }

    }
}
