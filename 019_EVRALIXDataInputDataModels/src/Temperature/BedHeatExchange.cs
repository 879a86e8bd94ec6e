/*
 * Holds the bed heat exchange settings of the temperature model as a JSON-bound object and maps
 * some of them onto signed values for an input file. The two Compat properties pack a flag into
 * the sign of a magnitude and unpack it on set, sharing state with InitialConditions and
 * AllowToVary. Clone gives a separate copy, and Validate runs BedHeatExchangeValidator and prints
 * each failure to the console.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Temperature
{
    public class BedHeatExchange
    {
        [JsonProperty("enabled")] public bool Enabled { get; set; }
        [JsonProperty("thermal_thickness")] public float ThermalThickness { get; set; }         // TEMTHKO (temperature thermal thickness)       	- Unit: Meter
        [JsonProperty("convective_coeff")] public float HeatExConvective { get; set; }			// TEMBOCON (heat exchange convective coefficient) 	- Unit: Watts per square meter per degree Celsius
        [JsonProperty("conductive_coeff")] public float HeatEx { get; set; }					// TEMBO (heat exchange coefficient)				- Unit: Watts per square meter per degree Celsius
        [JsonProperty("initial_conditions")]
        public InitialConditionsBase InitialConditions { get; set; } = new InitialConditionsBase();
        [JsonProperty("allow_to_vary")]
        public bool AllowToVary { get; set; } = true;       // BEDIC (bottom heat exchange can vary in time)
        /// <summary>
        /// Null means solar_to_water was never set; the getter then reports true, and
        /// HasSolarToWater tells the two cases apart.
        /// </summary>
        private bool? m_solarToWater;
        [JsonProperty("solar_to_water")]
        public bool SolarToWater
        {
            get => m_solarToWater.GetValueOrDefault(true);
            set => m_solarToWater = value;
        }
        /// <summary>
        /// Gets whether <see cref="SolarToWater"/> has been set externally.
        /// </summary>
        [JsonIgnore]
        public bool HasSolarToWater => m_solarToWater != null;
        [JsonIgnore]
        public float TEMBOCompat
        {
            // The sign carries AllowToVary and the magnitude carries IcConstant: setting -2.5
            // stores IcConstant 2.5 and AllowToVary false, and the getter then returns -2.5.
            // Setting 0 also clears AllowToVary.
            get { return AllowToVary ? InitialConditions.IcConstant : -InitialConditions.IcConstant; }
            set
            {
                InitialConditions.IcConstant = Math.Abs(value);
                AllowToVary = value > 0;
            }
        }
        [JsonIgnore]
        public float TEMTHKOCompat   // Maps onto TEMTHKO for the Inp Writing.
        {
            // Uses the same sign packing for Icflag and ThermalThickness: 0.3 sets Icflag 1, -0.3
            // sets Icflag 0, and both store 0.3. The getter is positive only when Icflag is
            // exactly 1.
            get { return (InitialConditions.Icflag == 1) ? ThermalThickness : -ThermalThickness; }
            set
            {
                InitialConditions.Icflag = (value > 0) ? 1 : 0;
                ThermalThickness = Math.Abs(value);
            }
        }
        public BedHeatExchange Clone()
        {
            // Copies the backing field rather than SolarToWater, so an unset value stays unset in
            // the copy. InitialConditions goes through its own Clone instead of being shared by
            // reference.
            return new BedHeatExchange()
            {
                Enabled = this.Enabled,
                InitialConditions = (InitialConditionsBase)this.InitialConditions.Clone(),
                AllowToVary = this.AllowToVary,
                ThermalThickness = this.ThermalThickness,
                HeatExConvective = this.HeatExConvective,
                HeatEx = this.HeatEx,
                m_solarToWater = this.m_solarToWater
            };
        }

        public bool Validate()
        {
            var validator = new BedHeatExchangeValidator();
            var result = validator.Validate(this);

            if (!result.IsValid)
            {
                foreach (var error in result.Errors)
                {
                    Console.WriteLine($"{nameof(BedHeatExchange)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }
            return result.IsValid;
        }

    }
    public class BedHeatExchangeValidator : AbstractValidator<BedHeatExchange>
    {
        public BedHeatExchangeValidator()
        {
        }
    }
}
