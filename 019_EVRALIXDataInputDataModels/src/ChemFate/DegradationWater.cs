using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ChemFate
{
    /// <summary>
    /// Degradation parameters for water-column media. Inherited by
    /// <see cref="DegradationBed"/>; the bed subclass adds two depth scales.
    /// </summary>
    public record DegradationWater
    {
        /// <summary>Biodegradation rate in the water.</summary>
        [JsonProperty("bio_rate", Order = 1)]
        public double BioRate { get; set; }

        /// <summary>Temperature coefficient for biodegradation.</summary>
        [JsonProperty("bio_temp_coeff", Order = 2)]
        public double BioTempCoeff { get; set; } = 1.5;

        /// <summary>Reference temperature for the biological rate coefficient (°C).</summary>
        [JsonProperty("bio_reference_temp", Order = 3)]
        public double BioReferenceTemp { get; set; } = 20.0;

        /// <summary>Bulk degradation rate in the water column.</summary>
        [JsonProperty("bulk_rate", Order = 5)]
        public double BulkRate { get; set; }
    }

    /// <summary>
    /// Bed degradation parameters. Inherits the <see cref="DegradationWater"/>
    /// values and adds two depth parameters.
    /// </summary>
    public record DegradationBed : DegradationWater
    {
        /// <summary>
        /// Maximum depth used for biodegradation (default 1).
        /// </summary>
        [JsonProperty("bio_max_depth", Order = 4)]
        public double BioMaxDepth { get; set; } = 1.0;

        /// <summary>
        /// Maximum depth used for bulk degradation (default 100). Same role as
        /// <see cref="BioMaxDepth"/> but for the bulk degradation rate.
        /// </summary>
        [JsonProperty("bulk_max_depth", Order = 6)]
        public double BulkMaxDepth { get; set; } = 100.0;
    }
}
