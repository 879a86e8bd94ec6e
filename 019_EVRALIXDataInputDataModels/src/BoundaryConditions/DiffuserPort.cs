/*
 * Describes a diffuser port's count, diameter, angles and location for JSON. Clone makes a shallow
 * copy and then gives it a fresh Location. Validate checks that the port count and the diameter
 * are not negative.
 */
using Newtonsoft.Json;
using FluentValidation;
using System;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

public class DiffuserPort
{
    [JsonProperty("number_of_port")]
    public int NumberofPort { get; set; }
    [JsonProperty("diameter")]
    public float Diameter { get; set; }
    [JsonProperty("vertical_angle")]
    public float VerticalAngle { get; set; }
    [JsonProperty("horizontal_angle")]
    public float HorizontalAngle { get; set; }

    /// <summary>
    /// Starts at the zero location, so a new port always has one.
    /// </summary>
    [JsonProperty("location")]
    public Location Location { get; set; } = new();
    public DiffuserPort ()
        : base()
    {
    }
    public DiffuserPort Clone()
    {
        // MemberwiseClone copies the numbers but would share the Location reference, which the
        // next line replaces.
        var copy = (DiffuserPort)MemberwiseClone();
        // A null Location becomes (0, 0, 0) in the copy rather than staying null.
        copy.Location = new(this.Location?.X??0f, this.Location?.Y??0f, this.Location?.Elevation??0f);
        return copy;
    }

    public bool Validate()
    {
        var validator = new DiffuserPortValidator();
        var result = validator.Validate(this);
        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(DiffuserPort)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return result.IsValid;
    }
}

public class DiffuserPortValidator : AbstractValidator<DiffuserPort>
{
    public DiffuserPortValidator()
    {
        // Zero passes both rules, and the angles are not checked.
        RuleFor(x => x.NumberofPort)
           .GreaterThanOrEqualTo(0)
           .WithName("Number Of Port");
        RuleFor(x => x.Diameter)
           .GreaterThanOrEqualTo(0)
           .WithName("Diameter");
    }
}
