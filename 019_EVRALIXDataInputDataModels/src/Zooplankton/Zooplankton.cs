using System;
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;


namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    /// <summary>
    /// This class is the Landing Page for Zooplankton.
    /// </summary>
    public class Zooplankton : IConstituentControl<ZooplanktonClass>
    {
        /// <summary>
        /// Readable flag to determine whether Zooplankton will be written to JSON or not.
        /// </summary> 
        [JsonProperty("enabled")]
        public bool IsActive { get; set; }

        /// <summary>
        /// Readable flag to determine how many time series observations we have for Zooplankton. ZOOPL_T_OCCUR
        /// </summary> 
        [JsonProperty("number_of_time_series")]
        public int NumberOfTimeSeries { get; set; }

        /// <summary>
        /// IANTI. Turn on Anti-diffusion option (1) or off (0).
        /// </summary> 
        [JsonIgnore]
        [JsonProperty("anti_diffusion")]
        public int AntiDiffusion { get; set; }

        /// <summary>
        /// IFC. Turn on Flux Corrected Transport (FCT) option (1) or off (0).
        /// </summary> 
        [JsonIgnore]
        [JsonProperty("flux_corrector")]
        public int FluxCorrector { get; set; }

        /// <summary>
        /// IUPWIND. Turn on second order accurate transport scheme (1) or first order scheme (0).
        /// This option currently specifies a first oder upwind version of the QUICKEST scheme for horizontal transport.
        /// It also determined the horizontal dispersion employed.
        /// </summary>
        [JsonIgnore]
        public int TransportOption { get; set; }

        /// <summary>
        /// Contains the parameters used to restart a simulation.
        /// </summary> 
        [JsonIgnore]
        [JsonProperty("restart")]
        public RestartOptions Restart { get; set; } = new RestartOptions();

        /// <summary>
        /// Zooplankton Initial Conditions landing page class.
        /// </summary>
        [JsonIgnore]
        public InitialConditionsBase InitialConditions { get; set; } = new InitialConditionsBase();

        /// <summary>
        /// Classes of Zooplankton.
        /// </summary>
        public EntityRepository<ZooplanktonClass> Classes { get; set; } = new();

        /// <summary>
        /// This method will validate the zooplankton properties for json.
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            // A new validator is built on each call. Its rules run only when IsActive is true, so
            // a disabled zooplankton input passes whatever its classes hold.
            var validator = new ZooplanktonValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    // Failures are written to the console, one line per failed rule, and nothing
                    // is thrown. Callers get only pass or fail from the return value.
                    Console.WriteLine($"{nameof(Zooplankton)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            // True when no rule failed, which includes every case where IsActive is false.
            return results.IsValid;
        }
    }
}
