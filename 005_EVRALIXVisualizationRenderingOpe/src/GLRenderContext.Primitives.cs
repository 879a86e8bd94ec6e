using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Styles;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering.OpenGL;

/// <summary>
/// The 2D primitives of the backend: strokes, marker symbols and polygon
/// fills, emitted through <see cref="Emit"/> like every other draw, so they
/// follow the push stack outside a scene pass and the scene anchor inside one.
/// </summary>
public sealed partial class GLRenderContext
{
  public void DrawPolyline(ReadOnlySpan<Vector3d> pts, in PenStyle style)
  {
    // Fewer than two points make no segment.
    if (pts.Length < 2) return;
    BeginUnlit();
    SetStipple(style.Dash);
    // Widths below 1 are raised to one pixel, as for point sizes.
    GL.LineWidth(MathF.Max(style.Width, 1f));
    GL.Color4(style.Color);
    GL.Begin(PrimitiveType.LineStrip);
    foreach (var p in pts)
      Emit(p);
    GL.End();
    // The dash belongs to this stroke only.
    SetStipple(LineDash.Solid);
  }

  public void DrawPoints(ReadOnlySpan<Vector3d> pts, in SymbolStyle style)
  {
    foreach (var p in pts)
      DrawSymbol(p, style.Color, style);
  }

  /// <summary>Per-vertex colored markers: each point in its own color, in the shape and size of <paramref name="style"/>.</summary>
  public void DrawPoints(ReadOnlySpan<Vector3d> pts, ReadOnlySpan<Color> colors, in SymbolStyle style)
  {
    if (colors.Length != pts.Length)
      throw new ArgumentException("One color per vertex required.", nameof(colors));
    for (int i = 0; i < pts.Length; i++)
      DrawSymbol(pts.At(i), colors.At(i), style);
  }

  /// <summary>
  /// One marker. Outside a scene pass the symbol outline of
  /// <see cref="SymbolGeometry"/> is drawn around the point's screen position,
  /// SizePx across: ring shapes filled as a fan from the centre, ray shapes as
  /// spokes and strip shapes as an open line. Inside a scene pass the point is
  /// a GL point SizePx wide.
  /// </summary>
  private void DrawSymbol(in Vector3d world, Color color, in SymbolStyle style)
  {
    var ring = SymbolGeometry.UnitRing(style.Shape);
    // SymbolShape.None draws nothing.
    if (ring == null) return;
    BeginUnlit();
    GL.Color4(color);
    if (_scene is not null)
    {
      GL.PointSize(MathF.Max(style.SizePx, 1f));
      GL.Begin(PrimitiveType.Points);
      Emit(world);
      GL.End();
      return;
    }
    var c = Map(world);
    double r = style.SizePx / 2.0;
    // The unit outline is y-up and screen Y grows downward, so y is flipped: a Triangle points up
    // on screen.
    switch (SymbolGeometry.FamilyOf(style.Shape))
    {
      case SymbolFamily.Polygon:
        // The ring already repeats its first point, so the fan closes itself.
        GL.Begin(PrimitiveType.TriangleFan);
        GL.Vertex3(c.X, c.Y, 0.0);
        foreach (var q in ring)
          GL.Vertex3(c.X + r * q.X, c.Y - r * q.Y, 0.0);
        GL.End();
        break;
      case SymbolFamily.Ray:
        GL.LineWidth(1f);
        GL.Begin(PrimitiveType.Lines);
        foreach (var q in ring)
        {
          GL.Vertex3(c.X, c.Y, 0.0);
          GL.Vertex3(c.X + r * q.X, c.Y - r * q.Y, 0.0);
        }
        GL.End();
        break;
      default:
        GL.LineWidth(1f);
        GL.Begin(PrimitiveType.LineStrip);
        foreach (var q in ring)
          GL.Vertex3(c.X + r * q.X, c.Y - r * q.Y, 0.0);
        GL.End();
        break;
    }
  }

  public void FillPolygon(ReadOnlySpan<Vector3d> pts, in FillStyle style)
  {
    int n = pts.Length;
    // A closing copy of the first point is not a vertex of its own.
    if (n > 1 && pts.At(n - 1) == pts.At(0)) n--;
    if (n < 3) return;
    // Triangulated where it is drawn: on screen outside a scene pass (after the push stack and the
    // Y flip), on the world XY plane inside one.
    var xy = new Vector2d[n];
    for (int i = 0; i < n; i++)
      xy[i] = _scene is null ? Map(pts.At(i)) : new Vector2d(pts.At(i).X, pts.At(i).Y);
    var triangles = Triangulate(xy);
    BeginUnlit();
    GL.Color4(style.Color);
    GL.Begin(PrimitiveType.Triangles);
    foreach (int i in triangles)
      Emit(pts.At(i));
    GL.End();
  }

  /// <summary>
  /// Ear clipping of a simple polygon, convex or concave, in either winding:
  /// index triples into <paramref name="p"/>. What is left when no ear can be
  /// cut (collinear or self-crossing rings) is closed as a fan.
  /// </summary>
  private static List<int> Triangulate(Vector2d[] p)
  {
    int n = p.Length;
    var result = new List<int>(3 * (n - 2));
    var ring = new List<int>(n);
    for (int i = 0; i < n; i++) ring.Add(i);
    // The sign of the shoelace area gives the winding; convex corners turn the same way.
    double area = 0;
    for (int i = 0; i < n; i++)
    {
      var a = p[i];
      var b = p[(i + 1) % n];
      area += a.X * b.Y - b.X * a.Y;
    }
    double winding = area >= 0 ? 1 : -1;
    while (ring.Count > 3)
    {
      bool clipped = false;
      for (int i = 0; i < ring.Count && !clipped; i++)
      {
        int a = ring[(i + ring.Count - 1) % ring.Count], b = ring[i], c = ring[(i + 1) % ring.Count];
        // A reflex or straight corner is no ear.
        if (winding * Turn(p[a], p[b], p[c]) <= 0) continue;
        bool blocked = false;
        foreach (int k in ring)
        {
          if (k == a || k == b || k == c) continue;
          if (winding * Turn(p[a], p[b], p[k]) > 0 &&
              winding * Turn(p[b], p[c], p[k]) > 0 &&
              winding * Turn(p[c], p[a], p[k]) > 0)
          {
            blocked = true;
            break;
          }
        }
        if (blocked) continue;
        result.Add(a); result.Add(b); result.Add(c);
        ring.RemoveAt(i);
        clipped = true;
      }
      if (!clipped) break;
    }
    for (int i = 1; i + 1 < ring.Count; i++)
    {
      result.Add(ring[0]); result.Add(ring[i]); result.Add(ring[i + 1]);
    }
    return result;
  }

  /// <summary>Twice the signed area of triangle (a, b, c): positive when it turns counter-clockwise in a y-up frame.</summary>
  private static double Turn(Vector2d a, Vector2d b, Vector2d c) =>
      (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
}
