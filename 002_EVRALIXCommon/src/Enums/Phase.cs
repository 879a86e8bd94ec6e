namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Whether a constituent is treated as dissolved or as suspended particulate.
    /// </summary>
    public enum Phase
    {
        Dissolved = 0,
        Particulate = 1,
    }
}
