namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// Values of a phytoplankton class's mobility_flag (0 = fixed, 1 = floating, the default).
    /// </summary>
    public enum EphytoMobilityFlag
    {
        MOBILE = 1
    }
}
