namespace EVRALIX.Visualization.Layers;

/// <summary>Text-only swatch — used as a header above a group of
/// related items so the flat legend can express two-level structure.
/// </summary>
/// <param name="Label">Header text.</param>
public sealed record LegendText(string Label) : LegendItem(Label);
