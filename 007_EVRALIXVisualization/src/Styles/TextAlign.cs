namespace EVRALIX.Visualization.Styles;

/// <summary>
/// Nine-direction text anchoring — the text analog of
/// <see cref="Overlays.OverlayAnchor"/>.
/// </summary>
public enum TextAlign
{
    /// <summary>Both axes centered — the zero value, so an unset field reads
    /// as Center.</summary>
    Center,

    /// <summary>
    /// The declaration order differs from OverlayAnchor's, so the two cannot be cast into each
    /// other. Center is 0 here but 4 there.
    /// </summary>
    MiddleLeft,
    MiddleRight,
    BottomCenter,
    TopCenter,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
}
