/*
 * Holds velocity limitation inputs: per-class half-saturation and minimum velocities in m/s, plus
 * a nested logistic function. Lists start empty, not null, so a missing key gives an empty list.
 */
using Newtonsoft.Json;
using FluentValidation;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    public class VelocityLimitation
    {
        /// <summary>
        /// Values in (m/s) for each class
        /// </summary>
        [JsonProperty("half_saturation_velocity")]
        public List<float> HalfSaturationVelocity { get; set; } = new List<float>();

        /// <summary>
        /// Values in (m/s) for each class
        /// </summary>
        [JsonProperty("mininum_velocity")]
        public List<float> MinimumVelocity { get; set; } = new List<float>();

        /// <summary>
        /// Created empty, so its parameter lists are non-null as well.
        /// </summary>
        [JsonProperty("logistic_function")]
        public LogisticFunction LogisticFunction { get; set; } = new LogisticFunction();
    }

    public class VelocityLimitationValidator : AbstractValidator<VelocityLimitation>
    {
        public VelocityLimitationValidator()
        {
        }
    }
}
