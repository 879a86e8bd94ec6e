using System;
using System.Collections.Generic;
using System.Drawing;

using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

/// <summary>Specification of a station marker's appearance: shape,
/// half-size, scale multiplier, fill, outline colour and outline width.
/// Colours are compared by their ARGB value.
/// </summary>
/// <param name="Shape">Marker shape.</param>
/// <param name="Size">Half-size; radius = <c>Size * Scale</c>.</param>
/// <param name="Scale">Converts the unit-disc <paramref name="Size"/>
/// into a screen radius.</param>
/// <param name="FillColor">Fill colour (ARGB).</param>
/// <param name="OutlineColor">Pen colour for the outline (ARGB).</param>
/// <param name="OutlineWidth">Pen width for the outline, in the
/// same units as <paramref name="Scale"/>.</param>
public sealed record LegendGlyph(SymbolShape Shape, float Size, float Scale, Color FillColor, Color OutlineColor, float OutlineWidth)
{
    /// <summary>Outer radius of the glyph.
    /// </summary>
    public float Radius => Size * Scale;

    /// <summary>Ring in unit-disc coordinates. Returns an empty array
    /// for shapes that have no ring representation.
    /// </summary>
    public IReadOnlyList<PointF> Ring =>SymbolGeometry.UnitRing(Shape) ?? [];

    /// <summary>
    /// Colours are compared by ToArgb because Color equality also weighs name and known-colour
    /// state, so Color.Red and Color.FromArgb(255, 0, 0) would otherwise differ. float.Equals,
    /// unlike ==, treats NaN as equal to itself.
    /// </summary>
    public bool Equals(LegendGlyph? other)
    {
        if (other is not null && Shape == other.Shape && Size.Equals(other.Size) && Scale.Equals(other.Scale) && FillColor.ToArgb() == other.FillColor.ToArgb() && OutlineColor.ToArgb() == other.OutlineColor.ToArgb())
        {
            return OutlineWidth.Equals(other.OutlineWidth);
        }

        return false;
    }
    /// <summary>
    /// Hashes the same ARGB values that Equals compares, so glyphs that are equal under the ARGB
    /// colour rule always get the same hash.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Shape, Size, Scale, FillColor.ToArgb(), OutlineColor.ToArgb(), OutlineWidth);
}
