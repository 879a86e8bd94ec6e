/*
 * Holds the fixed outcome of exporting one parameter: how many timesteps were exported or skipped,
 * the warning and error messages, the output path, the parameter name and an optional first and
 * last time.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC.Export
{
    public class ExportResult
    {
        public bool Success { get; }

        public int TimestepsExported { get; }

        public int TimestepsSkipped { get; }

        public IReadOnlyList<string> Warnings { get; }

        public IReadOnlyList<string> Errors { get; }

        public string OutputPath { get; }

        public string ParameterName { get; }

        /// <summary>
        /// This is null when ExportResultBuilder recorded no exported timestep.
        /// </summary>
        public (double First, double Last)? TimeRange { get; }

        public ExportResult(bool success, int timestepsExported, int timestepsSkipped,
                           List<string> warnings, List<string> errors,
                           string outputPath, string parameterName,
                           (double, double)? timeRange)
        {
            Success = success;
            TimestepsExported = timestepsExported;
            TimestepsSkipped = timestepsSkipped;
            // AsReadOnly wraps the caller's list instead of copying it, so later additions to that
            // list show through here. A null list becomes an empty one.
            Warnings = warnings?.AsReadOnly() ?? new List<string>().AsReadOnly();
            Errors = errors?.AsReadOnly() ?? new List<string>().AsReadOnly();
            OutputPath = outputPath;
            ParameterName = parameterName;
            TimeRange = timeRange;
        }
    }
}
