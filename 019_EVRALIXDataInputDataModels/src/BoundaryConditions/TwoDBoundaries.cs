/*
 * Gathers the wind, atmospheric, groundwater and time-varying-field settings of a boundary
 * configuration into one object. Each member starts as its own default instance, so a freshly
 * built object has no null parts. Clone builds a new container from the members' own Clone
 * methods. TwoDBoundariesSeries, the type of the wind entry, carries an enabled flag and a series
 * count. Each class offers Validate, which runs its FluentValidation validator and prints failures
 * to the console.
 */
using System;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Common.Enums;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions
{
    public class TwoDBoundaries
    {
        #region jsonProperties
        [JsonProperty("wind")]
        public TwoDBoundariesSeries Wind { get; set; } = new TwoDBoundariesSeries();

        [JsonProperty("atmospheric")]
        public AtmosphericBoundariesSeries Atmospheric { get; set; } = new AtmosphericBoundariesSeries();

        [JsonProperty("groundwater")]
        public GroundwaterOptions Groundwater { get; set; } = new GroundwaterOptions();

        [JsonProperty("time_varying_fields")]
        public TimeVaryingFields TimeVaryingFields { get; set; } = new TimeVaryingFields();

        #endregion jsonProperties

        public TwoDBoundaries Clone()
        {
            // The null-conditional calls let a member that was set to null, for example by a JSON
            // null, stay null in the copy instead of throwing.
            return new TwoDBoundaries
            {
                Wind = this.Wind?.Clone(),
                Atmospheric = this.Atmospheric?.Clone(),
                Groundwater = this.Groundwater?.Clone(),
                TimeVaryingFields = this.TimeVaryingFields?.Clone()
            };
        }

        /// <summary>
        /// Perform some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            var validator = new TwoDBoundariesValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(TwoDBoundaries)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class TwoDBoundariesSeries
    {

        #region jsonProperties
        /// <summary>
        /// Enabled defaults to true and NumberOfSeries to 0, so a new series reports itself enabled
        /// with a count of 0.
        /// </summary>
        [JsonProperty("enabled", Order = 0)]
        public bool Enabled { get; set; } = true;

        [JsonProperty("number_of_series", Order = 1)]
        public int NumberOfSeries { get; set; }
        #endregion jsonProperties

        public TwoDBoundariesSeries Clone()
        {
            // Both fields are value types, so this copy shares nothing with the source.
            return new TwoDBoundariesSeries
            {
                Enabled = Enabled,
                NumberOfSeries = NumberOfSeries,
            };
        }

        /// <summary>
        /// Perform some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            var validator = new TwoDBoundariesSeriesValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(TwoDBoundariesSeries)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;

        }
    }

    public class TwoDBoundariesSeriesValidator : AbstractValidator<TwoDBoundariesSeries>
    {
        public TwoDBoundariesSeriesValidator()
        {
        }
    }

    public class TwoDBoundariesValidator : AbstractValidator<TwoDBoundaries>
    {
        public TwoDBoundariesValidator()
        {
        }
    }
}
