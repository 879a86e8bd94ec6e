using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC.FieldData;

/// <summary>
/// A typed model field: the shape layouts paint. Each concrete product carries its values in its
/// own storage shape.
/// </summary>
public abstract record FieldProduct
{
    /// <summary>The request that produced this product.</summary>
    public FieldRequest Request { get; init; }

    /// <summary>The evaluation footprint: counts always; CellIndices only for a cell subset.</summary>
    public FieldGeometry Geometry { get; init; }

    /// <summary>Source-file units text; empty when the source has no unit declarations.</summary>
    public string SourceUnits { get; init; } = "";

    /// <summary>No-data sentinel (NaN by default); comparison uses <see cref="IsNoData"/>, never bare equality.</summary>
    public float NoDataValue { get; init; } = float.NaN;

    /// <summary>Units and display semantics.</summary>
    public FieldDescription Description { get; init; }

    /// <summary>Optional display labels; null when none.</summary>
    public IReadOnlyList<FieldLabel> Labels { get; init; }

    /// <summary>
    /// False when no values were evaluated.
    /// </summary>
    public abstract bool HasValues { get; }

    /// <summary>True when <paramref name="value"/> is this product's no-data sentinel.</summary>
    public bool IsNoData(float value) => float.IsNaN(NoDataValue) ? float.IsNaN(value) : value.Equals(NoDataValue);
}
