namespace EVRALIX.Visualization.Layers;

/// <summary>
/// Format used for graticule angle labels.
/// </summary>
public enum GraticuleAngleFormat
{
    /// <summary>
    /// Decimal is 0, so it is the enum's default value.
    /// </summary>
    Decimal = 0,
    DegreesMinutes = 1,
    DegreesMinutesSeconds = 2,
}
