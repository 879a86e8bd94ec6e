using System;
using System.Diagnostics.CodeAnalysis;

using EVRALIX.Common.UnitConversion;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// Utility class for creating unit objects.
/// </summary>
public static class UnitCopy
{
    /// <summary>
    /// Returns a new unit of the same type as <paramref name="unit"/>.
    /// </summary>
    /// <param name="unit"></param>
    /// <returns>A new unit with the same input and output units as <paramref name="unit"/>.</returns>
    [return: NotNullIfNotNull(nameof(unit))]
    public static Units Of(Units unit)
    {
        if (unit is null) return null;

        // The concrete unit type needs a public parameterless constructor, or this throws.
        var converter = (Units)Activator.CreateInstance(unit.GetType());

        // The input and output units are copied from the source onto the new instance.
        converter?.GetUnits(unit);

        return converter;
    }
}
