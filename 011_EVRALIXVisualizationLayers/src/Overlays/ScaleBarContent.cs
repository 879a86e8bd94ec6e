using System.Drawing;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>
/// Immutable payload describing one scale bar at a 1:1 device pixel scale.
///
/// Pixel-shape fields (Panel*, BarLength, Thickness, Margin) are populated
/// by the producer after measuring. The payload carries <see cref="Label"/> and
/// <see cref="TextWidthPx"/> so the renderer can center the label without measuring.
/// </summary>
public sealed record ScaleBarContent
{
    /// <summary>Panel outer width in device pixels. Zero means this panel is unmeasured.</summary>
    public int PanelWidthPx { get; init; }
    /// <summary>Panel outer height in device pixels.</summary>
    public int PanelHeightPx { get; init; }
    /// <summary>Length of the bar in pixels.</summary>
    public int BarLengthPx { get; init; }
    /// <summary>Thickness of the bar, in pixels.</summary>
    public int ThicknessPx { get; init; } = 6;
    /// <summary>Gap above the bar and between label and bar.</summary>
    public int MarginPx { get; init; } = 10;

    /// <summary>Label text drawn below the bar.</summary>
    public string Label { get; init; } = "";
    /// <summary>Horizontal advance of <see cref="Label"/>, in device pixels. Producer must measure with the corresponding font.</summary>
    public double TextWidthPx { get; init; }
    /// <summary>Text style used for the label.</summary>
    public TextStyle TextStyle { get; init; }

    /// <summary>
    /// Fills the right half of the bar and draws the bar outline and the tick.
    /// </summary>
    public Color BarColor { get; init; } = Color.Black;
    /// <summary>
    /// Used only when ShowBorder is true.
    /// </summary>
    public Color BorderColor { get; init; } = Color.Black;
    /// <summary>
    /// Filled over the whole panel before anything else, so the bar and label sit on top of it.
    /// </summary>
    public Color BackgroundColor { get; init; } = Color.White;
    public bool ShowBorder { get; init; } = true;
}
