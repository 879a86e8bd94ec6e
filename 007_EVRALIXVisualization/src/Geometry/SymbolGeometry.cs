using System;
using System.Collections.Generic;
using System.Drawing;

using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Geometry;
/// <summary>
/// The geometry of the discrete point-marker symbology (the styles in <see cref="SymbolShape"/>, the compass
/// letters and facility glyphs included), gathered into one place so the renderer and other consumers agree on
/// what each symbol looks like.
/// <para>
/// A symbol's outline falls into one of three <b>families</b> (<see cref="FamilyOf"/>):
/// <list type="bullet">
/// <item><description><see cref="Polygons(int,System.Single,System.Single,System.Single,System.Single)"/>,
/// <see cref="Trapezoidal"/>, the <see cref="Stars"/> and the <see cref="Fans"/> — a closed ring (<see cref="IsClosedRing"/>);</description></item>
/// <item><description><see cref="Rays(System.Int32,System.Single,System.Single,System.Single,System.Single)"/>
/// — straight rays out of the center;</description></item>
/// <item><description>the strips — the compass letters and the facility glyphs.</description></item>
/// </list>
/// The symbols are also available as <see cref="UnitRing(SymbolShape)"/>: the outline centered at the origin
/// with size scale 1, built once.
/// </para></summary>
public static class SymbolGeometry
{
    /// <summary>The end points of <paramref name="count"/> <b>rays</b> evenly spaced around the origin, the first
    /// at <paramref name="angle"/>.</summary>
    /// <param name="count">The number of rays.</param>
    /// <param name="x0">The origin x coordinate.</param>
    /// <param name="y0">The origin y coordinate.</param>
    /// <param name="angle">The rotation angle of the first ray.</param>
    /// <param name="radius">The outer ray radius.</param>
    public static PointF[] Rays(int count, float x0, float y0, float angle, float radius)
    {
        // Only the end points are returned, with no center point; count 0 gives an empty array,
        // and a negative count throws when the array is allocated.
        PointF[] points = new PointF[count];

        for (int k = 0; k < count; k++)
        {
            // Rays are 2π/count apart, so count 4 from angle 0 lands at 0°, 90°, 180° and 270°.
            double kangle = angle + (2 * k * Math.PI) / count;
            points[k] = new PointF(x0 + (float)(radius * Math.Cos(kangle)), y0 + (float)(radius * Math.Sin(kangle)));
        }
        return points;
    }

    /// <summary>Draws <paramref name="count"/> fans: each fan is a spoke at angle <c>angle + 2πk/count</c>
    /// of width <c>ratio × radius</c> ending at radius <paramref name="radius"/>, joined to the previous spoke
    /// through an inner vertex halfway between them, as a closed ring.</summary>
    /// <param name="count">The number of fans.</param>
    /// <param name="x0">The origin x coordinate.</param>
    /// <param name="y0">The origin y coordinate.</param>
    /// <param name="angle">The angle of the first fan.</param>
    /// <param name="radius">The outer fan radius.</param>
    /// <param name="ratio">The ratio of the spoke width to the outer radius.</param>
    public static PointF[] Fans(int count, float x0, float y0, float angle, float radius, float ratio)
    {
        // Each spoke takes three points (inner vertex and two outer corners), plus one closing
        // copy of the first point, so count 4 gives 13 points.
        PointF[] points = new PointF[3 * count + 1];

        double kangle, px, py;
        // rangle is half the angular gap between spokes, so kangle − rangle is the bisector toward
        // the previous spoke.
        double rangle = Math.PI / count;
        // dr is half the spoke width; ratio 0.25 at radius 1 gives dr = 0.125.
        double dr = 0.5 * ratio * radius;
        // This is where the facing edges of two neighbouring spokes meet on their bisector: with
        // count 4, pr = 0.125 / sin 45° ≈ 0.177. Shape passes counts 2 to 6 only; as count nears 1
        // the sine nears zero and pr grows without bound.
        double pr = dr / Math.Sin(rangle);

        for (int k = 0; k < count; k++)
        {
            kangle = angle + (2 * k * Math.PI) / count;
            px = Math.Cos(kangle);
            py = Math.Sin(kangle);
            points[3 * k] = new PointF((float)(x0 + pr * Math.Cos(kangle - rangle)),
                (float)(y0 + pr * Math.Sin(kangle - rangle)));
            // The outer corners sit dr to either side of the tip along its perpendicular, so they
            // lie at √(radius² + dr²), slightly beyond radius. This corner faces the previous
            // spoke, which keeps it next to the inner vertex added just before it.
            points[3 * k + 1] = new PointF(x0 + (float)(radius * px + dr * py), y0 + (float)(radius * py - dr * px));
            points[3 * k + 2] = new PointF(x0 + (float)(radius * px - dr * py), y0 + (float)(radius * py + dr * px));
        }
        // Repeating the first inner vertex closes the ring.
        points[3 * count] = new PointF(points[0].X, points[0].Y);

        return points;
    }

