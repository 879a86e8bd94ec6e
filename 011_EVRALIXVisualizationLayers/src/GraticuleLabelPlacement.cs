namespace EVRALIX.Visualization.Layers;

/// <summary>
/// Whether graticule labels sit outside or inside the viewport edge.
/// </summary>
public enum GraticuleLabelPlacement
{
    /// <summary>
    /// Outside is 0, so it is the enum's default value.
    /// </summary>
    Outside = 0,
    Inside = 1,
}
