/*
 * Keeps spatial fractions as a list of float GridData, one per class, on top of
 * InitialConditionsBase. Clone starts from the base clone and copies each grid. IC exports all
 * grids as a jagged array, and ReplaceValues writes such an array back. Resize sets the number of
 * classes and each grid's cell and layer counts.
 */
using EVRALIX.Data.Components;
using System.Collections.Generic;
using System.Linq;
using System;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.ChemFate;

public class SpatialFractionPOC : InitialConditionsBase
{
    protected override InitialConditionsBase CreateInstance()
    {
        return new SpatialFractionPOC();
    }

    public override object Clone()
    {

        var clone = (SpatialFractionPOC)base.Clone();

        // Replaces the list so the clone holds its own GridData copies instead of sharing them.
        clone.Fraction = Fraction.Select(gd => (GridData<float>)gd.Clone()).ToList();

        return clone;
    }

    public float[][][] IC
    {
        get
        {
            // The outer index is the class and each entry comes from CopyArray. With no classes,
            // the result is an empty array.
            var values = new float[Fraction.Count][][];
            for(var ii = 0; ii < Fraction.Count; ++ii)
            {
                values[ii] = Fraction[ii].CopyArray();
            }
            return values;
        }
    }

    public void ReplaceValues(float[][][] newValues)
    {
        // A null array, or one with fewer entries than there are classes, is ignored completely;
        // with 3 classes and 2 entries nothing changes. Extra entries are ignored, and a null
        // entry leaves that class as it was.
        if (newValues == null || newValues.Length < Fraction.Count)
        {
            return;
        }
        for (var ii = 0; ii < Fraction.Count; ++ii)
        {
            if (newValues[ii] != null)
            {
                Fraction[ii].ReplaceValues(newValues[ii]);
            }
        }
    }

    public List<GridData<float>> Fraction { get; set; } = new List<GridData<float>>();

    public void Resize(int numClasses, int numCells, int numLayers)
    {
        // A class count of zero or less returns before the size check, so Resize(0, 0, 0) does not
        // throw.
        if(numClasses <= 0)
        {
            return;
        }
        if (numCells <= 0 || numLayers <= 0)
        {
            throw new System.ArgumentException("numCells and numLayers must be greater than zero.");
        }
        // Adds empty grids or trims from the end until the count equals numClasses; going from 5
        // to 3 removes the grids at indices 3 and 4.
        while(Fraction.Count < numClasses)
        {
            Fraction.Add(new GridData<float>());
        }
        if (Fraction.Count > numClasses)
        {
            Fraction.RemoveRange(numClasses, Fraction.Count - numClasses);
        }
        for(var ii = 0; ii < numClasses; ++ii)
        {
            Fraction[ii].Resize(numCells, numLayers);
        }
    }
}

public class SpatialFractionPOCValidator : AbstractValidator<SpatialFractionPOC>
{
    public SpatialFractionPOCValidator()
    {
    }
}
