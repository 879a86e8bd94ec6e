using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

/// <summary>Swatch for one track — a past/future preview polyline plus
/// a marker dot. The line is rendered with <see cref="LegendTrack.Past"/>
/// and <see cref="LegendTrack.Future"/>.
/// </summary>
/// <param name="Label">Element name shown next to the swatch
/// (e.g. <c>X</c>, <c>Y</c>, <c>E</c>).</param>
/// <param name="Past">Pen used for the past-nodes preview line.</param>
/// <param name="Future">Pen used for the future-nodes preview line.</param>
/// <param name="MarkerSize">Radius of the leading dot, in pixels.</param>
public sealed record LegendTrack(string Label, PenStyle Past, PenStyle Future, float MarkerSize) : LegendItem(Label);
