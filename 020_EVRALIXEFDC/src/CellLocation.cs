namespace EVRALIX.EFDC
{
    /// <summary>
    /// A cell's vertical layering flag (Cell.iGVC), as Model.InitializeGVC sets it: Active for a
    /// cell whose bottom layer KL is above layer 1, so only layers KL to KC hold water, and Bulk
    /// for a cell whose layers span the whole column.
    /// </summary>
    public enum CellLocation
    {
        Active = 1,
        Bulk = 2
    }
}
