/*
 * A mutable ship record held in public fields: identity text, physical, propeller and operational
 * particulars, plus two fields that Newtonsoft.Json leaves out of serialized output. Text fields
 * start empty, and most numbers start at -999, the Missing sentinel. Validate runs the record
 * through ShipInfoDataValidator and reports each failure on the console.
 */
using FluentValidation;
using Newtonsoft.Json;
using System;

namespace EVRALIX.Data.InputDataModels.Propwash
{
    public class ShipInfoData
    {
        public ShipInfoData() { }

        // ------------------------------------------------------------------
        // Identity
        // ------------------------------------------------------------------
        public string IMO = "";
        public string USCG = "";
        public long mmsi;
        public string name = "";
        public string call_sign = "";
        public string type = "";

        // ------------------------------------------------------------------
        // Core particulars. A value of -999 (Missing) means unknown.
        // ------------------------------------------------------------------
        public string year_built = "";
        /// <summary>
        /// Each -999 default equals Missing, the value ShipParticular.Clear writes to mark a number
        /// unknown, so a new record starts with these particulars unknown.
        /// </summary>
        public float? length = -999;
        public float? beam = -999;
        public float? hull_depth = -999;
        public float? gross_tonnage = -999;
        public float? deadweight_tonnage = -999;
        public float? max_draft = -999;
        public float? min_draft = -999;

        // Antenna and propeller offsets
        public float? ais_to_stern = -999;
        public float? dist_from_stern = -999;
        public float? dist_between_props = -999;
        public float? prop_offset = -999;

        // ------------------------------------------------------------------
        // Propeller
        // ------------------------------------------------------------------
        public int? power_source = -999;
        public float? max_rps = -999;
        public float? max_power = -999;
        public int? num_props = -999;
        public int? num_blades = -999;
        public float? ducted = -999;
        /// <summary>
        /// Unlike the other propeller particulars, this one starts with a concrete value of 0.45
        /// rather than Missing.
        /// </summary>
        public float? thrust_coeff = 0.45f;
        public float? prop_diam = -999;
        public float? prop_hub_diam = -999;
        public float? blade_area_ratio = -999;
        public float? pitch_ratio = -999;

        // ------------------------------------------------------------------
        // Operational
        // ------------------------------------------------------------------
        public float? freq_out = 0;
        public int? active_flag = 1;

        /// <summary>
        /// The count starts at 0 while both arrays below start null, not empty, so code that reads
        /// the arrays must allow for null.
        /// </summary>
        public int? num_fixed_cells = 0;
        public int[] fixed_cells;
        public float[] fixed_frac;

        public const float Missing = -999;
        public bool ShowAllTracks = false;

        // ------------------------------------------------------------------
        // Not serialized with the record.
        // ------------------------------------------------------------------
        [JsonIgnore]
        public string vessel_group = "";
        [JsonIgnore]
        public string country = "";

        // ------------------------------------------------------------------
        // Validation
        // ------------------------------------------------------------------
        public bool Validate()
        {
            // A new validator is built on each call, so nothing carries over from an earlier
            // validation.
            ShipInfoDataValidator validator = new ShipInfoDataValidator();
            FluentValidation.Results.ValidationResult result = validator.Validate(this);

            if (!result.IsValid)
            {
                // Every failure is written out with its property name before the result is
                // returned, so a false return always comes with console output.
                foreach (var failure in result.Errors)
                    Console.WriteLine($"{nameof(ShipInfoData)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }

            return result.IsValid;
        }
    }

    public class ShipInfoDataValidator : AbstractValidator<ShipInfoData>
    {
        public ShipInfoDataValidator() { }
    }

}
