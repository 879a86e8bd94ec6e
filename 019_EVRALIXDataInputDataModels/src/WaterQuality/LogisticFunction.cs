using Newtonsoft.Json;
using FluentValidation;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    /// <summary>
    /// Every list starts empty rather than null, so a key missing from the JSON gives an empty
    /// list. The five lists are separate JSON arrays and need not have the same length.
    /// </summary>
    public class LogisticFunction
    {
        /// <summary>
        /// Values multiplied e^(param_b*temp) (1/day)
        /// </summary>
        [JsonProperty("param_a")]
        public List<float> ParamA { get; set; } = new List<float>();

        /// <summary>
        /// exponent of temperature (1/°C)
        /// </summary>
        [JsonProperty("param_b")]
        public List<float> ParamB { get; set; } = new List<float>();

        /// <summary>
        /// ‘c’ in (1+c*e^(‐d*i)) denominator, add for temp factor (dimensionless)
        /// </summary>
        [JsonProperty("param_c")]
        public List<float> ParamC { get; set; } = new List<float>();

        /// <summary>
        /// ’d’ in (1+c*e^(‐d*i)) denominator, add for irradiance factor (m^2/W/day)
        /// </summary>
        [JsonProperty("param_d")]
        public List<float> ParamD { get; set; } = new List<float>();

        /// <summary>
        /// ’e’ in (1+c*e^(‐d*i)) denominator, subtract for irradiance factor (1/day)
        /// </summary>
        [JsonProperty("param_e")]
        public List<float> ParamE { get; set; } = new List<float>();
    }

    public class LogisticFunctionValidator : AbstractValidator<LogisticFunction>
    {
        public LogisticFunctionValidator()
        {
        }
    }
}
