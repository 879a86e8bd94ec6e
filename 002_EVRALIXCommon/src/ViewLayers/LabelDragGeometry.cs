using System;
using System.Drawing;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;

namespace EVRALIX.Common.ViewLayers;

/// <summary>Shared geometry for the label edit tools: hit-testing a placed label quad,
/// converting a screen drag into an offset change, and recovering a label's anchor from its
/// placed quad.</summary>
public static class LabelDragGeometry
{
    /// <summary>True when <paramref name="p"/> lies inside or on the quad (all edge cross
    /// products share one sign), or within <paramref name="tolerancePx"/> of any edge.
    /// <paramref name="tolerancePx"/> &lt;= 0 is the strict test.</summary>
    public static bool Contains(TextQuad quad, Vector2d p, double tolerancePx)
    {
        Vector2d[] c = { quad.P0, quad.P1, quad.P2, quad.P3 };
        bool pos = false, neg = false;              // edge cross direction
        for (int i = 0; i < 4; i++)
        {
            Vector2d a = c[i], b = c[(i + 1) % 4];
            double cross = (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
            // A point exactly on an edge's line sets neither flag.
            if (cross > 0) pos = true; else if (cross < 0) neg = true;
        }
        // Crosses that all share one sign, or are zero, mean the point is inside or on the quad,
        // assuming P0..P3 go round a convex quad.
        if (!(pos && neg)) return true;
        // The tolerance band is checked only after the strict test fails.
        if (tolerancePx <= 0) return false;
        for (int i = 0; i < 4; i++)
            if (DistanceToSegment(p, c[i], c[(i + 1) % 4]) <= tolerancePx) return true;
        return false;
    }

    private static double DistanceToSegment(Vector2d p, Vector2d a, Vector2d b)
    {
        Vector2d ab = b - a;
        double len2 = ab.LengthSquared;
        // A zero-length edge measures the distance to its single point.
        double t = len2 == 0 ? 0 : Math.Clamp(Vector2d.Dot(p - a, ab) / len2, 0, 1);
        return (p - (a + ab * t)).Length;
    }

    /// <summary>Screen (dx, dy) pixel drag delta -> the offset delta in the label's rotated
    /// frame, with the Y axis flipped.</summary>
    public static PointF ScreenDeltaToOffset(double dxPx, double dyPx, float labelAngle)
    {
        // Example: at 90 degrees a drag of (10, 0) px gives odx = 0 and ody = -10, which is
        // returned as (0, 10).
        double a = labelAngle * Math.PI / 180;
        double c = Math.Cos(a), s = Math.Sin(a);
        // Inverse rotation of the delta by the label angle.
        double odx = dxPx * c + dyPx * s;
        double ody = -dxPx * s + dyPx * c;
        // Screen +y is DOWN, the offset y-axis is UP => dy = -y.
        return new PointF((float)odx, (float)-ody);
    }

    /// <summary>The label's anchor position: the placed quad's first corner minus the first
    /// corner of a quad of the same size computed at the origin with the label's
    /// <paramref name="align"/>, offset and angle.</summary>
    public static Vector2d Anchor(TextQuad placed, TextAlign align, PointF offset, float labelAngle)
    {
        // The width is taken along P0-P1 and the height along P0-P3.
        double w = (placed.P1 - placed.P0).Length, h = (placed.P3 - placed.P0).Length;
        // The angle is negated to match the text style, whose rotation is set to minus the label
        // angle. A quad placed at the origin makes bare.P0 just the corner's offset from the
        // anchor.
        var bare = TextPlacement.Compute(Vector2d.Zero, w, h, align, offset.X, offset.Y, -labelAngle);
        return placed.P0 - bare.P0;
    }

    /// <summary>Centre of the quad (midpoint of its P0-P2 diagonal).</summary>
    public static Vector2d Center(TextQuad quad) => (quad.P0 + quad.P2) * 0.5;
}
