using System.Drawing;

namespace EVRALIX.Visualization.Styles;

/// <summary>
/// Immutable pen style: a stroke color, a line width in pixels, and an optional dash pattern.
/// Widths are pixel counts (device pixels at backing-store scale).
/// </summary>
public readonly record struct PenStyle(Color Color, float Width = 1f, LineDash Dash = LineDash.Solid);
