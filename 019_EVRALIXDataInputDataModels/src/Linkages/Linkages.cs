/*
 * Root of the linkage settings, holding the explorer, NetCDF output, residual transport, WASP and
 * food chain sections, each created non-null by default. Clone copies the three class sections
 * through their own Clone methods. It copies the two records, which hold only numbers, with with
 * expressions. Validate runs LinkagesValidator on this object alone and prints each failure as the
 * class name, the property and the message.
 */
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public class Linkages
    {
        [JsonProperty("explorer")]
        public Explorer Explorer { get; set; } = new();

        [JsonProperty("netcdf_out")]
        public NetcdfOut NetcdfOut { get; set; } = new();

        [JsonProperty("residual_transport")]
        public ResidualTransport ResidualTransport { get; set; } = new();

        [JsonProperty("wasp")]
        public Wasp Wasp { get; set; } = new();

        [JsonProperty("food_chain")]
        public FoodChain FoodChain { get; set; } = new();

        public Linkages Clone()
        {
            return new Linkages
            {
                Explorer = Explorer.Clone(),
                NetcdfOut = NetcdfOut.Clone(), 
                ResidualTransport = ResidualTransport .Clone(),
                FoodChain = FoodChain with { },
                Wasp = Wasp with { }
            };
        }

        /// <summary>
        /// The sections' own Validate methods are not called here.
        /// </summary>
        public bool Validate()
        {
            var validator = new LinkagesValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(Linkages)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class LinkagesValidator : AbstractValidator<Linkages>
    {
        public LinkagesValidator()
        {
        }
    }
}
