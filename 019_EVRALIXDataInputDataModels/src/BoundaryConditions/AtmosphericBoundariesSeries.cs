/*
 * Holds the JSON settings for an atmospheric boundary series, adding a solar-radiation switch and
 * a longitude and latitude to the fields inherited from TwoDBoundariesSeries. Clone builds a new
 * instance property by property. Validate runs AtmosphericBoundariesSeriesValidator and writes
 * each failure to the console before returning the outcome.
 */
using Newtonsoft.Json;
using FluentValidation;
using System;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

public class AtmosphericBoundariesSeries : TwoDBoundariesSeries
{
    [JsonProperty("compute_solar_rad", Order = 2)]
    public bool ComputeSolarRad { get; set; }
    [JsonProperty("longitude", Order = 3)]
    public double Longitude { get; set; }
    [JsonProperty("latitude", Order = 4)]
    public double Latitude { get; set; }
    /// <summary>
    /// Copies the inherited Enabled and NumberOfSeries along with this class's three values; a
    /// property added later must be listed here or the copy loses it.
    /// </summary>
    public AtmosphericBoundariesSeries Clone ()
    => new()
    {
        Enabled = Enabled,
        NumberOfSeries = NumberOfSeries,
        ComputeSolarRad = ComputeSolarRad,
        Longitude = Longitude,
        Latitude = Latitude
    };

    /// <summary>
    /// Failures go only to standard output, so the caller learns just the boolean.
    /// </summary>
    public bool Validate()
    {
        var validator = new AtmosphericBoundariesSeriesValidator();
        var result = validator.Validate(this);
        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(AtmosphericBoundariesSeries)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return result.IsValid;
    }
}

public class AtmosphericBoundariesSeriesValidator : AbstractValidator<AtmosphericBoundariesSeries>
{
    public AtmosphericBoundariesSeriesValidator()
    {
    }
}