    /// <summary>Stars with <paramref name="count"/> points, alternating outer (<paramref name="radius"/>)
    /// and inner (<c>radius × ratio</c>) vertices: a star tip then the notch between it and the next.</summary>
    /// <param name="count">The number of outer tips.</param>
    /// <param name="x0">The origin x coordinate.</param>
    /// <param name="y0">The origin y coordinate.</param>
    /// <param name="angle">The angle of the first tip.</param>
    /// <param name="radius">The outer tip radius.</param>
    /// <param name="ratio">The ratio of the notch radius to the tip radius.</param>
    public static PointF[] Stars(int count, float x0, float y0, float angle, float radius, float ratio)
    {
        // Each tip has one notch, plus a closing copy of the first point, so count 5 gives 11
        // points.
        PointF[] points = new PointF[2 * count + 1];

        double kangle;
        // Each notch sits π/count after its tip, midway to the next tip.
        double rangle = Math.PI / count;
        double rratio = ratio * radius;

        for (int k = 0; k < count; k++)
        {
            kangle = angle + (2 * k * Math.PI) / count;
            points[2 * k] = new PointF(x0 + (float)(radius * Math.Cos(kangle)), y0 + (float)(radius * Math.Sin(kangle)));
            points[2 * k + 1] = new PointF(x0 + (float)(rratio * Math.Cos(kangle + rangle)),
                y0 + (float)(rratio * Math.Sin(kangle + rangle)));
        }
        points[2 * count] = new PointF(points[0].X, points[0].Y);  // close loop

        return points;
    }

    /// <summary>Draws a regular polygon with <paramref name="count"/> vertices and the given
    /// radius at the given origin, as a closed ring, from the given angle.</summary>
    /// <param name="count">The number of vertices.</param>
    /// <param name="x0">The origin x coordinate.</param>
    /// <param name="y0">The origin y coordinate.</param>
    /// <param name="angle">The angle of the first vertex.</param>
    /// <param name="radius">The polygon radius.</param>
    public static PointF[] Polygons(int count, float x0, float y0, float angle, float radius)
    {
        // The extra slot repeats the first vertex to close the ring, so count 3 gives 4 points.
        PointF[] points = new PointF[count + 1];

        double kangle;

        for (int k = 0; k < count; k++)
        {
            kangle = angle + (2 * k * Math.PI) / count;
            points[k] = new PointF(x0 + (float)(radius * Math.Cos(kangle)), y0 + (float)(radius * Math.Sin(kangle)));
        }
        points[count] = new PointF(points[0].X, points[0].Y);  // close loop

        return points;
    }

    /// <summary>Draws a trapezoid as a closed ring: a short upper side at 60° and 120°, and a long lower side
    /// at 210° and 330° on the given radius.</summary>
    /// <param name="x0">The origin x coordinate.</param>
    /// <param name="y0">The origin y coordinate.</param>
    /// <param name="radius">The trapezoid size.</param>
    public static PointF[] Trapezoidal(float x0, float y0, float radius)
    {
        PointF[] points = new PointF[5];

        // This is 30°, so the vertices fall at 60°, 120°, 210° and 330°.
        double angle = Math.PI / 6;
        // This puts the upper side at y = +0.5·radius, because dangle·sin 60° = 0.5·radius, while
        // the lower corners sit at radius·sin 210° = −0.5·radius. At radius 1 the top is about
        // 0.577 wide and the bottom about 1.732.
        double dangle = 0.5 * radius / Math.Sin(2 * angle);

        points[0] = new PointF(x0 + (float)(dangle * Math.Cos(2 * angle)), y0 + (float)(dangle * Math.Sin(2 * angle)));
        points[1] = new PointF(x0 + (float)(dangle * Math.Cos(4 * angle)), y0 + (float)(dangle * Math.Sin(4 * angle)));
        points[2] = new PointF(x0 + (float)(radius * Math.Cos(7 * angle)), y0 + (float)(radius * Math.Sin(7 * angle)));
        points[3] = new PointF(x0 + (float)(radius * Math.Cos(11 * angle)), y0 + (float)(radius * Math.Sin(11 * angle)));
        points[4] = new PointF(points[0].X, points[0].Y);  // close loop

        return points;
    }

