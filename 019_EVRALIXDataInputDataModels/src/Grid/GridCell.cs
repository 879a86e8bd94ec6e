/*
 * Describes one grid cell (its index, centroid, Dx and Dy, bottom value, and lists of corner,
 * rotation and fraction values) and hands its JSON to InlineObjectJsonConverter. Validate runs
 * GridCellValidator, writes each failure to the console and returns whether validation passed.
 */
using System;
using FluentValidation;
using System.Collections.Generic;
using Newtonsoft.Json;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;

namespace EVRALIX.Data.InputDataModels.Grid;

/// <summary>
/// Newtonsoft.Json uses this converter for GridCell instead of its default object handling.
/// </summary>
[JsonConverter(typeof(InlineObjectJsonConverter))]
public class GridCell
{
    public CellIndex Index { get; set; }

    public double Centroid { get; set; }

    public double Dx { get; set; }

    public double Dy { get; set; }

    public int Bottom { get; set; }

    public List<double> Corners { get; set; } = [];
    public List<double> Rotation { get; set; } = [];
    public List<double> Fraction { get; set; } = [];

    public bool Validate()
    {
        GridCellValidator validator = new GridCellValidator();
        FluentValidation.Results.ValidationResult validationResult = validator.Validate(this);
        if (!validationResult.IsValid)
        {
            foreach (var failure in validationResult.Errors)
            {
                Console.WriteLine($"{nameof(GridCell)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return validationResult.IsValid;
    }
}

/// <summary>
/// No rules are declared, so GridCell.Validate finds no failures here.
/// </summary>
public class GridCellValidator : AbstractValidator<GridCell>
{
    public GridCellValidator()
    {
    }
}
