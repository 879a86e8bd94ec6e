/*
 * Describes a hydrodynamics constituent that carries its own initial conditions, can be copied and
 * is checked by HydroClassValidator.
 */
using System.ComponentModel;
using EVRALIX.Data.Components;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class HydroClass(): BaseConstituentClass, IConstituentInitialConditions, ICloneable
{
    public new event PropertyChangedEventHandler? PropertyChanged;

    public InitialConditionsBase InitialConditions { get; set; }

    protected override IValidator GetValidator()
    {
        return new HydroClassValidator();
    }

    /// <summary>
    /// Shallow-copies every field, then clones InitialConditions so the copy owns its own, and
    /// clears the event so the original's handlers are not carried over.
    /// </summary>
    public object Clone()
    {
        var clone = (HydroClass)MemberwiseClone();
        clone.InitialConditions = (InitialConditionsBase?)InitialConditions?.Clone();
        clone.PropertyChanged = null;
        return clone;
    }
}
