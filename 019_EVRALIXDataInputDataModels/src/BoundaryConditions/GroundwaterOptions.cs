/*
 * Holds groundwater settings for JSON. The enabled flag is written from the option value rather
 * than stored. Clone copies the option and the series count, and Validate prints any failures.
 */
using Newtonsoft.Json;
using System;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

public class GroundwaterOptions
{
    /// <summary>
    /// Read-only and true when Option is positive: 0 gives false and 2 gives true. An enabled value
    /// in incoming JSON cannot set it.
    /// </summary>
    [JsonProperty("enabled")]
    public bool Enabled => Option > 0;
    [JsonProperty("option")]
    public int Option { get; set; }
    [JsonProperty("number_of_series")]
    public int NumberOfSeries { get; set; }

    public GroundwaterOptions Clone()
    => new() { Option = Option, NumberOfSeries = NumberOfSeries };

    public bool Validate()
    {
        var validator = new GroundwaterOptionsValidator();
        var result = validator.Validate(this);
        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(GroundwaterOptions)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return result.IsValid;
    }
}

public class GroundwaterOptionsValidator : AbstractValidator<GroundwaterOptions>
{
    public GroundwaterOptionsValidator()
    {
    }
}
