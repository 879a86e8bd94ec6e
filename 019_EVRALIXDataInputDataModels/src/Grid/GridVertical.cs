/*
 * Describes the vertical layering: layer count, grid option, per-layer fractions in GlobalDzc and
 * sigma-zed settings. Clone copies the array and the SigmaZed record, so a copy shares neither
 * with the original. The validator requires at least one layer and, except under
 * SgzSpecifiedLayerThickness, GlobalDzc fractions that sum to 1.
 */
using System;
using System.Linq;
using FluentValidation;
using Newtonsoft.Json;
using EVRALIX.Data.Converters;

namespace EVRALIX.Data.InputDataModels.Grid;

public class Vertical
{
    [JsonProperty("number_of_layers")]
    public int NumberOfLayers { get; set; } = 1;

    [JsonProperty("option") , JsonConverter(typeof(IntEnumConverter<VerticalGridOption>))]
    public VerticalGridOption Option { get; set; }

    [JsonProperty("global_dzc"), JsonConverter(typeof(InlineArrayJsonConverter))]
    public float[] GlobalDzc { get; set; } = [1];

    [JsonProperty("sigma_zed")]
    public SigmaZed SigmaZed { get; set; } = new();

    public Vertical Clone()
    {
        return new Vertical
        {
            Option = Option,
            NumberOfLayers = NumberOfLayers,
            GlobalDzc = (float[])GlobalDzc.Clone(),
            SigmaZed = SigmaZed with { }
        };
    }

    public bool Validate()
    {
        VerticalValidator validator = new();
        FluentValidation.Results.ValidationResult validationResult = validator.Validate(this);
        if (!validationResult.IsValid)
        {
            foreach (var failure in validationResult.Errors)
            {
                Console.WriteLine($"{nameof(Vertical)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return validationResult.IsValid;
    }
}

public class VerticalValidator : AbstractValidator<Vertical>
{
    /// <summary>
    /// Largest allowed gap between the fraction sum and 1.
    /// </summary>
    private const double DzcSumTolerance = 1e-5;

    public VerticalValidator()
    {
        RuleFor(x => x.NumberOfLayers).GreaterThan(0).WithName("Number Of Layers");

        // Sums in double. Fractions 0.5, 0.3 and 0.2 come within 1e-5 of 1 and pass, while 0.5 and
        // 0.3 sum to 0.8 and fail. A null array fails as well.
        RuleFor(x => x.GlobalDzc)
            .Must(dzc => dzc is not null && Math.Abs(dzc.Sum(d => (double)d) - 1.0) <= DzcSumTolerance)
            .When(x => x.Option != VerticalGridOption.SgzSpecifiedLayerThickness)
            .WithName("Global DZC")
            .WithMessage("{PropertyName} layer fractions must sum to 1.");
    }
}
