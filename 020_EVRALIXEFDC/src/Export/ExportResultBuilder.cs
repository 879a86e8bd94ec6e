/*
 * Collects the outcome of an export one call at a time, then turns it into an ExportResult.
 * Callers set the path and name, report each timestep as exported or skipped, add any warnings or
 * errors, and then call Build. A skipped timestep is counted and also adds an error.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC.Export
{
    internal class ExportResultBuilder
    {
        private readonly List<string> m_warnings = new List<string>();
        private readonly List<string> m_errors = new List<string>();
        private int m_timestepsExported;
        private int m_timestepsSkipped;
        private double? m_firstTime;
        private double? m_lastTime;
        private string m_outputPath;
        private string m_parameterName;

        public void SetOutputPath(string path)
        {
            m_outputPath = path;
        }

        public void SetParameterName(string name)
        {
            m_parameterName = name;
        }

        /// <summary>
        /// The first call fixes the start of the range and every call moves its end. For example,
        /// calls with times 0.5, 1.0 and 1.5 give the range (0.5, 1.5).
        /// </summary>
        public void RecordSuccess(int timestepId, double time)
        {
            m_timestepsExported++;
            
            if (!m_firstTime.HasValue)
            {
                m_firstTime = time;
            }
            m_lastTime = time;
        }

        public void RecordSkipped(int timestepId, string reason)
        {
            m_timestepsSkipped++;
            // The message is stored in the error list, so any skip makes Build report failure.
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
            // Success needs at least one exported timestep and no errors. One skip among 99
            // exported timesteps still fails, while warnings never affect the result.
            bool success = m_timestepsExported > 0 && m_errors.Count == 0;
            (double, double)? timeRange = null;
            
            if (m_firstTime.HasValue && m_lastTime.HasValue)
            {
                timeRange = (m_firstTime.Value, m_lastTime.Value);
            }

            // The builder's own lists are passed on, so adding to the builder after Build also
            // changes the returned result's Warnings and Errors.
            return new ExportResult(
                success: success,
                timestepsExported: m_timestepsExported,
                timestepsSkipped: m_timestepsSkipped,
                warnings: m_warnings,
                errors: m_errors,
                outputPath: m_outputPath,
                parameterName: m_parameterName,
                timeRange: timeRange
            );
        }
    }
}
