/*
 * Settings for NetCDF output: an enable flag, several numeric settings, the output type, the time
 * window, the interval and a parameter record. Clone copies every field and copies Params with a
 * with expression. Proj is an immutable string, so sharing its reference cannot link the two
 * objects. Validate prints each failure from NetcdfOutValidator and returns the result.
 */
using Newtonsoft.Json;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public class NetcdfOut
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("DEFLEV")]
        public int Deflev { get; set; }

        [JsonProperty("ROTA")]
        public double Rota { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty, so Blk and Proj are neither written nor
        /// read. After loading they keep their defaults until code sets them.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("BLK")]
        public double Blk { get; set; }

        [JsonIgnore]
        [JsonProperty("PROJ")]
        public string Proj { get; set; } = "";

        /// <summary>
        /// Type, Interval, Begin and End keep these defaults (1, 10, 0 and 365) when their keys are
        /// missing from the JSON.
        /// </summary>
        [JsonProperty("type")]
        public int Type { get; set; } = 1;

        [JsonProperty("interval")]
        public double Interval { get; set; } = 10.0;

        [JsonProperty("begin")]
        public double Begin { get; set; }

        [JsonProperty("end")]
        public double End { get; set; } = 365.0;

        [JsonProperty("params")]
        public NetcdfParams Params { get; set; } = new();

        public NetcdfOut Clone()
        {
            return new NetcdfOut
            {
                Enable = Enable,
                Deflev = Deflev,
                Rota = Rota,
                Blk = Blk,
                Proj = Proj,
                Type = Type,
                Interval = Interval,
                Begin = Begin,
                End = End,
                Params = Params with { },
                
            };
        }

        public bool Validate()
        {
            var validator = new NetcdfOutValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(NetcdfOut)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class NetcdfOutValidator : AbstractValidator<NetcdfOut>
    {
        public NetcdfOutValidator()
        {

        }
    }
}