    /// <summary>
    /// The outline of style <paramref name="style"/> centered at <c>(<paramref name="x0"/>, <paramref name="y0"/>)</c>
    /// with size scale <paramref name="radius"/>. <c>null</c> for the "<c>none</c>" style and unknown styles.
    /// </summary>
    public static PointF[] Shape(int style, float x0, float y0, float radius)
    {
        float r1;
        // Multiples of this give the start angles: 2·angle = 90° and −angle = −45°.
        float angle = (float)(Math.PI / 4);  // 45 degree angle

        switch (style)
        {
            // Code 0 and the default branch both return null, so callers must handle null.
            case 0:
                return null;

            // --- Ray family: two to six straight rays out of the center ---
            case (int)SymbolShape.VertBar:
                // The two opposite end points at 90° and 270° span a vertical line through the
                // center.
                return Rays(2, x0, y0, 2 * angle, radius);
            case (int)SymbolShape.HorzBar:
                return Rays(2, x0, y0, 0, radius);
            case (int)SymbolShape.Slash:
                return Rays(2, x0, y0, angle, radius);
            case (int)SymbolShape.BackSlash:
                return Rays(2, x0, y0, -angle, radius);
            case (int)SymbolShape.TriRadial:
                return Rays(3, x0, y0, 2 * angle, radius);
            case (int)SymbolShape.Cross:
                return Rays(4, x0, y0, 0, radius);
            case (int)SymbolShape.XCross:
                return Rays(4, x0, y0, angle, radius);
            case (int)SymbolShape.PentaRadial:
                return Rays(5, x0, y0, 2 * angle, radius);
            case (int)SymbolShape.Asterisk:
                return Rays(6, x0, y0, 2 * angle, radius);

            // --- Fan family: two to six spokes, a quarter of the radius wide, as a closed ring ---
            case (int)SymbolShape.VertBar2:
                return Fans(2, x0, y0, 2 * angle, radius, 0.25f);
            case (int)SymbolShape.HorzBar2:
                return Fans(2, x0, y0, 0, radius, 0.25f);
            case (int)SymbolShape.Slash2:
                return Fans(2, x0, y0, angle, radius, 0.25f);
            case (int)SymbolShape.BackSlash2:
                return Fans(2, x0, y0, -angle, radius, 0.25f);
            case (int)SymbolShape.TriRadial2:
                return Fans(3, x0, y0, 2 * angle, radius, 0.25f);
            case (int)SymbolShape.Cross2:
                return Fans(4, x0, y0, 0, radius, 0.25f);
            case (int)SymbolShape.XCross2:
                return Fans(4, x0, y0, angle, radius, 0.25f);
            case (int)SymbolShape.PentaRadial2:
                return Fans(5, x0, y0, 2 * angle, radius, 0.25f);
            case (int)SymbolShape.Asterisk2:
                return Fans(6, x0, y0, 2 * angle, radius, 0.25f);

            // --- Star family (closed ring) ---
            case 12:       // Star3
                // The law of sines gives these notch-to-tip ratios: about 0.261 for three tips,
                // 0.276 for four, 0.382 for five and 0.577 for six. The five- and six-tip values
                // put each notch on the straight line joining tips two apart.
                r1 = (float)(Math.Sin(Math.PI / 24) / Math.Sin(5 * Math.PI / 6));
                return Stars(3, x0, y0, 2 * angle, radius, r1);
            case 11:       // Star4
                r1 = (float)(Math.Sin(Math.PI / 16) / Math.Sin(3 * Math.PI / 4));
                return Stars(4, x0, y0, 2 * angle, radius, r1);
            case 10:       // Star5
                r1 = (float)(Math.Sin(Math.PI / 10) / Math.Sin(7 * Math.PI / 10));
                return Stars(5, x0, y0, 2 * angle, radius, r1);
            case 9:       // Star6
                r1 = (float)(Math.Sin(Math.PI / 6) / Math.Sin(2 * Math.PI / 3));
                return Stars(6, x0, y0, 2 * angle, radius, r1);
            // --- Polygon family (closed ring): circle, triangle, square, trapezoidal, pentagon, hexagon ---
            case (int)SymbolShape.Circle:
                // Thirty-six vertices, 10° apart, approximate the circle.
                return Polygons(36, x0, y0, 0, radius);
            case (int)SymbolShape.Trapezoidal:
                return Trapezoidal(x0, y0, radius);
            case (int)SymbolShape.Triangle:
                // The first vertex is at +90°; InvertedTriangle starts at −90° instead.
                return Polygons(3, x0, y0, 2 * angle, radius);
            case (int)SymbolShape.InvertedTriangle:
                return Polygons(3, x0, y0, -2 * angle, radius);
            case (int)SymbolShape.Square:
                // Starting at 45° makes the sides axis-aligned; RotatedSquare starts at 0° and so
                // stands on a corner.
                return Polygons(4, x0, y0, angle, radius);
            case (int)SymbolShape.RotatedSquare:
                return Polygons(4, x0, y0, 0, radius);
            case (int)SymbolShape.Pentagon:
                return Polygons(5, x0, y0, 2 * angle, radius);
            case (int)SymbolShape.Hexagon:
                return Polygons(6, x0, y0, 2 * angle, radius);

            // --- Letter strips ([0,1]² units, mapped center + (2v-1)R) ---
            case (int)SymbolShape.North:
                // FromUnitSquare overwrites its argument, so each case must pass a freshly built
                // array, since a shared one would be shifted again on every call. For example,
                // (0.125, 0) lands at (x0 − 0.75·radius, y0 − radius).
                return FromUnitSquare(new[] { new PointF(0.125f, 0), new PointF(0.125f, 1), new PointF(0.875f, 0), new PointF(0.875f, 1) },
                    x0, y0, radius);
            case (int)SymbolShape.East:
                return FromUnitSquare(new[] { new PointF(0.875f, 1), new PointF(0.125f, 1), new PointF(0.125f, 0.5f), new PointF(0.875f, 0.5f),
                                              new PointF(0.125f, 0.5f), new PointF(0.125f, 0), new PointF(0.875f, 0) },
                    x0, y0, radius);
            case (int)SymbolShape.West:
                return FromUnitSquare(new[] { new PointF(0, 1), new PointF(0.25f, 0), new PointF(0.5f, 0.5f), new PointF(0.75f, 0), new PointF(1, 1) },
                    x0, y0, radius);
            case (int)SymbolShape.South:
                return FromUnitSquare(new[]
                {
                    new PointF(0.8462f, 0.8462f), new PointF(0.75f, 0.9363f), new PointF(0.7047f, 0.9594f), new PointF(0.6169f, 0.9877f),
                    new PointF(0.5f, 1), new PointF(0.4312f, 0.9956f), new PointF(0.3404f, 0.9759f), new PointF(0.25f, 0.9363f),
                    new PointF(0.2f, 0.9f), new PointF(0.1356f, 0.7999f), new PointF(0.125f, 0.75f), new PointF(0.1632f, 0.651f),
                    new PointF(0.2344f, 0.5982f), new PointF(0.3306f, 0.555f), new PointF(0.5f, 0.5f), new PointF(0.5583f, 0.4822f),
                    new PointF(0.6696f, 0.4448f), new PointF(0.7659f, 0.4016f), new PointF(0.837f, 0.3488f), new PointF(0.875f, 0.25f),
                    new PointF(0.8643f, 0.2f), new PointF(0.8f, 0.1f), new PointF(0.75f, 0.0631f), new PointF(0.6599f, 0.0235f),
                    new PointF(0.569f, 0.0041f), new PointF(0.5f, 0), new PointF(0.383f, 0.0124f), new PointF(0.2952f, 0.0406f),
                    new PointF(0.2f, 0.1f), new PointF(0.1538f, 0.1538f)
                }, x0, y0, radius);
            case (int)SymbolShape.WithdrawalW:
                return FromUnitSquare(new[] { new PointF(0, 1), new PointF(0.25f, 0), new PointF(0.5f, 0.5f), new PointF(0.75f, 0), new PointF(1, 1) },
                    x0, y0, radius);
            case (int)SymbolShape.ReturnR:
                return FromUnitSquare(new[] { new PointF(0.125f, 0), new PointF(0.125f, 1), new PointF(0.625f, 1), new PointF(0.875f, 0.75f),
                                              new PointF(0.875f, 0.5f), new PointF(0.625f, 0.5f), new PointF(0.125f, 0.5f), new PointF(0.5f, 0.5f),
                                              new PointF(0.875f, 0) },
                    x0, y0, radius);

            // --- Facility glyphs ([-1,1]² units, mapped center + vR) ---
            case (int)SymbolShape.Flow:             // square with both diagonals
                // This is one continuous strip: the closed square, then a diagonal, the y = 1 edge
                // retraced, and the other diagonal.
                return FromCentered(new[] { new PointF(-1, -1), new PointF(1, -1), new PointF(1, 1), new PointF(-1, 1),
                                            new PointF(-1, -1), new PointF(1, 1), new PointF(-1, 1), new PointF(1, -1) },
                    x0, y0, radius);
            case (int)SymbolShape.WithdrawalReturn: // four quarter sectors, each bracketed by the center
            {
                // With 15° steps, seven arc points span 90°, so sector k runs from (2k+1)·45° to
                // (2k+3)·45°. The four sectors tile the circle, giving 36 points in all.
                float step = angle / 3;
                List<PointF> sectors = new List<PointF>();
                for (int k = 0; k < 4; k++)
                {
                    float kangle = (2 * k + 1) * angle;
                    // Each sector starts and ends at the center, which closes it as its own wedge
                    // within the single strip.
                    sectors.Add(new PointF(x0, y0));
                    for (int j = 0; j < 7; j++)
                    {
                        sectors.Add(new PointF(x0 + radius * (float)Math.Cos(kangle), y0 + radius * (float)Math.Sin(kangle)));
                        kangle += step;
                    }
                    sectors.Add(new PointF(x0, y0));
                }
                return sectors.ToArray();
            }
            case (int)SymbolShape.Structure:
                // The base from (−1, −0.5774) to (1, −0.5774) and both slanted sides all measure
                // about 2, and the vertex average is the origin. The apex is repeated to close the
                // triangle.
                return FromCentered(new[] { new PointF(0, 1.1548f), new PointF(-1, -0.5774f), new PointF(1, -0.5774f), new PointF(0, 1.1548f) },
                    x0, y0, radius);
            case (int)SymbolShape.JetPlume:         // diamond with both diagonals
                // The diamond closes at (0, 1), then comes the vertical diagonal, a retraced edge
                // to (−1, 0), and the horizontal diagonal.
                return FromCentered(new[] { new PointF(0, 1), new PointF(-1, 0), new PointF(0, -1), new PointF(1, 0),
                                            new PointF(0, 1), new PointF(0, -1), new PointF(-1, 0), new PointF(1, 0) },
                    x0, y0, radius);

            default:
                return null;
        }
    }

