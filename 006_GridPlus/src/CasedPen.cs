using EVRALIX.Visualization.Styles;

namespace GridPlus
{
    /// <summary>
    /// A selection pen with an optional casing pen.
    /// </summary>
    public readonly record struct CasedPen(PenStyle Core, PenStyle? Casing);
}
