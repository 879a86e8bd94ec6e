using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Visualization.Layers;

/// <summary>Bitmap swatch — typically a static logo.
/// </summary>
/// <param name="Label">Text shown next to the swatch.</param>
/// <param name="Image">The source pixels.</param>
public sealed record LegendIcon(string Label, ImageBuffer Image) : LegendItem(Label);
