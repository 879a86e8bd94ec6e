using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    /// <summary>
    /// Erosion settings held once on CohesiveControl. Per-class critical shear and exponent live in
    /// CohesiveClassErosion. Option and BulkErosionOption have no initializer and default to 0. The
    /// JSON keys are the persisted names, so renaming one stops saved files from loading that
    /// value.
    /// </summary>
    public record CohesiveErosion()
    {
        /// <summary>Erosion option selector (IEROSONOPT)
        /// Possible values:
        /// 0: Ariathurai and Arulanandan's (1978)
        /// 1: Partheniades (1962)
        /// 
        /// Corresponds to: IEROSONOPT
        /// </summary>
        [JsonProperty("option")]
        public int Option { get; set; }

        /// <summary>Cohesive reference erodability rate (ECOH)
        /// Default: 0.0
        /// 
        /// Corresponds to: ECOH
        /// </summary>
        [JsonProperty("reference_rate")]
        public double ReferenceRate { get; set; } = 0;

        /// <summary>Cohesive reference erodability void ratio (EPM)
        /// Default: 0.0
        /// 
        /// Corresponds to: EPM
        /// </summary>
        [JsonProperty("reference_void_ratio")]
        public double ReferenceVoidRatio { get; set; } = 0;

        /// <summary>Exponential parameter for hiding factor in equation (TEXP1)
        /// Default: 0.0
        /// 
        /// Corresponds to: TEXP1
        /// </summary>
        [JsonProperty("hiding_factor_exp")]
        public double HidingFactorExp { get; set; } = 0;

        /// <summary>Bulk erosion option (IBEDEROSONOPT)
        /// Possible values:
        /// 0: Ariathurai and Arulanandan (1978)
        /// 1: Partheniades (1962)
        /// 
        /// Corresponds to: IBEDEROSONOPT
        /// </summary>
        [JsonProperty("bulk_erosion_option")]
        public int BulkErosionOption { get; set; }
    }
}
