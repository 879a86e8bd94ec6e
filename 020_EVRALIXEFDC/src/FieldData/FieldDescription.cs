using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.FieldData;

/// <summary>
/// A field product's units and display semantics.
/// </summary>
public sealed record FieldDescription
{
    /// <summary>Display name, e.g. "Temperature" or "Selected Cell Count".</summary>
    public string Name { get; init; }

    /// <summary>Native units, e.g. "deg. C", "mg/L", "#" (units applicable to this model result).</summary>
    public string Units { get; init; }

    /// <summary>Desired display units for the product.</summary>
    public Units DisplayUnits { get; init; }

    /// <summary>Display format, e.g. "N4" (default precision for scalars) or "#" (count results).</summary>
    public string Format { get; init; }

    /// <summary>
    /// True for results unaffected by time output options, often input values (Depth, Roughness).
    /// </summary>
    public bool? IsTimeInvariant { get; init; }

    /// <summary>Hydro-output class option.</summary>
    public int? ClassOption { get; init; }
}
