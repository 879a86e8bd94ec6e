using EVRALIX.Data.InputDataModels.Stoichiometry;
using FluentValidation;
using Newtonsoft.Json;
using System;


namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
    /// <summary>
    /// Phytoplankton growth
    /// </summary>
    public class PhytoplanktonGrowth
    {
        /// <summary>
        /// N2 fixation relative growth: 0 through 1
        /// </summary>
        public float nitrogen_fixation_relative_growth;

        /// <summary>
        /// Max growth rate
        /// </summary>
        public float max_growth_rate = 1.8f;

        /// <summary>
        /// Photosynthesis O2 to C ratio
        /// </summary>
        [JsonProperty("photosynthesis_O2_to_C_ratio")]
        public float photosynthesis_O2_to_C_ratio = 2.67f;

        /// <summary>
        /// Half saturation P
        /// </summary>
        public float phosphorus_half_saturation = 0.001f;

        /// <summary>
        /// Half saturation N
        /// </summary>
        public float nitrogen_half_saturation = 0.01f;

        /// <summary>
        /// Half saturation SA
        /// </summary>
        public float silica_half_saturation = 0.05f;

        /// <summary>
        /// CO2 half saturation
        /// </summary>
        [JsonProperty("CO2_half_saturation")]
        public float CO2_half_saturation = 0.01f;

        /// <summary>
        /// Growth rate reduction due to salinity
        /// </summary>
        public float halved_microsystis_growth_salinity = 1.0f;

        /// <summary>
        /// Optimal depth
        /// </summary>
        public float optimal_depth = 1.0f;

        /// <summary>
        /// Half saturation plant density
        /// </summary>
        public float plant_density_half_saturation_factor = 6.5f;

        /// <summary>
        /// Maximum biomass
        /// </summary>
        public float maximum_biomass = 1000.0f;

        /// <summary>
        /// Minimum biomass
        /// </summary>
        public float minimum_biomass = 0.01f;

        /// <summary>
        /// O2 half saturation
        /// </summary>
        [JsonProperty("O2_half_saturation")]
        public float O2_half_saturation = 0.2f;

        /// <summary>
        /// TPOC half saturation
        /// </summary>
        [JsonProperty("TPOC_half_saturation")]
        public float TPOC_half_saturation = 0.25f;

        /// <summary>
        /// Optimal temperature - huge depends on model children
        /// </summary>
        public OptimalTemperature optimal_growth;

        public PhytoplanktonGrowth()
        {
            // Created here so Clone can copy optimal_growth with a with expression without a null
            // check on a new instance.
            optimal_growth = new OptimalTemperature();
        }

        /// <summary>
        /// MemberwiseClone copies every float field. optimal_growth is a reference, so it is
        /// replaced with its own copy to keep the clone from sharing it. Any reference-type field
        /// added later must be copied here too.
        /// </summary>
        public PhytoplanktonGrowth Clone()
        {
            PhytoplanktonGrowth clone = (PhytoplanktonGrowth)this.MemberwiseClone();
            clone.optimal_growth = this.optimal_growth with { };
            return clone;
        }

        /// <summary>
        /// Failures are written to the console, one line per failing property. The result is
        /// returned rather than thrown, so callers must check it.
        /// </summary>
        public bool Validate()
        {
            var validator = new PhytoplanktonGrowthValidator();
            var results = validator.Validate(this);
            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(PhytoplanktonGrowth)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }
            return results.IsValid;
        }
    }
}
