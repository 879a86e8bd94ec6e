namespace EVRALIX.Data.InputDataModels.Decomposition;

/// <summary>
/// How the grid is split into subdomains for a parallel run: the structured NH x NV domain
/// blocks, or the subdomains grown from seeds inside cut lines (CutDecomposition).
/// </summary>
public enum DecompositionMethod
{
    Domain = 0,
    CutDecomposition = 1,

    Structured = Domain,
    CutLines = CutDecomposition,
    DomainCut = CutDecomposition
}
