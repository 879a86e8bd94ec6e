/*
 * Defines the JSON shapes for water quality kinetics: reaeration, COD decay, settling velocities
 * and two per-value arrays, each mapped to a fixed JSON key. The nested settings objects start as
 * empty instances, but every array starts null. A key missing from the input therefore leaves its
 * array null rather than empty.
 */
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Data.InputDataModels.WaterQuality;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    public class KineticsTurbulence
    {
        [JsonProperty("reaeration")]
        public ReaerationSettings Reaeration { get; set; } = new ReaerationSettings();

        [JsonProperty("COD_decay")]
        public CodDecaySettings CodDecay { get; set; } = new CodDecaySettings();

        /// <summary>
        /// Null until read from JSON; code using it must handle an absent key.
        /// </summary>
        [JsonProperty("minimum_DOC_hydrolysis_rate")]
        public double[] MinimumDocHydrolysisRate { get; set; }

        [JsonProperty("background_light_extinction_coeff")]
        public double[] BackgroundLightExtinctionCoeff { get; set; }

        [JsonProperty("settling_velocity")]
        public SettlingVelocitySettings SettlingVelocity { get; set; } = new SettlingVelocitySettings();
    }

    public class KineticsTurbulenceValidator : AbstractValidator<KineticsTurbulence>
    {
        public KineticsTurbulenceValidator()
        {
        }
    }

    /// <summary>
    /// Each field is a separate double array; nothing here requires the arrays to have matching
    /// lengths.
    /// </summary>
    public class ReaerationSettings
    {
        [JsonProperty("reaeration_option")]
        public double[] Option { get; set; }

        [JsonProperty("reaeration_constant")]
        public double[] Constant { get; set; }

        [JsonProperty("temperature_rate_const")]
        public double[] TemperatureRateConst { get; set; }

        [JsonProperty("adjustment_factor")]
        public double[] AdjustmentFactor { get; set; }
    }

    public class ReaerationSettingsValidator : AbstractValidator<ReaerationSettings>
    {
        public ReaerationSettingsValidator()
        {
        }
    }

    /// <summary>
    /// Holds one double array for each of the keys RPOM, LPOM and TAM, each null until read.
    /// </summary>
    public class SettlingVelocitySettings
    {
        [JsonProperty("RPOM")]
        public double[] RPOM { get; set; }

        [JsonProperty("LPOM")]
        public double[] LPOM { get; set; }

        [JsonProperty("TAM")]
        public double[] TAM { get; set; }
    }

    public class SettlingVelocitySettingsValidator : AbstractValidator<SettlingVelocitySettings>
    {
        public SettlingVelocitySettingsValidator()
        {
        }
    }
}
