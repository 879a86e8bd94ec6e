using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    /// <summary>
    /// All members are doubles, so 'with { }' gives a fully independent copy. The key "TEXP" is
    /// uppercase, unlike the snake_case keys nearby. Changing it breaks loading of saved files.
    /// </summary>
    public record CohesiveClassErosion()
    {
        /// <summary>Critical erosion shear stress for individual class (TAUR) (N/m^2 or kg/m.s^2)
        /// This value will be used if the total bed shear stress is greater than the
        /// critical erosion shear stress for the active sediment layer; otherwise, it
        /// will compute 0 erosion flux for that class.
        /// Default: 0.0
        /// 
        /// Corresponds to: TAUR
        /// </summary>
        [JsonProperty("critical_shear")]
        public double CriticalShear { get; set; } = 0;

        /// <summary>Exponential parameter for erosion (TEXP)
        /// Default: 0.0
        /// 
        /// Corresponds to: TEXP
        /// </summary>
        [JsonProperty("TEXP")]
        public double Texp { get; set; } = 0;
    }
}
