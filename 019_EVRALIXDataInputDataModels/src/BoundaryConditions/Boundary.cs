/*
 * Models a boundary condition. The base class holds a time-series count and a boundary type that
 * is not serialized. The generic subclass adds a serialized list of groups and totals their cells.
 * Validate checks the count through BoundaryValidator and prints each failure.
 */
using EVRALIX.Common.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using System;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;

public class Boundary
{
    [JsonProperty("number_of_time_series", Order = 1)]
    public virtual int NumberOfTimeSeries { get; set; }

    /// <summary>
    /// Not read from JSON, so a boundary built by the parameterless constructor keeps the enum's
    /// default until code sets it.
    /// </summary>
    [JsonIgnore]
    public BoundaryType BoundaryType { get; set; }
    public Boundary(BoundaryType type)
    {
        BoundaryType = type;
    }

    public Boundary()
    {
    }

    public bool Validate()
    {
        var validator = new BoundaryValidator();
        var result = validator.Validate(this);
        if (!result.IsValid)
        {
            foreach (var error in result.Errors)
            {
                Console.WriteLine($"{nameof(Boundary)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return result.IsValid;
    }
}

public class Boundary<TGroup> : Boundary where TGroup : IBaseBoundaryGroup
{
    /// <summary>
    /// Sums each group's CellCount; for example, groups of 3 and 5 cells give 8. An empty list
    /// gives 0.
    /// </summary>
    [JsonIgnore]
    public int CellCount => Groups.Sum(g => g.CellCount);

    [JsonProperty("groups", Order = 99)]
    public List<TGroup> Groups { get; set; } = new List<TGroup>();
    public Boundary(BoundaryType type) : base(type)
    {
    }

    public Boundary()
    {
    }
}

public class BoundaryValidator : AbstractValidator<Boundary>
{
    public BoundaryValidator()
    {
        // Zero time series passes, and only negative counts fail.
        RuleFor(x => x.NumberOfTimeSeries)
           .GreaterThanOrEqualTo(0)
           .WithName("Number Of Time Series");
    }
}
