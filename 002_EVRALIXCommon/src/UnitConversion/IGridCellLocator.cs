namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Optional host contract: model-grid cell-center geometry.
    /// </summary>
    public interface IGridCellLocator
    {
        /// <summary>Cell center for column i, row j; false if unavailable.</summary>
        bool TryGetCellCenter(int i, int j, out double x, out double y);

        /// <summary>Cell indices containing (x,y); false if outside the grid.</summary>
        bool TryGetCellIndex(double x, double y, out int i, out int j);
    }
}
