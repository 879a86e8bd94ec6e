namespace EVRALIX.Controls
{
    /// <summary>
    /// Kind of data a rose plot shows. It picks the class breaks (Velocity: regular, Wind:
    /// Beaufort, Wave: Douglas, the others regular), the title and units, and whether the
    /// directions are read as "towards" (Velocity, Current) or "from" (the others).
    /// </summary>
    public enum RoseType
    {
        Velocity,
        Wind,
        Wave,
        Current,
        Categorical,
        ByAll
    }

    /// <summary>
    /// Number of direction sectors of a rose plot; the value is the sector count.
    /// </summary>
    public enum RoseDirection
    {
        Four = 4,
        Eight = 8,
        Sixteen = 16
    }
}