    /// <summary>Maps points given in [0,1]² units to <c>center + (2v − 1) × radius</c>, in place.</summary>
    private static PointF[] FromUnitSquare(PointF[] points, float x0, float y0, float radius)
    {
        for (int i = 0; i < points.Length; i++)
        {
            // Doubling then shifting maps 0 to −radius, 0.5 to the center and 1 to +radius.
            points[i].X = x0 + (2 * points[i].X - 1) * radius;
            points[i].Y = y0 + (2 * points[i].Y - 1) * radius;
        }
        return points;
    }

    /// <summary>Maps points given in [-1,1]² units to <c>center + v × radius</c>, in place.</summary>
    private static PointF[] FromCentered(PointF[] points, float x0, float y0, float radius)
    {
        for (int i = 0; i < points.Length; i++)
        {
            // There is no doubling here, so ±1 lands at ±radius from the center.
            points[i].X = x0 + points[i].X * radius;
            points[i].Y = y0 + points[i].Y * radius;
        }
        return points;
    }

    /// <summary>The outline of style <paramref name="shape"/> centered at <c>(<paramref name="x0"/>, <paramref name="y0"/>)</c> with
    /// size scale <paramref name="radius"/> (<c>null</c> for <see cref="SymbolShape.None"/>).</summary>
    public static PointF[] Shape(SymbolShape shape, float x0, float y0, float radius)
        => Shape((int)shape, x0, y0, radius);

