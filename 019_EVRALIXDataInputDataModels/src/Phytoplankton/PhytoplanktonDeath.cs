/*
 * Holds the sediment diagenesis fractions for a phytoplankton death block and can check itself,
 * printing each rule failure to the console.
 */
using System;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
    /// <summary>
    /// Phytoplankton Death used for conversion from phyto_v1_classes to IAM C#
    /// </summary>
    public class PhytoplanktonDeath
    {
        public PhytoplanktonSediment fraction_to_sediment_diagenesis;

        public PhytoplanktonDeath()
        {
            fraction_to_sediment_diagenesis = new PhytoplanktonSediment();
        }

        /// <summary>
        /// Failures are only written out and never thrown, so callers must act on the returned
        /// flag.
        /// </summary>
        public bool Validate()
        {
            var validator = new PhytoplanktonDeathValidator();
            var results = validator.Validate(this);
            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(PhytoplanktonDeath)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }
            return results.IsValid;
        }
    }
}
