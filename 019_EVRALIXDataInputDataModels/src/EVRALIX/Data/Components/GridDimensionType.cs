namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Which layer count a grid follows: the water column (KC) or the sediment bed (KB).
    /// </summary>
    public enum GridDimensionType
    {
        Water = 0,
        Bed = 1
    }
}
