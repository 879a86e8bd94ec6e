using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.MarineHydrokinetic
{
    /// <summary>
    /// Record with only float members, so a with { } copy shares nothing with its source.
    /// </summary>
    public record MarineHydrokineticTurbulenceCoefficients
    {
        [JsonProperty("beta_d")]
        public float BetaD { get; set; } //	turbulence coefficient beta d
        
        [JsonProperty("beta_p")]
        public float BetaP { get; set; } //	turbulence coefficient beta p
        
        [JsonProperty("ce4")]
        public float Ce4 { get; set; } //	turbulence coef ce4
        
        [JsonProperty("blockage_ratio")]
        public float BlockageRatio { get; set; } //	cross sectional area reduction ratio,(0<=BLOCK_RATIO<1)
    }
}
