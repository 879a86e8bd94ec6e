
namespace EVRALIX.EFDC.FieldData;

/// <summary>What the evaluated field covers: every painted cell, or just the requested cell subset.</summary>
public sealed record FieldGeometry
{
    /// <summary>Cells covered (the subset size when <see cref="CellIndices"/> is non-null).</summary>
    public int CellCount { get; init; }

    /// <summary>
    /// Null when the whole model is covered; otherwise the requested cell indices.
    /// </summary>
    public int[] CellIndices { get; init; }

    /// <summary>Vertical layers per covered cell. Default 1.</summary>
    public int LayerCount { get; init; } = 1;

    /// <summary>The vertical domain of the field.</summary>
    public VerticalDomain Domain { get; init; }

    /// <summary>
    /// The 0-based grid index of the i-th covered cell: CellIndices[i] when a subset is given;
    /// == i when <see cref="CellIndices"/> is null (whole model).
    /// </summary>
    public int CellIndexAt(int i) => CellIndices != null ? CellIndices[i] : i;

    /// <summary>A whole-model geometry of <paramref name="cellCount"/> painted cells.</summary>
    public static FieldGeometry AllCells(int cellCount, int layerCount = 1,
        VerticalDomain domain = VerticalDomain.NotApplicable)
        => new FieldGeometry { CellCount = cellCount, LayerCount = layerCount, Domain = domain };

    /// <summary>A geometry over exactly <paramref name="cellIndices"/> (CellIndices carried as-is).</summary>
    public static FieldGeometry Subset(int[] cellIndices, int layerCount = 1,
        VerticalDomain domain = VerticalDomain.NotApplicable)
        => new FieldGeometry
        {
            CellCount = cellIndices == null ? 0 : cellIndices.Length,
            CellIndices = cellIndices,
            LayerCount = layerCount,
            Domain = domain,
        };
}
