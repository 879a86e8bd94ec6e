namespace EVRALIX.EFDC
{
    /// <summary>
    /// Negative Station.K codes that Station.ConvertLayerOpts leaves after a read (a positive K
    /// is a layer and 0 is depth-averaged): Z is a fixed depth (-2) or a fixed elevation (-3),
    /// -4 weights by the flow of a boundary group, and -6 gives min, average and max.
    /// </summary>
    public enum Aggregate
    {
        Fixed = -2,
        FixedZ = -3,
        FlowWeighted = -4,
        MinAvgMax = -6,
    }
}
