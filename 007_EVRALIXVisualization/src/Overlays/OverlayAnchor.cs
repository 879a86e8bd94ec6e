namespace EVRALIX.Visualization.Overlays;

/// <summary>
/// Nine-point anchoring grid for renderers.
/// </summary>
public enum OverlayAnchor
{
    /// <summary>
    /// Declared row by row, three per row, so a value equals row times 3 plus column. For example,
    /// Center is 4.
    /// </summary>
    TopLeft,
    TopCenter,
    TopRight,

    MiddleLeft,
    Center,
    MiddleRight,

    BottomLeft,
    BottomCenter,
    BottomRight,
}
