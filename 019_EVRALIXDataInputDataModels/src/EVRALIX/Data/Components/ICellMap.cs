namespace EVRALIX.Data.Components
{
    /// <summary>
    /// What a grid tells about its cells by (I, J): its size, which cells are active, and the
    /// cell number (L) of a position.
    /// </summary>
    public interface ICellMap
    {
        /// <summary>
        /// The index with its cell number L; an inactive or out-of-grid position comes back unchanged.
        /// </summary>
        CellIndex Resolve(CellIndex index);

        bool IsActive(int i, int j);

        int ColumnCount { get; }

        int RowCount { get; }

        int ActiveCellCount { get; }
    }
}
