/*
 * Holds a run's control settings as four JSON-mapped sub-records. It can make a copy whose
 * sub-records are detached from the source. It checks the whole object with a separate validator
 * and prints any failures to the console.
 */
using Newtonsoft.Json;
using System;

namespace EVRALIX.Data.InputDataModels.RunControl
{
    public class RunControl 
    {
        [JsonProperty("timing")]
        public Timing Timing { get; set; } = new();
        [JsonProperty("restart_options")]
        public Restart_Options RestartOptions { get; set; } = new();
        [JsonProperty("runtime_status")]
        public RuntimeStatus RuntimeStatus { get; set; } = new(); 
        [JsonProperty("debug_options")]
        public DebugOptions DebugOptions { get; set; } = new();


        public RunControl Clone()
        {
            RunControl clone = new RunControl();

            // A `with` expression with no changes makes a shallow copy of each record, so the
            // copy's own values are independent while any reference members inside are shared. A
            // null sub-record here throws.
            clone.Timing = this.Timing with { };
            clone.RestartOptions = this.RestartOptions with { };
            clone.RuntimeStatus = this.RuntimeStatus with { };
            clone.DebugOptions = this.DebugOptions with { };

            return clone;
        }
        public bool Validate()
        {
            var validator = new RunControlValidator();
            FluentValidation.Results.ValidationResult results = validator.Validate(this);
            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {

                    Console.WriteLine("{0} - {1} invalid. {2}", "RunControl", failure.PropertyName, failure.ErrorMessage);
                }
            }
            return results.IsValid;
        }
    }
}
