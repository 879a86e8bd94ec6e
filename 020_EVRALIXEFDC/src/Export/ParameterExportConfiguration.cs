using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using IO = System.IO;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Configuration for exporting parameters to Tecplot format
    /// </summary>
    public class ParameterExportConfiguration : ICloneable
    {
        /// <summary>
        /// Parameters to export
        /// </summary>
        public List<ParameterConfiguration> Parameters { get; set; }

        /// <summary>
        /// Output file path (.plt extension)
        /// </summary>
        public string OutputPath { get; set; }

        /// <summary>
        /// Parameter whose vertically aggregated values give the node elevations (Z) of a 2D export
        /// </summary>
        public ParameterConfiguration ZParameter { get; set; }

        /// <summary>
        /// First timestep to export.
        /// </summary>
        public int StartTimestep { get; set; } = 0;

        /// <summary>
        /// Last timestep to export (null = last timestep)
        /// </summary>
        public int? EndTimestep { get; set; } = null;

        /// <summary>
        /// Increment between exported timesteps
        /// To skip every other timestep, increment by two
        /// Must be greater than 0
        /// </summary>
        public int TimestepIncrement { get; set; } = 1;

        /// <summary>
        /// List of times to export, extracted from parameters
        /// The times are expected to be uniform between parameters
        /// </summary>
        public List<double> Times { get; set; } = new List<double>();

        /// <summary>
        /// Whether to update element Z values by averaging vertices
        /// Default is true. Can disable for performance when elevation isn't needed.
        /// </summary>
        public bool UpdateElevations { get; set; } = true;

        /// <summary>
        /// Tecplot file format
        /// </summary>
        public TecplotFormat Format { get; set; }

        /// <summary>
        /// Continue exporting remaining timesteps if an error occurs
        /// </summary>
        public bool ContinueOnError { get; set; } = false;

        /// <summary>
        /// Maximum number of timesteps to process (null = no limit)
        /// </summary>
        public int? MaxTimesteps { get; set; } = null;

        public ParameterExportConfiguration()
        {
            // Default constructor
        }

        /// <summary>
        /// Reads the times of every parameter at once. This throws if a parameter is missing, has
        /// no times, or has a different timestep count.
        /// </summary>
        public ParameterExportConfiguration(List<ParameterConfiguration> parameters)
        {
            Parameters = parameters;

            // Populate the Times property from the parameters
            Times = ValidateAndGetCommonTimes();
        }

        /// <summary>
        /// Validate the configuration
        /// </summary>
        public void Validate()
        {
            if (Parameters == null || Parameters.Count == 0)
                throw new ArgumentException("Must specify at least one parameter", nameof(Parameters));

            if (string.IsNullOrWhiteSpace(OutputPath))
                throw new ArgumentException("OutputPath cannot be null or empty", nameof(OutputPath));

            if (StartTimestep < 0)
                throw new ArgumentException("StartTimestep cannot be negative", nameof(StartTimestep));

            if (EndTimestep.HasValue && EndTimestep.Value < StartTimestep)
                throw new ArgumentException("EndTimestep cannot be less than StartTimestep", nameof(EndTimestep));

            if (TimestepIncrement < 1)
                throw new ArgumentException("TimestepIncrement must be at least 1", nameof(TimestepIncrement));

            if (MaxTimesteps.HasValue && MaxTimesteps.Value < 1)
                throw new ArgumentException("MaxTimesteps must be at least 1", nameof(MaxTimesteps));

            // Validate output path extension
            if ( OutputPath.EndsWith(IO.Path.DirectorySeparatorChar.ToString()) || OutputPath.EndsWith(IO.Path.AltDirectorySeparatorChar.ToString()) || ! IO.Path.HasExtension(OutputPath))
                throw new ArgumentException("Output file must be a valid file");

            // Validate each parameter configuration
            foreach (var paramConfig in Parameters)
            {
                // Each parameter is validated, and its times loaded, before the common times are
                // computed.
                paramConfig.Validate();
            }

            // Times are computed only when the list is empty. A list set earlier is kept even if
            // Parameters has since changed.
            if (Times.Count == 0) 
                Times = ValidateAndGetCommonTimes();

        }

        /// <summary>
        /// Verify that all parameters have the same number of timesteps
        /// assume it's okay for them to have different start and end times, 
        /// but not different numbers of timesteps.
        /// </summary>
        public List<double> ValidateAndGetCommonTimes()
        {
            // Only the counts are compared, not the values. The returned times always come from
            // Parameters[0].
            if (Parameters == null || Parameters.Count == 0)
                throw new ArgumentException("Must specify at least one parameter");

            // Get times from first parameter as reference
            var referenceTimes = Parameters[0].GetTimes();

            // Check that all other parameters have the same number of times
            for (int i = 1; i < Parameters.Count; i++)
            {
                var currentTimes = Parameters[i].GetTimes();

                if (currentTimes.Length != referenceTimes.Length)
                {
                    throw new InvalidOperationException(
                        $"Parameter {Parameters[i].Parameter.Name} has {currentTimes.Length} timesteps, " +
                        $"but {Parameters[0].Parameter.Name} has {referenceTimes.Length} timesteps. " +
                        $"All parameters must have the same number of timesteps.");
                }
            }

            // A new list, so edits to Times leave the parameter's cached array unchanged.
            return new List<double>( referenceTimes );
        }

        /// <summary>
        /// Calculate which timesteps to process based on configuration
        /// </summary>
        public IEnumerable<int> CalculateTimestepRange(int? totalTimesteps = null)
        {
            var start = StartTimestep;
            int end;

            // Example: StartTimestep 2, EndTimestep null, totalTimesteps 10, increment 3 gives end
            // 9 and timesteps 2, 5, 8.
            if (totalTimesteps.HasValue)
            {
                end = EndTimestep ?? totalTimesteps.Value - 1;
                end = Math.Min(end, totalTimesteps.Value - 1);
            }
            else
            {
                // This stores the derived end back on the object, so later calls use it even if
                // Times changes. With no Times and no EndTimestep, the .Value below throws
                // InvalidOperationException.
                if (EndTimestep == null && Times.Count > 0)
                {
                    EndTimestep = Times.Count - 1;
                }

                end = EndTimestep!.Value;
            }

            var increment = TimestepIncrement;

            // Apply max timesteps limit if specified
            if (MaxTimesteps.HasValue)
            {
                // The cap yields at most MaxTimesteps entries. Example: start 2, MaxTimesteps 3,
                // increment 3 gives maxEnd 8, so 2, 5, 8.
                var maxEnd = start + (MaxTimesteps.Value - 1) * increment;
                end = Math.Min(end, maxEnd);
            }

            // This also catches a StartTimestep beyond the last available timestep once end has
            // been clamped.
            if (start > end)
                throw new ArgumentException($"StartTimestep ({start}) is greater than effective EndTimestep ({end})");

            var result = new List<int>();

            var location = start;

            while (location <= end)
            {
                result.Add(location);
                location += increment;
            }

            if (result.Count == 0)
                throw new InvalidOperationException("No timesteps to export based on configuration");

           return result;
        }

        /// <summary>
        /// Create a copy of this configuration
        /// </summary>
        public object Clone()
        {
            // A shallow copy: the Parameters and Times lists are shared with the original, so
            // changing either list affects both.
            return new ParameterExportConfiguration
            {
                Parameters = this.Parameters,
                OutputPath = this.OutputPath,
                ZParameter = this.ZParameter,
                StartTimestep = this.StartTimestep,
                EndTimestep = this.EndTimestep,
                TimestepIncrement = this.TimestepIncrement,
                UpdateElevations = this.UpdateElevations,
                Format = this.Format,
                ContinueOnError = this.ContinueOnError,
                MaxTimesteps = this.MaxTimesteps,
                Times = this.Times  
            };
        }
    }
}
