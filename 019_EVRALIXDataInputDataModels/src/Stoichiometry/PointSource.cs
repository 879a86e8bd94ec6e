/*
 * Holds one point-source input record (name, integer indices I, J and K, NSR, PSQ and a list of
 * concentrations) and checks it with a FluentValidation validator. Validate prints each validation
 * error to the console and then returns whether the record passed.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common;
using FluentValidation;
using EVRALIX.Data;

namespace EVRALIX.Data.InputDataModels.Stoichiometry;
public class PointSource
{
    public string name;
    public int I;
    public int J;
    public int K;
    public int NSR;
    public float PSQ;
    public List<float> concentrations;

    public PointSource()
    {
        // The list starts empty rather than null, so concentrations can be added straight away.
        concentrations = [];
    }

    public bool Validate()
    {
        var validator = new PointSourceValidator();
        var validationResult = validator.Validate(this);
        // Errors are printed before the result is returned, so they still show if the caller
        // ignores the bool.
        if (!validationResult.IsValid)
        {
            foreach (var error in validationResult.Errors)
            {
                Console.WriteLine($"{nameof(PointSource)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return validationResult.IsValid;
    }
}

public class PointSourceValidator : AbstractValidator<PointSource>
{
    public PointSourceValidator()
    {
    }
}
