using EVRALIX.Data.InputDataModels.Stoichiometry;
using FluentValidation;
using Newtonsoft.Json;


namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    /// <summary>
    /// Death settings for one zooplankton group: how released carbon, phosphorus, nitrogen and
    /// silica are split among constituents, and the oxygen-dependent death rate.
    /// </summary>
    public class ZooplanktonDeath
    {
        /// <summary>
        /// Carbon fraction for zooplankton death, defined as the proportion of carbon derived from zooplankton death that flows to each constituents.
        /// </summary>
        public CarbonComponents fraction_of_carbon;

        /// <summary>
        /// Phosphorus fraction for zooplankton death, defined as the proportion of phosphorus derived from zooplankton death that flows to each constituents.
        /// </summary>
        public PhosphorusComponents fraction_of_phosphorus;

        /// <summary>
        /// Nitrogen fraction for zooplankton death, defined as the proportion of nitrogen derived from zooplankton death that flows to each constituents.
        /// Should adds up to 1.
        /// </summary>
        public NitrogenComponents fraction_of_nitrogen;

        /// <summary>
        /// Silica fraction for zooplankton death, defined as the proportion of silica derived from zooplankton death that flows to each constituents.
        /// </summary>
        public SilicaComponents fraction_of_silica;

        /// <summary>
        /// This is the critical dissolved oxygen concentration (mg O2/L) below which the death rate is highest.
        /// </summary>
        [JsonProperty("critical_DO")]
        public float critical_DO = 2;

        /// <summary>
        /// This is the death rate (1/day) which death is at the maximum.
        /// </summary>
        [JsonProperty("zero_DO_rate")]
        public float zero_DO_rate = 4;

        public ZooplanktonDeath()
        {
            // All four fraction sets start as new default objects, so none is null after
            // construction.
            fraction_of_carbon = new CarbonComponents();
            fraction_of_phosphorus = new PhosphorusComponents();
            fraction_of_nitrogen = new NitrogenComponents();
            fraction_of_silica = new SilicaComponents();
        }

        public ZooplanktonDeath Clone()
        {
            // MemberwiseClone copies the float fields. Each fraction record is then copied with
            // 'with' so the clone does not share them with the original.
            var newobj = (ZooplanktonDeath)MemberwiseClone();
            newobj.fraction_of_carbon = fraction_of_carbon with { };
            newobj.fraction_of_phosphorus = fraction_of_phosphorus with { };
            newobj.fraction_of_nitrogen = fraction_of_nitrogen with { };
            newobj.fraction_of_silica = fraction_of_silica with { };
            return newobj;
        }
    }
}
