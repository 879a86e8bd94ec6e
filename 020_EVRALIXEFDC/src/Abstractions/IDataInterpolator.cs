namespace EVRALIX.EFDC.Abstractions
{
    /// <summary>
    /// Interface for data interpolation operations
    /// </summary>
    public interface IDataInterpolator
    {
        /// <summary>
        /// Interpolate cell-centered data to node-centered values
        /// </summary>
        /// <param name="cellData">Data values for each cell, arranged by layer</param>
        /// <returns>Interpolated data values for each node</returns>
        float[] InterpolateCellDataToNodes(float[][] cellData);
    }
}
