namespace EVRALIX.EFDC
{
    /// <summary>
    /// Values of a phytoplankton class's mobility_flag: 0 is non-motile (macrophytes), 1 motile.
    /// </summary>
    public enum EcoKineticsType
    {
        Immobile = 0,
    }
}
