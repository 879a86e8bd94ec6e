namespace EVRALIX.Data.InputDataModels.Decomposition;

/// <summary>
/// How the grid is split into MPI subdomains: the strip layout of column widths and row heights
/// (the default, also what an absent "decomposition_method" reads as), the domain number each
/// cell carries, or the cut lines of a <see cref="CutDecomposition"/>.
/// </summary>
public enum DecompositionMethod
{
    Structured = 0,
    Domain = 1,
    CutDecomposition = 2,

    CutLines = CutDecomposition,
    DomainCut = CutDecomposition
}
