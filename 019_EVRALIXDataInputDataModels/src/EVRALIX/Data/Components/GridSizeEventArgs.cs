namespace EVRALIX.Data.Components
{
    /// <summary>
    /// The new size of the grid sent with "GridSizeUpdated": LC cells, KC water layers, KB bed
    /// layers, the cells themselves and, when dead cells were removed, the mapping from each new
    /// cell index to its old one.
    /// </summary>
    public class GridSizeEventArgs : EventArgs
    {
        public int LC { get; }
        public int KC { get; }
        public int KB { get; }
        public List<ICellData> Cells { get; }
        public IReadOnlyList<int> CellRemap { get; }
        public int PreviousCellCount { get; }

        public GridSizeEventArgs(int lc, int kc, int kb, List<ICellData> cells, IReadOnlyList<int> cellRemap = null, int previousCellCount = 0)
        {
            LC = lc;
            KC = kc;
            KB = kb;
            Cells = cells;
            CellRemap = cellRemap;
            PreviousCellCount = previousCellCount;
        }
    }
}
