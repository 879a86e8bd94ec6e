using System;
using System.Collections.Generic;
using System.IO;

namespace PelriRio
{
    // Estimates the earliest time the system clock can plausibly show, from the last-write
    // times of well-known directories, to detect a clock that was set back.
    internal static class SystemTimeFloor
    {
        // How far the clock may read before the floor without counting as a rollback.
        public static readonly TimeSpan Tolerance = TimeSpan.FromDays(30);

        // Fewer samples than this give no floor at all.
        private const int MinimumSources = 3;

        // True when the clock reads earlier than the floor less the tolerance.
        public static bool IndicatesRollback(DateTime nowUtc)
        {
            var floor = TryGetFloorUtc();

            // For example, with a floor of 1 March only a clock before 30 January counts as a
            // rollback. With no floor it never does.
            return floor.HasValue && nowUtc < floor.Value - Tolerance;
        }

        // Median of the sampled timestamps, or null when too few sources could be read.
        public static DateTime? TryGetFloorUtc()
        {
            List<DateTime> samples = new();

            foreach (string path in CandidatePaths())
            {
                AddSample(samples, path);
            }

            // Up to seven folders are sampled. Missing or unreadable ones are dropped, so fewer
            // than three samples gives no floor.
            if (samples.Count < MinimumSources)
            {
                return null;
            }

            samples.Sort();

            // The median keeps one folder with an outlying timestamp from moving the floor. With
            // an even count it takes the upper middle, so four samples give index 2.
            return samples[samples.Count / 2];
        }

        // Directories whose last-write times are sampled.
        private static IEnumerable<string> CandidatePaths()
        {
            // GetFolderPath returns an empty string for a folder that does not exist, and
            // AddSample skips it. Two entries resolving to the same folder are sampled twice.
            yield return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            yield return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            yield return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            yield return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            yield return Environment.GetFolderPath(Environment.SpecialFolder.System);
            yield return Environment.GetFolderPath(Environment.SpecialFolder.History);
            yield return Path.GetTempPath();
        }

        private static void AddSample(List<DateTime> samples, string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                {
                    return;
                }

                // UTC, so the sample compares directly with the nowUtc passed to
                // IndicatesRollback.
                samples.Add(Directory.GetLastWriteTimeUtc(path));
            }
            catch
            {
                // A source that cannot be read is skipped.
            }
        }
    }
}
