namespace EVRALIX.Visualization.Layers;

/// <summary>Swatch that draws one <see cref="EVRALIX.Visualization.Styles.SymbolShape"/>
/// with the supplied fill / outline.
/// </summary>
/// <param name="Label">Text shown next to the swatch
/// (e.g. <c>X</c>, <c>Y</c>).</param>
/// <param name="Glyph">The shape, size, scale, fill, and outline spec
/// describing how to draw the marker.</param>
public sealed record LegendStationSymbol(string Label, LegendGlyph Glyph) : LegendItem(Label);
