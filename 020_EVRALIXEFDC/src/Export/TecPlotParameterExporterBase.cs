using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EFDC;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Base class for Tecplot parameter exporters providing common validation and utility logic.
    /// </summary>
    public abstract class TecPlotParameterExporterBase
    {
        /// <summary>
        /// The model from which to export data.
        /// </summary>
        protected readonly Model m_model;
        protected readonly IExportProgressReporter m_reporter;

        /// <summary>
        /// Initializes a new instance of the <see cref="TecPlotParameterExporterBase"/> class.
        /// </summary>
        /// <param name="model">EFDC model to export from.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="model"/> is null.</exception>
        protected TecPlotParameterExporterBase(Model model, IExportProgressReporter reporter = null)
        {
            m_model = model ?? throw new ArgumentNullException(nameof(model));
            // Falls back to a reporter that does nothing, so reporter calls need no null checks.
            m_reporter = reporter ?? NullProgressReporter.Instance;
        }

        /// <summary>
        /// Checks if the user canceled the export by pressing ESC or using the cancellation mechanism.
        /// </summary>
        /// <returns>True if cancellation was requested.</returns>
        protected bool ShouldCancelExport()
        {
           // AskToESC is called first, and the flag is also honored when it was set elsewhere.
           return Utilities.AskToESC("Loading Data") || Utilities.isEscape;
        }

        /// <summary>
        /// Disposes the writer if it implements IDisposable, ensuring resources are released.
        /// </summary>
        /// <param name="writer">The writer to dispose.</param>
        protected void DisposeWriter(ITecplotWriter writer)
        {
            // Writers that are not IDisposable are left alone. For the binary writer, this call
            // closes the open file.
            if (writer is IDisposable disposable)
                disposable.Dispose();
        }

        /// <summary>
        /// Initializes a result builder with output path and parameter name.
        /// Centralizes the result builder setup logic for export operations.
        /// </summary>
        /// <param name="config">Export configuration containing parameter list.</param>
        /// <param name="outputPath">Path where output file should be written.</param>
        /// <returns>Configured ExportResultBuilder ready for timestep processing.</returns>
        internal ExportResultBuilder InitializeResultBuilder(ParameterExportConfiguration config, string outputPath)
        {
            // Set output path and base filename for tracking
            var resultBuilder = new ExportResultBuilder();
            resultBuilder.SetOutputPath(outputPath);

            // Generate concatenated parameter name from multiple parameters
            string parameterName = string.Join(", ", config.Parameters.Select(p => GetParameterName(p)));
            resultBuilder.SetParameterName(parameterName);

            return resultBuilder;
        }

        /// <summary>
        /// Validates export prerequisites: config and model.
        /// </summary>
        protected void ValidateExportPrerequisites(ParameterExportConfiguration config)
        {
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            // Ensure configuration is valid; validation method throws exceptions on failure.
            config.Validate();

            // The grid is needed to build the mesh, so a missing grid stops the export before any
            // file is created.
            if (m_model?.Grid == null)
                throw new InvalidOperationException("Model or Grid is null");
        }

        /// <summary>
        /// Validates timestep range is non-empty.
        /// </summary>
        /// <param name="config">Export configuration.</param>
        /// <returns>Calculated timestep range.</returns>
        protected List<int> ValidateTimestepRange(ParameterExportConfiguration config)
        {
            var timestepRange = config.CalculateTimestepRange().ToList();

            // An empty range is an error here, rather than producing an empty result.
            if (timestepRange.Count == 0)
                throw new InvalidOperationException("No timesteps selected for export.");

            return timestepRange;
        }

        /// <summary>
        /// Calculates zone name from simulation time.
        /// </summary>
        /// <param name="time">Simulation time in days since base date.</param>
        /// <returns>Zone name string (e.g., "2023-10-12 14:30").</returns>
        protected string GenerateZoneName(double time)
        {
            // Time is in days, and the fractional part gives hours and minutes. For example, 1.5
            // days after a midnight base is 12:00 on the next day. Seconds are dropped by the
            // format.
            var baseDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
            var currentDate = baseDate.AddDays(time);

            return currentDate.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// Handles timestep-level errors during export, determines whether to continue or abort.
        /// </summary>
        /// <param name="ex">The exception that occurred.</param>
        /// <param name="timestepId">Current timestep ID.</param>
        /// <param name="time">Current simulation time.</param>
        /// <param name="isFirstTimestep">Whether this is the first timestep (determines cleanup).</param>
        /// <param name="continueOnError">Whether to continue processing on errors.</param>
        /// <param name="resultBuilder">Result builder to record the failure.</param>
        /// <param name="outputPath">Output file path for potential cleanup.</param>
        /// <returns>Always true.</returns>
        internal bool HandleTimestepError(
            Exception ex,
            int timestepId,
            double time,
            bool isFirstTimestep,
            bool continueOnError,
            ExportResultBuilder resultBuilder,
            string outputPath)
        {
            // Record failure and notify
            string errorMessage = ex.Message;
            // The skip is recorded and reported even when the export then aborts.
            resultBuilder.RecordSkipped(timestepId, errorMessage);
            m_reporter.OnTimestepSkipped(timestepId, errorMessage);

            // If not continuing on error, abort
            if (!continueOnError)
            {
                // The original exception is kept as the inner exception, and the time is shown to
                // two decimals, as in 12.50.
                throw new InvalidOperationException(
                    $"Export failed at timestep {timestepId} (time {time:F2}): {ex.Message}", ex);
            }

            // If first timestep and continuing, clean up incomplete binary file (only for binary format)
            // Binary .szplt files can be created as header-only if the first timestep fails
            if (isFirstTimestep && outputPath.EndsWith(".szplt", StringComparison.OrdinalIgnoreCase))
            {
                // Only .szplt paths are deleted, so ASCII output is left in place.
                try
                {
                    // Delete errors are swallowed so cleanup cannot replace the timestep error.
                    if (File.Exists(outputPath))
                        File.Delete(outputPath);
                }
                catch
                {
                    // Ignore cleanup errors - not critical
                }
            }

            return true;
        }

        /// <summary>
        /// Extracts a human-readable name for a parameter configuration.
        /// Can be overridden by subclasses to alter naming logic.
        /// </summary>
        /// <param name="parConfig">Parameter configuration.</param>
        /// <returns>Sanitized parameter name.</returns>
        protected virtual string GetParameterName(ParameterConfiguration parConfig)
        {
            // GeneralF_f.vel parameter can hold X,Y,Z velocities
            if (parConfig?.Parameter?.ID == Parameters.VEL)
                return "VelX VelY VelZ";

            // Without the velocity case, the parameter's ToString is used, or "Parameter" when the
            // parameter or its configuration is null.
            return parConfig?.Parameter?.ToString() ?? "Parameter";
        }

        protected abstract ITecplotWriter CreateWriter(TecplotFormat format);
    }
}
