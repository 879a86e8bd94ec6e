using FluentValidation;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    /// <summary>
    /// Holds the biological zone groups. The list starts empty rather than null.
    /// </summary>
    public class WqBioZones
    {
        /// <summary>
        /// Defines the biological zonation groupings available for each governing equations (algae, submerged aquatic vegitation etc...) within the biological model 
        /// </summary>
        [JsonProperty("groups")]
        public List<BioZoneGroup> Groups { get; set; } = new List<BioZoneGroup>();
    }

    /// <summary>
    /// One biological zone group. Each per-zone list starts empty, and nothing in this class sizes
    /// the lists or keeps their lengths equal.
    /// </summary>
    public class BioZoneGroup
    {
        /// <summary>
        /// Index number to the biological zone group.  one-based index of the biological zone group (to represent ID) that will be assigned to a
        /// </summary>
        [JsonProperty("index")]
        public int Index { get; set; }

        /// <summary>
        /// The name of the biological zone 
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Algae class dynamics that can vary by biological model zone including maximum growth rate, metabolism rate, predation(death) rate
        /// </summary>
        [JsonProperty("algae_dynamic")]
        public AlgaeDynamic AlgaeDynamic { get; set; } = new AlgaeDynamic();

        /// <summary>
        /// Optimal depth for SAV growth
        /// </summary>
        [JsonProperty("growth_optimal_depth")]
        public List<float> GrowthOptimalDepth { get; set; } = new List<float>();

        /// <summary>
        /// Initial above-ground biomass in benthic BZs
        /// </summary>
        [JsonProperty("initial_biomass_zone")]
        public List<float> InitialBiomassZone { get; set; } = new List<float>();

        /// <summary>
        /// Minimum biomass in BZs for SAV
        /// </summary>
        [JsonProperty("minimum_biomass_zone")]
        public List<float> MinimumBiomassZone { get; set; } = new List<float>();

        /// <summary>
        /// Burial rates in BZs for SAV
        /// </summary>
        [JsonProperty("burial_rate_zone")]
        public List<float> BurialRateZone { get; set; } = new List<float>();

        /// <summary>
        /// Available data for future implementation
        /// </summary>
        [JsonProperty("plant_density_half_saturation_factor")]
        public List<float> PlantDensityZone { get; set; } = new List<float>();

        /// <summary>
        /// Settling velocity of POM included dead SAV and epiphyton
        /// </summary>
        [JsonProperty("settling_velocity")]
        public List<float> SettlingZone { get; set; } = new List<float>();

        /// <summary>
        /// Rate of USOD hydrolysis to SAV
        /// </summary>
        [JsonProperty("hydrolysis_constant_to_macrophytes")]
        public List<float> HydrolysisToMacrophytes { get; set; } = new List<float>();

        /// <summary>
        /// Half saturation for excretion of DOC from SAV
        /// </summary>
        [JsonProperty("half_saturation_DOC_excretion")]
        public List<float> HalfSaturationDocExcretion { get; set; } = new List<float>();

        /// <summary>
        /// velocity limitation for BZG transport
        /// </summary>
        [JsonProperty("velocity_limitation")]
        public VelocityLimitation VelocityLimitation { get; set; } = new VelocityLimitation();
    }

    /// <summary>
    /// Only Name is checked: required and at most 100 characters. Index, AlgaeDynamic and the
    /// per-zone lists are not checked, so a zero index or empty lists pass.
    /// </summary>
    public class BioZoneGroupValidator : AbstractValidator<BioZoneGroup>
    {
        public BioZoneGroupValidator()
        {
            RuleFor(x => x.Name)
                .NotEmpty().WithMessage("Name is required.")
                .Length(0, 100).WithMessage("Name must be 100 characters or less.");
        }
    }
}
