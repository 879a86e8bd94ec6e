using EVRALIX.Data.InputDataModels.Stoichiometry;
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    /// <summary>
    /// Predation settings for one zooplankton group: how released carbon, phosphorus, nitrogen and
    /// silica are split, and the temperature-adjusted basal predation rate.
    /// </summary>
    public class ZooplanktonPredation
    {
        /// <summary>
        /// Carbon fraction for zooplankton predation, defined as the proportion of carbon derived from zooplankton handling time (the additional time to handle the predator) that flows to each constituents.
        /// </summary>
        public CarbonComponents fraction_of_carbon;

        /// <summary>
        /// Phosphorus fraction for zooplankton predation, defined as the proportion of phosphorus derived from zooplankton predation that flows to each constituents.
        /// </summary>
        public PhosphorusComponents fraction_of_phosphorus;

        /// <summary>
        /// Nitrogen fraction for zooplankton predation, defined as the proportion of nitrogen derived from zooplankton predation that flows to each constituents.
        /// These adds up to 1.
        /// </summary>
        public NitrogenComponents fraction_of_nitrogen;

        /// <summary>
        /// Silica fraction for zooplankton predation, defined as the proportion of silica derived from zooplankton predation that flows to each constituents.
        /// </summary>
        public SilicaComponents fraction_of_silica;

        /// <summary>
        /// The basal predation reference Temperature.
        /// </summary>
        public float reference_temperature = 20;

        /// <summary>
        /// Basal predation rate (occurring at the basal predation reference temperature). PREDZ in w2inpdf.
        /// </summary>
        public float reference_rate = 0.2f;

        /// <summary>
        /// Effect of temperature upon the basal predation rate. PRT in w2inpdf.
        /// </summary>
        public float effect_of_temperature = 0.069f;

        public ZooplanktonPredation()
        {
            // All four fraction sets start as new default objects, so none is null after
            // construction.
            fraction_of_carbon = new CarbonComponents();
            fraction_of_phosphorus = new PhosphorusComponents();
            fraction_of_nitrogen = new NitrogenComponents();
            fraction_of_silica = new SilicaComponents();
        }

        public ZooplanktonPredation Clone()
        {
            // MemberwiseClone copies the float fields. Each fraction record is then copied with
            // 'with' so the clone does not share them.
            var newobj = (ZooplanktonPredation)MemberwiseClone();
            newobj.fraction_of_carbon = fraction_of_carbon with { };
            newobj.fraction_of_phosphorus = fraction_of_phosphorus with { };
            newobj.fraction_of_nitrogen = fraction_of_nitrogen with { };
            newobj.fraction_of_silica = fraction_of_silica with { };
            return newobj;
        }
    }
}
