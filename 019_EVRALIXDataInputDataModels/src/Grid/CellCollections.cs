/*
 * Holds a mesh's cells as a list of GridCell and checks them through a FluentValidation validator,
 * writing each failure's property and message to the console before returning whether the result
 * is valid.
 */
using System;
using FluentValidation;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.Grid;

public class CellCollections
{
    public List<GridCell> Cells { get; set; } = [];

    public bool Validate()
    {
        CellCollectionsValidator validator = new();
        FluentValidation.Results.ValidationResult validationResult = validator.Validate(this);
        if (!validationResult.IsValid)
        {
            foreach (var failure in validationResult.Errors)
            {
                Console.WriteLine($"{nameof(CellCollections)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return validationResult.IsValid;
    }
}

/// <summary>
/// Declares no rules, so Validate on a CellCollections gets no failures from it.
/// </summary>
public class CellCollectionsValidator : AbstractValidator<CellCollections>
{
    public CellCollectionsValidator()
    {
    }
}
