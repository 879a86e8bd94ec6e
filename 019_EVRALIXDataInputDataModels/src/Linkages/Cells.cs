using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    /// <summary>
    /// X, Y and Names are read from and written to JSON. I and J are ignored by the serializer,
    /// so they stay empty after loading until code fills them.
    /// </summary>
    public class Cells
    {
        [JsonProperty("x")]
        public List<int> X { get; set; } = new();

        [JsonProperty("y")]
        public List<int> Y { get; set; } = new();

        [JsonIgnore]
        public List<int> I { get; set; } = new();

        [JsonIgnore]
        public List<int> J { get; set; } = new();

        [JsonProperty("names")]
        public List<string> Names { get; set; } = new();

        /// <summary>
        /// Each list is rebuilt from its elements, so adding to or removing from the copy never
        /// changes this instance.
        /// </summary>
        public Cells Clone()
        {
            return new Cells
            {
                X = new List<int>(X),
                Y = new List<int>(Y),
                I = new List<int>(I),
                J = new List<int>(J),
                Names = new List<string>(Names)
            };
        }

        public bool Validate()
        {
            var validator = new CellsValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(Cells)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class CellsValidator : AbstractValidator<Cells>
    {
        public CellsValidator()
        {
        }
    }
}
