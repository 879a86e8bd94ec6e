namespace EVRALIX.EFDC
{
    /// <summary>
    /// The rows of Grid.Stats, in the order Grid.GridStatistics fills them: DX, DY, bottom
    /// elevation, depth and surface elevation of the wet cells, and roughness.
    /// </summary>
    public enum GridStatsRow
    {
        DX = 0,
        DY = 1,
        Bathymetry = 2,
        Depth = 3,
        WaterDepth = 4,
        Roughness = 5
    }

    /// <summary>
    /// The columns of Grid.Stats: the mean (the sum until the statistics are complete), the
    /// minimum, the maximum and the count.
    /// </summary>
    public enum GridStatsColumn
    {
        Mean = 0,
        Min = 1,
        Max = 2,
        Count = 3
    }
}
