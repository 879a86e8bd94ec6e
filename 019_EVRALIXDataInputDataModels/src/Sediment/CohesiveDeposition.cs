using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    /// <summary>
    /// ShearDeposition must exceed 1e-15 to pass CohesiveClassValidator, so the default 0 fails
    /// until it is set. The key "ISPROBDEP" is uppercase.
    /// </summary>
    public record CohesiveDeposition()
    {
        /// <summary>Critical shear deposition for class (TAUD) (N/m^2 or kg/m.s^2)
        /// Default: 0.0
        /// 
        /// Corresponds to: TAUD
        /// </summary>
        [JsonProperty("shear_deposition")]
        public double ShearDeposition { get; set; } = 0;

        /// <summary>Probabilistic flag (ISPROBDEP)
        /// Probabilistic deposition/erosion parameterization for class:
        /// 1: Yes
        /// 0: No
        /// Missing value or equivalent to 0 (no selection)
        /// Default: 0
        /// 
        /// Corresponds to: ISPROBDEP
        /// </summary>
        [JsonProperty("ISPROBDEP")]
        public int IsProbDep { get; set; } = 0;
    }
}
