namespace EVRALIX.Visualization.Styles;

/// <summary>Named line dash pattern.</summary>
public enum LineDash
{
    /// <summary>
    /// Solid is the zero value, so an unset dash draws solid.
    /// </summary>
    Solid,
    Dash,
    Dot,
    DashDot,
    DashDotDot,
}
