/*
 * Holds the horizontal size of the grid: column and row counts, the active-cell count and uniform
 * cell sizes, mapped to JSON keys with Newtonsoft.Json. Clone copies each stored value into a new
 * instance, and Validate writes negative column or row counts to the console and returns false for
 * them.
 */
using System;
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Grid;

public class Horizontal
{
    [JsonProperty("number_of_columns")]
    public int NumberOfColumns { get; set; }

    [JsonProperty("number_of_rows")]
    public int NumberOfRows { get; set; }

    /// <summary>
    /// Kept out of JSON. A file's number_of_active_cells is not read back into it, since the
    /// property below has no setter.
    /// </summary>
    [JsonIgnore]
    public int ActiveCellsCount { get; set; }

    /// <summary>
    /// Written as two more than the stored count. For example, ActiveCellsCount 500 is written as
    /// 502.
    /// </summary>
    [JsonProperty("number_of_active_cells")]
    public int NumberOfActiveCells => ActiveCellsCount + 2;

    [JsonProperty("uniform_dx")]
    public double UniformDX { get; set; }

    [JsonProperty("uniform_dy")]
    public double UniformDY { get; set; }

    public Horizontal Clone()
    {
        return new Horizontal
        {
            NumberOfColumns = NumberOfColumns,
            NumberOfRows = NumberOfRows,
            ActiveCellsCount = ActiveCellsCount,
            UniformDX = UniformDX,
            UniformDY = UniformDY,
        };
    }

    public bool Validate()
    {
        HorizontalValidator validator = new();
        FluentValidation.Results.ValidationResult validationResult = validator.Validate(this);
        if (!validationResult.IsValid)
        {
            foreach (var failure in validationResult.Errors)
            {
                Console.WriteLine($"{nameof(Horizontal)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return validationResult.IsValid;
    }
}

public class HorizontalValidator : AbstractValidator<Horizontal>
{
    public HorizontalValidator()
    {
        // Zero passes. Only negative counts fail.
        RuleFor(x => x.NumberOfColumns).GreaterThanOrEqualTo(0).WithName("Number Of Columns");
        RuleFor(x => x.NumberOfRows).GreaterThanOrEqualTo(0).WithName("Number Of Rows");
    }
}
