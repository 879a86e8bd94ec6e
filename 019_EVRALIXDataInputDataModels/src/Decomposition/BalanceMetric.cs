namespace EVRALIX.Data.InputDataModels.Decomposition;

/// <summary>
/// What the subdomains are balanced on: the count of active cells, or the work of each cell
/// (its layers and bed).
/// </summary>
public enum BalanceMetric
{
    ActiveCells = 0,
    Work = 1,

    WetCellCount = Work
}