    /// <summary>
    /// The <b>family</b> a style's outline falls into (<see cref="SymbolFamily"/>) — the rings, the rays
    /// and the strips.
    /// </summary>
    public static SymbolFamily FamilyOf(SymbolShape shape) => shape switch
    {
        SymbolShape.Circle or SymbolShape.Triangle or SymbolShape.InvertedTriangle
            or SymbolShape.Square or SymbolShape.RotatedSquare or SymbolShape.Trapezoidal
            or SymbolShape.Pentagon or SymbolShape.Hexagon or SymbolShape.Hexagram or SymbolShape.Pentagram
            or SymbolShape.FourStar or SymbolShape.TriStar or SymbolShape.Asterisk2 or SymbolShape.PentaRadial2
            or SymbolShape.XCross2 or SymbolShape.Cross2 or SymbolShape.TriRadial2 or SymbolShape.BackSlash2
            or SymbolShape.Slash2 or SymbolShape.HorzBar2 or SymbolShape.VertBar2 => SymbolFamily.Polygon,
        SymbolShape.Asterisk or SymbolShape.PentaRadial or SymbolShape.XCross or SymbolShape.Cross
            or SymbolShape.TriRadial or SymbolShape.BackSlash or SymbolShape.Slash or SymbolShape.HorzBar
            or SymbolShape.VertBar => SymbolFamily.Ray,
        SymbolShape.North or SymbolShape.East or SymbolShape.West or SymbolShape.South or SymbolShape.Flow
            or SymbolShape.WithdrawalReturn or SymbolShape.Structure or SymbolShape.JetPlume
            or SymbolShape.WithdrawalW or SymbolShape.ReturnR => SymbolFamily.Strip,
        _ => SymbolFamily.None
    };

