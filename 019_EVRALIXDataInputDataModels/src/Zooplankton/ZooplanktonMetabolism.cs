using EVRALIX.Data.InputDataModels.Stoichiometry;
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    /// <summary>
    /// Basal metabolism settings for one zooplankton group, and how the phosphorus and nitrogen it
    /// releases are split among constituents.
    /// </summary>
    public class ZooplanktonMetabolism
    {
        /// <summary>
        /// Phosphorus fraction for zooplankton metabolism, defined as the proportion of phosphorus derived from zooplankton metabolism that flows to each constituents.
        /// These adds up to 1.
        /// </summary>
        public PhosphorusComponents fraction_of_phosphorus;

        /// <summary>
        /// Nitrogen fraction for zooplankton metabolism, defined as the proportion of nitrogen derived from zooplankton metabolism that flows to each constituents.
        /// These adds up to 1.
        /// </summary>
        public NitrogenComponents fraction_of_nitrogen;

        /// <summary>
        /// Basal metabolism reference temperature.
        /// </summary>
        public float reference_temperature = 20;

        /// <summary>
        /// Basal metabolism rate (at the reference temperature).
        /// </summary>
        public float reference_rate = 0.186f;

        /// <summary>
        /// Effect of temperature.
        /// </summary>
        public float effect_of_temperature = 0.069f;

        public ZooplanktonMetabolism()
        {
            fraction_of_phosphorus = new PhosphorusComponents();
            fraction_of_nitrogen = new NitrogenComponents();
            // By default half of released nitrogen goes to DON and half to NH4, and likewise
            // phosphorus to DOP and PO4, so each split sums to 1.
            fraction_of_nitrogen.DON = 0.5f;
            fraction_of_nitrogen.NH4 = 0.5f;

            fraction_of_phosphorus.DOP = 0.5f;
            fraction_of_phosphorus.PO4 = 0.5f;
        }

        public ZooplanktonMetabolism Clone()
        {
            // Fraction records are copied so the clone and the original do not share them.
            var newobj = (ZooplanktonMetabolism)MemberwiseClone();
            newobj.fraction_of_phosphorus = fraction_of_phosphorus with { };
            newobj.fraction_of_nitrogen = fraction_of_nitrogen with { };
            return newobj;
        }
    }
}
