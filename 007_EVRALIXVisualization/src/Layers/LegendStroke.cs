using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

/// <summary>Polyline swatch — e.g. a fault trace or model outline.
/// </summary>
/// <param name="Label">Text shown next to the swatch.</param>
/// <param name="Points">The points of the polyline, in the legend's local
/// 0 .. 1 normalised coordinates.</param>
/// <param name="Pen">Pen used to draw the polyline.</param>
public sealed record LegendStroke(string Label, IReadOnlyList<PointF> Points, PenStyle Pen) : LegendItem(Label)
{
    /// <summary>
    /// Points are compared element by element because the generated record equality would compare
    /// the lists by reference, so separately built lists with the same points would differ. Two
    /// empty lists count as equal.
    /// </summary>
    public bool Equals(LegendStroke? other)
    {
        if ((object?)other != null && Label == other.Label && Pen.Equals(other.Pen))
        {
            return Enumerable.SequenceEqual(Points, other.Points);
        }

        return false;
    }

    /// <summary>
    /// Points are hashed one by one in order, so strokes that Equals accepts always produce the
    /// same hash.
    /// </summary>
    public override int GetHashCode()
    {
        HashCode hash = default;
        hash.Add(Label);
        hash.Add(Pen);
        foreach (PointF p in Points)
        {
            hash.Add(p);
        }

        return hash.ToHashCode();
    }
}