    /// <summary>Whether <paramref name="shape"/>'s outline is a closed ring — a <see cref="SymbolFamily.Polygon"/>,
    /// or the closed glyphs <see cref="SymbolShape.WithdrawalReturn"/> and <see cref="SymbolShape.Structure"/>.</summary>
    public static bool IsClosedRing(SymbolShape shape)
        => FamilyOf(shape) == SymbolFamily.Polygon || shape is SymbolShape.WithdrawalReturn or SymbolShape.Structure;

    /// <summary>
    /// The outline of style <paramref name="shape"/> in its <b>unit form</b> — centered at the origin with size scale 1
    /// — from a set built once, so the per-shape outlines are not recomputed every draw. Codes outside the set
    /// are computed on demand.
    /// </summary>
    /// <param name="shape">The symbol shape.</param>
    public static PointF[] UnitRing(SymbolShape shape)
        => (int)shape is int i && i >= 0 && i < s_unitRings.Length ? s_unitRings[i] : Shape(shape, 0f, 0f, 1f);

    /// <summary>The unit rings of all styles, indexed by <see cref="SymbolShape"/> value: undefined codes and
    /// style "none" get a null slot.</summary>
    private static readonly PointF[][] s_unitRings = BuildUnitRings();

    /// <summary>Builds the unit-ring table for <see cref="UnitRing"/>, once.</summary>
    static PointF[][] BuildUnitRings()
    {
        // The table length is the largest non-negative SymbolShape value plus one; negative values
        // get no slot and go to Shape on each UnitRing call.
        int count = 0;
        foreach (SymbolShape s in Enum.GetValues(typeof(SymbolShape)))
        {
            if ((int)s >= count) count = (int)s + 1;
        }
        var all = new PointF[count][];
        // Every code in range is built through the int overload, so gaps between enum values hit
        // the default branch and store null.
        for (int code = 0; code < count; code++) all[code] = Shape(code, 0f, 0f, 1f);
        // UnitRing hands out these arrays themselves, so a caller that changes one changes it for
        // every later unit draw.
        return all;
    }
}
