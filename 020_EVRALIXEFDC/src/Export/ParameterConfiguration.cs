using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using System;

namespace EVRALIX.EFDC.Export
{
    /// <summary>
    /// Configuration for exporting a single parameter
    /// </summary>
    public record ParameterConfiguration
    {
        /// <summary>
        /// The parameter to export
        /// </summary>
        public Parameter.Parameter Parameter { get; set; }

        /// <summary>
        /// Custom name for the parameter (optional, defaults to Parameter.Name)
        /// </summary>
        private string _name;
        public string Name
        {
            // Falls back to Parameter.Name until a name is set; assigning null restores the
            // fallback.
            get => _name ?? Parameter.Name;
            set => _name = value;
        }

        /// <summary>
        /// Class ID for multi-class parameters (0 for sediment size classes, 0-2 for vegetation types)
        /// </summary>
        public int ClassId { get; set; } = 0;

        /// <summary>
        /// Layer options for 3D data aggregation
        /// Determines how layers are combined when exporting 3D parameters
        /// </summary>
        public FieldRequest LayerOptions { get; set; } = new FieldRequest();

        /// <summary>
        /// Get the list of time positions for this parameter
        /// Caches the times as the dates become static once loaded.
        /// </summary>
        private double[] _times;
        /// <summary>
        /// The first non-empty result is cached and never refreshed. A copy made with a record
        /// "with" expression keeps the cached array even if its Parameter is replaced.
        /// </summary>
        public double[] GetTimes()
        {
            if (_times == null)
            {
                if (Parameter == null)
                    throw new InvalidOperationException("Parameter is null");

                _times = Parameter.GetTimes();

                if (_times == null || _times.Length == 0)
                    throw new InvalidOperationException($"Parameter {Parameter.Name} has no times");
            }

            return _times;
        }

        /// <summary>
        /// Get the raw data values for this parameter at a specific time
        /// </summary>
        public float[][] GetValues(double time, int timestep = 0)
        {
            // The null-conditional covers the indexing too, so a null Parameter returns null. A
            // ClassId past the class count throws IndexOutOfRangeException.
            return Parameter?.GetValues(time, timestep)[ClassId];
        }

        /// <summary>
        /// Get vertically aggregated values for this parameter at a specific time
        /// </summary>
        public float[] GetVerticallyAggregatedValues(FieldRequest layerOptions, double time, int timestep = 0)
        {
            var allClassValues = Parameter?.GetVerticallyAggregatedValues(time, timestep, layerOptions);
            return allClassValues[ClassId];
        }

        /// <summary>
        /// Get vertically aggregated values for all classes at a specific time
        /// </summary>
        public float[][] VerticallyAggregatedValuesForAllClasses(FieldRequest layerOptions, double time, int timestep = 0)
        {

            // Returns every class and ignores ClassId; returns null when Parameter is null.
            return Parameter?.GetVerticallyAggregatedValues(time, timestep, layerOptions);
        }

        /// <summary>
        /// Validate this parameter configuration
        /// </summary>
        public void Validate()
        {
            // Parameter is checked for null first, because the later messages read Parameter.Name.
            if (Parameter == null)
                throw new ArgumentException("Parameter cannot be null");

            if (!Parameter.Active)
                throw new ArgumentException($"Parameter {Parameter.Name} is not active");

            if (Parameter.Output == null)
                throw new ArgumentException($"Parameter {Parameter.Name} has no output data");

            if (ClassId < 0)
                throw new ArgumentException($"ClassId cannot be negative");

            // Validate that parameter has data for at least some timesteps
            var times = GetTimes();
        }
    }
}
