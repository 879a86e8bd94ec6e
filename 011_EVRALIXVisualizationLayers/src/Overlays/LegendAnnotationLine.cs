namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>One annotation line of a legend: <see cref="Text"/> placed after the row with the 0-based index <see cref="MeasureAfterRow"/>.</summary>
public sealed record LegendAnnotationLine(string Text, int MeasureAfterRow);
