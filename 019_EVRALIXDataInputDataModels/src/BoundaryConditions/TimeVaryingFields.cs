/*
 * Holds thirteen integer settings for time-varying fields, grouped as bathymetry, model,
 * water-quality, atmospheric and sediment fields. Each is written under a snake_case JSON name and
 * defaults to 0. Clone copies them one by one into a new instance, and Validate runs
 * TimeVaryingFieldsValidator and prints any failures to the console.
 */
using System;
using EVRALIX.Common.Enums;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions
{
    public class TimeVaryingFields
    {
        #region jsonProperties
        #region bathymetry
        /// <summary>
        /// A JSON document that omits a key leaves this initializer value of 0 in place, because
        /// Newtonsoft sets only the properties it finds.
        /// </summary>
        [JsonProperty("bathymetric")]
        public int Bathymetric { get; set; } = 0;
        #endregion bathymetry

        #region 2dModelFields
        // Always active when using HS2D
        [JsonProperty("bottom_roughness")]
        public int BottomRoughness { get; set; } = 0;

        // Only used when using HS2D
        [JsonProperty("vegetation")]
        public int Vegetation { get; set; } = 0;
        #endregion 

        #region waterQualityFields
        [JsonProperty("groundwater")]
        public int Groundwater { get; set; } = 0;
        #endregion waterQualityFields

        #region atmosphericFields
        [JsonProperty("wind")]
        public int Wind { get; set; } = 0;

        // This toggles if pressure time varying series should be applied. 
        // Only used in 3D or 3.5D applications 
        [JsonProperty("pressure")]
        public int Pressure { get; set; } = 0;

        [JsonProperty("wind_shelter")]
        public int WindShelter { get; set; } = 0;

        [JsonProperty("shading")]
        public int Shading { get; set; } = 0;

        [JsonProperty("rainfall")]
        public int Rainfall { get; set; } = 0;

        [JsonProperty("evaporation")]
        public int Evaporation { get; set; } = 0;

        // This time series will never be turned on in the WebGUI.
        // A flag into the model that allows snow to melt faster.
        // Only used when using HS3D
        [JsonProperty("snow")]
        public int Snow { get; set; } = 0;

        [JsonProperty("ice_thickness")]
        public int IceThickness { get; set; } = 0;
        #endregion atmosphericFields

        #region sedimentFields
        [JsonProperty("sedzlj_erosion_rate")]
        public int SedzljErosionRate { get; set; } = 0;

        #endregion sedimentFields

        #endregion jsonProperties

        /// <summary>
        /// Every property is named explicitly, so a property added to this class keeps its default
        /// of 0 in the copy unless it is also added to this initializer.
        /// </summary>
        public TimeVaryingFields Clone()
        {
            return new TimeVaryingFields
            {
                Bathymetric = this.Bathymetric,
                BottomRoughness = this.BottomRoughness,
                Vegetation = this.Vegetation,
                Groundwater = this.Groundwater,
                Wind = this.Wind,
                Pressure = this.Pressure,
                WindShelter = this.WindShelter,
                Shading = this.Shading,
                Rainfall = this.Rainfall,
                Evaporation = this.Evaporation,
                Snow = this.Snow,
                IceThickness = this.IceThickness,
                SedzljErosionRate = this.SedzljErosionRate,
            };
        }

        /// <summary>
        /// Perform some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            // Failures are printed with the class and property name; only the boolean reaches the
            // caller.
            var validator = new TimeVaryingFieldsValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(TimeVaryingFields)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;

        }
    }

    public class TimeVaryingFieldsValidator : AbstractValidator<TimeVaryingFields>
    {
        public TimeVaryingFieldsValidator()
        {
        }
    }
}
