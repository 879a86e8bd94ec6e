using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    /// <summary>
    /// COD decay kinetics
    /// </summary>
    public class CodDecaySettings
    {
        /// <summary>
        /// Rate coefficient for the decay of COD between 1 and NWQV water quality zones.
        /// </summary>
        [JsonProperty("COD_decay_rate")]
        public double[] Rate { get; set; }

        /// <summary>
        /// Half saturation oxygen concentration for the decay of COD between 1 and NWQV water quality zones.  This is used to compute the oxygen limitation factor.
        /// </summary>
        [JsonProperty("oxygen_half_sat_const_for_COD_decay")]
        public double[] OxygenHalfSatConst{ get; set; }
    }

    /// <summary>
    /// Declares no rules. Rate and OxygenHalfSatConst have no default and pass even when null or of
    /// different lengths.
    /// </summary>
    public class CodDecaySettingsValidator : AbstractValidator<CodDecaySettings>
    {
        public CodDecaySettingsValidator()
        {
        }
    }
}
