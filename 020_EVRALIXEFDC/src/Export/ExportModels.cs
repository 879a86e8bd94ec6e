/*
 * Collects and reports the outcome of a parameter export. An ExportResultBuilder is fed
 * per-timestep successes, skips, warnings and errors, and Build turns that state into an immutable
 * ExportResult. Progress reporters receive the same events as callbacks, ending with
 * OnExportCompleted, which takes the built result. NullProgressReporter ignores every callback,
 * while ConsoleProgressReporter prints them. ConsoleProgressReporter keeps a running counter that
 * OnExportStarted resets, so OnExportStarted should come before the per-timestep calls of each
 * export.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Result of a parameter export operation.
    /// </summary>
    public class ExportResult
    {
        /// <summary>
        /// Whether the export completed successfully.
        /// </summary>
        public bool Success { get; }

        /// <summary>
        /// Number of timesteps successfully exported.
        /// </summary>
        public int TimestepsExported { get; }

        /// <summary>
        /// Number of timesteps that were skipped due to issues.
        /// </summary>
        public int TimestepsSkipped { get; }

        /// <summary>
        /// List of warnings generated during export.
        /// </summary>
        public IReadOnlyList<string> Warnings { get; }

        /// <summary>
        /// List of errors encountered during export.
        /// </summary>
        public IReadOnlyList<string> Errors { get; }

        /// <summary>
        /// Path to the output Tecplot file.
        /// </summary>
        public string OutputPath { get; }

        /// <summary>
        /// Name of the exported parameter.
        /// </summary>
        public string ParameterName { get; }

        /// <summary>
        /// Time range of exported data (min, max).
        /// </summary>
        public (double Min, double Max)? TimeRange { get; }

        /// <summary>
        /// List.AsReadOnly wraps the given list without copying it, so anything the builder adds to
        /// its lists after Build still shows up in this result.
        /// </summary>
        public ExportResult(
            bool success,
            int timestepsExported,
            int timestepsSkipped,
            List<string> warnings,
            List<string> errors,
            string outputPath,
            string parameterName,
            (double, double)? timeRange)
        {
            Success = success;
            TimestepsExported = timestepsExported;
            TimestepsSkipped = timestepsSkipped;
            // A null list becomes an empty read-only list, so Warnings and Errors can always be
            // enumerated without a null check.
            Warnings = warnings?.AsReadOnly() ?? new List<string>().AsReadOnly();
            Errors = errors?.AsReadOnly() ?? new List<string>().AsReadOnly();
            OutputPath = outputPath;
            ParameterName = parameterName;
            // The unnamed (double, double) tuple converts to the property's (Min, Max) tuple by
            // position, so Item1 becomes Min and Item2 becomes Max.
            TimeRange = timeRange;
        }
    }

    /// <summary>
    /// Builder for constructing export results.
    /// </summary>
    internal class ExportResultBuilder
    {
        private int m_timestepsExported;
        private int m_timestepsSkipped;
        private readonly List<string> m_warnings = new List<string>();
        private readonly List<string> m_errors = new List<string>();
        /// <summary>
        /// Only the first recorded success sets m_firstTime, and every success overwrites
        /// m_lastTime. The range is therefore first-to-last in call order rather than a true
        /// minimum and maximum. For example, times 5, 3, 8 give (5, 8), but times 8, 3 give (8, 3).
        /// </summary>
        private double? m_firstTime;
        private double? m_lastTime;
        private string m_outputPath;
        private string m_parameterName;

        public void SetOutputPath(string path) => m_outputPath = path;

        public void SetParameterName(string name) => m_parameterName = name;

        public void RecordSuccess(int timestepId, double time)
        {
            m_timestepsExported++;
            if (!m_firstTime.HasValue)
            {
                m_firstTime = time;
            }
            m_lastTime = time;
        }

        /// <summary>
        /// A skip is also written into the error list, for example "Timestep 12: no data". Any skip
        /// therefore makes Build report failure.
        /// </summary>
        public void RecordSkipped(int timestepId, string reason)
        {
            m_timestepsSkipped++;
            m_errors.Add($"Timestep {timestepId}: {reason}");
        }

        public void AddWarning(string warning)
        {
            m_warnings.Add(warning);
        }

        public void AddError(string error)
        {
            m_errors.Add(error);
        }

        public ExportResult Build()
        {
            // Success needs at least one exported timestep and no errors at all. For example, 10
            // exported with 1 skipped gives false, and 0 exported with no errors also gives false.
            bool success = m_timestepsExported > 0 && m_errors.Count == 0;
            // Both times are set together by the first RecordSuccess, so the range is null exactly
            // when nothing was recorded as exported.
            var timeRange = (m_firstTime.HasValue && m_lastTime.HasValue)
                ? (m_firstTime.Value, m_lastTime.Value)
                : ((double, double)?)null;

            return new ExportResult(
                success,
                m_timestepsExported,
                m_timestepsSkipped,
                m_warnings,
                m_errors,
                m_outputPath,
                m_parameterName,
                timeRange);
        }
    }

    /// <summary>
    /// Null implementation of progress reporting that does nothing.
    /// Used as default when no progress reporting is needed.
    /// </summary>
    public class NullProgressReporter : IExportProgressReporter
    {
        /// <summary>
        /// Lazy&lt;T&gt; with its default thread-safety mode creates the single instance once, on
        /// first access, even under concurrent access. The private constructor prevents any other
        /// instance.
        /// </summary>
        private static readonly Lazy<NullProgressReporter> s_instance =
            new Lazy<NullProgressReporter>(() => new NullProgressReporter());

        public static NullProgressReporter Instance => s_instance.Value;

        private NullProgressReporter() { }

        public void OnExportStarted(string parameterName, int totalTimesteps) { }
        public void OnTimestepProcessing(int timestepId, double time) { }
        public void OnTimestepCompleted(int timestepId, double time) { }
        public void OnTimestepSkipped(int timestepId, string reason) { }
        public void OnExportCompleted(ExportResult result) { }
        public void OnWarning(string message) { }
        public void OnElevationsUpdated(int timestepId, double minZ, double maxZ) { }
    }

    /// <summary>
    /// Progress reporter that writes to console.
    /// </summary>
    public class ConsoleProgressReporter : IExportProgressReporter
    {
        private readonly bool m_verbose;
        /// <summary>
        /// Counts OnTimestepProcessing calls since the last OnExportStarted. It is the numerator of
        /// the progress display.
        /// </summary>
        private int m_currentTimestep;
        private int m_totalTimesteps;

        public ConsoleProgressReporter(bool verbose = false)
        {
            m_verbose = verbose;
        }

        public void OnExportStarted(string parameterName, int totalTimesteps)
        {
            // Stores the total and resets the counter so that one reporter can be reused across
            // several exports.
            m_totalTimesteps = totalTimesteps;
            m_currentTimestep = 0;
            Console.WriteLine($"\n=== Exporting {parameterName} ===");
            Console.WriteLine($"Total timesteps to export: {totalTimesteps}");
        }

        public void OnTimestepProcessing(int timestepId, double time)
        {
            // The counter advances when processing starts, not when it completes, so skipped
            // timesteps are counted too.
            m_currentTimestep++;
            if (m_verbose)
            {
                Console.WriteLine($"\n[{m_currentTimestep}/{m_totalTimesteps}] Processing timestep {timestepId} at time {time:F2}...");
            }
            else
            {
                // Show progress every 10 timesteps
                if (m_currentTimestep % 10 == 0)
                {
                    Console.Write($"\rProgress: {m_currentTimestep}/{m_totalTimesteps}");
                }
            }
        }

        public void OnTimestepCompleted(int timestepId, double time)
        {
            if (m_verbose)
            {
                Console.WriteLine($"  Successfully exported timestep {timestepId}");
            }
        }

        public void OnTimestepSkipped(int timestepId, string reason)
        {
            Console.WriteLine($"  WARNING: Skipped timestep {timestepId} - {reason}");
        }

        public void OnExportCompleted(ExportResult result)
        {
            // Ends the line left open by the carriage-return progress output, so the summary
            // starts on a fresh line.
            if (!m_verbose)
            {
                Console.WriteLine(); // End the progress line
            }

            Console.WriteLine("\n=== Export Summary ===");
            // Any result whose Success is false is printed as "COMPLETED WITH ERRORS", including
            // an export with zero timesteps.
            Console.WriteLine($"Status: {(result.Success ? "SUCCESS" : "COMPLETED WITH ERRORS")}");
            Console.WriteLine($"Timesteps exported: {result.TimestepsExported}");

            if (result.TimestepsSkipped > 0)
            {
                Console.WriteLine($"Timesteps skipped: {result.TimestepsSkipped}");
            }

            if (result.TimeRange.HasValue)
            {
                Console.WriteLine($"Time range: {result.TimeRange.Value.Min:F2} to {result.TimeRange.Value.Max:F2}");
            }

            Console.WriteLine($"Output file: {result.OutputPath}");

            if (result.Warnings.Count > 0)
            {
                Console.WriteLine($"\nWarnings ({result.Warnings.Count}):");
                foreach (var warning in result.Warnings)
                {
                    Console.WriteLine($"  - {warning}");
                }
            }

            if (result.Errors.Count > 0)
            {
                Console.WriteLine($"\nErrors ({result.Errors.Count}):");
                foreach (var error in result.Errors)
                {
                    Console.WriteLine($"  - {error}");
                }
            }
        }

        /// <summary>
        /// Printed regardless of the verbose setting, as skipped-timestep notices are.
        /// </summary>
        public void OnWarning(string message)
        {
            Console.WriteLine($"  WARNING: {message}");
        }

        public void OnElevationsUpdated(int timestepId, double minZ, double maxZ)
        {
            if (m_verbose)
            {
                Console.WriteLine($"  Elevations updated - Z range: [{minZ:F3}, {maxZ:F3}]");
            }
        }
    }
}
