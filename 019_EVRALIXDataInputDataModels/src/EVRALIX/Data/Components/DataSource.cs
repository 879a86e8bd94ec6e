namespace EVRALIX.Data.Components
{
    /// <summary>
    /// Where a <see cref="GridDataProvider{T}"/> takes its values from. The numbers follow
    /// InitialConditionMode (Constant 0, Spatial 1 read from an ASCII file).
    /// </summary>
    public enum DataSource
    {
        Constant = 0,
        Ascii = 1,
        Json = 2
    }
}
