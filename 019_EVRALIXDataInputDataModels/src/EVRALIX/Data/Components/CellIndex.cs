namespace EVRALIX.Data.Components;
// Generic 2D cell index with optional L (layer) included
public readonly record struct CellIndex(int I, int J, int L = 0)
{
    public CellIndex WithL(int l) => this with { L = l };
    /// <summary>
    /// The layer is left out when L is zero or negative, so (1,2) and (1,2,L=0) print the same.
    /// </summary>
    public override string ToString()
        => L <= 0 ? $"({I},{J})" : $"({I},{J},L={L})";
}
public readonly record struct CellIndex3D(int I, int J, int K, int L = 0)
{
    public static CellIndex3D From(CellIndex idx, int k) => new(idx.I, idx.J, k, idx.L);
}
