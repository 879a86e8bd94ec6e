/*
 * Holds a phytoplankton group's metabolism rates and the component fractions for carbon,
 * phosphorus, nitrogen and silica. It also provides a deep-copy Clone and a Validate that reports
 * rule failures to the console.
 */
using EVRALIX.Data.InputDataModels.Stoichiometry;
using FluentValidation;
using Newtonsoft.Json;
using System;

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
    public class PhytoplanktonMetabolism
    {
        public float reference_rate = 0.186f;
        public float reference_temperature = 20.0f;
        public float effect_of_temperature = 0.069f;
        [JsonProperty("respiration_O2_to_C_ratio")]
        public float respiration_O2_to_C_ratio = 2.67f;

        [JsonProperty("half_sat_DOC_excretion")]
        public float half_sat_DOC_excretion = 0.5f;

        public CarbonComponents fraction_of_carbon;
        public PhosphorusComponents fraction_of_phosphorus;
        public NitrogenComponents fraction_of_nitrogen;
        public SilicaComponents fraction_of_silica;

        /// <summary>
        /// Overrides the phosphorus and nitrogen fractions so each puts its whole share on DOP or
        /// DON (1) and 0 on the other components. Carbon and silica keep their own types' defaults.
        /// </summary>
        public PhytoplanktonMetabolism()
        {
            fraction_of_carbon = new CarbonComponents();
            fraction_of_phosphorus = new PhosphorusComponents();
            fraction_of_phosphorus.RPOP = 0.0f;
            fraction_of_phosphorus.LPOP = 0.0f;
            fraction_of_phosphorus.DOP = 1.0f;
            fraction_of_phosphorus.PO4 = 0.0f;
            fraction_of_nitrogen = new NitrogenComponents();
            fraction_of_nitrogen.RPON = 0.0f;
            fraction_of_nitrogen.LPON = 0.0f;
            fraction_of_nitrogen.DON = 1.0f;
            fraction_of_nitrogen.NH4 = 0.0f;
            fraction_of_silica = new SilicaComponents();
        }

        /// <summary>
        /// MemberwiseClone copies the float fields. The four component objects are then copied with
        /// 'with', so the clone and the original don't share them and editing one leaves the other
        /// unchanged.
        /// </summary>
        public PhytoplanktonMetabolism Clone()
        {
            PhytoplanktonMetabolism clone = (PhytoplanktonMetabolism)this.MemberwiseClone();
            clone.fraction_of_carbon = this.fraction_of_carbon with { };
            clone.fraction_of_phosphorus = this.fraction_of_phosphorus with { };
            clone.fraction_of_nitrogen = this.fraction_of_nitrogen with { };
            clone.fraction_of_silica = this.fraction_of_silica with { };
            return clone;
        }

        /// <summary>
        /// Builds a new validator on each call, writes each failure to the console and returns
        /// whether all rules passed. Invalid data is never thrown.
        /// </summary>
        public bool Validate()
        {
            var validator = new PhytoplanktonMetabolismValidator();
            var results = validator.Validate(this);
            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(PhytoplanktonMetabolism)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }
            return results.IsValid;
        }
    }
}
