using EVRALIX.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Abstract base class for Tecplot parameter export workflows.
    /// Provides shared infrastructure for validation, configuration management, and parameter processing.
    /// Subclasses implement specific export strategies (structured 2D, unstructured 3D, etc.).
    /// </summary>
    public abstract class TecPlotParameterExporterBase
    {
        /// <summary>
        /// m_reporter is never null, because a null reporter is replaced by the shared no-op
        /// instance.
        /// </summary>
        protected readonly Model m_model;
        protected readonly IExportProgressReporter m_reporter;

        /// <summary>
        /// Initializes the exporter with the given model and progress reporter.
        /// </summary>
        protected TecPlotParameterExporterBase(Model model, IExportProgressReporter reporter = null)
        {
            m_model = model ?? throw new ArgumentNullException(nameof(model));
            m_reporter = reporter ?? NullProgressReporter.Instance;
        }

        /// <summary>
        /// Creates a Tecplot writer for the specified format.
        /// Derived classes must implement to return appropriate strategy instance.
        /// </summary>
        protected abstract ITecplotWriter CreateWriter(TecplotFormat format);

        #region Export Orchestration

        /// <summary>
        /// Builds the complete VARIABLES string for Tecplot header.
        /// Format: "X Y Z" + space-delimited parameter names from config.
        /// </summary>
        internal virtual string BuildVariablesString(ParameterExportConfiguration config)
        {
            StringBuilder sb = new StringBuilder("X Y Z");

            foreach (ParameterConfiguration param in config.Parameters)
            {
                sb.Append(" ");
                string name = GetParameterName(param);

                // GetParameterName in the derived class already adds _C{ClassId}, so classed names
                // get the suffix twice in this string.
                if (param.ClassId > 0)
                    name += $"_C{param.ClassId}";

                sb.Append(name);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Extracts individual variable names from parameter configurations.
        /// Splits space-delimited parameter names from GetParameterName() into separate entries.
        /// </summary>
        internal virtual string[] ExtractVariableNames(ParameterExportConfiguration config)
        {
            List<string> variableNames = new List<string>();

            foreach (ParameterConfiguration param in config.Parameters)
            {
                string baseName = GetParameterName(param);

                // Split space-delimited names (e.g., "VelX VelY VelZ" -> 3 separate names)
                string[] expandedNames = baseName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                variableNames.AddRange(expandedNames);
            }

            return variableNames.ToArray();
        }

        /// <summary>Checks if export should be cancelled.</summary>
        protected bool ShouldCancelExport() => Common.Utilities.AskToESC("Loading Data") || Utilities.isEscape;

        /// <summary>Disposes writer if it implements IDisposable.</summary>
        protected void DisposeWriter(ITecplotWriter writer)
        {
            if (writer is IDisposable disposable)
                disposable.Dispose();
        }

        /// <summary>
        /// Creates and initializes an ExportResult builder.
        /// </summary>
        internal ExportResultBuilder InitializeResultBuilder(
            ParameterExportConfiguration config,
            string outputPath)
        {
            ExportResultBuilder resultBuilder = new ExportResultBuilder();
            resultBuilder.SetOutputPath(outputPath);

            string parameterName = string.Join(", ", config.Parameters.Select(p => GetParameterName(p)));
            resultBuilder.SetParameterName(parameterName);

            return resultBuilder;
        }

        #endregion

        #region Configuration Validation

        /// <summary>
        /// Validates that export prerequisites are met: configuration valid, model loaded, grid available.
        /// </summary>
        protected void ValidateExportPrerequisites(ParameterExportConfiguration config)
        {
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            config.Validate();

            if (m_model?.Grid == null)
                throw new InvalidOperationException("Model or Grid is null");
        }

        /// <summary>
        /// Calculates and validates timestep range to export.
        /// </summary>
        protected List<int> ValidateTimestepRange(ParameterExportConfiguration config)
        {
            List<int> timestepRange = config.CalculateTimestepRange().ToList();

            if (timestepRange.Count == 0)
                throw new InvalidOperationException("No timesteps selected for export.");

            return timestepRange;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Generates a descriptive zone name from simulation time.
        /// Converts simulation time (in days from model base date) to a formatted date-time string.
        /// </summary>
        /// <param name="time">Simulation time in days from the model's base date/time</param>
        /// <returns>Formatted date-time string (yyyy-MM-dd HH:mm format)</returns>
        protected string GenerateZoneName(double time)
        {
            DateTime simulationStartDateTime = m_model.Timing.DateBase;
            // Time is in days as a fraction. For example, 1.5 means 36 hours after DateBase, shown
            // to the minute.
            simulationStartDateTime = simulationStartDateTime.AddDays(time);
            return simulationStartDateTime.ToString("yyyy-MM-dd HH:mm");
        }
        #endregion
        internal bool HandleTimestepError(
            Exception ex,
            int timestepId,
            double time,
            bool isFirstTimestep,
            bool continueOnError,
            ExportResultBuilder resultBuilder,
            string outputPath)
        {
            string errorMsg = ex.Message;
            resultBuilder.RecordSkipped(timestepId, errorMsg);
            m_reporter.OnTimestepSkipped(timestepId, errorMsg);

            // Without ContinueOnError, the step is recorded as skipped and then rethrown, so the
            // pipeline's cleanup after the loop does not run.
            if (!continueOnError)
            {
                throw new InvalidOperationException(
                    $"Export failed at timestep {timestepId} (time {time:F2}): {ex.Message}", ex);
            }

            // If first timestep and no other timesteps have been exported, delete output file.
            if (isFirstTimestep && outputPath.EndsWith(".szplt", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    if (File.Exists(outputPath))
                        File.Delete(outputPath);
                }
                catch
                {
                    // Suppress cleanup failures
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a name for a parameter configuration.
        /// Handles null Parameter objects safely.
        /// </summary>
        protected virtual string GetParameterName(ParameterConfiguration parConfig)
        {
            // The derived class hides this method with a private one of the same name, so calls
            // from this base class come here.
            if (parConfig?.Parameter?.ID == Parameters.VelVec)
                return "VelX VelY VelZ";

            return parConfig?.Parameter?.ToString() ?? "Parameter";
        }
    }
}
